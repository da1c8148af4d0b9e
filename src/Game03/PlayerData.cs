/*
 * Keeps the player's credit and level in static fields, starting at 300 and 10.
 */
namespace Game03
{
	public class PlayerData
	{
		public PlayerData()
		{
			
		}
		
		public static int Credit = 300;
		public static int Level = 10;
	}
}

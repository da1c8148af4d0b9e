namespace Solvovia
{
    // a player at the table: name and bets on banker, player, tie, banker pair, player pair (units of 500)
    public class PlayerContent
    {
        public string cName = string.Empty;
        /// <summary>
        /// There is one slot per bet area, in the order listed above.
        /// </summary>
        public int[] betMoneys = new int[5];
    }
}

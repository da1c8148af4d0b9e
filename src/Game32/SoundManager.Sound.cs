namespace Game32
{
	public partial class SoundManager
	{
		// named sounds: their indexes in AllSounds
		public enum Sound
		{
			/// <summary>
			/// Values are indexes into AllSounds and must match the clip array order.
			/// </summary>
			roll_stop = 13,
			winnumber = 20
		}
	}
}

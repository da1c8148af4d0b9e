namespace Game14
{
// Indexes into Game14Main.m_arySound (its m_arySoundName order)
public class CSoundData
{
    public enum data
    {
        /// <summary>
        /// Only this entry is named. Its value must keep matching that sound's position in the
        /// list.
        /// </summary>
        game14_Loop1 = 17,
    }
}
}

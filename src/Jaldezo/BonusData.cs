namespace Jaldezo
{
    // One spin of the bonus wheel: outer sector, inner multiplier, level and its score
    public class BonusData
    {
        /// <summary>
        /// A plain holder whose fields stay 0 or false until set.
        /// </summary>
        public int m_iOutSide;
        public int m_iInSide;
        public int m_iLevel;
        public int m_iScore;
        public bool m_bIsLevelUp;
        public bool m_bIsMaxLevel;
    }
}

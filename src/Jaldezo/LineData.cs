using System.Collections.Generic;

namespace Jaldezo
{
    // One winning "ways" line of a cascade step
    public class LineData
    {
        public int m_Icon;
        public int m_Score;
        public int LineCount;
        /// <summary>
        /// Plain data holder; nothing here allocates the list or the arrays, so they may be null.
        /// </summary>
        public List<int> m_Data;
        public bool[] m_bIconsDataMap;
        public bool[] m_bLineIsRatio;
    }
}

/*
 * Records one round's display state: a line count, 15 cell animation flags and 30 line flags, read
 * through the Get properties. setNormalHistory keeps the array and list it is given rather than
 * copies. reSet clears them in place, so it also clears whatever the caller passed in, and it
 * needs at least 15 cell flags and 30 line flags.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game29
{
    public class CNormalHistory : MonoBehaviour
    {
        private int m_iIsLineCount;
        private bool[] m_aryAniPlay = new bool[15];
        private List<bool> m_aryLinePlay = new List<bool>() {	false, false, false, false, false,
															false, false, false, false, false, 
															false, false, false, false, false, 
															false, false, false, false, false,
															false,false,	false, false, false,
															false,	false, false, false, false };

        public CNormalHistory() { }

        public void setNormalHistory(int LineCount, bool[] aryAni, List<bool> aryLine)
        {
            m_iIsLineCount = LineCount;
            m_aryAniPlay = aryAni;
            m_aryLinePlay = aryLine;
        }

        public bool[] GetAryAniPlay { get { return m_aryAniPlay; } }
        public List<bool> GetAryLinePlay { get { return m_aryLinePlay; } }
        public int GetLineCount { get { return m_iIsLineCount; } }

        public void reSet()
        {
            m_iIsLineCount = 0;
            for (int i = 0; i < 15; ++i)
            {
                m_aryAniPlay[i] = false;
            }
            for (int i = 0; i < 30; ++i)
            {
                m_aryLinePlay[i] = false;
            }
        }
    }
}

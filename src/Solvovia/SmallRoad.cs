/*
 * Holds one derived road as a grid of coloured marks with a fixed row count. Marks are placed with
 * the same turning rule as the big road grid in RoadRecord, which picks each colour and calls an
 * add overload. Cells equal to eNone count as empty.
 */
using System.Collections.Generic;

namespace Solvovia {
    public class SmallRoad {
        #region -----override method-----
        /// <summary>
        /// Column -1 marks an empty road; one grid column is seeded because the first add writes to
        /// index 0.
        /// </summary>
        public SmallRoad(int maxRow, int referTap) {
            m_listSmallRoadData = new List<eSmallRoadMark[]>();
            m_posCurrent = new Pos();
            m_listSmallRoadData.Add(new eSmallRoadMark[maxRow]);
            m_posCurrent.column = -1;
            m_posCurrent.row = 0;

            m_nReferTap = referTap;
            m_nMaxRow = maxRow;
            m_bRightExtend = false;
        }
        #endregion
        #region -----protected field-----
        protected List<eSmallRoadMark[]> m_listSmallRoadData;
        protected Pos m_posCurrent;

        protected int m_nMaxRow;
        protected bool m_bRightExtend;

        protected int m_nReferTap;
        // 依據的路
        #endregion
        #region -----property-----
        public int ReferTap { get { return m_nReferTap; } }
        #endregion
        #region -----public method-----
        public void reset() {
            m_listSmallRoadData.Clear();
            m_listSmallRoadData.Add(new eSmallRoadMark[m_nMaxRow]);
            m_posCurrent.column = -1;
            m_posCurrent.row = 0;
            m_bRightExtend = false;
        }

        public void dispose() {
            m_listSmallRoadData.Clear();
            m_listSmallRoadData = null;
        }

        public void add(bool isEquivalent) {
            if (isEquivalent) {
                add(eSmallRoadMark.eRed);
            } else {
                add(eSmallRoadMark.eBlue);
            }
        }

        /// <summary>
        /// Red when either condition holds, blue otherwise; the single-flag overload maps true to
        /// red the same way.
        /// </summary>
        public void add(bool isTwin, bool isContinuousEmpty) {
            if (isTwin || isContinuousEmpty) {
                add(eSmallRoadMark.eRed);
            } else {
                add(eSmallRoadMark.eBlue);
            }
        }

        /// <summary>
        /// A repeated colour goes one row down, or one column right once the turn flag is set. A
        /// new colour starts in the leftmost column whose top cell is empty.
        /// </summary>
        public void add(eSmallRoadMark mark) {
            if (m_posCurrent.column == -1) {
                m_listSmallRoadData[0][0] = mark;
                m_posCurrent.column = 0;
                return;
            } 
            eSmallRoadMark markOld = m_listSmallRoadData[m_posCurrent.column][m_posCurrent.row];
            if (markOld == mark) {
                if (m_bRightExtend == false) {
                    ++m_posCurrent.row;
                    m_listSmallRoadData[m_posCurrent.column][m_posCurrent.row] = mark;
                    // Turn once the bottom row is reached or the cell below is already taken by an
                    // earlier run.
                    if (m_posCurrent.row >= m_nMaxRow - 1) {
                        m_bRightExtend = true;
                    } else if (m_listSmallRoadData[m_posCurrent.column][m_posCurrent.row + 1] != eSmallRoadMark.eNone) {
                        m_bRightExtend = true;
                    }
                } else {
                    ++m_posCurrent.column;
                    if (m_listSmallRoadData.Count <= m_posCurrent.column) {
                        m_listSmallRoadData.Add(new eSmallRoadMark[m_nMaxRow]);
                    }
                    m_listSmallRoadData[m_posCurrent.column][m_posCurrent.row] = mark;
                }
            } else {
                m_bRightExtend = false;
                m_posCurrent.column = 0;
                // When the scan passes the last column, a new empty column is appended and used.
                while (m_listSmallRoadData[m_posCurrent.column][0] != eSmallRoadMark.eNone) {
                    ++m_posCurrent.column;
                    if (m_posCurrent.column >= m_listSmallRoadData.Count) {
                        m_listSmallRoadData.Add(new eSmallRoadMark[m_nMaxRow]);
                        break;
                    }
                }
                m_listSmallRoadData[m_posCurrent.column][0] = mark;
                m_posCurrent.row = 0;
                m_bRightExtend = m_nMaxRow <= 1 || m_listSmallRoadData[m_posCurrent.column][1] != eSmallRoadMark.eNone;
            }
        }

        public int getTotalRowCount() {
            return m_listSmallRoadData.Count;
        }

        /// <summary>
        /// Any column or row outside the grid reads as eNone.
        /// </summary>
        public eSmallRoadMark getRecord(int column, int row) { 
            if (column >= m_listSmallRoadData.Count) {
                return eSmallRoadMark.eNone;
            }
            if (row >= m_nMaxRow) {
                return eSmallRoadMark.eNone;
            }
            return m_listSmallRoadData[column][row];
        }
        #endregion
    }
}

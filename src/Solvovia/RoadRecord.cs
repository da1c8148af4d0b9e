/*
 * Keeps the history of hand results in several layouts and answers queries used for drawing and
 * prediction. Each call to add appends the hand to a flat list and folds ties into the latest
 * mark. It extends the logical streak columns and places the mark in a six-row display grid that
 * turns right when a streak runs out of room. It then feeds red or blue marks to three SmallRoad
 * instances that compare against columns 1, 2 and 3 back. The position fields hold where the last
 * mark went, so add must see every hand in order, and the getAsk methods judge a hypothetical next
 * hand against that state.
 */
using System;
using System.Collections.Generic;

namespace Solvovia {
    public class RoadRecord {
        #region -----override method-----
        /// <summary>
        /// Seeds one empty logical column and one empty grid column, because the first add writes
        /// to index 0 of both without appending. Column -1 in both positions marks an empty record.
        /// </summary>
        public RoadRecord(UIBeadRoad beadRoad, UIBigRoad bigRoad, UIBigEyeRoad bigEyeRoad, UISmallRoad smallRoad, UICockroachRoad cockroachRoad) {
            m_nMaxRow = 6;
            m_posCurrentBigRoadData = new Pos();
            m_posCurrentBigRoadPosRecord = new Pos();

            m_listBendRoadData = new List<BendRoadMark>();
            m_listBigRoadData = new List<List<BigRoadMark>>();
            m_listBigRoadPosRecord = new List<BigRoadMark[]>();

            m_listBigRoadData.Add(new List<BigRoadMark>());
            m_listBigRoadPosRecord.Add(new BigRoadMark[m_nMaxRow]);

            m_posCurrentBigRoadData.column = -1;
            m_posCurrentBigRoadData.row = 0;

            m_posCurrentBigRoadPosRecord.column = -1;
            m_posCurrentBigRoadPosRecord.row = 0;

            m_bRightExtend = false;

            // 大眼路
            m_BigEyeRoad = new SmallRoad(6, 1);
            // 小路
            m_SmallRoad = new SmallRoad(6, 2);
            // 曱甴路
            m_CockroachRoad = new SmallRoad(6, 3);

            // 路書 UIBeadRoad
            m_uiBeadRoad = beadRoad;
            // 大路 UIBigRoad
            m_uiBigRoad = bigRoad; 
            // 大眼路 UIBigEyeRoad
            m_uiBigEyeRoad = bigEyeRoad; 
            // 小路 UISmallRoad
            m_uiSmallRoad = smallRoad; 
            // 曱甴路 UICockroachRoad
            m_uiCockroachRoad = cockroachRoad; 
        }
        #endregion
        #region -----protected field-----
        /// <summary>
        /// Logical position of the latest mark: column indexes m_listBigRoadData and row indexes
        /// that streak; column -1 means nothing has been added.
        /// </summary>
        protected Pos m_posCurrentBigRoadData;
        // 大路資料欄位
        protected Pos m_posCurrentBigRoadPosRecord;
        // 大路顯示座標
        protected List<BendRoadMark> m_listBendRoadData;
        // 路書資料列表
        protected List<List<BigRoadMark>> m_listBigRoadData;
        // 大路資料列表
        protected List<BigRoadMark[]> m_listBigRoadPosRecord;
        // 大路顯示列表

        protected int m_nMaxRow;
        /// <summary>
        /// When true, the next same-result mark goes one grid column right on the same row instead
        /// of one row down; it is cleared when the result changes.
        /// </summary>
        protected bool m_bRightExtend;
        protected SmallRoad m_BigEyeRoad;
        protected SmallRoad m_SmallRoad;
        protected SmallRoad m_CockroachRoad;

        protected UIBeadRoad m_uiBeadRoad;
        // 路書
        protected UIBigRoad m_uiBigRoad;
        // 大路
        protected UIBigEyeRoad m_uiBigEyeRoad;
        // 大眼路
        protected UISmallRoad m_uiSmallRoad;
        // 小路
        protected UICockroachRoad m_uiCockroachRoad;
        // 曱甴路
        #endregion
        #region -----public method-----
        public void reset() {
            m_listBendRoadData.Clear();
            for (int i = 0, length = m_listBigRoadData.Count; i < length; i++) {
                m_listBigRoadData[i].Clear();
            }
            m_listBigRoadData.Clear();
            m_listBigRoadPosRecord.Clear();

            // Re-seed index 0 in both lists; without it the first add after reset would index an
            // empty list and throw.
            m_listBigRoadData.Add(new List<BigRoadMark>());
            m_listBigRoadPosRecord.Add(new BigRoadMark[m_nMaxRow]);

            m_posCurrentBigRoadData.column = -1;
            m_posCurrentBigRoadData.row = 0;

            m_posCurrentBigRoadPosRecord.column = -1;
            m_posCurrentBigRoadPosRecord.row = 0;

            m_bRightExtend = false;

            m_BigEyeRoad.reset();
            m_SmallRoad.reset();
            m_CockroachRoad.reset();
        }

        /// <summary>
        /// Lists are nulled here, so add and reset would dereference null afterwards; the record
        /// must not be used after dispose.
        /// </summary>
        public void dispose() {
            m_listBendRoadData.Clear();
            for (int i = 0, length = m_listBigRoadData.Count; i < length; i++) {
                m_listBigRoadData[i].Clear();
            }
            m_listBigRoadData.Clear();

            m_listBendRoadData = null;
            m_listBigRoadData = null;

            m_BigEyeRoad.dispose();
            m_SmallRoad.dispose();
            m_CockroachRoad.dispose();
        }

        public void add(eResultType resultType, ePairType pairType, int winPoint) {
            m_listBendRoadData.Add(new BendRoadMark(resultType, pairType, winPoint));
            // First hand, a tie included, becomes mark (0,0) in both layouts. The two marks are
            // separate instances, so later branches update both.
            if (m_posCurrentBigRoadData.column == -1) {
                m_listBigRoadData[0].Add(new BigRoadMark(resultType, pairType, winPoint));
                m_listBigRoadPosRecord[0][0] = new BigRoadMark(resultType, pairType, winPoint);
                m_posCurrentBigRoadData.column = 0;
                m_posCurrentBigRoadData.row = 0;
                m_posCurrentBigRoadPosRecord.column = 0;
                m_posCurrentBigRoadPosRecord.row = 0;
                return;
            } 
            BigRoadMark markVertical = m_listBigRoadData[m_posCurrentBigRoadData.column][m_posCurrentBigRoadData.row];
            BigRoadMark markCurrent = m_listBigRoadPosRecord[m_posCurrentBigRoadPosRecord.column][m_posCurrentBigRoadPosRecord.row];
            // While the record is only opening ties held in mark (0,0), another tie bumps its
            // count and the first non-tie result overwrites its type in place instead of opening a
            // column. In both cases pairs merge and the win point is replaced.
            if (m_posCurrentBigRoadData.column == 0 && m_posCurrentBigRoadData.row == 0 && markVertical.ResultType == eResultType.eTie) { // 開局和
                if (resultType == eResultType.eTie) {
                    ++markVertical.TieTime;
                    ++markCurrent.TieTime;
                } else {
                    markVertical.ResultType = resultType;
                    markCurrent.ResultType = resultType;
                }
                markVertical.PairType = superinpositionPair(markVertical.PairType, pairType);
                markCurrent.PairType = superinpositionPair(markCurrent.PairType, pairType);
                markVertical.WinPoint = winPoint;
                markCurrent.WinPoint = winPoint;
            } else if (resultType == eResultType.eTie) {
                ++markVertical.TieTime;
                ++markCurrent.TieTime;
                markVertical.PairType = superinpositionPair(markVertical.PairType, pairType);
                markCurrent.PairType = superinpositionPair(markCurrent.PairType, pairType);
            } else if (markVertical.ResultType == resultType) {
                m_listBigRoadData[m_posCurrentBigRoadData.column].Add(new BigRoadMark(resultType, pairType, winPoint));
                ++m_posCurrentBigRoadData.row;
                if (m_bRightExtend == false) {
                    // Not turned yet: write one cell below the previous grid position, then move
                    // down.
                    m_listBigRoadPosRecord[m_posCurrentBigRoadPosRecord.column][m_posCurrentBigRoadPosRecord.row + 1] = new BigRoadMark(resultType, pairType, winPoint);
                    ++m_posCurrentBigRoadPosRecord.row;
                } else {
                    // Turned: write one column to the right on the same row, appending a grid
                    // column first when the current one is the last.
                    if (m_listBigRoadPosRecord.Count - 1 <= m_posCurrentBigRoadPosRecord.column) {
                        m_listBigRoadPosRecord.Add(new BigRoadMark[m_nMaxRow]);
                    }
                    m_listBigRoadPosRecord[m_posCurrentBigRoadPosRecord.column + 1][m_posCurrentBigRoadPosRecord.row] = new BigRoadMark(resultType, pairType, winPoint);
                    ++m_posCurrentBigRoadPosRecord.column;
                }
                // With 6 rows a mark at row 5 forces a turn, and a mark at row 2 turns when row 3
                // of its grid column was already filled by an earlier streak.
                if (m_posCurrentBigRoadPosRecord.row >= m_nMaxRow - 1) {
                    m_bRightExtend = true;
                } else if (m_listBigRoadPosRecord[m_posCurrentBigRoadPosRecord.column][m_posCurrentBigRoadPosRecord.row + 1] != null) {
                    m_bRightExtend = true;
                }
                // Continued streak at logical (c, r) against column c - ReferTap: red if that
                // column also reaches row r or ends two or more rows above r, blue if it ends
                // exactly one row above. E.g. ReferTap 1 with 3 marks in column c-1: r = 1 gives
                // red, r = 3 gives blue, r = 4 gives red.
                if (m_posCurrentBigRoadData.column >= m_BigEyeRoad.ReferTap) {
                    m_BigEyeRoad.add(isTwin(m_BigEyeRoad.ReferTap), isContinuousEmpty(m_BigEyeRoad.ReferTap));
                }
                if (m_posCurrentBigRoadData.column >= m_SmallRoad.ReferTap) {
                    m_SmallRoad.add(isTwin(m_SmallRoad.ReferTap), isContinuousEmpty(m_SmallRoad.ReferTap));
                }
                if (m_posCurrentBigRoadData.column >= m_CockroachRoad.ReferTap) {
                    m_CockroachRoad.add(isTwin(m_CockroachRoad.ReferTap), isContinuousEmpty(m_CockroachRoad.ReferTap));
                }
            } else {
                m_bRightExtend = false;
                m_listBigRoadData.Add(new List<BigRoadMark>());
                m_listBigRoadData[m_listBigRoadData.Count - 1].Add(new BigRoadMark(resultType, pairType, winPoint));
                ++m_posCurrentBigRoadData.column;
                m_posCurrentBigRoadData.row = 0;

                // The new streak's head goes in the leftmost grid column whose top cell is empty;
                // running past the end appends a fresh column and stops there.
                m_posCurrentBigRoadPosRecord.column = 0;
                while (m_listBigRoadPosRecord[m_posCurrentBigRoadPosRecord.column][0] != null) {
                    ++m_posCurrentBigRoadPosRecord.column;
                    if (m_posCurrentBigRoadPosRecord.column >= m_listBigRoadPosRecord.Count) {
                        m_listBigRoadPosRecord.Add(new BigRoadMark[m_nMaxRow]);
                        break;
                    }
                }
                m_listBigRoadPosRecord[m_posCurrentBigRoadPosRecord.column][0] = new BigRoadMark(resultType, pairType, winPoint);
                m_posCurrentBigRoadPosRecord.row = 0;
                m_bRightExtend = m_nMaxRow <= 1 || m_listBigRoadPosRecord[m_posCurrentBigRoadPosRecord.column][1] != null;
                // New column c: red if columns c-1 and c-1-ReferTap have equal length, else blue;
                // c > ReferTap ensures both exist.
                if (m_posCurrentBigRoadData.column > m_BigEyeRoad.ReferTap) {
                    m_BigEyeRoad.add(isSameLength(m_BigEyeRoad.ReferTap));
                }
                if (m_posCurrentBigRoadData.column > m_SmallRoad.ReferTap) {
                    m_SmallRoad.add(isSameLength(m_SmallRoad.ReferTap));
                }
                if (m_posCurrentBigRoadData.column > m_CockroachRoad.ReferTap) {
                    m_CockroachRoad.add(isSameLength(m_CockroachRoad.ReferTap));
                }
            }
        }

        /// <summary>
        /// Count of grid columns, including a seeded or freshly appended empty one.
        /// </summary>
        public int getBigRoadPosRecordTotalRowCount() {     
            return m_listBigRoadPosRecord.Count;
        }

        /// <summary>
        /// Count of logical streak columns; it is 1 even when empty because of the seeded column.
        /// </summary>
        public int getBigRoadDataTotalRowCount() {
            return m_listBigRoadData.Count;
        }

        public int getBigEyeRoadTotalRowCount() {
            return m_BigEyeRoad.getTotalRowCount();
        }

        public int getSmallRoadRowCount() {
            return m_SmallRoad.getTotalRowCount();
        }

        public int getCockroachRoadRowCount() {
            return m_CockroachRoad.getTotalRowCount();
        }

        /// <summary>
        /// Reads the flat hand list column-major with totalRow entries per column; e.g. totalRow 6,
        /// column 2, row 3 gives index 15. Past the last hand it returns null.
        /// </summary>
        public BendRoadMark getBendRoadRecord(int totalRow, int column, int row) {
            int index = totalRow * column + row;
            if (index >= m_listBendRoadData.Count) {
                return null;
            }
            return m_listBendRoadData[index];
        }

        /// <summary>
        /// Null for a column or row outside the grid and for any cell no mark has reached.
        /// </summary>
        public BigRoadMark getBigRoadPosRecord(int column, int row) {
            if (column >= m_listBigRoadPosRecord.Count) {
                return null;
            }
            if (row >= m_nMaxRow) {
                return null;
            }
            return m_listBigRoadPosRecord[column][row];
        }

        public eSmallRoadMark getBigEyeRoadRecord(int column, int row) { 
            return m_BigEyeRoad.getRecord(column, row);
        }

        public eSmallRoadMark getSmallRoadRecord(int column, int row) { 
            return m_SmallRoad.getRecord(column, row);
        }

        public eSmallRoadMark getCockroachRoadRecord(int column, int row) { 
            return m_CockroachRoad.getRecord(column, row);
        }

        public bool isTwin(int referTap) {
            if (m_listBigRoadData[m_posCurrentBigRoadData.column - referTap].Count - 1 >= m_posCurrentBigRoadData.row) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Predicts a mark one row lower: Count - 1 &gt; row is isTwin evaluated at row + 1.
        /// </summary>
        public bool predictIsTwin(int referTap) {
            if (m_listBigRoadData[m_posCurrentBigRoadData.column - referTap].Count - 1 > m_posCurrentBigRoadData.row) {
                return true;
            }
            return false;
        }

        public bool isContinuousEmpty(int referTap) { // 是否連續無珠
            if (m_posCurrentBigRoadData.row - (m_listBigRoadData[m_posCurrentBigRoadData.column - referTap].Count - 1) > 1) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// &gt; 0 on the current row is isContinuousEmpty's &gt; 1 on row + 1.
        /// </summary>
        public bool predictIsContinuousEmpty(int referTap) { // 是否連續無珠
            if (m_posCurrentBigRoadData.row - (m_listBigRoadData[m_posCurrentBigRoadData.column - referTap].Count - 1) > 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called once new column c exists, so it compares the two finished columns before it.
        /// </summary>
        public bool isSameLength(int referTap) {
            if (m_listBigRoadData[m_posCurrentBigRoadData.column - 1].Count == m_listBigRoadData[m_posCurrentBigRoadData.column - referTap - 1].Count) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called before column c + 1 exists, so it compares c with c - referTap, the pair
        /// isSameLength would see after c + 1 opens.
        /// </summary>
        public bool predictIsSameLength(int referTap) {
            if (m_listBigRoadData[m_posCurrentBigRoadData.column].Count == m_listBigRoadData[m_posCurrentBigRoadData.column - referTap].Count) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Merges pair flags of hands folded into one mark: eBoth absorbs anything, eNone yields
        /// the other value, equal values stay, and other differing values become eBoth.
        /// </summary>
        public ePairType superinpositionPair(ePairType lastPairRecord, ePairType newPairRecord) {
            if (lastPairRecord == ePairType.eBoth) {
                return ePairType.eBoth;
            } else if (lastPairRecord == ePairType.eNone) {
                return newPairRecord;
            } else if (newPairRecord == ePairType.eNone) {
                return lastPairRecord;
            }
            if (lastPairRecord == newPairRecord) {
                return newPairRecord;
            }
            return ePairType.eBoth;
        }

        public eSmallRoadMark getAskBigEyeRoad(eResultType resultType) {
            return getAskRoadResult(resultType, m_BigEyeRoad);
        }

        public eSmallRoadMark getAskSmallRoad(eResultType resultType) {
            return getAskRoadResult(resultType, m_SmallRoad);
        }

        public eSmallRoadMark getAskCockroachRoad(eResultType resultType) {
            return getAskRoadResult(resultType, m_CockroachRoad);
        }

        /// <summary>
        /// Predicts a road's next mark for resultType without changing state. It gives eNone for an
        /// empty record, a tie, or a road that would not yet receive a mark.
        /// </summary>
        public eSmallRoadMark getAskRoadResult(eResultType resultType, SmallRoad smallRoad) {
            if (m_posCurrentBigRoadData.column == -1) {
                return eSmallRoadMark.eNone;
            } 
            if (resultType == eResultType.eTie) {
                return eSmallRoadMark.eNone;
            } 
            // A matching result would extend the streak to row + 1, and any other would open
            // column c + 1. Each case uses the predict helpers under add's start conditions.
            eResultType resultTypeRecord = m_listBigRoadData[m_posCurrentBigRoadData.column][m_posCurrentBigRoadData.row].ResultType;
            if (resultTypeRecord == resultType) { // 目前庄壓庄、閒壓閒
                if (m_posCurrentBigRoadData.column < smallRoad.ReferTap) {
                    return eSmallRoadMark.eNone;
                } else {
                    if (predictIsTwin(smallRoad.ReferTap) || predictIsContinuousEmpty(smallRoad.ReferTap)) {
                        return eSmallRoadMark.eRed;
                    } else {
                        return eSmallRoadMark.eBlue;
                    }
                }
            } else { // 目前是斷的
                if (m_posCurrentBigRoadData.column + 1 <= smallRoad.ReferTap) {
                    return eSmallRoadMark.eNone;
                } else {
                    if (predictIsSameLength(smallRoad.ReferTap)) {
                        return eSmallRoadMark.eRed;
                    } else {
                        return eSmallRoadMark.eBlue;
                    }
                }
            }
        }
        #endregion
    }
}

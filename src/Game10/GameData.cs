/*
 * Decodes one server result payload into 15-cell boards and works out each board's line wins, JP
 * award and bonus award. The GameData constructor reads two 32-bit values, then slices the
 * remaining bytes into boards and builds a RoundData for each. RoundData runs CheckLine over all
 * 20 lines in LineMapData, totals the wins, tallies bonus and JP symbols anywhere on the board,
 * then calls CheckExpect to fill the expect flags. Scores come out in table units; GameData
 * multiplies them by the bet and compares their sum with the server's reported score.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Game10
{
    public class GameData
    {
        //參加遊戲玩家的金錢
        public int PlayerMoney_Server;

        public int GameScore_Server;
        /// <summary>
        /// Multiplier applied to every round's score in the constructor.
        /// </summary>
        private int m_iBet;

        public List<RoundData> m_RoundDataList = new List<RoundData>();

        /// <summary>
        /// Every received byte in decimal followed by a comma (bytes 0 and 5 give "0,5,"); logged
        /// when the score check fails.
        /// </summary>
        public string m_RcvData = string.Empty;

        public int TotalGameMoney = 0;

        /// <summary>
        /// Counter for the board-reading loop; the other constructor loops declare a local ii that
        /// hides it.
        /// </summary>
        private int ii;
        #region MapData

        /// <summary>
        /// Twenty lines over a 3-row by 5-column board whose cells are numbered row*5+column; each
        /// entry gives one cell per column, left to right. For example, {0,6,12,8,4} visits rows
        /// 0,1,2,1,0.
        /// </summary>
        private static int[][] LineMapData = new int[][]
        {
            new int[]{5,6,7,8,9},
            new int[]{0,1,2,3,4},
            new int[]{10,11,12,13,14},
            new int[]{0,6,12,8,4},
            new int[]{10,6,2,8,14},
            new int[]{5,1,2,3,9},
            new int[]{5,11,12,13,9},
            new int[]{0,1,7,13,14},
            new int[]{10,11,7,3,4},
            new int[]{5,1,7,13,9},
            new int[]{5,11,7,3,9},
            new int[]{0,6,7,8,4},
            new int[]{10,6,7,8,14},
            new int[]{0,6,2,8,4},
            new int[]{10,6,12,8,14},
            new int[]{5,6,2,8,9},
            new int[]{5,6,12,8,9},
            new int[]{0,1,12,3,4},
            new int[]{10,11,2,13,14},
            new int[]{5,1,12,3,9}
        };
        #endregion

        #region Base

        /// <summary>
        /// Payout table indexed by icon id 0–8. Rows 0–5 pay runs of 3, 4 and 5 and are read at
        /// Count-3; rows 6–8 also pay a run of 2 and are read at Count-2.
        /// </summary>
        public static int[][] IconBase = new int[][] 
        {
            new int[] { 5,15,50 },
            new int[] { 10,30,100 },
            new int[] { 15,45,150 },
            new int[] { 20,60,200 },
            new int[] { 30,90,300 },
            new int[] { 40,120,400 },
            new int[] { 6,50,150,500 },
            new int[] { 8,60,180,600 },
            new int[] { 10,75,225,750}
        };

        /// <summary>
        /// JPBase is indexed by JP symbol count minus 2 (2 to 5 symbols), and BonusGameCount by
        /// bonus symbol count minus 3 (3 to 5); RoundData caps both counts at 5 so the indexes stay
        /// in range.
        /// </summary>
        public static int[] JPBase = new int[] { 10,150,450,1000 };
        public static int[] BonusGameCount = new int[] { 10,15,20 };
        
        #endregion

        /// <summary>
        /// True when the payload holds more than one board.
        /// </summary>
        public bool m_hasBonus = false;

        public GameData(byte[] data,int e_Bet)
        {
            m_RoundDataList.Clear();

            m_iBet = e_Bet;
            // Byte 0 is skipped, bytes 1–4 and 5–8 hold the two values read by bytesToInt32, and
            // boards start at byte 9.
            int index = 1;
            PlayerMoney_Server = Communication.ServiceHardSocket.bytesToInt32(data, index);
            index += 4;
            GameScore_Server = Communication.ServiceHardSocket.bytesToInt32(data, index);
            index += 4;

            m_RcvData = string.Empty;
            for (int ii = 0; ii < data.Length; ii++)
            {
                m_RcvData += data[ii] + ",";
            }

            // Every 15 bytes become one board, one byte per cell. The do-while reads at least one
            // board, so the payload must be 9 plus a positive multiple of 15 bytes long; otherwise
            // data[index] runs past the end and throws. For example, 39 bytes give two boards and
            // set m_hasBonus.
            do
            {
                int[] TempData = new int[15];
                for (ii = 0; ii < 15; ii++)
                {
                    TempData[ii] = data[index];
                    index++;
                }

                RoundData RD = new RoundData(TempData);
                m_RoundDataList.Add(RD);
            }
            while (index < data.Length);

            for (int ii = 0; ii < m_RoundDataList.Count; ii++)
            {
                // Round scores are replaced in place with bet-scaled values, so m_iScore
                // afterwards is money, not table units: a round worth 300 at bet 5 becomes 1500.
                m_RoundDataList[ii].m_iScore = m_RoundDataList[ii].m_iScore * m_iBet;
                TotalGameMoney += (m_RoundDataList[ii].m_iScore);
            }
                

            if (m_RoundDataList.Count > 1)
            {
                m_hasBonus = true;
            }

            // A mismatch is only logged; the locally computed values are kept.
            if (TotalGameMoney != GameScore_Server)
            {
                Debug.Log("GameData Not Match: " + m_RcvData);
            }
        }

        /// <summary>
        /// One winning line: m_iLineIndex into LineMapData, m_Data the icons of the counted run
        /// from the left, the per-type wild sums, and m_iBase, the payout before the bet.
        /// </summary>
        public class LineData
        {
            public int m_iBase;
            public int m_iWildx2Base;
            public int m_iWildx3Base;
            public int m_iWildx5Base;

            public int m_iLineIndex = -1;
            public List<int> m_Data = new List<int>();
        }



        /// <summary>
        /// Analyses one 15-cell board. The fields i, j and ii are shared loop counters, and the
        /// constructor loops with i while calling CheckLine, so CheckLine must use only ii.
        /// </summary>
        public class RoundData
        {
            /// <summary>
            /// Icon ids with special handling: the three wild ids extend any run, 12 counts as
            /// bonus and 13 as JP, and a run whose matched icon is 9 or above never pays.
            /// </summary>
            private const int Wildx2Index = 9;
            private const int Wildx3Index = 10;
            private const int Wildx5Index = 11;
            private const int BonusIndex = 12;
            private const int JPIndex = 13;

            private int i;
            private int j;
            private int ii;

            /// <summary>
            /// Sum of line payouts plus the JP award, in table units until GameData multiplies it
            /// by the bet.
            /// </summary>
            public int m_iScore;
            /// <summary>
            /// After the constructor these hold table values (BonusGameCount entry, JPBase entry)
            /// or 0, not raw symbol counts.
            /// </summary>
            public int m_iBonusCount;
            public int m_iJPBase;

            public int[] m_IconsData = new int[15];
            public bool[] m_bIsShowIcon = new bool[15];
            public bool[] m_bIsBonus = new bool[15];
            public bool[] m_bIsJp = new bool[15];
            /// <summary>
            /// 1 or 2 when a wild in a winning run drives the flags, otherwise the bonus column
            /// found, or -1; CheckExpect flags columns 0 through this value.
            /// </summary>
            public int m_iExpectIconsShowIndex = -1;
            public bool[] m_bIsExpectShowIcon = new bool[15];

            public bool m_bIsExpectRune = false;
            public bool m_bIsExpectBonus = false;

            public List<LineData> m_LineData = new List<LineData>();

            public RoundData(int[] data)
            {
                // Keeps the caller's array itself, replacing the initializer's array.
                m_IconsData = data;
                for (i = 0; i < LineMapData.Length; i++)
                {
                    CheckLine(m_IconsData[LineMapData[i][0]], m_IconsData[LineMapData[i][1]], m_IconsData[LineMapData[i][2]], m_IconsData[LineMapData[i][3]], m_IconsData[LineMapData[i][4]], i);
                }

                // Line payouts are summed, and the cells of each counted run (the first
                // m_Data.Count cells of its line) are marked in m_bIsShowIcon.
                for (i = 0; i < m_LineData.Count; i++)
                {
                    m_iScore += m_LineData[i].m_iBase;


                    for (j = 0; j < m_LineData[i].m_Data.Count; j++)
                    {
                        m_bIsShowIcon[LineMapData[m_LineData[i].m_iLineIndex][j]] = true;
                    }
                }

                // Bonus and JP symbols count anywhere on the board, not along lines.
                for (i = 0; i < m_IconsData.Length; i++)
                {
                    if (m_IconsData[i] == BonusIndex)
                    {
                        m_iBonusCount++;
                        m_bIsBonus[i] = true;
                    }
                    else if (m_IconsData[i] == JPIndex)
                    {
                        m_iJPBase++;
                        m_bIsJp[i] = true;
                    }
                }

                if (m_iBonusCount > 5)
                {
                    m_iBonusCount = 5;
                }

                if (m_iJPBase > 5)
                {
                    m_iJPBase = 5;
                }

                // Four JP symbols give JPBase[2] = 450, which is added to the score below; one JP
                // symbol gives 0. Three bonus symbols give BonusGameCount[0] = 10.
                if (m_iJPBase >= 2)
                {
                    m_iJPBase = JPBase[m_iJPBase - 2];
                }
                else
                {
                    m_iJPBase = 0;
                }

                if (m_iBonusCount >= 3)
                {
                    m_iBonusCount = BonusGameCount[m_iBonusCount - 3];
                }
                else
                {
                    m_iBonusCount = 0;
                }

                m_iScore += m_iJPBase;
                CheckExpect();
            }

            /// <summary>
            /// Chooses which leading columns to flag in m_bIsExpectShowIcon, from wilds in winning
            /// runs and from early bonus symbols; it needs m_LineData and m_bIsShowIcon already
            /// filled by the constructor.
            /// </summary>
            private void CheckExpect()
            {
                int ExpectBonusIndex = -1;
                int ExpectRuleIndex = -1;
                //找到預期盤
                for (i = 0; i < m_LineData.Count;i++)
                {
                    // A wild inside a winning run sets the rule to 1 when that run is shorter than
                    // 3 cells, or to 2 otherwise. The outer loop stops after the first line that
                    // set 1; until then, later lines can overwrite the value with 2.
                    for (j = 0; j < m_LineData[i].m_Data.Count; j++)
                    {
                        if (m_bIsShowIcon[LineMapData[m_LineData[i].m_iLineIndex][j]] == true)
                        {
                            if (m_IconsData[LineMapData[m_LineData[i].m_iLineIndex][j]] == Wildx2Index || m_IconsData[LineMapData[m_LineData[i].m_iLineIndex][j]] == Wildx3Index || m_IconsData[LineMapData[m_LineData[i].m_iLineIndex][j]] == Wildx5Index)
                            {
                                if (m_LineData[i].m_Data.Count < 3)
                                {
                                    ExpectRuleIndex = 1;
                                }
                                else
                                {
                                    ExpectRuleIndex = 2;
                                }
                            }
                        }
                    }
                    if (ExpectRuleIndex == 1)
                    {
                        break;
                    }

                    
                }

                // This local Count hides the CheckLine field and is not reset per column, so it is
                // the running total of bonus symbols in columns 0..i. Bonus symbols at cells 0 and
                // 6 give 1 after column 0 and 2 after column 1, so the index is 1; a result in
                // column 4 is discarded below.
                int Count = 0;
                for (i = 0; i < 5;i++)
                {
                    for (j = 0; j < 3;j++)
                    {
                        if (m_IconsData[j*5+i] == BonusIndex)
                        {
                            Count++;
                        }

                    }

                    if (Count >= 2)
                    {
                        ExpectBonusIndex = i;
                        break;
                    }
                }

                if (ExpectBonusIndex > 3)
                {
                    ExpectBonusIndex = -1;
                }

                // With a wild rule, wild cells of winning runs in columns 0..rule are flagged,
                // plus bonus symbols in those columns when the bonus column lies within that
                // range. Otherwise only bonus symbols in columns 0..ExpectBonusIndex are flagged,
                // and none when it is -1.
                if (ExpectRuleIndex > 0)
                {
                    m_iExpectIconsShowIndex = ExpectRuleIndex;
                    for (i = 0; i < m_iExpectIconsShowIndex + 1; i++)
                    {
                        for (j = 0; j < 3; j++)
                        {
                            if (m_bIsShowIcon[j * 5 + i] == true)
                            {
                                if (m_IconsData[j * 5 + i] == Wildx2Index || m_IconsData[j * 5 + i] == Wildx3Index || m_IconsData[j * 5 + i] == Wildx5Index)
                                {
                                    m_bIsExpectShowIcon[j * 5 + i] = true;
                                    m_bIsExpectRune = true;
                                }
                            }

                            if (ExpectBonusIndex >= 0 && ExpectBonusIndex <= ExpectRuleIndex)
                            {
                                if (m_IconsData[j * 5 + i] == BonusIndex)
                                {
                                    m_bIsExpectShowIcon[j * 5 + i] = true;
                                    m_bIsExpectBonus = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    m_iExpectIconsShowIndex = ExpectBonusIndex;
                    for (i = 0; i < m_iExpectIconsShowIndex + 1; i++)
                    {
                        for (j = 0; j < 3; j++)
                        {
                            if (m_IconsData[j * 5 + i] == BonusIndex)
                            {
                                m_bIsExpectShowIcon[j * 5 + i] = true;
                                m_bIsExpectBonus = true;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Scratch state for CheckLine, overwritten at the start of every call: run length, the
            /// icon being matched, and the line's five icons.
            /// </summary>
            int Count;
            int Icons;

            private int[] IconsOrder = new int[5];
            /// <summary>
            /// The run starts at the leftmost icon. Each next icon extends it if it equals the
            /// matched icon or is a wild; while the matched icon is a wild, the next icon extends
            /// the run and becomes the one to match. The first mismatch ends the run. Example
            /// [10,3,3,9,5]: the run is 10,3,3,9 with Count 4 and Icons 3, and the wild sums 3+2
            /// give IconBase[3][1] = 60 × 5 = 300.
            /// </summary>
            private void CheckLine(int icon0, int icon1, int icon2, int icon3, int icon4 , int lineIndex)
            {
                Count = 0;
                Icons = 0;
                IconsOrder[0] = icon0;
                IconsOrder[1] = icon1;
                IconsOrder[2] = icon2;
                IconsOrder[3] = icon3;
                IconsOrder[4] = icon4;

                Icons = IconsOrder[0];
                Count++;
                for (ii = 1; ii < 5;ii++)
                {
                    if (IconsOrder[ii] == Icons || IconsOrder[ii] == Wildx2Index || (Icons == Wildx2Index && IconsOrder[ii] != Wildx2Index) || IconsOrder[ii] == Wildx3Index || (Icons == Wildx3Index && IconsOrder[ii] != Wildx3Index) || IconsOrder[ii] == Wildx5Index || (Icons == Wildx5Index && IconsOrder[ii] != Wildx5Index))
                    {
                        Count++;
                        if ((Icons == Wildx2Index && IconsOrder[ii] != Wildx2Index) || (Icons == Wildx3Index && IconsOrder[ii] != Wildx3Index)|| (Icons == Wildx5Index && IconsOrder[ii] != Wildx5Index))
                        {
                            Icons = IconsOrder[ii];
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                // Icons 6–8 pay from 2 in a row and index Count-2; the others need 3 and index
                // Count-3.
                if ((Icons < 9 && Count >= 2))
                {
                    if (Icons == 6 || Icons == 7 || Icons == 8)
                    {
                        LineData LD = new LineData();
                        LD.m_iLineIndex = lineIndex;
                        for (ii = 0; ii < Count; ii++)
                        {
                            LD.m_Data.Add(IconsOrder[ii]);
                            if (IconsOrder[ii] == Wildx2Index)
                            {
                                LD.m_iWildx2Base = LD.m_iWildx2Base + 2;
                            }
                            else if (IconsOrder[ii] == Wildx3Index)
                            {
                                LD.m_iWildx3Base = LD.m_iWildx3Base + 3;
                            }
                            else if (IconsOrder[ii] == Wildx5Index)
                            {
                                LD.m_iWildx5Base = LD.m_iWildx5Base + 5;
                            }
                        }

                        // Wild multipliers add rather than multiply: two x2 wilds give 4, and an
                        // x2 plus an x5 give 7.
                        if (LD.m_Data.Contains(Wildx2Index) || LD.m_Data.Contains(Wildx3Index) || LD.m_Data.Contains(Wildx5Index))
                        {
                            LD.m_iBase = IconBase[Icons][Count - 2] * (LD.m_iWildx2Base + LD.m_iWildx3Base + LD.m_iWildx5Base);
                        }
                        else
                        {
                            LD.m_iBase = IconBase[Icons][Count - 2];
                        }

                        m_LineData.Add(LD);
                    }
                    else if (Count >= 3)
                    {
                        LineData LD = new LineData();
                        LD.m_iLineIndex = lineIndex;
                        for (ii = 0; ii < Count; ii++)
                        {
                            LD.m_Data.Add(IconsOrder[ii]);
                            if (IconsOrder[ii] == Wildx2Index)
                            {
                                LD.m_iWildx2Base = LD.m_iWildx2Base + 2;
                            }
                            else if (IconsOrder[ii] == Wildx3Index)
                            {
                                LD.m_iWildx3Base = LD.m_iWildx3Base + 3;
                            }
                            else if (IconsOrder[ii] == Wildx5Index)
                            {
                                LD.m_iWildx5Base = LD.m_iWildx5Base + 5;
                            }
                        }

                        if (LD.m_Data.Contains(Wildx2Index) || LD.m_Data.Contains(Wildx3Index) || LD.m_Data.Contains(Wildx5Index))
                        {
                            LD.m_iBase = IconBase[Icons][Count - 3] * (LD.m_iWildx2Base + LD.m_iWildx3Base + LD.m_iWildx5Base);
                        }
                        else
                        {
                            LD.m_iBase = IconBase[Icons][Count - 3];
                        }
                            

                        m_LineData.Add(LD);
                    }
                }
            }
        }

    }
}

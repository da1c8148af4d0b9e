/*
 * Rebuilds a whole spin result from the server's packet and recomputes its score on the client, so
 * the controller can compare it with the server's total. The constructor reads the balance, the
 * server score, a list of board rounds and a list of bonus entries. CheckNormalGameData then finds
 * each round's paying icon groups, exploding cells, ratio cells and bonus trigger. CheckLineLength
 * and CheckScore price each group, and CheckBonus takes that round's scenes from the shared bonus
 * list. CheckRole runs on the finished line data, and TotalScore sums every line and bonus score.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Communication;
using Math = System.Math;
using Random = UnityEngine.Random;

namespace Jaldezo
{
    public class GameData
    {
        public int PlayerMoney_Server;
        public int GameScore_Server;
        public int RoleIndex;
        public bool hasBonus;
        public List<NormalGameData> m_NormalGameData = new List<NormalGameData>();
        /// <summary>
        /// Bonus entries encoded as outer + inner × 1000; CheckBonus consumes them from the front,
        /// one slice per triggering round.
        /// </summary>
        private List<int> m_TempBonusGameData = new List<int>();
        public int TotalScore;
        /// <summary>
        /// Bet of the round; line scores use it divided by 100, bonus scores use it whole.
        /// </summary>
        private int m_iBetBase;  

        /// <summary>
        /// Cell indices of the 19-cell board by column, top to bottom. Columns 0, 1, 3 and 4 have
        /// four cells and column 2 has three, so cells 15 to 18 form the fourth row of the
        /// four-cell columns.
        /// </summary>
        private int[][] m_DataMap = 
        {
            new int[] { 0, 5, 10, 15 },
            new int[] { 1, 6, 11, 16 },
            new int[] { 2, 7, 12 },
            new int[] { 3, 8, 13, 17 },
            new int[] { 4, 9, 14, 18 },
        };

        /// <summary>
        /// Cells that carry a ratio: entries 0 to 3 are column 0's cells, 4 to 7 column 4's, and
        /// index i matches index i of each round's eight m_Ratio bytes.
        /// </summary>
        private int[] m_RatioMap = { 0, 5, 10, 15, 4, 9, 14, 18 };
        /// <summary>
        /// Base pay for icons 0 to 6 on lines of 3, 4 and 5 columns; CheckScore reads [icon][length
        /// − 3], e.g. icon 2 over 4 columns gives 8.
        /// </summary>
        private int[][] m_IconsBase =
        {
            new int[]{2,  4,  16},
            new int[]{3,  6,  24 },
            new int[]{4,  8,  32 },
            new int[]{5,  10,  40 },
            new int[]{6,  12,  48 },
            new int[]{7,  14,  56 },
            new int[]{8,  16,  64 }
        };

        /// <summary>
        /// Multiplier for outer results 0 to 6; CheckBonus reads it only for codes below 7.
        /// </summary>
        private int[] m_BonusBase = { 1, 2, 3, 7, 8, 9, 10};
        private List<int> tempRoleList = new List<int>();
        public GameData(byte[] Data, int e_Bet)
        {
            m_iBetBase = e_Bet;
            // Byte 0 is the opcode, so parsing starts at 1 with two 4-byte integers.
            int iPos = 1;                       

            PlayerMoney_Server = ServiceHardSocket.bytesToInt32(Data, iPos);
            iPos += 4;
            GameScore_Server = ServiceHardSocket.bytesToInt32(Data, iPos);
            iPos += 4;
            TotalScore = 0;

            m_NormalGameData.Clear();
            // Each round takes 18 bytes: 10 for the 19 nibble-packed icons, with the last byte's
            // low nibble unused, and 8 ratios. The do-while always reads one round and continues
            // until the data ends or a 255 marker stands where the next round would start.
            do
            {
                NormalGameData NomalData = new NormalGameData();
                for (int i = 0; i < 9; i++)
                {                    
                    NomalData.m_GridIcon.Add((Data[iPos] & 240) >> 4);
                    NomalData.m_GridIcon.Add((Data[iPos] & 15));
                    iPos++;
                }
                NomalData.m_GridIcon.Add((Data[iPos] & 240) >> 4);
                iPos++;

                for (int i = 0; i < 8; i++)
                {
                    NomalData.m_Ratio.Add(Data[iPos++]);
                }

                m_NormalGameData.Add(NomalData);
            } while (iPos < Data.Length && Data[iPos] != 255);

            m_TempBonusGameData.Clear();
            // iPos += 1 skips the 255 marker; the rest is read in byte pairs, e.g. 3 then 2
            // becomes 2003 (outer 3, inner 2). A trailing odd byte is ignored.
            for (iPos += 1; iPos + 1 < Data.Length; iPos += 2)
            {
                m_TempBonusGameData.Add(Data[iPos] + Data[iPos + 1] * 1000);
            }
            // Cleared here and set by CheckNormalGameData when any round triggers a bonus.
            hasBonus = false;

            // Rounds are checked in order because each triggering round takes the next slice of
            // m_TempBonusGameData.
            for (int i = 0; i < m_NormalGameData.Count; i++)
            {
                CheckNormalGameData(i);
            }

            // CheckRole reads the line data filled by the loop above.
            RoleIndex = CheckRole();

            // The controller's receiveServerData rejects the packet when this sum differs from
            // GameScore_Server.
            for (int i = 0; i < m_NormalGameData.Count; i++)
            {
                TotalScore += m_NormalGameData[i].m_iTotalLineScore;
                for (int j = 0; j < m_NormalGameData[i].m_BonusData.Count; j++)
                {
                    TotalScore += m_NormalGameData[i].m_BonusData[j].m_iScore;
                }
            }
        }

        /// <summary>
        /// Collects the icons of every five-column line in all rounds and maps the highest one
        /// through RoleMap to 1 to 4; 0 means no five-column line. E.g. icons 1 and 4 sort with 4
        /// last, found in RoleMap[1], so the result is 2.
        /// </summary>
        private int CheckRole()
        {
            tempRoleList.Clear();

            for (int i = 0; i < m_NormalGameData.Count; i++) // Numbers of normal game
            {
                if (m_NormalGameData[i].m_LineData.Count > 0) // Normal game, has linedata 
                {
                    for (int j = 0; j < m_NormalGameData[i].m_LineData.Count; j++) // Numbers of Linedata
                    {
                        if (m_NormalGameData[i].m_LineData[j].LineCount == 5) // 5 connected
                        {
                            tempRoleList.Add(m_NormalGameData[i].m_LineData[j].m_Icon);
                        }
                    }
                }
            }

            if (tempRoleList.Count > 0)
            {
                tempRoleList.Sort();
                for (int i = 0; i < RoleMap.Length; i++)
                {
                    for (int j = 0; j < RoleMap[i].Length; j++)
                    {
                        if (tempRoleList[tempRoleList.Count - 1] == RoleMap[i][j])
                        {
                            return i + 1;
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// One icon's cells in a round: IconIndex stays -1 until a cell matches, DataIndex lists
        /// the cells in column order and ColumnIconsCount counts them per column.
        /// </summary>
        struct IconGroupData
        {
            public int IconIndex;
            public List<int> DataIndex;
            public int[] ColumnIconsCount;
        }

        int[][] RoleMap = 
        { 
            new int[]{ 0 },
            new int[]{ 1, 4 },
            new int[]{ 2, 5 },
            new int[]{ 3, 6 }
        };

        #region Check
        /// <summary>
        /// Checks icons 0 to 6, since 7 is the bonus icon, and pays an icon that fills at least
        /// three neighbouring columns from either edge; every cell of a paying line is marked in
        /// m_ExplodeIcons and m_IsExplode.
        /// </summary>
        private void CheckNormalGameData(int NormalGameIndex)
        {
            // Find the same icon  0-6
            for(int i = 0; i < 0 + 7; i++)
            {
                if (m_NormalGameData[NormalGameIndex].m_GridIcon.Contains(i))
                {
                    IconGroupData Icons_Temp = new IconGroupData()
                    {
                        IconIndex = -1,
                        DataIndex = new List<int>(),
                        ColumnIconsCount = new int[5]
                    };
                    for (int j = 0; j < m_DataMap.Length; ++j)// There are 5 col
                    {
                        // k runs to 4 for the tallest column; the length test skips the missing
                        // fourth row of column 2.
                        for (int k = 0; k < 4; ++k ) // Checking 4 times col
                        {                           
                            if (k < m_DataMap[j].Length && i == m_NormalGameData[NormalGameIndex].m_GridIcon[m_DataMap[j][k]])	// check same iocn
                            {
                                Icons_Temp.IconIndex = i;									// Icon number
                                Icons_Temp.DataIndex.Add(m_DataMap[j][k]);					//數據在哪個位置
                                ++Icons_Temp.ColumnIconsCount[j];							// This icon num per col
                            }
                        }
                    }

                    if (Icons_Temp.DataIndex.Count >= 3) // Three or more same icon
                    {
                        int LineLength = CheckLineLength(Icons_Temp);

                        // Below 10 LineLength counts columns from the left; 10 and above counts
                        // from the right, with the count in the ones digit, e.g. 13 is three
                        // columns ending at column 4.
                        if (LineLength % 10 >= 3) // Same icon can be connected in two directions and three or more numbers
                        {
                            //線獎 加倍
                            LineData LD =  new LineData()
                            {
                                m_Icon = -1,
                                m_Data = new List<int>(),
                                m_bIconsDataMap = new bool[19],
                                m_bLineIsRatio = new bool[8]
                            };
                            LD.m_Icon = Icons_Temp.IconIndex;
                            // CheckScore returns ratio-weighted units and the bet is applied here,
                            // e.g. 18 units at bet 200 give 36.
                            LD.m_Score = CheckScore(Icons_Temp, LineLength, m_NormalGameData[NormalGameIndex].m_Ratio) * m_iBetBase / 100;
                            LD.LineCount = LineLength % 10;
                            if (LineLength < 10) // line from left to right
                            {
                                for (int _1 = 0; _1 < LineLength; ++_1)     // 1 - 5
                                {
                                    for (int _2 = 0; _2 < m_DataMap[_1].Length; ++_2) // 1 - 4
                                    {
                                        if (m_NormalGameData[NormalGameIndex].m_GridIcon[m_DataMap[_1][_2]] == LD.m_Icon) // check same icon, and get same icon position
                                        {
                                            LD.m_Data.Add(m_DataMap[_1][_2]);               // 線獎的資料
                                            LD.m_bIconsDataMap[m_DataMap[_1][_2]] = true;   // 線獎的資料 有進行連線的數都會標註

                                            // Cells enter m_ExplodeIcons in column order; the
                                            // controller only tests the list with Contains.
                                            m_NormalGameData[NormalGameIndex].m_ExplodeIcons.Add(m_DataMap[_1][_2]); // 會爆炸的圖形編號
                                            m_NormalGameData[NormalGameIndex].m_IsExplode[m_DataMap[_1][_2]] = true; // 回合普通圖形資料，index 對應到期爆
                                        }
                                    }
                                }
                            }
                            else// line from right to left 
                            {
                                // A right-side line walks columns 4 down to 5 − length, e.g.
                                // length 3 covers columns 4, 3 and 2.
                                for (int _1 = 4; _1 > 4 - (LineLength % 10); --_1)
                                {
                                    for (int _2 = 0; _2 < m_DataMap[_1].Length; ++_2)
                                    {
                                        if (m_NormalGameData[NormalGameIndex].m_GridIcon[m_DataMap[_1][_2]] == LD.m_Icon)
                                        {
                                            LD.m_Data.Add(m_DataMap[_1][_2]);
                                            LD.m_bIconsDataMap[m_DataMap[_1][_2]] = true;
                                            
                                            m_NormalGameData[NormalGameIndex].m_ExplodeIcons.Add(m_DataMap[_1][_2]);
                                            m_NormalGameData[NormalGameIndex].m_IsExplode[m_DataMap[_1][_2]] = true;
                                        }
                                    }
                                }
                            }
                            m_NormalGameData[NormalGameIndex].m_LineData.Add(LD);
                            m_NormalGameData[NormalGameIndex].m_iTotalLineScore += LD.m_Score;
                        }
                    }
                }
            }

            // Records, for each line, which of the eight ratio cells it passes through.
            for (int i = 0; i < m_RatioMap.Length; i++)
            {
                for (int j = 0; j < m_NormalGameData[NormalGameIndex].m_LineData.Count; ++j)
                {
                    LineData LD = m_NormalGameData[NormalGameIndex].m_LineData[j];
                    if (LD.m_Data.Contains(m_RatioMap[i]))
                    {
                        m_NormalGameData[NormalGameIndex].m_LineData[j].m_bLineIsRatio[i] = true;
                    }
                }
            }

            // A ratio cell is flagged for the round when a paying line explodes it; bonus cells
            // join m_ExplodeIcons only after this check. The controller flashes these flags in
            // phase 4.
            for (int i = 0; i < m_RatioMap.Length; i++)
            {
                if (m_NormalGameData[NormalGameIndex].m_ExplodeIcons.Contains(m_RatioMap[i]))
                {
                    m_NormalGameData[NormalGameIndex].m_bIsRatio[i] = true;
                }
            }

            // Check bonus icon ('7') in the middle three columns; three or more start the bonus game
            // return bonus icon position
            if (m_NormalGameData[NormalGameIndex].m_GridIcon.Contains(7)) // Data, if contain 7 
            {
                // Only columns 1 to 3 are searched, so a 7 in an edge column never counts.
                for (int j = 1; j < 4; ++j)
                {
                    for (int k = 0; k < m_DataMap[j].Length; k++)//四行
                    {
                        if (m_NormalGameData[NormalGameIndex].m_GridIcon[m_DataMap[j][k]] == 7)
                        {
                            m_NormalGameData[NormalGameIndex].m_BonusIconsData.Add(m_DataMap[j][k]);
                            m_NormalGameData[NormalGameIndex].m_bBonusDataMap[m_DataMap[j][k]] = true;
                        }
                    }
                }

                // Three or more bonus icons build the round's bonus scenes and make the bonus
                // cells explode as well.
                if (m_NormalGameData[NormalGameIndex].m_BonusIconsData.Count >= 3)
                {
                    CheckBonus(NormalGameIndex);
                    for (int i = 0; i < m_NormalGameData[NormalGameIndex].m_BonusIconsData.Count; i++)
                    {
                        m_NormalGameData[NormalGameIndex].m_ExplodeIcons.Add(m_NormalGameData[NormalGameIndex].m_BonusIconsData[i]);
                        m_NormalGameData[NormalGameIndex].m_IsExplode[m_NormalGameData[NormalGameIndex].m_BonusIconsData[i]] = true;
                    }
                    hasBonus = true;
                }
                else
                {
                    // With fewer than three, no bonus scenes are built and nothing is taken from
                    // the bonus list.
                    m_NormalGameData[NormalGameIndex].m_BonusIconsData.Clear();
                }
            }
            
            // Set the explode, bonus and line flags of this round
            if (m_NormalGameData[NormalGameIndex].m_ExplodeIcons.Count > 0) m_NormalGameData[NormalGameIndex].m_HasExplode = true; 
            else m_NormalGameData[NormalGameIndex].m_HasExplode = false;

            if (m_NormalGameData[NormalGameIndex].m_BonusData.Count > 0) m_NormalGameData[NormalGameIndex].m_HasBonus = true;
            else m_NormalGameData[NormalGameIndex].m_HasBonus = false;

            if (m_NormalGameData[NormalGameIndex].m_LineData.Count > 0) m_NormalGameData[NormalGameIndex].m_HasLine = true;
            else m_NormalGameData[NormalGameIndex].m_HasLine = false;
        }

        /// <summary>
        /// Counts how many columns from column 0 hold the icon without a gap: j only moves on a
        /// hit, so after the first empty column every later pass rechecks that column. A left count
        /// below 2 is replaced by the right-side count plus 10; e.g. counts {0,0,1,2,1} give 0 from
        /// the left and 3 from the right, so 13 is returned. A left count of exactly 2 is returned
        /// as is.
        /// </summary>
        private int CheckLineLength(IconGroupData e_IconGroupData)
        {
            int LineLength = 0;

            // get line from left to right
            int i = 0, j = 0;
            for ( ; i < e_IconGroupData.ColumnIconsCount.Length; ++i)
            {
                if (e_IconGroupData.ColumnIconsCount[j] > 0)
                {
                    ++LineLength;
                    ++j;
                }
            }

            if (LineLength < 2) // LineLength < 2, get line from right to left
            {
                LineLength = 0;
                j = e_IconGroupData.ColumnIconsCount.Length - 1;
                for (int a = 0; a < e_IconGroupData.ColumnIconsCount.Length; ++a)
                {
                    if (e_IconGroupData.ColumnIconsCount[j] > 0)
                    {
                        ++LineLength;
                        --j;
                    }
                }
                LineLength += 10;   // Ones count the connected length; tens mark the direction (right to left)
            }
            return LineLength;
        }

        /// <summary>
        /// Pays base × the ratio of each edge-column cell × the product of the other columns'
        /// counts. E.g. icon 0 over 3 columns with counts {2,1,3,…} and ratios 1 and 2 on its
        /// column-0 cells gives 2×1×3 + 2×2×3 = 18.
        /// </summary>
        private int CheckScore(IconGroupData e_IconGroupData, int e_LineLength, List<int> e_Ratio)
        {
            //賠率*數量*其餘列數
            int score = 0;
            // e_LineLength % 10 is at least 3 here, so the second index is 0, 1 or 2.
            int iconScore = m_IconsBase[e_IconGroupData.IconIndex][e_LineLength % 10 - 3];
            List<int> iconRate = new List<int>();
            int count = 1;
            if (e_LineLength < 10)
            {
                iconRate.Clear();
                // Only column 0's ratio cells are read, top to bottom, giving one ratio for each
                // of the icon's column-0 cells.
                for (int i = 0; i < 4; ++i)
                {
                    if (e_IconGroupData.DataIndex.Contains(m_RatioMap[i]))
                    {
                        iconRate.Add(e_Ratio[i]);
                    }
                }

                for (int i = 1; i < e_LineLength; ++i)
                {
                    count *= e_IconGroupData.ColumnIconsCount[i];
                }

                for (int i = 0; i < e_IconGroupData.ColumnIconsCount[0]; ++i)
                {
                    score += iconScore * iconRate[i] * count;
                }

                // A full five-column line pays from the right as well: column 4's ratios times the
                // counts of columns 3 down to 0.
                if (e_LineLength >= 5)
                {
                    iconRate.Clear();
                    for (int i = 4; i < 8; ++i)
                    {
                        if (e_IconGroupData.DataIndex.Contains(m_RatioMap[i]))
                        {
                            iconRate.Add(e_Ratio[i]);
                        }
                    }
                    count = 1;
                    for (int i = e_IconGroupData.ColumnIconsCount.Length - 2; i >= e_IconGroupData.ColumnIconsCount.Length - e_LineLength; --i)
                    {
                        count *= e_IconGroupData.ColumnIconsCount[i];
                    }
                    for (int i = 0; i < e_IconGroupData.ColumnIconsCount[4]; ++i)
                    {
                        score += iconScore * iconRate[i] * count;
                    }
                }
            }
            else
            {
                iconRate.Clear();
                for (int i = 4; i < 8; ++i)
                {
                    if (e_IconGroupData.DataIndex.Contains(m_RatioMap[i]))
                    {
                        iconRate.Add(e_Ratio[i]);
                    }
                }
                count = 1;
                // For a right-side line of n columns the product covers columns 3 down to 5 − n,
                // e.g. n = 4 multiplies columns 3, 2 and 1.
                for (int i = e_IconGroupData.ColumnIconsCount.Length - 2; i >= e_IconGroupData.ColumnIconsCount.Length - e_LineLength % 10; --i)
                {
                    count *= e_IconGroupData.ColumnIconsCount[i];
                }
                for (int i = 0; i < e_IconGroupData.ColumnIconsCount[4]; ++i)
                {
                    score += iconScore * iconRate[i] * count;
                }
            }
            return score;
        }

        //轉輪獎
        private void CheckBonus(int e_NormalGameIndex)
        {            
            // iTimes is the current bonus level, starting at 1; iTempTimes keeps it across a
            // max-level entry.
            int iTimes = 1;
            int iTempTimes = 1;
            for (int i = 0; i < m_TempBonusGameData.Count; i++)
            {
                // An exit entry (outer 9) closes this round's bonus. It is added with score 0,
                // then it and every entry before it are removed, so the next triggering round
                // starts after it. With no exit entry, all remaining entries are taken and none
                // are removed.
                if (m_TempBonusGameData[i] % 1000 == 9)  // Empty Icon
                {
                    BonusData Bonus_Temp = new BonusData()
                    {
                        m_iOutSide = -1,
                        m_iInSide = -1,
                        m_iLevel = 1
                    };

                    Bonus_Temp.m_iInSide = m_TempBonusGameData[i] / 1000;
                    Bonus_Temp.m_iOutSide = m_TempBonusGameData[i] % 1000;
                    Bonus_Temp.m_iScore = 0;
                    Bonus_Temp.m_iLevel = iTimes;
                    m_NormalGameData[e_NormalGameIndex].m_BonusData.Add(Bonus_Temp);
                    m_TempBonusGameData.RemoveRange(0, i + 1);
                    break;
                }
                BonusData Bonus_Temp1 = new BonusData()
                {
                    m_iOutSide = -1,
                    m_iInSide = -1,
                };                
                Bonus_Temp1.m_iInSide = m_TempBonusGameData[i] / 1000;
                Bonus_Temp1.m_iOutSide = m_TempBonusGameData[i] % 1000;
                // The stored level is the one before this entry's own code takes effect, so a
                // level-up entry still shows the old level.
                Bonus_Temp1.m_iLevel = iTimes;
                // Level 5 lasts for one entry after a max-level entry, then the saved level
                // returns; e.g. codes 7, 8, 3, 3 get levels 1, 2, 5, 2.
                if (iTimes == 5)
                {
                    iTimes = iTempTimes;
                }
                // 0 - 6 score, 7 level up, 8 max level, 9 exit
                if (m_TempBonusGameData[i] % 1000 < 7) 
                {
                    // E.g. outer 2 with inner 3 at bet 100 scores 3 × 3 × 100 = 900.
                    Bonus_Temp1.m_iScore = m_BonusBase[m_TempBonusGameData[i] % 1000] * (m_TempBonusGameData[i] / 1000) * m_iBetBase;
                }
                else
                {
                    Bonus_Temp1.m_iScore = 0;
                    if (m_TempBonusGameData[i] % 1000 == 7)
                    {
                        Bonus_Temp1.m_bIsLevelUp = true;
                        iTimes++;
                        // Level-ups stop at 4; 5 is reached only through a max-level entry.
                        if (iTimes >= 4)
                        {
                            iTimes = 4;
                        }
                    }
                    else if (m_TempBonusGameData[i] % 1000 == 8) // this stage 
                    {
                        Bonus_Temp1.m_bIsMaxLevel = true;
                        iTempTimes = iTimes;
                        iTimes = 5;
                    }
                }
                m_NormalGameData[e_NormalGameIndex].m_BonusData.Add(Bonus_Temp1);
            }
        }
        #endregion
    }
}

/*
 * Keeps the 50-slot betting state of one round and pushes it to the table view. Index i of each
 * int array matches m_BetUnits[i]. m_nSelfBets holds the local player's stake, m_nTotalBets the
 * other players' stake from the server, m_nRecordBets the stake kept for a repeat, and m_nWinItems
 * the win state after three result values are known. Server packets enter through recvShowBetChip
 * and recvConfirmSelfBet, button handlers change the local stakes, calculateWinItem, showWinItem
 * and playWinFlyChip run the settlement, and reset clears the round. init must run first, since it
 * wires m_Mother, the chip animator, every BetUnit, m_MyBetArea, m_BalanceResult and the click
 * listeners.
 */
using UnityEngine;
using System;

namespace Game27
{
    public class BetArea : MonoBehaviour
    {
        public Game27Main		m_Mother;
        /// <summary>
        /// Most loops here run over 50 indices and dereference each entry without a null check, so
        /// all 50 slots must hold a BetUnit before init.
        /// </summary>
        public BetUnit[]		m_BetUnits		= new BetUnit[50];
        public MyBetArea		m_MyBetArea;
        public BalanceResult	m_BalanceResult;

        public int[]			m_nSelfBets		= new int[50];
        /// <summary>
        /// Other players' stake per area, set by initBetChip or added to by recvShowBetChip.
        /// </summary>
        public int[]			m_nTotalBets	= new int[50];
        /// <summary>
        /// Copy of m_nSelfBets that reset leaves alone, so onContinueClick can restore the previous
        /// round's stake.
        /// </summary>
        public int[]			m_nRecordBets   = new int[50];
        /// <summary>
        /// 0 = not winning, 1 = winning with no own stake, 2 = winning with an own stake; filled by
        /// calculateWinItem.
        /// </summary>
        public int[]			m_nWinItems		= new int[50];
        public int[]			m_nWinScores	= new int[50];
        public int[]            m_nAddWin       = new int[50];
        public Transform[]		m_transBtnChips = new Transform[6];

        public ChipAnimationMag m_ChipAnimationMag;

        public Transform        m_transPlayerWin;

        public GameObject[]     m_goBetAreaCollider = new GameObject[10];

        private int				m_nSelfTotalBet;
        private bool			m_bConfirmBet;
        /// <summary>
        /// Once set, clickContuineAniFinish stops redrawing units; only reset clears it.
        /// </summary>
        private bool			m_bBetFail;

        // Self bet for all
        public int getSelfTotalBet()
        {
            return m_nSelfTotalBet;
        }
        /// <summary>
        /// Clamps a negative value to 0 and forwards the result to m_Mother so its display matches.
        /// </summary>
        public void setSelfTotalBet(int value)
        {
            if (value < 0)
                value = 0;

            m_nSelfTotalBet = value;

            m_Mother.setSelfTotalBet(m_nSelfTotalBet);
        }

        public bool isConfirmBet()
        {
            return m_bConfirmBet;
        }

        /// <summary>
        /// Sets m_Mother first, because chip animations later read m_Mother.m_nChipValue through
        /// this object. Each BetUnit gets its own index as ID, which Chip uses to choose its
        /// layout.
        /// </summary>
        public void init(Game27Main mother)
        {
            m_Mother = mother;

            m_ChipAnimationMag.init(this);

            for (int i = 0; i < m_BetUnits.Length; i++)
            {
                m_BetUnits[i].init(this, i);
            }

            m_MyBetArea.init(this);
            m_BalanceResult.init(this);


            // Every collider routes to onClickAreaCollider, which tells areas apart by GameObject
            // name.
            for (int i = 0; i < m_goBetAreaCollider.Length; ++i)
            {
                UIEventListener listener = UIEventListener.Get(m_goBetAreaCollider[i]);
                listener.onClick = onClickAreaCollider;
            }
        }
        /// <summary>
        /// Replaces the others' stake for one area instead of adding to it, and draws only that
        /// amount, without the local stake.
        /// </summary>
        public void initBetChip(int index, int bet)
        {
            m_nTotalBets[index] = bet;

            if (m_BetUnits[index] != null)
            {
                m_BetUnits[index].setTotalChip(bet);
            }

            m_MyBetArea.refreshOtherMoney();
        }

        /// <summary>
        /// Packet layout from btPos: one unsigned byte count, then for each entry one unsigned byte
        /// area id and a 2-byte amount read by readInt(2).
        /// </summary>
        public void recvShowBetChip(ByteArray bt, int btPos)
        {
            bt.position = btPos;

            // Fewer than 2 bytes means no usable entry, so nothing changes.
            if (bt.available < 2)
                return;


            int betCount = bt.readUnsignedByte();

            int betId = 0;
            int money = 0;
            for (int i = 0; i < betCount; ++i)
            {
                betId = bt.readUnsignedByte();
                money = bt.readInt(2);
                // The id and amount are already read, so skipping an out-of-range id keeps the
                // following entries aligned.
                if (betId >= m_nTotalBets.Length || betId >= m_nSelfBets.Length || betId >= m_BetUnits.Length)
                    continue;

                // Amounts add to the area's running total; for example, 500 already there plus an
                // entry of 1000 gives 1500, drawn as 1500 plus the local stake.
                m_nTotalBets[betId] += money;

                m_BetUnits[betId].setTotalChip(m_nSelfBets[betId] + m_nTotalBets[betId]);
            }

            m_MyBetArea.refreshOtherMoney();

            // The round total sent to m_Mother counts only the others' stakes, not m_nSelfBets.
            int totalBet = 0;
            for (int i = 0; i < 50; ++i)
            {
                totalBet += m_nTotalBets[i];
            }

            m_Mother.setTotalBet(totalBet);

        }
        /// <summary>
        /// Server confirmation of the local stake: all local bets are replaced by the listed
        /// amounts, in the same count/id/amount layout as recvShowBetChip.
        /// </summary>
        public void recvConfirmSelfBet(ByteArray bt, int btPos)
        {
            bt.position = btPos;

            for (int i = 0; i < 50; ++i)
            {
                m_nSelfBets[i] = 0;
            }
            m_nSelfTotalBet = 0;

            int betCount = bt.readUnsignedByte();

            int betId = 0;
            int money = 0;
            for (int i = 0; i < betCount; ++i)
            {
                betId = bt.readUnsignedByte();
                money = bt.readInt(2);
                if (betId >= m_nSelfBets.Length || betId >= m_nTotalBets.Length || betId >= m_BetUnits.Length)
                    continue;

                m_nSelfBets[betId] += money;

                m_BetUnits[betId].setTotalChip(m_nSelfBets[betId] + m_nTotalBets[betId]);

                m_nSelfTotalBet += money;
            }

            int totalBet = 0;
            for (int i = 0; i < 50; ++i)
            {
                totalBet += m_nTotalBets[i];

                // Money state 1 marks confirmed stakes (green in BetUnit.setMoneyColor).
                if (m_nSelfBets[i] > 0)
                    m_BetUnits[i].setMoneyColor(1);
            }

            m_Mother.setSelfTotalBet(m_nSelfTotalBet);
            m_Mother.setTotalBet(totalBet);

            // The confirmed sum is subtracted from the lobby balance on each call.
            Lobby.BasicInfo.Money -= m_nSelfTotalBet;
        }

        /// <summary>
        /// Callback passed to ChipAnimationMag.showAndFly; it runs when the carrying chip lands and
        /// redraws the area from the current arrays unless betFail has run.
        /// </summary>
        public void clickContuineAniFinish(int index, int selectChipValue)
        {
            if (!m_bBetFail)
            {
                m_BetUnits[index].setMyMoney(m_nSelfBets[index]);
                m_BetUnits[index].setTotalChip(m_nSelfBets[index] + m_nTotalBets[index]);
                m_BetUnits[index].setMoneyColor(0);
            }
        }

        public void onClickAreaCollider(GameObject go)
        {
            // Clicks count only while m_Mother.m_nState is 0 and before onConfirmClick; a name
            // outside the list opens nothing but still plays the sound.
            if (m_Mother.m_nState != 0 || m_bConfirmBet)
                return;

            // Names areaN_M map to openBetArea(N, M-1); area4 passes only the group.
            if (go.name == "area1_1")
                m_MyBetArea.openBetArea(1, 0);
            else if (go.name == "area1_2")
                m_MyBetArea.openBetArea(1, 1);
            else if (go.name == "area1_3")
                m_MyBetArea.openBetArea(1, 2);

            else if (go.name == "area2_1")
                m_MyBetArea.openBetArea(2, 0);
            else if (go.name == "area2_2")
                m_MyBetArea.openBetArea(2, 1);
            else if (go.name == "area2_3")
                m_MyBetArea.openBetArea(2, 2);

            else if (go.name == "area3_1")
                m_MyBetArea.openBetArea(3, 0);
            else if (go.name == "area3_2")
                m_MyBetArea.openBetArea(3, 1);
            else if (go.name == "area3_3")
                m_MyBetArea.openBetArea(3, 2);
            else if (go.name == "area4")
                m_MyBetArea.openBetArea(4);


            m_Mother.m_Root.playSound("btnOpenInfo", false);
        }

        /// <summary>
        /// Repeats the recorded stake: each area's local bet becomes m_nRecordBets[i], and
        /// m_nSelfTotalBet is rebuilt as their sum, e.g. records of 500 and 1000 give 1500.
        /// </summary>
        public void onContinueClick()
        {
            m_nSelfTotalBet = 0;

            for (int i = 0; i < 50; ++i )
            {
                m_nSelfBets[i] = m_nRecordBets[i];

                m_BetUnits[i].setMyMoney(m_nSelfBets[i]);

                m_BetUnits[i].setTotalChip(m_nSelfBets[i] + m_nTotalBets[i]);

                m_BetUnits[i].setMoneyColor(0);

                m_nSelfTotalBet += m_nRecordBets[i];
            }

            m_MyBetArea.onContinueClick();


            m_Mother.setSelfTotalBet(m_nSelfTotalBet);
        }

        public void onConfirmClick()
        {
            // After this, onClickAreaCollider ignores clicks until reset clears the flag.
            m_bConfirmBet = true;
            m_Mother.setButtonState();
        }

        public void onCancelClick()
        {
            // Drops every local stake and redraws each area with only the others' stake.
            for (int i = 0; i < 50; ++i)
            {
                m_nSelfBets[i] = 0;

                m_BetUnits[i].setTotalChip(m_nTotalBets[i]);
                m_BetUnits[i].setMyMoney(0);
            }


            m_MyBetArea.onCancelClick();
            m_nSelfTotalBet = 0;
            m_Mother.setSelfTotalBet(m_nSelfTotalBet);
        }

        private void flyChip(int money, int betAreaIndex, int flyType)
        {
            // Splits money greedily into six slots of 50000, 10000, 5000, 1000, 500 and 100,
            // dropping any remainder under 100; e.g. 61700 gives one each of 50000, 10000, 1000
            // and 500 plus two of 100. The sprite value for slot i comes from
            // m_Mother.m_nChipValue[i].
            int chipValue = 0;
            int[] nChipCount = new int[6];

            nChipCount[5] = money / 50000;
            money -= nChipCount[5] * 50000;

            nChipCount[4] = money / 10000;
            money -= nChipCount[4] * 10000;

            nChipCount[3] = money / 5000;
            money -= nChipCount[3] * 5000;

            nChipCount[2] = money / 1000;
            money -= nChipCount[2] * 1000;

            nChipCount[1] = money / 500;
            money -= nChipCount[1] * 500;

            nChipCount[0] = money / 100;
            money -= nChipCount[0] * 100;

            // Type 0 flies one sprite per used slot, not per chip, from the chip button to the
            // area; only the largest slot's sprite carries the clickContuineAniFinish callback, so
            // the redraw runs once.
            if (flyType == 0)
            {
                bool finished = false;

                for (int i = 5; i >= 0; --i)
                {
                    if (nChipCount[i] > 0)
                    {
                        chipValue = m_Mother.m_nChipValue[i];

                        if (finished)
                        {
                            m_ChipAnimationMag.showAndFly(betAreaIndex, chipValue, m_transBtnChips[i].position, m_BetUnits[betAreaIndex].m_TotalChip.transform.position, false);
                        }
                        else
                        {
                            m_ChipAnimationMag.showAndFly(betAreaIndex, chipValue, m_transBtnChips[i].position, m_BetUnits[betAreaIndex].m_TotalChip.transform.position, false, clickContuineAniFinish);
                            finished = true;
                        }
                    }
                }
            }
            else if (flyType == 1)
            {
                // Type 1 flies the same per-slot sprites the other way, from the area to the chip
                // buttons, with no callback.
                for (int i = 5; i >= 0; --i)
                {
                    if (nChipCount[i] > 0)
                    {
                        chipValue = m_Mother.m_nChipValue[i];
                        m_ChipAnimationMag.showAndFly(betAreaIndex, chipValue, m_BetUnits[betAreaIndex].m_TotalChip.transform.position, m_transBtnChips[i].position, false);
                    }
                }
            }
            else if (flyType == 2)
            {
                // Type 2 flies every chip separately toward m_transPlayerWin, each from a random
                // offset around the area's stack; areas 48 and 49 get a wider spread of ±0.25
                // instead of ±0.15.
                for (int i = 5; i >= 0; --i)
                {
                    for (int j = 0; j < nChipCount[i]; ++j)
                    {
                        Vector3 pos = m_BetUnits[betAreaIndex].m_TotalChip.transform.position;

                        if (betAreaIndex == 48 || betAreaIndex == 49)
                        {
                            pos.x += UnityEngine.Random.Range(-0.25f, 0.25f);
                            pos.y += UnityEngine.Random.Range(-0.25f, 0.25f);
                        }
                        else
                        {
                            pos.x += UnityEngine.Random.Range(-0.15f, 0.15f);
                            pos.y += UnityEngine.Random.Range(-0.15f, 0.15f);
                        }

                        chipValue = m_Mother.m_nChipValue[i];
                        m_ChipAnimationMag.showAndFly(betAreaIndex, chipValue, pos, m_transPlayerWin.position, true);
                    }
                }
            }
        }

        public void clearRecordBet()
        {
            for (int i = 0; i < 50; ++i)
            {
                m_nRecordBets[i] = 0;
            }

            m_MyBetArea.clearAreaRecordBet();
        }

        public void setRecordBet()
        {
            // Snapshot of the current local stake for a later onContinueClick.
            for (int i = 0; i < 50; ++i )
            {
                m_nRecordBets[i] = m_nSelfBets[i];
            }

            m_MyBetArea.setAreaRecordBet();
        }

        public void betFail()
        {
            // Marks the bet as failed so later clickContuineAniFinish callbacks no longer redraw,
            // then clears local stakes and shows only the others' stake.
            m_bBetFail = true;

            for (int i = 0; i < 50; ++i)
            {
                m_nSelfBets[i] = 0;

                m_BetUnits[i].setTotalChip(m_nTotalBets[i]);
                m_BetUnits[i].setMyMoney(0);
            }

            m_nSelfTotalBet = 0;
            m_MyBetArea.betFail();
        }

        public void calculateWinItem(int si1, int si2, int si3, int winScore)
        {
            // A 0 in any value returns at once, leaving the previous m_nWinItems untouched.
            if (si1 == 0 || si2 == 0 || si3 == 0)
                return;

            int sum = 0;
            
            bool[] winList = new bool[50];
            for (int i = 0; i < 50; ++i)
            {
                winList[i] = false;

                m_nWinItems[i] = 0;
                m_nWinScores[i] = 0;
            }

            
            // Index layout used below: 0-5 a triple of that value, 6 any triple, 7-12 a pair of
            // value 1-6, 13-26 the sum 4-17, 27-41 each pair of two different values, 42-47 a
            // single value, 48/49 the sum split.
            if (si1 == si2 && si1 == si3)
            {
                winList[si1 - 1] = true;
                winList[6] = true;
            }

            if (si1 == si2)
            {
                winList[si1 + 6] = true;
            }

            if (si1 == si3)
            {
                winList[si1 + 6] = true;
            }

            if (si2 == si3)
            {
                winList[si2 + 6] = true;
            }

            sum = si1 + si2 + si3;
            if (sum >= 4 && sum <= 17)
            {
                // The sum maps to sum+9, so 4 gives 13 and 17 gives 26; sums 3 and 18 set nothing
                // here.
                winList[sum + 9] = true;
            }

            // For each pair i<j of different values present, the index is a running offset: i=1
            // covers 27-31, i=2 32-35, i=3 36-38, i=4 39-40, i=5 41; e.g. 2 and 5 give 32+5-3 =
            // 34.
            for (int i = 1; i <= 5; ++i)
            {
                if (si1 == i || si2 == i || si3 == i)
                {
                    for (int j = i+1; j <= 6; ++j)
                    {
                        if (si1 == j || si2 == j || si3 == j)
                        {
                            if (i == 1)
                                winList[(27 + j - 2)] = true;

                            else if (i == 2)
                                winList[(32 + j - 3)] = true;

                            else if (i == 3)
                                winList[(36 + j - 4)] = true;
                            
                            else if (i == 4)
                                winList[(39 + j - 5)] = true;
                            
                            else if (i == 5)
                                winList[(41 + j - 6)] = true;                           
                        }
                    }
                }
            }


            // Each value v sets v+41, so 1 gives 42 and 6 gives 47; a repeated value sets the same
            // index again.
            winList[si1 + 41] = true;
            winList[si2 + 41] = true;
            winList[si3 + 41] = true;

            // Only when there is no triple: a sum of 11 or more sets 49, otherwise 48. Example
            // 2,2,5: indices 8, 18, 34, 43, 46 and 48 win.
            if (!winList[6])
            {
                if (sum >= 11)
                    winList[49] = true;
                else
                    winList[48] = true;
            }

            for (int i = 0; i < 50; ++i)
            {
                if (winList[i])
                {
                    // exist self bet item
                    if (m_nSelfBets[i] > 0)
                        m_nWinItems[i] = 2;

                    else m_nWinItems[i] = 1;
                }
            }

            // Hands the result to m_BalanceResult and hides it straight away.
            m_BalanceResult.setWinList(m_nSelfBets, m_nWinItems, m_nAddWin, new int[3] { si1, si2, si3 }, winScore);
            m_BalanceResult.hide();
        }

        public void showWinItem()
        {
            // Win state 1 uses background state 3 and win state 2 uses state 2, so areas with an
            // own stake flicker faster.
            for (int i = 0; i < 50; ++i)
            {
                // exist win item
                if (m_nWinItems[i] == 1)
                {
                    m_BetUnits[i].setBgColor(3);
                }
                // exist self bet item
                else if (m_nWinItems[i] == 2)
                {
                    m_BetUnits[i].setBgColor(2);
                }
            }
        }

        public void playWinFlyChip()
        {
            // Empties every area's display, then flies chips worth m_nWinScores[i] from each area
            // whose win state is 2.
            for (int i = 0; i < 50; ++i)
            {
                m_BetUnits[i].setMyMoney(0);
                m_BetUnits[i].setTotalChip(0);

                // exist self bet item
                if (m_nWinItems[i] == 2)
                {
                    flyChip(m_nWinScores[i], i, 2);
                }
            }
        }

        public void reset()
        {
            // Clears round state and every unit but keeps m_nRecordBets, which onContinueClick
            // reads in the next round.
            for (int i = 0; i < 50; ++i)
            {
                m_nSelfBets[i] = 0;
                m_nTotalBets[i] = 0;
                m_nWinItems[i] = 0;
                m_nAddWin[i] = 0;
                m_nWinScores[i] = 0;

                m_BetUnits[i].reset();
            }

            m_nSelfTotalBet = 0;
            m_bConfirmBet = false;
            m_bBetFail = false;

            m_BalanceResult.reset();
            
            m_MyBetArea.reset();
        }

        public void setAddWin(int index, int add)
        {
            // Only stores the value; it reaches the result view when calculateWinItem passes
            // m_nAddWin to m_BalanceResult.
            m_nAddWin[index] = add;
        }

        public void refreshBet()
        {
            // Redraws every area from the arrays with money state 0.
            for (int i = 0; i < 50; ++i)
            {
                m_BetUnits[i].setMyMoney(m_nSelfBets[i]);
                m_BetUnits[i].setTotalChip(m_nSelfBets[i] + m_nTotalBets[i]);
                m_BetUnits[i].setMoneyColor(0);
            }

        }
    }
}

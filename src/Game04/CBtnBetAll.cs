/*
 * Raises the bet on every bet area of Game04Main together, by one per click or in repeated steps
 * while the button is held. The constructor hooks the button's press and click events. The press
 * handler arms a counter that tick(), called repeatedly from outside, uses to pace calls to
 * addBetNumber. addBetNumber caps each area's bet, checks the total against the player's money and
 * writes the results back to the labels.
 */
using UnityEngine;

namespace Game04
{
    public class CBtnBetAll
    {
        public bool m_bPress;

        int m_iTick;
        int[] m_aryIBaseBet;
        int iMaxCount;
        int iTotalBet;

        int iMaxBet = 100;



        public CBtnBetAll()
        {

        }

        public CBtnBetAll(UnityEngine.GameObject objBtn)
        {
            UIEventListener.Get(objBtn).onPress  = onBtnPress;
            UIEventListener.Get(objBtn).onClick = onBtnClick;
            // Holds one working bet per area; m_aryNumBet must have at most eight entries, or
            // addBetNumber indexes past this array.
            m_aryIBaseBet = new int[8];
        }

        public void tick()
        {
            if (m_bPress)
            {
                // Nothing is added for the first 15 ticks of a hold; then every third tick adds 1
                // (ticks 18 to 60), and after tick 60 every third tick adds 4.
                if (m_iTick % 3 == 0)
                {
                    if (m_iTick > 60)
                    {
                        addBetNumber(4);
                    }
                    else if (m_iTick > 15)
                    {
                        addBetNumber(1);
                    }
                }
                m_iTick++;
            }
        }

        public void addBetNumber(int iBet)
        {
            // The cap is Level times 5, at least 5 and at most 100, so level 7 gives 35 and level
            // 30 gives 100; test mode keeps 100.
            iMaxBet = 100;
            iMaxCount = 0;
            iTotalBet = 0;

            if (!Game04Main.m_bTestMode)
            {
                if (Lobby.BasicInfo.Level == 0)
                {
                    iMaxBet = 5;
                }
                else
                {
                    iMaxBet = Lobby.BasicInfo.Level * 5;
                }

                if (iMaxBet > 100)
                {
                    iMaxBet = 100;
                }
            }

            for (int i = 0; i < Game04Main.instance.m_aryNumBet.Length; i++)
            {
                // A pending rebet starts every area from zero instead of from the displayed
                // number.
                if (Game04Main.instance.m_bReBetAll)
                {
                    m_aryIBaseBet[i] = 0;
                }
                else
                {
                    m_aryIBaseBet[i] = int.Parse(Game04Main.instance.m_aryNumBet[i].text);
                }
                m_aryIBaseBet[i] += iBet;

                if (m_aryIBaseBet[i] >= iMaxBet)
                {
                    m_aryIBaseBet[i] = iMaxBet;
                    iMaxCount++;
                }

                // Each bet unit counts as 10 toward the total.
                iTotalBet += m_aryIBaseBet[i] * 10;
                Game04Main.instance.m_aryBtnBet[i].m_bReBet = false;
            }

            Game04Main.instance.m_bReBetAll = false;
            if (!Game04Main.m_bTestMode)
            {
                if (iTotalBet > Lobby.BasicInfo.Money)
                {
                    // When the total is unaffordable, the step is retried one smaller (4, 3, 2,
                    // 1). Only a step of 1 shows the message and ends the hold. The failed attempt
                    // writes nothing to the labels.
                    if (iBet == 1)
                    {
                        CSoundPlayer.instance.play(12);
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
                        m_bPress = false;
                    }
                    else
                        addBetNumber(iBet - 1);

                    return;
                }
            }

            // When every area is at the cap the hold ends, but the capped values are still written
            // below.
            if (iMaxCount >= m_aryIBaseBet.Length)
            {
                if (iMaxBet == 100)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(999), null, null, MsgBoxType.MsgBoxType_Ok);
                }
                else
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + " " + iMaxBet.ToString(), null, null, MsgBoxType.MsgBoxType_Ok);
                }

                m_bPress = false;
            }

            for (int i = 0; i < m_aryIBaseBet.Length; i++)
            {
                Game04Main.instance.m_aryNumBet[i].text = m_aryIBaseBet[i].ToString();
            }

            Game04Main.instance.setTotalBet(iTotalBet);
            CSoundPlayer.instance.play(12);
        }

        void onBtnPress(GameObject go, bool state)
        {
            m_bPress = state;
            m_iTick = 0;
        }

        void onBtnClick(GameObject go)
        {
            addBetNumber(1);
        }
    }
}

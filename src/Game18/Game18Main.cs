using UnityEngine;
using System.Collections.Generic;
using Communication;
using Public;
using Utility;

namespace Game18
{
    // draw poker's main (the "Game18/Game18Main" object): the prefabs and sounds that its machines use,
    // the round's stage and state that they read, and the help page's info; a GameInstance on 5018 that deals,
    // draws and doubles up with the server and ticks its machines
    public class Game18Main : GameInstance
    {
        /// <summary>
        /// the server's balance replaces the bets already taken off locally in OnBetClick
        /// </summary>
        public GameObject m_PrefabCard;
        public GameObject m_prefabCardLight;
        public GameObject m_prefabKeepCard;
        public AudioClip[] m_Sounds;
        public CGameControlMgr m_GameControl;
        public CInfo m_Info;
        public UISprite m_InfoSprite;
        public UIPanel m_InfoPanel;
        public CNormalMachina m_NormalMachina;
        public CChargeMachina m_ChargeMachina;
        public CMessageShower m_MessageShower;
        public GameObject m_btnBet;
        public GameObject m_btnDeal;
        public GameObject m_btnBig;
        public GameObject m_btnSmall;

        /// <summary>
        /// sent as a single byte in the bet and deal messages, so it must stay a constant within
        /// 0..255 or those array initialisers no longer compile
        /// </summary>
        private const int BET_UNIT = 200;
        /// <summary>
        /// bets allowed per hand, so the stake runs from 200 to 800
        /// </summary>
        private const int MAX_BET_COUNT = 4;
        // 0 bet, 1 deal sent, 2 holds, 3 draw sent, 4 result, 5 double-up sent,
        // 6 a win asks: double up (Start) or give up (Bet, the next bet), 7 double up: Big or Small
        private int m_iState;
        /// <summary>
        /// 0..MAX_BET_COUNT; at zero the deal is refused
        /// </summary>
        private int m_iBetCount;
        private int m_iWin;
        private int m_iWinKind;
        private int m_iFinalMoney;
        private bool m_bNewHand;

        // 1: the cards fly in from the deck, 2: the unheld cards are revealed
        public int m_iFinishState;
        public int m_iCurrentStage;
        public bool bCheck;
        public bool m_bTestMode;
        public bool m_bRevealDone;

        void Start()
        {
            m_NormalMachina.initNormalMachina(gameObject);
            m_ChargeMachina.initChargeMachina(gameObject);
            m_MessageShower.initMessageShower(gameObject);
            UIEventListener.Get(m_btnBet).onClick = OnButtonClick;
            UIEventListener.Get(m_btnDeal).onClick = OnButtonClick;
            UIEventListener.Get(m_btnBig).onClick = OnButtonClick;
            UIEventListener.Get(m_btnSmall).onClick = OnButtonClick;
        }

        void Update()
        {
            // the hand set up by gameInitialData starts here on the next frame, not inside the
            // network call
            if (m_bNewHand)
            {
                m_bNewHand = false;
                newHand();
            }
            m_NormalMachina.tick();
            m_MessageShower.tick();
            if (m_iState == 4 && m_iWin > 0 && m_MessageShower.m_iCurrentState == 0)
            {
                // the win has blinked: the give-up prompt
                m_iState = 6;
                m_MessageShower.toStateChargeOrNot();
            }
            // set once per finished reveal by slowCardRevealDone and cleared below, so each reveal
            // is handled exactly once
            if (!m_bRevealDone)
            {
                return;
            }
            m_bRevealDone = false;
            // m_iFinishState comes from NetworkHandle: 1 after the deal (21), 2 after the draw
            // (22)
            if (m_iFinishState == 1)
            {
                m_iState = 2;
                m_MessageShower.toStateSelectReserve();
                m_NormalMachina.startSense();
            }
            else
            {
                m_NormalMachina.setCardLight();
                if (m_iWinKind < 3)
                {
                    // all five cards win: the big prize's words
                    m_MessageShower.toStateWinBigBounty(m_iWinKind);
                }
                showResult();
            }
        }

        /// <summary>
        /// only reached after the draw or a double-up, since only messages 22 and 23 fill m_iWin
        /// and m_iFinalMoney
        /// </summary>
        void showResult()
        {
            m_iState = 4;
            Lobby.BasicInfo.Money = m_iFinalMoney;
            m_GameControl.scoreValue = m_iWin;
            m_MessageShower.toStateContinueWL(m_iWin > 0);
        }

        // the last hand and banners go; the double-ups won in a row start again
        void newHand()
        {
            m_iState = 0;
            m_iBetCount = 0;
            m_iCurrentStage = 0;
            m_NormalMachina.reset();
            m_NormalMachina.stopSense(false);
            m_NormalMachina.stopLight();
            m_MessageShower.closeWord();
            m_MessageShower.toStateBetFirst();
        }

        public void OnButtonClick(GameObject obj)
        {
            if (obj == m_btnBet)
            {
                OnBetClick();
            }
            else if (obj == m_btnDeal)
            {
                OnDealClick();
            }
            else if (m_iState == 7)
            {
                // double up: big or small
                m_iState = 5;
                // state 5 is set before sending, so further Big or Small clicks are ignored until
                // message 23 arrives; Big sends 1, Small 0
                GameNetworkMgr.Current.send(new byte[] { 23, (byte)(obj == m_btnBig ? 1 : 0) });
            }
        }

        void OnBetClick()
        {
            // no return after newHand, so the same click also places the first bet of the new hand
            if (m_iState == 4 || m_iState == 6)
            {
                // the next round (a win not doubled up is given up)
                newHand();
            }
            if (m_iState != 0 || m_iBetCount >= MAX_BET_COUNT)
            {
                return;
            }
            if (Lobby.BasicInfo.Money < BET_UNIT)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));
                return;
            }
            m_iBetCount++;
            m_GameControl.totalBetValue = BET_UNIT * m_iBetCount;
            GameNetworkMgr.Current.send(new byte[] { 20, BET_UNIT });
            // taken off at once so the balance check above sees it on the next click
            Lobby.BasicInfo.Money -= BET_UNIT;
        }

        void OnDealClick()
        {
            if (m_iState == 0)
            {
                if (m_iBetCount == 0)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(31));
                    return;
                }
                m_iState = 1;
                m_MessageShower.toStateOpeningCard();
                GameNetworkMgr.Current.send(new byte[] { 21, BET_UNIT });
            }
            else if (m_iState == 2)
            {
                // the draw: the held cards (1) stay
                m_iState = 3;
                m_NormalMachina.stopSense(false);
                // the list needs at least five entries, each sent as one byte
                List<int> holds = m_NormalMachina.getReserveMap();
                m_MessageShower.toStateOpeningCard();
                GameNetworkMgr.Current.send(new byte[] { 22, (byte)holds[0], (byte)holds[1], (byte)holds[2], (byte)holds[3], (byte)holds[4] });
            }
            else if (m_iState == 6)
            {
                // the double-up is taken: Big or Small next
                m_iState = 7;
                m_NormalMachina.stopLight();
                m_MessageShower.toStateCharge();
            }
        }

        public bool getTestMode
        {
            get { return m_bTestMode; }
        }

        public AudioSource playSound(int index, bool loop = false)
        {
            return SoundPlayer.PlaySound(m_Sounds[index], loop, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }

        // the winning cards of a partial hand: those whose point (code 1..52, point = (code-1)/4+1) another card shares
        public List<bool> judgeRemainCard(List<int> cards)
        {
            List<bool> win = new List<bool>();
            for (int i = 0; i < cards.Count; i++)
            {
                int same = 0;
                for (int j = 0; j < cards.Count; j++)
                {
                    // each card matches itself, so same is at least 1 and over 1 means a pair or
                    // more; codes 1, 4, 5 give points 1, 1, 2 and [true, true, false]
                    if ((cards[i] - 1) / 4 == (cards[j] - 1) / 4)
                        same++;
                }
                win.Add(same > 1);
            }
            return win;
        }

        public void slowCardRevealDone()
        {
            m_bRevealDone = true;
        }

        // the help page was laid out again: its info is shown
        public void resetHelpCallBack()
        {
            m_InfoSprite.gameObject.SetActive(true);
            m_InfoPanel.gameObject.SetActive(true);
        }

        public override void gameInitialData(byte[] data)
        {
            m_GameControl.machineNo = ServiceHardSocket.bytetoInt(data[1], data[2]);
            m_GameControl.scoreValue = 0;
            m_GameControl.totalBetValue = 0;
            m_iFinishState = 0;
            // a fresh hand once the game is on: its cards and banners are reset only while they are active
            m_iState = 0;
            m_bNewHand = true;
        }

        public override void backToSelector()
        {
        }

        // layout assumed after Game06's: 21 (deal) [1-5] cards 1..52, [6] win kind (< 4 a win); 22 (draw) the same, [7-9] win, [10-13] money; 23 (double-up) [1-3] machine cards, [4-9] history, [10] 1 big/0 small, [11-13] win, [14-17] money
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 21:
                case 22:
                    // 21 - 20 = 1 (dealt), 22 - 20 = 2 (drawn); the machine then reveals and calls
                    // slowCardRevealDone
                    m_iFinishState = data[0] - 20;
                    m_iWinKind = data[6];
                    // only the draw carries the win and the balance; a deal needs at least 7
                    // bytes, a draw 14
                    if (data[0] == 22)
                    {
                        m_iWin = ServiceHardSocket.bytetoInt(data[7], data[8], data[9]);
                        m_iFinalMoney = ServiceHardSocket.bytetoInt(data[10], data[11], data[12], data[13]);
                    }
                    m_NormalMachina.slowReveal(data[1], data[2], data[3], data[4], data[5], data[6]);
                    break;
                case 23:
                    // a double-up result reads up to data[17], so it needs at least 18 bytes
                    m_ChargeMachina.setResult(data[1], data[2], data[3], data[4], data[5], data[6], data[7], data[8], data[9]);
                    if (data[10] == 1)
                    {
                        m_MessageShower.toStateChargeResultBig();
                    }
                    else
                    {
                        m_MessageShower.toStateChargeResultSmall();
                    }
                    m_iWin = ServiceHardSocket.bytetoInt(data[11], data[12], data[13]);
                    m_iFinalMoney = ServiceHardSocket.bytetoInt(data[14], data[15], data[16], data[17]);
                    if (m_iWin > 0)
                    {
                        // a double-up won: one more stage mark (SprTime1-3)
                        m_iCurrentStage = Mathf.Min(m_iCurrentStage + 1, 3);
                    }
                    showResult();
                    break;
            }
        }
    }
}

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

        private const int BET_UNIT = 200;
        private const int MAX_BET_COUNT = 4;
        // 0 bet, 1 deal sent, 2 holds, 3 draw sent, 4 result (a win may double up), 5 double-up sent
        private int m_iState;
        private int m_iBetCount;
        private int m_iWin;
        private int m_iFinalMoney;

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
            m_MessageShower.toStateBetFirst();
            UIEventListener.Get(m_btnBet).onClick = OnButtonClick;
            UIEventListener.Get(m_btnDeal).onClick = OnButtonClick;
            UIEventListener.Get(m_btnBig).onClick = OnButtonClick;
            UIEventListener.Get(m_btnSmall).onClick = OnButtonClick;
        }

        void Update()
        {
            m_NormalMachina.tick();
            m_MessageShower.tick();
            if (!m_bRevealDone)
            {
                return;
            }
            m_bRevealDone = false;
            if (m_iFinishState == 1)
            {
                m_iState = 2;
                m_MessageShower.toStateSelectReserve();
                m_NormalMachina.startSense();
            }
            else
            {
                m_NormalMachina.setCardLight();
                showResult();
            }
        }

        void showResult()
        {
            m_iState = 4;
            Lobby.BasicInfo.Money = m_iFinalMoney;
            m_GameControl.scoreValue = m_iWin;
            m_MessageShower.toStateContinueWL(m_iWin > 0);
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
            else if (m_iState == 4 && m_iWin > 0)
            {
                // double up: big or small
                m_iState = 5;
                m_NormalMachina.stopLight();
                m_MessageShower.toStateCharge();
                GameNetworkMgr.Current.send(new byte[] { 23, (byte)(obj == m_btnBig ? 1 : 0) });
            }
        }

        void OnBetClick()
        {
            if (m_iState == 4)
            {
                // the next round: the last hand goes
                m_iState = 0;
                m_iBetCount = 0;
                m_NormalMachina.reset();
                m_NormalMachina.stopLight();
                m_MessageShower.toStateBetFirst();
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
                List<int> holds = m_NormalMachina.getReserveMap();
                m_MessageShower.toStateOpeningCard();
                GameNetworkMgr.Current.send(new byte[] { 22, (byte)holds[0], (byte)holds[1], (byte)holds[2], (byte)holds[3], (byte)holds[4] });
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
            m_iCurrentStage = 0;
            m_iFinishState = 0;
            m_iState = 0;
            m_iBetCount = 0;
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
                    m_iFinishState = data[0] - 20;
                    if (data[0] == 22)
                    {
                        m_iWin = ServiceHardSocket.bytetoInt(data[7], data[8], data[9]);
                        m_iFinalMoney = ServiceHardSocket.bytetoInt(data[10], data[11], data[12], data[13]);
                    }
                    m_NormalMachina.slowReveal(data[1], data[2], data[3], data[4], data[5], data[6]);
                    break;
                case 23:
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
                    showResult();
                    break;
            }
        }
    }
}

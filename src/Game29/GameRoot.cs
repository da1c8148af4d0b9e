using UnityEngine;
using Communication;
using Utility;

namespace Game29
{
    // Game29 root: the game on service 5029 (GameFramework's GameInstance), the screen and the control panel
    public class GameRoot : GameInstance
    {
        const int m_iBetUnit = 100;

        public static GameRoot instance;

        public MainGame m_MainGame;
        public Public.CGameControlMgr m_GameControlMgr;
        public BonusRounds m_BonusRounds;

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            m_GameControlMgr.onRunScoreEnd.Add(new EventDelegate(ScoreRunEnd));
        }

        // 0x0B: [1..2] machine no., [3..17] the 15 icons the reels start on, row by row from the top (Evrolia's starts
        // from the bottom); a round still running (a refused bet) stops
        public override void gameInitialData(byte[] data)
        {
            m_GameControlMgr.reset();
            m_MainGame.SetIdle();
            m_GameControlMgr.machineNo = ServiceHardSocket.bytetoInt(data[1], data[2]);
            for (int i = 0; i < 15; i++)
            {
                m_MainGame.m_Bars[i % 5].SetIcon(i / 5, data[i + 3]);
            }
        }

        // 20 (assumed after Evrolia's): money (4), the board's win (4), 15 icons, 15 win flags, [n] n wheel sectors, [m] m sides (1 light, 2 dark), each free game's 15 icons
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    m_MainGame.SetResult(data);
                    break;
                case 21:
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(390));
                    m_GameControlMgr.setBtnPlayEnabled(false);
                    m_GameControlMgr.setBtnBetEnabled(false);
                    m_GameControlMgr.setBtnExitEnabled(true);
                    break;
                case 183:
                    m_BonusRounds.recvUpdateHistory(ref data);
                    break;
                case 184:
                    m_BonusRounds.SetNextDayHistoryData(ref data);
                    break;
            }
        }

        public override void backToSelector()
        {
            SoundManager.GetInstance.StopSound_BG();
        }

        // the control bar's spin (wired in the scene): [20, light bet/100, dark bet/100]
        public void OnClickSpin()
        {
            if (!m_MainGame.OfflineMode && Lobby.BasicInfo.Money < m_GameControlMgr.totalBetValue)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));
                return;
            }
            m_MainGame.StartRound();
            m_MainGame.m_BetControl._bPlaying = true;
            m_GameControlMgr.setBtnPlayEnabled(false);
            m_GameControlMgr.setBtnBetEnabled(false);
            m_GameControlMgr.setBtnExitEnabled(false);
            m_BonusRounds.SetGameIsPlaying();
            if (!m_MainGame.OfflineMode)
            {
                byte[] data = { 20, (byte)(m_MainGame.getSideBet(0) / m_iBetUnit), (byte)(m_MainGame.getSideBet(1) / m_iBetUnit) };
                Lobby.ItemPanel.UseDockCard(ref data);
                GameNetworkMgr.Current.send(data);
                Lobby.BasicInfo.Money -= m_GameControlMgr.totalBetValue;
            }
        }

        void ScoreRunEnd()
        {
            if (!m_MainGame.OfflineMode)
            {
                Lobby.BasicInfo.Money = m_MainGame.PlayerMoney_Server;
                GameNetworkMgr.Current.send(new byte[] { 23 });
            }
            m_BonusRounds.UpdateBonusData(m_MainGame.m_bHasBonus, m_GameControlMgr.totalBetValue, m_MainGame.m_iWin);
            m_MainGame.m_BetControl._bPlaying = false;
            m_GameControlMgr.setBtnPlayEnabled(true);
            m_GameControlMgr.setBtnBetEnabled(true);
            m_GameControlMgr.setBtnExitEnabled(true);
        }
    }
}

/*
 * Runs a slot round: OnClickSpin checks money, locks the buttons, starts the reels, sends opcode
 * 20 with the bet in units of 100 and takes the bet off the shown money. The 20 reply carries the
 * server's final money, the reel win, the 80 stop icons and any bonus games; recvBetReturn stores
 * them and hands the reels their targets. onSlotEnd adds the reel win, then starts the bonus game
 * or runs the score, and ScoreRunEnd sets the money to the server's figure, sends 23, unlocks the
 * buttons and, under auto bet, spins again.
 */
using UnityEngine;
using System.Collections.Generic;
using Public;
using Communication;
using Utility;

namespace Dalnetia
{
    // Dalnetia main (game 44 on service 5044): enters from the 0x0B data, sends the bet, stops the dual reels
    // on the server's round and runs the bonus game that the round carries
    public class GameRoot : GameInstance
    {
        /// <summary>
        /// Money per bet unit: a total bet of 500 is sent as BaseBet 5.
        /// </summary>
        const int m_iBetUnit = 100;

        // test build: bars use the test odds
        public static bool TestMode = false;

        public const int WildIconIndex = 2;
        public const int FreeIconIndex = 10;
        public const int BonusIconIndex = 11;
        // the boss cell of the bonus bars
        public const int BonusGameOverIndex = 5;

        public CGameControlMgr m_GameControl;
        public CSlotBarMachine m_SlotMachine;
        public CBonusGame m_BonusGame;
        public CHistoricalInfo m_HistoricalInfo;
        public int SlotStopTick;
        public GameMapData m_GameMapData = new GameMapData();

        // the bet (in hundreds)
        [HideInInspector]
        public int BaseBet = 1;
        [HideInInspector]
        public int TotalGameMoney = 0;

        public class GameMapData
        {
            // 25 bonus lines, 5 cells each (cell % 4 = row)
            public int[][] BonusLineMapData = new int[25][];
        }

        public class LineData
        {
            public int LineIndex;
            public int iLineIcon;
            public int[] LineIconsIndexArray = new int[5];
        }

        public class BonusGameData
        {
            public int[] IconsData = new int[16];
            public List<LineData> m_LineDataList = new List<LineData>();
            public int[] m_aryLevelNum = new int[8];
        }

        public class MainGameData
        {
            public List<BonusGameData> m_BonusGameList = new List<BonusGameData>();
            public int BonusOverWinMoney;
        }

        bool m_bPlaying;
        /// <summary>
        /// The 80 reel cells, filled by 0x0B on entry and by each 20 reply.
        /// </summary>
        int[] m_aryIcons = new int[80];
        /// <summary>
        /// PlayerMoney_Server is shown only in ScoreRunEnd; GameScore_Server is added to the round
        /// total when the reels stop.
        /// </summary>
        int PlayerMoney_Server;
        int GameScore_Server;
        /// <summary>
        /// Null when the round has no bonus; ScoreRunEnd also tests it to record whether a bonus
        /// happened.
        /// </summary>
        MainGameData m_MainGameData;

        void Start()
        {
            // These three callbacks carry the round from reels to bonus to score end, so they are
            // joined once here.
            m_SlotMachine.m_funFinish += onSlotEnd;
            m_BonusGame.m_funEndEvent += onBonusEnd;
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(ScoreRunEnd));
        }

        public void AddTotalGameMoney(int money)
        {
            TotalGameMoney += money;
            m_GameControl.scoreValue = TotalGameMoney;
        }

        // 0x0B: [1..2] machine no., [3..82] the 80 icons the reels start on (left 5x4, then right 5x12)
        public override void gameInitialData(byte[] data)
        {
            m_bPlaying = false;
            m_GameControl.reset();
            // data[0] is the opcode, so the machine number is the two bytes after it.
            m_GameControl.machineNo = ServiceHardSocket.bytetoInt(data[1], data[2]);
            for (int i = 0; i < m_aryIcons.Length; i++)
            {
                m_aryIcons[i] = data[i + 3];
            }
            m_SlotMachine.resetAssign(m_aryIcons);
            m_HistoricalInfo.init();
        }

        // layout after Evrolia's: 20 = money(4), reel win(4), 80 icons, then a bonus: [count] x (16 icons, 8 levels, [lines] x (line, icon, 5 cells)), over money(4)
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    recvBetReturn(ref data);
                    break;
                case 21:
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(390));
                    m_GameControl.setBtnPlayEnabled(false);
                    m_GameControl.setBtnBetEnabled(false);
                    m_GameControl.setBtnExitEnabled(true);
                    break;
                case 183:
                    m_HistoricalInfo.setNoBonusRounds(ref data, 2, 1);
                    m_HistoricalInfo.setHistoricalData(ref data, 15);
                    break;
                case 184:
                    m_HistoricalInfo.recvHistoricalData(ref data);
                    break;
            }
        }

        public override void backToSelector()
        {
            CSoundPlayer._instance.StopLoop(1);
            CSoundPlayer._instance.StopLoop(2);
        }

        public void OnClickSpin()
        {
            if (m_bPlaying)
            {
                return;
            }
            if (Lobby.BasicInfo.Money < m_GameControl.totalBetValue)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));
                return;
            }
            m_bPlaying = true;
            BaseBet = m_GameControl.totalBetValue / m_iBetUnit;
            TotalGameMoney = 0;
            m_GameControl.setBtnPlayEnabled(false);
            m_GameControl.setBtnBetEnabled(false);
            m_GameControl.setBtnExitEnabled(false);
            m_HistoricalInfo._bPlaying = true;
            m_SlotMachine.play();

            byte[] data = { 20, (byte)BaseBet };
            // The packet is passed by ref, so UseDockCard can replace it before it is sent.
            Lobby.ItemPanel.UseDockCard(ref data);
            GameNetworkMgr.Current.send(data);
            // The bet leaves the shown money at once; ScoreRunEnd later overwrites it with the
            // server's figure.
            Lobby.BasicInfo.Money -= m_GameControl.totalBetValue;
        }

        void recvBetReturn(ref byte[] data)
        {
            int index = 1;
            // Money sits at 1..4 and the reel win at 5..8, so the icons start at 9.
            PlayerMoney_Server = ServiceHardSocket.bytesToInt32(data, index);
            GameScore_Server = ServiceHardSocket.bytesToInt32(data, index + 4);
            index += 8;
            for (int i = 0; i < m_aryIcons.Length; i++)
            {
                m_aryIcons[i] = data[index++];
            }

            m_MainGameData = null;
            // Bytes past the 80 icons mean bonus games follow; a reply of exactly 89 bytes (1 + 8
            // + 80) has none.
            if (index < data.Length)
            {
                m_MainGameData = new MainGameData();
                int count = data[index++];
                for (int b = 0; b < count; b++)
                {
                    BonusGameData bonus = new BonusGameData();
                    for (int i = 0; i < 16; i++)
                    {
                        bonus.IconsData[i] = data[index++];
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        bonus.m_aryLevelNum[i] = data[index++];
                    }
                    // Each bonus game takes 16 + 8 + 1 bytes plus 7 per line: one game with 2
                    // lines is 39 bytes.
                    int lines = data[index++];
                    for (int l = 0; l < lines; l++)
                    {
                        LineData line = new LineData();
                        line.LineIndex = data[index++];
                        line.iLineIcon = data[index++];
                        for (int i = 0; i < 5; i++)
                        {
                            line.LineIconsIndexArray[i] = data[index++];
                        }
                        // The shared map keeps cells by line number, so a later game naming the
                        // same line replaces the earlier one.
                        m_GameMapData.BonusLineMapData[line.LineIndex] = line.LineIconsIndexArray;
                        bonus.m_LineDataList.Add(line);
                    }
                    m_MainGameData.m_BonusGameList.Add(bonus);
                }
                // The four bytes of over money come after the last bonus game.
                m_MainGameData.BonusOverWinMoney = ServiceHardSocket.bytesToInt32(data, index);
            }

            m_SlotMachine.setTarget(m_aryIcons);
            // The reels started in OnClickSpin get their stop icons only once this reply arrives.
            m_SlotMachine.setAutoStopTick(SlotStopTick, m_GameControl.IsTurbo());
        }

        // the reels stopped: their win, the free icons' effect, then the bonus game the round carries
        void onSlotEnd()
        {
            // The reel win opens the round total that OnClickSpin reset to 0.
            AddTotalGameMoney(GameScore_Server);
            // A free icon in any of the 80 cells triggers the free-icon effect.
            if (System.Array.IndexOf(m_aryIcons, FreeIconIndex) >= 0)
            {
                m_SlotMachine.setFreeIcon();
            }
            if (m_MainGameData != null)
            {
                m_SlotMachine.setBonusIcon();
                m_BonusGame.init(m_MainGameData);
                m_BonusGame.start();
            }
            else
            {
                // Without a bonus, the score runs straight away and ScoreRunEnd closes the round.
                m_GameControl.RunScoreAfterFlash(false);
            }
        }

        void onBonusEnd(int iAllBonusMoney)
        {
            m_GameControl.RunScoreAfterFlash(false);
        }

        void ScoreRunEnd()
        {
            m_bPlaying = false;
            Lobby.BasicInfo.Money = PlayerMoney_Server;
            // Opcode 23 goes out only after the score has finished running.
            GameNetworkMgr.Current.send(new byte[] { 23 });
            m_HistoricalInfo.updateHistoricalData(m_MainGameData != null, m_GameControl.totalBetValue, TotalGameMoney);
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnExitEnabled(true);

            // Auto bet spins again from here after the buttons reopen; OnClickSpin still checks
            // the money and may refuse.
            if (m_GameControl.IsAutoBet(true))
            {
                OnClickSpin();
            }
        }
    }
}

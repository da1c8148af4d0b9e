/*
 * Drives a three-reel slot round from bet to payout as a state machine stepped once per frame.
 * OnBetClick sizes the stake, and ActionStartGame and SendToServerBet either send it as a network
 * message or use a built-in result string; ReceiveFromServerBet or ReceiveFromServerTest then
 * parse that string with ParseMission into a queue of MissionObj steps. ServerConfirmed starts the
 * reels for the head mission and switches Update into MISSION_RUN, where m_NowMission.m_Scene
 * moves through scenes such as RUN, SHOW_TWO_7, SHOW, TAKE_MONEY, BONUS_SHOW, BONUS_TAKE_MONEY and
 * COMPLETE, timed by the shared frame counter m_nTimeCount. ShowLine moves a mission out of RUN,
 * and runScoreStop, the score-run callback, ends each payout. COMPLETE either starts the next
 * queued mission or applies the final balances and returns to IDLE.
 */
using UnityEngine;
using System.Collections.Generic;
using System; 
using Public;
using Utility;

namespace Game03
{
    public class Game03Center : GameInstance
    {
        #region Const value

        /// <summary>
        /// Single-letter tags that ParseMission looks for at the start of the field after each
        /// result triple; a match sets the mission's bonus type, the rest of that field is the
        /// bonus score, and LOGO also forces the BIGX show type.
        /// </summary>
        private const string CHERY = "X";
        private const string BELL = "W";
        private const string LOGO = "L";
        /// <summary>
        /// Amount added to the stake per bet click; UpdateConnerBet divides the stake by it, so a
        /// stake of 240 shows as 3 on each corner label.
        /// </summary>
        private const int BET_UNIT = 80;
        private const int MAX_BET_LINES = 8;
        /// <summary>
        /// OnBetClick refuses any further raise once the stake reaches this; 1600 also fits the
        /// two-byte encoding in SendToServerBet (1600 = 6 * 256 + 64).
        /// </summary>
        private const int MAX_TOTAL_BET = 1600;

        #endregion

        #region Public variable
        //是不是真的進入練習模式
        public bool m_bIsDemo = false;

        //這一個是在網絡遊戲中的。表示是網絡模式，會使用網絡邏輯
        public bool m_bIsServerMode = true;

        /// <summary>
        /// With server mode on, true sends the stake over the network and waits for a result
        /// message; false plays a locally chosen result through ReceiveFromServerTest. When it is
        /// false outside demo, Initial also loads fixed jackpot values.
        /// </summary>
        public bool m_bIsServerToBet = true;

        public bool m_bShowDebug = true;

        /// <summary>
        /// When true, the RUN scene presses stop-all by itself after m_nAutoStopAllTime frames;
        /// m_nStopAllCount counts those frames and m_bAllStoped limits it to one press per spin
        /// until ShowLine clears it.
        /// </summary>
        public bool m_bAutoStopAll = false;
        private int m_nStopAllCount = 0;
        private bool m_bAllStoped = false;
        /// <summary>
        /// Queue of steps parsed from one result string. Its head is m_NowMission and COMPLETE
        /// removes it; ParseMission appends rather than replaces, so the list is emptied with Clear
        /// when the round ends.
        /// </summary>
        private List<MissionObj> m_MissionList = new List<MissionObj>();

        /// <summary>
        /// The step Update is currently animating. Its m_Scene is the inner state of the round, and
        /// ShowLine, runScoreStop and ServerConfirmed move it as well as Update.
        /// </summary>
        public MissionObj m_NowMission = new MissionObj();
        public GAME_SCENE m_GameScene = GAME_SCENE.IDLE;

        /// <summary>
        /// Demo controller told about clicks and round ends when m_bIsDemo is set; every call to it
        /// checks it for null first.
        /// </summary>
        public Demo m_Demo = null;
        #endregion

        #region Private variable
        private FruitMachine m_FruitMachine;
        private LineMaker m_LineMaker;
        private Public.CGameControlMgr m_GameControl;
        private Public.CHistoricalInfo m_HistoricalInfo;


        private UIButton m_btnHold1 = null;
        private UIButton m_btnHold2 = null;
        private UIButton m_btnHold3 = null;
        private bool m_bOpenStopAll = false;


        /// <summary>
        /// Eight corner labels filled by UpdateConnerBet; Awake finds them as txtConnerBet0 to
        /// txtConnerBet7.
        /// </summary>
        private UILabel[] m_txtConnerBets = new UILabel[8];
        private UILabel m_txtLogoBounty;
        private UILabel m_txtBellTimes;
        private UILabel m_txtBellBounty;
        private UILabel m_txtCherryTimes;
        private UILabel m_txtCherryBounty;

        /// <summary>
        /// Balances and counters that came with the result. They are copied to the live values and
        /// labels only in COMPLETE, after every queued mission has played, so the labels keep the
        /// pre-round values while the missions animate.
        /// </summary>
        private int m_nFinalMoney;
        private int m_nFinalLogoBounty;
        private int m_nFinalBellBounty;
        private int m_nFinalBellCount;
        private int m_nFinalCherryBounty;
        private int m_nFinalCherryCount;

        /// <summary>
        /// Frame counter shared by every scene in Update and by ShowLine, runScoreStop and
        /// OnPlayClick; each scene's timings count from 0, so every transition resets it first.
        /// </summary>
        private int m_nTimeCount = 0;
        /// <summary>
        /// Stake for one spin, raised in steps of 80. It stays set between rounds so Spin can
        /// repeat the same stake, and is zeroed only by Initial or by the first bet click after a
        /// round (see m_bTotalBetInitial).
        /// </summary>
        private int m_nTotalBet = 0;
        private int m_nTotalWin = 0;
        private int m_nWin = 0;
        private int m_nTotalMoney = 0;

        private int m_nLogoBounty = 0;
        private int m_nBellTimes = 0;
        private int m_nBellBounty = 0;
        private int m_nCheryTimes = 0;
        private int m_nCheryBounty = 0;
        private int m_nPlay7SoundCount = 0;
        private int m_nHoldAniTime = 0;

        /// <summary>
        /// Set true at the end of each round; the next bet click then restarts the stake from 0
        /// instead of adding to it, while a plain spin still reuses the old stake.
        /// </summary>
        private bool m_bTotalBetInitial = true;
        /// <summary>
        /// Stops the RUN-scene countdown that unlocks stop-all and the hold buttons; it is set when
        /// that countdown ends or stop-all is pressed, and cleared by ShowLine and for each new
        /// mission or round.
        /// </summary>
        private bool m_bUnlockStopButton = false;
        /// <summary>
        /// Visibility toggle shared by every bonus flicker; each flicker toggles it eight times, so
        /// it ends where it started.
        /// </summary>
        private bool m_bFlickerSwitch = false;
        private bool m_bHoldAni = false;
        /// <summary>
        /// Public flags recording which stop inputs were used this spin; the stop handlers set them
        /// and they are cleared when a mission or round completes.
        /// </summary>
        public bool m_bStopAllClick = false;
        public bool m_bStopLine1Click = false;
        public bool m_bStopLine2Click = false;
        public bool m_bStopLine3Click = false;
        /// <summary>
        /// When true, ShowAward (called from runScoreStop) sends a one-byte message; ShowLine sets
        /// it for all-same results and the LOGO bonus scene sets it on every frame it runs.
        /// </summary>
        private bool m_bIsGetAward = false;
        /// <summary>
        /// Holds back the RUN countdown: it is false from SendToServerBet until a result is parsed,
        /// so stop-all and the holds unlock only once the reels have a target.
        /// </summary>
        private bool m_bIsRecvResult = false;
        /// <summary>
        /// Set by any bonus scene and passed to updateHistoricalData when the round completes.
        /// </summary>
        private bool m_bIsBonus = false;

        private BonusPanel m_BonusPanel;


        /// <summary>
        /// Tips over the three hold buttons, found as HoldTip1 to HoldTip3; they play when the
        /// holds unlock and stop on a hold, on stop-all or after 56 frames.
        /// </summary>
        public HoldTipAni[] m_HoldTipAnis = new HoldTipAni[3];

        //自己實作的Bonus遊戲狀態，值為false時會跳過自己的Bonus邏輯
        public bool bShowBonusEffect = false;

        private AudioSource m_SoundBG = null;

        /// <summary>
        /// Frames the RUN scene waits before the automatic stop-all when m_bAutoStopAll is set; at
        /// the 30 fps target used offline, 150 frames is five seconds.
        /// </summary>
        public int m_nAutoStopAllTime = 150;

        #endregion

        #region Private static variable

        private static Game03Center m_Instance = null;
        /// <summary>
        /// Finds the scene's Game03Center with FindObjectOfType on first use and caches it; returns
        /// null if there is none. OnDestroy clears the cache so a later scene searches again.
        /// </summary>
        public static Game03Center GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    Game03Center pInstance = FindObjectOfType(typeof(Game03Center)) as Game03Center;
                    if (pInstance != null)
                        m_Instance = pInstance;
                }

                return m_Instance;
            }
        }
        #endregion

        #region Private function

        /// <summary>
        /// Caches scene objects by fixed hierarchy paths, so any renamed object makes this throw a
        /// NullReferenceException at startup. m_bIsDemo must already hold its Inspector value,
        /// because it decides offline mode and whether info-panel clicks go to OnInfoBtnClick.
        /// Last, runScoreStop is subscribed to the control's score-run end event, which is how
        /// TAKE_MONEY and BONUS_TAKE_MONEY end outside demo.
        /// </summary>
        void Awake()
        {
            m_LineMaker = new LineMaker();
            m_FruitMachine = GameObject.Find("GameRoot/FruitMachine").GetComponent<FruitMachine>();
            Transform tfGameControlParent = GameObject.Find("Game03/GameRoot/GameControlPanel").transform;
            m_GameControl = tfGameControlParent.GetComponent<CGameControlMgr>();
            m_HistoricalInfo = tfGameControlParent.FindChild("HistoricalInfo").GetComponent<CHistoricalInfo>();
            Transform tfBtns = tfGameControlParent.FindChild("Buttons").transform;
            m_btnHold1 = tfBtns.FindChild("btnHold1").GetComponent<UIButton>();
            m_btnHold2 = tfBtns.FindChild("btnHold2").GetComponent<UIButton>();
            m_btnHold3 = tfBtns.FindChild("btnHold3").GetComponent<UIButton>();
            Transform tfLabelSet = tfGameControlParent.FindChild("LabelSet").transform;

            m_txtLogoBounty = tfLabelSet.FindChild("txtLogoBounty").GetComponent<UILabel>();
            m_txtBellTimes = tfLabelSet.FindChild("txtBellTimes").GetComponent<UILabel>();
            m_txtBellBounty = tfLabelSet.FindChild("txtBellBounty").GetComponent<UILabel>();
            m_txtCherryTimes = tfLabelSet.FindChild("txtCherryTimes").GetComponent<UILabel>();
            m_txtCherryBounty = tfLabelSet.FindChild("txtCherryBounty").GetComponent<UILabel>();

            var tfHoldTips = tfGameControlParent.FindChild("HoldTips").transform;
            for (int i = 0; i < m_HoldTipAnis.Length; i++)
            {
                m_HoldTipAnis[i] = tfHoldTips.FindChild(string.Format("HoldTip{0}", i + 1)).GetComponent<HoldTipAni>();
            }

            var tfConnerBets = tfLabelSet.FindChild("txtConnerBets").transform;
            for (int i = 0; i < m_txtConnerBets.Length; i++)
            {
                m_txtConnerBets[i] = tfConnerBets.transform.FindChild(string.Format("txtConnerBet{0}", i)).GetComponent<UILabel>();
            }

            m_BonusPanel = GameObject.Find("Game03/GameRoot/BonusPanel").GetComponent<BonusPanel>();
            m_BonusPanel.init();

            //如果是練習模式資訊要開啟OfflineMode
            if (m_bIsDemo)
            {
                m_GameControl.offlineMode = m_bIsDemo;
                m_GameControl.onBtnClick = new UIEventListener.VoidDelegate(OnInfoBtnClick);
            }
            else
            {
                m_GameControl.offlineMode = !m_bIsServerMode;
            }

            //設定runscore後派發消息
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(runScoreStop));
        }

        /// <summary>
        /// Only standalone play configures the device and calls Initial here; in server mode
        /// Initial runs from gameInitialData when the enter-game data arrives.
        /// </summary>
        void Start()
        {
            //offline 模式才需要初始化
            if (!m_bIsServerMode)
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                Application.runInBackground = true;
                QualitySettings.vSyncCount = 2;
                Application.targetFrameRate = 30;

                Initial();
            }

        }


        /// <summary>
        /// Stops the looping background sound and clears the cached instance so GetInstance does
        /// not return a destroyed object.
        /// </summary>
        void OnDestroy()
        {
            stopBGSound();
            m_Instance = null;
        }

        /// <summary>
        /// Resets reels and line display, the game control, the stake and win totals, then locks
        /// the hold buttons and hides their tips. Jackpot labels change only in the fixed-value
        /// branch, so in server mode gameInitialData calls ReceiveFromServerEnterGame after this to
        /// fill them.
        /// </summary>
        public void Initial()
        {
            //每次都reset
            Reset();
            m_GameControl.reset();
            m_nTotalBet = 0;
            m_nWin = 0;
            m_nTotalWin = 0;
            m_HistoricalInfo.gameObject.SetActive(false);

            // Without a network result (standalone, or server mode not sending bets) and outside
            // demo, fills every jackpot value and final balance with fixed numbers so a local
            // round has values to show; the money comes from PlayerData.Credit.
            if (!m_bIsServerMode || !m_bIsServerToBet)
            {
                //第一次(假資料)
                if (!m_bIsDemo)
                {
                    m_nFinalMoney = 500;
                    m_nFinalLogoBounty = 35000;
                    m_nFinalBellBounty = 12345;
                    m_nFinalBellCount = 2;
                    m_nFinalCherryBounty = 1350;
                    m_nFinalCherryCount = 0;
                    m_nLogoBounty = 555000;
                    m_nBellTimes = 1;
                    m_nBellBounty = 35000;
                    m_nCheryTimes = 4;
                    m_nCheryBounty = 6500;
                    m_nTotalMoney = PlayerData.Credit;
                    m_GameControl.machineNo = 123;
                    m_txtLogoBounty.text = m_nLogoBounty.ToString();
                    m_txtBellTimes.text = m_nBellTimes.ToString();
                    m_txtBellBounty.text = m_nBellBounty.ToString();
                    m_txtCherryTimes.text = m_nCheryTimes.ToString();
                    m_txtCherryBounty.text = m_nCheryBounty.ToString();
                }
            }

            m_btnHold1.isEnabled = false;
            m_btnHold2.isEnabled = false;
            m_btnHold3.isEnabled = false;
            if (m_bIsDemo)
            {
                m_GameControl.lineBetValue = 0;
            }

            UpdateConnerBet();

            m_HoldTipAnis[0].hide();
            m_HoldTipAnis[1].hide();
            m_HoldTipAnis[2].hide();

            if (m_bIsServerMode)
                Lobby.BasicInfo.BackEnabled = true;
            m_bIsGetAward = false;
            m_bIsBonus = false;
        }


        /// <summary>
        /// Routes UI clicks by the GameObject's name and ignores unknown names. The click sound for
        /// hold buttons plays only in server mode, before the hold handler runs.
        /// </summary>
        public void OnButtonClick(GameObject obj)
        {
            switch (obj.name)
            {
                case "BtnStart":
                    OnPlayClick();
                    break;
                case "BtnBet":
                    OnBetClick();
                    break;
                case "BtnInfo":
                    OnInfoClick();
                    break;

                case "btnHold1":
                    if (m_bIsServerMode)
                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BUTTON_CLICK), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                    OnHoldLine1Click();
                    break;
                case "btnHold2":
                    if (m_bIsServerMode)
                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BUTTON_CLICK), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                    OnHoldLine2Click();
                    break;
                case "btnHold3":
                    if (m_bIsServerMode)
                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BUTTON_CLICK), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                    OnHoldLine3Click();
                    break;

                default:
                    break;

            }
        }

        /// <summary>
        /// Stores the jackpot pools and counters sent on entering the game and writes each to its
        /// label; the machine number goes to the control panel. Stake and round state are left
        /// alone.
        /// </summary>
        public void ReceiveFromServerEnterGame(int machineNumber, int logoBounty, int bellTimes, int cheryTimes, int bellBounty, int cheryBounty, int totalMoney)
        {
            if (m_bIsServerMode)
                SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BUTTON_INTO), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            m_nLogoBounty = logoBounty;
            m_nBellTimes = bellTimes;
            m_nCheryTimes = cheryTimes;
            m_nBellBounty = bellBounty;
            m_nCheryBounty = cheryBounty;
            m_nTotalMoney = totalMoney;
            m_txtLogoBounty.text = m_nLogoBounty.ToString();
            m_GameControl.machineNo = machineNumber;
            m_txtBellTimes.text = m_nBellTimes.ToString();
            m_txtCherryTimes.text = m_nCheryTimes.ToString();
            m_txtBellBounty.text = m_nBellBounty.ToString();
            m_txtCherryBounty.text = m_nCheryBounty.ToString();
        }

        /// <summary>
        /// Keeps the post-round balances for COMPLETE to apply, parses the mission string into the
        /// queue and starts the first mission through ServerConfirmed.
        /// </summary>
        public void ReceiveFromServerBet(int finalMoney, int finalLogoBounty, int finalBellBounty, int finalCherryBounty, int finalBellCount, int finalCherryCount, string missionString)
        {
            m_nFinalMoney = finalMoney;
            m_nFinalLogoBounty = finalLogoBounty;
            m_nFinalBellBounty = finalBellBounty;
            m_nFinalCherryBounty = finalCherryBounty;
            m_nFinalBellCount = finalBellCount;
            m_nFinalCherryCount = finalCherryCount;
            // ParseMission appends to m_MissionList; it is normally empty here because COMPLETE
            // clears it when a round ends.
            ParseMission(missionString);
            if (m_MissionList.Count > 0)
            {
                m_NowMission = m_MissionList[0];
            }
            else
            {
                if (m_bShowDebug)
                {
                    Debug.Log("測試");
                }
                // If the string gave no complete mission, a fixed mission string is parsed instead
                // so there is always a head mission to play.
                ParseMission("1456143284-7-220");
                m_NowMission = m_MissionList[0];
            }

            // Set before ServerConfirmed so the RUN countdown in Update can start on the next
            // frame.
            m_bIsRecvResult = true;
            ServerConfirmed();
        }

        /// <summary>
        /// Wraps raw history bytes in a ByteArray for the history panel; handleOnInitHistoryData is
        /// the network path, which passes the raw array instead.
        /// </summary>
        public void setInitHistoryData(byte[] historyData)
        {
            ByteArray pByteArray = new ByteArray(historyData);
            m_HistoricalInfo.setHistoricalData(pByteArray);
        }

        /// <summary>
        /// Regroups nine symbol values for ForceArrange: it receives f0, f3, f6, then f1, f4, f7,
        /// then f2, f5, f8, a 3-by-3 transpose of the incoming order.
        /// </summary>
        public void FocreArrangeFruitMachine(int f0, int f1, int f2, 
                                             int f3, int f4, int f5,
                                             int f6, int f7, int f8)
        {
            m_FruitMachine.ForceArrange(f0, f3, f6,
                                        f1, f4, f7,
                                        f2, f5, f8);
        }
        #region runing flow function

        /// <summary>
        /// Runs the round one frame at a time: IDLE does nothing and MISSION_RUN advances
        /// m_NowMission.m_Scene. All delays are frame counts, so real durations follow the frame
        /// rate.
        /// </summary>
        void Update()
        {

            switch (m_GameScene)
            {
                case GAME_SCENE.IDLE:
                    {

                    }
                    break;
                case GAME_SCENE.MISSION_RUN:
                    {
                        switch (m_NowMission.m_Scene)
                        {
                            case MissionObj.MISSION_SCENE.RUN:
                                {
                                    // Counts frames only after a result is known and until the
                                    // controls unlock. At frame 20 the Play button becomes Stop
                                    // All and the three holds and their tips turn on; at frame 50
                                    // the countdown ends.
                                    if (!m_bUnlockStopButton && m_bIsRecvResult)
                                    {
                                        m_nTimeCount++;
                                        if (m_nTimeCount == 20)
                                        {
                                            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_StopAll);
                                            m_GameControl.setBtnPlayEnabled(true);
                                            m_bOpenStopAll = true;
                                            m_btnHold1.isEnabled = true;
                                            m_btnHold2.isEnabled = true;
                                            m_btnHold3.isEnabled = true;
                                            m_bHoldAni = true;
                                            m_nHoldAniTime = 0;
                                            m_HoldTipAnis[0].play();
                                            m_HoldTipAnis[1].play();
                                            m_HoldTipAnis[2].play();
                                        }
                                        // With auto-spins left, OnPlayClick acts as Stop All here
                                        // because m_bOpenStopAll was set at frame 20, so auto play
                                        // stops the reels 30 frames after they unlock.
                                        if (m_nTimeCount == 50)
                                        {
                                            if (m_GameControl.m_AutoBet.GetBetValue() > 0)
                                                OnPlayClick();

                                            m_nTimeCount = 0;
                                            m_bUnlockStopButton = true;
                                        }

                                    }


                                    // The hold tips run for 56 frames from their start, counted
                                    // apart from m_nTimeCount.
                                    if (m_bHoldAni)
                                    {
                                        m_nHoldAniTime++;
                                        if (m_nHoldAniTime == 56)
                                        {
                                            m_HoldTipAnis[0].stop();
                                            m_HoldTipAnis[1].stop();
                                            m_HoldTipAnis[2].stop();
                                            m_nHoldAniTime = 0;
                                            m_bHoldAni = false;
                                        }
                                    }


                                    // Separate from the auto-spin stop above: m_bAllStoped makes
                                    // this fire once per spin, and ShowLine re-arms it.
                                    if (m_bAutoStopAll && !m_bAllStoped)
                                    {
                                        m_nStopAllCount++;
                                        if (m_nStopAllCount == m_nAutoStopAllTime)
                                        {
                                            OnPlayClick();
                                            m_nStopAllCount = 0;
                                            m_bAllStoped = true;
                                        }
                                    }


                                }
                                break;
                            // Extra delay before SHOW when the machine asks for the seven sound,
                            // counted with m_nPlay7SoundCount so m_nTimeCount stays 0 for SHOW.
                            // With m_bKind7 set the shine, sound and hand-off come at frames 10,
                            // 20 and 40, otherwise at 30, 40 and 60.
                            case MissionObj.MISSION_SCENE.SHOW_TWO_7:
                                {
                                    m_nPlay7SoundCount++;
                                    if (!m_FruitMachine.m_bKind7)
                                    {
                                        if (m_nPlay7SoundCount == 30)
                                        {
                                            for (int i = 0; i < m_FruitMachine.MAX_POS; i++)
                                            {
                                                // Only units whose DestinationIndex is 9 or 10
                                                // shine; both timing branches use the same test.
                                                if (m_FruitMachine.m_FruitUnits[i].DestinationIndex == 9 || m_FruitMachine.m_FruitUnits[i].DestinationIndex == 10)
                                                {
                                                    m_FruitMachine.m_FruitUnits[i].ShineTwoTimes();
                                                }
                                            }
                                        }
                                        if (m_nPlay7SoundCount == 40)
                                        {
                                            if (m_bIsServerMode)
                                                SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.LOGO_7), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                            // Clears the machine flag once the sound has played;
                                            // ShowLine reads it to decide whether this scene is
                                            // entered.
                                            m_FruitMachine.m_bPlay7Sound = false;
                                        }
                                        if (m_nPlay7SoundCount == 60)
                                        {
                                            m_NowMission.m_Scene = MissionObj.MISSION_SCENE.SHOW;
                                            m_nPlay7SoundCount = 0;
                                        }
                                    }
                                    else
                                    {

                                        if (m_nPlay7SoundCount == 10)
                                        {
                                            for (int i = 0; i < m_FruitMachine.MAX_POS; i++)
                                            {
                                                if (m_FruitMachine.m_FruitUnits[i].DestinationIndex == 9 || m_FruitMachine.m_FruitUnits[i].DestinationIndex == 10)
                                                {
                                                    m_FruitMachine.m_FruitUnits[i].ShineTwoTimes();
                                                }
                                            }
                                        }
                                        if (m_nPlay7SoundCount == 20)
                                        {
                                            if (m_bIsServerMode)
                                                SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.LOGO_7), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                            m_FruitMachine.m_bPlay7Sound = false;
                                        }
                                        if (m_nPlay7SoundCount == 40)
                                        {
                                            m_NowMission.m_Scene = MissionObj.MISSION_SCENE.SHOW;
                                            m_nPlay7SoundCount = 0;
                                        }
                                    }

                                }
                                break;
                            // Win display chosen by m_ShowType, set by ParseMission or ShowLine.
                            // All-same results always go on to TAKE_MONEY; the other types go to
                            // TAKE_MONEY only when m_nWin is above 0, otherwise to BONUS_SHOW.
                            case MissionObj.MISSION_SCENE.SHOW:
                                {
                                    switch (m_NowMission.m_ShowType)
                                    {
                                        // One flash and two big-win sounds 150 frames apart, then
                                        // TAKE_MONEY at frame 320.
                                        case MissionObj.SHOW_TYPE.ALLSAME:
                                            m_nTimeCount++;
                                            if (m_nTimeCount == 20)
                                            {
                                                if (m_bIsServerMode)
                                                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BIG_WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                                m_FruitMachine.AllSameFlash();
                                            }
                                            else if (m_nTimeCount == 170)
                                            {
                                                if (m_bIsServerMode)
                                                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BIG_WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                            }
                                            else if (m_nTimeCount == 320)
                                            {
                                                m_nTimeCount = 0;
                                                m_NowMission.m_Scene = MissionObj.MISSION_SCENE.TAKE_MONEY;
                                            }
                                            break;
                                        // Used for missions tagged LOGO. At 170 the bonus score is
                                        // parsed into the logo pool and shown on the panel with
                                        // sprite index 3; the panel hides at 360 and the scene
                                        // moves on at 380.
                                        case MissionObj.SHOW_TYPE.BIGX:
                                            m_nTimeCount++;

                                            if (m_nTimeCount == 20)
                                            {
                                                if (m_bIsServerMode)
                                                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BIG_WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                                m_FruitMachine.FlashBigX();
                                            }
                                            else if (m_nTimeCount == 170)
                                            {
                                                if (m_bIsServerMode)
                                                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BIG_WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                                // int.TryParse sets m_nLogoBounty to 0 when the
                                                // string is null, empty or not a number, so the
                                                // label and panel then show 0.
                                                int.TryParse(m_NowMission.m_sGetBonusScore, out m_nLogoBounty);
                                                m_txtLogoBounty.text = m_nLogoBounty.ToString();
                                                m_BonusPanel.show(3, m_nLogoBounty);
                                            }
                                            else if (m_nTimeCount == 360)
                                            {
                                                m_BonusPanel.hide();
                                            }
                                            else if (m_nTimeCount == 380)
                                            {
                                                m_nTimeCount = 0;
                                                if (m_nWin > 0)
                                                {
                                                    m_NowMission.m_Scene = MissionObj.MISSION_SCENE.TAKE_MONEY;
                                                }
                                                else
                                                {
                                                    m_NowMission.m_Scene = MissionObj.MISSION_SCENE.BONUS_SHOW;
                                                }

                                            }
                                            break;

                                        // Other show types: a win goes to TAKE_MONEY at once,
                                        // while a zero win waits 30 frames and goes to BONUS_SHOW,
                                        // whose default branch then ends the mission.
                                        default:
                                            if (m_nWin > 0)
                                            {
                                                m_nTimeCount = 0;
                                                m_NowMission.m_Scene = MissionObj.MISSION_SCENE.TAKE_MONEY;
                                            }
                                            else
                                            {
                                                m_nTimeCount++;
                                                if (m_nTimeCount == 30)
                                                {
                                                    m_nTimeCount = 0;
                                                    m_NowMission.m_Scene = MissionObj.MISSION_SCENE.BONUS_SHOW;
                                                }
                                            }

                                            break;
                                    }

                                }
                                break;
                            // Starts the score count once at frame 1 and then waits; outside demo
                            // the scene ends only when the control raises onRunScoreEnd and
                            // runScoreStop moves it to BONUS_SHOW.
                            case MissionObj.MISSION_SCENE.TAKE_MONEY:
                                {
                                    m_nTimeCount++;


                                    // Demo has no score run: the score blinks three times across
                                    // odd frames 1 to 11 and runScoreStop is called directly at
                                    // frame 18.
                                    if (m_bIsDemo)
                                    {
                                        if (m_nTimeCount == 1)
                                        {
                                            m_GameControl.ShowScore(false);
                                        }
                                        else if (m_nTimeCount == 3)
                                        {
                                            m_GameControl.ShowScore(true);
                                        }
                                        else if (m_nTimeCount == 5)
                                        {
                                            m_GameControl.ShowScore(false);
                                        }
                                        else if (m_nTimeCount == 7)
                                        {
                                            m_GameControl.ShowScore(true);
                                        }
                                        else if (m_nTimeCount == 9)
                                        {
                                            m_GameControl.ShowScore(false);
                                        }
                                        else if (m_nTimeCount == 11)
                                        {
                                            m_GameControl.ShowScore(true);
                                        }
                                        else if (m_nTimeCount == 18)
                                        {
                                            runScoreStop();
                                        }
                                    }
                                    else
                                    {
                                        if (m_nTimeCount == 1)
                                        {
                                            m_GameControl.RunScoreAfterFlash(false);
                                        }
                                    }
                                }
                                break;
                            // Plays a bonus chosen by m_BonusType. Each bonus parses
                            // m_sGetBonusScore into its pool, flickers the pool label, then sets
                            // m_nWin to the pool, adds it to m_nTotalWin, clears the pool and
                            // moves on. bShowBonusEffect picks between a short label-only sequence
                            // and a longer one that shows the BonusPanel first.
                            case MissionObj.MISSION_SCENE.BONUS_SHOW:
                                {
                                    switch (m_NowMission.m_BonusType)
                                    {
                                        // Bonus for missions tagged CHERY; it updates the cherry
                                        // labels and, in the panel sequence, shows sprite index 1.
                                        case MissionObj.BONUS_SHOW_TYPE.X_777_BONUS:
                                            m_nTimeCount++;
                                            m_bIsBonus = true;

                                            // Label-only sequence: parse at 30, flicker from 40 to
                                            // 110, pay at 120, move on at 124. The flicker toggles
                                            // at 40, 50 and so on to 110, eight times.
                                            if (!bShowBonusEffect)
                                            {
                                                if (m_nTimeCount == 30)
                                                {
                                                    if (m_bIsServerMode)
                                                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BIG_WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                                    int.TryParse(m_NowMission.m_sGetBonusScore, out m_nCheryBounty);
                                                    m_txtCherryBounty.text = m_nCheryBounty.ToString();
                                                    m_txtCherryTimes.text = 0.ToString();
                                                }
                                                else if (m_nTimeCount > 30 && m_nTimeCount < 120)
                                                {
                                                    if (m_nTimeCount % 10 == 0)
                                                    {
                                                        m_bFlickerSwitch = !m_bFlickerSwitch;
                                                        m_txtCherryBounty.gameObject.SetActive(m_bFlickerSwitch);
                                                    }
                                                }
                                                else if (m_nTimeCount == 120)
                                                {
                                                    if (m_bIsServerMode)
                                                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BIG_WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                                    // m_nWin is already 0 here, because runScoreStop
                                                    // zeroed it after any line win, so it takes the pool
                                                    // value alone. The label is forced visible because
                                                    // the last toggle can leave it hidden.
                                                    m_nWin = m_nCheryBounty;
                                                    m_nTotalWin += m_nWin;
                                                    m_GameControl.scoreValue = m_nWin;
                                                    m_nCheryBounty = 0;
                                                    m_txtCherryBounty.text = string.Empty;
                                                    m_txtCherryBounty.gameObject.SetActive(true);
                                                    m_nCheryTimes = 0;
                                                    m_txtCherryTimes.text = m_nCheryTimes.ToString();
                                                }
                                                else if (m_nTimeCount == 124)
                                                {
                                                    m_nTimeCount = 0;
                                                    m_NowMission.m_Scene = MissionObj.MISSION_SCENE.BONUS_TAKE_MONEY;
                                                }
                                            }
                                            else
                                            {
                                                // Panel sequence: parse and show the panel with
                                                // sprite index 1 at 10, hide it at 200, flicker from
                                                // 210 to 280, pay at 290 and move on at 294.
                                                if (m_nTimeCount == 10)
                                                {
                                                    int.TryParse(m_NowMission.m_sGetBonusScore, out m_nCheryBounty);
                                                    m_txtCherryBounty.text = m_nCheryBounty.ToString();
                                                    m_txtCherryTimes.text =  0.ToString();
                                                    if (m_bIsServerMode)
                                                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BIG_WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                                    m_BonusPanel.show(1, m_nCheryBounty);
                                                }
                                                else if (m_nTimeCount == 200)
                                                {
                                                    m_BonusPanel.hide();
                                                }
                                                else if (m_nTimeCount > 200 && m_nTimeCount < 290)
                                                {
                                                    if (m_nTimeCount % 10 == 0)
                                                    {
                                                        m_bFlickerSwitch = !m_bFlickerSwitch;
                                                        m_txtCherryBounty.gameObject.SetActive(m_bFlickerSwitch);
                                                    }
                                                }
                                                else if (m_nTimeCount == 290)
                                                {
                                                    if (m_bIsServerMode)
                                                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BIG_WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                                    m_nWin = m_nCheryBounty;
                                                    m_nTotalWin += m_nWin; 
                                                    m_GameControl.scoreValue = m_nWin;
                                                    m_nCheryBounty = 0;
                                                    m_txtCherryBounty.text = string.Empty;
                                                    m_txtCherryBounty.gameObject.SetActive(true);
                                                    m_nCheryTimes = 0;
                                                    m_txtCherryTimes.text = m_nCheryTimes.ToString();
                                                }
                                                else if (m_nTimeCount == 294)
                                                {
                                                    m_nTimeCount = 0;
                                                    m_NowMission.m_Scene = MissionObj.MISSION_SCENE.BONUS_TAKE_MONEY;
                                                }
                                            }
                                            break;

                                        // Same timings as the cherry bonus, applied to the bell
                                        // pool and labels, with panel sprite index 2.
                                        case MissionObj.BONUS_SHOW_TYPE.W_BAR_BONUS:
                                            m_nTimeCount++;
                                            m_bIsBonus = true;
                                            if (!bShowBonusEffect)
                                            {

                                                if (m_nTimeCount == 30)
                                                {
                                                    if (m_bIsServerMode)
                                                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BIG_WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                                    int.TryParse(m_NowMission.m_sGetBonusScore, out m_nBellBounty);
                                                    m_txtBellBounty.text = m_nBellBounty.ToString();
                                                    m_txtBellTimes.text = 0.ToString();
                                                }
                                                else if (m_nTimeCount > 30 && m_nTimeCount < 120)
                                                {
                                                    if (m_nTimeCount % 10 == 0)
                                                    {
                                                        m_bFlickerSwitch = !m_bFlickerSwitch;
                                                        m_txtBellBounty.gameObject.SetActive(m_bFlickerSwitch);
                                                    }
                                                }
                                                else if (m_nTimeCount == 120)
                                                {
                                                    if (m_bIsServerMode)
                                                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BIG_WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                                    m_nWin = m_nBellBounty;
                                                    m_nTotalWin += m_nWin;
                                                    m_GameControl.scoreValue = m_nWin;
                                                    m_nBellBounty = 0;
                                                    m_txtBellBounty.text = string.Empty;
                                                    m_txtBellBounty.gameObject.SetActive(true);
                                                    m_nBellTimes = 0;
                                                    m_txtBellTimes.text = m_nBellTimes.ToString();
                                                }
                                                else if (m_nTimeCount == 124)
                                                {
                                                    m_nTimeCount = 0;
                                                    m_NowMission.m_Scene = MissionObj.MISSION_SCENE.BONUS_TAKE_MONEY;
                                                }
                                            }
                                            else
                                            {
                                                if (m_nTimeCount == 10)
                                                {
                                                    int.TryParse(m_NowMission.m_sGetBonusScore, out m_nBellBounty);
                                                    m_txtBellBounty.text = m_nBellBounty.ToString();
                                                    m_txtBellTimes.text = 0.ToString();
                                                    if (m_bIsServerMode)
                                                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BIG_WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                                    m_BonusPanel.show(2, m_nBellBounty);
                                                }
                                                else if (m_nTimeCount == 200)
                                                {
                                                    m_BonusPanel.hide();
                                                }
                                                else if (m_nTimeCount > 200 && m_nTimeCount < 290)
                                                {
                                                    if (m_nTimeCount % 10 == 0)
                                                    {
                                                        m_bFlickerSwitch = !m_bFlickerSwitch;
                                                        m_txtBellBounty.gameObject.SetActive(m_bFlickerSwitch);
                                                    }
                                                }
                                                else if (m_nTimeCount == 290)
                                                {
                                                    if (m_bIsServerMode)
                                                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BIG_WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                                    m_nWin = m_nBellBounty;
                                                    m_nTotalWin += m_nWin;
                                                    m_GameControl.scoreValue = m_nWin;
                                                    m_nBellBounty = 0;
                                                    m_txtBellBounty.text = string.Empty;
                                                    m_txtBellBounty.gameObject.SetActive(true);
                                                    m_nBellTimes = 0;
                                                    m_txtBellTimes.text = m_nBellTimes.ToString();
                                                }
                                                else if (m_nTimeCount == 294)
                                                {
                                                    m_nTimeCount = 0;
                                                    m_NowMission.m_Scene = MissionObj.MISSION_SCENE.BONUS_TAKE_MONEY;
                                                }
                                            }
                                            break;

                                        // The logo bonus sets m_bIsGetAward, so runScoreStop sends
                                        // the award message after its score run; when the pool is
                                        // 0 it skips the score run and goes straight to COMPLETE.
                                        case MissionObj.BONUS_SHOW_TYPE.LOGO_BONUS:
                                            m_bIsGetAward = true;
                                            m_bIsBonus = true;
                                            m_nTimeCount++;
                                            if (!bShowBonusEffect)
                                            {

                                                // Label-only sequence: JudgeLogo and parse at 30,
                                                // the seven sound at 40 in server mode, flicker to
                                                // 110, pay at 120 and decide at 140.
                                                if (m_nTimeCount == 30)
                                                {
                                                    m_FruitMachine.JudgeLogo();
                                                    int.TryParse(m_NowMission.m_sGetBonusScore, out m_nLogoBounty);
                                                    m_txtLogoBounty.text = m_nLogoBounty.ToString();

                                                }
                                                else if (m_nTimeCount > 30 && m_nTimeCount < 120)
                                                {
                                                    if (m_nTimeCount == 40 && GetInstance != null && GetInstance.m_bIsServerMode)
                                                    {
                                                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.LOGO_7), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                                    }
                                                    if (m_nTimeCount % 10 == 0)
                                                    {
                                                        m_bFlickerSwitch = !m_bFlickerSwitch;
                                                        m_txtLogoBounty.gameObject.SetActive(m_bFlickerSwitch);
                                                    }

                                                }
                                                else if (m_nTimeCount == 120)
                                                {
                                                    m_nWin = m_nLogoBounty;
                                                    m_nTotalWin += m_nWin;
                                                    m_GameControl.scoreValue = m_nWin;
                                                    m_nLogoBounty = 0;
                                                    m_txtLogoBounty.text = string.Empty;
                                                    m_txtLogoBounty.gameObject.SetActive(true);
                                                }
                                                else if (m_nTimeCount == 140)
                                                {
                                                    m_nTimeCount = 0;
                                                    if (m_nWin > 0)
                                                    {
                                                        m_NowMission.m_Scene = MissionObj.MISSION_SCENE.BONUS_TAKE_MONEY;

                                                    }
                                                    else
                                                    {
                                                        m_NowMission.m_Scene = MissionObj.MISSION_SCENE.COMPLETE;

                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // With bShowBonusEffect true, JudgeLogo runs at 10
                                                // but nothing is parsed, so the payout at 100 uses
                                                // whatever m_nLogoBounty holds; the BIGX show step
                                                // fills it from the same bonus score when that step
                                                // ran.
                                                if (m_nTimeCount == 10)
                                                {
                                                    m_FruitMachine.JudgeLogo();
                                                }
                                                else if (m_nTimeCount > 10 && m_nTimeCount < 100)
                                                {
                                                    if (m_nTimeCount == 20 && GetInstance != null && GetInstance.m_bIsServerMode)
                                                    {
                                                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.LOGO_7), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                                                    }
                                                    if (m_nTimeCount % 10 == 0)
                                                    {
                                                        m_bFlickerSwitch = !m_bFlickerSwitch;
                                                        m_txtLogoBounty.gameObject.SetActive(m_bFlickerSwitch);
                                                    }
                                                }
                                                else if (m_nTimeCount == 100)
                                                {
                                                    m_nWin = m_nLogoBounty;
                                                    m_nTotalWin += m_nWin;
                                                    m_GameControl.scoreValue = m_nWin;
                                                    m_nLogoBounty = 0;
                                                    m_txtLogoBounty.text = string.Empty;
                                                    m_txtLogoBounty.gameObject.SetActive(true);
                                                }
                                                else if (m_nTimeCount == 140)
                                                {
                                                    m_nTimeCount = 0;
                                                    if (m_nWin > 0)
                                                    {
                                                        m_NowMission.m_Scene = MissionObj.MISSION_SCENE.BONUS_TAKE_MONEY;

                                                    }
                                                    else
                                                    {
                                                        m_NowMission.m_Scene = MissionObj.MISSION_SCENE.COMPLETE;

                                                    }
                                                }
                                            }
                                            break;
                                        // No bonus: a positive m_nWin still gets a score run,
                                        // otherwise the mission completes. After TAKE_MONEY,
                                        // runScoreStop has zeroed m_nWin, so that route always
                                        // completes here.
                                        default:
                                            m_nTimeCount = 0;
                                            if (m_nWin > 0)
                                            {
                                                m_NowMission.m_Scene = MissionObj.MISSION_SCENE.BONUS_TAKE_MONEY;

                                            }
                                            else
                                            {
                                                m_NowMission.m_Scene = MissionObj.MISSION_SCENE.COMPLETE;

                                            }

                                            break;
                                    }
                                }
                                break;
                            // Bonus payout count: starts once at frame 1 and waits for
                            // runScoreStop to move the mission to COMPLETE.
                            case MissionObj.MISSION_SCENE.BONUS_TAKE_MONEY:
                                {
                                    m_nTimeCount++;
                                    if (m_nTimeCount == 1)
                                    {
                                        m_GameControl.RunScoreAfterFlash(false);
                                    }
                                }
                                break;
                            // Ends the current mission. A non-empty queue starts the next
                            // mission's reels without a new bet; an empty one closes the round.
                            case MissionObj.MISSION_SCENE.COMPLETE:
                                {
                                    if (m_MissionList.Count > 0)
                                    {
                                        m_MissionList.RemoveAt(0);
                                    }

                                    // Next mission of the same result: the controls are reset, and
                                    // ActionStartGame sees MISSION_RUN rather than IDLE, so it
                                    // only resets the reels and calls ServerConfirmed for the new
                                    // head.
                                    if (m_MissionList.Count > 0)
                                    {
                                        m_nTimeCount = 0;
                                        m_NowMission = m_MissionList[0];

                                        //允許再次操作(輪帶下降停止之後開啟)
                                        m_GameControl.scoreValue = 0;
                                        m_bStopAllClick = false;
                                        m_bStopLine1Click = false;
                                        m_bStopLine2Click = false;
                                        m_bStopLine3Click = false;
                                        m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                                        m_GameControl.setBtnPlayEnabled(true);
                                        m_bOpenStopAll = false;
                                        m_bUnlockStopButton = false;
                                        m_btnHold1.isEnabled = true;
                                        m_btnHold2.isEnabled = true;
                                        m_btnHold3.isEnabled = true;

                                        ActionStartGame();
                                        m_bIsGetAward = false;
                                    }

                                    // Checked in the same frame as the removal above, so the round
                                    // closes as soon as its last mission completes.
                                    if (m_MissionList.Count <= 0)
                                    {
                                        if (!m_bIsDemo)
                                        {
                                            //遊戲過程中更新
                                            if (m_bIsServerMode)
                                                MissionAchieveNetwork.CheckEventStatus();
                                            // History is recorded before m_nTotalWin is cleared
                                            // below; then the final values from the result replace
                                            // the live pools, counters and balance. Demo rounds
                                            // skip this whole block.
                                            m_HistoricalInfo.updateHistoricalData(m_bIsBonus, m_nTotalBet, m_nTotalWin, 1);
                                            m_nLogoBounty = m_nFinalLogoBounty;
                                            m_txtLogoBounty.text = m_nLogoBounty.ToString();
                                            m_nBellTimes = m_nFinalBellCount;
                                            m_txtBellTimes.text = m_nBellTimes.ToString();
                                            m_nBellBounty = m_nFinalBellBounty;
                                            m_txtBellBounty.text = m_nBellBounty.ToString();
                                            m_nCheryTimes = m_nFinalCherryCount;
                                            m_txtCherryTimes.text = m_nCheryTimes.ToString();
                                            m_nCheryBounty = m_nFinalCherryBounty;
                                            m_txtCherryBounty.text = m_nCheryBounty.ToString();

                                            // The balance goes to the lobby in server mode and to
                                            // PlayerData otherwise; m_nTotalMoney follows it for
                                            // the next local deduction in SendToServerBet.
                                            if (m_bIsServerMode)
                                                Lobby.BasicInfo.Money = m_nFinalMoney;
                                            else
                                                PlayerData.Credit = m_nFinalMoney;

                                            m_nTotalMoney = m_nFinalMoney;
                                        }
                                        m_MissionList.Clear();
                                        m_nTimeCount = 0;

                                        if (m_bIsServerMode)
                                            Lobby.BasicInfo.BackEnabled = true;
                                        m_bStopAllClick = false;
                                        m_bStopLine1Click = false;
                                        m_bStopLine2Click = false;
                                        m_bStopLine3Click = false;
                                        m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                                        m_GameControl.setBtnPlayEnabled(true);
                                        m_GameControl.setBtnBetEnabled(true);
                                        m_bOpenStopAll = false;
                                        m_bUnlockStopButton = false;
                                        m_btnHold1.isEnabled = false;
                                        m_btnHold2.isEnabled = false;
                                        m_btnHold3.isEnabled = false;
                                        // The next bet click restarts the stake from 0.
                                        m_bTotalBetInitial = true;

                                        m_nTotalWin = 0;
                                        m_GameControl.scoreValue = 0;
                                        //遊戲結束，這時候就能開始計算，不然計算中動作狀態會一直變化

                                        m_GameScene = GAME_SCENE.IDLE;

                                        m_bIsGetAward = false;
                                        m_bIsBonus = false;

                                        //如果有剩餘的自動旋轉次數，就進入下一次遊戲
                                        int leftAutoBet = m_GameControl.m_AutoBet.GetBetValue();
                                        // An auto-spin count of N gives N more rounds: N-1 is
                                        // stored and a new round starts while it is 0 or more, for
                                        // example 1 starts one more round and stores 0. With 0 the
                                        // result is -1, which ends auto play and stores 0.
                                        // m_GameScene is already IDLE, so ActionStartGame places a
                                        // new bet.
                                        leftAutoBet--;
                                        if (leftAutoBet >= 0)
                                        {
                                            ActionStartGame();
                                        }
                                        else
                                        {
                                            leftAutoBet = 0;
                                            m_GameControl.m_AutoBet.SetBetValue(leftAutoBet, true);
                                        }
                                        m_GameControl.m_AutoBet.SetBetValue(leftAutoBet);
                                        if (m_bIsDemo && m_Demo != null)
                                        {
                                            m_Demo.RunEnd();
                                        }

                                    }
                                }
                                break;
                        }

                    }
                    break;
            }
        }

        /// <summary>
        /// Called by the control's score-run end event, and directly by the demo TAKE_MONEY timer.
        /// It clears the counter and win, sends the award message if flagged, then moves TAKE_MONEY
        /// to BONUS_SHOW or BONUS_TAKE_MONEY to COMPLETE; the first change cannot match the second
        /// test, so each call advances one step.
        /// </summary>
        void runScoreStop()
        {
            m_nTimeCount = 0;
            m_nWin = 0;
            m_GameControl.scoreValue = 0;
            ShowAward();
            if (m_NowMission.m_Scene == MissionObj.MISSION_SCENE.TAKE_MONEY)
            {
                m_NowMission.m_Scene = MissionObj.MISSION_SCENE.BONUS_SHOW;
            }

            if (m_NowMission.m_Scene == MissionObj.MISSION_SCENE.BONUS_TAKE_MONEY)
            {
                m_NowMission.m_Scene = MissionObj.MISSION_SCENE.COMPLETE;
            }
        }



        /// <summary>
        /// Has two roles. From IDLE it checks funds and places a bet; during MISSION_RUN it hands
        /// off to the next queued mission, resetting the reels and locking the controls before
        /// ServerConfirmed starts them.
        /// </summary>
        void ActionStartGame()
        {
            if (m_GameScene == GAME_SCENE.IDLE)
            {
                if (m_bIsServerMode)
                {
                    if (m_bIsDemo)
                    {
                        SendToServerBet();
                    }
                    else
                    {
                        // Needs a positive stake that the lobby balance covers; with balance 200
                        // and stake 240 it shows system message 32 instead. Demo in server mode
                        // sends without this check.
                        if (Lobby.BasicInfo.Money - m_nTotalBet >= 0 && m_nTotalBet > 0)
                        {
                            SendToServerBet();
                        }
                        else
                        {
                            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32),null, null, MsgBoxType.MsgBoxType_Ok);
                        }
                    }
                }
                else
                {
                    // Standalone play applies the same rule to PlayerData.Credit but only logs
                    // when it fails.
                    if (PlayerData.Credit - m_nTotalBet >= 0 && m_nTotalBet > 0)
                    {
                        SendToServerBet();
                    }
                    else
                    {
                        if (m_bShowDebug)
                        {
                            Debug.Log("星幣餘額不足!");
                        }
                    }
                }
            }
            else
            {
                // Hand-off to the next mission of the same result: no bet or balance check, and
                // Back stays disabled while it plays.
                Reset();
                m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                m_GameControl.setBtnPlayEnabled(false);
                m_GameControl.setBtnBetEnabled(false);
                if (m_bIsServerMode)
                    Lobby.BasicInfo.BackEnabled = false;
                m_bOpenStopAll = false;
                m_btnHold1.isEnabled = false;
                m_btnHold2.isEnabled = false;
                m_btnHold3.isEnabled = false;
                ServerConfirmed();
            }
        }

        /// <summary>
        /// Clears the last result (m_bIsRecvResult false) and locks every control, then either
        /// sends the stake and waits for the reply that NetworkHandle takes as code 20, or plays a
        /// local result at once. Both paths start the reels with SetBarCommonStart; in the network
        /// path this happens before any result is known.
        /// </summary>
        void SendToServerBet()
        {
            Reset();
            m_bIsRecvResult = false;
            m_GameControl.setBtnBetEnabled(false);
            m_GameControl.setBtnPlayEnabled(false);
            if (m_bIsServerMode)
                Lobby.BasicInfo.BackEnabled = false;
            m_btnHold1.isEnabled = false;
            m_btnHold2.isEnabled = false;
            m_btnHold3.isEnabled = false;
            m_bIsGetAward = false;
            if (m_bIsServerMode)//網路模式
            {
                if (m_bIsServerToBet)//送JS遊戲結果
                {
                    byte[] msg = null;
                    // Layout: code 20, then the stake as two bytes, high then low, so 1600 becomes
                    // 6 and 64. UseDockCard takes the array by reference, so whatever array it
                    // leaves in msg is what gets sent.
                    msg = new byte[] { 20, (byte)(m_nTotalBet / 256), (byte)(m_nTotalBet % 256) };
                    Lobby.ItemPanel.UseDockCard(ref msg);
                    
                    GameNetworkMgr.Current.send(msg);

                    // The stake is taken off the local balance at send time; the final balance
                    // from the result replaces it in COMPLETE.
                    m_nTotalMoney -= m_nTotalBet;
                    if (m_bIsServerMode)
                    {
                        Lobby.BasicInfo.Money = m_nTotalMoney;
                    }
                    else
                    {
                        PlayerData.Credit = m_nTotalMoney;
                    }
                    m_FruitMachine.SetBarCommonStart();
                }
                else //送C#遊戲結果
                {
                    if (m_bShowDebug)
                    {
                        Debug.Log("Receive From Server Test");
                    }
                    m_FruitMachine.SetBarCommonStart();
                    ReceiveFromServerTest();
                }
            }
            else//離線模式
            {
                if (m_bShowDebug)
                {
                    Debug.Log("Receive From Server Test");
                }

                m_FruitMachine.SetBarCommonStart();
                ReceiveFromServerTest();
            }
        }

        /// <summary>
        /// Local result source: reuses the queue head if missions remain, otherwise parses one of
        /// six fixed mission strings picked by Random.Range(0, 6), whose upper bound is exclusive.
        /// </summary>
        void ReceiveFromServerTest()
        {
            if (m_MissionList.Count > 0)
            {
                m_NowMission = m_MissionList[0];
            }
            else
            {
                int random = UnityEngine.Random.Range(0, 6);
                string testCode = string.Empty;
                if (random == 0)
                    testCode = "1769163625-2-20";
                else if (random == 1)
                    testCode = "1415352388-5-20";
                else if (random == 2)
                    testCode = "1621412212-6-20";
                else if (random == 3)
                    testCode = "1261522353-6-20";
                else if (random == 4)
                    testCode = "1934176365-2-20";
                else
                    testCode = "15417237A1-6-20";
                ParseMission(testCode);

                m_NowMission = m_MissionList[0];
            }

            m_bIsRecvResult = true;
            ServerConfirmed();
        }


        /// <summary>
        /// Splits the string on '-' and reads it in groups: three fields (reel result, line result,
        /// score) make a mission, optionally followed by a field whose first letter is X, W or L
        /// and whose rest is the bonus score. For a-b-c-X500-d-e-f this gives two missions: the
        /// first gets SetRunType("N"), bonus tag X and bonus score "500"; the second gets
        /// SetRunType("X"). One or two trailing fields are dropped.
        /// </summary>
        void ParseMission(string code)
        {
            string[] splitCode = code.Split(new char[] { '-' });

            string preMission = "N";

            MissionObj mission = new MissionObj();
            // i moves 3 per mission and one more when a tag field follows, so a field after a
            // triple that starts with any other letter becomes the next reel result.
            for (int i = 0; i < splitCode.Length; )
            {
                if (splitCode.Length > i + 2)
                {
                    mission = new MissionObj();
                    mission.m_sRunResult = splitCode[i];
                    mission.m_sLineResult = splitCode[i + 1];
                    mission.m_sGetScore = splitCode[i + 2];
                    mission.SetRunType(preMission);

                    i = i + 3;
                    if (splitCode.Length > i)
                    {
                        // The field after a triple must be non-empty, because Substring(0, 1)
                        // throws on an empty string.
                        string tag = splitCode[i].Substring(0, 1);
                        if (tag == CHERY || tag == BELL || tag == LOGO)
                        {
                            mission.SetBonusType(tag);
                            mission.m_sGetBonusScore = splitCode[i].Substring(1);
                            if (tag == LOGO)
                            {
                                mission.m_ShowType = MissionObj.SHOW_TYPE.BIGX;
                            }
                            // The tag carries over: every later mission in this string gets it
                            // through SetRunType until another tag appears, not only the next one.
                            preMission = tag;
                            i++;
                        }
                    }

                    m_MissionList.Add(mission);
                }
                else
                {
                    break;
                }
            }
        }


        //收到伺服器回傳確認，或者直接進行下一次任務
        void ServerConfirmed()
        {
            if (m_bShowDebug)
            {
                Debug.Log("ServerConfirmed 收到伺服器回傳確認，或者直接進行下一次任務");
            }
            // Starts the reels toward the head mission's reel result, with its own start for the
            // X_RANDOM7 and W_RANDOMBAR run types that SetRunType derives, then enters MISSION_RUN
            // at the RUN scene so the unlock countdown in Update begins.
            switch (m_NowMission.m_RunType)
            {
                case MissionObj.RUN_TYPE.X_RANDOM7:
                    //X轉三7
                    m_FruitMachine.SetBar7Start(m_NowMission.m_sRunResult);
                    break;
                case MissionObj.RUN_TYPE.W_RANDOMBAR:
                    //W轉三長條
                    m_FruitMachine.SetBarBarStart(m_NowMission.m_sRunResult);
                    break;
                default:
                    m_FruitMachine.SetBarCommonResult(m_NowMission.m_sRunResult);
                    break;
            }

            m_GameScene = GAME_SCENE.MISSION_RUN;
            m_NowMission.m_Scene = MissionObj.MISSION_SCENE.RUN;
        }


        /// <summary>
        /// Sends the one-byte message 45 when the current result earned an award; runScoreStop
        /// calls it after every score run, so SendToServerBet and COMPLETE clear the flag between
        /// results.
        /// </summary>
        public void ShowAward()
        {
            if (m_bIsGetAward)
            {
                byte[] msg = new byte[] { 45 };
                GameNetworkMgr.Current.send(msg);
            }
        }

        /// <summary>
        /// Clears the line display and the reels; runs before every bet and every mission hand-off.
        /// </summary>
        void Reset()
        {
            m_LineMaker.Reset();
            m_FruitMachine.Reset();
        }

        //消息(停止)發完，顯示連線
        public void ShowLine()
        {
            // Moves a mission out of RUN once the reels stop: locks the Play button, draws the
            // winning lines from m_sLineResult, and marks all-same results (any of the four
            // machine flags) so SHOW plays the big-win sequence and the award message is sent.
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            m_GameControl.setBtnPlayEnabled(false);
            m_bOpenStopAll = false;
            m_bUnlockStopButton = true;
            m_LineMaker.ShowLine(m_NowMission.m_sLineResult);

            if (m_FruitMachine.m_bKindFruit || m_FruitMachine.m_bSameColor || m_FruitMachine.m_bKindBar || m_FruitMachine.m_bKind7)
            {
                m_NowMission.m_ShowType = MissionObj.SHOW_TYPE.ALLSAME;
                m_bIsGetAward = true;
            }
            // A score of "0" or empty means no win; otherwise the parsed score becomes m_nWin and
            // the control's score and is added to m_nTotalWin. A non-numeric score leaves m_nWin
            // at 0, since TryParse writes 0 when it fails.
            if (m_NowMission.m_sGetScore == "0" || m_NowMission.m_sGetScore == string.Empty)
            {
                m_nWin = 0;
                m_GameControl.scoreValue = 0;
            }
            else
            {
                // The normal win sound is skipped for all-same results, which play their own in
                // SHOW.
                if (m_NowMission.m_ShowType != MissionObj.SHOW_TYPE.ALLSAME && m_bIsServerMode)
                {
                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.NG_WIN), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
                m_nWin = 0;
                if (int.TryParse(m_NowMission.m_sGetScore, out m_nWin))
                {
                    m_nTotalWin += m_nWin;

                    m_GameControl.scoreValue = m_nWin;
                }

            }

            m_nTimeCount = 0;
            m_bUnlockStopButton = false;
            // m_bPlay7Sound, set by the machine, puts the SHOW_TWO_7 delay before SHOW.
            if (m_FruitMachine.m_bPlay7Sound)
            {
                m_NowMission.m_Scene = MissionObj.MISSION_SCENE.SHOW_TWO_7;
            }
            else
            {
                m_NowMission.m_Scene = MissionObj.MISSION_SCENE.SHOW;
            }

            if (m_bAutoStopAll)
            {
                m_bAllStoped = false;
            }
        }


        /// <summary>
        /// Shows the stake in units of 80 on all eight corner labels using integer division: 240
        /// shows 3, 100 shows 1, and anything under 80 blanks them.
        /// </summary>
        void UpdateConnerBet()
        {
            int bet = 0;
            if (m_nTotalBet == 0)
            {
                bet = 0;
            }
            else
            {
                bet = m_nTotalBet / BET_UNIT;
            }

            if (bet < 1)
            {
                for (int i = 0; i < m_txtConnerBets.Length; i++)
                {
                    m_txtConnerBets[i].text = string.Empty;
                }
            }
            else
            {
                for (int i = 0; i < m_txtConnerBets.Length; i++)
                {
                    m_txtConnerBets[i].text = bet.ToString();
                }
            }
        }

        /// <summary>
        /// The Play button means Spin until the RUN countdown sets m_bOpenStopAll, and Stop All
        /// after that. Stop All zeroes m_nTimeCount and locks the button, and only while the
        /// mission is still in RUN does it stop every reel and disable the holds.
        /// </summary>
        void OnPlayClick()
        {
            if (m_bOpenStopAll)
            {
                if (m_bIsDemo && m_bIsServerMode)
                {
                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BUTTON_STOP), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
                m_nTimeCount = 0;
                m_bUnlockStopButton = true;
                m_bStopAllClick = true;
                m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
                m_GameControl.setBtnPlayEnabled( false);
                
                if (m_NowMission.m_Scene == MissionObj.MISSION_SCENE.RUN)
                {
                    m_FruitMachine.StopAll();
                    m_btnHold1.isEnabled = false;
                    m_btnHold2.isEnabled = false;
                    m_btnHold3.isEnabled = false;
                    m_HoldTipAnis[0].stop();
                    m_HoldTipAnis[1].stop();
                    m_HoldTipAnis[2].stop();
                }

            }
            else
            {
                // In demo the start sound and the Demo call follow whether or not ActionStartGame
                // placed a bet.
                ActionStartGame();

                if (m_bIsDemo && m_Demo != null)
                {
                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BUTTON_START), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                    m_Demo.clickSpin();
                }
            }
        }

        void OnHoldLine1Click()
        {
            if (m_btnHold1.enabled)
            {
                m_HoldTipAnis[0].stop();
                m_FruitMachine.StopLine1();
                m_bStopLine1Click = true;
                m_btnHold1.isEnabled = false;
            }
        }
        void OnHoldLine2Click()
        {
            if (m_btnHold2.enabled)
            {
                m_HoldTipAnis[1].stop();
                m_FruitMachine.StopLine2();
                m_bStopLine2Click = true;
                m_btnHold2.isEnabled = false;
            }
        }
        void OnHoldLine3Click()
        {
            if (m_btnHold3.enabled)
            {
                m_HoldTipAnis[2].stop();
                m_FruitMachine.StopLine3();
                m_bStopLine3Click = true;
                m_btnHold3.isEnabled = false;
            }
        }

        //加注
        public void OnBetClick()
        {
            // Demo betting adds 80 per click with a fixed line bet of 10 and no cap, level or
            // balance limit, then reports the click to Demo.
            if (m_bIsDemo && m_Demo != null)
            {
                SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BUTTON_BET), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                if (m_nTotalBet == 0)
                {
                    m_GameControl.totalBetValue = 0;
                }
                m_nTotalBet += BET_UNIT;
                m_GameControl.totalBetValue = m_nTotalBet;
                m_GameControl.lineBetValue = 10;
                UpdateConnerBet();
                m_GameControl.setBtnPlayEnabled(true);
                m_Demo.clickBet();
            }
            else if (!m_bIsDemo)
            {
                // The first click after a round starts from 0; later clicks add 80 each.
                if (m_bTotalBetInitial)
                {
                    m_nTotalBet = 0;
                    m_bTotalBetInitial = false;
                }
                if (m_nTotalBet == 0)
                {
                    m_GameControl.totalBetValue = 0;
                }

                // The cap is checked before adding, so the stake can reach exactly 1600.
                if (m_nTotalBet >= MAX_TOTAL_BET)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(999), null, null, MsgBoxType.MsgBoxType_Ok);
                    return;
                }

                int playerLevel = 0;
                if(m_bIsServerMode)
                {
                    playerLevel = Lobby.BasicInfo.Level;
                }
                else
                {
                    playerLevel = PlayerData.Level;
                }
                // Level 0 counts as level 1, so the level cap below is at least 80.
                if (playerLevel == 0)
                {
                    playerLevel = 1;
                }


                // A raise is refused when stake + 10 exceeds level * 80. With level 3 the cap is
                // 240: at stake 160, 170 <= 240 so it rises to 240; at 240, 250 > 240 so it is
                // refused. Level 20 reaches 1600, the same as MAX_TOTAL_BET.
                if (m_nTotalBet + 10 > playerLevel * 80)
                {
                    if (m_bIsServerMode)
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + " " + playerLevel * 80, null, null, MsgBoxType.MsgBoxType_Ok);
                    }
                    else
                    {
                        if (m_bShowDebug)
                        {
                            Debug.Log("您的等級只能押到 " + playerLevel * 80);
                        }
                    }
                    return;
                }

                int totalMoney = 0;
                if (m_bIsServerMode)
                {
                    totalMoney = Lobby.BasicInfo.Money;
                }
                else
                {
                    totalMoney = PlayerData.Credit;
                }
                // The balance must cover the raised stake: with 200 money and stake 160, the raise
                // to 240 is refused.
                if (totalMoney - (m_nTotalBet + BET_UNIT) >= 0)//可賠
                {
                    m_nTotalBet += BET_UNIT;
                    m_GameControl.totalBetValue = m_nTotalBet;
                    UpdateConnerBet();
                    m_GameControl.setBtnPlayEnabled(true);
                }
                else
                {
                    if (m_bIsServerMode)
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
                    }
                    else
                    {
                        if (m_bShowDebug)
                        {
                            Debug.Log("星幣餘額不足!");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Info clicks matter only in demo, where they play a sound and notify Demo.
        /// </summary>
        void OnInfoClick()
        {
            if (m_bIsDemo && m_Demo != null)
            {
                SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BUTTON_INFO), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                m_Demo.clickInfo();
            }
        }

        /// <summary>
        /// Info panel handler, set in Awake only for demo: BtnClose plays the exit sound and
        /// notifies Demo, BtnLeft and BtnRight only play the info sound.
        /// </summary>
        void OnInfoBtnClick(GameObject obj)
        {
            if (m_bIsDemo && m_Demo != null)
            {
                if (obj.name == "BtnClose")
                {
                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BUTTON_EXIT), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                    m_Demo.clickInfoClose();
                }
                else if (obj.name == "BtnLeft")
                {
                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BUTTON_INFO), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
                else if (obj.name == "BtnRight")
                {
                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BUTTON_INFO), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }

            }
        }

        /// <summary>
        /// Reads the enter-game message after its first byte as consecutive fields of 2, 4, 1, 1, 3
        /// and 2 bytes, then nine 1-byte reel symbols. Initial runs first because it resets the
        /// control and the stake; then the fields are stored, the reels are laid out and the
        /// background music starts.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {

            ByteArray pByteArray = new ByteArray(data);
            pByteArray.position = 1;
            int machineID = ByteArray.readInt(pByteArray, 2);
            int lockbonus = ByteArray.readInt(pByteArray, 4);
            int bigtimes = ByteArray.readInt(pByteArray, 1);
            int bigMult = ByteArray.readInt(pByteArray, 1);
            int FreeBetMult = ByteArray.readInt(pByteArray, 3);
            int RandomMult = ByteArray.readInt(pByteArray, 2);
            int total = Lobby.BasicInfo.Money;


            Initial();

            // Mapped by position into ReceiveFromServerEnterGame: the 4-byte field becomes the
            // logo pool, the two 1-byte fields bell and cherry times, the 3-byte field the bell
            // pool and the 2-byte field the cherry pool; the balance comes from the lobby, not the
            // message.
            ReceiveFromServerEnterGame(machineID, lockbonus, bigtimes, bigMult, FreeBetMult, RandomMult, total);
            // C# evaluates arguments left to right, so the nine reads fill f0 to f8 in message
            // order before FocreArrangeFruitMachine regroups them.
            FocreArrangeFruitMachine(ByteArray.readInt(pByteArray, 1), ByteArray.readInt(pByteArray, 1), ByteArray.readInt(pByteArray, 1),
                                     ByteArray.readInt(pByteArray, 1), ByteArray.readInt(pByteArray, 1), ByteArray.readInt(pByteArray, 1),
                                     ByteArray.readInt(pByteArray, 1), ByteArray.readInt(pByteArray, 1), ByteArray.readInt(pByteArray, 1));
            playBGSound();
        }


        /// <summary>
        /// Leaving for the selector only stops the music; round state stays as it is.
        /// </summary>
        public override void backToSelector()
        {
            stopBGSound();
        }

        /// <summary>
        /// Dispatches on the first byte: 20 is the bet result, 183 and 184 the initial and updated
        /// history; other codes are ignored.
        /// </summary>
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    RcvGameStart(ref data);
                    break;
                case 183:
                    handleOnInitHistoryData(ref data);
                    break;
                case 184:
                    handleOnUpdateHistoryData(ref data);
                    break;

            }
        }

        /// <summary>
        /// Result layout after the code byte: final balance (4 bytes), logo pool (4), bell pool
        /// (3), cherry pool (2), bell count (1), cherry count (1), then the mission string for
        /// ParseMission.
        /// </summary>
        void RcvGameStart(ref byte[] data)
        {
            ByteArray pByteArray = new ByteArray(data);
            pByteArray.position = 1;
            int finalMoney = ByteArray.readInt(pByteArray, 4);
            int logoBounty = ByteArray.readInt(pByteArray, 4);
            int finalBellBounty = ByteArray.readInt(pByteArray, 3);
            int finalCherryBounty = ByteArray.readInt(pByteArray, 2);
            int finalBellCount = ByteArray.readInt(pByteArray, 1);
            int finalCherryCount = ByteArray.readInt(pByteArray, 1);
            string code = ByteArray.readString(pByteArray);

            ReceiveFromServerBet(finalMoney, logoBounty, finalBellBounty, finalCherryBounty, finalBellCount, finalCherryCount, code);
        }

        /// <summary>
        /// Both history handlers pass the raw message array on to the history panel unchanged.
        /// </summary>
        private void handleOnInitHistoryData(ref byte[] data)
        {
            m_HistoricalInfo.setHistoricalData(ref data, 1);
        }

        private void handleOnUpdateHistoryData(ref byte[] data)
        {
            m_HistoricalInfo.recvHistoricalData(ref data);
        }

        #endregion

        #endregion

        #region Public function

        /// <summary>
        /// Outer round state: IDLE between rounds, MISSION_RUN from ServerConfirmed until COMPLETE
        /// empties the queue. ActionStartGame uses it to tell a new bet from a mission hand-off.
        /// </summary>
        public enum GAME_SCENE
        {
            IDLE,
            MISSION_RUN
        }

        /// <summary>
        /// Starts the looping background track and keeps its AudioSource so stopBGSound can end it.
        /// </summary>
        public void playBGSound()
        {
            m_SoundBG = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.BG), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }
        /// <summary>
        /// Clearing the reference makes a second call, as from backToSelector and then OnDestroy,
        /// do nothing.
        /// </summary>
        public void stopBGSound()
        {
            if (m_SoundBG != null)
            {
                m_SoundBG.Stop();
                m_SoundBG = null;
            }
        }
        #endregion


    }
}

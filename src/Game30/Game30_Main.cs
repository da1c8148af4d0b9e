/*
 * Runs one 6×6 ball-matching machine screen. The player raises a bet in steps of 200, and Start
 * sends it to the server. The reply carries one or more 13-byte rounds, and each round decodes
 * into 36 cell colours. Update drops the balls one per frame in random order, JudgeLine scores 26
 * rows, columns and diagonals, and matched cells are popped and refilled by the next round through
 * callbacks from BallPlate and Message. When the rounds end without a pop, a frame-counted settle
 * phase runs the total win through the shared game control, whose end callback reports to the
 * server, resets the board and may start the next auto bet. Rounds with id 255 form a bonus
 * sequence with its own light mode, looping music and messages.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Game30
{
    /// <summary>
    /// The overrides gameInitialData, NetworkHandle and backToSelector are the entry points from
    /// GameInstance. Everything else is driven by button clicks, the Update state machine and
    /// callbacks from the child components.
    /// </summary>
    public class Game30Main : GameInstance
    {
        public Public.CGameControlMgr m_GameControl = null;
        UIButton btnBet = null;
        UIButton btnStart = null;
        public UIButton btnInfo = null;
        /// <summary>
        /// Set in Awake and cleared in OnDestroy. The static GetSound reads the sound table through
        /// it, so GetSound returns null while no instance is alive.
        /// </summary>
        public static Game30Main m_instance = null;
        public Public.CHistoricalInfo HistoricalInfo = null;
        /// <summary>
        /// Login data and recvUpdateResults fill these labels. Label 6 is also set from
        /// recvUpdateHistory and starts at 0 in Initial.
        /// </summary>
        public UILabel txtAccumulateBonus = null;
        public UILabel txtHistoryBonus1 = null;
        public UILabel txtHistoryBonus2 = null;
        public UILabel txtHistoryBonus3 = null;
        public UILabel txtHistoryBonus4 = null;
        public UILabel txtHistoryBonus5 = null;
        public UILabel txtHistoryBonus6 = null;
        /// <summary>
        /// Twenty prize labels, one per colour and run length of 3 to 6 cells. UpdateWinScore
        /// rewrites them whenever the bet changes.
        /// </summary>
        UILabel txtYellowOddsx3 = null;
        UILabel txtYellowOddsx4 = null;
        UILabel txtYellowOddsx5 = null;
        UILabel txtYellowOddsx6 = null;
        UILabel txtPurpleOddsx3 = null;
        UILabel txtPurpleOddsx4 = null;
        UILabel txtPurpleOddsx5 = null;
        UILabel txtPurpleOddsx6 = null;
        UILabel txtRedOddsx3 = null;
        UILabel txtRedOddsx4 = null;
        UILabel txtRedOddsx5 = null;
        UILabel txtRedOddsx6 = null;
        UILabel txtBlueOddsx3 = null;
        UILabel txtBlueOddsx4 = null;
        UILabel txtBlueOddsx5 = null;
        UILabel txtBlueOddsx6 = null;
        UILabel txtGreenOddsx3 = null;
        UILabel txtGreenOddsx4 = null;
        UILabel txtGreenOddsx5 = null;
        UILabel txtGreenOddsx6 = null;
        /// <summary>
        /// Child components found and initialised in Awake. Update ticks them every frame.
        /// </summary>
        CLight dLight = null;
        BallPlate dBallPlate = null;
        LineShower dLineShower = null;
        Message dMessage = null;
        WinScore dWinScore = null;
        //=====ClickBtn======//
        [HideInInspector]
        public Public.GameHelp m_GameHelp = null;
        /// <summary>
        /// Index into aPacketList of the round being dropped. ReceivePacket sets it to 0, and
        /// Update advances it before judging, so during judgement it is one past the round on
        /// screen.
        /// </summary>
        private int m_iCurrentMissionIndex = 0;
        /// <summary>
        /// Drop order for the current round: a random permutation of cell indexes 0-35. A -1 marks
        /// a slot that is skipped because that cell keeps its ball.
        /// </summary>
        private List<int> aOrderBall = new List<int>();
        /// <summary>
        /// Rounds decoded from the last bet reply, each an id plus 12 packed values. Reset empties
        /// the list.
        /// </summary>
        private List<Packet> aPacketList = new List<Packet>();
        /// <summary>
        /// Colour code per cell, where index = row * 6 + column. Colour 0 never extends a run, so
        /// it never forms a line.
        /// </summary>
        private List<int> aCurrentPlateColor = new List<int>();
        /// <summary>
        /// Per-cell flag for balls matched in a line or marked by BallPlate through FullBall. On a
        /// normal follow-up round only these cells are refilled.
        /// </summary>
        private List<bool> aSplashBall = new List<bool>();
        /// <summary>
        /// Line components added to this GameObject, one per scoring run. JudgeLine destroys them
        /// at its start.
        /// </summary>
        private List<Line> aShowLine = new List<Line>();
        private int m_iContinueBlast = 0; //連爆次數
        //=====ClickBtn======//
        public static bool m_bTestMod = false;
        /// <summary>
        /// Current bet in credits, a multiple of 200 when set by the buttons. All prize labels and
        /// line payouts are computed from it.
        /// </summary>
        private int m_iBet = 0;
        /// <summary>
        /// Sum of the line scores from the latest judgement. ShowBlastMessage displays it, and the
        /// popup timeline adds it to the score 15 frames later.
        /// </summary>
        private int m_iShowWinScore = 0;
        /// <summary>
        /// Running win. The settle phase sets it to m_iWinTotalScore and holds its counter below 90
        /// until onRunScoreEnd clears it.
        /// </summary>
        private int m_iWinScore = 0;
        /// <summary>
        /// Total win and final credit for the whole bet, written from the bet reply. onRunScoreEnd
        /// applies the final credit to the player's money.
        /// </summary>
        public  int m_iWinTotalScore = 0;
        public int m_iFinalCredit = 0;
        /// <summary>
        /// Bet ceiling, recomputed from the player's level on each ClickBet.
        /// </summary>
        private int m_iBetUpLimit = 0;
        //*************
        private int m_iLineIndex = 0;
        /// <summary>
        /// Frame counter for the phase in m_iType. In phase 1, slots 1-36 drop balls and the
        /// counter then waits until 66. In phase 2 it follows a settle timeline up to 90.
        /// </summary>
        private int m_iCount = 0;
        /// <summary>
        /// Frame counter for the win popup started by ShowBlastMessage.
        /// </summary>
        private int m_iCount1 = 0;
        private int m_iType = 0;//0:空閒 1:穿珠 2:計算中獎中
        /// <summary>
        /// Count of consecutive bonus rounds (id 255) processed. A value of 1 marks the first,
        /// which starts the bonus visuals and music.
        /// </summary>
        private int m_iBonusTimes = 0;
        /// <summary>
        /// True from Initial until the first StartGame. It chooses the plate's login screen and
        /// whether Reset dims the plate.
        /// </summary>
        private bool m_bLogin = false;
        private bool m_bFirstTouch = false;//過場
        private bool m_bBonus = false;//是否進入bonus
        /// <summary>
        /// Set by any bonus round of the current bet and kept until Reset, so onRunScoreEnd can
        /// zero the accumulated-bonus label.
        /// </summary>
        private bool m_bBonusGame = false;
        /// <summary>
        /// Lets the drop sound play once, on the first ball of a round.
        /// </summary>
        private bool m_bPlaySound = false;
        /// <summary>
        /// Set by ShowBlastMessage to run the m_iCount1 popup timeline in Update.
        /// </summary>
        private bool m_bWinSocre = false;
        /// <summary>
        /// Set by onRunScoreEnd, which makes the settle phase jump to its final step.
        /// </summary>
        private bool m_bScoreEnd = false;
        /// <summary>
        /// Index of the last non-bonus round among all rounds but the final one. It is -1 when
        /// there is none.
        /// </summary>
        private int m_iLastBlastIndex = 0;
        public AudioClip[] m_AllSounds = null;
        private AudioSource m_SoundBonusBG = null;
        private AudioSource m_Sound = null;
        public ByteArray btTest = new ByteArray();
        public AudioClip soundBonusBG = null;
        private ByteArray bt = new ByteArray();
        int iTestMove = 0;
        private int m_i = 0;
        /// <summary>
        /// Cell chosen for the current frame's drop in phase 1.
        /// </summary>
        private int iBallIndex = 0;
        private bool bContinue = false;
        private int rand = 0;
        private string msg;
        /// <summary>
        /// Closes and drops any attached help panel and syncs offline mode with the test flag. In
        /// test mode it initialises from built-in login bytes instead of waiting for
        /// gameInitialData, then registers the score-animation callbacks.
        /// </summary>
        void Start()
        {
            if (m_GameHelp != null)
            {
                m_GameHelp.clickClose(this.gameObject);
                m_GameHelp = null;//必須
            }

            m_GameControl.offlineMode = m_bTestMod;
            // Test mode keeps the device awake and lets it run in the background at a capped frame
            // rate while it plays offline.
            if (m_bTestMod)
            {
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                Application.runInBackground = true;
                QualitySettings.vSyncCount = 2;
                Application.targetFrameRate = 30;
                byte[] byteMsg = new byte[] { 11, 0x02, 0x15, 0x00, 0x00, 0x32, 0x00, 0x00, 0xe3, 0x00, 0x01, 0x3b, 0x00, 0x02, 0x2c, 0x00, 0x00, 0x1b, 0x00, 0x00, 0x10 };
                ByteArray btTest = new ByteArray(byteMsg);
                // Position 1 skips the message id byte, as gameInitialData does.
                btTest.position = 1;
                textInit(btTest);
            }
            else
            {  }
            // onFlashScoreEnd chains into RunScore, and onRunScoreEnd closes the bet, so both must
            // be registered before the first bet settles.
            m_GameControl.onFlashScoreEnd.Add(new EventDelegate(onFlashScoreEnd));
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));
        }

        /// <summary>
        /// Applies login data: the machine number and six bonus labels (the sixth starts at "0").
        /// It then zeroes bet and score, switches auto bet off and resets the board. Reset enables
        /// Start, so Start is disabled again afterwards until ClickBet places a bet.
        /// </summary>
        public void Initial(int machineNumber, int accumulateBonus, int historyBonus1, int historyBonus2, int historyBonus3 
            , int historyBonus4, int historyBonus5) {
            m_GameControl.machineNo = machineNumber;
            txtAccumulateBonus.text = accumulateBonus + "";
            txtHistoryBonus1.text = historyBonus1 + "";
            txtHistoryBonus2.text = historyBonus2 + "";
            txtHistoryBonus3.text = historyBonus3 + "";
            txtHistoryBonus4.text = historyBonus4 + "";
            txtHistoryBonus5.text = historyBonus5 + "";
            txtHistoryBonus6.text = "0";

            m_GameControl.totalBetValue = 0;
            m_GameControl.scoreValue = 0;
            m_GameControl.m_AutoBet.SetBetValue(0, true);
            m_bLogin = true;
            dBallPlate.InitialScreen(m_bLogin);
            // The history panel is moved to the origin and initialised, then hidden until opened.
            HistoricalInfo.transform.localPosition = new Vector3(0, 0, 0);
            HistoricalInfo.init();
            HistoricalInfo.gameObject.SetActive(false);
            Reset();
            btnStart.isEnabled = false;
        }

        /// <summary>
        /// Caches every button and label by a fixed child path, and a missing path throws here. It
        /// re-parents and places the child widgets and wires their callbacks to this class. It also
        /// sizes the three 36-cell lists that Reset and ProcessPacket index into, so Awake has to
        /// run before either of them.
        /// </summary>
        void Awake()
        {
            m_instance = this;
            btnStart = gameObject.transform.Find("GameControlPanel/BtnPlay").gameObject.GetComponent<UIButton>();
            btnBet = gameObject.transform.Find("GameControlPanel/BtnBet").gameObject.GetComponent<UIButton>();
            btnInfo = gameObject.transform.Find("GameControlPanel/BtnInfo").gameObject.GetComponent<UIButton>();
            m_GameControl.offlineMode = m_bTestMod;

            txtAccumulateBonus = gameObject.transform.Find("Text/txtAccumulateBonus").gameObject.GetComponent<UILabel>();
            txtHistoryBonus1 = gameObject.transform.Find("Text/txtHistoryBonus1").gameObject.GetComponent<UILabel>();
            txtHistoryBonus2 = gameObject.transform.Find("Text/txtHistoryBonus2").gameObject.GetComponent<UILabel>();
            txtHistoryBonus3 = gameObject.transform.Find("Text/txtHistoryBonus3").gameObject.GetComponent<UILabel>();
            txtHistoryBonus4 = gameObject.transform.Find("Text/txtHistoryBonus4").gameObject.GetComponent<UILabel>();
            txtHistoryBonus5 = gameObject.transform.Find("Text/txtHistoryBonus5").gameObject.GetComponent<UILabel>();
            txtHistoryBonus6 = gameObject.transform.Find("Text/txtHistoryBonus6").gameObject.GetComponent<UILabel>();

            txtYellowOddsx3 = gameObject.transform.Find("Text/txtYellowOddsx3").gameObject.GetComponent<UILabel>();
            txtYellowOddsx4 = gameObject.transform.Find("Text/txtYellowOddsx4").gameObject.GetComponent<UILabel>();
            txtYellowOddsx5 = gameObject.transform.Find("Text/txtYellowOddsx5").gameObject.GetComponent<UILabel>();
            txtYellowOddsx6 = gameObject.transform.Find("Text/txtYellowOddsx6").gameObject.GetComponent<UILabel>();

            txtPurpleOddsx3 = gameObject.transform.Find("Text/txtPurpleOddsx3").gameObject.GetComponent<UILabel>();
            txtPurpleOddsx4 = gameObject.transform.Find("Text/txtPurpleOddsx4").gameObject.GetComponent<UILabel>();
            txtPurpleOddsx5 = gameObject.transform.Find("Text/txtPurpleOddsx5").gameObject.GetComponent<UILabel>();
            txtPurpleOddsx6 = gameObject.transform.Find("Text/txtPurpleOddsx6").gameObject.GetComponent<UILabel>();

            txtRedOddsx3 = gameObject.transform.Find("Text/txtRedOddsx3").gameObject.GetComponent<UILabel>();
            txtRedOddsx4 = gameObject.transform.Find("Text/txtRedOddsx4").gameObject.GetComponent<UILabel>();
            txtRedOddsx5 = gameObject.transform.Find("Text/txtRedOddsx5").gameObject.GetComponent<UILabel>();
            txtRedOddsx6 = gameObject.transform.Find("Text/txtRedOddsx6").gameObject.GetComponent<UILabel>();

            txtBlueOddsx3 = gameObject.transform.Find("Text/txtBlueOddsx3").gameObject.GetComponent<UILabel>();
            txtBlueOddsx4 = gameObject.transform.Find("Text/txtBlueOddsx4").gameObject.GetComponent<UILabel>();
            txtBlueOddsx5 = gameObject.transform.Find("Text/txtBlueOddsx5").gameObject.GetComponent<UILabel>();
            txtBlueOddsx6 = gameObject.transform.Find("Text/txtBlueOddsx6").gameObject.GetComponent<UILabel>();

            txtGreenOddsx3 = gameObject.transform.Find("Text/txtGreenOddsx3").gameObject.GetComponent<UILabel>();
            txtGreenOddsx4 = gameObject.transform.Find("Text/txtGreenOddsx4").gameObject.GetComponent<UILabel>();
            txtGreenOddsx5 = gameObject.transform.Find("Text/txtGreenOddsx5").gameObject.GetComponent<UILabel>();
            txtGreenOddsx6 = gameObject.transform.Find("Text/txtGreenOddsx6").gameObject.GetComponent<UILabel>();

			UIWidget goLight = gameObject.transform.Find("Light").gameObject.GetComponent<UIWidget>();
			goLight.transform.parent = this.gameObject.transform;
			goLight.transform.localScale = new Vector3(1f,1f,1f);
			goLight.transform.localPosition = new Vector3(147f, 12f, 0f);
            dLight = goLight.GetComponentInChildren<CLight>();
            dLight.initLight();
			
			UIWidget goBallPlate = gameObject.transform.Find("BallPlate").gameObject.GetComponent<UIWidget>();
			goBallPlate.transform.parent = this.gameObject.transform;
			goBallPlate.transform.localScale = new Vector3(1f,1f,1f);
			goBallPlate.transform.localPosition = new Vector3(376f, -32f, 0f);
            dBallPlate = goBallPlate.GetComponentInChildren<BallPlate>();
            dBallPlate.initBallPlate();
            // BallPlate drives the round sequence back into this class. NextRound drops the next
            // round, GetNewBall flags a cell for refill, HideLine clears drawn lines, and
            // ShowMessage opens the win popup.
            dBallPlate.NextRound = NewRound;
            dBallPlate.GetNewBall = FullBall;
            dBallPlate.HideLine = ClearLine;
            dBallPlate.ShowMessage = ShowBlastMessage;
            dBallPlate.PlaySound = PlayASound;
			
			UIWidget goLineShower = gameObject.transform.Find("LineShower").gameObject.GetComponent<UIWidget>();
			goLineShower.transform.parent = this.gameObject.transform;
			goLineShower.transform.localScale = new Vector3(1f,1f,1f);
			goLineShower.transform.localPosition = new Vector3(366f, -22f, 0f);
            dLineShower = goLineShower.GetComponentInChildren<LineShower>();
            dLineShower.initLineShower();
			
			UIWidget goMessage = gameObject.transform.Find("Message").gameObject.GetComponent<UIWidget>();
			goMessage.transform.parent = this.gameObject.transform;
			goMessage.transform.localScale = new Vector3(1f,1f,1f);
			goMessage.transform.localPosition = new Vector3(74f, 0f, 0f);
            dMessage = goMessage.GetComponentInChildren<Message>();
            dMessage.initMessage(goMessage);
            // MessageOK resumes play when a message finishes. Through InflatableBall it grows the
            // balls or, for type 2, ends the bonus.
            dMessage.MessageOK = InflatableBall;
            dMessage.MessageShow = snapShotLastBlast;
			
			UIWidget goWinScore = gameObject.transform.Find("WinScore").gameObject.GetComponent<UIWidget>();
			goWinScore.transform.parent = this.gameObject.transform;
			goWinScore.transform.localScale = new Vector3(1f,1f,1f);
			goWinScore.transform.localPosition = new Vector3(75f, 10f, 0f);
            dWinScore = goWinScore.GetComponentInChildren<WinScore>();
            dWinScore.initWinScore(495,-240);

            // One entry per cell of the 6×6 plate.
            for (int i = 0; i < 36; i++)
            {
                aCurrentPlateColor.Add(0);
                aSplashBall.Add(false);
                aOrderBall.Add(0);
            }
            m_iType = 0;
        }

        /// <summary>
        /// Returns to the idle pre-bet state after login and after each settled bet. It clears cell
        /// state, takes the bet from the game control, re-enables the buttons and back navigation,
        /// refreshes the prize labels and drops the stored rounds.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < 36; i++) { 
                aCurrentPlateColor[i] = 0;
                aSplashBall[i] = false;
                aOrderBall[i] = 0;
            }
            // Clearing the first-touch flag makes the next ClickBet restart the bet from 0 rather
            // than add to the previous one.
            m_bFirstTouch = false;
            m_bBonusGame = false;
            m_bScoreEnd = false;
            m_iBet = m_GameControl.totalBetValue;
            m_iContinueBlast = 0;
            m_iWinScore = 0;
            m_iWinTotalScore = 0;
            m_iFinalCredit = 0;
            btnBet.isEnabled = true;
            btnStart.isEnabled = true;
            Lobby.BasicInfo.BackEnabled = true;
            UpdateWinScore();
            // Removes items from the front one at a time. The loop runs Count times, so the list
            // ends empty.
            for (int i = aPacketList.Count; i > 0; i--)
            {
                aPacketList[0] = null;
                aPacketList.RemoveAt(0);
            }
            dLight.Show(1);
            // After the first start m_bLogin is false, so every later reset dims the plate until
            // StartGame undims it.
            if (!m_bLogin)
            {
                dBallPlate.ShowDark(true);
            }
            else {
                dBallPlate.ShowDark(false);
            }

            // Auto-bet counts of zero or below are normalised to 0.
            int iAutoValue = m_GameControl.m_AutoBet.GetBetValue();
            if (iAutoValue <= 0)
            {
                m_GameControl.m_AutoBet.SetBetValue(0, true);
            }
        }

        /// <summary>
        /// Each label shows run length × colour factor × bet / 10, the formula CheckLine pays, with
        /// factor 5 on the Yellow labels down to 1 on Green. With a bet of 200, Yellow x3 shows
        /// 200*3*5/10 = 300 and Green x6 shows 200*6*1/10 = 120. Integer division truncates.
        /// </summary>
        public void UpdateWinScore()
        {
            txtYellowOddsx3.text = (m_iBet * 3 * 5 / 10) + "";
            txtYellowOddsx4.text = (m_iBet * 4 * 5 / 10) + "";
            txtYellowOddsx5.text = (m_iBet * 5 * 5 / 10) + "";
            txtYellowOddsx6.text = (m_iBet * 6 * 5 / 10) + "";

            txtPurpleOddsx3.text = (m_iBet * 3 * 4 / 10) + "";
            txtPurpleOddsx4.text = (m_iBet * 4 * 4 / 10) + "";
            txtPurpleOddsx5.text = (m_iBet * 5 * 4 / 10) + "";
            txtPurpleOddsx6.text = (m_iBet * 6 * 4 / 10) + "";

            txtRedOddsx3.text = (m_iBet * 3 * 3 / 10) + "";
            txtRedOddsx4.text = (m_iBet * 4 * 3 / 10) + "";
            txtRedOddsx5.text = (m_iBet * 5 * 3 / 10) + "";
            txtRedOddsx6.text = (m_iBet * 6 * 3 / 10) + "";

            txtBlueOddsx3.text = (m_iBet * 3 * 2 / 10) + "";
            txtBlueOddsx4.text = (m_iBet * 4 * 2 / 10) + "";
            txtBlueOddsx5.text = (m_iBet * 5 * 2 / 10) + "";
            txtBlueOddsx6.text = (m_iBet * 6 * 2 / 10) + "";

            txtGreenOddsx3.text = (m_iBet * 3 * 1 / 10) + "";
            txtGreenOddsx4.text = (m_iBet * 4 * 1 / 10) + "";
            txtGreenOddsx5.text = (m_iBet * 5 * 1 / 10) + "";
            txtGreenOddsx6.text = (m_iBet * 6 * 1 / 10) + "";
        }

        /// <summary>
        /// Each press adds 200 to the bet if the level ceiling and the player's money allow it, and
        /// it enables Start once a bet exists.
        /// </summary>
        private void ClickBet()
        {
            if (!btnBet.isEnabled)
            {
                return;
            }
            if (!m_bFirstTouch)
            {
                m_bFirstTouch = true;
                m_iBet = 0;
                m_GameControl.totalBetValue = m_iBet;
            }
            // 2000 is the absolute cap. Reaching it shows message 999 and leaves the bet as it is.
            if (m_iBet == 2000)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(999), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }
            // Below level 10 the ceiling is 200 per level with a floor of 200: level 3 gives 600
            // and level 0 gives 200. From level 10 up the ceiling is 2000.
            if (Lobby.BasicInfo.Level < 10)
            {
                m_iBetUpLimit = Lobby.BasicInfo.Level * 200;
                if (m_iBetUpLimit < 200)
                {
                    m_iBetUpLimit = 200;
                }
            }
            else
            {
                m_iBetUpLimit = 2000;
            }

            // At level 3 with a bet of 600, 600 + 200 = 800 exceeds 600, so the ceiling message
            // with the limit appended is shown and the bet stays.
            if ((m_iBet + 200) > m_iBetUpLimit)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + " " + m_iBetUpLimit, null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }
            // Money must cover the raised bet. Otherwise message 32 is shown, and Play is disabled
            // when even the current bet is unaffordable or no bet has been placed yet.
            if ((Lobby.BasicInfo.Money - (m_iBet + 200)) >= 0)
            {
                m_iBet += 200;
                m_GameControl.totalBetValue = m_iBet;
                UpdateWinScore();
                if (!btnStart.isEnabled)
                {
                    btnStart.isEnabled = true;
                }
            }
            else {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                if ((Lobby.BasicInfo.Money - m_iBet) < 0 || m_iBet == 0) {
                    m_GameControl.setBtnPlayEnabled(false);
                }
                Lobby.BasicInfo.BackEnabled = true;
                return;
            }
        }
        /// <summary>
        /// 測試押注
        /// </summary>
        /// <returns></returns>
        public bool testBet() {
            // Same step as ClickBet but without the level, cap or money checks, and it returns
            // true in every case.
            if (!m_bFirstTouch)
            {
                m_bFirstTouch = true;
                m_iBet = 0;
                m_GameControl.totalBetValue = m_iBet;
            }
            m_iBet += 200;
            m_GameControl.totalBetValue = m_iBet;
            UpdateWinScore();
            if (!btnStart.isEnabled)
            {
                btnStart.isEnabled = true;
            }
            return true;
        }
        /// <summary>
        /// Ignores presses while Start is disabled, for example during a round.
        /// </summary>
        private void ClickStartGame()
        {
            if (!btnStart.isEnabled)
            {
                return;
            }

            StartGame();
        }

        /// <summary>
        /// Sends the bet request. onRunScoreEnd also calls it for auto bets, so it checks money
        /// itself. A zero bet returns right after undimming the plate.
        /// </summary>
        private void StartGame()
        {
            dBallPlate.ShowDark(false);
            if (m_GameControl.totalBetValue == 0)
            {
                return;
            }

            // When money no longer covers the bet, Start stays off under 200 credits. Otherwise
            // betting is re-enabled with the bet cleared to 0 so it can be rebuilt.
            if ((Lobby.BasicInfo.Money - m_iBet) < 0){
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                m_GameControl.setBtnPlayEnabled(false);
                Lobby.BasicInfo.BackEnabled = true;
                if (Lobby.BasicInfo.Money < 200)
                {
                    btnStart.isEnabled = false;
                }
                else
                {
                    btnBet.isEnabled = true;
                    m_iBet = 0;
                }
                return;
            }

            dBallPlate.Reset();
            //資料lock
            btnBet.isEnabled = false;
            Lobby.BasicInfo.BackEnabled = false;
            btnStart.isEnabled = false;

            
            byte[] bt = null;
           
            // Request id 21 plus the bet in tens as one byte. The 2000 cap becomes 200, which fits
            // in a byte. The reply arrives with the same id and goes to recvBetReturn.
            bt = new byte[] { 21, (byte)(m_GameControl.totalBetValue / 10) };
            // The array is passed by ref so the call can replace it before it is sent.
            Lobby.ItemPanel.UseDockCard(ref bt);//使用兌換券
            HistoricalInfo._bPlaying = true;//過場
            GameNetworkMgr.Current.send(bt);
            dLight.Hide();
            // On the first bet after login the plate leaves its login screen.
            if (m_bLogin) {
                m_bLogin = false;
                dBallPlate.InitialScreen(m_bLogin);

            }
        }

        /// <summary>
        /// Routes a button press by the pressed button's name. In test mode every press goes to
        /// text instead; BtnInfo does nothing here.
        /// </summary>
        public void onClick(GameObject obj)
        {
            if (m_bTestMod)
            {
                text(obj);
                return;
            }
            UIButton btnPressed = obj.GetComponentInChildren<UIButton>();
            switch (btnPressed.name)
            {
                case "BtnBet":
                    ClickBet();
                    break;
                case "BtnPlay":
                    ClickStartGame();
                    break;
                case "BtnInfo":
                    break;
            }
        }

        /// <summary>
        /// Test-mode press handler. BtnPlay locks the UI like StartGame and feeds a built-in bet
        /// reply to testStart instead of contacting the server. btnTest steps the plate's test ball
        /// position through cells 0-35 and wraps back to 0. BtnBet does nothing.
        /// </summary>
        public void text(GameObject obj)
        {
            UIButton btnPressed = obj.GetComponentInChildren<UIButton>();
            if (btnPressed.name == "BtnBet")
            {             
                return;
            }

            if (btnPressed.name == "BtnPlay")
            {
                dBallPlate.ShowDark(false);
                dBallPlate.Reset();
                //資料lock
                btnBet.isEnabled = false;

                Lobby.BasicInfo.BackEnabled = false;

                btnStart.isEnabled = false;


                dLight.Hide();
                if (m_bLogin)
                {
                    m_bLogin = false;
                    dBallPlate.InitialScreen(m_bLogin);

                }
                byte[] bt = new byte[] { 21, 0x14, 0x00, 0x00, 0x00, 0x00, 0x1b, 0x30, 0x00, 0x01, 0x6d, 0x00, 0x00, 0x79, 0xaa, 0xb9, 0x3e, 0x47, 0x46, 0x33, 0x32, 0xc5, 0xa1, 0x63, 0x6a, 0x01, 0x79, 0x3e, 0xb9, 0x5c, 0x47, 0xd4, 0x33, 0xc5, 0xc5, 0xb3, 0x63, 0x8e, 0x02, 0x79, 0x3f, 0xb9, 0x5e, 0x3f, 0x38, 0x33, 0x7d, 0xc1, 0xa7, 0x63, 0x8e, 0xff, 0x00, 0x1e, 0x1e, 0x00, 0x05, 0x05, 0xd2, 0xb4, 0x05, 0xb4, 0x00, 0x05, 0xff, 0xb4, 0x23, 0xd2, 0x05, 0x00, 0x00, 0xb9, 0x1e, 0x1e, 0x00, 0x05, 0x05, 0xff, 0x05, 0xd2, 0x05, 0xd7, 0xb4, 0xb9, 0xb9, 0xd7, 0xb9, 0xb4, 0xb4, 0x05, 0xff, 0xb4, 0xb4, 0xd7, 0x05, 0x00, 0xb4, 0x00, 0x23, 0x05, 0xb4, 0xb9, 0x00, 0xff, 0x00, 0xb4, 0xd2, 0x05, 0xb9, 0x00, 0x1e, 0x00, 0x1e, 0x00, 0x00, 0x23, 0x03, 0xc5, 0x33, 0x41, 0x5e, 0xce, 0x38, 0x32, 0xc5, 0x73, 0x2c, 0xbd, 0x7a, 0x04, 0xc5, 0xb1, 0x41, 0xb2, 0xd0, 0x38, 0x2c, 0xc5, 0x7b, 0x3e, 0xbd, 0x9e };
                testStart(bt);
            }

            if (btnPressed.name == "BtnInfo")
            {
            }
            if (btnPressed.name == "btnTest")
            {
                dBallPlate.TestMoveBallPos(iTestMove);
                iTestMove++;
                if (iTestMove >= 36){
                    iTestMove = 0;
                }
            }
        }

        /// <summary>
        /// Groups the flat value list into rounds of 13 values: element 0 is the round id and the
        /// next 12 are packed colour values. The count has to be a multiple of 13, because a
        /// partial tail makes bt[i + j] run past the end. For 26 values it stores two rounds and
        /// starts from round 0.
        /// </summary>
        public void ReceivePacket(List<int> bt)
        {
            for (int i = 0; i < bt.Count; i += 13)
            {
                Packet pack = new Packet();
                pack.m_iId = bt[i];
                for (int j = 1; j <= 12; j++)
                {
                    pack.aValue.Add(bt[i + j]);
                }
                aPacketList.Add(pack);
            }
            m_iCurrentMissionIndex = 0;
            // Computed before any round plays so that checkLastBlast can compare against it.
            m_iLastBlastIndex = findLastBlastIndex();
            ProcessPacket();
            dLight.Hide();
        }

        /// <summary>
        /// Callback from BallPlate, also called by InflatableBall, that drops the next stored
        /// round.
        /// </summary>
        public void NewRound()
        {
            ProcessPacket();
        }

        /// <summary>
        /// Starts dropping round m_iCurrentMissionIndex by building its colours and drop order,
        /// then switches Update to phase 1. Once every stored round has been used it returns
        /// without changes.
        /// </summary>
        public void ProcessPacket()
        {
            if (m_iCurrentMissionIndex < aPacketList.Count)
            {
                // Builds a random drop order by rejection sampling, redrawing until an unused cell
                // comes up. Random.Range with int bounds excludes 36, so cells are 0-35. Each slot
                // finds a free cell, because one is always left.
                List<bool> aTemp = new List<bool>();
                for (int i = 0; i < 36; i++)
                {
                    aTemp.Add(false);
                }
                GetPlateColor();

                for (int i = 0; i < 36; i++)
                {
                    do {
                        rand = UnityEngine.Random.Range(0, 36);
                    } while (aTemp[rand]);
                    aTemp[rand] = true;
                    aOrderBall[i] = rand;
                }
                // The first round of a bet drops all 36 cells. Later rounds drop only some cells
                // and mark the rest -1 in aOrderBall so Update skips them.
                if (m_iCurrentMissionIndex > 0)
                {
                    if (m_bBonus) {
                        // On the first bonus round the current balls are recorded, the plate
                        // switches to bonus state, the light goes to mode 3 and the bonus music
                        // loops.
                        if (m_iBonusTimes == 1) {
                            dBallPlate.RecordBall();
                            dBallPlate.BonusStste = true;
                            dLight.Show(3);
                            playLoopBGSound(soundBonusBG);
                        }
                        // In bonus rounds the plate is cleared and cells with colour 0 are
                        // skipped. Each non-empty cell is assigned to dBallPlate.Ball before the
                        // drop starts.
                        dBallPlate.HideBall();
                        for (int i = 0; i < 36; i++)
                        {
                            if (aCurrentPlateColor[i] == 0)
                            {
                                for (int j = 0; j < 36; j++)
                                {
                                    if (i == aOrderBall[j])
                                    {
                                        aOrderBall[j] = -1;
                                        break;
                                    }
                                }
                            }
                            else {
                                dBallPlate.Ball = i;
                            }
                        }
                    }
                    else {
                        // In a normal follow-up round only cells flagged in aSplashBall get new
                        // balls; all other cells keep theirs.
                        for (int i = 0; i < 36; i++)
                        {
                            if (!aSplashBall[i])
                            {
                                for (int j = 0; j < 36; j++)
                                {
                                    if (i == aOrderBall[j])
                                    {
                                        aOrderBall[j] = -1;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Phase 1 starts at slot 1, because Update reads aOrderBall[m_iCount - 1].
                m_iType = 1;
                m_iCount = 1;
                m_bPlaySound = true;
            }
        }

        /// <summary>
        /// Unpacks the 12 values of the current round into 36 colours, three cells per value in
        /// base 6: value / 36, then (value % 36) / 6, then value % 6, for cells 3i, 3i+1 and 3i+2.
        /// The value 83 gives 2, 1 and 5. Values up to 215 give colours 0-5.
        /// </summary>
        public void GetPlateColor()
        {
            if (m_iCurrentMissionIndex < aPacketList.Count)
            {
                for (int i = 0; i < 12; i++)
                {
                    int iTemp = aPacketList[m_iCurrentMissionIndex].aValue[i];
                    aCurrentPlateColor[3 * i] = iTemp / 36;
                    iTemp = iTemp % 36;
                    aCurrentPlateColor[(3 * i) + 1] = iTemp / 6;
                    iTemp = iTemp % 6;
                    aCurrentPlateColor[(3 * i) + 2] = iTemp;
                }

                // Id 255 marks a bonus round. Any other id ends a bonus run: it clears the count
                // and stops the bonus music.
                if (aPacketList[m_iCurrentMissionIndex].m_iId == 255)
                {
                    m_bBonus = true;
                    m_iBonusTimes += 1;
                    m_bBonusGame = true;
                }
                else {
                    m_bBonus = false;
                    m_iBonusTimes = 0;
                    stopBonusSound();
                }
            }
        }

        /// <summary>
        /// Draws each scoring line found by JudgeLine and totals their scores into m_iShowWinScore,
        /// which is also added to m_iWinScore. Outside bonus the light switches to flashing mode 2.
        /// </summary>
        public void ShowLine()
        {
            m_iShowWinScore = 0;
            for (int i = 0; i < m_iLineIndex; i++)
            {
                dLineShower.Show(aShowLine[i].m_iLinePos, aShowLine[i].m_iStartPos, aShowLine[i].m_iAmount);
                m_iShowWinScore += aShowLine[i].m_iScore;
            }
            
            m_iWinScore += m_iShowWinScore;
            if (!m_bBonus)
            {
                dLight.Show(2);//flash
            }
        }

        public void ClearLine() {
            dLineShower.Hide();           
        }

        /// <summary>
        /// BallPlate callback for the win popup. It plays sound 10 and shows a pair of messages:
        /// types 1 and 4 with the bonus count in bonus, or types 0 and 3 with the consecutive-blast
        /// count otherwise. It shows the line total, then restarts the m_iCount1 timeline.
        /// </summary>
        public void ShowBlastMessage()
        {
            playSound(10);
            if (m_bBonus)
            {
                dMessage.Show(1, m_iBonusTimes);
                dMessage.Show(4, m_iBonusTimes);
            }
            else {
                dMessage.Show(0, m_iContinueBlast);
                dMessage.Show(3, m_iContinueBlast);
            }
            dWinScore.Show(m_iShowWinScore);

            m_iCount1 = 0;
            m_bWinSocre = true;
        }

        /// <summary>
        /// BallPlate callback that flags a cell to be refilled on the next normal round.
        /// </summary>
        public void FullBall(int index)
        {
            aSplashBall[index] = true;
        }

        /// <summary>
        /// Message callback. Types 0 and 1 grow the balls. Type 2 follows message 2, which Update
        /// shows when a bonus round has no line: the plate leaves bonus state, every cell whose
        /// recorded ball is 5 is flagged for refill, the light goes off and the next round drops.
        /// </summary>
        public void InflatableBall(int type)
        {
            if (type == 0 || type == 1)
            {
                dBallPlate.GrowBall();
            }
            else if (type == 2)
            {
                dBallPlate.HideBall();
                dBallPlate.BonusStste = false;
                for (int i = 0; i < 36; i++)
                {
                    if (dBallPlate.GetRecordBall(i) == 5)
                    {
                        aSplashBall[i] = true;
                    }
                }
                dLight.Hide();
                NewRound();
            }
        }
        /// <summary>
        /// Scores one line of up to six cells; a -1 pads shorter diagonals and is dropped. It scans
        /// for runs of one colour above 0, and a run ends when the colour changes. A run of 3 or
        /// more adds a Line component holding the line number, the run's first cell, its length,
        /// its colour and a payout of count × colour × bet / 10, and flags the run's cells in
        /// aSplashBall.
        /// </summary>
        public void CheckLine(int linePos, int pos1, int pos2, int pos3, int pos4, int pos5, int pos6)
        {
            List<int> aTempList = new List<int>();
            if (pos1 > -1)
            {
                aTempList.Add(pos1);
            }
            if (pos2 > -1)
            {
                aTempList.Add(pos2);
            }
            if (pos3 > -1)
            {
                aTempList.Add(pos3);
            }
            if (pos4 > -1)
            {
                aTempList.Add(pos4);
            }
            if (pos5 > -1)
            {
                aTempList.Add(pos5);
            }
            if (pos6 > -1)
            {
                aTempList.Add(pos6);
            }
            // Example: colours 2,2,2,0,1,1 with a bet of 200. The run of three 2s closes at the 0
            // and pays 3 * 2 * 200 / 10 = 120 from its first cell, while the 1,1 run is too short.
            // oldColor starts at 99 so the first cell opens a run, and bigMulti tracks each run's
            // first cell.
            int countBall = 0;
            int oldColor = 99;
            int bigMulti = aTempList[0];
            int iTempBall = 0;
            for (int i = 0; i < aTempList.Count; i++)
            {
                iTempBall = aCurrentPlateColor[aTempList[i]];
                // Colour 0 never extends a run, so a line of empty cells never scores.
                if (oldColor == iTempBall && oldColor > 0) 
                {
                    countBall++;
                }
                else
                {
                    if (countBall >= 3)
                    {
                        int iMult = countBall * oldColor * m_iBet / 10;
                        //--新的中獎show
                        Line LineShower = gameObject.AddComponent<Line>();
                        LineShower.initLine(linePos, bigMulti, countBall, oldColor, iMult);
                        aShowLine.Add(LineShower);
                        m_iLineIndex += 1;                        
                    }
                    countBall = 1;
                    oldColor = iTempBall;
                    bigMulti = aTempList[i];
                }
                
  
                // Flags the run's cells by walking back from i. Each further matching cell repeats
                // this, which only sets the same flags again.
                if (countBall >= 3)
                {
                    for (int z = 0; z < countBall; z++)
                    {
                        aSplashBall[aTempList[(i - z)]] = true;
                    }
                }
            }

            // A run still open at the end of the line is scored here.
            if (countBall >= 3)
            {
                int iMult = countBall * oldColor * m_iBet / 10;
                //--新的中獎show
                Line LineShower = gameObject.AddComponent<Line>();
                LineShower.initLine(linePos, bigMulti, countBall, oldColor, iMult);
                aShowLine.Add(LineShower);
                m_iLineIndex += 1;   
            }

        }

        /// <summary>
        /// Clears all pop flags and the previous Line components, then checks 26 lines on the 6×6
        /// grid, where cell = row * 6 + column: 6 rows, 6 columns and 7 diagonals each way, of
        /// lengths 3 to 6. Shorter diagonals are left out because a run needs at least 3 cells.
        /// </summary>
        public void JudgeLine()
        {
            for (int i = 0; i < 36; i++)
            {
                aSplashBall[i] = false;
            }
            // Destroy removes each Line component from the GameObject. RemoveAt(0) keeps the loop
            // at Count iterations.
            for (int i = aShowLine.Count; i > 0; i--)
            {
                UnityEngine.Object.Destroy(aShowLine[0]);
                aShowLine.RemoveAt(0);
            }
            aShowLine.Clear();

            m_iLineIndex = 0;
            CheckLine(0, 0,  1,  2,  3,  4,  5);
            CheckLine(1, 6,  7,  8,  9, 10, 11);
            CheckLine(2, 12, 13, 14, 15, 16, 17);
            CheckLine(3, 18, 19, 20, 21, 22, 23);
            CheckLine(4, 24, 25, 26, 27, 28, 29);
            CheckLine(5, 30, 31, 32, 33, 34, 35);

            CheckLine(6, 0, 6, 12, 18, 24, 30);
            CheckLine(7, 1, 7, 13, 19, 25, 31);
            CheckLine(8, 2, 8, 14, 20, 26, 32);
            CheckLine(9, 3, 9, 15, 21, 27, 33);
            CheckLine(10, 4, 10, 16, 22, 28, 34);
            CheckLine(11, 5, 11, 17, 23, 29, 35);


            CheckLine(12, 2, 7, 12, -1, -1, -1);
            CheckLine(13, 3, 8, 13, 18, -1, -1);
            CheckLine(14, 4, 9, 14, 19, 24, -1);
            CheckLine(15, 5, 10, 15, 20, 25, 30);
            CheckLine(16, 11, 16, 21, 26, 31, -1);
            CheckLine(17, 17, 22, 27, 32, -1, -1);
            CheckLine(18, 23, 28, 33, -1, -1, -1);

            CheckLine(19, 18, 25, 32, -1, -1, -1); 
            CheckLine(20, 12, 19, 26, 33, -1, -1);
            CheckLine(21, 6, 13, 20, 27, 34, -1);
            CheckLine(22, 0, 7, 14, 21, 28, 35); 
            CheckLine(23, 1, 8, 15, 22, 29, -1);
            CheckLine(24, 2, 9, 16, 23, -1, -1);
            CheckLine(25, 3, 10, 17, -1, -1, -1);
        }

        /// <summary>
        /// Maps BallPlate sound codes to indexes in m_AllSounds. Codes 1 and 2, and any code not
        /// listed, play nothing.
        /// </summary>
        public void PlayASound(int index)
        {
            switch (index)
            {
                case 1:
                    break;
                case 2:
                    break;
                case 3:
                    playSound(7);
                    break;
                case 4:
                    playSound(5);
                    break;
                case 5:
                    playSound(6);
                    break;
                case 6:
                    playSound(8);
                    break;
                case 7:
                    playSound(11);
                    break;
            }
        }

        public int Bet
        {
            get { return m_iBet; }
            set { m_iBet = value; }
        }

        /// <summary>
        /// Write-only; the value is read through m_iWinTotalScore.
        /// </summary>
        public int WinTotalScore
        {
            set { m_iWinTotalScore = value; }
        }

        public int FinalCredit
        {
            set { m_iFinalCredit = value; }
        }
        /// <summary>
        /// True when the round just judged is the one findLastBlastIndex found; the index has
        /// already been advanced past it.
        /// </summary>
        private bool checkLastBlast() {
            return ((m_iCurrentMissionIndex - 1) == m_iLastBlastIndex);
        }
        /// <summary>
        /// Scans every round except the final one and keeps the last whose id is not 255. For ids
        /// [1, 255, 3, 255] it checks indexes 0-2 and returns 2. With one round or none it returns
        /// -1.
        /// </summary>
        private int findLastBlastIndex() {
            int index = -1;
            int temp = (aPacketList.Count - 1);
            for (int i = 0; i < temp; ++i) {
                var oPacket = aPacketList[i];
                if (oPacket.m_iId != 255) {
                    index = i;
                }
            }
            return index;
        }
        /// <summary>
        /// Keeps the source so stopBonusSound can end the loop.
        /// </summary>
        private void playLoopBGSound(AudioClip sound) {
            m_SoundBonusBG = SoundPlayer.PlaySound(sound, true);
        }
        public void stopBonusSound() {
            if (m_SoundBonusBG) {
                m_SoundBonusBG.Stop();
            }
        }
        public void stopSound(int index) {
            if (m_Sound) {
                m_Sound.Stop();
            }
        }
        public void stopSound() {
            if (m_Sound) {
                m_Sound.Stop();
            }
        }
        /// <summary>
        /// Plays a clip from m_AllSounds as a sound effect, looping when b is true. Only the latest
        /// source is kept in m_Sound, so stopSound stops the most recent effect.
        /// </summary>
        public void playSound(int index, bool b = false)
        {
            m_Sound = SoundPlayer.PlaySound(GetSound(index), b, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }

        /// <summary>
        /// Looks the clip up through the static instance, and returns null for a negative or
        /// too-large id or when no instance exists.
        /// </summary>
        public static AudioClip GetSound(int nID)
        {
            if (m_instance != null && nID >= 0 && nID < m_instance.m_AllSounds.Length)
            {
                return m_instance.m_AllSounds[nID];
            }
            return null;
        }

        private void snapShotLastBlast() {
        }
        /// <summary>
        /// Uses the same field layout as gameInitialData: a 2-byte machine number, then six 3-byte
        /// values in Initial's parameter order.
        /// </summary>
        public void textInit(ByteArray bt) {
            Initial(ByteArray.readInt(bt, 2), ByteArray.readInt(bt, 3), ByteArray.readInt(bt, 3), ByteArray.readInt(bt, 3), ByteArray.readInt(bt, 3), ByteArray.readInt(bt, 3), ByteArray.readInt(bt, 3));

        }
        /// <summary>
        /// Parses a bet reply the way recvBetReturn does but leaves the player's money untouched. A
        /// bet over 2000 aborts.
        /// </summary>
        public void testStart(byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            int len;
            
            List<int> aPacket = new List<int>();
            // The bet travels in tens, so a byte of 200 means 2000.
            Bet = (int)bt.readUnsignedByte() * 10;
            if (Bet > 2000)
            {
                string log = string.Empty;
                for (int i = 0; i < bt.Count; i++)
                {
                    log += ("-" + bt[i]);
                }

                Lobby.BasicInfo.BackEnabled = true;
                return;
            }
            len = ByteArray.readInt(bt, 3);
            m_GameControl.totalBetValue = Bet;
            WinTotalScore = ByteArray.readInt(bt, 3);
            FinalCredit = ByteArray.readInt(bt, 4);

            Debug.Log("押注:" + Bet + " 未進bonus次數:" + len + " 總贏錢:" + m_iWinTotalScore + " 最後金額:" + m_iFinalCredit);
            // After the 12 header bytes (id, bet, then 3 + 3 + 4 bytes of counts and credits), the
            // rest are round bytes, and Count - 12 reads exactly those.
            for (int i = 0; i < bt.Count - 12; ++i)
            {
                aPacket.Add(bt.readUnsignedByte());
            }            
            ReceivePacket(aPacket);
        }
        /// <summary>
        /// Frame-driven state machine. Phase 1 drops one ball per frame and then judges the round,
        /// and phase 2 times the settlement. The win popup runs alongside on its own counter, and
        /// the child components are ticked at the end of every frame.
        /// </summary>
        void Update()
        {
            if (m_iType == 1)
            {
                // Slots 1-36 each drop one ball. Slots holding -1 are skipped within the same
                // frame, so a partial refill still drops a ball every frame. The break at 37 keeps
                // the read inside the list.
                if (m_iCount <= 36)
                {
                    do {
                        iBallIndex = aOrderBall[m_iCount - 1];
                        if (iBallIndex > -1)
                        {
                            dBallPlate.Stage1(iBallIndex, aCurrentPlateColor[iBallIndex]);
                            if (m_bPlaySound)
                            {
                                playSound(5);
                                m_bPlaySound = false;
                            }
                        }
                        else
                        {
                            m_iCount += 1;
                            if (m_iCount > 36) {
                                break;
                            }
                        }
                    } while (iBallIndex == -1);
                    
                }
                else if (m_iCount > 66)
                {
                    // A counter of 37-66 only waits about 30 frames for the last ball to land. The
                    // round index is then advanced before judging, so that a later NewRound picks
                    // up the next stored round.
                    m_iCurrentMissionIndex++;
                    JudgeLine();

                    bContinue = false;
                    dBallPlate.ClearInflatableBall();
                    for (m_i = 0; m_i < 36; m_i++)
                    {
                        if (aSplashBall[m_i])
                        {
                            dBallPlate.Inflatable(m_i);
                            if (!bContinue) {
                                playSound(6);
                            }
                            bContinue = true;
                        }
                    }


                    // With any pop, the phase idles while BallPlate animates and calls back
                    // NextRound. A bonus round without pops shows message 2, whose MessageOK leads
                    // to InflatableBall(2). Otherwise the bet is over and settlement starts with
                    // its counter at 0, which becomes 1 at the end of this frame.
                    if (bContinue)
                    {
                        playSound(9);
                        ShowLine();
                        if (!m_bBonus) {
                            m_iContinueBlast++;
                        }                      
                        m_iType = 0;
                    }
                    else if (!bContinue && m_bBonus)
                    {
                        playSound(15);
                        dMessage.Show(2, 0);
                        m_iType = 0;
                    }
                    else if (!bContinue)
                    {
                        m_iType = 2;
                        m_iCount = 0;
                    }
                }
                m_iCount += 1;
            }
            else if (m_iType == 2)
            {
                // At settle frame 1 the total win is copied in, with sound 13 for a win and 14 for
                // none. With no win the plate dims and the counter jumps to 35, so RunScore starts
                // 55 frames later at 90.
                if (m_iCount == 1)
                {
                    if (!m_bTestMod){
                    }
                    m_iWinScore = m_iWinTotalScore;
                    if (m_iWinTotalScore == 0)
                    {
                        playSound(14);
                        dBallPlate.ShowDark(true);
                        m_iCount = 35;
                    }
                    else {
                        playSound(13);
                    }
                }
                else if (m_iCount == 10 && m_iWinTotalScore > 0)
                {
                    // At frame 10 a winning bet starts FlashScore; the callback chain ends in
                    // onRunScoreEnd.
                    if (m_iWinTotalScore > 0)
                    {
                        m_GameControl.FlashScore(3, 30, false);
                    }
                    else
                    {
                        m_iCount = 45;
                    }
                }
                else if (m_iCount > 60 && m_iWinTotalScore > 0)
                {
                    if (m_iWinScore == 0) { 
                    }

                    // While m_iWinScore is still positive, the counter is set back to 89 at 90 and
                    // then incremented to 90 again, so it waits for onRunScoreEnd to clear the
                    // win.
                    if (m_iCount == 90 && m_iWinScore > 0)
                    {
                        m_iCount = 89;
                    }
                }

                // At 90 with no win, RunScore is started directly. Once onRunScoreEnd has set
                // m_bScoreEnd, the counter is pinned at 90 and the displayed score value is
                // cleared.
                if (m_iCount == 90 || m_bScoreEnd)
                {
                    if (m_iWinTotalScore == 0 && m_iCount == 90 && !m_bScoreEnd)
                    {
                        m_GameControl.RunScore(true);
                    }
                    if (m_bScoreEnd)
                    {
                        m_iCount = 90;
                    }

                   m_GameControl.scoreValue = 0;
                }
                m_iCount += 1;
            }



            // Win popup timeline: at frame 15 the line total is added to the score. After frame 90
            // the popup ends and, outside bonus, the light turns off.
            if (m_bWinSocre) {
                if (m_iCount1 > 90) {
                    m_bWinSocre = false;
                    if (!m_bBonus)
                    {
                        dLight.Hide();
                    }
                }
                else if (m_iCount1 == 15) {
                    m_GameControl.AddScore(m_iShowWinScore);
                }
                m_iCount1 += 1;
            }

            dBallPlate.Tick();
            dLight.Tick();
            dMessage.Tick();
            dWinScore.Tick();
        }

        /// <summary>
        /// Records the finished bet with its total bet and total win.
        /// </summary>
        public void updateHistoricalData(bool bBonus) {
            HistoricalInfo.updateHistoricalData(bBonus, m_GameControl.totalBetValue, m_iWinTotalScore, 1);
        }

        void onFlashScoreEnd()
        {
            m_GameControl.RunScore(true);
        }

        /// <summary>
        /// Closes the bet once the score count-up ends. Outside test mode it applies the server's
        /// final credit and sends message 22, then updates the bonus counter and history and
        /// resets. Reset runs before the auto-bet check so that StartGame sees the bet restored
        /// from totalBetValue.
        /// </summary>
        void onRunScoreEnd()
        {
            m_iWinScore = 0;
            if (!m_bTestMod) {
                Lobby.BasicInfo.Money = m_iFinalCredit;
            }
            m_bScoreEnd = true;

            if (!m_bTestMod)
            {
                bt = new ByteArray();
                bt.writeByte(22);
                GameNetworkMgr.Current.send(bt.ToArray());
                MissionAchieveNetwork.CheckEventStatus();
                
            }
            // A bet containing any bonus round zeroes the accumulated-bonus label, and any other
            // bet adds 1. int.Parse expects the label to hold a plain integer, as Initial and
            // recvUpdateResults write it.
            if (m_bBonusGame)
            {
                txtAccumulateBonus.text = "0";
            }
            else {
                txtAccumulateBonus.text = int.Parse(txtAccumulateBonus.text) + 1 + "";

            }
            updateHistoricalData(m_bBonusGame);
            Reset();

            // Auto bet uses one of the remaining count and starts the same bet again. StartGame
            // checks the money.
            if (m_GameControl.m_AutoBet.GetBetValue() > 0)
            {
                int iLeft = m_GameControl.m_AutoBet.GetBetValue();
                iLeft--;
                m_GameControl.m_AutoBet.SetBetValue(iLeft, false);
                btnBet.isEnabled = false;
                btnStart.isEnabled = false;
                if (Lobby.BasicInfo.Money - m_iBet >= 0)
                {
                    Lobby.BasicInfo.BackEnabled = false;
                }
                StartGame();
            }

            // Set last so phase 2 stops even when StartGame has just sent a new bet. The reply's
            // ReceivePacket switches back to phase 1.
            m_iType = 0;
        }

        /// <summary>
        /// Handles login data: it mutes music, skips the id byte and reads a 2-byte machine number
        /// plus six 3-byte values in Initial's parameter order.
        /// </summary>
        public override void gameInitialData(byte[] data)
        {
            MusicPlayer.Mute();
            ByteArray bt = new ByteArray(data);
            bt.position = 1;
            Initial(ByteArray.readInt(bt, 2), ByteArray.readInt(bt, 3), ByteArray.readInt(bt, 3), ByteArray.readInt(bt, 3), ByteArray.readInt(bt, 3), ByteArray.readInt(bt, 3), ByteArray.readInt(bt, 3));
        }
        public override void backToSelector()
        {
            stopBonusSound();
            stopSound();
        }
        /// <summary>
        /// Dispatches server messages on their first byte: 21 is the bet reply, 25 the bonus
        /// results, 183 history and 184 next-day history. Other ids are ignored.
        /// </summary>
        public override void NetworkHandle(ref byte[] Data)
        {
            switch (Data[0])
            {
                case 21:
                    recvBetReturn(ref Data);              
                    break;
                case 25:
                    recvUpdateResults(ref Data);
                    break;
                case 183:
                    recvUpdateHistory(ref Data);
                    break;
                case 184:
                    recvNextDayHistory(ref Data);
                    break;
            }
        }
        /// <summary>
        /// Layout after the id byte: the bet / 10 in 1 byte, a 3-byte count, the 3-byte total win,
        /// the 4-byte final credit, then 13-byte rounds. The bet is charged to the local money at
        /// once, and the money is set to m_iFinalCredit in onRunScoreEnd.
        /// </summary>
        private void recvBetReturn(ref byte[] Data) {
            int len;
            ByteArray bt = new ByteArray(Data);
            bt.position = 1;
            btTest = bt;
            //================문제확인용 코드
            string log = string.Empty;
            for (int i = 0; i < bt.Count; i++)
            {
                log += bt[i] + ",";
            }
            //================================

            List<int> aPacket = new List<int>();
            Bet = (int)bt.readUnsignedByte() * 10;
            // A bet above 2000 stops parsing and only re-enables back navigation.
            if (Bet > 2000)
            {               
                string tracelog = string.Empty;
                for (int i = 0; i < bt.Count; i++)
                {
                    tracelog += ("-" + bt[i]);
                }

                Lobby.BasicInfo.BackEnabled = true;
                return;
            }
            len = ByteArray.readInt(bt, 3);
            m_GameControl.totalBetValue = Bet;
            WinTotalScore = ByteArray.readInt(bt, 3);
            FinalCredit = ByteArray.readInt(bt, 4);
             // Subtracting the bet can go negative, and a negative balance is clamped to 0.
             Lobby.BasicInfo.Money -= Bet;
             if (Lobby.BasicInfo.Money < 0)
             {
                 Lobby.BasicInfo.Money = 0;
                 if ((bt.Count - 13) % 13 != 0)
                 {
                     string tracelog = string.Empty;
                     for (int i = 0; i < bt.Count; i++)
                     {
                         tracelog += ("-" + bt[i]);
                     }
                     Lobby.BasicInfo.BackEnabled = true;
                     return;
                 }          
             }
            
            
           

            // Reads the remaining round bytes, as testStart does, and hands them to ReceivePacket.
            for (int i = 0; i < bt.Count - 12; ++i)
            {
                aPacket.Add(bt.readUnsignedByte());
            }
    
            ReceivePacket(aPacket);
        }

        /// <summary>
        /// Reads six 3-byte values: the accumulated bonus, history 1-4, then the new history 5.
        /// Before writing history 5 it shifts the old value into label 6, so the last two labels
        /// hold the newest and previous values.
        /// </summary>
        private void recvUpdateResults(ref byte[] Data) {
            ByteArray bt = new ByteArray(Data);
            bt.position = 1;

            txtAccumulateBonus.text = ByteArray.readInt(bt, 3) + "";

            txtHistoryBonus1.text = ByteArray.readInt(bt, 3) + "";

            txtHistoryBonus2.text = ByteArray.readInt(bt, 3) + "";

            txtHistoryBonus3.text = ByteArray.readInt(bt, 3) + "";

            txtHistoryBonus4.text = ByteArray.readInt(bt, 3) + "";

            txtHistoryBonus6.text = txtHistoryBonus5.text;

            txtHistoryBonus5.text = ByteArray.readInt(bt, 3) + "";
        }

        /// <summary>
        /// Label 6 takes the first 3-byte value, and the rest of the message goes to the history
        /// panel.
        /// </summary>
        private void recvUpdateHistory(ref byte[] Data) {
            ByteArray bt = new ByteArray(Data);
            bt.position = 1;

            txtHistoryBonus6.text = ByteArray.readInt(bt, 3) + "";

            HistoricalInfo.setHistoricalData(bt);        
        }

        /// <summary>
        /// Passes the message body after the id byte to the history panel.
        /// </summary>
        private void recvNextDayHistory(ref byte[] Data) {
            ByteArray bt = new ByteArray(Data);
            bt.position = 1;
            HistoricalInfo.recvHistoricalData(bt);
        }

        /// <summary>
        /// Clears the static instance so GetSound returns null afterwards, and stops any bonus loop
        /// or effect still playing.
        /// </summary>
        void OnDestroy()
        {
            m_instance = null;
            if (m_SoundBonusBG)
            {
                m_SoundBonusBG.Stop();
            }
            if (m_Sound) {
                m_Sound.Stop();
            }
            if (m_GameHelp != null)
            {
                m_GameHelp = null;
            }
        }
    }
}

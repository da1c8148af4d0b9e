/*
 * Drives a slot-style control panel: the score, line-bet and total-bet labels, the start and bet
 * buttons, the auto-bet counter, the history panel and a help panel loaded from a bundle. Numbers
 * live as text in UILabels and are read back with int.Parse, so labels must always hold plain
 * integers. The score label runs a small state machine (Idle, Flash, RunScore, AddScore) that
 * Update advances one step per frame: flashing blinks it, running drains it into the player's
 * money, and adding counts it up. Awake must find the child objects first, then init and one
 * initBtnBet overload set up betting; holding the bet button repeats bets through tickBtnBet and
 * playSoundBet.
 */
using UnityEngine;
using Public;

namespace Game31
{
    public class Game31CGameControlMgr : MonoBehaviour
    {
        /// <summary>
        /// Callbacks: onRunEnd fires when a run reaches zero or runScore finds nothing to run,
        /// onFlashEnd when a flash finishes, onAddEnd when an add completes, is skipped or is
        /// forced to finish.
        /// </summary>
        public delegate void VoidDelegate();
        public delegate bool boolDelegate();
        public VoidDelegate onRunEnd;
        public VoidDelegate onFlashEnd;
        public VoidDelegate onAddEnd;
        /// <summary>
        /// Receives every help-panel button click before this class handles it in OnBtnClick.
        /// </summary>
        public UIEventListener.VoidDelegate onBtnClick;

        /// <summary>
        /// Two-digit game number used to build the help bundle name, e.g. 7 becomes "07" and loads
        /// "Game07Help".
        /// </summary>
        public string m_sGameID;
        public GameObject m_objHistoricalInfo;

        //UI分离需要新增变量
        public AudioClip m_soundScore;
        public AudioClip m_soundBtnPlay;
        public AudioClip m_soundBtnBet;
        public AudioClip m_soundBtnExit;
        public AudioClip m_soundBtnOpenInfo;
        public AudioClip m_soundBtnCloseInfo;
        public AudioClip m_soundStop;
        /// <summary>
        /// Label prefab cloned by initTextBet when the bet labels do not already exist in the
        /// scene.
        /// </summary>
        public GameObject m_objLabelBet;

        [HideInInspector]public UILabel m_txtScore;
        [HideInInspector]public UILabel m_txtMachineNo;
        [HideInInspector]public UILabel m_txtLineBet;

        UILabel m_txtTotalBet;
        UILabel m_txtTotalBetTitle;
        UILabel m_txtWayTitle;
        UILabel m_txtWay;
        AutoBet m_autoBet;
        private GameHelp m_helpObj;

        private UIButton m_btnStart;
        private UIButton m_btnBet;

        private bool m_bTestMode;
        /// <summary>
        /// Current score animation state; addScore, runScore and flashScore only start from Idle
        /// (or AddScore), so calls made mid-animation are ignored.
        /// </summary>
        private enuScoreStep m_eScoreStep;
        private BtnPlayType m_eBtnPlayType;

        /// <summary>
        /// Score currently shown while running or adding; written back to m_txtScore each frame.
        /// </summary>
        private int m_iTotalScore;
        /// <summary>
        /// In AddScore, the amount still waiting to be added; in RunScore, the total from the
        /// previous frame.
        /// </summary>
        private int iTempScore;
        private float fTempScore;
        /// <summary>
        /// SmoothDamp velocity; runScore resets it to zero before a run starts.
        /// </summary>
        private float fVelocity;
        /// <summary>
        /// Looping score sound; non-null means it is playing, and every path that returns to Idle
        /// stops it and clears it.
        /// </summary>
        private AudioSource m_sound;
        
        /// <summary>
        /// Flash counters in frames: m_iTickTime counts Update calls, iPhaseTick is the length of
        /// one blink and iDarkTick is the frame within each blink where the label dims.
        /// </summary>
        private int m_iTickTime;
        private int m_iDuration;
        private int iPhaseTick;
        private int iDarkTick = 1;

        private int m_iBetUnit;
        private int m_iMaxBet;
        private int m_iLevelBet;
        /// <summary>
        /// Divisor that turns the total bet into the line bet in setTotalBet; -1 means no line bet
        /// is derived.
        /// </summary>
        private int m_iLineBet = -1;

        /// <summary>
        /// Hold-to-repeat state for the bet button: m_bClick stays true until the first 0.5 s delay
        /// passes, m_fPressTime is the last press or repeat, m_fActionTime is when repeating
        /// started.
        /// </summary>
        private bool m_bBtnBetPress;
        private bool m_bClick;
        private float m_fPressTime;
        private float m_fActionTime;

        /// <summary>
        /// Set when play is pressed, so the next bet press starts the total again from 0 instead of
        /// adding to the last bet.
        /// </summary>
        private bool m_bReBet;

        int iTemp;
        private bool m_bAutoRunScore;
        private float iCheckTime;

        /// <summary>
        /// GameObject.Find searches the whole scene, not just this object's children; returns null
        /// if no "txtTotalBet" exists and none was created yet.
        /// </summary>
        public UILabel _txtTotalBet
        {
            get
            {
                if (m_txtTotalBet == null)
                {
                    GameObject obj = GameObject.Find("txtTotalBet");
                    if (obj != null)
                        m_txtTotalBet = obj.GetComponent<UILabel>();
                }
                return m_txtTotalBet;
            }
        }

        private enum enuScoreStep
        {
            Idle = 0,
            RunScore,
            Flash,
            AddScore
        }

        /// <summary>
        /// Order matters: the test-mode setter also reaches the AutoBet child, then the bet labels
        /// are built, then the ID is formatted for help loading.
        /// </summary>
        public void init(int iGameNo, TextBetType type, bool bTestMode)
        {
            _bTestMode = bTestMode;
            initTextBet(type);
            m_sGameID = iGameNo.ToString("D2");
        }

        /// <summary>
        /// Attaches a custom bet handler; playSoundBet then calls it instead of addBetNumber, and a
        /// false return stops hold-to-repeat.
        /// </summary>
        public void initBtnBet(boolDelegate onBtnBetEvent)
        {
            onBtnBet += onBtnBetEvent;
            m_IsUseNewBtnBetEvent = true;
        }

        /// <summary>
        /// Limits used by addBetNumber: the total may not pass m_iMaxBet units or level ×
        /// m_iLevelBet units; iLineCount becomes the line-bet divisor.
        /// </summary>
        public void initBtnBet(int iBetUnit, int iMaxBet, int iLevelBet, int iLineCount = -1)
        {
            m_iBetUnit = iBetUnit;
            m_iMaxBet = iMaxBet;
            m_iLevelBet = iLevelBet;
            m_iLineBet = iLineCount;
            m_IsUseNewBtnBetEvent = true;
        }

        /// <summary>
        /// Fixed limits of 100 per step and at most 200 steps, i.e. a 20000 cap, handled by
        /// OnBtnBetClick_Game15.
        /// </summary>
        public void initBtnBet_Game15()
        {
            m_iBetUnit = 100;
            m_iMaxBet = 200;
            onBtnBet += OnBtnBetClick_Game15;
            m_IsUseNewBtnBetEvent = true;
        }

        public void setReBet()
        {
            m_bReBet = true;
        }
        
        bool m_IsUseNewBtnBetEvent;
        public boolDelegate onBtnBet;
        /// <summary>
        /// Undefined does nothing; TotalBet reuses or creates a title and value pair; LineTotalBet
        /// ensures both a line-bet pair and a total-bet pair, then places the total pair to the
        /// right.
        /// </summary>
        public void initTextBet(TextBetType type = TextBetType.TextBetType_TotalBet)
        {
            if (type == TextBetType.TextBetType_Undefined)
                return;

            GameObject obj = transform.FindChild("LabelSet").gameObject;
            // Yellow value colour applied to every value label this method creates.
            Color c = new Color(253f / 255, 253f / 255, 0f);
            UILabel lb;
            if (type == TextBetType.TextBetType_TotalBet)
            {
                // Labels already in the scene are reused; only the title reference is picked up
                // and nothing is repositioned.
                if (_txtTotalBet != null)
                {
                    GameObject titleObj = GameObject.Find("txtTotalBetTitle");
                    if (titleObj != null)
                        m_txtTotalBetTitle = titleObj.GetComponent<UILabel>();
                    return;
                }
                
                lb = NGUITools.AddChild(obj, m_objLabelBet).GetComponent<UILabel>();
                lb.text = "Total Bet:";
                lb.name = "txtTotalBetTitle";
                lb.transform.localPosition = new Vector2(-100f, -26f);
                m_txtTotalBetTitle = lb;
                
                m_txtTotalBet = NGUITools.AddChild(obj, m_objLabelBet).GetComponent<UILabel>();
                m_txtTotalBet.text = "0";
                m_txtTotalBet.name = "txtTotalBet";
                m_txtTotalBet.transform.localPosition = new Vector2(40f, -26f);
                m_txtTotalBet.color = c;
            }
            else if (type == TextBetType.TextBetType_LineTotalBet)
            {
                GameObject lineObj = GameObject.Find("txtLineBet");
                if (lineObj != null)
                {
                    this.m_txtLineBet = lineObj.GetComponent<UILabel>();
                }
                else
                {
                    lb = NGUITools.AddChild(obj, m_objLabelBet).GetComponent<UILabel>();
                    lb.text = "Line Bet:";
                    lb.name = "txtLineBetTitle";
                    lb.transform.localPosition = new Vector2(-103f, -26f);
                        
                    m_txtLineBet = NGUITools.AddChild(obj, m_objLabelBet).GetComponent<UILabel>();
                    m_txtLineBet.text = "0";
                    m_txtLineBet.name = "txtLineBet";
                    m_txtLineBet.transform.localPosition = new Vector2(-30f, -26f);
                    m_txtLineBet.color = c;
                }

                // When the total label already exists, lb is set to its existing title (or null)
                // so both branches reach the repositioning below.
                if (_txtTotalBet == null)
                {
                    lb = NGUITools.AddChild(obj, m_objLabelBet).GetComponent<UILabel>();
                    lb.text = "Total Bet:";
                    lb.name = "txtTotalBetTitle";
                    m_txtTotalBetTitle = lb;

                    m_txtTotalBet = NGUITools.AddChild(obj, m_objLabelBet).GetComponent<UILabel>();
                    m_txtTotalBet.text = "0";
                    m_txtTotalBet.name = "txtTotalBet";
                    m_txtTotalBet.color = c;
                }
                else
                {
                    GameObject betTitleObj = GameObject.Find("txtTotalBetTitle");
                    lb = betTitleObj == null ? null : (UILabel)betTitleObj.GetComponent<UILabel>();
                }

                if (lb != null)
                {
                    lb.transform.localPosition = new Vector2(47f, -26f);
                }
                // Runs in both branches, so an existing total label is also moved to x = 123.
                m_txtTotalBet.transform.localPosition = new Vector2(123f, -26f);
            }
        }

        /// <summary>
        /// Write-only; also pushes the flag to AutoBet, which requires an "AutoBet" child to exist.
        /// </summary>
        public bool _bTestMode
        {
            set 
            { 
                m_bTestMode = value;
                _AutoBet.m_bTestMode = m_bTestMode;
            }
        }

        public AutoBet _AutoBet
        {
            get
            {
                if (m_autoBet == null)
                    m_autoBet = transform.FindChild("AutoBet").GetComponent<AutoBet>();
                return m_autoBet;
            }
        }

        /// <summary>
        /// Uses the m_autoBet field directly, so Awake must have run; zeroes all numbers, shows the
        /// score, closes help and history, and leaves only the bet button enabled.
        /// </summary>
        public void reset()
        {
            setBtnStartEnabled(false);
            setBtnBetEnabled(true);
            setLineBet(0);
            setTotalBet(0);
            setScore(0, true);
            setInfoBg(false);
            m_autoBet.SetBetValue(0, true);
            m_objHistoricalInfo.SetActive(false);
        }

        public void setTxtWays(string sTitle, string sWays)
        {
            m_txtWayTitle.text = sTitle;
            m_txtWay.text = sWays;
        }

        public void setBtnPlayPic(BtnPlayType eType)
        {
            setBtnStartPic(eType);
        }

        /// <summary>
        /// The stored type is later read by playSoundSpin; each listed type maps to a sprite
        /// prefix, and values not listed only update m_eBtnPlayType.
        /// </summary>
        public void setBtnStartPic(BtnPlayType eType)
        {
            m_eBtnPlayType = eType;
            switch (m_eBtnPlayType)
            {
                case BtnPlayType.BtnPlayType_Spin://转动
                    setBtnStartPic("btn_spin");
                    break;
                case BtnPlayType.BtnPlayType_Play://开始播放
                    setBtnStartPic("btn_play");
                    break;
                case BtnPlayType.BtnPlayType_Power://继续玩
                    setBtnStartPic("btn_power");
                    break;
                case BtnPlayType.BtnPlayType_Deal://发牌
                    setBtnStartPic("btn_deal");
                    break;
                case BtnPlayType.BtnPlayType_StopAll:
                    setBtnStartPic("btn_stopall");
                    break;
                // Stop uses explicit sprite names instead of the prefix-plus-digit scheme.
                case BtnPlayType.BtnPlayType_Stop:
                    m_btnStart.normalSprite = "btn_stop";
                    m_btnStart.hoverSprite = "btn_stop";
                    m_btnStart.pressedSprite = "btn_stop2";
                    m_btnStart.disabledSprite = "btn_stop3";
                    break;
            }
        }

        public void setMachineNo(int iNo)
        {
            m_txtMachineNo.text = iNo.ToString();
        }

        /// <summary>
        /// Hiding sets alpha to 0.01 but still writes the text, because getScore and the animations
        /// read the value from the label.
        /// </summary>
        public void setScore(int iScore, bool bShow = true)
        {
            m_txtScore.alpha = bShow ? 1f : 0.01f;
            m_txtScore.text = iScore.ToString();
        }

        /// <summary>
        /// While an add is already running, new amounts accumulate: label 500 plus addScore(200)
        /// counts toward 700; if 80 is still pending with 620 shown, addScore(100) makes 180
        /// pending from 620, ending at 800.
        /// </summary>
        public void addScore(int iAddScore)
        {
            if (m_eScoreStep != enuScoreStep.Idle && m_eScoreStep != enuScoreStep.AddScore)
                return;
            // A zero add fires onAddEnd at once, but only when no add is already in progress,
            // where the running add will fire it later.
            if (iAddScore == 0)
            {
                if (m_eScoreStep != enuScoreStep.AddScore)
                    if (onAddEnd != null)
                        onAddEnd();
                return;
            }

            if (m_eScoreStep != enuScoreStep.AddScore)
                iTempScore = iAddScore;
            else
                iTempScore += iAddScore;
            m_iTotalScore = int.Parse(m_txtScore.text);
            fTempScore = (float)iTempScore;
            m_txtScore.alpha = 1f;
            m_eScoreStep = enuScoreStep.AddScore;

            // Starts the looping sound only if none is playing, so back-to-back adds share one
            // sound.
            if (m_sound == null)
                m_sound = SoundPlayer.PlaySound(m_soundScore, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
        }

        /// <summary>
        /// A pending add is finished instantly first; during Flash or RunScore the call is ignored.
        /// </summary>
        public void runScore()
        {
            if (m_eScoreStep == enuScoreStep.AddScore)
                goEndAddScore();
            else if (m_eScoreStep != enuScoreStep.Idle)
                return;
            // With nothing to drain, the end work (lobby buff cleanup, onRunEnd, mission check)
            // runs immediately and RunScore is never entered.
            if (getScore() == 0)
            {
                if (!m_bTestMode && !XMain.isDestroy && XMain.instance.lobby != null)
                    XMain.instance.lobby.DeleteUpCardBuff();
                if (onRunEnd != null)
                    onRunEnd();

                if (!m_bTestMode && XMain.instance != null)
                    MissionAchieveNetwork.CheckEventStatus();
                return;
            }
            // Starting point of the drain; Update lowers this toward 0 and credits each drop to
            // the player's money.
            m_iTotalScore = int.Parse(m_txtScore.text);
            m_txtScore.alpha = 1f;
            m_eScoreStep = enuScoreStep.RunScore;
            fTempScore = (float)m_iTotalScore;
            fVelocity = 0f;

            if (m_sound == null)
                m_sound = SoundPlayer.PlaySound(m_soundScore, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);

            if (!m_bTestMode && !XMain.isDestroy && XMain.instance.lobby != null)
                XMain.instance.lobby.PlayUpCardAnim();

        }

        

        /// <summary>
        /// The flag makes updateFlashScore call runScore when the flash ends; flashScore clears it
        /// if it cannot start, so a run only follows a flash that actually ran.
        /// </summary>
        public void runScoreAfterFlash(bool bAlwaysFlash = false)
        {
            m_bAutoRunScore = true;
            flashScore(3, 15, bAlwaysFlash);
        }

        /// <summary>
        /// iDuration must be at least iTimes so iPhaseTick is nonzero for the modulo in
        /// updateFlashScore. Defaults give iPhaseTick 5 and iDarkTick 2: bright at ticks 0, 5, 10,
        /// 15, dim at 2, 7, 12, ending at tick 20.
        /// </summary>
        public void flashScore(int iTimes = 3, int iDuration = 15, bool bAlwaysFlash = false)
        {
            if (m_eScoreStep == enuScoreStep.AddScore)
                goEndAddScore();
            else if (m_eScoreStep != enuScoreStep.Idle)
            {
                m_bAutoRunScore = false;
                return;
            }
            // With a zero score and no forced flash, ticking starts at iDuration, so there is one
            // bright frame and the flash ends after the 5-frame tail.
            if (bAlwaysFlash)
                m_iTickTime = 0;
            else
                m_iTickTime = getScore() == 0 ? iDuration : 0;
            m_iDuration = iDuration;
            iPhaseTick = m_iDuration / iTimes;
            iDarkTick = iPhaseTick / 2;
            m_eScoreStep = enuScoreStep.Flash;
        }

        public void setLineBet(int iLineBet)
        {
            if (m_txtLineBet != null)
            {
                m_txtLineBet.text = iLineBet.ToString();
            }
        }

        /// <summary>
        /// Line bet is integer division: with m_iLineBet 25, total 300 or 310 both show 12.
        /// </summary>
        public void setTotalBet(int iTotalBet)
        {
            _txtTotalBet.text = iTotalBet.ToString();
            
            if (m_iLineBet != -1)
            {
                setLineBet(iTotalBet / m_iLineBet);
            }
        }

        public void setTotalBetEnabled(bool bEnabled)
        {
            if (m_txtTotalBetTitle != null)
                m_txtTotalBetTitle.enabled = bEnabled;
            // Uses the field directly, so the total label must have been found or created earlier
            // by initTextBet or _txtTotalBet.
            m_txtTotalBet.enabled = bEnabled;
        }

        public void setTotalBeTitletText(string sText)
        {
            if(m_txtTotalBetTitle != null)
                m_txtTotalBetTitle.text = sText;
        }

        public int getTotalBet()
        {
            return (int.Parse(_txtTotalBet.text));
        }

        /// <summary>
        /// Returns 0 when the game has no line-bet label.
        /// </summary>
        public int getLineBet()
        {
            if (m_txtLineBet != null)
            {
                return (int.Parse(m_txtLineBet.text));
            }
            return 0;
        }

        public int getScore()
        {
            return (int.Parse(m_txtScore.text));
        }

        /// <summary>
        /// Opening loads the help bundle asynchronously and onHelpLoaded attaches it; closing goes
        /// through the panel's own clickClose.
        /// </summary>
        public void setInfoBg(bool b)
        {
            if (b)
            {
                if (m_helpObj == null)
                    BundleLoader.Create("Game" + m_sGameID + "Help", onHelpLoaded, true, true);
                return;
            }
            if (m_helpObj != null)
            {
                m_helpObj.clickClose(m_helpObj.gameObject);
                m_helpObj = null;
            }
        }

        /// <summary>
        /// Only affects the lobby back button outside test mode.
        /// </summary>
        public void setBtnExitEnabled(bool bEnable)
        {
            if (!this.m_bTestMode)
            {
                Lobby.BasicInfo.BackEnabled = bEnable;
            }
        }

        public void setBtnPlayEnabled(bool b)
        {
            setBtnStartEnabled(b);
        }

        public void setBtnStartEnabled(bool b)
        {
            m_btnStart.isEnabled = b;
        }

        public void setBtnBetEnabled(bool b)
        {
            m_btnBet.isEnabled = b;
        }

        /// <summary>
        /// With 3 auto bets left, IsAutoBet() stores 2 and returns true; with none left it stores 0
        /// and returns false.
        /// </summary>
        public bool IsAutoBet(bool bMinus = true)
        {
            if (m_autoBet.GetBetValue() > 0)
            {
                if (bMinus)
                    m_autoBet.SetBetValue(m_autoBet.GetBetValue() - 1, false);
                return true;
            }
            m_autoBet.SetBetValue(0, bMinus);
            return false;
        }

        public void onBtnHistoryClick()
        {
            if (m_objHistoricalInfo.activeSelf)
            {
                SoundPlayer.PlaySound(m_soundBtnCloseInfo);
                m_objHistoricalInfo.SetActive(false);
            }else
            {
                SoundPlayer.PlaySound(m_soundBtnOpenInfo);
                m_objHistoricalInfo.SetActive(true);
            }
        }

        /// <summary>
        /// Toggles help: opens when no panel is held, closes it otherwise.
        /// </summary>
        public void onBtnInfoClick()
        {
            SoundPlayer.PlaySound(m_soundBtnOpenInfo);
            setInfoBg(m_helpObj == null);
        }

        public void playSoundCloseInfo()
        {
            SoundPlayer.PlaySound(m_soundBtnCloseInfo);
        }

        /// <summary>
        /// Called for the bet click and for each hold repeat; does nothing beyond the sound until
        /// initBtnBet was called. A custom handler takes precedence, and its false return ends the
        /// hold.
        /// </summary>
        public void playSoundBet()
        {
            SoundPlayer.PlaySound(m_soundBtnBet);
            if (!m_IsUseNewBtnBetEvent) 
                return;
            if (onBtnBet != null)
            {
                if (!onBtnBet())
                    m_bBtnBetPress = false;
                return;
            }
            addBetNumber();
        }

        /// <summary>
        /// Pressing play (not stop) also marks the next bet to restart from 0; either way any
        /// bet-button hold is cancelled.
        /// </summary>
        public void playSoundSpin()
        {
            if (m_eBtnPlayType == BtnPlayType.BtnPlayType_Stop || m_eBtnPlayType == BtnPlayType.BtnPlayType_StopAll)
                SoundPlayer.PlaySound(m_soundStop);
            else
            {
                SoundPlayer.PlaySound(m_soundBtnPlay);
                setReBet();
            }
            m_bBtnBetPress = false;
        }

        /// <summary>
        /// Registered in Awake; a press records its time for tickBtnBet, and a release clears the
        /// hold flag.
        /// </summary>
        public void onBtnBetPress(GameObject go, bool bPress)
        {
            if (!m_IsUseNewBtnBetEvent)
                return;
            m_bBtnBetPress = bPress;
            if (bPress)
            {
                m_bClick = true;
                m_fPressTime = Time.time;
            }
        }

        #region cs

        /// <summary>
        /// Every listed child path must exist under this object, or GetComponent is called on a
        /// null Transform and throws.
        /// </summary>
        void Awake()
        {
            m_txtScore = transform.FindChild("LabelSet/txtScore").GetComponent<UILabel>();
            m_txtMachineNo = transform.FindChild("LabelSet/txtMachine").GetComponent<UILabel>();
            m_autoBet = transform.FindChild("AutoBet").GetComponent<AutoBet>();
            m_txtWayTitle = transform.FindChild("LabelSet/txtWayTitle").GetComponent<UILabel>();
            m_txtWay = transform.FindChild("LabelSet/txtWay").GetComponent<UILabel>();
            m_btnStart = transform.FindChild("BtnStart").GetComponent<UIButton>();
            m_btnBet = transform.FindChild("BtnBet").GetComponent<UIButton>();
            UIEventListener.Get(m_btnBet.gameObject).onPress += onBtnBetPress;
        }
        /// <summary>
        /// One animation step per frame, then the bet-button hold check.
        /// </summary>
        void Update()
        {
            switch(m_eScoreStep)
            {
                case enuScoreStep.RunScore:
                    updateRunScore();
                    break;
                case enuScoreStep.Flash:
                    updateFlashScore();
                    break;
                case enuScoreStep.AddScore:
                    updateAddScore();
                    break;
            }

            tickBtnBet();
        }

        /// <summary>
        /// Each frame the score eases toward 0 (smooth time 0.15 s) and is floored, so it reaches
        /// exactly 0 once below 1. A drop from 1000 to 870 adds 130 to the player's money, so over
        /// the whole run the money gains exactly the starting score.
        /// </summary>
        private void updateRunScore()
        {
            iTempScore = this.m_iTotalScore;
            fTempScore = Mathf.SmoothDamp(fTempScore, 0f, ref fVelocity, 0.15f);
            m_iTotalScore = Mathf.FloorToInt(fTempScore);

            //如果线上赢分，则实时修正玩家账户数，并更新UI显示
            if (!m_bTestMode)
                if (iTempScore > this.m_iTotalScore)
                    Lobby.BasicInfo.Money += iTempScore - m_iTotalScore;

            if (m_txtScore != null)
                m_txtScore.text = m_iTotalScore.ToString();

            if (m_iTotalScore == 0)
            {
                m_eScoreStep = enuScoreStep.Idle;
                if (m_sound != null)
                {
                    m_sound.Stop();
                    m_sound = null;
                }
                if (onRunEnd != null)
                    onRunEnd();

                if (!m_bTestMode && XMain.instance != null)
                    MissionAchieveNetwork.CheckEventStatus();

            }
        }

        /// <summary>
        /// Ticks up to m_iDuration blink the label, the next few frames hold it bright, and at
        /// m_iDuration + 5 the flash ends and may chain into runScore.
        /// </summary>
        private void updateFlashScore()
        {
            if (m_iTickTime <= m_iDuration)
            {
                iTemp = m_iTickTime % iPhaseTick;
                if (iTemp == 0)
                    m_txtScore.alpha = 1f;
                else if (iTemp == iDarkTick)
                    m_txtScore.alpha = 0.01f;
            }
            else if (m_iTickTime >= m_iDuration + 5)
            {
                m_txtScore.alpha = 1f;
                m_eScoreStep = enuScoreStep.Idle;
                if (onFlashEnd != null)
                    onFlashEnd();
                if (m_bAutoRunScore)
                {
                    m_bAutoRunScore = false;
                    runScore();
                }
                return;
            }
            m_iTickTime++;
        }

        /// <summary>
        /// The pending amount eases toward 0; each frame's drop is added to the shown total, so the
        /// total rises by exactly the amount that was pending.
        /// </summary>
        private void updateAddScore()
        {
            iTemp = iTempScore;
            fTempScore = Mathf.SmoothDamp(fTempScore, 0f, ref fVelocity, 0.15f);
            iTempScore = Mathf.FloorToInt(fTempScore);
            if (iTemp > iTempScore)
                m_iTotalScore += iTemp - iTempScore;
            m_txtScore.text = m_iTotalScore.ToString();

            if (iTempScore == 0)
            {
                m_eScoreStep = enuScoreStep.Idle;
                if (m_sound != null)
                {
                    m_sound.Stop();
                    m_sound = null;
                }
                if (onAddEnd != null)
                    onAddEnd();
            }
        }

        /// <summary>
        /// Used before a run or flash starts: adds the whole remaining amount at once, e.g. 620
        /// shown with 180 pending becomes 800, then ends like a normal add.
        /// </summary>
        private void goEndAddScore()
        {
            m_eScoreStep = enuScoreStep.Idle;
            m_iTotalScore += iTempScore;
            m_txtScore.text = m_iTotalScore.ToString();
            if (m_sound != null)
            {
                m_sound.Stop();
                m_sound = null;
            }
            if (onAddEnd != null)
                onAddEnd();
        }

        /// <summary>
        /// Holding bet waits 0.5 s, then repeats every 0.1 s for 2 s and every 0.05 s after that;
        /// each repeat calls playSoundBet and restarts the interval.
        /// </summary>
        private void tickBtnBet()
        {
            if (m_bBtnBetPress)
            {
                if (m_bClick)
                {
                    if (Time.time - m_fPressTime < 0.5f)
                        return;
                    m_bClick = false;
                    m_fActionTime = Time.time;
                }
                //加速
                if (Time.time - m_fActionTime < 2f)
                    iCheckTime = 0.1f;
                else
                    iCheckTime = 0.05f;
                if (Time.time - m_fPressTime >= iCheckTime)
                {
                    playSoundBet();
                    m_fPressTime = Time.time;
                }
            }
        }

        #endregion

        #region HELP

        /// <summary>
        /// Parents the loaded help under this object with a reset transform and routes its three
        /// buttons to OnBtnClick; any exception while attaching destroys the loaded object.
        /// </summary>
        private void onHelpLoaded(GameObject go)
        {
            if (go == null)
                return;
            try
            {
                go.transform.parent = gameObject.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                m_helpObj = go.GetComponent<GameHelp>();
                // Without a GameHelp component the object stays attached but m_helpObj is null, so
                // the next info click loads another.
                if (m_helpObj == null)
                    return;
                m_helpObj.onClickLeft = OnBtnClick;
                m_helpObj.onClickRight = OnBtnClick;
                m_helpObj.onClickClose = OnBtnClick;
            }
            catch
            {
                Destroy(go);
            }
        }

        /// <summary>
        /// The external listener sees the click first; closing clears m_helpObj so the next info
        /// click loads a fresh panel.
        /// </summary>
        private void OnBtnClick(GameObject obj)
        {
            if (onBtnClick != null)
                onBtnClick(obj);
            switch (obj.name)
            {
                case "BtnClose":
                    SoundPlayer.PlaySound(m_soundBtnCloseInfo);
                    m_helpObj = null;
                    break;
                case "BtnLeft":
                case "BtnRight":
                    SoundPlayer.PlaySound(m_soundBtnOpenInfo);
                    break;
            }
        }

        private void OnDestroy()
        {
            m_helpObj = null;
        }

        #endregion

        /// <summary>
        /// Prefix "btn_spin" gives "btn_spin1" for normal and hover, "btn_spin2" pressed,
        /// "btn_spin3" disabled.
        /// </summary>
        private void setBtnStartPic(string sType)
        {
            m_btnStart.normalSprite = sType + "1";
            m_btnStart.hoverSprite = sType + "1";
            m_btnStart.pressedSprite = sType + "2";
            m_btnStart.disabledSprite = sType + "3";
        }

        int iTotalBet;
        /// <summary>
        /// Adds one unit per press, limited by the max cap, then the level cap, then the player's
        /// money. With unit 100, levelBet 10 and level 3, the total climbs to 3000 and the next
        /// press holds it there with message 82.
        /// </summary>
        private void addBetNumber()
        {
            if (m_bReBet)
            {
                _txtTotalBet.text = "0";
                m_bReBet = false;
            }
            
            iTotalBet = int.Parse(_txtTotalBet.text);
            if (iTotalBet >= m_iMaxBet * m_iBetUnit)
            {
                if (!m_bTestMode)
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(999));
                m_bBtnBetPress = false;
                return;
            }
            // Test mode acts as level 999; level 0 is treated as 1 so the level cap is never zero.
            int iLevel = m_bTestMode ? 999 : Lobby.BasicInfo.Level;
            if (iLevel == 0)
                iLevel = 1;
            // A total already above the level cap is clamped down to it rather than left
            // unchanged.
            if (iTotalBet >= iLevel * m_iBetUnit * m_iLevelBet)
            {
                setTotalBet(iLevel * m_iBetUnit * m_iLevelBet);

                if (!m_bTestMode)
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + _txtTotalBet.text);
                m_bBtnBetPress = false;
                return;
            }
            iTotalBet += m_iBetUnit;
            if (!m_bTestMode)
            {
                if (Lobby.BasicInfo.Money >= iTotalBet)
                    setBtnStartEnabled(true);
                else
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32));
                    // Start is disabled only when even the previous total is unaffordable or this
                    // was the first unit; otherwise the previous total stays playable.
                    if (Lobby.BasicInfo.Money < iTotalBet - m_iBetUnit || iTotalBet == m_iBetUnit)
                        setBtnStartEnabled(false);
                    m_bBtnBetPress = false;
                    return;
                }
            }
            else
            {
                setBtnStartEnabled(true);
            }

            setTotalBet(iTotalBet);
        }

        /// <summary>
        /// 投注硬编码 
        /// </summary>
        private bool OnBtnBetClick_Game15()
        {
            // Game 15 betting with hard-coded limits; it reads the m_txtTotalBet field directly
            // and returns true only when the bet increased, so a false return stops
            // hold-to-repeat.
            if (m_bReBet)
            {
                m_txtTotalBet.text = "0";
                m_bReBet = false;
            }

            iTotalBet = int.Parse(m_txtTotalBet.text);
            if (iTotalBet >= m_iMaxBet * m_iBetUnit)
            {
                if (!m_bTestMode)
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(999));
                m_bBtnBetPress = false;
                return false;
            }
            int iLevel = m_bTestMode ? 999 : Lobby.BasicInfo.Level;
            // Levels above 19 may bet up to m_iMaxBet units (200, i.e. 20000); all others are
            // capped at 10 units, i.e. 1000.
            iLevel = iLevel > 19 ? m_iMaxBet : 10;

            if (iTotalBet >= iLevel * m_iBetUnit)
            {
                setTotalBet(iLevel * m_iBetUnit);

                if (!m_bTestMode)
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + m_txtTotalBet.text);
                m_bBtnBetPress = false;
                return false;
            }

            iTotalBet += m_iBetUnit;
            if (!m_bTestMode)
            {
                if (Lobby.BasicInfo.Money >= iTotalBet)
                    setBtnPlayEnabled(true);
                else
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32));
                    if (Lobby.BasicInfo.Money < iTotalBet - m_iBetUnit || iTotalBet == m_iBetUnit)
                        setBtnPlayEnabled(false);
                    m_bBtnBetPress = false;
                    return false;
                }
            }
            else
            {
                setBtnPlayEnabled(true);
            }

            setTotalBet(iTotalBet);
            return true;
        }
    }
}

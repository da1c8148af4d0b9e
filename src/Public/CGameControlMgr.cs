/*
 * Drives the bet, spin, info and history buttons of a slot-style game screen, and owns the score,
 * total-bet and auto-bet child objects that it instantiates from prefabs in Awake. Bet clicks go
 * through onBtnBetClick into addBetNumber or a custom event list, which raise totalBetValue in
 * steps of m_iBetUnit under caps set by player level, the bet limits and available money. Holding
 * the bet button repeats these steps each frame through Update. Score calls are forwarded to
 * CScoreMgr, and RunScore also picks a big-win delay from a bet-multiple table that is sorted at
 * startup. A gold mode, selected by GameFramework.isUnlimitBet, loads a resource bundle once and
 * then swaps the button atlases, the sprite names and the background texture.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Utility;

namespace Public
{
    public class CGameControlMgr : MonoBehaviour
    {
        /// <summary>
        /// Static, so the held state is shared by every instance. onBtnBetPress sets it, and it is
        /// cleared by a spin click, an open message box or any bet step that hits a limit, which
        /// stops the repeat in tickBtnBet.
        /// </summary>
        public static bool m_bBtnBetPress=false;

        [HideInInspector]
        public int GameID;     //目前遊戲ID
        [HideInInspector]
        public TextBetType m_TextBetType;
        [HideInInspector]
        public BetEventType m_BetEventType = BetEventType.BetEventType_Default;
        /// <summary>
        /// Invoked by OnBtnHelpClick with the clicked help button, before the name-based handling
        /// there.
        /// </summary>
        public UIEventListener.VoidDelegate onBtnClick;

        /// <summary>
        /// The three score lists are handed to CScoreMgr.Init in Awake. When onBtnBetEvent is
        /// non-empty, onBtnBetClick runs it in place of addBetNumber.
        /// </summary>
        [HideInInspector]
        public System.Collections.Generic.List<EventDelegate>
            onRunScoreEnd = new System.Collections.Generic.List<EventDelegate>(),
            onFlashScoreEnd = new System.Collections.Generic.List<EventDelegate>(),
            onAddScoreEnd = new System.Collections.Generic.List<EventDelegate>(),
            onBtnBetEvent = new System.Collections.Generic.List<EventDelegate>();

        #region Sound
        public AudioClip m_soundScore;
        public AudioClip m_soundBtnPlay;
        public AudioClip m_soundBtnBet;
        public AudioClip m_soundBtnExit;
        public AudioClip m_soundBtnOpenInfo;
        public AudioClip m_soundBtnCloseInfo;
        public AudioClip m_soundStop;
        #endregion
        #region Inspector
        //Btn
        [SerializeField]
        private UIButton m_btnPlay;
        [SerializeField]
        private UIButton m_btnBet;
        [SerializeField]
        private UIButton m_btnInfo;
        [SerializeField]
        private UIButton m_btnHistory;

        //Label
        [SerializeField]
        private UILabel m_txtMachineNo;
        [SerializeField]
        private UILabel m_txtWaysTitle;
        [SerializeField]
        private UILabel m_txtWays;

        //Prefab
        [SerializeField]
        private GameObject p_AutoBet;
        [SerializeField]
        private GameObject p_TotalBetMgr;
        [SerializeField]
        private GameObject p_Score;
        [SerializeField]
        private GameObject p_FreeSpin;

        /// <summary>
        /// Created only when languageCode equals 18 and p_FreeSpin is set, and then parented to the
        /// bet button.
        /// </summary>
        private GameObject m_objFreeSpin;
        public GameObject m_objHistoricalInfo;
        #endregion
        private AutoBet mAutoBet;
        /// <summary>
        /// Instantiates p_AutoBet as a child on first access, so whichever caller reads it first
        /// (Awake does) creates it. This requires p_AutoBet to be assigned.
        /// </summary>
        public AutoBet m_AutoBet { get {
                if (mAutoBet == null)
                    mAutoBet = NGUITools.AddChild(this.gameObject, p_AutoBet).GetComponent<AutoBet>();
                return mAutoBet;
            } }
        private CTotalBetMgr m_TotalBet;
        private CScoreMgr m_Score;
        private GameHelp m_helpObj;

        private bool m_bOfflineMode;
        /// <summary>
        /// The getter returns false whatever the setter stored. The setter writes m_bOfflineMode,
        /// which is the field the bet, score and exit methods read.
        /// </summary>
        public bool offlineMode { get { return false; } set { m_bOfflineMode = value; } }

        /// <summary>
        /// Reads the label text through int.Parse, so a non-numeric label throws FormatException.
        /// </summary>
        public int machineNo { get { return int.Parse(m_txtMachineNo.text); } set { m_txtMachineNo.text = value.ToString(); } }
        /// <summary>
        /// Falls back to the private mTotalBet when p_TotalBetMgr was unset and no CTotalBetMgr was
        /// created.
        /// </summary>
        public int totalBetValue { get { return m_TotalBet != null ? m_TotalBet.value : mTotalBet; } set { if (m_TotalBet != null) m_TotalBet.value = value; else mTotalBet = value; } }
        /// <summary>
        /// Unlike totalBetValue, these have no fallback and need m_TotalBet and m_Score to have
        /// been created in Awake.
        /// </summary>
        public int lineBetValue { get { return m_TotalBet.linebetValue; } set { m_TotalBet.linebetValue = value; } }
        public int scoreValue { get { return m_Score.value; } set { m_Score.value = value; } }
        public int scoreEndValue { get { return m_Score.endValue; } }

        #region Inspector Param
        /// <summary>
        /// 押注單位
        /// </summary>
        [SerializeField, HideInInspector]
        private int m_iBetUnit;
        /// <summary>
        /// 最大押注數
        /// </summary>
        [HideInInspector, SerializeField]
        private int m_iMaxBet;
        /// <summary>
        /// Total-bet ceiling used in place of m_iMaxBet * m_iBetUnit when
        /// GameFramework.isUnlimitBet is true. addBetNumber also divides it by m_iBetUnit to cap
        /// the level.
        /// </summary>
        [SerializeField, HideInInspector]
        private int m_iMaxBet_Unlimit = 5000;
        /// <summary>
        /// Multiplied with the level and m_iBetUnit to give the level cap in addBetNumber.
        /// OnBtnBetClick_Game15 does not use it.
        /// </summary>
        [SerializeField, HideInInspector]
        private int m_iLevelBet;      
        //線數
        [HideInInspector, SerializeField]
        private int m_iLineCount;
        #endregion

        //是否按下押注按鈕
        private bool m_bClick;
        //押注按下時間
        private float m_fPressTime;
        //快速押注時的前緩衝時間
        private float m_fActionTime;

        /*以下由UI設定*/
        //是否為重押
        private bool m_bReBet;

        [HideInInspector]
        public List<SBigWinDelayInfo> m_listBigWinInfo = new List<SBigWinDelayInfo>();
        /// <summary>
        /// Set by setBtnPlayPic. onBtnSpinClick reads it to choose between the stop sound and
        /// setting a rebet.
        /// </summary>
        private BtnPlayType m_eBtnPlayType;   //目前SpinBtn的類型
        /*以上由UI設定end*/

        [SerializeField, HideInInspector]
        private bool m_bShowTurbo;
        [SerializeField, HideInInspector]
        private bool m_bBigWinDelay;


        /// <summary>
        /// Holds the total bet only while no CTotalBetMgr exists.
        /// </summary>
        private int mTotalBet;
        /// <summary>
        /// Repeat interval in seconds, chosen each frame by tickBtnBet.
        /// </summary>
        private float iCheckTime;
        /// <summary>
        /// Working copy of the total that addBetNumber and OnBtnBetClick_Game15 raise before
        /// writing it back to totalBetValue.
        /// </summary>
        private int iTotalBet;
        private bool m_bFreeSpinOn;
        private UIButton m_btnFreeSpin;

        /// <summary>
        /// Suffix that CheckBtnGold appends to or strips from sprite names.
        /// </summary>
        public static string STR_GOLD = "_gold";
        public delegate void FUNDEF_OnLoaded();
        /// <summary>
        /// Raised at the end of OnGoldModeResourceLoaded, after the gold resource has been applied.
        /// </summary>
        public FUNDEF_OnLoaded OnResourceLoadingEnd;
        private GoldModeResource m_GoldModeResource;
        [SerializeField]
        private UITexture m_texBG;
        /// <summary>
        /// The background texture and the basic atlas are captured in Awake, before any gold swap,
        /// so that leaving gold mode can restore them.
        /// </summary>
        private Texture2D m_tex2DBasic;
        private UIAtlas m_atlasBasic;

        /// <summary>
        /// Records which atlas is applied. m_eAtlasType starts at Normal as the enum default, so
        /// outside unlimited mode ChangeGoldMode returns early until gold mode has been applied
        /// once.
        /// </summary>
        public enum AtlasType
        {
            Normal,
            GoldMode,
        }

        private AtlasType m_eAtlasType;

        #region CGameControlMgr回呼
        /// <summary>
        /// Order matters here: m_TotalBet.Init receives m_iLineCount after it has been zeroed for
        /// non-line bet types, and m_atlasBasic is read from the play button before any gold atlas
        /// is set.
        /// </summary>
        void Awake()
        {
            // This first access creates the AutoBet child, which is then given the prefab's local
            // position.
            m_AutoBet.transform.localPosition = p_AutoBet.transform.localPosition;
            m_AutoBet.ShowTurbo(m_bShowTurbo);

            // The line count is kept only for the LineTotalBet text type.
            if (m_TextBetType != TextBetType.TextBetType_LineTotalBet)
                m_iLineCount = 0;

            switch (m_BetEventType)
            {
                // Game15 overrides the inspector bet unit and maximum and routes bet clicks to
                // OnBtnBetClick_Game15. Its hard cap is 200 * 100 = 20000.
                case BetEventType.BetEventType_Game15:
                    onBtnBetEvent.Add(new EventDelegate(this, "OnBtnBetClick_Game15"));
                    m_iBetUnit = 100;
                    m_iMaxBet = 200;
                    break;
            }
            // The total-bet manager is optional. Without it, totalBetValue uses mTotalBet.
            if (p_TotalBetMgr != null)
            {
                m_TotalBet = NGUITools.AddChild(this.gameObject, p_TotalBetMgr).GetComponent<CTotalBetMgr>();
                m_TotalBet.transform.localPosition = p_TotalBetMgr.transform.localPosition;
                m_TotalBet.Init(m_TextBetType, m_iLineCount);
                totalBetValue = 0;
            }

            m_Score = NGUITools.AddChild(this.gameObject, p_Score).GetComponent<CScoreMgr>();
            m_Score.transform.localPosition = p_Score.transform.localPosition;
            m_Score.Init(m_bOfflineMode, onRunScoreEnd, onFlashScoreEnd, onAddScoreEnd);

            // These bindings go through EventDelegate by method name, so renaming onBtnBetClick,
            // onBtnSpinClick, onBtnInfoClick or onBtnHistoryClick breaks them.
            m_btnBet.onClick.Add(new EventDelegate(this, "onBtnBetClick"));
            m_btnPlay.onClick.Add(new EventDelegate(this, "onBtnSpinClick"));
            m_btnInfo.onClick.Add(new EventDelegate(this, "onBtnInfoClick"));
            if (m_btnHistory != null)
                m_btnHistory.onClick.Add(new EventDelegate(this, "onBtnHistoryClick"));

            // Press and release on the bet button drive the hold-to-repeat state that tickBtnBet
            // reads.
            UIEventListener.Get(m_btnBet.gameObject).onPress += this.onBtnBetPress;

            if (m_texBG != null)
                m_tex2DBasic = m_texBG.mainTexture as Texture2D;

            m_atlasBasic = m_btnPlay.GetComponent<UISprite>().atlas;

            InitBigWinDelay();

            // The free-spin toggle is built only when languageCode equals 18. The same check
            // guards ResetBet, onBtnBetClick and OnClickFreeSpinButton.
            if (RentetiaUtility.languageCode == 18)
            {
                if (p_FreeSpin != null)
                {
                    m_objFreeSpin = Instantiate(p_FreeSpin) as GameObject;
                    m_objFreeSpin.transform.parent = m_btnBet.gameObject.transform;
                    m_objFreeSpin.transform.localScale = Vector3.one;
                    m_objFreeSpin.transform.localPosition = new Vector3(62, 54, 0);
                    m_objFreeSpin.SetActive(false);
                }

                m_btnFreeSpin = m_objFreeSpin != null ? m_objFreeSpin.GetComponent<UIButton>() : null;
                if (null != m_btnFreeSpin)
                {
                    EventDelegate.Add(m_btnFreeSpin.onClick, OnClickFreeSpinButton);
                }

                // AutoBet calls back into ResetBet through this delegate.
                m_AutoBet.ResetBetDelegate = ResetBet;
            }
        }



        void Update()
        {
            tickBtnBet();
        }

        #region tickBtnBet
        /// <summary>
        /// Repeats bet clicks while the bet button is held. Nothing happens for 0.5 s after the
        /// press, then there is one bet every 0.1 s for the next 2 s and one every 0.05 s after
        /// that. For a press at t=0, the first repeat fires at t=0.5 because m_fPressTime is still
        /// 0, and since m_fActionTime is 0.5 the interval drops to 0.05 from t=2.5.
        /// </summary>
        private void tickBtnBet()
        {
            if (m_bBtnBetPress)
            {
                if (m_bClick)
                {
                    if ((Time.time - m_fPressTime) < 0.5f)
                        return;

                    m_bClick = false;
                    m_fActionTime = Time.time;
                }
                // An open message box ends the hold, so a limit message shown by a repeated bet
                // stops further repeats. Because the offlineMode getter returns false, this check
                // always runs.
                if (!offlineMode && UIMsgBox.IsShow())
                {
                    m_bBtnBetPress = false;
                    return;
                }
                if ((Time.time - m_fActionTime) < 2)
                    iCheckTime = 0.1f;
                else
                    iCheckTime = 0.05f;
                if ((Time.time - m_fPressTime) >= iCheckTime)
                {
                    onBtnBetClick();
                    // The next interval is measured from this repeat.
                    m_fPressTime = Time.time;
                }
            }
        }
        #endregion
        #endregion
        #region ScoreMgr
        /// <summary>
        /// 要飄分時的雪山特效
        /// </summary>
        public void FlashScore(int iTimes = 3, int iDuration = 15, bool bAlwaysFlash = false)
        {
            m_Score.FlashScore(iTimes, iDuration, bAlwaysFlash);
        }

        /// <summary>
        /// 飄分
        /// </summary>
        /// <param name="bNoRun">若不飄分,直接顯示最終得分</param>
        public void RunScore(bool bNoRun = true)
        {
            m_Score.RunScore(bNoRun);

            // Runs after the score call, so it reads scoreValue and totalBetValue as they stand at
            // that point.
            CheckBigWinDelay();
        }

        public void RunScoreAfterFlash(bool bAlwaysFlash = false)
        {
            m_Score.RunScoreAfterFlash(bAlwaysFlash);

            CheckBigWinDelay();
        }

        /// <summary>
        /// 增加分數
        /// </summary>
        public void AddScore(int iAddScore)
        {
            m_Score.AddScore(iAddScore);
        }
        #endregion
        #region 基本方法
        /// <summary>
        /// Returns the controls to a fresh-round state: play disabled until a bet is placed, bet
        /// enabled, totals and score at zero, help and history closed, and auto-bet reset. The
        /// gold-mode look is then reapplied to match GameFramework.isUnlimitBet.
        /// </summary>
        public void reset()
        {
            setBtnPlayEnabled(false);
            setBtnBetEnabled(true);
            totalBetValue = 0;
            scoreValue = 0;
            setInfoBg(false);
            m_AutoBet.SetBetValue(0, true);
            m_AutoBet.ResetTurboState();
            m_objHistoricalInfo.SetActive(false);

            ChangeGoldMode();

        }

        /// <summary>
        /// These need p_TotalBetMgr to have been set, since m_TotalBet is otherwise null.
        /// </summary>
        public void SetTotalBetTitle(string sTitle)
        {
            m_TotalBet.SetTotalBeTitletText(sTitle);
        }

        public void ShowTotalBet(bool bShow)
        {
            m_TotalBet.ShowTotalBet(bShow);
        }

        public void ShowScore(bool bShow)
        {
            m_Score.Show(bShow);
        }

        public void setReBet()
        {
            m_bReBet = true;
        }

        public void setTxtWays(string sTitle, string sWays)
        {
            m_txtWaysTitle.text = sTitle;
            m_txtWays.text = sWays;
        }

        /// <summary>
        /// Stores the play type, which onBtnSpinClick reads, and maps it to a sprite base name.
        /// Stop sets its sprite names directly. CheckBtnGold then adds or removes the gold suffix
        /// for any type, and types outside the switch keep their current sprites.
        /// </summary>
        public void setBtnPlayPic(BtnPlayType eType)
        {
            m_eBtnPlayType = eType;
            switch (m_eBtnPlayType)
            {
                case BtnPlayType.BtnPlayType_Spin:
                    setBtnPlayPic("btn_spin");
                    break;
                case BtnPlayType.BtnPlayType_Play:
                    setBtnPlayPic("btn_play");
                    break;
                case BtnPlayType.BtnPlayType_Power:
                    setBtnPlayPic("btn_power");
                    break;
                case BtnPlayType.BtnPlayType_Deal:
                    setBtnPlayPic("btn_deal");
                    break;
                case BtnPlayType.BtnPlayType_StopAll:
                    setBtnPlayPic("btn_stopall");
                    break;
                case BtnPlayType.BtnPlayType_Stop:
                    m_btnPlay.normalSprite = "btn_stop";
                    m_btnPlay.hoverSprite = "btn_stop";
                    m_btnPlay.pressedSprite = "btn_stop2";
                    m_btnPlay.disabledSprite = "btn_stop3";
                    break;
            }
            CheckBtnGold(m_btnPlay);
        }
        /// <summary>
        /// Only touches the lobby back flag when online; offline it does nothing.
        /// </summary>
        public void setBtnExitEnabled(bool bEnable)
        {
            if (!m_bOfflineMode)
            {
                Lobby.BasicInfo.BackEnabled = bEnable;
            }
        }

        public void setBtnPlayEnabled(bool b)
        {
            m_btnPlay.isEnabled = b;
        }

        public void setBtnBetEnabled(bool b)
        {
            m_btnBet.isEnabled = b;
        }

        public bool IsAutoBet(bool bMinus = true)
        {
            return m_AutoBet.IsAutoBet(bMinus);
        }

        public bool IsTurbo()
        {
            return m_AutoBet.IsTurbo();
        }

        /// <summary>
        /// Opening loads the help bundle only while no help is stored. The bundle name is Game, the
        /// two-digit GameID and Help, plus MLG when languageCode is not 0, so GameID 7 gives
        /// Game07Help. Closing calls the help's close handler and drops the reference.
        /// </summary>
        public void setInfoBg(bool b)
        {
            if (b)
            {
                if (m_helpObj == null)
                {
                    BundleLoader.Create(
                        "Game" + GameID.ToString("D2") + "Help" + (RentetiaUtility.languageCode == 0 ? string.Empty : "MLG"),
                        onHelpLoaded,
                        true, true);
                }
            }
            else
            {
                if (m_helpObj != null)
                {
                    m_helpObj.clickClose(m_helpObj.gameObject);
                    m_helpObj = null;
                }
            }
        }
        /// <summary>
        /// Shared handler for the help panel's left, right and close buttons, dispatched on the
        /// GameObject name. Close clears m_helpObj, so the next info click loads a new help.
        /// </summary>
        void OnBtnHelpClick(GameObject obj)
        {
            if (null != onBtnClick) onBtnClick(obj);
            switch (obj.name)
            {
                case "BtnClose":
                    PlaySoundCloseInfo();
                    m_helpObj = null;
                    break;
                case "BtnLeft":
                case "BtnRight":
                    PlaySoundOpenInfo();
                    break;
            }
        }

        public void PlaySoundOpenInfo()
        {
            SoundPlayer.PlaySound(m_soundBtnOpenInfo);
        }

        public void PlaySoundCloseInfo()
        {
            SoundPlayer.PlaySound(m_soundBtnCloseInfo);
        }
        #endregion
        #region 按鍵事件
        /// <summary>
        /// Hides the free-spin toggle. If free spin is on, it switches it off through
        /// OnClickFreeSpinButton so that the sprites and the auto-bet state revert together.
        /// </summary>
        public void ResetBet()
        {
            if (RentetiaUtility.languageCode == 18)
            {
                m_objFreeSpin.SetActive(false);
                if (m_bFreeSpinOn)
                {
                    OnClickFreeSpinButton();
                }
            }
        }

        /// <summary>
        /// Toggles the history panel and plays the matching open or close sound.
        /// </summary>
        public void onBtnHistoryClick()
        {
            if (m_objHistoricalInfo.activeSelf)
            {
                SoundPlayer.PlaySound(m_soundBtnCloseInfo);
                m_objHistoricalInfo.SetActive(false);
            }
            else
            {
                SoundPlayer.PlaySound(m_soundBtnOpenInfo);
                m_objHistoricalInfo.SetActive(true);
            }
        }

        /// <summary>
        /// Opens help when none is stored and closes it otherwise. The open sound plays in both
        /// cases.
        /// </summary>
        public void onBtnInfoClick()
        {
            SoundPlayer.PlaySound(m_soundBtnOpenInfo);
            setInfoBg(m_helpObj == null);
        }

        /// <summary>
        /// Stop and StopAll types play the stop sound. Any other type plays the play sound and sets
        /// a rebet, so the next bet step starts from zero. Every spin click ends a held bet.
        /// </summary>
        public void onBtnSpinClick()
        {
            if (m_eBtnPlayType == BtnPlayType.BtnPlayType_Stop
                || m_eBtnPlayType == BtnPlayType.BtnPlayType_StopAll)
                SoundPlayer.PlaySound(m_soundStop);
            else
            {
                SoundPlayer.PlaySound(m_soundBtnPlay);
                this.setReBet();
            }
            m_bBtnBetPress = false;
        }

        /// <summary>
        /// Handles one bet step, either from a click or from each repeat in tickBtnBet. The Default
        /// event type only plays the sound and leaves the bet unchanged. A non-empty onBtnBetEvent
        /// list runs in place of addBetNumber, which is how Game15 applies its own rules.
        /// </summary>
        public void onBtnBetClick()
        {
            if (XMain.bEstablishNickname)
                XMain.NoviceTeaching = 5;
            
            SoundPlayer.PlaySound(m_soundBtnBet);
            if (m_BetEventType == BetEventType.BetEventType_Default)
                return;

            /*執行自訂event*/
            if (onBtnBetEvent.Count > 0)
                EventDelegate.Execute(onBtnBetEvent);
            else
                addBetNumber();
            // When languageCode equals 18, a bet hides the auto-bet panel and shows the free-spin
            // toggle, even when the step hit a limit.
            if (RentetiaUtility.languageCode == 18)
            {
                if (m_AutoBet.panelAutoBet.activeSelf)
                {
                    m_AutoBet.panelAutoBet.SetActive(false);
                }
                m_objFreeSpin.SetActive(true);
            }
        }

        /// <summary>
        /// The Default event type ignores presses, so holding the button never repeats. A press
        /// records the time and sets m_bClick, so tickBtnBet waits 0.5 s before repeating; a
        /// release clears the held state.
        /// </summary>
        public void onBtnBetPress(GameObject go, bool bPress)
        {
            if (m_BetEventType == BetEventType.BetEventType_Default)
                return;

            m_bBtnBetPress = bPress;
            if (bPress)
            {
                m_bClick = true;
                m_fPressTime = Time.time;
            }
        }
        #endregion
        #region Function
        /// <summary>
        /// Parents the loaded help under this controller at zero position and unit scale, then
        /// routes its three button callbacks to OnBtnHelpClick. A null object or a missing GameHelp
        /// leaves m_helpObj null, and any exception during setup destroys the object.
        /// </summary>
        void onHelpLoaded(GameObject go)
        {
            if (go == null)
                return;
            try
            {
                go.transform.parent = this.gameObject.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                m_helpObj = go.GetComponent<GameHelp>();
                if (m_helpObj == null)
                    return;
                m_helpObj.onClickLeft = OnBtnHelpClick;
                m_helpObj.onClickRight = OnBtnHelpClick;
                m_helpObj.onClickClose = OnBtnHelpClick;
            }
            catch { Destroy(go); }
        }

        void OnDestroy()
        {
            m_helpObj = null;
        }

        /// <summary>
        /// Builds four sprite names from a base: 1 for normal and hover, 2 for pressed, 3 for
        /// disabled. It then reapplies the current state so the new sprite shows at once; for
        /// example, btn_spin gives btn_spin1, btn_spin2 and btn_spin3.
        /// </summary>
        void setBtnPlayPic(string sType)
        {
            m_btnPlay.normalSprite = sType + "1";
            m_btnPlay.hoverSprite = sType + "1";
            m_btnPlay.pressedSprite = sType + "2";
            m_btnPlay.disabledSprite = sType + "3";
            m_btnPlay.SetState(m_btnPlay.state, true);
        }

        /// <summary>
        /// Adds one m_iBetUnit to the total, checking in this order. A pending rebet first zeroes
        /// the total. The hard maximum (m_iMaxBet_Unlimit in unlimited mode, else m_iMaxBet *
        /// m_iBetUnit) refuses the step with message 999. The level cap clamps the total with
        /// message 82. Money short of the new total refuses it with message 32. Each refusal clears
        /// the held state.
        /// </summary>
        private void addBetNumber()
        {
            if (this.m_bReBet)
            {
                totalBetValue = 0;
                this.m_bReBet = false;
            }
            iTotalBet = totalBetValue;
            if ((GameFramework.isUnlimitBet && iTotalBet >= m_iMaxBet_Unlimit) || (!GameFramework.isUnlimitBet && iTotalBet >= m_iMaxBet * m_iBetUnit))
            {
                if (!m_bOfflineMode)
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(999), MsgBoxType: MsgBoxType.MsgBoxType_Ok);
                m_bBtnBetPress = false;
                return;
            }

            // Offline play uses level 999, and level 0 counts as 1. The level is then capped so
            // the level cap stays within the maximum; for example, 5000 with a unit of 100 allows
            // at most level 50.
            int iLvl = m_bOfflineMode ? 999 : Lobby.BasicInfo.Level;
            if (iLvl == 0) iLvl = 1;
            if (GameFramework.isUnlimitBet)
            {
                if (iLvl > m_iMaxBet_Unlimit / m_iBetUnit) iLvl = m_iMaxBet_Unlimit / m_iBetUnit;
            }
            else
            {
                if (iLvl > m_iMaxBet) iLvl = m_iMaxBet;
            }

            //等級押注
            if (iTotalBet >= iLvl * m_iBetUnit * m_iLevelBet)
            {
                // Clamping also lowers a total that is already above the cap. With a unit of 100,
                // m_iLevelBet 2 and level 3, the cap is 600: a total of 500 steps to 600, and the
                // next press clamps to 600 and shows the message.
                totalBetValue = iLvl * m_iBetUnit * m_iLevelBet;
                if (!m_bOfflineMode)
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + " " + totalBetValue, MsgBoxType: MsgBoxType.MsgBoxType_Ok);
                m_bBtnBetPress = false;
                return;
            }
            iTotalBet += m_iBetUnit;
            if (!m_bOfflineMode)
            {
                if (Lobby.BasicInfo.Money >= iTotalBet)
                    setBtnPlayEnabled(true);
                else
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), MsgBoxType: MsgBoxType.MsgBoxType_Ok);
                    // If the previous total is still affordable, play stays enabled; it is
                    // disabled when even that total is not, or when this was the first unit. For
                    // example, with money 250 and a unit of 100, the step from 200 to 300 fails,
                    // but play stays enabled at 200.
                    if (Lobby.BasicInfo.Money < iTotalBet - m_iBetUnit || iTotalBet == m_iBetUnit)
                        setBtnPlayEnabled(false);
                    m_bBtnBetPress = false;
                    return;
                }
            }
            else
                setBtnPlayEnabled(true);
            totalBetValue = iTotalBet;
        }

        /// <summary>
        /// Same steps as addBetNumber, but it ignores unlimited mode and m_iLevelBet. Players above
        /// level 19, and offline play, may bet up to m_iMaxBet units; everyone else may bet up to
        /// 10. With Awake's values those caps are 20000 and 1000.
        /// </summary>
        private void OnBtnBetClick_Game15()
        {
            if (this.m_bReBet)
            {
                totalBetValue = 0;
                this.m_bReBet = false;
            }
            iTotalBet = totalBetValue;
            if (iTotalBet >= m_iMaxBet * m_iBetUnit)
            {
                if (!m_bOfflineMode)
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(999), MsgBoxType: MsgBoxType.MsgBoxType_Ok);
                m_bBtnBetPress = false;
                return;
            }

            int iLvl = m_bOfflineMode ? 999 : Lobby.BasicInfo.Level;
            iLvl = iLvl > 19 ? m_iMaxBet : 10;
            if (iTotalBet >= iLvl * m_iBetUnit)
            {
                totalBetValue = iLvl * m_iBetUnit;
                if (!m_bOfflineMode)
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + " " + totalBetValue, MsgBoxType: MsgBoxType.MsgBoxType_Ok);
                m_bBtnBetPress = false;
                return;
            }
            iTotalBet += m_iBetUnit;
            if (!m_bOfflineMode)
            {
                if (Lobby.BasicInfo.Money >= iTotalBet)
                    setBtnPlayEnabled(true);
                else
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), MsgBoxType: MsgBoxType.MsgBoxType_Ok);
                    if (Lobby.BasicInfo.Money < iTotalBet - m_iBetUnit || iTotalBet == m_iBetUnit)
                        setBtnPlayEnabled(false);
                    m_bBtnBetPress = false;
                    return;
                }
            }
            else
                setBtnPlayEnabled(true);
            totalBetValue = iTotalBet;
        }
        /// <summary>
        /// Flips free spin and swaps both the toggle's and the play button's sprites between the
        /// free-spin and spin names. It then passes the new state to AutoBet.SetBetValue with a
        /// value of 0.
        /// </summary>
        void OnClickFreeSpinButton()
        {
            if (RentetiaUtility.languageCode == 18)
            {
                m_bFreeSpinOn = !m_bFreeSpinOn;
                m_btnFreeSpin.normalSprite = m_bFreeSpinOn ? "freespin_on1" : "freespin_off1";
                m_btnFreeSpin.pressedSprite = m_bFreeSpinOn ? "freespin_on2" : "freespin_off2";

                m_btnPlay.normalSprite = m_bFreeSpinOn ? "btn_freespin" : "btn_spin1";
                m_btnPlay.hoverSprite = m_bFreeSpinOn ? "btn_freespin" : "btn_spin1";
                m_btnPlay.pressedSprite = m_bFreeSpinOn ? "btn_freespin2" : "btn_spin2";
                m_btnPlay.disabledSprite = m_bFreeSpinOn ? "btn_freespin3" : "btn_spin3";

                m_AutoBet.SetBetValue(0, m_bFreeSpinOn);
            }

        }

        /// <summary>
        /// Ignores a null button. In unlimited mode it appends the gold suffix to all four sprite
        /// names, and the Contains check on normalSprite keeps repeated calls from doubling it.
        /// Otherwise it strips the suffix. SetState then refreshes the displayed sprite.
        /// </summary>
        public static void CheckBtnGold(UIButton btn)
        {
            if (btn == null)
                return;
            if (GameFramework.isUnlimitBet)
            {
                if (btn.normalSprite.Contains(STR_GOLD))
                    return;
                btn.normalSprite += STR_GOLD;
                btn.hoverSprite += STR_GOLD;
                btn.pressedSprite += STR_GOLD;
                btn.disabledSprite += STR_GOLD;
            }
            else
            {
                btn.normalSprite = btn.normalSprite.Replace(STR_GOLD, string.Empty);
                btn.hoverSprite = btn.hoverSprite.Replace(STR_GOLD, string.Empty);
                btn.pressedSprite = btn.pressedSprite.Replace(STR_GOLD, string.Empty);
                btn.disabledSprite = btn.disabledSprite.Replace(STR_GOLD, string.Empty);
            }
            btn.SetState(btn.state, true);
        }

        /// <summary>
        /// In unlimited mode, the first call only shows loading, starts the GoldModePrefab bundle
        /// load and returns. OnGoldModeResourceLoaded calls back here once the resource exists, and
        /// that call applies the gold atlas. Leaving unlimited mode restores the basic atlas.
        /// Because of m_eAtlasType, a repeat call in the same mode returns early, so suffixes,
        /// background and AutoBet change only when the mode changes.
        /// </summary>
        public void ChangeGoldMode()
        {
            if (GameFramework.isUnlimitBet)
            {
                if (m_GoldModeResource == null)
                {
                    XMain.instance.ShowLoading();
                    BundleLoader.Create("GoldModePrefab", OnGoldModeResourceLoaded);
                    GameFramework.isGoldModeResourceLoading = true;
                    return;
                }
                else
                {
                    if (m_eAtlasType == AtlasType.GoldMode)
                        return;
                    m_eAtlasType = AtlasType.GoldMode;
                    SetAtlas(m_GoldModeResource.spriteAtlas);
                }
            }
            else
            {
                if (m_eAtlasType == AtlasType.Normal)
                    return;
                m_eAtlasType = AtlasType.Normal;
                SetAtlas(m_atlasBasic);
            }
            CheckBtnGold(m_btnPlay);
            CheckBtnGold(m_btnBet);
            if (m_btnHistory != null)
                CheckBtnGold(m_btnHistory);
            CheckBtnGold(m_btnInfo);

            CheckBGGold();

            m_AutoBet.ChangeGoldMode();
        }

        /// <summary>
        /// Gives the same atlas to the play, bet, info and optional history buttons, and to
        /// AutoBet.
        /// </summary>
        public void SetAtlas(UIAtlas atlas)
        {
            m_btnPlay.GetComponent<UISprite>().atlas = atlas;
            m_btnBet.GetComponent<UISprite>().atlas = atlas;
            if (m_btnHistory != null)
                m_btnHistory.GetComponent<UISprite>().atlas = atlas;
            m_btnInfo.GetComponent<UISprite>().atlas = atlas;

            m_AutoBet.SetAtlas(atlas);
        }

        /// <summary>
        /// Gold mode reads bg from m_GoldModeResource, which is set before m_eAtlasType can become
        /// GoldMode.
        /// </summary>
        void CheckBGGold()
        {
            if (m_texBG == null)
                return;
            m_texBG.mainTexture = m_eAtlasType == AtlasType.Normal ? m_tex2DBasic : m_GoldModeResource.bg;
        }

        /// <summary>
        /// Returns without action when the object is null, XMain is being destroyed or the lobby is
        /// gone, in which case isGoldModeResourceLoading stays set. Otherwise it places the object,
        /// keeps its GoldModeResource, reapplies gold mode, clears the loading flag and raises
        /// OnResourceLoadingEnd.
        /// </summary>
        void OnGoldModeResourceLoaded(GameObject go)
        {
            if (go == null)
                return;

            if (XMain.isDestroy)
                return;

            if (XMain.instance.lobby == null)
                return;
          
            go.transform.parent = this.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(-640, 360, 0);
            go.gameObject.SetActive(true);

            m_GoldModeResource = go.GetComponent<GoldModeResource>();

            ChangeGoldMode();

           
            GameFramework.isGoldModeResourceLoading = false;
            
            if (OnResourceLoadingEnd != null)
                OnResourceLoadingEnd();
        }

        #region BigWinDelay
        /// <summary>
        /// One big-win step: wins of more than iBet times the total bet use iDelayTick as the score
        /// delay.
        /// </summary>
        [Serializable]
        public struct SBigWinDelayInfo
        {
            public int iBet;
            public int iDelayTick;
        }

        /// <summary>
        /// Sorts the table by ascending iBet once in Awake. CheckBigWinDelay relies on this order
        /// to stop at the first entry that does not apply.
        /// </summary>
        void InitBigWinDelay()
        {
            m_listBigWinInfo.Sort(
                           delegate (SBigWinDelayInfo s1, SBigWinDelayInfo s2)
                           {
                               return s1.iBet.CompareTo(s2.iBet);
                           }
                           );
        }

        /// <summary>
        /// Runs only when m_bBigWinDelay is on and the total bet is not zero, which also avoids
        /// dividing by zero. The delay defaults to 15 and is replaced by the iDelayTick of the last
        /// entry whose iBet is below scoreValue / totalBetValue, using integer division. With
        /// entries (10, 30) and (50, 60), a score of 3000 on a bet of 100 is a multiple of 30 and
        /// gives delay 30; a multiple of exactly 50 still gives 30.
        /// </summary>
        void CheckBigWinDelay()
        {
            if (!m_bBigWinDelay)
                return;
            if (totalBetValue == 0)
                return;

            m_Score.delayTime = 15;
            int iMagn = scoreValue / totalBetValue;
            for (int i = 0; i < m_listBigWinInfo.Count; i++)
            {
                if (m_listBigWinInfo[i].iBet < iMagn)
                    m_Score.delayTime = m_listBigWinInfo[i].iDelayTick;
                else
                    break;
            }
        }
        #endregion
        #endregion
    }
}

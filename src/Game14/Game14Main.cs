/*
 * Runs one slot machine's game flow as a step machine advanced once per frame. A play press sends
 * the bet to the server, or builds a random grid locally in test mode. The reply is parsed into
 * normal and bonus game data. The slot manager's finish callback, OnBoomEnd and the controller's
 * score-run-end event then move m_eStep through line display, respins, bonus rounds, jackpot and
 * scoring. SetStep resets m_iTickTime, so each timed step in Update fires its actions at fixed
 * frame counts. m_currentGameData points at either the normal or the bonus data, and all scoring
 * reads it through _CurrentData.
 */
using UnityEngine;
using System.IO;

namespace Game14
{
    public class Game14Main : GameInstance
    {
        /// <summary>
        /// Update and SetStep both switch on these values. Idle is the default until a room is
        /// entered, and IsPlaying treats every step except Idle, EnterRoom and NewGame as a game in
        /// progress.
        /// </summary>
        public enum enuStep
        {
            Idle=0,
            EnterRoom,
            NewGame,
            WaitPlay,
            Normal,
            NormalAgain,
            TurnBonus,
            Bonus_NewGame,
            Bonus_Normal,
            Bonus_GameOver,
            JackPort,
            Score,
            Delay
        }
        /// <summary>
        /// When true, the controller runs offline, Start enters the room with testIcons, plays
        /// build results locally through TestPlay, and PlaySound and PlaySound_BG return without
        /// playing.
        /// </summary>
        public bool m_bTestMode = false;
        public CSlotMgr m_SlotMgr;
        public CSceneMgr m_SceneMgr;
        public Public.CGameControlMgr m_GameControler;
        public Public.CHistoricalInfo m_HistoricalInfo;
        public CComboMgr m_ComboMgr;
        public CRoundMgr m_RoundMgr;
        public CJPMgr m_JPMgr;
        public CSpriteAni m_picSlotBG;
        public GameObject m_goBonusTitle;
        public UIJackpotMgr m_UIJpMgr;
        public CWinShowMgr m_WinShow;

        public Camera m_3DCamera;
        public Camera m_3DCameraRT;
        public RenderTexture m_3DRenderTexture;

        /// <summary>
        /// Indexed by the numbers passed to PlaySound and PlaySound_BG; a null entry makes that
        /// call return silently.
        /// </summary>
        public AudioClip[] m_arySound;
        [System.NonSerialized]
        public int m_iMin_Line_Normal = 4;
        [System.NonSerialized]
        public int m_iMin_Line_Bonus = 4;
        /// <summary>
        /// Index of the looping background clip now playing, or -1 when none, so PlaySound_BG can
        /// skip restarting the same track.
        /// </summary>
        int m_iNowSoundBG = -1;

        enuStep m_eStep;
        /// <summary>
        /// Step that Delay switches to once m_iDelayTime reaches zero.
        /// </summary>
        enuStep m_eNextStep;
        int m_iDelayTime = 0;
        /// <summary>
        /// Frames spent in the current step; SetStep sets it to zero, and the timed steps in Update
        /// compare it against fixed frame counts.
        /// </summary>
        int m_iTickTime=0;
        /// <summary>
        /// Bonus rounds played since TurnBonus; while it is 0 the next Bonus_NewGame is the first,
        /// which switches to bonus data and fades in.
        /// </summary>
        int m_iBonusRound = 0;
        /// <summary>
        /// Set by OnBoomEnd; the Normal and Bonus_Normal steps count no ticks until it is set, then
        /// credit the score and clear it.
        /// </summary>
        bool m_bPlayCombo = false;
        /// <summary>
        /// Marks that this game entered the bonus; OnScroeEnd reports it to the history and sends
        /// TxBigAwardEnd(1).
        /// </summary>
        bool m_bBonus = false;
        //Server
        int m_iServerMoney = 0;
        /// <summary>
        /// Money and score read by RxResult; OnScroeEnd overwrites the client balance with the
        /// money and compares the score with m_iFinalScore.
        /// </summary>
        int m_iServerScore = 0;

        //判断消星星的次数
        int m_iBoomCount = 0;
        //BoomSound播放次数
        int m_iBoomSoundCount = 0;
        //个数
        int m_iSlotCount = 0;
        //预知
        bool m_bForecast = false;
        //測試
        System.Collections.Generic.List<int> testIcons = new System.Collections.Generic.List<int>()
        { 1, 1, 1, 1, 1, 1, 6, 
          2, 1, 1, 1, 3, 2, 9, 
          3, 1, 5, 3, 2, 3, 10, 
          4, 5, 3, 2, 3, 3, 11, 
          5, 3, 2, 4, 3, 3, 12,
          3, 2, 5, 4, 3, 1, 13,
          2, 3, 5, 4, 3, 1, 14
        };
        /// <summary>
        /// Amount credited when the jackpot animation ends; SetStep(JackPort) replaces it before
        /// each use.
        /// </summary>
        int m_iJPMoney = 1234;
        /// <summary>
        /// Exclusive upper bound for GetRandomIcon_Test, so base icons range from 0 to 6.
        /// </summary>
        int m_iTestIconCount = 7;
        /// <summary>
        /// Client-side total of every score credited this game; reset on EnterRoom and NewGame.
        /// </summary>
        int m_iFinalScore = 0;
        int iTemp = 0;
        public CGameData _CurrentData
        {
            get { return m_currentGameData; }
        }
        AudioSource m_soundBG;
        /// <summary>
        /// Resource names for InitTestSound, matched to m_arySound by index.
        /// </summary>
        System.String[] m_arySoundName = {
                "Game14_1.ngBgm1.ogg",
                "Game14_2.ngBgm2.ogg",
                "Game14_3.ngCher1.ogg",
                "Game14_4.ngCher2.ogg",
                "Game14_5.ngLine1.ogg",
                "Game14_6.ngLine2.ogg",
                "Game14_7.ngLine3.ogg",
                "Game14_8.ngSy1.ogg",
                "Game14_9.ngSy2.ogg",
                "Game14_10.ngCombo.ogg",
                "Game14_11.ngTurn1.ogg",
                "Game14_12.bgBgm1.ogg",
                "Game14_13.bgFocus.ogg",
                "Game14_14.bgWord.ogg",
                "Game14_15.bgRound.ogg",
                "Game14_16.jackpot1.ogg",
                "Game14_17.jpNum.ogg",
                "Game14_18.Loop.ogg"
            };
        CGameData m_GameData_Normal;
        CGameData m_GameData_Bonus;
        /// <summary>
        /// Either m_GameData_Normal or m_GameData_Bonus; RxResult and Bonus_GameOver set it back to
        /// the normal data.
        /// </summary>
        CGameData m_currentGameData;

        /// <summary>
        /// When set, GetRandomIcon_Test may add 8 to an icon.
        /// </summary>
        bool m_bTestBonus = false;//直接进入Bonus 测试用的
        /// <summary>
        /// Each flag makes TestPlay overwrite a fixed range of the test grid.
        /// </summary>
        bool[] bTestType = new bool[5];//0,1,2,3,4测试用
        /// <summary>
        /// Play, win and bet counters are updated only by TestPlay.
        /// </summary>
        int m_iPlayCount = 0;
        int m_iWinningCount = 0;
        int m_iBetCount = 0;


        public GameObject FBShowSharePrefab;
        /// <summary>
        /// Created only when languageCode is 18, and every other use is guarded by the same check.
        /// </summary>
        private GameObject FBShowShare;

        /// <summary>
        /// The callbacks are registered here, before Start, so the controller's score-run end and
        /// the slot manager's finish reach OnScroeEnd and OnSlotEnd from the first game onward.
        /// </summary>
        private void Awake()
        {
            m_GameControler.offlineMode = m_bTestMode;
            m_GameControler.onRunScoreEnd.Add(new EventDelegate(this.OnScroeEnd));
            m_SlotMgr.OnFinish+=new CSlotMgr.VoidDelegate(this.OnSlotEnd);
        }
        /// <summary>
        /// In test mode the room is entered with the local testIcons grid, since no server data
        /// arrives.
        /// </summary>
        private void Start()
        {
            if (m_bTestMode)
            {
                SetStep(enuStep.EnterRoom);
                m_SlotMgr.InitEnterRoom(testIcons);
            }
            m_GameControler.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Play);

            //Poll位置調整
            int[] aryPos = new int[] {-8,-132,-175,-217,-259,-300,-344 };
            GameObject go;
            int x = 0;
            // Seven labels are placed: label 0 at x 0 and labels 1 to 6 at x 10, each at its own y
            // from aryPos, for example label 2 at (10, -175).
            for(int i = 0; i <= 6; i++)
            {
                go = transform.Find("2DUI/BgStage/PicNoBonusBox/NoBonusRounds/txtNoBonusRound" + i.ToString()).gameObject;
                if (go == null)
                    continue;
                if (i > 0)
                    x = 10;

                go.transform.localPosition = new Vector2(x, aryPos[i]);
            }

            if (Utility.RentetiaUtility.languageCode == 18)
            {
                if (FBShowSharePrefab == null)
                    UIMsgBox.Show("FBShowSharePrefab == null", null, null, MsgBoxType.MsgBoxType_Ok, 0);
                else
                {
                    FBShowShare = XMain.instance.CreateFBShowShare(gameObject, FBShowSharePrefab, "GameControlPanel", new Vector3(0, -241, 0));
                }
            }
        }
        /// <summary>
        /// Timed steps act when m_iTickTime reaches set values. Any branch that calls SetStep
        /// returns at once, so the new step keeps its tick at 0 instead of starting at 1.
        /// </summary>
        private void Update()
        {
            switch (m_eStep)
            {
                case enuStep.Normal:
                    // After OnBoomEnd, 30 more frames pass before the combo score is credited,
                    // then a 20-frame Delay leads into NormalAgain.
                    if (m_bPlayCombo)
                    {
                        if (m_iTickTime >= 30)
                        {
                            iTemp = _CurrentData.GetScore();
                            m_GameControler.AddScore(iTemp);
                            m_iFinalScore += iTemp;
                            m_bPlayCombo = false;
                            SetDelayStep(enuStep.NormalAgain, 20);
                        }
                        else
                            m_iTickTime++;
                    }
                    break;
                case enuStep.NormalAgain:
                    // Sound 7 plays once at tick 5. The counter then stops at 6, so the sound does
                    // not repeat; this step ends when the respin finishes and OnSlotEnd fires.
                    if (m_iTickTime == 5)
                    {
                        PlaySound(7);
                        m_iTickTime++;
                    }
                    else if(m_iTickTime<5)
                        m_iTickTime++;
                    break;
                case enuStep.TurnBonus:
                    // The bonus transition plays out as: title and sound at frame 50, scene 2 at
                    // 80, slot reset to bonus with the "box_02" background at 100, and the first
                    // bonus game at 110.
                    if(m_iTickTime==50)
                    {
                        m_goBonusTitle.SetActive(true);
                        PlaySound(13);
                    }
                    else if (m_iTickTime == 80)
                    {
                        m_SceneMgr.TurnScene(2);
                    }
                    else if (m_iTickTime == 100)
                    {
                        m_SlotMgr.ResetAllSlot();
                        m_SlotMgr.ResetBonus();
                        m_picSlotBG.spriteName = "box_02";
                    }
                    else if (m_iTickTime == 110)
                    {
                        SetStep(enuStep.Bonus_NewGame);
                        return;
                    }
                    m_iTickTime++;
                    break;
                case enuStep.Bonus_Normal:
                    if (m_bPlayCombo)
                    {
                        // Bonus wins are shown for 75 frames before crediting, and the next bonus
                        // round starts at once, with no Delay.
                        if (m_iTickTime >= 75)
                        {
                            iTemp = _CurrentData.GetScore();
                            m_GameControler.AddScore(iTemp);
                            m_iFinalScore += iTemp;
                            m_bPlayCombo = false;
                            SetStep(enuStep.Bonus_NewGame);
                        }
                        else
                            m_iTickTime++;
                    }
                    break;
                case enuStep.Bonus_GameOver:
                    // Frame 50 turns to scene 1 when the normal game reached three or more
                    // cascades, else scene 0. Frame 60 restores the normal data, slots and music.
                    // Frame 105 re-enters Normal, which replays the lines of the restored normal
                    // data.
                    if (m_iTickTime == 50)
                    {
                        if(m_iBoomCount>=3)
                            m_SceneMgr.TurnScene(1);
                        else
                            m_SceneMgr.TurnScene(0);
                    }
                    else if (m_iTickTime == 60)
                    {
                        m_currentGameData = m_GameData_Normal;
                        m_RoundMgr.Reset();
                        m_SlotMgr._bBonus = false;
                        m_SlotMgr.ResetAllSlot();
                        m_SlotMgr.ResetNormal();
                        m_picSlotBG.spriteName = "box";
                        PlaySound_BG(1);
                        _CurrentData.m_bBonus = false;
                    }
                    else if (m_iTickTime == 105)
                    {
                        SetStep(enuStep.Normal);
                        return;
                    }
                    m_iTickTime++;
                    break;
                case enuStep.JackPort:
                    // Nothing advances while the jackpot manager is running. After that, frame 0
                    // credits m_iJPMoney, and frame 20 clears the jackpot type and returns to
                    // Normal.
                    if (!m_JPMgr.IsRun())
                    {
                        if (m_iTickTime == 0)
                        {
                            m_GameControler.AddScore(m_iJPMoney);
                            m_iFinalScore += m_iJPMoney;
                        }
                        else if (m_iTickTime >= 20)
                        {
                            _CurrentData.m_iJPType = -1;
                            m_UIJpMgr.PlayGetJpAniFinished();
                            SetStep(enuStep.Normal);
                            return;
                        }
                        m_iTickTime++;
                    }
                    break;
                case enuStep.Delay:
                    // With a delay of n, n frames decrement the counter and the switch happens on
                    // frame n+1.
                    if (m_iDelayTime == 0)
                        SetStep(m_eNextStep);
                    else
                        m_iDelayTime--;
                    break;
            }
        }
        /// <summary>
        /// The step and tick are changed before the entry actions run. An entry action may call
        /// back into a step change, for example NewGame with auto bet reaching WaitPlay through
        /// OnBtnPlayClick, and that later step is then the one that stays.
        /// </summary>
        private void SetStep(enuStep eStep)
        {
            m_eStep = eStep;
            m_iTickTime = 0;

            switch (m_eStep)
            {
                case enuStep.EnterRoom:
                    m_GameControler.reset();
                    m_SlotMgr.ResetAllSlot();
                    m_ComboMgr.Reset();
                    m_RoundMgr.Reset();
                    m_JPMgr.Reset();
                    m_HistoricalInfo.init();
                    PlaySound_BG(0);
                    m_bBonus = false;
                    m_bForecast = false;
                    m_iFinalScore = 0;
                    Init3DCamera();
                    m_WinShow.SetVisible(false);
                    break;
                case enuStep.NewGame:
                    m_GameControler.setBtnPlayEnabled(true);
                    m_GameControler.setBtnBetEnabled(true);
                    m_GameControler.setBtnExitEnabled(true);
                    m_bBonus = false;
                    m_bForecast = false;
                    m_iFinalScore = 0;
                    // With auto bet on, the next game starts straight away, and OnBtnPlayClick
                    // moves the step to WaitPlay before this call returns.
                    if (m_GameControler.IsAutoBet(true))
                    {
                        OnBtnPlayClick();
                    }
                    //Slot Waiting
                    break;
                case enuStep.Normal:
                    // The sound depends on m_iBoomCount before OnSlotEnd increments it: the first
                    // line display of a game plays 4, the second plays 5, and any later one plays
                    // 6.
                    if (m_iBoomCount == 0)
                        PlaySound(4);
                    else if (m_iBoomCount == 1)
                        PlaySound(5);
                    else
                        PlaySound(6);

                    m_SlotMgr.PlayLine(_CurrentData.m_listLineData);
                    m_bPlayCombo = false;
                    PlaySound_BG(1);
                    break;
                // Each cascade resets the counter that limits sound 8. CheckNext advances the
                // current data before the respin, so the respin shows the next state.
                case enuStep.NormalAgain:
                    m_iBoomSoundCount = 0;
                    _CurrentData.CheckNext();
                    m_SlotMgr.ReSpin();
                    break;
                case enuStep.TurnBonus:
                    m_iBonusRound = 0;
                    PlaySound(12);
                    PlaySound_BG(11, false);
                    m_bBonus = true;
                    break;
                case enuStep.Bonus_NewGame:
                    if (!m_bTestMode)
                    {
                        // The first bonus game switches to the server's bonus data. Missing bonus
                        // data is logged and reported as a packet error, and the step is left
                        // without spinning. Later rounds advance the data already current and fade
                        // out instead.
                        if (m_iBonusRound == 0)
                        {
                            m_SlotMgr._bBonus = true;
                            if (m_GameData_Bonus == null)
                            {
                                PostCloudLog("BonusData is Null", string.Empty);
                                XMain.instance.onErrorPacket();
                                return;
                            }
                            m_GameData_Bonus.CheckNewGame();
                            m_currentGameData = m_GameData_Bonus;
                            m_SlotMgr.FadeIn();
                        }
                        else
                        {
                            m_currentGameData.CheckNewGame();
                            m_SlotMgr.FadeOut();
                        }
                    }
                    else
                    {
                        // Test mode builds fresh random bonus data for every round, and only the
                        // fade depends on whether this is the first round.
                        m_SlotMgr._bBonus = true;
                        m_GameData_Bonus = new CGameData(GetBonusIcon_Test(), this, true);
                        m_GameData_Bonus.CheckNewGame();
                        m_currentGameData = m_GameData_Bonus;
                        if (m_iBonusRound == 0)
                            m_SlotMgr.FadeIn();
                        else
                            m_SlotMgr.FadeOut();
                    }
                    break;
                case enuStep.Bonus_Normal:
                    PlaySound(6);
                    // m_iBonusRound is incremented before OnBoomEnd passes it to the round
                    // display, so the first bonus win shows as round 1.
                    m_iBonusRound++;
                    m_SlotMgr.PlayLine(_CurrentData.m_listLineData);
                    m_bPlayCombo = false;
                    break;
                case enuStep.Bonus_GameOver:
                    m_goBonusTitle.SetActive(false);
                    m_RoundMgr.GameOver();
                    break;
                case enuStep.JackPort:
                    // The test-mode jackpot uses fixed amounts and credits 5000.
                    if (m_bTestMode)
                    {
                        m_UIJpMgr.GetJP(4 - _CurrentData.m_iJPType, 12345, 10000, 5000);
                        m_iJPMoney = 5000;
                    }
                    else
                    {
                        m_iJPMoney = m_UIJpMgr.m_GetJpScore;
                    }
                    m_UIJpMgr.m_GetJpUI.SetJPMax();
                    // The jackpot type is passed to the jackpot manager one lower than stored.
                    m_JPMgr.FadeIn(_CurrentData.m_iJPType - 1, m_UIJpMgr.m_GetJpScore, m_UIJpMgr.m_GetJpUI.m_Label);
                    break;
                case enuStep.Score:
                    // The comment on TurnScene below says the ticking sound is turned off while
                    // the score counts.
                    m_GameControler.RunScoreAfterFlash(false);
                    if (m_GameControler.scoreValue > 0)
                    {
                        m_WinShow.FadeIn(5, m_GameControler.scoreValue);
                    }
                    m_SceneMgr.TurnScene(0);//比数字的時候,要把滴滴聲關閉
                    PlaySound_BG(0);

                    if (Utility.RentetiaUtility.languageCode == 18)
                    {
                        // The share object is offered only when no auto bets remain and
                        // MLGShowWinScore approves this game's score.
                        if (m_GameControler.m_AutoBet.autoBetLabel.text == "0" || m_GameControler.m_AutoBet.autoBetLabel.text == string.Empty)
                        {
                            if (XMain.instance.MLGShowWinScore(14, m_GameControler.scoreValue))
                            {
                                FBShowShare.SetActive(true);
                            }
                        }
                    }
                    break;
            }
        }
        public bool IsPlaying()
        {
            // Also true during Delay, including the delay before NewGame.
            return (m_eStep != enuStep.NewGame && m_eStep != enuStep.EnterRoom && m_eStep != enuStep.Idle);
        }
        /// <summary>
        /// Setting m_bPlayCombo starts the credit countdown in Update. Bonus wins show the round
        /// score, and normal wins show the combo for m_iBoomCount. Once that count is 3 or more the
        /// scene turns to 1, matching the choice made at Bonus_GameOver.
        /// </summary>
        public void OnBoomEnd()
        {
            m_bPlayCombo = true;
            if (m_eStep == enuStep.Bonus_Normal)
            {
                m_RoundMgr.FadeIn(m_iBonusRound, _CurrentData.GetScore());
                PlaySound(14);
            }
            else
            {
                m_ComboMgr.FadeIn(m_iBoomCount, _CurrentData.GetScore());
                PlaySound(9);
                //進入bonus
                if (m_iBoomCount >= 3)
                    m_SceneMgr.TurnScene(1);
            }
        }
        public void OnTurnBonus()
        {
            SetStep(enuStep.TurnBonus);
        }
        public void OnTurnJP()
        {
            SetStep(enuStep.JackPort);
        }
        public void PlaySound(int index)
        {
            if (m_bTestMode)
                return;
            if (m_arySound[index] == null)
                return;
            // During a NormalAgain step sound 8 plays at most three times; the fourth and later
            // requests are dropped until the next NormalAgain resets the count.
            if(index== 8)
            {
                if (m_eStep == enuStep.NormalAgain)
                {
                    m_iBoomSoundCount++;
                    if (m_iBoomSoundCount > 3)
                        return;
                }
            }
            SoundPlayer.PlaySound(m_arySound[index], false);
        }
        /// <summary>
        /// A repeated request for the track already playing is ignored. With bFadeIn the old track
        /// fades out while the new one fades in; otherwise the old one stops at once.
        /// </summary>
        public void PlaySound_BG(int index,bool bFadeIn=true)
        {
            if (m_bTestMode)
                return;
            if (m_arySound[index] == null)
                return;
            if (m_iNowSoundBG == index)
                return;
            if(bFadeIn)
            {
                if (m_soundBG != null)
                {
                    SoundPlayer.PlaySoundFadeOut(m_soundBG);
                }
                m_soundBG = SoundPlayer.PlaySound(m_arySound[index], true, SoundPlayer.FadeType.In);
            }
            else
            {
                StopSound_BG();
                m_soundBG = SoundPlayer.PlaySound(m_arySound[index], true);
            }
            m_iNowSoundBG = index;
        }
        /// <summary>
        /// Resetting m_iNowSoundBG lets the next PlaySound_BG start any track, even the one just
        /// stopped.
        /// </summary>
        public void StopSound_BG()
        {
            if (m_soundBG != null)
            {
                m_soundBG.Stop();
                m_soundBG = null;
            }
            m_iNowSoundBG = -1;
        }
        /// <summary>
        /// Play needs the lobby's basic info, a positive total bet and enough money. The bet is
        /// deducted from the local balance before the request is sent, and OnScroeEnd later
        /// replaces the balance with the server's figure. In test mode TestPlay builds the result
        /// at once.
        /// </summary>
        public void OnBtnPlayClick()
        {
            if(!m_bTestMode)
            {
                if (XMain.instance.lobby == null || XMain.instance.lobby.basicInfo == null)
                    return;
                if (m_GameControler.totalBetValue <= 0)
                    return;
                if(Lobby.BasicInfo.Money<m_GameControler.totalBetValue)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32));
                    return;
                }
                Lobby.BasicInfo.Money -= m_GameControler.totalBetValue;
                TxPlayGame();
                m_SlotMgr.PlayColRun();
            }
            else//test
            {
                m_SlotMgr.PlayColRun();
                TestPlay();
            }
            m_WinShow.FadeOut(5);
            m_GameControler.setBtnPlayEnabled(false);
            m_GameControler.setBtnBetEnabled(false);
            m_GameControler.setBtnExitEnabled(false);
            m_HistoricalInfo._bPlaying = true;
            // The cascade count restarts for each play, so the first Normal step of a game chooses
            // sound 4.
            m_iBoomCount = 0;
            SetStep(enuStep.WaitPlay);

            if (Utility.RentetiaUtility.languageCode == 18)
            {
                FBShowShare.SetActive(false);
            }
        }
        /// <summary>
        /// A spin that ends during Bonus_NewGame is a bonus spin; any other is a normal spin or a
        /// respin.
        /// </summary>
        void OnSlotEnd()
        {
            if (m_eStep != enuStep.Bonus_NewGame)//轉完Bonus數字
            {
                if (_CurrentData.m_listLineData.Count > 0)
                {
                    // The count is incremented after the step change, so the Normal sound uses the
                    // count before this cascade. After the third winning cascade it is 3, and
                    // OnBoomEnd turns to scene 1.
                    SetStep(enuStep.Normal);
                    m_iBoomCount++;
                }
                else
                    SetStep(enuStep.Score);
            }
            else//轉Bonus
            {
                if (_CurrentData.m_listLineData.Count > 0)//这次Game有分数
                {
                    SetStep(enuStep.Bonus_Normal);
                }
                else
                {
                    // A bonus game without lines ends the bonus after a 15-frame pause.
                    SetDelayStep(enuStep.Bonus_GameOver, 15);
                }
            }
        }
        /// <summary>
        /// Outside test mode, a client balance that differs from the server money is logged when
        /// the client's score total also differs from the server score, and the server money then
        /// replaces it. Afterward the history is updated, award-end messages are sent, and a new
        /// game starts after 15 frames.
        /// </summary>
        void OnScroeEnd()
        {
            if (!m_bTestMode)
            {
                if (Lobby.BasicInfo.Money != m_iServerMoney)
                {
                    //外挂相关代码输出信息
                    if (m_iServerScore != m_iFinalScore)
                    {
                        PostCloudLog("Error Money", "SM = " + m_iServerScore + " , CM = " + m_iFinalScore);
                    }
                    
                    Lobby.BasicInfo.Money = m_iServerMoney;
                }
            }
            m_HistoricalInfo.updateHistoricalData(m_bBonus, m_GameControler.totalBetValue, m_iServerScore, 1);
            if(m_bBonus)
                TxBigAwardEnd(1);
            if(_CurrentData.m_iJPType==-1)
                TxBigAwardEnd(2);
            SetDelayStep(enuStep.NewGame, 15);
        }
        /// <summary>
        /// For example, SetDelayStep(NewGame, 15) waits 15 decrementing frames in Delay and enters
        /// NewGame on the 16th.
        /// </summary>
        private void SetDelayStep(enuStep eNext,int iDelay)
        {
            m_iDelayTime = iDelay;
            m_eNextStep = eNext;
            SetStep(enuStep.Delay);
        }
        void Init3DCamera()
        {
            m_3DCamera.enabled = true;
            m_3DCamera.gameObject.SetActive(true);
            m_3DCameraRT.enabled = true;
            m_3DCameraRT.gameObject.SetActive(true);

            // The render texture is assigned only when the camera has none, so an existing target
            // is kept.
            if (m_3DCameraRT.targetTexture == null)
            {
                m_3DCameraRT.targetTexture = m_3DRenderTexture;
                RenderTexture.active = m_3DRenderTexture;
            }
        }
        #region network
        public override void gameInitialData(byte[] data)
        {
            ByteArray ba = new ByteArray(data);
            // Reading starts at position 1, skipping the first byte.
            ba.position = 1;
            RxEnterRoom(ba);
        }
        public override void backToSelector()
        {
            StopSound_BG();
        }

        public override void NetworkHandle(ref byte[] data)
        {
            ByteArray bt = new ByteArray(data);
            // The first byte selects the handler; other protocol ids are ignored.
            int iProtocolID = bt.readUnsignedByte();
            switch (iProtocolID)
            {
                case 19:
                    RxJackport(bt);
                    break;
                case 20:
                    RxResult(bt);
                    break;
                case 183:
                    m_HistoricalInfo.setNoBonusRounds(ref bt, 2);
                    m_HistoricalInfo.setHistoricalData(bt);
                    break;
                case 184:
                    m_HistoricalInfo.recvHistoricalData(bt);
                    break;
            }
        }
        void RxEnterRoom(ByteArray bt)
        {
            // The room grid packs two values per byte, high nibble first, so 24 bytes give 48
            // values and one final full byte makes 49. For example, byte 0x3A adds 3 then 10.
            m_GameControler.machineNo = bt.readInt(2);
            System.Collections.Generic.List<int> tempList = new System.Collections.Generic.List<int>();
            byte by;
            for (int i = 0; i < 24; i++)
            {
                by = bt.readUnsignedByte();
                tempList.Add((by & 0xF0) >> 4);
                tempList.Add(by & 0x0F);
            }
            tempList.Add(bt.readUnsignedByte());
            SetStep(enuStep.EnterRoom);
            m_SlotMgr.InitEnterRoom(tempList);
        }
        /// <summary>
        /// Reads money and score as 4-byte ints, then a 2-byte cell count. The normal grid comes
        /// next, followed by any bonus grids. Nothing is compared with the client until the score
        /// run ends.
        /// </summary>
        void RxResult(ByteArray bt)
        {
            m_iServerMoney = bt.readInt(4);
            m_iServerScore = bt.readInt(4);

            m_iSlotCount = bt.readInt(2);
            byte by;
            //1 Normal 
            //Normal 數字
            System.Collections.Generic.List<int> tempList = new System.Collections.Generic.List<int>();
            // The loop reads one byte per pair of cells. For a count of 49 it reads 24 bytes for
            // 48 values, and the odd last cell is then read as a whole byte.
            for (int i = 0; i < m_iSlotCount - 1; i += 2)
            {
                by = bt.readUnsignedByte();
                tempList.Add((by & 0xF0) >> 4);
                tempList.Add(by & 0x0F);
            }
            if (m_iSlotCount % 2 != 0)
                tempList.Add(bt.readUnsignedByte());
            m_GameData_Normal = new CGameData(tempList, this,false);
            m_GameData_Normal.CheckNewGame();

            //2 Bonus
            //Bonus資料
            System.Collections.Generic.List<int> tempListBonus = new System.Collections.Generic.List<int>();
            
            // The remaining bytes are read as 25-byte blocks. Each block adds 48 nibble values and
            // one full byte, which is also stored in iJP, giving 49 values per block.
            while (bt.available > 0)
            {
                for (int i = 0; i < 24; i++)
                {
                    by = bt.readUnsignedByte();
                    tempListBonus.Add((by & 0xF0) >> 4);
                    tempListBonus.Add(by & 0x0F);
                }
                int iJP = bt.readUnsignedByte();
                tempListBonus.Add(iJP);
            }
            // At least one full block is needed to count as bonus data. Otherwise the bonus data
            // is cleared, and a later Bonus_NewGame reports the missing data.
            if(tempListBonus.Count>= 49)
            {
                m_GameData_Bonus = new CGameData(tempListBonus, this, true);
                if (!m_bForecast)
                    m_bForecast = true;
            }
            else
            {
                m_GameData_Bonus = null;
            }
            m_currentGameData = m_GameData_Normal;
            // Stopping the reels leads to OnSlotEnd, which moves the game on from the parsed
            // result.
            m_SlotMgr.SetStop();
        }
        void RxJackport(ByteArray bt)
        {
            // Only the forecast flag is set; the packet contents are not read.
            if (!m_bForecast)
                m_bForecast = true;
        }
        void TxPlayGame()
        {
            ByteArray ba = new ByteArray();
            ba.writeByte(20);
            // The bet is sent in units of 100, so a total bet of 500 is written as 5.
            ba.writeByte(m_GameControler.totalBetValue / 100);

            byte[] btBuffer = ba.ToArray();
            // The buffer is passed by ref, so UseDockCard may replace it before sending.
            Lobby.ItemPanel.UseDockCard(ref btBuffer);
            GameNetworkMgr.Current.send(btBuffer);
        }
        void TxBigAwardEnd(int iType)
        {
            ByteArray ba = new ByteArray();
            ba.writeByte(23);
            // Type 1 is sent after a bonus and type 2 when the jackpot type is -1, both from
            // OnScroeEnd.
            ba.writeByte(iType);
            GameNetworkMgr.Current.send(ba.ToArray());
        }


        #endregion

        public int GetRandomIcon_Test()
        {
            int i = UnityEngine.Random.Range(0, m_iTestIconCount);
            // With m_bTestBonus, each icon other than 6 has an even chance of gaining 8, for
            // example 3 becoming 11, so results span 0 to 13.
            if (m_bTestBonus && i != 6 && UnityEngine.Random.Range(0, 2) == 1)
                i += 8;
            return i;
        }
        public System.Collections.Generic.List<int> GetBonusIcon_Test()
        {
            // Rewrites testIcons in place and returns the same list. All 49 entries are drawn from
            // 0 to 5, then the first four are set to 1, 1, 1 or 2, and 1.
            for(int i = 0; i < testIcons.Count; i++)
            {
                    testIcons[i] = UnityEngine.Random.Range(0, 1 + 5);
            }
            testIcons[0] = 1;
            testIcons[1] = 1;
            testIcons[2] = UnityEngine.Random.Range(1, 3);
            testIcons[3] = 1;
            return testIcons;
        }

        public void Log(string step, string reason)
        {
            string path = Application.dataPath;
            // Creates Game14error.txt under the data path if it is missing, then appends one
            // tab-separated line of step, reason and local time.
            if (!File.Exists(path + "\\Game14error.txt"))
            {
                FileStream fs = File.Create(path + "\\Game14error.txt");
                fs.Close();
            }
            StreamWriter sr = File.AppendText(path + "\\Game14error.txt");

            sr.WriteLine(step + "\t" + reason + "\t" + System.DateTime.Now);
            sr.Flush();
            sr.Close();
        }

        // 特製測試
        void TestPlay()
        {
            // Fills the 49-value grid randomly, then applies each enabled override in order. Later
            // overrides win where ranges overlap: with flags 0 and 2 both on, cells 14 to 17 end
            // as 2.
            for (int i = 0; i < testIcons.Count; i++)
            {
                testIcons[i] = GetRandomIcon_Test();
            }

            if (bTestType[0])
            {
                testIcons[14] = 4;
                testIcons[15] = 4;
                testIcons[16] = 12;
                testIcons[17] = 4;
            }

            if (bTestType[1])
            {
                for (int i = 0; i < 7; i++)
                {
                    testIcons[35 + i] = 3;
                }
            }

            if (bTestType[2])
            {
                for (int i = 0; i < 7; i++)
                {
                    testIcons[14 + i] = 2;

                }
            }

            if (bTestType[3])
            {
                for (int i = 0; i < 7; i++)
                {
                    testIcons[7 + i] = 1;
                }
            }

            if (bTestType[4])
            {
                for (int i = 0; i < 7; i++)
                {
                    testIcons[21 + i] = 0;
                }
            }

            // The result is built from the grid just filled, and SetStop then ends the spin as
            // RxResult would.
            m_GameData_Normal = new CGameData(testIcons, this, false);
            m_GameData_Normal.CheckNewGame();
            if (m_GameData_Normal.m_listLineData.Count > 0)
                m_iWinningCount++;

            m_iPlayCount++;
            m_iBetCount += m_GameControler.totalBetValue;
            m_currentGameData = m_GameData_Normal;
            m_SlotMgr.SetStop(); 
        }
        /// <summary>
        /// Each clip whose named file exists is loaded from a file URL; a missing file leaves a
        /// null entry, which the play methods skip. It relies on m_arySoundName being at least as
        /// long as m_arySound.
        /// </summary>
        void InitTestSound()
        {
            WWW www;
            string path = string.Empty;
            for (int i = 0; i < m_arySound.Length; i++)
            {
                path = Utility.RentetiaUtility.GetDocFileName(m_arySoundName[i]);

                if (File.Exists(path) == true)
                {
                    path = "file://" + path;
                    www = new UnityEngine.WWW(path);
                    m_arySound[i] = www.GetAudioClip(true, true);
                }
                else
                    m_arySound[i] = null;
            }
        }

        //for外挂
        public void PostCloudLog(string sTitile, string sMsg)
        {
            // The log includes both data dumps when bonus data exists, and the player name is
            // URL-escaped in the title.
            string strGameData = m_GameData_Normal.GetLog();
            if (m_GameData_Bonus != null)
                strGameData += "    " + m_GameData_Bonus.GetLog();

            ErrorReport.SendDebugLog("Game14 "+sTitile+" ,PlayName:"+System.Uri.EscapeDataString(Lobby.BasicInfo.playerName), sMsg, strGameData);
        }
    }
}

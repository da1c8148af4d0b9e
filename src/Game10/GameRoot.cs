/*
 * Runs a five-reel, three-row slot machine one frame at a time. A spin sends a bet packet, and the
 * reply is parsed into a GameData that holds one or more rounds. Update then moves m_GameStatus
 * through reel start, target setting, staggered stops, an optional expect pause, win counting,
 * bonus check and end. Rounds after the first (free spins) are played from the same GameData by
 * advancing m_iRoundCount and restarting the reels. The score counter, the bonus animation and the
 * line manager call back into this class, and ScoreRunEnd returns the machine to NO_ACTION.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using UnityEngine;
using Communication;
using Utility;
using Public;

namespace Game10
{
    /// <summary>
    /// Holds all spin state for one machine. Every cell loop maps flat index i (0..14) to column i
    /// % 5 and row (i - i % 5) / 5. For example, i = 7 gives column 2, row 1, so the cell data is
    /// stored row by row.
    /// </summary>
    public class GameRoot : GameInstance
    {
        /// <summary>
        /// States handled by Update. Each state uses Timer as a frame count that starts at 0 when
        /// the state is entered.
        /// </summary>
        public enum enuGameStatus
        {
            NO_ACTION,
            START,
            SET_DATA,
            STOP,
            EXPECT,
            STOP2,
            CONUTING,
            CHECKBONUS,
            BONUS,
            OVER
        }

        /// <summary>
        /// Copied into the game control in Awake. When it is set, OnClickSpin skips the money
        /// check, the bet packet and the local money deduction, and ScoreRunEnd keeps the local
        /// money value.
        /// </summary>
        public bool OfflineMode;

        /// <summary>
        /// Starts at NO_ACTION, which is the only state in which OnClickSpin starts a spin.
        /// </summary>
        public enuGameStatus m_GameStatus = enuGameStatus.NO_ACTION;

        /// <summary>
        /// Replaced by each bet reply. m_iRoundCount indexes its m_RoundDataList across the base
        /// spin and any free spins that follow.
        /// </summary>
        public GameData m_GameData;

        /// <summary>
        /// slot bar
        /// </summary>
        public SlotBar[] m_SlotBar;

        /// <summary>
        /// Index 0 stays visible. Start and the counting step hide the others, and the expect phase
        /// shows the frames after the expect column.
        /// </summary>
        public GameObject[] m_SlotBarFrame;

        /// <summary>
        /// game panel
        /// </summary>
        public CGameControlMgr m_GameControl;
        /// <summary>
        /// 歷史紀錄
        /// </summary>
        public CHistoricalInfo m_HistoricalInfo;

        public CWinShowMgr m_WinShow;

        public GameRunScore m_Score;

        public CParticleEffect m_ParticleEffect;

        public GameAni m_GameAni;

        /// <summary>
        /// Sum of round scores won so far in this spin sequence. It is pushed to the game control's
        /// scoreValue after each counted round and cleared in ScoreRunEnd.
        /// </summary>
        public int m_iTotalWin = 0;

        /// <summary>
        /// Free spins still to play. The BONUS state adds each round's bonus count to it, and every
        /// free spin start takes one away.
        /// </summary>
        private int m_iBonusTimes = 0;

        public GameBonusAnim m_BonusAnim;

        public GameObject m_BonusEffect1;

        public GameObject m_BonusEffect2;

        public GameObject m_BonusEffectEnd;

        public UITexture m_BG1;

        public UITexture m_BG2;

        public UITexture m_BonusBG1;

        public UITexture m_BonusBG2;

        public NewFreeSpinMgr m_NewFreeSpin;

        public GameObject m_FreeGameLogo;

        public UILinesMgr m_LinesMgr;

        /// <summary>
        /// Zero-based indexes of the winning lines in the current round. SetLine fills it,
        /// LineFinish reads it and ResetLine clears it.
        /// </summary>
        private List<int> m_LineList = new List<int>();

        private int m_iLineIndex = -1;
   

        public UISprite m_LineBG0;

        public UISprite m_LineBG1;

        public GameObject[] m_LinePoint;

        /// <summary>
        /// Holds one-based line numbers. A winning line whose index + 1 is listed has its point
        /// shown as soon as SetLine runs; the other points wait for LineFinish.
        /// </summary>
        public List<int> m_LeftPointList = new List<int>();

        /// <summary>
        /// Frame counter for the current state. Every state transition sets it back to 0.
        /// </summary>
        private int Timer = 0;

        /// <summary>
        /// Frames between successive column stops. It is 8 for a normal spin and 4 when the player
        /// presses stop during SET_DATA.
        /// </summary>
        private int StopTick = 8;

        /// <summary>
        /// Next column to stop. StopSlot sets it to 0, and it reaches 5 once every reel has been
        /// told to stop.
        /// </summary>
        private int m_iStopColumn = 0;

        /// <summary>
        /// Test loop toggled by TestDataSend. While it is on, NO_ACTION sends repeated bet packets
        /// without spinning the reels.
        /// </summary>
        private bool m_bTest = false;

        /// <summary>
        /// Sampled from the game control once per spin in OnClickSpin. When it is on, the STOP
        /// state stops all reels in the same frame.
        /// </summary>
        private bool m_bIsTurboMode = false;

        /// <summary>
        /// True from the first free spin until OVER ends. It keeps a retrigger from fading the
        /// backgrounds again and selects the bonus exit path in OVER.
        /// </summary>
        private bool InBonus = false;

        /// <summary>
        /// Sub-phase of the CONUTING state: 0 starts the win animations, 1 runs the score, 2 moves
        /// the particles, and 3 waits for the move to finish and adds the score.
        /// </summary>
        private int m_iCountingStep = 0;

        /// <summary>
        /// Set when round data is ready, either from a bet reply or when another round already held
        /// in m_GameData begins. START calls SetData only after this is set, and clears it there.
        /// </summary>
        private bool m_bRcvData = false;

        /// <summary>
        /// Index of the round being shown. OnClickSpin sets it to 0, and it is advanced in
        /// CHECKBONUS and BONUS.
        /// </summary>
        private int m_iRoundCount = 0;

        /// <summary>
        /// False while SetLine's line animation runs. LineFinish sets it back, and counting step 1
        /// waits for it.
        /// </summary>
        private bool m_bIsLineAniFinish = true;

        /// <summary>
        /// Loop counter shared by every method here. A method that loops on it must not be called
        /// from inside another loop on it.
        /// </summary>
        private int i;

        void Awake()
        {
            // Runs before Start so the game control knows the mode before any input arrives.
            m_GameControl.offlineMode = OfflineMode;
        }
        // Use this for initialization
        void Start()
        {
            // Hides every reel frame except the first.
            for (i = 1; i < m_SlotBarFrame.Length; i++)
            {
                m_SlotBarFrame[i].SetActive(false);
            }
            // Registers the callbacks that re-enter the state machine. ScoreRunEnd finishes a
            // spin, BonusAnimEnd marks the bonus icons, and LineFinish releases counting step 1.
            m_GameControl.onRunScoreEnd.Add(new EventDelegate(ScoreRunEnd));
            m_BonusAnim.onAnimEnd = BonusAnimEnd;
            m_LinesMgr.LinesFinish += LineFinish;
        }
       
        public void TestDataSend()
        {
            // Turns the test loop on or off. Turning it on also sets m_bRcvData so that the first
            // packet can go out.
            Timer = 0;
            if (m_bTest)
            {
                m_bTest = false;
            }
            else
            {
                m_bTest = true;

                m_bRcvData = true;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (m_GameStatus == enuGameStatus.NO_ACTION)
            {
                if (m_bTest)
                {
                    // In test mode, every third frame a bet is sent if the last reply has arrived
                    // (m_bRcvData). recvBetReturn sets the flag again, so bets keep being sent in
                    // a loop until the mode is turned off.
                    Timer++;
                    if (Timer == 3)
                    {
                        if (m_GameControl.totalBetValue > 0 && m_bRcvData)
                        {
                            m_bRcvData = false;
                            // Bet packet: code 20 followed by the total bet divided by 100, cast
                            // to a byte, so the quotient must be within 0..255 to be sent
                            // unchanged.
                            byte[] data = new byte[] { (byte)20, (byte)(m_GameControl.totalBetValue / 100) };
                            Lobby.ItemPanel.UseDockCard(ref data);
                            GameNetworkMgr.Current.send(data);
                            Lobby.BasicInfo.Money -= m_GameControl.totalBetValue;
                        }
                        Timer = 0;
                    }
                }
            }
            else if (m_GameStatus == enuGameStatus.START)
            {
                // Reels start three frames apart, at frames 0, 3, 6, 9 and 12. Only after frame 12
                // can the received data be applied.
                if (Timer == 0)
                {
                    SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngRoll1, 1);
                    m_SlotBar[0].SetRun();
                }
                else if (Timer == (3 - 0))
                {
                    m_SlotBar[1].SetRun();
                }
                else if (Timer == (6 - 0))
                {
                    m_SlotBar[2].SetRun();
                }
                else if (Timer == (9 - 0))
                {
                    m_SlotBar[3].SetRun();
                }
                else if (Timer == (12 - 0))
                {
                    m_SlotBar[4].SetRun();
                }
                else if (Timer > 12 && m_bRcvData)
                {
                    // During free spins, waits for the free spin widget (m_iType back to -1)
                    // before setting targets. Returning here also skips Timer++, so the START
                    // state stays on the same frame.
                    if (InBonus && m_NewFreeSpin.m_iType != -1)
                        return;
                    SetData();
                    m_bRcvData = false;
                }

                Timer++;
            }
            else if (m_GameStatus == enuGameStatus.SET_DATA)
            {
                //等候開獎結果
                Timer++;
                // Reels keep spinning for 30 frames after the targets are set, then stop on their
                // own unless the player has already pressed stop.
                if (Timer == 30)
                {
                    //開始停輪
                    StopSlot();
                }
            }
            else if (m_GameStatus == enuGameStatus.STOP)
            {
                // Turbo stops all five reels at once and goes straight to counting.
                if (m_bIsTurboMode)
                {
                    for (i = 0; i < m_SlotBar.Length; i++)
                    {
                        m_SlotBar[i].SetStop();
                    }
                    Timer = 0;
                    m_GameStatus = enuGameStatus.CONUTING;
                    m_iCountingStep = 0;
                }
                else
                {
                    // A round with an expect column stops columns 0 through that index at Timer =
                    // column × StopTick. For example, with index 2 and StopTick 8, the columns
                    // stop at frames 0, 8 and 16. m_iStopColumn then stays at 2 until reel 2
                    // reports STOP after frame 16, and the machine moves to EXPECT with
                    // m_iStopColumn = 3.
                    if (m_GameData.m_RoundDataList[m_iRoundCount].m_iExpectIconsShowIndex != -1)//有神符
                    {
                        if (Timer == m_iStopColumn * StopTick)
                        {
                            m_SlotBar[m_iStopColumn].SetStop();
                            if (m_iStopColumn < m_GameData.m_RoundDataList[m_iRoundCount].m_iExpectIconsShowIndex)
                            {
                                m_iStopColumn++;
                            }
                        }
                        else if (Timer > (m_GameData.m_RoundDataList[m_iRoundCount].m_iExpectIconsShowIndex) * StopTick && m_SlotBar[m_GameData.m_RoundDataList[m_iRoundCount].m_iExpectIconsShowIndex].m_enuStatus == SlotBar.enuStatus.STOP)
                        {
                            SoundMgr.m_Instance.StopMusic(1);
                            SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngRoll2, 1);
                            Timer = 0;
                            m_GameStatus = enuGameStatus.EXPECT;
                            m_iStopColumn++;
                            return;
                        }
                    }
                    else
                    {
                        // Without an expect column, column c stops at frame c × StopTick. With
                        // StopTick 8, column 4 stops at frame 32, and the machine goes to counting
                        // straight away.
                        if (Timer == m_iStopColumn * StopTick)
                        {
                            m_SlotBar[m_iStopColumn].SetStop();
                            m_iStopColumn++;
                            if (m_iStopColumn >= 5)
                            {
                                Timer = 0;
                                m_GameStatus = enuGameStatus.CONUTING;
                                m_iCountingStep = 0;
                                return;
                            }
                        }
                    }
                    Timer++;
                }
            }
            else if (m_GameStatus == enuGameStatus.EXPECT)
            {
                // Timer is incremented first, so the expect sounds and icon animation start at
                // frame 1. That animation does not mask the other cells.
                Timer++;
                if (Timer == 1)
                {
                    if (m_GameData.m_RoundDataList[m_iRoundCount].m_bIsExpectRune)
                    {
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgRune);
                    }
                    if (m_GameData.m_RoundDataList[m_iRoundCount].m_bIsExpectBonus)
                    {
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgFlower);
                    }
                    SetIconsPlayAni(m_GameData.m_RoundDataList[m_iRoundCount].m_bIsExpectShowIcon, false);
                }
                if (Timer == 5)
                {
                    // At frame 5, shows the frames of the columns still spinning, which are those
                    // after the expect index.
                    for (i = m_GameData.m_RoundDataList[m_iRoundCount].m_iExpectIconsShowIndex + 1; i < m_SlotBarFrame.Length; i++)
                    {
                        m_SlotBarFrame[i].SetActive(true);
                    }
                }
                else if (Timer == 30)
                {
                    Timer = 0;
                    m_GameStatus = enuGameStatus.STOP2;
                }
            }
            else if (m_GameStatus == enuGameStatus.STOP2)
            {
                if (m_iStopColumn >= 5)
                {
                    if (Timer >= 28)
                    {
                        Timer = 0;
                        m_GameStatus = enuGameStatus.CONUTING;
                        m_iCountingStep = 0;
                        return;
                    }
                }
                else
                {
                    // The remaining columns stop StopTick frames apart, counted from the start of
                    // STOP2. For example, with expect index 2 and StopTick 8, column 3 stops at
                    // frame 0 and column 4 at frame 8. Once all five are stopped, the state holds
                    // until frame 28 before counting.
                    if (Timer == (m_iStopColumn - m_GameData.m_RoundDataList[m_iRoundCount].m_iExpectIconsShowIndex - 1) * StopTick)
                    {
                        m_SlotBar[m_iStopColumn].SetStop();
                        m_iStopColumn++;
                    }
                }
                Timer++;
            }
            else if (m_GameStatus == enuGameStatus.CONUTING)
            {
                // Counting does nothing until every reel reports STOP, so the stop animations can
                // finish.
                if (m_SlotBar[0].m_enuStatus != SlotBar.enuStatus.STOP ||
                    m_SlotBar[1].m_enuStatus != SlotBar.enuStatus.STOP ||
                    m_SlotBar[2].m_enuStatus != SlotBar.enuStatus.STOP ||
                    m_SlotBar[3].m_enuStatus != SlotBar.enuStatus.STOP ||
                    m_SlotBar[4].m_enuStatus != SlotBar.enuStatus.STOP)
                {
                    return;
                }
                if (m_iCountingStep == 0)
                {
                    Timer++;
                    // Frame 1 clears the spin music, the extra frames, the icon animations and the
                    // masks. Frame 3 then decides whether this round has anything to count.
                    if (Timer == 1)
                    {
                        SoundMgr.m_Instance.StopMusic(1);
                        for (i = 1; i < m_SlotBarFrame.Length; i++)
                        {
                            m_SlotBarFrame[i].SetActive(false);
                        }
                        SetIconsStopAni();
                    }
                    else if (Timer == 3)
                    {
                        // Line wins and a jackpot base both lead to counting, and each plays its
                        // own icon animation with masking. A round with neither goes straight to
                        // CHECKBONUS.
                        if (m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count > 0 || m_GameData.m_RoundDataList[m_iRoundCount].m_iJPBase > 0)
                        {
                            if (m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count > 0)
                            {
                                SetIconsPlayAni(m_GameData.m_RoundDataList[m_iRoundCount].m_bIsShowIcon, true);
                            }
                            if (m_GameData.m_RoundDataList[m_iRoundCount].m_iJPBase > 0)
                            {
                                SetIconsPlayAni(m_GameData.m_RoundDataList[m_iRoundCount].m_bIsJp, true);
                            }
                            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngPane);
                            m_iCountingStep = 1;
                            Timer = 0;
                        }
                        else
                        {
                            m_GameStatus = enuGameStatus.CHECKBONUS;
                            Timer = 0;
                        }
                    }
                }
                else if (m_iCountingStep == 1)
                {
                    //計分
                    Timer++;

                    // The score run and particles start at frame 30. From frame 90 on, the step
                    // waits for both the score run and the line animation to finish.
                    if (Timer == 30)
                    {
                        if (m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count > 0)
                        {
                            SetLine();
                        }
                        m_Score.SetScore(m_GameData.m_RoundDataList[m_iRoundCount].m_iScore);
                        m_Score.StartShow();
                        m_ParticleEffect.PlayParticle(m_GameData.m_RoundDataList[m_iRoundCount].m_iScore);
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngIcon);
                    }
                    else if (Timer >= 90)
                    {
                        // m_bIsLineAniFinish is cleared only by SetLine, so a jackpot-only round
                        // does not wait for lines here.
                        if (m_Score.IsRunOver_Add() && m_bIsLineAniFinish)
                        {
                            m_Score.SetScoreMove();
                            m_iCountingStep = 2;
                            Timer = 0;
                        }
                    }
                }
                else if (m_iCountingStep == 2)
                {
                    Timer++;
                    if (Timer == 10)
                    {
                        m_ParticleEffect.MoveToTarget();
                        m_iCountingStep = 3;
                        Timer = 0;
                    }
                }
                else if (m_iCountingStep == 3)
                {
                    Timer++;
                    if (Timer >= 10)
                    {
                        if (m_Score.IsRunOver_Move())
                        {
                            m_ParticleEffect.Reset();
                            m_Score.Reset();
                            // The round's score is added to the running total only after the score
                            // move has finished, and the total is then shown on the game control.
                            m_iTotalWin += m_GameData.m_RoundDataList[m_iRoundCount].m_iScore;
                            m_GameControl.scoreValue = m_iTotalWin;
                            m_GameStatus = enuGameStatus.CHECKBONUS;
                            Timer = 0;
                        }
                    }
                }
            }
            else if (m_GameStatus == enuGameStatus.CHECKBONUS)
            {
                //計分結束
                Timer++;
                // CHECKBONUS acts only at frame 1, and every branch leaves the state there.
                if (Timer == 1)
                {
                    // The win display is cleared only when another round follows. On the last
                    // round without a bonus it stays visible until the next StartSlot.
                    if (m_iRoundCount < m_GameData.m_RoundDataList.Count - 1 || m_GameData.m_RoundDataList[m_iRoundCount].m_iBonusCount > 0)
                    {
                        SetIconsStopAni();
                        ResetLine();
                    }
                    if (m_GameData.m_RoundDataList[m_iRoundCount].m_iBonusCount > 0)
                    {
                        m_GameStatus = enuGameStatus.BONUS;
                        m_NewFreeSpin.gameObject.SetActive(true);
                        Timer = 0;
                    }
                    else
                    {
                        
                        // With no bonus, moves to the next round. Past the last round, the spin
                        // ends in OVER.
                        m_iRoundCount++;
                        if (m_iRoundCount > m_GameData.m_RoundDataList.Count - 1)
                        {
                            m_GameStatus = enuGameStatus.OVER;
                            for (i = 0; i < m_SlotBar.Length; i++)
                            {
                                m_SlotBar[i].InBonus = false;
                            }                            
                            Timer = 0;
                        }
                        else
                        {
                            // The next round's data is already in m_GameData, so the flag is set
                            // at once and START will call SetData after its stagger. Starting this
                            // free spin uses up one of the remaining free spins.
                            m_bRcvData = true;

                            StartSlot();
                            m_iBonusTimes--;
                            m_NewFreeSpin.SetStart(m_iBonusTimes);
                        }                        
                    }
                }
            }
            else if (m_GameStatus == enuGameStatus.BONUS)
            {
                Timer++;
                if(Timer==1)
                {
                    // Bonus sequence timeline: frame 1 animates the bonus icons; frame 30 starts
                    // the bonus run animation, whose end calls BonusAnimEnd; frames 60 to 134 fade
                    // the backgrounds on first entry; frame 90 adds the free spins; frame 135
                    // starts the next round.
                    SetIconsPlayAni(m_GameData.m_RoundDataList[m_iRoundCount].m_bIsBonus, true);
                }
                else if (Timer == 30)
                {
                    SetIconsStopAni();
                    SetIconPlayBonus(m_GameData.m_RoundDataList[m_iRoundCount].m_bIsBonus);
                }
                else if (Timer >= 60)
                {
                    if (!InBonus)
                    {
                        // A cross-fade of 0.05 per frame. Frame 135 sets the exact final alpha
                        // values. A retrigger during free spins skips the fade because InBonus is
                        // already true.
                        m_BG1.alpha -= 0.05f;
                        m_BG2.alpha -= 0.05f;
                        m_BonusBG1.alpha += 0.05f;
                        m_BonusBG2.alpha += 0.05f;
                        if(Timer==60)
                        {
                            SetLineBG(true);
                        }
                    }
                    if (Timer == 90)
                    {
                        // Example: with 0 remaining and a round bonus count of 10, m_iBonusTimes
                        // becomes 10 here and 9 at frame 135, when the first free spin starts.
                        m_iBonusTimes += m_GameData.m_RoundDataList[m_iRoundCount].m_iBonusCount;
                        m_NewFreeSpin.SetStart(m_iBonusTimes,true);
                    }
                    else if (Timer == 135)
                    {
                        if (!InBonus)
                        {
                            m_BG1.alpha = 0;
                            m_BG2.alpha = 0;
                            m_BonusBG1.alpha = 1f;
                            m_BonusBG2.alpha = 1f;
                            SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.bgBgm, 0);
                        }
                        // Moves to the first free spin round, sets m_bRcvData because the data is
                        // already present, and marks the machine and every reel as in bonus.
                        m_iRoundCount++;
                        m_bRcvData = true;
                        m_BonusEffect1.SetActive(false);
                        StartSlot();
                        m_iBonusTimes--;
                        m_NewFreeSpin.SetNum(m_iBonusTimes);
                        InBonus = true;
                        for (i = 0; i < m_SlotBar.Length; i++)
                        {
                            m_SlotBar[i].InBonus = true;
                        }
                    }
                }
            }
            else if (m_GameStatus == enuGameStatus.OVER)
            {
                Timer++;
                // After free spins, frame 1 switches effects and sound and restores the normal
                // line background. Frames 2 to 120 fade back, and frame 120 sets the final values
                // and starts the final score display.
                if (InBonus)
                {
                    if (Timer == 1)
                    {
                        m_BonusEffect2.SetActive(false);
                        m_BonusEffectEnd.SetActive(true);
                        SoundMgr.m_Instance.StopMusic(0);
                        SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgOut);
                        SetLineBG(false);
                    }
                    else if (Timer <= 120)
                    {
                        m_BG1.alpha += 0.05f;
                        m_BG2.alpha += 0.05f;
                        m_BonusBG1.alpha -= 0.05f;
                        m_BonusBG2.alpha -= 0.05f;
                        if(Timer==30)
                        {
                            SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngBgm, 0);
                        }
                        if (Timer == 120)
                        {
                            m_NewFreeSpin.gameObject.SetActive(false);
                            m_BG1.alpha = 1f;
                            m_BG2.alpha = 1f;
                            m_BonusBG1.alpha = 0;
                            m_BonusBG2.alpha = 0;
                            m_BonusEffectEnd.SetActive(false);
                            InBonus = false;
                            // The win banner appears only when something was won.
                            // RunScoreAfterFlash is called either way and leads to ScoreRunEnd
                            // through the onRunScoreEnd callback registered in Start.
                            if (m_GameControl.scoreValue > 0)
                            {
                                m_WinShow.FadeIn(5, m_GameControl.scoreValue, null);
                            }
                            m_GameControl.RunScoreAfterFlash(false);
                        }
                    }
                }
                else
                {
                    // Without a bonus, the final score display starts at frame 1 of OVER. Timer
                    // keeps counting until ScoreRunEnd changes the state.
                    if (Timer == 1)
                    {
                        InBonus = false;
                        if (m_GameControl.scoreValue > 0)
                        {
                            m_WinShow.FadeIn(5, m_GameControl.scoreValue, null);
                        }
                        m_GameControl.RunScoreAfterFlash(false);
                    }
                }
            }
        }

        /// <summary>
        /// Called by the bonus animation when it ends. The free game logo and second effect are
        /// shown only on first entry; during a retrigger the logo is hidden.
        /// </summary>
        private void BonusAnimEnd()
        {
            SetBonusIcon(m_GameData.m_RoundDataList[m_iRoundCount].m_bIsBonus);
            m_BonusEffect1.SetActive(true);
            if (!InBonus)
            {
                SoundMgr.m_Instance.StopMusic(0);
                m_BonusEffect2.SetActive(true);
                m_FreeGameLogo.SetActive(true);
            }
            else
            {
                m_FreeGameLogo.SetActive(false);
            }
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgInto);
        }
        // Functions

        public override void gameInitialData(Byte[] data)
        {
            // Resets the machine for a new session. Bytes 1 and 2 hold the machine number, and
            // bytes 4 to 18 give the 15 starting icons in row-by-row order.
            m_NewFreeSpin.gameObject.SetActive(false);
            SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngBgm, 0);
            m_GameControl.reset();

            m_GameControl.machineNo = Communication.ServiceHardSocket.bytetoInt(data[1], data[2]);
            m_GameControl.setTxtWays("Lines", "20");
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            for (i = 0; i < 15; ++i)
            {
                m_SlotBar[i % 5].Init();
                m_SlotBar[i % 5].SetIcon((i - (i % 5)) / 5, data[i + 4]);
            }
            m_HistoricalInfo.init();
            m_WinShow.SetVisible(false);
            m_bRcvData = false;
        }

        /// <summary>
        /// Routes each packet by its first byte to the matching handler. Codes it does not handle
        /// are ignored.
        /// </summary>
        public override void NetworkHandle(ref Byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    recvBetReturn(ref data);
                    break;
                case 21:
                    recvBetFail(ref data);
                    break;
                case 183:
                    setHistoricalData(ref data);
                    break;
                case 184:
                    recvHistoricalData(ref data);
                    break;
                default: break;
            }

        }


        /// <summary>
        /// Replaces the round data for this spin and sets m_bRcvData, which START or the test loop
        /// is waiting for. The bet divided by 100 is passed to GameData along with the packet.
        /// </summary>
        private bool recvBetReturn(ref Byte[] data)
        {
            m_GameData = null;
            m_GameData = new GameData(data, m_GameControl.totalBetValue / 100);

            if (m_bTest)
            {
                // In test mode no ScoreRunEnd follows, so the server money value is applied here.
                Lobby.BasicInfo.Money = m_GameData.PlayerMoney_Server;
            }

            m_bRcvData = true;

            return true;
        }

        /// <summary>
        /// A rejected bet leaves only exit enabled. Play and bet stay disabled.
        /// </summary>
        private bool recvBetFail(ref Byte[] data)
        {
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(390), null, null, MsgBoxType.MsgBoxType_Ok);
            m_GameControl.setBtnPlayEnabled(false);
            m_GameControl.setBtnBetEnabled(false);
            m_GameControl.setBtnExitEnabled(true);
            return true;
        }

        /// <summary>
        /// Stops the music and clears animations and lines when leaving the game.
        /// </summary>
        public override void backToSelector()
        {
            SoundMgr.m_Instance.StopMusic(0);
            SetIconsStopAni();
            ResetLine();
        }


        //for historical
        private bool setHistoricalData(ref byte[] data)
        {
            // Passes the packet to the history panel. The offsets and length given here must match
            // the packet layout.
            m_HistoricalInfo.setNoBonusRounds(ref data, 2, 1);
            m_HistoricalInfo.setHistoricalData(ref data, 15);
            return true;
        }
        private bool recvHistoricalData(ref byte[] data)
        {
            m_HistoricalInfo.recvHistoricalData(ref data);
            return true;
        }

        /// <summary>
        /// The spin button has two roles. In NO_ACTION it starts a spin; during SET_DATA it stops
        /// the reels early with a shorter stop interval. Presses in any other state are ignored.
        /// </summary>
        public void OnClickSpin()
        {
            if (m_GameStatus == enuGameStatus.NO_ACTION)
            {
                // Offline play skips the money check. Online, a bet larger than the local money
                // shows a message and does nothing else.
                if (!OfflineMode && Lobby.BasicInfo.Money < m_GameControl.totalBetValue)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
                    return;
                }
                StopTick = 8;
                // Reels start before the bet reply arrives. START keeps them spinning until
                // recvBetReturn sets m_bRcvData.
                StartSlot();
                m_iRoundCount = 0;
                if (!OfflineMode)
                {
                    byte[] data = new byte[] { (byte)20, (byte)(m_GameControl.totalBetValue / 100) };
                    Lobby.ItemPanel.UseDockCard(ref data);
                    GameNetworkMgr.Current.send(data);
                    // Money is deducted locally at once. ScoreRunEnd later overwrites it with the
                    // server's value.
                    Lobby.BasicInfo.Money -= m_GameControl.totalBetValue;
                }
                m_bIsTurboMode = m_GameControl.IsTurbo();
                m_GameControl.setBtnBetEnabled(false);
                m_GameControl.setBtnExitEnabled(false);
                m_HistoricalInfo._bPlaying = true;
                m_WinShow.FadeOut(5, null);
            }
            else if (m_GameStatus == enuGameStatus.SET_DATA)
            {
                // Halving StopTick makes the column stops twice as fast after an early stop.
                StopTick = 4;
                StopSlot();
            }

        }

        /// <summary>
        /// Applies the current round's icons as reel targets and moves to SET_DATA. The play button
        /// becomes a stop button for that state.
        /// </summary>
        public void SetData()
        {
            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Stop);

            // A round index or icon count outside the expected range is logged and reported as an
            // error packet.
            if (m_iRoundCount >= m_GameData.m_RoundDataList.Count)
            {
                ErrorReport.SendDebugLog("MachineNO: " + m_GameControl.machineNo.ToString() + " , " + Uri.EscapeDataString(Lobby.BasicInfo.playerName) + " , " + XMain.instance.lobby.dateTime, "RoundCount Error", m_GameData.m_RcvData);
                XMain.instance.onErrorPacket();
            }
            else if (m_GameData.m_RoundDataList[m_iRoundCount].m_IconsData.Length > 15)
            {
                ErrorReport.SendDebugLog("MachineNO: " + m_GameControl.machineNo.ToString() + " , " + Uri.EscapeDataString(Lobby.BasicInfo.playerName) + " , " + XMain.instance.lobby.dateTime, "IconsData Length Error", m_GameData.m_RcvData);
                XMain.instance.onErrorPacket();
            }
            else
            {
                m_GameAni.setIconList(m_GameData.m_RoundDataList[m_iRoundCount].m_IconsData);
                // Each icon value must be 13 or less to be set as a target. Any other value is
                // logged and reported instead.
                for (i = 0; i < 15; i++)
                {
                    if (m_GameData.m_RoundDataList[m_iRoundCount].m_IconsData[i] <= (byte)(13))
                    {
                        m_SlotBar[i % 5].SetTarget((i - (i % 5)) / 5, m_GameData.m_RoundDataList[m_iRoundCount].m_IconsData[i]);
                    }
                    else
                    {
                        ErrorReport.SendDebugLog("MachineNO: " + m_GameControl.machineNo.ToString() + " , " + Uri.EscapeDataString(Lobby.BasicInfo.playerName) + " , " + XMain.instance.lobby.dateTime, "IconsData Index Error" + m_GameData.m_RoundDataList[m_iRoundCount].m_IconsData[i].ToString(), m_GameData.m_RcvData);
                        XMain.instance.onErrorPacket();
                    }
                }
            }
            
            // The state moves to SET_DATA on every path, including the error paths.
            m_GameStatus = enuGameStatus.SET_DATA;
            Timer = 0;
        }

        /// <summary>
        /// Starts the staggered stop from column 0 and disables the button so no second stop can be
        /// sent. During free spins it also moves the free spin widget down.
        /// </summary>
        public void StopSlot()
        {
            if (InBonus)
            {
                m_NewFreeSpin.SetMoveDown();
            }
            m_GameStatus = enuGameStatus.STOP;
            Timer = 0;
            m_GameControl.setBtnPlayEnabled(false);
            m_iStopColumn = 0;
        }

        /// <summary>
        /// Used for the first spin and for each following round. It clears the previous round's
        /// masks and lines before the reels restart in START.
        /// </summary>
        public void StartSlot()
        {
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngStart);
            m_GameStatus = enuGameStatus.START;
            Timer = 0;
            m_GameControl.setBtnPlayEnabled(false);
            SetIconsStopAni();
            ResetLine();
        }

        /// <summary>
        /// Plays the bonus run animation and dims every cell that is not a bonus cell.
        /// </summary>
        private void SetIconPlayBonus(bool[] data)
        {
            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgInto1);
            m_BonusAnim.StartRunShow(data, false);
            for (i = 0; i < 15; ++i)
            {
                if (data[i] == false)
                {
                    m_SlotBar[i % 5].SetMask((i - (i % 5)) / 5, 1f);
                }
            }
        }

        private void SetBonusIcon(bool[] data)
        {
            for (i = 0; i < 15; ++i)
            {
                if (data[i] == true)
                {
                    m_SlotBar[i % 5].SetBonus((i - (i % 5)) / 5);
                }
            }
        }

        /// <summary>
        /// For line or win animations, cells not part of the win are dimmed first. Expect
        /// animations pass false and leave every cell undimmed.
        /// </summary>
        private void SetIconsPlayAni(bool[] data, bool e_IsLine)
        {
            if (e_IsLine)
            {
                for (i = 0; i < 15; ++i)
                {
                    if (data[i] == false)
                    {
                        m_SlotBar[i % 5].SetMask((i - (i % 5)) / 5, 1f);
                    }
                }
            }
            m_GameAni.setAniPlay(data, e_IsLine);
        }
        /// <summary>
        /// Stops icon animations and removes the mask from all 15 cells.
        /// </summary>
        private void SetIconsStopAni()
        {
            m_GameAni.StopAni();
            for (i = 0; i < 15; ++i)
            {
                m_SlotBar[i % 5].SetMask((i - (i % 5)) / 5, 0f);
            }
        }

        private void SetLine()
        {

            // The sound tier depends on the number of winning lines: up to 2, up to 6, up to 10 or
            // up to 20. More than 20 plays no tier sound.
            if (m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count <= 2)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngLine1);
            }
            else if (m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count <= 6)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngLine2);
            }
            else if (m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count <= 10)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngLine3);
            }
            else if (m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count <= 20)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngLine4);
            }

            m_LineList.Clear();
            bool bNumber = false;
            // Points for listed line numbers appear at once. The rest are shown by LineFinish
            // after the line animation, and in either case a number sound plays if any point was
            // shown.
            for (i = 0; i < m_GameData.m_RoundDataList[m_iRoundCount].m_LineData.Count; i++)
            {
                m_iLineIndex = m_GameData.m_RoundDataList[m_iRoundCount].m_LineData[i].m_iLineIndex;
                m_LineList.Add(m_iLineIndex);
                if (m_LeftPointList.Contains(m_iLineIndex+1))
                {
                    m_LinePoint[m_iLineIndex].SetActive(true);
                    bNumber = true;
                }
            }
            m_LinesMgr.SetLine(m_LineList);
            if (bNumber)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngNumber);
            }
            // Counting step 1 waits until LineFinish sets this flag back.
            m_bIsLineAniFinish = false;
        }

        /// <summary>
        /// Swaps the two line background sprites between the bonus set and the normal set.
        /// </summary>
        private void SetLineBG(bool bonus)
        {
            if (bonus)
            {
                m_LineBG0.spriteName = "bgb_03";
                m_LineBG1.spriteName = "bgb_04";
            }
            else
            {
                m_LineBG0.spriteName = "bg_01a";
                m_LineBG1.spriteName = "bg_01b";
            }
        }

        /// <summary>
        /// Clears the stored line list, the drawn lines and every line point.
        /// </summary>
        private void ResetLine()
        {

            m_LineList.Clear();
            m_LinesMgr.ResetLines();
            for (i = 0; i < m_LinePoint.Length; i++)
            {
                m_LinePoint[i].SetActive(false);
            }
        }

        /// <summary>
        /// Called when the line animation ends. It shows the points skipped by SetLine, those whose
        /// one-based number is not in m_LeftPointList, and then releases counting step 1.
        /// </summary>
        private void LineFinish()
        {
            bool bNumber = false;
            for (i = 0; i < m_LineList.Count; i++)
            {
                if(m_LeftPointList.Contains(m_LineList[i]+1))
                {
                    continue;
                }
                    
                m_LinePoint[m_LineList[i]].SetActive(true);
                bNumber = true;
            }
            if (bNumber)
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngNumber);
            }
            m_bIsLineAniFinish = true;
        }

        /// <summary>
        /// End of a spin, called through onRunScoreEnd. It returns to NO_ACTION, records the
        /// history, clears the total and sends packet 23, then re-enables the controls.
        /// </summary>
        private void ScoreRunEnd()
        {
            m_GameStatus = enuGameStatus.NO_ACTION;
            m_HistoricalInfo.updateHistoricalData(m_GameData.m_hasBonus, m_GameControl.totalBetValue, m_GameData.GameScore_Server);
            m_iTotalWin = 0;
            GameNetworkMgr.Current.send(ServiceHardSocket.mergeArray(new byte[][] { new byte[] { 23 } }));
            if (!OfflineMode)
            {
                // Replaces the locally deducted money with the server's balance.
                Lobby.BasicInfo.Money = m_GameData.PlayerMoney_Server;
            }

            m_GameControl.setBtnPlayEnabled(true);
            m_GameControl.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            m_GameControl.setBtnBetEnabled(true);
            m_GameControl.setBtnExitEnabled(true);
            // With auto bet on, the next spin starts at once, because the state is already
            // NO_ACTION.
            if (m_GameControl.IsAutoBet(true))
                OnClickSpin();
        }
    }
}

/*
 * Runs the bonus feature as a frame-counted state machine driven from Update. SetBonus loads a
 * list of bonus rounds and sets the status to START, and the intro animation's end callback moves
 * it to SHOW. From there the status goes through ROLL, STOP and COUNTING once per round, then OVER
 * returns it to NO_ACTION. Each round is a list of cascade steps: COUNTING scores a step, explodes
 * its winning cells down into the next step's icons and repeats until a step scores nothing. One
 * Timer field counts frames within the current status and is reset at each transition, so every
 * delay here is in frames.
 */
using UnityEngine;
using System.Collections.Generic;
using Public;
using NewGameData;

namespace Evrolia
{
    public class BonusGame : MonoBehaviour
    {

        /// <summary>
        /// Phases in play order. ROLL, STOP and COUNTING repeat once per round, and NO_ACTION makes
        /// Update return at once.
        /// </summary>
        public enum enuBonusGameStatus
        {
            NO_ACTION,
            START,
            SHOW,
            ROLL,
            STOP,
            COUNTING,
            OVER
        }
        public enuBonusGameStatus m_enuBonusGameStatus = enuBonusGameStatus.NO_ACTION;

        public SlotMgr m_Slot;
        public GameAni m_GameAni;
        public TweenAlpha m_MsgInto;
        public FrameAni m_FrameAni;
        public ScoreMgr m_Score;
        public ParticleMgr m_ParticleEffect;
        public BonusRoundMgr m_BonusRound;
        public BounsAni m_BounsAni;
        /// <summary>
        /// Rounds to play, indexed by m_iRoundCount, with each entry's m_Round list walked by
        /// m_iBonusRoundIndex. SetBonus stores the caller's list object itself rather than a copy.
        /// </summary>
        private List<BonusRound> m_Bonus = new List<BonusRound>();
        /// <summary>
        /// Counts frames after the score count-up finishes: at 1 the score starts moving, and at 10
        /// the particles fly and the count returns to 0.
        /// </summary>
        private int m_iParticleTick = 0;
        /// <summary>
        /// False while waiting for the count-up. True once the particles are sent, after which the
        /// step waits for the score move to finish.
        /// </summary>
        private bool m_bIsScoreMove = false;

        public CGameControlMgr m_GameControl;

        public TweenAlpha m_MsgGameOver;

        /// <summary>
        /// Sub-step of COUNTING: 0 waits for the reels to stop, 1 shows and scores the current
        /// cascade step, 2 explodes into the next step, 3 pauses before the next round, and 4 shows
        /// the next round's banner.
        /// </summary>
        private int m_iCountingStep = -1;
        public ComboMgr m_Combo;


        //程式
        private int Timer;
        /// <summary>
        /// Index into m_Bonus of the round being played. Reaching m_Bonus.Count ends the bonus.
        /// </summary>
        private int m_iRoundCount;
        /// <summary>
        /// Cascade step within the current round. Step 2 reads the entry after it, so every step
        /// with a positive score needs a following entry.
        /// </summary>
        private int m_iBonusRoundIndex;
        /// <summary>
        /// Zero stops all reels in one frame. Otherwise it is the interval between column stops,
        /// copied from SlotStopTick by SetBonus.
        /// </summary>
        private int m_iStopTick = 0;      // 停輪tick
        private int m_iStopColumn = 0;    // 停輪column
        /// <summary>
        /// Shared loop index reused by every loop in this class.
        /// </summary>
        private int i;

        public delegate void VoidDelegate();
        public VoidDelegate onBonusEnd;
        public VoidDelegate onIconsBack;

        public UISprite[] m_BG;
        public UISprite[] m_BonusBG;

        public GameObject m_IntoEffect;
        public GameObject m_FireEffect;
        public GameObject m_RoundEffect;
        public GameObject m_GameOverEffect;
        public GameObject m_3DFire;

        public BonusIconBase m_BonusIconBase;
        /// <summary>
        /// Per-cell alpha for the extra-base overlays, one entry per grid cell. Cells not rewritten
        /// in a step keep their last value.
        /// </summary>
        private float[] m_BaseAlpha = new float[15];
        private float[] m_IconsAlpha = new float[15];
        private float m_fTempAlpha = 0;

        /// <summary>
        /// Passed to the intro show started in START.
        /// </summary>
        private bool[] m_BonusIcons = new bool[15];
        /// <summary>
        /// Set at SHOW frame 240 and cleared at OVER frame 180. While it is set, Update calls
        /// PlayThunderSound on every frame.
        /// </summary>
        private bool m_bIsPlayThunderSound = false;
        /// <summary>
        /// Interval used between column stops whenever SetBonus receives a positive stopTick.
        /// </summary>
        public int SlotStopTick = 0;
        private int SoundTick = 0;
        /// <summary>
        /// m_iP is the number of frames until the next thunder check, and m_iP2 is the roll that
        /// decides whether the thunder sounds.
        /// </summary>
        private int m_iP = 0;
        private int m_iP2 = 0;

        /// <summary>
        /// COUNTING step 1 waits for the score count-up only after Timer passes this value.
        /// </summary>
        private int m_ScoreParticleTick = 90;
        
        /// <summary>
        /// Hides the intro, fire, round and game-over effects so the phases below can turn them on.
        /// It also hooks the intro animation's end to BonusAniEnd, the only way out of START.
        /// </summary>
        void Start()
        {
            // Offline play is paced at 30 frames a second, so the frame-counted delays below
            // become fixed times; for example, 60 ticks take two seconds.
            if (GameRoot.OfflineMode)
            {
                QualitySettings.vSyncCount = 2;           // 垂直同步等級                
                Application.targetFrameRate = 30;         // 限制偵率在每秒 30 fps
            }

            m_MsgInto.gameObject.SetActive(false);
            m_MsgGameOver.gameObject.SetActive(false);
            m_FireEffect.SetActive(false);
            m_IntoEffect.SetActive(false);
            m_RoundEffect.SetActive(false);
            m_GameOverEffect.SetActive(false);
            m_3DFire.SetActive(false);
            m_BounsAni.onAnimEnd = BonusAniEnd;
        }

        // Update is called once per frame
        void Update()
        {
            if (m_enuBonusGameStatus == enuBonusGameStatus.NO_ACTION)
            {
                return;
            }

            // Waits 60 frames, then stops the base game's win animation and starts the intro show.
            // The status stays START until BounsAni calls BonusAniEnd.
            if (m_enuBonusGameStatus == enuBonusGameStatus.START)
            {
                Timer++;
                if (Timer == 60)
                {
                    m_GameAni.StopAni();
                    m_BounsAni.StartRunShow(m_BonusIcons);
                }
            }
            else if (m_enuBonusGameStatus == enuBonusGameStatus.SHOW)
            {
                Timer++;
                // Frame 1 stops the base music, plays the intro sound and raises the bonus
                // backgrounds to the bonus depths for the cross-fade.
                if (Timer == 1)
                {
                    SoundMgr.m_Instance.StopMusic(0);
                    
                    SoundMgr.m_Instance.PlaySound(17);
                    
                    m_BonusBG[0].depth = (int)eUIPanelDepth.Bonus_Background;
                    m_BonusBG[1].depth = (int)eUIPanelDepth.Bonus_Background;
                    m_BonusBG[2].depth = (int)eUIPanelDepth.BonusLight;
                    
                    m_IntoEffect.SetActive(true);
                }
                else if (Timer == 30)
                {
                    // Frame 30 fades the intro message in over one second and turns on the fire
                    // effects. They stay on until OVER frame 120.
                    m_MsgInto.gameObject.SetActive(true);

                    m_MsgInto.from = 0;
                    m_MsgInto.to = 1;

                    m_MsgInto.duration = 1;
                    m_MsgInto.ResetToBeginning();
                    m_MsgInto.PlayForward();
                    
                    m_3DFire.SetActive(true);
                    m_FireEffect.SetActive(true);
                }
                else if ((Timer > 120) && (Timer <= 330))
                {
                    // Frames 121 to 330 add 0.01 per frame to each bonus background's alpha, 1.2
                    // in total by frame 240, where the values are then set outright.
                    for (i = 0; i < m_BonusBG.Length; i++)
                    {
                        m_BonusBG[i].alpha += 0.01f;
                    }
                    
                    if (Timer == 180)
                    {
                        // Frame 180 fades the intro message back out over two seconds.
                        m_MsgInto.from = 1;
                        m_MsgInto.to = 0;

                        m_MsgInto.duration = 2;
                        m_MsgInto.ResetToBeginning();
                        m_MsgInto.PlayForward();
                    }
                    else if (Timer == 240)
                    {
                        // m_BG is indexed with m_BonusBG.Length, so both arrays need the same
                        // length, and each needs at least three sprites for the depth writes.
                        for (i = 0; i < m_BonusBG.Length; i++)
                        {
                            m_BG[i].alpha = 0;
                            m_BonusBG[i].alpha = 1;
                        }
                        
                        // Clears the win masks, switches the reels to bonus icons, lowers the
                        // backgrounds again, and starts the bonus music, the thunder and the first
                        // banner. The banner shows m_iRoundCount + 1, which is 1 here.
                        m_FrameAni.CloseMask();
                        m_Slot.SetIconsBonus();

                        m_MsgInto.gameObject.SetActive(false);
                        m_IntoEffect.SetActive(false);

                        m_BonusBG[0].depth = -1;
                        m_BonusBG[1].depth = -1;

                        m_BonusBG[2].depth = (int)eUIPanelDepth.NoShow;
                        
                        SoundMgr.m_Instance.PlayMusic(1, 0);
                        
                        m_BounsAni.StopItemsAni();
                        m_bIsPlayThunderSound = true;
                        
                        m_RoundEffect.SetActive(true);
                        m_BonusRound.SetStart(m_iRoundCount + 1);
                    }
                    else if (Timer == 330)
                    {
                        // Timer is reset so ROLL's frame-1 work runs on the next Update.
                        m_enuBonusGameStatus = enuBonusGameStatus.ROLL;
                        Timer = 0;
                    }
                }
            }
            else if (m_enuBonusGameStatus == enuBonusGameStatus.ROLL)
            {
                Timer++;
                if (Timer == 1)
                {
                    // Frame 1 spins the reels with the step's filler icons and sets where they
                    // land. When this step scores, the explode target is also set from the next
                    // step up front.
                    m_Slot.SetRandomIcons(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IconsList.ToArray());
                    m_Slot.Play(true);
                    
                    if (m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_iScore > 0)
                        m_Slot.SetExplodeTarget(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IsLines, m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex + 1].m_Icons, m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex + 1].m_ExtraBase);

                    m_Slot.SetTarget(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_Icons, m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_ExtraBase);
                    // Reset after the reads above, so each round's cascade starts at its first
                    // step.
                    m_iBonusRoundIndex = 0;

                    SoundMgr.m_Instance.PlaySound((int)eMSKSound.ENV_BG_RESPIN_ROLL);
                    SoundMgr.m_Instance.PlayMusic((int)eMSKSound.MUSIC_BG_REEL, 1);
                    // The round banner fades out while the reels spin.
                    m_BonusRound.SetAlphaFadeOut();
                }
                else if (Timer == 15)
                {
                    m_RoundEffect.SetActive(false);
                }
                else if (Timer == 90)
                {
                    // Frame 90 clears the banner and starts stopping reels from column 0.
                    m_BonusRound.SetEnd();
                    m_enuBonusGameStatus = enuBonusGameStatus.STOP;
                    m_iStopColumn = 0;
                    Timer = 0;
                }
            }
            else if (m_enuBonusGameStatus == enuBonusGameStatus.STOP)
            {
                // Columns stop one at a time: a column stops when Timer equals m_iStopTick, and
                // the next frame moves to the next column and restarts Timer. With m_iStopTick 10,
                // the first column stops on the 11th frame and each later one 11 frames after the
                // previous.
                if (m_iStopTick > 0)
                {
                    if (Timer == m_iStopTick)
                    {
                        m_Slot.m_BarList[m_iStopColumn].SetStop();
                    }
                    else if (Timer > m_iStopTick)
                    {
                        m_iStopColumn++;
                        Timer = 0;
                        // Five columns are assumed. After the last one stops, the music stops and
                        // COUNTING waits for the reels to settle.
                        if (m_iStopColumn == 5)
                        {
                            Timer = 0;
                            SoundMgr.m_Instance.StopMusic(1);
                            m_enuBonusGameStatus = enuBonusGameStatus.COUNTING;
                            m_iCountingStep = 0;
                            return;
                        }
                    }
                }
                else
                {
                    // With no interval, every bar is told to stop in the same frame.
                    SoundMgr.m_Instance.StopMusic(1);
                    for (i = 0; i < m_Slot.m_BarList.Count; i++)
                    {
                        m_Slot.m_BarList[i].SetStop();
                    }
                    m_enuBonusGameStatus = enuBonusGameStatus.COUNTING;
                    m_iCountingStep = 0;
                    Timer = 0;
                    return;
                }
                Timer++;
            }
            else if (m_enuBonusGameStatus == enuBonusGameStatus.COUNTING)
            {
                if (m_iCountingStep == 0)
                {
                    // Step 0 waits until all five bars report NO_ACTION, so scoring starts only
                    // once the reels are at rest.
                    if ((m_Slot.m_BarList[0].m_enuStatus != Bar.enuStatus.NO_ACTION) ||
                        (m_Slot.m_BarList[1].m_enuStatus != Bar.enuStatus.NO_ACTION) ||
                        (m_Slot.m_BarList[2].m_enuStatus != Bar.enuStatus.NO_ACTION) ||
                        (m_Slot.m_BarList[3].m_enuStatus != Bar.enuStatus.NO_ACTION) ||
                        (m_Slot.m_BarList[4].m_enuStatus != Bar.enuStatus.NO_ACTION))
                    {
                        return;
                    }
                    
                    m_iCountingStep = 1;
                    Timer = 0;
                }
                else if (m_iCountingStep == 1)
                {
                    Timer++;
                    
                    // A positive score means this step has wins. A zero score ends the round's
                    // cascade.
                    if (m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_iScore > 0)
                    {
                        if (Timer == 1)
                        {
                            // Frame 1 plays win animations and frames on the winning cells
                            // (m_IsLines). It also starts the base pop for winning cells whose
                            // extra base is above 1.
                            m_GameAni.setIconList(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_Icons);
                            m_GameAni.setAniPlay(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IsLines);
                            m_FrameAni.SetMask(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IsLines);
                            m_FrameAni.SetFrameLoopAni(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IsLines);
                            SoundMgr.m_Instance.PlaySound((int)eMSKSound.WIN_DIAMOND1);
                            m_bIsScoreMove = false;
                            // For a cell with extra base above 1, the overlay alpha is 0 when it
                            // wins, so it is hidden while BonusIconBase animates it, and 1
                            // otherwise. Cells with base 1 or below keep their old value.
                            for (i = 0; i < 15; i++)
                            {
                                if (m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IsLines[i] && m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_ExtraBase[i] > 1)
                                {
                                    m_BaseAlpha[i] = 0;
                                }
                                else if (m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_ExtraBase[i] > 1)
                                {
                                    m_BaseAlpha[i] = 1;
                                }
                            }
                            m_Slot.SetBaseAlpha(m_BaseAlpha);
                            m_BonusIconBase.SetBaseAni(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IsLines, m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_ExtraBase);
                        }
                        else if (Timer == 30)
                        {
                            // Frame 30 starts the count-up. The big-win sound plays when the step
                            // pays more than ten times the total bet, e.g. 1100 against a bet of
                            // 100.
                            if (m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_iScore > m_GameControl.totalBetValue * 10)
                                SoundMgr.m_Instance.PlaySound((int)eMSKSound.SFX_COUNT_BIG_WIN);
                            else
                                SoundMgr.m_Instance.PlaySound((int)eMSKSound.SFX_COUNT_WIN);

                            m_Score.SetScore(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_iScore);
                            m_ParticleEffect.PlayParticle(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_iScore);
                            m_Score.StartShow();

                            // The combo shows the 1-based cascade step, so the second cascade of a
                            // round shows 2.
                            m_Combo.SetNumber(m_iBonusRoundIndex + 1, true);
                            
                            // A score above 500 waits until frame 91 before the payout moves; any
                            // other score waits until frame 76.
                            if (m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_iScore > 500)
                                m_ScoreParticleTick = 90;
                            else
                                m_ScoreParticleTick = 75;
                        }
                        else if (Timer == 45)
                        {
                            // Frame 45 fades out the base pops that were started at frame 1.
                            m_BonusIconBase.SetBaseAlphaAni();
                        }
                        else if (Timer == 60)
                        {
                            // Frame 60 resets the overlays to 1 for every cell with extra base
                            // above 1 and 0 elsewhere, then stops all base pops.
                            for (i = 0; i < 15; i++)
                            {
                                if (m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_ExtraBase[i] > 1)
                                {
                                    m_BaseAlpha[i] = 1;
                                }
                                else
                                {
                                    m_BaseAlpha[i] = 0;
                                }
                            }
                            m_Slot.SetBaseAlpha(m_BaseAlpha);
                            m_BonusIconBase.StopBaseAni();
                        }
                        else if (Timer > m_ScoreParticleTick)
                        {
                            // After the count-up ends, the next frame starts the score move and
                            // the combo. Nine frames later the particles fly and m_bIsScoreMove is
                            // set.
                            if (!m_bIsScoreMove)
                            {
                                if (m_Score.IsRunOver_Add())
                                {
                                    m_iParticleTick++;
                                    if (m_iParticleTick == 1)
                                    {
                                        m_Score.SetScoreMove();
                                        m_Combo.SetPlay();
                                    }
                                    else if (m_iParticleTick == 10)
                                    {
                                        m_ParticleEffect.MoveToTarget();
                                        m_bIsScoreMove = true;
                                        m_iParticleTick = 0;
                                    }
                                }
                            }
                            else if (m_Score.IsRunOver_Move())
                            {
                                // Once the score has arrived, the win display is cleared and the
                                // step's score is added to scoreValue, the only place this
                                // happens, once per scoring step.
                                m_Score.Reset();
                                m_GameAni.StopAni();
                                m_FrameAni.CloseMask();
                                m_ParticleEffect.Reset();
                                m_GameControl.scoreValue += m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_iScore;
                                m_iCountingStep = 2;
                                Timer = 0;
                            }
                        }
                    }
                    else
                    {
                        // A non-scoring step ends the round: the cascade index resets and the slot
                        // is forced idle before the pause in step 3.
                        m_iCountingStep = 3;
                        m_iBonusRoundIndex = 0;
                        m_Slot.m_enuStatus = SlotMgr.enuStatus.NO_ACTION;
                        Timer = 0;
                    }
                }
                else if (m_iCountingStep == 2)
                {
                    Timer++;
                    if (Timer == 1)
                    {
                        // Step 2 explodes the winning cells and drops in the next step's icons and
                        // extra bases, so m_Round[index + 1] must exist. After frame 15 it polls
                        // the slot until it goes idle, then scores that next step.
                        m_Slot.SetExplodeTarget(m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex].m_IsLines, m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex + 1].m_Icons, m_Bonus[m_iRoundCount].m_Round[m_iBonusRoundIndex + 1].m_ExtraBase);
                        m_Slot.StartExplodeDown(5, 3);
                        SoundMgr.m_Instance.PlaySound((int)eMSKSound.ENV_RESPIN_DIDIDONG);
                        m_Combo.Reset();
                    }
                    else if (Timer > 15)
                    {
                        if (m_Slot.m_enuStatus == SlotMgr.enuStatus.NO_ACTION)
                        {
                            m_iBonusRoundIndex++;
                            Timer = 0;
                            m_iCountingStep = 1;
                        }
                    }
                }
                else if (m_iCountingStep == 3)
                {
                    Timer++;
                    // Step 3 waits 30 frames, then goes to step 4 for the next round, or to OVER
                    // once every round has been played.
                    if (Timer == 30)
                    {
                        m_iRoundCount++;
                        if (m_iRoundCount < m_Bonus.Count)
                        {
                            m_iCountingStep = 4;
                            Timer = 0;
                        }
                        else
                        {
                            m_enuBonusGameStatus = enuBonusGameStatus.OVER;
                            Timer = 0;
                        }
                    }
                }
                else if (m_iCountingStep == 4)
                {
                    Timer++;
                    if (Timer == 1)
                    {
                        // Step 4 shows the next round's 1-based number and re-enters ROLL after 90
                        // frames, without repeating SHOW.
                        m_RoundEffect.SetActive(true);
                        m_BonusRound.SetStart(m_iRoundCount + 1);
                    }
                    else if (Timer == 90)
                    {
                        m_enuBonusGameStatus = enuBonusGameStatus.ROLL;
                        Timer = 0;
                    }
                }
            }
            else if (m_enuBonusGameStatus == enuBonusGameStatus.OVER)
            {
                Timer++;
                if (Timer == 1)
                {
                    // Frame 1 stops the bonus music, plays the ending sound, raises the base
                    // backgrounds and tweens the game-over message's alpha from 0 to 2 over one
                    // second.
                    SoundMgr.m_Instance.StopMusic(0);

                    SoundMgr.m_Instance.PlaySound((int)eMSKSound.ENV_BG_RESPIN_OVER);

                    m_BG[0].depth = (int)eUIPanelDepth.Bonus_Background;
                    m_BG[1].depth = (int)eUIPanelDepth.Bonus_Background;
                    m_BG[2].depth = (int)eUIPanelDepth.BonusLight;
                    
                    m_MsgGameOver.gameObject.SetActive(true);

                    m_MsgGameOver.from = 0;
                    m_MsgGameOver.to = 2;

                    m_MsgGameOver.duration = 1;
                    m_MsgGameOver.ResetToBeginning();
                    m_MsgGameOver.PlayForward();
                    
                    m_GameOverEffect.SetActive(true);
                }
                else if (Timer > 31 && Timer <= 71)
                {
                    // Frames 32 to 71 add 0.025 per frame to the base backgrounds, 1.0 over the 40
                    // frames. Frame 71 then sets the final alphas, hides the reel icons and calls
                    // onIconsBack while they are at alpha 0.
                    for (i = 0; i < m_BG.Length; i++)
                    {
                        m_BG[i].alpha += 0.025f;
                    }
                    
                    if (Timer == 71)
                    {
                        m_BG[0].depth = -1;
                        m_BG[1].depth = -1;
                        m_BG[2].depth = (int)eUIPanelDepth.NoShow;

                        for (i = 0; i < m_BG.Length; i++)
                        {
                            m_BG[i].alpha = 1;
                            m_BonusBG[i].alpha = 0;
                        }

                        m_fTempAlpha = 0;
                        for (i = 0; i < m_IconsAlpha.Length; i++)
                        {
                            m_IconsAlpha[i] = m_fTempAlpha;
                        }

                        m_Slot.SetAlpha(m_IconsAlpha);

                        if (onIconsBack != null)
                        {
                            onIconsBack();
                        }
                    }
                }
                else if (Timer > 95 && Timer <= 180)
                {
                    // Frames 96 to 134 raise the icon alpha by 0.025 per frame, reaching 0.975
                    // after 39 frames. Frame 180 sets it to 1.
                    if (Timer < 135)
                    {
                        m_fTempAlpha += 0.025f;
                        for (i = 0; i < m_IconsAlpha.Length; i++)
                        {
                            m_IconsAlpha[i] = m_fTempAlpha;
                        }

                        m_Slot.SetAlpha(m_IconsAlpha);
                    }

                    if (Timer == 120)
                    {
                        // Frame 120 fades the message out over two seconds and turns off the fire
                        // and game-over effects.
                        m_MsgGameOver.from = 1;
                        m_MsgGameOver.to = 0;

                        m_MsgGameOver.duration = 2;
                        m_MsgGameOver.ResetToBeginning();
                        m_MsgGameOver.PlayForward();
                        
                        m_3DFire.SetActive(false);
                        m_FireEffect.SetActive(false);
                        m_GameOverEffect.SetActive(false);
                    }
                    else if (Timer == 180)
                    {
                        // Frame 180 restores full icon alpha, calls onBonusEnd, stops the thunder
                        // and returns to NO_ACTION.
                        m_fTempAlpha = 1;
                        for (i = 0; i < m_IconsAlpha.Length; i++)
                        {
                            m_IconsAlpha[i] = m_fTempAlpha;
                        }

                        m_Slot.SetAlpha(m_IconsAlpha);
                        m_MsgGameOver.gameObject.SetActive(false);

                        if (onBonusEnd != null)
                        {
                            onBonusEnd();
                        }

                        m_bIsPlayThunderSound = false;
                        m_enuBonusGameStatus = enuBonusGameStatus.NO_ACTION;
                        Timer = 0;
                    }
                }
            }

            // Runs on every frame while the flag is set, whatever the status.
            if (m_bIsPlayThunderSound)
                PlayThunderSound();
        }

        /// <summary>
        /// Loads the rounds and enters START with Timer at 0. A positive stopTick only switches on
        /// staggered stopping; the interval itself comes from SlotStopTick. The thunder schedule
        /// restarts with a first delay of 0 to 29 frames.
        /// </summary>
        public void SetBonus(List<BonusRound> bonus,bool[] bonusIcons, int stopTick)
        {
            m_Bonus.Clear();
            m_Bonus = bonus;
            m_BonusIcons = bonusIcons;
            m_iRoundCount = 0;

            m_iStopTick = stopTick;
            if (m_iStopTick > 0)
                m_iStopTick = SlotStopTick;
            else
                m_iStopTick = 0;

            m_enuBonusGameStatus = enuBonusGameStatus.START;
            Timer = 0;

            m_iP = Random.Range(0, 30);
            SoundTick = 0;
        }

        /// <summary>
        /// Called by BounsAni when the intro animation ends, moving START to SHOW.
        /// </summary>
        void BonusAniEnd()
        {
            m_enuBonusGameStatus = enuBonusGameStatus.SHOW;
            Timer = 0;
        }

        /// <summary>
        /// Counts frames up to m_iP. The first delay, set by SetBonus, is below 30, so m_iP2 is 1
        /// and the thunder always plays. Later delays of 120 to 149 frames play it only when the
        /// roll from 0 to 99 is below 50, about half the time.
        /// </summary>
        void PlayThunderSound()
        {
            SoundTick++;
            if (SoundTick == m_iP)
            {
                if (m_iP < 30)
                    m_iP2 = 1;
                else
                    m_iP2 = Random.Range(0, 100);
                if (m_iP2 < 50)
                {
                    SoundMgr.m_Instance.PlaySound((int)eMSKSound.ENV_BG_RESPIN_THUNDER);
                }
                m_iP = Random.Range(120, 150);
                SoundTick = 0;
            }
        }
    }
}

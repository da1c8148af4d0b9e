/*
 * Animates one reel cell with two stacked sprites: the icon on show and the one just above it.
 * They scroll downward and swap each time the shown icon passes a full icon height. The owner
 * calls UpdateRun every frame, and a state field takes the cell from RUN through READYSTOP, a
 * damped bounce, to SHOW, where blink, glow and star effects tick. Speed climbs to a cap and, once
 * stopping begins, falls to a floor. Steps are counted only after SetResult, and slowdown starts a
 * fixed number of steps before the landing step. After the bounce, the cell reports its ID through
 * the callback registered by SetCallBack.
 */
using UnityEngine;

namespace Game03
{
    // 表現の最小單位
    public class FruitUnit
        : MonoBehaviour
    {      
        // 轉動結束時的回調方法
        public delegate void EndCallBack(int index);

        /// <summary>
        /// IDLE does nothing, RUN scrolls, READYSTOP bounces the landed icon, and SHOW only runs
        /// effects. The field starts at IDLE, only StartRun sets RUN, and Reset leaves it
        /// unchanged.
        /// </summary>
        public enum STATE
        {
            IDLE = 0,
            RUN,
            READYSTOP,
            SHOW
        }
        
        // Unity side
        public string m_sIconName = "fr";                   // 預設檔名
        public float m_fIconHeight = 160f;                  // icon高度
        /// <summary>
        /// Steps between the start of slowdown and landing. Automatic slowdown begins at
        /// m_nStopCount minus this value, and Stop schedules the landing this many steps ahead.
        /// </summary>
        public int m_nLastStopCount = 2;                    // 移動以慢速移動次數為單位
        /// <summary>
        /// Each frame, speed rises by m_fSpeedUp up to m_fMaxSpeed, or once stopping falls by
        /// m_fSpeedDown to m_fMinSpeed. Distance per frame is speed times m_fMoveDistance, e.g. 50
        /// × 1.5 = 75 at full speed and 20 × 1.5 = 30 at the floor.
        /// </summary>
        public float m_fSpeedUp                             // 移動方式為等速等加速度等加速度等速
            = 1f;
        public float m_fSpeedDown
            = 10f;
        public float m_fMaxSpeed
            = 50f;
        public float m_fMinSpeed
            = 20f;
        public float m_fMoveDistance
            = 1.5f;

        // Program side
        private const int   MAX_ICON_NUMBER = 12;
        private STATE       m_State;
        /// <summary>
        /// The icon on show. Its position is tracked in tPos and written to the transform at the
        /// end of each RUN frame.
        /// </summary>
        private Icon        m_Current;
        /// <summary>
        /// Kept one icon height above m_Current; its sprite becomes m_Current's at every swap.
        /// </summary>
        private Icon        m_Next;
        private EndCallBack m_EndCallBack;                  // 回調方法

        /// <summary>
        /// Passed back to the end callback; playStopSound uses it to pick the stop-button group.
        /// </summary>
        private int         m_nUnitID;                       
        private int         m_nDestinationIndex;            // 該滾輪最終停止的位置.
        public float        m_fIconInitPosY;                // icon頂部位置
        private float       m_fSpeed;                       // 目前每一幀所走的路程

        /// <summary>
        /// This frame's move, m_fMoveDistance times m_fSpeed.
        /// </summary>
        private float       m_fDisplacements;               
        private int         m_nMovingCount;                 // 移動次數，-1下一個位置的厘子會與當前位置完全重合
        private int         m_nStopCount;                   // 要停止的位置，必定-1

        // Unity side
        private UISprite                        m_sprCurrentIcon;
        private UISprite                        m_sprBackLight;
        private GameObject                      m_BackLightEffect;
        private UISprite                        m_sprBackLightEffect;
        private UISprite                        m_sprStar;
        private Transform                       m_transStar;
        /// <summary>
        /// Index last queued into m_Next, not the one on show. Random picks reject it so that an
        /// icon never follows itself.
        /// </summary>
        private int                             m_nCurrentIndex;

        // Program side
        private Vector3                         m_vStarRotate
            = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Frames spent in READYSTOP; the landing sound plays on the first.
        /// </summary>
        private int                             m_nSoundTimes;
        /// <summary>
        /// Bounce amplitude, put back to 6 after each landing.
        /// </summary>
        private float                           m_fCurrentSpeed
            = 6f;
        /// <summary>
        /// Factor applied to the amplitude every bounce frame.
        /// </summary>
        public float                            m_fDec
            = 0.8f;        
        /// <summary>
        /// Together with m_bRandomBar, chooses the pool of random icons while spinning; Reset
        /// clears both.
        /// </summary>
        private bool                            m_bRandom7;
        private bool                            m_bRandomBar;
        /// <summary>
        /// The effect flags and counters below advance only in the SHOW state.
        /// </summary>
        private bool                            m_bShing;
        private int                             m_nShingTime;
        private bool                            m_bShowTwoTimes;
        private int                             m_nShowTwoTime;
        private bool                            m_bRotatingStar;
        /// <summary>
        /// True once slowdown has begun, either through Stop or by reaching the slowdown step; it
        /// does not mean the icon has settled.
        /// </summary>
        public bool                             m_bStoped;
        private TweenAlpha                      m_tweenAlphaBackLight;
        /// <summary>
        /// While false, steps are not counted, so a common run keeps spinning until SetResult.
        /// </summary>
        private bool                            m_bRecvResult;        // 已收到server結果
        private int                             m_nRandom;            // 過過度隨機亂數
        /// <summary>
        /// Cosine phase of the bounce in radians, advanced by 1.5 each frame.
        /// </summary>
        private float                           m_fStopDegree;  // 震盪結束值

        /// <summary>
        /// Landing index; FruitMachine reads it to judge the result.
        /// </summary>
        public int DestinationIndex
        {
            get
            {
                return m_nDestinationIndex;
            }
            set
            {
                m_nDestinationIndex = value;
            }
        }
        /// <summary>
        /// Requires child objects CurrentIcon, NextIcon, BackLight, BackLightEffect and Star. The
        /// glow, effect and star start hidden, and the effect object starts inactive.
        /// </summary>
        private void Awake()
        {
            m_sprCurrentIcon        = transform.FindChild("CurrentIcon").GetComponent<UISprite>();
            m_Current               = new Icon(m_sprCurrentIcon.gameObject);
            GameObject goNext       = gameObject.transform.FindChild("NextIcon").gameObject;
            m_Next                  = new Icon(goNext);

            m_sprBackLight          = transform.FindChild("BackLight").GetComponent<UISprite>();
            m_sprBackLight.alpha    = 0;

            m_BackLightEffect       = gameObject.transform.FindChild("BackLightEffect").gameObject;
            m_sprBackLightEffect    = m_BackLightEffect.GetComponent<UISprite>();
            m_sprBackLightEffect.alpha = 0;
            m_BackLightEffect.SetActive(false);

            m_sprStar               = transform.FindChild("Star").GetComponent<UISprite>();
            m_transStar             = m_sprStar.transform;
            m_sprStar.alpha         = 0;

            // The TweenAlpha must sit on the BackLightEffect object; Shine replays it.
            m_tweenAlphaBackLight   = m_BackLightEffect.GetComponent<TweenAlpha>();
        }
        
        public void SetCurrent(int i)
        {
            // Changes only the shown sprite, e.g. 3 gives "fr3" with the default prefix. Position,
            // state and destination are untouched.
            m_Current.tSprite.spriteName = m_sIconName + i;
        }

        // 結果返回設定此fruit unit結束位置與結束時間
        public void SetResult(int destination, int stopTime)
        {
            // Turns on step counting and fixes the landing. The cell lands after stopTime counted
            // steps, with slowdown from stopTime minus m_nLastStopCount, e.g. 60 slows at 58.
            m_bRecvResult           = true;
            m_nDestinationIndex     = destination;
            m_nStopCount            = stopTime;
        }

        // 呼叫此方法開始一般轉動
        public void StartCommonRun()
        {            
            // Integer Random.Range excludes its maximum, so the first queued icon is between 1 and
            // 11.
            m_nRandom                           = Random.Range(1, MAX_ICON_NUMBER);
            m_Next.tSprite.spriteName           = m_sIconName + m_nRandom;
            m_bRecvResult                       = false;
            // A stop step of 999, with counting off, keeps the cell spinning until a result
            // arrives.
            m_nStopCount                        = 999;
            StartRun();
        }        
        
        // random7 - status
        public void StartRandom7(int _destination, int _stopTime)
        {
            m_bRandom7                          = true;
            // Redraws from 0 to 10 until the value is 0, 9 or 10 and differs from m_nCurrentIndex.
            // With three allowed values, the loop always ends.
            m_nRandom                           = Random.Range(0, 11);
            while (m_nRandom == m_nCurrentIndex
                || (m_nRandom != 9 && m_nRandom != 10 && m_nRandom != 0))
            {
                m_nRandom                       = Random.Range(0, 11);
            }
            m_Next.tSprite.spriteName           = m_sIconName + m_nRandom;
            StartRun();
            // Calling SetResult after StartRun leaves m_nMovingCount at zero with counting on, so
            // steps count from the first frame.
            SetResult(_destination, _stopTime);
        }

        // randombar - status
        public void StartRandomBar(int _destination, int _stopTime)
        {
            m_bRandomBar                        = true;
            // Range(6, 9) yields 6 to 8, so the redraw loop only rejects a repeat of
            // m_nCurrentIndex.
            m_nRandom                           = Random.Range(6, 9);
            while (m_nRandom == m_nCurrentIndex
                || (m_nRandom != 6 && m_nRandom != 7 && m_nRandom != 8) )
            {
                m_nRandom                       = Random.Range(6, 9);
            }
            m_Next.tSprite.spriteName           = m_sIconName + m_nRandom;
            StartRun();
            SetResult(_destination, _stopTime);
        }

        private void StartRun()
        {
            m_bStoped                           = false;
            m_nMovingCount                      = 0;
            m_State                             = STATE.RUN;
        }

        // 驅動
        public void UpdateRun()
        {
            switch (m_State)
            {
                case STATE.IDLE:
                    {
                        break;
                    }
                case STATE.RUN:
                    {
                        // 速度控制
                        if (!m_bStoped)
                        {
                            // Before stopping, speed grows by m_fSpeedUp per frame; from 0 it
                            // takes 50 frames to reach 50. Once stopping, it drops by 10 per frame
                            // through 40 and 30 to 20, then holds there.
                            if (m_fSpeed < m_fMaxSpeed)
                            {
                                m_fSpeed            += m_fSpeedUp;
                            }
                            else
                            {
                                m_fSpeed            = m_fMaxSpeed;
                            }
                        }
                        else
                        {
                            if (m_fSpeed > m_fMinSpeed)
                            {
                                m_fSpeed            -= m_fSpeedDown;
                            }
                            else
                            {
                                m_fSpeed            = m_fMinSpeed;
                            }
                        }

                        // 判定已達預定次數，則啟動旋轉中止
                        if (m_nMovingCount == m_nStopCount - m_nLastStopCount && !m_bStoped)
                        {
                            // With the default m_nLastStopCount, automatic slowdown begins two
                            // steps before the stop step; after that, Stop has no effect.
                            m_bStoped               = true;
                        }

                        // 移動量
                        m_fDisplacements            = m_fMoveDistance * m_fSpeed;
                        
                        // 還沒到某一次數，結束的話的而且移動到位
                        if (m_nMovingCount < m_nStopCount)
                        {
                            // move to next position
                            if (m_Current.tPos.y - m_fDisplacements < -m_fIconHeight)
                            {
                                          
                                // 計算移動次數
                                if (m_bRecvResult)
                                    ++m_nMovingCount;

                                // Swap step: both sprites move down, then m_Current takes m_Next's
                                // place and m_Next goes one height above. E.g. with current at
                                // -100, next at 60 and a move of 75, -175 passes -160, so current
                                // becomes -15 and next 145, keeping the picture continuous.
                                m_Current.tPos.y    -= m_fDisplacements;
                                m_Next.tPos.y       -= m_fDisplacements;

                                m_Current.tPos.y    = m_Next.tPos.y;
                                m_Next.tPos.y       = m_Current.tPos.y + m_fIconHeight;

                                m_Current.tSprite.spriteName
                                                    = m_Next.tSprite.spriteName;                                
                                
                                // Before the stop step, m_Next gets a random icon. At the stop
                                // step it gets the destination, which the next swap brings into
                                // view.
                                if (m_nMovingCount < m_nStopCount)
                                {
                                    if (m_bRandomBar)
                                    {
                                        // Bar mode draws 0, 6, 7 or 8 while spinning, rejecting a
                                        // repeat of the last queued index.
                                        m_nRandom   = Random.Range(0, 9);
                                        while (m_nRandom == m_nCurrentIndex
                                            || (m_nRandom != 6 && m_nRandom != 7 && m_nRandom != 8 && m_nRandom != 0) )
                                        {
                                            m_nRandom = Random.Range(0, 9);
                                        }
                                        m_nCurrentIndex = m_nRandom;
                                        m_Next.tSprite.spriteName = m_sIconName + m_nCurrentIndex;
                                    }
                                    else if (m_bRandom7)
                                    {
                                        // 7 mode draws 0, 9 or 10, rejecting a repeat.
                                        m_nRandom   = Random.Range(0, 11);
                                        while (m_nRandom == m_nCurrentIndex
                                            || (m_nRandom != 9 && m_nRandom != 10 && m_nRandom != 0) )
                                        {
                                            m_nRandom = Random.Range(0, 11);
                                        }
                                        m_nCurrentIndex = m_nRandom;
                                        m_Next.tSprite.spriteName = m_sIconName + m_nCurrentIndex;
                                    }
                                    else
                                    {
                                        // Common mode draws from 1 to 11, rejecting a repeat.
                                        m_nRandom   = Random.Range(1, MAX_ICON_NUMBER);
                                        while (m_nRandom == m_nCurrentIndex)
                                        {
                                            m_nRandom = Random.Range(1, MAX_ICON_NUMBER);
                                        }
                                        m_nCurrentIndex = m_nRandom;
                                        m_Next.tSprite.spriteName = m_sIconName + m_nCurrentIndex;
                                    }
                                }
                                else
                                {
                                    // m_nCurrentIndex is left at the last random pick, so the next
                                    // spin's repeat check compares against that.
                                    m_Next.tSprite.spriteName = m_sIconName + m_nDestinationIndex;
                                }                                
                            }                            
                            else
                            {
                                m_Current.tPos.y    -= m_fDisplacements;
                                m_Next.tPos.y       -= m_fDisplacements;
                            }
                        }
                        // stop at destination with extra negative offset
                        else if (m_Current.tPos.y - m_fDisplacements < -m_fIconHeight)
                        {
                            // Final swap: m_Next moves 20 less than this frame's distance, then
                            // becomes m_Current, which now shows the destination, and control
                            // passes to the bounce.
                            m_Next.tPos.y           -= m_fDisplacements - 20f;

                            m_Current.tPos.y        = m_Next.tPos.y;
                            // m_Next is parked one height above zero, the rest position the bounce
                            // swings around.
                            m_Next.tPos.y           = 0f + m_fIconHeight;

                            m_Current.tSprite.spriteName
                                                    = m_Next.tSprite.spriteName;

                            m_State                 = STATE.READYSTOP;
                        }
                        else
                        {
                            m_Current.tPos.y        -= m_fDisplacements;
                            m_Next.tPos.y           -= m_fDisplacements;
                        }

                        m_Current.tTrans.localPosition
                                                    = m_Current.tPos;
                        m_Next.tTrans.localPosition
                                                    = m_Next.tPos;
                        
                        break;
                    }
                case STATE.READYSTOP:
                    {
                        // y = a * e^(-fDec * t)t從1->n         
                        
                        m_fCurrentSpeed             *= m_fDec;
                        // y = amplitude × cos(phase), with the amplitude starting at 6 and
                        // shrinking by 0.8 per frame: 4.8, then 3.84 × cos 1.5 ≈ 0.27, then 3.07 ×
                        // cos 3 ≈ -3.04. The bounce ends when the amplitude drops below 0.5, after
                        // 12 frames, since 6 × 0.8^12 ≈ 0.41.
                        m_Current.tPos.y            = m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);
                        m_Current.tTrans.localPosition
                                                    = m_Current.tPos;
                        m_fStopDegree               += 1.5f;     //tuning

                        ++m_nSoundTimes;

                        if (m_nSoundTimes == 1)
                        {
                            playStopSound();
                        }
                        
                        // 判定滾輪已移動到定點
                        if (m_fCurrentSpeed < 0.5)
                        {
                            // The amplitude is below 0.5, so |y| < 1 and truncation always settles
                            // the icon at 0. m_Next is then re-stacked and the bounce values
                            // restored for the next spin.
                            m_Current.tPos.y        = (int)m_Current.tPos.y;
                            m_Current.tTrans.localPosition
                                                    = m_Current.tPos;

                            m_Next.tPos.y           = m_Current.tPos.y + m_fIconHeight;
                            m_Next.tTrans.localPosition
                                                    = m_Next.tPos;

                            m_fStopDegree           = 0;
                            m_fCurrentSpeed         = 6f;
                            m_nSoundTimes           = 0;

                            if (m_EndCallBack != null)
                            {
                                // The callback fires before the state becomes SHOW; effects it
                                // starts on this cell begin ticking the following frame.
                                m_EndCallBack(m_nUnitID);
                            }

                            m_State                 = STATE.SHOW;
                        }
                        break;
                    }
                case STATE.SHOW:
                    {
                        if (m_bShowTwoTimes)
                        {
                            ++m_nShowTwoTime;

                            // Blinks the shown icon twice: hidden at frames 15 and 25, visible at
                            // 20 and 30, and then the blink ends.
                            if (m_nShowTwoTime == 15)
                                m_sprCurrentIcon.alpha = 0;
                            else if (m_nShowTwoTime == 20)
                                m_sprCurrentIcon.alpha = 1;
                            else if (m_nShowTwoTime == 25)
                                m_sprCurrentIcon.alpha = 0;
                            else if (m_nShowTwoTime == 30)
                            {
                                m_sprCurrentIcon.alpha = 1;
                                m_nShowTwoTime = 0;
                                m_bShowTwoTimes = false;
                            }
                        }

                        if (m_bShing)
                        {                            
                            ++m_nShingTime;
                            // The glow effect switches off after 320 frames in SHOW.
                            if (m_nShingTime == 320)
                            {                                
                                m_nShingTime        = 0;
                                m_bShing            = false; 
                                m_BackLightEffect.SetActive(false);                                
                            }
                        }

                        if (m_bRotatingStar)
                        {                            
                            // The star turns 3 degrees per frame until Darken.
                            m_vStarRotate.z         -= 3;
                            m_transStar.localRotation
                                                    = Quaternion.Euler(m_vStarRotate);
                        }
                        break;
                    }
            }
        }

        // 設定回調方法
        public void SetCallBack(EndCallBack _endCallBack, int unitID)
        {
            // FruitMachine.Awake calls this once per unit, with the unit's array index.
            m_EndCallBack = _endCallBack;
            m_nUnitID = unitID;
        }

        public void Shine()
        {            
            Brighten();

            // Restarts the glow timer even if already glowing and replays the tween from 0 to 1.
            m_tweenAlphaBackLight.from = 0;
            m_tweenAlphaBackLight.to = 1;
            m_tweenAlphaBackLight.PlayForward();
            m_BackLightEffect.SetActive(true);
            m_nShingTime = 0;
            m_bShing = true;           
        }

        public void ShineTwoTimes()
        {            
            // Ignored while a blink is running, so repeated calls do not restart it.
            if (!m_bShowTwoTimes)
            {
                m_nShowTwoTime = 0;
                m_bShowTwoTimes = true;
            }
        }

        public void Darken()
        {
            m_sprBackLight.alpha = 0;
            m_sprStar.alpha = 0;
            // Also halts the star spin; the angle is kept until RoatingStar resets it.
            m_bRotatingStar = false;
        }

        public void Brighten()
        {
            m_sprBackLight.alpha = 1;
        }

        public void RoatingStar()
        {
            Brighten();
            m_sprStar.alpha = 1;
            // Each call restarts the star from zero rotation.
            m_transStar.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            m_bRotatingStar = true;
        }

        // UI stop button
        public void Stop()
        {
            // Acts once per spin, while running: slowdown starts now and landing is set
            // m_nLastStopCount steps ahead, e.g. at step 30 the destination lands at step 32.
            if (m_State == STATE.RUN && !m_bStoped)
            {
                m_bStoped = true;
                m_nStopCount = m_nMovingCount + m_nLastStopCount;
            }
        }

        // 初始化
        public void Reset()
        {            
            // Clears effects, speed and mode flags, but not the state, step counts, destination or
            // result flag; the start methods set those.
            m_BackLightEffect.SetActive(false);
            m_sprBackLightEffect.alpha = 0;
                      
            m_fSpeed = 0;            
            m_bStoped = false;
            m_bShing = false;
            m_bShowTwoTimes = false;
            m_bRandom7 = false;
            m_bRandomBar = false;
            m_sprCurrentIcon.alpha = 1;
            Darken();
        }

        public bool IsStoped()
        {
            // Reports that stopping has begun, not that the icon has settled.
            return m_bStoped;
        }

        private void playStopSound()
        {
            if (Game03Center.GetInstance != null && Game03Center.GetInstance.m_bIsServerMode)
            {
                // Units 0-2, 3-5 and 6-8 match the StopLine1, StopLine2 and StopLine3 buttons. The
                // landing sound plays only in server mode, and is skipped when that group's button
                // or stop-all was clicked or when the destination is 0.
                if (m_nUnitID == 0 || m_nUnitID == 1 || m_nUnitID == 2)
                {
                    if (!Game03Center.GetInstance.m_bStopLine1Click && !Game03Center.GetInstance.m_bStopAllClick && m_nDestinationIndex != 0)
                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.NG_STOP), false);
                }
                else if (m_nUnitID == 3 || m_nUnitID == 4 || m_nUnitID == 5)
                {
                    if (!Game03Center.GetInstance.m_bStopLine2Click && !Game03Center.GetInstance.m_bStopAllClick && m_nDestinationIndex != 0)
                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.NG_STOP), false);
                }
                else if (m_nUnitID == 6 || m_nUnitID == 7 || m_nUnitID == 8)
                {
                    if (!Game03Center.GetInstance.m_bStopLine3Click && !Game03Center.GetInstance.m_bStopAllClick && m_nDestinationIndex != 0)
                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.NG_STOP), false);
                }
            }
        }

        /// <summary>
        /// Holds a sprite object's parts. tPos is a Vector3 copy, so edits must be written back to
        /// tTrans.localPosition, as UpdateRun does.
        /// </summary>
        public class Icon
        {
            public GameObject tObj;
            public UISprite tSprite;
            public Transform tTrans;
            public Vector3 tPos;

            public Icon(GameObject go)
            {
                tObj                        = go;
                tSprite                     = tObj.GetComponent<UISprite>();
                tTrans                      = tObj.transform;

                tPos                        = tObj.transform.localPosition;                
            }            
        }
    }
}

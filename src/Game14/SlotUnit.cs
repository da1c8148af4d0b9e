/*
 * Drives one slot cell through a per-frame state machine. SetPoint binds a CPointData and can show
 * its icon at once. AddLevel and PlayLine raise the point's level and play a grow animation, and a
 * level-4 cell sits in WaitToBoom until it reports to m_Mother. PlayBoom then shatters it back to
 * Idle. Update ticks the sprite animations, refreshes the wild sprite and runs the current state's
 * handler, while SetState zeroes m_iTickTime and sets up visuals on entry. The RunSlot region
 * hides the cell while the m_RunSlot reel spins and shows it again in OnStopEnd.
 */
using UnityEngine;

namespace Game14
{
    public class CSlotUnit : MonoBehaviour
    {
        /// <summary>
        /// Normal has no handler in Update, so a cell stays there until a public method moves it
        /// on.
        /// </summary>
        public enum enuState
        {
            Idle = 0,
            AddLevel,
            Normal,
            Boom,
            WaitToBoom,
            FadeOut,
            RunSlot,
        }

        public CSpriteAni   m_PicSlotIcon;
        public CSpriteAni   m_PicLine;
        public CSpriteAni   m_PicGrow;
        public CSpriteAni   m_picShatter;
        public CSpriteAni   m_picBonus;

        public CSlotMgr     m_Mother;
        public CRunSlotUnit m_RunSlot;

        private enuState    m_eState;
        /// <summary>
        /// Frame number put into the non-wild icon sprite name; the grow animation counts it up to
        /// 15.
        /// </summary>
        private int         m_iFrameKey;
        /// <summary>
        /// Counter for the timed handlers; SetState zeroes it on every state change.
        /// </summary>
        private int         m_iTickTime;

        /// <summary>
        /// Set by SetPoint for the wild icon type; while true, UpdateWild overwrites the icon
        /// sprite every frame.
        /// </summary>
        private bool        m_bWild;

        private CPointData  _Point;

        [SerializeField]
        private UIWidget    m_Widget;

        /// <summary>
        /// Spin and ReSpin set this to 0 to hide the cell while the reel runs, and OnStopEnd sets
        /// it back to 1.
        /// </summary>
        public  float       _alpha
        {
            get { return m_Widget.alpha; }
            set { m_Widget.alpha = value; }
        }

        public void Reset()
        {
            SetState(enuState.Idle);
        }

        public bool IsIdle()
        {
            return m_eState == enuState.Idle;
        }

        public bool IsNormal()
        {
            return m_eState == enuState.Normal;
        }

        /// <summary>
        /// bNORunSlot skips resetting the reel icon, and bNormal shows the icon at once at its last
        /// frame in the Normal state.
        /// </summary>
        public void SetPoint(CPointData point, bool bNormal = false, bool bNORunSlot = false)
        {
            _Point  = point;

            if(!bNORunSlot)
            {
                // The reel index is iconType + bonusType * 8, so iconType 3 with bonusType 1 gives
                // 11; ReSpin and SetFinal use the same formula.
                m_RunSlot.ResetIcon(_Point.m_iconType + _Point.m_iBonusType * 8);
            }

            // Icon type 5 counts as wild when the bonus type is 2, otherwise icon type 6 does.
            if(_Point.m_iconType  == (_Point.m_iBonusType == 2 ? 5 : 6))
            {
                m_bWild = true;
            }
            else
            {
                m_bWild = false;
            }

            if(bNormal)
            {
                SetState(enuState.Normal);

                m_PicSlotIcon.alpha     = 1f;
                m_PicLine.alpha         = _Point.m_bLine ? 1 : 0;
                // The bonus badge is shown at full scale only for bonus type 1.
                m_picBonus.SetScale(_Point.m_iBonusType == 1 ? 1 : 0);

                m_iFrameKey = 15;

                if(m_bWild)
                {
                    m_PicSlotIcon.spriteName = "wild_" + m_Mother._sWildTick;
                }
                else 
                {
                    // Example: iconType 2 at frame 15 gives the prefix followed by "03_0015".
                    m_PicSlotIcon.spriteName = m_Mother.m_sPreName + (_Point.m_iconType + 1).ToString("D2") + "_" + m_iFrameKey.ToString("D4");
                }
            }
        }

        /// <summary>
        /// Returns false and changes nothing at level 4 or above. A bonus call jumps to level 3
        /// instead of adding one, so a point at level 3 reaches 4, and UpdateAddLevel then moves it
        /// to WaitToBoom.
        /// </summary>
        public bool AddLevel(bool bBonus = false)
        {
            if(_Point.m_iLevel >= 4)
            {
                return false;
            }

            if(bBonus)
            {
                _Point.m_iLevel = 3;
            }
            else
            {
                ++_Point.m_iLevel;
            }

            SetState(enuState.AddLevel);

            return true;
        }

        /// <summary>
        /// Acts only in Normal or WaitToBoom; it marks the line, fades the line sprite in if hidden
        /// and forces the level to 4.
        /// </summary>
        public void PlayLine()
        {
            if(m_eState != enuState.Normal && m_eState != enuState.WaitToBoom)
            {
                return;
            }

            _Point.m_bLine  = true;

            if(m_PicLine.alpha == 0)
            {
                // The line starts at double size and shrinks to 1 over 8 ticks; the AddLevel
                // branch in Update waits for scale 1, so the level animation follows the line
                // animation.
                m_PicLine.SetScale(2f);
                m_PicLine.PlayAlpha(0f, 1f, 8);
                m_PicLine.PlayScale(1f, 8);
            }

            if(_Point.m_iLevel == 4)
            {
                // SetState zeroes m_iTickTime, so calling this again during WaitToBoom restarts
                // the 11-frame wait.
                SetState(enuState.WaitToBoom);
            }
            else
            {
                _Point.m_iLevel = 4;
                // Because the level is already 4, SetState skips the icon pop, and UpdateAddLevel
                // ends in WaitToBoom.
                SetState(enuState.AddLevel);
            }
        }

        /// <summary>
        /// Passed in by PlayBoom; decides whether sound 8 plays at the moment the icon shatters.
        /// </summary>
        private bool m_bPlaySound_8 = true;
        public void PlayBoom(bool bSound)
        {
            // The level drops to 0 before the boom; Update then picks UpdateBoom or
            // UpdateBoomNoLine by the point's m_bLine.
            _Point.m_iLevel = 0;
            m_bPlaySound_8 = bSound;
            SetState(enuState.Boom);
        }

        public void FadeOut()
        {
            SetState(enuState.FadeOut);
        }

        /// <summary>
        /// Only clears the bonus type; no visuals change here.
        /// </summary>
        public void PlayBonus()
        {
            _Point.m_iBonusType = 0;
        }

        private void Update()
        {
            // Sprites tick before the state switch, so GetScale below reflects this frame's
            // animation step.
            m_PicLine.Tick();
            m_picBonus.Tick();
            m_PicSlotIcon.Tick();

            UpdateWild();

            switch(m_eState)
            {
                case enuState.AddLevel:
                    {
                        // Holds the level animation until the line sprite has shrunk back from the
                        // 2x start set in PlayLine.
                        if(m_PicLine.GetScale() == 1)
                        {
                            UpdateAddLevel();
                        }
                        break;
                    }
                case enuState.WaitToBoom:
                    {
                        UpdateWaitBoom();
                        break;
                    }
                case enuState.Boom:
                    {
                        if(_Point.m_bLine)
                        {
                            UpdateBoom();
                        }
                        else
                        {
                            UpdateBoomNoLine();
                        }
                        break;
                    }
                case enuState.FadeOut:
                    {
                        UpdateFadeOut();
                        break;
                    }
            }
        }

        private void SetState(enuState eState)
        {
            m_eState    = eState;
            m_iTickTime = 0;

            switch(m_eState)
            {
                case enuState.Idle:
                    {
                        m_PicSlotIcon.SetScale(1);
                        m_PicSlotIcon.alpha     = 0;
                        m_PicSlotIcon.spriteName= string.Empty;
                        m_PicGrow.alpha         = 0.0f;
                        m_picShatter.alpha      = 0.0f;
                        m_PicLine.alpha         = 0.0f;
                        m_PicLine.SetScale(1.0f);
                        m_iFrameKey             = 0;
                        m_picBonus.SetScale(0);
                        m_bWild                 = false;
                        
                        m_RunSlot._alpha = 0;
                        break;
                    }
                case enuState.AddLevel:
                    {
                        // bTick starts true so the first toggle in UpdateAddLevel makes it false
                        // and does work on the very first frame; after that the handler runs every
                        // second frame.
                        m_bAniFinish = false;
                        bTick        = true;
                        m_PicSlotIcon.alpha     = 1f;

                        //添加奖实物
                        if (_Point.m_iBonusType == 1 && m_picBonus.GetScale() == 0)
                        {
                            m_picBonus.PlayScale(1f, 10);
                        }

                        // At level 4 the icon keeps its current scale and sprite.
                        if(_Point.m_iLevel < 4)
                        {
                            m_PicSlotIcon.SetScale(0.0f);
                            m_PicSlotIcon.PlayScale(1.0f, 8);

                            if(!m_bWild)
                            {
                                // The icon restarts at frame "_0010". m_iFrameKey is not reset
                                // here: from Idle it is 0 and counts through 15 processed ticks,
                                // and from a Normal cell it is 15 and finishes on the first tick.
                                m_PicSlotIcon.spriteName    = m_Mother.m_sPreName + (_Point.m_iconType + 1).ToString("D2") + "_0010";
                            }

                            if(_Point.m_iBonusType == 2)
                            {
                                // Bonus type 2 starts counting from 6, so the animation takes 9
                                // processed ticks.
                                m_iFrameKey = 6;
                            }
                        }
                        break;
                    }
                    
                case enuState.Boom:
                    {
                        // bTick set so the boom handlers also do work on their first frame.
                        bTick = true;
                        m_PicGrow.spriteName    = string.Empty;
                        m_PicSlotIcon.SetScale(1);
                        break;
                    }
                case enuState.FadeOut:
                    {
                        // The fade lasts 10 ticks, but UpdateFadeOut waits 16 frames before
                        // returning to Idle.
                        m_PicSlotIcon.PlayAlpha(1.0f, 0.0f, 10);
                        m_PicSlotIcon.PlayScale(0.0f, 10);
                        if (_Point.m_iBonusType == 1)
                        {
                            _Point.m_iBonusType = 0;
                        }
                            //抽完奖目消失
                        break;
                    }
            }
        }

        bool m_bAniFinish = false;
        bool bTick;
        /// <summary>
        /// Works on every other frame. It advances m_iFrameKey until it clamps at 15, sets
        /// m_bAniFinish and then leaves for WaitToBoom at level 4 or Normal below it.
        /// </summary>
        private void UpdateAddLevel()
        {
            bTick = !bTick;
            if(bTick)
            {
                return;
            }

            if(!m_bAniFinish)
            {
                m_iFrameKey++;
                if (m_iFrameKey >= 15)
                {
                    m_iFrameKey = 15;
                    m_bAniFinish = true;
                }
            }
            

            if(!m_bWild)
            {
                // Frames below 10 keep the "_0010" sprite set when the state was entered.
                if (m_iFrameKey >= 10)
                {
                    m_PicSlotIcon.spriteName = m_Mother.m_sPreName + (_Point.m_iconType + 1).ToString("D2") + "_" + m_iFrameKey.ToString("D4");
                }
            }

            if(m_bAniFinish)
            {
                if(_Point.m_iLevel == 4)
                {
                    SetState(enuState.WaitToBoom);
                }
                else
                {
                    SetState(enuState.Normal);
                }
            } 
        }

        /// <summary>
        /// Counts processed ticks, one every other frame. Tick 0 starts a 1.2x icon scale, the grow
        /// glow and the line fade. Ticks 1 to 14 step "Grow_0001" to "Grow_0014". Tick 14 swaps to
        /// the shatter sprite, plays the sound, hides the line and calls OnBoomEnd. Ticks 16 to 24
        /// show "shatterA_0002" to "shatterA_0010", and tick 25 returns to Idle.
        /// </summary>
        private void UpdateBoom()
        {
            bTick = !bTick;
            if (bTick)
            {
                return;
            }

            if(m_iTickTime == 0)
            {
                m_PicSlotIcon.PlayScale(1.2f, 27);
                m_PicGrow.alpha = 1.0f;
                m_PicLine.PlayAlpha(1.0f, 0.5f, 27);
            }
            else if(m_iTickTime == 14)
            {
                if (m_bPlaySound_8)
                    m_Mother.m_Main.PlaySound(8);
                
                m_PicGrow.alpha     = 0.0f;
                m_PicSlotIcon.alpha = 0.0f;
                m_picShatter.alpha  = 1.0f;
				m_picShatter.spriteName = "shatterA_0001";
				m_picShatter.MakePixelPerfect();
				m_picShatter.SetScale(2.0f);

				m_PicLine.alpha     = 0.0f;

                m_Mother.OnBoomEnd();
            }
            else if(m_iTickTime == 25)
            {
                SetState(enuState.Idle);
                // m_bLine is cleared after the Idle reset, and the return keeps the new counter at
                // 0.
                _Point.m_bLine  = false;
                return;
            }

            ++m_iTickTime;
            if (m_iTickTime < 15)
            {
                m_PicGrow.spriteName = "Grow_" + (m_iTickTime).ToString("D4");
            }
            else if(m_iTickTime > 15 && m_iTickTime < 25)
            {
                m_picShatter.spriteName = "shatterA_" + (m_iTickTime - 14).ToString("D4");
            }
        }

        /// <summary>
        /// Shatter starts at tick 6, and the following ticks show "shatterB_0002" to
        /// "shatterB_0013". Unlike UpdateBoom, OnBoomEnd is called only when the cell returns to
        /// Idle at tick 19.
        /// </summary>
        private void UpdateBoomNoLine()
        {
            bTick = !bTick;
            if (bTick)
            {
                return;
            }
            
            if(m_iTickTime == 6)
            {
                if (m_bPlaySound_8)
                    m_Mother.m_Main.PlaySound(8);
				m_PicGrow.alpha = 0.0f;
				m_PicSlotIcon.alpha = 0.0f;
				m_picShatter.alpha = 1.0f;
				m_picShatter.spriteName = "shatterB_0001";
				m_picShatter.MakePixelPerfect();
				m_picShatter.SetScale(2.0f);
			}
			else if (m_iTickTime >= 19)
            {
                SetState(enuState.Idle);

                m_Mother.OnBoomEnd();
                }

            ++m_iTickTime;
            if(m_iTickTime > 7 )
            {
                m_picShatter.spriteName = "shatterB_" + (m_iTickTime - 6).ToString("D4");
            }
        }

        /// <summary>
        /// Counts every frame and returns to Idle on the 16th.
        /// </summary>
        private void UpdateFadeOut()
        {
            ++m_iTickTime;
            if(m_iTickTime >= 16)
            {
                SetState(enuState.Idle);
            }
        }

        /// <summary>
        /// Counts every frame and notifies m_Mother once, on the 11th frame; the counter keeps
        /// rising afterwards, so the notice does not repeat.
        /// </summary>
        private void UpdateWaitBoom()
        {
            ++m_iTickTime;
            if(m_iTickTime == 11)
            {
                // A lined point of bonus type 1 reports its bonus before the boom notice.
                if(_Point.m_bLine && _Point.m_iBonusType == 1)
                {
                    m_Mother.OnReadyToBonus();
                }
                m_Mother.OnReadyToBoom();
            }
        }

        private void UpdateWild()
        {
            // Every wild cell copies m_Mother's shared _sWildTick suffix each frame, so all wild
            // cells show the same frame.
            if(m_bWild)
            {
                m_PicSlotIcon.spriteName = "wild_" + m_Mother._sWildTick;
            }
        }

        #region RunSlot operate
        public void Spin()
        {
            _alpha = 0;

            m_RunSlot.Spin();
        }

        /// <summary>
        /// The level is forced to 3 before SetPoint. SetPoint, with bNormal true, shows the icon
        /// and resets the reel, and the reel then respins toward the same index.
        /// </summary>
        public void ReSpin(CPointData point)
        {
            _alpha = 0;
            point.m_iLevel = 3;
            SetPoint(point, true, false);

            m_RunSlot.ReSpin(point.m_iconType + point.m_iBonusType * 8);       
        }

        public void Stop()
        {
            // The final icon must reach the reel before it is told to stop.
            SetFinal();

            m_RunSlot.Stop();
        }

        /// <summary>
        /// Shows the cell, hides the reel, then passes the stop on to m_Mother.
        /// </summary>
        public void OnStopEnd()
        {
            _alpha = 1;
            m_RunSlot._alpha = 0;

            m_Mother.OnStopEnd();
        }

        public void SetFinal()
        {
            m_RunSlot.iFinalIcon = _Point.m_iconType + _Point.m_iBonusType * 8;
        }
        #endregion
    }
}

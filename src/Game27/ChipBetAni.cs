/*
 * Plays a short pop animation for one bet chip. play picks the chip sprite from the bet value,
 * moves the chip to the target and shows it, and Update then steps its scale once per frame until
 * the seventh frame ends the run. finished hides the chip, calls the caller's callback once with
 * the bet index, and hands the object back to the ChipBetAniMag that created it. That manager
 * calls init before any play.
 */
using UnityEngine;

namespace Game27
{
    public class ChipBetAni : MonoBehaviour 
    {
        public ChipBetAniMag m_Mother;
        public UISprite m_sprChip;
        public Transform m_transChip;

        private float m_fScaleXY;
        private bool m_bPlay;
        private int m_nTime;

        private ChipBetAniMag.voidFinished m_voidFinished;
        private int m_nBetIndex;

        /// <summary>
        /// Stores the owning pool and starts hidden and idle, so a new instance draws nothing until
        /// play is called.
        /// </summary>
        public void init(ChipBetAniMag mother)
        {
            m_Mother = mother;
            stop();
        }

        /// <summary>
        /// Timing counts frames, not seconds. Over frames one to six the scale goes 0.9, 0.95, 1.1,
        /// 0.98, 0.92, 0.9, so the pop lasts seven rendered frames whatever the frame rate.
        /// </summary>
        void Update()
        {
            if (m_bPlay)
            {
                ++m_nTime;
                

                if (m_nTime == 1)
                {
                    m_fScaleXY = 0.9f;
                }
                if (m_nTime == 2)
                {
                    m_fScaleXY = 0.95f;
                }
                else if (m_nTime == 3)
                {
                    m_fScaleXY = 1.1f;
                }
                else if (m_nTime == 4)
                {
                    m_fScaleXY = 0.98f;
                }
                else if(m_nTime == 5)
                {
                    m_fScaleXY = 0.92f;
                }
                else if(m_nTime == 6)
                {
                    m_fScaleXY = 0.9f;
                }
                else if (m_nTime == 7)
                {
                    // Frame seven ends the run, and the scale line below still runs afterwards
                    // with the last value, 0.9.
                    finished();
                }

                m_transChip.localScale = new Vector2(m_fScaleXY, m_fScaleXY);
            }
        }
        public void play(int betIndex, int chipValue, Vector3 target,ChipBetAniMag.voidFinished voidFished=null)
        {
            m_voidFinished = voidFished;
            m_nTime = 0;
            m_bPlay = true;
            m_fScaleXY = 0.9f;
            m_nBetIndex = betIndex;

            // Maps the value to one of six sprites by its position in the shared chip value table.
            // For example, a value equal to the third entry shows c3. A value that matches none of
            // the six leaves the previous sprite name in place.
            if (chipValue == m_Mother.m_Mother.m_Mother.m_Mother.m_nChipValue[0])
            {
                m_sprChip.spriteName = "c1";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_Mother.m_nChipValue[1])
            {
                m_sprChip.spriteName = "c2";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_Mother.m_nChipValue[2])
            {
                m_sprChip.spriteName = "c3";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_Mother.m_nChipValue[3])
            {
                m_sprChip.spriteName = "c4";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_Mother.m_nChipValue[4])
            {
                m_sprChip.spriteName = "c5";
            }
            else if (chipValue == m_Mother.m_Mother.m_Mother.m_Mother.m_nChipValue[5])
            {
                m_sprChip.spriteName = "c6";
            }
            
            m_transChip.localScale = new Vector2(m_fScaleXY, m_fScaleXY);
            m_transChip.position = target;
            m_sprChip.alpha = 1f;
        }

        public void stop()
        {
            m_nTime = 0;
            m_bPlay = false;
            m_sprChip.alpha = 0f;
        }

        public void finished()
        {
            // The m_bPlay guard means a second call does nothing. ChipBetAniMag.stopAll calls
            // finished on every instance, but only a chip that is still playing fires its callback
            // and returns to the pool, so no object is queued twice.
            if (m_bPlay)
            {
                stop();
                if (m_voidFinished != null)
                {
                    m_voidFinished(m_nBetIndex);
                    m_voidFinished = null;
                }
                m_Mother.recovery(gameObject);
            }            
        }
    }
}

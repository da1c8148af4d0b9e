/*
 * Toggles a chip button's highlight. play shows the effect object and hides the plain sprite, and
 * stop reverses that. Update counts frames so that a pending callback can run once, at least 30
 * frames after play.
 */
using UnityEngine;

namespace Game27
{
    public class ChipButtonAni : MonoBehaviour 
    {
        public GameObject m_goEffect;
        public UISprite m_sprChipInit;

        private int m_nTime;
        private bool m_bPlayChipAni;

        public delegate void voidFinished();

        private voidFinished m_finished;

        void Update()
        {
            if(m_bPlayChipAni)
            {
                ++m_nTime;
                // The effect keeps running past 30 frames. Only the pending callback is fired,
                // once, and then cleared.
                if(m_nTime >= 30)
                {
                    if(m_finished != null)
                    {
                        m_finished();
                        m_finished = null;
                    }
                }
            }
        }
        public void play()
        {
            m_finished = null;
            if(m_bPlayChipAni)
            {
                return;
            }
            m_goEffect.SetActive(true);
            m_sprChipInit.alpha = 0f;
            m_bPlayChipAni = true;
            m_nTime = 0; 
        }

        public void stop()
        {
            m_goEffect.SetActive(false);
            m_sprChipInit.alpha = 1f;
            m_bPlayChipAni = false;
            m_nTime = 0;
        }

        public void directReset()
        {
            stop();
            m_finished = null;
        }
        public void finisheReset()
        {
            // While the effect is playing, the reset is deferred until the 30-frame mark;
            // otherwise it happens now. A later play clears the deferred reset, because play
            // resets m_finished.
            if (m_bPlayChipAni)
            {
                m_finished = directReset;
            }
            else
            {
                directReset();
            }
        }

        public void directResetAndPlay()
        {
            directReset();
            play();
        }
    }
}

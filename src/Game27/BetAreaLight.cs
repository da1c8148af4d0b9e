/*
 * Runs a bouncing light chase over four sprites: while playing, every m_nDelay frames the lit
 * index moves one step, giving the order 0,1,2,3,2,1,0,1 and so on.
 */
using UnityEngine;

namespace Game27
{
    public class BetAreaLight : MonoBehaviour
    {
        public UISprite[] m_sprLights = new UISprite[4];

        private bool m_bPlay;
        /// <summary>
        /// Counted in frames, not seconds, so the step speed follows the frame rate.
        /// </summary>
        private int	m_nDelay = 20;
        private int m_nTime;

        private int m_nFrame;
        private bool m_bPositive = true;

        // Update is called once per frame
        void Update()
        {
            if (m_bPlay)
            {
                m_nTime++;
                if (m_nTime == m_nDelay)
                {
                    m_nTime = 0;

                    m_sprLights[m_nFrame].alpha = 0;
                    if (m_bPositive)
                        m_nFrame++;
                    else
                        m_nFrame--;

                    // Past either end the direction flips and the index lands one step back
                    // inside, so an end sprite is not lit twice in a row.
                    if (m_nFrame >= m_sprLights.Length)
                    {
                        m_bPositive = false;
                        m_nFrame = m_sprLights.Length-2;
                    }
                    else if (m_nFrame < 0)
                    {
                        m_bPositive = true;
                        m_nFrame = 1;
                    }

                    m_sprLights[m_nFrame].alpha = 1;
                }
            }
        }

        public void play()
        {
            m_bPlay = true;
            m_nTime = 0;
            m_nFrame = 0;
            m_bPositive = true;

            // play and stop use indices 0-3 directly, so m_sprLights needs four entries.
            m_sprLights[0].alpha = 1;
            m_sprLights[1].alpha = 0;
            m_sprLights[2].alpha = 0;
            m_sprLights[3].alpha = 0;
        }

        public void stop()
        {
            m_bPlay = false;
            m_nTime = 0;

            m_sprLights[0].alpha = 0;
            m_sprLights[1].alpha = 0;
            m_sprLights[2].alpha = 0;
            m_sprLights[3].alpha = 0;
        }
    }
}

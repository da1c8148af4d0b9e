/*
 * Runs a two-step effect from an outside per-frame tick. Play arms a counter, the first tick after
 * it shows and plays every Animation, the second does the same for every ParticleSystem, and later
 * ticks do nothing. Stop, also run at Start, hides both groups.
 */
using UnityEngine;

namespace Game29
{
    public class CBarFrame : MonoBehaviour
    {
        /// <summary>
        /// 發動閃迅時的動畫
        /// </summary>
        public Animation[] m_Ani;
        public ParticleSystem[] m_ParticleSystem;

        private bool IsPlay = false;
        /// <summary>
        /// Counts ticks since Play; only the values 1 and 2 trigger work.
        /// </summary>
        private int Timer = 0;
        private int i;

        // Use this for initialization
        void Start()
        {
            Stop();
        }

        /// <summary>
        /// 百搭閃迅動作
        /// </summary>
        public void tick()
        {
            if (IsPlay)
            {
                Timer++;

                // Example: Play then three ticks gives Timer 1 (animations), 2 (particles), 3
                // (nothing).
                if (Timer == 1) {
                    for (i = 0; i < m_Ani.Length; i++) {
                        m_Ani[i].gameObject.SetActive(true);
                        m_Ani[i].Play();
                    }
                }
                else if (Timer == 2) {
                    for (i = 0; i < m_ParticleSystem.Length; i++) {
                        m_ParticleSystem[i].gameObject.SetActive(true);
                        m_ParticleSystem[i].Play();
                    }
                }
            }
        }

        /// <summary>
        /// 暫停顯示百搭閃迅
        /// </summary>
        public void Stop()
        {
            IsPlay = false;
            for (i = 0; i < m_Ani.Length; i++)
            {
                m_Ani[i].Stop();
                m_Ani[i].gameObject.SetActive(false);
            }

            for (i = 0; i < m_ParticleSystem.Length; i++)
            {
                m_ParticleSystem[i].Stop();
                m_ParticleSystem[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 開始顯示百搭閃迅
        /// </summary>
        public void Play()
        {
            IsPlay = true;
            // Resetting Timer restarts the sequence but leaves shown objects active; call Stop
            // first to replay from hidden.
            Timer = 0;
        }
    }
}

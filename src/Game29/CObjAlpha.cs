/*
 * Fades one UIWidget in or out frame by frame. startAlpha waits m_iStopTick frames, then raises
 * alpha by m_fAlpha per frame up to 1 and calls WordFinish. EndAlpha starts at 1 and lowers alpha
 * by the same step to 0, with no delay and no callback.
 */
using UnityEngine;

namespace Game29
{
    public class CObjAlpha : MonoBehaviour
    {
        public delegate void Delegate();
        public Delegate WordFinish;
        public UIWidget m_Widget;
        int m_iTime = 0;
        bool m_bStart = false;
        bool m_bEnd = false;
        public int m_iStopTick;
        public float m_fAlpha;

        public void Reset()
        {
            // Cancels a fade-in only; a running fade-out keeps going.
            m_Widget.alpha = 0;
            m_bStart = false;
            m_iTime = 0;
        }

        public void startAlpha()
        {
            m_iTime = 0;
            m_Widget.alpha = 0f;
            m_bStart = true;
        }

        public void EndAlpha()
        {
            m_iTime = 0;
            m_Widget.alpha = 1f;
            m_bEnd = true;
        }

        public void ResetAlpha()
        {
            // ResetAlpha and noAlpha cancel a fade-out, leaving the widget hidden or fully shown
            // respectively, and leave any fade-in running.
            m_iTime = 0;
            m_Widget.alpha = 0f;
            m_bEnd = false;
        }

        public void noAlpha()
        {
            m_iTime = 0;
            m_Widget.alpha = 1f;
            m_bEnd = false;
        }

        void Update()
        {
            if (m_bStart == true)
            {
                m_iTime++;
                if (m_iTime >= m_iStopTick)
                {
                    // With m_fAlpha 0.05 the fade-in takes 20 frames after the delay.
                    m_Widget.alpha += m_fAlpha;
                    if (m_Widget.alpha >= 1f)
                    {
                        m_bStart = false;
                        m_Widget.alpha = 1f;
                        m_iTime = 0;

                        if (WordFinish != null)//OnShow
                        {
                            WordFinish();
                        }
                    }
                }
            }
            if (m_bEnd == true)
            {
                m_iTime++;

                m_Widget.alpha -= m_fAlpha;
                if (m_Widget.alpha <= 0f)
                {
                    m_bEnd = false;
                    m_Widget.alpha = 0f;
                    m_iTime = 0;
                }
            }
        }
    }
}

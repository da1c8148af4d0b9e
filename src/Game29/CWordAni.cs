/*
 * Fades a word sprite in and out, with an optional backdrop texture, and reports each finish
 * through WordFinish with the phase number. startGameOver shows the backdrop and fades in, calling
 * back with 1 at full alpha. startEnd fades out, calling back with 2 and then running Reset.
 */
using UnityEngine;

namespace Game29
{
    public class CWordAni : MonoBehaviour
    {
        public delegate void Delegate(int index);
        public Delegate WordFinish;
        public UITexture m_bg;
        public UISprite m_Sprite;
        int m_iTime = 0;
        bool m_bStart = false;
        bool m_bEnd = false;
        int istate = 0;

        public void Reset()
        {
            if(m_bg != null)
                m_bg.gameObject.SetActive(false);
            m_Sprite.alpha = 0;
            m_bStart = false;
            m_bEnd = false;
            m_iTime = 0;
            istate = 0;
        }

        public void startGameOver()
        {
            istate = 1;
            m_iTime = 0;
            if (m_bg != null)
                m_bg.gameObject.SetActive(true);
            m_Sprite.alpha = 0f;
            m_bStart = true;
        }

        public void startEnd()
        {
            istate = 2;
            m_iTime = 0;
            m_bEnd = true;
        }

        void Update()
        {
            if (m_bStart == true)
            {
                m_iTime++;
                // Both fades wait 10 frames and then step 0.03 per frame, so a full fade takes
                // about 34 more frames.
                if (m_iTime >= 10)
                {
                    m_Sprite.alpha += 0.03f;
                    if (m_Sprite.alpha >= 1f)
                    {
                        m_bStart = false;
                        m_Sprite.alpha = 1f;
                        m_iTime = 0;

                        if (WordFinish != null)//OnShow
                        {
                            WordFinish(istate);
                        }
                    }
                }
            }
            if(m_bEnd == true)
            {
                m_iTime++;

                if (m_iTime >= 10)
                {
                    m_Sprite.alpha -= 0.03f;
                    // Reaching zero with a subscriber calls back with phase 2; Reset then hides
                    // the backdrop and clears both flags and the phase.
                    if (m_Sprite.alpha <= 0f && WordFinish != null)//OnEnd
                    {
                        WordFinish(istate);
                        Reset();
                    }
                }
            }
        }
    }
}

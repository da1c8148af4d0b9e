/*
 * Steps a UISprite through numbered frames named m_strName plus a two-digit index, forwards or,
 * with m_bReversion, backwards. setPlay activates the object and shows the first frame; Update
 * then moves one frame every m_iDelayTick calls, wrapping when looping or else stopping and
 * raising m_funAniEnd.
 */
using UnityEngine;

namespace Dalnetia
{
    // Frame animation of one sprite: m_strName + frame(00), one frame every m_iDelayTick ticks
    public class CSpriteAni : MonoBehaviour
    {
        public string m_strName = "";
        public int m_iFrameCount = 1;
        public int m_iDelayTick = 2;
        public bool m_bLoop = false;
        // play backwards
        [HideInInspector]
        public bool m_bReversion = false;

        public event System.Action m_funAniEnd;

        private UISprite m_sprite;
        private bool m_bPlay = false;
        private int m_iFrame;
        private int m_iTick;

        void Awake()
        {
            m_sprite = GetComponent<UISprite>();
        }

        public void setPlay()
        {
            gameObject.SetActive(true);
            m_bPlay = true;
            m_iTick = 0;
            // Backwards play starts at the last frame: with 8 frames the first name ends in 07.
            m_iFrame = m_bReversion ? m_iFrameCount - 1 : 0;
            setFrame();
        }

        void Update()
        {
            if (!m_bPlay)
            {
                return;
            }
            m_iTick++;
            // With m_iDelayTick 2, the frame changes on every second Update.
            if (m_iTick < m_iDelayTick)
            {
                return;
            }
            m_iTick = 0;
            m_iFrame += m_bReversion ? -1 : 1;
            // Leaving the range at either end finishes a pass: a loop wraps, otherwise play stops
            // with the last shown frame left on screen.
            if (m_iFrame < 0 || m_iFrame >= m_iFrameCount)
            {
                if (m_bLoop)
                {
                    m_iFrame = m_bReversion ? m_iFrameCount - 1 : 0;
                }
                else
                {
                    m_bPlay = false;
                    if (m_funAniEnd != null)
                    {
                        m_funAniEnd();
                    }
                    return;
                }
            }
            setFrame();
        }

        void setFrame()
        {
            if (m_sprite != null)
            {
                m_sprite.spriteName = m_strName + m_iFrame.ToString("00");
            }
        }
    }
}

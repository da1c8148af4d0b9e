/*
 * Moves a flash sprite vertically across a bar and back to its start. Left bars sweep up 70 per
 * tick and right bars down 40 per tick, between limits just beyond ±360 around the manager's y.
 * init must run before play and tick.
 */
using UnityEngine;

namespace Dalnetia
{
    public class CWildFlash
    {
        UISprite m_sprite;
        Transform m_tm;
        bool m_bRight;
        bool m_bPlay;

        Vector2 m_v2Pos;
        float m_fBottomY;
        float m_fTopY;
        public CWildFlash(GameObject obj)
        {
            m_tm = obj.transform;
            m_sprite = obj.GetComponent<UISprite>();
            m_v2Pos = Vector2.zero;
        }

        public void init(float x, float y, int iWidth, bool bRight)
        {
            m_bRight = bRight;
            m_sprite.width = iWidth;
            // Half the sprite height puts both ends outside ±360. Height 200 and y 0 give 460 and
            // -460: a 14-tick left sweep and a 23-tick right one.
            m_fTopY = 360 + m_sprite.height * 0.5f - y;
            m_fBottomY = -360 - m_sprite.height * 0.5f - y;
            m_v2Pos.x = x;
            resetPos();
        }



        public void resetPos()
        {
            if (!m_bRight)
                m_v2Pos.y = m_fBottomY;
            else
                m_v2Pos.y = m_fTopY;
            m_tm.localPosition = m_v2Pos;
        }

        public void play()
        {
            m_bPlay = true;
        }


        public void tick()
        {
            if (!m_bPlay) return;
            if (!m_bRight)
            {
                m_v2Pos.y += 70;
                // The step crossing the limit is not drawn; the sprite jumps back to its start
                // instead.
                if (m_v2Pos.y >= m_fTopY)
                {
                    m_bPlay = false;
                    resetPos();
                    return;
                }
            }
            else
            {
                m_v2Pos.y -= 40;
                if (m_v2Pos.y <= m_fBottomY)
                {
                    m_bPlay = false;
                    resetPos();
                    return;
                }
            }
            m_tm.localPosition = m_v2Pos;
        }
    }
}

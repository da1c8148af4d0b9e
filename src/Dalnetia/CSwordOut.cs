/*
 * Animates one sword object. play rewinds it to the origin with a tick delay; each tick then
 * counts the delay down, shows the object, slides it right and hides it again.
 */
using UnityEngine;

namespace Dalnetia
{
    public class CSwordOut
    {
        private Transform m_tm;
        private GameObject m_go;
        private Vector2 m_v2Pos;
        private int m_iDelayTick;
        private bool m_bPlay;

        public CSwordOut(GameObject obj)
        {
            m_go = obj;
            m_tm = m_go.transform;
        }

        public void play(int iDelay)
        {
            m_v2Pos = Vector2.zero;
            m_tm.localPosition = m_v2Pos;
            m_iDelayTick = iDelay;
            m_bPlay = true;
        }

        public void tick()
        {
            if (!m_bPlay)
                return;

            if (m_iDelayTick > 0) {
                m_iDelayTick--;
                return;
            }
            else if (m_iDelayTick == 0) {
                m_go.SetActive(true);
                m_iDelayTick--;
            } 

            m_v2Pos.x += 1.5f;
            m_tm.localPosition = m_v2Pos;

            // At 1.5 per tick, x reaches 25.5 on the 17th moving tick, so the sword is visible for
            // 17 ticks before it stops.
            if (m_v2Pos.x >= 25.0f) {
                m_go.SetActive(false);
                m_bPlay = false;
            }
        }

    }
}

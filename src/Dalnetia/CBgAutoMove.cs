/*
 * Scrolls a UITexture sideways by moving its UV rectangle's x offset by m_fMove each frame: down
 * in UV when m_bToRight is set, up otherwise.
 */
using UnityEngine;

namespace Dalnetia
{
    public class CBgAutoMove : MonoBehaviour
    {
        public bool m_bToRight;
        public float m_fMove = 0.01f;

        private UITexture m_uitex;
        private Rect m_uvRect;

        private void Start()
        {
            m_uitex = GetComponent<UITexture>();
            m_uvRect = m_uitex.uvRect;
        }

        private void Update()
        {
            if (m_bToRight) {
                // Once the offset passes one whole texture width it jumps back by 1.0, keeping x
                // within about one unit of zero; with the default 0.01 step a cycle takes about
                // 100 frames.
                if (m_uitex.uvRect.x <= -1.0f)
                {
                    m_uvRect.x = m_uitex.uvRect.x + 1.0f;
                }
                else
                {
                    m_uvRect.x -= m_fMove;
                }
            }
            else {
                if (m_uitex.uvRect.x >= 1.0f)
                {
                    m_uvRect.x = m_uitex.uvRect.x - 1.0f;
                }
                else
                {
                    m_uvRect.x += m_fMove;
                }
            }

            m_uitex.uvRect = m_uvRect;
        }
    }
}

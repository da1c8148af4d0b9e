/*
 * Animates the lamps by explicit Tick calls rather than Update. initLight gathers the child
 * sprites and blanks them, Show picks a pattern and draws its first frame, and each Tick advances
 * a counter that redraws every m_iSpeed ticks. initLight must run first because the other methods
 * read the sprite array.
 */
using UnityEngine;

namespace Game30
{
    // The lamps around the ball plate (its UISprite children): 1 chase, 2 flash all, 3 bonus blink
    public class CLight : MonoBehaviour
    {
        public int m_iSpeed = 4;

        private UISprite[] m_Lights;
        private int m_iType;
        private int m_iCount;

        public void initLight()
        {
            m_Lights = GetComponentsInChildren<UISprite>(true);
            Hide();
        }

        public void Show(int type)
        {
            m_iType = type;
            m_iCount = 0;
            Tick();
        }

        public void Hide()
        {
            m_iType = 0;
            for (int i = 0; i < m_Lights.Length; i++)
            {
                m_Lights[i].alpha = 0f;
            }
        }

        public void Tick()
        {
            if (m_iType == 0)
            {
                return;
            }
            if (m_iCount % m_iSpeed == 0)
            {
                // With m_iSpeed 4, counts 0, 4 and 8 give steps 0, 1 and 2. Chase step 1 lights
                // lamps 1, 4, 7 and so on, and flash-all lights every lamp only on even steps.
                int step = m_iCount / m_iSpeed;
                for (int i = 0; i < m_Lights.Length; i++)
                {
                    bool on;
                    if (m_iType == 1)
                    {
                        on = i % 3 == step % 3;
                    }
                    else if (m_iType == 2)
                    {
                        on = step % 2 == 0;
                    }
                    else
                    {
                        on = i % 2 == step % 2;
                    }
                    m_Lights[i].alpha = on ? 1f : 0f;
                }
            }
            m_iCount++;
        }
    }
}

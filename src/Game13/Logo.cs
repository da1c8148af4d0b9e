/*
 * Animates three logo sprites through a pattern chosen at random, one step per rendered frame.
 * next hides all three and picks the pattern (m_nState) and, for patterns 0 and 1, whether the
 * logos blink or stay solid (m_nFlush). Pattern 0 shows logos 0, 1, 2 in turn for 20 frames each,
 * pattern 1 shows them in reverse order, and pattern 2 blinks all three together. When a cycle
 * reaches frame 60, Update calls next, so each cycle draws a fresh pattern.
 */
using UnityEngine;

namespace Game13
{
    public class Logo : MonoBehaviour
    {
        /// <summary>
        /// m_nState is the pattern (0-2), m_nTime is the frame count within the current cycle, and
        /// m_nFlush is 0 for solid display and 1 for blinking.
        /// </summary>
        int m_nState;
        int m_nTime;
        int m_nFlush;

        /// <summary>
        /// Index i is the child named Logo{i}, and the patterns address the logos by these indexes.
        /// </summary>
        UISprite[] m_sprLogos = new UISprite[3];

        void Awake() 
        {
            Transform gb = transform;

            for (int i = 0; i < m_sprLogos.Length; i++)
            {
                // Each Logo0..Logo2 child must exist and carry a UISprite, or Awake throws.
                m_sprLogos[i] = gb.FindChild(string.Format("Logo{0}", i)).gameObject.GetComponent<UISprite>();
            }

            // Picks the first pattern before the first Update, so all logos start hidden.
            next();
        }

        void next()
        {
            m_sprLogos[0].alpha = 0;
            m_sprLogos[1].alpha = 0;
            m_sprLogos[2].alpha = 0;

            m_nTime = 0;
            // The integer Random.Range excludes its maximum, so the state is 0, 1 or 2 and the
            // flush flag is 0 or 1.
            m_nState = UnityEngine.Random.Range(0,3);
            m_nFlush = UnityEngine.Random.Range(0,2);
        }

        /// <summary>
        /// m_nTime is incremented after the switch. When next resets it to 0 during a call, the
        /// next cycle therefore starts at 1; only the first cycle after Awake runs frame 0.
        /// </summary>
        void Update()
        {
            switch (m_nState)
            { 
                case 0:
                    if (m_nTime < 20)
                    {
                        if (m_nFlush == 0)
                        {
                            m_sprLogos[0].alpha = 1;
                        }
                        else
                        {
                            // Blinking toggles the current logo every fifth frame. Starting at
                            // frame 0 it is on at 0, off at 5, on at 10 and off at 15. Later
                            // cycles start at 1, so the first toggle is at 5: on at 5, off at 10,
                            // on at 15. Each logo enters its band at alpha 0, because next and the
                            // other bands keep it at 0.
                            if (m_nTime % 5 == 0)
                            {
                                if (m_sprLogos[0].alpha == 0)
                                {
                                    m_sprLogos[0].alpha = 1;
                                }
                                else
                                {
                                    m_sprLogos[0].alpha = 0;
                                }
                            }
                        }
                        // The two other logos are forced to 0 on every frame of the band, so only
                        // the current logo can be visible.
                        m_sprLogos[1].alpha = 0;
                        m_sprLogos[2].alpha = 0;
                    }
                    else if (m_nTime < 40)
                    {
                        if (m_nFlush == 0)
                        {
                            m_sprLogos[1].alpha = 1;
                        }
                        else
                        {
                            if (m_nTime % 5 == 0)
                            {
                                if (m_sprLogos[1].alpha == 0)
                                {
                                    m_sprLogos[1].alpha = 1;
                                }
                                else
                                {
                                    m_sprLogos[1].alpha = 0;
                                }
                            }
                        }
                        m_sprLogos[0].alpha = 0;
                        m_sprLogos[2].alpha = 0;
                    }
                    else if (m_nTime < 60)
                    {
                        if (m_nFlush == 0)
                        {
                            m_sprLogos[2].alpha = 1;
                        }
                        else
                        {
                            if (m_nTime % 5 == 0)
                            {
                                if (m_sprLogos[2].alpha == 0)
                                {
                                    m_sprLogos[2].alpha = 1;
                                }
                                else
                                {
                                    m_sprLogos[2].alpha = 0;
                                }
                            }
                        }
                        m_sprLogos[0].alpha = 0;
                        m_sprLogos[1].alpha = 0;
                    }
                    else if (m_nTime < 80)
                    { 
                        // Reached at frame 60 in practice: next resets m_nTime, so values 61-79
                        // never occur and anything from 80 upward is never reached.
                        next();
                    }
                    break;
                // Same band layout as pattern 0 but in reverse order: logo 2, then 1, then 0.
                case 1:
                    if (m_nTime < 20)
                    {
                        if (m_nFlush == 0)
                        {
                            m_sprLogos[2].alpha = 1;
                        }
                        else
                        {
                            if (m_nTime % 5 == 0)
                            {
                                if (m_sprLogos[2].alpha == 0)
                                {
                                    m_sprLogos[2].alpha = 1;
                                }
                                else
                                {
                                    m_sprLogos[2].alpha = 0;
                                }
                            }
                        }
                        m_sprLogos[0].alpha = 0;
                        m_sprLogos[1].alpha = 0;
                    }
                    else if (m_nTime < 40)
                    {
                        if (m_nFlush == 0)
                        {
                            m_sprLogos[1].alpha = 1;
                        }
                        else
                        {
                            if (m_nTime % 5 == 0)
                            {
                                if (m_sprLogos[1].alpha == 0)
                                {
                                    m_sprLogos[1].alpha = 1;
                                }
                                else
                                {
                                    m_sprLogos[1].alpha = 0;
                                }
                            }
                        }
                        m_sprLogos[0].alpha = 0;
                        m_sprLogos[2].alpha = 0;
                    }
                    else if (m_nTime < 60)
                    {
                        if (m_nFlush == 0)
                        {
                            m_sprLogos[0].alpha = 1;
                        }
                        else
                        {
                            if (m_nTime % 5 == 0)
                            {
                                if (m_sprLogos[0].alpha == 0)
                                {
                                    m_sprLogos[0].alpha = 1;
                                }
                                else
                                {
                                    m_sprLogos[0].alpha = 0;
                                }
                            }
                        }
                        m_sprLogos[1].alpha = 0;
                        m_sprLogos[2].alpha = 0;
                    }
                    else if (m_nTime < 80)
                    {
                        next();
                    }
                    break;
                // All three logos toggle on the same frames. next leaves all of them at 0, so they
                // flash in unison. This pattern ignores m_nFlush and has no solid variant.
                case 2:
                    if (m_nTime < 60)
                    {
                        // The exact comparison with 0 works because these alphas are only ever set
                        // to exactly 0 or 1.
                        if (m_nTime % 5 == 0)
                        {
                            if (m_sprLogos[0].alpha == 0)
                            {
                                m_sprLogos[0].alpha = 1;
                            }
                            else
                            {
                                m_sprLogos[0].alpha = 0;
                            }
                            if (m_sprLogos[1].alpha == 0)
                            {
                                m_sprLogos[1].alpha = 1;
                            }
                            else
                            {
                                m_sprLogos[1].alpha = 0;
                            }
                            if (m_sprLogos[2].alpha == 0)
                            {
                                m_sprLogos[2].alpha = 1;
                            }
                            else
                            {
                                m_sprLogos[2].alpha = 0;
                            }
                        }
                    }
                    else if (m_nTime < 80)
                    {
                        next();
                    }
                    break;
            }

            m_nTime++;
        }
    };
};

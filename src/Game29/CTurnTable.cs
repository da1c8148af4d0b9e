/*
 * Animates a wheel and its needle. START grows both from nothing while turning the wheel from -45
 * degrees to 0. ROTATE spins the wheel through whole turns to a target angle and settles it with a
 * damped swing, and END fades both out. Set, Play and End choose the phase, and tick, called once
 * per frame, advances it only while m_bPlay is true, which Play sets and OverTurn clears. Finish
 * fires when a spin comes to rest.
 */
using UnityEngine;
namespace Game29
{
    public class TurnTable : MonoBehaviour
    {
        public enum enuStatus
        {
            NO_ACTION,
            START,
            ROTATE,
            SLOWDOWN,
            STOP,
            END,
        };

        public delegate void Delegate();
        public Delegate Finish;
        public enuStatus m_Status;

        public GameObject m_TurnTable;
        public GameObject m_Needle;

        /// <summary>
        /// Fifteen stops 24 degrees apart: entry i equals -24 × i brought into the range -180 to
        /// 180, so entry 8 is -192 + 360 = 168.
        /// </summary>
        float[] m_LightTableTarGet = new float[]
    {
        0, -24, -48, -72, -96, -120, -144, -168, 168, 144, 120, 96, 72, 48, 24
    };

        private int Timer = 0;
        float scale = .01f;
        Vector3 m_v3Size = new Vector3(0f, 0f, 0f);
        float speed = 0f;

        Vector3 m_v3Rotate = new Vector3(0f, 0f, 0f);

        float m_Alpha = 1f;
        float m_fTarget = 0f;
        float m_fFinal = 0f;
        float m_fSHMDegree = 0f;
        float m_fTotalRotate = 0f;
        float m_fSHMSpeed;
        int m_iRotateStatus = -1;
        bool m_bPlay = false;

        void Start()
        {
        }

        public void tick()
        {
            if (m_bPlay == false) return;
            if (m_Status == enuStatus.NO_ACTION)
            {
                return;
            }
            if (m_Status == enuStatus.START)
            {
                // Size and alpha grow by a step that multiplies by 1.5 each tick; from Init's 0.01
                // the size passes 1 on the ninth tick and is clamped, well before the turn ends.
                scale *= 1.5f;
                m_v3Size.x += scale;
                m_v3Size.y += scale;
                m_v3Size.z += scale;
                m_Alpha += scale;
                if (m_v3Size.x > 1f || m_v3Size.y > 1f || m_v3Size.z > 1f || m_Alpha > 1f)
                {
                    m_v3Size.x = 1f;
                    m_v3Size.y = 1f;
                    m_v3Size.z = 1f;
                    m_Alpha = 1f;
                }

                speed *= 1.2f;
                // The angle climbs from -45 by a step growing ×1.2 from 0.1 and reaches 0 after
                // about 24 ticks; the next tick zeroes it and ends the phase.
                if (m_v3Rotate.z < 0f)
                {
                    m_v3Rotate.z += speed;
                }
                else
                {
                    m_v3Rotate.z = 0f;
                    m_Status = enuStatus.NO_ACTION;
                }
                m_TurnTable.transform.localScale = m_v3Size;
                m_Needle.transform.localScale = m_v3Size;
                m_TurnTable.GetComponent<UISprite>().alpha = m_Alpha;
                m_Needle.GetComponent<UISprite>().alpha = m_Alpha;
                m_TurnTable.transform.localEulerAngles = m_v3Rotate;
            }
            else if (m_Status == enuStatus.ROTATE)
            {
                if (m_iRotateStatus == 0)
                {
                    Timer++;

                    m_v3Rotate.z -= 1.5f;
                    if (Timer == 10)
                    {
                        m_iRotateStatus = 1;
                        Timer = 0;
                    }
                    m_TurnTable.transform.localEulerAngles = m_v3Rotate;
                }
                else if (m_iRotateStatus == 1)
                {
                    Timer++;
                    if (Timer == 1)
                    {
                        m_v3Rotate.z = 0f;
                        m_fSHMDegree = 0f;

                        // On the first tick the per-tick delta is cleared and the running total
                        // starts from the wheel's current angle, negated; localEulerAngles.z lies
                        // between 0 and 360.
                        m_fTotalRotate = -m_TurnTable.transform.localEulerAngles.z;
                    }
                    else if (Timer > 1)
                    {
                        // Speed grows ×1.3 per tick until it reaches 20, then is fixed at 30.
                        if (speed < 20f)
                        {
                            speed *= 1.3f;
                        }
                        else
                        {
                            speed = 30f;
                        }

                        // m_fFinal is the target less whole turns; for example, target -48 with
                        // count 3 gives -1128. When the next step would reach or pass it, the
                        // current speed becomes the swing amplitude, StopMusic(0) is called and
                        // sound 13 plays.
                        if (m_fTotalRotate - speed <= m_fFinal)
                        {
                            m_fSHMSpeed = speed;
                            m_iRotateStatus = 2;

                            SoundManager.GetInstance.StopMusic(0);
                            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(13), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
                        }
                        else
                        {
                            if (speed > 0f)
                            {
                                m_v3Rotate.z = -speed;
                                m_fTotalRotate -= speed;
                            }
                        }
                    }
                    // Rotate applies m_v3Rotate as a relative turn each tick, unlike the absolute
                    // localEulerAngles writes in the other phases.
                    m_TurnTable.transform.Rotate(m_v3Rotate);
                                                           
                }
                else if (m_iRotateStatus == 2)
                {
                    // Swings around m_fFinal by amplitude × cos(angle), with the angle stepping
                    // one radian and the amplitude shrinking ×0.7 per tick; from 30 it drops below
                    // 0.1 after 16 ticks.
                    m_fSHMDegree += 1f;
                    m_fSHMSpeed *= 0.7f;
                    m_v3Rotate.z = m_fFinal - m_fSHMSpeed * Mathf.Cos(m_fSHMDegree);
                    m_TurnTable.transform.localEulerAngles = m_v3Rotate;
                    if (m_fSHMSpeed < 0.1f)
                    {
                        m_fTotalRotate = m_fFinal;
                        // m_fTarget is the same angle as m_fFinal modulo 360, so this snap moves
                        // the wheel by less than the last amplitude.
                        m_v3Rotate.z = m_fTarget;
                        m_TurnTable.transform.localEulerAngles = m_v3Rotate;
                        m_Status = enuStatus.NO_ACTION;
                        Timer = 0;
                        //轉到定點
                        if (Finish != null)
                        {
                            Finish();
                        }
                    }
                }
            }
            else if (m_Status == enuStatus.END)
            {
                // Fades 0.05 per tick, about 20 ticks from End's 1, and leaves both sprites at
                // 0.01 rather than 0.
                m_Alpha -= 0.05f;
                m_TurnTable.GetComponent<UISprite>().alpha = m_Alpha;
                m_Needle.GetComponent<UISprite>().alpha = m_Alpha;
                if (m_Alpha <= 0f)
                {
                    m_Status = enuStatus.NO_ACTION;
                    m_Alpha = 0.01f;
                    m_TurnTable.GetComponent<UISprite>().alpha = m_Alpha;
                    m_Needle.GetComponent<UISprite>().alpha = m_Alpha;
                }
            }
        }

        public void Init()
        {
            // Resets to the START pose: zero size and alpha, wheel at -45 degrees, and the seed
            // steps for growth and turning.
            m_v3Size.x = 0f;
            m_v3Size.y = 0f;
            m_v3Size.z = 0f;
            m_Alpha = 0f;

            scale = .01f;
            speed = 0.1f;
            m_v3Rotate.z = -45f;

            m_TurnTable.transform.localScale = m_v3Size;
            m_Needle.transform.localScale = m_v3Size;
            m_TurnTable.GetComponent<UISprite>().alpha = m_Alpha;
            m_Needle.GetComponent<UISprite>().alpha = m_Alpha;
            m_TurnTable.transform.localEulerAngles = m_v3Rotate;
        }

        public void Set()
        {
            // Status is set before Init, which only resets values, so the next ticks run the
            // grow-in.
            m_Status = enuStatus.START;
            Init();
        }

        public void End()
        {
            m_Alpha = 1f;
            m_Status = enuStatus.END;
        }

        public void Play(float target, int count)
        {
            m_Status = enuStatus.ROTATE;
            // Play enters the accelerating sub-phase directly; its first tick reads the wheel's
            // current angle, so a spin starts from wherever the wheel rests.
            m_iRotateStatus = 1;
            Timer = 0;
            m_fFinal = target + count * (-360);
            m_fTarget = target;
            speed = 1f;

            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(12), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
            SoundManager.GetInstance.PlayMusic(SoundManager.GetInstance.GetSound(10), 0);
            m_bPlay = true;
        }

        public void OverTurn()
        {
            m_bPlay = false;
            m_TurnTable.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        }

        public float getLightTarGet(int index)
        {
            // index must lie between 0 and 14.
            return m_LightTableTarGet[index];
        }
    }

}

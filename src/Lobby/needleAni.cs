/*
 * Swings the parent of this object back and forth between 358 and 12 degrees while the static flag
 * m_isShow is set, and returns it to 0 otherwise. The speeds and the flag are static, so other
 * code, such as the prize wheel, tunes and stops the swing for every instance at once. Entering a
 * collider whose name contains Trigger starts the swing.
 */
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// Wheel，针尖角为0
    /// </summary>

    public class needleAni : MonoBehaviour
    {
        /// <summary>
        /// Degrees per frame are these speeds divided by 25, so 60 gives 2.4.
        /// </summary>
        public static float m_clockwiseSpeed = 60f;
        public static float m_anticlockwiseSpeed =150;
        public static float m_minSpeedStart = 80;
        public static float m_maxSpeedStart = 190;
        public static float m_minSpeedStop = 60;
        public static float m_maxSpeedStop = 150;
        private const float m_angle = 12f;
        public static bool m_isShow;
        public static float m_anglesZ;
        private float m_speed;

        enum needleState
        {
            anticlockwise,
            clockwise
        }

        private needleState currentNeedleState;

        void Start()
        {
            currentNeedleState = needleState.clockwise;
        }

        void Update()
        {
            if (m_isShow)
            {
                m_anglesZ = (gameObject.transform.parent.eulerAngles.z + 360) % 360;

                SetAniSpeed();

                // Past 12 degrees the parent is clamped and reverses; below 358, after wrapping
                // past 0, it is clamped and turns forward; inside that band it turns by m_speed/25
                // each frame.
                if (m_anglesZ > m_angle && m_anglesZ <= 180)//角度控制
                {
                    currentNeedleState = needleState.anticlockwise;
                    gameObject.transform.parent.eulerAngles = new Vector3(0, 0, m_angle);
                }
                else if (m_anglesZ > 180 && m_anglesZ < 358f)
                {
                    currentNeedleState = needleState.clockwise;
                    gameObject.transform.parent.eulerAngles = new Vector3(0, 0, 358f);
                }
                else if (m_anglesZ >= 0 && m_anglesZ <= m_angle || m_anglesZ >= 358f && m_anglesZ <= 360)
                {
                    gameObject.transform.parent.Rotate(new Vector3(0, 0, m_speed / 25));
                }

                // The parent's local position is pinned every frame while the swing runs.
                gameObject.transform.parent.localPosition = new Vector3(-120, 132, 0);
            }
            else
            {
                // Mathf.Lerp clamps its factor to 1, so with the default 150/25 = 6 the parent
                // snaps to 0 in one frame.
                gameObject.transform.parent.eulerAngles = new Vector3(0, 0, Mathf.Lerp(gameObject.transform.parent.eulerAngles.z, 0, m_anticlockwiseSpeed / 25f));
            }
        }

        void OnTriggerEnter(Collider col)
        {
            if (col.gameObject.name.Contains("Trigger"))
            {
                if (!m_isShow)
                    m_isShow = true;
                currentNeedleState = needleState.clockwise;
            }
        }

        void OnTriggerExit(Collider col)
        {
            if (col.gameObject.name.Contains("Trigger"))
            {
                // Leaving a trigger reverses the swing; SetAniSpeed picks up the new state on the
                // next Update.
                currentNeedleState = needleState.anticlockwise;
            }
        }

        void SetAniSpeed()
        {
            switch (currentNeedleState)
            {
                case needleState.anticlockwise:
                    m_speed = -m_anticlockwiseSpeed;
                    break;
                case needleState.clockwise:
                    m_speed = m_clockwiseSpeed;
                    break;
                default:

                    break;
            }
        }
    }

}

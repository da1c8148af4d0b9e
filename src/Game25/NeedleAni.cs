/*
 * Swings the needle's parent between 358 and 12 degrees about z while the static m_isShow flag is
 * set, and returns it to 0 otherwise. Entering a collider whose name contains "Trigger" sets the
 * flag and the clockwise state, and leaving that collider sets the anticlockwise state.
 * TrumpTicketPage writes the static speeds during its spin and clears m_isShow when the spin ends.
 */
using UnityEngine;

namespace Game25
{
	public class needleAni : MonoBehaviour
	{
		private enum needleState: int
		{
			anticlockwise = 0,
			clockwise,
		}

		/// <summary>
		/// Static so TrumpTicketPage can retune every needle at once; Update turns a speed into a
		/// per-frame step of speed / 25 degrees, so 60 gives 2.4 degrees.
		/// </summary>
		public static float m_clockwiseSpeed = 60;
		public static float m_anticlockwiseSpeed = 150;

		public static float m_minSpeedStart = 80;
		public static float m_maxSpeedStart = 190;
		public static float m_minSpeedStop = 60;
		public static float m_maxSpeedStop = 150;
		private const float m_angle = 12;
		public static bool m_isShow = false;
		public static float m_anglesZ = 0;
		private float m_speed;
		private needleState currentNeedleState;

		// Use this for initialization
		void Start ()
		{
			currentNeedleState = needleState.clockwise;
		}
		
		// Update is called once per frame
		void Update ()
		{
			if (m_isShow) {
				// Adding 360 and taking % 360 keeps the angle in [0, 360) before the range tests
				// below.
				m_anglesZ = (gameObject.transform.parent.eulerAngles.z + 360) % 360;

				SetAniSpeed ();

				// Past the 12-degree limit, or below 358, the angle is clamped back and the
				// direction reversed; only inside [0, 12] or [358, 360] does the needle actually
				// turn, so it swings back and forth across 0.
				if (m_anglesZ > m_angle && m_anglesZ <= 180) {
					currentNeedleState = needleState.anticlockwise;
					gameObject.transform.parent.eulerAngles = new Vector3 (0, 0, m_angle);
				} else if (m_anglesZ > 180 && m_anglesZ < 358) {
					currentNeedleState = needleState.clockwise;
					gameObject.transform.parent.eulerAngles = new Vector3 (0, 0, 358);
				} else if (m_anglesZ >= 0 && m_anglesZ <= m_angle || m_anglesZ >= 358 && m_anglesZ <= 360) {
					gameObject.transform.parent.Rotate (new Vector3 (0, 0, m_speed / 25));
				}
				gameObject.transform.parent.localPosition = new Vector3 (-120f, 132f, 0f);
			} else {
				// Mathf.Lerp clamps its t to 1, so with the default 150 / 25 = 6 the angle is set
				// straight to 0 each frame rather than eased.
				gameObject.transform.parent.eulerAngles = new Vector3 (0, 0, Mathf.Lerp (gameObject.transform.parent.eulerAngles.z, 0, m_anticlockwiseSpeed / 25));
			}		
		}

		private void OnTriggerEnter (Collider col)
		{
			if (col.gameObject.name.Contains ("Trigger")) {
				if (m_isShow == false) {
					m_isShow = true;
				}
				currentNeedleState = needleState.clockwise;
			}
		}

		private void OnTriggerExit (Collider col)
		{
			if (col.gameObject.name.Contains ("Trigger")) {	
				currentNeedleState = needleState.anticlockwise;
			}		
		}

		/// <summary>
		///指针速度
		/// </summary>
		private void SetAniSpeed ()
		{
			switch (currentNeedleState) {
			case needleState.anticlockwise:
				m_speed = -m_anticlockwiseSpeed;
				break;
			case needleState.clockwise:
				m_speed = m_clockwiseSpeed;
				break;
			}
		}

	}
}

using UnityEngine;

namespace Common
{
	// the game panel's slide between its places (1..4); the game waits for IsAnimOver
	public class Game31PanelMove : MonoBehaviour
	{
		/// <summary>
		/// SetStartMove uses _Type as a direct index into this array, so it must be 0 to 4.
		/// </summary>
		public Vector3[] m_vecPositions = new Vector3[5];
		public int m_nRunTime = 10;

		private int m_nTimeCount = 0;
		private bool m_bMoving = false;
		private Vector3 m_vecFrom;
		private Vector3 m_vecTo;

		void Update()
		{
			if (!m_bMoving)
			{
				return;
			}
			m_nTimeCount++;
			// Counted in frames, not time. With m_nRunTime 10, frame 5 is halfway and frame 10
			// lands exactly on the target.
			transform.localPosition = Vector3.Lerp(m_vecFrom, m_vecTo, (float)m_nTimeCount / m_nRunTime);
			if (m_nTimeCount >= m_nRunTime)
			{
				m_bMoving = false;
			}
		}

		public void SetStartMove(int _Type)
		{
			// Starts from the current position, so a new call in mid-move continues from where the
			// panel is.
			m_vecFrom = transform.localPosition;
			m_vecTo = m_vecPositions[_Type];
			m_nTimeCount = 0;
			m_bMoving = true;
		}

		public bool IsAnimOver()
		{
			return !m_bMoving;
		}
	}

	// the chip board: shown with the chosen chip on the cursor, hidden while the hand is played
	public class Game31CoinAnim : MonoBehaviour
	{
		public UISprite m_sprCursor;

		public void ShowBetArea(string _SpriteName)
		{
			// The object is made active before the cursor sprite is set.
			gameObject.SetActive(true);
			if (m_sprCursor != null)
			{
				m_sprCursor.spriteName = _SpriteName;
			}
		}

		public void HideBetArea()
		{
			gameObject.SetActive(false);
		}
	}
}

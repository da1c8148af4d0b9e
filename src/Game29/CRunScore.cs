/*
 * Shows a bonus win in two phases, each advanced by an outside call to tick: the label counts from
 * 0 up to the SetScore value, then the object slides to m_tmTarget. m_iStep holds the phase, and
 * callers poll IsRunOver_Add and IsRunOver_Move before going on.
 */
using UnityEngine;

namespace Game29
{
	// The bonus win: counts up on each tick, then flies to the score box
	public class CRunScore : MonoBehaviour
	{
		public UILabel m_Label;
		public Transform m_tmTarget;
		public int m_iAddTicks = 30;
		public int m_iMoveTicks = 15;

		private int m_iScore;
		private int m_iTick;
		private int m_iStep;   // 0 idle, 1 adding, 2 added, 3 moving, 4 moved
		private Vector3 m_v3Pos;

		void Awake()
		{
			m_v3Pos = transform.localPosition;
			m_Label.text = string.Empty;
		}

		public void SetScore(int score)
		{
			m_iScore = score;
		}

		public void StartShow()
		{
			m_iStep = 1;
			m_iTick = 0;
			m_Label.text = "0";
		}

		public void SetScoreMove()
		{
			m_iStep = 3;
			m_iTick = 0;
		}

		public bool IsRunOver_Add()
		{
			return m_iStep >= 2;
		}

		public bool IsRunOver_Move()
		{
			return m_iStep == 4;
		}

		public void Reset()
		{
			m_iStep = 0;
			m_Label.text = string.Empty;
			transform.localPosition = m_v3Pos;
		}

		public void tick()
		{
			if (m_iStep == 1)
			{
				m_iTick++;
				// Multiplying before dividing lets small steps show: a score of 300 over 30 ticks
				// reads 100 at tick 10 and 300 at tick 30.
				m_Label.text = (m_iScore * Mathf.Min(m_iTick, m_iAddTicks) / m_iAddTicks).ToString();
				if (m_iTick >= m_iAddTicks)
				{
					m_iStep = 2;
				}
			}
			else if (m_iStep == 3)
			{
				m_iTick++;
				transform.localPosition = Vector3.Lerp(m_v3Pos, m_tmTarget.localPosition, (float)m_iTick / m_iMoveTicks);
				if (m_iTick >= m_iMoveTicks)
				{
					m_iStep = 4;
				}
			}
		}
	}
}

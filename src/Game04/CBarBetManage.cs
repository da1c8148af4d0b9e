/*
 * Drives two rows of bet lights, big and small, with one light per row bright and the rest at
 * alpha 0.01. playBetLight records a target index for each row and starts a roll; each external
 * tick then cycles both rows through positions 0 to 2 until the roll can settle, and then shows
 * the targets.
 */
using UnityEngine;
namespace Game04
{
	public class CBarBetManage : MonoBehaviour
	{

		private const int LIGHT_LOC_Y = -170;

		public UISprite[] m_bigBetLight;
		public UISprite[] m_smallBetLight;

		private int m_iBigIndex;
		private int m_iSmallIndex;
		private int m_iTicktimes;
		private bool m_bActive;


		private void Awake()
		{
			m_iBigIndex = 0;
			m_iSmallIndex = 0;
			reset();
		}


		public void reset()
		{
			m_iTicktimes = 0;
			m_bActive = false;

			// Integer Random.Range excludes its upper bound, so each row shows a random light from
			// 0 to 2.
			lishtBig(Random.Range(0, 3));
			lishtSmall(Random.Range(0, 3));
		}

		public void tick()
		{
			if (!m_bActive)
				return;

			// The roll lasts at least 40 ticks and continues while Game04Main has no result data;
			// then it settles and deactivates.
			if (m_iTicktimes < 40 || !Game04Main.instance.m_isGetResultData)
			{
				lishtBig(m_iTicktimes % 3);
				lishtSmall(m_iTicktimes % 3);
			}
			else
			{
				lishtBig(m_iBigIndex);
				lishtSmall(m_iSmallIndex);
				m_bActive = false;
			}
			m_iTicktimes++;
		}

		public void playBetLight(int iBig, int iSmall)
		{
			// Big bets 40, 30 and 20 map to indices 0, 1 and 2, and small bets 20, 15 and 10 do
			// the same; any other value keeps the previous index.
			switch (iBig)
			{
				case 40: m_iBigIndex = 0;break;
				case 30: m_iBigIndex = 1; break;
				case 20: m_iBigIndex = 2; break;
			}
			switch (iSmall)
				{
				case 20: m_iSmallIndex = 0; break;
				case 15: m_iSmallIndex = 1; break;
				case 10: m_iSmallIndex = 2; break;
				}

			m_iTicktimes = 0;
			m_bActive = true;

		}

		private void lishtBig(int index)
		{
			for (int i = 0; i < m_bigBetLight.Length; i++)
			{
				if (i == index)
					m_bigBetLight[i].alpha = 1;
				else
					m_bigBetLight[i].alpha = 0.01f;
			}
		}

		
		private void lishtSmall(int index)
		{
			for (int i = 0; i < m_smallBetLight.Length; i++)
			{
				if (i == index)
					m_smallBetLight[i].alpha = 1;
				else
					m_smallBetLight[i].alpha = 0.01f;
			}
		}

		

		public bool isActive()
		{
			return m_bActive;
		}
	}

}

/*
 * Plays a named animation for the light side (1) or the dark side (any other value). Once
 * m_iAniTick frames have passed, it raises SpineAniEnd with that side. The timer counts frames,
 * not the clip's length, and m_iSide 0 means nothing is being timed.
 */
using UnityEngine;

namespace Game29
{
	// The light (1) and dark (2) characters: init plays a named animation on one side, then SpineAniEnd(side)
	public class CSpine : MonoBehaviour
	{
		public delegate void Delegate();
		public delegate void funDelegate(int index);
		public event Delegate FightEnd;
		public event funDelegate SpineAniEnd;

		public Animation m_LightAni;
		public Animation m_DarkAni;
		public int m_iAniTick = 60;

		private int m_iSide = 0;
		private int m_iTick = 0;

		public void init(int side, string aniName)
		{
			m_iSide = side;
			m_iTick = 0;
			Animation ani = side == 1 ? m_LightAni : m_DarkAni;
			if (ani != null)
			{
				ani.gameObject.SetActive(true);
				ani.Play(aniName);
			}
		}

		public void SpineReset()
		{
			m_iSide = 0;
			if (m_LightAni != null)
			{
				m_LightAni.Stop();
			}
			if (m_DarkAni != null)
			{
				m_DarkAni.Stop();
			}
		}

		void Update()
		{
			if (m_iSide == 0)
			{
				return;
			}
			m_iTick++;
			if (m_iTick >= m_iAniTick)
			{
				int side = m_iSide;
				// The side is cleared before the event is raised, so the end fires once and a
				// handler may call init again.
				m_iSide = 0;
				if (SpineAniEnd != null)
				{
					SpineAniEnd(side);
				}
			}
		}
	}
}

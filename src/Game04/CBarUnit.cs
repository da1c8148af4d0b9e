/*
 * Controls one ring light: a UISprite switched between the sprites light_1 and light_2, plus an
 * animation advanced by external tick calls. play flashes between the two colours every iIdleTime
 * ticks for iPlayTime ticks. It then waits until the colour matches the one it started with,
 * returns to Idle and raises m_funCallBack. playFadeOut lowers alpha by 0.33 per tick down to
 * 0.01, and m_bAlready marks a light that checkDisable must leave lit.
 */
using UnityEngine;

namespace Game04
{
	public class CBarUnit : MonoBehaviour
	{
		public enum enuColor
		{
			light_1,
			light_2,
		}
		private enum enuAniType
		{
			Idle,
			Flash,
			FadeOut,
		}
		private UISprite m_sprite;
		private enuColor m_eColor;
		private enuColor m_eOriginColor;
		private bool m_bAlready;

		private int m_iTickTimes = 0;
		private int m_iIdleTime;
		private int m_iPlayTime = 50;
		private enuAniType m_eAniType = enuAniType.Idle;
		private float fTemp;

		public delegate void FUNDEF_EndEvent();
		public event FUNDEF_EndEvent m_funCallBack;


		private void Awake()
		{
			m_sprite = GetComponent<UISprite>();
			m_eAniType = enuAniType.Idle;
			m_bAlready = false;
			m_iTickTimes = 0;
			setColor(enuColor.light_2);
		}

		public void tick()
		{
			if (m_eAniType == enuAniType.Idle)
				return;

			if (m_eAniType == enuAniType.Flash)
			{
				if (m_iTickTimes <= m_iPlayTime && m_iTickTimes % m_iIdleTime == 0)
				{
					if (m_eColor == enuColor.light_1)
						setColor(enuColor.light_2);
					else
						setColor(enuColor.light_1);
				}
				if (m_iTickTimes > m_iPlayTime)
				{
					if (m_eOriginColor != m_eColor)
					{
						// Stepping back one interval lands a later tick on another toggle. With
						// idle 5 and play 20, toggles at 0, 5, 10, 15 and 20 leave the colour
						// changed, so at 21 the count returns to 16, and tick 20 toggles back
						// before the flash ends.
						m_iTickTimes -= m_iIdleTime;
						return;
					}
					m_eAniType = enuAniType.Idle;
					m_iTickTimes = 0;
					if (m_funCallBack != null)
						m_funCallBack();
					return;
				}
				m_iTickTimes++;
			}
			else if (m_eAniType == enuAniType.FadeOut)
			{
                fTemp = m_sprite.alpha;
                fTemp -= 0.33f;
				// From alpha 1, playFadeOut gives 0.67, ticks give 0.34 and then 0.01, and the
				// next tick goes to 0 or below, which clamps to 0.01 and ends the fade.
				if (fTemp <= 0)
				{
					fTemp = 0.01f;
					m_eAniType = enuAniType.Idle;
				}
                m_sprite.alpha = fTemp;
			}
		}

		public void play(int iIDleTime, int iPlayTime)
		{
			m_iIdleTime = iIDleTime;
			m_iPlayTime = iPlayTime;
			m_eOriginColor = m_eColor;
			m_eAniType = enuAniType.Flash;
		}

		public void setColor(enuColor eColor)
		{
			if (m_bAlready)
			{
				setColor(eColor, true);
			}
			else
			{
				setColor(eColor, false);
			}
		}
		
		public void setColor(enuColor eColor, bool bAlready)
		{
			// Setting a colour always makes the light fully opaque, which also stops a fade from
			// showing.
			if (m_sprite.alpha != 1)
				m_sprite.alpha = 1;
			// The "f" format yields the enum name, so the sprite names must be light_1 and
			// light_2.
			m_sprite.spriteName = eColor.ToString("f");
			m_eColor = eColor;
			m_bAlready = bAlready;
		}

		public void checkDisable()
		{
			if (!m_bAlready)
				playFadeOut();
		}

		/// <summary>
		/// Setting visibility clears the already-set mark. Reading it checks for exact opacity, so
		/// a partly faded light reads as not visible.
		/// </summary>
		public bool visible
		{
			set
			{
				m_sprite.alpha = value ? 1 : 0.01f;
				m_bAlready = false;
			}
			get
			{
				if (m_sprite.alpha == 1.0f)
					return true;
				else
					return false;
			}
		}

		public void playFadeOut()
		{
			m_bAlready = false;
            m_sprite.alpha -= 0.33f;
			m_eAniType = enuAniType.FadeOut;
		}
	}
}

/*
 * Fades a bet-area background sprite in and out from Update, steered by flags set in playFadeBG,
 * playFlickBG and stopFlickBG, with alpha moving by m_nDecAlpha each frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solvovia
{
	public class BetAreaLight : MonoBehaviour
	{
		public UISprite m_sprBg;

		private float m_nDecAlpha = 0.0f;
		private bool m_bFadeIn = false;
		private bool m_bFadeOut = false;
		private bool m_bPingPong = false;
		private bool m_bPingPongOne = false;

		public void init()
		{
			m_sprBg.alpha = 0.0f;
		}

        void Update()
		{
			// Fade-in keeps adding while alpha is at most 1, so it can overshoot by one step
			// before clamping. With pingPongOne set, it then turns straight into a fade-out.
			if (m_bFadeIn)
			{
				if (m_sprBg.alpha <= 1.0f)
				{
					m_sprBg.alpha += m_nDecAlpha;
				}
				else
				{
					m_sprBg.alpha = 1.0f;
					m_bFadeIn = false;
					if (m_bPingPongOne)
					{
						m_bFadeOut = true;
						m_bPingPongOne = false;
					}
				}
			}
			if (m_bFadeOut)
			{
				if (m_sprBg.alpha > 0.0f)
				{
					m_sprBg.alpha -= m_nDecAlpha;
				}
				else
				{
					m_sprBg.alpha = 0.0f;
					m_bFadeOut = false;
				}
			}
			// Ping-pong flips only on exactly 1 or 0, values the clamps in the fade branches
			// produce.
			if (m_bPingPong)
			{
				if (m_sprBg.alpha == 1.0f)
				{
					m_bFadeOut = true;
					m_bFadeIn = false;
				}
				else if (m_sprBg.alpha == 0.0f)
				{
					m_bFadeIn = true;
					m_bFadeOut = false;
				}
			}
		}

		public void reset()
		{
			stopFlickBG();
		}

		/// <summary>
		/// fadeIn false starts a fade-out instead; decAlpha is the per-frame step.
		/// </summary>
		public void playFadeBG(bool fadeIn, bool pingPongOne, float decAlpha)
		{
			m_bFadeIn = fadeIn;
			m_bFadeOut = !fadeIn;
			m_bPingPongOne = pingPongOne;
			m_nDecAlpha = decAlpha;
		}

		private void playFlickBG(float decAlpha)
		{
			m_bPingPong = true;
			m_nDecAlpha = decAlpha;
		}

		private void stopFlickBG()
		{
			m_bPingPong = false;
			m_bFadeIn = false;
			m_bFadeOut = false;
			m_sprBg.alpha = 0;
		}
	}
}

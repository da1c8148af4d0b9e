/*
 * Cycles a UISprite through the names in m_sSprName at m_fFPS frames per second while playing,
 * wrapping back to the first name; play makes it visible and restarts from frame 0, and stop hides
 * it and resets the counters.
 */
using UnityEngine;
namespace Game03
{
	public class HoldTipAni : MonoBehaviour
	{
		public float m_fFPS = 20f;
		public string[] m_sSprName;
		public bool m_bPlay;
		private UISprite m_Sprite;
		private float m_fTime;
		private int m_nNowFrame;
		
		private void Awake()
		{
			m_Sprite = GetComponent<UISprite>();
		}
		
		private void Update()
		{
			if (m_bPlay)
			{
				m_fTime+=Time.deltaTime;
				// At 20 FPS a frame changes once 0.05 s has built up; any time beyond that is
				// discarded.
				if (m_fTime>=1/m_fFPS)
				{
					m_Sprite.spriteName = m_sSprName[m_nNowFrame];
					m_nNowFrame++;
					m_fTime = 0;
					if (m_nNowFrame>=m_sSprName.Length)
					{
						m_nNowFrame=0;
					}
				}
			}
		}
		
		public void play()
		{
			m_Sprite.alpha = 1;
			m_nNowFrame=0;
			m_bPlay=true;
		}
		
		public void stop()
		{
			if (m_bPlay)
			{
				m_Sprite.alpha = 0f;
				m_nNowFrame=0;
				m_fTime=0;
				m_bPlay = false;
			}
		}
		
		public void hide()
		{
			// Only the alpha changes here, so if playing, Update keeps swapping frames on the
			// hidden sprite.
			m_Sprite.alpha = 0f;
		}
	}
}

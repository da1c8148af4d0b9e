/*
 * Plays a short sprite-frame animation on its UISprite. play makes it visible, and Update swaps
 * the sprite name once per 1/m_fFPS seconds, wrapping through m_sSprName; after four frames, stop
 * hides it again.
 */
using UnityEngine;

namespace Game09{
	public class Finger : MonoBehaviour
	{
		public string[] m_sSprName;

		public float m_fFPS = 20;


		private bool m_bPlay;
		private UISprite m_Sprite;


		private float m_fTime;
		private int m_nNowFrame;
		private int StopFrame = 0;
		// Use this for initialization
		void Awake()
		{
			m_Sprite = gameObject.GetComponent<UISprite>();
		}
		
		// Update is called once per frame
		void Update()
		{
			if ( m_bPlay )
			{
				m_fTime += Time.deltaTime;
				// At 20 FPS a frame changes after 0.05 s have built up, and the timer then
				// restarts at zero.
				if ( m_fTime >= 1.0f/m_fFPS )
				{
					m_Sprite.spriteName = m_sSprName[m_nNowFrame];
					m_nNowFrame++;
					StopFrame++;
					m_fTime = 0;
					if ( m_nNowFrame >= m_sSprName.Length )
					{
						m_nNowFrame = 0;
					}
				}
				if(StopFrame == 4)
				{
					stop();
				}
			}
		}
		public void play()
		{
			m_Sprite.alpha = 1;
			m_nNowFrame = 0;
			m_bPlay = true;
			StopFrame = 0;
		}
		public void stop()
		{
			// Only acts while playing, so a second call leaves alpha unchanged.
			if ( m_bPlay )
			{
				m_Sprite.alpha = 0;
				m_nNowFrame = 0;
				StopFrame = 0;
				m_fTime = 0;
				m_bPlay = false;
			}
		}

		public void hide()
		{
			m_Sprite.alpha = 0;
		}
	}
}

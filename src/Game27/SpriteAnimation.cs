using UnityEngine;
#if UNITY_5 || UNITY_2017 || UNITY_3_5 || UNITY_5_3_OR_NEWER
using UnityEngine.UI;
#endif

namespace Game27
{
public class SpriteAnimation : MonoBehaviour
{
	public delegate void finishCallBack();
		
	public UISprite						m_sprAni;
	
	public bool							m_bPlay;
	public int							m_nPlayTimes;
	
	public int							m_nDelay = 1;
	public string[]						m_AniName;
	
	private int							m_nNowFrame;
	
	private int							m_nTime;
	
	private int							m_nPlayTimes2;
	
	public finishCallBack				m_FinishCallBack;

	private void Update()
	{
		if (m_bPlay == true)
		{
			m_nTime++;
			if (m_nTime == m_nDelay)
			{
				m_nTime = 0;
				
				m_nNowFrame++;
				
				if (m_nNowFrame < m_AniName.Length && m_nNowFrame >= 0)
				{
					m_sprAni.spriteName = m_AniName[m_nNowFrame];
				}
				else
				{
					m_nPlayTimes2++;
					m_nNowFrame = -1;
					
					if (m_nPlayTimes2 == m_nPlayTimes || m_nPlayTimes == 0)
					{
						m_nPlayTimes2 = 0;
						m_bPlay = false;
						
						if (m_FinishCallBack != null)
						{
							m_FinishCallBack();
						}
					}
				}
			}
		}
	}
	
	public void play()
	{
		m_bPlay = true;
		m_nTime = 0;
		
		m_nPlayTimes2 = 0;
		
		m_sprAni.alpha = 1;
	}
	
	public void stop()
	{
		m_nTime = 0;
		m_nNowFrame = 0;
		m_sprAni.spriteName = m_AniName[m_nNowFrame];
		m_nPlayTimes2 = 0;		
		m_bPlay = false;
		
		m_sprAni.alpha = 0;
	}
}
}

/*
 * Staggers an effect over two frames: Play resets a frame counter, the next Update shows and plays
 * every Animation, and the one after that every ParticleSystem. Stop halts and hides them all, and
 * Start calls it so they begin hidden.
 */
using UnityEngine;

namespace Evrolia
{
	public class LongFrame : MonoBehaviour 
	{
		public Animation[] m_Ani;
		public ParticleSystem[] m_ParticleSystem;
		
		// Use this for initialization
		void Start () 
		{
			Stop();
		}
		
		bool IsPlay 			= false;
		int Timer 				= 0;
		int i;
		// Update is called once per frame
		void Update () 
		{
			if(IsPlay)
			{
				Timer++;

				// Timer counts Updates since Play; only values 1 and 2 act, and later frames just
				// keep counting.
				if(Timer == 1)
				{
					for(i=0; i<m_Ani.Length; i++)
					{
						m_Ani[i].gameObject.SetActive(true);
						m_Ani[i].Play();
					}
				}
				else if(Timer == 2)
				{
					for(i=0; i<m_ParticleSystem.Length; i++)
					{
						m_ParticleSystem[i].gameObject.SetActive(true);
						m_ParticleSystem[i].Play();
					}
				}
			}
		}
		
		public void Stop()
		{
			IsPlay = false;
			for(i=0; i<m_Ani.Length; i++)
			{
				m_Ani[i].Stop();
				m_Ani[i].gameObject.SetActive(false);
			}
			
			for(i=0; i<m_ParticleSystem.Length; i++)
			{
				m_ParticleSystem[i].Stop();
				m_ParticleSystem[i].gameObject.SetActive(false);
			}
		}
		
		public void Play()
		{
			IsPlay = true;
			Timer = 0;
		}
	}
}

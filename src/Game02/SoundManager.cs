/*
 * Holds the wheel's audio clips as a singleton, set in Awake and cleared in OnDestroy, and plays
 * the background loop and the per-slot ticks through SoundPlayer.
 */
using UnityEngine;

namespace Game02
{
	public class SoundManager : MonoBehaviour
	{

		private static SoundManager m_Instance = null;
		public static SoundManager GetInstance {
			get {
				if(null == m_Instance){
					m_Instance = new SoundManager();
				}
				return m_Instance;  
			}
		}
			
		#region 聲音設定
		public AudioClip[] AllSounds;
		private int musicIndex = 0;
		private AudioSource bgMusic;
		#endregion

		void Awake()
		{
			m_Instance = this;
		}

		public AudioClip GetSound(int soundIndex) 
		{ 
			// Returns null for an index outside AllSounds or when no instance exists.
			if(m_Instance!= null 
			   && soundIndex >= 0
			   && soundIndex < m_Instance.AllSounds.Length)	
				return m_Instance.AllSounds[soundIndex];
			return null;
		}

		#region 背景音樂
		public void PlayBGMusic()
		{
			bgMusic = SoundPlayer.PlaySound (GetInstance.GetSound (musicIndex), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
		}

		public void DestroyBGMusic()
		{
			if (bgMusic != null) {
				bgMusic.Stop();
			}
		}
		#endregion

		#region 轉盤聲音
		public void PlaySpinSingleSound(float angles)
		{
			// Ticks only when angles % 18 lies between -1.5 and 1.7: 37 gives 1 and plays, while
			// 40 gives 4 and stays silent.
			if ((angles % 18 > -1.5f) && (angles % 18 < 1.7f)) {
				SoundPlayer.PlaySound (GetInstance.GetSound (2), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
			}
		}
		#endregion

		void OnDestroy() { m_Instance = null;  }

	}
}

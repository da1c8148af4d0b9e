/*
 * Wraps SoundPlayer for this game with one-shot effects, one looping music track tracked by id,
 * and a score effect whose end brings back music 10. Every entry point returns early in
 * Game04Main's test mode and looks up clips by index in Game04Main.instance.m_arySound. Game04Main
 * sets m_bInGame on entering and leaving, and music only resumes while it is true.
 */
using UnityEngine;

namespace Game04
{
	public class CSoundPlayer : MonoBehaviour
	{
		[HideInInspector]
		public bool m_bInGame = false;
		
		#region singleton

		private static CSoundPlayer _instance = null;
		public static CSoundPlayer instance
		{
			get{
				if (_instance == null)
				{
					_instance = new CSoundPlayer();
				}
				return _instance;
			}
		}

		#endregion
		

		
		void Awake()
		{
			_instance = this;
		}
		

		AudioSource nowMusic = null;
		int nowMusicID = 0;

		bool m_bSocrePlaying = false;

		AudioSource m_soundScore = null;

		void Update()
		{
			if ( !m_bSocrePlaying)
				return;

            // Polled each frame: once the clip started by play(index, true) stops, the flag clears
            // and music 10 starts, which does nothing if 10 is already the current track.
            if (m_soundScore != null && !m_soundScore.isPlaying && _instance != null && m_bInGame)
            {
				m_bSocrePlaying = false;
				music(10);
            }
		}

		public void play(int soundIndex)
		{
			if ( Game04Main.m_bTestMode )
				return;

			SoundPlayer.PlaySound(Game04Main.instance.m_arySound[soundIndex] , false , SoundPlayer.FadeType.None , SoundPlayer.SoundType.Sound);
		}

		public void play( int soundIndex , bool bAfterMusic)
		{
			if ( Game04Main.m_bTestMode )
				return;

			if ( bAfterMusic )
			{
				m_soundScore = SoundPlayer.PlaySound(Game04Main.instance.m_arySound[soundIndex] , false , SoundPlayer.FadeType.None , SoundPlayer.SoundType.Sound);
				m_bSocrePlaying = true;
			}
			else
				SoundPlayer.PlaySound(Game04Main.instance.m_arySound[soundIndex] , false , SoundPlayer.FadeType.None , SoundPlayer.SoundType.Sound);
		}

        public void onSoundEnd(AudioClip audioClip)
        {
			if ( _instance != null && m_bInGame )
				music(10);
        }

		public void music( int soundIndex)
		{
			if ( Game04Main.m_bTestMode )
				return;
			
			// Calling again with the current id does nothing, so a track never restarts itself;
			// after stop() resets the id to 0, music(0) also does nothing.
			if ( nowMusicID != soundIndex )
			{
				if ( nowMusic != null )
				{
					nowMusic.Stop();
					nowMusic = null;
				}
	
				nowMusicID = soundIndex;
				nowMusic = SoundPlayer.PlaySound(Game04Main.instance.m_arySound[soundIndex] , true , SoundPlayer.FadeType.None , SoundPlayer.SoundType.Sound);
			}
		}
		
		public void stop()
		{
			if ( nowMusicID != 0 )
			{
				if ( nowMusic != null )
				{
					nowMusic.Stop();
					nowMusic = null;
				}
				
				nowMusicID = 0;
			}
		}

        private void OnDestroy()
        {
            _instance = null;
        }
    }
}

/*
 * Plays game sounds by index from the AllSounds clip array through SoundPlayer, and keeps the
 * returned AudioSource objects so they can be stopped later. Awake registers the component as the
 * shared instance, and OnDestroy clears it and stops the seven music channels. Background sound
 * has a single slot whose current clip index is tracked, so a repeated request is ignored; a
 * looping lock slot and the channel array are kept separately from it. getChooseBgm maps a round
 * count to a clip index that PlaySound_BG can take.
 */
using UnityEngine;
using Game29;

namespace Game29
{
    public class SoundManager : MonoBehaviour
    {

        static SoundManager _instance = null;

        /// <summary>
        /// -1 means no background clip is playing; StopSound_BG resets the slot to this value.
        /// </summary>
        private int m_iNowSoundBG = -1;

        private AudioSource m_soundLock;
        private AudioSource m_soundBG;

        /// <summary>
        /// Channel slots for PlayMusic and StopMusic; valid channels run from 0 to 6.
        /// </summary>
        private AudioSource[] m_Music = new AudioSource[7];

        public AudioClip[] AllSounds;

        public static SoundManager GetInstance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = new SoundManager();
                }
                return _instance;
            }
        }

        void Awake()
        {
            _instance = this;
        }

        public AudioClip GetSound(int soundIndex)
        {
            // A negative or out-of-range index, or no registered instance, gives null.
            if (_instance != null
                && soundIndex >= 0
                && soundIndex < _instance.AllSounds.Length)
            {
                return _instance.AllSounds[soundIndex];
            }

            return null;
        }

        public void PlayMusic(AudioClip audio, int channel)
        {
            // Stores the returned source so StopMusic can stop it by channel number.
            m_Music[channel] = SoundPlayer.PlaySound(audio,
                                          true,
                                          SoundPlayer.FadeType.None,
                                          SoundPlayer.SoundType.Sound);
        }

        public void StopMusic(int channel)
        {
            // Channels past the end of the array are ignored; a stopped slot is cleared, so
            // stopping it a second time does nothing.
            if ( channel >= m_Music.Length ) {
                return;
            }

            if (m_Music[channel] != null)
            {
                m_Music[channel].Stop();
                m_Music[channel] = null;
            }
        }

        public int getChooseBgm(int noBonusRound)
        {
            // Example: 80 rounds gives 41, 250 gives 42 and 301 gives 27.
            int chooseBgm = 27;
            if (noBonusRound <= 100)
            { chooseBgm = 41; }
            else if (noBonusRound > 100 && noBonusRound <= 300)
            { chooseBgm = 42; }
            else if (noBonusRound > 300)
            { chooseBgm = 27; }
            

            return chooseBgm;
        }

        public void PlaySound_BG(int index,bool bFadeIn = true )
        {
            if ( AllSounds[ index ] == null ) {
                return;
            }

            // Asking for the clip that is already playing does nothing, so it is not restarted.
            if ( m_iNowSoundBG == index ) {
                return;
            }

            if (bFadeIn)
            {
                // Crossfade: the old source fades out while the new one fades in.
                if (m_soundBG != null)
                {
                    SoundPlayer.PlaySoundFadeOut(m_soundBG);
                }

                m_soundBG = SoundPlayer.PlaySound(AllSounds[index],
                                                  true,
                                                  SoundPlayer.FadeType.In,
                                                  SoundPlayer.SoundType.Sound);
            }
            else
            {
                // Without a fade, the old source stops at once before the new one starts.
                StopSound_BG();

                m_soundBG = SoundPlayer.PlaySound(AllSounds[index],
                                                  true,
                                                  SoundPlayer.FadeType.None,
                                                  SoundPlayer.SoundType.Sound);
            }

            // Recorded only after a start, so the early return above compares against the clip
            // that is actually playing.
            m_iNowSoundBG = index;
        }

        public void StopSound_BG()
        {
            if ( m_soundBG != null ) {
                m_soundBG.Stop();
                m_soundBG = null;
            }

            m_iNowSoundBG = -1;
        }

        public void PlaySound_Lock(int index)
        {
            // Replaces the stored lock source; StopSound_Lock stops the source stored here.
            m_soundLock = SoundPlayer.PlaySound(AllSounds[index],
                                          true,
                                          SoundPlayer.FadeType.None,
                                          SoundPlayer.SoundType.Sound);
        }

        public void StopSound_Lock()
        {
            if ( m_soundLock != null ) {
                m_soundLock.Stop();
                m_soundLock = null;
            }
        }


        void OnDestroy() 
        {
            // Only the music channels are stopped below; the background and lock sources are left
            // as they are.
            _instance = null;

            for (int i = 0; i < m_Music.Length; i++) {
                if ( m_Music[i] != null ) {
                    m_Music[i].Stop();
                    m_Music[i] = null;
                }
            }
        }
    }
}

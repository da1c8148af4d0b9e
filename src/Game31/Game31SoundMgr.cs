/*
 * Plays clips from the Sounds array by index through SoundPlayer. PlaySound plays one-shot
 * effects, and PlayMusic and StopMusic handle looping tracks held in five channels. A static
 * instance lets other code reach it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game31
{
    //31点 声音播放
    public class Game31SoundMgr : MonoBehaviour
    {
        /// <summary>
        /// This is set in Awake and cleared in OnDestroy, so it is null outside the component's
        /// lifetime.
        /// </summary>
        public static Game31SoundMgr m_Instance = null;
        public AudioClip[] Sounds;
        private AudioSource[] m_Music = new AudioSource[5];
        List<int> noUse = new List<int>();
        void Awake()
        {
            m_Instance = GetComponent<Game31SoundMgr>();
        }

        void Start()
        {
            // PlaySound skips indices 9, 15, 16 and 17. The list is filled in Start, so calls made
            // before Start are not filtered.
            noUse.Add(9);
            for (int i = 15; i <= 17; i++)
            {
                noUse.Add(i);
            }
        }

        void Update()
        {

        }

        public void PlaySound(int audio_num)
        {
            if (noUse.Contains(audio_num))
                return;
            SoundPlayer.PlaySound(Sounds[audio_num], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }

        public void PlayMusic(int audio_num, int channel)
        {
            // The looping source is kept so StopMusic can stop it later. The channel must be 0-4
            // to fit the array.
            m_Music[channel] = SoundPlayer.PlaySound(Sounds[audio_num], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }

        public void StopMusic(int channel)
        {
            // Channels past 4 are ignored. Clearing the slot after Stop makes a second call on the
            // same channel do nothing.
            if (channel >= m_Music.Length)
            {
                return;
            }
            if (m_Music[channel] != null)
            {
                m_Music[channel].Stop();
                m_Music[channel] = null;
            }
        }

        void OnDestroy()
        {
            m_Instance = null;
            // Stops every looping source still held, so none keeps playing after the manager is
            // destroyed.
            for (int i = 0; i < m_Music.Length; i++)
            {
                if (m_Music[i] != null)
                {
                    m_Music[i].Stop();
                }
            }
        }
    }
}

/*
 * Keeps a shared set of audio clips and plays them by index, either once as a sound or looping
 * into one of five music channel slots. Awake publishes the component through the static instance.
 * When TestSound is set, Awake also swaps each inspector clip for one streamed from an .ogg file.
 * Later calls only read m_Sounds by index, and the channel slots are what StopMusic and OnDestroy
 * stop and clear.
 */
using UnityEngine;
using System;

namespace Evrolia
{
    public class SoundMgr : MonoBehaviour
    {
        #region Variables
        public static SoundMgr m_Instance = null;

        public bool TestSound = false;
        public AudioClip[] m_Sounds;

        /// <summary>
        /// Five channel slots, indexes 0 to 4; each holds the source returned for looping music, or
        /// null once stopped.
        /// </summary>
        private AudioSource[] m_Music = new AudioSource[5];
        #endregion

        #region Unity
        private void Awake()
        {
            m_Instance = GetComponent<SoundMgr>();
            if (TestSound)
            {
                string url = string.Empty;
                for (int i = 0; i < m_Sounds.Length; ++i)
                {
                    // A Unity object's ToString starts with its name, so names[0] is the clip name
                    // up to the first space, and that name plus .ogg is the file loaded.
                    string[] names = m_Sounds[i].ToString().Split(' ');
                    url = "file://" + Utility.RentetiaUtility.GetDocFileName(names[0] + ".ogg");
                    WWW www = new WWW(url);
                    // The loaded clip replaces the inspector one in place, so later PlaySound and
                    // PlayMusic calls by the same index use the file version.
                    m_Sounds[i] = www.GetAudioClip(true, true);
                }
            }
        }

        private void Update()
        {
        }
        #endregion

        #region Interface
        public void PlaySound(int audioIndex)
        {
            if (m_Sounds[audioIndex])
            {
                SoundPlayer.PlaySound(m_Sounds[audioIndex], false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
            }
        }

        public void PlayMusic(int audioIndex, int channel)
        {
            if (m_Sounds[audioIndex])
            {
                // Replaces whatever source the slot held without stopping it first.
                m_Music[channel] = SoundPlayer.PlaySound(m_Sounds[audioIndex], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
            }
        }

        public void StopMusic(int channel)
        {
            // Channels 5 and above are ignored here; a null slot means nothing is playing on it.
            if (channel >= m_Music.Length) { return; }
            if (m_Music[channel] != null)
            {
                m_Music[channel].Stop();
                m_Music[channel] = null;
            }
        }
        #endregion
        #region OnDestroy
        private void OnDestroy()
        {
            m_Instance = null;
            for (int i = 0; i < m_Music.Length; ++i)
            {
                if (m_Music[i] != null)
                {
                    m_Music[i].Stop();
                    m_Music[i] = null;
                }
            }
        }
        #endregion
    }
}

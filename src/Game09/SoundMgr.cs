/*
 * Plays Game09's clips: one-shots go straight to SoundPlayer, looped music is kept per channel 0
 * to 2 so it can be stopped later. OnDestroy stops every channel and clears the static instance if
 * it is this one.
 */
using UnityEngine;

namespace Game09
{
    // Game09's sounds: one-shots and looped music on numbered channels
    public class SoundMgr : MonoBehaviour
    {
        public static SoundMgr _instance;
        public AudioClip soundBgm;
        public AudioClip soundStarBns;
        public AudioClip soundCoinFall;
        private AudioSource[] m_Music = new AudioSource[3];

        public static SoundMgr instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Object.FindObjectOfType<SoundMgr>();
                }
                return _instance;
            }
        }

        public void play(AudioClip clip)
        {
            if (clip != null)
            {
                SoundPlayer.PlaySound(clip);
            }
        }

        public void music(AudioClip clip, int channel)
        {
            // The old music on the channel stops first, so a channel never holds two loops; a null
            // clip just leaves it silent.
            stop(channel);
            if (clip != null)
            {
                m_Music[channel] = SoundPlayer.PlaySound(clip, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Music);
            }
        }

        public void stop(int channel)
        {
            if (m_Music[channel] != null)
            {
                m_Music[channel].Stop();
                m_Music[channel] = null;
            }
        }

        private void OnDestroy()
        {
            for (int i = 0; i < m_Music.Length; i++)
            {
                stop(i);
            }
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}

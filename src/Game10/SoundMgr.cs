/*
 * Plays one-shot clips through SoundPlayer and keeps looped music on five numbered channels,
 * remembering each channel's AudioSource so it can be stopped later. The static handle points at
 * the most recently awakened instance. Starting music on a channel first stops whatever that
 * channel held, and destroying the object stops every channel.
 */
using UnityEngine;

namespace Game10
{
    // Fruit Monster's sounds: one-shots and looped music on numbered channels
    public class SoundMgr : MonoBehaviour
    {
        public static SoundMgr m_Instance = null;

        public AudioClip ngBgm, ngStart, ngRoll1, ngRoll2, ngPane, ngIcon, ngNumber, ngGet, ngGold1, ngGold2;
        public AudioClip ngLine1, ngLine2, ngLine3, ngLine4;
        public AudioClip bgBgm, bgInto, bgInto1, bgOut, bgRune, bgFlower;

        /// <summary>
        /// Channels run from 0 to 4. StopMusic ignores a higher number, but PlayMusic stores
        /// straight into the array, so its channel must be within that range.
        /// </summary>
        private AudioSource[] m_Music = new AudioSource[5];

        private void Awake()
        {
            m_Instance = this;
        }

        public void PlaySound(AudioClip clip)
        {
            if (clip != null)
            {
                SoundPlayer.PlaySound(clip);
            }
        }

        public void PlayMusic(AudioClip clip, int channel)
        {
            // The old loop is stopped before its reference is replaced. A null clip therefore just
            // silences the channel.
            StopMusic(channel);
            if (clip != null)
            {
                m_Music[channel] = SoundPlayer.PlaySound(clip, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Music);
            }
        }

        public void StopMusic(int channel)
        {
            if (channel >= m_Music.Length) { return; }
            if (m_Music[channel] != null)
            {
                m_Music[channel].Stop();
                m_Music[channel] = null;
            }
        }

        private void OnDestroy()
        {
            for (int i = 0; i < m_Music.Length; ++i)
            {
                StopMusic(i);
            }
            // Another instance may have taken over the handle in its own Awake, so the handle is
            // cleared only if it still points here.
            if (m_Instance == this)
            {
                m_Instance = null;
            }
        }
    }
}

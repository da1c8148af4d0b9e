/*
 * Holds the clip table and a static instance that Awake sets and OnDestroy clears. Other classes
 * fetch clips by index through it, start and stop a looping background track, and play a tick when
 * a spin angle lands near a slot boundary.
 */
using UnityEngine;

namespace Game25
{
    public class SoundManager : MonoBehaviour
    {
        public AudioClip[] AllSounds;

        int musicIndex;
        AudioSource bgMusic;
        #region 音效播放
        private static SoundManager m_Instance = null;

        public static SoundManager GetInstance
        {
            get
            {
                if (null == m_Instance)
                {
                    m_Instance = new SoundManager();
                }
                return m_Instance;
            }
        }
        void Awake()
        {
            m_Instance = this;
        }

        public AudioClip GetSound(int soundIndex)
        {
            // An out-of-range index, or no instance, gives null.
            if (m_Instance != null && soundIndex >= 0 && soundIndex < m_Instance.AllSounds.Length)
            {
                return m_Instance.AllSounds[soundIndex];
            }

            return null;
        }

        #endregion

        #region 背景音乐

        public void PlayBGMusic()
        {
            // musicIndex keeps its default of 0 in this class, so clip 0 plays looping.
            bgMusic = SoundPlayer.PlaySound(GetInstance.GetSound(musicIndex), true);
        }

        public void DestroyBGMusic()
        {
            if (bgMusic != null)
            {
                bgMusic.Stop();
            }
        }
        #endregion

        public void PlaySpinSingleSound(float angles)
        {
            // C# % keeps the sign of the left operand, so both bounds are tested. An angle of 37
            // gives 1 and ticks, 45 gives 9 and does not, and -37 gives -1 and ticks.
            if (angles % 18 > -2 && angles % 18 < 2)
            {
                SoundPlayer.PlaySound(GetInstance.GetSound(2));
            }
        }

        void OnDestroy()
        {
            m_Instance = null;
        }
    }
}

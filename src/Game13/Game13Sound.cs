/*
 * Holds the game's audio clips and hands them out by SOUND_TYPE, using the enum's ordinal as the
 * index into AllSounds, so the inspector order must match the enum. Awake sets the static instance
 * and OnDestroy clears it. In test mode every request returns null.
 */
using UnityEngine;
namespace Game13
{
    public class Game13Sound : MonoBehaviour
    {
        public enum SOUND_TYPE
        {
            BUTTON_BET,
            BUTTON_START,
            BUTTON_EXIT,

            BG,
            START,
            POKE,
            LIGHT,
            WIN,
            NO_WIN,
        };
        /// <summary>
        /// Sized for ten entries; the enum has nine members, so indices 0–8 are used.
        /// </summary>
        public AudioClip[] AllSounds = new AudioClip[10];

        private static Game13Sound m_Instance = null;
        public static Game13Sound GetInstance
        {
            get
            {
                if (null == m_Instance)
                {
                    m_Instance = new Game13Sound();
                }
                return m_Instance;
            }
        }

        void Awake()
        {
            m_Instance = this;
        }

        public AudioClip GetSound(SOUND_TYPE soundType)
        {
            // Returns a clip only outside test mode and only while a static instance is set; in
            // every other case it returns null.
            if (!Game13.bTestMode)
            {
                if (m_Instance != null)
                {
                    return AllSounds[(int)soundType];
                }
            }
            return null;
        }

        void OnDestroy()
        {
            m_Instance = null;
        }
    }
}

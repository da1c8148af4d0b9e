using UnityEngine;

namespace Game28
{
    // Game28's scene root: the parts call it for the game's sounds and whether the bonus game runs
    public class Game28Main : MonoBehaviour
    {
        public AudioClip[] m_Sounds;
        public bool m_bBonusGame = false;

        private AudioSource m_Loop;

        // plays sound number no; a looped one replaces the last loop
        public void playSound(int no, bool bLoop)
        {
            if (m_Sounds == null || no >= m_Sounds.Length || m_Sounds[no] == null)
            {
                return;
            }
            if (!bLoop)
            {
                SoundPlayer.PlaySound(m_Sounds[no]);
                return;
            }
            if (m_Loop != null)
            {
                m_Loop.Stop();
            }
            m_Loop = SoundPlayer.PlaySound(m_Sounds[no], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Music);
        }

        void OnDestroy()
        {
            if (m_Loop != null)
            {
                m_Loop.Stop();
                m_Loop = null;
            }
        }
    }
}

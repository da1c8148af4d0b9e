/*
 * Plays game sounds by clip index: one-shots go through SoundPlayer.PlaySound, while loops each
 * use a channel slot whose AudioSource is added to this object on first use and reused afterwards.
 * The last instance to wake is kept in _instance for other classes to call.
 */
using UnityEngine;

namespace Dalnetia
{
    // Dalnetia sounds by index
    public enum enuSoundName
    {
        Start_1,
        Start_2,
        Stop_1,
        Stop_2,
        Type3_Wild,
        Type3_WildParticle,
    }

    // Dalnetia sound player: one-shots and looping channels
    public class CSoundPlayer : MonoBehaviour
    {
        public enum SoundEnum
        {
            /// <summary>
            /// SoundEnum values are clip indices from 10 upward: BonusPlay is 11 and LMT_Victory is
            /// 20.
            /// </summary>
            BunsGameBGM = 10,
            BonusPlay,
            BonusPrize,
            BonusPrizeBurst,
            BonusPrizeRole1,
            BonusPrizeRole2,
            BonusPrizeRole3,
            BonusPrizeRole4,
            BonusVS,
            BonusLose,
            LMT_Victory,
        }

        public const int Loop_Bonus = 0;
        public const int Loop_SingleBonus = 3;

        public static CSoundPlayer _instance;

        public AudioClip[] m_aryClip;
        // looping channels
        public AudioSource[] m_aryLoop = new AudioSource[4];

        void Awake()
        {
            _instance = this;
        }

        AudioClip getClip(int index)
        {
            // A missing array or an index outside it gives null, so PlayOnce stays silent.
            if (m_aryClip == null || index < 0 || index >= m_aryClip.Length)
            {
                return null;
            }
            return m_aryClip[index];
        }

        public void PlayOnce(int index)
        {
            AudioClip clip = getClip(index);
            if (clip != null)
            {
                SoundPlayer.PlaySound(clip);
            }
        }

        public void PlayOnce(SoundEnum sound)
        {
            PlayOnce((int)sound);
        }

        public void PlayLoop(int index, int channel)
        {
            // channel must lie within m_aryLoop's length or this access throws.
            if (m_aryLoop[channel] == null)
            {
                m_aryLoop[channel] = gameObject.AddComponent<AudioSource>();
            }
            // A bad index leaves the source with a null clip, so the channel plays nothing.
            m_aryLoop[channel].clip = getClip(index);
            m_aryLoop[channel].loop = true;
            m_aryLoop[channel].Play();
        }

        public void PlayLoop(SoundEnum sound, int channel)
        {
            PlayLoop((int)sound, channel);
        }

        public void StopLoop(int channel)
        {
            // A channel that was never played has no source yet and is skipped.
            if (m_aryLoop[channel] != null)
            {
                m_aryLoop[channel].Stop();
            }
        }
    }
}

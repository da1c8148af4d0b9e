/*
 * Plays individual sound effects, with each EventN method fetching one sound from SoundManager by
 * index and passing it to SoundPlayer. Nothing in this class calls these private methods; they
 * take no arguments and differ only in the sound index.
 */
using UnityEngine;

namespace Game29
{
    public class CBonusAniEvent : MonoBehaviour
    {
        /// <summary>
        /// The remaining PlaySound arguments are the same in all eight methods, so a new event
        /// needs only a new name and sound index.
        /// </summary>
        void Event0()
        {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(15), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }
        void Event1()
        {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(16), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }
        void Event2()
        {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(19), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }
        void Event3()
        {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(20), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }
        void Event4()
        {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(21), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }


        void Event7()
        {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(17), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }
        void Event8()
        {
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(24), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }

        void Event10()
        {
           SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(18), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
        }        
    }

}

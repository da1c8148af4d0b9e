/*
 * Holds the boards of a bonus respin and runs the bonus intro. StartRunShow plays BonusIconAni on
 * every cell whose flag is set and starts a frame counter. Update counts frames and calls
 * onAnimEnd once after 30 × FrameTick frames. The Evrolia enums give sound indexes numbered from
 * 21 and the depths of the bonus panels.
 */
using System.Collections.Generic;
using UnityEngine;
using Evrolia;

namespace NewGameData
{
    // One respin of the bonus: its cascade of boards
    public class BonusRound
    {
        public List<Evrolia.NewGameData.LineResult> m_Round = new List<Evrolia.NewGameData.LineResult>();
    }

    // The bonus intro: the bonus cells play their animation, then onAnimEnd
    public class BounsAni : MonoBehaviour
    {
        public BonusIconAni[] m_Items = new BonusIconAni[15];
        public int FrameTick = 2;
        /// <summary>
        /// Called once for each StartRunShow, when the frame count is reached; it may be left null.
        /// </summary>
        public System.Action onAnimEnd;

        private bool m_bPlay = false;
        private int Timer = 0;

        public void StartRunShow(bool[] icons)
        {
            // The loop runs only to the shorter of icons and m_Items, so flags past the 15th cell
            // are ignored.
            for (int i = 0; i < icons.Length && i < m_Items.Length; i++)
            {
                if (icons[i])
                {
                    m_Items[i].PlayBonusIconAni(FrameTick);
                }
            }
            m_bPlay = true;
            Timer = 0;
        }

        public void StopItemsAni()
        {
            for (int i = 0; i < m_Items.Length; i++)
            {
                // Stops every slot, not only the cells StartRunShow started.
                m_Items[i].StopBonusIconAni();
            }
        }

        void Update()
        {
            if (!m_bPlay)
            {
                return;
            }
            // With FrameTick 2, onAnimEnd fires on the 60th Update. Clearing m_bPlay first makes
            // it fire once, and StartRunShow resets Timer so the intro can run again.
            Timer++;
            // 30 frames
            if (Timer == 30 * FrameTick)
            {
                m_bPlay = false;
                if (onAnimEnd != null)
                {
                    onAnimEnd();
                }
            }
        }
    }
}

namespace Evrolia
{
    // MajesticSculpture sound indexes (after the main game's)
    public enum eMSKSound
    {
        WIN_DIAMOND1 = 21,
        SFX_COUNT_WIN,
        SFX_COUNT_BIG_WIN,
        ENV_BG_RESPIN_ROLL,
        MUSIC_BG_REEL,
        ENV_RESPIN_DIDIDONG,
        ENV_BG_RESPIN_OVER,
        ENV_BG_RESPIN_THUNDER,
        ENV_RESPIN_COUNT,
    }

    // depths of the bonus backgrounds
    public enum eUIPanelDepth
    {
        NoShow = -10,
        Bonus_Background = 20,
        BonusLight = 21,
    }
}

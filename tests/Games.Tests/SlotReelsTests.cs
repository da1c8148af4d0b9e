/*
 * Builds a slot machine from bare objects and drives it frame by frame through one spin and one
 * cascade. The sound manager (landing clip at index 8), a frame animator with one sprite per cell,
 * and a SlotMgr of five reels by three rows are each filled while inactive and then switched on.
 * Cell reads what a grid position shows by matching a reel child's height to the row. Frames steps
 * until the manager and every reel are idle. The calls keep their order: Init before Play,
 * SetTarget only once the manager reports ROLL, and SetExplodeTarget before StartExplodeDown.
 */
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    /// <summary>
    /// The slot reels (SlotMgr with its Bar per reel), as a slot game's scene holds them.
    /// </summary>
    public class SlotReelsTests
    {
        /// <summary>
        /// Boards are flat arrays of BARS * ROWS = 15 cells indexed row * BARS + bar, so index 7 is
        /// row 1 of reel 2.
        /// </summary>
        private const int BARS = 5;
        private const int ROWS = 3;

        // the sprite shown at a reel's row (row 0 at the top, y 100)
        private static string Cell(SlotMgr slot, int bar, int row)
        {
            Transform reel = slot.m_BarList[bar].transform;
            for (int i = 0; i < reel.childCount; i++)
            {
                // Children are matched by height, not by child index. Row r sits at y = 100 - 100
                // * r (100, 0 and -100 for rows 0..2, one IconHeight apart), and the 0.5 tolerance
                // absorbs float error.
                if (System.Math.Abs(reel.GetChild(i).localPosition.y - (100f - 100f * row)) < 0.5f)
                {
                    return reel.GetChild(i).Find("Icon").GetComponent<UISprite>().spriteName;
                }
            }
            // Null when no child sits at that height, so the calling assertion fails on a null
            // sprite name.
            return null;
        }

        /// <summary>
        /// The condition is checked after each frame, so at least one frame always runs; false
        /// means max frames passed without both levels idle.
        /// </summary>
        private static bool Frames(SlotMgr slot, int max)
        {
            for (int n = 0; n < max; n++)
            {
                Player.Frame(1f / 30f);
                if (slot.m_enuStatus == SlotMgr.enuStatus.NO_ACTION && slot.m_BarList.TrueForAll(b => b.m_enuStatus == Bar.enuStatus.NO_ACTION))
                {
                    return true;
                }
            }
            return false;
        }

        [Fact]
        public void SlotReels_SpinStopOnTheTargets_CascadeRefillsTheExplodedReels()
        {
            Player.Reset();
            // the game's sounds (8: a reel lands) and the frame animations of the 15 cells
            Evrolia.SoundMgr sounds = new GameObject("SoundMgr").AddComponent<Evrolia.SoundMgr>();
            sounds.m_Sounds = new AudioClip[9];
            sounds.m_Sounds[8] = AudioClip.Create("land", 44100, 1, 44100, false);
            GameObject framesGo = new GameObject("FrameAni");
            // Activated only after its 15 sprites are assigned, so the component's Awake and
            // OnEnable run with m_Frames already filled.
            framesGo.SetActive(false);
            Evrolia.FrameAni frames = framesGo.AddComponent<Evrolia.FrameAni>();
            for (int i = 0; i < 15; i++)
            {
                frames.m_Frames[i] = Child(framesGo, "Frame" + i).AddComponent<UISprite>();
            }
            framesGo.SetActive(true);

            // the reels: a reel template (ObjBar) and an icon (Icon and its Base)
            GameObject icon = new GameObject("SlotIcon");
            Child(icon, "Icon").AddComponent<UISprite>();
            Child(icon, "Base").AddComponent<UISprite>();
            GameObject slotGo = new GameObject("Slot");
            slotGo.SetActive(false);
            Child(slotGo, "ObjBar");
            SlotMgr slot = slotGo.AddComponent<SlotMgr>();
            slot.BarCount = BARS;
            slot.IconCount = ROWS;
            slot.IconWidth = 100;
            slot.IconHeight = 100;
            slot.IconName = "Icon";
            slot.IconsIndex = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
            slot.m_Icon = icon;
            slot.m_FrameAni = frames;
            slotGo.SetActive(true);
            Player.Frame(1f / 30f);
            Assert.Equal(BARS, slot.m_BarList.Count);

            // a first board, then a spin; Stop before the reels roll is ignored
            int[] board = new int[15];
            int[] target = new int[15];
            for (int i = 0; i < 15; i++)
            {
                board[i] = 1;
                // Targets 10..24 give each cell a distinct sprite, Icon10 to Icon24, so a cell
                // landing in the wrong place is caught.
                target[i] = 10 + i;
            }
            slot.Init(board);
            slot.Play();
            slot.Stop();
            // Stop right after Play leaves the status at PLAY; ten frames later it is ROLL, and
            // only then are SetTarget and Stop issued.
            Assert.Equal(SlotMgr.enuStatus.PLAY, slot.m_enuStatus);
            for (int i = 0; i < 10; i++)
            {
                Player.Frame(1f / 30f);
            }
            Assert.Equal(SlotMgr.enuStatus.ROLL, slot.m_enuStatus);
            slot.SetTarget(target);
            slot.Stop();
            Assert.True(Frames(slot, 300));
            for (int bar = 0; bar < BARS; bar++)
            {
                for (int row = 0; row < ROWS; row++)
                {
                    // For example, reel 2, row 1 expects target[1 * 5 + 2] = 17, shown as Icon17.
                    Assert.Equal("Icon" + target[row * BARS + bar].ToString("00"), Cell(slot, bar, row));
                }
            }
            Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.clip == sounds.m_Sounds[8]);

            // cascade: the middle row of reels 0..3 explodes; those reels drop and refill with the new board, reel 4 stays
            bool[] map = new bool[15];
            int[] refill = new int[15];
            for (int i = 0; i < 15; i++)
            {
                // Row 1 is i / 5 == 1 and reels 0..3 are i % 5 < 4, so cells 5, 6, 7 and 8
                // explode, and cell 9 on reel 4 does not.
                map[i] = i / BARS == 1 && i % BARS < 4;
                refill[i] = 30 + i;
            }
            slot.SetExplodeTarget(map, refill);
            slot.StartExplodeDown(1f, 1);
            Player.Frame(1f / 30f);
            Player.Frame(1f / 30f);
            // Two frames after the start, cell 5 (row 1, reel 0), the first exploded cell, shows
            // the first explode sprite.
            Assert.True(frames.m_Frames[5].gameObject.activeSelf);
            Assert.Equal("explode_00", frames.m_Frames[5].spriteName);
            Assert.True(Frames(slot, 600));
            for (int bar = 0; bar < BARS; bar++)
            {
                for (int row = 0; row < ROWS; row++)
                {
                    // A reel with any exploded cell shows the new board in all three rows, not
                    // only in the exploded one. Reel 0, row 0 expects refill[0] = 30 (Icon30),
                    // while reel 4, row 2 keeps target[14] = 24 (Icon24).
                    int expected = bar < 4 ? refill[row * BARS + bar] : target[row * BARS + bar];
                    Assert.Equal("Icon" + expected.ToString("00"), Cell(slot, bar, row));
                }
            }
        }
    }
}

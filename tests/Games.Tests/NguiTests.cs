/*
 * Each test drives NGUI widgets frame by frame with Player.Frame and checks their state between
 * frames, with no network involved. Objects are built under an inactive root, which is activated
 * once every field is wired, so the components wake with their references already set. The Atlas
 * helper fills UIAtlas.spriteList, and the widgets take sprite sizes from those entries, which is
 * why the asserted sprite heights match the atlas sizes. The first test covers the win pop-up fade
 * and digit layout, the second the reel layout, spin and stop positions.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    /// <summary>
    /// Jobs that run on the NGUI widgets alone: the win score pop-up with sprite digits and
    /// the reel strips, built as their scenes hold them and driven frame by frame.
    /// </summary>
    public class NguiTests
    {
        // an atlas holding the named sprites, each w x h
        private static UIAtlas Atlas(int w, int h, params string[] names)
        {
            // Every sprite gets the same size; the widgets read their size back from these
            // entries.
            UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
            foreach (string name in names)
            {
                UISpriteData sd = new UISpriteData();
                sd.name = name;
                sd.width = w;
                sd.height = h;
                atlas.spriteList.Add(sd);
            }
            return atlas;
        }

        [Fact]
        public void WinScorePopUpFadesInWithSpriteDigits()
        {
            Player.Reset();
            UIAtlas atlas = Atlas(30, 40, "pre0", "pre1", "pre2", "pre3", "pre4", "pre5", "pre6", "pre7", "pre8", "pre9");

            // the pop-up as its prefab holds it: a container widget and a number widget under it
            GameObject root = new GameObject("WinShow");
            root.SetActive(false);
            UIWidget container = root.AddComponent<UIWidget>();
            GameObject numberGo = Child(root, "Number");
            // The digit sprites take this depth, as the depth 7 check further down shows.
            numberGo.AddComponent<UIWidget>().depth = 7;
            CSpriteNumber number = numberGo.AddComponent<CSpriteNumber>();
            number.m_Atlas = atlas;
            number.m_sPreName = "pre";
            // This is the digit spacing: four centred digits sit at -45, -15, 15 and 45, that is
            // -1.5 × 30 plus 30 per digit.
            number.m_iWidth = 30;
            number.m_textAlign = TextAlignment.Center;
            CWinShowMgr win = root.AddComponent<CWinShowMgr>();
            win.m_container = container;
            win.m_Number = number;
            root.SetActive(true);
            // Once awake and before FadeIn, the container is fully transparent.
            Assert.Equal(0f, container.alpha);

            // With 10 as the first argument, nine frames leave alpha between 0.8 and 1 and the
            // tenth reaches exactly 1, so the fade takes that many frames; 1234 is the number the
            // digits show.
            win.FadeIn(10, 1234);
            for (int i = 0; i < 9; i++)
            {
                Player.Frame(1f / 30f);
            }
            Assert.True(container.alpha > 0.8f && container.alpha < 1f);
            Player.Frame(1f / 30f);
            Assert.Equal(1f, container.alpha);
            Assert.Equal(1f, root.transform.localScale.x);
            Assert.Equal(1f, root.transform.localScale.y);

            // four digit sprites, centred, 30 apart, on the number's depth, sized from the atlas
            Assert.Equal(4, numberGo.transform.childCount);
            // 1234 gives one NumberUnit child per digit, and digit value d uses sprite "pre" + d,
            // so child i shows pre(i + 1).
            for (int i = 0; i < 4; i++)
            {
                Transform unit = numberGo.transform.GetChild(i);
                UISprite sprite = unit.GetComponent<UISprite>();
                Assert.Equal("NumberUnit", unit.name);
                Assert.True(unit.gameObject.activeSelf);
                Assert.Equal("pre" + (i + 1), sprite.spriteName);
                Assert.Equal(-45f + 30f * i, unit.localPosition.x);
                Assert.Equal(7, sprite.depth);
                // The height 40 comes from the atlas entry, not from m_iWidth.
                Assert.Equal(40, sprite.height);
            }

            // a shorter number reuses the units and hides the rest; fading out calls back at the end
            number.SetNumber(56);
            // 56 reuses the first two units; the fourth unit still exists and is hidden by alpha
            // 0.
            Assert.Equal("pre5", numberGo.transform.GetChild(0).GetComponent<UISprite>().spriteName);
            Assert.Equal(0f, numberGo.transform.GetChild(3).GetComponent<UISprite>().alpha);
            List<GameObject> ended = new List<GameObject>();
            // FadeOut over 5 frames brings alpha to 0 and then calls the callback once, passing
            // the pop-up's root object.
            win.FadeOut(5, go => ended.Add(go));
            for (int i = 0; i < 5; i++)
            {
                Player.Frame(1f / 30f);
            }
            Assert.Equal(0f, container.alpha);
            Assert.Equal(new List<GameObject> { root }, ended);

            // the sprite-renderer digits (CUGUITexNumber, used by the round and jackpot boards)
            GameObject digit = new GameObject("Digit");
            digit.AddComponent<SpriteRenderer>();
            CUGUITexNumber tex = new GameObject("TexNumber").AddComponent<CUGUITexNumber>();
            tex.m_prefabNumber = digit;
            tex.m_fWidth = 10f;
            // Each digit is a clone of m_prefabNumber whose sprite is taken from m_listSpriteRef
            // by digit value, so list index d must hold the sprite for d.
            for (int d = 0; d < 10; d++)
            {
                Sprite s = new Sprite();
                s.name = "d" + d;
                tex.m_listSpriteRef.Add(s);
            }
            // 907 gives three children in digit order, 9 first and 7 last; with m_fWidth 10 the
            // last digit sits at x = 10.
            tex.SetNumber(907);
            Assert.Equal(3, tex.transform.childCount);
            Assert.Equal("d9", tex.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("d7", tex.transform.GetChild(2).GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(10f, tex.transform.GetChild(2).localPosition.x);
        }

        [Fact]
        public void ReelStripsSpinStopOnTheTargetsAndReportTheEnd()
        {
            Player.Reset();
            string[] names = { "icon0", "icon1", "icon2", "icon3", "icon4", "icon5", "icon6", "icon7" };
            UIAtlas atlas = Atlas(100, 80, names);

            // the slot unit prefab: a sprite and its CSlotUnit
            GameObject unitPrefab = new GameObject("SlotUnit");
            unitPrefab.AddComponent<UISprite>();
            unitPrefab.AddComponent<Public.CSlotUnit>();

            // five bars of four units under a clipping panel, as the reel scene holds them
            GameObject root = new GameObject("Bars");
            root.SetActive(false);
            UIPanel panel = root.AddComponent<UIPanel>();
            Public.CBarManager mgr = root.AddComponent<Public.CBarManager>();
            mgr.m_atlas = atlas;
            mgr.m_arySName = names;
            mgr.m_iDelayPlay = 3;
            // With auto adjust on, a single frame lays out the clip region and the bar positions
            // from the bar sizes, as checked after that frame.
            mgr.m_bAutoAdjust = true;
            for (int i = 0; i < 5; i++)
            {
                GameObject barGo = Child(root, "Bar" + i);
                barGo.AddComponent<UIPanel>();
                Public.CBarUnit bar = barGo.AddComponent<Public.CBarUnit>();
                bar.m_prefabsSlotUnit = unitPrefab;
                // Four units per bar, yet each bar holds five children after layout, as asserted
                // below.
                bar.m_iUnitConut = 4;
                bar.m_iWidth = 100;
                bar.m_iHeight = 80;
                // Auto-stop ticks of 20, 25, 30, 35 and 40 make the bars stop one after another.
                bar.m_iAutoStopTick = 20 + 5 * i;
                bar.m_fRunSpeed = 30f;
                bar.m_fSpeedUp = 1.2f;
                bar.m_fSlowDown = 0.8f;
                bar.m_fPowerDown = 0.5f;
                mgr.m_listBarUnit.Add(bar);
            }
            Public.CSlotBarDemo demo = new GameObject("Demo").AddComponent<Public.CSlotBarDemo>();
            demo.m_barMgr = mgr;
            root.SetActive(true);
            Player.Frame(1f / 30f);

            // Worked layout: the clip is 5 bars × 100 = 500 wide and 4 units × 80 = 320 high; bars
            // sit at x = 100 × index, so bar 4 is at 400 and the offset is 200, midway between the
            // first and last bar, and -160, half the height downward.
            Assert.Equal(new Vector4(0f, 0f, 500f, 320f), panel.baseClipRegion);
            Assert.Equal(new Vector2(200f, -160f), panel.clipOffset);
            Assert.Equal(400f, mgr.m_listBarUnit[4].transform.localPosition.x);
            Assert.Equal(5, mgr.m_listBarUnit[0].transform.childCount);

            int finished = 0;
            // The loop below stops at the first m_funFinish call, after which bar 0 is no longer
            // running.
            mgr.m_funFinish += () => finished++;
            demo.onAllStart();
            int frames = 0;
            // The 600-frame cap, 20 simulated seconds, makes a spin that never ends fail the
            // assert instead of looping forever.
            while (finished == 0 && frames < 600)
            {
                Player.Frame(1f / 30f);
                frames++;
            }
            Assert.Equal(1, finished);
            Assert.False(mgr.m_listBarUnit[0].isRun());

            // each bar shows its column of the demo's targets, top to bottom, in rows 80 apart
            int[] targets = { 0, 1, 2, 3, 1, 2, 3, 4, 2, 3, 4, 5, 3, 4, 5, 6, 4, 5, 6, 7 };
            for (int b = 0; b < 5; b++)
            {
                Transform bar = mgr.m_listBarUnit[b].transform;
                for (int row = 0; row < 4; row++)
                {
                    string shown = null;
                    foreach (Transform unit in bar)
                    {
                        // Rows sit at y = 0, -80, -160 and -240 from the top; the compare is
                        // exact, so units must land precisely on the row.
                        if (unit.localPosition.y == -80f * row)
                        {
                            shown = unit.GetComponent<UISprite>().spriteName;
                        }
                    }
                    Assert.Equal(names[targets[b * 4 + row]], shown);
                }
            }
        }
    }
}

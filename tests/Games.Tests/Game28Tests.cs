using System.Collections.Generic;
using Game28;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.G5Scene;

namespace Games.Tests
{
    // G5 Game28 parts (jobs 18-20): the cube board cells, the line lamps and LED frame, the sliding banners,
    // each built on GameObjects as the scene holds them and ticked as Game28Main ticks them.
    public class Game28Tests
    {
        // a prefab: an object with a UISprite child
        private static GameObject Prefab(GameObject prefabs, string name)
        {
            GameObject go = Child(prefabs, name);
            Sprite(go, "Sprite");
            return go;
        }

        private static GameObject Prefabs()
        {
            GameObject prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            return prefabs;
        }

        [Fact]
        public void J18_CubeCell_PlaysItsSuitTwiceThenHolds_BreakExplodesAndHides()
        {
            Player.Reset();
            GameObject prefabs = Prefabs();
            GameObject board = new GameObject("Board");
            SquareUnit cell = Child(board, "Square0").AddComponent<SquareUnit>();
            cell.pabCube = Prefab(prefabs, "Cube");
            cell.initSquareUnit(6, 0);
            UISprite image = cell.transform.GetChild(0).GetComponentInChildren<UISprite>();
            Assert.Equal("Club0", image.spriteName);
            Assert.False(cell.transform.Find("cubeDark").GetComponentInChildren<UISprite>(true).gameObject.activeSelf);

            cell.Initial(2);
            Assert.Equal("Heart0", image.spriteName);
            for (int i = 0; i < 17; i++)
            {
                Assert.Equal(0, cell.tick(2));
            }
            Assert.Equal(1, cell.tick(2));
            Assert.Equal("Heart9", image.spriteName);
            cell.ShowDark(true);
            UISprite dark = cell.transform.Find("cubeDark").GetComponentInChildren<UISprite>();
            Assert.Equal("point", dark.spriteName);
            Assert.Equal(0.47f, dark.alpha);
            cell.AssignPicture(3);
            Assert.Equal("Diamond0", image.spriteName);

            Break explosion = Child(board, "Break").AddComponent<Break>();
            UISprite spark = Sprite(board, "Spark");
            spark.width = 100;
            explosion.initBreak(10, 20, spark);
            Assert.Equal(110, spark.width);
            explosion.start();
            for (int i = 0; i < 12; i++)
            {
                Assert.False(explosion.tick());
            }
            Assert.Equal("break13", spark.spriteName);
            Assert.True(explosion.tick());
            Assert.False(spark.gameObject.activeSelf);
        }

        [Fact]
        public void J19_LineLamps_ShowAndHide_LedFrameCyclesItsColours_Mode3PlaysTheLedFrames()
        {
            Player.Reset();
            GameObject lamps = new GameObject("LineShower");
            foreach (string name in new string[] { "Yellow", "Purple", "Red", "Blue", "Green" })
            {
                GameObject group = Child(lamps, name);
                group.AddComponent<UIWidget>();
                for (int i = 0; i < 10; i++)
                {
                    Sprite(group, (name == "Yellow" ? "aYellowLines" : "Lines") + i);
                }
            }
            LineShower lines = lamps.AddComponent<LineShower>();
            lines.initLineShower();
            lines.Show(2, 4);
            Assert.True(lamps.transform.Find("Red").GetComponentsInChildren<UISprite>(true)[4].gameObject.activeSelf);
            Assert.False(lamps.transform.Find("Red").GetComponentsInChildren<UISprite>(true)[3].gameObject.activeSelf);
            lines.Hide();
            Assert.False(lamps.transform.Find("Red").GetComponentsInChildren<UISprite>(true)[4].gameObject.activeSelf);

            GameObject prefabs = Prefabs();
            GameObject ledGo = new GameObject("Led");
            Child(ledGo, "LedPanel").AddComponent<UIWidget>();
            Child(ledGo, "LedAniPanel").AddComponent<UIWidget>();
            Led led = ledGo.AddComponent<Led>();
            led.aStripLedUnit = Prefab(prefabs, "StripLed");
            led.aStripAniUnit = Prefab(prefabs, "StripAni");
            led.initLed();
            Assert.Equal(16, led.aStripLed.Count);
            Assert.Equal(4, led.aArcLed.Count);

            led.Mode5();
            led.tick();
            string first = led.aStripLed[0].spriteName;
            int colour = int.Parse(first.Substring(3)) - 1;
            Assert.All(led.aStripLed, delegate (UISprite strip) { Assert.Equal(first, strip.spriteName); });
            Assert.Equal("led" + (colour + 6), led.aArcLed[2].spriteName);
            led.tick();
            Assert.Equal("led" + ((colour + 1) % 5 + 1), led.aStripLed[9].spriteName);

            // mode 3: a shown LED plays its colour's frames over it
            led.Mode3();
            led.Show(1, 2, 5);
            Assert.True(led.aLedAni[5].gameObject.activeSelf);
            Assert.True(led.aLedAni[5].m_bPlaying);
            Assert.StartsWith("Ledred_", led.aLedAni[5].GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void J20_NumberBanner_SlidesInToItsPlace_CLayerFadesIn_HideResets()
        {
            Player.Reset();
            GameObject go = new GameObject("Message");
            foreach (string name in new string[] { "aTest", "bTest", "cTest", "aNumber1_1", "aNumber1_2", "aNumber1_3", "bNumber1_1", "bNumber1_2", "bNumber1_3", "cNumber1_1", "cNumber1_2", "cNumber1_3", "aNumber3", "bNumber3", "cNumber3" })
            {
                Sprite(go, name).width = 60;
            }
            CMessage message = go.AddComponent<CMessage>();
            message.m_root = go.AddComponent<Game28Main>();
            message.initMessage();

            // a round banner with its number: the word layers and the digit layers slide together
            message.Show(3, 2);
            message.Show(4, 7);
            UISprite a1 = go.transform.Find("aNumber1_1").GetComponent<UISprite>();
            UISprite c1 = go.transform.Find("cNumber1_1").GetComponent<UISprite>();
            Assert.Equal("a_7", a1.spriteName);
            Assert.Equal("c_7", c1.spriteName);
            Assert.True(a1.gameObject.activeSelf);
            float cAlpha = 0f;
            for (int i = 0; i < 30; i++)
            {
                Player.Frame(0.03f);
                message.tick();
                cAlpha = Mathf.Max(cAlpha, c1.alpha);
            }
            Assert.Equal(362f, a1.transform.localPosition.x);
            Assert.Equal(362f, go.transform.Find("bNumber1_1").localPosition.x);
            // the c layer fades in behind the b digits, and goes out once the words are in place
            Assert.True(cAlpha > 0.5f);
            Assert.Equal(0f, c1.alpha);

            message.Hide();
            Assert.False(a1.gameObject.activeSelf);
            Assert.Equal(0f, c1.alpha);
        }
    }
}

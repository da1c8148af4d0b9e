using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.G7Scene;

namespace Games.Tests
{
    // G4 slots part 2 (jobs J13-J24): Game29, Dalnetia and Evrolia parts as their scenes hold them.
    public class Slots2Tests : ServerTests
    {
        private static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Player.Frame(1f / 30f);
            }
        }

        // a reel icon: a sprite with its dark mask and wild word
        private static GameObject IconPrefab(GameObject parent)
        {
            GameObject prefab = Child(parent, "Icon");
            prefab.AddComponent<UISprite>().height = 150;
            Child(prefab, "Mask").AddComponent<UISprite>();
            Child(prefab, "word").AddComponent<UISprite>();
            return prefab;
        }

        // Game29's root with its screen and control bar
        private static Game29.GameRoot Game29Root(bool offline)
        {
            GameObject go = new GameObject("Game29");
            Game29.GameRoot root = go.AddComponent<Game29.GameRoot>();
            root.m_MainGame = Child(go, "MainGame").AddComponent<Game29.MainGame>();
            root.m_MainGame.OfflineMode = offline;
            root.m_MainGame.m_objBonusMeg = Child(go, "BonusMsg");
            root.m_MainGame.m_LineBG = Child(go, "LineBG").AddComponent<UISprite>();
            root.m_GameControlMgr = Control(go);
            return root;
        }

        [Fact]
        public void J13_Game29_BetLightDarkBoth_SetsTheTotal_AndStopsAtTheLevelCap()
        {
            StartXMain();
            G7Scene.Lobby(100000);
            XMain.instance.lobby.basicInfo.PlayerLevel = Child(XMain.instance.lobby.gameObject, "Level").AddComponent<UILabel>();
            XMain.instance.lobby.basicInfo.PlayerLevel.text = "1";
            UIMsgBox box = MessageBox();
            Game29.GameRoot root = Game29Root(false);

            GameObject panel = new GameObject("BetPanel");
            Game29.CBtnBetControl bet = panel.AddComponent<Game29.CBtnBetControl>();
            bet.m_Lightbtn = Button(panel, "btnLight");
            bet.m_Centertbtn = Button(panel, "btnBoth");
            bet.m_Darkbtn = Button(panel, "btnDark");
            bet.m_btnPlay = Button(panel, "btnPlay");
            bet.textLabel = new UILabel[] { Child(panel, "Left").AddComponent<UILabel>(), Child(panel, "Right").AddComponent<UILabel>() };
            bet.textLabel[0].text = "0";
            bet.textLabel[1].text = "0";
            Frames(1);

            UICamera.Notify(bet.m_Lightbtn.gameObject, "OnClick", null);
            Assert.Equal("100", bet.textLabel[0].text);
            Assert.Equal(100, root.m_GameControlMgr.totalBetValue);
            UICamera.Notify(bet.m_Darkbtn.gameObject, "OnClick", null);
            Assert.Equal("100", bet.textLabel[1].text);
            Assert.Equal(200, root.m_GameControlMgr.totalBetValue);
            Assert.False(box.gameObject.activeSelf);

            // level 1 bets at most 200 in all: a third bet moves the dark bet to the light side
            UICamera.Notify(bet.m_Lightbtn.gameObject, "OnClick", null);
            Assert.Equal("200", bet.textLabel[0].text);
            Assert.Equal("0", bet.textLabel[1].text);
            Assert.Equal(200, root.m_GameControlMgr.totalBetValue);
            Assert.False(box.gameObject.activeSelf);
            // and a side at 200 is refused with message 82
            UICamera.Notify(bet.m_Lightbtn.gameObject, "OnClick", null);
            Assert.True(box.gameObject.activeSelf);
            Assert.Equal("200", bet.textLabel[0].text);
            Assert.Equal(200, root.m_GameControlMgr.totalBetValue);
        }

        [Fact]
        public void J14_Game29_ReelStrip_SpinsAndStopsOnItsTargets()
        {
            GameObject go = new GameObject("Bar");
            go.SetActive(false);
            Game29.CBar bar = go.AddComponent<Game29.CBar>();
            bar.m_SlotUnitPrefab = IconPrefab(new GameObject("Prefabs"));
            bar.m_SlotIconCount = 3;
            go.SetActive(true);
            int finished = 0;
            bar.Finish = delegate { finished++; };

            int[] target = { 3, 12, 7 };
            for (int i = 0; i < 3; i++)
            {
                bar.SetTarget(i, target[i]);
            }
            bar.SetRun();
            for (int i = 0; i < 20; i++)
            {
                bar.tick();
            }
            Assert.Equal(Game29.CBar.enuStatus.SPEEDUP, bar.m_enuStatus);
            bar.SetStop();
            for (int i = 0; i < 200 && bar.m_enuStatus != Game29.CBar.enuStatus.NO_ACTION; i++)
            {
                bar.tick();
            }

            Assert.Equal(1, finished);
            Assert.Equal(Game29.CBar.enuStatus.NO_ACTION, bar.m_enuStatus);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(target[i], bar.getIcon(i));
            }
        }

        [Fact]
        public void J15_Game29_WinCells_PlayTheirIconAndFrameAnimations()
        {
            GameObject go = new GameObject("IconAni");
            Game29.CIconAni ani = go.AddComponent<Game29.CIconAni>();
            for (int i = 0; i < 15; i++)
            {
                ani.arySprite[i] = Child(go, "icon" + i).AddComponent<UISprite>();
                ani.aryFrame[i] = Child(go, "frame" + i).AddComponent<UISprite>();
            }
            Frames(1);

            int[] icons = new int[15];
            icons[1] = 1;
            ani.SetIconList(icons);
            bool[] win = new bool[15];
            win[0] = true;
            win[1] = true;
            ani.setAniPlay(win, 0, null, null);
            ani.tick();

            Assert.Equal("angle_01", ani.arySprite[0].spriteName);
            Assert.Equal("frame_light_01", ani.aryFrame[0].spriteName);
            Assert.Equal("devil_01", ani.arySprite[1].spriteName);
            Assert.Equal("frame_dark_01", ani.aryFrame[1].spriteName);
            // a cell without a win keeps its first frame
            Assert.Equal("angle_00", ani.arySprite[2].spriteName);
        }

        [Fact]
        public void J17_Game29_FreeGameBoard_ShowsTheFreeIcons_AndMovesTheScoreTarget()
        {
            Game29.GameRoot root = Game29Root(true);
            GameObject go = new GameObject("FreeGame");
            Game29.CFreeGame free = go.AddComponent<Game29.CFreeGame>();
            free.FreeWidget = Child(go, "Free").AddComponent<UIWidget>();
            free.m_Line = Child(go, "Line").AddComponent<UIWidget>();
            free.m_Ani = Child(go, "Ani").AddComponent<UIWidget>();
            free.m_ScoreTarget = Child(go, "ScoreTarget");
            free.m_FreeBgTween = free.FreeWidget.gameObject.AddComponent<TweenPosition>();
            GameObject prefab = IconPrefab(new GameObject("Prefabs"));
            for (int i = 0; i < 5; i++)
            {
                GameObject barGo = Child(free.FreeWidget.gameObject, "Bar" + i);
                barGo.SetActive(false);
                free.m_Bar[i] = barGo.AddComponent<Game29.CFreeBar>();
                free.m_Bar[i].m_SlotUnitPrefab = prefab;
                free.m_Bar[i].m_SlotIconCount = 3;
                barGo.SetActive(true);
            }
            Frames(1);
            Assert.False(free.FreeWidget.gameObject.activeSelf);

            free.initFreeGame(2);

            Assert.True(free.FreeWidget.gameObject.activeSelf);
            Assert.Equal(108f, free.m_ScoreTarget.transform.localPosition.x);
            Assert.Equal("line_bg_free2", root.m_MainGame.m_LineBG.spriteName);
            UISprite[] cells = free.m_Bar[0].GetComponentsInChildren<UISprite>();
            int free20 = 0;
            foreach (UISprite s in cells)
            {
                if (s.spriteName == "icon_20")
                {
                    free20++;
                }
            }
            Assert.Equal(3, free20);
        }

        // the score counter: digits Num1..7 under NumberShow/Nums, flying to EndPoint
        private static Evrolia.ScoreMgr ScoreCounter(GameObject parent)
        {
            GameObject go = Child(parent, "Score");
            go.SetActive(false);
            GameObject nums = Child(Child(go, "NumberShow"), "Nums");
            for (int i = 1; i <= 7; i++)
            {
                Child(nums, "Num" + i).AddComponent<UISprite>().width = 40;
            }
            Evrolia.ScoreMgr score = go.AddComponent<Evrolia.ScoreMgr>();
            score.Nums = nums;
            score.EndPoint = Child(go, "EndPoint").transform;
            score.EndPoint.localPosition = new Vector3(0, -300, 0);
            score.m_sScoreName = "num_";
            go.SetActive(true);
            return score;
        }

        private static Evrolia.SoundMgr EvroliaSounds()
        {
            Evrolia.SoundMgr sounds = new GameObject("SoundMgr").AddComponent<Evrolia.SoundMgr>();
            sounds.m_Sounds = new AudioClip[40];
            return sounds;
        }

        [Fact]
        public void J24_Evrolia_ScoreCounter_CountsUpUnitsFirst_ThenFliesToTheEndPoint()
        {
            EvroliaSounds();
            Evrolia.ScoreMgr score = ScoreCounter(new GameObject("Root"));
            Frames(1);

            score.SetScore(1234);
            score.StartShow();
            for (int i = 0; i < 300 && !score.IsRunOver_Add(); i++)
            {
                Frames(1);
            }
            Assert.True(score.IsRunOver_Add());
            Transform nums = score.Nums.transform;
            Assert.Equal("num_4", nums.Find("Num1").GetComponent<UISprite>().spriteName);
            Assert.Equal("num_3", nums.Find("Num2").GetComponent<UISprite>().spriteName);
            Assert.Equal("num_2", nums.Find("Num3").GetComponent<UISprite>().spriteName);
            Assert.Equal("num_1", nums.Find("Num4").GetComponent<UISprite>().spriteName);

            score.SetScoreMove();
            Frames(20);
            Assert.True(score.IsRunOver_Move());
            Assert.True(nums.localPosition.y < 0);
        }
    }
}

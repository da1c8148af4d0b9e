using Game32;
using Public;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.G5Scene;

namespace Games.Tests
{
    // G5 Game32 (jobs 24-28): the Game32 root with its game panel, the main page's reel machine, the double-up page,
    // the score digits, the help panel and the fire; bytes go to the server stand-in on the game's service 5032.
    public class Game32Tests : ServerTests
    {
        // "Game32" with Game32Root (pages 0 main, 1 double-up), Game32Main, MainFrame and the sounds
        private static Game32Root Root(out GameObject main, out GameObject page2)
        {
            GameObject root = new GameObject("Game32");
            root.SetActive(false);
            SoundManager sounds = root.AddComponent<SoundManager>();
            sounds.AllSounds = new AudioClip[0];
            Game32Root game = root.AddComponent<Game32Root>();
            game.cGameControlMgr = G7Scene.Control(root);
            main = Child(root, "MainPage");
            page2 = Child(root, "Page2");
            game.pages = new GameObject[] { main, page2 };
            Game32Main mainGame = main.AddComponent<Game32Main>();
            main.AddComponent<MainFrame>();
            for (int i = 0; i < 5; i++)
            {
                mainGame.btnStops[i] = Button(main, "BtnStop" + i);
            }
            root.SetActive(true);
            return game;
        }

        private static Game32FrameMachine Machine(GameObject main)
        {
            GameObject prefabs = Child(main, "Prefabs");
            prefabs.SetActive(false);
            GameObject frame = Child(prefabs, "Frame");
            Sprite(frame, "Icon");
            frame.AddComponent<Game32FrameUnit>();
            GameObject go = Child(main, "FrameMachine");
            go.SetActive(false);
            for (int i = 0; i < 3; i++)
            {
                Child(go, "Panel" + i);
            }
            Game32FrameMachine machine = go.AddComponent<Game32FrameMachine>();
            machine.framePrefeb = frame;
            machine.deltaX = 174;
            main.GetComponent<Game32Main>().frameMachine = machine;
            go.SetActive(true);
            return machine;
        }

        private static string Icon(Game32FrameMachine machine, int cell)
        {
            return machine.singleFields[cell].GetComponentInChildren<UISprite>().spriteName;
        }

        [Fact]
        public void J24_Reels_StopOnTheResultColumnByColumn_StopButtonsGoOff_IconFramesPlayOnce()
        {
            Player.Reset();
            GameObject main, page2;
            Game32Root root = Root(out main, out page2);
            Game32FrameMachine machine = Machine(main);
            Game32Main game = main.GetComponent<Game32Main>();
            game.StartShowBtnStop(true);
            Player.Frame(1f / 30f);

            machine.Reset();
            machine.start(0);
            SlotsAScene.Frames(20);
            int[] result = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 1, 2, 3, 4, 5, 6 };
            machine.SetResult(result);
            Assert.True(root.isReceiveResult);
            SlotsAScene.Frames(48 + 7);
            // 48 frames after the result the cells stop one by one, 5 frames apart
            Assert.Equal("icon0_1", Icon(machine, 0));
            Assert.Equal("icon1_1", Icon(machine, 1));
            Assert.True(machine.singleFields[1].GetSlotDone());
            Assert.False(machine.singleFields[14].GetSlotDone());
            Assert.True(game.btnStops[0].isEnabled);
            SlotsAScene.Frames(47);
            Assert.True(machine.singleFields[10].GetSlotDone());
            Assert.False(game.btnStops[0].isEnabled);
            Assert.True(game.btnStops[4].isEnabled);
            SlotsAScene.Frames(30);
            for (int i = 0; i < 15; i++)
            {
                Assert.Equal("icon" + (result[i] - 1) + "_1", Icon(machine, i));
            }
            Assert.False(root.isReceiveResult);
            Assert.False(game.btnStops[2].gameObject.activeSelf);

            // a reel icon's win frames: icon3_2 .. icon3_12 once, then back to its first frame
            UISprite icon = Sprite(main, "WinIcon");
            icon.spriteName = "icon3_1";
            GSpriteAniCtrl ani = icon.gameObject.AddComponent<GSpriteAniCtrl>();
            ani.mPrefix = "icon3_";
            Player.Frame(1f / 30f);
            ani.PlayAni();
            Player.Frame(0.034f);
            Assert.Equal("icon3_2", icon.spriteName);
            for (int i = 0; i < 10; i++)
            {
                Player.Frame(0.034f);
            }
            Assert.Equal("icon3_12", icon.spriteName);
            Player.Frame(0.034f);
            Assert.Equal("icon3_1", icon.spriteName);
            Assert.False(ani.enabled);
            Assert.True(ani.bIsPlayEnd);
        }

        [Fact]
        public void J24_Turbo_AllReelsStopAtOnce48FramesAfterTheResult()
        {
            Player.Reset();
            GameObject main, page2;
            Game32Root root = Root(out main, out page2);
            Game32FrameMachine machine = Machine(main);
            Game32Main game = main.GetComponent<Game32Main>();
            game.StartShowBtnStop(true);
            Player.Frame(1f / 30f);
            root.cGameControlMgr.m_AutoBet.OnTurboBtnClick();
            Assert.True(game.GetIsTurbo());

            machine.Reset();
            machine.start(0);
            SlotsAScene.Frames(20);
            machine.SetResult(new int[] { 9, 8, 7, 6, 5, 4, 3, 2, 1, 9, 8, 7, 6, 5, 4 });
            SlotsAScene.Frames(48);
            Assert.False(machine.singleFields[0].GetSlotDone());
            Player.Frame(1f / 30f);
            Assert.True(machine.singleFields[14].GetSlotDone());
            Assert.Equal("icon3_1", Icon(machine, 14));
            Assert.False(root.isReceiveResult);
            Assert.False(game.btnStops[0].gameObject.activeSelf);
        }

        // the double-up page as the scene holds it
        private static Game32Page2 Page2(GameObject page)
        {
            page.SetActive(false);
            page.AddComponent<UIPanel>();
            GameObject scoreBG = Child(page, "ScoreBG");
            scoreBG.AddComponent<UISprite>();
            scoreBG.AddComponent<FlopAni>();
            foreach (string name in new string[] { "R", "O", "U", "N", "D", "num2", "num", "LSelectF", "RSelectF" })
            {
                Sprite(scoreBG, name);
            }
            UISprite coin = Sprite(scoreBG, "coin");
            coin.spriteName = "coin_1";
            coin.gameObject.AddComponent<GSpriteAniCtrl>();
            Child(scoreBG, "guessCoin");
            Child(scoreBG, "yes");
            Child(scoreBG, "no");
            Button(scoreBG, "LSelect");
            Button(scoreBG, "RSelect");
            GameObject bg = Child(page, "BG");
            Child(bg, "BackBG3");
            Child(bg, "BackBG4");
            GameObject text = Child(Child(page, "inside"), "Text");
            Label(text, "WinBetTop");
            Label(text, "WinNumber");
            Game32Page2 page2 = page.AddComponent<Game32Page2>();
            page.SetActive(true);
            return page2;
        }

        [Fact]
        public void J25_DoubleUp_LeftGuessSent_LockedForThreeSeconds_WinDoublesTheScore_NoCollects()
        {
            StartXMain();
            GameNetworkMgr.InitData(32);
            Assert.True(RunUntil(delegate { return m_Server.IsJoined(5032); }, 3000));
            GameObject main, page;
            Game32Root root = Root(out main, out page);
            Game32Page2 page2 = Page2(page);
            Game32Main game = main.GetComponent<Game32Main>();
            game.currentWin = 100;
            Player.Frame(1f / 30f);
            page2.ReSet();
            SlotsAScene.Frames(60);

            page2.OnLSelect();
            Assert.True(m_Server.Expect(5032, new byte[] { 23 }, 3000));
            // a second guess within 3 s: nothing sent
            page2.OnRSelect();
            page2.SetServerRateResul(true);
            Assert.Equal("200", page.transform.Find("inside/Text/WinBetTop").GetComponent<UILabel>().text);
            SlotsAScene.Frames(40);
            Assert.Equal("200", page.transform.Find("inside/Text/WinNumber").GetComponent<UILabel>().text);
            Assert.Equal(200, root.cGameControlMgr.scoreValue);
            SlotsAScene.Frames(40);
            Assert.True(page.transform.Find("ScoreBG/yes").gameObject.activeSelf);
            Assert.False(m_Server.Expect(5032, new byte[] { 24 }, 100));

            page2.OnNo();
            SlotsAScene.Frames(30);
            Assert.False(page.activeSelf);
            Assert.Equal(0, root.currentPage);
            Assert.Equal(0, game.currentWin);
        }

        [Fact]
        public void J26_ScoreDigits_SpreadAHundredApart_HideAfterTwoAndAHalfSeconds()
        {
            Player.Reset();
            GameObject go = new GameObject("Game32");
            go.SetActive(false);
            GameObject digit = Sprite(go, "BaseNum").gameObject;
            digit.AddComponent<FlopAni>();
            ScoreShow score = go.AddComponent<ScoreShow>();
            score.mBaseNum = digit;
            go.SetActive(true);
            Player.Frame(1f / 30f);

            score.ShowNum(305);
            SlotsAScene.Frames(8);
            UISprite[] shown = System.Array.FindAll(go.GetComponentsInChildren<UISprite>(), delegate (UISprite s) { return s.gameObject != digit; });
            Assert.Equal(3, shown.Length);
            Assert.Equal("win_3", shown[0].spriteName);
            Assert.Equal(-100f, shown[0].transform.localPosition.x);
            Assert.Equal("win_0", shown[1].spriteName);
            Assert.Equal("win_5", shown[2].spriteName);
            Assert.Equal(100f, shown[2].transform.localPosition.x);
            // a number while the digits show: ignored
            score.ShowNum(7);
            Assert.Equal("win_5", shown[2].spriteName);
            SlotsAScene.Frames(90);
            Assert.All(go.GetComponentsInChildren<UISprite>(true), delegate (UISprite s) { Assert.False(s.gameObject.activeSelf); });
            Assert.True(score.CheckAllEnd());
        }

        [Fact]
        public void J27_DetailButton_OpensTheHelp_CloseHidesThePanel()
        {
            Player.Reset();
            GameObject root = new GameObject("Game32");
            root.AddComponent<SoundManager>().AllSounds = new AudioClip[0];
            GameObject detail = Child(Child(root, "OutsidePanel"), "GameDetail");
            detail.SetActive(false);
            Game32Detail details = root.AddComponent<Game32Detail>();
            GameObject prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            GameObject help = Child(prefabs, "Game32Help");
            GameHelp helpPanel = help.AddComponent<GameHelp>();
            helpPanel.btnClose = Child(help, "BtnClose");
            BundleLoader.bundles["Game32Help"] = help;
            Player.Frame(1f / 30f);

            details.OnGameDetailClick();
            Player.Frame(1f / 30f);
            Assert.True(detail.activeSelf);
            GameHelp shown = detail.GetComponentInChildren<GameHelp>();
            Assert.NotNull(shown);
            UICamera.Notify(shown.btnClose, "OnClick", null);
            Player.Frame(1f / 30f);
            Assert.False(detail.activeSelf);
            Assert.Null(detail.GetComponentInChildren<GameHelp>(true));
            BundleLoader.bundles.Remove("Game32Help");
        }

        [Fact]
        public void J28_Fire_TakesItsNextFrameEveryOtherUpdate()
        {
            Player.Reset();
            UISprite sprite = new GameObject("Fire").AddComponent<UISprite>();
            Fire fire = sprite.gameObject.AddComponent<Fire>();
            fire.fire = sprite;
            Player.Frame(1f / 30f);
            Assert.Equal("fire_12", sprite.spriteName);
            Player.Frame(1f / 30f);
            Assert.Equal("fire_12", sprite.spriteName);
            Player.Frame(1f / 30f);
            Assert.Equal("fire_13", sprite.spriteName);
        }
    }
}

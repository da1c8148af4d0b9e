using Game32;
using Public;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.SlotGameScene;

namespace Games.Tests
{
    // Game32: the Game32 root with its game panel, the main page's reel machine, the double-up page,
    // the score digits, the help panel and the fire; bytes go to the server stand-in on the game's service 5032.
    public class Game32Tests : ServerTests
    {
        // "Game32" as its scene holds it: Game32Root (pages 0 main, 1 double-up) with the game panel and the sounds,
        // the session frame (GameFramework on 5032) around Game32Main on the main page (stop buttons, MainFrame, the
        // reel machine, the double-up button), the double-up page; the buttons call the game as the scene wires them
        private Game32Main Enter(out Game32Root root)
        {
            StartXMain();
            TableScene.MessageBox();
            TableScene.Lobby(1000);
            Game32Main game = EnterGame(32, Build, new byte[] { 0x0B, 0, 7 });
            root = game.transform.parent.GetComponent<Game32Root>();
            Assert.Equal(7, root.cGameControlMgr.machineNo);
            return game;
        }

        private static Game32Main Build(GameObject go)
        {
            go.AddComponent<SoundManager>().AllSounds = new AudioClip[0];
            Game32Root root = go.AddComponent<Game32Root>();
            root.cGameControlMgr = TableScene.Control(go);
            GameObject main = Child(go, "MainPage");
            root.pages = new GameObject[] { main, Page2(Child(go, "Page2")) };
            Game32Main game = main.AddComponent<Game32Main>();
            game.page2 = root.pages[1].GetComponent<Game32Page2>();
            main.AddComponent<MainFrame>();
            for (int i = 0; i < 5; i++)
            {
                game.btnStops[i] = Button(main, "BtnStop" + i);
            }
            Button(main, "BtnDouble").onClick.Add(new EventDelegate(game, "OnbtnDouble"));
            Get<UIButton>(root.cGameControlMgr, "m_btnPlay").onClick.Add(new EventDelegate(game, "OnbtnSpin"));
            game.frameMachine = Machine(main);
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
            for (int i = 0; i < 3; i++)
            {
                Child(go, "Panel" + i);
            }
            Game32FrameMachine machine = go.AddComponent<Game32FrameMachine>();
            machine.framePrefeb = frame;
            machine.deltaX = 174;
            return machine;
        }

        private static string Icon(Game32FrameMachine machine, int cell)
        {
            return machine.singleFields[cell].GetComponentInChildren<UISprite>().spriteName;
        }

        // a bet of 500 played with the play button ([20, 5] sent)
        private void Spin()
        {
            Game32Root.GetInstance.cGameControlMgr.totalBetValue = 500;
            UICamera.Notify(Get<UIButton>(Game32Root.GetInstance.cGameControlMgr, "m_btnPlay").gameObject, "OnClick", null);
            Assert.True(m_Server.Expect(5032, new byte[] { 20, 5 }, 3000));
        }

        // a spin taking 500 from the purse; the server's round: [20][money:4][win:4][15 icons]
        private void Round(int money, int win, int[] icons)
        {
            int purse = global::Lobby.BasicInfo.Money;
            Spin();
            Assert.Equal(purse - 500, global::Lobby.BasicInfo.Money);
            SlotScene.Frames(20);
            byte[] result = new byte[24];
            result[0] = 20;
            result[3] = (byte)(money / 256);
            result[4] = (byte)money;
            result[7] = (byte)(win / 256);
            result[8] = (byte)win;
            for (int i = 0; i < 15; i++)
            {
                result[9 + i] = (byte)icons[i];
            }
            m_Server.Send(5032, result);
            Assert.True(RunUntil(delegate { return Game32Root.GetInstance.isReceiveResult; }, 3000));
        }

        [Fact]
        public void Round_BetOverTheMoneyRefused_ReelsStopOnTheServersIconsColumnByColumn_TheWinShows()
        {
            Game32Root root;
            Game32Main game = Enter(out root);
            Game32FrameMachine machine = game.frameMachine;
            root.cGameControlMgr.totalBetValue = 2000;
            UICamera.Notify(Get<UIButton>(root.cGameControlMgr, "m_btnPlay").gameObject, "OnClick", null);
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(1000, global::Lobby.BasicInfo.Money);

            int[] icons = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 1, 2, 3, 4, 5, 6 };
            Round(800, 300, icons);
            SlotScene.Frames(48 + 7);
            // 48 frames after the result the cells stop one by one, 5 frames apart
            Assert.Equal("icon0_1", Icon(machine, 0));
            Assert.True(machine.singleFields[1].GetSlotDone());
            Assert.False(machine.singleFields[14].GetSlotDone());
            SlotScene.Frames(47);
            Assert.True(machine.singleFields[10].GetSlotDone());
            Assert.False(game.btnStops[0].isEnabled);
            Assert.True(game.btnStops[4].isEnabled);
            SlotScene.Frames(30);
            for (int i = 0; i < 15; i++)
            {
                Assert.Equal("icon" + (icons[i] - 1) + "_1", Icon(machine, i));
            }
            Assert.False(root.isReceiveResult);
            Assert.False(game.btnStops[2].gameObject.activeSelf);
            Assert.Equal(300, root.cGameControlMgr.scoreValue);

            // a reel icon's win frames: icon3_2 .. icon3_12 once, then back to its first frame
            UISprite icon = Sprite(game.gameObject, "WinIcon");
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
        public void Turbo_AllReelsStopAtOnce48FramesAfterTheResult()
        {
            Game32Root root;
            Game32Main game = Enter(out root);
            root.cGameControlMgr.m_AutoBet.OnTurboBtnClick();
            Assert.True(game.GetIsTurbo());

            Round(500, 0, new int[] { 9, 8, 7, 6, 5, 4, 3, 2, 1, 9, 8, 7, 6, 5, 4 });
            // the result's frame counts: 47 more, then the 48th stops them all
            SlotScene.Frames(47);
            Assert.False(game.frameMachine.singleFields[0].GetSlotDone());
            Player.Frame(1f / 30f);
            Assert.True(game.frameMachine.singleFields[14].GetSlotDone());
            Assert.Equal("icon3_1", Icon(game.frameMachine, 14));
            Assert.False(root.isReceiveResult);
            Assert.False(game.btnStops[0].gameObject.activeSelf);
        }

        // the double-up page as the scene holds it (off until the double-up button); its buttons call the page
        private static GameObject Page2(GameObject page)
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
            GameObject bg = Child(page, "BG");
            Child(bg, "BackBG3");
            Child(bg, "BackBG4");
            GameObject text = Child(Child(page, "inside"), "Text");
            Label(text, "WinBetTop");
            Label(text, "WinNumber");
            Game32Page2 page2 = page.AddComponent<Game32Page2>();
            foreach (string name in new string[] { "yes", "no", "LSelect", "RSelect" })
            {
                Button(scoreBG, name).onClick.Add(new EventDelegate(page2, name == "yes" ? "OnYes" : name == "no" ? "OnNo" : "On" + name));
            }
            return page;
        }

        private static void Click(GameObject page, string button)
        {
            UICamera.Notify(page.transform.Find("ScoreBG/" + button).gameObject, "OnClick", null);
        }

        [Fact]
        public void DoubleUp_LeftGuessSent_LockedForThreeSeconds_WinDoubles_ThenALossClearsItAndCollects_AWinNotDoubledIsCollectedOnTheNextSpin()
        {
            Game32Root root;
            Game32Main game = Enter(out root);
            root.cGameControlMgr.m_AutoBet.OnTurboBtnClick();
            Round(600, 100, new int[] { 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5 });
            SlotScene.Frames(50);
            GameObject page = root.pages[1];
            UICamera.Notify(game.transform.Find("BtnDouble").gameObject, "OnClick", null);
            Assert.True(page.activeSelf);
            Assert.False(game.gameObject.activeSelf);
            SlotScene.Frames(60);

            Click(page, "LSelect");
            Assert.True(m_Server.Expect(5032, new byte[] { 23 }, 3000));
            // a second guess within 3 s: nothing sent
            Click(page, "RSelect");
            // the server's coin: the left face, the guess wins
            m_Server.Send(5032, new byte[] { 23, 1 });
            UILabel top = page.transform.Find("inside/Text/WinBetTop").GetComponent<UILabel>();
            Assert.True(RunUntil(delegate { return top.text == "200"; }, 3000));
            SlotScene.Frames(40);
            Assert.Equal("200", page.transform.Find("inside/Text/WinNumber").GetComponent<UILabel>().text);
            Assert.Equal(200, root.cGameControlMgr.scoreValue);
            SlotScene.Frames(40);
            Assert.True(page.transform.Find("ScoreBG/yes").gameObject.activeSelf);
            Assert.False(m_Server.Expect(5032, new byte[] { 24 }, 100));

            // yes: the next round; the right guess loses on the left face: the win is cleared, the main page is back
            Click(page, "yes");
            SlotScene.Frames(60);
            Click(page, "RSelect");
            Assert.True(m_Server.Expect(5032, new byte[] { 24 }, 3000));
            m_Server.Send(5032, new byte[] { 24, 1 });
            Assert.True(RunUntil(delegate { return top.text == "0"; }, 3000));
            SlotScene.Frames(150);
            Assert.False(page.activeSelf);
            Assert.True(game.gameObject.activeSelf);
            Assert.Equal(0, root.currentPage);
            Assert.Equal(0, game.currentWin);
            Assert.Equal(500, global::Lobby.BasicInfo.Money);

            // a win of 300 not doubled up is collected when the player spins on: the purse takes the server's money
            // (2000, the server's reckoning), then the bet of 500
            Round(2000, 300, new int[] { 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5 });
            SlotScene.Frames(50);
            Assert.Equal(300, root.cGameControlMgr.scoreValue);
            Spin();
            Assert.Equal(1500, global::Lobby.BasicInfo.Money);
            Assert.Equal(0, root.cGameControlMgr.scoreValue);
        }

        [Fact]
        public void ScoreDigits_SpreadAHundredApart_HideAfterTwoAndAHalfSeconds()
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
            SlotScene.Frames(8);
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
            SlotScene.Frames(90);
            Assert.All(go.GetComponentsInChildren<UISprite>(true), delegate (UISprite s) { Assert.False(s.gameObject.activeSelf); });
            Assert.True(score.CheckAllEnd());
        }

        [Fact]
        public void DetailButton_OpensTheHelp_CloseHidesThePanel()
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
        public void Fire_TakesItsNextFrameEveryOtherUpdate()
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

/*
 * Drives Game09Main through scripted server exchanges on service 5009 and checks the results. Game
 * builds the game's scene by hand, and JoinedGame hands Game to EnterGame together with the 0x0B
 * entry bytes. Each test then calls the game's button handlers, feeds server bytes with Deliver
 * and steps frames with Player. It then asserts labels, sprites, lobby money and what m_Server
 * received. RoundBytes supplies the shared round result for the first two tests.
 */
using Game09;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.SlotGameScene;

namespace Games.Tests
{
    // Game09: Game09Main with its lamp board, reels, labels, stop buttons and fingers as the scene holds them;
    // bytes go to the server stand-in on the game's service 5009.
    public class Game09Tests : ServerTests
    {
        // the server's round of the first commit's test data: icons 4,4,4, stop grid 20 ('T'), win 68920, credit 29369550
        private static byte[] RoundBytes() { return new byte[] { 20, 0, 1, 0, 7, 165, 109, 0, 195, 80, 0, 41, 134, 0, 1, 13, 56, 1, 192, 36, 206, 52, 0, 52, 0, 52, 0, 84, 0 }; }

        // the game's root as the scene holds it, under the session frame's root
        private static Game09Main Game(GameObject parent)
        {
            // The root stays inactive while its fields are wired, so Unity defers Awake and
            // OnEnable of the added components until SetActive(true) below, when every reference
            // is already set.
            GameObject root = Child(parent, "Game09");
            root.SetActive(false);
            root.AddComponent<Game09.SoundMgr>();
            Game09Main game = root.AddComponent<Game09Main>();
            game.m_GameControl = TableScene.Control(root);
            game.m_HistoricalInfo = SlotScene.History(root);
            game.gridAction = Child(root, "Grid").AddComponent<GridAction>();
            game.gridAction.bmpGame1 = Sprite(root, "bmpGame1");
            game.iconScroll = Child(root, "Reels").AddComponent<IconScroll>();
            // Three reel sprites, Reel0 to Reel2, fill m_Reels; the stop test reads slots 0 and 2
            // once the reels have stopped.
            for (int i = 0; i < 3; i++)
            {
                game.iconScroll.m_Reels[i] = Sprite(game.iconScroll.gameObject, "Reel" + i);
            }
            game.textBonusPoint = Label(root, "BonusPoint");
            game.textBonusPoint2 = Label(root, "BonusPoint2");
            game.textBonusPoint3 = Label(root, "BonusPoint3");
            game.textBonusSum2 = Label(root, "BonusSum2");
            game.textBonusSum3 = Label(root, "BonusSum3");
            game.textGridBet = Label(root, "GridBet");
            game.textGridBet2 = Label(root, "GridBet2");
            game.textGridBet3 = Label(root, "GridBet3");
            game.textLineBet = Label(root, "LineBet");
            // The Bouns panel with its background and four word sprites starts hidden; the round
            // and banner tests check that it opens with bonusNN sprite names and closes again.
            GameObject bouns = Child(root, "Bouns");
            BounsLayer layer = bouns.AddComponent<BounsLayer>();
            layer.bg = Sprite(bouns, "bg");
            layer.word1 = Sprite(bouns, "word1");
            layer.word2 = Sprite(bouns, "word2");
            layer.word3 = Sprite(bouns, "word3");
            layer.word4 = Sprite(bouns, "word4");
            bouns.SetActive(false);
            // bounsPanel, the stop buttons and the fingers are set by member name through
            // TableScene.Set.
            TableScene.Set(game, "bounsPanel", bouns);
            // The loop runs 1 to 3, so names match buStop1..3, Stop1..3, Finger1..3 and
            // m_Finger1..3; each Finger gets the four sprite names finger1 to finger4.
            for (int i = 1; i <= 3; i++)
            {
                TableScene.Set(game, "buStop" + i, Button(root, "Stop" + i));
                Finger finger = Sprite(root, "Finger" + i).gameObject.AddComponent<Finger>();
                finger.m_sSprName = new string[] { "finger1", "finger2", "finger3", "finger4" };
                TableScene.Set(game, "m_Finger" + i, finger);
            }
            root.SetActive(true);
            // One 0.03 s frame lets Start run on the freshly activated components before the game
            // is handed back.
            Player.Frame(0.03f);
            return game;
        }

        // XMain on the server stand-in, the lobby (money, level), the message box, and the game entered through its
        // session frame on 5009 by the server's 0x0B: [1-2] machine, [3-6] bonus, [7] bonus sum 2, [8] bonus sum 3,
        // [9-11] bonus 2 (60000), [12-14] bonus 3 (10000)
        private Game09Main JoinedGame(int money, int level, int machine = 3, int bonusSum2 = 0)
        {
            // Sets up XMain, the message box, and the lobby money and level in that order before
            // entering. Only machine and bonusSum2 vary in the entry message, at bytes 2 and 7,
            // and the byte cast keeps just their low 8 bits.
            StartXMain();
            TableScene.MessageBox();
            SlotScene.Lobby(money, level);
            return EnterGame(9, Game, new byte[] { 11, 0, (byte)machine, 0, 7, 165, 0, (byte)bonusSum2, 0, 0, 234, 96, 0, 39, 16 });
        }

        private static string Text(Game09Main game, string path)
        {
            // Transform.Find returns null on a wrong path, so a bad path ends in a null reference
            // rather than a failed assertion.
            return game.transform.Find(path).GetComponent<UILabel>().text;
        }

        [Fact]
        public void LineBet_CapByLevel_StartSendsBet_StopButtonsStopTheReels()
        {
            Game09Main game = JoinedGame(1000, 1);

            // One DownBet from the start takes the line bet to 50 and the total bet to 200, four
            // times the line bet.
            game.DownBet();
            Assert.Equal("50", game.textLineBet.text);
            Assert.Equal(200, game.m_GameControl.totalBetValue);
            // level 1 bets at most 50 a line: message 82, the bet stays
            game.DownBet();
            // A frame lets the message box appear before IsShow is checked.
            Player.Frame(0.03f);
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal("50", game.textGridBet3.text);

            game.ButtonStart();
            // ButtonStart sends 20,0,50, carrying the line bet of 50. The lobby money already
            // drops by the total bet before any reply: 1000 - 200 = 800.
            Assert.True(m_Server.Expect(5009, new byte[] { 20, 0, 50 }, 3000));
            Assert.Equal(800, global::Lobby.BasicInfo.Money);
            // After the round arrives, three frames are enough for the first stop button to turn
            // on.
            Deliver(5009, RoundBytes());
            SlotScene.Frames(3);
            Assert.True(SlotGameScene.Get<UIButton>(game, "buStop1").isEnabled);

            // All three stops are pressed within one frame. Reels 0 and 2 then show icon4,
            // matching the icons 4,4,4 of RoundBytes, and stop 2 and finger 3 end up off.
            game.ButtonStop1();
            game.ButtonStop2();
            game.ButtonStop3();
            Player.Frame(0.03f);
            Assert.Equal("icon4", game.iconScroll.m_Reels[0].spriteName);
            Assert.Equal("icon4", game.iconScroll.m_Reels[2].spriteName);
            Assert.False(SlotGameScene.Get<UIButton>(game, "buStop2").isEnabled);
            Assert.Equal(0f, SlotGameScene.Get<Finger>(game, "m_Finger3").GetComponent<UISprite>().alpha);
        }

        [Fact]
        public void RoundResult_LineAndClampedBonus_AddUpToTheWin_JackpotLabelsTakeTheServersValues()
        {
            // bonus sum 2 = 2: a line of icon 4 takes jackpot 2 (60000 on the label)
            Game09Main game = JoinedGame(1000, 1, 3, 2);
            game.DownBet();
            game.ButtonStart();
            Assert.True(m_Server.Expect(5009, new byte[] { 20, 0, 50 }, 3000));
            Deliver(5009, RoundBytes());
            UISprite bg = game.transform.Find("Bouns/bg").GetComponent<UISprite>();
            bool bonusShown = false;
            // 400 frames at 1/30 s cover about 13 s of play. bonusShown latches true if the Bouns
            // panel is active on any one of them, since it is hidden again by the end.
            for (int i = 0; i < 400; i++)
            {
                Player.Frame(1f / 30f);
                bonusShown |= game.transform.Find("Bouns").gameObject.activeSelf;
            }

            // line 150 x 50 = 7500; bonus = win 68920 - 7500, clamped to the jackpot label 60000
            Assert.True(bonusShown);
            Assert.Equal("bonus02_1", bg.spriteName);
            Assert.False(game.transform.Find("Bouns").gameObject.activeSelf);
            // 7500 + 60000 = 67500: after the line pay, 68920 - 7500 = 61420 is left of the win,
            // and that is cut down to the jackpot 2 label's 60000.
            Assert.Equal(67500, game.m_GameControl.scoreValue);
            // Afterwards the three jackpot labels hold the values carried in the round's bytes,
            // not values worked out from the win.
            Assert.Equal("501101", game.textBonusPoint.text);
            Assert.Equal("50000", game.textBonusPoint2.text);
            Assert.Equal("10630", game.textBonusPoint3.text);
            Assert.True(game.textBonusPoint2.enabled);
            // The history row takes the whole win, 68920, and counts one bonus.
            Assert.Equal("68920", SlotScene.HistoryText(game.m_HistoricalInfo, "Score/txtScore0"));
            Assert.Equal("1", SlotScene.HistoryText(game.m_HistoricalInfo, "Bonus/txtBonus0"));
        }

        [Fact]
        public void CarRound_SixGridsCountDownFromTheStartGridAndWrapTo29()
        {
            // Level 3 gets the same 50 line bet from one DownBet, and 100000 money covers it.
            Game09Main game = JoinedGame(100000, 3);
            game.DownBet();
            game.ButtonStart();
            Assert.True(m_Server.Expect(5009, new byte[] { 20, 0, 50 }, 3000));
            // icons 1,2,3, stop grid 'W' (23: the car) starting at grid 'B' (2): grids 2, 1, 29, 28, 27, 26;
            // on the lamp board grid 2 holds icon 2 (30), grid 1 icon 1 (50), grid 26 icon 3 (20)
            Deliver(5009, new byte[] { 20, 0, 0, 0, 7, 165, 0, 0, 234, 96, 0, 39, 16, 0, 0, 19, 136, 0, 1, 138, 136, 49, 0, 50, 0, 51, 0, 87, 0, 66, 0 });
            // Waits up to 600 frames for the lobby money to reach 101000; FramesUntil returns
            // false if it never does.
            Assert.True(SlotGameScene.FramesUntil(delegate { return global::Lobby.BasicInfo.Money == 101000; }, 600));
            // (30 + 50 + 20) x 50 = 5000: the icon values of grids 2, 1 and 26 are summed and
            // multiplied by the line bet.
            Assert.Equal(100 * 50, game.m_GameControl.scoreValue);
            Assert.Equal("5000", SlotScene.HistoryText(game.m_HistoricalInfo, "Score/txtScore0"));
        }

        [Fact]
        public void Enter_History_BonusBanner()
        {
            // Machine 7, level 5 and bonus sum 2 = 1 go into the entry bytes. On entry the labels
            // show 60000 and 10000, and the machine number appears under the Syms. title.
            Game09Main game = JoinedGame(1000, 5, 7, 1);
            Assert.Equal(7, game.m_GameControl.machineNo);
            Assert.Equal("500992", game.textBonusPoint.text);
            Assert.Equal("60000", game.textBonusPoint2.text);
            Assert.Equal("10000", game.textBonusPoint3.text);
            Assert.Equal("Syms.", Text(game, "GameControl/WaysTitle"));
            Assert.Equal("7", Text(game, "GameControl/Ways"));

            // 183: 6 bonus counts, 6 rounds, 6 total bets, 6 scores
            byte[] history = new byte[1 + 12 + 12 + 24 + 24];
            // Fields are big-endian. Byte 2 is the low byte of the first 2-byte bonus count (3),
            // byte 14 of the first round count (9) and byte 28 of the first 4-byte total bet
            // (200). Byte 51 is the second-lowest byte of the first score: 4 x 256 = 1024.
            history[0] = 183;
            history[2] = 3;
            history[14] = 9;
            history[28] = 200;
            history[51] = 4;
            Deliver(5009, history);
            Assert.Equal("3", SlotScene.HistoryText(game.m_HistoricalInfo, "Bonus/txtBonus0"));
            Assert.Equal("9", SlotScene.HistoryText(game.m_HistoricalInfo, "Rounds/txtRounds0"));
            Assert.Equal("200", SlotScene.HistoryText(game.m_HistoricalInfo, "TotalBet/txtTotalBet0"));
            Assert.Equal("1024", SlotScene.HistoryText(game.m_HistoricalInfo, "Score/txtScore0"));

            // showBouns(3) picks the bonus03 sprites, with word4 taking bonus03_5; hideBouns
            // closes the panel, and txJPEnd sends the one-byte message 45.
            game.showBouns(3);
            Assert.True(game.transform.Find("Bouns").gameObject.activeSelf);
            Assert.Equal("bonus03_1", game.transform.Find("Bouns/bg").GetComponent<UISprite>().spriteName);
            Assert.Equal("bonus03_5", game.transform.Find("Bouns/word4").GetComponent<UISprite>().spriteName);
            game.hideBouns();
            Assert.False(game.transform.Find("Bouns").gameObject.activeSelf);
            game.txJPEnd();
            Assert.True(m_Server.Expect(5009, new byte[] { 45 }, 3000));
        }
    }
}

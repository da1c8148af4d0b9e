using System.IO;
using Game13;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.SlotGameScene;

namespace Games.Tests
{
    // Game13 poke game: the Game13 root, Game13Main, PokeBox, GiftBox as the scene holds them
    // ("Game13/GameRoot/..."); its Game13Server talks to the server stand-in on service 5013.
    public class Game13Tests : ServerTests
    {
        private static Game13Main Game()
        {
            GameObject root = new GameObject("Game13");
            // The root stays inactive while it is built, so Unity defers each component's Awake
            // until SetActive(true) below, when every child it may look up already exists.
            root.SetActive(false);
            root.AddComponent<Game13.Game13>();
            root.AddComponent<Game13Sound>();
            GameObject gameRoot = Child(root, "GameRoot");
            Child(gameRoot, "Paper");
            GameObject texts = Child(gameRoot, "Texts");
            Label(texts, "txtFeedbackMoney");
            Label(texts, "txtTotalBet");
            GameObject buttons = Child(gameRoot, "Buttons");
            Button(buttons, "btnBet");
            Button(buttons, "btnPlay");

            GameObject pokeGo = Child(gameRoot, "PokeBox");
            // Builds nine poke boxes, Item0 to Item8. Each has a BoxCollider, a Result sprite with
            // a Broken sprite under it, and a BrokenSmall child. PokeBoxUnit is added last, after
            // those children exist.
            for (int i = 0; i < 9; i++)
            {
                GameObject item = Child(pokeGo, "Item" + i);
                item.AddComponent<BoxCollider>();
                Sprite(Sprite(item, "Result").gameObject, "Broken");
                Child(item, "BrokenSmall");
                item.AddComponent<PokeBoxUnit>();
            }
            pokeGo.AddComponent<PokeBox>();

            GameObject giftGo = Child(gameRoot, "GiftBox");
            GameObject gifts = Child(giftGo, "Gift");
            // Seven gift slots, matching the seven gift bytes in the bet reply, each with a Money
            // label and a Card sprite.
            for (int i = 0; i < 7; i++)
            {
                GameObject item = Child(gifts, "Item" + i);
                Label(item, "Money");
                Sprite(item, "Card");
            }
            GameObject numbers = Child(giftGo, "Numbers");
            // Nine number cells, one for each poke box; a line lights their LightNumber children,
            // for example 0, 4 and 8 for the diagonal.
            for (int i = 0; i < 9; i++)
            {
                Child(Child(numbers, "Item" + i), "LightNumber");
            }
            giftGo.AddComponent<GiftBox>();

            Game13Main main = gameRoot.AddComponent<Game13Main>();
            root.SetActive(true);
            // Steps one frame so the components' start-up code runs before the test uses main.
            Player.Frame(0.03f);
            return main;
        }

        private Game13Main JoinedGame(int level)
        {
            Game13.Game13.bTestMode = false;
            StartXMain();
            TableScene.MessageBox();
            TableScene.Lobby(1000);
            // The bet handler reads the player level from this label, so the level argument
            // decides whether a bet is refused.
            XMain.instance.lobby.basicInfo.PlayerLevel = Label(XMain.instance.lobby.gameObject, "PlayerLevel", level.ToString());
            Game13Main main = Game();
            Assert.True(RunUntil(delegate { return m_Server.IsJoined(5013); }, 3000));
            return main;
        }

        /// <summary>
        /// Throws if the path is missing, because Find returns null and the call after it fails; a
        /// wrong path shows up as an exception, not a failed assert.
        /// </summary>
        private static string Text(Game13Main main, string path)
        {
            return main.transform.Find(path).GetComponent<UILabel>().text;
        }

        private static GameObject Find(Game13Main main, string path)
        {
            return main.transform.Find(path).gameObject;
        }

        [Fact]
        public void Bet_LevelZeroRefused_ServerAnswerFillsTheGifts_PlayStartsTheRun()
        {
            Game13Main main = JoinedGame(0);
            // enter: feedback 2180
            m_Server.Send(5013, new byte[] { 0, 0, 0, 8, 132 });
            Assert.True(RunUntil(delegate { return Text(main, "Texts/txtFeedbackMoney") == "2180"; }, 3000));

            // level 0 may not bet: message 331, nothing sent
            main.onButtonClick(Find(main, "Buttons/btnBet"));
            Player.Frame(0.03f);
            Assert.True(UIMsgBox.IsShow());
            // The refused bet leaves the bet button usable.
            Assert.True(main.m_btnBet.enabled);

            XMain.instance.lobby.basicInfo.PlayerLevel.text = "3";
            main.onButtonClick(Find(main, "Buttons/btnBet"));
            // At level 3 the same click sends the one-byte bet request [1].
            Assert.True(m_Server.Expect(5013, new byte[] { 1 }, 3000));
            // [1][total bet 100][gifts 3,1,8,20,2,131,6][feedback 2080]
            m_Server.Send(5013, new byte[] { 1, 0, 0, 0, 100, 3, 1, 8, 20, 2, 131, 6, 0, 0, 8, 32 });
            Assert.True(RunUntil(delegate { return Text(main, "Texts/txtTotalBet") == "100"; }, 3000));
            Assert.Equal("2080", Text(main, "Texts/txtFeedbackMoney"));
            Assert.Equal("300", Text(main, "GiftBox/Gift/Item0/Money"));
            Assert.True(Find(main, "GiftBox/Gift/Item5/Card").activeSelf);
            // The test expects gift byte 131 at index 5 to show the Card sprite named z31.
            Assert.Equal("z31", Find(main, "GiftBox/Gift/Item5/Card").GetComponent<UISprite>().spriteName);
            Assert.True(main.m_btnPlay.isEnabled);

            main.onButtonClick(Find(main, "Buttons/btnPlay"));
            Assert.True(m_Server.Expect(5013, new byte[] { 2 }, 3000));
            // The play reply is [2] followed by nine values, which the test expects to become
            // m_nMission in the same order.
            m_Server.Send(5013, new byte[] { 2, 3, 4, 5, 6, 7, 8, 9, 1, 2 });
            // Poking turns on only after the reply is handled; the paper cover is hidden by then.
            Assert.True(RunUntil(delegate { return PokeBox.GetInstance.m_bCanPoke; }, 3000));
            Assert.False(Find(main, "Paper").activeSelf);
            Assert.Equal(new int[] { 3, 4, 5, 6, 7, 8, 9, 1, 2 }, main.m_nMission);
        }

        [Fact]
        public void PokeThreeBoxes_APokedBoxIgnored_ThirdPokeSendsForTheOutcome()
        {
            Game13Main main = JoinedGame(3);
            // Calling startRun with the nine values enters poke mode directly, without a bet or
            // play exchange.
            main.startRun(new int[] { 3, 4, 5, 6, 7, 8, 9, 1, 2 });

            // Sends NGUI's OnClick message straight to the box, the same path a real click on its
            // collider takes.
            UICamera.Notify(Find(main, "PokeBox/Item2"), "OnClick", null);
            Assert.Equal("l_n03", Find(main, "PokeBox/Item2/Result").GetComponent<UISprite>().spriteName);
            // no poke while the box breaks
            UICamera.Notify(Find(main, "PokeBox/Item5"), "OnClick", null);
            // A click on Item5 during Item2's break animation is ignored: Item5 is not marked
            // poked.
            Assert.False(PokeBox.GetInstance.m_PokeBoxUnits[5].m_bIsPoke);
            // After 15 frames the break has finished, the matching number cell is lit and the poke
            // count is 1.
            SlotScene.Frames(15);
            Assert.True(Find(main, "GiftBox/Numbers/Item2/LightNumber").activeSelf);
            Assert.True(Find(main, "PokeBox/Item2/Result").activeSelf);
            Assert.Equal("broken3_2", Find(main, "PokeBox/Item2/Result/Broken").GetComponent<UISprite>().spriteName);
            Assert.Equal(1, PokeBox.GetInstance.m_nPokeTime);

            // the same box again: nothing
            UICamera.Notify(Find(main, "PokeBox/Item2"), "OnClick", null);
            SlotScene.Frames(15);
            Assert.Equal(1, PokeBox.GetInstance.m_nPokeTime);

            UICamera.Notify(Find(main, "PokeBox/Item0"), "OnClick", null);
            SlotScene.Frames(15);
            UICamera.Notify(Find(main, "PokeBox/Item8"), "OnClick", null);
            SlotScene.Frames(15);
            Assert.Equal("l_n05", Find(main, "PokeBox/Item8/Result").GetComponent<UISprite>().spriteName);
            // The third poke sends [3] to ask for the outcome and turns poking off until the run
            // resets.
            Assert.True(m_Server.Expect(5013, new byte[] { 3 }, 3000));
            Assert.False(PokeBox.GetInstance.m_bCanPoke);
        }

        [Fact]
        public void Outcome_MoneyLineBlinks_ThenTheNextRunResets_NoWinRevealsTheOtherBoxes()
        {
            Game13Main main = JoinedGame(3);
            // Sets a total bet of 200, the seven gifts and feedback 1000 directly, so the outcome
            // has gifts to pay from.
            main.recvFromServerBet(200, new int[] { 3, 1, 8, 20, 2, 31, 6 }, 1000);
            main.startRun(new int[] { 3, 4, 5, 6, 7, 8, 9, 1, 2 });

            // [3][get money][line 3: the diagonal 0,4,8]
            m_Server.Send(5013, new byte[] { 3, 1, 3 });
            // A winning outcome shows a message box first.
            Assert.True(RunUntil(delegate { return UIMsgBox.IsShow(); }, 3000));
            SlotScene.Frames(37);
            Assert.True(Find(main, "GiftBox/Numbers/Item0/LightNumber").activeSelf);
            Assert.True(Find(main, "GiftBox/Numbers/Item4/LightNumber").activeSelf);
            Assert.True(Find(main, "GiftBox/Numbers/Item8/LightNumber").activeSelf);
            Assert.False(Find(main, "GiftBox/Numbers/Item1/LightNumber").activeSelf);
            Assert.True(Find(main, "GiftBox/Gift/Item3/Money").activeSelf);
            Assert.Equal("4000", Text(main, "GiftBox/Gift/Item3/Money"));
            // After another 120 frames the run resets: the paper is back, bet is enabled, the
            // total bet reads 0 and the lights are off.
            SlotScene.Frames(120);
            Assert.True(Find(main, "Paper").activeSelf);
            Assert.True(main.m_btnBet.isEnabled);
            Assert.Equal("0", Text(main, "Texts/txtTotalBet"));
            Assert.False(Find(main, "GiftBox/Numbers/Item4/LightNumber").activeSelf);

            // no win: the boxes not poked show their numbers, one every other frame
            main.startRun(new int[] { 3, 4, 5, 6, 7, 8, 9, 1, 2 });
            main.recvFromServerIsBingo(Game13Main.eBingoType.eNoWin, 0);
            // 68 frames let every unpoked box reveal its number, since they are shown one every
            // other frame.
            SlotScene.Frames(68);
            Assert.True(Find(main, "PokeBox/Item0/Result").activeSelf);
            Assert.Equal("l_n06", Find(main, "PokeBox/Item0/Result").GetComponent<UISprite>().spriteName);
            Assert.Equal("l_n02", Find(main, "PokeBox/Item5/Result").GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void Game13Server_RoutesByTheFirstByte_EndOfServiceLoadsTheLobby()
        {
            StartXMain();
            TableScene.MessageBox();
            // The server object is built with 13 and, as the next assert shows, joins service
            // 5013.
            Game13Server server = new Game13Server(13);
            Assert.True(RunUntil(delegate { return m_Server.IsJoined(5013); }, 3000));
            int got = -1;
            // The first byte picks the handler and is consumed, so ms.ReadByte() returns the byte
            // after it.
            server.RegisterHandle(7, delegate (MemoryStream ms) { got = ms.ReadByte(); return true; });

            // A message of type 8, which has no handler here, goes first; the type-7 message after
            // it must still arrive.
            m_Server.Send(5013, new byte[] { 8, 1 });
            m_Server.Send(5013, new byte[] { 7, 42 });
            Assert.True(RunUntil(delegate { return got != -1; }, 3000));
            Assert.Equal(42, got);
            server.UnRegisterHandle(7);
            m_Server.Send(5013, new byte[] { 7, 5 });
            // Ten frames pass after the handler is removed; got stays 42, so the byte 5 went
            // unhandled.
            SlotScene.Frames(10);
            Assert.Equal(42, got);

            // Ending the service sends the player back to the Lobby level.
            server.distroiedACK("closed");
            Assert.True(RunUntil(delegate { return Application.loadedLevelName == "Lobby"; }, 3000));
        }
    }
}

using System.Collections.Generic;
using Game04;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.TableScene;
using static Games.Tests.SlotScene;

namespace Games.Tests
{
    // Game04, the 24-light ring: Game04Main with its 8 bet spots, bet-all button, lamp and
    // light managers as the scene holds them; bytes go to the server stand-in on service 5004.
    public class Game04Tests : ServerTests
    {
        /// <summary>
        /// Each animation object gets a UI2DSprite, a C2DSpriteIndexAnimation, and a T whose
        /// _animation is set to that animation. The jackpot test polls the UI2DSprite's alpha on
        /// Fate.
        /// </summary>
        private static GameObject Animation<T>(GameObject parent, string name) where T : MonoBehaviour
        {
            GameObject go = Child(parent, name);
            go.AddComponent<UI2DSprite>();
            C2DSpriteIndexAnimation animation = go.AddComponent<C2DSpriteIndexAnimation>();
            Set(go.AddComponent<T>(), "_animation", animation);
            return go;
        }

        // the game's root as the scene holds it, under the session frame's root
        private static Game04Main Game(GameObject parent)
        {
            GameObject root = Child(parent, "Game04");
            // The game stays inactive while it is wired, so its components wake only when it is
            // complete.
            root.SetActive(false);
            Game04Main main = root.AddComponent<Game04Main>();
            root.AddComponent<CSoundPlayer>();
            CRes res = root.AddComponent<CRes>();
            res.spriteChanceSprites = new Sprite[20];
            res.spriteFateSprites = new Sprite[30];
            main.m_arySound = Sounds(14);
            main.m_GameControler = Control(root);
            main.m_HistoricalInfo = History(root);
            // There are four JP labels. JP 0 is the one the jackpot tests read.
            main.m_aryJPNum = new CTxtScore[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject jp = Child(root, "JP" + i);
                jp.AddComponent<UILabel>();
                main.m_aryJPNum[i] = jp.AddComponent<CTxtScore>();
            }
            main.m_aryNumBet = new UILabel[8];
            main.m_aryBtnBet = new CBtnBetManage[8];
            // There are eight bet spots, indexed 0-7. Each spot's CBtnBetManage shares its label
            // with m_aryNumBet, and the label starts at "0", the value a clear returns to.
            for (int i = 0; i < 8; i++)
            {
                GameObject spot = Child(root, "BtnBet" + i);
                spot.AddComponent<UISprite>();
                spot.AddComponent<UIButton>();
                main.m_aryBtnBet[i] = spot.AddComponent<CBtnBetManage>();
                main.m_aryNumBet[i] = Child(spot, "Number").AddComponent<UILabel>();
                main.m_aryNumBet[i].text = "0";
                main.m_aryBtnBet[i].m_txtBetNumber = main.m_aryNumBet[i];
            }
            main.m_btnStart = Button(root, "BtnStart");
            main.m_btnBetSwitch = Button(root, "BtnBetSwitch");
            main.m_objBtnBetAll = Child(root, "BtnBetAll");
            main.m_objBtnSwitchBG = Child(root, "SwitchBG");
            main.m_FateAniObj = Animation<CFateAnimation>(root, "Fate");
            main.m_ChanceAniObj = Animation<CChanceAnimation>(root, "Chance");

            GameObject lamps = Child(root, "Lamps");
            main.m_barBetMg = lamps.AddComponent<CBarBetManage>();
            main.m_barBetMg.m_bigBetLight = new UISprite[3];
            main.m_barBetMg.m_smallBetLight = new UISprite[3];
            for (int i = 0; i < 3; i++)
            {
                main.m_barBetMg.m_bigBetLight[i] = Child(lamps, "big" + i).AddComponent<UISprite>();
                main.m_barBetMg.m_smallBetLight[i] = Child(lamps, "small" + i).AddComponent<UISprite>();
            }
            GameObject ring = Child(root, "Ring");
            main.m_barStageMg = ring.AddComponent<CBarStageManage>();
            main.m_barStageMg.m_main = main;
            main.m_barStageMg.m_aryBarLight = new CBarUnit[24];
            // The ring has 24 lights, indexed 0-23. The lamp's light byte counts from 1.
            for (int i = 0; i < 24; i++)
            {
                GameObject light = Child(ring, "light" + i);
                light.AddComponent<UISprite>();
                main.m_barStageMg.m_aryBarLight[i] = light.AddComponent<CBarUnit>();
            }
            root.SetActive(true);
            // One frame of 1/30 s lets Start run on the activated game.
            Player.Frame(1f / 30f);
            return main;
        }

        // XMain on the server stand-in, the lobby, and the game entered through its session frame on 5004
        private Game04Main JoinedGame(int money, int level)
        {
            StartXMain();
            TableScene.MessageBox();
            SlotScene.Lobby(money, level);
            // enter: machine 9, JPs 50000, 3000, 2000, 1000
            List<byte> enter = new List<byte> { 0x0B };
            // Field widths must match what the game reads: machine 2 bytes, the first JP 4, and
            // the other three 3 each. A wrong width shifts every later field.
            enter.AddRange(Int(9, 2));
            enter.AddRange(Int(50000, 4));
            enter.AddRange(Int(3000, 3));
            enter.AddRange(Int(2000, 3));
            enter.AddRange(Int(1000, 3));
            // Game 4 is entered through its session frame and talks on service 5004.
            return EnterGame(4, Game, enter.ToArray());
        }

        // a round's result [20]: JP won, end money, JP pool, the three JPs of the enter data, win, then the lamp bytes
        private static byte[] Result(int jpWin, int money, int pool, int win, params byte[] lamps)
        {
            // Before the lamps the body is 1 + 4 + 4 + 4 + 3 + 3 + 3 + 3 = 25 bytes. The pool
            // becomes JP 0's new value.
            List<byte> result = new List<byte> { 20 };
            result.AddRange(Int(jpWin, 4));
            result.AddRange(Int(money, 4));
            result.AddRange(Int(pool, 4));
            result.AddRange(Int(3000, 3));
            result.AddRange(Int(2000, 3));
            result.AddRange(Int(1000, 3));
            result.AddRange(Int(win, 3));
            // The lamp bytes are the rest of the body and vary in count: four for a plain light,
            // five when a light repeats.
            result.AddRange(lamps);
            return result.ToArray();
        }

        private static void Click(GameObject go)
        {
            // The click goes through UICamera.Notify so the object's own OnClick handler runs, as
            // it would for a real click.
            UICamera.Notify(go, "OnClick", null);
        }

        [Fact]
        public void BetSpots_ClickAddsOne_MoneyAndLevelCapsRefuse_HoldRepeats_BetAllAddsToEach()
        {
            Game04Main main = JoinedGame(15, 3);
            GameObject spot3 = main.m_aryBtnBet[3].gameObject;

            // 15 in the purse: the first click bets 10, the second is refused (message 32)
            Click(spot3);
            // One click adds 1 on the spot and 10 to the total bet.
            Assert.Equal("1", main.m_aryNumBet[3].text);
            Assert.Equal(10, main.m_GameControler.totalBetValue);
            Assert.True(main.m_btnStart.isEnabled);
            Click(spot3);
            Player.Frame(1f / 30f);
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal("1", main.m_aryNumBet[3].text);

            // Raising the purse lifts the money cap, so only the level cap is left.
            global::Lobby.BasicInfo.Money = 10000;
            Click(spot3);
            Assert.Equal("2", main.m_aryNumBet[3].text);
            Assert.Equal(20, main.m_GameControler.totalBetValue);

            // holding: +1 every 3 ticks after 15, up to level 3 x 5 = 15 (message 82)
            UICamera.Notify(spot3, "OnPress", true);
            // Holding from 2: the ticks at 18, 21 and 24 add three, which makes 5.
            Frames(25);
            Assert.Equal("5", main.m_aryNumBet[3].text);
            Frames(60);
            Assert.Equal("15", main.m_aryNumBet[3].text);
            // Reaching the cap of 15 ends the hold. The total is 15 x 10 = 150.
            Assert.False(main.m_aryBtnBet[3].m_bPress);
            Assert.Equal(150, main.m_GameControler.totalBetValue);

            // bet all: +1 on each spot, spot 3 stays at the cap
            Click(main.m_objBtnBetAll);
            Assert.Equal("1", main.m_aryNumBet[0].text);
            Assert.Equal("15", main.m_aryNumBet[3].text);
            // Seven spots take one each: 150 + 7 x 10 = 220.
            Assert.Equal(220, main.m_GameControler.totalBetValue);

            main.onBtnBetClearClick();
            Assert.Equal("0", main.m_aryNumBet[3].text);
            // Clearing zeroes the spots and disables start.
            Assert.False(main.m_btnStart.isEnabled);
        }

        [Fact]
        public void Round_NoBetNoStart_BetSent_ResultLightsTheTargetAndPaysIt()
        {
            Game04Main main = JoinedGame(1000, 3);
            Assert.Equal(9, main.m_GameControler.machineNo);
            Assert.Equal("50000", main.m_aryJPNum[0].m_label.text);

            // no bet: nothing starts
            main.onBtnStartClick();
            Click(main.m_aryBtnBet[1].gameObject);
            main.onBtnStartClick();
            // The bet body is 20 followed by one byte per spot, 0-7; spot 1 holds 1.
            Assert.True(m_Server.Expect(5004, new byte[] { 20, 0, 1, 0, 0, 0, 0, 0, 0 }, 3000));
            // Only one round body was sent: the start with no bet sent nothing.
            Assert.Single(m_Server.ReceivedBodies(5004).FindAll(delegate (byte[] b) { return b[0] == 20; }));
            // 1000 - 10 = 990.
            Assert.Equal(990, global::Lobby.BasicInfo.Money);

            // result: no JP, end money 1390, JPs, win 400, big lamp 40, small 20, kind 0, light 5 (the big red 7)
            Deliver(5004, Result(0, 1390, 50100, 400, 40, 20, 0, 5));
            Assert.True(main.m_barStageMg.isRun());
            int frames = 0;
            // The wait is bounded at 600 frames, so a ring that never stops fails the assert below
            // instead of hanging.
            while (main.m_barStageMg.isRun() && frames++ < 600)
            {
                Frames(1);
            }
            Assert.False(main.m_barStageMg.isRun());
            // light 4 is lit; 10 x 1 x 40 was added to the score; the big lamp 40 is lit
            Assert.Equal("light_1", main.m_barStageMg.m_aryBarLight[4].GetComponent<UISprite>().spriteName);
            Assert.Equal(1f, main.m_barBetMg.m_bigBetLight[0].alpha);
            // 10 x 1 x 40 = 400.
            Assert.Equal(400, main.m_GameControler.scoreEndValue);

            // the score runs into the purse; then the history, the server's money and a new game
            Assert.True(RunUntil(delegate { return main.m_btnStart.isEnabled; }, 5000));
            // 990 + 400 = 1390, which matches the end money in the result.
            Assert.Equal(1390, global::Lobby.BasicInfo.Money);
            Assert.Equal("400", HistoryText(main.m_HistoricalInfo, "Score/txtScore0"));
            Assert.Equal("10", HistoryText(main.m_HistoricalInfo, "TotalBet/txtTotalBet0"));
        }

        [Fact]
        public void StarJackpot_TwoStarLightsShootThenTheJPFlashes_PaidAnd45Sent()
        {
            Game04Main main = JoinedGame(1000, 3);
            Click(main.m_aryBtnBet[0].gameObject);
            main.onBtnStartClick();
            Assert.True(m_Server.Expect(5004, new byte[] { 20, 1 }, 3000));

            // result "mm" (light 12 twice): the star JP of 60000; the second light is shot after the fate animation
            Deliver(5004, Result(60000, 60990, 100, 0, 30, 15, 0, 13, 13));
            Assert.Equal(Game04Main.enuJPKind.RentetiaStar, main.m_eJPKind);
            Assert.True(FramesUntil(delegate { return main.m_FateAniObj.GetComponent<UI2DSprite>().alpha == 1; }, 600));

            // the JP label shows the win and flashes; then the win is added to the score and [45] is sent
            Assert.True(FramesUntil(delegate { return main.m_aryJPNum[0].m_label.text == "60000"; }, 1000));
            Assert.True(FramesUntil(delegate { return main.m_GameControler.scoreEndValue == 60000; }, 600));
            Assert.True(m_Server.Expect(5004, new byte[] { 45 }, 3000));
            Assert.True(RunUntil(delegate { return main.m_btnStart.isEnabled; }, 5000));
            Assert.Equal(60990, global::Lobby.BasicInfo.Money);
            // the new game shows the JP values of the result
            Assert.Equal("100", main.m_aryJPNum[0].m_label.text);
        }

        [Fact]
        public void Train_RunsToTheTarget_ScoresItAndTheFiveLightsBehindIt()
        {
            Game04Main main = JoinedGame(1000, 3);
            Click(main.m_aryBtnBet[1].gameObject);
            Click(main.m_aryBtnBet[7].gameObject);
            main.onBtnStartClick();
            // Spots 1 and 7 each hold 1.
            Assert.True(m_Server.Expect(5004, new byte[] { 20, 0, 1, 0, 0, 0, 0, 0, 1 }, 3000));

            // kind 96 to light 8: lights 3-8 pay: big red 7 (40 x 10), W red 7 (2 x 10), the 7 of spot 7 (5 x 10)
            Deliver(5004, Result(0, 1450, 50100, 470, 40, 20, 96, 9));
            Assert.True(FramesUntil(delegate { return main.m_GameControler.scoreEndValue == 470; }, 1000));
            Assert.True(FramesUntil(delegate { return !main.m_barStageMg.isRun(); }, 200));
            for (int i = 0; i < 24; i++)
            {
                string name = main.m_barStageMg.m_aryBarLight[i].GetComponent<UISprite>().spriteName;
                // Exactly six lights are lit: the target index 8 (byte 9) and the five before it.
                Assert.True((i >= 3 && i <= 8) == (name == "light_1"), "light " + i + " " + name);
            }
            Assert.True(RunUntil(delegate { return main.m_btnStart.isEnabled; }, 5000));
            Assert.Equal(1450, global::Lobby.BasicInfo.Money);
        }

        [Fact]
        public void History183HoldsTheRowsOnly_NextDayDuringARoundWaitsForItsEnd()
        {
            Game04Main main = JoinedGame(1000, 3);
            List<byte> body = new List<byte> { 183 };
            body.AddRange(Game14Tests.Rows(4));
            Deliver(5004, body.ToArray());
            Assert.Equal("4", HistoryText(main.m_HistoricalInfo, "Bonus/txtBonus0"));
            Assert.Equal("20", HistoryText(main.m_HistoricalInfo, "Rounds/txtRounds0"));

            // 184 (the next day) during a round is kept until the round ends, then replaces the rows
            Click(main.m_aryBtnBet[1].gameObject);
            main.onBtnStartClick();
            Assert.True(m_Server.Expect(5004, new byte[] { 20 }, 3000));
            body = new List<byte> { 184 };
            body.AddRange(Game14Tests.Rows(0));
            Deliver(5004, body.ToArray());
            // The next day's rows have not replaced the history during the round.
            Assert.Equal("4", HistoryText(main.m_HistoricalInfo, "Bonus/txtBonus0"));
            Deliver(5004, Result(0, 1390, 50100, 400, 40, 20, 0, 5));
            Assert.True(RunUntil(delegate { return main.m_btnStart.isEnabled; }, 5000));
            // Once the round ends, the kept 184 replaces the rows.
            Assert.Equal("0", HistoryText(main.m_HistoricalInfo, "Bonus/txtBonus0"));
            Assert.Equal("700", HistoryText(main.m_HistoricalInfo, "Score/txtScore0"));
        }
    }
}

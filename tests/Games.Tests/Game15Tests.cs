/*
 * Builds the pin-ball game's scene by hand and drives it both over the game's connection and by
 * direct calls, checking bets, round start and end, ball launches, line and bar payouts, and force
 * calibration. Game wires the manager, machine, board pins, hole lamps and bar reels under an
 * inactive root and only activates it once every reference is set. JoinedGame enters that scene
 * through a session frame with an entry message built byte by byte. The network tests alternate
 * three steps: sending bytes on 5015, expecting the client's bytes back, and stepping frames until
 * a condition holds. The lamp and reel tests call the machines directly and read m_iFinalScore,
 * which comes out as bet times rate.
 */
using System.Collections.Generic;
using Game15;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.TableScene;

namespace Games.Tests
{
    // Game15 pin ball: NormalGameMgr with its MainMachine, OrthWorld, hole lamps and bar
    // reels as the scene holds them; bytes go to the server stand-in on the game's service 5015.
    public class Game15Tests : ServerTests
    {
        // the board's pins as the scene lays them out: 8 staggered rows (GetPathForce is calibrated on it)
        private static UISprite[] Pins(GameObject parent)
        {
            List<UISprite> pins = new List<UISprite>();
            // Rows go from y 170 down to -145 in steps of 45.
            for (int r = 0; r < 8; r++)
            {
                // Odd rows start 15 further right, which staggers them. Even rows get 16 pins (x
                // -190 to 275) and odd rows 15 (x -175 to 259), so the board has 124 pins in all.
                for (float x = -190 + (r % 2) * 15; x < 280; x += 31)
                {
                    UISprite pin = Child(parent, "pin").AddComponent<UISprite>();
                    pin.transform.localPosition = new Vector3(x, 170 - 45 * r, 0);
                    pins.Add(pin);
                }
            }
            return pins.ToArray();
        }

        private static LightEffect Lamp(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<UISprite>();
            return go.AddComponent<LightEffect>();
        }

        // the game's root (under the session frame's root, if given): NormalGameMgr, plunger, control bar, history,
        // MainMachine with board, lamps and bar reels
        private static NormalGameMgr Game(GameObject parent = null)
        {
            // With a parent, the root hangs under it; EnterGame passes its frame root that way,
            // while the lamp and reel tests build a free-standing root.
            GameObject root = parent == null ? new GameObject("Game15") : Child(parent, "Game15");
            // The root stays inactive while components are added, so in Unity their Awake and
            // OnEnable wait until every field below is filled in.
            root.SetActive(false);
            NormalGameMgr game = root.AddComponent<NormalGameMgr>();
            game.sounds = Sounds(15);
            game.hitler = Child(root, "Hitler").AddComponent<Hitler>();
            game.controler = Control(root);
            game.history = History(root, "History");

            GameObject machineGo = Child(root, "MainMachine");
            MainMachine machine = machineGo.AddComponent<MainMachine>();
            game.mainMachine = machine;
            // Each sub-machine is given a mother reference back to its owner: machine to game
            // here, lamps and reels to machine below.
            machine.mother = game;
            // There are 16 balls, matching the 16 holes, hole lamps and number lamps set up below.
            machine.balls = new UISprite[16];
            for (int i = 0; i < 16; i++)
            {
                machine.balls[i] = Child(machineGo, "ball" + i).AddComponent<UISprite>();
            }
            GameObject worldGo = Child(machineGo, "World");
            machine.world = worldGo.AddComponent<OrthWorld>();
            // The pins use the same layout as the calibration test.
            machine.world.pins = Pins(worldGo);

            GameObject lightsGo = Child(machineGo, "Lights");
            HoleLightMachinaControler lights = lightsGo.AddComponent<HoleLightMachinaControler>();
            machine.lightMachina = lights;
            lights.mother = machine;
            lights.holeLights = new HoleLightMachina[16];
            lights.numberLights = new LightEffect[16];
            for (int i = 0; i < 16; i++)
            {
                GameObject hole = Child(lightsGo, "hole" + i);
                HoleLightMachina holeLight = hole.AddComponent<HoleLightMachina>();
                holeLight.back = Child(hole, "back").AddComponent<UISprite>();
                holeLight.front = Child(hole, "front").AddComponent<UISprite>();
                holeLight.plight = Lamp(hole, "light");
                lights.holeLights[i] = holeLight;
                lights.numberLights[i] = Lamp(lightsGo, "number" + i);
            }
            lights.returnLight = Lamp(lightsGo, "return");
            lights.barLight = Lamp(lightsGo, "bar");
            GameObject lineGo = Child(lightsGo, "LineWin");
            lineGo.AddComponent<Animation>();
            lights.lineAnimate = lineGo.AddComponent<LineWinMachina>();
            lights.lineAnimate.messagePic = Child(lineGo, "message").AddComponent<UISprite>();
            // The line banner starts hidden so the tests can see the game switch it on.
            lineGo.SetActive(false);

            GameObject barGo = Child(machineGo, "Bar");
            BarMachina bar = barGo.AddComponent<BarMachina>();
            machine.barMachina = bar;
            bar.mother = machine;
            bar.bars = new BarFrame[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject frame = Child(barGo, "frame" + i);
                bar.bars[i] = frame.AddComponent<BarFrame>();
                bar.bars[i].frame0 = Child(frame, "frame0").AddComponent<UISprite>();
                bar.bars[i].frame1 = Child(frame, "frame1").AddComponent<UISprite>();
                bar.bars[i].backLight = Lamp(frame, "back");
            }
            GameObject animGo = Child(barGo, "BarAnimate");
            animGo.AddComponent<Animation>();
            bar.barAnimateMachina = animGo.AddComponent<BarAnimateMachina>();
            bar.barAnimateMachina.bar0 = Child(animGo, "bar0").AddComponent<UISprite>();
            bar.barAnimateMachina.bar1 = Child(animGo, "bar1").AddComponent<UISprite>();
            bar.barAnimateMachina.bar2 = Child(animGo, "bar2").AddComponent<UISprite>();
            // The bar animation also starts hidden; the reel test expects it to become active once
            // three equal icons settle.
            animGo.SetActive(false);

            // Activation happens only after every reference is wired; one 0.03 frame is then
            // played before the game is returned.
            root.SetActive(true);
            Player.Frame(0.03f);
            return game;
        }

        private UIMsgBox m_Box;

        // XMain on the server stand-in, the lobby's money, the message box, and the game entered through its session
        // frame on 5015 by the server's 0x0B: [1-2] machine 7, [3-4] running bet, [5-20] balls per hole,
        // [21] return hole 1, [22] bar hole 2
        private NormalGameMgr JoinedGame(int money, int bet = 0)
        {
            StartXMain();
            m_Box = TableScene.MessageBox();
            TableScene.Lobby(money);
            byte[] data = new byte[23];
            data[0] = 0x0B;
            data[2] = 7;
            // The bet goes in big-endian over two bytes. For example, a bet of 100 gives data[3] =
            // 0 and data[4] = 100, and 300 would give 1 and 44.
            data[3] = (byte)(bet >> 8);
            data[4] = (byte)bet;
            data[21] = 1;
            data[22] = 2;
            // Game is passed as the builder, so EnterGame can create the scene under its own
            // frame.
            return EnterGame(15, Game, data);
        }

        [Fact]
        public void RoundControl_TooLittleMoneyRefused_StartSendsBet_GameStartAnswersAndSetsLamps()
        {
            NormalGameMgr game = JoinedGame(50);
            Assert.Equal(7, game.controler.machineNo);

            // a bet of 100 with 50 in the purse: message box (system message 32), no start
            game.controler.totalBetValue = 100;
            // With 50 in the purse, a bet of 100 must be turned down before anything is sent, and
            // the money must not change.
            game.buttonAct();
            Player.Frame(0.03f);
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(0, game.currentGameStatus);
            Assert.Equal(50, global::Lobby.BasicInfo.Money);

            global::Lobby.BasicInfo.Money = 1000;
            game.buttonAct();
            // The bet request repeats the two-byte bet, 0 and 100. The purse drops at once from
            // 1000 to 900.
            Assert.True(m_Server.Expect(5015, new byte[] { 20, 0, 100 }, 3000));
            Assert.Equal(900, global::Lobby.BasicInfo.Money);

            // game start: [3] no bonus hole, [8] return hole 3, [9] bar hole 4 -> ball 1 is asked for
            m_Server.Send(5015, new byte[] { 20, 0, 0, 0, 0, 0, 0, 0, 3, 4 });
            // Status 3 is the running round reached after the server's game-start answer.
            Assert.True(RunUntil(delegate { return game.currentGameStatus == 3; }, 3000));
            Assert.True(m_Server.Expect(5015, new byte[] { 21, 1, 6 }, 3000));
            Assert.Equal(3, game.mainMachine.lightMachina.barAt);
        }

        [Fact]
        public void RoundEnd_ServersMoneyWins_WinReported_HistoryUpdated_ReadyForTheNextRound()
        {
            NormalGameMgr game = JoinedGame(1000);
            game.controler.totalBetValue = 100;
            game.buttonAct();
            // Money is 900 here, after the bet of 100 was taken from 1000.
            Assert.True(m_Server.Expect(5015, new byte[] { 20, 0, 100 }, 3000));
            m_Server.Send(5015, new byte[] { 20, 0, 0, 0, 0, 0, 0, 0, 3, 4 });
            Assert.True(RunUntil(delegate { return game.currentGameStatus == 3; }, 3000));

            // ball 16's result, long form: hole 10, the holes' counts, score 200, money 1150 (the client counts 900)
            byte[] result = new byte[33];
            result[0] = 21;
            result[1] = 16;
            result[6] = 10;
            // The hole counts start at byte 7, so byte 16 is hole index 9 (hole 10), set to 16
            // balls.
            result[7 + 9] = 16;
            result[25] = 200;
            result[28] = 4;
            // Bytes 28 and 29 hold the money big-endian: 4 × 256 + 126 = 1150.
            result[29] = 126;
            result[30] = 1;
            result[31] = 2;
            result[32] = 3;
            m_Server.Send(5015, result);
            Assert.True(RunUntil(delegate { return game.m_iServerScore == 200; }, 3000));
            // The server's hit map has been filled from the result bytes.
            Assert.True(game.mainMachine.serverHitHole[9]);

            // processEnd is called directly rather than waiting for the balls.
            game.mainMachine.processEnd();
            Assert.True(RunUntil(delegate { return game.currentGameStatus == 0; }, 5000));
            // The server's 1150 replaces the 900 the client had counted.
            Assert.Equal(1150, global::Lobby.BasicInfo.Money);
            Assert.True(m_Server.Expect(5015, new byte[] { 45 }, 3000));
            // The history's first row shows this round's score and total bet.
            Assert.Equal("200", game.history.transform.Find("Score/txtScore0").GetComponent<UILabel>().text);
            Assert.Equal("100", game.history.transform.Find("TotalBet/txtTotalBet0").GetComponent<UILabel>().text);
        }

        [Fact]
        public void LaunchBall_PlungerForceReachesServersHole_SecondShotWhileFlyingIgnored()
        {
            // re-entering a running round (bet 100, no ball yet): ball 1 is asked for at once
            NormalGameMgr game = JoinedGame(1000, 100);
            Assert.True(m_Server.Expect(5015, new byte[] { 21, 1, 6 }, 3000));
            // the server's destination for ball 1: hole 10
            m_Server.Send(5015, new byte[] { 21, 1, 0, 0, 0, 0, 10 });
            // The wait lasts until the destination bytes appear in the game log as comma-separated
            // text, so the launch below happens only after the destination has been taken in.
            Assert.True(RunUntil(delegate { return NormalGameMgr.m_sGameLog.Contains("21,1,0,0,0,0,10,"); }, 3000));

            game.buttonAct();
            // Ten frames of holding the plunger build up force before it is released.
            for (int i = 0; i < 10; i++)
            {
                Player.Frame(0.03f);
            }
            game.hitler.release();
            Player.Frame(0.03f);
            // A second force arrives while ball 0 is still out; the single ball-log entry at the
            // end shows only one launch was recorded.
            game.hitlerCurrentForce(0.5f);
            Assert.Equal(356f, game.mainMachine.balls[1].transform.localPosition.x);

            // Server hole 10 is index 9 in the zero-based lamp array.
            Assert.True(RunUntil(delegate { return game.mainMachine.lightMachina.holeHited[9]; }, 8000));
            Assert.Equal(-276f, game.mainMachine.balls[0].transform.localPosition.y);
            Assert.Equal(93f, game.mainMachine.balls[0].transform.localPosition.x);
            // the next ball was asked for while the first one left the lane
            Assert.True(m_Server.Expect(5015, new byte[] { 21, 2 }, 1000));
            // The ball log holds exactly one entry.
            Assert.Single(NormalGameMgr.m_listBallLog);
        }

        [Fact]
        public void HoleLamps_TwoLines_Suggestion_ShowsTwoLineAndPaysTwiceTheBet()
        {
            NormalGameMgr game = Game();
            game.controler.totalBetValue = 10;
            MainMachine machine = game.mainMachine;
            // Hole lamps are set up with no server data.
            machine.lightMachina.gameInitial(null, 14, 15);
            for (int i = 0; i < 7; i++)
            {
                // Ball i goes into hole i, so holes 0 to 6 are lit.
                machine.ballInHole(i, i);
            }
            // holes 0..6 in: hole 7 completes the second row and flashes as a suggestion
            Assert.True(machine.lightMachina.suggestHole[7]);
            Assert.False(machine.lightMachina.suggestHole[8]);
            for (int i = 7; i < 16; i++)
            {
                // i % 8 sends balls 7 to 15 into holes 7, 0, 1, …, 7, so in the end only holes 0
                // to 7 are hit, giving two full rows.
                machine.ballInHole(i, i % 8);
            }
            for (int f = 0; f < 30; f++)
            {
                Player.Frame(0.03f);
            }
            Assert.True(machine.lightMachina.lineAnimate.gameObject.activeSelf);
            Assert.Equal("2line", machine.lightMachina.lineAnimate.messagePic.spriteName);
            for (int f = 0; f < 30; f++)
            {
                Player.Frame(0.03f);
            }
            // A bet of 10 at rate 2 pays 20.
            Assert.Equal(20, game.m_iFinalScore);
        }

        [Fact]
        public void LineRates_FiveLinesWithBothDiagonalsPayFifteen_FullBoardPaysHundred()
        {
            // holes hit (16 balls) -> banner and bet x rate: rows 0,1 + column 0 + both diagonals need 3,6,9,12
            int[][] boards =
            {
                new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 12, 10, 15, 9, 3, 6, 0 },
                new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 },
                new[] { 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3, 0, 1, 2, 3 },
            };
            // The first board hits holes 0–10, 12 and 15, which completes rows 0 and 1, column 0
            // and both diagonals. The second hits every hole. The third hits only holes 0–3 and is
            // expected to show no banner and pay 0.
            string[] banners = { "5lineX", "full_light", null };
            // With a bet of 10 these are rates 15, 100 and 0.
            int[] scores = { 150, 1000, 0 };
            for (int b = 0; b < boards.Length; b++)
            {
                // Each board gets a fresh Player.Reset and a new game, so no lamps or score carry
                // over from the board before.
                Player.Reset();
                NormalGameMgr game = Game();
                game.controler.totalBetValue = 10;
                game.mainMachine.lightMachina.gameInitial(null, 14, 15);
                for (int i = 0; i < 16; i++)
                {
                    game.mainMachine.ballInHole(i, boards[b][i]);
                }
                // the server's hit map agrees with the lamps'
                game.mainMachine.serverHitHole = game.mainMachine.lightMachina.holeHited;
                for (int f = 0; f < 60; f++)
                {
                    Player.Frame(0.03f);
                }
                Assert.Equal(banners[b] != null, game.mainMachine.lightMachina.lineAnimate.gameObject.activeSelf);
                if (banners[b] != null)
                {
                    Assert.Equal(banners[b], game.mainMachine.lightMachina.lineAnimate.messagePic.spriteName);
                }
                Assert.Equal(scores[b], game.m_iFinalScore);
            }
        }

        [Fact]
        public void BarReels_ThreeEqualIcons_ReelsSettleAnimationPlays_PaysRateTimesBet()
        {
            NormalGameMgr game = Game();
            game.controler.totalBetValue = 10;
            BarMachina bar = game.mainMachine.barMachina;
            // All three reels are set in advance to icon 2, which shows as sprite "bar02".
            bar.preSetupResult(2, 2, 2);
            bar.startSpin();
            bar.setupResult();
            // Fifty-two frames of 0.03 (about 1.56 s) let the reels settle and the animation
            // start.
            for (int f = 0; f < 52; f++)
            {
                Player.Frame(0.03f);
            }
            Assert.True(bar.barAnimateMachina.gameObject.activeSelf);
            Assert.Equal("bar02", bar.barAnimateMachina.bar0.spriteName);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(2, bar.bars[i].finalIcon);
                Assert.Equal("bar02", bar.bars[i].frame1.spriteName);
            }
            for (int f = 0; f < 30; f++)
            {
                Player.Frame(0.03f);
            }
            // A bet of 10 paying 200 means a rate of 20 for three equal icon-2 reels.
            Assert.Equal(200, game.m_iFinalScore);
        }

        [Fact]
        public void ForceCalibration_CountsHolesUpToTheLimit_ThenEnds()
        {
            GameObject go = new GameObject("PureCounter");
            // The counter is built inactive and switched on only after its pins, labels and range
            // are set.
            go.SetActive(false);
            PureCounter counter = go.AddComponent<PureCounter>();
            counter.pins = Pins(go);
            counter.currentStatus = Child(go, "Status").AddComponent<UILabel>();
            counter.force0Status = Child(go, "Force0").AddComponent<UILabel>();
            // from and to are both included, which gives five forces: 1224000 to 1224004.
            counter.from = 1224000;
            counter.to = 1224004;
            // With a limit of 1, each hole is counted at most once.
            counter.setLimit = 1;
            go.SetActive(true);
            for (int f = 0; f < 3; f++)
            {
                Player.Frame(0.03f);
            }
            // The status label shows the last force tried, followed by an end message.
            Assert.Equal("1224004,運算結束", counter.currentStatus.text);
            // five forces into hole 10, counted up to the limit of one
            Assert.Equal("0,0,0,0,0,0,0,0,0,1,0,0,0,0,0,0", counter.force0Status.text);
        }
    }
}

using System.Collections.Generic;
using Jaldezo;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.TableScene;
using static Games.Tests.SlotScene;

namespace Games.Tests
{
    // Jaldezo, the Robin Hood cascade slot: GameControler with its reel grid, bonus plate,
    // ratio cells and message shower as the scene holds them; bytes go to the server stand-in on service 5045.
    public class JaldezoTests : ServerTests
    {
        /// <summary>
        /// Each sprite sits on its own child object, so every sprite has its own transform and name
        /// in the tree.
        /// </summary>
        private static UISprite Sprite(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UISprite>();
        }

        // the 19 reel cells (frame0, frame1, hokaMovie) and their light frames
        private static NormalGameMgr Normal(GameObject parent)
        {
            GameObject go = Child(parent, "NormalGame");
            NormalGameMgr normal = go.AddComponent<NormalGameMgr>();
            // lightFrames is indexed by cell, so it is sized to the 19 cells before the loop fills
            // it. m_AllSlotMgr receives the cells in the same order, so index i in both lists is
            // the same cell.
            normal.lightFrames = new UISprite[19];
            for (int i = 0; i < 19; i++)
            {
                GameObject cell = Child(go, "grid" + i);
                SlotGridMgr grid = cell.AddComponent<SlotGridMgr>();
                grid.frame0 = Sprite(cell, "frame0");
                grid.frame1 = Sprite(cell, "frame1");
                grid.hokaMovie = Sprite(cell, "hokaMovie");
                normal.m_AllSlotMgr.Add(grid);
                // The light frames are children of NormalGame beside the cells, not children of a
                // cell.
                normal.lightFrames[i] = Sprite(go, "light" + i);
            }
            return normal;
        }

        private static RotatePin Pin(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            RotatePin pin = go.AddComponent<RotatePin>();
            pin.pin = Child(go, "Pin");
            return pin;
        }

        // the bonus plate: outer pin over a ring of 10 frames, inner pin, level label
        private static BonusPlate Plate(GameObject parent)
        {
            GameObject go = Child(parent, "BonusGame");
            BonusPlate plate = go.AddComponent<BonusPlate>();
            plate.outerPin = Pin(go, "OuterPin");
            plate.innerPin = Pin(go, "InnerPin");
            plate.outerPin.mother = plate;
            plate.innerPin.mother = plate;
            plate.levelLabel = Child(go, "Level").AddComponent<UILabel>();
            GameObject ring = Child(go, "OutFrame");
            OutFrame outer = ring.AddComponent<OutFrame>();
            outer.frames = new SingleFrame[10];
            for (int i = 0; i < 10; i++)
            {
                GameObject frameGo = Child(ring, "frame" + i);
                outer.frames[i] = frameGo.AddComponent<SingleFrame>();
                outer.frames[i].slight = Sprite(frameGo, "slight");
                outer.frames[i].icon = Sprite(frameGo, "icon");
            }
            // Only the outer pin gets the ring. The pin test reads the ring back through
            // pin.outerFrame.
            plate.outerPin.outerFrame = outer;
            return plate;
        }

        private static MessageShower Shower(GameObject parent)
        {
            GameObject go = Child(parent, "Shower");
            MessageShower shower = go.AddComponent<MessageShower>();
            shower.bonusGgameMessage = Sprite(go, "BonusMessage");
            shower.gameOverMessage = Sprite(go, "GameOverMessage");
            GameObject changeGo = Child(go, "SceneChange");
            SceneChange change = changeGo.AddComponent<SceneChange>();
            change.q0 = Sprite(changeGo, "q0");
            change.q1 = Sprite(changeGo, "q1");
            change.q2 = Sprite(changeGo, "q2");
            change.q3 = Sprite(changeGo, "q3");
            change.left = Sprite(changeGo, "left");
            change.right = Sprite(changeGo, "right");
            change.topp = Sprite(changeGo, "topp");
            change.downn = Sprite(changeGo, "downn");
            shower.shader = change;
            GameObject scoreGo = Child(go, "Score");
            shower.score = scoreGo.AddComponent<ShowScoreMgr>();
            shower.score.m_Label = Child(scoreGo, "Label").AddComponent<UILabel>();
            GameObject arrowGo = Child(go, "Arrows");
            shower.m_ArrowEffect = arrowGo.AddComponent<CArrowEffectMgr>();
            GameObject effectGo = Child(arrowGo, "ArrowEffect");
            shower.m_ArrowEffect.m_arrowEffectMgr = effectGo.AddComponent<CEffectMgr>();
            // Both arrays hold one entry per reel cell (19), and the loop below fills them by the
            // cell's index.
            shower.m_ArrowEffect.m_arrowEffectMgr.m_Effects = new GameObject[19];
            GameObject boomGo = Child(arrowGo, "Boom");
            shower.m_ArrowEffect.m_boomEffectMgr = boomGo.AddComponent<BoomReduce>();
            shower.m_ArrowEffect.m_boomEffectMgr.movies = new BoomMovie[19];
            for (int i = 0; i < 19; i++)
            {
                shower.m_ArrowEffect.m_arrowEffectMgr.m_Effects[i] = Child(effectGo, "arrow" + i);
                GameObject movieGo = Child(boomGo, "boom" + i);
                BoomMovie movie = movieGo.AddComponent<BoomMovie>();
                // The movie and the sprite it drives share one object.
                movie.mainFrame = movieGo.AddComponent<UISprite>();
                shower.m_ArrowEffect.m_boomEffectMgr.movies[i] = movie;
            }
            shower.renderTarget = Child(go, "RenderTarget").AddComponent<UITexture>();
            shower.frame = Sprite(go, "Frame");
            shower.recorder = History(go);
            return shower;
        }

        // the game's root as the scene holds it (under the session frame's root, if given)
        private static GameControler Game(GameObject parent = null)
        {
            GameObject root = parent == null ? new GameObject("Jaldezo") : Child(parent, "Jaldezo");
            // While the root is inactive, AddComponent does not run Awake, so every field below is
            // wired before any script starts.
            root.SetActive(false);
            GameControler game = root.AddComponent<GameControler>();
            game.sounds = Sounds(16);
            game.controlPanel = Control(root);
            game.area3D = Child(root, "Camera3D").AddComponent<Camera>();
            game.m_WinShow = WinShow(root);
            game.normalGame = Normal(root);
            game.normalGame.mother = game; // the reels' "all stopped" callback, wired in the scene (catalogue slip b1)
            game.bonusGame = Plate(root);
            // The plate starts hidden. The bonus round test expects it to appear only when the
            // plate replaces the reels.
            game.bonusGame.gameObject.SetActive(false);
            GameObject ratesGo = Child(root, "RateMachina");
            game.rateMachina = ratesGo.AddComponent<RateMachina>();
            game.rateMachina.rates = new UILabel[8];
            for (int i = 0; i < 8; i++)
            {
                game.rateMachina.rates[i] = Child(ratesGo, "rate" + i).AddComponent<UILabel>();
            }
            game.shower = Shower(root);
            // Activating now runs Awake and OnEnable with every reference already set; the frame
            // after it lets the start-up code run once.
            root.SetActive(true);
            Player.Frame(1f / 30f);
            return game;
        }

        // 19 icons as nibbles in 10 bytes (the last low nibble unused)
        private static byte[] Icons(int[] icons)
        {
            // 19 cells packed two to a byte take 10 bytes. Cell 18 fills the high nibble of byte
            // 9.
            byte[] bytes = new byte[10];
            for (int i = 0; i < 19; i++)
            {
                // An even cell goes in the high nibble and an odd cell in the low one. For
                // example, cells 0 and 1 holding icons 4 and 1 give 0x41. Icons must be 0..15: a
                // larger odd-cell icon would spill into its neighbour's nibble. icons needs at
                // least 19 entries.
                bytes[i / 2] |= (byte)(i % 2 == 0 ? icons[i] << 4 : icons[i]);
            }
            return bytes;
        }

        /// <summary>
        /// Parts are joined in order with no length or separator, so each part's size must be what
        /// the reader expects.
        /// </summary>
        private static byte[] Packet(params byte[][] parts)
        {
            List<byte> bytes = new List<byte>();
            foreach (byte[] part in parts)
            {
                bytes.AddRange(part);
            }
            return bytes.ToArray();
        }

        // columns {0,5,10,15} {1,6,11,16} {2,7,12} {3,8,13,17} {4,9,14,18}: icon 0 in cells 0,1,2 is one line of 3
        private static readonly int[] LineOf0 = { 0, 0, 0, 5, 1, 1, 4, 6, 5, 2, 2, 4, 6, 5, 3, 3, 4, 5, 1 };
        // the same grid refilled at cells 0,1,2: no line
        private static readonly int[] NoLine = { 4, 1, 5, 5, 1, 1, 4, 6, 5, 2, 2, 4, 6, 5, 3, 3, 4, 5, 1 };
        /// <summary>
        /// Eight ratio bytes follow each grid. Ratios3 differs from Ratios1 only in the first byte,
        /// and the 60 expected in the first test depends on that 3.
        /// </summary>
        private static readonly byte[] Ratios3 = { 3, 1, 1, 1, 1, 1, 1, 1 };
        private static readonly byte[] Ratios1 = { 1, 1, 1, 1, 1, 1, 1, 1 };

        // XMain on the server stand-in, the lobby, and the game entered through its session frame on 5045:
        // machine 7, top round 3, the grid
        private GameControler Entered(int money)
        {
            StartXMain();
            TableScene.MessageBox();
            SlotScene.Lobby(money, 1);
            // The checks after entering (machine 7, cell 0 showing NoLine's "4") both come from
            // this packet.
            return EnterGame(45, Game, Packet(new byte[] { 0x0B, 0, 7, 3 }, Icons(NoLine)));
        }

        [Fact]
        public void CascadeRound_NoMoneyRefused_BetSent_LineScoredRefilledAndPaid()
        {
            GameControler game = Entered(500);
            Assert.Equal(7, game.controlPanel.machineNo);
            Assert.Equal("4", game.normalGame.m_AllSlotMgr[0].frame0.spriteName);

            // a bet of 1000 with 500 in the purse: message 32, nothing sent
            game.controlPanel.totalBetValue = 1000;
            // The bet is above the purse, so the button only shows the box; the purse stays at
            // 500.
            game.buttonAct();
            Player.Frame(1f / 30f);
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(500, global::Lobby.BasicInfo.Money);

            global::Lobby.BasicInfo.Money = 10000;
            // With enough money the same button sends [20, 10] and takes the bet at once: 10000 -
            // 1000 = 9000.
            game.buttonAct();
            Assert.True(m_Server.Expect(5045, new byte[] { 20, 10 }, 3000));
            Assert.Equal(9000, global::Lobby.BasicInfo.Money);

            // the result: money 9060, score 60; step 1 with the line of icon 0 (ratio 3 on cell 0), step 2 without
            Deliver(5045, Packet(new byte[] { 20 }, Int(9060, 4), Int(60, 4), Icons(LineOf0), Ratios3, Icons(NoLine), Ratios1, new byte[] { 255 }));
            Frames(150);
            // the reels stopped on step 1, and the line's score (2 x ratio 3 x 1000/100) pops up
            Assert.Equal("0", game.normalGame.m_AllSlotMgr[2].frame1.spriteName);
            Assert.True(game.shower.score.gameObject.activeSelf);
            Assert.Equal("60", game.shower.score.m_Label.text);

            // These frames cover the explosion of cells 0..2 and their refill from step 2.
            Frames(75);
            // cells 0..2 were refilled from step 2, the server's score is shown and the history counts the round
            Assert.Equal("4", game.normalGame.m_AllSlotMgr[0].frame1.spriteName);
            Assert.Equal("5", game.normalGame.m_AllSlotMgr[2].frame1.spriteName);
            Assert.Equal(60, game.controlPanel.scoreValue);
            Assert.Equal("1000", HistoryText(game.shower.recorder, "TotalBet/txtTotalBet0"));
            Assert.Equal("60", HistoryText(game.shower.recorder, "Score/txtScore0"));

            // after the score run: [23], and the purse holds the server's money
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(5045).Exists(delegate (byte[] b) { return b[0] == 23; }); }, 5000));
            Assert.Equal(9060, global::Lobby.BasicInfo.Money);
        }
        [Fact]
        public void ResultWhoseTotalDiffersFromTheServers_IsReported_GameServiceLeft_ReelsKeepSpinning()
        {
            GameControler game = Entered(10000);
            XMain.instance.stage = XMain.MainStage.StageGame;
            game.controlPanel.totalBetValue = 1000;
            game.buttonAct();
            Assert.True(m_Server.Expect(5045, new byte[] { 20, 10 }, 3000));

            // the line pays 60, the server says 70: the packet is an error
            m_Server.Send(5045, Packet(new byte[] { 20 }, Int(9070, 4), Int(70, 4), Icons(LineOf0), Ratios3, Icons(NoLine), Ratios1, new byte[] { 255 }));
            // The mismatch of 60 against 70 alone leaves the service; the money in the packet is
            // never applied.
            Assert.True(RunUntil(delegate { return !m_Server.IsJoined(5045); }, 3000));
            // No stop reached the reels, so cell 0 stays in status 1, the spinning state the reel
            // test shows.
            Assert.Equal(1, game.normalGame.m_AllSlotMgr[0].GridStatus);
        }

        [Fact]
        public void ResultPacket_RightToLeftLineWithCellRatios_BonusWheelScoresUntilExit()
        {
            // icon 1 in columns 4 (cells 4, 9), 3 and 2: a right-to-left line of 3; three 7s in columns 1-3
            int[] grid = { 0, 7, 1, 7, 1, 2, 5, 7, 1, 1, 3, 0, 3, 4, 6, 4, 2, 5, 6 };
            byte[] ratios = { 1, 1, 1, 1, 2, 5, 1, 1 };
            // wheel: outer 2 x inner 3, then level up, then exit
            byte[] data = Packet(new byte[] { 20 }, Int(0, 4), Int(9210, 4), Icons(grid), ratios, new byte[] { 255, 2, 3, 7, 1, 9, 0 });
            // The second argument is the total bet that scales every score: line scores use 1000 /
            // 100 = 10, and wheel scores are multiplied by 1000.
            GameData result = new GameData(data, 1000);

            NormalGameData step = Assert.Single(result.m_NormalGameData);
            LineData line = Assert.Single(step.m_LineData);
            Assert.Equal(1, line.m_Icon);
            Assert.Equal(3, line.LineCount);
            // base 3 x (ratio 2 of cell 4 + ratio 5 of cell 9) x 1 x 1000 / 100
            Assert.Equal(210, line.m_Score);
            // Only ratio bytes 4 and 5, the ones holding 2 and 5, are marked for this line.
            Assert.True(line.m_bLineIsRatio[4] && line.m_bLineIsRatio[5] && !line.m_bLineIsRatio[6]);

            Assert.Equal(3, step.m_BonusData.Count);
            Assert.Equal(3 * 3 * 1000, step.m_BonusData[0].m_iScore);
            Assert.True(step.m_BonusData[1].m_bIsLevelUp);
            Assert.Equal(0, step.m_BonusData[2].m_iScore);
            // The exit entry scores nothing and carries level 2, the level reached by the level-up
            // before it.
            Assert.Equal(2, step.m_BonusData[2].m_iLevel);
            Assert.True(result.hasBonus);
            // 210 from the line plus 3 x 3 x 1000 = 9000 from the wheel is 9210, the score the
            // packet gives.
            Assert.Equal(9210, result.TotalScore);
            Assert.Equal(result.GameScore_Server, result.TotalScore);

            // the line's cells and the 7s explode, nothing else
            for (int i = 0; i < 19; i++)
            {
                // The 7s at cells 1, 3 and 7 plus the line's cells 2, 8, 4 and 9 make the set;
                // every other cell must stay unexploded.
                Assert.Equal(System.Array.IndexOf(new int[] { 1, 2, 3, 4, 7, 8, 9 }, i) >= 0, step.m_IsExplode[i]);
            }
        }

        [Fact]
        public void ReelGrid_StartsInWaves_StopsOnServerIcons_WinningCellPlaysItsMovie()
        {
            GameObject root = new GameObject("Reels");
            root.SetActive(false);
            NormalGameMgr normal = Normal(root);
            root.SetActive(true);
            Frames(1);

            // Columns start in waves, the outer ones first.
            normal.spinByOrder();
            Frames(5);
            // columns 0 and 4 first, the middle column last
            Assert.Equal(1, normal.m_AllSlotMgr[0].GridStatus);
            Assert.Equal(1, normal.m_AllSlotMgr[18].GridStatus);
            Assert.Equal(0, normal.m_AllSlotMgr[2].GridStatus);
            Frames(20);
            Assert.Equal(1, normal.m_AllSlotMgr[2].GridStatus);

            // the reels wait for the server's icons
            Frames(60);
            // Without icons there is no timeout: 60 more frames later the cells still spin.
            Assert.Equal(1, normal.m_AllSlotMgr[0].GridStatus);
            normal.stopAfter2Second(LineOf0);
            Frames(200);
            for (int i = 0; i < 19; i++)
            {
                Assert.Equal(0, normal.m_AllSlotMgr[i].GridStatus);
                Assert.Equal(LineOf0[i].ToString(), normal.m_AllSlotMgr[i].frame1.spriteName);
            }

            // a winning shield cell plays "shield_NN" under its light frame, then the light goes out
            bool[] wins = new bool[19];
            wins[0] = true;
            normal.fieldsPlayMovie(wins);
            Frames(4);
            Assert.True(normal.lightFrames[0].gameObject.activeSelf);
            Assert.Equal("shield_02", normal.m_AllSlotMgr[0].hokaMovie.spriteName);
            Assert.Equal("frame_02", normal.lightFrames[0].spriteName);
            Assert.False(normal.lightFrames[1].gameObject.activeSelf);
            // After 64 more frames the light is out again.
            Frames(64);
            Assert.False(normal.lightFrames[0].gameObject.activeSelf);
        }

        [Fact]
        public void Shower_GameOverBannerAndIris_ScorePopUpPaysTheControlBar_NoPopUpForZero()
        {
            GameControler game = Game();
            MessageShower shower = game.shower;
            // the start fires an arrow on every field
            Assert.True(shower.m_ArrowEffect.m_arrowEffectMgr.m_Effects[18].activeSelf);

            shower.showGameOver();
            Frames(20);
            Assert.True(shower.gameOverMessage.gameObject.activeSelf);
            // After 20 frames the banner has slid to x 0.
            Assert.Equal(0f, shower.gameOverMessage.transform.localPosition.x);
            Frames(20);
            // the iris closes: the quarters shrink
            Assert.True(shower.shader.gameObject.activeSelf);
            Assert.True(shower.shader.q0.width < 64 * 10);
            Frames(44);
            // By now the banner and the iris are gone and only the frame is left on.
            Assert.False(shower.gameOverMessage.gameObject.activeSelf);
            Assert.False(shower.shader.gameObject.activeSelf);
            Assert.True(shower.frame.gameObject.activeSelf);

            // no pop-up for a score of 0; a score of 80 counts up, is added to the control bar, then hides
            shower.showScore(0, true);
            Frames(2);
            // A score of 0 shows no pop-up at all.
            Assert.False(shower.score.gameObject.activeSelf);
            shower.showScore(80, true);
            Frames(40);
            Assert.True(shower.score.gameObject.activeSelf);
            Assert.Equal("80", shower.score.m_Label.text);
            // The pop-up's 80 is added to the control bar's end value.
            Assert.Equal(80, game.controlPanel.scoreEndValue);
            Frames(90);
            Assert.False(shower.score.gameObject.activeSelf);
        }

        [Fact]
        public void RobinHood_FailSteps_SwitchAtlasByFrameName()
        {
            GameObject go = new GameObject("RobinHood");
            go.SetActive(false);
            Charactor robin = go.AddComponent<Charactor>();
            robin.shower = go.AddComponent<UISprite>();
            robin.normalAtlas = new UIAtlas[12];
            for (int i = 0; i < robin.normalAtlas.Length; i++)
            {
                robin.normalAtlas[i] = Child(go, "normal" + i).AddComponent<UIAtlas>();
            }
            robin.specialAtlas = new UIAtlas[] { Child(go, "special").AddComponent<UIAtlas>() };
            go.SetActive(true);
            Frames(1);

            robin.robinHoodFail();
            Frames(1);
            Assert.Equal("Robin_fail_01", robin.shower.spriteName);
            // Frame 01 comes from normal atlas 6 and frame 02 from atlas 7. The atlas follows the
            // frame name, and the special atlas is not used for these steps.
            Assert.Same(robin.normalAtlas[6], robin.shower.atlas);
            Frames(1);
            Assert.Equal("Robin_fail_02", robin.shower.spriteName);
            Assert.Same(robin.normalAtlas[7], robin.shower.atlas);
        }

        [Fact]
        public void BonusPlatePin_SpinsAndSettlesOnTheSector_RingBlinksTheFrameItStopsOn()
        {
            GameObject root = new GameObject("Bonus");
            root.SetActive(false);
            BonusPlate plate = Plate(root);
            root.SetActive(true);
            Frames(1);
            RotatePin pin = plate.outerPin;
            // The rolling sound is playing before the spin, so the test can see the stop silence
            // it.
            plate.rollingbg = new GameObject("Rolling").AddComponent<AudioSource>();
            plate.rollingbg.Play();

            pin.startRotate(90);
            Frames(30);
            Assert.Equal(1, pin.getCurrentStatus());
            // the ring lights the frames the pin passes
            int frames = 0;
            // At most 1000 frames, so a pin that never settles fails the assert below instead of
            // hanging the test.
            while (pin.getCurrentStatus() != 0 && frames++ < 1000)
            {
                Frames(1);
            }
            Assert.Equal(0, pin.getCurrentStatus());
            float z = pin.pin.transform.localEulerAngles.z % 360;
            // The settled angle is compared modulo 360 with half a degree of slack.
            Assert.True(System.Math.Abs(z - 90) < 0.5f, "pin at " + z);
            Assert.False(plate.rollingbg.isPlaying);
            // 360 - 90 = 270 degrees: frame 7 of 10 blinks, then shines
            OutFrame ring = pin.outerFrame;
            for (int i = 0; i < 10; i++)
            {
                Assert.Equal(i == 7, ring.frames[i].animateType == 3);
            }
        }

        [Fact]
        public void History183And184_FillCountersAndRows_RoundEndCountsANoBonusRound()
        {
            GameControler game = Entered(10000);
            Public.CHistoricalInfo history = game.shower.recorder;
            // 183: 7 no-bonus counters (2 bytes), then from 15: bonus, rounds (2 bytes), total bet, score (4 bytes) x 6
            List<byte> body = new List<byte> { 183 };
            for (int i = 0; i < 7; i++)
            {
                body.AddRange(Int(5 + 2 * i, 2));
            }
            for (int i = 0; i < 6; i++) body.AddRange(Int(1, 2));
            for (int i = 0; i < 6; i++) body.AddRange(Int(10 + i, 2));
            for (int i = 0; i < 6; i++) body.AddRange(Int(1000, 4));
            for (int i = 0; i < 6; i++) body.AddRange(Int(300 + i, 4));
            byte[] data = body.ToArray();
            Deliver(5045, data);
            Assert.Equal("5", HistoryText(history, "NoBonusRounds/txtNoBonusRound0"));
            Assert.Equal("7", HistoryText(history, "NoBonusRounds/txtNoBonusRound1"));
            Assert.Equal("17", HistoryText(history, "NoBonusRounds/txtNoBonusRound6"));
            Assert.Equal("10", HistoryText(history, "Rounds/txtRounds0"));
            Assert.Equal("305", HistoryText(history, "Score/txtScore5"));

            // 184: the next day's rows from byte 1
            byte[] next = new byte[data.Length - 14];
            next[0] = 184;
            System.Array.Copy(data, 15, next, 1, next.Length - 1);
            // This changes the second byte of bonus counter 0. Reading 9 below shows the rows
            // really come from this packet.
            next[2] = 9;
            Deliver(5045, next);
            Assert.Equal("9", HistoryText(history, "Bonus/txtBonus0"));
            // 184 carries no no-bonus counters, so they keep the values from 183.
            Assert.Equal("5", HistoryText(history, "NoBonusRounds/txtNoBonusRound0"));

            // a round without bonus: counter 0 goes up
            history.updateHistoricalData(false, 100, 0, 1);
            // Counter 0 goes from 5 to 6 and rounds from 10 to 11.
            Assert.Equal("6", HistoryText(history, "NoBonusRounds/txtNoBonusRound0"));
            Assert.Equal("11", HistoryText(history, "Rounds/txtRounds0"));
        }

        [Fact]
        public void BonusRound_ThreeSevensOpenThePlate_PinsSpinPerWheelEntry_ScorePaid_BackToTheReels()
        {
            GameControler game = Entered(10000);
            game.controlPanel.totalBetValue = 1000;
            game.buttonAct();
            Assert.True(m_Server.Expect(5045, new byte[] { 20, 10 }, 3000));

            // step 1: 7s in columns 1, 2, 3 (cells 1, 2, 3) and no line; step 2 refills them; the wheel: outer 2 x inner 3, exit
            int[] sevens = (int[])NoLine.Clone();
            sevens[1] = sevens[2] = sevens[3] = 7;
            // The money is 18000 and the score 9000, which is only the wheel's 3 x 3 x 1000, since
            // step 1 has no line.
            Deliver(5045, Packet(new byte[] { 20 }, Int(18000, 4), Int(9000, 4), Icons(sevens), Ratios1, Icons(NoLine), Ratios1, new byte[] { 255, 2, 3, 9, 0 }));

            // the plate replaces the reels; the pins go to sector 2 (72 degrees) of the outer ring
            Assert.True(FramesUntil(delegate { return game.bonusGame.gameObject.activeSelf; }, 600));
            Assert.False(game.normalGame.gameObject.activeSelf);
            Assert.Equal("1", game.bonusGame.levelLabel.text);
            Assert.True(FramesUntil(delegate { return game.shower.score.gameObject.activeSelf; }, 1000));
            // 72 degrees is sector 2 at 36 degrees per sector of the 10-frame ring.
            Assert.True(System.Math.Abs(game.bonusGame.outerPin.pin.transform.localEulerAngles.z % 360 - 72) < 0.5f);
            // 3 x 3 x 1000 is shown and added; after the exit sector the reels come back
            Assert.True(FramesUntil(delegate { return game.controlPanel.scoreEndValue == 9000; }, 200));
            Assert.True(FramesUntil(delegate { return game.normalGame.gameObject.activeSelf; }, 1000));
            Assert.False(game.bonusGame.gameObject.activeSelf);

            // the sevens are refilled, the round ends: history counts a bonus, [23], the server's money
            Assert.True(FramesUntil(delegate { return HistoryText(game.shower.recorder, "Bonus/txtBonus0") == "1"; }, 1000));
            Assert.Equal("9000", HistoryText(game.shower.recorder, "Score/txtScore0"));
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(5045).Exists(delegate (byte[] b) { return b[0] == 23; }); }, 5000));
            // The purse takes the server's 18000 only once the round has ended.
            Assert.Equal(18000, global::Lobby.BasicInfo.Money);
        }
    }
}

/*
 * Drives Game10's GameRoot and several of its parts through server exchanges on service 5010 and
 * through direct calls. Game builds the scene with the FreeSpin and Lines builders, and JoinedGame
 * enters it with the MiddleRow icons on the reels. The spin tests start a round with OnClickSpin
 * and feed a Result message. They then step frames until the status is back at NO_ACTION and
 * message 23 has gone out, reading reels with Cell. The last tests build GameData, NewFreeSpinMgr,
 * CParticleEffect and GameBonusAnim on their own after Player.Reset and check their state frame by
 * frame.
 */
using System.Collections.Generic;
using System.Text;
using Game10;
using Public;
using UnityEngine;
using Utility;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.SlotGameScene;

namespace Games.Tests
{
    // Game10 Fruit Monster: GameRoot with its five reel columns, win animations, score run, particles,
    // free-spin banner and paylines as the scene holds them; bytes go to the server stand-in on the game's service 5010.
    public class Game10Tests : ServerTests
    {
        // a round: [20][money:4][score:4] then 15 icons a round (cell = row x 5 + column)
        private static byte[] Result(int money, int score, params int[][] rounds)
        {
            // Each round's 15 icons follow the header back to back, so two rounds make 9 + 30 = 39
            // bytes.
            List<byte> data = new List<byte> { 20 };
            data.AddRange(SlotScene.Int(money, 4));
            data.AddRange(SlotScene.Int(score, 4));
            foreach (int[] icons in rounds)
            {
                foreach (int icon in icons)
                {
                    data.Add((byte)icon);
                }
            }
            return data.ToArray();
        }

        // only the middle row (line 1) pays: five of icon 0
        private static readonly int[] MiddleRow = { 1, 2, 3, 4, 5, 0, 0, 0, 0, 0, 6, 7, 8, 1, 2 };

        private static NewFreeSpinMgr FreeSpin(GameObject parent, GameObject prefabs)
        {
            // Builds the free-spin banner under the given parent, with its digit prefab taken from
            // the inactive prefab holder and the Shine object hidden at the start.
            GameObject go = Child(parent, "FreeSpin");
            NewFreeSpinMgr spin = go.AddComponent<NewFreeSpinMgr>();
            UISprite digit = Sprite(prefabs, "Digit");
            // A width of 40 is what puts the first of two digits at x -20 in the banner test: two
            // 40 px digits centred on 0.
            digit.width = 40;
            spin.m_NumberPrefab = digit.gameObject;
            spin.NumberName = "num_";
            spin.m_FreeSpin = Sprite(go, "FreeSpinWord");
            spin.m_BG = Child(go, "BG").AddComponent<UITexture>();
            spin.m_Shine = Child(go, "Shine");
            spin.m_Shine.SetActive(false);
            return spin;
        }

        private static UILinesMgr Lines(GameObject parent, GameObject prefabs)
        {
            // Builds the payline manager with a single line, Line01, whose data is 1 in each of
            // the five columns; the reversed line data is an empty array.
            GameObject go = Child(parent, "Lines");
            Child(go, "DirPanel").AddComponent<UIPanel>();
            GameObject panel = Child(prefabs, "Panel");
            // The Panel prefab clips to a 500 x 300 region.
            panel.AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 500, 300);
            GameObject dir = Sprite(prefabs, "Dir").gameObject;
            UILinesMgr lines = go.AddComponent<UILinesMgr>();
            TableScene.Set(lines, "m_Unit", Child(prefabs, "Unit"));
            TableScene.Set(lines, "m_Panel", panel);
            lines.m_LineAtlas = new GameObject("Atlas").AddComponent<UIAtlas>();
            for (int i = 5; i < 10; i++)
            {
                // ToString("00") gives the two-digit suffixes, so the atlas holds line01_05 to
                // line01_09, each 100 x 100.
                lines.m_LineAtlas.spriteList.Add(new UISpriteData { name = "line01_" + i.ToString("00"), width = 100, height = 100 });
            }
            TextAsset data = new TextAsset(Encoding.UTF8.GetBytes("1,1,1,1,1"));
            data.name = "Line01";
            lines.m_LineData = new[] { data };
            lines.m_LineData_R = new TextAsset[0];
            lines.m_sLinesName = "line";
            lines.m_Dir = dir;
            return lines;
        }

        // the game's root as the scene holds it, under the session frame's root
        private static GameRoot Game(GameObject parent)
        {
            // The root stays inactive while it is wired, so Unity defers Awake and OnEnable of its
            // components until SetActive(true) below.
            GameObject root = Child(parent, "Game10");
            root.SetActive(false);
            GameObject prefabs = Child(root, "Prefabs10");
            // Prefabs10 is switched off, so the icon, digit and line prefabs parked under it stay
            // inactive while the bars and managers reference them.
            prefabs.SetActive(false);
            root.AddComponent<Game10.SoundMgr>();
            GameRoot game = root.AddComponent<GameRoot>();
            game.m_GameControl = TableScene.Control(root);
            game.m_HistoricalInfo = SlotScene.History(root);
            game.m_WinShow = SlotScene.WinShow(root);

            UISprite icon = Sprite(prefabs, "Icon");
            Sprite(icon.gameObject, "Mask");
            // The five SlotBar columns share one Icon prefab with a Mask child, which Cell skips.
            // Each column also has a BarFrame object, which the expect test watches.
            game.m_SlotBar = new SlotBar[5];
            game.m_SlotBarFrame = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                game.m_SlotBar[i] = Child(root, "Bar" + i).AddComponent<SlotBar>();
                game.m_SlotBar[i].m_SlotUnitPrefab = icon.gameObject;
                game.m_SlotBarFrame[i] = Child(root, "BarFrame" + i);
            }
            GameObject scoreGo = Child(root, "RunScore");
            game.m_Score = scoreGo.AddComponent<GameRunScore>();
            game.m_Score.m_Label = Label(scoreGo, "Label", string.Empty);
            game.m_Score.m_tmTarget = Child(root, "ScoreTarget").transform;
            GameObject particleGo = Child(root, "Particle");
            game.m_ParticleEffect = particleGo.AddComponent<CParticleEffect>();
            game.m_ParticleEffect.m_ParticleSys = Child(particleGo, "System").AddComponent<ParticleSystem>();
            // The particle effect aims at the same transform as the score run.
            game.m_ParticleEffect.m_tmTarget = game.m_Score.m_tmTarget;
            game.m_ParticleEffect.m_Plane = Child(particleGo, "Plane");
            game.m_ParticleEffect.m_Particle = Child(particleGo, "Coins");
            game.m_ParticleEffect.m_Particle.SetActive(false);
            GameObject aniGo = Child(root, "GameAni");
            game.m_GameAni = aniGo.AddComponent<GameAni>();
            // GameAni gets 15 sprites, one per cell of the 3 x 5 grid.
            for (int i = 0; i < 15; i++)
            {
                game.m_GameAni.m_Icons[i] = Sprite(aniGo, "Ani" + i);
            }
            game.m_BonusAnim = Child(root, "BonusAnim").AddComponent<GameBonusAnim>();
            game.m_BonusEffect1 = Child(root, "BonusEffect1");
            game.m_BonusEffect2 = Child(root, "BonusEffect2");
            game.m_BonusEffectEnd = Child(root, "BonusEffectEnd");
            game.m_BG1 = Child(root, "BG1").AddComponent<UITexture>();
            game.m_BG2 = Child(root, "BG2").AddComponent<UITexture>();
            game.m_BonusBG1 = Child(root, "BonusBG1").AddComponent<UITexture>();
            game.m_BonusBG2 = Child(root, "BonusBG2").AddComponent<UITexture>();
            game.m_NewFreeSpin = FreeSpin(root, prefabs);
            game.m_FreeGameLogo = Child(root, "FreeGameLogo");
            game.m_LinesMgr = Lines(root, prefabs);
            game.m_LineBG0 = Sprite(root, "LineBG0");
            game.m_LineBG1 = Sprite(root, "LineBG1");
            // Twenty line points start hidden; the spin test watches LinePoint0 turn on while a
            // line is shown.
            game.m_LinePoint = new GameObject[20];
            for (int i = 0; i < 20; i++)
            {
                game.m_LinePoint[i] = Child(root, "LinePoint" + i);
                game.m_LinePoint[i].SetActive(false);
            }
            root.SetActive(true);
            // One frame lets Start run on the activated components before the game is handed back.
            Player.Frame(0.03f);
            return game;
        }

        // XMain on the server stand-in, the lobby's money, the message box, and the game entered through its session
        // frame on 5010 by the server's 0x0B: [1-2] machine, [4-18] the 15 icons on the reels
        private GameRoot JoinedGame(int money, int machine = 3)
        {
            StartXMain();
            TableScene.MessageBox();
            SlotScene.Lobby(money, 10);
            // The entry message is 11, 0, machine, 0, then the 15 MiddleRow icons, 19 bytes in
            // all; the byte cast keeps only the low 8 bits of machine, and the lobby level is
            // fixed at 10.
            List<byte> enter = new List<byte> { 11, 0, (byte)machine, 0 };
            foreach (int icon in MiddleRow)
            {
                enter.Add((byte)icon);
            }
            return EnterGame(10, Game, enter.ToArray());
        }

        // the icon resting in a row of a reel column (rows 150 px apart, the middle one at y 0)
        private static string Cell(SlotBar bar, int row)
        {
            // Row r rests at y = 150 - 150 x r: row 0 at 150, row 1 at 0 and row 2 at -150.
            // Sprites within 1 px of that height count, Mask sprites are skipped, and null comes
            // back when no icon rests there.
            foreach (UISprite sprite in bar.GetComponentsInChildren<UISprite>())
            {
                if (sprite.name != "Mask" && Mathf.Abs(sprite.transform.localPosition.y - (150 - 150 * row)) < 1f)
                {
                    return sprite.spriteName;
                }
            }
            return null;
        }

        [Fact]
        public void Spin_TooLittleMoneyRefused_SendsBet_ReelsStopOnTheResult_ScoreRunEndsTheRound()
        {
            GameRoot game = JoinedGame(1000);
            // A 2000 total bet with 1000 money is refused: a message box shows and the status
            // stays NO_ACTION.
            game.m_GameControl.totalBetValue = 2000;

            game.OnClickSpin();
            Player.Frame(0.03f);
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(GameRoot.enuGameStatus.NO_ACTION, game.m_GameStatus);

            // With 10000 money the same bet goes out as 20,20, and money falls to 10000 - 2000 =
            // 8000 before the result arrives.
            global::Lobby.BasicInfo.Money = 10000;
            game.OnClickSpin();
            Assert.True(m_Server.Expect(5010, new byte[] { 20, 20 }, 3000));
            Assert.Equal(8000, global::Lobby.BasicInfo.Money);
            Deliver(5010, Result(9000, 1000, MiddleRow));

            // lineShown latches on any frame where LinePoint0 is active, because only the latest
            // state would be visible after the loop.
            bool lineShown = false;
            Assert.True(FramesUntil(delegate
            {
                lineShown |= game.m_LinePoint[0].activeSelf;
                return game.m_GameStatus == GameRoot.enuGameStatus.NO_ACTION;
            }, 2000));
            // Polls repeatedly for the one-byte message 23 after the status returns to NO_ACTION,
            // each Expect call waiting only briefly.
            Assert.True(RunUntil(delegate { return m_Server.Expect(5010, new byte[] { 23 }, 10); }, 3000));
            for (int i = 0; i < 5; i++)
            {
                Assert.Equal("icon_0", Cell(game.m_SlotBar[i], 1));
            }
            Assert.Equal("icon_1", Cell(game.m_SlotBar[0], 0));
            Assert.True(lineShown);
            // Money settles on the 9000 carried in the result, and the history records the 1000
            // score and the 2000 bet.
            Assert.Equal(9000, global::Lobby.BasicInfo.Money);
            Assert.Equal("1000", SlotScene.HistoryText(game.m_HistoricalInfo, "Score/txtScore0"));
            Assert.Equal("2000", SlotScene.HistoryText(game.m_HistoricalInfo, "TotalBet/txtTotalBet0"));
        }

        [Fact]
        public void BonusRound_ThreeBonusIconsGiveFreeSpins_TheFreeRoundPlaysInTheBonusScene()
        {
            GameRoot game = JoinedGame(10000);
            game.m_GameControl.totalBetValue = 100;
            game.OnClickSpin();
            // A total bet of 100 goes out as 20,1.
            Assert.True(m_Server.Expect(5010, new byte[] { 20, 1 }, 3000));
            // round 1: three bonus icons, no line; round 2 (the free spin): the middle row of icon 0
            int[] bonus = { 12, 1, 12, 2, 12, 3, 4, 5, 6, 7, 1, 2, 3, 4, 5 };
            Deliver(5010, Result(9950, 50, bonus, MiddleRow));

            bool bonusScene = false;
            int freeSpins = -1;
            Assert.True(FramesUntil(delegate
            {
                // bonusScene latches once the bonus background is fully shown with its first
                // effect on. freeSpins records how many sprites the banner holds the first time
                // the status reads START.
                bonusScene |= game.m_BonusBG1.alpha == 1f && game.m_BonusEffect1.activeSelf;
                if (game.m_GameStatus == GameRoot.enuGameStatus.START && freeSpins < 0)
                {
                    freeSpins = game.m_NewFreeSpin.GetComponentsInChildren<UISprite>().Length;
                }
                return game.m_GameStatus == GameRoot.enuGameStatus.NO_ACTION;
            }, 2000));
            Assert.True(bonusScene);
            Assert.True(RunUntil(delegate { return m_Server.Expect(5010, new byte[] { 23 }, 10); }, 3000));
            // After the free round, column 2's middle row shows icon_0 from the second round, the
            // base background is back at alpha 1, and the banner object is inactive.
            Assert.Equal("icon_0", Cell(game.m_SlotBar[2], 1));
            // back in the base scene, the free-spin banner gone
            Assert.Equal(1f, game.m_BG1.alpha);
            Assert.False(game.m_NewFreeSpin.gameObject.activeSelf);
            Assert.Equal("1", SlotScene.HistoryText(game.m_HistoricalInfo, "Bonus/txtBonus0"));
            Assert.Equal(9950, global::Lobby.BasicInfo.Money);
        }

        [Fact]
        public void TwoBonusIconsInTheFirstColumns_TheLastColumnsWaitBehindTheirFrames()
        {
            GameRoot game = JoinedGame(10000);
            game.m_GameControl.totalBetValue = 100;
            game.OnClickSpin();
            // bonus icons at cells 0 and 6 (columns 0 and 1): the expect pause after column 1
            int[] expect = { 12, 1, 2, 3, 4, 5, 12, 7, 8, 1, 2, 3, 4, 5, 6 };
            Deliver(5010, Result(9900, 0, expect));

            bool framesShown = false;
            bool stoppedBefore = false;
            Assert.True(FramesUntil(delegate
            {
                // Checked only on frames in EXPECT with frame 2 shown. Frames 2 to 4 must then be
                // on and frame 1 off, and column 1 must have stopped while column 2 has not.
                if (game.m_GameStatus == GameRoot.enuGameStatus.EXPECT && game.m_SlotBarFrame[2].activeSelf)
                {
                    framesShown = !game.m_SlotBarFrame[1].activeSelf && game.m_SlotBarFrame[4].activeSelf;
                    stoppedBefore = game.m_SlotBar[1].m_enuStatus == SlotBar.enuStatus.STOP && game.m_SlotBar[2].m_enuStatus != SlotBar.enuStatus.STOP;
                }
                return game.m_GameStatus == GameRoot.enuGameStatus.NO_ACTION;
            }, 2000));
            Assert.True(framesShown);
            Assert.True(stoppedBefore);
            // Once the round ends, the frames are hidden again and column 1 keeps the bonus icon
            // in its middle row.
            Assert.False(game.m_SlotBarFrame[2].activeSelf);
            Assert.Equal("icon_12", Cell(game.m_SlotBar[1], 1));
        }

        [Fact]
        public void GameData_LinesFromTheLeft_WildMultiplies_BonusIconsGiveFreeSpins()
        {
            // round 1: line 1 of icon 0 (50) and three bonus icons on the top row (10 free spins);
            // round 2: a x2 wild leads the middle row of icon 0 (50 x 2)
            int[] first = { 12, 12, 12, 4, 5, 0, 0, 0, 0, 0, 6, 7, 8, 1, 2 };
            int[] second = { 1, 2, 3, 4, 5, 9, 0, 0, 0, 0, 2, 3, 4, 5, 1 };
            // The asserted scores fit line pay times 20: 50 x 20 = 1000 in round 1 and 50 x 2 x 20
            // = 2000 with the wild. Together they make the 3000 score field, while
            // PlayerMoney_Server is the 500 money field.
            GameData data = new GameData(Result(500, 3000, first, second), 20);

            Assert.Equal(2, data.m_RoundDataList.Count);
            Assert.True(data.m_hasBonus);
            Assert.Single(data.m_RoundDataList[0].m_LineData);
            // The single line in round 1 has index 0; the three 12s at cells 0 to 2 give 10 free
            // spins and set m_bIsBonus[2].
            Assert.Equal(0, data.m_RoundDataList[0].m_LineData[0].m_iLineIndex);
            Assert.Equal(1000, data.m_RoundDataList[0].m_iScore);
            Assert.Equal(10, data.m_RoundDataList[0].m_iBonusCount);
            Assert.True(data.m_RoundDataList[0].m_bIsBonus[2]);
            Assert.Equal(2000, data.m_RoundDataList[1].m_iScore);
            Assert.Equal(3000, data.TotalGameMoney);
            Assert.Equal(500, data.PlayerMoney_Server);
        }

        [Fact]
        public void Enter_History_FailedBet()
        {
            GameRoot game = JoinedGame(10000, 7);
            // Machine 7 shows 20 ways, and the reels start on the MiddleRow icons: cell 10 is
            // icon_6 and cell 4 is icon_5.
            Assert.Equal(7, game.m_GameControl.machineNo);
            Assert.Equal("20", game.transform.Find("GameControl/Ways").GetComponent<UILabel>().text);
            Assert.Equal("icon_6", Cell(game.m_SlotBar[0], 2));
            Assert.Equal("icon_5", Cell(game.m_SlotBar[4], 0));

            // 183: 7 no-bonus counters (2 bytes) from byte 1, then the history from byte 15
            byte[] history = new byte[15 + 12 + 12 + 24 + 24];
            // Big-endian 2-byte fields: byte 2 is the low byte of the first no-bonus counter (4),
            // and byte 16 the low byte of the first bonus count, which starts at byte 15 (2); the
            // message is 15 + 12 + 12 + 24 + 24 = 87 bytes.
            history[0] = 183;
            history[2] = 4;
            history[16] = 2;
            Deliver(5010, history);
            Assert.Equal("4", SlotScene.HistoryText(game.m_HistoricalInfo, "NoBonusRounds/txtNoBonusRound0"));
            Assert.Equal("2", SlotScene.HistoryText(game.m_HistoricalInfo, "Bonus/txtBonus0"));

            // 21: the bet failed: message 390, play and bet off
            Deliver(5010, new byte[] { 21 });
            Player.Frame(0.03f);
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal("The bet was not accepted.", UnityEngine.Object.FindObjectOfType<UIMsgBox>().m_Message.text);
            Assert.False(SlotGameScene.Get<UIButton>(game.m_GameControl, "m_btnPlay").isEnabled);
            Assert.False(SlotGameScene.Get<UIButton>(game.m_GameControl, "m_btnBet").isEnabled);
        }

        [Fact]
        public void FreeSpinBanner_FillsThenCentresTheDigits_MovesDownAndHides()
        {
            // Starts from Player.Reset and builds only the banner, under a fresh Game10 object
            // with an inactive prefab holder.
            Player.Reset();
            GameObject prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            NewFreeSpinMgr spin = FreeSpin(new GameObject("Game10"), prefabs);
            Player.Frame(0.03f);

            // SetStart(12, true) brings the background to half alpha within 5 frames; 17 frames
            // later the shine is on and the digits 1 and 2 are built.
            spin.SetStart(12, true);
            SlotScene.Frames(5);
            Assert.Equal(0.5f, spin.m_BG.alpha, 2);
            SlotScene.Frames(17);
            Assert.True(spin.m_Shine.activeSelf);
            List<UISprite> digits = new List<UISprite>();
            foreach (UISprite sprite in spin.GetComponentsInChildren<UISprite>())
            {
                if (sprite.spriteName.StartsWith("num_"))
                {
                    digits.Add(sprite);
                }
            }
            Assert.Equal(2, digits.Count);
            Assert.Equal("num_1", digits[0].spriteName);
            // Two 40 px digits centred on 0 put the first at x -20.
            Assert.Equal(-20f, digits[0].transform.localPosition.x);
            Assert.Equal("num_2", digits[1].spriteName);
            Assert.Equal(1f, digits[1].alpha);

            // Ten frames after SetMoveDown, m_iType is -1, the digits are transparent and the
            // word's fill is back at 0.
            spin.SetMoveDown();
            SlotScene.Frames(10);
            Assert.Equal(-1, spin.m_iType);
            Assert.Equal(0f, digits[0].alpha);
            Assert.Equal(0f, spin.m_FreeSpin.fillAmount);
        }

        [Fact]
        public void CoinParticlesByScoreTier_BonusIconFliesToTheCentreAndBack_SecondFlightEndsTheShow()
        {
            Player.Reset();
            GameObject root = new GameObject("Game10");
            root.AddComponent<Game10.SoundMgr>();
            GameObject particleGo = Child(root, "Particle");
            // The particle object stays inactive while its references are set and is switched on
            // only afterwards, so Unity runs its Awake and OnEnable with every reference in place.
            particleGo.SetActive(false);
            CParticleEffect effect = particleGo.AddComponent<CParticleEffect>();
            effect.m_ParticleSys = Child(particleGo, "System").AddComponent<ParticleSystem>();
            effect.m_tmTarget = Child(root, "Target").transform;
            effect.m_Plane = Child(particleGo, "Plane");
            effect.m_Particle = Child(particleGo, "Coins");
            effect.m_Particle.SetActive(false);
            particleGo.SetActive(true);
            Player.Frame(0.03f);

            // A score of 600 gives 25 particles at 30 a second, while 5 gives only 2; Reset turns
            // the coins object off again.
            effect.PlayParticle(600);
            Assert.Equal(25, effect.m_ParticleSys.maxParticles);
            Assert.Equal(30f, effect.m_ParticleSys.emissionRate);
            Assert.True(effect.m_Particle.activeSelf);
            effect.PlayParticle(5);
            Assert.Equal(2, effect.m_ParticleSys.maxParticles);
            effect.Reset();
            Assert.False(effect.m_Particle.activeSelf);

            GameObject animGo = Child(root, "BonusAnim");
            animGo.SetActive(false);
            GameBonusAnim anim = animGo.AddComponent<GameBonusAnim>();
            GameObject unitGo = Child(animGo, "Unit0");
            // The unit starts at (-300, 150) with RunTime 30. After 20 frames it is in
            // StartAnim_State1 and has moved right, and after 32 it is back where it began.
            unitGo.transform.localPosition = new Vector3(-300, 150, 0);
            unitGo.AddComponent<UISprite>();
            GameBonusUnit unit = unitGo.AddComponent<GameBonusUnit>();
            unit.CenterPoint = Child(root, "Center").transform;
            unit.AgainPoint = Child(root, "Again").transform;
            unit.RunTime = 30;
            int ended = 0;
            // ended counts onAnimEnd calls: it is still 0 after the first flight returns and
            // becomes 1 only after 40 more frames, when the sprite has faded to alpha 0.
            anim.onAnimEnd = delegate { ended++; };
            animGo.SetActive(true);
            Player.Frame(0.03f);

            anim.StartRunShow(new bool[] { true }, false);
            SlotScene.Frames(20);
            Assert.Equal(GameBonusUnit.STATE.StartAnim_State1, unit.m_State);
            Assert.True(unitGo.transform.localPosition.x > -300f);
            SlotScene.Frames(12);
            Assert.Equal(new Vector3(-300, 150, 0), unitGo.transform.localPosition);
            Assert.Equal(0, ended);
            SlotScene.Frames(40);
            Assert.Equal(1, ended);
            Assert.Equal(0f, unitGo.GetComponent<UISprite>().alpha);
        }
    }
}

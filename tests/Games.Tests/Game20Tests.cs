/*
 * Exercises the SpaceFantasy slot game through its session frame on service 5020. Game builds the
 * objects the game looks up by path (Frame/FrameUnit0 to 17, history/historyScroll/historyTween,
 * GameControl). JoinedGame sets the lobby's money and level before entering with the 0x0B body
 * that Enter encodes. Most tests then click the bet and start buttons, deliver server bodies and
 * check labels, sprite names, money and history rows. The last two call CHistoryMachina and
 * CMissionList directly to check history rows and the client-side win total.
 */
using System.Collections.Generic;
using Game20;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.SlotGameScene;

namespace Games.Tests
{
    // Game20 SpaceFantasy: Game20Main in its session frame (GameFramework on 5020) with its 18 frame
    // units, line, continue banner and win history as the scene holds them ("Game20Main/..."); bytes go to the server
    // stand-in on service 5020.
    public class Game20Tests : ServerTests
    {
        /// <summary>
        /// A sprite whose own atlas holds a single 100×100 entry named 00; used as the icon and
        /// first-frame templates shared by every unit.
        /// </summary>
        private static UISprite AtlasSprite(GameObject prefabs, string name)
        {
            UISprite sprite = Sprite(prefabs, name);
            sprite.atlas = new GameObject(name + "Atlas").AddComponent<UIAtlas>();
            sprite.atlas.spriteList.Add(new UISpriteData { name = "00", width = 100, height = 100 });
            return sprite;
        }

        // the win history's row prefab: five icons and the two texts
        private static GameObject HistoryRow(GameObject prefabs)
        {
            // The row template; the rows the game makes from it are found in the tests as
            // m_SpritUnit1, m_SpritUnit2 under historyTween.
            GameObject row = Sprite(prefabs, "Row").gameObject;
            for (int i = 0; i < 5; i++)
            {
                // history0 to history4; a record with count 4 must leave history0 to history3
                // shown and history4 hidden.
                Sprite(row, "history" + i);
            }
            Label(Child(row, "txtTop"), "Label", string.Empty);
            Label(Child(row, "txtDown"), "Label", string.Empty);
            row.AddComponent<CHistoryUnit>();
            return row;
        }

        // Game20Main beside its prefabs under the session frame's root; its bet and start buttons call OnBtnClick
        private static Game20Main Game(GameObject parent)
        {
            GameObject prefabs = Child(parent, "Prefabs20");
            // Inactive, so the templates under it never wake in the scene themselves.
            prefabs.SetActive(false);
            GameObject root = Child(parent, "Game20Main");
            Game20Main game = root.AddComponent<Game20Main>();
            root.AddComponent<CMissionList>();
            game.m_GameControler = TableScene.Control(root);
            game.m_HistoricalInfo = SlotScene.History(root);
            game.m_AllSounds = TableScene.Sounds(16);
            game.m_betButton = Button(root, "BtnBet");
            game.m_startButton = Button(root, "BtnStart");
            // Click delivers OnClick to these objects, and the listeners hand it to OnBtnClick for
            // both buttons.
            UIEventListener.Get(game.m_betButton.gameObject).onClick = game.OnBtnClick;
            UIEventListener.Get(game.m_startButton.gameObject).onClick = game.OnBtnClick;
            game.m_txtUnforfillRounds = Label(root, "Unfilled");
            // Six round counters; the entry body fills them with 256 to 261.
            for (int i = 0; i < 6; i++)
            {
                game.m_aryRounds.Add(Label(root, "Rounds" + i));
            }
            // The line template is the Sprite's parent, which is the LinePrefab object itself.
            game.m_PrefabLine = Sprite(Child(prefabs, "LinePrefab"), "Sprite").transform.parent.gameObject;

            GameObject kotoba = Child(root, "ContinueKotoba");
            kotoba.AddComponent<UIWidget>();
            Sprite(kotoba, "spriteContinueKotoba");
            CContinueKotoba words = Child(kotoba, "Words").AddComponent<CContinueKotoba>();
            words.m_perFabWord = Sprite(Child(prefabs, "Word"), "Sprite").transform.parent.gameObject;

            GameObject history = Child(root, "history");
            history.AddComponent<UIWidget>();
            GameObject scroll = Child(history, "historyScroll");
            scroll.AddComponent<UIPanel>();
            scroll.AddComponent<UIScrollView>();
            Child(scroll, "historyTween").AddComponent<TweenPosition>();
            history.AddComponent<CHistoryMachina>().m_SpriteGroup = HistoryRow(prefabs);
            Label(Child(root, "Main"), "labHistory", string.Empty);

            GameObject frame = Child(root, "Frame");
            UISprite icon = AtlasSprite(prefabs, "Icon");
            UISprite frame0 = AtlasSprite(prefabs, "Frame0");
            GameObject explosion = Sprite(prefabs, "Explosion").gameObject;
            GameObject star = Sprite(prefabs, "Star").gameObject;
            // 18 units, one for each style in the entry body, all sharing the same icon, frame,
            // explosion and star templates.
            for (int i = 0; i < 18; i++)
            {
                GameObject unitGo = Child(frame, "FrameUnit" + i);
                unitGo.AddComponent<UIWidget>();
                Sprite(unitGo, "Dark");
                CFrameSingleUnit unit = unitGo.AddComponent<CFrameSingleUnit>();
                unit.m_prefabIcon = icon.gameObject;
                unit.m_prefabFrame0 = frame0.gameObject;
                unit.m_prefabExplosion = explosion;
                unit.m_prefabStar = star;
            }
            Child(root, "Line").AddComponent<UIWidget>();
            game.m_FrameMachina = Child(root, "FrameMachina").AddComponent<CFrameMachina>();
            // Back-reference from the frame machine to the game.
            game.m_FrameMachina.m_mother = game;
            return game;
        }

        // XMain on the server stand-in, the lobby's money and level, and the game entered through its session frame
        // on 5020 by the server's 0x0B with the frames' styles
        private Game20Main JoinedGame(int money, int level, int[] styles = null)
        {
            // A static flag, so it is reset before each join; a value left by another test would
            // otherwise carry over.
            Game20Main.m_bTestMod = false;
            StartXMain();
            TableScene.MessageBox();
            TableScene.Lobby(money);
            // The game reads the level from this label: at level 3 the first test expects a cap of
            // 30 a line, while at level 2 the second test is stopped by money first.
            XMain.instance.lobby.basicInfo.PlayerLevel = Label(XMain.instance.lobby.gameObject, "PlayerLevel", level.ToString());
            // Without styles, all 18 frames get style 1.
            return EnterGame(20, Game, Enter(styles ?? Styles(1)));
        }

        private static void Click(UIButton button)
        {
            // Goes through UICamera so the UIEventListener handler fires as it would for a real
            // click.
            UICamera.Notify(button.gameObject, "OnClick", null);
        }

        // [x][machine:2][18 styles (style / 9 frame colour, % 9 icon)][unfilled:3][6 counters:3]
        private static byte[] Enter(int[] styles)
        {
            // 11 is the 0x0B command, then 0,5 is machine number 5 as two big-endian bytes.
            List<byte> data = new List<byte> { 11, 0, 5 };
            foreach (int style in styles)
            {
                data.Add((byte)style);
            }
            // Unfilled rounds as three bytes: 0,0,12 reads as 12.
            data.AddRange(new byte[] { 0, 0, 12 });
            for (int i = 0; i < 6; i++)
            {
                // Counter i is sent as 0,1,i, which reads as 256 + i: 256 for the first, 261 for
                // the sixth.
                data.AddRange(new byte[] { 0, 1, (byte)i });
            }
            return data.ToArray();
        }

        private static int[] Styles(int style)
        {
            int[] styles = new int[18];
            for (int i = 0; i < 18; i++)
            {
                styles[i] = style;
            }
            return styles;
        }

        private static CFrameSingleUnit Unit(Game20Main game, int i)
        {
            // Uses the same path and names that Game gives the units.
            return game.transform.Find("Frame/FrameUnit" + i).GetComponent<CFrameSingleUnit>();
        }

        [Fact]
        public void Enter_FramesTakeTheirStyles_RoundCounters()
        {
            int[] styles = Styles(1);
            // Only frame 4 differs: 12 / 9 = 1 gives the frame colour and 12 % 9 = 3 the icon,
            // against style 1's colour 0 and icon 1.
            styles[4] = 12;
            Game20Main game = JoinedGame(10000, 3, styles);
            Assert.Equal(5, game.m_GameControler.machineNo);
            Assert.Equal("20", game.transform.Find("GameControl/Ways").GetComponent<UILabel>().text);
            Assert.Equal(30, game.m_iBetUpLimit);
            Assert.Equal("12", game.m_txtUnforfillRounds.text);
            Assert.Equal("256", game.m_aryRounds[0].text);
            Assert.Equal("261", game.m_aryRounds[5].text);
            // style 12: frame colour 1, icon 3
            Assert.Equal("10", Unit(game, 4).m_spriteFrame.spriteName);
            Assert.Equal("30", Unit(game, 4).m_spriteIcon.spriteName);
            Assert.Equal("10", Unit(game, 0).m_spriteIcon.spriteName);
            // Right after entry a unit's animate type must be 999; after a start the second test
            // expects 2.
            Assert.Equal(999, Unit(game, 0).m_iAnimateType);

            // 22: unfilled rounds and the first counters
            Deliver(5020, new byte[] { 22, 0, 0, 3, 0, 0, 9 });
            Assert.Equal("3", game.m_txtUnforfillRounds.text);
            Assert.Equal("9", game.m_aryRounds[0].text);
            Assert.Equal("257", game.m_aryRounds[1].text);
        }

        [Fact]
        public void LineBet_CapByLevelAndMoney_StartSendsTheBetAndSpins()
        {
            Game20Main game = JoinedGame(500, 2);
            Click(game.m_betButton);
            // First click: 10 a line over the 20 ways makes 200 in all.
            Assert.Equal(10, game.m_FrameMachina.m_iSingleBet);
            Assert.Equal(200, game.m_GameControler.totalBetValue);
            // 20 a line would take 400 of the 500: allowed; 30 would not be
            Click(game.m_betButton);
            Assert.Equal(400, game.m_GameControler.totalBetValue);
            // 30 a line would cost 600, more than the 500 held, so a message box shows and the bet
            // stays at 20.
            Click(game.m_betButton);
            Player.Frame(0.03f);
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(20, game.m_FrameMachina.m_iSingleBet);

            Click(game.m_startButton);
            // The start body is command 21 followed by the line bet, 20.
            Assert.True(m_Server.Expect(5020, new byte[] { 21, 20 }, 3000));
            Assert.False(game.m_startButton.isEnabled);
            Assert.Equal(2, Unit(game, 7).m_iAnimateType);
        }

        [Fact]
        public void Result_FramesStopOnTheServerStyles_LineShownAndRecorded_RoundEndsWithTheCredit()
        {
            Game20Main game = JoinedGame(10000, 3);
            Click(game.m_betButton);
            Click(game.m_startButton);
            Assert.True(m_Server.Expect(5020, new byte[] { 21, 10 }, 3000));

            // [21][bet 10][win 1000][credit 10800][18 styles: all 10 (colour 1, icon 1)][line 1: row 0 icon 1, x1]
            List<byte> data = new List<byte> { 21, 10, 0, 3, 232, 0, 0, 42, 48 };
            data.AddRange(System.Array.ConvertAll(Styles(10), delegate (int s) { return (byte)s; }));
            data.AddRange(new byte[] { 201, 1, 0, 1 });
            Deliver(5020, data.ToArray());
            // Only the stake leaves at once: 10000 − 10 × 20 = 9800; the credit of 10800 must land
            // within the next 2000 frames.
            Assert.Equal(9800, global::Lobby.BasicInfo.Money);

            Assert.True(FramesUntil(delegate { return global::Lobby.BasicInfo.Money == 10800; }, 2000));
            // After the spin the client must send a 22 body on 5020 to close the round.
            Assert.True(RunUntil(delegate { return m_Server.Expect(5020, new byte[] { 22 }, 10); }, 3000));
            for (int i = 0; i < 18; i++)
            {
                Assert.Equal("10", Unit(game, i).m_spriteIcon.spriteName);
            }
            // The win is recorded as the first history row.
            Assert.NotNull(game.transform.Find("history/historyScroll/historyTween/m_SpritUnit1"));
            Assert.True(game.m_betButton.isEnabled);
        }

        [Fact]
        public void WinHistory_RowShowsIconsMoneyAndRate_AddsToTheScore()
        {
            Game20Main game = JoinedGame(10000, 3);
            CHistoryMachina history = game.GetComponentInChildren<CHistoryMachina>();
            // Icon 3, count 4, money 500, rate 2: four icons shown, 500 in the lower text and X2
            // in the upper one.
            history.pushRecord(3, 4, 500, 2);
            history.pushRecord(9, 1, 20, 1);
            Transform row = game.transform.Find("history/historyScroll/historyTween/m_SpritUnit1");
            Assert.True(row.Find("history3").gameObject.activeSelf);
            Assert.False(row.Find("history4").gameObject.activeSelf);
            Assert.Equal("3", row.Find("history0").GetComponent<UISprite>().spriteName);
            Assert.Equal(46, row.Find("history0").GetComponent<UISprite>().width);
            Assert.Equal("500", row.Find("txtDown/Label").GetComponent<UILabel>().text);
            Assert.Equal("X2", row.Find("txtTop/Label").GetComponent<UILabel>().text);
            Transform second = game.transform.Find("history/historyScroll/historyTween/m_SpritUnit2");
            // Each new row sits 70 lower; rate 1 leaves the upper text empty, and icon 9's sprite
            // is 40 wide where icon 3's is 46.
            Assert.Equal(-70f, second.localPosition.y);
            Assert.Equal(string.Empty, second.Find("txtTop/Label").GetComponent<UILabel>().text);
            Assert.Equal(40, second.Find("history0").GetComponent<UISprite>().width);
            // The score sums both records' money: 500 + 20 = 520.
            Assert.Equal(520, game.m_GameControler.scoreValue);

            // After setText(1) and one frame, the first row must be gone.
            history.setText(1);
            Player.Frame(0.03f);
            Assert.Null(game.transform.Find("history/historyScroll/historyTween/m_SpritUnit1"));
        }

        [Fact]
        public void ClientWinTotal_LinesAndFrameColours()
        {
            Game20Main game = JoinedGame(10000, 3);
            CMissionList missions = game.GetComponent<CMissionList>();
            ByteArray grid = new ByteArray();
            for (int i = 0; i < 18; i++)
            {
                // Every one of the 18 cells holds 1.
                grid.writeByte(1);
            }
            missions.setGrid(grid, 10, new ByteArray(), 0);
            // Line bet 10: 20 × 1002 × 10 = 200400.
            Assert.Equal(20 * (1000 + 2) * 10, missions.GetTotalWinMoney());

            // all stars: no line, 18 stars pay 1200; a bonus block then turns every cell to icon 1 at rate 2
            // (the lines double, the frame colours' 2 x bet does not)
            ByteArray stars = new ByteArray();
            ByteArray bonus = new ByteArray();
            // 254, 1, 1 head the bonus block; the loop below adds its 18 cells.
            bonus.writeByte(254);
            bonus.writeByte(1);
            bonus.writeByte(1);
            for (int i = 0; i < 18; i++)
            {
                stars.writeByte(0);
                bonus.writeByte(1);
            }
            missions.setGrid(stars, 10, bonus, 0);
            // (40 + 1200 + 40000 + 40) × 10 = 412800.
            Assert.Equal((20 * 2 + 1200 + 20 * 1000 * 2 + 20 * 2) * 10, missions.GetTotalWinMoney());
        }
    }
}

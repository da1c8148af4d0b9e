/*
 * Tests that build a game scene by hand and play it against scripted server answers. Build
 * attaches the game component with its cells, lines, LED frame, banner, score digits and bonus
 * parts. Enter starts the frame and seats the game on machine 7 from an 0x0B body. Spin bets 500,
 * checks that [20, 5] goes out on port 5028 and delivers an answer that Round and Board encode.
 * Each test then steps frames, usually until the lobby money equals the answer's money, and
 * asserts the sprite names, positions and active states the round left.
 */
using System.Collections.Generic;
using Game28;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.SlotGameScene;

namespace Games.Tests
{
    // Game28: Game28Main in its session frame (GameFramework on 5028) with the cube board, the lines,
    // the LED frame, the banners, the score digits and the bonus animations as the scene holds them; the play button
    // sends the bet to the server stand-in, whose rounds the parts play.
    public class Game28Tests : ServerTests
    {
        /// <summary>
        /// Creates a child called name under parent and gives it one sprite child per entry in
        /// sprites. Component T is added last, so those sprite children already sit under the
        /// object when T is attached.
        /// </summary>
        private static T Part<T>(GameObject parent, string name, params string[] sprites) where T : Component
        {
            GameObject go = Child(parent, name);
            foreach (string sprite in sprites)
            {
                Sprite(go, sprite);
            }
            return go.AddComponent<T>();
        }

        // the scene: 16 cells (a lock and a burst over each), lines, LED frame, banner, 3 score digits, bonus cube and
        // animation, each with the children its init finds; the control bar's play button calls the spin
        private static Game28Main Build(GameObject root)
        {
            GameObject go = Child(root, "Game28Main");
            Game28Main game = go.AddComponent<Game28Main>();
            game.m_GameControler = TableScene.Control(go);
            game.m_GameControler.m_BetEventType = Public.BetEventType.BetEventType_Game15;
            Get<UIButton>(game.m_GameControler, "m_btnPlay").onClick.Add(new EventDelegate(game, "OnClickSpin"));
            GameObject units = Child(go, "Units");
            // Units holds templates and is inactive, so the cube, strip LED and strip animation
            // templates put under it are never shown themselves.
            units.SetActive(false);
            GameObject cube = Part<UIWidget>(units, "Cube", "Sprite").gameObject;
            game.m_Squares = new SquareUnit[16];
            game.m_Locks = new Lock[16];
            game.m_Breaks = new Break[16];
            for (int i = 0; i < 16; i++)
            {
                game.m_Squares[i] = Part<SquareUnit>(go, "Square" + i);
                // Each square's x is its column times 129, so square 6 sits at x = 258, and every
                // y starts at 0. The rounds later move the squares down by level: square 6 on
                // level 2 ends at -129, and square 12 on level 4 ends at -387.
                game.m_Squares[i].transform.localPosition = new Vector3(i % 4 * 129, 0, 0);
                // Every square shares the one hidden cube template, and Cell later looks up its
                // "Cube(Clone)" child.
                game.m_Squares[i].pabCube = cube;
                game.m_Locks[i] = Part<Lock>(game.m_Squares[i].gameObject, "Lock", "Sprite");
                game.m_Breaks[i] = Part<Break>(game.m_Squares[i].gameObject, "Break", "Sprite");
            }
            game.m_LineShower = Part<LineShower>(go, "Lines");
            // Five colour groups get ten line sprites each. Yellow's are named aYellowLines0 to
            // aYellowLines9 and the others Lines0 to Lines9, which is why the tests look up
            // "Red/Lines4" but "Yellow/aYellowLines4".
            foreach (string colour in new string[] { "Yellow", "Purple", "Red", "Blue", "Green" })
            {
                string[] lines = new string[10];
                for (int i = 0; i < 10; i++)
                {
                    lines[i] = (colour == "Yellow" ? "aYellowLines" : "Lines") + i;
                }
                Part<UIWidget>(game.m_LineShower.gameObject, colour, lines);
            }
            game.m_Led = Part<Led>(go, "Led");
            Part<UIWidget>(game.m_Led.gameObject, "LedPanel");
            Part<UIWidget>(game.m_Led.gameObject, "LedAniPanel");
            game.m_Led.aStripLedUnit = Part<UIWidget>(units, "StripLed", "Sprite").gameObject;
            game.m_Led.aStripAniUnit = Part<UIWidget>(units, "StripAni", "Sprite").gameObject;
            // The banner word sprites and the moving-digit sprites are direct children, so tests
            // can find them by name, such as "aTest" or "aNumber1_1".
            game.m_Message = Part<CMessage>(go, "Message", "aTest", "bTest", "cTest", "aNumber1_1", "aNumber1_2", "aNumber1_3",
                "bNumber1_1", "bNumber1_2", "bNumber1_3", "cNumber1_1", "cNumber1_2", "cNumber1_3", "aNumber3", "bNumber3", "cNumber3");
            game.m_Message.m_root = game;
            game.m_Scores = new CScoreMessage[3];
            for (int i = 0; i < 3; i++)
            {
                game.m_Scores[i] = Part<CScoreMessage>(go, "Score" + i, "aNumber2", "bNumber2", "cNumber2");
            }
            game.m_BonusCube = Part<BonusCube>(go, "BonusCube", "Neon");
            // GetComponentInChildren(true) also reaches inactive children. The neon sprite is
            // given the name "Neon1" before the game ever runs.
            game.m_BonusCube.GetComponentInChildren<UISprite>(true).spriteName = "Neon1";
            game.m_BonusGame = Part<BonusGame>(go, "BonusGame", "BonusGameAni");
            return game;
        }

        // the server's 0x0B: machine 7, the board's kinds i % 5
        private static byte[] EnterBody()
        {
            // Nineteen bytes are laid out as opcode 0x0B at index 0, a zero at 1, machine 7 at 2,
            // then the 16 cell kinds at 3 to 18. Cell 2 gets kind 2, shown as "Heart0", and cell 0
            // gets kind 0, shown as "Star0".
            byte[] enter = new byte[19];
            enter[0] = 0x0B;
            enter[2] = 7;
            for (int i = 0; i < 16; i++)
            {
                enter[3 + i] = (byte)(i % 5);
            }
            return enter;
        }

        // entered on machine 7 by the server's 0x0B
        private Game28Main Enter()
        {
            // The main frame, message box and lobby are set up before entering, because EnterGame
            // needs the scene that these calls create.
            StartXMain();
            TableScene.MessageBox();
            TableScene.Lobby(10000);
            Game28Main game = EnterGame(28, Build, EnterBody());
            // Machine 7 must come from byte 2 of the enter body.
            Assert.Equal(7, game.m_GameControler.machineNo);
            return game;
        }

        // the bet button clicked five times (100 each), which turns the play button on
        private static void Bet(Game28Main game)
        {
            // Each click adds 100, as the check for 500 after five clicks shows.
            for (int i = 0; i < 5; i++)
            {
                UICamera.Notify(Get<UIButton>(game.m_GameControler, "m_btnBet").gameObject, "OnClick", null);
            }
            Assert.Equal(500, game.m_GameControler.totalBetValue);
        }

        // a bet of 500 with the play button ([20, 5] sent), then the server's answer
        private void Spin(Game28Main game, params byte[][] answer)
        {
            // Money is read before betting, so the check below proves the 500 is taken at the
            // click, before any answer arrives.
            int money = global::Lobby.BasicInfo.Money;
            Bet(game);
            UICamera.Notify(Get<UIButton>(game.m_GameControler, "m_btnPlay").gameObject, "OnClick", null);
            // This waits up to 3000 for exactly the bytes [20, 5] on port 5028.
            Assert.True(m_Server.Expect(5028, new byte[] { 20, 5 }, 3000));
            Assert.Equal(money - 500, global::Lobby.BasicInfo.Money);
            Deliver(5028, SlotScene.Bytes(answer));
        }

        // 20: money, win, bonus rounds, then each board: 16 cells at level i / 4 + 1, with their kinds and flags (a digit
        // each; flags 1 wins, 2 bursts, 4 locks), and the lines (kind, line)
        private static byte[] Round(int money, int win, int rounds, params byte[][] boards)
        {
            // The header is byte 20, money in 4 bytes, win in 4 bytes and one byte of bonus-round
            // count. Round(10300, 800, 0, b) gives 10 header bytes, then each board in turn.
            byte[] head = SlotScene.Bytes(new byte[] { 20 }, SlotScene.Int(money, 4), SlotScene.Int(win, 4), new byte[] { (byte)rounds });
            return SlotScene.Bytes(head, SlotScene.Bytes(boards));
        }

        private static byte[] Board(string kinds, string flags, params byte[] lines)
        {
            // A board takes 49 bytes. Bytes 0 to 15 hold the kinds, 16 to 31 the levels, 32 to 47
            // the flags and byte 48 the line count, followed by the (kind, line) pairs. Lines (2,
            // 4, 2, 9) give a count of 2. kinds and flags need at least 16 digit characters each.
            byte[] cells = new byte[49];
            for (int i = 0; i < 16; i++)
            {
                cells[i] = (byte)(kinds[i] - '0');
                // The level follows the row, so cells 0 to 3 are level 1 and cells 12 to 15 are
                // level 4.
                cells[16 + i] = (byte)(i / 4 + 1);
                cells[32 + i] = (byte)(flags[i] - '0');
            }
            cells[48] = (byte)(lines.Length / 2);
            return SlotScene.Bytes(cells, lines);
        }

        private static UISprite Cell(Game28Main game, int i, string part = "Cube(Clone)")
        {
            // The first UISprite under the square's named child is returned, including inactive
            // ones. By default that is the cube clone; "Break", "Lock" and "cubeDark" pick the
            // other children.
            return game.m_Squares[i].transform.Find(part).GetComponentInChildren<UISprite>(true);
        }

        [Fact]
        public void Round_CellsDropAndReboundToTheirLevels_TheWinAnimates_BurstAndLockPlay()
        {
            Game28Main game = Enter();
            Assert.Equal("Heart0", Cell(game, 2).spriteName);
            // column 0 of hearts wins (line 4); cell 5 bursts, cell 6 locks
            Spin(game, Round(10300, 800, 0, Board("2013201420132014", "1000124010001000", 2, 4)));
            // Every frame, square 12's lowest y is tracked. rebound is set only when y rises again
            // after the minimum has reached -387, and burst latches once cell 5's break sprite has
            // shown "break13".
            bool rebound = false, burst = false;
            float lowest = 0f;
            Assert.True(FramesUntil(delegate
            {
                float y = game.m_Squares[12].transform.localPosition.y;
                rebound |= y > lowest && lowest == -387f;
                lowest = Mathf.Min(lowest, y);
                burst |= Cell(game, 5, "Break").spriteName == "break13";
                return global::Lobby.BasicInfo.Money == 10300;
            }, 600));
            Assert.True(rebound);
            Assert.Equal(-387f, lowest);
            // Square 6 is on row 1, so it rests at level 2, one cell height down.
            Assert.Equal(-129f, game.m_Squares[6].transform.localPosition.y);
            Assert.Equal("Heart9", Cell(game, 0).spriteName);
            Assert.Equal("Heart9", Cell(game, 12).spriteName);
            Assert.Equal("Star0", Cell(game, 1).spriteName);
            // Cell 1 has flag 0 and is darkened. Cell 4 has flag 1, a win, and stays lit.
            Assert.True(Cell(game, 1, "cubeDark").gameObject.activeSelf);
            Assert.False(Cell(game, 4, "cubeDark").gameObject.activeSelf);
            Assert.True(burst);
            // The burst played at some frame but is hidden by the end of the round.
            Assert.False(Cell(game, 5, "Break").gameObject.activeSelf);
            Assert.StartsWith("lock", Cell(game, 6, "Lock").spriteName);
            Assert.True(Cell(game, 6, "Lock").gameObject.activeSelf);
            Assert.False(Cell(game, 7, "Lock").gameObject.activeSelf);
        }

        [Fact]
        public void Round_WinningLinesLightInTheirKindsColours_TheirLedsPlay()
        {
            Game28Main game = Enter();
            // hearts (red) down column 0 and on the diagonal 9
            Spin(game, Round(10300, 800, 0, Board("2012232422012340", "1001101011001000", 2, 4, 2, 9)));
            Assert.True(FramesUntil(delegate { return global::Lobby.BasicInfo.Money == 10300; }, 600));
            Transform lines = game.m_LineShower.transform;
            Assert.True(lines.Find("Red/Lines4").gameObject.activeSelf);
            Assert.True(lines.Find("Red/Lines9").gameObject.activeSelf);
            Assert.False(lines.Find("Red/Lines0").gameObject.activeSelf);
            Assert.False(lines.Find("Yellow/aYellowLines4").gameObject.activeSelf);
            // the column's strips at its two ends, the diagonal's arcs at its corners
            foreach (int strip in new int[] { 4, 12 })
            {
                // Strips 4 and 12 take "led3", and their animations run with red frames. Strip 0
                // is not part of either line and stays hidden.
                Assert.Equal("led3", game.m_Led.aStripLed[strip].spriteName);
                Assert.True(game.m_Led.aLedAni[strip].m_bPlaying);
                Assert.StartsWith("Ledred_", game.m_Led.aLedAni[strip].m_Sprite.spriteName);
            }
            Assert.False(game.m_Led.aLedAni[0].gameObject.activeSelf);
            // The diagonal lights arc 3 with "led8" and runs a red ball animation on arc 1. Arc
            // 0's animation stays hidden.
            Assert.Equal("led8", game.m_Led.aArcLed[3].spriteName);
            Assert.StartsWith("Ledredball_", game.m_Led.aArcAniLed[1].m_Sprite.spriteName);
            Assert.False(game.m_Led.aArcAniLed[0].gameObject.activeSelf);
        }

        [Fact]
        public void BonusRound_BannersBurstBonusGameRoundGameOver_ThenTheScoreAndTheMoney()
        {
            Game28Main game = Enter();
            // the spin's board bursts its row 1 of clubs; a bonus round bursts the diagonal 8 of diamonds; the win 250
            Spin(game, Round(10250, 250, 1, Board("0123444401230123", "0000333300000000", 4, 1),
                Board("3012134223103013", "3000030000300003", 3, 8)));
            UISprite word = game.m_Message.transform.Find("aTest").GetComponent<UISprite>();
            List<string> banners = new List<string>();
            bool bonus = false;
            Assert.True(FramesUntil(delegate
            {
                // Each change of the visible banner word is recorded, and frames that repeat the
                // last recorded name are merged. A banner held for many frames counts once, while
                // "Burst_1" appears twice because other banners come between its two showings.
                string shown = word.gameObject.activeSelf ? word.spriteName : null;
                if (shown != null && (banners.Count == 0 || banners[banners.Count - 1] != shown))
                {
                    banners.Add(shown);
                }
                // bonus latches when the bonus animation reaches frame "bonusAni_05" while
                // m_bBonusGame is set.
                bonus |= game.m_bBonusGame && game.m_BonusGame.GetComponentInChildren<UISprite>().spriteName == "bonusAni_05";
                return global::Lobby.BasicInfo.Money == 10250;
            }, 900));
            Assert.Equal(new string[] { "Burst_1", "BonusGame_1", "Round_1", "Burst_1", "GameOver_1" }, banners);
            Assert.True(bonus);
            Assert.False(game.m_bBonusGame);
            Assert.False(game.m_BonusGame.GetComponentInChildren<UISprite>(true).gameObject.activeSelf);
            // the win's digits, units first
            Assert.Equal("a1_0", game.m_Scores[0].transform.Find("aNumber2").GetComponent<UISprite>().spriteName);
            Assert.Equal("a1_5", game.m_Scores[1].transform.Find("aNumber2").GetComponent<UISprite>().spriteName);
            Assert.Equal("b1_2", game.m_Scores[2].transform.Find("bNumber2").GetComponent<UISprite>().spriteName);
            Assert.True(Get<UIButton>(game.m_GameControler, "m_btnPlay").isEnabled);
        }

        [Fact]
        public void Burst_TwelveCells_TheBannersHighlightDigitsStandOnItsMovingDigits()
        {
            Game28Main game = Enter();
            // Twelve cells have flag 2 (burst) and the win is 0. The burst count 12 drives the
            // banner's moving digits.
            Spin(game, Round(10000, 0, 0, Board("0123012301230123", "2222222222220000")));
            Transform message = game.m_Message.transform;
            Transform ones = message.Find("aNumber1_1"), tens = message.Find("aNumber1_2");
            // the moving ones digit and its twin from the right meet where the digits end
            Assert.True(FramesUntil(delegate
            {
                // This waits until the moving ones digit is visible and has reached the x of its
                // "b" twin.
                return ones.gameObject.activeSelf && ones.localPosition.x == message.Find("bNumber1_1").localPosition.x;
            }, 600));
            // The ones digit of 12 is 2, shown as "a_2", and its "c" highlight stands at the same
            // x. The tens highlight is allowed 5 units either side of the tens digit.
            Assert.Equal("a_2", ones.GetComponent<UISprite>().spriteName);
            Assert.Equal("c_2", message.Find("cNumber1_1").GetComponent<UISprite>().spriteName);
            Assert.Equal(ones.localPosition.x, message.Find("cNumber1_1").localPosition.x);
            Assert.InRange(message.Find("cNumber1_2").localPosition.x, tens.localPosition.x - 5f, tens.localPosition.x + 5f);
        }

        [Fact]
        public void Spin_MoneyShortShowsMessage32_ARefusedBetShows390_TheSeatEnteredAgainPlays()
        {
            Game28Main game = Enter();
            Bet(game);
            // The bet is forced to 20000, above the lobby money, so the play click stops with the
            // money message.
            game.m_GameControler.totalBetValue = 20000;
            UICamera.Notify(Get<UIButton>(game.m_GameControler, "m_btnPlay").gameObject, "OnClick", null);
            Assert.Equal("Not enough money.", Object.FindObjectOfType<UIMsgBox>().m_Message.text);
            // Each probe waits 10 for any message starting with 20, for up to 300. None may
            // arrive, because the refused click sends nothing.
            Assert.False(RunUntil(delegate { return m_Server.Expect(5028, new byte[] { 20 }, 10); }, 300));

            // An answer of just byte 21 refuses the bet. The play button is then disabled and
            // going back is enabled.
            Spin(game, new byte[] { 21 });
            Assert.Equal("The bet was not accepted.", Object.FindObjectOfType<UIMsgBox>().m_Message.text);
            Assert.False(Get<UIButton>(game.m_GameControler, "m_btnPlay").isEnabled);
            Assert.True(global::Lobby.BasicInfo.BackEnabled);

            // the seat left (0x0C) and entered again (0x0B): the next bet is sent and its round plays
            EnterAgain(game, EnterBody());
            Spin(game, Round(9350, 300, 0, Board("2013201420132014", "1000100010001000", 2, 4)));
            Assert.True(FramesUntil(delegate { return Get<UIButton>(game.m_GameControler, "m_btnPlay").isEnabled; }, 600));
            Assert.Equal(9350, global::Lobby.BasicInfo.Money);

            // left in the middle of the next round: the seat entered again shows the 0x0B board, the left round stops
            Spin(game, Round(9650, 800, 0, Board("2013201420132014", "1000100010001000", 2, 4)));
            EnterAgain(game, EnterBody());
            SlotScene.Frames(300);
            Assert.Equal("Star0", Cell(game, 0).spriteName);
        }
    }
}

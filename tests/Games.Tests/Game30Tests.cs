using System.Collections.Generic;
using Game30;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.SlotGameScene;

namespace Games.Tests
{
    // Game30 Wolong: Game30Main in its session frame (GameFramework on 5030) with its labels, ball plate,
    // lamps, line shower, messages and win score as the scene holds them; bytes go to the server stand-in on 5030.
    public class Game30Tests : ServerTests
    {
        /// <summary>
        /// These five names build the odds labels txt{Colour}Oddsx3 to x6, 20 labels in all; the
        /// bet test reads Yellow x3 and Green x6.
        /// </summary>
        private static readonly string[] Colours = { "Yellow", "Purple", "Red", "Blue", "Green" };

        /// <summary>
        /// With childSprite the UISprite goes on a child named "Sprite", as the number prefabs
        /// need; otherwise, as for the ball and line prefabs, it goes on the object itself.
        /// </summary>
        private static GameObject Prefab(GameObject prefabs, string name, bool childSprite)
        {
            GameObject go = Child(prefabs, name);
            if (childSprite)
            {
                Sprite(go, "Sprite");
            }
            else
            {
                go.AddComponent<UISprite>();
            }
            return go;
        }

        // Game30Main under the session frame's root; its play and bet buttons call onClick
        private static Game30Main Game(GameObject parent)
        {
            GameObject root = Child(parent, "Game30Main");
            GameObject prefabs = Child(root, "Prefabs30");
            // Prefabs30 is switched off before the prefabs are added under it, so Ball,
            // Horizontal, Oblique and Number1..3 stay inactive in the hierarchy.
            prefabs.SetActive(false);
            Game30Main game = root.AddComponent<Game30Main>();
            game.m_GameControl = TableScene.Control(root);
            game.HistoricalInfo = SlotScene.History(root);
            game.m_AllSounds = TableScene.Sounds(16);
            GameObject panel = Child(root, "GameControlPanel");
            UIEventListener.Get(Button(panel, "BtnPlay").gameObject).onClick = game.onClick;
            UIEventListener.Get(Button(panel, "BtnBet").gameObject).onClick = game.onClick;
            Button(panel, "BtnInfo");
            GameObject text = Child(root, "Text");
            Label(text, "txtAccumulateBonus");
            // Six history labels are built, while the enter body carries five bonuses; the sixth
            // is filled later by packets 25 and 183.
            for (int i = 1; i <= 6; i++)
            {
                Label(text, "txtHistoryBonus" + i);
            }
            foreach (string colour in Colours)
            {
                for (int n = 3; n <= 6; n++)
                {
                    Label(text, "txt" + colour + "Oddsx" + n);
                }
            }
            GameObject light = Child(root, "Light");
            light.AddComponent<UIWidget>();
            GameObject lamps = Child(light, "Lamps");
            for (int i = 0; i < 6; i++)
            {
                Sprite(lamps, "Lamp" + i);
            }
            // CLight is added only after its six lamp sprites Lamp0..Lamp5 exist under Lamps.
            lamps.AddComponent<CLight>();
            GameObject plate = Child(root, "BallPlate");
            plate.AddComponent<UIWidget>();
            GameObject ball = Prefab(prefabs, "Ball", false);
            ball.AddComponent<BallData>();
            plate.AddComponent<BallPlate>().m_BallPrefab = ball;
            GameObject shower = Child(root, "LineShower");
            shower.AddComponent<UIWidget>();
            LineShower lines = shower.AddComponent<LineShower>();
            lines.aHorizontal = Prefab(prefabs, "Horizontal", false);
            lines.aOblique = Prefab(prefabs, "Oblique", false);
            GameObject messageGo = Child(root, "Message");
            messageGo.AddComponent<UIWidget>();
            messageGo.AddComponent<TweenScale>();
            Sprite(messageGo, "aText");
            Message message = messageGo.AddComponent<Message>();
            message.number1 = Prefab(prefabs, "Number1", true);
            message.number3 = Prefab(prefabs, "Number3", true);
            GameObject win = Child(root, "WinScore");
            win.AddComponent<UIWidget>();
            win.AddComponent<WinScore>().number2 = Prefab(prefabs, "Number2", true);
            return game;
        }

        // XMain on the server stand-in, the lobby's money and level, and the game entered through its session frame
        // on 5030 by the server's 0x0B: [x][machine:2][accumulate:3][5 history bonuses:3]
        private Game30Main JoinedGame(int money, int level)
        {
            // The flag is static, so it is cleared on each join rather than left as an earlier
            // test set it.
            Game30Main.m_bTestMod = false;
            StartXMain();
            TableScene.MessageBox();
            TableScene.Lobby(money);
            // The player's level goes into the lobby's PlayerLevel label; the bet test relies on
            // level 1 capping the bet at 200.
            XMain.instance.lobby.basicInfo.PlayerLevel = Label(XMain.instance.lobby.gameObject, "PlayerLevel", level.ToString());
            // Each field is big-endian. Machine 0,7 gives 7, accumulate 0,0,9 gives 9, and the
            // five bonuses are 1, 2, 3, 4 and 0,1,0 = 256, which the enter test asserts as machine
            // 7, "9" and txtHistoryBonus5 "256".
            return EnterGame(30, Game, new byte[] { 11, 0, 7, 0, 0, 9, 0, 0, 1, 0, 0, 2, 0, 0, 3, 0, 0, 4, 0, 1, 0 });
        }

        private static void Click(Game30Main game, string button)
        {
            // UICamera.Notify sends OnClick to the button object, so the UIEventListener onClick
            // wired in Game is what runs.
            UICamera.Notify(game.transform.Find("GameControlPanel/" + button).gameObject, "OnClick", null);
        }

        private static string Text(Game30Main game, string name)
        {
            return game.transform.Find("Text/" + name).GetComponent<UILabel>().text;
        }

        [Fact]
        public void Enter_BonusCountersShift_History()
        {
            Game30Main game = JoinedGame(1000, 1);
            Assert.Equal(7, game.m_GameControl.machineNo);
            Assert.Equal("9", Text(game, "txtAccumulateBonus"));
            Assert.Equal("256", Text(game, "txtHistoryBonus5"));
            Assert.Equal("0", Text(game, "txtHistoryBonus6"));
            // The history board stays hidden on entering until packet 183 fills it.
            Assert.False(game.HistoricalInfo.gameObject.activeSelf);

            // 25: accumulate and four bonuses, the old fifth moves to the sixth
            Deliver(5030, new byte[] { 25, 0, 0, 0, 0, 0, 5, 0, 0, 6, 0, 0, 7, 0, 0, 8, 0, 0, 9 });
            // Here the accumulate 0,0,0 reads as 0 and bonuses 5..9 fill txtHistoryBonus1..5,
            // while the 256 that was fifth moves into the sixth label.
            Assert.Equal("0", Text(game, "txtAccumulateBonus"));
            Assert.Equal("5", Text(game, "txtHistoryBonus1"));
            Assert.Equal("9", Text(game, "txtHistoryBonus5"));
            Assert.Equal("256", Text(game, "txtHistoryBonus6"));

            // 183: the sixth bonus, then the history board
            byte[] history = new byte[4 + 12 + 12 + 24 + 24];
            // The body is 4 + 12 + 12 + 24 + 24 = 76 bytes, all zero apart from byte 3 and byte 5.
            // Byte 3 = 11 is read as the sixth bonus, and byte 5 = 2 shows as the board's first
            // bonus.
            history[0] = 183;
            history[3] = 11;
            history[5] = 2;
            Deliver(5030, history);
            Assert.Equal("11", Text(game, "txtHistoryBonus6"));
            Assert.Equal("2", SlotScene.HistoryText(game.HistoricalInfo, "Bonus/txtBonus0"));
        }

        [Fact]
        public void Bet_OddsTableFollows_LevelCapRefused_StartSendsTheBet()
        {
            Game30Main game = JoinedGame(1000, 1);
            Click(game, "BtnBet");
            // One press at 1000 money and level 1 sets the bet to 200.
            Assert.Equal(200, game.m_GameControl.totalBetValue);
            // The odds table follows the bet: at 200, Yellow x3 shows 300 and Green x6 shows 120.
            Assert.Equal("300", Text(game, "txtYellowOddsx3"));
            Assert.Equal("120", Text(game, "txtGreenOddsx6"));
            // level 1 bets at most 200: message 82
            Click(game, "BtnBet");
            // One frame of 0.03 s lets the refused bet's message box show.
            Player.Frame(0.03f);
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(200, game.m_GameControl.totalBetValue);

            Click(game, "BtnPlay");
            // Play sends [21] followed by the bet divided by 10, here 200 / 10 = 20.
            Assert.True(m_Server.Expect(5030, new byte[] { 21, 20 }, 3000));
            // BtnBet is disabled once the round has been sent.
            Assert.False(game.transform.Find("GameControlPanel/BtnBet").GetComponent<UIButton>().isEnabled);
        }

        // a result packet of the plate: 12 bytes of 3 colours each (c1 x 36 + c2 x 6 + c3)
        private static void Plate(List<byte> data, int id, int colour)
        {
            // Every plate starts with its id byte, followed by 12 bytes that pack 36 balls, three
            // to a byte.
            data.Add((byte)id);
            for (int i = 0; i < 12; i++)
            {
                // All three balls of a byte share one colour, so each byte is colour x 43. Green
                // (1) gives 43, and colour 0 gives 0, the empty refill.
                data.Add((byte)(colour * 36 + colour * 6 + colour));
            }
        }

        [Fact]
        public void Result_EveryRunOfThreeBlasts_ScoreByLengthColourAndBet_RoundEndsWithTheCredit()
        {
            Game30Main game = JoinedGame(10000, 1);
            // [21][bet 200/10][no bonus 5][total win 2640][credit 12440], a plate all green (1), then an empty refill
            List<byte> data = new List<byte> { 21, 20, 0, 0, 5, 0, 10, 80, 0, 0, 48, 152 };
            // The win field 0,10,80 is 10 x 256 + 80 = 2640, and the credit 0,0,48,152 is 48 x 256
            // + 152 = 12440. The plate with id 0 is all green, and the plate with id 1 is the
            // empty refill.
            Plate(data, 0, 1);
            Plate(data, 1, 0);
            Deliver(5030, data.ToArray());
            // Right after the packet the money is 10000 - 200 = 9800; the credit of 12440 shows
            // only at the round's end.
            Assert.Equal(9800, global::Lobby.BasicInfo.Money);

            // After 67 frames Game30Main holds 26 Line components; the line at position 0 scores
            // 120 and the line at position 12 scores 60.
            SlotScene.Frames(67);
            Line[] lines = game.GetComponents<Line>();
            Assert.Equal(26, lines.Length);
            Assert.Equal(120, System.Array.Find(lines, delegate (Line l) { return l.m_iLinePos == 0; }).m_iScore);
            Assert.Equal(60, System.Array.Find(lines, delegate (Line l) { return l.m_iLinePos == 12; }).m_iScore);
            Assert.True(game.transform.Find("LineShower").childCount >= 26);
            // the blast, its message, the refill without a line, then the flash and run of the score
            SlotScene.Frames(260);
            // After 260 more frames the money shows the credit, and the game answers with [22].
            Assert.Equal(12440, global::Lobby.BasicInfo.Money);
            Assert.True(m_Server.Expect(5030, new byte[] { 22 }, 3000));
            // The accumulate goes from the 9 it had on entering to 10.
            Assert.Equal("10", Text(game, "txtAccumulateBonus"));
            Assert.Equal("2640", SlotScene.HistoryText(game.HistoricalInfo, "Score/txtScore0"));
            // The shower's line objects are all removed by the end of the round.
            Assert.Equal(0, game.transform.Find("LineShower").childCount);
        }

        [Fact]
        public void LostRound_TheLastMoneyGone_RoundStillEnds()
        {
            // With 200 money a single bet of 200 leaves a credit of 0, which the packet carries.
            Game30Main game = JoinedGame(200, 1);
            Click(game, "BtnBet");
            Click(game, "BtnPlay");
            Assert.True(m_Server.Expect(5030, new byte[] { 21, 20 }, 3000));
            // [21][bet 200/10][no bonus 5][no win][credit 0]: a plate without a run of three (ball b in row b / 6, column b % 6)
            List<byte> data = new List<byte> { 21, 20, 0, 0, 5, 0, 0, 0, 0, 0, 0, 0, 0 };
            // Colours run from 1 to 4, and each step changes the colour by row + 2 x column mod 4.
            // A step right adds 2, a step down adds 1, and the diagonals add 3 or 3. So no two
            // touching balls share a colour, and no run of three can form in any direction.
            System.Func<int, int> colour = delegate (int b) { return (b / 6 + 2 * (b % 6)) % 4 + 1; };
            for (int i = 0; i < 12; i++)
            {
                // Balls 3i..3i+2 pack as c1 x 36 + c2 x 6 + c3. For i = 0 the colours are 1, 3, 1,
                // which gives 36 + 18 + 1 = 55.
                data.Add((byte)(colour(3 * i) * 36 + colour(3 * i + 1) * 6 + colour(3 * i + 2)));
            }
            Deliver(5030, data.ToArray());
            // The round must still end with [22], polled until the 5000 limit, even though the
            // money has reached 0.
            Assert.True(RunUntil(delegate { return m_Server.Expect(5030, new byte[] { 22 }, 10); }, 5000));
            // Without a run of three the plate makes no Line components.
            Assert.Empty(game.GetComponents<Line>());
            // BtnBet comes back enabled, so another round can start.
            Assert.True(RunUntil(delegate { return game.transform.Find("GameControlPanel/BtnBet").GetComponent<UIButton>().isEnabled; }, 3000));
        }

        [Fact]
        public void BonusRounds_BlastInTheBonus_GameOverRestoresThePlate_AccumulateStartsAgain()
        {
            Game30Main game = JoinedGame(10000, 1);
            // [21][bet 200/10][no bonus 0][total win 7920][credit 17720]: a green plate, a bonus round of
            // purple (2), an empty bonus round (game over), then the empty refill of the base game
            List<byte> data = new List<byte> { 21, 20, 0, 0, 0, 0, 30, 240, 0, 0, 69, 56 };
            // The plates come with ids 0, 255, 255 and 1: the base plate, two bonus rounds and the
            // refill. The win 0,30,240 is 30 x 256 + 240 = 7920, and the credit 0,0,69,56 is 69 x
            // 256 + 56 = 17720.
            Plate(data, 0, 1);
            Plate(data, 255, 2);
            Plate(data, 255, 0);
            Plate(data, 1, 0);
            Deliver(5030, data.ToArray());

            // The GameOver message can be hidden again before the money lands, so the flag is
            // OR-ed over every frame and stays true once it has been seen.
            bool gameOver = false;
            Assert.True(SlotGameScene.FramesUntil(delegate
            {
                gameOver |= game.transform.Find("Message/aText").gameObject.activeSelf
                    && game.transform.Find("Message/aText").GetComponent<UISprite>().spriteName == "GameOver";
                // Frames run until the credit of 17720 shows, at most 800 of them.
                return global::Lobby.BasicInfo.Money == 17720;
            }, 800));
            Assert.True(gameOver);
            Assert.True(RunUntil(delegate { return m_Server.Expect(5030, new byte[] { 22 }, 10); }, 3000));
            // After the bonus the accumulate is back at 0, the board's first bonus reads 1 and its
            // first score reads 7920.
            Assert.Equal("0", Text(game, "txtAccumulateBonus"));
            Assert.Equal("1", SlotScene.HistoryText(game.HistoricalInfo, "Bonus/txtBonus0"));
            Assert.Equal("7920", SlotScene.HistoryText(game.HistoricalInfo, "Score/txtScore0"));
        }
    }
}

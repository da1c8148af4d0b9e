using System.Collections.Generic;
using Game14;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.TableScene;
using static Games.Tests.SlotScene;

namespace Games.Tests
{
    // Game14, the 7x7 gem cascade: Game14Main with its slot manager (slot and run-slot prefabs,
    // 7 panels), scenes, combo, round and JP managers as the scene holds them; bytes go to service 5014.
    public class Game14Tests : ServerTests
    {
        private static T Widget<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        /// <summary>
        /// Each digit becomes a child shown with m_sNumName plus the digit, so a 3 reads "num_3".
        /// </summary>
        private static CTexNumber TexNumber(GameObject parent, string name, GameObject unit)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<CSpriteAni>();
            CTexNumber number = go.AddComponent<CTexNumber>();
            number.m_prefabScoreUnit = unit;
            number.m_sNumName = "num_";
            number.m_iWidth = 20;
            return number;
        }

        /// <summary>
        /// Digit d is shown with m_listSpriteRef[d], so the sprites must be added in order 0 to 9.
        /// </summary>
        private static CUGUITexNumber UguiNumber(GameObject parent, string name, GameObject unit, Sprite[] digits)
        {
            CUGUITexNumber number = Child(parent, name).AddComponent<CUGUITexNumber>();
            number.m_prefabNumber = unit;
            number.m_listSpriteRef.AddRange(digits);
            number.m_fWidth = 0.25f;
            return number;
        }

        /// <summary>
        /// Each sprite is named after its digit so a test can read a shown number back, e.g.
        /// "digit5".
        /// </summary>
        internal static Sprite[] Digits()
        {
            Sprite[] digits = new Sprite[10];
            for (int i = 0; i < 10; i++)
            {
                digits[i] = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
                digits[i].name = "digit" + i;
            }
            return digits;
        }

        // the game's root as the scene holds it, under the session frame's root
        private static Game14Main Game(GameObject parent)
        {
            GameObject root = Child(parent, "Game14");
            // Inactive while the fields are wired, so Awake runs only at activation, with every
            // field set.
            root.SetActive(false);
            Game14Main main = root.AddComponent<Game14Main>();
            main.m_arySound = Sounds(18);
            main.m_GameControler = Control(root);
            main.m_HistoricalInfo = History(root);
            main.m_WinShow = WinShow(root);
            main.m_3DCamera = Widget<Camera>(root, "Camera3D");
            main.m_3DCameraRT = Widget<Camera>(root, "Camera3DRT");
            main.m_3DRenderTexture = new RenderTexture(256, 256, 16);
            main.m_picSlotBG = Widget<CSpriteAni>(root, "SlotBG");
            main.m_goBonusTitle = Child(root, "BonusTitle");
            GameObject noBonus = Child(Child(Child(Child(root, "2DUI"), "BgStage"), "PicNoBonusBox"), "NoBonusRounds");
            for (int i = 0; i < 7; i++)
            {
                Widget<UILabel>(noBonus, "txtNoBonusRound" + i);
            }

            // the prefabs (inactive, as assets): a slot with its 5 sprites, a run slot, a score digit, a JP digit
            GameObject prefabs = Child(root, "Prefabs");
            prefabs.SetActive(false);
            GameObject slotGo = Child(prefabs, "Slot");
            CSlotUnit slot = slotGo.AddComponent<CSlotUnit>();
            Set(slot, "m_Widget", slotGo.AddComponent<UIWidget>());
            slot.m_PicSlotIcon = Widget<CSpriteAni>(slotGo, "Icon");
            slot.m_PicLine = Widget<CSpriteAni>(slotGo, "Line");
            slot.m_PicGrow = Widget<CSpriteAni>(slotGo, "Grow");
            slot.m_picShatter = Widget<CSpriteAni>(slotGo, "Shatter");
            slot.m_picBonus = Widget<CSpriteAni>(slotGo, "Bonus");
            GameObject runGo = Child(prefabs, "RunSlot");
            runGo.AddComponent<UIWidget>();
            CRunSlotUnit run = runGo.AddComponent<CRunSlotUnit>();
            run.m_spIcon = new UISprite[] { Widget<UISprite>(runGo, "Icon0"), Widget<UISprite>(runGo, "Icon1") };
            run.m_spBonus = new UISprite[] { Widget<UISprite>(runGo, "Bonus0"), Widget<UISprite>(runGo, "Bonus1") };
            GameObject scoreUnit = Child(prefabs, "ScoreUnit");
            scoreUnit.AddComponent<UISprite>();
            GameObject jpUnit = Child(prefabs, "JPUnit");
            jpUnit.AddComponent<SpriteRenderer>();
            Sprite[] digits = Digits();

            GameObject slotsGo = Child(root, "Slots");
            main.m_SlotMgr = slotsGo.AddComponent<CSlotMgr>();
            main.m_SlotMgr.m_Main = main;
            main.m_SlotMgr.m_PrefabSlot = slotGo;
            main.m_SlotMgr.m_PrefabRunSlot = runGo;
            main.m_SlotMgr.p_goBonus = Child(prefabs, "BonusRing");
            main.m_SlotMgr.m_goBonusRoot = Child(root, "BonusRoot");
            for (int i = 0; i < 7; i++)
            {
                main.m_SlotMgr.m_listPanels.Add(Widget<UIPanel>(slotsGo, "Panel" + i));
            }

            GameObject scenes = Child(root, "Scenes");
            main.m_SceneMgr = scenes.AddComponent<CSceneMgr>();
            main.m_SceneMgr.m_Main = main;
            main.m_SceneMgr.m_goScene_1 = Child(scenes, "Scene1");
            main.m_SceneMgr.m_goScene_2 = Child(scenes, "Scene2");
            main.m_SceneMgr.m_goScene_3 = Child(scenes, "Scene3");
            main.m_SceneMgr.m_goScene_2.SetActive(false);
            main.m_SceneMgr.m_goScene_3.SetActive(false);
            main.m_SceneMgr.m_TurnEffect = Widget<ParticleSystem>(scenes, "TurnEffect");
            main.m_SceneMgr.m_goNormalLight = Child(scenes, "NormalLight");
            main.m_SceneMgr.m_goBGLight = Child(scenes, "BGLight");
            main.m_SceneMgr.m_matHeart = new Material((Shader)null);
            main.m_SceneMgr.m_aTexHeart = new Texture[] { new Texture2D(4, 4), new Texture2D(4, 4) };

            GameObject comboGo = Child(root, "Combo");
            main.m_ComboMgr = comboGo.AddComponent<CComboMgr>();
            main.m_ComboMgr.m_spCombo = Widget<CSpriteAni>(comboGo, "Combo");
            main.m_ComboMgr.m_spStarSet = Widget<CSpriteAni>(comboGo, "StarSet");
            main.m_ComboMgr.m_aryTmStar = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                main.m_ComboMgr.m_aryTmStar[i] = Child(comboGo, "Star" + i).transform;
            }
            main.m_ComboMgr.m_Number = TexNumber(comboGo, "Number", scoreUnit);
            main.m_ComboMgr.m_Score = TexNumber(comboGo, "Score", scoreUnit);

            GameObject roundGo = Child(root, "Round");
            main.m_RoundMgr = roundGo.AddComponent<CRoundMgr>();
            main.m_RoundMgr.m_Score = TexNumber(roundGo, "Score", scoreUnit);
            main.m_RoundMgr.m_spGameOver = Widget<CSpriteAni>(roundGo, "GameOver");
            main.m_RoundMgr.m_RoundNumber = UguiNumber(roundGo, "RoundNumber", jpUnit, digits);
            main.m_RoundMgr.m_goRound = Child(roundGo, "RoundTitle");
            main.m_RoundMgr.m_goRound.AddComponent<Animator>();
            main.m_RoundMgr.m_goRound.AddComponent<CAniEventListener>();
            main.m_RoundMgr.m_goRoundEffect = Child(roundGo, "RoundEffect");

            GameObject jpGo = Child(root, "JP");
            main.m_JPMgr = jpGo.AddComponent<CJPMgr>();
            main.m_JPMgr.m_Main = main;
            main.m_JPMgr.m_goJPEffect = Child(jpGo, "JPEffect");
            main.m_JPMgr.m_goJPEffect.AddComponent<Animator>();
            main.m_JPMgr.m_JPNum = UguiNumber(jpGo, "JPNum", jpUnit, digits);
            main.m_JPMgr.m_maGems = new Material((Shader)null);
            main.m_JPMgr.m_JPTex = new Texture2D[] { new Texture2D(4, 4), new Texture2D(4, 4), new Texture2D(4, 4) };
            main.m_JPMgr.m_goJPFrame = Child(jpGo, "JPFrame");

            GameObject boardGo = Child(root, "JackpotBoard");
            main.m_UIJpMgr = boardGo.AddComponent<UIJackpotMgr>();
            for (int i = 0; i < 4; i++)
            {
                main.m_UIJpMgr.m_JPUI[i].m_Label = Widget<UILabel>(boardGo, "JP" + i);
            }
            root.SetActive(true);
            // One frame lets Start run.
            Player.Frame(1f / 30f);
            return main;
        }

        // XMain on the server stand-in, the lobby, and the game entered through its session frame on 5014
        private Game14Main JoinedGame(int money)
        {
            StartXMain();
            TableScene.MessageBox();
            TableScene.Lobby(money);
            // enter: machine 3, the board
            List<byte> enter = new List<byte> { 0x0B, 0, 3 };
            enter.AddRange(Nibbles(Board()));
            return EnterGame(14, Game, enter.ToArray());
        }

        // a board without lines: cell x*7+y holds type (x + 2y) % 5 (runs go +1 down a column, +7 across)
        private static List<int> Board()
        {
            List<int> icons = new List<int>();
            for (int i = 0; i < 49; i++)
            {
                icons.Add((i / 7 + 2 * (i % 7)) % 5);
            }
            return icons;
        }

        // icons two to a byte, an odd last one in a byte of its own
        private static List<byte> Nibbles(List<int> icons)
        {
            List<byte> bytes = new List<byte>();
            // High nibble first, so each icon must be below 16: 9 then 1 make 0x91, and 49 icons
            // make 25 bytes.
            for (int i = 0; i + 1 < icons.Count; i += 2)
            {
                bytes.Add((byte)(icons[i] << 4 | icons[i + 1]));
            }
            if (icons.Count % 2 != 0)
            {
                bytes.Add((byte)icons[icons.Count - 1]);
            }
            return bytes;
        }

        /// <summary>
        /// The icon count covers the 49 board icons plus every refill, e.g. 49 + 9 = 58 for one
        /// boom. Bonus boards follow with no count of their own, 49 icons each.
        /// </summary>
        private static byte[] Result(int money, int score, List<int> icons, params List<int>[] bonusBoards)
        {
            List<byte> body = new List<byte> { 20 };
            body.AddRange(Int(money, 4));
            body.AddRange(Int(score, 4));
            body.AddRange(Int(icons.Count, 2));
            body.AddRange(Nibbles(icons));
            foreach (List<int> board in bonusBoards)
            {
                body.AddRange(Nibbles(board));
            }
            return body.ToArray();
        }

        private void Play(Game14Main main, int bet)
        {
            main.m_GameControler.totalBetValue = bet;
            main.OnBtnPlayClick();
            // The bet goes as hundreds in one byte: 1000 sends [20, 10].
            Assert.True(m_Server.Expect(5014, new byte[] { 20, (byte)(bet / 100) }, 3000));
        }

        [Fact]
        public void CascadeRound_NoMoneyRefused_LineBoomsWithNeighbours_RefillScored_MoneyFromServer()
        {
            Game14Main main = JoinedGame(500);
            Assert.Equal(3, main.m_GameControler.machineNo);

            // a bet of 1000 with 500: message 32, nothing sent
            main.m_GameControler.totalBetValue = 1000;
            main.OnBtnPlayClick();
            Player.Frame(1f / 30f);
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(500, global::Lobby.BasicInfo.Money);
            global::Lobby.BasicInfo.Money = 10000;
            Play(main, 1000);

            // cells 0-3 (column 0, rows 0-3) of type 1: a line of 4; its cells and neighbours 4, 7-10 boom and
            // are refilled (in cell order) with the plain board's icons: no more lines
            List<int> icons = Board();
            for (int i = 0; i < 4; i++)
            {
                icons[i] = 1;
            }
            List<int> plain = Board();
            foreach (int cell in new int[] { 0, 1, 2, 3, 4, 7, 8, 9, 10 })
            {
                icons.Add(plain[cell]);
            }
            // the server's purse (9200) differs from the client's (9150): the server's wins at the end
            Deliver(5014, Result(9200, 150, icons));
            Assert.Single(main._CurrentData.m_listLineData);
            Assert.Equal(150, main._CurrentData.GetScore());

            // combo 1 with its score, then the refill, then the score run and the server's money
            Assert.True(FramesUntil(delegate { return main.m_GameControler.scoreEndValue == 150; }, 1000));
            Assert.True(FramesUntil(delegate { return HistoryText(main.m_HistoricalInfo, "Score/txtScore0") == "150"; }, 1000));
            Assert.Empty(main._CurrentData.m_listLineData);
            Assert.Equal(9200, global::Lobby.BasicInfo.Money);
            Assert.Equal("1000", HistoryText(main.m_HistoricalInfo, "TotalBet/txtTotalBet0"));
        }

        [Fact]
        public void ThreeCombos_EachRefillMakesTheNextLine_ThirdComboTurnsTheScene()
        {
            Game14Main main = JoinedGame(10000);
            Play(main, 1000);

            // cells 0-3 of type 1, then refilled as type 2, then as type 4, then plain: lines paying 0.15, 0.2, 1 x bet
            List<int> icons = Board();
            for (int i = 0; i < 4; i++)
            {
                icons[i] = 1;
            }
            List<int> plain = Board();
            foreach (int type in new int[] { 2, 4, -1 })
            {
                foreach (int cell in new int[] { 0, 1, 2, 3, 4, 7, 8, 9, 10 })
                {
                    // Only cells 0-3 take the new type; the neighbours 4 and 7-10 return to plain
                    // so they join no line.
                    icons.Add(cell < 4 && type >= 0 ? type : plain[cell]);
                }
            }
            Deliver(5014, Result(10350, 1350, icons));

            // The running score per combo is 150, then 150 + 200 = 350, then 350 + 1000 = 1350;
            // money ends at 10000 - 1000 + 1350 = 10350.
            Assert.True(FramesUntil(delegate { return main.m_GameControler.scoreEndValue == 150; }, 1000));
            Assert.False(main.m_SceneMgr.m_goScene_2.activeSelf);
            Assert.True(FramesUntil(delegate { return main.m_GameControler.scoreEndValue == 350; }, 1000));
            Assert.False(main.m_SceneMgr.m_goScene_2.activeSelf);
            // combo 3: its number, and the second scene
            Assert.True(FramesUntil(delegate { return main.m_SceneMgr.m_goScene_2.activeSelf; }, 1000));
            Assert.Equal("num_3", main.m_ComboMgr.m_Number.transform.GetChild(0).GetComponent<UISprite>().spriteName);
            Assert.True(FramesUntil(delegate { return main.m_GameControler.scoreEndValue == 1350; }, 1000));
            Assert.True(RunUntil(delegate { return HistoryText(main.m_HistoricalInfo, "Score/txtScore0") == "1350"; }, 5000));
            Assert.Equal(10350, global::Lobby.BasicInfo.Money);
        }

        // CGameData as the main hands it the icons: the control bar's bet, the minimum line of 4
        private static CGameData Data(List<int> icons, int bet, bool bonus)
        {
            GameObject root = new GameObject("Game14");
            root.SetActive(false);
            Game14Main main = root.AddComponent<Game14Main>();
            main.m_GameControler = Control(root);
            main.m_GameControler.totalBetValue = bet;
            CGameData data = new CGameData(icons, main, bonus);
            // CheckNewGame finds the opening lines that the assertions read from m_listLineData.
            data.CheckNewGame();
            return data;
        }

        [Fact]
        public void Lines_SevenOfAKindIsAJackpot_WildJoinsARun_BonusGemStartsTheBonus_RefillClearsTheLines()
        {
            List<int> icons = Board();
            // column 0 all type 1: a line of 7 (odds 27) and JP type 4 - 1 = 3
            for (int i = 0; i < 7; i++)
            {
                icons[i] = 1;
            }
            // column 3: type 2, 2, wild 6, red bonus gem of type 2 (2 + 8): a line of 4 (odds 0.2) that starts the bonus
            icons[22] = 2;
            icons[23] = 2;
            icons[24] = 6;
            icons[25] = 10;
            List<int> plain = Board();
            foreach (int cell in new int[] { 0, 1, 2, 3, 4, 5, 6, 22, 23, 24, 25 })
            {
                icons.Add(plain[cell]);
            }
            // At bet 100 the lines pay 27 x 100 = 2700 and 0.2 x 100 = 20, 2720 in all. The JP
            // type is 4 minus the line's icon type.
            CGameData data = Data(icons, 100, false);

            Assert.Equal(2, data.m_listLineData.Count);
            Assert.Equal(7, data.m_listLineData[0].listIndex.Count);
            Assert.Equal(2700, data.m_listLineData[0].iScore);
            Assert.Equal(new List<int> { 22, 23, 24, 25 }, data.m_listLineData[1].listIndex);
            Assert.Equal(2, data.m_listLineData[1].iconType);
            Assert.Equal(20, data.m_listLineData[1].iScore);
            Assert.Equal(2720, data.GetScore());
            Assert.Equal(3, data.m_iJPType);
            Assert.True(data.m_bBonus);

            // the cleared cells take the next icons, in cell order: no lines remain
            data.CheckNext();
            Assert.Empty(data.m_listLineData);
            Assert.Equal(plain[25], data.m_listPoint[25].m_iconType);

            // in the bonus game 5 is the wild and the bonus odds apply: 0, 0, 5, 0 is a line of 4 paying 0.1 x bet
            List<int> bonus = Board();
            bonus[0] = 0;
            bonus[1] = 0;
            bonus[2] = 5;
            bonus[3] = 0;
            CGameData bonusData = Data(bonus, 100, true);
            // Bonus odds at bet 100 give 0.1 x 100 = 10, and the bonus game sets no jackpot type.
            SLineData line = Assert.Single(bonusData.m_listLineData);
            Assert.Equal(10, line.iScore);
            Assert.Equal(-1, bonusData.m_iJPType);
        }

        [Fact]
        public void BonusGem_TurnsToTheBonusScene_RoundsScoredUntilABoardWithoutLines_ThenBackAndEndSent()
        {
            Game14Main main = JoinedGame(10000);
            Play(main, 1000);

            // normal board: cells 0-3 type 1, cell 0 the red bonus gem (1 + 8): a line of 4 (150)
            List<int> icons = Board();
            // 9 is the red bonus gem of type 1, and it still counts in the line.
            icons[0] = 9;
            for (int i = 1; i < 4; i++)
            {
                icons[i] = 1;
            }
            List<int> plain = Board();
            foreach (int cell in new int[] { 0, 1, 2, 3, 4, 7, 8, 9, 10 })
            {
                icons.Add(plain[cell]);
            }
            // bonus round 1: cells 0-3 type 0, a line of 4 at bonus odds 0.1 (100); round 2: no line
            List<int> round1 = Board();
            for (int i = 0; i < 4; i++)
            {
                round1[i] = 0;
            }
            // The score is 150 + 100 = 250 and money 10000 - 1000 + 250 = 10250. The plain Board()
            // as round 2 has no line, which ends the bonus.
            Deliver(5014, Result(10250, 250, icons, round1, Board()));

            // the bonus title, the bonus scene and the bonus icons
            Assert.True(FramesUntil(delegate { return main.m_goBonusTitle.activeSelf; }, 1000));
            Assert.True(FramesUntil(delegate { return main.m_SceneMgr.m_goScene_3.activeSelf; }, 200));
            // round 1 is shown with its score, and added
            Assert.True(FramesUntil(delegate { return main.m_RoundMgr.m_goRound.activeSelf; }, 1000));
            Assert.Equal("iconBonus_", main.m_SlotMgr.m_sPreName);
            Assert.True(FramesUntil(delegate { return main.m_GameControler.scoreEndValue == 100; }, 200));
            // round 2 has no line: game over, back to the normal board, whose line is then paid
            Assert.True(FramesUntil(delegate { return main.m_SlotMgr.m_sPreName == "icon_"; }, 1000));
            Assert.False(main.m_goBonusTitle.activeSelf);
            Assert.True(FramesUntil(delegate { return main.m_GameControler.scoreEndValue == 250; }, 1000));

            // the end of the big award: [23, 1], and the history counts a bonus
            Assert.True(RunUntil(delegate { return HistoryText(main.m_HistoricalInfo, "Score/txtScore0") == "250"; }, 5000));
            Assert.True(m_Server.Expect(5014, new byte[] { 23, 1 }, 3000));
            Assert.Equal("1", HistoryText(main.m_HistoricalInfo, "Bonus/txtBonus0"));
        }

        [Fact]
        public void SevenOfAKind_JackpotCountsUpTheAnnouncedPrize_AddedToTheScore_EndSent()
        {
            Game14Main main = JoinedGame(10000);
            Play(main, 100);

            // the jackpot notice to the session frame (0x13: game, prize, player, JP type): 500 for this machine
            main.transform.parent.GetComponent<GameFramework>().m_JPMgr = main.m_UIJpMgr;
            List<byte> notice = new List<byte> { 0x13, 14 };
            notice.AddRange(Int(500, 4));
            notice.AddRange(Int(77, 4));
            notice.AddRange(Int(1, 4));
            Deliver(5014, notice.ToArray());
            // column 0 all type 3: a line of 7 (odds 45: 4500) and JP type 1
            List<int> icons = Board();
            for (int i = 0; i < 7; i++)
            {
                icons[i] = 3;
            }
            List<int> plain = Board();
            // The line of 7 booms columns 0 and 1, so 14 refill icons follow, in cell order.
            for (int cell = 0; cell < 14; cell++)
            {
                icons.Add(plain[cell]);
            }
            // The line's 4500 plus the 500 prize makes the score of 5000; money is 10000 - 100 +
            // 5000 = 14900, and the JP type is 4 - 3 = 1.
            Deliver(5014, Result(14900, 5000, icons));
            Assert.Equal(1, main._CurrentData.m_iJPType);

            // the jackpot: gem texture 0, the amount counts up to 500, then fades out
            Assert.True(FramesUntil(delegate { return main.m_JPMgr.IsRun(); }, 1000));
            // JP type 1 shows gem texture 0.
            Assert.Same(main.m_JPMgr.m_JPTex[0], main.m_JPMgr.m_maGems.mainTexture);
            Assert.True(FramesUntil(delegate { return !main.m_JPMgr.IsRun(); }, 1000));
            Transform digits = main.m_JPMgr.m_JPNum.transform;
            // 500 shows as three digits, 5 first and 0 last.
            Assert.Equal(3, digits.childCount);
            Assert.Equal("digit5", digits.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("digit0", digits.GetChild(2).GetComponent<SpriteRenderer>().sprite.name);

            // the JP and the line are paid; the end of the big award: [23, 2]
            Assert.True(FramesUntil(delegate { return main.m_GameControler.scoreEndValue == 5000; }, 1000));
            Assert.True(RunUntil(delegate { return HistoryText(main.m_HistoricalInfo, "Score/txtScore0") == "5000"; }, 5000));
            Assert.True(m_Server.Expect(5014, new byte[] { 23, 2 }, 3000));
        }

        // history rows as packets 183/184 carry them: bonus, rounds (2 bytes), total bet, score (4 bytes) x 6
        internal static List<byte> Rows(int bonus)
        {
            // Row i holds bonus + i, 20 + i rounds, total bet 5000 and score 700 + i, so the sixth
            // score reads "705".
            List<byte> rows = new List<byte>();
            for (int i = 0; i < 6; i++) rows.AddRange(Int(bonus + i, 2));
            for (int i = 0; i < 6; i++) rows.AddRange(Int(20 + i, 2));
            for (int i = 0; i < 6; i++) rows.AddRange(Int(5000, 4));
            for (int i = 0; i < 6; i++) rows.AddRange(Int(700 + i, 4));
            return rows;
        }

        [Fact]
        public void History183_CountersThenRows()
        {
            Game14Main main = JoinedGame(10000);
            List<byte> body = new List<byte> { 183 };
            // Seven 2-byte counters, 3 to 9, fill the seven no-bonus labels before the rows.
            for (int i = 0; i < 7; i++)
            {
                body.AddRange(Int(3 + i, 2));
            }
            body.AddRange(Rows(1));
            Deliver(5014, body.ToArray());
            Assert.Equal("3", HistoryText(main.m_HistoricalInfo, "NoBonusRounds/txtNoBonusRound0"));
            Assert.Equal("9", HistoryText(main.m_HistoricalInfo, "NoBonusRounds/txtNoBonusRound6"));
            Assert.Equal("1", HistoryText(main.m_HistoricalInfo, "Bonus/txtBonus0"));
            Assert.Equal("705", HistoryText(main.m_HistoricalInfo, "Score/txtScore5"));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Reflection;
using Game27;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    // Gives a scene part the widgets its inspector fields name: a child per empty engine or NGUI field
    // (and per empty slot of such an array), named after the field; the game's own parts are wired by hand.
    internal static class Auto
    {
        public static T Fill<T>(T c) where T : Component
        {
            // Only public instance fields are visited, so references held in non-public fields are
            // never created here.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if (t.IsArray)
                {
                    Array a = (Array)f.GetValue(c);
                    // A null array is skipped because its length is unknown; the caller must
                    // create it first, as Build does with new UISprite[3] before calling Fill on
                    // the dealer again.
                    if (a == null || !Fillable(t.GetElementType()))
                    {
                        continue;
                    }
                    for (int i = 0; i < a.Length; i++)
                    {
                        if (a.GetValue(i) == null)
                        {
                            // Each slot's child is named after the field plus its index, so slot 2
                            // of m_sprSi becomes "m_sprSi2".
                            a.SetValue(Make(c.gameObject, f.Name + i, t.GetElementType()), i);
                        }
                    }
                }
                else if (Fillable(t) && f.GetValue(c) == null)
                {
                    // Only null fields are filled, so a second Fill on the same component keeps
                    // everything already set and creates only what is still missing.
                    f.SetValue(c, Make(c.gameObject, f.Name, t));
                }
            }
            return c;
        }

        /// <summary>
        /// Creates the named child under parent, adds T to it and then fills T's empty references
        /// with children of its own.
        /// </summary>
        public static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Fill(Child(parent, name).AddComponent<T>());
        }

        /// <summary>
        /// Types in the global namespace or in UnityEngine qualify, and GameObject always does;
        /// components from the game's own namespaces, such as Game27.Table, are left for the test
        /// to set.
        /// </summary>
        private static bool Fillable(Type t)
        {
            return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && (t.Namespace == null || t.Namespace == "UnityEngine"));
        }

        /// <summary>
        /// A Transform cannot be added with AddComponent because every GameObject already has one,
        /// so the child's own transform is returned; a GameObject field gets the child itself.
        /// </summary>
        private static object Make(GameObject parent, string name, Type t)
        {
            GameObject go = Child(parent, name);
            if (t == typeof(GameObject))
            {
                return go;
            }
            if (t == typeof(Transform))
            {
                return go.transform;
            }
            return go.AddComponent(t);
        }
    }

    // Game27 sic bo: Game27 with its hall (TablePanel) and table (Game27Main) as the scene holds them,
    // the packets on service 5027 from the server stand-in.
    public class Game27Tests : ServerTests
    {
        /// <summary>
        /// Every Send, Expect and IsJoined call below uses this id.
        /// </summary>
        private const int Service = 5027;

        /// <summary>
        /// Handles to the parts of the built scene that the tests drive and inspect.
        /// </summary>
        internal class SicBo
        {
            public Game27.Game27 root;
            public Game27.TablePanel hall;
            public Game27Main main;
            public BetArea area;
        }

        /// <summary>
        /// Returns the object rather than the component, because the prefab fields it feeds take a
        /// GameObject.
        /// </summary>
        private static GameObject Prefab<T>(GameObject parent, string name) where T : Component
        {
            return Auto.Add<T>(parent, name).gameObject;
        }

        /// <summary>
        /// Links each part both ways: the root to the hall and the table, and each of these back to
        /// the root. Every child is created under the inactive root, so nothing in it is active in
        /// the hierarchy until InHall sets the root active.
        /// </summary>
        private static SicBo Build()
        {
            SicBo s = new SicBo();
            GameObject rootGo = new GameObject("Game27");
            rootGo.SetActive(false);
            s.root = rootGo.AddComponent<Game27.Game27>();
            GameObject sounds = Child(rootGo, "Sounds");
            sounds.SetActive(false);
            // The sounds object stays inactive while its clip list and names are set, and is
            // switched back on only after that.
            s.root.m_SoundsLoader = sounds.AddComponent<Public.SoundsLoader>();
            s.root.m_SoundsLoader.AllSounds = new AudioClip[] { new AudioClip(), new AudioClip() };
            s.root.m_SoundsLoader.AllSounds[0].name = "bmg1";
            s.root.m_SoundsLoader.AllSounds[1].name = "collect";
            sounds.SetActive(true);

            // the hall: the table prefab, the grid
            s.hall = Auto.Add<Game27.TablePanel>(rootGo, "TablePanel");
            // Thirty slots; the first test expects 30 children in the hall grid and the text "3"
            // on slot 2.
            s.hall.m_Tables = new Game27.Table[30];
            s.hall.m_root = s.root;
            s.hall.m_prefabTable = Prefab<Game27.Table>(s.hall.gameObject, "TablePrefab");
            s.root.m_TablePanel = s.hall;

            // the table
            s.main = Auto.Add<Game27Main>(rootGo, "Main");
            s.main.m_Root = s.root;
            s.root.m_goMain = s.main.gameObject;
            s.root.m_Main = s.main;
            GameObject m = s.main.gameObject;

            // bet board: 50 units with their chip stacks, the chip buttons, the area colliders
            BetArea area = s.area = Auto.Add<BetArea>(m, "BetArea");
            s.main.m_BetArea = area;
            // Fifty units, one per bet id from 0 to 49. Each gets a chip stack whose chip prefab
            // is a filled UISprite child.
            for (int i = 0; i < 50; i++)
            {
                BetUnit unit = area.m_BetUnits[i] = Auto.Add<BetUnit>(area.gameObject, "unit" + i);
                unit.m_TotalChip = Auto.Add<Chip>(unit.gameObject, "chips");
                unit.m_TotalChip.m_goChip = Prefab<UISprite>(unit.m_TotalChip.gameObject, "chip");
            }
            // Ten board colliders. The bet test clicks index 3, "area2_1", to open the board it
            // then bets on.
            string[] colliders = { "area1_1", "area1_2", "area1_3", "area2_1", "area2_2", "area2_3", "area3_1", "area3_2", "area3_3", "area4" };
            for (int i = 0; i < colliders.Length; i++)
            {
                area.m_goBetAreaCollider[i] = Child(area.gameObject, colliders[i]);
            }
            area.m_ChipAnimationMag = Auto.Add<ChipAnimationMag>(area.gameObject, "ChipAnimationMag");
            GameObject fly = Prefab<UISprite>(area.m_ChipAnimationMag.gameObject, "flyChip");
            fly.AddComponent<ChipAnimation>();
            area.m_ChipAnimationMag.m_prefabChipAni = fly;
            area.m_BalanceResult = Auto.Add<BalanceResult>(area.gameObject, "BalanceResult");

            // the sub-boards: 4 areas, their chip flights, 50 own units, the chip buttons "btnChip1..6"
            MyBetArea my = area.m_MyBetArea = Auto.Add<MyBetArea>(area.gameObject, "MyBetArea");
            for (int i = 0; i < 4; i++)
            {
                my.m_MyBetAreaUnits[i] = Auto.Add<MyBetAreaUnit>(my.gameObject, "board" + (i + 1));
                // Float arrays are not filled by Auto, so the length is set by hand.
                my.m_MyBetAreaUnits[i].m_fMove = new float[3];
                my.m_chipBetAniMags[i] = Auto.Add<ChipBetAniMag>(my.gameObject, "flights" + i);
                GameObject ani = Prefab<ChipBetAni>(my.m_chipBetAniMags[i].gameObject, "flight");
                ani.GetComponent<ChipBetAni>().m_sprChip = ani.AddComponent<UISprite>();
                ani.GetComponent<ChipBetAni>().m_transChip = ani.transform;
                my.m_chipBetAniMags[i].m_prefabChipBetAni = ani;
            }
            my.m_aniBtnOK = Auto.Add<LightAndShadeAni>(my.gameObject, "OKLight");
            // m_btnOK is not assigned here, so it is the child Fill created. The handler is bound
            // by method name, so notifying that button's object reaches onClickOk.
            my.m_btnOK.onClick.Add(new EventDelegate(my, "onClickOk"));
            for (int i = 0; i < 6; i++)
            {
                // Six chip buttons, "btnChip1" to "btnChip6"; the tests use index 1 as the 500
                // chip and index 5 as the 50000 chip.
                my.m_aniBtnChips[i] = Auto.Add<Game27.ChipButtonAni>(my.gameObject, "btnChip" + (i + 1));
            }
            for (int i = 0; i < 50; i++)
            {
                MyBetUnit unit = my.m_MyBetUnits[i] = Auto.Add<MyBetUnit>(my.gameObject, "my" + i);
                unit.m_TotalChip = Auto.Add<MyChip>(unit.gameObject, "chips");
                unit.m_TotalChip.m_goChip = Prefab<UISprite>(unit.m_TotalChip.gameObject, "chip");
            }

            // m_btnConfirm also comes from Fill; confirming through it produces the [32] packet.
            s.main.m_btnConfirm.onClick.Add(new EventDelegate(s.main, "onConfirmClick"));

            // dealer: hands and dice, the sprite animations with their frames
            Dealer dealer = s.main.m_Dealer = Auto.Add<Dealer>(m, "Dealer");
            // The array is sized before the second Fill so that the three dice sprites are created
            // as m_sprSi0 to m_sprSi2.
            dealer.m_sprSi = new UISprite[3];
            Auto.Fill(dealer);
            dealer.m_sprAHandRBell = Anim(dealer.gameObject, "bell", "bell_", 3);
            dealer.m_sprAHandStart = Anim(dealer.gameObject, "start", "start_", 3);
            dealer.m_sprAHandLStick = Anim(dealer.gameObject, "handStick", "hand_", 3);
            dealer.m_sprAStick = Anim(dealer.gameObject, "stick", "stick_", 3);
            dealer.m_sprASiJump = Anim(dealer.gameObject, "jump", "jump_", 3);

            s.main.m_Message = Auto.Add<Message>(m, "Message");
            s.main.m_CountDown = Auto.Add<CountDown>(m, "CountDown");
            ResultList results = s.main.m_ResultList = Auto.Add<ResultList>(m, "ResultList");
            GameObject row = Auto.Add<ResultUnit>(results.gameObject, "ResultUnit").gameObject;
            results.m_prefabResultUnit = row;
            // A "Grid" child is added under the filled scroll view because the history test finds
            // its first row at "Grid".
            Child(results.m_ScrollViewl.gameObject, "Grid");
            PlayerList players = s.main.m_PlayerList = Auto.Add<PlayerList>(m, "PlayerList");
            PlayerUnit player = Auto.Add<PlayerUnit>(players.gameObject, "PlayerUnit");
            // m_Trans is set by hand to the row's own transform.
            player.m_Trans = player.transform;
            players.m_prefabPlayerUnit = player.gameObject;
            return s;
        }

        /// <summary>
        /// Builds a sprite animation that plays once, with frame names made from the prefix and
        /// index: prefix "bell_" and 3 frames give bell_0, bell_1 and bell_2.
        /// </summary>
        private static SpriteAnimation Anim(GameObject parent, string name, string prefix, int frames)
        {
            SpriteAnimation anim = Auto.Add<SpriteAnimation>(parent, name);
            anim.m_AniName = new string[frames];
            for (int i = 0; i < frames; i++)
            {
                anim.m_AniName[i] = prefix + i;
            }
            anim.m_nPlayTimes = 1;
            return anim;
        }

        /// <summary>
        /// Registers a disabled Loading screen as XMain's _loading and builds the message box on
        /// it, so that UIMsgBox.IsShow can report refusals.
        /// </summary>
        private static UIMsgBox Box()
        {
            GameObject loading = new GameObject("_loading");
            Public.Loading screen = loading.AddComponent<Public.Loading>();
            screen.enabled = false;
            XMain.instance._loading = screen;
            return MessageBox(loading);
        }

        // XMain on the server, the game joined (service 5027), the hall shown
        private SicBo InHall()
        {
            StartXMain();
            SolvoviaTests.Money(100000);
            // Level 50 sets the bet limit the second test relies on: 200 × 50 = 10000 per total,
            // so two 500 chips (1000) pass and a 50000 chip is refused.
            XMain.instance.lobby.basicInfo.PlayerLevel.text = "50";
            Box();
            // Build runs after XMain, money and the box exist, and activating the root is the last
            // step before waiting for the join.
            SicBo s = Build();
            s.root.gameObject.SetActive(true);
            Assert.True(RunUntil(delegate { return m_Server.IsJoined(Service); }, 3000));
            return s;
        }

        /// <summary>
        /// Encodes a bet list as one count byte, then per pair an id byte and the amount as two
        /// big-endian bytes. Bets(15, 1000) gives [1, 15, 0x03, 0xE8]. The casts keep only the low
        /// 8 bits of an id and the low 16 bits of an amount, and an odd number of arguments makes
        /// idMoney[i + 1] throw.
        /// </summary>
        private static byte[] Bets(params int[] idMoney)
        {
            List<byte> b = new List<byte>();
            b.Add((byte)(idMoney.Length / 2));
            for (int i = 0; i < idMoney.Length; i += 2)
            {
                b.Add((byte)idMoney[i]);
                b.Add((byte)(idMoney[i + 1] >> 8));
                b.Add((byte)idMoney[i + 1]);
            }
            return b.ToArray();
        }

        /// <summary>
        /// Concatenates the parts in order; the tests use it to put a packet id byte in front of a
        /// payload.
        /// </summary>
        private static byte[] Join(params byte[][] parts)
        {
            List<byte> b = new List<byte>();
            foreach (byte[] part in parts)
            {
                b.AddRange(part);
            }
            return b.ToArray();
        }

        [Fact]
        public void Hall_TableCounts_FullTableRefused_EnterShowsTable_LeaveBackToHall()
        {
            SicBo s = InHall();
            Assert.True(s.hall.gameObject.activeSelf);
            Assert.False(s.main.gameObject.activeSelf);
            Assert.Equal(30, s.hall.m_Grid.transform.childCount);
            Assert.Equal("3", s.hall.m_Tables[2].m_txtTableNo.text);

            // [120] a count a table; [25][table] one more at table 3
            byte[] counts = new byte[31];
            // Byte 0 is the packet id and bytes 1 to 30 are one count per table, so counts[3] = 4
            // is the table at index 2, shown as "3". The [25][2] packet then raises it to 5.
            counts[0] = 120;
            counts[3] = 4;
            m_Server.Send(Service, counts);
            m_Server.Send(Service, new byte[] { 25, 2 });
            Assert.True(RunUntil(delegate { return s.hall.m_Tables[2].m_txtNumber.text == "5"; }, 3000));
            // Five people shown means person sprites 0 to 4 are opaque and sprite 5 is hidden.
            Assert.Equal(1f, s.hall.m_Tables[2].m_sprPerson[4].alpha);
            Assert.Equal(0f, s.hall.m_Tables[2].m_sprPerson[5].alpha);

            // a click on table 3 asks for it: [11][2]; a full table is refused (685) and the hall stays
            s.hall.m_Tables[2].click();
            // The request carries the table's index, 2, not its displayed number.
            Assert.True(m_Server.Expect(Service, new byte[] { 11, 2 }, 3000));
            m_Server.Send(Service, new byte[] { 12 });
            Assert.True(RunUntil(delegate { return UIMsgBox.IsShow(); }, 3000));
            Assert.True(s.hall.gameObject.activeSelf);

            // joined: [11][waitBet][20 s][no bets]; the table shows its number and the countdown
            m_Server.Send(Service, new byte[] { 11, 0, 20, 0 });
            Assert.True(RunUntil(delegate { return s.main.gameObject.activeSelf; }, 3000));
            Assert.False(s.hall.gameObject.activeSelf);
            Assert.Equal("2", s.main.m_txtTableNo.text);
            Assert.Equal(GameState.waitBet, s.main.m_nState);
            Assert.True(s.main.m_btnConfirm.isEnabled);

            // leaving: [34], then the table counts bring the hall back
            s.root.onExitClick();
            Assert.True(m_Server.Expect(Service, new byte[] { 34 }, 3000));
            // The same counts packet is sent again; the wait checks that the hall is shown and the
            // table hidden.
            m_Server.Send(Service, counts);
            Assert.True(RunUntil(delegate { return s.hall.gameObject.activeSelf && !s.main.gameObject.activeSelf; }, 3000));
        }

        [Fact]
        public void Bets_SubBoardChips_OverLimitRefused_OKSends32_ConfirmedAndOthersBetsShown()
        {
            SicBo s = InHall();
            // Enters table index 0 and answers with the same join packet that AtTable uses.
            s.hall.m_Tables[0].click();
            m_Server.Send(Service, new byte[] { 11, 0, 20, 0 });
            Assert.True(RunUntil(delegate { return s.main.gameObject.activeSelf; }, 3000));
            MyBetArea my = s.area.m_MyBetArea;

            // the "small/total" board, the 500 chip, total 15 twice
            UICamera.Notify(s.area.m_goBetAreaCollider[3], "OnClick", null);
            UICamera.Notify(my.m_aniBtnChips[1].gameObject, "OnClick", null);
            UICamera.Notify(my.m_MyBetUnits[15].gameObject, "OnClick", null);
            UICamera.Notify(my.m_MyBetUnits[15].gameObject, "OnClick", null);
            // Two clicks with the 500 chip on unit 15: 2 × 500 = 1000.
            Assert.Equal("1000", s.main.m_txtSelfTotalBet.text);
            Assert.True(s.main.m_goConfirmAni.activeSelf);

            // the 50000 chip is over a total's limit (200 x level): refused with 678
            UICamera.Notify(my.m_aniBtnChips[5].gameObject, "OnClick", null);
            UICamera.Notify(my.m_MyBetUnits[15].gameObject, "OnClick", null);
            Assert.True(UIMsgBox.IsShow());
            // The refused bet leaves the running total unchanged at 1000.
            Assert.Equal("1000", s.main.m_txtSelfTotalBet.text);

            // the board's OK keeps the bets; the table's OK sends them: [32][1][15][01 F4]
            UICamera.Notify(my.m_btnOK.gameObject, "OnClick", null);
            Assert.Equal(1000, s.area.m_nSelfBets[15]);
            UICamera.Notify(s.main.m_btnConfirm.gameObject, "OnClick", null);
            // The amount 1000 is big-endian 0x03E8, so the packet matches [32] followed by
            // Bets(15, 1000).
            Assert.True(m_Server.Expect(Service, new byte[] { 32, 1, 15, 0x03, 0xE8 }, 3000));
            // After sending, the confirm button is disabled.
            Assert.False(s.main.m_btnConfirm.isEnabled);

            // accepted [33]: own bet 1000 on 15; others [22]: 1000 on big (48)
            m_Server.Send(Service, Join(new byte[] { 33 }, Bets(15, 1000)));
            m_Server.Send(Service, Join(new byte[] { 22 }, Bets(48, 1000)));
            Assert.True(RunUntil(delegate { return s.area.m_nTotalBets[48] == 1000; }, 3000));
            // The player started with 100000, so the confirmed own bet of 1000 leaves 99000.
            Assert.Equal("99000", XMain.instance.lobby.basicInfo.PlayerMoney.text);
            Assert.Equal("1000", s.main.m_txtTotalBet.text);
            Assert.Equal("c3", s.area.m_BetUnits[48].m_TotalChip.transform.Find("chip0").GetComponent<UISprite>().spriteName);
        }

        /// <summary>
        /// The same path as the start of the bet test: enter table 0, answer the join and wait for
        /// the table view.
        /// </summary>
        private SicBo AtTable()
        {
            SicBo s = InHall();
            s.hall.m_Tables[0].click();
            m_Server.Send(Service, new byte[] { 11, 0, 20, 0 });
            Assert.True(RunUntil(delegate { return s.main.gameObject.activeSelf; }, 3000));
            return s;
        }

        /// <summary>
        /// Steps the player one 1/30 s frame at a time and checks after each frame. 600 frames is
        /// 20 simulated seconds. Returns false if the condition is never met.
        /// </summary>
        private static bool Frames(Func<bool> done, int max)
        {
            for (int i = 0; i < max; i++)
            {
                Player.Frame(1f / 30f);
                if (done())
                {
                    return true;
                }
            }
            return false;
        }

        [Fact]
        public void Result_DiceShaken_SmallSix_WinsSettled_HistoryRow()
        {
            SicBo s = AtTable();
            // own bets confirmed: 1000 on small (48), 500 on the single 2 (43)
            m_Server.Send(Service, Join(new byte[] { 33 }, Bets(48, 1000, 43, 500)));
            Assert.True(RunUntil(delegate { return s.area.getSelfTotalBet() == 1500; }, 3000));

            // [27] bets close: "wait for the result"
            m_Server.Send(Service, new byte[] { 27 });
            Assert.True(RunUntil(delegate { return s.main.m_nState == GameState.waitOpen; }, 3000));
            Assert.Equal(1f, s.main.m_Message.m_sprWaitResult.alpha);

            // [28][1 2 3][win 2020]: the dealer rings, shakes, throws; then the dice and the result show
            m_Server.Send(Service, new byte[] { 28, 1, 2, 3, 0, 0, 0x07, 0xE4 });
            Assert.True(RunUntil(delegate { return s.main.m_Dealer.m_eState != Dealer.eState.eIdle; }, 3000));
            // The dealer's shake and throw run over frames, so frames are stepped until the win
            // for id 48 is set.
            Assert.True(Frames(delegate { return s.area.m_nWinItems[48] != 0; }, 600));
            Assert.StartsWith("dice_", s.main.m_Dealer.m_sprSi[0].spriteName);
            Assert.Equal("Msg_small", s.main.m_Message.m_sprResultSum.spriteName);
            Assert.Equal("Msg_6", s.main.m_Message.m_sprResultPoint1_1.spriteName);

            // winning ids: total 6 (15), pairs 1-2 (27), 1-3 (28), 2-3 (32), singles 42-44, small 48 with own bet
            List<int> won = new List<int>();
            // Collects every bet id with a positive win count, in ascending order.
            for (int i = 0; i < 50; i++)
            {
                if (s.area.m_nWinItems[i] > 0)
                {
                    won.Add(i);
                }
            }
            // The dice 1, 2 and 3 add up to 6, which is why the total id 15 is among the winners.
            Assert.Equal(new List<int> { 15, 27, 28, 32, 42, 43, 44, 48 }, won);
            Assert.Equal(2, s.area.m_nWinItems[43]);
            Assert.Equal(2, s.area.m_nWinItems[48]);

            // balance: small pays 2.02 (2020), a single 2 once pays 2 (1000); total win 3020
            Assert.Equal("2020", s.area.m_BalanceResult.m_txtWins[12].text);
            Assert.Equal("1000", s.area.m_BalanceResult.m_txtWins[11].text);
            // 2020 + 1000 = 3020.
            Assert.Equal("3020", s.main.m_txtSelfTotalWin.text);

            // history: newest row first, dice, total, "small" in orange
            ResultUnit row = s.main.m_ResultList.m_ScrollViewl.transform.Find("Grid").GetChild(0).GetComponent<ResultUnit>();
            // Reads the three dice sprite names of the newest history row.
            Assert.Equal(new[] { "si1", "si2", "si3" }, Array.ConvertAll(row.m_sprSi, x => x.spriteName));
            Assert.Equal("6", row.m_txtTotalPoint.text);
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(996), row.m_txtResult.text);
        }

        [Fact]
        public void Triple_LeopardNotSmall_SmallLoses_SheetOpensWithTheAnyTripleWin()
        {
            SicBo s = AtTable();
            // own bets confirmed: 1000 on small (48), 100 on any triple (6); bets close; [28][2 2 2][win 3500]
            m_Server.Send(Service, Join(new byte[] { 33 }, Bets(48, 1000, 6, 100)));
            m_Server.Send(Service, new byte[] { 27 });
            // The win bytes 0x00000DAC are 3500.
            m_Server.Send(Service, new byte[] { 28, 2, 2, 2, 0, 0, 0x0D, 0xAC });
            Assert.True(RunUntil(delegate { return s.main.m_nState == GameState.showResult; }, 3000));
            // Frames are stepped until the any-triple id 6 has a win.
            Assert.True(Frames(delegate { return s.area.m_nWinItems[6] != 0; }, 600));

            // a triple of 2 is the leopard, not "small 6"; small loses on it
            Assert.Equal(1f, s.main.m_Message.m_sprResultLeopard.alpha);
            Assert.Equal(0f, s.main.m_Message.m_sprResultSum.alpha);
            Assert.Equal(0, s.area.m_nWinItems[48]);

            // the balance sheet opens with the round's wins: any triple pays 35 (3500)
            Assert.True(s.area.m_BalanceResult.m_goBalanceResult.activeSelf);
            Assert.Equal("3500", s.area.m_BalanceResult.m_txtWins[1].text);
            Assert.Equal("3500", s.main.m_txtSelfTotalWin.text);
        }

        [Fact]
        public void Players_Packets30And31_OneRowEach_NoDoubles()
        {
            SicBo s = AtTable();
            PlayerList list = s.main.m_PlayerList;
            // Names are sent as UTF-16 little-endian bytes, so "Ann" takes 6 bytes after the
            // packet id.
            m_Server.Send(Service, Join(new byte[] { 30 }, System.Text.Encoding.Unicode.GetBytes("Ann")));
            m_Server.Send(Service, Join(new byte[] { 30 }, System.Text.Encoding.Unicode.GetBytes("Bob")));
            m_Server.Send(Service, Join(new byte[] { 30 }, System.Text.Encoding.Unicode.GetBytes("Ann")));
            // "Ann" is sent twice, but the wait expects only two entries, Ann and Bob.
            Assert.True(RunUntil(delegate { return list.m_dicPlayerInfos.Count == 2; }, 3000));
            Assert.Equal(2, list.m_Grid.transform.childCount);
            Assert.Equal("Ann", list.m_dicPlayerInfos["Ann"].m_txtPlayerName.text);
            // up to 6 rows no scrolling
            Assert.False(list.m_UIScrollView.enabled);

            // Packet 31 with a name removes that player, so only Bob's row stays in the grid.
            m_Server.Send(Service, Join(new byte[] { 31 }, System.Text.Encoding.Unicode.GetBytes("Ann")));
            Assert.True(RunUntil(delegate { return list.m_dicPlayerInfos.Count == 1; }, 3000));
            Assert.Equal(1, list.m_Grid.transform.childCount);
            Assert.Equal("Bob", list.m_Grid.transform.GetChild(0).GetComponent<PlayerUnit>().m_txtPlayerName.text);
        }

        [Fact]
        public void Help_TabsCenterPages_LeftWraps_BetAreaHelpShowsOnePage_CloseRemoves()
        {
            // This test builds no sic bo scene; it assembles only the help prefab.
            Player.Reset();
            // the help prefab: "Scroll View/Grid/00..02" pages ("02" with title, contents, buttons), "bg", tabs, arrows
            GameObject go = new GameObject("Game27Help");
            go.SetActive(false);
            Game27Help help = go.AddComponent<Game27Help>();
            GameObject view = Child(go, "Scroll View");
            view.AddComponent<UIPanel>();
            GameObject grid = Child(view, "Grid");
            help.grid = grid.AddComponent<UIGrid>();
            help.center = grid.AddComponent<UICenterOnChild>();
            // Pages are named "00", "01" and "02", and centeredObject.name is checked against
            // these names.
            for (int i = 0; i < 3; i++)
            {
                GameObject page = Child(grid, "0" + i);
                page.AddComponent<BoxCollider>();
                page.AddComponent<UISprite>();
                page.AddComponent<Public.GameHelpItem>();
            }
            GameObject third = grid.transform.Find("02").gameObject;
            Child(third, "title").AddComponent<UISprite>();
            Child(third, "contents");
            Child(third, "buttons");
            Child(go, "bg").AddComponent<UISprite>();
            help.tabs = new UISprite[3];
            for (int i = 0; i < 3; i++)
            {
                help.tabs[i] = Child(go, "tab" + i).AddComponent<UISprite>();
            }
            help.btnLeft = Child(go, "left");
            help.btnRight = Child(go, "right");
            help.btnClose = Child(go, "close");

            // the bet-area help page with its 8 buttons
            GameObject betHelp = Child(third, "BetAreaHelp");
            // Fill creates the bet-help children; its eight buttons, first named m_goButtons0 to
            // m_goButtons7, are renamed to "button1" to "button8".
            Game27HelpBetArea bet = Auto.Fill(betHelp.AddComponent<Game27HelpBetArea>());
            for (int i = 0; i < 8; i++)
            {
                bet.m_goButtons[i].name = "button" + (i + 1);
            }
            bet.Sounds = new AudioClip[] { new AudioClip() };
            go.SetActive(true);
            // One frame is stepped before the first checks.
            Player.Frame(1f / 30f);

            // the first page is centered; the third tab centers page 2
            Assert.Equal(new[] { "tab01", "tab00", "tab00" }, Array.ConvertAll(help.tabs, t => t.spriteName));
            UICamera.Notify(help.tabs[2].gameObject, "OnClick", null);
            Assert.Equal(new[] { "tab00", "tab00", "tab01" }, Array.ConvertAll(help.tabs, t => t.spriteName));
            Assert.Equal("02", help.center.centeredObject.name);

            // right from the last page wraps to the first; left from the first wraps to the last
            UICamera.Notify(help.btnRight, "OnClick", null);
            Assert.Equal("00", help.center.centeredObject.name);
            UICamera.Notify(help.btnLeft, "OnClick", null);
            // Left from page 0 wraps to page 2, so the third tab shows as selected again.
            Assert.Equal("tab01", help.tabs[2].spriteName);

            // the bet-area help: one of eight pages, the first by default, the clicked one after
            Assert.True(bet.m_goContents[0].activeSelf);
            UICamera.Notify(bet.m_goButtons[4], "OnClick", null);
            Assert.True(bet.m_goContents[4].activeSelf);
            Assert.False(bet.m_goContents[0].activeSelf);

            // close removes the help
            help.clickClose(help.btnClose);
            Player.Frame(1f / 30f);
            // Unity's equality treats a destroyed object as null; the frame stepped after
            // clickClose lets the deferred destroy take effect.
            Assert.True(go == null);
        }
    }
}

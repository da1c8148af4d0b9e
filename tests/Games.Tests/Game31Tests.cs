/*
 * Tests Game31 blackjack against a hand-built scene. Build assembles GameRoot with the centre, the
 * banker, four seats, chip flights and the record view. AtMachine starts XMain and enters machine
 * 5 with a 0x0B body, and Started adds a 1000 bet on the first seat and starts the round. The
 * hand, settle and record tests then send packets on 5031 and step frames with Frames or RunUntil,
 * checking the cards, labels, money and the bytes the game sends. The result list, test-mode and
 * control-bar tests build their own objects without the server.
 */
using System;
using System.Collections.Generic;
using Game31;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    // Game31 blackjack: "Game31/GameRoot" with Game31Center, the banker, the four seats,
    // the chip flights and the control bar as the scene holds them; the packets on service 5031.
    public class Game31Tests : ServerTests
    {
        /// <summary>
        /// The service number used for every Expect and Send in these tests.
        /// </summary>
        private const int Service = 5031;

        private static UISprite Spr(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UISprite>();
        }

        /// <summary>
        /// Creates a holder with sprites Chip1..count; the seats use stacks of 5, 7, 9 and 10.
        /// </summary>
        private static void Chips(GameObject parent, string name, int count)
        {
            GameObject go = Child(parent, name);
            for (int i = 1; i <= count; i++)
            {
                Spr(go, "Chip" + i);
            }
        }

        // a hand's cards "Cards/Card1..8" with their open anims, its send and win points, its labels
        private static void Hand(GameObject go)
        {
            // Card1..Card8 must exist before Seat and Build look them up by path to link their
            // anims.
            GameObject cards = Child(go, "Cards");
            for (int i = 1; i <= 8; i++)
            {
                GameObject card = Child(cards, "Card" + i);
                card.AddComponent<UISprite>();
                Game31CardAnim anim = card.AddComponent<Game31CardAnim>();
                anim.Speed = 30f;
            }
            Child(go, "SendPoint");
            Child(go, "WinPoint");
            // The label component is filled only after the cards, SendPoint and WinPoint exist
            // under the hand.
            Auto.Fill(go.AddComponent<Game31LabelShow>());
        }

        private static Game31PlayerState Seat(GameObject panel, int n)
        {
            // Seats are named Player01..Player04, so n runs from 1 to 4.
            GameObject go = Child(panel, "Player0" + n);
            Hand(go);
            Game31PlayerState seat = go.AddComponent<Game31PlayerState>();
            seat.StateView = Spr(go, "StateView");
            Auto.Fill(seat);
            seat.m_Distance = new Distance();
            go.AddComponent<Game31CardGroupAnim>().m_Distance = new Distance();
            // Each seat has two bet zones with a sprite, a button and a circle anim; the tests bet
            // on PlayBg.
            foreach (string zone in new[] { "PlayBg", "PlayBgPair" })
            {
                GameObject z = Child(go, zone);
                z.AddComponent<UISprite>();
                z.AddComponent<UIButton>();
                Auto.Fill(z.AddComponent<Game31PlayerCircleBGAnim>());
            }
            Chips(go, "NormalChips", 10);
            Chips(go, "N_WinChips", 10);
            Chips(go, "PairChips", 5);
            Chips(go, "P_WinChips", 10);
            // Card anims get their seat only after the Game31PlayerState exists; the banker's
            // cards get Parent_Banker instead.
            for (int i = 1; i <= 8; i++)
            {
                go.transform.Find("Cards/Card" + i).GetComponent<Game31CardAnim>().Parent_Player = seat;
            }
            // Only seat 1 gets the insurance stacks of 7 and 9 chips and their anim.
            if (n == 1)
            {
                Chips(go, "InsurChips", 7);
                Chips(go, "I_WinChips", 9);
                Game31InsurChipsAnim insur = go.AddComponent<Game31InsurChipsAnim>();
                insur.m_goInsurChips = go.transform.Find("InsurChips").gameObject;
                insur.m_goWinChips = go.transform.Find("I_WinChips").gameObject;
            }
            return seat;
        }

        private static GameObject Buttons(GameObject parent, string name, params string[] buttons)
        {
            GameObject go = Child(parent, name);
            foreach (string b in buttons)
            {
                Button(go, b);
            }
            return go;
        }

        // "Game31" (inactive, woken by the caller) with its GameRoot, sounds and panel
        private static Game31Center Build(GameObject game, bool testMode)
        {
            GameObject rootGo = Child(game, "GameRoot");
            GameObject panel = Child(rootGo, "GamePanel");

            GameObject sounds = Child(game, "Sounds");
            Game31SoundMgr mgr = sounds.AddComponent<Game31SoundMgr>();
            // Sixty clips, none left null.
            mgr.Sounds = new AudioClip[60];
            for (int i = 0; i < mgr.Sounds.Length; i++)
            {
                mgr.Sounds[i] = new AudioClip();
            }

            Game31Center center = rootGo.AddComponent<Game31Center>();
            // Build expects the caller's "Game31" to be inactive. Unity runs a component's Awake
            // only once its object becomes active, so every field set here, test mode included, is
            // in place by then.
            center.m_bIsTestMode = testMode;
            center.m_CursorObject = Spr(panel, "Cursor").gameObject;
            // Four chip buttons worth 1000, 5000, 10000 and 50000, which OnBetClick receives as
            // the chip choice.
            GameObject board = Buttons(panel, "BetArea", "btn1000", "btn5000", "btn10000", "btn50000");
            center.m_BetArea = board.AddComponent<Common.Game31CoinAnim>();
            center.m_PanelMove = Child(panel, "PanelMove").AddComponent<Common.Game31PanelMove>();
            center.MessageBox = Child(panel, "MessageBox");
            Spr(center.MessageBox, "MessageLabel");
            // These are the five choices of a hand; the hand test checks that Double, Separate,
            // GetOne and Stop are enabled for two fives.
            center.NextStepBtn = Buttons(panel, "NextStepBtn", "Capitulate", "Double", "GetOne", "Stop", "Separate");
            center.Bet = Buttons(panel, "Bet", "ClearBet", "StartGame", "KeepBet");
            center.m_Jackpot = Child(panel, "Jackpot");
            center.StraightFlush = Child(panel, "StraightFlush").AddComponent<UILabel>();
            center.ThreeofSeven = Child(panel, "ThreeofSeven").AddComponent<UILabel>();

            GameObject banker = Child(panel, "Banker");
            Hand(banker);
            center.BankerState_m = banker.AddComponent<Game31BankerState>();
            for (int i = 1; i <= 8; i++)
            {
                banker.transform.Find("Cards/Card" + i).GetComponent<Game31CardAnim>().Parent_Banker = center.BankerState_m;
            }
            // PlayerState[0..3] hold Player01..Player04, and the tests play on PlayerState[0].
            for (int n = 1; n <= 4; n++)
            {
                center.PlayerState[n - 1] = Seat(panel, n);
            }
            GameObject moves = Child(panel, "MoveChips");
            // Twenty flying chips, each with RunTime 10, serve the chip flights.
            for (int i = 0; i < 20; i++)
            {
                GameObject chip = Child(moves, "moveChip_" + i);
                chip.AddComponent<UISprite>();
                Game31ChipsAnim_Unit unit = chip.AddComponent<Game31ChipsAnim_Unit>();
                unit.m_Distance = new Distance();
                unit.RunTime = 10;
            }
            moves.AddComponent<Game31ChipsAnim>();

            // the record: two columns "1".."20"
            GameObject record = Child(panel, "RecordView");
            Game31RecordView view = record.AddComponent<Game31RecordView>();
            view.m_Self = record;
            // B shows the banker's point and P shows the player's result, in rows "1".."20".
            view.TxTArray_B = Child(record, "B");
            view.TxTArray_P = Child(record, "P");
            for (int i = 1; i <= 20; i++)
            {
                Child(view.TxTArray_B, i.ToString()).AddComponent<UILabel>();
                Child(view.TxTArray_P, i.ToString()).AddComponent<UILabel>();
            }
            view.m_ScrollViewl = Child(record, "ScrollView").AddComponent<UIScrollView>();
            view.m_SpeUIScrollBar = Child(record, "ScrollBar").AddComponent<UIScrollBar>();
            center.RecordView = view;

            // The control is added last, on GameRoot.
            center.m_GameControl = TableScene.Control(rootGo);
            return center;
        }

        private static UIMsgBox Box()
        {
            // The loading screen is disabled and handed to XMain.instance, so XMain must already
            // be started, as AtMachine does.
            GameObject loading = new GameObject("_loading");
            Public.Loading screen = loading.AddComponent<Public.Loading>();
            screen.enabled = false;
            XMain.instance._loading = screen;
            return MessageBox(loading);
        }

        private static bool Frames(Func<bool> done, int max)
        {
            // Each step runs one 1/30 s frame and checks done after it. It returns true on the
            // first frame that satisfies done; with a done that is always false it simply runs max
            // frames and returns false.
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

        // XMain on the server, "Game31" as the session frame's root: its service joined, machine 5 entered by the server's
        // 0x0B, which the game's own handler reads as its record (11): [0B][machine 5][777 pool][straight-flush pool][20 records]
        private Game31Center AtMachine(int money, byte[] enter = null)
        {
            StartXMain();
            SolvoviaTests.Money(money);
            Box();
            if (enter == null)
            {
                // A default body is 31 bytes: 1 type, 2 machine, 8 pool bytes and 20 records. Only
                // the type is set, so both pools are 0 and every record is blank.
                enter = new byte[31];
                enter[0] = 0x0B;
            }
            // Byte 2 is overwritten even in a body the caller passes, so every test sits at
            // machine 5.
            enter[2] = 5;
            Game31Center center = EnterGame(31, delegate (GameObject game) { return Build(game, false); }, enter);
            // This waits up to 20 frames for the panel to stop moving, without failing if it
            // doesn't.
            Frames(delegate { return center.m_PanelMove.IsAnimOver(); }, 20);
            return center;
        }

        private static GameObject Find(Component c, string path)
        {
            return c.transform.Find(path).gameObject;
        }

        [Fact]
        public void Enter_Chip1000OnNormal_SecondOverMoneyRefused_StartSends20()
        {
            Game31Center center = AtMachine(1500);
            Assert.Equal(5, center.m_GameControl.machineNo);

            // chip 1000 on the normal zone; a second is more than the money (32)
            center.OnBetClick(Find(center.m_BetArea, "btn1000"));
            // The first chip of 1000 fits into 1500 money.
            center.OnBetClick(Find(center.PlayerState[0], "PlayBg"));
            Assert.Equal(1000, center.m_GameControl.totalBetValue);
            Assert.False(UIMsgBox.IsShow());
            // A second 1000 would make 2000, which is more than 1500, so a message box shows and
            // the total stays 1000.
            center.OnBetClick(Find(center.PlayerState[0], "PlayBg"));
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(1000, center.m_GameControl.totalBetValue);

            // the chips land: the zone shows 1000
            Frames(delegate { return false; }, 30);
            // After 30 frames the chips have landed and the normal zone's total reads 1000.
            Assert.Equal("1000", center.PlayerState[0].GetComponent<Game31LabelShow>().BetTotal_Normal.text);

            // start: [20][normal/1000][pair/1000] once the panel has moved
            center.OnButtonClick(Find(center.Bet.GetComponent<Transform>(), "StartGame"));
            Frames(delegate { return false; }, 30);
            // The start packet is [20], then the normal bet / 1000 = 1, then the pair bet / 1000 =
            // 0.
            Assert.True(m_Server.Expect(Service, new byte[] { 20, 1, 0 }, 3000));
        }

        private Game31Center Started()
        {
            // Betting 1000 from 100000 leaves 99000, which the hand packet then reports.
            Game31Center center = AtMachine(100000);
            center.OnBetClick(Find(center.m_BetArea, "btn1000"));
            center.OnBetClick(Find(center.PlayerState[0], "PlayBg"));
            Frames(delegate { return false; }, 30);
            center.OnButtonClick(Find(center.Bet.GetComponent<Transform>(), "StartGame"));
            Frames(delegate { return false; }, 30);
            Assert.True(m_Server.Expect(Service, new byte[] { 20, 1, 0 }, 3000));
            return center;
        }

        private static UIButton Btn(Game31Center center, string name)
        {
            return center.NextStepBtn.transform.Find(name).GetComponent<UIButton>();
        }

        [Fact]
        public void Hand_Packet31_CardsFlyAndOpen_Total10_ChoicesOffered_HitSends21()
        {
            Game31Center center = Started();

            // [31][5 and 5][banker J][normal 1][pair 0][money 99000]
            m_Server.Send(Service, new byte[] { 31, 17, 18, 41, 1, 0, 0, 1, 0x82, 0xB8 });
            // The packet reads 31, cards 17 and 18, banker card 41, normal 1, pair 0, then the
            // money 0,1,0x82,0xB8 = 65536 + 33280 + 184 = 99000. The wait ends once the next-step
            // buttons appear.
            Assert.True(RunUntil(delegate { return center.NextStepBtn.activeSelf; }, 5000));
            Transform cards = center.PlayerState[0].transform.Find("Cards");
            Assert.Equal("17", cards.Find("Card1").GetComponent<UISprite>().spriteName);
            Assert.Equal("18", cards.Find("Card2").GetComponent<UISprite>().spriteName);
            // The two fives total 10, and that total allows both double and split.
            Assert.Equal("10", center.PlayerState[0].GetComponent<Game31LabelShow>().CardNumTotal.text);
            Assert.Equal("41", center.BankerState_m.transform.Find("Cards/Card1").GetComponent<UISprite>().spriteName);
            Assert.Equal("99000", XMain.instance.lobby.basicInfo.PlayerMoney.text);

            // ten: double; two fives: split; hit and stand
            Assert.True(Btn(center, "Double").isEnabled);
            Assert.True(Btn(center, "Separate").isEnabled);
            Assert.True(Btn(center, "GetOne").isEnabled);
            Assert.True(Btn(center, "Stop").isEnabled);

            // hit: [21][hand 1]
            center.OnButtonClick(Btn(center, "GetOne").gameObject);
            Assert.True(m_Server.Expect(Service, new byte[] { 21, 1 }, 3000));
            // After a hit the buttons hide until the next packet.
            Assert.False(center.NextStepBtn.activeSelf);
        }

        [Fact]
        public void Settle_StandOn10_BankerDrawsAndBusts_Pays2x()
        {
            Game31Center center = Started();
            m_Server.Send(Service, new byte[] { 31, 17, 18, 41, 1, 0, 0, 1, 0x82, 0xB8 });
            Assert.True(RunUntil(delegate { return center.NextStepBtn.activeSelf; }, 5000));

            // stand: [22][hand 1]
            center.OnButtonClick(Btn(center, "Stop").gameObject);
            // Stop sends [22] with hand 1.
            Assert.True(m_Server.Expect(Service, new byte[] { 22, 1 }, 3000));

            // [39][record: player won, banker 26][money 101000][-][banker 6, K]: J 6 K = 26, bust
            m_Server.Send(Service, new byte[] { 39, (1 << 5) | 26, 0, 1, 0x8A, 0x88, 0, 21, 49 });
            // The record byte is (1 << 5) | 26 = 58, result 1 and banker 26. The money
            // 0,1,0x8A,0x88 is 65536 + 35328 + 136 = 101000, followed by a 0 and the banker's new
            // cards 21 and 49.
            Assert.True(RunUntil(delegate { return center.m_GameControl.scoreValue > 0; }, 8000));
            // The win is 2000, twice the 1000 bet, and 99000 + 2000 = 101000.
            Assert.Equal(2000, center.m_GameControl.scoreValue);
            Assert.Equal("49", center.BankerState_m.transform.Find("Cards/Card3").GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void Record_Packet11_PoolsAndTwentyRows_ColoursByResult_ZeroBlank()
        {
            // the enter body [11][machine][777 pool 551528][straight-flush pool 1123730][20 records]
            byte[] data = new byte[31];
            data[0] = 11;
            // The pools are big-endian: 0x086A68 = 551528 and 0x112592 = 1123730.
            byte[] pools = { 0, 0x08, 0x6A, 0x68, 0, 0x11, 0x25, 0x92 };
            // The pools take bytes 3..10, after the type and the machine; the 20 records start at
            // byte 11.
            Array.Copy(pools, 0, data, 3, 8);
            // Each record keeps its result code in bits 5..7 and the banker's point in bits 0..4.
            // 0x80 is code 4 with point 0, and 0 means no round.
            data[11] = (2 << 5) | 23;   // banker 23 (bust), no result
            data[12] = 0x80;            // blackjack
            data[13] = (1 << 5) | 18;   // banker 18, result 1
            data[14] = 0;               // no round
            Game31Center center = AtMachine(100000, data);
            Game31RecordView view = center.RecordView;
            Assert.Equal("551528", center.ThreeofSeven.text);
            Assert.Equal("1123730", center.StraightFlush.text);

            UILabel b1 = view.TxTArray_B.transform.Find("1").GetComponent<UILabel>();
            UILabel p1 = view.TxTArray_P.transform.Find("1").GetComponent<UILabel>();
            // Code 2 puts the point 23 in B in the colour (1, 0.6078, 0.2549) and a "-" in P.
            Assert.Equal("23", b1.text);
            Assert.Equal(new Color(1f, 0.6078f, 0.2549f), b1.color);
            Assert.Equal("-", p1.text);
            // The 0x80 record shows "BlackJack" in B instead of a point.
            Assert.Equal("BlackJack", view.TxTArray_B.transform.Find("2").GetComponent<UILabel>().text);
            UILabel p3 = view.TxTArray_P.transform.Find("3").GetComponent<UILabel>();
            // Code 1 shows system message 25474 in P in red, with the point 18 in B.
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(25474), p3.text);
            Assert.Equal(new Color(1f, 0f, 0f), p3.color);
            Assert.Equal("18", view.TxTArray_B.transform.Find("3").GetComponent<UILabel>().text);
            // A zero record leaves both rows blank.
            Assert.Equal(string.Empty, view.TxTArray_B.transform.Find("4").GetComponent<UILabel>().text);
            Assert.Equal(string.Empty, view.TxTArray_P.transform.Find("4").GetComponent<UILabel>().text);
        }

        [Fact]
        public void ResultList_NewestFirst_ColouredByCode_TwentyKept()
        {
            Player.Reset();
            GameObject root = new GameObject("Game31");
            Game31ResultList list = Auto.Add<Game31ResultList>(root, "ResultList");
            list.m_prefabResultUnit = Auto.Add<Game31ResultUnit>(root, "ResultUnit").gameObject;
            Child(list.m_ScrollViewl.gameObject, "Grid");
            // init fills the grid with 20 units before any add.
            list.init();
            Transform grid = list.m_ScrollViewl.transform.Find("Grid");
            Assert.Equal(20, grid.childCount);

            list.add(12, 1);
            list.add(18, 2);
            Game31ResultUnit first = grid.GetChild(0).GetComponent<Game31ResultUnit>();
            Game31ResultUnit second = grid.GetChild(1).GetComponent<Game31ResultUnit>();
            // add puts the newest round at child 0. Code 2 shows "豹子" in red, code 1 shows "大" in
            // green, and the third unit stays blank.
            Assert.Equal("18", first.m_txtDealerPoint.text);
            Assert.Equal("豹子", first.m_txtPlayerResult.text);
            Assert.Equal((Color)new Color32(255, 0, 0, 255), first.m_txtPlayerResult.color);
            Assert.Equal("12", second.m_txtDealerPoint.text);
            Assert.Equal("大", second.m_txtPlayerResult.text);
            Assert.Equal((Color)new Color32(0, 255, 0, 255), second.m_txtPlayerResult.color);
            Assert.Equal(string.Empty, grid.GetChild(2).GetComponent<Game31ResultUnit>().m_txtDealerPoint.text);

            // the 21st round pushes the oldest out
            for (int i = 0; i < 19; i++)
            {
                // Two adds plus 19 more make 21, so the first round (12) drops out.
                list.add(5, 0);
            }
            // The second round (18) has moved down to the last of the 20 units, and the newest
            // code 0 reads "小".
            Assert.Equal("18", grid.GetChild(19).GetComponent<Game31ResultUnit>().m_txtDealerPoint.text);
            Assert.Equal("小", grid.GetChild(0).GetComponent<Game31ResultUnit>().m_txtPlayerResult.text);
        }

        [Fact]
        public void TestMode_PickPreset3_StartsOfflineWithItsCannedHand()
        {
            Player.Reset();
            GameObject game = new GameObject("Game31");
            // The game object starts inactive so that Build's fields are set before its components
            // wake.
            game.SetActive(false);
            Game31Center center = Build(game, true);
            game.SetActive(true);
            GameObject test = new GameObject("TestMod");
            test.SetActive(false);
            Game31TestModData mod = Auto.Fill(test.AddComponent<Game31TestModData>());
            // GameCenter is the "Game31" object, the parent of GameRoot, which activating TestMod
            // hides.
            mod.GameCenter = center.transform.parent.gameObject;
            test.SetActive(true);
            Assert.False(mod.GameCenter.activeSelf);
            // The preset selector starts at 6.
            Assert.Equal("6", mod.uDefaultState.text);

            // three to the right from preset 6 wraps to 3; "GameState" loads it
            GameObject right = Child(test, "Right_State");
            for (int i = 0; i < 3; i++)
            {
                // Three steps right from 6 end at 3, so the selector wraps past its last preset.
                mod.SetState(right);
            }
            Assert.Equal("3", mod.uDefaultState.text);
            mod.SetState(Child(test, "Setting_GameState"));
            // Loading preset 3 yields this canned first packet, whose cards 25 and 26 are the ones
            // the later asserts check.
            Assert.Equal(new byte[] { 31, 25, 26, 2, 1, 1, 0, 118, 114, 148 }, mod.GetFirstStartGame());

            // "GameStart" shows the game: machine 123, the canned record
            mod.SetState(Child(test, "Setting_GameStart"));
            Assert.True(mod.GameCenter.activeSelf);
            // Two frames are enough for the canned enter to set machine 123.
            Frames(delegate { return false; }, 2);
            Assert.Equal(123, center.m_GameControl.machineNo);

            // a bet and Start deal preset 3 without the server: player 7 and 7
            center.OnBetClick(Find(center.m_BetArea, "btn1000"));
            center.OnBetClick(Find(center.PlayerState[0], "PlayBg"));
            Frames(delegate { return false; }, 30);
            center.OnButtonClick(Find(center.Bet.GetComponent<Transform>(), "StartGame"));
            Transform cards = center.PlayerState[0].transform.Find("Cards");
            // No server reply is awaited: preset 3's cards reach the seat within 600 frames, 25
            // first and then 26.
            Assert.True(Frames(delegate { return cards.Find("Card2").GetComponent<UISprite>().spriteName == "26"; }, 600));
            Assert.Equal("25", cards.Find("Card1").GetComponent<UISprite>().spriteName);
            // The seat's total reads 14 for the two sevens.
            Assert.True(Frames(delegate { return center.PlayerState[0].GetComponent<Game31LabelShow>().CardNumTotal.text == "14"; }, 300));
        }

        [Fact]
        public void ControlBar_TestMode_BetStepsToTheMax_ScoreRunsDownToZero()
        {
            Player.Reset();
            // the bar: "LabelSet" labels, "AutoBet", "BtnStart", "BtnBet", the bet label prefab
            GameObject go = new GameObject("Game31Control");
            // Like Build, the bar is assembled while inactive and woken only once all its children
            // exist.
            go.SetActive(false);
            Game31CGameControlMgr bar = go.AddComponent<Game31CGameControlMgr>();
            GameObject labels = Child(go, "LabelSet");
            foreach (string name in new[] { "txtScore", "txtMachine", "txtWayTitle", "txtWay" })
            {
                Child(labels, name).AddComponent<UILabel>();
            }
            GameObject autoGo = Child(go, "AutoBet");
            Public.AutoBet auto = autoGo.AddComponent<Public.AutoBet>();
            auto.panelAutoBet = Child(autoGo, "Panel");
            auto.panelAutoBet.AddComponent<UISprite>();
            auto.btnAdd = Child(autoGo, "Add");
            auto.btnMinus = Child(autoGo, "Minus");
            auto.btnAutoBet = Button(autoGo, "Auto");
            auto.autoNumber = Child(autoGo, "Number").AddComponent<UIInput>();
            auto.autoNumber.value = "0";
            auto.autoBetLabel = Child(autoGo, "Label").AddComponent<UILabel>();
            auto.m_btnTurbo = Button(autoGo, "Turbo");
            auto.m_spTurboBox = Child(autoGo, "TurboBox").AddComponent<UISprite>();
            Button(go, "BtnStart");
            Button(go, "BtnBet");
            bar.m_objLabelBet = Child(go, "LabelBet");
            bar.m_objLabelBet.AddComponent<UILabel>();
            go.SetActive(true);

            // init takes 31, the total-bet text type and true; initBtnBet then sets the bet unit
            // to 100, with 3 as the maximum in units.
            bar.init(31, Public.TextBetType.TextBetType_TotalBet, true);
            bar.initBtnBet(100, 3, 5);
            bar.setMachineNo(7);
            // setMachineNo writes the machine number into txtMachine.
            Assert.Equal("7", bar.m_txtMachineNo.text);

            // each press adds the unit; past the max (3 units) the total stays
            for (int i = 0; i < 4; i++)
            {
                bar.playSoundBet();
            }
            // Four presses at 100 stop at the maximum of 3 units: 100, 200, 300, 300.
            Assert.Equal(300, bar.getTotalBet());

            // the score runs down to 0, then onRunEnd
            bool ended = false;
            bar.onRunEnd = delegate { ended = true; };
            // runScore counts the score of 50 down to 0 and then calls onRunEnd.
            bar.setScore(50);
            bar.runScore();
            // The run has to end within 300 frames, leaving "0" in txtScore.
            Assert.True(Frames(delegate { return ended; }, 300));
            Assert.Equal("0", bar.m_txtScore.text);
        }
    }
}

using System.Text;
using Game03;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.TableScene;

namespace Games.Tests
{
    // Game03 fruit machine: Game03Center at "Game03/GameRoot" with its FruitMachine, control
    // panel, bonus panel and sounds as the scene holds them; bytes go to the server stand-in on service 5003.
    public class Game03Tests : ServerTests
    {
        /// <summary>
        /// Returns the new sprite so that callers can keep it, as the bonus number's digit array
        /// does.
        /// </summary>
        private static UISprite Sprite(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UISprite>();
        }

        private static UILabel Label(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UILabel>();
        }

        // the game's "Game03" (under the session frame's root, if given) with its GameRoot
        private static Game03Center Center(bool serverMode, GameObject parent = null)
        {
            // With a parent, which is the session frame's root in EnterGame, the game sits under
            // it; without one, a standalone root serves tests that use no server.
            GameObject game = parent == null ? new GameObject("Game03") : Child(parent, "Game03");
            // Unity does not run Awake on components of an inactive object, so nothing wakes
            // before its children and fields below are set; activation comes at the end.
            game.SetActive(false);
            GameObject root = Child(game, "GameRoot");
            Game03Center center = root.AddComponent<Game03Center>();
            center.m_bIsServerMode = serverMode;
            center.m_bShowDebug = false;
            SoundManager sounds = Child(root, "SoundManager").AddComponent<SoundManager>();
            sounds.AllSounds = Sounds(16);

            GameObject machineGo = Child(root, "FruitMachine");
            FruitMachine machine = machineGo.AddComponent<FruitMachine>();
            // Nine units fill m_FruitUnits 0 to 8, each with the children the machine looks up;
            // the reel test reads each unit's CurrentIcon sprite.
            for (int i = 0; i < 9; i++)
            {
                GameObject unit = Child(machineGo, "Unit" + i);
                Sprite(unit, "CurrentIcon");
                Sprite(unit, "NextIcon");
                Sprite(unit, "BackLight");
                GameObject effect = Child(unit, "BackLightEffect");
                effect.AddComponent<UISprite>();
                effect.AddComponent<TweenAlpha>();
                Sprite(unit, "Star");
                machine.m_FruitUnits[i] = unit.AddComponent<FruitUnit>();
            }

            GameObject panel = Control(root, "GameControlPanel").gameObject;
            History(panel, "HistoricalInfo");
            GameObject buttons = Child(panel, "Buttons");
            // Hold buttons are numbered from 1; the round test waits for btnHold1 to be enabled as
            // the sign that the result has been taken.
            for (int i = 1; i <= 3; i++)
            {
                Child(buttons, "btnHold" + i).AddComponent<UIButton>();
            }
            GameObject labels = Child(panel, "LabelSet");
            foreach (string name in new[] { "txtLogoBounty", "txtBellTimes", "txtBellBounty", "txtCherryTimes", "txtCherryBounty" })
            {
                Label(labels, name);
            }
            // Corner bet labels txtConnerBet0 to 7; after one bet the round test expects
            // txtConnerBet7 to read "1".
            GameObject corners = Child(labels, "txtConnerBets");
            for (int i = 0; i < 8; i++)
            {
                Label(corners, "txtConnerBet" + i);
            }
            GameObject tips = Child(panel, "HoldTips");
            for (int i = 1; i <= 3; i++)
            {
                GameObject tip = Child(tips, "HoldTip" + i);
                tip.AddComponent<UISprite>();
                tip.AddComponent<HoldTipAni>().m_sSprName = new[] { "hold1", "hold2" };
            }
            GameObject lines = Child(panel, "Lines");
            // Line0 to Line7 are zero-based, so the result's lines "13" light Line0 and Line2 in
            // the round test.
            for (int i = 0; i < 8; i++)
            {
                Sprite(lines, "Line" + i);
            }

            GameObject bonusGo = Child(root, "BonusPanel");
            Game03.BonusPanel bonus = bonusGo.AddComponent<Game03.BonusPanel>();
            bonus.m_goX = Child(bonusGo, "X");
            bonus.m_goW = Child(bonusGo, "W");
            bonus.m_goLogo = Child(bonusGo, "Logo");
            foreach (GameObject style in new[] { bonus.m_goX, bonus.m_goW, bonus.m_goLogo })
            {
                Sprite(style, "Word_1");
            }
            GameObject number = Child(bonusGo, "Number");
            bonus.m_imgNumber = number.AddComponent<ImageNumber>();
            // Five digit sprites are handed to ImageNumber in this order.
            bonus.m_imgNumber.m_sprDigits = new[] { Sprite(number, "d0"), Sprite(number, "d1"), Sprite(number, "d2"), Sprite(number, "d3"), Sprite(number, "d4") };
            bonus.m_widBonusPanel = bonusGo.AddComponent<UIWidget>();
            bonus.m_taBonusPanel = bonusGo.AddComponent<TweenAlpha>();
            bonus.m_aniBonusLayer = bonusGo.AddComponent<Animation>();
            bonus.m_goPsLight = Child(bonusGo, "PsLight");
            bonus.m_goPsCoin = Child(bonusGo, "PsCoin");

            // Activation wakes every component with its references already in place, and one 0.03
            // s frame lets start-up code run before the center is returned.
            game.SetActive(true);
            Player.Frame(0.03f);
            return center;
        }

        /// <summary>
        /// Paths are relative to GameRoot, for example "GameControlPanel/Lines/Line0".
        /// </summary>
        private static Transform Find(Game03Center center, string path)
        {
            return center.transform.Find(path);
        }

        [Fact]
        public void BetSpinStop_OverTheLevelLimitRefused_ResultLightsLinesAndSettles()
        {
            StartXMain();
            MessageBox();
            TableScene.Lobby(1000, 1);
            // entered by the server's 0x0B: machine 9, logo bounty 5000, bell 1 time, cherry 2 times, bell bounty 300,
            // cherry bounty 200, 9 icons
            Game03Center center = EnterGame(3, delegate (GameObject root) { return Center(true, root); },
                new byte[] { 0x0B, 0, 9, 0, 0, 19, 136, 1, 2, 0, 1, 44, 0, 200, 1, 2, 3, 4, 5, 6, 7, 8, 1 });
            // Multi-byte values in the enter data are big-endian: 0, 9 gives machine 9, and 19,
            // 136 gives 19 × 256 + 136 = 5000, shown as the logo bounty text.
            Assert.Equal(9, center.GetComponentInChildren<Public.CGameControlMgr>().machineNo);
            Assert.Equal("5000", Find(center, "GameControlPanel/LabelSet/txtLogoBounty").GetComponent<UILabel>().text);

            // A GameObject named BtnBet is enough, since OnButtonClick is given the clicked
            // object; one bet makes the total 80.
            center.OnButtonClick(new GameObject("BtnBet"));
            Public.CGameControlMgr control = center.GetComponentInChildren<Public.CGameControlMgr>();
            Assert.Equal(80, control.totalBetValue);
            Assert.Equal("1", Find(center, "GameControlPanel/LabelSet/txtConnerBets/txtConnerBet7").GetComponent<UILabel>().text);
            // level 1 bets at most 80: the second bet is refused with a message
            center.OnButtonClick(new GameObject("BtnBet"));
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(80, control.totalBetValue);

            // The bet goes out as 20 followed by 80 in two bytes, and the purse drops at once from
            // 1000 to 920.
            center.OnButtonClick(new GameObject("BtnStart"));
            Assert.True(m_Server.Expect(5003, new byte[] { 20, 0, 80 }, 3000));
            Assert.Equal(920, global::Lobby.BasicInfo.Money);

            // result: final money 960, bounties, then the mission "reels-lines-score" in UTF-16
            byte[] head = { 20, 0, 0, 3, 192, 0, 0, 19, 136, 0, 1, 44, 0, 200, 1, 2 };
            // Encoding.Unicode is UTF-16 little-endian, two bytes per character, appended right
            // after the fixed head.
            byte[] code = Encoding.Unicode.GetBytes("1123456789-13-40");
            byte[] body = new byte[head.Length + code.Length];
            head.CopyTo(body, 0);
            code.CopyTo(body, head.Length);
            m_Server.Send(5003, body);
            UIButton hold1 = Find(center, "GameControlPanel/Buttons/btnHold1").GetComponent<UIButton>();
            // hold1 turning enabled shows that the reels are spinning with the result in hand, so
            // the second BtnStart below means stop rather than start.
            Assert.True(RunUntil(delegate { return hold1.isEnabled; }, 3000));
            // stop all: the reels stop, lines 1 and 3 light, the score shows 40
            center.OnButtonClick(new GameObject("BtnStart"));
            UISprite line0 = Find(center, "GameControlPanel/Lines/Line0").GetComponent<UISprite>();
            Assert.True(RunUntil(delegate { return line0.alpha == 1f; }, 5000));
            Assert.Equal(1f, Find(center, "GameControlPanel/Lines/Line2").GetComponent<UISprite>().alpha);
            Assert.Equal(0f, Find(center, "GameControlPanel/Lines/Line1").GetComponent<UISprite>().alpha);
            Assert.Equal(40, control.scoreValue);
            // After the score is paid the scene returns to IDLE, and the purse holds 920 + 40 =
            // 960, equal to the result's money.
            Assert.True(RunUntil(delegate { return center.m_GameScene == Game03Center.GAME_SCENE.IDLE; }, 10000));
            Assert.Equal(960, global::Lobby.BasicInfo.Money);
            Assert.Equal("40", Find(center, "GameControlPanel/HistoricalInfo/Score/txtScore0").GetComponent<UILabel>().text);
        }

        [Fact]
        public void ReelCells_ScrollAndStopOnTheResult_ColumnByColumn()
        {
            // Built without a server or EnterGame, so the mission fields the machine reads at the
            // end are set by hand.
            Game03Center center = Center(false);
            center.m_NowMission.m_sLineResult = string.Empty;
            center.m_NowMission.m_sGetScore = "0";
            FruitMachine machine = center.GetComponentInChildren<FruitMachine>();
            // The start comes first, then the result; each column stops in turn and the last stop
            // moves the mission to SHOW.
            machine.SetBarCommonStart();
            machine.SetBarCommonResult("1123456789");
            // all nine stopped: the machine hands over to the center's ShowLine
            Assert.True(RunUntil(delegate { return center.m_NowMission.m_Scene == MissionObj.MISSION_SCENE.SHOW; }, 15000));
            // units 0,1,2 hold code places 1,4,7; units 3,4,5 places 2,5,8; units 6,7,8 places 3,6,9
            string[] expected = { "1", "4", "7", "2", "5", "8", "3", "6", "9" };
            for (int i = 0; i < 9; i++)
            {
                Assert.Equal("fr" + expected[i], machine.m_FruitUnits[i].transform.Find("CurrentIcon").GetComponent<UISprite>().spriteName);
            }
        }

        [Fact]
        public void DemoTutorial_OkMovesTheTip_BetBeforeItsStepIgnored()
        {
            GameObject main = new GameObject("XMain");
            main.SetActive(false);
            XMain.instance = main.AddComponent<XMain>();
            XMain.isDestroy = false;
            XMain.instance.stage = XMain.MainStage.StageGame;
            // The box is kept so that its OK button can be passed to clickMsgOK.
            UIMsgBox box = MessageBox();

            // Demo is wired while inactive; on activation and the first frame it stands at
            // Machine_Msg, and the second frame shows the box.
            GameObject go = new GameObject("Demo");
            go.SetActive(false);
            Demo demo = go.AddComponent<Demo>();
            demo.m_goBlack = Child(go, "Black");
            demo.m_goTipAni = Child(go, "TipAni");
            demo.m_goNormalBtn = Child(go, "NormalBtn");
            demo.m_goBtnBet = Child(go, "BtnBet");
            demo.m_goBtnStart = Child(go, "BtnStart");
            demo.m_goBtnInfo = Child(go, "BtnInfo");
            demo.m_GameHelpBg = Child(go, "HelpBg");
            demo.m_GameRunBg = Child(go, "RunBg");
            go.SetActive(true);
            Player.Frame(0.03f);
            Assert.Equal(Demo.eDemoState.Machine_Msg, demo.m_DemoState);
            Player.Frame(0.03f);
            Assert.True(UIMsgBox.IsShow());

            // a bet click before the tutorial asks for it changes nothing
            demo.clickBet();
            Assert.Equal(Demo.eDemoState.Machine_Msg, demo.m_DemoState);

            // the box's OK calls clickMsgOK (the messages 1030xx are not in the data file: the box drops the callback)
            demo.clickMsgOK(box.m_OnlyOkBtn.gameObject);
            Assert.Equal(Demo.eDemoState.Machine_ClickRandom, demo.m_DemoState);
            Assert.True(demo.m_goTipAni.activeSelf);
            // The tip moves for each step: 580 for the random-machine click, 450 for bet and 570
            // for start, all at y -322.
            Assert.Equal(new Vector3(580, -322, 0), demo.m_goTipAni.transform.localPosition);
            Assert.True(demo.m_goNormalBtn.activeSelf);

            // clickEnter moves to Game_EnterMsg and hides the tip until the next OK.
            demo.clickEnter();
            Assert.Equal(Demo.eDemoState.Game_EnterMsg, demo.m_DemoState);
            Assert.False(demo.m_goTipAni.activeSelf);
            demo.clickMsgOK(box.m_OnlyOkBtn.gameObject);
            Assert.Equal(Demo.eDemoState.Game_ClickBet, demo.m_DemoState);
            Assert.Equal(new Vector3(450, -322, 0), demo.m_goTipAni.transform.localPosition);
            // Now that the state is Game_ClickBet, the bet is taken: the start button appears and
            // the tip moves to it.
            demo.clickBet();
            Assert.True(demo.m_goBtnStart.activeSelf);
            Assert.Equal(new Vector3(570, -322, 0), demo.m_goTipAni.transform.localPosition);
        }
    }
}

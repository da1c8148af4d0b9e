/*
 * These tests exercise the shared game components one at a time on objects built in code, with
 * canned packets from VirtualPacket standing in for the network where routing is tested. xUnit
 * makes a new instance for each test, so the constructor and Dispose reset the player around every
 * test. Time moves only through Frames, by fixed steps of 1/30 s unless a test passes another
 * step, so the frame counts in the asserts translate directly into simulated seconds. Most scenes
 * are built inactive and activated once wired, so components wake with their fields already set.
 */
using System.Collections.Generic;
using System.Text;
using Public;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    // The shared parts: the packet streams, the slot parts and the public widgets,
    // on GameObjects under the engine stand-in.
    public class PublicTests : System.IDisposable
    {
        public PublicTests()
        {
            Player.Reset();
        }

        public void Dispose()
        {
            Player.Reset();
        }

        /// <summary>
        /// Advances n frames of dt seconds each; 30 default frames make one simulated second.
        /// </summary>
        private static void Frames(int n, float dt = 1f / 30f)
        {
            for (int i = 0; i < n; i++)
            {
                Player.Frame(dt);
            }
        }

        [Fact]
        public void PacketRouting_OnlyItsServiceAndFirstByteAreQueued()
        {
            // The stream keeps only packets whose first byte equals firstByte.
            RentetiaIOStream io = new GameObject("Game02").AddComponent<RentetiaIOStream>();
            io.firstByte = 2;
            // One frame lets the stream's start-up run before any packet is dispatched.
            Frames(1);
            // Only the first of these three packets is queued: the second has the wrong first
            // byte, and the third comes on service 5003.
            RentetiaIOStream.recDispatcher(5000, new byte[] { 2, 9 });
            RentetiaIOStream.recDispatcher(5000, new byte[] { 0, 1 });
            RentetiaIOStream.recDispatcher(5003, new byte[] { 2, 8 });
            // read fills the ref array with the whole queued packet, first byte included, and
            // returns false once the queue is empty.
            byte[] got = new byte[0];
            Assert.True(io.read(ref got));
            Assert.Equal(new byte[] { 2, 9 }, got);
            Assert.False(io.read(ref got));
        }

        [Fact]
        public void OfflineDispatcher_CannedPacketGoesToItsHandlerOnce()
        {
            GameObject go = new GameObject("Offline");
            go.AddComponent<RentetiaIOStream>();
            VirtualPacket canned = go.AddComponent<VirtualPacket>();
            // The first two bytes, 2 and 7, are the packet type; the handler below receives only
            // the payload 1, 2.
            canned.GameData = new byte[] { 2, 7, 1, 2 };
            GamePacketDispatcher dispatcher = go.AddComponent<GamePacketDispatcher>();
            List<byte[]> got = new List<byte[]>();
            dispatcher.AddHandler(new byte[] { 2, 7 }, delegate (ref byte[] data) { got.Add(data); });
            // a type that is not 2 bytes is refused
            dispatcher.AddHandler(new byte[] { 2, 7, 0 }, delegate (ref byte[] data) { got.Add(null); });
            Frames(1);
            canned.ProduceVirtualGameData();
            // Half a simulated second gives the canned packet time to arrive; Assert.Single then
            // shows it reached its handler exactly once.
            Frames(10, 0.05f);
            Assert.Single(got);
            Assert.Equal(new byte[] { 1, 2 }, got[0]);
        }

        [Fact]
        public void RemovedHandler_NotCalled_OtherHandlerOfTheTypeStays()
        {
            GameObject go = new GameObject("Offline");
            go.AddComponent<RentetiaIOStream>();
            VirtualPacket canned = go.AddComponent<VirtualPacket>();
            // With type 2, 11 stripped, the handler sees 5 as data[0].
            canned.InitialData = new byte[] { 2, 11, 5 };
            GamePacketDispatcher dispatcher = go.AddComponent<GamePacketDispatcher>();
            List<string> got = new List<string>();
            Handler first = delegate (ref byte[] data) { got.Add("first " + data[0]); };
            Handler second = delegate (ref byte[] data) { got.Add("second " + data[0]); };
            dispatcher.AddHandler(new byte[] { 2, 11 }, first);
            dispatcher.AddHandler(new byte[] { 2, 11 }, second);
            // Removing one handler of a type leaves the other handler of that type in place.
            dispatcher.RemoveHandler(new byte[] { 2, 11 }, first);
            Frames(1);
            canned.ProducceVitualIninitailData();
            Frames(4, 0.05f);
            Assert.Equal(new[] { "second 5" }, got);
        }

        // the payline manager as the scene holds it (asleep): its panel, unit and marker prefabs, an empty atlas
        private static UILinesMgr Paylines(out GameObject dir)
        {
            // The manager stays inactive so that it wakes only after each test has set its line
            // data and names.
            GameObject go = new GameObject("Lines");
            go.SetActive(false);
            Child(go, "DirPanel").AddComponent<UIPanel>();
            GameObject prefabs = new GameObject("Prefabs");
            // Children of the inactive Prefabs object never wake themselves; the manager clones
            // them.
            prefabs.SetActive(false);
            GameObject panel = Child(prefabs, "Panel");
            // The clip is 500 wide; the right wipe and the marker positions in the tests follow
            // from this width.
            panel.AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 500, 300);
            dir = Child(prefabs, "Dir");
            dir.AddComponent<UISprite>().height = 20;
            UILinesMgr lines = go.AddComponent<UILinesMgr>();
            TableScene.Set(lines, "m_Unit", Child(prefabs, "Unit"));
            TableScene.Set(lines, "m_Panel", panel);
            lines.m_LineAtlas = new GameObject("Atlas").AddComponent<UIAtlas>();
            return lines;
        }

        [Fact]
        public void Paylines_SetLineShowsAndWipes_FinishAfterThePlayTicks_ResetHides()
        {
            UILinesMgr lines = Paylines(out GameObject dir);
            GameObject go = lines.gameObject;
            // line 1 crosses the middle row: cells 5..9 of the 5x3 grid
            for (int i = 5; i < 10; i++)
            {
                // Sprite names are m_sLinesName, the two-digit line number, "_" and the two-digit
                // cell, where cell = row × 5 + column: row 1 of column 0 is cell 05.
                lines.m_LineAtlas.spriteList.Add(new UISpriteData { name = "line01_" + i.ToString("00"), width = 100, height = 100 });
            }
            TextAsset data = new TextAsset(Encoding.UTF8.GetBytes("1,1,1,1,1"));
            // The asset name becomes the line's object name, found below as LinePanel/Line01.
            data.name = "Line01";
            lines.m_LineData = new[] { data };
            lines.m_LineData_R = new TextAsset[0];
            lines.m_sLinesName = "line";
            lines.m_Dir = dir;
            int finished = 0;
            // Activation builds the line objects from the line data, each line hidden at first.
            go.SetActive(true);
            lines.LinesFinish = delegate { finished++; };

            GameObject line = go.transform.Find("LinePanel/Line01").gameObject;
            Assert.Equal(5, line.GetComponentsInChildren<UISprite>(true).Length);
            Assert.False(line.activeSelf);
            // SetLine takes zero-based indices, so 0 shows Line01.
            lines.SetLine(new List<int> { 0 });
            Assert.True(line.activeSelf);
            // The line plays for more than 20 and at most 22 frames, that is about two thirds of a
            // second at 30 frames a second.
            Frames(20);
            Assert.Equal(0, finished);
            Frames(2);
            Assert.Equal(1, finished);
            // the wipe opened the clip to the whole width
            Assert.Equal(0f, go.transform.Find("LinePanel").GetComponent<UIPanel>().baseClipRegion.x, 1);

            // ResetLines hides the line again.
            lines.ResetLines();
            Assert.False(line.activeSelf);
        }

        [Fact]
        public void RightPaylines_WipeFromTheRight_MarkerEndsAtTheLeftEdge()
        {
            UILinesMgr lines = Paylines(out GameObject dir);
            GameObject go = lines.gameObject;
            TextAsset data = new TextAsset(Encoding.UTF8.GetBytes("0,1,2,1,0"));
            data.name = "LineR01";
            lines.m_LineData = new TextAsset[0];
            lines.m_LineData_R = new[] { data };
            // The atlas holds no sprites for the right line, so this test checks only the clip and
            // the marker.
            lines.m_sLinesName_R = "liner";
            lines.m_Dir_R = dir;
            go.SetActive(true);
            int finished = 0;
            lines.LinesFinish_R = delegate { finished++; };
            UIPanel right = go.transform.Find("LinePanel_R").GetComponent<UIPanel>();
            // shut: the clip starts a width to the right
            Assert.Equal(1000f, right.baseClipRegion.x, 1);

            lines.SetLine_R(new List<int> { 0 });
            // After ten frames the marker is shown and the clip is partway across; the message
            // prints the clip x if the assert fails.
            Frames(10);
            Transform marker = go.transform.Find("DirPanel/Dir");
            Assert.True(marker.gameObject.activeSelf);
            Assert.True(right.baseClipRegion.x > 0f && right.baseClipRegion.x < 500f, right.baseClipRegion.x.ToString());
            // Twelve more frames, 22 in all, as for the left line, finish the wipe once.
            Frames(12);
            Assert.Equal(1, finished);
            Assert.Equal(0f, right.baseClipRegion.x, 1);
            // The marker ends at -250, half of the 500 clip width to the left.
            Assert.Equal(-250f, marker.localPosition.x, 1);
        }

        [Fact]
        public void SystemLabel_ShowsItsMessage_UnknownCodeShowsError()
        {
            UILabel label = new GameObject("Caption").AddComponent<UILabel>();
            SystemLabel sys = label.gameObject.AddComponent<SystemLabel>();
            // refreshText sets the text at once: code 167 shows "OK".
            sys.systemCode = 167;
            sys.refreshText();
            Assert.Equal("OK", label.text);
            // An unknown code shows "@Error" after the next frame, with no explicit refresh call.
            sys.systemCode = 99999999;
            Frames(1);
            Assert.Equal("@Error", label.text);
        }

        [Fact]
        public void Loading_ProgressInPercent_ZeroLeavesTheText()
        {
            GameObject go = new GameObject("_loading");
            Loading loading = go.AddComponent<Loading>();
            // With the component disabled its own updates do not run, so only the direct calls
            // below change the panel and the label.
            loading.enabled = false;
            loading.content = Child(go, "Content").AddComponent<UILabel>();
            loading.panel = Child(go, "LoadingPanel");
            loading.panel.SetActive(false);
            loading.onLoaded();
            Assert.True(loading.panel.activeSelf);
            loading.setProgress(0.5f);
            // The P format depends on the culture, so the expected text is formatted the same way.
            Assert.Equal(0.5f.ToString("P"), loading.content.text);
            // A progress of 0 leaves the last text in place.
            loading.setProgress(0f);
            Assert.Equal(0.5f.ToString("P"), loading.content.text);
            // Destroy hides the panel again.
            loading.Destroy();
            Assert.False(loading.panel.activeSelf);
        }

        [Fact]
        public void SimpleButton_ClickBroadcasts_HeldPressBroadcastsKeepAndStop()
        {
            GameObject go = new GameObject("Spin");
            go.SetActive(false);
            go.AddComponent<SpriteRenderer>().sprite = new Sprite();
            SimpleButton button = go.AddComponent<SimpleButton>();
            // With WITH_ONE_PARAMETER and no parameters, the click passes the object's name:
            // "Spin".
            button.Parameter = new string[0];
            button.PassEventType = SimpleButton.EVENT_TYPE.WITH_ONE_PARAMETER;
            button.enableEvent = "SpinEnable";
            button.disableEvent = "SpinDisable";
            button.PressedSprite = new Sprite();
            go.SetActive(true);
            List<string> events = new List<string>();
            // Event names are the object's name, "Button_" and the event kind.
            Messenger.AddListener<string>("SpinButton_Click", delegate (string p) { events.Add("click " + p); });
            Messenger.AddListener<string>("SpinButton_KeepPress", delegate (string p) { events.Add("keep"); });
            Messenger.AddListener<string>("SpinButton_StopPress", delegate (string p) { events.Add("stop"); });

            // A press swaps the renderer's sprite to PressedSprite.
            go.SendMessage("OnMouseDown");
            Assert.Same(button.PressedSprite, go.GetComponent<SpriteRenderer>().sprite);
            go.SendMessage("OnMouseUp");
            Assert.Equal(new[] { "click Spin" }, events);

            // held past the 1 s threshold: keep, then stop instead of a click
            go.SendMessage("OnMouseDown");
            // Twelve frames of 0.1 s, 1.2 s in all, pass the hold threshold: the release then
            // sends stop and no click.
            Frames(12, 0.1f);
            go.SendMessage("OnMouseUp");
            Assert.Equal(new[] { "click Spin", "keep", "stop" }, events);
        }

        [Fact]
        public void SoundsLoader_PlaysByName_SkipsARepeatStillPlaying()
        {
            GameObject go = new GameObject("Sounds");
            go.SetActive(false);
            SoundsLoader sounds = go.AddComponent<SoundsLoader>();
            // A length of 2 s means the first play is still running when the same sound is asked
            // for again.
            AudioClip win = new AudioClip { length = 2f };
            win.name = "win";
            sounds.AllSounds = new[] { win };
            sounds.gameObject.SetActive(true);
            // The repeat is skipped while the first play runs, and "lose" is not among AllSounds,
            // so one AudioSource ends up on the SoundPlayer object.
            sounds.Play("win", true);
            sounds.Play("win", true);
            sounds.Play("lose", true);
            AudioSource[] playing = GameObject.Find("SoundPlayer").GetComponents<AudioSource>();
            Assert.Single(playing);
            Assert.Same(win, playing[0].clip);
        }
    
        // a frame machine that counts its finished() calls (Game20 subclasses it so)
        public class CountingMachina : FrameMachina
        {
            /// <summary>
            /// Counts the finished() calls, so the test can check that the machine reports the end
            /// only once.
            /// </summary>
            public int finishedCount;

            public override void finished()
            {
                finishedCount++;
            }
        }

        [Fact]
        public void FrameReels_StartAllStopOnTheirDestination_FinishedOnce()
        {
            GameObject prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            GameObject cell = Child(prefabs, "Frame");
            cell.AddComponent<UIPanel>();
            FrameUnit unit = cell.AddComponent<FrameUnit>();
            unit.upPic = Child(cell, "Up").AddComponent<UISprite>();
            unit.downPic = Child(cell, "Down").AddComponent<UISprite>();
            // Each cell stops on its own after 30 ticks unless its column is stopped earlier.
            unit.autoStopTick = 30;
            GameObject go = new GameObject("Machina");
            go.SetActive(false);
            CountingMachina machina = go.AddComponent<CountingMachina>();
            // The machine builds w × h = 6 clones of this cell.
            machina.framePrefeb = cell;
            machina.textureNames = new[] { "a", "b", "c", "d" };
            machina.w = 3;
            machina.h = 2;
            go.SetActive(true);
            Assert.Equal(6, go.GetComponentsInChildren<FrameUnit>().Length);

            // type 0 starts one cell every 2 frames; column 1 is stopped early
            machina.start(0, new[] { 1, 2, 3, 0, 1, 2 });
            Frames(12);
            machina.stopLine(1);
            // 200 frames leave time for every cell to stop; finished() is still called only once.
            Frames(200);
            Assert.Equal(1, machina.finishedCount);
            FrameUnit[] cells = go.GetComponentsInChildren<FrameUnit>();
            string[] shown = new string[6];
            for (int i = 0; i < 6; i++)
            {
                shown[i] = cells[i].upPic.spriteName;
            }
            // GetComponentsInChildren returns the cells in hierarchy order, which matches the
            // order of the destinations.
            Assert.Equal(new[] { "b", "c", "d", "a", "b", "c" }, shown);
        }

        internal static GameObject AutoBetScene(out AutoBet auto)
        {
            // Built inactive, so AutoBet wakes only when the caller activates the object.
            GameObject go = new GameObject("AutoBet");
            go.SetActive(false);
            auto = go.AddComponent<AutoBet>();
            auto.panelAutoBet = Child(go, "Panel");
            auto.panelAutoBet.AddComponent<UISprite>().spriteName = "auto_bg";
            auto.btnAdd = Button(auto.panelAutoBet, "Add").gameObject;
            auto.btnAdd.AddComponent<UISprite>();
            auto.btnMinus = Button(auto.panelAutoBet, "Minus").gameObject;
            auto.btnMinus.AddComponent<UISprite>();
            auto.btnAutoBet = Button(go, "BtnAuto");
            auto.autoNumber = Child(auto.panelAutoBet, "Number").AddComponent<UIInput>();
            // The number input gets a collider, like the buttons made by Button.
            auto.autoNumber.gameObject.AddComponent<BoxCollider>();
            auto.autoBetLabel = Child(go, "Label").AddComponent<UILabel>();
            auto.m_btnTurbo = Button(go, "Turbo");
            auto.m_spTurboBox = Child(go, "TurboBox").AddComponent<UISprite>();
            return go;
        }

        [Fact]
        public void AutoSpin_CountsAndCountsDown_HoldingAddsFaster_Turbo()
        {
            AutoBet auto;
            GameObject go = AutoBetScene(out auto);
            go.SetActive(true);
            Frames(1);

            // minus at 0 stays 0; three adds, closed: the button shows the count
            auto.onClickAutoBet();
            auto.onClickMinus(null);
            Assert.Equal("0", auto.autoNumber.value);
            auto.onClickAdd(null);
            auto.onClickAdd(null);
            auto.onClickAdd(null);
            // Closing with a count of 3 shows it on the label and switches the button sprite.
            auto.onClickAutoBet();
            Assert.Equal("3", auto.autoBetLabel.text);
            Assert.Equal("btn_auto1", auto.btnAutoBet.normalSprite);
            // Each IsAutoBet(true) call uses up one spin: true three times, then false, with the
            // label cleared once the count runs out.
            Assert.Equal(new[] { true, true, true, false }, new[] { auto.IsAutoBet(true), auto.IsAutoBet(true), auto.IsAutoBet(true), auto.IsAutoBet(true) });
            Assert.Equal(string.Empty, auto.autoBetLabel.text);

            // holding + for a second climbs by growing steps
            auto.onClickAutoBet();
            // Pressed for 30 frames, one second, then released; the count passes 20, where three
            // single clicks gave 3.
            UICamera.Notify(auto.btnAdd, "OnPress", true);
            Frames(30);
            UICamera.Notify(auto.btnAdd, "OnPress", false);
            Frames(10);
            Assert.True(auto.GetBetValue() > 20, auto.autoNumber.value);

            // Turning turbo on changes both the turbo and the auto button sprites.
            auto.OnTurboBtnClick();
            Assert.True(auto.IsTurbo());
            Assert.Equal("turbo_on1", auto.m_btnTurbo.normalSprite);
            Assert.Equal("btn_turbo", auto.btnAutoBet.normalSprite);
        }

        [Fact]
        public void ScoreHistory_PacketFillsTheTable_HeldWhilePlaying_RoundAddsToRow0()
        {
            GameObject go = new GameObject("History");
            go.SetActive(false);
            foreach (string col in new[] { "Bonus", "TotalBet", "Score" })
            {
                // Each column holds six labels named "txt" plus the column name plus the row
                // index.
                GameObject c = Child(go, col);
                for (int i = 0; i < 6; i++)
                {
                    Child(c, "txt" + col + i).AddComponent<UILabel>();
                }
            }
            CHistoricalInfo history = go.AddComponent<CHistoricalInfo>();
            go.SetActive(true);
            UILabel bet0 = go.transform.Find("TotalBet/txtTotalBet0").GetComponent<UILabel>();
            UILabel score5 = go.transform.Find("Score/txtScore5").GetComponent<UILabel>();

            // [type] 6 x u16 bonus, 6 x i32 bet, 6 x i32 score (big-endian)
            List<byte> packet = new List<byte> { 0x21 };
            for (int i = 0; i < 6; i++) { packet.AddRange(new byte[] { 0, (byte)i }); }
            for (int i = 0; i < 6; i++) { packet.AddRange(new byte[] { 0, 0, 1, (byte)i }); }
            for (int i = 0; i < 6; i++) { packet.AddRange(new byte[] { 0, 0, 0, (byte)(10 + i) }); }
            byte[] data = packet.ToArray();
            history.recvHistoricalData(ref data);
            Assert.Equal("256", bet0.text);
            Assert.Equal("15", score5.text);

            // while a round plays the new table waits for the round's end
            history._bPlaying = true;
            // The last byte is the low byte of score 5, now 99.
            data[data.Length - 1] = 99;
            history.recvHistoricalData(ref data);
            Assert.Equal("15", score5.text);
            // At the round's end the held table is applied, so row 5 shows 99.
            history.updateHistoricalData(false, 100, 50);
            Assert.Equal("99", score5.text);

            // A round with nothing held adds its bet of 100 to row 0: 256 + 100 = 356.
            history.updateHistoricalData(false, 100, 50);
            Assert.Equal("356", bet0.text);
        }

        [Fact]
        public void ScoreRoll_RunsDownToZeroThenEnds_AddScoreRollsUp()
        {
            GameObject go = new GameObject("Score");
            go.SetActive(false);
            CScoreMgr score = go.AddComponent<CScoreMgr>();
            // m_txtScore is private, so the label is set by reflection before the component wakes.
            typeof(CScoreMgr).GetField("m_txtScore", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(score, Child(go, "Text").AddComponent<UILabel>());
            go.SetActive(true);
            List<string> ends = new List<string>();
            // The first list fires when a run-down ends and the third when an add ends; the second
            // is not exercised here.
            score.Init(true, new List<EventDelegate> { new EventDelegate(delegate { ends.Add("run"); }) },
                new List<EventDelegate>(), new List<EventDelegate> { new EventDelegate(delegate { ends.Add("add"); }) });

            score.value = 500;
            // RunScore rolls value down toward 0 over several frames.
            score.RunScore(false);
            // a second RunScore while it runs is ignored
            score.RunScore(true);
            Frames(3);
            // After three frames value lies strictly between 500 and 0, so the roll is gradual.
            Assert.True(score.value < 500 && score.value > 0, score.value.ToString());
            Frames(60);
            // After 60 more frames value has reached 0 and the run-end event has fired once.
            Assert.Equal(0, score.value);
            Assert.Equal(new[] { "run" }, ends);

            // AddScore rolls value up from 0 to 300 and then fires the add-end event.
            score.AddScore(300);
            Frames(60);
            Assert.Equal(300, score.value);
            Assert.Equal(new[] { "run", "add" }, ends);
        }

        // a row of the list: its name on the row's label
        private class NameRow : RentetiaScrollBarObject
        {
            /// <summary>
            /// Stores the row object and writes the name onto its label.
            /// </summary>
            public override void SetToGameObject(GameObject go)
            {
                _gameObject = go;
                go.GetComponent<UILabel>().text = name;
            }

            /// <summary>
            /// Left empty, so a duplicate name leaves the shown text unchanged.
            /// </summary>
            public override void ModifyByObject(RentetiaScrollBarObject a_obj)
            {
            }
        }

        [Fact]
        public void PagedList_ButtonsAndBarMoveTheShownRows()
        {
            GameObject go = new GameObject("List");
            go.SetActive(false);
            RentetiaScrollBarHandler list = go.AddComponent<RentetiaScrollBarHandler>();
            UIScrollBar bar = go.AddComponent<UIScrollBar>();
            list.grid = Child(go, "Grid").AddComponent<UIGrid>();
            // Three row slots show a window of three entries at a time.
            for (int i = 0; i < 3; i++)
            {
                Child(list.grid.gameObject, "Row" + i).AddComponent<UILabel>();
            }
            GameObject down = Child(go, "ButtonDown");
            down.AddComponent<UIImageButton>();
            GameObject up = Child(go, "ButtonUp");
            up.AddComponent<UIImageButton>();
            go.SetActive(true);
            Frames(1);
            for (int i = 0; i < 5; i++)
            {
                // AddObject returns true for each new name.
                Assert.True(list.AddObject(new NameRow { name = "p" + i }));
            }
            // the same name again changes the row, it adds none
            Assert.False(list.AddObject(new NameRow { name = "p1" }));
            // Refresh(0) shows the list from its first entry.
            list.Refresh(0);
            System.Func<string> shown = delegate
            {
                return list.grid.transform.Find("Row0").GetComponent<UILabel>().text + list.grid.transform.Find("Row2").GetComponent<UILabel>().text;
            };
            // shown joins the first and last of the three rows: p0 and p2.
            Assert.Equal("p0p2", shown());

            UICamera.Notify(down, "OnClick", null);
            // One step down; with 5 entries and 3 rows there are 2 steps, so one step puts the bar
            // at 1 / 2 = 0.5.
            Assert.Equal("p1p3", shown());
            Assert.Equal(0.5f, bar.value, 2);
            // Clicks past the last step stop at entries 2 to 4.
            UICamera.Notify(down, "OnClick", null);
            UICamera.Notify(down, "OnClick", null);
            Assert.Equal("p2p4", shown());
            UICamera.Notify(up, "OnClick", null);
            Assert.Equal("p1p3", shown());

            // Setting the bar value moves the rows too: 0 goes back to the top.
            bar.value = 0f;
            Assert.Equal("p0p2", shown());
        }

        /// <summary>
        /// Every sprite is 20 × 40.
        /// </summary>
        private static UIAtlas Atlas(params string[] names)
        {
            UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
            foreach (string n in names)
            {
                atlas.spriteList.Add(new UISpriteData { name = n, width = 20, height = 40 });
            }
            return atlas;
        }

        [Fact]
        public void DigitCounter_RollsToTheNumber_DigitsShownInOrder()
        {
            GameObject go = new GameObject("Number");
            go.SetActive(false);
            UIWidget widget = go.AddComponent<UIWidget>();
            widget.height = 40;
            // A centred pivot with height 40 places the digit sprites.
            widget.pivot = UIWidget.Pivot.Center;
            Z_NUMBER_OBJ number = go.AddComponent<Z_NUMBER_OBJ>();
            number.ATLAS_p = Atlas("num_0", "num_1", "num_2", "num_3", "num_4", "num_5", "num_6", "num_7", "num_8", "num_9");
            go.SetActive(true);
            Frames(1);

            // Rolls to 123 over 0.5 s: five frames of 0.05 s, 0.25 s, leave it partway, and eleven
            // frames, 0.55 s, reach 123.
            number.SET_NUMBER2(123, 0.5f);
            Frames(5, 0.05f);
            Assert.True(number.NUMBER > 0 && number.NUMBER < 123, number.NUMBER.ToString());
            Frames(6, 0.05f);
            Assert.Equal(123, number.NUMBER);
            List<string> digits = new List<string>();
            // Only fully opaque sprites count as shown; the loop reads them in child order.
            foreach (UISprite sp in go.GetComponentsInChildren<UISprite>())
            {
                if (sp.color.a == 1f)
                {
                    digits.Add(sp.spriteName);
                }
            }
            Assert.Equal(new[] { "num_1", "num_2", "num_3" }, digits);
        }

        [Fact]
        public void Carousel_RotatesToTheOption_FinishAndOnlyItBright()
        {
            GameObject go = new GameObject("Menu");
            go.SetActive(false);
            UIWidget widget = go.AddComponent<UIWidget>();
            widget.width = 400;
            widget.height = 100;
            Z_ROUND_MENU menu = go.AddComponent<Z_ROUND_MENU>();
            // Four options; the atlas below holds a sprite for each name.
            menu.Menu = new[] { "a", "b", "c", "d" };
            menu.ATLAS_p = Atlas("a", "b", "c", "d");
            go.SetActive(true);
            Frames(1);
            List<int> finished = new List<int>();
            // Finish receives the index of the option reached.
            menu.Finish += delegate (int i) { finished.Add(i); };

            // an option that is not there is ignored
            menu.ROT_TO_OPTIONS(9, 0.5f, 0);
            // Rotates to option 2 over 0.5 s; ten frames of 0.05 s do not yet finish it, and 22
            // frames do, exactly once.
            menu.ROT_TO_OPTIONS(2, 0.5f, 0);
            Frames(10, 0.05f);
            Assert.Empty(finished);
            Frames(12, 0.05f);
            Assert.Equal(new[] { 2 }, finished);
            foreach (UISprite sp in go.GetComponentsInChildren<UISprite>())
            {
                // Only the chosen option c is at full alpha; every other option is at 0.3.
                Assert.Equal(sp.spriteName == "c" ? 1f : 0.3f, sp.alpha, 2);
            }
        }

        [Fact]
        public void HelpBook_OnePagePerTab_RightShowsTheNextPageFromItsListedFile_CloseLeaves()
        {
            string doc = Utility.RentetiaUtility.GetDocFileName(string.Empty);
            string version = Utility.RentetiaUtility.GetDocFileName("version.txt");
            // Any existing version list is kept and written back in finally.
            string kept = System.IO.File.Exists(version) ? System.IO.File.ReadAllText(version) : null;
            string page = System.IO.Path.Combine(doc, "GameHelp", "Game06Help01.png");
            try
            {
                // the second page is on the disk with the CRC the version list has: nothing is downloaded
                byte[] picture = new Texture2D(8, 8).EncodeToPNG();
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(page));
                System.IO.File.WriteAllBytes(page, picture);
                // The version line names the page file and the CRC of the bytes written to disk.
                System.IO.File.WriteAllText(version, "Game06Help01.png," + Utility.RentetiaUtility.getCRC32(picture) + "\n");

                GameObject root = new GameObject("Game06Help");
                root.SetActive(false);
                GameHelp help = root.AddComponent<GameHelp>();
                // Three tabs give three pages, named 00, 01 and 02.
                help.tabs = new UISprite[3];
                for (int i = 0; i < 3; i++)
                {
                    help.tabs[i] = Child(root, "Tab" + i).AddComponent<UISprite>();
                }
                GameObject panel = Child(root, "Panel");
                panel.AddComponent<UIPanel>();
                help.grid = Child(panel, "Grid").AddComponent<UIGrid>();
                help.center = help.grid.gameObject.AddComponent<UICenterOnChild>();
                help.btnLeft = Child(root, "BtnLeft");
                help.btnRight = Child(root, "BtnRight");
                help.btnClose = Child(root, "BtnClose");
                GameObject prefabs = new GameObject("Prefabs");
                // The item prefab sits under an inactive parent, so it never wakes; the help
                // control clones it for each page.
                prefabs.SetActive(false);
                GameObject item = Child(prefabs, "Item");
                item.AddComponent<UITexture>();
                item.AddComponent<GameHelpItem>();
                help.prefabItem = item;
                List<string> clicks = new List<string>();
                // Both callbacks record the button object's name.
                help.onClickRight = delegate (GameObject go) { clicks.Add(go.name); };
                help.onClickClose = delegate (GameObject go) { clicks.Add(go.name); };
                root.SetActive(true);
                Frames(1);

                Assert.Equal(new[] { "00", "01", "02" }, new[] { help.grid.transform.GetChild(0).name, help.grid.transform.GetChild(1).name, help.grid.transform.GetChild(2).name });
                // The first tab starts selected as tab01, and the others show tab00.
                Assert.Equal("tab01", help.tabs[0].spriteName);
                UICamera.Notify(help.btnRight, "OnClick", null);
                Assert.Equal(new[] { "tab00", "tab01", "tab00" }, new[] { help.tabs[0].spriteName, help.tabs[1].spriteName, help.tabs[2].spriteName });
                UITexture shown = help.grid.transform.Find("01").GetComponent<UITexture>();
                // The page's picture is loaded off the frame loop, so up to 100 frames with short
                // sleeps are allowed for it.
                for (int n = 0; n < 100 && shown.mainTexture == null; n++)
                {
                    Frames(1);
                    System.Threading.Thread.Sleep(2);
                }
                Assert.Equal(picture, ((Texture2D)shown.mainTexture).EncodeToPNG());
                // Page 00 has no picture file, and its texture stays empty.
                Assert.Null(help.grid.transform.Find("00").GetComponent<UITexture>().mainTexture);

                UICamera.Notify(help.btnClose, "OnClick", null);
                Frames(1);
                Assert.Equal(new[] { "BtnRight", "BtnClose" }, clicks);
                // Close destroys the root after a frame; Unity's == compares a destroyed object as
                // null.
                Assert.True(root == null);
            }
            finally
            {
                // Put back the version list and remove the page file, even when an assert failed.
                if (kept != null) System.IO.File.WriteAllText(version, kept); else System.IO.File.Delete(version);
                System.IO.File.Delete(page);
            }
        }

        [Fact]
        public void ActEngine_ObjectWithAnActIsDrawnAsASprite_AFramePastTheNextRefused()
        {
            // Acts name their atlas by this string, and the drawn sprite uses this same atlas.
            UIAtlas atlas = new GameObject("ActAtlas").AddComponent<UIAtlas>();
            atlas.spriteList.Add(new UISpriteData { name = "frame0", width = 20, height = 20 });
            atlas.spriteList.Add(new UISpriteData { name = "frame1", width = 20, height = 20 });
            GameObject go = new GameObject("Act");
            go.AddComponent<UIWidget>();
            Z_ACT act = go.AddComponent<Z_ACT>();
            Frames(1);
            act.INIT(4, 16);

            // the public call makes the act and its frames in order; a frame past the next one is refused
            Assert.Equal(0, act.CREATE_ACT_DRAW(0x10000, 0, "ActAtlas", "frame0", 0, 0, 1));
            Assert.Equal(-2, act.CREATE_ACT_DRAW(0x10000, 2, "ActAtlas", "frame2", 0, 0, 1));
            Assert.Equal(0, act.CREATE_ACT_DRAW(0x10000, 1, "ActAtlas", "frame1", 0, 0, 1));
            // Object 1 is created and given act 0x10000.
            act.CREATE_OBJ(1);
            act.SET_OBJ_SD(1, -1, 0x10000);
            Frames(1, 0.01f);
            Assert.Equal(1, act.ALL_UISPRITE);
            Assert.Equal("frame0", act.UISPRITE[0].spriteName);
            Assert.Same(atlas, act.UISPRITE[0].atlas);
            // a frame lasts 1/30 s: the next frame is drawn once it has passed
            Frames(1, 0.03f);
            Assert.Equal("frame0", act.UISPRITE[0].spriteName);
            Frames(1, 0.01f);
            Assert.Equal("frame1", act.UISPRITE[0].spriteName);
        }
}
}

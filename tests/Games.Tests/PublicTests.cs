using System.Collections.Generic;
using System.Text;
using Public;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    // The shared parts (G3 jobs 16-37): the packet streams, the slot parts and the public widgets,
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

        private static void Frames(int n, float dt = 1f / 30f)
        {
            for (int i = 0; i < n; i++)
            {
                Player.Frame(dt);
            }
        }

        [Fact]
        public void J16_PacketRouting_OnlyItsServiceAndFirstByteAreQueued()
        {
            RentetiaIOStream io = new GameObject("Game02").AddComponent<RentetiaIOStream>();
            io.firstByte = 2;
            Frames(1);
            RentetiaIOStream.recDispatcher(5000, new byte[] { 2, 9 });
            RentetiaIOStream.recDispatcher(5000, new byte[] { 0, 1 });
            RentetiaIOStream.recDispatcher(5003, new byte[] { 2, 8 });
            byte[] got = new byte[0];
            Assert.True(io.read(ref got));
            Assert.Equal(new byte[] { 2, 9 }, got);
            Assert.False(io.read(ref got));
        }

        [Fact]
        public void J17_OfflineDispatcher_CannedPacketGoesToItsHandlerOnce()
        {
            GameObject go = new GameObject("Offline");
            go.AddComponent<RentetiaIOStream>();
            VirtualPacket canned = go.AddComponent<VirtualPacket>();
            canned.GameData = new byte[] { 2, 7, 1, 2 };
            GamePacketDispatcher dispatcher = go.AddComponent<GamePacketDispatcher>();
            List<byte[]> got = new List<byte[]>();
            dispatcher.AddHandler(new byte[] { 2, 7 }, delegate (ref byte[] data) { got.Add(data); });
            // a type that is not 2 bytes is refused
            dispatcher.AddHandler(new byte[] { 2, 7, 0 }, delegate (ref byte[] data) { got.Add(null); });
            Frames(1);
            canned.ProduceVirtualGameData();
            Frames(10, 0.05f);
            Assert.Single(got);
            Assert.Equal(new byte[] { 1, 2 }, got[0]);
        }

        [Fact]
        public void J18_Paylines_SetLineShowsAndWipes_FinishAfterThePlayTicks_ResetHides()
        {
            GameObject go = new GameObject("Lines");
            go.SetActive(false);
            Child(go, "DirPanel").AddComponent<UIPanel>();
            GameObject prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            GameObject panel = Child(prefabs, "Panel");
            panel.AddComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, 500, 300);
            GameObject dir = Child(prefabs, "Dir");
            dir.AddComponent<UISprite>().height = 20;
            UILinesMgr lines = go.AddComponent<UILinesMgr>();
            typeof(UILinesMgr).GetField("m_Unit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(lines, Child(prefabs, "Unit"));
            typeof(UILinesMgr).GetField("m_Panel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(lines, panel);
            lines.m_LineAtlas = new GameObject("Atlas").AddComponent<UIAtlas>();
            // line 1 crosses the middle row: cells 5..9 of the 5x3 grid
            for (int i = 5; i < 10; i++)
            {
                lines.m_LineAtlas.spriteList.Add(new UISpriteData { name = "line01_" + i.ToString("00"), width = 100, height = 100 });
            }
            TextAsset data = new TextAsset(Encoding.UTF8.GetBytes("1,1,1,1,1"));
            data.name = "Line01";
            lines.m_LineData = new[] { data };
            lines.m_LineData_R = new TextAsset[0];
            lines.m_sLinesName = "line";
            lines.m_Dir = dir;
            int finished = 0;
            go.SetActive(true);
            lines.LinesFinish = delegate { finished++; };

            GameObject line = go.transform.Find("LinePanel/Line01").gameObject;
            Assert.Equal(5, line.GetComponentsInChildren<UISprite>(true).Length);
            Assert.False(line.activeSelf);
            lines.SetLine(new List<int> { 0 });
            Assert.True(line.activeSelf);
            Frames(20);
            Assert.Equal(0, finished);
            Frames(2);
            Assert.Equal(1, finished);
            // the wipe opened the clip to the whole width
            Assert.Equal(0f, go.transform.Find("LinePanel").GetComponent<UIPanel>().baseClipRegion.x, 1);

            lines.ResetLines();
            Assert.False(line.activeSelf);
        }

        [Fact]
        public void J30_SystemLabel_ShowsItsMessage_UnknownCodeShowsError()
        {
            UILabel label = new GameObject("Caption").AddComponent<UILabel>();
            SystemLabel sys = label.gameObject.AddComponent<SystemLabel>();
            sys.systemCode = 167;
            sys.refreshText();
            Assert.Equal("OK", label.text);
            sys.systemCode = 99999999;
            Frames(1);
            Assert.Equal("@Error", label.text);
        }

        [Fact]
        public void J31_Loading_ProgressInPercent_ZeroLeavesTheText()
        {
            GameObject go = new GameObject("_loading");
            Loading loading = go.AddComponent<Loading>();
            loading.enabled = false;
            loading.content = Child(go, "Content").AddComponent<UILabel>();
            loading.panel = Child(go, "LoadingPanel");
            loading.panel.SetActive(false);
            loading.onLoaded();
            Assert.True(loading.panel.activeSelf);
            loading.setProgress(0.5f);
            Assert.Equal(0.5f.ToString("P"), loading.content.text);
            loading.setProgress(0f);
            Assert.Equal(0.5f.ToString("P"), loading.content.text);
            loading.Destroy();
            Assert.False(loading.panel.activeSelf);
        }

        [Fact]
        public void J32_SimpleButton_ClickBroadcasts_HeldPressBroadcastsKeepAndStop()
        {
            GameObject go = new GameObject("Spin");
            go.SetActive(false);
            go.AddComponent<SpriteRenderer>().sprite = new Sprite();
            SimpleButton button = go.AddComponent<SimpleButton>();
            button.Parameter = new string[0];
            button.PassEventType = SimpleButton.EVENT_TYPE.WITH_ONE_PARAMETER;
            button.enableEvent = "SpinEnable";
            button.disableEvent = "SpinDisable";
            button.PressedSprite = new Sprite();
            go.SetActive(true);
            List<string> events = new List<string>();
            Messenger.AddListener<string>("SpinButton_Click", delegate (string p) { events.Add("click " + p); });
            Messenger.AddListener<string>("SpinButton_KeepPress", delegate (string p) { events.Add("keep"); });
            Messenger.AddListener<string>("SpinButton_StopPress", delegate (string p) { events.Add("stop"); });

            go.SendMessage("OnMouseDown");
            Assert.Same(button.PressedSprite, go.GetComponent<SpriteRenderer>().sprite);
            go.SendMessage("OnMouseUp");
            Assert.Equal(new[] { "click Spin" }, events);

            // held past the 1 s threshold: keep, then stop instead of a click
            go.SendMessage("OnMouseDown");
            Frames(12, 0.1f);
            go.SendMessage("OnMouseUp");
            Assert.Equal(new[] { "click Spin", "keep", "stop" }, events);
        }

        [Fact]
        public void J33_SoundsLoader_PlaysByName_SkipsARepeatStillPlaying()
        {
            GameObject go = new GameObject("Sounds");
            go.SetActive(false);
            SoundsLoader sounds = go.AddComponent<SoundsLoader>();
            AudioClip win = new AudioClip { length = 2f };
            win.name = "win";
            sounds.AllSounds = new[] { win };
            sounds.gameObject.SetActive(true);
            sounds.Play("win", true);
            sounds.Play("win", true);
            sounds.Play("lose", true);
            AudioSource[] playing = GameObject.Find("SoundPlayer").GetComponents<AudioSource>();
            Assert.Single(playing);
            Assert.Same(win, playing[0].clip);
        }
    }
}

/*
 * Runs the lobby scene against a game server that the tests drive, and checks what the client
 * shows and what it sends back. LobbyTests logs a player in, waits for the "Lobby" scene and
 * builds a Lobby.Lobby root. It also offers builders for the panels the lobby reads and helpers
 * that send main-service bodies and match the bodies the client sent. Each derived class builds
 * one group of panels under that root, feeds server bodies through Deliver, clicks widgets through
 * UICamera.Notify and asserts on labels, sprites, active flags and m_Server's received bodies.
 * Every body here starts with a zero byte and a command byte; integers are written most
 * significant byte first and text is UTF-16 from Encoding.Unicode. Several client classes keep
 * static state (bundles, item bag, lottery tickets, missions, chat partners), so a test that reads
 * one of them clears it first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Communication;
using Lobby;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    // The lobby: after a login OK from the server stand-in, the "Lobby" scene's root holds Lobby.Lobby
    // with the panels each job reads; clicks and main-service bodies go in, widgets and sent bytes come out.
    public class LobbyTests : ServerTests
    {
        /// <summary>
        /// The service id that every Send, Expect and ReceivedBodies call here uses; all lobby
        /// traffic in these tests goes through this one service.
        /// </summary>
        protected static readonly int Main5000 = CConnectManager.SERVICE_MAIN;
        /// <summary>
        /// The XMain started by EnterLobby; later tests read its localSetting, check which scene it
        /// is in and load scenes through it.
        /// </summary>
        protected XMain m_Main;
        /// <summary>
        /// The message box built under the loading object; tests read m_Message.text to tell which
        /// system message was shown, and PressOk clicks its buttons.
        /// </summary>
        protected UIMsgBox m_Box;

        // logs in (the server answers [0,1]+8 bytes: XMain loads "Lobby") and sends the own info at level, which waits
        // for the lobby; then builds the lobby root, whose registration hands the own info to its info bar
        protected Lobby.Lobby EnterLobby(int level = 0)
        {
            // Bundles registered by an earlier test would otherwise still be found by
            // BundleLoader, so each lobby starts with an empty bundle table.
            Public.BundleLoader.bundles.Clear();
            m_Main = StartXMain();
            // The loading screen is built disabled and hung under XMain, so that XMain can show
            // and hide its panel without the screen's own per-frame code running.
            GameObject loading = new GameObject("_loading");
            Public.Loading screen = loading.AddComponent<Public.Loading>();
            screen.enabled = false;
            screen.panel = Child(loading, "LoadingPanel");
            m_Main._loading = screen;
            // The message box lives under the loading object, so it goes under XMain together with
            // it.
            m_Box = MessageBox(loading);
            loading.transform.parent = m_Main.transform;

            // Login must succeed at once; the actual exchange with the server follows and is
            // waited for below.
            Assert.True(m_Main.Login("alice", "secret", string.Empty));
            // Marks the login as one made with an existing account before the server's answer is
            // handled.
            MainService.loginType = MainService.LoginType.LoginByOldAccount;
            // Waits until the client has sent a main-service body that starts with 0,1, the login
            // request; answering before it arrives could match nothing. The Length > 1 check keeps
            // a one-byte body from being indexed past its end.
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(Main5000).Exists(b => b.Length > 1 && b[0] == 0 && b[1] == 1); }, 3000));
            // The login OK: 0,1 followed by eight bytes, which the client takes as leave to load
            // "Lobby".
            m_Server.Send(Main5000, new byte[] { 0, 1, 1, 2, 3, 4, 5, 6, 7, 8 });
            // The own info goes out right after the login OK. The main service handles bodies in
            // order, so it is read only after the scene change has been started.
            m_Server.Send(Main5000, OwnInfo("alice", level, 0, 0));
            // Application.loadedLevelName turns to "Lobby" once XMain has loaded the scene; three
            // seconds is the limit before the test fails.
            Assert.True(RunUntil(delegate { return Application.loadedLevelName == "Lobby"; }, 3000));
            // One frame at 30 fps lets the newly loaded scene run its first update before the root
            // is built.
            Player.Frame(1f / 30f);

            // The lobby root is built by hand with the members its jobs read: function panel, card
            // animation panel, mask collider, sounds, photo cache, info bar and launch bar.
            GameObject root = new GameObject("LobbyPanel");
            Lobby.Lobby lobby = root.AddComponent<Lobby.Lobby>();
            lobby.functionPanel = Child(root, "FunctionPanel");
            lobby.cardAnimPanel = Child(root, "CardAnimPanel");
            lobby.panelMask = Child(root, "Mask").AddComponent<BoxCollider>();
            lobby.sounds = Child(root, "Sounds").AddComponent<Public.SoundsLoader>();
            // The photo cache sits on the root itself; the photo test reads it through
            // lobby.m_FacebookPhoto.
            lobby.m_FacebookPhoto = root.AddComponent<PictureDB>();
            // The info bar must exist before the wait below, since the lobby hands the own info to
            // it on registration.
            lobby.basicInfo = OwnInfo(root);
            // The launch bar is needed by badges, panel toggles and whisper counts in nearly every
            // test.
            lobby.launchBar = Bar(lobby);
            // isRecvBasicInfo turns true once the lobby has taken the own info sent above;
            // BasicInfo.playerName then holds the login name.
            Assert.True(RunUntil(delegate { return lobby.isRecvBasicInfo; }, 3000));
            Assert.Equal("alice", BasicInfo.playerName);
            // the lobby is shown: message boxes are no longer queued (GameSelect.HideLoading)
            UIMsgBox.loadingLobby = false;
            // Five gender textures with the third left null, and a separate offline texture, so
            // panels that pick a texture by gender find one for each index they use here.
            m_Main.genders = new Texture2D[] { new Texture2D(1, 1), new Texture2D(1, 1), null, new Texture2D(1, 1), new Texture2D(1, 1) };
            m_Main.genderOffline = new Texture2D(1, 1);
            return lobby;
        }

        // the own info body (3): [gender][level 3][money 4] + name
        protected static byte[] OwnInfo(string name, int level, int money, int gender)
        {
            // [0,3][gender][level, 3 bytes][money, 4 bytes] followed by the UTF-16 name. For
            // example, OwnInfo("alice", 120, 1500, 1) holds 0,0,5,220 for the money, because 1500
            // = 5 × 256 + 220.
            return ServiceHardSocket.mergeArray(new byte[] { 0, 3, (byte)gender }, ServiceHardSocket.intto3Bytes(level), Int4(money), Encoding.Unicode.GetBytes(name));
        }

        protected static byte[] Int4(int value)
        {
            // Four bytes, most significant first. For example, 1000 gives 0,0,3,232, because 3 ×
            // 256 + 232 = 1000.
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        // the bodies sent before are handled once a later own info shows (the main service keeps their order)
        protected void Handled()
        {
            // The marker is the current level plus one; no other body in these tests sets that
            // level, so seeing it proves every earlier body has been handled. Each call raises the
            // player's level by one, which matters to the checks that depend on level.
            int level = BasicInfo.Level + 1;
            // The money is sent back unchanged and the gender as 0, so the marker changes nothing
            // but the level; a "nothing happened" assertion made after it is meaningful.
            Deliver(OwnInfo("alice", level, BasicInfo.Money, 0), delegate { return BasicInfo.Level == level; });
        }

        // a main-service body from the server, then frames until the client shows its effect
        protected void Deliver(byte[] body, Func<bool> done)
        {
            // The body goes out on the main service; done is then polled frame by frame for at
            // most three seconds, and the test fails if it never turns true.
            m_Server.Send(Main5000, body);
            Assert.True(RunUntil(done, 3000));
        }

        // the own info bar (name, level, money, rank, ping, gender, back and money buttons)
        private static BasicInfo OwnInfo(GameObject root)
        {
            // The info bar's widgets are built with the names and component types BasicInfo reads.
            // The labels and sprites are filled when the own info comes, and the back button's
            // visibility follows the back stack.
            GameObject go = Child(root, "BasicInfo");
            BasicInfo info = go.AddComponent<BasicInfo>();
            // The back button gets a collider so that clicks sent to it through UICamera.Notify
            // are taken as they would be in the scene.
            info.btnBack = Child(go, "Back");
            info.btnBack.AddComponent<BoxCollider>();
            info.btnMoney = Child(go, "Money");
            info.sex = Sprite(go, "Sex");
            info.ping = Sprite(go, "Ping");
            info.rank = Sprite(go, "Rank");
            info.rankProgress = Sprite(go, "RankProgress");
            info.PlayerName = Label(go, "LabelName");
            info.PlayerLevel = Label(go, "LabelLevel");
            info.PlayerMoney = Label(go, "LabelMoney");
            info.SystemTime = Label(go, "SystemTime");
            return info;
        }

        // the launch bar: its buttons and badges (each badge label under its own badge object)
        private static LaunchBar Bar(Lobby.Lobby lobby)
        {
            // The launch bar has its buttons and badges. Each badge label is the child "Num" of a
            // badge object, because the bar shows or hides the parent object, not the label.
            GameObject go = Child(lobby.gameObject, "LaunchBar");
            LaunchBar bar = go.AddComponent<LaunchBar>();
            bar.root = lobby;
            bar.btnOptions = Child(go, "Options");
            bar.btnCustomerService = Child(go, "CustomerService");
            bar.btnCustomerService.AddComponent<UISprite>();
            bar.btnEventLog = Child(go, "EventLog");
            bar.btnLottery = Child(go, "Lottery");
            bar.btnGuide = Child(go, "Guide");
            bar.m_MissionBtn = Child(go, "Mission");
            bar.numLotteryTicket = Label(Child(go, "TicketBadge"), "Num");
            bar.numCustomerService = Label(Child(go, "ServiceBadge"), "Num");
            bar.m_MissionTipBG = Child(go, "MissionBadge");
            bar.m_MissionTip = Label(bar.m_MissionTipBG, "Num");
            bar.m_WhisperTip = Child(go, "WhisperBadge");
            bar.m_WhisperTipCount = Label(bar.m_WhisperTip, "Num");
            // The whisper badge starts at "0" and hidden; the chat test expects it to show "1"
            // after one whisper while the chat is closed.
            bar.m_WhisperTipCount.text = "0";
            bar.m_WhisperTip.SetActive(false);
            return bar;
        }

        // a SliderPanel list (panel, scroll view, slider, container) whose rows are copies of row
        protected static SliderPanel SliderList(GameObject parent, string name, GameObject row)
        {
            // A list laid out as SliderPanel expects: a 300 by 300 clipping panel with a scroll
            // view, a slider with background and thumb, and a container widget that holds the
            // shown rows.
            GameObject list = Child(parent, name);
            GameObject panelGo = Child(list, "Panel");
            UIPanel panel = panelGo.AddComponent<UIPanel>();
            panel.SetRect(0f, 0f, 300f, 300f);
            UIScrollView view = panelGo.AddComponent<UIScrollView>();
            GameObject sliderGo = Child(list, "Slider");
            UISlider slider = sliderGo.AddComponent<UISlider>();
            slider.backgroundWidget = Child(sliderGo, "Background").AddComponent<UIWidget>();
            slider.thumb = Child(sliderGo, "Thumb").transform;
            SliderPanel sliderPanel = list.AddComponent<SliderPanel>();
            sliderPanel.m_Panel = panel;
            sliderPanel.m_ScrollView = view;
            sliderPanel.m_SliderBar = slider;
            sliderPanel.m_Container = Child(panelGo, "Container").AddComponent<UIWidget>();
            // The row prefab is parented under the list and made inactive, so only the copies
            // placed in the container count as shown rows.
            row.transform.parent = list.transform;
            row.SetActive(false);
            sliderPanel.m_ItemPrefab = row;
            // Five rows a page; the player card raises it to twenty so that all its activity bars
            // are shown at once.
            sliderPanel.m_ItemPerPage = 5;
            return sliderPanel;
        }

        // the rows a SliderPanel shows
        protected static List<GameObject> Rows(SliderPanel list)
        {
            List<GameObject> rows = new List<GameObject>();
            // Only active children of the container are returned, so a count reflects the rows on
            // screen and not any inactive copies the list keeps.
            foreach (Transform row in list.m_Container.transform)
            {
                if (row.gameObject.activeSelf)
                {
                    rows.Add(row.gameObject);
                }
            }
            return rows;
        }

        // the friends panel: friend and black lists (rows: Name, PhotoFB, Photo) and the add box
        protected static FriendsMgr Friends(Lobby.Lobby lobby)
        {
            // The friends panel is built inactive and switched on only after its lists and add box
            // are set, so its start-up code finds every member in place.
            GameObject go = Child(lobby.gameObject, "Friends");
            go.SetActive(false);
            FriendsMgr mgr = go.AddComponent<FriendsMgr>();
            // Both lists get the same row layout (a Name label, a PhotoFB texture and a Photo
            // sprite); only the member of FriendsMgr each one fills differs.
            foreach (string name in new string[] { "FriendList", "BlackList" })
            {
                GameObject row = new GameObject("FriendItem");
                Label(row, "Name");
                Child(row, "PhotoFB").AddComponent<UITexture>();
                Sprite(row, "Photo");
                GameObject listGo = Child(go, name);
                FriendsListMgr list = listGo.AddComponent<FriendsListMgr>();
                list.m_List = SliderList(listGo, "List", row);
                if (name == "FriendList")
                {
                    mgr.m_FriendsList = list;
                }
                else
                {
                    mgr.m_BlackList = list;
                }
            }
            // The add box starts hidden. OnAddFriendBtnClick and OnAddBalckBtnClick open it, and
            // OnAddBtnClick reads its input and sends the add or black request.
            GameObject add = Child(go, "AddInput");
            add.SetActive(false);
            mgr.m_AddInputMgr = add.AddComponent<AddInputMgr>();
            mgr.m_AddInputMgr.m_Title = Label(add, "Title");
            mgr.m_AddInputMgr.m_Description = Label(add, "Description");
            mgr.m_AddInputMgr.m_InputBox = Child(add, "Input").AddComponent<UIInput>();
            // The manager is registered on the lobby before activation, because lobby checks such
            // as IsFriendPlayer and IsBlockPlayer go through it.
            lobby.m_FriendsMgr = mgr;
            go.SetActive(true);
            // One frame lets the newly activated panel run its first update before the test sends
            // friend bodies.
            Frames(1);
            return mgr;
        }

        // a downloaded bundle panel (an inactive prefab that BundleLoader copies)
        protected static GameObject Bundle(string name)
        {
            // BundleLoader looks up bundles by name in this static table; a panel opened through
            // the launch bar is a copy of the prefab stored here.
            GameObject prefab = Prefab(name);
            Public.BundleLoader.bundles[name] = prefab;
            return prefab;
        }

        // a prefab (kept under an inactive holder, as assets do not run)
        protected static GameObject Prefab(string name)
        {
            // All prefabs share one inactive holder called "Bundles", created on first use. Being
            // inactive, the prefab and its children run none of their own code until a copy is
            // made elsewhere.
            GameObject holder = GameObject.Find("Bundles");
            if (holder == null)
            {
                holder = new GameObject("Bundles");
                holder.SetActive(false);
            }
            return Child(holder, name);
        }

        // a field the scene sets ([SerializeField] private)
        protected static void SetField(object target, string name, object value)
        {
            // Sets a public or non-public instance field by name through reflection. If no field
            // has that name, GetField returns null and the call throws, so a misspelt name fails
            // the test at once.
            target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
        }

        // the follow panel: six units made from the unit prefab (labels, sprites, four particle systems)
        protected static FollowPanel Follow(Lobby.Lobby lobby)
        {
            // The unit prefab sits under an inactive "Prefabs" object, so it stays a template;
            // FollowPanel makes its six units from it.
            GameObject prefabs = Child(lobby.gameObject, "Prefabs");
            prefabs.SetActive(false);
            GameObject unitGo = Child(prefabs, "FollowUnit");
            FollowUnit unit = unitGo.AddComponent<FollowUnit>();
            unit.gender = Sprite(unitGo, "Gender");
            unit.flashBackground = Sprite(unitGo, "Flash");
            unit.fb = Child(unitGo, "FB").AddComponent<UITexture>();
            unit.rank = Sprite(unitGo, "Rank");
            unit.friend = Label(unitGo, "Friend");
            unit.unitName = Label(unitGo, "Name");
            unit.money = Label(unitGo, "Money");
            unit.game = Label(unitGo, "Game");
            unit.dialog = Label(unitGo, "Dialog");
            // Four particle systems for the coin effects; the unit expects all four to be set even
            // though these tests check only labels and sprites.
            unit.coinsGold = Child(unitGo, "CoinsGold").AddComponent<ParticleSystem>();
            unit.coinsSilver = Child(unitGo, "CoinsSilver").AddComponent<ParticleSystem>();
            unit.coinsSilverWin = Child(unitGo, "CoinsSilverWin").AddComponent<ParticleSystem>();
            unit.coinsSilverLose = Child(unitGo, "CoinsSilverLose").AddComponent<ParticleSystem>();

            // The panel is built inactive and switched on after wideget, followPanel and unit are
            // set, then given two frames to create its units under "Units".
            GameObject go = Child(lobby.gameObject, "FollowPanel");
            go.SetActive(false);
            FollowPanel panel = go.AddComponent<FollowPanel>();
            panel.wideget = go.AddComponent<UIWidget>();
            panel.followPanel = Child(go, "Units");
            panel.unit = unitGo;
            lobby.followPanel = panel;
            go.SetActive(true);
            Frames(2);
            return panel;
        }

        protected static byte[] Body(byte[] head, string text)
        {
            // A command header followed by the text in UTF-16. For example, Body([0,0x34], "bob")
            // is 0,0x34 followed by six bytes, two for each letter.
            return ServiceHardSocket.mergeArray(head, Encoding.Unicode.GetBytes(text));
        }

        protected bool Sent(byte[] body)
        {
            // True once the client has sent a body equal to this one on the main service within
            // three seconds; the match is on the whole body.
            return m_Server.Expect(Main5000, body, 3000);
        }

        protected static void Frames(int n)
        {
            // Each frame advances the clock by a thirtieth of a second, the rate the lobby tests
            // use.
            for (int i = 0; i < n; i++)
            {
                Player.Frame(1f / 30f);
            }
        }

        protected static void Seconds(float s)
        {
            // Steps of 0.1 s until the running total reaches s, so Seconds(2f) is about twenty
            // frames; because the float sum is inexact, one frame more can be run.
            for (float t = 0f; t < s; t += 0.1f)
            {
                Player.Frame(0.1f);
            }
        }

        protected static UILabel Label(GameObject parent, string name)
        {
            // A child holding only a UILabel, used for every caption, count and name the panels
            // read.
            return Child(parent, name).AddComponent<UILabel>();
        }

        protected static UISprite Sprite(GameObject parent, string name)
        {
            return Child(parent, name).AddComponent<UISprite>();
        }

        protected static void Click(GameObject go)
        {
            // Sends "OnClick" to the object just as NGUI's camera would, with no hit test; the
            // object's click handlers run at once, within the call.
            UICamera.Notify(go, "OnClick", null);
        }

        protected void PressOk()
        {
            // A message box shows either OK and Cancel or a single OK. This clicks whichever is
            // active, so the same call dismisses both kinds.
            Click(m_Box.m_OkBtn.gameObject.activeSelf ? m_Box.m_OkBtn.gameObject : m_Box.m_OnlyOkBtn.gameObject);
        }
    }

    // The lobby's small panels
    public class LobbyPanelTests : LobbyTests
    {
        [Fact]
        public void Marquee_BonusLineShownEveryTwoSeconds_OffSettingDropsIt()
        {
            // The marquee label is on the same object as the Marquee component, so the text the
            // marquee shows can be read from label.text.
            Lobby.Lobby lobby = EnterLobby();
            GameObject go = Child(lobby.gameObject, "Marquee");
            UILabel label = go.AddComponent<UILabel>();
            lobby.marquees = go.AddComponent<Marquee>();
            Player.Frame(0.1f);

            // [06] "time,text": the bonus line runs on the marquee, unless the marquee is off
            m_Main.localSetting.marquee2 = false;
            m_Server.Send(Main5000, Body(new byte[] { 0, 6 }, "12:00,dropped"));
            // The in-order marker makes sure the dropped line has been handled before the setting
            // goes back on; without it the line could still be waiting and be shown.
            Handled();
            m_Main.localSetting.marquee2 = true;
            bool dropped = false;
            m_Server.Send(Main5000, Body(new byte[] { 0, 6 }, "12:01,hello"));
            // dropped is ORed on every poll, so even a single frame showing "dropped" before
            // "hello" would be caught.
            Assert.True(RunUntil(delegate { dropped |= label.text == "dropped"; return label.text == "hello"; }, 3000));
            Assert.False(dropped);
            // After two seconds the line has run its time and the marquee label is empty again.
            Seconds(2f);
            Assert.Equal(string.Empty, label.text);
        }

        // the settings panel as the lobby holds it: toggle sprites, popups, sliders, logout and verify-ID
        private static SoundPanel Settings(Lobby.Lobby lobby)
        {
            GameObject go = Child(lobby.gameObject, "PanelSound");
            go.SetActive(false);
            // The settings panel is built inactive and registered as lobby.panelSound; the test
            // activates it, so the panel reads the saved settings when it is switched on.
            SoundPanel panel = go.AddComponent<SoundPanel>();
            panel.musicSlider = Child(go, "Music").AddComponent<UISlider>();
            panel.soundSlider = Child(go, "Sound").AddComponent<UISlider>();
            panel.gameShake = Sprite(go, "GameShake");
            panel.handShake = Sprite(go, "HandShake");
            panel.marquee = Sprite(go, "Marquee");
            panel.marqueeType1 = Sprite(go, "Type1");
            panel.marqueeType2 = Sprite(go, "Type2");
            panel.marqueeType3 = Sprite(go, "Type3");
            panel.nodeChatDuration = Child(go, "ChatDuration");
            panel.nodeMarqueeTypes = Child(go, "MarqueeTypes");
            panel.chatList = Child(go, "ChatList").AddComponent<UIPopupList>();
            Label(panel.chatList.gameObject, "Label");
            panel.musicList = Child(go, "MusicList").AddComponent<UIPopupList>();
            Label(panel.musicList.gameObject, "Label");
            panel.btnLogout = Child(go, "Logout");
            panel.btnVerifyID = Child(go, "VerifyID");
            // The verify-ID button holds a caption as child 0 and the UIInput as child 1; the test
            // writes the ID through GetChild(1), so this order matters.
            Child(panel.btnVerifyID, "Caption");
            Child(panel.btnVerifyID, "Input").AddComponent<UIInput>();
            lobby.panelSound = go;
            return panel;
        }

        [Fact]
        public void Settings_TogglesAreKept_MarqueeHidden_VerifyIdNeedsInput()
        {
            Lobby.Lobby lobby = EnterLobby();
            lobby.marquees = Child(lobby.gameObject, "Marquees").AddComponent<Marquee>();
            lobby.marqueesLottery = Child(lobby.gameObject, "MarqueesLottery").AddComponent<Marquee>();
            SoundPanel panel = Settings(lobby);
            // Switching the panel on sets the toggle sprites from localSetting; the game shake
            // starts as "bt_on".
            panel.gameObject.SetActive(true);
            Assert.Equal("bt_on", panel.gameShake.spriteName);

            // A click flips both the sprite and localSetting.gameShake.
            Click(panel.gameShake.gameObject);
            Assert.Equal("bt_off", panel.gameShake.spriteName);
            Assert.False(m_Main.localSetting.gameShake);
            // Turning the marquee off also hides the lobby's marquee object straight away.
            Click(panel.marquee.gameObject);
            Assert.Equal("bt_off", panel.marquee.spriteName);
            Assert.False(lobby.marquees.gameObject.activeSelf);
            // close saves the settings; LocalSetting.Load reads them back, showing the choices
            // were written and not only held in memory.
            panel.close();
            Assert.False(LocalSetting.Load().gameShake);
            Assert.False(LocalSetting.Load().marquee);

            // verify ID: an empty field is refused (2000); else [00 EB] + device id \t id
            panel.gameObject.SetActive(true);
            panel.btnVerifyID.SetActive(true);
            // With the ID field empty, the click shows system message 2000 and sends nothing.
            Click(panel.btnVerifyID);
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(2000), m_Box.m_Message.text);
            panel.btnVerifyID.transform.GetChild(1).GetComponent<UIInput>().value = "A123";
            Click(panel.btnVerifyID);
            // The sent text is the device id, a tab and the typed ID, after the header 0,0xEB.
            Assert.True(Sent(Body(new byte[] { 0, 0xEB }, Utility.RentetiaUtility.GetDeviceID() + "\tA123")));
        }

        [Fact]
        public void SecurityCode_FieldsGetNewAndOldCodes_ShortListRefused()
        {
            Lobby.Lobby lobby = EnterLobby();
            // The launch bar is built disabled so that its own per-frame code does not run; only
            // its ACode button is read here.
            lobby.launchBar = Child(lobby.gameObject, "LaunchBar").AddComponent<LaunchBar>();
            lobby.launchBar.enabled = false;
            GameObject aCode = Child(lobby.gameObject, "ACode");
            aCode.AddComponent<UIButton>();
            lobby.launchBar.btnACode = aCode;
            GameObject go = Child(lobby.gameObject, "ActiveCode");
            PanelActiveCode panel = go.AddComponent<PanelActiveCode>();
            // Two fields; each gets a label for the new code and one for the old code.
            panel.activeCodeField = new ActiveCodeField[2];
            for (int i = 0; i < 2; i++)
            {
                panel.activeCodeField[i] = Child(go, "Field" + i).AddComponent<ActiveCodeField>();
                panel.activeCodeField[i].m_NewCode = Label(panel.activeCodeField[i].gameObject, "New");
                panel.activeCodeField[i].m_OldCode = Label(panel.activeCodeField[i].gameObject, "Old");
            }
            lobby.activeCode = panel;

            // [0A] UTF-16 "new,old,...": a list too short for the fields is refused
            m_Server.Send(Main5000, Body(new byte[] { 0, 10 }, "A,"));
            // Waiting for the marker makes the disabled-button check below follow the handling of
            // the short list, not run before it.
            Handled();
            Assert.False(lobby.launchBar.btnACode.GetComponent<UIButton>().isEnabled);

            // "A,,B,C" gives four entries: field 0 gets new "A" with an empty old code, field 1
            // gets "B" and "C".
            Deliver(Body(new byte[] { 0, 10 }, "A,,B,C"), delegate { return panel.activeCodeField[0].m_NewCode.text == "A"; });
            // An empty old code hides its label rather than showing a blank.
            Assert.False(panel.activeCodeField[0].m_OldCode.gameObject.activeSelf);
            Assert.Equal("B", panel.activeCodeField[1].m_NewCode.text);
            Assert.Equal("C", panel.activeCodeField[1].m_OldCode.text);
            Assert.True(lobby.launchBar.btnACode.GetComponent<UIButton>().isEnabled);
        }

        [Fact]
        public void Guide_TabShowsItsPage_TabSixHidden()
        {
            Lobby.Lobby lobby = EnterLobby();
            // The guide page is built under functionPanel with tab sprites named "1", "2" and "6",
            // each with a caption label, and pages named "1" and "2" under a clipped panel.
            GameObject go = Child(lobby.functionPanel, "PanelGuide");
            go.SetActive(false);
            PanelGuide guide = go.AddComponent<PanelGuide>();
            guide.tabRoot = Child(go, "Tabs");
            guide.tabRoot.AddComponent<UIGrid>();
            foreach (string name in new string[] { "1", "2", "6" })
            {
                Sprite(guide.tabRoot, name);
                Label(guide.tabRoot.transform.Find(name).gameObject, "Label");
            }
            GameObject clip = Child(go, "Clip");
            clip.AddComponent<UIPanel>();
            guide.pageRoot = Child(clip, "Pages");
            Child(guide.pageRoot, "1");
            GameObject page2 = Child(guide.pageRoot, "2");
            Label(page2, "Chat");
            Label(page2, "Channel");
            guide.pageScrollbar = Child(go, "Scrollbar").AddComponent<UIScrollBar>();
            guide.btnClose = Child(go, "Close");
            go.SetActive(true);
            // One frame after activation the guide has selected tab 1, showing page "1", and has
            // hidden tab "6".
            Frames(1);

            Assert.True(guide.pageRoot.transform.Find("1").gameObject.activeSelf);
            Assert.False(guide.tabRoot.transform.Find("6").gameObject.activeSelf);
            // Clicking tab "2" shows page "2" and hides page "1"; the chosen tab takes sprite
            // "tab_1" and the other takes "tab_2".
            Click(guide.tabRoot.transform.Find("2").gameObject);
            Assert.True(page2.activeSelf);
            Assert.False(guide.pageRoot.transform.Find("1").gameObject.activeSelf);
            Assert.Equal("tab_1", guide.tabRoot.transform.Find("2").GetComponent<UISprite>().spriteName);
            Assert.Equal("tab_2", guide.tabRoot.transform.Find("1").GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void CardAnimation_ShowsTheText_ThenDestroysItselfAndCallsBack()
        {
            Lobby.Lobby lobby = EnterLobby();
            GameObject go = Child(lobby.cardAnimPanel, "CardAni");
            go.AddComponent<UITexture>();
            // The card animation gets two 2 by 2 textures as frames and a label for its text; one
            // frame lets it start before Play is called.
            CardAni ani = go.AddComponent<CardAni>();
            ani.AllTextures = new Texture2D[] { new Texture2D(2, 2), new Texture2D(2, 2) };
            ani.text = Label(go, "Text");
            Frames(1);
            bool done = false;
            // Play sets the text at once but keeps the label hidden at first.
            ani.Play("Card!", delegate { done = true; });
            Assert.Equal("Card!", ani.text.text);
            Assert.False(ani.text.gameObject.activeSelf);
            // After one second the text shows and the callback has not run yet.
            Seconds(1f);
            Assert.True(ani.text.gameObject.activeSelf);
            Assert.False(done);
            // About 4.5 seconds in total: the callback has run and the animation has destroyed its
            // own object, so it is no longer found under the panel.
            Seconds(3.5f);
            Assert.True(done);
            Assert.Null(lobby.cardAnimPanel.transform.Find("CardAni"));
        }

        [Fact]
        public void Terms_SkinnedAsMessageBox_AgreeAtLevelZeroShowsTheHint()
        {
            Lobby.Lobby lobby = EnterLobby();
            GameObject go = Child(lobby.gameObject, "RulePanel");
            RulePanel rule = go.AddComponent<RulePanel>();
            rule.frame = Sprite(go, "Frame");
            rule.btnOK = Child(go, "OK");
            rule.btnOK.AddComponent<UISprite>();
            rule.btnCancel = Child(go, "Cancel");
            // After one frame the terms panel has set its frame and OK button to the message box
            // look, "sys_bg" and "btn_blue".
            Frames(1);
            Assert.Equal("sys_bg", rule.frame.spriteName);
            Assert.Equal("btn_blue", rule.btnOK.GetComponent<UISprite>().spriteName);

            Assert.False(UIMsgBox.IsShow());
            // The player is still at level 0 from EnterLobby; agreeing hides the terms and shows a
            // message box hint.
            rule.onClickAgree();
            Assert.False(go.activeSelf);
            Assert.True(UIMsgBox.IsShow());
        }

        [Fact]
        public void WebLinks_NoBrowserShowsTheMessage_ToggleShowsTheObjects()
        {
            Lobby.Lobby lobby = EnterLobby();
            GameObject links = Child(lobby.gameObject, "WebSite");
            links.AddComponent<WebSite>();
            // The link object's name is meant to open something that does not exist here, so
            // clicking it shows a message box instead.
            GameObject link = Child(links, "no-such-program-games-test");
            GameObject toggle = Child(lobby.gameObject, "Toggle");
            UIButton button = toggle.AddComponent<UIButton>();
            button.normalSprite = "btn_n";
            button.pressedSprite = "btn_p";
            StatusController status = toggle.AddComponent<StatusController>();
            status.toogleButton = button;
            // The controlled objects start shown; the assertion after the first click expects them
            // hidden, so the controller sets their state itself.
            status.ControlledObject = new GameObject[] { Child(lobby.gameObject, "A"), Child(lobby.gameObject, "B") };
            Frames(1);

            Click(link);
            Assert.True(UIMsgBox.IsShow());
            Assert.False(status.ControlledObject[0].activeSelf);
            // One click on the toggle shows both controlled objects and puts the pressed sprite in
            // the button's normal sprite.
            Click(toggle);
            Assert.True(status.ControlledObject[0].activeSelf && status.ControlledObject[1].activeSelf);
            Assert.Equal("btn_p", button.normalSprite);
        }
    }

    // Friends, blacklist and the follow panel
    public class LobbyFriendsTests : LobbyTests
    {
        private static GameObject Row(SliderPanel list, string name)
        {
            // Looks a shown row up by its Name label; List.Find returns null when no row matches,
            // and the next member access then fails the test.
            return Rows(list).Find(r => r.transform.Find("Name").GetComponent<UILabel>().text == name);
        }

        [Fact]
        public void Friends_ListLoginLogout_OfflineClickRemoves_AddSendsTheName()
        {
            Lobby.Lobby lobby = EnterLobby();
            FriendsMgr friends = Friends(lobby);
            SliderPanel list = friends.m_FriendsList.m_List;

            // [33] + "0amy,1bob": the list (gender, name); [35] + "0cal": cal logs in
            Deliver(Body(new byte[] { 0, 0x33 }, "0amy,1bob"), delegate { return Rows(list).Count == 2; });
            Deliver(Body(new byte[] { 0, 0x35 }, "0cal"), delegate { return Rows(list).Count == 3; });
            Assert.Equal("boy", Row(list, "amy").transform.Find("Photo").GetComponent<UISprite>().spriteName);
            // bob is in the friend list and, having just been listed, counts as online.
            Assert.True(lobby.IsFriendPlayer("bob"));
            Assert.True(lobby.IsOnlinePlayer("bob"));

            // [36] with a bare name logs him out; his row turns to the "nobody" sprite and a grey
            // name.
            Deliver(Body(new byte[] { 0, 0x36 }, "bob"), delegate { return !lobby.IsOnlinePlayer("bob"); });
            Assert.Equal("nobody", Row(list, "bob").transform.Find("Photo").GetComponent<UISprite>().spriteName);
            Assert.Equal(Color.gray, Row(list, "bob").transform.Find("Name").GetComponent<UILabel>().color);

            // an offline friend: the click asks, OK removes him [00 34]+name
            Click(Row(list, "bob"));
            Assert.True(UIMsgBox.IsShow());
            PressOk();
            Assert.True(Sent(Body(new byte[] { 0, 0x34 }, "bob")));
            // The list changes only when the server echoes [34] "bob"; then three rows go down to
            // two.
            Deliver(Body(new byte[] { 0, 0x34 }, "bob"), delegate { return Rows(list).Count == 2; });

            // add: one's own name is refused (30026); another name goes as [00 33]+name, black as [00 3D]
            friends.OnAddFriendBtnClick();
            friends.m_AddInputMgr.m_InputBox.value = "alice";
            friends.m_AddInputMgr.OnAddBtnClick();
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(30026), m_Box.m_Message.text);
            Assert.False(friends.m_AddInputMgr.gameObject.activeSelf);
            friends.OnAddFriendBtnClick();
            friends.m_AddInputMgr.m_InputBox.value = "carol";
            friends.m_AddInputMgr.OnAddBtnClick();
            // The black button reuses the same add box; a name typed there goes out with 0x3D in
            // place of 0x33.
            friends.OnAddBalckBtnClick();
            friends.m_AddInputMgr.m_InputBox.value = "dan";
            friends.m_AddInputMgr.OnAddBtnClick();
            Assert.True(Sent(Body(new byte[] { 0, 0x33 }, "carol")));
            Assert.True(Sent(Body(new byte[] { 0, 0x3D }, "dan")));
            // Checks that no add request for "alice" was sent, decoding the UTF-16 text after the
            // two header bytes of every 0x33 body.
            Assert.False(m_Server.ReceivedBodies(Main5000).Exists(b => b.Length > 2 && b[1] == 0x33 && Encoding.Unicode.GetString(b, 2, b.Length - 2) == "alice"));
        }

        [Fact]
        public void FacebookFriends_SignedInAnswerListsThem_RefusedAnswerAddsNone()
        {
            Lobby.Lobby lobby = EnterLobby();
            GameObject go = Child(lobby.gameObject, "FBFriends");
            go.SetActive(false);
            // The Facebook friends panel has a close button label at BG/CloseBtn and a
            // FriendsListMgr whose rows are laid out like the friends panel's rows.
            JSFBFriendsMgr fb = go.AddComponent<JSFBFriendsMgr>();
            Label(Child(Child(go, "BG"), "CloseBtn"), "Label");
            GameObject row = new GameObject("FriendItem");
            Label(row, "Name");
            Child(row, "PhotoFB").AddComponent<UITexture>();
            Sprite(row, "Photo");
            GameObject listGo = Child(go, "List");
            fb.m_FriendsList = listGo.AddComponent<FriendsListMgr>();
            fb.m_FriendsList.m_List = SliderList(listGo, "List", row);
            lobby.fbFriendsMgr = fb;
            // SwitchFBFriendsView opens the panel when it is closed and closes it when open; the
            // second call at the end of the test hides it.
            lobby.launchBar.SwitchFBFriendsView();
            Frames(1);
            Assert.True(go.activeSelf);

            // the SDK's answer without a sign-in is an error: no rows
            fb.GetFBFriends(new FBResult(string.Empty, "not signed in"));
            Assert.Empty(Rows(fb.m_FriendsList.m_List));
            // signed in: {data:[{id,name}]} lists each friend with the Facebook mark until the picture comes
            fb.GetFBFriends(new FBResult("{\"data\":[{\"id\":\"123\",\"name\":\"Ann Lee\"},{\"id\":\"456\",\"name\":\"Bo\"}]}", null));
            List<GameObject> rows = Rows(fb.m_FriendsList.m_List);
            Assert.Equal(new[] { "Ann Lee", "Bo" }, rows.ConvertAll(r => r.transform.Find("Name").GetComponent<UILabel>().text));
            Assert.Equal("fb", rows[0].transform.Find("Photo").GetComponent<UISprite>().spriteName);
            Assert.Equal("456", fb.m_FriendsList.m_FriendsListData[1].FBID);
            lobby.launchBar.SwitchFBFriendsView();
            Assert.False(go.activeSelf);
        }

        [Fact]
        public void FollowRefusals_OneselfAndAFollowedPlayer()
        {
            Lobby.Lobby lobby = EnterLobby();
            Friends(lobby);
            FollowPanel panel = Follow(lobby);
            // Without this, any follow request is refused with 21158 until the first listen has
            // ended; setting it lets the name checks be reached.
            panel.isFristListenEnd = true;

            // Following oneself is refused with 21160.
            panel.addFollowPlayer("alice");
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(21160), m_Box.m_Message.text);
            PressOk();
            FollowUnit unit = panel.followPanel.GetComponentsInChildren<FollowUnit>()[0];
            // Adds bob as followed through the server's [79] add body, so that a second request
            // for him can be refused.
            Deliver(Body(new byte[] { 0, 0x79, 1, 1, 3, 0, 0, 1, 0, 0, 0, 1 }, "bob"), delegate { return unit.unitName.text == "bob"; });
            panel.addFollowPlayer("bob");
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(21161), m_Box.m_Message.text);
            PressOk();
            // Neither refused request may send [00 79 01]; the Length > 3 check skips the short
            // bodies.
            Assert.False(m_Server.ReceivedBodies(Main5000).Exists(b => b.Length > 3 && b[1] == 0x79 && b[2] == 1));
        }

        [Fact]
        public void Follow_AddedPlayerShown_FollowAndStopSendTheirPackets()
        {
            Lobby.Lobby lobby = EnterLobby();
            Friends(lobby);
            FollowPanel panel = Follow(lobby);
            FollowUnit[] units = panel.followPanel.GetComponentsInChildren<FollowUnit>();
            // The follow panel makes six units from the prefab when it starts up.
            Assert.Equal(6, units.Length);

            // [79][01 add][01 free][room 7][level 120][money 1000] + name: a free unit shows him
            Deliver(Body(new byte[] { 0, 0x79, 1, 1, 7, 0, 0, 120, 0, 0, 0x03, 0xE8 }, "bob"), delegate { return units[0].unitName.text == "bob"; });
            Assert.Equal("1000", units[0].money.text);
            // Level 120 gives the rank sprite "rank_2", the same as the own info bar gives in the
            // info test.
            Assert.Equal("rank_2", units[0].rank.spriteName);
            Assert.Equal("Game 07", units[0].game.text);
            // [79][0D room][room 24][money 1000] + name: he moved to Game 24
            Deliver(Body(new byte[] { 0, 0x79, 13, 24, 0, 0, 0x03, 0xE8 }, "bob"), delegate { return units[0].game.text == "Game 24"; });
            // not a friend: his gender is asked [00 0F 00]+name; the answer [0F 00][sex 1][level 3] .. name at 19 shows it
            Assert.True(Sent(Body(new byte[] { 0, 0x0F, 0 }, "bob")));
            // The answer is seven header bytes, twelve zero bytes and the name, so the name starts
            // at 7 + 12 = 19; sex 1 shows "girl".
            Deliver(ServiceHardSocket.mergeArray(new byte[] { 0, 0x0F, 0, 1, 0, 0, 120 }, new byte[12], Encoding.Unicode.GetBytes("bob")), delegate { return units[0].gender.spriteName == "girl"; });

            // following is refused until the first listen has ended (21158)
            panel.isSendRequest = false;
            panel.addFollowPlayer("amy");
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(21158), m_Box.m_Message.text);
            panel.isFristListenEnd = true;
            // With the first listen marked as ended, the add goes out as [00 79 01]+name.
            panel.addFollowPlayer("amy");
            Assert.True(Sent(Body(new byte[] { 0, 0x79, 1 }, "amy")));

            // [79][0A remove] + name: the unit stops following [00 79 00]+name and is cleared
            Deliver(Body(new byte[] { 0, 0x79, 10 }, "bob"), delegate { return units[0].unitName.text == string.Empty; });
            Assert.True(Sent(Body(new byte[] { 0, 0x79, 0 }, "bob")));
        }
    }

    // The lobby chat: lines, whispers, channels and their members
    public class LobbyChatTests : LobbyTests
    {
        private static UIButton ChatButton(GameObject parent, string name)
        {
            // Chat buttons get a sprite and a collider, as the chat code sets their sprites and
            // they take clicks.
            UIButton button = Child(parent, name).AddComponent<UIButton>();
            button.gameObject.AddComponent<UISprite>();
            button.gameObject.AddComponent<BoxCollider>();
            return button;
        }

        private static UIInput Input(GameObject parent, string name)
        {
            // An input whose label is a child "Label"; the chat reads and clears value through it.
            UIInput input = Child(parent, name).AddComponent<UIInput>();
            input.label = Label(input.gameObject, "Label");
            return input;
        }

        // the chat room (hidden) as the lobby holds it, and the bubbles over the lobby (JSNewsShowFast)
        internal static ChatControler Chat(Lobby.Lobby lobby)
        {
            // The news bubbles over the lobby share their root as panelRef, with a measuring
            // label; chat lines may also be shown here.
            GameObject news = Child(lobby.gameObject, "News");
            JSNewsShowFast bubbles = news.AddComponent<JSNewsShowFast>();
            bubbles.NEWSRoot = Child(news, "Root");
            bubbles.panelRef = bubbles.NEWSRoot;
            bubbles.theLabelObj = Label(news, "Measure");

            GameObject go = Child(lobby.gameObject, "Chat");
            go.SetActive(false);
            ChatControler chat = go.AddComponent<ChatControler>();
            // The width of the special label is set to 640 for the chat's text layout.
            chat.m_SpecialLb = Label(go, "Special");
            chat.m_SpecialLb.width = 640;

            GameObject textGo = Child(go, "ChatText");
            ChatTextMgr text = textGo.AddComponent<ChatTextMgr>();
            text.m_BG = textGo.AddComponent<UIWidget>();
            text.m_ChannelName = Label(textGo, "ChannelName");
            text.m_ChatInput = Input(textGo, "ChatInput");
            text.m_NameInput = Input(textGo, "NameInput");
            text.m_SettingBtn = ChatButton(textGo, "Setting");
            text.m_ChatTypeBtn = ChatButton(textGo, "ChatType");
            text.m_EmoticonBtn = ChatButton(textGo, "Emoticon");
            text.m_ColorPlateBtn = ChatButton(textGo, "ColorPlate");
            text.m_WhisperNameBtn = ChatButton(textGo, "WhisperName");
            text.m_ColorPlatePage = Child(textGo, "Colors").AddComponent<Utility.ChatColor>();
            text.m_EmoticonPage = Child(textGo, "Emoticons").AddComponent<Utility.MainEmoticon>();
            // The emoticon page's sprite root is the page itself, so the emoticon table is built
            // from its sprite children.
            text.m_EmoticonPage.m_EmotcionRootTrans = text.m_EmoticonPage.transform;
            GameObject line = new GameObject("Line");
            // Each chat line is a row with a UILabel and a ChatTextItem, the same pair the
            // chat-line click test uses.
            line.AddComponent<UILabel>();
            line.AddComponent<ChatTextItem>();
            text.m_List = SliderList(textGo, "Lines", line);
            GameObject namesGo = Child(textGo, "Names");
            text.m_ChatNameMgr = namesGo.AddComponent<ChatNameMgr>();
            GameObject nameRow = new GameObject("Name");
            nameRow.AddComponent<UILabel>();
            text.m_ChatNameMgr.m_List = SliderList(namesGo, "List", nameRow);
            GameObject settingGo = Child(textGo, "Settings");
            text.m_ChatSettingMgr = settingGo.AddComponent<ChatSettingMgr>();
            text.m_ChatSettingMgr.m_ClearBtn = ChatButton(settingGo, "Clear");
            text.m_ChatSettingMgr.m_ChannelBtn = ChatButton(settingGo, "Channel");
            text.m_ChatSettingMgr.m_WhisperBtn = ChatButton(settingGo, "Whisper");
            chat.m_ChatTextMgr = text;

            GameObject playersGo = Child(go, "Players");
            chat.m_PlayerListMgr = playersGo.AddComponent<PlayerListMgr>();
            chat.m_PlayerListMgr.m_DirBtn = Sprite(playersGo, "Dir");
            chat.m_PlayerListMgr.m_PlayerListPage = Child(playersGo, "Page");
            GameObject playerRow = new GameObject("Player");
            Label(playerRow, "Name");
            Child(playerRow, "GenderFB").AddComponent<UITexture>();
            Sprite(playerRow, "Gender");
            // Player rows carry a Name label, a GenderFB texture and a Gender sprite; the channel
            // test reads Name and Gender.
            chat.m_PlayerListMgr.m_List = SliderList(chat.m_PlayerListMgr.m_PlayerListPage, "List", playerRow);

            GameObject channelsGo = Child(go, "Channels");
            chat.m_ChannelListMgr = channelsGo.AddComponent<Utility.ChannelListMgr>();
            chat.m_ChannelListMgr.m_DirBtn = Sprite(channelsGo, "Dir");
            chat.m_ChannelListMgr.m_ChannelListPage = Child(channelsGo, "Page");
            chat.m_ChannelListMgr.m_StayChannelName = Label(channelsGo, "Stay");
            GameObject channelRow = new GameObject("Channel");
            Label(channelRow, "Name");
            Label(channelRow, "Num");
            Child(channelRow, "Hot");
            // Channel rows carry Name and Num labels and a Hot marker that is shown only for
            // recommended channels.
            chat.m_ChannelListMgr.m_List = SliderList(chat.m_ChannelListMgr.m_ChannelListPage, "List", channelRow);

            lobby.m_ChatController = chat;
            // Switched on for one frame so every chat component starts up, then off again, so the
            // chat is closed the way the whisper badge test needs.
            go.SetActive(true);
            Frames(1);
            go.SetActive(false);
            return chat;
        }

        private static List<string> Texts(SliderPanel list, string child)
        {
            // With child null the row's own label is read (chat lines); otherwise the label of the
            // named child.
            return Rows(list).ConvertAll(r => (child == null ? r.transform : r.transform.Find(child)).GetComponent<UILabel>().text);
        }

        [Fact]
        public void Chat_LineSentAndShown_BlockedSpeakerDropped_WhisperRemembered()
        {
            Lobby.Lobby lobby = EnterLobby();
            FriendsMgr friends = Friends(lobby);
            ChatControler chat = Chat(lobby);
            ChatTextMgr text = chat.m_ChatTextMgr;

            // no colour chosen: [00 11] + "1" + text
            text.m_ChatInput.value = "hello";
            text.OnChatSubmit();
            Assert.True(Sent(Body(new byte[] { 0, 0x11 }, "1hello")));
            Assert.Equal(string.Empty, text.m_ChatInput.value);

            // a channel line: colour code, "speaker：text"; a blocked speaker's line is dropped
            m_Server.Send(Main5000, Body(new byte[] { 0, 20 }, "1amy：hi"));
            // [3D] "0bob" puts bob on the block list, and the lobby then reports him blocked.
            Deliver(Body(new byte[] { 0, 0x3D }, "0bob"), delegate { return lobby.IsBlockPlayer("bob"); });
            m_Server.Send(Main5000, Body(new byte[] { 0, 20 }, "1bob：spam"));
            // The marker makes sure bob's line has been handled, so a single row shows it was
            // dropped, not still waiting.
            Handled();
            List<string> lines = Texts(text.m_List, null);
            Assert.Single(lines);
            Assert.EndsWith("amy：hi", lines[0]);

            // a whisper while the chat is closed: the badge counts it, the partner is remembered; a comma stays in its text
            Deliver(Body(new byte[] { 0, 0x38 }, "amy,psst, later"), delegate { return lobby.launchBar.m_WhisperTip.activeSelf; });
            Assert.Equal("1", lobby.launchBar.m_WhisperTipCount.text);
            // The partner goes into PanelBilkReport.m_nameChated, a static list that the scam
            // report later offers as a target.
            Assert.Contains("amy", PanelBilkReport.m_nameChated);
            Assert.Equal(2, Rows(text.m_List).Count);
            Assert.EndsWith("psst, later", Texts(text.m_List, null)[1]);

            // whispering a blocked player is refused (30008); else [00 37] + "name,text"
            chat.OpenWhisperPage("bob");
            text.m_ChatInput.value = "x";
            // Whispering a blocked player is refused with 30008 before anything is sent.
            text.OnChatSubmit();
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(30008), m_Box.m_Message.text);
            PressOk();
            chat.OpenWhisperPage("amy");
            text.m_ChatInput.value = "yo";
            text.OnChatSubmit();
            Assert.True(Sent(Body(new byte[] { 0, 0x37 }, "amy,yo")));
            // the server's answers: the own whisper [37] is listed; a refused one [39 01] tells the player (30010)
            Deliver(Body(new byte[] { 0, 0x37 }, "amy,yo"), delegate { return Rows(text.m_List).Count == 3; });
            // [39 01] reports that the whisper partner is not online; its text is checked below.
            Deliver(new byte[] { 0, 0x39, 1 }, delegate { return UIMsgBox.IsShow(); });
            Assert.Equal("This player is not online.", m_Box.m_Message.text);
            // No whisper body starting with "bob" was sent, so the refusal above really stopped
            // it.
            Assert.False(m_Server.ReceivedBodies(Main5000).Exists(b => b.Length > 2 && b[1] == 0x37 && Encoding.Unicode.GetString(b, 2, b.Length - 2).StartsWith("bob")));
        }

        [Fact]
        public void ChatRules_HiOncePerDay_ChannelFilterHidesLines_FloodBacksToLogin()
        {
            Lobby.Lobby lobby = EnterLobby();
            ChatControler chat = Chat(lobby);
            ChatTextMgr text = chat.m_ChatTextMgr;
            chat.gameObject.SetActive(true);
            Frames(1);

            // "hi" claims the day's greeting once: [00 0F 11 62 9E]
            text.m_ChatInput.value = "hi all";
            text.OnChatSubmit();
            text.m_ChatInput.value = "hi again";
            text.OnChatSubmit();
            Assert.True(Sent(Body(new byte[] { 0, 0x11 }, "1hi again")));
            // The second "hi" line is sent as plain chat only; exactly one five-byte greeting body
            // was sent, so the greeting is claimed once a day.
            Assert.Single(m_Server.ReceivedBodies(Main5000).FindAll(b => b.Length == 5 && b[1] == 0x0F && b[2] == 0x11 && b[3] == 0x62 && b[4] == 0x9E));

            // the channel button filters the channel lines out (bit 2); system lines stay
            m_Server.Send(Main5000, Body(new byte[] { 0, 20 }, "1amy：hi"));
            // [36 0 58] is a system line, so the list now holds the channel line and the system
            // line.
            Deliver(new byte[] { 0, 36, 0, 58 }, delegate { return Rows(text.m_List).Count == 2; });
            Click(text.m_ChatSettingMgr.m_ChannelBtn.gameObject);
            // The filter value goes from 1 to 5, which is 0b101: bit 2 is set alongside bit 0, and
            // only the system line stays shown.
            Assert.Equal(5, text.m_ChatSettingType);
            Assert.Single(Rows(text.m_List));
            // While channel lines are hidden the button shows "btn_unshow"; a second click clears
            // the bit and both rows show again.
            Assert.Equal("btn_unshow", text.m_ChatSettingMgr.m_ChannelBtn.normalSprite);
            Click(text.m_ChatSettingMgr.m_ChannelBtn.gameObject);
            Assert.Equal(2, Rows(text.m_List).Count);

            // more than 8 lines within 1.5 s each: back to the login
            for (int i = 0; i < 8; i++)
            {
                text.m_ChatInput.value = "spam " + i;
                text.OnChatSubmit();
            }
            Frames(2);
            // After two frames XMain has gone back to the login and dropped its lobby.
            Assert.True(m_Main.isInLogin());
            Assert.Null(m_Main.lobby);
        }

        [Fact]
        public void Channels_ListAndMembers_CreateNeedsALevel()
        {
            Lobby.Lobby lobby = EnterLobby();
            ChatControler chat = Chat(lobby);
            chat.gameObject.SetActive(true);
            Utility.ChannelListMgr channels = chat.m_ChannelListMgr;
            PlayerListMgr players = chat.m_PlayerListMgr;
            // Both lists are made visible so that rows are shown as the bodies come in.
            channels.SetVisibile(true);
            players.SetVisibile(true);

            // "fName,count,...": f 1 marks a recommended channel
            Deliver(Body(new byte[] { 0, 23 }, "1Main,12,0Room,3"), delegate { return Rows(channels.m_List).Count == 2; });
            Assert.Equal(new[] { "Main", "Room" }, Texts(channels.m_List, "Name"));
            Assert.Equal(new[] { "12", "3" }, Texts(channels.m_List, "Num"));
            Assert.True(Rows(channels.m_List)[0].transform.Find("Hot").gameObject.activeSelf);
            Assert.False(Rows(channels.m_List)[1].transform.Find("Hot").gameObject.activeSelf);

            // the room: its name, then its members [sex, icon, length, name]
            // a new channel [25 00][count 2] + name
            Deliver(Body(new byte[] { 0, 25, 0, 0, 5 }, "Fun"), delegate { return Rows(channels.m_List).Count == 3; });
            // [19 01]+name is the room the player stays in, shown in the Stay label.
            Deliver(Body(new byte[] { 0, 19, 1 }, "Room"), delegate { return channels.m_StayChannelName.text == "Room"; });
            players.SetVisibile(true);
            // [21] adds a member: sex, icon and the name's byte length, 6 for "amy" because each
            // UTF-16 letter takes two bytes; amy has sex 1 and shows "girl".
            m_Server.Send(Main5000, Body(new byte[] { 0, 21, 1, 1, 6 }, "amy"));
            Deliver(Body(new byte[] { 0, 21, 0, 1, 6 }, "bob"), delegate { return Rows(players.m_List).Count == 2; });
            Assert.Equal(new[] { "amy", "bob" }, Texts(players.m_List, "Name"));
            Assert.Equal("girl", Rows(players.m_List)[0].transform.Find("Gender").GetComponent<UISprite>().spriteName);
            // Being listed in the room also counts bob as online for the lobby.
            Assert.True(lobby.IsOnlinePlayer("bob"));
            // [22]+name takes a member out of the room.
            Deliver(Body(new byte[] { 0, 22 }, "amy"), delegate { return Rows(players.m_List).Count == 1; });
            Assert.Equal(new[] { "bob" }, Texts(players.m_List, "Name"));

            // creating a channel needs a level above 0 (21103)
            GameObject createGo = Child(chat.gameObject, "Create");
            CreateChannelMgr create = createGo.AddComponent<CreateChannelMgr>();
            create.m_CreateChannelPage = Child(createGo, "Page");
            create.m_CreateChannelPage.SetActive(false);
            create.m_ChannelName = Input(createGo, "Name");
            create.m_ChannelPsw = Input(createGo, "Password");
            // At level 0 creating is refused with 21103; the page stays closed and the message box
            // shows.
            create.OnCreateChannelBtnClick();
            Assert.False(create.m_CreateChannelPage.activeSelf);
            Assert.True(UIMsgBox.IsShow());
            // Level 5 from a new own info lets the same click open the create page.
            Deliver(OwnInfo("alice", 5, 0, 0), delegate { return BasicInfo.Level == 5; });
            create.OnCreateChannelBtnClick();
            Assert.True(create.m_CreateChannelPage.activeSelf);

            // OK: a name with a refused word (25907) is refused (21104); another goes out as [0,19] "name,password"
            UIButton sure = Scene.Button(create.m_CreateChannelPage, "Sure");
            sure.onClick.Add(new EventDelegate(create.OnSureBtnClick));
            // Dismisses the level refusal that is still showing, so the box read after the next
            // click is the new one.
            PressOk();
            create.m_ChannelName.value = "GM room";
            Click(sure.gameObject);
            // "GM room" holds a refused word (25907) and gets the name refusal (21104).
            Assert.Equal("This channel name cannot be used.", m_Box.m_Message.text);
            PressOk();
            create.m_ChannelName.value = "Fun";
            Click(sure.gameObject);
            // An accepted name goes out as "name,password"; the empty password leaves "Fun," and
            // the page closes.
            Assert.True(Sent(Body(new byte[] { 0, 19 }, "Fun,")));
            Assert.False(create.m_CreateChannelPage.activeSelf);
        }
    }

    // The launch bar and the panels it opens
    public class LobbyLaunchBarTests : LobbyTests
    {
        [Fact]
        public void LaunchBar_TogglesPanels_LoadsBundles_ClosesTheOthers_Refusals()
        {
            Lobby.Lobby lobby = EnterLobby();
            LaunchBar bar = lobby.launchBar;
            lobby.panelSound = Child(lobby.gameObject, "PanelSound");
            lobby.panelSound.SetActive(false);
            // Registered as a bundle, so the guide button loads a copy of it rather than a scene
            // object.
            GameObject guide = Bundle("PanelGuide");

            // The options button toggles the settings panel and the mask with it; the second click
            // turns both off.
            Click(bar.btnOptions);
            Assert.True(lobby.panelSound.activeSelf);
            Assert.True(lobby.panelMask.enabled);
            Click(bar.btnOptions);
            Assert.False(lobby.panelSound.activeSelf);
            Assert.False(lobby.panelMask.enabled);

            // a bundle panel is loaded under functionPanel; opening it closes the settings
            Click(bar.btnOptions);
            // Opening the guide closes the settings; its copy goes under functionPanel.
            Click(bar.btnGuide);
            Assert.NotNull(lobby.panelGuide);
            Assert.True(lobby.panelGuide.activeSelf);
            Assert.Equal(lobby.functionPanel.transform, lobby.panelGuide.transform.parent);
            Assert.False(lobby.panelSound.activeSelf);
            // A second click destroys the guide copy, so lobby.panelGuide becomes null and the
            // mask turns off.
            Click(bar.btnGuide);
            Assert.Null(lobby.panelGuide);
            Assert.False(lobby.panelMask.enabled);

            // the lottery is closed (12003); missions need a level (25144)
            Click(bar.btnLottery);
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(12003), m_Box.m_Message.text);
            PressOk();
            // At level 0 the missions are refused and no mission panel is made.
            Click(bar.m_MissionBtn);
            Assert.True(UIMsgBox.IsShow());
            Assert.Null(lobby.m_UIMission);

            // The ticket badge shows the count and hides its parent badge object at zero.
            bar.setLotteryTickets(3);
            Assert.Equal("3", bar.numLotteryTicket.text);
            Assert.True(bar.numLotteryTicket.transform.parent.gameObject.activeSelf);
            bar.setLotteryTickets(0);
            Assert.False(bar.numLotteryTicket.transform.parent.gameObject.activeSelf);
        }

        [Fact]
        public void CustomerService_ClosedCountsOnTheBadge_OpenShowsColouredRows_QuestionSent()
        {
            Lobby.Lobby lobby = EnterLobby();
            GameObject prefab = Bundle("PanelCustomerService");
            PanelCustomerService service = prefab.AddComponent<PanelCustomerService>();
            Label(prefab, "PhoneAndFax");
            UITable table = Child(prefab, "Table").AddComponent<UITable>();
            GameObject row = Child(prefab, "Row");
            row.AddComponent<UILabel>();
            row.SetActive(false);
            // The panel's private fields are set by name, as the scene sets them, through
            // SetField.
            SetField(service, "table", table);
            SetField(service, "prefabTextService", row);
            SetField(service, "input", Child(prefab, "Input").AddComponent<UIInput>());
            SetField(service, "scrollBar", Child(prefab, "ScrollBar").AddComponent<UIScrollBar>());
            // The service lines are kept in static state, which is cleared so lines from other
            // tests are not shown.
            PanelCustomerService.Clear();

            // closed: [R G B] + text is kept and counted on the launch bar
            Deliver(Body(new byte[] { 0, 29, 255, 0, 0 }, "hi"), delegate { return lobby.launchBar.numCustomerService.text == "1"; });

            // open: the kept lines are shown (two greetings, then "hi" in red) and the badge goes
            Click(lobby.launchBar.btnCustomerService);
            Frames(1);
            // The table holds the two greeting rows and then "hi", three in all.
            Transform rows = lobby.panelCustomerService.transform.Find("Table");
            Assert.Equal(3, rows.childCount);
            UILabel last = rows.GetChild(2).GetComponent<UILabel>();
            Assert.Equal("hi", last.text);
            // The 255 of the body becomes the colour component 1, so the row is pure red.
            Assert.Equal(new Color(1f, 0f, 0f), last.color);
            Assert.False(lobby.launchBar.numCustomerService.transform.parent.gameObject.activeSelf);
            // With the panel open, a new line is added to the table straight away and makes four
            // rows.
            Deliver(Body(new byte[] { 0, 29, 0, 255, 0 }, "welcome"), delegate { return rows.childCount == 4; });

            // an empty question is not sent; a question goes as [00 1D] + text
            PanelCustomerService open = lobby.panelCustomerService.GetComponent<PanelCustomerService>();
            // An empty question is not sent; exactly one 0x1D body is found at the end, the one
            // sent for "help".
            open.SendQuestion();
            lobby.panelCustomerService.transform.Find("Input").GetComponent<UIInput>().value = "help";
            open.SendQuestion();
            Assert.True(Sent(Body(new byte[] { 0, 0x1D }, "help")));
            Assert.Single(m_Server.ReceivedBodies(Main5000).FindAll(b => b.Length >= 2 && b[1] == 0x1D));
        }

        // the server time (UTC+8) whose local view (LorlavoOutFunction.TimeEquation) is local
        private static DateTime ServerTime(DateTime local)
        {
            // Adds local minus TimeEquation(local) to local. When TimeEquation moves a time by a
            // fixed offset, TimeEquation of the result is local again, so the draw shows at the
            // intended local hour.
            return local + (local - LORLAVO.LorlavoOutFunction.TimeEquation(local));
        }

        // the lottery body [07][draw date 8, FILETIME][tickets 4 each], the draw given in local time
        private static byte[] Lottery(DateTime draw, params int[] tickets)
        {
            // FILETIME from BitConverter is in host byte order; reversing it on a little-endian
            // host gives the most significant byte first, as the other integers here.
            byte[] date = BitConverter.GetBytes(ServerTime(draw).ToFileTime());
            Array.Reverse(date);
            byte[] body = ServiceHardSocket.mergeArray(new byte[] { 0, 7 }, date);
            foreach (int t in tickets)
            {
                // Each ticket is appended as four bytes, most significant first.
                body = ServiceHardSocket.mergeArray(body, Int4(t));
            }
            return body;
        }

        [Fact]
        public void Lottery_TicketsSortedIntoDraws_BadgeCounts_DeletedTicketGoes()
        {
            Lobby.Lobby lobby = EnterLobby();
            // Opens the lottery, which is closed by default and would otherwise be refused with
            // 12003.
            lobby.launchBar.openLottery = true;
            GameObject prefab = Bundle("PanelLottery");
            PanelLottery panel = prefab.AddComponent<PanelLottery>();
            panel.lblAward = Label(prefab, "Award");
            panel.lblDate = Label(prefab, "Date");
            panel.listLog = Label(prefab, "Log").gameObject.AddComponent<UITextList>();
            panel.listLottery = Label(prefab, "Tickets").gameObject.AddComponent<UITextList>();
            panel.speLotteryLine = new UISprite[] { Sprite(prefab, "Line0"), Sprite(prefab, "Line1") };
            // Tickets are static, so the list is cleared before the body arrives.
            PanelLottery.clear();

            // the draw on 15 Apr (server time): tickets of the 14th, and of the 15th before minute 20, are in it
            Deliver(Lottery(new DateTime(2026, 4, 15, 20, 0, 0), 1510000001, 1420000002, 1625000003), delegate { return lobby.launchBar.numLotteryTicket.text == "3"; });

            Click(lobby.launchBar.btnLottery);
            Assert.True(lobby.panelLottery.activeSelf);
            UILabel tickets = lobby.panelLottery.transform.Find("Tickets").GetComponent<UILabel>();
            // Only the current draw's tickets are shown, in ascending order; 1625000003 is left
            // out.
            Assert.Equal("1420000002\n1510000001", tickets.text);

            // Deleting a ticket updates both the shown list and the badge, from 3 down to 2.
            PanelLottery.del(1510000001);
            Assert.Equal("1420000002", tickets.text);
            Assert.Equal("2", lobby.launchBar.numLotteryTicket.text);
        }

        [Fact]
        public void LotteryDraws_DayInEitherPosition_MinuteTwentyStartsTheNextDraw()
        {
            Lobby.Lobby lobby = EnterLobby();
            PanelLottery.clear();
            // Five tickets: the badge counts all five, before any panel exists.
            Deliver(Lottery(new DateTime(2026, 4, 15, 20, 0, 0), 1519999999, 1520000000, 151000000, 1415000000, 1600000000), delegate { return lobby.launchBar.numLotteryTicket.text == "5"; });

            GameObject go = Child(lobby.gameObject, "PanelLottery");
            PanelLottery panel = go.AddComponent<PanelLottery>();
            panel.lblAward = Label(go, "Award");
            panel.lblDate = Label(go, "Date");
            panel.listLog = Label(go, "Log").gameObject.AddComponent<UITextList>();
            panel.listLottery = Label(go, "Tickets").gameObject.AddComponent<UITextList>();
            // An empty line array, as this test has no line sprites to set.
            panel.speLotteryLine = new UISprite[0];
            panel.UpdateToUI();
            // 151000000 has only nine digits and is shown zero-padded to ten; 1519999999 is in the
            // draw while 1520000000 and 1600000000 are not.
            Assert.Equal("0151000000\n1415000000\n1519999999", panel.listLottery.textLabel.text);
        }

        // the mission list as its bundle holds it: rows with a logo, captions and a button wired to OnBtnClick
        private static void MissionBundle()
        {
            GameObject prefab = Bundle("UIMission");
            UIMission mission = prefab.AddComponent<UIMission>();
            mission.m_Dir = Child(prefab, "Dir");
            GameObject row = new GameObject("MissionItem");
            UIMissionItem item = row.AddComponent<UIMissionItem>();
            item.m_Logo = Sprite(row, "Logo");
            item.m_Logo.atlas = Child(row, "Atlas").AddComponent<UIAtlas>();
            // The atlas holds "logo_game03", so game 3 in the body can find its logo sprite.
            item.m_Logo.atlas.spriteList.Add(new UISpriteData { name = "logo_game03" });
            item.m_Caption = Label(row, "Caption");
            item.m_Content = Label(row, "Content");
            item.m_Btn = Child(row, "Btn").AddComponent<UIButton>();
            // The button calls OnBtnClick on the item by method name, as the scene wires it.
            item.m_Btn.onClick.Add(new EventDelegate(item, "OnBtnClick"));
            item.m_BtnCaption = Label(item.m_Btn.gameObject, "Caption");
            mission.m_List = SliderList(prefab, "List", row);
        }

        private static byte[] MissionBody(int id, string caption, string content, int game)
        {
            byte[] cap = Encoding.Unicode.GetBytes(caption);
            byte[] con = Encoding.Unicode.GetBytes(content);
            // [0,11,1][id][caption length][caption][content length][content][game byte], each
            // length being the UTF-16 byte count; "Spin" gives 8.
            return ServiceHardSocket.mergeArray(new byte[] { 0, 11, 1 }, ServiceHardSocket.inttoUShortBytes(id), ServiceHardSocket.inttoUShortBytes(cap.Length), cap,
                ServiceHardSocket.inttoUShortBytes(con.Length), con, new byte[] { (byte)game });
        }

        [Fact]
        public void Missions_AcceptThenAbort_FinishedListClosesThePanel()
        {
            Lobby.Lobby lobby = EnterLobby();
            // Missions are kept in a static list, cleared so a mission from another test cannot
            // show.
            MissionAchieveNetwork.m_AllMission.Clear();
            MissionBundle();
            // The mission badge counts one mission; the level is raised to 5 next because missions
            // are refused at level 0.
            Deliver(MissionBody(7, "Spin", "Play 10 rounds", 3), delegate { return lobby.launchBar.m_MissionTip.text == "1"; });
            Deliver(OwnInfo("alice", 5, 0, 0), delegate { return BasicInfo.Level == 5; });
            Click(lobby.launchBar.m_MissionBtn);
            Assert.NotNull(lobby.m_UIMission);
            Frames(1);
            UIMissionItem item = lobby.m_UIMission.GetComponentsInChildren<UIMissionItem>()[0];
            Assert.Equal("logo_game03", item.m_Logo.spriteName);
            Assert.Equal("Spin", item.m_Caption.text);
            // A mission not yet taken shows "btn_green".
            Assert.Equal("btn_green", item.m_Btn.normalSprite);

            // accept [00 0B 04 id]; the server's [0B 04 id] makes it running: abort asks, then [00 0B 05 id]
            Click(item.m_Btn.gameObject);
            // Accepting sends [00 0B 04] and the id in two bytes, 0,7 for 7.
            Assert.True(Sent(new byte[] { 0, 0x0B, 4, 0, 7 }));
            // Only the server's [0B 04 id] makes it running, shown as "btn_red".
            Deliver(new byte[] { 0, 11, 4, 0, 7 }, delegate { return item.m_Btn.normalSprite == "btn_red"; });
            // A running mission asks before it is aborted; OK sends [00 0B 05] with the id.
            Click(item.m_Btn.gameObject);
            Assert.True(UIMsgBox.IsShow());
            PressOk();
            Assert.True(Sent(new byte[] { 0, 0x0B, 5, 0, 7 }));

            // [0B 06 id]: done and removed; the empty list closes the panel
            Deliver(new byte[] { 0, 11, 6, 0, 7 }, delegate { return lobby.m_UIMission == null; });
            Assert.False(lobby.launchBar.m_MissionTipBG.activeSelf);
        }
    }

    // The own info bar, the event log, the puzzle cards and the photo cache
    public class LobbyInfoTests : LobbyTests
    {
        [Fact]
        public void OwnInfo_RankPingGender_BackStack_MoneyWithoutBankRefused()
        {
            Lobby.Lobby lobby = EnterLobby();
            BasicInfo info = lobby.basicInfo;
            // At level 0 the rank sprite is "rank_n".
            Assert.Equal("rank_n", info.rank.spriteName);
            // [03] own info: a girl at level 120 with 1500 coins
            Deliver(OwnInfo("alice", 120, 1500, 1), delegate { return info.PlayerMoney.text == "1500"; });
            Assert.Equal("rank_2", info.rank.spriteName);
            Assert.Equal(58, info.rankProgress.width);
            Assert.Equal("girl", info.sex.spriteName);
            // The ping sprite follows the connect speed: 700 gives "signal_2", 300 "signal_3" and
            // 20000 "signal_1".
            info.setConnectSpeed(700);
            Assert.Equal("signal_2", info.ping.spriteName);
            info.setConnectSpeed(300);
            Assert.Equal("signal_3", info.ping.spriteName);
            info.setConnectSpeed(20000);
            Assert.Equal("signal_1", info.ping.spriteName);

            // two screens on the back stack: back runs the top one's delegate, hides it, shows the one below
            GameObject page1 = Child(lobby.gameObject, "Page1");
            GameObject page2 = Child(lobby.gameObject, "Page2");
            page2.SetActive(false);
            int backs = 0;
            // addBackEvent shows the pushed object and the back button; page2 starts hidden and is
            // shown by its push.
            info.addBackEvent(page1, null);
            info.addBackEvent(page2, delegate { backs++; });
            Assert.True(page2.activeSelf);
            Assert.True(info.btnBack.activeSelf);
            // Back runs the top entry's delegate, hides it and shows the one below; a second back
            // empties the stack and hides the button.
            Click(info.btnBack);
            Assert.Equal(1, backs);
            Assert.False(page2.activeSelf);
            Assert.True(page1.activeSelf);
            Click(info.btnBack);
            Assert.False(page1.activeSelf);
            Assert.False(info.btnBack.activeSelf);

            // the money button with the store switch on (102154) goes to the bank
            Click(info.btnMoney);
            Assert.True(info.gotoBank);
        }

        [Fact]
        public void EventLog_BonusLinesFlushedEachSecond_TabsSwitchTheLists()
        {
            Lobby.Lobby lobby = EnterLobby();
            GameObject go = Child(lobby.gameObject, "Announcement");
            go.SetActive(false);
            Announcement log = go.AddComponent<Announcement>();
            log.LotteryTextlist = Label(go, "Lottery").gameObject.AddComponent<UITextList>();
            log.BonusTextlist = Label(go, "Bonus").gameObject.AddComponent<UITextList>();
            log.LotteryTextlist.textLabel = log.LotteryTextlist.GetComponent<UILabel>();
            log.BonusTextlist.textLabel = log.BonusTextlist.GetComponent<UILabel>();
            // Each tab button gets a sprite and a caption label; its sprite turns "label_green"
            // when the tab is chosen.
            log.LotteryBtn = Child(go, "btnLotteryList");
            log.LotteryBtn.AddComponent<UISprite>();
            Label(log.LotteryBtn, "Label");
            log.BonusBtn = Child(go, "btnBonusList");
            log.BonusBtn.AddComponent<UISprite>();
            Label(log.BonusBtn, "Label");
            log.LotteryBtnLight = Child(go, "LotteryLight");
            log.BonusBtnLight = Child(go, "BonusLight");
            lobby.panelAnnouncement = log;

            // The event log opens from the launch bar with the mask; after one frame the lottery
            // tab is the chosen one.
            Click(lobby.launchBar.btnEventLog);
            Assert.True(go.activeSelf);
            Assert.True(lobby.panelMask.enabled);
            Frames(1);
            Assert.Equal("label_green", log.LotteryBtn.GetComponent<UISprite>().spriteName);

            // [05] "time,name,game,title,money": a prize; [06] "time,text": a bonus line; both flushed each second
            m_Server.Send(Main5000, Body(new byte[] { 0, 5 }, "11:59,amy,Game 3,Box,500"));
            // The prize is sent before the bonus line; once the bonus line shows, both have been
            // flushed.
            Deliver(Body(new byte[] { 0, 6 }, "12:00,hi"), delegate { return log.BonusTextlist.textLabel.text == "12:00 hi"; });
            // The prize line's fields are put into a fixed sentence, with each name, title and
            // amount wrapped in NGUI colour tags.
            Assert.Equal("11:59 [ffff46]amy[-] won [ffff46]Box[-] in [ffff46]Game 3[-]: [ffff46]500[-]!", log.LotteryTextlist.textLabel.text);
            // The bonus tab shows its list, hides the lottery list and takes the green sprite.
            Click(log.BonusBtn);
            Assert.True(log.BonusTextlist.gameObject.activeSelf);
            Assert.False(log.LotteryTextlist.gameObject.activeSelf);
            Assert.Equal("label_green", log.BonusBtn.GetComponent<UISprite>().spriteName);

            // past 13 lines the list reads like a chat (newest at the bottom)
            for (int i = 0; i < 13; i++)
            {
                m_Server.Send(Main5000, Body(new byte[] { 0, 6 }, "12:0" + i + ",line " + i));
            }
            // Thirteen more lines push the list past thirteen, and it switches to chat style with
            // the newest line at the bottom.
            Assert.True(RunUntil(delegate { return log.BonusTextlist.style == UITextList.Style.Chat; }, 3000));

            log.OnClickClose();
            Assert.False(go.activeSelf);
        }

        [Fact]
        public void Puzzle_CardsBuilt_CollectedPiecesUnmasked_ClickShowsTheCount()
        {
            Lobby.Lobby lobby = EnterLobby();
            // [08][card 2][pieces 2]: card 60005 (z5) with pieces 0-2 (bits 8-6)
            Deliver(new byte[] { 0, 8, 0xEA, 0x65, 0x01, 0xC0 }, delegate { return lobby.puzzleDatas.ContainsKey("z5"); });
            GameObject prefab = Bundle("PanelPuzzle");
            PuzzlePanel panel = prefab.AddComponent<PuzzlePanel>();
            panel.itemGrid = Child(prefab, "Grid").AddComponent<UIGrid>();
            // Both the card row and the mask are prefabs under the inactive holder, so the panel
            // makes one copy of each per card.
            GameObject item = Prefab("Item");
            Sprite(item, "Card");
            panel.prefabItem = item;
            GameObject maskGo = Prefab("Mask");
            PuzzleMask mask = maskGo.AddComponent<PuzzleMask>();
            // Nine masks, one for each piece of a card.
            mask.Mask = new UISprite[9];
            for (int i = 0; i < 9; i++)
            {
                mask.Mask[i] = Sprite(maskGo, "m" + i);
            }
            panel.ItemMaskPrefab = maskGo;
            panel.useDialog = Child(prefab, "Dialog");
            panel.useDialogBigIcon = Sprite(panel.useDialog, "Icon");
            panel.useDialogName = Label(panel.useDialog, "Name");
            panel.useDialogDesc = Label(panel.useDialog, "Desc");
            panel.useDialogNumber = Label(panel.useDialog, "Number");

            // The puzzle button is created and set on the launch bar inside the call, then
            // clicked; the click loads the panel bundle.
            Click(lobby.launchBar.btnPuzzle = Child(lobby.gameObject, "Puzzle"));
            Assert.NotNull(lobby.panelPuzzle);
            Frames(3);
            Transform grid = lobby.panelPuzzle.transform.Find("Grid");
            List<string> cards = new List<string>();
            foreach (Transform card in grid)
            {
                cards.Add(card.GetChild(0).GetComponent<UISprite>().spriteName);
            }
            // The grid lists every card in this fixed order, including cards the player has no
            // pieces of.
            Assert.Equal(new[] { "z5", "z6", "z14", "z12", "z16" }, cards);

            Transform z5 = grid.GetChild(0);
            PuzzleMask pieces = z5.GetComponentInChildren<PuzzleMask>(true);
            // Pieces 0 to 2 are collected, so their masks are off; piece 3 is still masked.
            Assert.False(pieces.Mask[0].gameObject.activeSelf || pieces.Mask[1].gameObject.activeSelf || pieces.Mask[2].gameObject.activeSelf);
            Assert.True(pieces.Mask[3].gameObject.activeSelf);
            Click(z5.GetChild(0).gameObject);
            UILabel number = lobby.panelPuzzle.transform.Find("Dialog/Number").GetComponent<UILabel>();
            // Clicking the card shows its big icon and "3/9" for three of nine pieces; a card
            // without pieces shows "0/9".
            Assert.EndsWith("3/9", number.text);
            Assert.Equal("z5", lobby.panelPuzzle.transform.Find("Dialog/Icon").GetComponent<UISprite>().spriteName);
            Click(grid.GetChild(1).GetChild(0).gameObject);
            Assert.EndsWith("0/9", number.text);
        }

        [Fact]
        public void PhotoCache_FacebookIdFromTheServer_PictureRequested_TwitterKindToo()
        {
            Lobby.Lobby lobby = EnterLobby();
            PictureDB photos = lobby.m_FacebookPhoto;
            lobby.basicInfo.sexFB = Child(lobby.basicInfo.gameObject, "SexFB").AddComponent<UITexture>();
            // Picture requests are written to the console, so the output is captured to read the
            // addresses that were asked for.
            System.IO.TextWriter console = Console.Out;
            System.IO.StringWriter log = new System.IO.StringWriter();
            Console.SetOut(log);
            try
            {
                // a Facebook player (gender 2): the info bar asks for her Facebook id [00 0F 01]+name
                Deliver(OwnInfo("alice", 1, 0, 2), delegate { return lobby.basicInfo.sex.spriteName == "fb"; });
                Assert.True(Sent(Body(new byte[] { 0, 0x0F, 1 }, "alice")));
                // the answers [0F 01] "name\tkind-id" (5: Twitter); unknown players have no picture
                m_Server.Send(Main5000, Body(new byte[] { 0, 0x0F, 1 }, "ann\t5-ann_t"));
                Deliver(Body(new byte[] { 0, 0x0F, 1 }, "alice\t2-123"), delegate { return photos.HasPlayerFacebookID("alice"); });
                // No picture has arrived for ann, and "nobody" was never answered, so both return
                // null.
                Assert.Null(photos.getFBPictureByNick("ann"));
                Assert.Null(photos.getFBPictureByNick("nobody"));
                // the info bar asks again a second later: now the picture is requested (no network here: it never comes)
                Seconds(1.1f);
                Assert.Null(lobby.basicInfo.sexFB.mainTexture);
            }
            finally
            {
                // The console is restored in finally, so a failed assertion does not leave later
                // tests writing into this log.
                Console.SetOut(console);
            }
            string text = log.ToString();
            // Facebook pictures are asked by id at width 128; Twitter ones by name at size
            // "bigger".
            Assert.Contains("http://graph.facebook.com/123/picture?width=128", text);
            Assert.Contains("http://twitter.com/ann_t/profile_image?size=bigger", text);
        }
    }

    // The up-card prize wheel and the item bag
    public class LobbyItemTests : LobbyTests
    {
        // the up-card wheel's bundle: the wheel with its 20 lights, the card ring, the needle and the card box
        private static void UpCardBundle()
        {
            GameObject prefab = Bundle("UpCardMsgBox");
            UpCardPage page = prefab.AddComponent<UpCardPage>();
            page.Roultte = Child(prefab, "Roultte");
            GameObject lights = Child(page.Roultte, "RoulettePanel");
            for (int i = 0; i < 20; i++)
            {
                // Twenty lights, named 0 to 19 and all off; the light left on after the spin marks
                // the slot the wheel stopped on.
                Child(lights, i.ToString()).SetActive(false);
            }
            page.ItemList = Child(prefab, "ItemList");
            page.BoxItemPrefab = Prefab("BoxItem");
            page.BoxItemPrefab.AddComponent<UISprite>();
            // A needle object at Main/BG/needle inside the bundle.
            Child(Child(Child(prefab, "Main"), "BG"), "needle");
            GameObject box = Child(prefab, "MsgBox");
            UICardMsgBox card = box.AddComponent<UICardMsgBox>();
            card.m_Message = Label(box, "Message");
            card.m_Card = Sprite(box, "Card");
            card.m_OkBtn = Button(box, "OkBtn");
            card.m_CancelBtn = Button(box, "CancelBtn");
            box.SetActive(false);
            page.MsgBox = box;
        }

        [Fact]
        public void UpCard_WheelStopsOnThePrize_OkPutsTheCardInTheBag()
        {
            Lobby.Lobby lobby = EnterLobby();
            // The item bag and the up-card queue are static, so both are reset before the card
            // comes.
            ItemPanel.Destroy();
            LaunchBar.clearUpCardData();
            UpCardBundle();
            // the puzzle panel is open when the card comes
            lobby.panelPuzzle = Child(lobby.functionPanel, "PanelPuzzle");

            // [0B][100][kind 2][number 3]: MissionAchieveNetwork queues the card, the launch bar loads the wheel
            Deliver(new byte[] { 0, 11, 100, 0xC3, 0x59, 0, 0, 1 }, delegate { return lobby.upCardMsgBox != null; });
            // While the wheel is up the back button is disabled.
            Assert.False(BasicInfo.BackEnabled);
            Transform ring = lobby.upCardMsgBox.transform.Find("ItemList");
            // 45 frames, a second and a half, let the ring fill all twenty slots.
            Frames(45);
            Assert.Equal(20, ring.childCount);
            List<string> cards = new List<string>();
            foreach (Transform c in ring)
            {
                cards.Add(c.GetComponent<UISprite>().spriteName);
            }
            Assert.Contains("50009", cards);
            // The ring holds the prize card but not "z27" or "z28".
            Assert.DoesNotContain("z27", cards);
            Assert.DoesNotContain("z28", cards);

            // the wheel spins down and stops on a slot holding the prize, which lights up; then the card box
            UICardMsgBox box = lobby.upCardMsgBox.transform.Find("MsgBox").GetComponent<UICardMsgBox>();
            // Up to 900 frames, 30 seconds at 30 fps, for the wheel to stop and show the card box.
            for (int i = 0; i < 900 && !box.gameObject.activeSelf; i++)
            {
                Player.Frame(1f / 30f);
            }
            Assert.True(box.gameObject.activeSelf);
            Assert.Equal("50009", box.m_Card.spriteName);
            Transform lights = lobby.upCardMsgBox.transform.Find("Roultte/RoulettePanel");
            int lit = -1;
            for (int i = 0; i < 20; i++)
            {
                if (lights.Find(i.ToString()).gameObject.activeSelf)
                {
                    lit = i;
                }
            }
            // The lit light's index names the ring slot it stopped on, and that slot holds the
            // prize.
            Assert.Equal("50009", ring.Find(lit.ToString()).GetComponent<UISprite>().spriteName);

            // OK puts the card in the bag, destroys the wheel and enables back again.
            Click(box.m_OkBtn.gameObject);
            Frames(1);
            Assert.Equal(1, ItemPanel.getItemNumber(50009));
            Assert.Null(lobby.upCardMsgBox);
            Assert.True(BasicInfo.BackEnabled);
            Assert.True(lobby.panelPuzzle != null && lobby.panelPuzzle.activeSelf);
        }

        // the item bag's bundle: the card grid, a row prefab (a card sprite with its count), the card page
        private static void ItemsBundle()
        {
            GameObject prefab = Bundle("PanelItems");
            ItemPanel panel = prefab.AddComponent<ItemPanel>();
            panel.itemGrid = Child(prefab, "Grid").AddComponent<UIGrid>();
            GameObject row = Prefab("ItemRow");
            Label(Sprite(row, "Card").gameObject, "Count");
            panel.prefabItem = row;
            panel.panelEnd = Child(prefab, "End");
            panel.itemSelect = Child(prefab, "Select");
            GameObject showGo = Child(prefab, "ShowCard");
            PanelShowCard show = showGo.AddComponent<PanelShowCard>();
            show.desc = Label(showGo, "Desc");
            show.card = Sprite(showGo, "Card");
            show.title = Label(showGo, "Title");
            show.number = Label(showGo, "Number");
            show.cardNode = Child(showGo, "CardNode");
            show.inputNode = Child(showGo, "InputNode");
            // The target input is under inputNode, which is shown only for cards used on another
            // player.
            show.target = Child(show.inputNode, "Target").AddComponent<UIInput>();
            show.btnUse = Child(showGo, "Use");
            show.btnUse.AddComponent<UIButton>();
            panel.showCard = show;
        }

        [Fact]
        public void ItemBag_RowsShowTheCards_TargetCardSentWithTheName_DockCardJoinsTheGamePacket()
        {
            Lobby.Lobby lobby = EnterLobby();
            ItemPanel.Destroy();
            ItemsBundle();
            // Items are kept in static state, counted by card number: 50001 twice and 60005 once.
            ItemPanel.addItem(50001, 2);
            ItemPanel.addItem(60005, 1);
            Assert.Equal(2, ItemPanel.getItemNumber(50001));

            lobby.launchBar.switchItem(null);
            ItemPanel panel = lobby.panelItems.GetComponent<ItemPanel>();
            Frames(1);
            List<string> rows = new List<string>();
            foreach (Transform row in panel.itemGrid.transform)
            {
                UISprite card = row.GetChild(0).GetComponent<UISprite>();
                rows.Add(card.spriteName + ":" + card.GetComponentInChildren<UILabel>().text);
            }
            // 50001 shows as "c" and 60005 as "z5", each row with its count.
            Assert.Equal(new[] { "c:2", "z5:1" }, rows);

            // a card that needs a target (c): Use asks for the name; no valid name, nothing sent; else [00 1B][index][name]
            UICamera.Notify(panel.itemGrid.transform.GetChild(0).GetChild(0).gameObject, "OnClick", null);
            Assert.Equal("Special offer card", panel.showCard.title.text);
            Assert.Equal("Use it on a player: enter the player's name.", panel.showCard.desc.text);
            Assert.True(panel.showCard.btnUse.GetComponent<UIButton>().isEnabled);
            panel.onClickUse();
            Assert.True(panel.showCard.inputNode.activeSelf);
            // An empty name sends nothing; exactly one 0x1B body is found afterwards, the one for
            // "bob".
            panel.onInputTargetOK(string.Empty);
            panel.onInputTargetOK("bob");
            // [00 1B], then 0xC3,0x51 (195 × 256 + 81 = 50001), then the name.
            Assert.True(Sent(Body(new byte[] { 0, 0x1B, 0xC3, 0x51 }, "bob")));
            Assert.Single(m_Server.ReceivedBodies(Main5000).FindAll(b => b.Length >= 2 && b[1] == 0x1B));
            Assert.False(panel.showCard.gameObject.activeSelf);

            // a game card (z5, game 03): used in the bag, it rides on the next packet of game 03 only
            UICamera.Notify(panel.itemGrid.transform.GetChild(1).GetChild(0).gameObject, "OnClick", null);
            panel.onClickUse();
            // Using a game card shows panelEnd for about two seconds.
            Assert.True(panel.panelEnd.activeSelf);
            Seconds(2.1f);
            Assert.False(panel.panelEnd.activeSelf);
            byte[] packet = new byte[] { 0x0B, 1 };
            // Outside Game03 the packet is left alone.
            ItemPanel.UseDockCard(ref packet);
            Assert.Equal(new byte[] { 0x0B, 1 }, packet);
            m_Main.LoadSceneWithLoading("Game03");
            Frames(1);
            ItemPanel.UseDockCard(ref packet);
            // In Game03 the card's two bytes 0xEA,0x65 (60005) are added once; the next packet is
            // left at four bytes, so the card is used up.
            Assert.Equal(new byte[] { 0x0B, 1, 0xEA, 0x65 }, packet);
            ItemPanel.UseDockCard(ref packet);
            Assert.Equal(4, packet.Length);
        }
    }

    // The lobby scene's game list (GameSelect): start-up, the buttons, launching a game, the code and mall pages
    public class LobbyGameSelectTests : LobbyTests
    {
        private static GameSelect Games(Lobby.Lobby lobby)
        {
            GameObject go = new GameObject("GameSelect");
            go.SetActive(false);
            GameSelect select = go.AddComponent<GameSelect>();
            foreach (string layer in new string[] { "Layer00", "Layer01", "Layer02", "Layer03", "Layer04" })
            {
                GameObject l = Child(go, layer);
                // The five layers are private fields, set by name as the scene sets them.
                SetField(select, layer, l);
            }
            select.gameTable = Child(go, "Table").AddComponent<UITable>();
            GameObject view = Child(go, "ScrollView");
            view.AddComponent<UIPanel>();
            select.gameScrollView = view.AddComponent<UIScrollView>();
            select.gameTable2 = Child(view, "Grid").AddComponent<UIGrid>();
            GameObject unitGo = Prefab("GameUnit2");
            GameUnit2 unit = unitGo.AddComponent<GameUnit2>();
            unit.gameName = Label(unitGo, "Name");
            unit.gameClose = Sprite(unitGo, "Close");
            unit.gameCommingSoon = Sprite(unitGo, "Soon");
            unit.gameLogo = Sprite(unitGo, "Logo");
            unit.gameNew = Sprite(unitGo, "New");
            unit.gameHot = Sprite(unitGo, "Hot");
            unit.mainNew = Sprite(unitGo, "MainNew");
            select.prefabGameUnit2 = unitGo;
            // The logo atlas holds only Game03, Game06, Game10 and Game14; Game10's button finds
            // its logo there.
            UIAtlas logos = Child(go, "Logos").AddComponent<UIAtlas>();
            foreach (string id in new string[] { "03", "06", "10", "14" })
            {
                logos.spriteList.Add(new UISpriteData { name = "Game" + id });
            }
            select.logoAtlases = new UIAtlas[] { logos };
            select.btnActivityCode = Child(go, "ActivityCode");
            select.btnGuide = Child(go, "Guide");
            select.btnNews = Child(go, "News");
            Sprite(select.btnNews, "Icon");
            select.btnACode = Child(go, "ACode");
            select.btnACode.AddComponent<UIButton>();
            select.btnPuzzle = Child(go, "Puzzle");
            select.btnReferralsShare = Child(go, "ReferralsShare");
            select.btnMall = Child(go, "Mall");
            return select;
        }

        private static GameUnit2 Unit(GameSelect select, string name)
        {
            Transform t = select.gameTable2.transform.Find(name);
            // Buttons are found by their "NNGameMM" name; a missing one gives null.
            return t == null ? null : t.GetComponent<GameUnit2>();
        }

        // the scene's panels that the lobby waits for besides the own info and the game list (GameSelect.HideLoading)
        private void Ready(Lobby.Lobby lobby)
        {
            // The game list hides the loading screen only once these panels, the own info and the
            // list of open games are all there.
            lobby.backgroundPanel = Child(lobby.gameObject, "Background");
            Follow(lobby);
            GameObject rule = Child(lobby.gameObject, "RulePanel");
            rule.SetActive(false);
            lobby.rulePanel = rule.AddComponent<RulePanel>();
        }

        [Fact]
        public void OwnInfoAndGameListFromTheServer_ButtonsShown_LoadingHidden_ClickLoadsTheGame()
        {
            Lobby.Lobby lobby = EnterLobby();
            // Red code key 0 (the startup test sets 2 and gets the newbie hint).
            PlayerPrefs.SetInt(Utility.RentetiaUtility.getRedCodeKey(), 0);
            Ready(lobby);
            GameSelect select = Games(lobby);
            // The game list is XMain's current game, so launching one is done through XMain.
            m_Main.currentGame = select.gameObject;
            select.gameObject.SetActive(true);
            // the own info is in (EnterLobby), the list of open games not yet: no button, the loading stays
            Seconds(0.3f);
            Assert.Equal(0, select.gameTable2.transform.childCount);
            Assert.True(m_Main.isLoadingShowing());

            // [04] + one byte per open game: one button a step, "NNGameMM" in the order of msg 25170, padded to an even count
            Deliver(new byte[] { 0, 4, 3, 6, 10, 14, 15, 17, 18, 27, 28, 29, 30, 31, 32, 43, 44 }, delegate { return !m_Main.isLoadingShowing(); });
            Frames(1);
            Assert.Equal(16, select.gameTable2.transform.childCount);
            GameUnit2 game10 = Unit(select, "02Game10");
            Assert.Equal("Game10", game10.gameLogo.spriteName);
            Assert.True(game10.gameHot.gameObject.activeSelf);
            Assert.True(Unit(select, "13Game43").gameNew.gameObject.activeSelf);
            Assert.True(Unit(select, "15Game45").gameClose.gameObject.activeSelf);
            // The list hands its News and Puzzle buttons to the launch bar.
            Assert.Same(select.btnNews, lobby.launchBar.btnNews);
            Assert.Same(select.btnPuzzle, lobby.launchBar.btnPuzzle);

            // a game not in the list stays in the lobby (658)
            Click(Unit(select, "15Game45").gameObject);
            Seconds(0.2f);
            Assert.Equal("This game is not open now.", m_Box.m_Message.text);
            PressOk();
            Assert.True(m_Main.isInLobby());

            // a game: the back stack is cleared and its scene is loaded
            lobby.basicInfo.addBackEvent(Child(lobby.gameObject, "Page"), null);
            Click(game10.gameObject);
            Seconds(0.2f);
            Assert.Equal("Game10", Application.loadedLevelName);
            Assert.True(m_Main.isInGame(10));
            Assert.False(lobby.basicInfo.btnBack.activeSelf);
        }

        [Fact]
        public void LobbyStartUp_NewbieStepShown_CodeAndMallPages()
        {
            Lobby.Lobby lobby = EnterLobby();
            // The stored code is URL-escaped; "%2D" is "-", so the page shows "RED-42".
            PlayerPrefs.SetString("10ActivityCode", "RED%2D42");
            // Red code key 2 is newbie step 2: its hint shows, and Layer03 appears once OK is
            // pressed.
            PlayerPrefs.SetInt(Utility.RentetiaUtility.getRedCodeKey(), 2);
            Ready(lobby);
            GameSelect select = Games(lobby);
            select.gameObject.SetActive(true);
            Deliver(new byte[] { 0, 4, 3, 6, 10 }, delegate { return !m_Main.isLoadingShowing(); });
            Assert.True(select.btnActivityCode.activeSelf);
            // With an activity code the ActivityCode button shows and the ACode button is
            // disabled.
            Assert.False(select.btnACode.GetComponent<UIButton>().isEnabled);

            // the newbie step 2 (red code key 2): its hint (21156), then its layer
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(21156), m_Box.m_Message.text);
            Assert.False(select.Layer03.activeSelf);
            PressOk();
            Assert.True(select.Layer03.activeSelf);

            // the red envelope code page shows the code the player came with; its close button removes it
            GameObject page = Bundle("PanelRedEnvelopeCode");
            Child(page, "Code").AddComponent<UIInput>();
            Child(page, "btnClose");
            // The code page is copied from its bundle under functionPanel.
            select.btnActivityCodeClick();
            Assert.NotNull(lobby.panelRedEnvelopeCode);
            Assert.Equal(lobby.functionPanel.transform, lobby.panelRedEnvelopeCode.transform.parent);
            Assert.Equal("RED-42", lobby.panelRedEnvelopeCode.GetComponentInChildren<UIInput>().value);
            // Closing the page removes it, hides Layer03 and moves the red code key on to 3.
            Click(lobby.panelRedEnvelopeCode.transform.Find("btnClose").gameObject);
            Assert.Null(lobby.panelRedEnvelopeCode);
            Assert.False(select.Layer03.activeSelf);
            Assert.Equal(3, PlayerPrefs.GetInt(Utility.RentetiaUtility.getRedCodeKey()));

            select.btnMallClick();
            // The mall opens the address held in system message 25301.
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(25301), Application.openedURLs[Application.openedURLs.Count - 1]);
        }
    }

    // The player card and the scam report
    public class LobbyPlayerCardTests : LobbyTests
    {
        private static UIButton CardButton(GameObject parent, string name)
        {
            UIButton button = Child(parent, name).AddComponent<UIButton>();
            button.gameObject.AddComponent<UISprite>();
            return button;
        }

        // the player card as its bundle holds it: profile, activity bars, achievements and the 14 buttons
        private static PlayerInfoMgr Card(Lobby.Lobby lobby)
        {
            GameObject go = Child(lobby.functionPanel, "PanelPlayerInfo");
            go.SetActive(false);
            PlayerInfoMgr card = go.AddComponent<PlayerInfoMgr>();
            GameObject baseGo = Child(go, "BaseInfo");
            UIPlayerBaseInfo info = baseGo.AddComponent<UIPlayerBaseInfo>();
            info.m_FbInfoBtn = CardButton(baseGo, "FbInfo");
            info.m_FbInfoBtn.onClick.Add(new EventDelegate(info, "OnFbInfoBtnClick"));
            info.m_Lv = Label(baseGo, "Lv");
            info.m_Pos = Label(baseGo, "Pos");
            info.m_Money = Label(baseGo, "Money");
            info.m_TypeLb = Label(baseGo, "Type");
            info.m_Platform = Label(baseGo, "Platform");
            info.m_PlayerName = Label(baseGo, "Name");
            info.m_ChannelName = Label(baseGo, "Channel");
            info.m_Rank = Sprite(baseGo, "Rank");
            info.m_Gender = Sprite(baseGo, "Gender");
            Child(info.m_Gender.gameObject, "Mark");
            info.m_FacebookPhoto = Child(baseGo, "Photo").AddComponent<UITexture>();
            info.m_FriendTip = Sprite(baseGo, "FriendTip");
            card.m_PlayerBaseInfo = info;
            GameObject ratioGo = Child(go, "ActRatio");
            card.m_ActRatio = ratioGo.AddComponent<UIActiveRatio>();
            GameObject bar = new GameObject("RatioItem");
            UIActiveRatioItem item = bar.AddComponent<UIActiveRatioItem>();
            item.m_Ratio = Sprite(bar, "Ratio");
            item.m_GameName = Label(bar, "Game");
            card.m_ActRatio.m_List = SliderList(ratioGo, "List", bar);
            card.m_ActRatio.m_List.m_ItemPerPage = 20;
            card.m_Achievement = Child(go, "Achievement").AddComponent<Utility.PanelAchievement>();
            card.m_CardItemPage = Child(go, "CardItems");
            // The fourteen button fields are set by name, each a UIButton with a sprite.
            foreach (string name in new string[] { "m_WatchBtn", "m_WhisperBtn", "m_AddBlackBtn", "m_AddFriendBtn", "m_ReportScamBtn", "m_UseCardBtn", "m_JiChiBtn",
                "m_LuckyBtn", "m_SquelchBtn", "m_FortuneCatBtn", "m_FirecrackerBtn", "m_DelBlackBtn", "m_DelFriendBtn", "m_StopWatchBtn" })
            {
                SetField(card, name, CardButton(go, name));
            }
            card.m_CDImg = Child(go, "CD").AddComponent<UITexture>();
            // The cool-down image has a collider, so it can take clicks.
            card.m_CDImg.gameObject.AddComponent<BoxCollider>();
            lobby.m_UIPlayerInfo = card;
            return card;
        }

        // the card's answer [0F 03][gender][platform][position][Facebook link hidden][level 3][money 4][n][activity 2 x n][0 achievements] + "name\tchannel\tid"
        private static byte[] CardBody(string name, int gender, int level, int money, int[] activity)
        {
            // Header 0,0x0F,3, then gender, platform 4, position 0 and the Facebook link flag 0;
            // then level, money and the count of activity values.
            byte[] body = ServiceHardSocket.mergeArray(new byte[] { 0, 0x0F, 3, (byte)gender, 4, 0, 0 }, ServiceHardSocket.intto3Bytes(level), Int4(money), new byte[] { (byte)activity.Length });
            foreach (int a in activity)
            {
                body = ServiceHardSocket.mergeArray(body, ServiceHardSocket.inttoUShortBytes(a));
            }
            // A zero byte for no achievements, then "name\tMain\t123" in UTF-16.
            return ServiceHardSocket.mergeArray(body, new byte[] { 0 }, Encoding.Unicode.GetBytes(name + "\tMain\t123"));
        }

        [Fact]
        public void PlayerCard_AskedAndFilledFromTheAnswer_AddFriend_CardNeedsTheItem()
        {
            // Starts at level 30.
            Lobby.Lobby lobby = EnterLobby(30);
            Friends(lobby);
            FollowPanel follow = Follow(lobby);
            ItemPanel.Destroy();
            PlayerInfoMgr card = Card(lobby);
            UIPlayerBaseInfo info = card.m_PlayerBaseInfo;
            FollowUnit unit = follow.followPanel.GetComponentsInChildren<FollowUnit>()[0];
            // bob's money 0,0,0x13,0x88 is 19 × 256 + 136 = 5000, the amount the card shows later.
            Deliver(Body(new byte[] { 0, 0x79, 1, 1, 3, 0, 0, 120, 0, 0, 0x13, 0x88 }, "bob"), delegate { return unit.unitName.text == "bob"; });

            // a click on a followed player opens his card and asks for it [00 0F 03]+name; the answer fills it
            Click(unit.gameObject);
            Assert.True(card.gameObject.activeSelf);
            Assert.True(Sent(Body(new byte[] { 0, 0x0F, 3 }, "bob")));
            // 46 activity values with 30000 at index 3 and 10000 at index 10; all other values are
            // 0.
            int[] activity = new int[46];
            activity[10] = 10000;
            activity[3] = 30000;
            Deliver(CardBody("bob", 1, 120, 5000, activity), delegate { return info.m_Lv.text == "120"; });
            Frames(1);
            Assert.Equal("rank_2", info.m_Rank.spriteName);
            Assert.Equal("girl", info.m_Gender.spriteName);
            Assert.Equal("Main", info.m_ChannelName.text);
            Assert.Equal("5000", info.m_Money.text);
            // Before bob is a friend his card shows no friend mark, and the report and add-friend
            // buttons are enabled.
            Assert.False(info.m_FriendTip.gameObject.activeSelf);
            Assert.True(card.m_ReportScamBtn.isEnabled);
            Assert.True(card.m_AddFriendBtn.isEnabled);

            // one bar per game: 10000 is half the bar (52 of 104 px)
            List<UIActiveRatioItem> bars = Rows(card.m_ActRatio.m_List).ConvertAll(r => r.GetComponent<UIActiveRatioItem>());
            // Sixteen bars, one per game. 10000 fills half of a 104 px bar, so the third bar is 52
            // wide and the second, at 0, is empty.
            Assert.Equal(16, bars.Count);
            Assert.Equal(52, bars[2].m_Ratio.width);
            Assert.Equal(0, bars[1].m_Ratio.width);

            // add friend [00 33]+name; the friend list's answer [33] turns the card into a friend's card
            Click(card.m_AddFriendBtn.gameObject);
            Assert.True(Sent(Body(new byte[] { 0, 0x33 }, "bob")));
            // [33] "1bob" puts him in the friend list; his card then shows the delete-friend
            // button and the friend mark.
            Deliver(Body(new byte[] { 0, 0x33 }, "1bob"), delegate { return card.m_DelFriendBtn.gameObject.activeSelf; });
            Assert.False(card.m_AddFriendBtn.gameObject.activeSelf);
            Assert.Equal("friend", info.m_FriendTip.spriteName);

            // a card on him needs the card in the bag (269); with it: [00 1B][50001][name]
            Click(card.m_FirecrackerBtn.gameObject);
            Assert.True(UIMsgBox.IsShow());
            PressOk();
            ItemPanel.addItem(50001, 1);
            Click(card.m_FirecrackerBtn.gameObject);
            Assert.True(Sent(Body(new byte[] { 0, 0x1B, 0xC3, 0x51 }, "bob")));

            // the own picture on the info bar opens the card on oneself: no friend, follow or whisper buttons
            Click(lobby.launchBar.btnSelfInfo = Child(lobby.gameObject, "SelfInfo"));
            Assert.Equal("alice", info.m_PlayerName.text);
            // a Facebook player's own link: hiding it [00 1C 01], the server's [1C 01] greys the button
            Deliver(CardBody("alice", 2, 1, 0, new int[0]), delegate { return info.m_FbInfoBtn.normalSprite == "btn_fb1"; });
            Assert.False(card.m_AddFriendBtn.isEnabled || card.m_WatchBtn.isEnabled || card.m_WhisperBtn.isEnabled);
            Click(info.m_FbInfoBtn.gameObject);
            // Hiding the link sends [00 1C 01]; the server's [1C 01] turns the button to
            // "btn_fb_un".
            Assert.True(Sent(new byte[] { 0, 0x1C, 1 }));
            Deliver(new byte[] { 0, 0x1C, 1 }, delegate { return info.m_FbInfoBtn.normalSprite == "btn_fb_un"; });
        }

        // the scam report's bundle: the date and time fields, the target drop list (an input), the free text
        private static void ReportBundle()
        {
            GameObject prefab = Bundle("PanelBilkReport");
            PanelBilkReport report = prefab.AddComponent<PanelBilkReport>();
            report.popYear = Child(prefab, "Year").AddComponent<UIPopupList>();
            report.popMonth = Child(prefab, "Month").AddComponent<UIPopupList>();
            report.inputDay = Child(prefab, "Day").AddComponent<UIInput>();
            report.inputHour = Child(prefab, "Hour").AddComponent<UIInput>();
            report.inputMinute = Child(prefab, "Minute").AddComponent<UIInput>();
            report.inputOther = Child(prefab, "Other").AddComponent<UIInput>();
            GameObject targets = Child(prefab, "Targets");
            targets.AddComponent<UIInput>().label = Label(targets, "Label");
            targets.AddComponent<BoxCollider>();
            // The target drop list has an input and a collider; the collider is turned off when a
            // target is given.
            report.popTargets = targets.AddComponent<TextInputPopList>();
            report.popTargets.m_scrollView = Child(targets, "ScrollView").AddComponent<UIScrollView>();
            report.popTargets.m_table = Child(report.popTargets.m_scrollView.gameObject, "Table").AddComponent<UITable>();
            GameObject item = Prefab("TargetItem");
            item.AddComponent<UILabel>();
            report.popTargets.itemPrefab = item;
        }

        [Fact]
        public void ScamReport_TargetsListed_EmptyTextRefused_ReportSentAndPanelClosed()
        {
            Lobby.Lobby lobby = EnterLobby();
            FriendsMgr friends = Friends(lobby);
            // "0amy,Acal" lists amy and cal as friends.
            Deliver(Body(new byte[] { 0, 0x33 }, "0amy,Acal"), delegate { return lobby.IsFriendPlayer("cal"); });
            // Chat partners are a static list, reset to "dan" alone.
            PanelBilkReport.m_nameChated.Clear();
            PanelBilkReport.m_nameChated.Add("dan");
            ReportBundle();

            bool reported = false;
            // The report opens under the card animation panel with bob as its target; its callback
            // is checked below.
            PanelBilkReport.Open("bob", delegate { reported = true; });
            PanelBilkReport report = lobby.cardAnimPanel.GetComponentInChildren<PanelBilkReport>();
            Assert.NotNull(report);
            Frames(1);
            Assert.Equal("bob", report.popTargets.GetComponent<UIInput>().value);
            // With a target given, the drop list cannot be opened.
            Assert.False(report.popTargets.GetComponent<BoxCollider>().enabled);
            List<string> targets = new List<string>();
            foreach (Transform t in report.popTargets.m_table.transform)
            {
                UILabel l = t.GetComponent<UILabel>();
                // Row colours: amy white and cal grey from the friend list, dan yellow as a chat
                // partner.
                targets.Add(l.text + (l.color == Color.white ? " white" : l.color == Color.gray ? " grey" : l.color == Color.yellow ? " yellow" : " ?"));
            }
            Assert.Equal(new[] { "amy white", "cal grey", "dan yellow" }, targets);

            // no description: refused (21188); then confirm, and [00 1D] + the report text
            report.onClickSend();
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(21188), m_Box.m_Message.text);
            PressOk();
            report.inputOther.value = "took my coins";
            // The year before the current one; the expected time takes today's month and day, the
            // date fields not set here.
            report.popYear.value = (DateTime.Now.Year - 1).ToString();
            report.inputHour.value = "1";
            report.inputMinute.value = "5";
            // Sending asks for confirmation (21191); OK sends the report.
            report.onClickSend();
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(21191), m_Box.m_Message.text);
            PressOk();
            string when = string.Format(Utility.RentetiaUtility.GetSystemMsg(21192), DateTime.Now.Year - 1, DateTime.Now.Month, DateTime.Now.Day, "1", "5");
            // The text from 21193 gets two chr(26) marks, bob, the time and the description.
            string text = string.Format(Utility.RentetiaUtility.GetSystemMsg(21193), "\u001a", "\u001a", "bob", when, "took my coins");
            Assert.True(Sent(Body(new byte[] { 0, 0x1D }, text)));
            Assert.True(reported);
            // Once sent, the callback has run, the panel is gone and 21194 names bob.
            Assert.Null(lobby.cardAnimPanel.GetComponentInChildren<PanelBilkReport>());
            Assert.Equal(string.Format(Utility.RentetiaUtility.GetSystemMsg(21194), "bob"), m_Box.m_Message.text);
        }
    }

    // The news bulletin (pages from the portal, here files)
    public class LobbyBulletinTests : LobbyTests
    {
        // a system message as the client holds it (the bulletin's page addresses)
        private static void SetMsg(int id, string text)
        {
            // Looked up once first, so the table is filled before one entry is replaced.
            Utility.RentetiaUtility.GetSystemMsg(id);
            // The private static table, keyed by the id's decimal string.
            System.Reflection.FieldInfo table = typeof(Utility.RentetiaUtility).GetField("m_SystemMsg", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            ((Dictionary<string, string>)table.GetValue(null))[id.ToString()] = text;
        }

        [Fact]
        public void Bulletin_TitlesFromTheNewsPages_UnreachablePageTellsThePlayer()
        {
            Lobby.Lobby lobby = EnterLobby();
            GameObject go = Child(lobby.gameObject, "PanelBulletin");
            go.SetActive(false);
            PanelBulletin bulletin = go.AddComponent<PanelBulletin>();
            bulletin.systemGrid = Child(go, "SystemGrid").AddComponent<UIBetterGrid>();
            bulletin.promotionGrid = Child(go, "PromotionGrid").AddComponent<UIBetterGrid>();
            GameObject row = Prefab("BulletinRow");
            row.AddComponent<BulletinPromotionClick>();
            Label(row, "Title");
            bulletin.systemPrefab = row;
            bulletin.promotionPrefab = row;
            lobby.panelBulletin = go;
            GameObject news = Child(lobby.gameObject, "News");
            Sprite(news, "Icon");
            lobby.launchBar.btnNews = news;

            // Each entry is the marker from 25903, a number, then "\">" and the title before
            // "</a>".
            string marker = Utility.RentetiaUtility.GetSystemMsg(25903);
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "games-lobby-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(dir);
            string list = System.IO.Path.Combine(dir, "list.html");
            string events = System.IO.Path.Combine(dir, "event.html");
            System.IO.File.WriteAllText(list, "<ul><li>" + marker + "1\">Maintenance</a></li><li>" + marker + "2\">New game</a></li></ul>");
            System.IO.File.WriteAllText(events, "<ul><li>" + marker + "3\">Double coins</a></li></ul>");
            string listUrl = Utility.RentetiaUtility.GetSystemMsg(25902);
            string eventUrl = Utility.RentetiaUtility.GetSystemMsg(25904);
            try
            {
                // The page addresses are replaced with file URIs, so the bulletin reads the files
                // written above.
                SetMsg(25902, new Uri(list).AbsoluteUri);
                SetMsg(25904, new Uri(events).AbsoluteUri);
                Click(lobby.launchBar.btnNews);
                Assert.True(go.activeSelf);
                // Waits for promotion rows and for the loading screen to be hidden.
                Assert.True(RunUntil(delegate { return bulletin.promotionGrid.transform.childCount > 0 && !m_Main.isLoadingShowing(); }, 3000));
                List<string> titles = new List<string>();
                foreach (Transform t in bulletin.systemGrid.transform)
                {
                    titles.Add(t.GetComponentInChildren<UILabel>().text);
                    // Every system row links to the address in 25910.
                    Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(25910), t.GetComponent<BulletinPromotionClick>().url);
                }
                Assert.Equal(new[] { "Maintenance", "New game" }, titles);
                UILabel promotion = bulletin.promotionGrid.transform.GetChild(0).GetComponentInChildren<UILabel>();
                Assert.Equal("Double coins", promotion.text);
                // Promotion titles are shown in green.
                Assert.Equal(Color.green, promotion.color);

                // the portal out of reach (no network here): the player is told (12053)
                SetMsg(25902, listUrl);
                // The first click closes the open bulletin; the second reopens it and shows 12053
                // because the page cannot be reached.
                Click(lobby.launchBar.btnNews);
                Assert.False(go.activeSelf);
                Click(lobby.launchBar.btnNews);
                Assert.True(RunUntil(delegate { return UIMsgBox.IsShow(); }, 3000));
                Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(12053), m_Box.m_Message.text);
            }
            finally
            {
                // The addresses and the folder are restored in finally, even when an assertion
                // fails.
                SetMsg(25902, listUrl);
                SetMsg(25904, eventUrl);
                System.IO.Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Leaderboard_AnswerShowsTheRowsAndTheOwnRow_BadEntrySkipped()
        {
            Lobby.Lobby lobby = EnterLobby();
            GameObject boardGo = Child(lobby.gameObject, "Leaderboard");
            boardGo.SetActive(false);
            Leaderboard board = boardGo.AddComponent<Leaderboard>();
            board.TitleLabel = Label(boardGo, "Title");
            board.CloseObject = Button(boardGo, "Close").gameObject;
            board.LeaderboardGrid = Child(boardGo, "Grid").AddComponent<UIBetterGrid>();
            GameObject prefab = Child(boardGo, "Row");
            Label(prefab, "Places");
            Label(prefab, "Players");
            Label(prefab, "Achievement");
            prefab.SetActive(false);
            board.LeaderboardPrefab = prefab;
            lobby.panelLeaderboard = boardGo;

            // the answer to a board's code [0F 10] "title\town result\tname,value\t...": an entry without its value is skipped
            Deliver(Body(new byte[] { 0, 0x0F, 0x10 }, "Top\t3\tann,10\tbad\tbob,7"), delegate { return boardGo.activeSelf; });
            Assert.Equal("Top", board.TitleLabel.text);
            Transform grid = board.LeaderboardGrid.transform;
            Assert.Equal(3, grid.childCount);
            // "bad" still takes place 2, so bob is place 3; the own row, alice, has no place.
            string[] places = { "1", "3", "" };
            string[] players = { "ann", "bob", "alice" };
            for (int i = 0; i < 3; i++)
            {
                Transform row = grid.GetChild(i);
                Assert.Equal(places[i], row.Find("Places").GetComponent<UILabel>().text);
                Assert.Equal(players[i], row.Find("Players").GetComponent<UILabel>().text);
                // Rows step down by 45: y = -45, -90, -135.
                Assert.Equal(-45f * (i + 1), row.localPosition.y);
            }
            // the player's own result last, in yellow; the green header row on the board itself
            Assert.Equal(Color.yellow, grid.GetChild(2).Find("Players").GetComponent<UILabel>().color);
            Transform header = boardGo.transform.GetChild(boardGo.transform.childCount - 1);
            Assert.Equal(Color.green, header.Find("Places").GetComponent<UILabel>().color);
            Frames(1);
            Click(board.CloseObject);
            Assert.False(boardGo.activeSelf);
        }
    }

    // A chat line's names and the share panel, with the own name and level from the server
    public class LobbyShareTests : LobbyTests
    {
        [Fact]
        public void G1J21_ChatLine_ClickOnAName_OpensThatPlayersInfo_ClickBesideNamesOpensNothing()
        {
            Lobby.Lobby lobby = EnterLobby();
            // the player card (hidden): name, cool-down image and its buttons
            GameObject card = Child(lobby.gameObject, "PanelPlayerInfo");
            card.SetActive(false);
            PlayerInfoMgr info = card.AddComponent<PlayerInfoMgr>();
            info.m_PlayerBaseInfo = Child(card, "BaseInfo").AddComponent<UIPlayerBaseInfo>();
            info.m_PlayerBaseInfo.m_PlayerName = Label(card, "Name");
            info.m_CDImg = Child(card, "CD").AddComponent<UITexture>();
            info.m_CDImg.gameObject.AddComponent<BoxCollider>();
            // Every public UIButton field gets a button named after the field.
            foreach (System.Reflection.FieldInfo field in typeof(PlayerInfoMgr).GetFields())
            {
                if (field.FieldType == typeof(UIButton))
                {
                    field.SetValue(info, Button(card, field.Name));
                }
            }
            lobby.m_UIPlayerInfo = info;
            GameObject line = Child(lobby.gameObject, "ChatLine");
            line.AddComponent<UILabel>().width = 700;
            ChatTextItem item = line.AddComponent<ChatTextItem>();

            // a line whose middle is plain text: no player card
            item.SetText("hello all\u001aAnn\u001a", "Ann");
            Click(line);
            Assert.False(card.activeSelf);

            // the click lands at the label's middle: the name between the two chr(26) marks there (the player's own)
            item.SetText("x\u001aalice\u001ay", "alice");
            Click(line);
            Assert.True(card.activeSelf);
            Assert.Equal("alice", info.m_PlayerBaseInfo.m_PlayerName.text);
            // the card asks for its data (the answer fills it and sets its buttons)
            Assert.True(Sent(Body(new byte[] { 0, 0x0F, 3 }, "alice")));
        }

        [Fact]
        public void G1J22_SharePanel_QueuesInfos_LevelZeroCannotShare_LineSharesTheFormattedMessage()
        {
            Lobby.Lobby lobby = EnterLobby();
            GameObject panelGo = Child(lobby.gameObject, "SharePanel");
            panelGo.SetActive(false);
            ShareMessagePanel panel = panelGo.AddComponent<ShareMessagePanel>();
            panel.frame = panelGo.AddComponent<UISprite>();
            panel.btnOK = Button(panelGo, "OK").gameObject;
            panel.btnCancel = Button(panelGo, "Cancel").gameObject;
            panel.UI_Title = Label(panelGo, "Title");
            panel.UI_Content = Label(panelGo, "Content");
            panel.SharetMenu = Child(panelGo, "Menu");
            Child(panel.SharetMenu, "Line");
            Child(panel.SharetMenu, "Twitter");

            // two infos (and one again): the first is shown; close shows the next
            panel.ShowMessage(true, "T1", "C1", "win {0}", "p.png", "http://x/?a={0}");
            panel.ShowMessage(true, "T2", "C2", "jackpot {0}", "q.png", "http://y/?b={0}");
            panel.ShowMessage(true, "T1", "C1", "win {0}", "p.png", "http://x/?a={0}");
            Player.Frame(0.02f);
            Assert.Equal("T1", panel.UI_Title.text);
            // Cancel shows the next info, T2.
            Click(panel.btnCancel);
            Assert.Equal("T2", panel.UI_Title.text);
            Assert.Equal("C2", panel.UI_Content.text);
            Assert.True(panelGo.activeSelf);

            // level 0 (the own info) may not share (system message 670); the menu stays shut
            Click(panel.btnOK);
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(670), m_Box.m_Message.text);
            Assert.False(panel.SharetMenu.activeSelf);
            PressOk();

            // level 5: OK opens the menu; Line shares the message and link made for Line, then the panel closes
            Deliver(OwnInfo("alice", 5, 0, 0), delegate { return BasicInfo.Level == 5; });
            Click(panel.btnOK);
            Assert.True(panel.SharetMenu.activeSelf);
            Assert.False(panel.btnOK.activeSelf);
            Application.openedURLs.Clear();
            // Line opens one address and closes the panel.
            Click(panel.SharetMenu.transform.Find("Line").gameObject);
            Assert.Single(Application.openedURLs);
            Assert.StartsWith("http://line.me/R/msg/text/?", Application.openedURLs[0]);
            Assert.Equal("jackpot Line http://y/?b=Line", Uri.UnescapeDataString(Application.openedURLs[0].Substring(27)));
            Assert.False(panelGo.activeSelf);
        }
    }
}

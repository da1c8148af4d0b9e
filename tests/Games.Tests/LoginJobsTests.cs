/*
 * Drives the login screen's LoginMainProcess against the test server (m_Server). BuildLogin wires
 * a hand-made object tree of panels, inputs and buttons into the component's fields, and
 * StartLogin activates it after StartXMain so its start-up runs. Each test then calls click
 * handlers directly or through UICamera.Notify. Outgoing requests are found by their leading bytes
 * among the main service's received bodies, and server replies are pushed as [0, code, ...] bodies
 * and awaited with RunUntil. The last two tests cover mission messages after a login and a
 * standalone SMS code receiver.
 */
using System.Collections.Generic;
using System.Text;
using Communication;
using Login;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    /// <summary>
    /// Login jobs (and the missions after a login): the login screen (Login.LoginMainProcess) as XMain brings it up, its buttons
    /// clicked, its requests reaching the server stand-in and its answers coming back as main-service bodies.
    /// </summary>
    public class LoginJobsTests : ServerTests
    {
        /// <summary>
        /// Service index passed to every m_Server.ReceivedBodies and m_Server.Send call here, so
        /// every check reads only the main service's traffic.
        /// </summary>
        private static readonly int MAIN = CConnectManager.SERVICE_MAIN;

        // the login scene's objects, as the scene holds them
        private class LoginScene
        {
            public LoginMainProcess login;
            public UIMsgBox box;
            public GameObject root;
        }

        /// <summary>
        /// The child is created inactive, so every panel made this way starts hidden; tests then
        /// see a handler open it through activeSelf turning true.
        /// </summary>
        private static GameObject Panel(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            go.SetActive(false);
            return go;
        }

        // a character row of the moLo / instant-play lists (a prefab, outside the panels): sex, name, level, login button, online mark
        private static GameObject CharRow()
        {
            GameObject row = new GameObject("CharRow");
            Child(row, "01Sex").AddComponent<UISprite>();
            Child(row, "02Name").AddComponent<UILabel>();
            Child(row, "03Level").AddComponent<UILabel>();
            Child(row, "04btnLogin");
            Child(row, "05Online");
            row.AddComponent<UIDragScrollView>();
            return row;
        }

        /// <summary>
        /// Builds a clip object named "Panel" carrying a UIPanel, with a "Grid" child carrying a
        /// UIWrapContent. It returns that wrap content, which the select panels use as grid and
        /// whose transform children Row walks.
        /// </summary>
        private static UIWrapContent Grid(GameObject panel)
        {
            GameObject clip = Child(panel, "Panel");
            clip.AddComponent<UIPanel>();
            return Child(clip, "Grid").AddComponent<UIWrapContent>();
        }

        /// <summary>
        /// Every field is assigned while the root is inactive; Unity defers Awake and Start of
        /// components added to an inactive object, so the screen's start-up only runs once
        /// StartLogin activates the root and finds all references set.
        /// </summary>
        private static LoginScene BuildLogin(XMain main)
        {
            LoginScene scene = new LoginScene();
            GameObject loading = new GameObject("_loading");
            // The loading component is disabled and given its panel before being handed to
            // main._loading.
            Public.Loading screen = loading.AddComponent<Public.Loading>();
            screen.enabled = false;
            screen.panel = Child(loading, "LoadingPanel");
            main._loading = screen;
            // The message box is built under the loading object, and scene.box keeps it so
            // TakeMessage can read its text and buttons.
            scene.box = MessageBox(loading);

            GameObject root = new GameObject("Login");
            root.SetActive(false);
            scene.root = root;
            // The same root also carries the FBLoginMgr, linked back to the screen through m_Root,
            // so the Facebook test can use it without any further wiring.
            LoginMainProcess login = root.AddComponent<LoginMainProcess>();
            scene.login = login;
            login.m_FBLoginMgr = root.AddComponent<FBLoginMgr>();
            login.m_FBLoginMgr.m_Root = login;
            login.loginPanel = Child(root, "01LoginPanel");
            Child(login.loginPanel, "00Logo").AddComponent<UISprite>();
            GameObject login02 = Child(root, "02Login");
            login.selectLoginPanel = Child(login02, "SelectLogin");
            // These two buttons are created without being assigned to any field of the screen.
            Child(login.selectLoginPanel, "NewMobileLogin");
            Child(login.selectLoginPanel, "TwitterLoginBtn");
            login.btnMoLoLogin = Child(login.selectLoginPanel, "MoLoLogin");
            Child(login.btnMoLoLogin, "Texture");
            Child(login.btnMoLoLogin, "Join");
            login.btnPhoneLogin = Child(login.selectLoginPanel, "PhoneLogin");
            login.btnFBLogin = Child(login.selectLoginPanel, "FBLogin");
            login.btnInstantLogin = Child(login.selectLoginPanel, "InstantLogin");
            Child(login.btnInstantLogin, "Texture").AddComponent<UISprite>();
            login.btnGuestLogin = Child(login.selectLoginPanel, "GuestLogin");
            login.btnGameCenterLogin = Child(login.selectLoginPanel, "GameCenterLogin");
            login.btnNormalLogin = Child(login.selectLoginPanel, "NormalLogin");
            login.btnProblemReturns = Child(login.selectLoginPanel, "ProblemReturns");
            login.btnQuestion = Child(login.selectLoginPanel, "Question").AddComponent<UISprite>();
            login.bg12 = Child(login.selectLoginPanel, "bg12");
            login.forgetPwd = Child(login.selectLoginPanel, "ForgetPwd");
            login.serverPopList = Child(login.selectLoginPanel, "ServerPopList");
            login.btnWebClose = Child(root, "WebClose");
            login.objBackground = Child(root, "Background");
            // The normal-login panel sits under loginPanel and starts hidden; the first test shows
            // onClickNormalLogin switching it on and the select panel off.
            login.normalLoginPanel = Panel(login.loginPanel, "NormalLoginPanel");
            login.inputAccount = Child(login.normalLoginPanel, "Account").AddComponent<UIInput>();
            login.inputPassword = Child(login.normalLoginPanel, "Password").AddComponent<UIInput>();
            // Notification, password and problem panels start hidden and empty; the password test
            // adds its own children and component to passwordPanel.
            login.notificationPanel = Panel(root, "04Notification");
            login.passwordPanel = Panel(root, "05Password");
            login.problemReturnsPanel = Panel(root, "06ProblemReturns");

            // the moLo character list
            GameObject select = Panel(root, "03moLoSelectChar");
            // The title, create-button label and bind button are given components but are not
            // assigned to any field.
            GameObject title = Child(select, "01Title");
            Child(title, "line").AddComponent<UISprite>();
            Child(title, "Label").AddComponent<UILabel>();
            Child(Child(select, "03btnCreateChar"), "Label").AddComponent<UILabel>();
            Child(select, "06btnBinNewMobile").AddComponent<UIButton>();
            // The moLoSelectChar is added only after the panel's children exist, then given its
            // own grid and row prefab.
            login.selectCharPanel = select.AddComponent<moLoSelectChar>();
            login.selectCharPanel.grid = Grid(select);
            login.selectCharPanel.prefabChar = CharRow();

            // The create panel's inputs and gender checks and icons are fields of moLoCreateChar,
            // all placed directly under the panel.
            GameObject create = Panel(root, "07moLoCreateChar");
            login.createCharPanel = create.AddComponent<moLoCreateChar>();
            login.createCharPanel.createContainer = Child(create, "Create");
            login.createCharPanel.connectContainer = Child(create, "Connect");
            login.createCharPanel.inputNickName = Child(create, "NickName").AddComponent<UIInput>();
            login.createCharPanel.inputActiveCode = Child(create, "ActiveCode").AddComponent<UIInput>();
            login.createCharPanel.inputActiveCode.gameObject.AddComponent<BoxCollider>();
            login.createCharPanel.checkBoy = Child(create, "CheckBoy");
            login.createCharPanel.checkGirl = Child(create, "CheckGirl");
            login.createCharPanel.iconBoy = Child(create, "IconBoy");
            login.createCharPanel.iconGirl = Child(create, "IconGirl");
            login.createCharPanel.inputOldAccount = Child(create, "OldAccount").AddComponent<UIInput>();
            login.createCharPanel.inputOldPassword = Child(create, "OldPassword").AddComponent<UIInput>();

            // Same layout as the create panel above, without the OldAccount and OldPassword
            // inputs; the red-code test drives this panel.
            GameObject red = Panel(root, "09moLoCreateCharRed");
            login.createCharRedPanel = red.AddComponent<moLoCreateCharRed>();
            login.createCharRedPanel.createContainer = Child(red, "Create");
            login.createCharRedPanel.connectContainer = Child(red, "Connect");
            login.createCharRedPanel.inputNickName = Child(red, "NickName").AddComponent<UIInput>();
            login.createCharRedPanel.inputActiveCode = Child(red, "ActiveCode").AddComponent<UIInput>();
            login.createCharRedPanel.inputActiveCode.gameObject.AddComponent<BoxCollider>();
            login.createCharRedPanel.checkBoy = Child(red, "CheckBoy");
            login.createCharRedPanel.checkGirl = Child(red, "CheckGirl");
            login.createCharRedPanel.iconBoy = Child(red, "IconBoy");
            login.createCharRedPanel.iconGirl = Child(red, "IconGirl");

            GameObject id = Panel(root, "08moLoID");
            login.moloIDPanel = id.AddComponent<moLoID>();
            login.moloIDPanel.inputID = Child(id, "ID").AddComponent<UIInput>();

            // The instant-play select panel gets its own grid and its own CharRow prefab, separate
            // from the moLo list.
            GameObject iSelect = Panel(root, "10InstantSelect");
            login.iSelectPanel = iSelect.AddComponent<instantPlaySelect>();
            login.iSelectPanel.grid = Grid(iSelect);
            login.iSelectPanel.prefabChar = CharRow();
            GameObject iCreate = Panel(root, "11InstantCreate");
            login.iCreatePanel = iCreate.AddComponent<instantPlayCreate>();
            login.iCreatePanel.inputNickName = Child(iCreate, "NickName").AddComponent<UIInput>();
            login.iCreatePanel.checkBoy = Child(iCreate, "CheckBoy");
            login.iCreatePanel.checkGirl = Child(iCreate, "CheckGirl");
            login.iCreatePanel.iconBoy = Child(iCreate, "IconBoy");
            login.iCreatePanel.iconGirl = Child(iCreate, "IconGirl");
            // The terms check sits under an "Agree" object; the instant-play test clicks that
            // parent to tick it.
            login.iCreatePanel.check = Child(Child(iCreate, "Agree"), "Check");

            // the new-mobile login panel
            GameObject mobile = Child(root, "12NewMobileLogin");
            // Unlike the numbered panels this one is made with Child, not Panel, so it is never
            // set inactive here.
            Child(Child(mobile, "InputBox_Phone"), "Label").AddComponent<UILabel>();
            // Each of the three buttons gets a UIButton and a labelled child.
            foreach (string b in new[] { "butGetCode", "butLogin", "butCanel" })
            {
                GameObject button = Child(mobile, b);
                button.AddComponent<UIButton>();
                Child(button, "Label").AddComponent<UILabel>();
            }
            Child(mobile, "Content").AddComponent<UILabel>();
            // The country popup is read in the first test, which checks its default value.
            Child(Child(mobile, "InputBox_CountryNode"), "InputBox_Country").AddComponent<UIPopupList>();
            return scene;
        }

        // XMain joined to the server stand-in, and the login scene up (its Start run)
        private LoginScene StartLogin()
        {
            // StartXMain connects XMain to the test server before the scene exists, so requests
            // made during the screen's start-up can reach it.
            XMain main = StartXMain();
            LoginScene scene = BuildLogin(main);
            scene.root.SetActive(true);
            // One frame step lets the newly activated screen run its start-up; the Same check then
            // proves XMain.instance.login now points at this scene's component.
            Player.Frame(1f / 30f);
            Assert.Same(scene.login, XMain.instance.login);
            return scene;
        }

        private bool WaitBody(params byte[] head)
        {
            // Polls until FindBody matches the given head or the limit of 5000 runs out; it
            // returns false on timeout, so callers wrap it in Assert.True.
            return RunUntil(delegate { return FindBody(head) != null; }, 5000);
        }

        private byte[] FindBody(params byte[] head)
        {
            // Returns the first received body whose leading bytes equal head, or null. Example:
            // head (0, 1) matches [0, 1, 3, ...] but not [0, 0xF9, 3, ...], and a body shorter
            // than head never matches.
            return m_Server.ReceivedBodies(MAIN).Find(b =>
            {
                if (b.Length < head.Length)
                {
                    return false;
                }
                for (int i = 0; i < head.Length; i++)
                {
                    if (b[i] != head[i])
                    {
                        return false;
                    }
                }
                return true;
            });
        }

        private static string Text(byte[] body, int from)
        {
            // Decodes the body from offset from to its end as UTF-16 little-endian. Offset 2 skips
            // [0, code], offset 3 skips [0, code, sub]; so [0, 0xFE] followed by the UTF-16 bytes
            // of "520,android-,Ann" gives that string.
            return Encoding.Unicode.GetString(body, from, body.Length - from);
        }

        [Fact]
        public void LoginScreen_NormalAccountNeedsBothInputs_InstantPlayAndGuestLogins()
        {
            // This test runs through several login methods on one screen, so later FindBody checks
            // must tell apart bodies that earlier steps already sent.
            LoginScene scene = StartLogin();
            LoginMainProcess login = scene.login;
            // the start: the select panel with instant play on, the other methods off
            Assert.True(login.selectLoginPanel.activeSelf);
            Assert.True(login.btnInstantLogin.activeSelf);
            Assert.False(login.btnMoLoLogin.activeSelf);
            // Before any button is pressed the static login type holds LoginTypeCount; each
            // handler below replaces it with its own value.
            Assert.Equal(MainService.LoginType.LoginTypeCount, MainService.loginType);
            // the new-mobile login's country (its login's first field): Taiwan's dial code by default
            Assert.Equal("Taiwan +886", scene.root.transform.Find("12NewMobileLogin/InputBox_CountryNode/InputBox_Country").GetComponent<UIPopupList>().value);

            // normal account: the panel opens; a missing password sends nothing
            login.onClickNormalLogin();
            Assert.True(login.normalLoginPanel.activeSelf);
            Assert.False(login.selectLoginPanel.activeSelf);
            login.inputAccount.value = "alice";
            // Only the account is filled in; after a frame no [0, 1] body must exist, so the
            // handler returns before sending.
            login.onClickNormalLoginOK();
            Player.Frame(1f / 30f);
            Assert.Null(FindBody(0, 1));

            // with both: the account login [0,1,3]+encrypted "alice,secret,...", the account kept as "alice,secret"
            login.inputPassword.value = "secret";
            login.onClickNormalLoginOK();
            Assert.True(WaitBody(0, 1));
            byte[] body = FindBody(0, 1);
            // The first three bytes are cut off and the rest decrypted with a new CConnectManager;
            // the comma-separated fields then give the account and password in order.
            string[] fields = new CConnectManager().decrypt(new ByteArray(ServiceHardSocket.cutArray(body, 3, body.Length - 3))).Split(',');
            Assert.Equal("alice", fields[0]);
            Assert.Equal("secret", fields[1]);
            Assert.Equal("alice,secret", XMain.instance.localSetting.userName);
            // After the request goes out the stored user name joins account and password with a
            // comma, and the password input is emptied.
            Assert.Equal(string.Empty, login.inputPassword.value);

            // cancel: back to the methods; quit asks first (system message 12008)
            login.onClickNormalLoginCancel();
            Assert.True(login.selectLoginPanel.activeSelf);
            Assert.False(login.normalLoginPanel.activeSelf);
            // Quit only raises a confirmation box with system message 12008; clicking its cancel
            // button closes it again so the next steps start without an open box.
            login.onClickQuit();
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(12008), scene.box.m_Message.text);
            UICamera.Notify(scene.box.m_CancelBtn.gameObject, "OnClick", null);

            // forget password (its button's handler) opens the member site's page
            Application.openedURLs.Clear();
            login.onClickForgetPwd(login.forgetPwd);
            Assert.Equal(new[] { "http://www.studio.example/Mem_ForgetPw.aspx" }, Application.openedURLs);

            // instant play: a new session's device login [0,F9,3]+"4\t520\t...\t<device id>"
            login.onClickInstantPlay();
            Assert.Equal(MainService.LoginType.LoginByInstantPlay, MainService.loginType);
            Assert.True(WaitBody(0, 0xF9, 3));
            // The device-login text starts after the 3-byte head [0, 0xF9, 3].
            Assert.StartsWith("4\t520\t", Text(FindBody(0, 0xF9, 3), 3));

            // guest: a made-up account [0,1,3] + encrypted "New-NNNN,[MobiNNNN,520,android_NNNN,5,3"
            login.onClickGuestLogin();
            Assert.Equal(MainService.LoginType.LoginByGuest, MainService.loginType);
            // Two bodies must start with [0, 1]: the normal login above already sent one, so the
            // guest's request is the second. The length check keeps b[1] within range.
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(MAIN).FindAll(b => b.Length > 3 && b[0] == 0 && b[1] == 1).Count == 2; }, 5000));
            // FindLast picks the guest's body rather than the earlier normal login.
            body = m_Server.ReceivedBodies(MAIN).FindLast(b => b.Length > 3 && b[0] == 0 && b[1] == 1);
            // The backreference \1 requires the same four digits in the made-up account, the Mobi
            // field and the android field, e.g. "New-1234,[Mobi1234,520,android_1234,5,3".
            Assert.Matches("^New-([0-9]{4}),\\[Mobi\\1,520,android_\\1,5,3$", new CConnectManager().decrypt(new ByteArray(ServiceHardSocket.cutArray(body, 3, body.Length - 3))));
        }
    

        // the message box's text once it shows; then its OK is clicked
        private static string TakeMessage(LoginScene scene)
        {
            // Waits up to 3000 for a box, then clicks whichever OK is showing: the single OK
            // button when active, otherwise the OK of the two-button box. Clicking closes the box
            // so the next TakeMessage waits for a new one.
            Assert.True(RunUntil(delegate { return UIMsgBox.IsShow(); }, 3000), "no message box");
            string text = scene.box.m_Message.text;
            GameObject ok = scene.box.m_OnlyOkBtn.gameObject.activeSelf ? scene.box.m_OnlyOkBtn.gameObject : scene.box.m_OkBtn.gameObject;
            UICamera.Notify(ok, "OnClick", null);
            return text;
        }

        private static string Sys(int id)
        {
            // Short form for the system message with the given id, used to compare against box
            // texts.
            return Utility.RentetiaUtility.GetSystemMsg(id);
        }

        // a main-service body from the server: [0, code] + bytes + UTF-16 text
        private void Answer(int code, byte[] bytes, string text)
        {
            // The code is cast to a byte, so it must be at most 255; every code used here is 253
            // or lower. Example: Answer(250, {3, 0, 0, 0, 0, 0}, "Ann") sends [0, 250, 3, 0, 0, 0,
            // 0, 0] followed by the six UTF-16 bytes of "Ann".
            byte[] body = ServiceHardSocket.mergeArray(new byte[] { 0, (byte)code }, bytes);
            // A null text sends no trailing bytes, so the body is just the head and the given
            // bytes.
            m_Server.Send(MAIN, ServiceHardSocket.mergeArray(body, Encoding.Unicode.GetBytes(text ?? string.Empty)));
        }

        private static Transform Row(moLoSelectChar panel, string name)
        {
            // Returns the first grid child whose "02Name" label equals name, or null when no row
            // has it; a missing row then fails at the caller's first Find.
            Transform grid = panel.grid.transform;
            for (int i = 0; i < grid.childCount; i++)
            {
                if (grid.GetChild(i).Find("02Name").GetComponent<UILabel>().text == name)
                {
                    return grid.GetChild(i);
                }
            }
            return null;
        }

        // the moLo app's key comes back: the moLo login [0,FA,3] goes out
        private void MoloLogin(LoginScene scene)
        {
            // The app's answer arrives as "guid,OTP" separated by a comma; the request built from
            // it is tab-separated with device fields in between, as the next test asserts.
            scene.login.onMoloGuidOtp("G123,OTP9");
            Assert.Equal(MainService.LoginType.LoginByMoLo, MainService.loginType);
            Assert.True(WaitBody(0, 0xFA, 3));
        }

        [Fact]
        public void MoloLogin_NoAppOpensTheStore_SiteUnreachableRefused_KeyLogsIn_ServerAnswer3LogsInTheCharacter()
        {
            LoginScene scene = StartLogin();

            // no moLo app on this phone: the store page, and the program ends
            Application.openedURLs.Clear();
            // The opened-URL list is cleared so only the store page from this click is compared.
            scene.login.onClickMoloLogin();
            Assert.Equal(new[] { "http://molo.example/app" }, Application.openedURLs);

            // the code login through the moLo site: the site is not reached; after its retries, message 1035
            scene.login.onClickMobileLogin();
            Assert.Equal(MainService.LoginType.LoginByMobile, MainService.loginType);
            // TakeMessage also closes the refusal box, and no [0, 0xFA] body may exist because the
            // code login never reached the server.
            Assert.Equal(Sys(1035), TakeMessage(scene));
            Assert.Null(FindBody(0, 0xFA));

            // the app's key: [0,FA,3] + "guid\t520\tandroid-<8 digits>\totp"
            MoloLogin(scene);
            Assert.Matches("^G123\t520\tandroid-[0-9]{8}\tOTP9$", Text(FindBody(0, 0xFA, 3), 3));
            // After the moLo login request, XMain records the method name used.
            Assert.Equal("loginByMolo", XMain.sLoginMethod);

            // 250/3: the character's login [0,FE] + "520,android-,<name at 8>"
            Answer(250, new byte[] { 3, 0, 0, 0, 0, 0 }, "Ann");
            Assert.True(WaitBody(0, 0xFE));
            Assert.Equal("520,android-,Ann", Text(FindBody(0, 0xFE), 2));

            // 250/0: the moLo login failed
            Answer(250, new byte[] { 0 }, null);
            // Both TakeMessage calls run while the array is built, each waiting for one box and
            // closing it; the expected text must be in one of the two.
            Assert.Contains("moLo" + Sys(12061), new[] { TakeMessage(scene), TakeMessage(scene) });
        }

        [Fact]
        public void MoloCharacters_IdThenListThenLogin_BadIdRefused()
        {
            LoginScene scene = StartLogin();
            MoloLogin(scene);

            // 250/1: no login level yet: the default ID goes out [0,FB] + "A123456789"
            Answer(250, new byte[] { 1 }, null);
            Assert.True(WaitBody(0, 0xFB));
            Assert.Equal("A123456789", Text(FindBody(0, 0xFB), 2));

            // 251/0: no character for that ID: message 12068 and the ID panel
            Answer(251, new byte[] { 0 }, null);
            // A 251 answer with byte 0 raises message 12068 and opens the hidden ID panel.
            Assert.Equal(Sys(12068), TakeMessage(scene));
            Assert.True(scene.login.moloIDPanel.gameObject.activeSelf);

            // an ID with a space is refused; a good one goes out
            scene.login.moloIDPanel.inputID.value = "Ann 01";
            // An ID with a space is refused with the same message 12068 and nothing new is sent.
            scene.login.moloIDPanel.onClickOK();
            Assert.Equal(Sys(12068), TakeMessage(scene));
            scene.login.moloIDPanel.inputID.value = "Ann01";
            scene.login.moloIDPanel.onClickOK();
            // Two [0, 0xFB] bodies must now exist, the default ID and the typed one; FindLast then
            // reads the typed ID.
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(MAIN).FindAll(b => b[0] == 0 && b[1] == 0xFB).Count == 2; }, 3000));
            Assert.Equal("Ann01", Text(m_Server.ReceivedBodies(MAIN).FindLast(b => b[0] == 0 && b[1] == 0xFB), 2));

            // 251/1: the character list; 252 adds Ann (girl, Lv.7, offline); 253 adds Bob (online) with message 12199
            Answer(251, new byte[] { 1 }, null);
            // A 251 answer with byte 1 opens the character list panel.
            Assert.True(RunUntil(delegate { return scene.login.selectCharPanel.gameObject.activeSelf; }, 3000));
            Answer(252, new byte[] { 1, 1, 0, 0, 0, 7 }, "Ann");
            Answer(253, new byte[] { 1, 0, 1, 0, 0, 3 }, "Bob");
            // Bob's answer raises message 12199, closed here before the rows are inspected.
            Assert.Equal(Sys(12199), TakeMessage(scene));
            Transform ann = Row(scene.login.selectCharPanel, "Ann");
            Transform bob = Row(scene.login.selectCharPanel, "Bob");
            Assert.Equal("molo_girl", ann.Find("01Sex").GetComponent<UISprite>().spriteName);
            Assert.Equal("Lv.7", ann.Find("03Level").GetComponent<UILabel>().text);
            // Ann's row shows its login button; Bob's hides it and shows the online mark instead.
            Assert.True(ann.Find("04btnLogin").gameObject.activeSelf);
            Assert.Equal("molo_boy", bob.Find("01Sex").GetComponent<UISprite>().spriteName);
            Assert.False(bob.Find("04btnLogin").gameObject.activeSelf);
            Assert.True(bob.Find("05Online").gameObject.activeSelf);

            // Ann's login button: [0,FE] + "520,android-,Ann"
            UICamera.Notify(ann.Find("04btnLogin").gameObject, "OnClick", null);
            Assert.True(WaitBody(0, 0xFE));
            Assert.Equal("520,android-,Ann", Text(FindBody(0, 0xFE), 2));
            // Logging in with a girl's row leaves XMain's isMale false.
            Assert.False(XMain.instance.isMale);
        }

        [Fact]
        public void MoloRedCode_CharacterSentOnlyWithTheServersOkAndTheSmsCode()
        {
            LoginScene scene = StartLogin();
            MoloLogin(scene);
            moLoCreateCharRed red = scene.login.createCharRedPanel;
            // The red-code panel is opened by hand and given a frame to show.
            red.ShowCreatePanel();
            Player.Frame(1f / 30f);
            Assert.True(red.gameObject.activeSelf);

            // the typed code goes to the server [0,EC] + "code\tdevice"; 236/0 refuses it: a message, no character
            red.inputNickName.value = "Neo";
            red.inputActiveCode.value = "R123";
            red.onClickCreate();
            Assert.True(WaitBody(0, 0xEC));
            // The typed code goes out together with the device ID from GetDeviceID, separated by a
            // tab.
            Assert.Equal("R123\t" + Utility.RentetiaUtility.GetDeviceID(), Text(FindBody(0, 0xEC), 2));
            Answer(236, new byte[] { 0 }, "bad code");
            TakeMessage(scene);
            // After the 236 refusal the panel's checkCount flag stays false.
            Assert.False(red.checkCount);

            // again: 236/1, and the SMS brings the red code: [0,FC,0] + "nick,,code"
            red.onClickCreate();
            Answer(236, new byte[] { 1 }, null);
            // Waits for isRecvServerCheck to be set by the 236 answer with byte 1.
            Assert.True(RunUntil(delegate { return red.isRecvServerCheck; }, 3000));
            Player.Frame(1f / 30f);
            // The server's OK alone sends no character yet: after another frame there is still no
            // [0, 0xFC] body.
            Assert.Null(FindBody(0, 0xFC));
            // Setting SmsManager.redCode plays the role of the SMS arriving; only then does the
            // [0, 0xFC, 0] request go out with nickname, empty field and code.
            Utility.SmsManager.redCode = "777";
            Assert.True(WaitBody(0, 0xFC, 0));
            Assert.Equal("Neo,,777", Text(FindBody(0, 0xFC, 0), 3));
            Assert.True(red.isUse);
        }

        [Fact]
        public void MoloTreasurePassword_SmsSentThenSet_MismatchRefused()
        {
            LoginScene scene = StartLogin();
            MoloLogin(scene);
            // BuildLogin leaves passwordPanel empty, so this test adds the set and modify
            // containers and the moLoPassword component itself.
            GameObject set = Child(scene.login.passwordPanel, "ContainerSet");
            Child(scene.login.passwordPanel, "ContainerModify");
            moLoPassword password = scene.login.passwordPanel.AddComponent<moLoPassword>();
            password.setNew = Child(set, "New").AddComponent<UIInput>();
            password.setAgain = Child(set, "Again").AddComponent<UIInput>();
            password.setSMS = Child(set, "Sms").AddComponent<UIInput>();

            // set a password: [0,231] asks for the SMS code; 231/1: message 21048 and the set page
            scene.login.ShowMoloSetPasswordPanel();
            // Opening the set page first sends a [0, 231] request for an SMS code.
            Assert.True(WaitBody(0, 231));
            Answer(231, new byte[] { 1 }, null);
            Assert.Equal(Sys(21048), TakeMessage(scene));
            Assert.True(scene.login.passwordPanel.activeSelf);
            Assert.True(set.activeSelf);
            // Only the set container is active; the modify container is hidden.
            Assert.False(scene.login.passwordPanel.transform.Find("ContainerModify").gameObject.activeSelf);

            // the two passwords differ: message 21007, nothing sent
            password.setNew.value = "pw1";
            password.setAgain.value = "pw2";
            password.setSMS.value = "5678";
            // With different passwords the panel shows 21007 and sends nothing.
            password.onClickSet();
            Assert.Equal(Sys(21007), TakeMessage(scene));
            Assert.Null(FindBody(0, 232));

            // the same twice: [0,232] + "sms\t\tnew"; 232/1: message 21040 and the character list
            password.setAgain.value = "pw1";
            password.onClickSet();
            Assert.True(WaitBody(0, 232));
            // The set request holds the SMS code, an empty field and the new password,
            // tab-separated.
            Assert.Equal("5678\t\tpw1", Text(FindBody(0, 232), 2));
            Answer(232, new byte[] { 1 }, null);
            Assert.Equal(Sys(21040), TakeMessage(scene));
            // The 232 answer with byte 1 shows 21040 and then opens the character list.
            Assert.True(scene.login.selectCharPanel.gameObject.activeSelf);
        }

        [Fact]
        public void InstantPlayRoster_CreateKeepsTheCharacterInItsFile_RowLogsIn_UncheckedTermsRefused()
        {
            // The roster file is deleted first, so the later Single check sees only the character
            // created here.
            System.IO.File.Delete(Utility.RentetiaUtility.GetDocFileName("instantPlaySetting.xml"));
            LoginScene scene = StartLogin();
            instantPlayCreate create = scene.login.iCreatePanel;
            create.ShowCreatePanel();
            Player.Frame(1f / 30f);
            Assert.True(create.gameObject.activeSelf);

            // the terms not agreed: message 21123
            create.inputNickName.value = "Neo";
            create.onClickCreate();
            // Without the terms ticked, creating raises message 21123 and the panel stays.
            Assert.Equal(Sys(21123), TakeMessage(scene));

            // agreed, a girl: her row on the select panel, and the roster file holds her
            UICamera.Notify(create.check.transform.parent.gameObject, "OnClick", null);
            UICamera.Notify(create.iconGirl, "OnClick", null);
            create.onClickCreate();
            Assert.True(scene.login.iSelectPanel.gameObject.activeSelf);
            instantPlaySetting kept = instantPlaySetting.LoadSettings();
            // LoadSettings reads the roster back from the file, which must now hold exactly this
            // one person.
            Assert.Single(kept.people);
            Assert.Equal("Neo", kept.people[0].nickName);
            Assert.Equal(255, kept.people[0].gender);

            // a new login screen reads the roster: the row; after the device login its login [0,FE] + "520,android-,Neo"
            Object.Destroy(scene.root);
            Player.Frame(1f / 30f);
            // A fresh screen on the same XMain shows the roster row was read from the file, not
            // kept from the first screen.
            LoginScene again = BuildLogin(XMain.instance);
            again.root.SetActive(true);
            Player.Frame(1f / 30f);
            again.login.ShowInstantPlaySelectPanel();
            Player.Frame(1f / 30f);
            Transform grid = again.login.iSelectPanel.grid.transform;
            Assert.Equal(1, grid.childCount);
            Assert.Equal("Neo", grid.GetChild(0).Find("02Name").GetComponent<UILabel>().text);
            Assert.Equal("molo_girl", grid.GetChild(0).Find("01Sex").GetComponent<UISprite>().spriteName);
            // The device login must go out before the row's login button is clicked.
            again.login.onClickInstantPlay();
            Assert.True(WaitBody(0, 0xF9, 3));
            UICamera.Notify(grid.GetChild(0).Find("04btnLogin").gameObject, "OnClick", null);
            Assert.True(WaitBody(0, 0xFE));
            Assert.Equal("520,android-,Neo", Text(FindBody(0, 0xFE), 2));
        }

        // a label under parent at path ("A/B"), made as needed
        private static UILabel LabelAt(GameObject parent, string path)
        {
            // Walks the slash-separated path under parent, reusing children that exist and
            // creating the rest. Example: "CancelBtn/Caption" makes CancelBtn, then Caption under
            // it, and returns Caption's label, adding one only if none is there.
            GameObject go = parent;
            foreach (string name in path.Split('/'))
            {
                Transform t = go.transform.Find(name);
                go = t != null ? t.gameObject : Child(go, name);
            }
            return go.GetComponent<UILabel>() ?? go.AddComponent<UILabel>();
        }

        [Fact]
        public void FacebookLogin_RefusedUnlessSignedIn_CreatePageSendsTheNewAccount()
        {
            LoginScene scene = StartLogin();
            // the create page prefab (inactive): its texts, inputs and buttons
            GameObject page = new GameObject("FBCreatePage");
            // The page stays inactive as a prefab; the manager instantiates it under the screen
            // when needed.
            page.SetActive(false);
            foreach (string path in new[] { "Title", "CancelBtn/Caption", "UserID/Content", "UserID/Title", "UserName/Content", "UserName/Title",
                "UserName/Label", "UserLanuchID/Content", "UserLanuchID/Title", "Notification/Content", "SureBtn/Caption" })
            {
                LabelAt(page, path);
            }
            FBCreateMgr create = page.AddComponent<FBCreateMgr>();
            create.m_FBName = LabelAt(page, "FBName");
            create.m_IDInput = Child(page, "IDInput").AddComponent<UIInput>();
            create.m_NameInput = Child(page, "NameInput").AddComponent<UIInput>();
            create.m_LaunchCode = Child(page, "LaunchCode").AddComponent<UIInput>();
            // "SureBtn" already exists, made by the "SureBtn/Caption" path in the loop above, so
            // Find returns it.
            create.m_SureBtn = page.transform.Find("SureBtn").gameObject.AddComponent<UIButton>();
            create.m_TextList = Child(page, "TextList").AddComponent<UITextList>();
            create.moloPic = Child(page, "moloPic");
            scene.login.m_FBLoginMgr.m_FBCreatePagePrefab = page;

            // not signed in to Facebook: back to the login methods, nothing sent
            scene.login.m_FBLoginMgr.OnLoginFBBtnClick();
            // Fifteen frames give the refused sign-in time to return the screen to the select
            // panel.
            for (int i = 0; i < 15; i++)
            {
                Player.Frame(1f / 30f);
            }
            Assert.True(scene.login.selectLoginPanel.activeSelf);
            Assert.Null(FindBody(0, 0xF9));

            // signed in: the Facebook login [0,F9,3] + "2\t520\t<12 hex>\t<token>"
            FB.SignInForTest("1001", "TOKEN7");
            scene.login.m_FBLoginMgr.OnLoginFBBtnClick();
            Assert.True(WaitBody(0, 0xF9, 3));
            // The request text has a 2 and 520 field, then 12 uppercase hex digits, then the
            // token.
            Assert.Matches("^2\t520\t[0-9A-F]{12}\tTOKEN7$", Text(FindBody(0, 0xF9, 3), 3));
            Assert.Equal(MainService.LoginType.LoginByFB, MainService.loginType);
            Assert.True(scene.login.m_FBLoginMgr.m_bSendCreateFB);

            // 249 for Facebook (2): no account yet: the create page with the Facebook name
            Answer(249, new byte[] { 2 }, "1001\tAnn");
            // Without the true argument GetComponentInChildren only finds active components, so
            // this wait ends once the create page is shown under the root.
            Assert.True(RunUntil(delegate { return scene.root.GetComponentInChildren<FBCreateMgr>() != null; }, 3000));
            FBCreateMgr shown = scene.root.GetComponentInChildren<FBCreateMgr>();
            Assert.Equal("1001", XMain.instance.m_FacebookID);
            Assert.Equal(XMain.instance.m_FacebookName, shown.m_FBName.text);
            // The id from the 249 text is kept on XMain, and the page's name label shows XMain's
            // Facebook name.
            Assert.True(scene.login.m_FBLoginMgr.m_bOpenFBCreatePage);

            // create: [0,E9] + "name\t\tid\tlaunch code"
            shown.m_NameInput.value = "Annie";
            shown.m_IDInput.value = "A12345";
            shown.OnCreateBtnClick();
            Assert.True(WaitBody(0, 0xE9));
            // The create request sends name, an empty field, the ID and the launch code; the
            // launch code is left empty here, hence the trailing tab.
            Assert.Equal("Annie\t\tA12345\t", Text(FindBody(0, 0xE9), 2));
            Assert.Equal("Annie", XMain.sEstablishNickname);
        }

        [Fact]
        public void TwitterLogin_RefusedUnlessSignedIn_CreatePageSendsNameAndId()
        {
            LoginScene scene = StartLogin();
            // BuildLogin makes no Twitter manager, so the test adds one to the root and links it
            // both ways.
            TwitterLoginMgr twitter = scene.root.AddComponent<TwitterLoginMgr>();
            twitter.m_Root = scene.login;
            scene.login.m_TwitterLoginMgr = twitter;
            GameObject page = new GameObject("TwitterCreatePage");
            page.SetActive(false);
            TwitterCreateMgr create = page.AddComponent<TwitterCreateMgr>();
            create.m_TwitterName = LabelAt(page, "TwitterName");
            create.m_IDInput = Child(page, "IDInput").AddComponent<UIInput>();
            create.m_NameInput = Child(page, "NameInput").AddComponent<UIInput>();
            create.m_SureBtn = Child(page, "SureBtn").AddComponent<UIButton>();
            create.m_TextList = Child(page, "TextList").AddComponent<UITextList>();
            twitter.m_TwitterCreatePagePrefab = page;
            Player.Frame(1f / 30f);

            // not signed in to Twitter: back to the login methods, nothing sent
            twitter.OnLoginTwitterBtnClick();
            // Five frames give the refused sign-in time to bring back the select panel.
            for (int i = 0; i < 5; i++)
            {
                Player.Frame(1f / 30f);
            }
            Assert.True(scene.login.selectLoginPanel.activeSelf);
            Assert.Null(FindBody(0, 0xF9));

            // signed in: the Twitter login [0,F9,3] + "5\t520\t<12 hex>\ttoken.secret.language"
            Soomla.Profile.SoomlaProfile.SignInForTest(new Soomla.Profile.UserProfile { Provider = Soomla.Profile.Provider.TWITTER, OAuthToken = "tok", OAuthSecret = "sec" });
            twitter.OnLoginTwitterBtnClick();
            Assert.True(WaitBody(0, 0xF9, 3));
            // The text ends with the token, the secret and a last field, joined by dots; the test
            // expects 0 for that last field.
            Assert.Matches("^5\t520\t[0-9A-F]{12}\ttok\\.sec\\.0$", Text(FindBody(0, 0xF9, 3), 3));
            Assert.Equal(MainService.LoginType.LoginByTwitter, MainService.loginType);
            Assert.True(twitter.m_bSendCreateTwitter);

            // the create page: an ID with a space is refused (message 12068); a good one sends [0,E9] + "name\tid"
            // 249 for Twitter (5): no account yet: the create page
            Answer(249, new byte[] { 5 }, "2002\tBob");
            // The true argument includes inactive components, since this page is found before it
            // is active; the next lines activate it by hand.
            Assert.True(RunUntil(delegate { return scene.root.GetComponentInChildren<TwitterCreateMgr>(true) != null; }, 3000));
            Assert.Equal("2002", XMain.instance.m_TwitterID);
            TwitterCreateMgr shown = scene.root.GetComponentInChildren<TwitterCreateMgr>(true);
            shown.gameObject.SetActive(true);
            shown.m_NameInput.value = "Annie";
            shown.m_IDInput.value = "A 1";
            shown.OnCreateBtnClick();
            Assert.Equal(Sys(12068), TakeMessage(scene));
            shown.m_IDInput.value = "A1";
            shown.OnCreateBtnClick();
            Assert.True(WaitBody(0, 0xE9));
            Assert.Equal("Annie\tA1", Text(FindBody(0, 0xE9), 2));
        }

        // a mission as the server sends it: [0,11,op] + id(2) + caption and content (length(2) + UTF-16) + game
        private void MissionAnswer(int op, int id, string caption, string content, int game)
        {
            // Example: MissionAnswer(1, 0x0102, "Spin 10", ...) sends [0, 11, 1, 1, 2, 0, 14] then
            // the 14 UTF-16 bytes of the caption, its content length and bytes, and the game byte
            // 3. The high length byte is always written as 0, so each text must stay within 255
            // bytes.
            byte[] c = Encoding.Unicode.GetBytes(caption);
            byte[] t = Encoding.Unicode.GetBytes(content);
            m_Server.Send(MAIN, ServiceHardSocket.mergeArray(new byte[][] { new byte[] { 0, 11, (byte)op, (byte)(id >> 8), (byte)id, 0, (byte)c.Length },
                c, new byte[] { 0, (byte)t.Length }, t, new byte[] { (byte)game } }));
        }

        [Fact]
        public void Missions_ListedAcceptedAndSettled_UnknownMissionIgnored()
        {
            // This test uses no login scene; BuildLogin only gives XMain its loading screen and
            // the returned scene is not activated.
            XMain main = StartXMain();
            BuildLogin(main);
            // The static mission list is emptied so counts start from zero regardless of earlier
            // tests.
            MissionAchieveNetwork.m_AllMission.Clear();
            Assert.True(main.Login("alice", "secret", string.Empty));
            // The login type is set after Login returns true, before the server answers.
            MainService.loginType = MainService.LoginType.LoginByOldAccount;
            Assert.True(WaitBody(0, 1));

            // a mission that comes before the lobby waits for it; the login's answer loads the lobby
            MissionAnswer(1, 0x0102, "Spin 10", "Spin ten times", 3);
            m_Server.Send(MAIN, new byte[] { 0, 1, 1, 2, 3, 4, 5, 6, 7, 8 });
            Assert.True(RunUntil(delegate { return Application.loadedLevelName == "Lobby"; }, 3000));
            // The lobby objects are built only once the level name reads "Lobby", as the scene
            // would supply them.
            Lobby.Lobby lobby = new GameObject("LobbyPanel").AddComponent<Lobby.Lobby>();
            GameObject bar = Child(lobby.gameObject, "LaunchBar");
            bar.SetActive(false);
            lobby.launchBar = bar.AddComponent<Lobby.LaunchBar>();
            lobby.launchBar.m_MissionTip = Child(bar, "MissionTip").AddComponent<UILabel>();
            lobby.launchBar.m_MissionTipBG = Child(bar, "MissionTipBG");
            Assert.True(RunUntil(delegate { return MissionAchieveNetwork.m_AllMission.Count == 1; }, 3000));
            MissionAchieveNetwork.MissionInfo mission = MissionAchieveNetwork.m_AllMission[0];
            Assert.Equal(0x0102, mission.ID);
            Assert.Equal("Spin 10", mission.Caption);
            Assert.Equal("Spin ten times", mission.Content);
            Assert.Equal(3, mission.GameNo);
            Assert.Equal(MissionAchieveNetwork.MissionStatus.Acceptable, mission.Status);
            // The mission waits until the lobby's launch bar exists; its tip then shows the count
            // 1.
            Assert.Equal("1", lobby.launchBar.m_MissionTip.text);

            // accept: [0,11,4,id]; the server's 4 makes it running; a 4 for an unknown mission changes nothing
            MissionAchieveNetwork.OnSendeMission(0, 0x0102);
            Assert.True(WaitBody(0, 11, 4, 1, 2));
            // The answer for unknown id 0x0909 goes first; the Single check below shows it added
            // no entry, while the answer for 0x0102 sets Running.
            m_Server.Send(MAIN, new byte[] { 0, 11, 4, 0x09, 0x09 });
            m_Server.Send(MAIN, new byte[] { 0, 11, 4, 1, 2 });
            Assert.True(RunUntil(delegate { return MissionAchieveNetwork.m_AllMission[0].Status == MissionAchieveNetwork.MissionStatus.Running; }, 3000));
            Assert.Single(MissionAchieveNetwork.m_AllMission);

            // settled (7): the mission leaves the list and the tip shows 0
            m_Server.Send(MAIN, new byte[] { 0, 11, 7, 1, 2 });
            Assert.True(RunUntil(delegate { return MissionAchieveNetwork.m_AllMission.Count == 0; }, 3000));
            Assert.Equal("0", lobby.launchBar.m_MissionTip.text);
            Assert.False(lobby.launchBar.m_MissionTipBG.activeSelf);
        }

        [Fact]
        public void SmsVerifyCode_ReadWhenTheMessageArrives_OtherMessagesIgnored()
        {
            // The inbox is cleared so messages from earlier tests cannot be read.
            Phone.SmsInbox.Clear();
            Obravo.Sms.VerifiCode.VerifiCodeReceiver receiver = new GameObject("Sms").AddComponent<Obravo.Sms.VerifiCode.VerifiCodeReceiver>();
            List<string> codes = new List<string>();
            // StartReceive returns true and passes each code found to the callback, which collects
            // it in codes.
            Assert.True(receiver.StartReceive(code => codes.Add(code), "code:", ".", 0.5f));

            // no message, then one without the code: nothing yet
            for (int i = 0; i < 20; i++)
            {
                Player.Frame(0.1f);
            }
            Phone.SmsInbox.Receive("Welcome to the game.");
            for (int i = 0; i < 10; i++)
            {
                Player.Frame(0.1f);
            }
            // Neither an empty inbox nor a message without the prefix gives any code.
            Assert.Empty(codes);
            Assert.Null(receiver.GetVerifiCode());

            // the verification message: its code, once
            Phone.SmsInbox.Receive("Your code:4821. Valid 5 min.");
            // The code is taken between the prefix "code:" and the following ".", so "Your
            // code:4821. Valid 5 min." gives "4821".
            for (int i = 0; i < 20; i++)
            {
                Player.Frame(0.1f);
            }
            // Twenty more frames still give exactly one callback for the single message.
            Assert.Equal(new[] { "4821" }, codes);
            Assert.Equal("4821", receiver.GetVerifiCode());
        }
    }
}

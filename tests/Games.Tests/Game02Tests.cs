/*
 * Drives the bank screen (Game02 with its managers and pages) and the slot games' control bar
 * through whole scenarios. BankScene logs an XMain in, builds the lobby's basic info and the
 * message box, then assembles Game02 from plain GameObjects. Each test activates the screen, feeds
 * raw server packets in through Reply, and checks what the client sends back with Sent and what it
 * shows with Shows. Every packet is written as its bytes: a leading pair such as [2,40] picks the
 * message, numbers are fixed-width and high byte first, and strings are two-byte UTF-16. Pages the
 * managers create come from prefabs under the m_Prefabs holder, so LoggedIn must run before Prefab
 * is called.
 */
using System.Text;
using Communication;
using Game02;
using Public;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    // XMain logged in on the server stand-in with the lobby's basic info and the message box, and the bank
    // screen (Game02 and its managers) as its scene holds them; replies come through MainService and RentetiaIOStream.
    public abstract class BankScene : ServerTests
    {
        /// <summary>
        /// The service number used by every Sent, Reply and Expect in these tests. The client's
        /// requests and the server's replies for the bank all travel on it.
        /// </summary>
        protected static readonly int Main5000 = CConnectManager.SERVICE_MAIN;
        /// <summary>
        /// Set by LoggedIn from the loading object's message box. Shows reads its text, and tests
        /// press its OK, Cancel and only-OK buttons through it. It stays null until LoggedIn has
        /// run.
        /// </summary>
        protected UIMsgBox m_Box;
        /// <summary>
        /// Holder for every prefab the tests build. LoggedIn creates it and deactivates it, so
        /// Prefab cannot be called before LoggedIn.
        /// </summary>
        protected GameObject m_Prefabs;

        // XMain logged in, the lobby's basic info and the message box of the first scene
        protected XMain LoggedIn()
        {
            // StartXMain comes from ServerTests. The objects built below are attached to the XMain
            // it returns before Login is called, so the login path finds a loading screen and a
            // message box.
            XMain main = StartXMain();
            GameObject loading = new GameObject("_loading");
            Public.Loading screen = loading.AddComponent<Public.Loading>();
            // Disabled so Unity never runs the loading screen's own per-frame code; the XMain only
            // needs the object to exist, with its panel.
            screen.enabled = false;
            screen.panel = Child(loading, "LoadingPanel");
            main._loading = screen;
            // The message box lives under the loading object. Every later UIMsgBox check reads
            // this instance.
            m_Box = MessageBox(loading);

            GameObject lobbyGo = new GameObject("LobbyPanel");
            Lobby.Lobby lobby = lobbyGo.AddComponent<Lobby.Lobby>();
            GameObject info = Child(lobbyGo, "BasicInfo");
            Lobby.BasicInfo basic = info.AddComponent<Lobby.BasicInfo>();
            basic.enabled = false;
            basic.PlayerName = Child(info, "Name").AddComponent<UILabel>();
            basic.PlayerLevel = Child(info, "Level").AddComponent<UILabel>();
            basic.PlayerMoney = Child(info, "Money").AddComponent<UILabel>();
            basic.PlayerSilver = Child(info, "Silver").AddComponent<UILabel>();
            basic.btnBack = Child(info, "BtnBack");
            lobby.basicInfo = basic;
            // Level 10 and money 10000 are defaults that later tests depend on. The safe box needs
            // more than level 0, the trade room refuses level 10 against its limit of 50, and the
            // safe trade refuses to keep 30000 back from 10000.
            basic.PlayerLevel.text = "10";
            basic.PlayerMoney.text = "10000";

            // The login type has to be set before Login, because Login reads it to choose how it
            // signs in.
            MainService.loginType = MainService.LoginType.LoginByOldAccount;
            Assert.True(main.Login("alice", "secret", string.Empty));
            // Login returning true only starts the exchange. This waits until the server has
            // received a main-service body whose first two bytes are 0 and 1. The Length check
            // keeps b[1] from indexing past a one-byte body.
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(Main5000).Exists(b => b.Length > 1 && b[0] == 0 && b[1] == 1); }, 3000));
            // The holder is created after the login has gone through. Every Prefab call in a test
            // relies on it.
            m_Prefabs = new GameObject("Prefabs");
            m_Prefabs.SetActive(false);
            return main;
        }

        // a prefab: active itself, kept under an inactive holder as an asset is kept out of the scene
        protected GameObject Prefab(string name)
        {
            // The child is active itself but sits under the inactive holder, so Unity runs none of
            // its components' Awake or OnEnable until a manager clones it into the scene.
            return Child(m_Prefabs, name);
        }

        /// <summary>
        /// Places a new T on a child named after the type, then links it back to the bank through a
        /// public field m_Root found by reflection. GetField with no binding flags finds public
        /// instance fields only. If T has no such field it returns null and SetValue throws a
        /// NullReferenceException, so every manager passed here must declare a public m_Root.
        /// </summary>
        protected static T Mgr<T>(GameObject root, Game02.Game02 bank) where T : MonoBehaviour
        {
            T mgr = Child(root, typeof(T).Name).AddComponent<T>();
            typeof(T).GetField("m_Root").SetValue(mgr, bank);
            return mgr;
        }

        // the bank screen: Game02 with its stream (first byte 2), the bank panel and its managers
        protected Game02.Game02 Bank()
        {
            // The root stays inactive while it is wired. Unity calls no Awake or OnEnable on
            // components added to an inactive object, so Game02 first starts, and first sends,
            // when a test calls SetActive(true) with every field already in place.
            GameObject root = new GameObject("Game02");
            root.SetActive(false);
            // The stream's firstByte is set to 2 before Game02 is added; every bank reply in these
            // tests starts with that byte.
            root.AddComponent<Public.RentetiaIOStream>().firstByte = 2;
            Game02.Game02 bank = root.AddComponent<Game02.Game02>();
            bank.panelBank = Child(root, "panelBank");
            bank.m_MaskCollider = root.AddComponent<BoxCollider>();
            bank.m_SetPswPage = Child(root, "SetPswPage");
            // The password page starts hidden. The tests for [2,70] check that a reply shows it
            // and a later one hides it again.
            bank.m_SetPswPage.SetActive(false);
            Child(bank.m_SetPswPage, "PswInput").AddComponent<UIInput>();
            bank.m_AppIAPMgr = Mgr<AppIAPMgr>(root, bank);
            // The top-up manager's own object carries a sprite, and its child "Btn" carries a
            // collider and a sprite. The Google Play flow reaches for these when it runs.
            bank.m_AppIAPMgr.gameObject.AddComponent<UISprite>();
            GameObject btn = Child(bank.m_AppIAPMgr.gameObject, "Btn");
            btn.AddComponent<BoxCollider>();
            btn.AddComponent<UISprite>();
            bank.m_StorePointMgr = Mgr<StorePointMgr>(root, bank);
            bank.m_ExchangePointMgr = Mgr<ExchangePointMgr>(root, bank);
            bank.m_SecurityBoxMgr = Mgr<SecurityBoxMgr>(root, bank);
            bank.m_RewardMoneyMgr = Mgr<RewardMoneyMgr>(root, bank);
            bank.m_MonthlyPaymentMgr = Mgr<MonthlyPaymentMgr>(root, bank);
            bank.m_BankMgr = Mgr<BankMgr>(root, bank);
            bank.m_TransactionMgr = Mgr<TransactionMgr>(root, bank);
            // Every manager field is filled in, so Game02 can hand work to any of them once the
            // root is active.
            return bank;
        }

        protected bool Sent(byte[] prefix)
        {
            // Polls with RunUntil (limit 3000) until m_Server.Expect reports a main-service body
            // that starts with the given bytes. It returns false on timeout, so callers wrap it in
            // Assert.True.
            return RunUntil(delegate { return m_Server.Expect(Main5000, prefix, 0); }, 3000);
        }

        protected void Reply(params byte[][] parts)
        {
            // The parts are merged with ServiceHardSocket.mergeArray into one body and pushed to
            // the client on the main service. The client reads it on the next frames, which is why
            // the checks that follow poll with RunUntil.
            m_Server.Send(Main5000, ServiceHardSocket.mergeArray(parts));
        }

        protected bool Shows(int msg)
        {
            // Passes only when a message box is showing and its text starts with the system
            // message for msg. Because it uses StartsWith, a message with text appended after the
            // system string still matches.
            return RunUntil(delegate { return UIMsgBox.IsShow() && m_Box.m_Message.text.StartsWith(Utility.RentetiaUtility.GetSystemMsg(msg)); }, 3000);
        }

        protected static byte[] U16(string s)
        {
            return Encoding.Unicode.GetBytes(s);
        }

    }

    // The bank and store screen and the slot control bar, which reads the lobby's level and money.
    public class Game02Tests : BankScene
    {
        [Fact]
        public void EnterBank_BankInfoShowsPanel_LoginOkAddsBack_BackLeaves()
        {
            XMain main = LoggedIn();
            Game02.Game02 bank = Bank();
            bank.gameObject.SetActive(true);
            Assert.Same(bank, main.lobby.m_Game02);
            // Activating the screen makes the client send [0,101,2] first and then [2,5]; Sent
            // checks them in that order.
            Assert.True(Sent(new byte[] { 0, 101, 2 }));
            Assert.True(Sent(new byte[] { 2, 5 }));
            // The bank panel stays hidden until a bank info reply that parses.
            Assert.False(bank.panelBank.activeSelf);

            // a bank info that is not a list is a mistake: the bank is left
            Reply(new byte[] { 2, 1 }, U16("x"));
            Assert.True(Sent(new byte[] { 0, 100, 2 }));

            // [2,1] + UTF-16 ",point,reward,box money,deadline"
            Reply(new byte[] { 2, 1 }, U16(",1200,50,30000,2026/12/31"));
            Assert.True(RunUntil(delegate { return bank.panelBank.activeSelf; }, 3000));
            Assert.Equal(1200, bank.m_ExchangePointMgr.GetPlayerPoint());
            Assert.Equal(30000, bank.m_SecurityBoxMgr.m_SecurityBoxMoney);

            // [2,101,1]: in the bank, the back button leads out of it
            Reply(new byte[] { 2, 101, 1 });
            // [2,101,1] turns the mask collider off and shows the lobby's back button; each is
            // polled or checked in turn.
            Assert.True(RunUntil(delegate { return !bank.m_MaskCollider.enabled; }, 3000));
            Assert.True(main.lobby.basicInfo.btnBack.activeSelf);
        }

        [Fact]
        public void JumpToTrade_OpensTheTradeRoomOnce_BusyStatusShowsItsMessage()
        {
            XMain main = LoggedIn();
            Game02.Game02 bank = Bank();
            bank.m_TransactionMgr.m_TransactionRoomPagePrefab = TradeRoomPrefab();
            bank.gameObject.SetActive(true);
            // The XMain flag asks the bank to jump straight to the trade room. Two frames are run
            // so the bank can notice the flag and build the page.
            main.openGame02Trans = true;
            Player.Frame(0.03f);
            Player.Frame(0.03f);
            // The flag is cleared once it has been handled. Assert.Single proves exactly one trade
            // room page was created, not one for each frame.
            Assert.False(main.openGame02Trans);
            Assert.Single(bank.m_TransactionMgr.GetComponentsInChildren<TransactionRoomPage>());

            // [2,5,11]: the bank is busy
            Reply(new byte[] { 2, 5, 11 });
            // [2,5,11] is answered with system message 102001.
            Assert.True(Shows(102001));
        }

        [Fact]
        public void FirstBankInfo_GotoBankOpensTheTopUp_LaterInfoDoesNot()
        {
            XMain main = LoggedIn();
            // gotoBank is set before Game02 exists, so the first bank info already sees it.
            main.lobby.basicInfo.gotoBank = true;
            Game02.Game02 bank = Bank();
            bank.gameObject.SetActive(true);
            Reply(new byte[] { 2, 1 }, U16(",1200,50,30000,-"));
            // The first bank info with gotoBank set offers the top-up (GooglePlayIAPTip) and
            // clears the flag; Cancel then closes the box.
            Assert.True(Shows((int)ClientSystemMessage.GooglePlayIAPTip));
            Assert.False(main.lobby.basicInfo.gotoBank);
            UICamera.Notify(m_Box.m_CancelBtn.gameObject, "OnClick", null);

            main.lobby.basicInfo.gotoBank = true;
            // The flag is raised again and a second bank info arrives. The points update to 1300,
            // but no box appears and the flag is left as it was, so only the first bank info acts
            // on gotoBank.
            Reply(new byte[] { 2, 1 }, U16(",1300,50,30000,-"));
            Assert.True(RunUntil(delegate { return bank.m_ExchangePointMgr.GetPlayerPoint() == 1300; }, 3000));
            Assert.False(UIMsgBox.IsShow());
            Assert.True(main.lobby.basicInfo.gotoBank);
        }

        [Fact]
        public void TradePassword_MustBeSetShowsPage_SendsIt_SetHidesPage()
        {
            LoggedIn();
            Game02.Game02 bank = Bank();
            bank.gameObject.SetActive(true);
            // [2,70,state]: 0 = must be set
            Reply(new byte[] { 2, 70, 0 });
            Assert.True(RunUntil(delegate { return bank.m_SetPswPage.activeSelf; }, 3000));
            // Reads the state that reply 0 set; the field name is used as it stands.
            Assert.True(bank.必須設定交易密碼);

            bank.m_SetPswPage.transform.Find("PswInput").GetComponent<UIInput>().value = "ab";
            bank.OnSendTransactionPsw();
            // The password request starts with 0, not 2: [0,70] followed by the password in
            // UTF-16, so "ab" is sent as 'a',0,'b',0.
            Assert.True(Sent(new byte[] { 0, 70, (byte)'a', 0, (byte)'b', 0 }));

            // set already (1): only a message
            Reply(new byte[] { 2, 70, 1 });
            Assert.True(Shows(250006));
            // State 2 hides the page and clears the flag, the reverse of state 0.
            Reply(new byte[] { 2, 70, 2 });
            Assert.True(RunUntil(delegate { return !bank.m_SetPswPage.activeSelf; }, 3000));
            Assert.False(bank.必須設定交易密碼);
        }

        /// <summary>
        /// The page and its children are found by these exact names: "ExchangeEditBox" holds the
        /// typed count and "CurrentPoint" shows the points held.
        /// </summary>
        private GameObject ExchangePrefab()
        {
            GameObject page = Prefab("ExchangePointPage");
            page.AddComponent<ExchangePointPage>();
            Child(page, "ExchangeEditBox").AddComponent<UIInput>();
            Child(page, "CurrentPoint").AddComponent<UILabel>();
            return page;
        }

        [Fact]
        public void ExchangePoints_OverThePointsRefused_SendsCount_ReplySetsMoneyAndPoints()
        {
            LoggedIn();
            Game02.Game02 bank = Bank();
            bank.m_ExchangePointMgr.m_ExchangePointPrefab = ExchangePrefab();
            bank.gameObject.SetActive(true);
            // 500 points are set directly. The second argument is false here, as in every direct
            // update in these tests.
            bank.m_ExchangePointMgr.UpdatePlayerPoint(500, false);

            // 600 is more than the 500 points: refused, the page closes
            bank.m_ExchangePointMgr.onClickExchangePoint();
            ExchangePointPage page = Object.FindObjectOfType<ExchangePointPage>();
            // The new page shows the points held, 500.
            Assert.Equal("500", page.transform.Find("CurrentPoint").GetComponent<UILabel>().text);
            page.transform.Find("ExchangeEditBox").GetComponent<UIInput>().value = "600";
            page.OnExchangePointClick();
            // 600 is more than the 500 held, so message 102004 shows and the page closes; the
            // frame lets Unity finish destroying it before the page is opened again.
            Assert.True(Shows(102004));
            Player.Frame(0.03f);

            bank.m_ExchangePointMgr.onClickExchangePoint();
            page = Object.FindObjectOfType<ExchangePointPage>();
            page.transform.Find("ExchangeEditBox").GetComponent<UIInput>().value = "200";
            page.OnExchangePointClick();
            // An accepted count is sent as a 3-byte number after [2,40]: 200 is 0,0,200.
            Assert.True(Sent(new byte[] { 2, 40, 0, 0, 200 }));

            // [2,40,3 bytes,money 4 bytes,point 3 bytes]
            Reply(new byte[] { 2, 40, 0, 0, 200, 0, 0, 0x30, 0x39, 0, 1, 44 });
            Assert.True(RunUntil(delegate { return bank.m_ExchangePointMgr.GetPlayerPoint() == 300; }, 3000));
            // Money is a static on Lobby.BasicInfo, so the reply's money reaches the lobby as well
            // as the bank.
            Assert.Equal(12345, Lobby.BasicInfo.Money);
        }
    
        private GameObject SafeBoxPrefab()
        {
            GameObject page = Prefab("SecurityBoxPage");
            SecurityBoxPage box = page.AddComponent<SecurityBoxPage>();
            box.m_CoinLb = Child(page, "CoinLb").AddComponent<UILabel>();
            box.m_PswInput = Child(page, "PswInput").AddComponent<UIInput>();
            box.m_DepositInput = Child(page, "DepositInput").AddComponent<UIInput>();
            box.m_WithdrawInput = Child(page, "WithdrawInput").AddComponent<UIInput>();
            return page;
        }

        [Fact]
        public void ExchangeInput_EmptyAndZeroRefused_TextIgnored_NothingSent()
        {
            LoggedIn();
            Game02.Game02 bank = Bank();
            bank.m_ExchangePointMgr.m_ExchangePointPrefab = ExchangePrefab();
            bank.gameObject.SetActive(true);
            bank.m_ExchangePointMgr.UpdatePlayerPoint(500, false);
            // Three bad entries are tried on a fresh page each time: an empty entry gives 102003,
            // "0" gives 102005, and "abc" gives no message at all.
            foreach (string typed in new[] { "", "0", "abc" })
            {
                bank.m_ExchangePointMgr.onClickExchangePoint();
                ExchangePointPage page = Object.FindObjectOfType<ExchangePointPage>();
                page.transform.Find("ExchangeEditBox").GetComponent<UIInput>().value = typed;
                page.OnExchangePointClick();
                if (typed != "abc")
                {
                    Assert.True(Shows(typed == "" ? 102003 : 102005));
                    // The only-OK button closes the message, so the next round's Shows does not
                    // pass on a box left over from this one.
                    UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
                }
                Player.Frame(0.03f);
                // Uses Unity's == null, which is also true for a destroyed object, so the page
                // from this round counts as gone once the frame has destroyed it.
                Assert.True(Object.FindObjectOfType<ExchangePointPage>() == null);
            }
            // No body starting [2,40] is found for any of the three entries.
            Assert.False(m_Server.Expect(Main5000, new byte[] { 2, 40 }, 0));
        }

        [Fact]
        public void SafeBox_LevelTooLowRefused_DepositAndWithdrawUpdateTheBox()
        {
            XMain main = LoggedIn();
            Game02.Game02 bank = Bank();
            bank.m_SecurityBoxMgr.m_SecurityBoxPrefab = SafeBoxPrefab();
            bank.gameObject.SetActive(true);
            // The box holds 1000 before the page is opened; the page's coin label shows that
            // value.
            bank.m_SecurityBoxMgr.UpdateSecurityBoxMoney(1000, false);

            // level 0: the safe box stays shut
            main.lobby.basicInfo.PlayerLevel.text = "0";
            // At level 0 message 670 shows and no page is created at all.
            bank.m_SecurityBoxMgr.OnOpenSecurityBoxPage(null);
            Assert.True(Shows(670));
            Assert.Null(Object.FindObjectOfType<SecurityBoxPage>());

            // deposit 100 (of 10000): [2,31] + 5-byte amount + "㍿"; the reply [2,31,box 4,money 4]
            main.lobby.basicInfo.PlayerLevel.text = "10";
            bank.m_SecurityBoxMgr.OnOpenSecurityBoxPage(null);
            SecurityBoxPage page = Object.FindObjectOfType<SecurityBoxPage>();
            Assert.Equal("1000", page.m_CoinLb.text);
            page.m_DepositInput.value = "100";
            page.OnDepositValueChange();
            page.OnDepositClick();
            // The deposit request is [2,31], the amount as a 5-byte number from longtoBytes5, then
            // a single UTF-16 character. OnDepositValueChange runs first, as the input's change
            // event would, so the click reads the typed 100.
            Assert.True(Sent(ServiceHardSocket.mergeArray(new byte[] { 2, 31 }, ServiceHardSocket.longtoBytes5(100), U16("㍿"))));
            // The box total is 0x044C = 1100 (1000 + 100) and the money is 0x26AC = 9900 (10000 −
            // 100).
            Reply(new byte[] { 2, 31, 0, 0, 0x04, 0x4C, 0, 0, 0x26, 0xAC });
            Assert.True(RunUntil(delegate { return bank.m_SecurityBoxMgr.m_SecurityBoxMoney == 1100; }, 3000));
            Assert.Equal(9900, Lobby.BasicInfo.Money);

            // withdraw 5000 is clamped to the 1100 in the box: [2,30] + 5 bytes; the reply [2,30,amount 4]
            Player.Frame(0.03f);
            bank.m_SecurityBoxMgr.OnOpenSecurityBoxPage(null);
            page = Object.FindObjectOfType<SecurityBoxPage>();
            page.m_WithdrawInput.value = "5000";
            // The value-change handler clamps the typed 5000 to the 1100 in the box, so the
            // request below carries 1100.
            page.OnWithdrawValueChange();
            // No [2,5,14,1] has arrived in this test, so OpenPW sends at once with no password
            // appended.
            page.OpenPW();
            Assert.True(Sent(ServiceHardSocket.mergeArray(new byte[] { 2, 30 }, ServiceHardSocket.longtoBytes5(1100))));
            // The reply takes 0x044C = 1100 out of the box, which leaves 0; the page's coin label
            // follows.
            Reply(new byte[] { 2, 30, 0, 0, 0x04, 0x4C });
            Assert.True(RunUntil(delegate { return bank.m_SecurityBoxMgr.m_SecurityBoxMoney == 0; }, 3000));
            Assert.Equal("0", page.m_CoinLb.text);
        }

        [Fact]
        public void SafeBoxWithdraw_PasswordWindowWhenAsked_EmptyPasswordRefused_PasswordSent()
        {
            LoggedIn();
            Game02.Game02 bank = Bank();
            bank.m_SecurityBoxMgr.m_SecurityBoxPrefab = SafeBoxPrefab();
            GameObject psw = Prefab("SecurityBoxPswPage");
            psw.AddComponent<TitlePage>();
            Child(Child(psw, "PswInput"), "Label").AddComponent<UILabel>();
            psw.transform.Find("PswInput").gameObject.AddComponent<UIInput>();
            Child(psw, "Title").AddComponent<UILabel>();
            Scene.Button(psw, "SureBtn");
            // The password window prefab has an input with a label, a title and a Sure button, all
            // looked up by name.
            bank.m_SecurityBoxMgr.m_SecurityBoxPswPrefab = psw;
            bank.gameObject.SetActive(true);
            bank.m_SecurityBoxMgr.UpdateSecurityBoxMoney(1000, false);
            // [2,5,14,1]: the trade password is typed in its window
            Reply(new byte[] { 2, 5, 14, 1 });
            // [2,5,14,1] sets the flag, used under its own name, that makes withdrawals open the
            // password window.
            Assert.True(RunUntil(delegate { return bank.打開輸入交易密碼視窗; }, 3000));

            bank.m_SecurityBoxMgr.OnOpenSecurityBoxPage(null);
            SecurityBoxPage page = Object.FindObjectOfType<SecurityBoxPage>();
            page.m_WithdrawInput.value = "50";
            // With the flag set, OpenPW opens the password window rather than sending.
            page.OpenPW();
            GameObject window = bank.m_SecurityBoxMgr.m_SecurityBoxPswPage.gameObject;
            GameObject sure = window.transform.Find("SureBtn").gameObject;
            UICamera.Notify(sure, "OnClick", null);
            // Sure with an empty password gives 102035 and nothing is sent.
            Assert.True(Shows(102035));
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);

            window.transform.Find("PswInput").GetComponent<UIInput>().value = "pw";
            UICamera.Notify(sure, "OnClick", null);
            Assert.True(Sent(ServiceHardSocket.mergeArray(new byte[] { 2, 30 }, ServiceHardSocket.longtoBytes5(50), U16("pw"))));
        }

        [Fact]
        public void RewardMoney_WithdrawSendsAndEmpties_NoneLeftRefused()
        {
            LoggedIn();
            Game02.Game02 bank = Bank();
            GameObject prefab = Prefab("RewardMoneyPage");
            prefab.AddComponent<RewardMoneyPage>().m_RewardMoneyLb = Child(prefab, "Money").AddComponent<UILabel>();
            bank.m_RewardMoneyMgr.m_RewardMoneyPrefab = prefab;
            bank.gameObject.SetActive(true);
            // Points 0, reward 80 and box 0; the page opens with the reward of 80.
            Reply(new byte[] { 2, 1 }, U16(",0,80,0,-"));
            Assert.True(RunUntil(delegate { return bank.panelBank.activeSelf; }, 3000));

            bank.m_RewardMoneyMgr.OnRewardMoneyBtnClick();
            RewardMoneyPage page = Object.FindObjectOfType<RewardMoneyPage>();
            Assert.Equal("80", page.m_RewardMoneyLb.text);
            page.OnWithdrawRewardMoneyClick();
            // Withdrawing sends the bare [2,32] and shows 102024. The page closes on the next
            // frame.
            Assert.True(Sent(new byte[] { 2, 32 }));
            Assert.True(Shows(102024));
            Player.Frame(0.03f);
            Assert.Null(Object.FindObjectOfType<RewardMoneyPage>());

            // nothing left: a message, no send
            bank.m_RewardMoneyMgr.OnRewardMoneyBtnClick();
            Object.FindObjectOfType<RewardMoneyPage>().OnWithdrawRewardMoneyClick();
            Assert.True(Shows(102023));
            // No further [2,32] body is found on the main service.
            Assert.False(m_Server.Expect(Main5000, new byte[] { 2, 32 }, 0));
        }

        [Fact]
        public void MonthlyPayment_TooFewPointsRefused_PaySendsAndReplySetsMoney()
        {
            LoggedIn();
            Game02.Game02 bank = Bank();
            GameObject prefab = Prefab("MonthlyPaymentPage");
            prefab.AddComponent<MonthlyPaymentPage>().m_DeadiineLb = Child(prefab, "Deadline").AddComponent<UILabel>();
            Scene.Button(prefab, "WithdrawBtn");
            bank.m_MonthlyPaymentMgr.m_MonthlyPaymentPrefab = prefab;
            bank.gameObject.SetActive(true);
            // 400 points and a deadline; reward and box money are 0.
            Reply(new byte[] { 2, 1 }, U16(",400,0,0,2026/12/31"));
            Assert.True(RunUntil(delegate { return bank.panelBank.activeSelf; }, 3000));

            // the notice, then OK opens the page with the deadline
            bank.m_MonthlyPaymentMgr.OnOpenMonthlyPaymentPageClick();
            // Opening the monthly payment first shows notice 25401. Only its OK, followed by a
            // frame, creates the page with the deadline label.
            Assert.True(Shows(25401));
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            Player.Frame(0.03f);
            MonthlyPaymentPage page = Object.FindObjectOfType<MonthlyPaymentPage>();
            Assert.Equal("2026/12/31", page.m_DeadiineLb.text);

            // 400 points are less than 500
            page.OnMonthlymentPaymentClick();
            // 400 points are below the 500 needed, so 102113 shows and nothing is sent.
            Assert.True(Shows(102113));
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            Player.Frame(0.03f);

            // With 600 points the same route goes on to confirmation 102020. That box has OK and
            // Cancel, so m_OkBtn is pressed instead of m_OnlyOkBtn, and only then is [2,43] sent.
            bank.m_ExchangePointMgr.UpdatePlayerPoint(600, false);
            bank.m_MonthlyPaymentMgr.OnOpenMonthlyPaymentPageClick();
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            Player.Frame(0.03f);
            Object.FindObjectOfType<MonthlyPaymentPage>().OnMonthlymentPaymentClick();
            Assert.True(Shows(102020));
            UICamera.Notify(m_Box.m_OkBtn.gameObject, "OnClick", null);
            Assert.True(Sent(new byte[] { 2, 43 }));

            // [2,43,1] + UTF-16 "deadline,money,point"
            Reply(new byte[] { 2, 43, 1 }, U16("2027/01/31,9000,100"));
            Assert.True(RunUntil(delegate { return bank.m_ExchangePointMgr.GetPlayerPoint() == 100; }, 3000));
            Assert.Equal(9000, Lobby.BasicInfo.Money);
            Assert.True(Shows(102018));
        }

        [Fact]
        public void TopUpChannels_CodaPayOpensItsStore_ClosedChannelAndRepeatRefused()
        {
            XMain main = LoggedIn();
            // The player name goes into the top-up link, so it has to be set before a channel is
            // clicked.
            main.lobby.basicInfo.PlayerName.text = "alice";
            Game02.Game02 bank = Bank();
            GameObject page = Prefab("SelectStroePointsTypePage");
            page.AddComponent<TitlePage>();
            foreach (string name in new[] { "CodaPay", "GV", "UniPin", "MOL" })
            {
                Scene.Button(page, name);
            }
            Child(page, "GooglePlayy");
            Child(page, "Explain");
            bank.m_StorePointMgr.m_SelectStoreTypePrefab = page;
            bank.gameObject.SetActive(true);
            Player.Frame(0.03f);
            // One flag per channel decides whether its button is enabled. With these values the
            // MOL button is enabled and the GV button is not.
            main.threeHoursOpen = new[] { false, true, false, true };

            bank.m_StorePointMgr.OnOpenSelectStroeTypeClick();
            JSSelectStroePointsTypePage types = Object.FindObjectOfType<JSSelectStroePointsTypePage>();
            Assert.True(types.MOL.isEnabled);
            Assert.False(types.GV.isEnabled);
            // openedURLs is cleared so the checks below count only the links this test opens.
            Application.openedURLs.Clear();
            // GV is closed: its click does nothing
            UICamera.Notify(types.GV.gameObject, "OnClick", null);
            Assert.Empty(Application.openedURLs);

            UICamera.Notify(types.CodaPay.gameObject, "OnClick", null);
            Assert.Single(Application.openedURLs);
            // The link carries the name and ends in digits; right after opening it the client
            // leaves the bank with [0,100,2].
            Assert.Matches("^http://store.example/codapay/1/alice/[0-9]+$", Application.openedURLs[0]);
            // the bank is left: [0,100,2]
            Assert.True(Sent(new byte[] { 0, 100, 2 }));

            // again within a minute: a message to wait
            UICamera.Notify(types.MOL.gameObject, "OnClick", null);
            Assert.Single(Application.openedURLs);
            Assert.True(Shows(102031));
        }

        [Fact]
        public void StoreResult_PointsUpdated_YesExchangesThePoints()
        {
            LoggedIn();
            Game02.Game02 bank = Bank();
            GameObject yn = Prefab("ExchangePointYNBox");
            yn.AddComponent<ExchangePointYNBox>();
            Child(yn, "Content").AddComponent<UILabel>();
            Scene.Button(yn, "YesBtn");
            Scene.Button(yn, "NoBtn");
            Child(yn, "Mask").AddComponent<UISprite>();
            bank.m_StorePointMgr.m_ExchangePointYNBoxPrefab = yn;
            bank.gameObject.SetActive(true);

            // a result 2 changes nothing
            Reply(new byte[] { 2, 41, 2, 0, 0, 0, 0, 0, 0 });
            // [2,41,1, exchange point 3 bytes, bank point 3 bytes]
            Reply(new byte[] { 2, 41, 1, 0, 0, 100, 0, 1, 44 });
            Assert.True(RunUntil(delegate { return bank.m_ExchangePointMgr.GetPlayerPoint() == 300; }, 3000));
            Assert.True(Shows(102111));

            // OK: the Y/N box asks to exchange the 100 points; Yes confirms, OK sends [2,40,100]
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            ExchangePointYNBox box = Object.FindObjectOfType<ExchangePointYNBox>();
            Assert.Equal("Exchange 100 points into money?", box.transform.Find("Content").GetComponent<UILabel>().text);
            UICamera.Notify(box.transform.Find("YesBtn").gameObject, "OnClick", null);
            // Yes sets isExchangePointSuccess before the follow-up message opens. OK on that
            // message sends the 100 as the 3-byte count 0,0,100 after [2,40].
            Assert.True(bank.isExchangePointSuccess);
            Assert.True(RunUntil(delegate { return UIMsgBox.IsShow() && m_Box.m_Message.text == "100 points will be exchanged for 100."; }, 3000));
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            Assert.True(Sent(new byte[] { 2, 40, 0, 0, 100 }));
        }

        [Fact]
        public void GooglePlay_RequestOpensThePage_UnpaidFails_PaidPurchaseAsksForPoints()
        {
            XMain main = LoggedIn();
            main.lobby.basicInfo.PlayerName.text = "alice";
            Game02.Game02 bank = Bank();
            GameObject page = Prefab("GooglePlayPage");
            GooglePlayPage google = page.AddComponent<GooglePlayPage>();
            page.AddComponent<TitlePage>();
            google.m_grid = Child(page, "Grid").AddComponent<UIGrid>();
            GameObject item = Prefab("GoogleIAPItem");
            Scene.Button(item, "Buy");
            Child(item, "ItemDescript").AddComponent<UILabel>();
            google.m_GoogleIAPItemPrefab = item;
            bank.m_AppIAPMgr.m_GoogleIAPPrefab = page;
            bank.gameObject.SetActive(true);
            Player.Frame(0.03f);
            // m_GoogleAccount is private, so reflection with NonPublic|Instance sets it; the
            // [2,54] request carries this account.
            typeof(Game02.Game02).GetField("m_GoogleAccount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(bank, "alice@example.com");
            // Lists one product on the OpenIAB test hook, so the page has a single item to show.
            OnePF.OpenIAB.ListProductForTest(new OnePF.SkuDetails { Sku = "pt_100", Title = "100 points", Price = "$1", Description = "100 points" });

            // asked first; OK sends [2,54] + the account (UTF-8)
            bank.m_AppIAPMgr.onIAPBtnClick();
            Assert.True(Shows(900008));
            UICamera.Notify(m_Box.m_OkBtn.gameObject, "OnClick", null);
            // Unlike the other strings in this file, the account is sent as UTF-8.
            Assert.True(Sent(ServiceHardSocket.mergeArray(new byte[] { 2, 54 }, Encoding.UTF8.GetBytes("alice@example.com"))));

            // [2,54,1]: the page opens, binds the store and lists the product that the store has
            Reply(new byte[] { 2, 54, 1 });
            // Polls until a page exists and its grid holds exactly one child, the listed product.
            Assert.True(RunUntil(delegate { return google.m_grid != null && Object.FindObjectOfType<GooglePlayPage>() != null && Object.FindObjectOfType<GooglePlayPage>().m_grid.transform.childCount == 1; }, 3000));
            GooglePlayPage shown = Object.FindObjectOfType<GooglePlayPage>();
            GameObject buy = shown.m_grid.GetComponentInChildren<UIButton>().gameObject;
            // The buy button is named after the product's sku.
            Assert.Equal("pt_100", buy.name);

            // not paid: the purchase fails
            UICamera.Notify(buy, "OnClick", null);
            // No payment has been queued, so the purchase fails with 900001.
            Assert.True(Shows(900001));
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);

            // paid by this test: [2,52, u16 len, JSON, u16 len, signature]
            OnePF.OpenIAB.PayNextPurchaseForTest(new OnePF.Purchase { OrderId = "o1", OriginalJson = "{}", Signature = "AQI=" });
            UICamera.Notify(buy, "OnClick", null);
            // After [2,52] each part comes with a two-byte length, high byte first: 0,2 then the
            // two JSON characters, then 0,2 then the two signature bytes 1,2.
            Assert.True(Sent(new byte[] { 2, 52, 0, 2, (byte)'{', (byte)'}', 0, 2, 1, 2 }));
            // the receipt is kept until the server has given the points
            string receipt = Utility.RentetiaUtility.GetDocFileName("alice.receipt");
            // The receipt key is built by GetDocFileName from the player name and stays in
            // PlayerPrefs while the purchase is open.
            Assert.True(PlayerPrefs.HasKey(receipt));

            // [2,52,1]: consumed, the page closes
            Reply(new byte[] { 2, 52, 1 });
            Assert.True(RunUntil(delegate { return Object.FindObjectOfType<GooglePlayPage>() == null; }, 3000));
            // PlayerPrefs outlives the test, so the key is deleted here; otherwise a later test
            // would find a receipt it never made.
            PlayerPrefs.DeleteKey(receipt);
        }

        // the lottery wheel's page: background, needle, title, café name, 20 lights and the item ring
        private GameObject BankPagePrefab()
        {
            GameObject page = Prefab("BankPage");
            BankPage bankPage = page.AddComponent<BankPage>();
            GameObject bg = Child(page, "BG");
            Child(bg, "blackBG").AddComponent<UITexture>();
            Child(bg, "needle");
            Child(Child(bg, "Title"), "Image").AddComponent<UISprite>();
            Child(Child(page, "InternetCaffe"), "InternetCaffeName").AddComponent<UILabel>();
            bankPage.Roultte = Child(page, "Roultte");
            GameObject lights = Child(bankPage.Roultte, "RoulettePanel");
            // Twenty light objects named 0 to 19 start inactive. The lottery test counts the
            // active ones after the spin and expects exactly one.
            for (int i = 0; i < 20; i++)
            {
                Child(lights, i.ToString()).SetActive(false);
            }
            bankPage.ItemList = Child(page, "ItemList");
            GameObject item = Prefab("BankItem");
            item.AddComponent<UISprite>();
            // Wheel items are cloned from this sprite prefab into ItemList; the lottery test
            // expects 20 of them.
            bankPage.BankItemPrefab = item;
            return page;
        }

        // the bank with the wheel's page and the bank's sounds
        private Game02.Game02 LotteryBank()
        {
            LoggedIn();
            Game02.Game02 bank = Bank();
            bank.m_BankMgr.BankPagePrefab = BankPagePrefab();
            GameObject sounds = new GameObject("SoundManager");
            sounds.SetActive(false);
            SoundManager soundManager = sounds.AddComponent<SoundManager>();
            soundManager.AllSounds = new AudioClip[6];
            for (int i = 0; i < 6; i++)
            {
                soundManager.AllSounds[i] = new AudioClip { length = 1f };
            }
            sounds.SetActive(true);
            // The bank is activated last, after the wheel prefab and the sounds are in place.
            bank.gameObject.SetActive(true);
            return bank;
        }

        // runs frames (no waiting) until the wheel's prize message shows
        private static void SpinUntilThePrize()
        {
            // At most 1200 frames of 1/30 s, that is 40 seconds of game time. The loop stops as
            // soon as a message box shows. It does not fail by itself; the assertions after it do.
            for (int n = 0; n < 1200 && !UIMsgBox.IsShow(); n++)
            {
                Player.Frame(1f / 30f);
            }
        }

        [Fact]
        public void BankLottery_WaitsForTheExchange_SpinsToThePrize_OkLeaves()
        {
            Game02.Game02 bank = LotteryBank();

            // [2,80,0] + UTF-16 "list no,prize,card,count,card,card,prize values": prize 3 is the third value
            Reply(new byte[] { 2, 80, 0 }, U16("20100001,3,z5,300,z1,z2,50000,20000,10000,6000,5000"));
            // m_bRcvRouttle is set once the lottery data has arrived.
            Assert.True(RunUntil(delegate { return bank.m_bRcvRouttle; }, 3000));
            // not before the exchange is done
            Assert.Null(bank.m_BankMgr.m_BankPage);
            bank.StartRouttle();
            BankPage page = bank.m_BankMgr.m_BankPage;
            Assert.Equal("gooods", page.transform.Find("BG/Title/Image").GetComponent<UISprite>().spriteName);
            SpinUntilThePrize();
            // Once the spin has run, the item ring holds 20 items.
            Assert.Equal(20, page.ItemList.transform.childCount);
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(247) + Utility.RentetiaUtility.GetSystemMsg(252) + "1000000", m_Box.m_Message.text);
            int lit = 0;
            foreach (Transform light in page.Roultte.transform.Find("RoulettePanel"))
            {
                lit += light.gameObject.activeSelf ? 1 : 0;
            }
            // Exactly one of the twenty lights is active when the prize is shown.
            Assert.Equal(1, lit);

            // OK: nothing more waits, the wheel's end is told and the page closes
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            // OK sends [2,80,0,0,100] and then [2,81,0,0,100], and the page goes away.
            Assert.True(Sent(new byte[] { 2, 80, 0, 0, 100 }));
            Assert.True(Sent(new byte[] { 2, 81, 0, 0, 100 }));
            // Uses Unity's == null rather than Assert.Null, because a destroyed page is still a
            // non-null reference that Unity's equality treats as null.
            Assert.True(bank.m_BankMgr.m_BankPage == null);
        }

        [Fact]
        public void CafeLottery_ShowsTheCafeName_WaitsForTheFirst_ThenTheBufferedOneRuns()
        {
            Game02.Game02 bank = LotteryBank();
            // Set before the café reply; this test then expects the page to open from the reply
            // alone, with no StartRouttle call.
            bank.isExchangePointSuccess = true;
            // [2,81,prize,card 2,4 bytes] + the café's name from byte 9: prize 1 is 6000; a second one waits
            Reply(new byte[] { 2, 81, 1, 0, 0, 0, 0, 0, 0 }, U16("Net Cafe"));
            Assert.True(RunUntil(delegate { return bank.m_BankMgr.m_BankPage != null; }, 3000));
            Reply(new byte[] { 2, 81, 2, 0, 0, 0, 0, 0, 0 }, U16("Net Cafe"));
            // A second [2,81] that arrives while a wheel is on screen goes into m_BufferData
            // instead of opening a second page.
            Assert.True(RunUntil(delegate { return bank.m_BufferData.Count == 1; }, 3000));
            BankPage page = bank.m_BankMgr.m_BankPage;
            // A café wheel shows the "cafe_300" title and turns on the café name label.
            Assert.Equal("cafe_300", page.transform.Find("BG/Title/Image").GetComponent<UISprite>().spriteName);
            Transform cafe = page.transform.Find("InternetCaffe");
            Assert.True(cafe.gameObject.activeSelf);
            Assert.Equal("Net Cafe", cafe.Find("InternetCaffeName").GetComponent<UILabel>().text);
            SpinUntilThePrize();
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(247) + Utility.RentetiaUtility.GetSystemMsg(252) + "600000", m_Box.m_Message.text);

            // OK: the buffered one runs on the same page (3000), nothing is sent yet
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            // OK on the first prize takes the buffered entry at once, so the buffer is empty
            // before any frame runs.
            Assert.Empty(bank.m_BufferData);
            SpinUntilThePrize();
            // The buffered prize 2 shows 300000 on the same page, and no [2,80] has been sent by
            // either wheel.
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(247) + Utility.RentetiaUtility.GetSystemMsg(252) + "300000", m_Box.m_Message.text);
            Assert.False(m_Server.Expect(Main5000, new byte[] { 2, 80 }, 0));
        }

        // the trade room: the two trade buttons, the record list and its detail page (hidden)
        private GameObject TradeRoomPrefab()
        {
            GameObject room = Prefab("TransactionRoomPage");
            TransactionRoomPage page = room.AddComponent<TransactionRoomPage>();
            GameObject types = Child(room, "TransactionTypeBG");
            Scene.Button(types, "NormanTransBtn");
            Scene.Button(types, "SafeTransBtn");
            Child(room, "TransListBg").AddComponent<BoxCollider>();
            page.m_TradeRecGrid = Child(room, "Grid").AddComponent<UIBetterGrid>();
            GameObject detail = Child(room, "TradeRecPage");
            page.m_TradeRecPage = detail.AddComponent<TradeRecPage>();
            // No caption labels and nine data labels, Data0 to Data8. The trade tests read Data0
            // as the record number and Data4 as the partner's money.
            page.m_TradeRecPage.m_AllCaptionLb = new UILabel[0];
            page.m_TradeRecPage.m_AllDataLb = new UILabel[9];
            for (int i = 0; i < 9; i++)
            {
                page.m_TradeRecPage.m_AllDataLb[i] = Child(detail, "Data" + i).AddComponent<UILabel>();
            }
            Scene.Button(detail, "ComfirmBtn");
            Scene.Button(detail, "AbortBtn");
            // The detail page starts hidden; clicking a record's DetailBtn shows it.
            detail.SetActive(false);
            GameObject item = Prefab("TradeRecItem");
            foreach (string label in new[] { "Time", "Name", "SelfStatus", "TradePlayerStatus" })
            {
                Child(item, label).AddComponent<UILabel>();
            }
            Scene.Button(item, "DetailBtn");
            page.m_TradeRecItemPrefab = item;
            GameObject view = Child(room, "Scroll View");
            view.AddComponent<UIPanel>();
            page.m_ScrollView = view.AddComponent<UIScrollView>();
            page.m_ScrollView.verticalScrollBar = Child(room, "ScrollBar").AddComponent<UIScrollBar>();
            return room;
        }

        [Fact]
        public void TradeRoom_LevelTooLowRefused_NormalTradeAsks_WaitingRecordShownAndAgreed()
        {
            XMain main = LoggedIn();
            Game02.Game02 bank = Bank();
            bank.m_TransactionMgr.m_TransactionRoomPagePrefab = TradeRoomPrefab();
            bank.gameObject.SetActive(true);
            // [2,5,13]: trades use the password window
            Reply(new byte[] { 2, 5, 13 });
            // [2,5,13] sets m_UsePswType to 13.
            Assert.True(RunUntil(delegate { return bank.m_UsePswType == 13; }, 3000));
            bank.m_TransactionMgr.OnOpenTransactionRoomPageClick();
            Player.Frame(0.03f);
            TransactionRoomPage room = Object.FindObjectOfType<TransactionRoomPage>();
            GameObject normal = room.transform.Find("TransactionTypeBG/NormanTransBtn").gameObject;

            // level 10 is below 50
            UICamera.Notify(normal, "OnClick", null);
            // At level 10 the normal trade button gives 102040 and sends nothing. At level 60 it
            // sends [2,2] followed by a single UTF-16 character.
            Assert.True(Shows(102040));
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            main.lobby.basicInfo.PlayerLevel.text = "60";
            UICamera.Notify(normal, "OnClick", null);
            Assert.True(Sent(ServiceHardSocket.mergeArray(new byte[] { 2, 2 }, U16("㍿"))));

            // a waiting safe trade, neither side has answered
            Reply(TradeRecord(77, 0, 0, "bob"));
            // Rows are named by a counter rather than by record: the first row is "999999" and the
            // next "999998", as the following test shows.
            Assert.True(RunUntil(delegate { return room.m_TradeRecGrid.transform.Find("999999") != null; }, 3000));
            Transform row = room.m_TradeRecGrid.transform.Find("999999");
            Assert.Equal("bob", row.Find("Name").GetComponent<UILabel>().text);
            // Status byte 0 on both sides shows 102076 for the player's own side and 102079 for
            // the partner's.
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(102076), row.Find("SelfStatus").GetComponent<UILabel>().text);
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(102079), row.Find("TradePlayerStatus").GetComponent<UILabel>().text);

            // the detail, then agree: [2,127] + RecNo
            UICamera.Notify(row.GetComponentInChildren<UIButton>().gameObject, "OnClick", null);
            Assert.True(room.m_TradeRecPage.gameObject.activeSelf);
            // Data0 holds the record number 77 and Data4 the partner's money 0x07D0 = 2000 from
            // TradeRecord.
            Assert.Equal("77", room.m_TradeRecPage.m_AllDataLb[0].text);
            Assert.Equal("2000", room.m_TradeRecPage.m_AllDataLb[4].text);
            room.m_TradeRecPage.OnSureBtnClick();
            Assert.True(Shows(102103));
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            // Confirming an open trade asks first (102103); OK sends [2,127] and the record number
            // as 8 bytes from BitConverter.
            Assert.True(Sent(ServiceHardSocket.mergeArray(new byte[] { 2, 127 }, System.BitConverter.GetBytes(77L))));
        }

        // [2,103] a waiting safe trade: RecNo, FILETIME, own money/item/count/status, the partner's, spare, name
        private static byte[] TradeRecord(long recNo, byte selfStatus, byte partnerStatus, string name)
        {
            // The record number and time use BitConverter, so they are in the machine's byte
            // order. The amounts are high byte first: 0x03E8 = 1000 for the player and 0x07D0 =
            // 2000 for the partner. Each side's status byte is the last byte of its 9-byte block.
            // The time goes through ToFileTime, which depends on the local time zone, and the
            // tests never check it.
            return ServiceHardSocket.mergeArray(new byte[] { 2, 103 }, System.BitConverter.GetBytes(recNo),
                System.BitConverter.GetBytes(new System.DateTime(2026, 12, 1, 8, 30, 0).ToFileTime()),
                new byte[] { 0, 0, 0x03, 0xE8, 0, 0, 0, 0, selfStatus }, new byte[] { 0, 0, 0x07, 0xD0, 0, 0, 0, 0, partnerStatus }, new byte[] { 0 }, U16(name));
        }

        [Fact]
        public void TradeRecords_AgreedByBothRemovedOnSure_OtherAborted_NewestFirst()
        {
            LoggedIn();
            Game02.Game02 bank = Bank();
            bank.m_TransactionMgr.m_TransactionRoomPagePrefab = TradeRoomPrefab();
            bank.gameObject.SetActive(true);
            bank.m_TransactionMgr.OnOpenTransactionRoomPageClick();
            Player.Frame(0.03f);
            TransactionRoomPage room = Object.FindObjectOfType<TransactionRoomPage>();
            Reply(TradeRecord(77, 1, 1, "bob"));
            Reply(TradeRecord(78, 0, 0, "eve"));
            Assert.True(RunUntil(delegate { return room.m_TradeRecGrid.transform.childCount == 2; }, 3000));
            // The record that arrived last, 78, is first in m_AllTradeRecordData, while its row
            // gets the second name, "999998".
            Assert.Equal(78, bank.m_TransactionMgr.m_AllTradeRecordData[0].m_RecNo);
            Transform bob = room.m_TradeRecGrid.transform.Find("999999");
            Transform eve = room.m_TradeRecGrid.transform.Find("999998");
            Assert.Equal("eve", eve.Find("Name").GetComponent<UILabel>().text);
            // Status 1 on both sides shows 102073 and 102075.
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(102073), bob.Find("SelfStatus").GetComponent<UILabel>().text);
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(102075), bob.Find("TradePlayerStatus").GetComponent<UILabel>().text);

            // both agreed: Sure takes the row away and tells the server [2,129,RecNo]
            UICamera.Notify(bob.GetComponentInChildren<UIButton>().gameObject, "OnClick", null);
            room.m_TradeRecPage.OnSureBtnClick();
            // When both sides have agreed, Sure sends [2,129] with the record number at once, with
            // no question, removes the row and hides the detail page.
            Assert.True(Sent(ServiceHardSocket.mergeArray(new byte[] { 2, 129 }, System.BitConverter.GetBytes(77L))));
            Assert.Null(room.m_TradeRecGrid.transform.Find("999999"));
            Assert.False(room.m_TradeRecPage.gameObject.activeSelf);

            UICamera.Notify(eve.GetComponentInChildren<UIButton>().gameObject, "OnClick", null);
            room.m_TradeRecPage.OnAbortBtnClick();
            // Abort asks first (102104); OK sends [2,128] with the record number.
            Assert.True(Shows(102104));
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            Assert.True(Sent(ServiceHardSocket.mergeArray(new byte[] { 2, 128 }, System.BitConverter.GetBytes(78L))));
        }

        // the partner list: title, search box, and a slider list of rows (name, icons, gender)
        private GameObject PlayerListPrefab()
        {
            GameObject page = Prefab("TransactionPlayerListPage");
            TransactionPlayerListPage list = page.AddComponent<TransactionPlayerListPage>();
            page.AddComponent<TitlePage>();
            list.m_Title = Child(page, "Title").AddComponent<UILabel>();
            GameObject search = Child(page, "SerachEditBox");
            search.AddComponent<UIInput>();
            search.AddComponent<BoxCollider>();
            GameObject sliderRoot = Child(page, "PlayerList");
            GameObject panelGo = Child(sliderRoot, "Scroll View");
            UIPanel panel = panelGo.AddComponent<UIPanel>();
            // The scroll panel gets a fixed 300 by 180 area for the slider panel to lay rows out
            // in.
            panel.SetRect(0f, 0f, 300f, 180f);
            GameObject row = Child(sliderRoot, "PlayerItem");
            row.AddComponent<UIWidget>();
            Child(row, "Name").AddComponent<UILabel>();
            Child(row, "Tip").AddComponent<UISprite>();
            Child(row, "Exchange").AddComponent<UISprite>();
            Child(row, "GenderFB").AddComponent<UITexture>();
            Child(row, "Gender").AddComponent<UISprite>();
            row.SetActive(false);
            GameObject sliderGo = Child(sliderRoot, "Slider");
            UISlider slider = sliderGo.AddComponent<UISlider>();
            slider.backgroundWidget = Child(sliderGo, "Background").AddComponent<UIWidget>();
            slider.thumb = Child(sliderGo, "Thumb").transform;
            SliderPanel sliderPanel = sliderRoot.AddComponent<SliderPanel>();
            sliderPanel.m_Panel = panel;
            sliderPanel.m_ScrollView = panelGo.AddComponent<UIScrollView>();
            sliderPanel.m_SliderBar = slider;
            sliderPanel.m_Container = Child(panelGo, "Container").AddComponent<UIWidget>();
            sliderPanel.m_ItemPrefab = row;
            // The slider panel is wired through public fields: its panel, scroll view, slider,
            // container and row template.
            list.m_SliderPanel = sliderPanel;
            return page;
        }

        [Fact]
        public void TradePartners_ListedFromThePacket_EmptyNameRefused_RowClickThenSureAsksToTrade()
        {
            XMain main = LoggedIn();
            // alice is an online friend (the lobby's friend list)
            GameObject friends = Child(main.lobby.gameObject, "Friends");
            friends.SetActive(false);
            main.lobby.m_FriendsMgr = friends.AddComponent<Lobby.FriendsMgr>();
            main.lobby.m_FriendsMgr.m_FriendsList = friends.AddComponent<Lobby.FriendsListMgr>();
            // One online friend with gender "1"; this name is the one the packet below marks as
            // able to trade.
            main.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData.Add(new Lobby.FriendInfo { m_Name = "alice", m_Gender = "1" });
            // Level 60 clears the level-50 limit on normal trades, so the button click below goes
            // through.
            main.lobby.basicInfo.PlayerLevel.text = "60";
            Game02.Game02 bank = Bank();
            bank.m_TransactionMgr.m_TransactionRoomPagePrefab = TradeRoomPrefab();
            bank.m_TransactionMgr.m_TransPlayerListPrefab = PlayerListPrefab();
            bank.gameObject.SetActive(true);
            Reply(new byte[] { 2, 5, 13 });
            Assert.True(RunUntil(delegate { return bank.m_UsePswType == 13; }, 3000));
            bank.m_TransactionMgr.OnOpenTransactionRoomPageClick();
            Player.Frame(0.03f);
            TransactionRoomPage room = Object.FindObjectOfType<TransactionRoomPage>();
            UICamera.Notify(room.transform.Find("TransactionTypeBG/NormanTransBtn").gameObject, "OnClick", null);

            // [2,2] + UTF-16 "<gender><name>,...": alice can trade, bob is not a friend
            Reply(new byte[] { 2, 2 }, U16("1alice,0bob"));
            TransactionPlayerListPage page = null;
            Assert.True(RunUntil(delegate { page = Object.FindObjectOfType<TransactionPlayerListPage>(); return page != null; }, 3000));
            Player.Frame(0.03f);
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(102052), page.m_Title.text);
            Transform alice = page.m_SliderPanel.m_Container.transform.Find("alice");
            Transform bob = page.m_SliderPanel.m_Container.transform.Find("bob");
            // Gender 1 shows the "girl" sprite. The friend's Exchange icon is shown, and the other
            // player's Tip icon is hidden.
            Assert.Equal("girl", alice.Find("Gender").GetComponent<UISprite>().spriteName);
            Assert.True(alice.Find("Exchange").gameObject.activeSelf);
            Assert.False(bob.Find("Tip").gameObject.activeSelf);

            // no name yet
            page.OnSureTradeClick();
            // Sure with an empty search box gives 102044.
            Assert.True(Shows(102044));
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);

            UICamera.Notify(alice.gameObject, "OnClick", null);
            // Clicking a row copies its name into the search box; Sure then sends [2,23] with that
            // name in UTF-16.
            Assert.Equal("alice", page.transform.Find("SerachEditBox").GetComponent<UIInput>().value);
            page.OnSureTradeClick();
            Assert.True(Sent(ServiceHardSocket.mergeArray(new byte[] { 2, 23 }, U16("alice"))));
        }

        // a card slot of a trade page: the sprite with its amount badge
        private static UISprite CardSlot(GameObject parent, string name)
        {
            // The slot sprite has a collider so it can be clicked, and an AmountBG/Amount label
            // that shows the card count.
            UISprite slot = Child(parent, name).AddComponent<UISprite>();
            slot.gameObject.AddComponent<BoxCollider>();
            GameObject amountBg = Child(slot.gameObject, "AmountBG");
            amountBg.AddComponent<UISprite>();
            Child(amountBg, "Amount").AddComponent<UILabel>();
            return slot;
        }

        private static Transform Digits(GameObject parent)
        {
            GameObject table = Child(parent, "NumericTable");
            for (int i = 0; i < 10; i++)
            {
                Scene.Button(table, i.ToString()).gameObject.AddComponent<BoxCollider>();
            }
            return table.transform;
        }

        // Game02 with its bag page (not shown), logged in, in the bank
        private Game02.Game02 TradeBank()
        {
            LoggedIn();
            Game02.Game02 bank = Bank();
            GameObject bag = Child(bank.gameObject, "SimpleItemPage");
            // The bag page starts hidden. Clicking the player's card slot shows it, and choosing a
            // card hides it again.
            bag.SetActive(false);
            bank.m_SimpleItemPage = bag.AddComponent<SimpleItemPage>();
            return bank;
        }

        // the normal trade's page: digit keys, money labels, the two card slots, the count window, Sure
        private void TradePagePrefab(Game02.Game02 bank)
        {
            GameObject prefab = Prefab("TransactionPage");
            TransactionPage page = prefab.AddComponent<TransactionPage>();
            page.m_NumericTable = Digits(prefab);
            page.m_PlayerMoneyLb = Child(prefab, "PlayerMoney").AddComponent<UILabel>();
            page.m_TradePlayerNameLb = Child(prefab, "TradePlayerName").AddComponent<UILabel>();
            page.m_TradePlayerMoneyLb = Child(prefab, "TradePlayerMoney").AddComponent<UILabel>();
            page.m_SureBtn = Scene.Button(prefab, "SureBtn");
            page.m_SureBtn.gameObject.AddComponent<BoxCollider>();
            page.m_PlayerItem = CardSlot(Child(prefab, "PlayerItemBG"), "PlayerItem");
            page.m_TradePlayerItem = CardSlot(prefab, "TradePlayerItem");
            page.m_TradCardCountInput = Child(prefab, "TradeCardICountInput");
            page.m_StatusWidget = Child(prefab, "Status").AddComponent<UISprite>();
            GameObject count = page.m_TradCardCountInput;
            Child(count, "CardSprite").AddComponent<UISprite>();
            // The count window's EditBox holds the count to trade and starts at "1".
            Child(count, "EditBox").AddComponent<UIInput>().value = "1";
            bank.m_TransactionMgr.m_TransactionPrefab = prefab;
        }

        [Fact]
        public void NormalTrade_KeysSendDigits_RepliesShowMoneyAndCard_OtherNameLeaves_SureConfirms()
        {
            Game02.Game02 bank = TradeBank();
            TradePagePrefab(bank);
            bank.gameObject.SetActive(true);

            // [2,23,0] + 15 bytes, the partner's name from byte 18
            Reply(new byte[] { 2, 23, 0 }, new byte[15], U16("bob"));
            Assert.True(RunUntil(delegate { return Object.FindObjectOfType<TransactionPage>() != null; }, 3000));
            TransactionPage page = Object.FindObjectOfType<TransactionPage>();
            Player.Frame(0.03f);
            Assert.Equal("Trading with bob.", page.m_TradePlayerNameLb.text);

            UICamera.Notify(page.m_NumericTable.Find("5").gameObject, "OnClick", null);
            // Digit key 5 sends [2,24,5].
            Assert.True(Sent(new byte[] { 2, 24, 5 }));
            // [2,24,who,money 4] + name; the partner's card [2,25,1] + "sprite,count,name"
            Reply(new byte[] { 2, 24, 0, 0, 0, 0, 50 }, U16("bob"));
            Reply(new byte[] { 2, 24, 1, 0, 0, 0x01, 0x2C }, U16("bob"));
            // The card entry is sprite, count and partner name, so the partner's slot shows z5
            // with a count of 2.
            Reply(new byte[] { 2, 25, 1 }, U16("z5,2,bob"));
            Assert.True(RunUntil(delegate { return page.m_TradePlayerItem.spriteName == "z5"; }, 3000));
            Assert.Equal("50", page.m_PlayerMoneyLb.text);
            Assert.Equal("300", page.m_TradePlayerMoneyLb.text);
            Assert.Equal("2", page.m_TradePlayerItem.transform.Find("AmountBG/Amount").GetComponent<UILabel>().text);

            // money for another partner: the trade is left
            Reply(new byte[] { 2, 24, 1, 0, 0, 0, 9 }, U16("eve"));
            // Money that names a different partner makes the client leave the trade with [2,29],
            // and the partner's money stays at 300.
            Assert.True(Sent(new byte[] { 2, 29 }));
            Assert.Equal("300", page.m_TradePlayerMoneyLb.text);

            page.OnSureBtnClick();
            // Sure asks first (102041); its OK sends [2,26].
            Assert.True(Shows(102041));
            UICamera.Notify(m_Box.m_OkBtn.gameObject, "OnClick", null);
            Assert.True(Sent(new byte[] { 2, 26 }));
            // [2,26,0]: locked until the end; [2,26,1]: done
            Reply(new byte[] { 2, 26, 0 });
            // [2,26,0] disables the Sure collider and the digit-key colliders, so nothing can
            // change until the trade ends.
            Assert.True(RunUntil(delegate { return !page.m_SureBtn.GetComponent<BoxCollider>().enabled; }, 3000));
            Assert.False(page.m_NumericTable.Find("5").GetComponent<BoxCollider>().enabled);
            Reply(new byte[] { 2, 26, 1 });
            // [2,26,1] shows the "icon_exchange" status sprite.
            Assert.True(RunUntil(delegate { return page.m_StatusWidget.spriteName == "icon_exchange"; }, 3000));
        }

        [Fact]
        public void TradeCard_FromTheBagWithItsCount_BlankCardRefused()
        {
            Game02.Game02 bank = TradeBank();
            TradePagePrefab(bank);
            SimpleItemPage bag = bank.m_SimpleItemPage;
            bag.itemGrid = Child(bag.gameObject, "Grid").AddComponent<UIGrid>();
            GameObject item = Prefab("Item");
            Child(Child(item, "Card"), "Count").AddComponent<UILabel>();
            item.transform.Find("Card").gameObject.AddComponent<UISprite>();
            bag.prefabItem = item;
            bank.gameObject.SetActive(true);
            // The bag's contents are static on Lobby.ItemPanel, so the finally block sets both
            // counts back to 0 and later tests do not see these cards.
            Lobby.ItemPanel.addItem(60005, 3);
            Lobby.ItemPanel.addItem(60027, 1);
            try
            {
                Reply(new byte[] { 2, 23, 0 }, new byte[15], U16("bob"));
                TransactionPage page = null;
                Assert.True(RunUntil(delegate { page = Object.FindObjectOfType<TransactionPage>(); return page != null; }, 3000));
                Player.Frame(0.03f);

                // the bag shows the cards; a click opens the count window for it
                UICamera.Notify(page.m_PlayerItem.gameObject, "OnClick", null);
                Assert.True(bag.gameObject.activeSelf);
                UISprite z5 = null;
                foreach (UISprite card in bag.itemGrid.GetComponentsInChildren<UISprite>())
                {
                    if (card.spriteName == "z5") z5 = card;
                }
                UICamera.Notify(z5.gameObject, "OnClick", null);
                Assert.True(page.m_TradCardCountInput.activeSelf);
                Assert.False(bag.gameObject.activeSelf);
                page.OnAddCount();
                page.OnAddCount();
                page.OnAddCount();
                // The count is read back from the EditBox after three OnAddCount presses.
                Assert.Equal("3", page.m_TradCardCountInput.transform.Find("EditBox").GetComponent<UIInput>().value);
                page.onCardSureBtnClick();
                // The card goes out as [2,25] followed by "sprite,count" in UTF-16.
                Assert.True(Sent(ServiceHardSocket.mergeArray(new byte[] { 2, 25 }, U16("z5,3"))));

                // the blank card is not traded
                page.m_TradCardCountInput.transform.Find("CardSprite").GetComponent<UISprite>().spriteName = "z27";
                page.onCardSureBtnClick();
                Assert.True(Shows(102043));
                Assert.False(m_Server.Expect(Main5000, new byte[] { 2, 25 }, 0));
            }
            finally
            {
                Lobby.ItemPanel.addItem(60005, 0);
                Lobby.ItemPanel.addItem(60027, 0);
            }
        }

        [Fact]
        public void SafeTrade_TooLittleMoneyLeftRefused_LockBothThenSureCompletes()
        {
            Game02.Game02 bank = TradeBank();
            GameObject prefab = Prefab("SafeTransactionPage");
            SafeTransactionPage page = prefab.AddComponent<SafeTransactionPage>();
            page.m_NumericTable = Digits(prefab);
            page.m_PlayerMoneyLb = Child(prefab, "PlayerMoney").AddComponent<UILabel>();
            page.m_SafeTradeStatusLb = Child(prefab, "Status").AddComponent<UILabel>();
            page.m_TradePlayerMoneyLb = Child(prefab, "TradePlayerMoney").AddComponent<UILabel>();
            page.m_PlayerLockedMoneyLb = Child(prefab, "LockedMoney").AddComponent<UILabel>();
            page.m_PlayerItem = CardSlot(prefab, "PlayerItem");
            page.m_TradePlayerItem = CardSlot(prefab, "TradePlayerItem");
            page.m_PlayerLockedItem = CardSlot(prefab, "PlayerLockedItem");
            page.m_LockedMask = Child(prefab, "LockedMask").AddComponent<UISprite>();
            page.m_TradCardCountInput = Child(prefab, "TradeCardICountInput");
            foreach (string name in new[] { "SureBtn", "ExitBtn", "ClearBtn" })
            {
                Scene.Button(prefab, name).gameObject.AddComponent<BoxCollider>();
            }
            Child(prefab, "TradeStatus").AddComponent<UISprite>();
            Child(Child(prefab, "TradePlayerItemBG"), "TradePlayerName").AddComponent<UILabel>();
            bank.m_TransactionMgr.m_SafeTransactionPagePrefab = prefab;
            bank.gameObject.SetActive(true);

            // [2,123,2,...] + "\t"-separated "safe value\tname" from byte 7
            Reply(new byte[] { 2, 123, 2, 0, 0, 0, 0 }, U16("9\tbob"));
            Assert.True(RunUntil(delegate { return Object.FindObjectOfType<SafeTransactionPage>() != null; }, 3000));
            page = Object.FindObjectOfType<SafeTransactionPage>();
            // The page opens with notice 102161, which is closed before the partner's name is
            // checked.
            Assert.True(Shows(102161));
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            Assert.Equal("bob", page.transform.Find("TradePlayerItemBG/TradePlayerName").GetComponent<UILabel>().text);

            // 10000 money cannot keep 30000 back
            UICamera.Notify(page.m_NumericTable.Find("5").gameObject, "OnClick", null);
            // Key 5 with 10000 money gives 288 and the money label stays "0". With 100000 money
            // and an emptied label, the same key shows "5".
            Assert.True(Shows(288));
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            Assert.Equal("0", page.m_PlayerMoneyLb.text);
            Lobby.BasicInfo.Money = 100000;
            page.m_PlayerMoneyLb.text = string.Empty;
            UICamera.Notify(page.m_NumericTable.Find("5").gameObject, "OnClick", null);
            Assert.Equal("5", page.m_PlayerMoneyLb.text);

            // lock: [2,124, money 4 (reversed), item u16, count u16]
            UICamera.Notify(page.transform.Find("SureBtn").gameObject, "OnClick", null);
            // Locking sends [2,124], the 5 as four bytes from intto4BytesR, and four zero bytes
            // for the item and its count, since no card was chosen.
            Assert.True(Sent(ServiceHardSocket.mergeArray(new byte[] { 2, 124 }, ServiceHardSocket.intto4BytesR(5), new byte[] { 0, 0, 0, 0 })));
            Reply(new byte[] { 2, 124, 0, 0, 0, 5, 0, 0, 0, 0 });
            // [2,124] reports the player's own lock of 5 and [2,125] the partner's lock of 7. Both
            // together show "lock_1" and a status text that starts with the player's 5.
            Reply(new byte[] { 2, 125, 0, 0, 0, 7, 0, 0, 0, 0 });
            Assert.True(RunUntil(delegate { return page.transform.Find("TradeStatus").GetComponent<UISprite>().spriteName == "lock_1"; }, 3000));
            Assert.StartsWith("Both locked: you 5,", page.m_SafeTradeStatusLb.text);
            UICamera.Notify(page.transform.Find("SureBtn").gameObject, "OnClick", null);
            // Sure after both locks sends [2,126] and disables the Sure collider.
            Assert.True(Sent(new byte[] { 2, 126 }));
            Assert.False(page.transform.Find("SureBtn").GetComponent<BoxCollider>().enabled);
        }

        [Fact]
        public void TabbedStore_FirstTabShown_ItemTabOpensItsPageOnce()
        {
            LoggedIn();
            Game02.Game02 bank = Bank();
            GameObject root = Child(bank.gameObject, "NewGame02");
            root.SetActive(false);
            JSNewGame02Mgr store = root.AddComponent<JSNewGame02Mgr>();
            root.AddComponent<UIPanel>();
            store.pageRoot = Child(root, "Pages");
            store.tabRoot = Child(root, "Tabs");
            store.tabRoot.AddComponent<UIGrid>();
            // Tabs and pages are matched by name, 1 to 3. Each tab has a sprite, which marks it as
            // selected, and a label.
            for (int i = 1; i <= 3; i++)
            {
                Child(store.pageRoot, i.ToString());
                GameObject tab = Child(store.tabRoot, i.ToString());
                tab.AddComponent<UISprite>();
                Child(tab, "Label").AddComponent<UILabel>();
            }
            store.btnClose = Child(root, "Close");
            store.pageScrollbar = Child(root, "ScrollBar").AddComponent<UIScrollBar>();
            GameObject itemPage = Prefab("NewItemStorePage");
            itemPage.AddComponent<JSNewItemStorePage>();
            itemPage.AddComponent<UIPanel>();
            foreach (string name in new[] { "BG", "Title", "GoogleIAPPage_Title", "GoogleIAPPage_Tip" })
            {
                Child(itemPage, name);
            }
            Child(itemPage, "Scroll View").AddComponent<UIPanel>();
            store.NewItemStorePagePrefab = itemPage;
            bank.newGame02Mgr = store;
            bank.gameObject.SetActive(true);
            // The store root is activated after the bank, and init is then called by hand with the
            // bank.
            root.SetActive(true);

            store.init(bank);
            // Builds a six-character summary, two characters per tab. The first is "1" when the
            // tab sprite is "tab_1" and "2" otherwise; the second is "+" or "-" for whether that
            // tab's page is active. "1+2-2-" means tab 1 is selected and only page 1 shows.
            System.Func<string> tabs = delegate
            {
                string shown = string.Empty;
                for (int i = 1; i <= 3; i++)
                {
                    shown += store.tabRoot.transform.Find(i.ToString()).GetComponent<UISprite>().spriteName == "tab_1" ? "1" : "2";
                    shown += store.pageRoot.transform.Find(i.ToString()).gameObject.activeSelf ? "+" : "-";
                }
                return shown;
            };
            Assert.Equal("1+2-2-", tabs());

            UICamera.Notify(store.tabRoot.transform.Find("2").gameObject, "OnClick", null);
            // Clicking tab 2 selects it and shows only page 2. The frame that follows lets the
            // item store page be created under page 2.
            Assert.Equal("2-1+2-", tabs());
            Player.Frame(0.03f);
            JSNewItemStorePage page = store.pageRoot.transform.Find("2").GetComponentInChildren<JSNewItemStorePage>();
            Assert.NotNull(page);
            // The item page's own BG child is hidden inside the tabbed store.
            Assert.False(page.transform.Find("BG").gameObject.activeSelf);
            // the tab again opens no second page
            UICamera.Notify(store.tabRoot.transform.Find("2").gameObject, "OnClick", null);
            // A second click on the same tab leaves exactly one item store page under page 2.
            Assert.Single(store.pageRoot.transform.Find("2").GetComponentsInChildren<JSNewItemStorePage>());
        }

        private static void SetField(object target, string name, object value)
        {
            // Looks the field up among public and non-public instance fields. A name that does not
            // exist makes GetField return null, and SetValue then throws.
            target.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).SetValue(target, value);
        }

        // the slot games' control bar with its prefabs and buttons; it reads the lobby's level and money
        private CGameControlMgr ControlBar()
        {
            GameObject go = new GameObject("ControlBar");
            go.SetActive(false);
            CGameControlMgr bar = go.AddComponent<CGameControlMgr>();
            bar.m_BetEventType = BetEventType.BetEventType_Game15;
            AutoBet auto;
            // AutoBetScene comes from PublicTests. Its object is moved under the prefab holder so
            // it behaves like the other prefabs, but it is kept active itself.
            GameObject autoBet = PublicTests.AutoBetScene(out auto);
            autoBet.transform.parent = m_Prefabs.transform;
            autoBet.SetActive(true);
            SetField(bar, "p_AutoBet", autoBet);
            GameObject score = Prefab("Score");
            SetField(score.AddComponent<CScoreMgr>(), "m_txtScore", Child(score, "Text").AddComponent<UILabel>());
            SetField(bar, "p_Score", score);
            GameObject total = Prefab("TotalBet");
            CTotalBetMgr totalBet = total.AddComponent<CTotalBetMgr>();
            foreach (string label in new[] { "m_txtTotalBetTitle", "m_txtTotalBet", "m_txtLineBetTitle", "m_txtLineBet" })
            {
                // The four labels are private fields, set by name through SetField on children of
                // the same names.
                SetField(totalBet, label, Child(total, label).AddComponent<UILabel>());
            }
            SetField(bar, "p_TotalBetMgr", total);
            foreach (string button in new[] { "m_btnPlay", "m_btnBet", "m_btnInfo", "m_btnHistory" })
            {
                // Each button becomes a child named after its field, so HeldBet finds the bet
                // button as "m_btnBet".
                UIButton b = Scene.Button(go, button);
                b.gameObject.AddComponent<UISprite>();
                SetField(bar, button, b);
            }
            bar.m_objHistoricalInfo = Child(go, "History");
            go.SetActive(true);
            bar.reset();
            return bar;
        }

        [Fact]
        public void SlotControlBar_BetGrowsToTheLevelCap_PlayEnabled_HistoryToggles()
        {
            XMain main = LoggedIn();
            main.lobby.basicInfo.PlayerLevel.text = "5";
            CGameControlMgr bar = ControlBar();
            UIButton play = (UIButton)typeof(CGameControlMgr).GetField("m_btnPlay", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(bar);
            // With no bet placed the Play button is disabled. Choosing the spin picture sets its
            // normal sprite to "btn_spin1".
            Assert.False(play.isEnabled);
            bar.setBtnPlayPic(BtnPlayType.BtnPlayType_Spin);
            Assert.Equal("btn_spin1", play.normalSprite);

            // Game15's bet: unit 100; below level 20 at most 10 units
            for (int i = 0; i < 10; i++)
            {
                bar.onBtnBetClick();
            }
            // Ten clicks at 100 each give 1000, the cap at level 5, and Play becomes enabled.
            Assert.Equal(1000, bar.totalBetValue);
            Assert.True(play.isEnabled);
            bar.onBtnBetClick();
            Assert.True(RunUntil(delegate { return UIMsgBox.IsShow(); }, 3000));
            // An eleventh click shows message 82 followed by the cap, " 1000", and the bet stays
            // at 1000.
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(82) + " 1000", m_Box.m_Message.text);
            Assert.Equal(1000, bar.totalBetValue);

            bar.onBtnHistoryClick();
            Assert.True(bar.m_objHistoricalInfo.activeSelf);
            // Each click of History flips the history object's active state.
            bar.onBtnHistoryClick();
            Assert.False(bar.m_objHistoricalInfo.activeSelf);
        }

        [Fact]
        public void HeldBet_RepeatsAfterHalfASecond_StopsAtTheCapMessage()
        {
            XMain main = LoggedIn();
            main.lobby.basicInfo.PlayerLevel.text = "5";
            CGameControlMgr bar = ControlBar();
            GameObject bet = bar.transform.Find("m_btnBet").gameObject;
            // Holding the button down sends OnPress true; no OnPress false is sent, so the press
            // lasts for the rest of the test.
            UICamera.Notify(bet, "OnPress", true);
            for (int n = 0; n < 12; n++)
            {
                Player.Frame(0.03f);
            }
            // Twelve frames of 0.03 s make 0.36 s, still before the half-second delay, so no bet
            // has been added yet.
            Assert.Equal(0, bar.totalBetValue);
            for (int n = 0; n < 10; n++)
            {
                Player.Frame(0.03f);
            }
            // Ten more frames bring the total to 0.66 s. By then repeats have started, but the bet
            // is still somewhere between 0 and 1000.
            Assert.True(bar.totalBetValue > 0 && bar.totalBetValue < 1000, bar.totalBetValue.ToString());
            Assert.True(RunUntil(delegate { return UIMsgBox.IsShow(); }, 5000));
            Player.Frame(0.03f);
            // Once the cap message shows, one more frame clears the static m_bBtnBetPress and the
            // bet stays at the 1000 cap.
            Assert.False(CGameControlMgr.m_bBtnBetPress);
            Assert.Equal(1000, bar.totalBetValue);
        }
}
}

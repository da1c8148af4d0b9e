using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    /// <summary>
    /// Lobby jobs (and the GASH store; those that log in: LobbyTests): each panel built as the lobby scene holds it,
    /// with XMain and the lobby root (its object inactive: no link to a game server is made).
    /// </summary>
    public class LobbyJobsTests
    {
        // XMain as the first scene holds it (awake), and the lobby root under it
        private static Lobby.Lobby LobbyRoot()
        {
            UnityEngine.Player.Reset();
            GameObject main = new GameObject("XMain");
            main.SetActive(false);
            XMain.instance = main.AddComponent<XMain>();
            XMain.isDestroy = false;
            XMain._currentLoadSceneName = "Lobby";
            GameObject loading = new GameObject("_loading");
            Public.Loading screen = loading.AddComponent<Public.Loading>();
            screen.enabled = false;
            screen.panel = Child(loading, "LoadingPanel");
            XMain.instance._loading = screen;
            Lobby.Lobby lobby = new GameObject("LobbyPanel").AddComponent<Lobby.Lobby>();
            GameObject bar = Child(lobby.gameObject, "LaunchBar");
            bar.SetActive(false);
            lobby.launchBar = bar.AddComponent<Lobby.LaunchBar>();
            lobby.launchBar.root = lobby;
            return lobby;
        }

        // a SliderPanel list as the scene holds it, with its row prefab
        private static SliderPanel List(GameObject parent, string name, GameObject prefab, int perPage)
        {
            GameObject list = Child(parent, name);
            GameObject panelGo = Child(list, "Panel");
            UIPanel panel = panelGo.AddComponent<UIPanel>();
            panel.SetRect(0f, 0f, 300f, 180f);
            prefab.transform.parent = list.transform;
            prefab.SetActive(false);
            GameObject sliderGo = Child(list, "Slider");
            UISlider slider = sliderGo.AddComponent<UISlider>();
            slider.backgroundWidget = Child(sliderGo, "Background").AddComponent<UIWidget>();
            slider.thumb = Child(sliderGo, "Thumb").transform;
            SliderPanel sliderPanel = list.AddComponent<SliderPanel>();
            sliderPanel.m_Panel = panel;
            sliderPanel.m_ScrollView = panelGo.AddComponent<UIScrollView>();
            sliderPanel.m_SliderBar = slider;
            sliderPanel.m_Container = Child(panelGo, "Container").AddComponent<UIWidget>();
            sliderPanel.m_ItemPrefab = prefab;
            sliderPanel.m_ItemPerPage = perPage;
            return sliderPanel;
        }

        [Fact]
        public void GiftBox_TabShowsDemoGifts_CloseHidesTheBox()
        {
            Lobby.Lobby lobby = LobbyRoot();
            GameObject boxGo = Child(lobby.gameObject, "GiftBox");
            lobby.objGiftBox = boxGo;
            XUGiftBox box = boxGo.AddComponent<XUGiftBox>();
            box.btnReject = Child(boxGo, "Reject");
            box.btnSend = Child(boxGo, "Send");
            box.btnCollect = Child(boxGo, "Collect");
            box.btnTitleSend = Child(boxGo, "TitleSend");
            box.btnTitleSend.AddComponent<UISprite>();
            box.btnTitleCollect = Child(boxGo, "TitleCollect");
            box.btnTitleCollect.AddComponent<UISprite>();

            // a gift row: name, days left, reject button, the button with its caption
            GameObject row = new GameObject("GiftItem");
            Child(row, "Name").AddComponent<UILabel>();
            Child(row, "RemainDay").AddComponent<UILabel>();
            Child(row, "ButtonReject");
            Child(Child(row, "Button"), "Label").AddComponent<UILabel>();
            GameObject close = Child(boxGo, "Close");
            SliderPanel list = List(boxGo, "GiftList", row, 3);
            GiftMgr gifts = list.gameObject.AddComponent<GiftMgr>();
            gifts.m_List = list;
            gifts.btnClose = close;
            UnityEngine.Player.Frame(0.02f);
            Assert.Equal(20, gifts.m_ListData.Count);

            // the collect tab: its sprite on, the collect button only; the rows show the first gifts (collected)
            UICamera.Notify(box.btnTitleCollect, "OnClick", null);
            Assert.Equal("tab_2", box.btnTitleSend.GetComponent<UISprite>().spriteName);
            Assert.Equal("tab_1", box.btnTitleCollect.GetComponent<UISprite>().spriteName);
            Assert.True(box.btnCollect.activeSelf);
            Assert.False(box.btnSend.activeSelf);
            List<string> names = new List<string>();
            Transform container = list.m_Container.transform;
            for (int i = 0; i < container.childCount; i++)
            {
                Transform item = container.GetChild(i);
                if (!item.gameObject.activeSelf)
                {
                    continue;
                }
                names.Add(item.Find("Name").GetComponent<UILabel>().text);
                Assert.Matches("^Remain[1-6]$", item.Find("RemainDay").GetComponent<UILabel>().text);
                Assert.Equal("Collected", item.Find("Button/Label").GetComponent<UILabel>().text);
                Assert.False(item.Find("ButtonReject").gameObject.activeSelf);
            }
            Assert.Equal(new[] { "Player0", "Player1", "Player2", "Player3", "Player4" }, names);

            // close: the launch bar toggles the gift box off
            UICamera.Notify(close, "OnClick", null);
            Assert.False(boxGo.activeSelf);
        }
    

        [Fact]
        public void NewsTicker_MessageRisesToItsLine_ClearAllEmptiesIt_OptionZeroHidesTheTicker()
        {
            Lobby.Lobby lobby = LobbyRoot();
            XMain.instance.localSetting = new LocalSetting();
            XMain.instance.localSetting.chatIndex = 1;
            // the chat's emoticon page, whose sprites make the emoticon table
            GameObject chat = Child(lobby.gameObject, "Chat");
            chat.SetActive(false);
            lobby.m_ChatController = chat.AddComponent<Lobby.ChatControler>();
            lobby.m_ChatController.m_ChatTextMgr = chat.AddComponent<Lobby.ChatTextMgr>();
            lobby.m_ChatController.m_ChatTextMgr.m_EmoticonPage = chat.AddComponent<Utility.MainEmoticon>();
            GameObject faces = Child(chat, "Faces");
            Child(faces, "smile").AddComponent<UISprite>();
            lobby.m_ChatController.m_ChatTextMgr.m_EmoticonPage.m_EmotcionRootTrans = faces.transform;

            GameObject news = Child(lobby.gameObject, "News");
            JSNewsShowFast ticker = news.AddComponent<JSNewsShowFast>();
            ticker.NEWSRoot = Child(news, "Root");
            ticker.panelRef = Child(ticker.NEWSRoot, "Panel");
            ticker.theLabelObj = Child(news, "Measure").AddComponent<UILabel>();
            ticker.theLabelObj.width = 400;
            GameObject prefab = new GameObject("NewsItem");
            Child(prefab, "NEWSLabel").AddComponent<UILabel>();
            Child(prefab, "back").AddComponent<UITexture>();
            ticker.PrefabShow = prefab;
            ticker.Position = new Vector2(-400f, 0f);
            ticker.LabelBeginPos = new Vector3(0f, -300f, 0f);
            UnityEngine.Player.Frame(0.1f);

            // a line waits for the first round (2 s), then rises from the start in steps of 20 to y -230
            ticker.AddMessage("a");
            for (int i = 0; i < 30; i++)
            {
                UnityEngine.Player.Frame(0.1f);
            }
            Assert.Single(ticker.LabelList);
            Assert.Equal("a", ticker.LabelList[0].theLabel.text);
            Assert.True(ticker.LabelList[0].theRoot.activeSelf);
            Assert.Equal(-230f, ticker.LabelList[0].theRoot.transform.localPosition.y);

            // clear all: the line goes to the top and is emptied on the next frame
            ticker.ClearAll();
            UnityEngine.Player.Frame(0.1f);
            Assert.Equal(string.Empty, ticker.LabelList[0].theLabel.text);

            // option 0: the ticker moves out of sight and takes no message
            ticker.SetOpen(0);
            Assert.Equal(1250f, ticker.NEWSRoot.transform.localPosition.x);
            ticker.AddMessage("b");
            for (int i = 0; i < 10; i++)
            {
                UnityEngine.Player.Frame(0.1f);
            }
            Assert.Single(ticker.LabelList);
            Assert.Equal(string.Empty, ticker.LabelList[0].theLabel.text);
        }

        // a click of the left button at a screen point, for one frame
        private static void ClickAt(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.SetMouseButton(0, true);
            UnityEngine.Player.Frame(0.02f);
            Input.SetMouseButton(0, false);
            UnityEngine.Player.Frame(0.02f);
        }

        [Fact]
        public void ClickOutside_HidesThePopup_InsideAndSkippedWidgetsKeepIt_EventReplacesHiding()
        {
            UnityEngine.Player.Reset();
            // the UI camera: one world unit a pixel, the screen's centre at the origin
            Camera cam = new GameObject("UICamera").AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = Screen.height / 2f;
            float cx = Screen.width / 2f, cy = Screen.height / 2f;

            // a popup (200 x 100 at the centre) and a button beside it (80 x 40 at x 300) that does not close it
            GameObject popup = new GameObject("Popup");
            popup.SetActive(false);
            ClickOutsideDeactiveObject outside = popup.AddComponent<ClickOutsideDeactiveObject>();
            outside.m_InsideRect = Child(popup, "BG").AddComponent<UIWidget>();
            outside.m_InsideRect.SetDimensions(200, 100);
            UIWidget button = new GameObject("OpenBtn").AddComponent<UIWidget>();
            button.SetDimensions(80, 40);
            button.transform.localPosition = new Vector3(300f, 0f, 0f);
            outside.m_SkipRect.Add(button);
            popup.SetActive(true);
            UnityEngine.Player.Frame(0.02f);

            ClickAt(cx + 90f, cy - 40f);
            Assert.True(popup.activeSelf);
            ClickAt(cx + 330f, cy + 15f);
            Assert.True(popup.activeSelf);
            ClickAt(cx + 110f, cy);
            Assert.False(popup.activeSelf);

            // with an outside event, the event runs and the popup stays
            int events = 0;
            outside.m_OutsideEvent += delegate { events++; };
            popup.SetActive(true);
            ClickAt(cx, cy + 60f);
            Assert.Equal(1, events);
            Assert.True(popup.activeSelf);
        }

        [Fact]
        public void GashStore_ProductsListed_PurchaseOpensThePaymentPageOnlyWhenPaid_CardUnpaid()
        {
            UnityEngine.Player.Reset();
            GameServer.GashServer gash = new GameServer.GashServer();
            int port = gash.Start(0);
            string hosts = System.Environment.GetEnvironmentVariable("GAMES_HOSTS");
            System.Environment.SetEnvironmentVariable("GAMES_HOSTS", "203.0.113.10:40005=127.0.0.1:" + port);
            try
            {
                gash.Products = "[{\"Item\":\"A\",\"Name\":\"Gold 100\",\"Currency\":\"TWD\",\"Price\":30,\"About\":\"100 gold\",\"Count\":1}]";
                // the GASH screen: its API, the message box prefab, the close button and the product page with its list
                GameObject ui = new GameObject("UIGASH");
                ui.SetActive(false);
                UIGashMgr mgr = ui.AddComponent<UIGashMgr>();
                GASHAPI api = ui.AddComponent<GASHAPI>();
                mgr.m_CPID = "C1";
                mgr.m_GameID = "G1";
                mgr.m_Currency = "TWD";
                mgr.m_SrvType = GASHAPI.GashSrvType.Test;
                mgr.m_CloseBtn = Child(ui, "Close").AddComponent<UnityEngine.UI.Button>();
                int closed = 0;
                mgr.m_CloseBtn.onClick.AddListener(delegate { closed++; });
                GameObject boxPrefab = new GameObject("MsgBox");
                boxPrefab.SetActive(false);
                MsgBox box = boxPrefab.AddComponent<MsgBox>();
                box.m_Content = Child(boxPrefab, "Content").AddComponent<UnityEngine.UI.Text>();
                box.m_SureBtn = Child(boxPrefab, "Sure").AddComponent<UnityEngine.UI.Button>();
                box.m_CancelBtn = Child(boxPrefab, "Cancel").AddComponent<UnityEngine.UI.Button>();
                api.m_MsgBoxPrefab = boxPrefab;
                GameObject pageGo = Child(ui, "ProductPage");
                UIProductPage page = pageGo.AddComponent<UIProductPage>();
                page.m_UIGashMgr = mgr;
                page.Message = Child(pageGo, "Message").AddComponent<UnityEngine.UI.Text>();
                UIItemsList list = Child(pageGo, "List").AddComponent<UIItemsList>();
                GameObject item = new GameObject("Item");
                item.SetActive(false);
                item.AddComponent<UnityEngine.UI.Button>();
                foreach (string name in new[] { "Name", "Prize", "Description" })
                {
                    Child(item, name).AddComponent<UnityEngine.UI.Text>();
                }
                list.m_ItemTemplate = item;
                page.m_ItemList = list;
                mgr.m_ProductPage = page;
                ui.SetActive(true);

                // the products from /Info: one row per item, named by its code
                mgr.InitGashAPI();
                Assert.True(RunFrames(delegate { return list.transform.Find("A") != null; }));
                Transform row = list.transform.Find("A");
                Assert.Equal("Gold 100", row.Find("Name").GetComponent<UnityEngine.UI.Text>().text);
                Assert.Equal("30 TWD", row.Find("Prize").GetComponent<UnityEngine.UI.Text>().text);
                Assert.Equal("100 gold", row.Find("Description").GetComponent<UnityEngine.UI.Text>().text);
                Assert.Equal("A", api.GetResItemData()[0].Item);
                Assert.Contains(gash.Requests, r => r.StartsWith("/Info ") && r.Contains("\"Set_CPID\":\"C1\""));

                // a click on the row buys it (/ResBuy): unpaid, nothing opens, the box tells the failure and the screen closes
                Application.openedURLs.Clear();
                row.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.True(RunFrames(delegate { return closed == 1; }));
                Assert.Contains(gash.Requests, r => r.StartsWith("/ResBuy "));
                Assert.Empty(Application.openedURLs);
                Assert.StartsWith("Buy Item Fail = ", MsgBox.Instance.m_Content.text);

                // paid: the payment page opens, the box tells the success and the screen closes
                gash.PayNextBuyForTest();
                row.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.True(RunFrames(delegate { return closed == 2; }));
                Assert.Equal(new[] { "http://127.0.0.1:" + port + "/Paid" }, Application.openedURLs);
                Assert.StartsWith("Buy Item Success = ", MsgBox.Instance.m_Content.text);

                // a point card: no player name is refused at once; with one the unpaid card fails
                List<string> failed = new List<string>();
                api.Authority("PIN", new List<string> { "" }, null, m => failed.Add(m));
                Assert.Equal(new[] { "暱稱取得失敗" }, failed);
                api.Authority("PIN", new List<string> { "alice" }, null, m => failed.Add(m));
                Assert.True(RunFrames(delegate { return failed.Count == 2; }));
                Assert.Equal("unpaid_U", failed[1]);
            }
            finally
            {
                UnityEngine.Player.Reset();
                gash.Stop();
                System.Environment.SetEnvironmentVariable("GAMES_HOSTS", hosts);
            }
        }

        // frames until done() (at most about 5 s: the HTTP answers come from another thread)
        private static bool RunFrames(System.Func<bool> done)
        {
            for (int i = 0; i < 1000; i++)
            {
                UnityEngine.Player.Frame(0.02f);
                if (done())
                {
                    return true;
                }
                System.Threading.Thread.Sleep(5);
            }
            return false;
        }
    }
}

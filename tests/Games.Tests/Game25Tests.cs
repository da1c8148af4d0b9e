/*
 * Drives the redeem hub through its pages: treasure box, lucky bag, poker cards, flip card with
 * its batch mode, and serial number. Enter logs XMain in, adds none of the hub's items to the bag,
 * and builds the hub root inactive, with each manager pointing back to the hub and holding its
 * page prefab. It then activates the root and waits for the entry body; every prefab lives under
 * an inactive Prefabs object. Most tests open a page through its manager and first try an exchange
 * with nothing to spend, which must show a message. They then set a count, expect the request body
 * and answer with Receive on service 5000. Frames follows the wheel or the cards frame by frame
 * until the result.
 */
using System;
using System.Text;
using Game25;
using Public;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;
using static Games.Tests.TableScene;

namespace Games.Tests
{
    // Game25 redeem hub: the hub with its managers, page prefabs and sounds as the scene holds
    // them; its packets (first byte 25) go over the main service of the server stand-in, in a login session.
    public class Game25Tests : ServerTests
    {
        /// <summary>
        /// The hub under test, set by Enter.
        /// </summary>
        private Game25.Game25 m_Hub;
        /// <summary>
        /// The message box in which refusals and prize messages appear.
        /// </summary>
        private UIMsgBox m_Box;
        /// <summary>
        /// Inactive holder for every page, card and row prefab, so none of them wakes in the scene.
        /// </summary>
        private GameObject m_Prefabs;

        // XMain in a login session with the lobby, then the hub's scene; the hub has sent its entry {0,101,25}
        private void Enter(int money)
        {
            XMain main = StartXMain();
            m_Box = MessageBox();
            main.Login("player", "password", string.Empty);
            TableScene.Lobby(money);
            main.blackTexture = new Texture2D(2, 2);
            // the bag (static, as after a login) holds none of the hub's tickets and prizes
            foreach (int item in new[] { 50002, 50005, 50006, 50019, 50021 })
            {
                Lobby.ItemPanel.addItem(item, 0);
            }
            m_Prefabs = new GameObject("Prefabs");
            m_Prefabs.SetActive(false);

            GameObject root = new GameObject("Game25");
            // Kept inactive while the managers and prefabs are wired, so the hub wakes with all
            // its references set.
            root.SetActive(false);
            RentetiaIOStream io = root.AddComponent<RentetiaIOStream>();
            // Tagged 25, the first byte of every hub packet the tests send and expect.
            io.firstByte = 25;
            m_Hub = root.AddComponent<Game25.Game25>();
            m_Hub.m_NetIO = io;
            // Six sounds for the hub's sound manager.
            root.AddComponent<SoundManager>().AllSounds = Sounds(6);
            m_Hub.m_BoxMgr = Child(root, "BoxMgr").AddComponent<BoxMgr>();
            m_Hub.m_BoxMgr.root = m_Hub;
            // Each manager gets the hub as its root and a page prefab; after its button method
            // runs, the tests read the open page back from the manager.
            m_Hub.m_BoxMgr.BoxPagePrefab = RoulettePage<BoxPage>("BoxPage");
            m_Hub.m_FuDaiMgr = Child(root, "FuDaiMgr").AddComponent<FuDaiMgr>();
            m_Hub.m_FuDaiMgr.root = m_Hub;
            m_Hub.m_FuDaiMgr.FuDaiPagePrefab = RoulettePage<FuDaiPage>("FuDaiPage");
            m_Hub.m_TrumpTicketMgr = Child(root, "TrumpTicketMgr").AddComponent<TrumpTicketMgr>();
            m_Hub.m_TrumpTicketMgr.root = m_Hub;
            m_Hub.m_TrumpTicketMgr.trumpTicketPrefab = RoulettePage<TrumpTicketPage>("TrumpTicketPage");
            m_Hub.m_SerialNoMgr = Child(root, "SerialNoMgr").AddComponent<SerialNoMgr>();
            m_Hub.m_SerialNoMgr.root = m_Hub;
            GameObject serial = Child(m_Prefabs, "SerialNoPage");
            // The serial page's input child, read later through its UIInput.
            serial.AddComponent<SerialNoPage>().SerialNoInput = Child(serial, "Input");
            serial.GetComponent<SerialNoPage>().SerialNoInput.AddComponent<UIInput>();
            m_Hub.m_SerialNoMgr.SerialNoPagePrefab = serial;
            m_Hub.m_FlipCardMgr = Child(root, "FlipCardMgr").AddComponent<CFlipCardMgr>();
            m_Hub.m_FlipCardMgr.root = m_Hub;
            m_Hub.m_FlipCardMgr.FlipCardPagePrefab = FlipPage();
            root.SetActive(true);
            // Up to 3000 for the hub's entry body {0,101,25} to arrive.
            Assert.True(RunUntil(delegate { return Sent(0, 101, 25); }, 3000));
        }

        // a roulette page prefab: background with needle, the wheel with its 20 lights, the item list,
        // the exchange button and the count label, the item prefab
        private GameObject RoulettePage<T>(string name) where T : MonoBehaviour
        {
            GameObject go = Child(m_Prefabs, name);
            GameObject bg = Child(go, "BG");
            Child(bg, "blackBG").AddComponent<UITexture>();
            Child(bg, "needle");
            GameObject wheel = Child(go, "Roultte");
            GameObject lights = Child(wheel, "RoulettePanel");
            // Twenty lights named 0 to 19, all off; Lit finds the one the wheel turns on when it
            // stops.
            for (int i = 0; i < 20; i++)
            {
                Child(lights, i.ToString()).SetActive(false);
            }
            GameObject list = Child(go, "ItemList");
            GameObject exchange = Child(go, "ExchangeBtn");
            exchange.AddComponent<UIButton>();
            GameObject number = Child(go, "NumberLabel");
            number.AddComponent<UISprite>();
            Child(number, "Caption").AddComponent<UILabel>();
            GameObject item = Child(go, "Item");
            item.AddComponent<UISprite>();
            T page = go.AddComponent<T>();
            // The three page types name the same parts differently; each pair gives a field name
            // and the child path to assign to it.
            foreach (string[] field in new[] {
                new[] { "Roultte", "Roultte" }, new[] { "ItemList", "ItemList" },
                new[] { "BoxExchangeBtn", "ExchangeBtn" }, new[] { "FuDaiExchangeBtn", "ExchangeBtn" }, new[] { "exchangeBtn", "ExchangeBtn" },
                new[] { "BoxNumberLabel", "NumberLabel" }, new[] { "FuDaiNumberLabel", "NumberLabel" }, new[] { "numberLabel", "NumberLabel" },
                new[] { "BoxItemPrefab", "Item" }, new[] { "FuDaiItemPrefab", "Item" }, new[] { "itemPrefab", "Item" } })
            {
                // GetField finds only public fields, so names that T does not declare publicly are
                // skipped.
                if (typeof(T).GetField(field[0]) != null)
                {
                    Set(page, field[0], go.transform.Find(field[1]).gameObject);
                }
            }
            return go;
        }

        // the flip-card page prefab: ticket count, award text, buttons, card root and the card prefab
        // (CFlipCard with its sprite and frame), the batch-flip manager
        private GameObject FlipPage()
        {
            GameObject go = Child(m_Prefabs, "FlipCardPage");
            CFlipCardPage page = go.AddComponent<CFlipCardPage>();
            page.m_txtNumber = Child(go, "Number").AddComponent<UILabel>();
            // Starts at 0; after two tickets are added, the flip test expects the page to show 2
            // here.
            page.m_txtNumber.text = "0";
            page.m_txtAward = Child(go, "Award").AddComponent<UILabel>();
            page.m_btnExchange = Child(go, "BtnExchange").AddComponent<UIButton>();
            page.m_btnAutoExchange = Child(go, "BtnAutoExchange").AddComponent<UIButton>();
            page.m_AtlasFlipCard = Child(go, "AtlasFlipCard").AddComponent<UIAtlas>();
            page.m_AtlasCardItem = Child(go, "AtlasCardItem").AddComponent<UIAtlas>();
            page.m_goCardRoot = Child(go, "Cards");
            GameObject card = Child(m_Prefabs, "FlipCard");
            card.AddComponent<UIWidget>();
            // The flip test waits for this collider to be enabled before it clicks the card.
            card.AddComponent<BoxCollider>();
            CFlipCard flip = card.AddComponent<CFlipCard>();
            flip.m_Sprite = Child(card, "Sprite").AddComponent<UISprite>();
            flip.m_SpFrame = Child(card, "Frame").AddComponent<UISprite>();
            page.p_prefabFlipCardItem = card;
            page.m_FastFlipMgr = Child(go, "FastFlipMgr").AddComponent<CFastFlipMgr>();
            // Back-reference from the batch-flip manager to its page.
            page.m_FastFlipMgr.m_Mother = page;
            page.m_FastFlipMgr.m_prefabFastList = FastList(page.m_AtlasFlipCard);
            return go;
        }

        // the batch-flip list prefab: a horizontal slider list (5 rows a page) of CFastFlipCard rows, mask, buttons
        private GameObject FastList(UIAtlas atlas)
        {
            GameObject go = Child(m_Prefabs, "FastFlipList");
            CFastFlipList list = go.AddComponent<CFastFlipList>();
            GameObject sliderRoot = Child(go, "List");
            GameObject panelGo = Child(sliderRoot, "Panel");
            UIPanel panel = panelGo.AddComponent<UIPanel>();
            // A 600×200 panel, so five 120-wide rows (m_ItemPerPage × m_ItemSize) fill its width
            // exactly.
            panel.SetRect(0f, 0f, 600f, 200f);
            GameObject row = Child(m_Prefabs, "FastFlipRow");
            row.AddComponent<UISprite>();
            CFastFlipCard card = row.AddComponent<CFastFlipCard>();
            card.m_tmSpot = Child(row, "Spot").transform;
            card.m_picCard = Child(row, "Card").AddComponent<UISprite>();
            card.m_txtInfo = Child(row, "Info").AddComponent<UILabel>();
            card.p_atlasFlipCard = atlas;
            SliderPanelH slider = sliderRoot.AddComponent<SliderPanelH>();
            slider.m_Panel = panel;
            slider.m_ScrollView = panelGo.AddComponent<UIScrollView>();
            slider.m_Container = Child(panelGo, "Container").AddComponent<UIWidget>();
            slider.m_ItemPrefab = row;
            slider.m_ItemPerPage = 5;
            slider.m_ItemSize = 120;
            GameObject bar = Child(go, "Slider");
            slider.m_SliderBar = bar.AddComponent<UISlider>();
            slider.m_SliderBar.backgroundWidget = Child(bar, "Background").AddComponent<UIWidget>();
            sliderRoot.AddComponent<UIDragScrollView>();
            list.m_List = slider;
            // The mask, close and slider controls the list uses while its rows show.
            list.m_maskCollider = Child(go, "Mask").AddComponent<BoxCollider>();
            list.m_btnSlider = Child(go, "BtnSlider").AddComponent<UIButton>();
            list.m_btnClose = Child(go, "BtnClose").AddComponent<UIButton>();
            return go;
        }

        // the count prompt under the loading screen (woken, then hidden)
        private static UIInputMsgBox InputBox(GameObject loading)
        {
            GameObject go = Child(loading, "UIInputMsgBox");
            go.SetActive(false);
            UIInputMsgBox input = go.AddComponent<UIInputMsgBox>();
            input.m_Message = Child(go, "Message").AddComponent<UILabel>();
            input.m_MessageWidget = input.m_Message;
            input.m_BGWidget = go.AddComponent<UIWidget>();
            input.m_Input = Child(go, "Input").AddComponent<UIInput>();
            input.m_OkBtn = Button(go, "OkBtn");
            input.m_CancelBtn = Button(go, "CancelBtn");
            // Shown for one frame so its Awake and Start run, then hidden until the batch flip
            // asks for a count.
            go.SetActive(true);
            Player.Frame(0.03f);
            go.SetActive(false);
            return input;
        }

        // a body on the main service
        private bool Sent(params byte[] body)
        {
            // Exact match: the two base64 strings are equal only when length and every byte agree.
            return m_Server.ReceivedBodies(5000).Exists(b => Convert.ToBase64String(b) == Convert.ToBase64String(body));
        }

        // frames (no wall-clock wait) until done, at most count
        private static bool Frames(Func<bool> done, int count)
        {
            // Each step plays one 1/30 s frame before checking, so even a condition already true
            // costs one frame; false after count frames.
            for (int i = 0; i < count; i++)
            {
                Player.Frame(1f / 30f);
                if (done())
                {
                    return true;
                }
            }
            return false;
        }

        // the hub's packet from the server, handed to the hub's 0.1 s routing
        private void Receive(params byte[] body)
        {
            m_Server.Send(5000, body);
        }

        [Fact]
        public void Hub_InfoPacketRouted_BackClosesTheOpenPageFirst_ThenLeavesForTheLobby()
        {
            Enter(1000);
            // After 25 and 1, two big-endian counts: 0,3 gives 3 lucky bags and 0,5 gives 5 boxes.
            Receive(25, 1, 0, 3, 0, 5);
            Assert.True(RunUntil(delegate { return m_Hub.m_BoxMgr.BoxNumber == 5; }, 3000));
            Assert.Equal(3, m_Hub.m_FuDaiMgr.FuDaiNumber);

            // back with the serial page open closes it, the hub stays
            m_Hub.m_SerialNoMgr.OnClickSerialNoBtn();
            Assert.NotNull(m_Hub.m_SerialNoMgr.m_SerialNoPage);
            // With a page open, back only closes it; no leave body {0,100,25} is sent.
            m_Hub.onClickBack();
            Player.Frame(0.03f);
            Assert.True(m_Hub.m_SerialNoMgr.m_SerialNoPage == null);
            Assert.False(Sent(0, 100, 25));

            // Second back: the scene to load becomes Lobby, and the leave body must follow.
            m_Hub.onClickBack();
            Assert.Equal("Lobby", XMain._currentLoadSceneName);
            Assert.True(RunUntil(delegate { return Sent(0, 100, 25); }, 3000));
        }

        [Fact]
        public void TreasureBox_NoBoxRefused_ExchangeSpinsToThePrizeAndAddsIt()
        {
            Enter(1000);
            m_Hub.m_BoxMgr.OnClickBoxBtn();
            BoxPage page = m_Hub.m_BoxMgr.m_BoxPage;
            Player.Frame(0.03f);
            // no box: message 125001, nothing sent
            page.OnClickBoxExchange();
            Assert.True(UIMsgBox.IsShow());
            Assert.Equal("You have no treasure boxes.", m_Box.m_Message.text);
            Assert.False(Sent(25, 10));
            // Dismissed so the next message check starts with the box hidden.
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);

            // The count is set directly, as the info packet would set it.
            m_Hub.m_BoxMgr.BoxNumber = 5;
            page.OnClickBoxExchange();
            Assert.True(RunUntil(delegate { return Sent(25, 10); }, 3000));
            // 4 boxes left, prize item 50002, one of it
            Receive(25, 10, 0, 0, 4, 195, 82, 0, 0, 1);
            // Slot 19 filled means all 20 wheel slots have been laid out.
            Assert.True(RunUntil(delegate { return page.BoxItem[19] != null; }, 3000));
            string prize = Lobby.ItemInfo.getItemInfo(50002).code;
            Assert.Contains(page.BoxItem, item => item.GetComponent<UISprite>().spriteName == prize);
            // The boxes left are stored in the bag as item 50006.
            Assert.Equal(4, Lobby.ItemPanel.getItemNumber(50006));

            // the wheel stops on a prize slot and lights it, then the prize message
            Assert.True(Frames(delegate { return page.PrizeItem != null && page.Roultte.transform.Find("RoulettePanel/" + page.PrizeItem.name).gameObject.activeSelf; }, 1500));
            Assert.Equal(prize, page.PrizeItem.GetComponent<UISprite>().spriteName);
            // Read before OK, since the prize reaches the bag only when the message is dismissed.
            int before = Lobby.ItemPanel.getItemNumber(50002);
            Assert.True(Frames(delegate { return UIMsgBox.IsShow(); }, 60));
            Assert.Equal("You won:\nCollector card", m_Box.m_Message.text);
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            Assert.Equal(before + 1, Lobby.ItemPanel.getItemNumber(50002));
        }

        // the index of the lit wheel slot (the stop), or -1
        private static int Lit(GameObject wheel)
        {
            Transform lights = wheel.transform.Find("RoulettePanel");
            for (int i = 0; i < 20; i++)
            {
                if (lights.Find(i.ToString()).gameObject.activeSelf)
                {
                    return i;
                }
            }
            return -1;
        }

        [Fact]
        public void LuckyBag_NoBagRefused_WheelStopsOnTheStarCoinsAndPaysThem()
        {
            Enter(1000);
            m_Hub.m_FuDaiMgr.OnClickFuDaiBtn();
            FuDaiPage page = m_Hub.m_FuDaiMgr.m_FuDaiPage;
            Player.Frame(0.03f);
            page.OnClickFuDaiExchange();
            Assert.True(UIMsgBox.IsShow());
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);

            // The count is set directly, as the info packet would set it.
            m_Hub.m_FuDaiMgr.FuDaiNumber = 3;
            page.OnClickFuDaiExchange();
            Assert.True(RunUntil(delegate { return Sent(25, 20); }, 3000));
            // prize kind 3 (10 000 star coins), 2 bags left
            Receive(25, 20, 3, 0, 0, 2, 0, 0, 39, 16);
            Assert.True(RunUntil(delegate { return page.FuDaiItem[19] != null; }, 3000));
            // The bags left are stored in the bag as item 50005.
            Assert.Equal(2, Lobby.ItemPanel.getItemNumber(50005));
            Assert.True(Frames(delegate { return Lit(page.Roultte) >= 0; }, 1500));
            Assert.Equal("rentetia10000", page.FuDaiItem[Lit(page.Roultte)].GetComponent<UISprite>().spriteName);
            Assert.True(Frames(delegate { return UIMsgBox.IsShow(); }, 60));
            Assert.EndsWith("10000", m_Box.m_Message.text);
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            // Money is paid on OK: 1000 + 10000 = 11000.
            Assert.Equal(11000, global::Lobby.BasicInfo.Money);
        }

        [Fact]
        public void PokerCards_NoCardRefused_WheelOfTwentyCardsStopsOnThePrizeCard()
        {
            Enter(1000);
            Player.Frame(0.03f);
            m_Hub.m_TrumpTicketMgr.OnClickTrumpTicketBtn();
            TrumpTicketPage page = m_Hub.m_TrumpTicketMgr.trumpTicketPage;
            Player.Frame(0.03f);
            page.OnBtnExchangeClick();
            Assert.True(UIMsgBox.IsShow());
            // Refused without a card: no body {25,21} is sent.
            Assert.False(Sent(25, 21));

            m_Hub.m_TrumpTicketMgr.cardAmount = 2;
            page.OnBtnExchangeClick();
            Assert.True(RunUntil(delegate { return Sent(25, 21); }, 3000));
            // 1 card left, prize card 60005 ("z5")
            Receive(25, 21, 0, 1, 234, 101);
            Assert.True(RunUntil(delegate { return page.trumpTicketItem[19] != null; }, 3000));
            Assert.Equal(1, m_Hub.m_TrumpTicketMgr.cardAmount);
            Assert.Contains(page.trumpTicketItem, item => item.GetComponent<UISprite>().spriteName == "z5");
            // All 20 slots must show different cards, and one of them is z5.
            Assert.Equal(20, new System.Collections.Generic.HashSet<string>(Array.ConvertAll(page.trumpTicketItem, item => item.GetComponent<UISprite>().spriteName)).Count);
            Assert.True(Frames(delegate { return Lit(page.Roultte) >= 0; }, 1500));
            Assert.Equal("z5", page.trumpTicketItem[Lit(page.Roultte)].GetComponent<UISprite>().spriteName);
        }

        [Fact]
        public void FlipCard_NoTicketRefused_PickedCardShowsThePrize_RestFlipToTheAwards()
        {
            Enter(1000);
            Player.Frame(0.03f);
            m_Hub.m_FlipCardMgr.OnClickFlipBtn();
            CFlipCardPage page = m_Hub.m_FlipCardMgr.m_FlipCardPage;
            Player.Frame(0.03f);
            // no ticket: message 294, nothing sent
            page.OnBtnExchangeClick();
            Assert.True(UIMsgBox.IsShow());
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            // Closed before the tickets are added, so the reopened page reads the new count.
            page.OnClickBack();
            Player.Frame(0.03f);

            // Two tickets of item 50019; the reopened page must show 2 and lay out 36 cards.
            Lobby.ItemPanel.addItem(50019, 2);
            m_Hub.m_FlipCardMgr.OnClickFlipBtn();
            page = m_Hub.m_FlipCardMgr.m_FlipCardPage;
            Player.Frame(0.03f);
            Assert.Equal(36, page.m_goCardRoot.transform.childCount);
            Assert.Equal("2", page.m_txtNumber.text);
            page.OnBtnExchangeClick();
            Assert.True(RunUntil(delegate { return Sent(25, 12); }, 3000));

            // result 1: target card 60005, two awards 500 and 1000 for the other cards
            Receive(25, 12, 1, 0, 0, 234, 101, 2, 0, 0, 1, 244, 0, 0, 3, 232);
            Assert.True(RunUntil(delegate { return page.m_txtNumber.text == "1"; }, 3000));
            // The card named 5 is picked; its collider turns on only once the cards are ready, so
            // the test waits for that.
            CFlipCard picked = page.m_goCardRoot.transform.Find("5").GetComponent<CFlipCard>();
            Assert.True(Frames(delegate { return picked.GetComponent<BoxCollider>().enabled; }, 200));
            UICamera.Notify(picked.gameObject, "OnClick", null);
            // The picked card must take the prize sprite from the card-item atlas, with its frame
            // fully shown.
            Assert.True(Frames(delegate { return picked.m_Sprite.spriteName == "z5"; }, 60));
            Assert.Equal(page.m_AtlasCardItem, picked.m_Sprite.atlas);
            Assert.Equal(1f, picked.m_SpFrame.alpha);

            // the others flip after a second: two show the awards, the rest 0; then the end {25,13}
            Assert.True(RunUntil(delegate { return Sent(25, 13); }, 5000));
            int shown500 = 0, shown1000 = 0, shown0 = 0;
            foreach (CFlipCard card in page.m_goCardRoot.GetComponentsInChildren<CFlipCard>())
            {
                string name = card.m_Sprite.spriteName;
                shown500 += name == "500" ? 1 : 0;
                shown1000 += name == "1000" ? 1 : 0;
                shown0 += name == "0" ? 1 : 0;
            }
            // The 35 other cards show one 500, one 1000 and 33 zeros; the picked card shows z5 and
            // counts in none.
            Assert.Equal(new[] { 1, 1, 33 }, new[] { shown500, shown1000, shown0 });
        }

        [Fact]
        public void BatchFlip_CountOverTheTicketsRefused_ListRowsFadeInThenClose()
        {
            Enter(1000);
            XMain._currentLoadSceneName = "Game25";
            // The count prompt hangs under the message box's parent.
            UIInputMsgBox input = InputBox(m_Box.transform.parent.gameObject);
            Lobby.ItemPanel.addItem(50019, 3);
            Player.Frame(0.03f);
            m_Hub.m_FlipCardMgr.OnClickFlipBtn();
            CFlipCardPage page = m_Hub.m_FlipCardMgr.m_FlipCardPage;
            Player.Frame(0.03f);

            // 9 with 3 tickets: refused, the page is back to its first game
            page.OnBtnAutoExchangeClick();
            Assert.True(input.gameObject.activeSelf);
            // 9 exceeds the 3 tickets held, so a message shows and auto-exchange stays enabled.
            input.m_Input.value = "9";
            UICamera.Notify(input.m_OkBtn.gameObject, "OnClick", null);
            Assert.True(UIMsgBox.IsShow());
            UICamera.Notify(m_Box.m_OnlyOkBtn.gameObject, "OnClick", null);
            Assert.True(page.m_btnAutoExchange.isEnabled);

            page.OnBtnAutoExchangeClick();
            input.m_Input.value = "2";
            UICamera.Notify(input.m_OkBtn.gameObject, "OnClick", null);
            // 0x19, 0x0C is 25, 12; the count 2 follows as 0,0,2.
            Assert.True(RunUntil(delegate { return Sent(0x19, 0x0C, 0, 0, 2); }, 3000));
            // result 2: nothing x1 and 500 star coins x1
            Receive(25, 12, 2, 0, 0, 1, 244, 0, 1, 0, 0, 0, 0, 0, 1);
            Assert.True(RunUntil(delegate { return page.m_FastFlipMgr.m_List != null; }, 3000));
            CFastFlipList list = page.m_FastFlipMgr.m_List;
            // The first row's card id must be 0.
            Assert.Equal(0, page.m_FastFlipMgr.m_listCardInfo[0].iCardID);
            // the rows fade in one by one, then the close button is enabled
            Player.Frame(0.03f);
            // Rows fade in one at a time, and close stays off until they are in, within 100
            // frames.
            Assert.False(list.m_btnClose.isEnabled);
            System.Collections.Generic.List<string> rows = new System.Collections.Generic.List<string>();
            Assert.True(Frames(delegate { return list.m_btnClose.isEnabled; }, 100));
            // Ten more frames so every row's alpha has settled before it is read.
            Frames(delegate { return false; }, 10);
            foreach (CFastFlipCard row in list.m_List.m_Container.GetComponentsInChildren<CFastFlipCard>())
            {
                // Each entry is text|alpha, so |1 means that row has fully faded in.
                rows.Add(row.m_txtInfo.text + "|" + row.m_txtInfo.alpha);
            }
            Assert.Contains("銘謝惠顧\n x1|1", rows);
            Assert.Contains("星幣獎\n5百 x1|1", rows);

            UICamera.Notify(list.m_btnClose.gameObject, "OnClick", null);
            Player.Frame(0.03f);
            // Closing drops the list and re-enables auto-exchange.
            Assert.True(page.m_FastFlipMgr.m_List == null);
            Assert.True(page.m_btnAutoExchange.isEnabled);
        }

        [Fact]
        public void SerialNumber_EmptyAndShortRefused_SixteenCharsSentAsUtf16_ReplyShown()
        {
            Enter(1000);
            m_Hub.m_SerialNoMgr.OnClickSerialNoBtn();
            SerialNoPage page = m_Hub.m_SerialNoMgr.m_SerialNoPage;
            UIInput input = page.SerialNoInput.GetComponent<UIInput>();
            // Empty input must show a message.
            page.OnClickSerialNoOK();
            Assert.True(UIMsgBox.IsShow());
            input.value = "ABCD1234";
            // 8 characters are refused, and the page stays open.
            page.OnClickSerialNoOK();
            Player.Frame(0.03f);
            Assert.NotNull(m_Hub.m_SerialNoMgr.m_SerialNoPage);

            input.value = "ABCDEFGH12345678";
            // 16 characters close the page, and the code is sent.
            page.OnClickSerialNoOK();
            Player.Frame(0.03f);
            Assert.True(m_Hub.m_SerialNoMgr.m_SerialNoPage == null);
            // 2 head bytes plus 16 UTF-16 little-endian characters at 2 bytes each make 34.
            byte[] expected = new byte[34];
            expected[0] = 25;
            expected[1] = 11;
            Encoding.Unicode.GetBytes("ABCDEFGH12345678").CopyTo(expected, 2);
            // Exact match of all 34 bytes on the main service.
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(5000).Exists(b => Convert.ToBase64String(b) == Convert.ToBase64String(expected)); }, 3000));
        }
    }
}

/*
 * Runs the Google Play billing session behind the point store. After ConnectToGooglePlayIPC
 * initializes OpenIAB, the billing callbacks subscribed in Awake query the inventory for the SKUs
 * read in Start, build one UI row per product, and start a purchase when a row is clicked. Each
 * purchase, including unconsumed ones found in the inventory, goes to the server one at a time:
 * m_NowWaitForAddPointPurchase holds the one in flight and m_TotalWaitForAddPointPurchase queues
 * the rest. The server's answer arrives through AppIAPMgr, which calls
 * RequestGooglePlayConsumeProduct, and a successful consume clears the in-flight purchase so
 * Update can send the next one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OnePF;

namespace Game02
{
    /// <summary>
    /// Data for one product row, filled from SkuDetails in SetAllProductItems; ID is the SKU.
    /// </summary>
    public class GooglePlayItemData
    {
        public string Title;
        public string ID;
        public string Price;
        public string Description;
    }

    public class GooglePlayPage : MonoBehaviour
    {
        // Add Item <---
        private const float AddItemAniTime = 0.2f;
        // Add Item --->

        // 主接口.
        public Game02 m_Root;

        // Add Item<---
        // 做動畫用
        private int m_NowAddItemIndex;
        /// <summary>
        /// When this is set, Update adds rows one by one every AddItemAniTime seconds instead of
        /// CreateAllProductItems adding them all at once. m_ElapseTime accumulates frame time
        /// between additions.
        /// </summary>
        private bool m_bUseAddSingleItemAni;
        private float m_ElapseTime;
        // Add Item --->

        public UISprite m_BG;

        // Item  Prefabe
        public GameObject m_GoogleIAPItemPrefab;

        // 用來 Reposition 的 Grid
        public UIGrid m_grid;

        // 目前所有舊點數
        private List<Purchase> m_TotalWaitForAddPointPurchase = new List<Purchase>();

        // 這次所有可用的產品
        List<GooglePlayItemData> m_AllProductList = new List<GooglePlayItemData>();

        // 目前送到大廳去的請求
        private string[] m_SkuList;

        // 目前要增加的 Purchase
        private Purchase m_NowWaitForAddPointPurchase;

        /// <summary>
        /// The handlers go on static OpenIABEventManager events, so each one is removed again in
        /// OnDestroy. Otherwise the static events would keep calling into a destroyed page.
        /// </summary>
        void Awake()
        {
            // Listen to all events for illustration purposes
            OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
            OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
            OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
        }

        void Start()
        {
            m_NowWaitForAddPointPurchase = null;
            m_TotalWaitForAddPointPurchase.Clear();

            // 取出商品清單
            int ItemSystemMsgIndex = CDispatcherManager.forceTestServer ? (int)Public.ClientSystemMessage.GooglePlayIAPItemTest : (int)Public.ClientSystemMessage.GooglePlayIAPItem;
            // Chooses which system message holds the comma-separated SKU list. It is the test list
            // when CDispatcherManager.forceTestServer is set and the normal list otherwise, and
            // GooglePlayIAPResult overrides both for any languageCode of 1 or more. The SKU order
            // later sets the order of the product rows.
            if (Utility.RentetiaUtility.languageCode >= 1) ItemSystemMsgIndex = (int)Public.ClientSystemMessage.GooglePlayIAPResult;
            string Item700Msg = Utility.RentetiaUtility.GetSystemMsg(ItemSystemMsgIndex);
            // For example, a message "p_100,p_500" gives the two SKUs "p_100" and "p_500"; spaces
            // are not trimmed.
            m_SkuList = Item700Msg.Split(',');
            // With languageCode 18 AppIAPMgr parents this page under page root 0 of
            // JSNewGame02Mgr. Here its own background, titles and tip are hidden, the panel depths
            // are set to 21 and 22, and the scroll view is moved up by 146 with a matching clip
            // offset of -146.
            if (Utility.RentetiaUtility.languageCode == 18)
            {
                gameObject.transform.localPosition = new Vector2(0, -22f);

                GameObject BG = gameObject.transform.Find("BG").gameObject;
                BG.SetActive(false);

                GameObject Title = gameObject.transform.Find("Title").gameObject;
                Title.SetActive(false);

                GameObject GoogleIAPPage_Title = gameObject.transform.Find("GoogleIAPPage_Title").gameObject;
                GoogleIAPPage_Title.SetActive(false);

                GameObject GoogleIAPPage_Tip = gameObject.transform.Find("GoogleIAPPage_Tip").gameObject;
                GoogleIAPPage_Tip.SetActive(false);

                UIPanel panel = gameObject.GetComponent<UIPanel>();
                panel.depth = 21;

                GameObject ScrollView = gameObject.transform.Find("Scroll View").gameObject;
                ScrollView.transform.localPosition = new Vector2(0, 146f);
                UIPanel panel1 = ScrollView.GetComponent<UIPanel>();
                panel1.clipOffset = new Vector2(0, -146);
                panel1.depth = 22;
            }
        }

        void OnDestroy()
        {
            OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
            OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
            OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
            OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
            OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
            OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
            OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
            OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

            // 解除 table 連線
            OpenIAB.unbindService();
        }

        /// <summary>
        /// AppIAPMgr calls this once the page is open. The outcome comes back later as
        /// billingSupportedEvent or billingNotSupportedEvent.
        /// </summary>
        public void ConnectToGooglePlayIPC()
        {
            var options = new Options();
            options.verifyMode = OptionsVerifyMode.VERIFY_SKIP; // We do not have any server to verify so we should skip it

            options.storeKeys = new Dictionary<string, string> { { OpenIAB_Android.STORE_GOOGLE, string.Empty } };

            OpenIAB.init(options);
        }

        /// <summary>
        /// Two jobs run each frame. With the row animation on, one row is added per 0.2 s until
        /// every product is shown, so five products finish after about one second. Then, when no
        /// purchase is in flight and the queue is not empty, the oldest queued purchase is sent to
        /// the server. This happens only while no loading indicator is up or XMain.isDestroy is
        /// set, so one request is answered before the next goes out.
        /// </summary>
        void Update()
        {
            // Add Item<---
            if (m_bUseAddSingleItemAni && m_NowAddItemIndex < m_AllProductList.Count)
            {
                m_ElapseTime += Time.deltaTime;
                if (m_ElapseTime >= AddItemAniTime)
                {
                    AddSingleProductItem(m_NowAddItemIndex);
                    m_NowAddItemIndex++;
                    m_ElapseTime = 0;
                }
            }
            // Add Item --->

            // 如果有淘汰的點數,通知server,並做確認
            if (null == m_NowWaitForAddPointPurchase && m_TotalWaitForAddPointPurchase.Count > 0)
            {
                if (true == XMain.isDestroy || false == XMain.instance.isLoadingShowing())
                {
                    m_NowWaitForAddPointPurchase = m_TotalWaitForAddPointPurchase[0];
                    // Taking from index 0 makes the queue first-in, first-out.
                    m_TotalWaitForAddPointPurchase.RemoveAt(0);

                    // 沒有 Loading 時才需要去問 Server
                    RequestServerToAddPoint(ref m_NowWaitForAddPointPurchase);
                }
            }
        }

        // 正常成功 Init In-Apps
        void billingSupportedEvent()
        {
            // The page is activated once billing works, and the loading started by AppIAPMgr's
            // request is removed here.
            gameObject.SetActive(true);

            XMain.instance.DestroyLoading();

            // 然後請求取得帳戶上的商品資訊
            OpenIAB.queryInventory(m_SkuList);
        }

        /// <summary>
        /// When OpenIAB's error text is not empty, it is appended to the localized
        /// no-Google-account message.
        /// </summary>
        void billingNotSupportedEvent(string error)
        {
            XMain.instance.DestroyLoading();

            //不能使用點數儲值
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.IAPPayErrorNoGoogleAccount) + (string.IsNullOrEmpty(error) ? string.Empty : error), null);
        }

        // 第一次取出所有產品清單放到 List 裡
        void queryInventorySucceededEvent(Inventory inventory)
        {
            // 服務端只需要知道 Сonsumed 成功後就會取得所有舊點數和新點數
            // 客戶端只要知道所有舊點數就可以了,並以此和Server核對
            // 所以不用去顯示兩次商品清單
            m_TotalWaitForAddPointPurchase = inventory.GetAllPurchases();

            // 取出所有商品清單放進 List 裡
            if (m_AllProductList.Count == 0)
            {
                // The pending queue was just replaced by every purchase the inventory still holds,
                // and Update sends these to the server one by one. Rows are built only while the
                // product list is empty, so a later query adds no duplicate rows.
                SetAllProductItems(inventory);

                // Add Item<---
                if (!m_bUseAddSingleItemAni)
                {
                    CreateAllProductItems();
                }
                // ADd Item--->
            }
        }

        void queryInventoryFailedEvent(string error)
        {
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.GooglePlayIAPList));
        }

        // 使用者購買成功
        void purchaseSucceededEvent(Purchase purchase)
        {
            // 先將購物簽收記錄在 local 避免被駭
            RecGooglePlayTradeLocalData(purchase);

            // 先檢查是否有做中的意思,有點慢就跳過
            if (null == m_NowWaitForAddPointPurchase)
            {
                // A new purchase is sent at once only when none is in flight; otherwise it joins
                // the queue that Update drains. In both cases the receipt has already been
                // recorded locally.
                m_NowWaitForAddPointPurchase = purchase;
                // 沒有點數在等來處理時,才向 Server 增加點數
                RequestServerToAddPoint(ref purchase);
            }
            else m_TotalWaitForAddPointPurchase.Add(purchase);
        }

        // 使用者購買失敗
        void purchaseFailedEvent(string error)
        {
            //顯示購買失敗
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.IAPBeginPurchase));
        }

        // 刪除舊的購買點數記錄管道,並確認有無刪除成功
        void consumePurchaseSucceededEvent(Purchase purchase)
        {
            // 先將現在正在使用的先刪掉                
            if (purchase.OrderId.Equals(m_NowWaitForAddPointPurchase.OrderId))
            {
                // Only a consume of the in-flight purchase, matched by OrderId, frees the slot for
                // Update. The receipt file is deleted after any successful consume.
                m_NowWaitForAddPointPurchase = null;
            }

            if (Debug.isDebugBuild)
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.FileIsNotClear));

            // 表示 Server 成功存進DB,所以要刪掉存起來的私有資料,下次再存
            StorePointMgr.delReceiptFile();
        }

        // 刪除舊的購買點數記錄管道
        void consumePurchaseFailedEvent(string error)
        {
            if (Debug.isDebugBuild)
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.IAPPayErrorNoPlayerName));
        }

        // 向 Server 去確認有結帳成功,可以給點喔!
        private void RequestServerToAddPoint(ref Purchase TempPurchase)
        {
            // Google 傳過來的 OriginalJson\SignatureInfo 是Base64代碼處理過的字串
            byte[] GoogleInfo = System.Text.Encoding.UTF8.GetBytes(TempPurchase.OriginalJson);
            // OriginalJson is sent as its UTF-8 bytes, while the Base64 signature is first decoded
            // to raw bytes. If the signature is not valid Base64, an error is shown, the page is
            // closed through AppIAPMgr, and nothing is sent.
            byte[] SignatureInfo;
            try
            {
                SignatureInfo = Convert.FromBase64String(TempPurchase.Signature);
            }
            catch
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.IAPPayErrorNoPlayerName));
                HideSelf();
                return;
            }

            RequestPoint(ref GoogleInfo, ref SignatureInfo);
        }

        /// <summary>
        /// Packet layout is {2, RequestPointForIAPB}, a length field for the JSON, the JSON bytes,
        /// then a length field and the signature bytes. For example, a 300-byte JSON and a 256-byte
        /// signature are each preceded by inttoUShortBytes of 300 and 256.
        /// </summary>
        private void RequestPoint(ref byte[] GoogleInfo, ref byte[] SignatureInfo)
        {
            // 封包切 <# + Function ID>
            byte[] PacketCmd = { 2, (byte)Request.RequestPointForIAPB };

            // 加入上 Google Info 長度和 Google Info
            PacketCmd = Communication.ServiceHardSocket.mergeArray(PacketCmd, Communication.ServiceHardSocket.inttoUShortBytes(GoogleInfo.Length));
            PacketCmd = Communication.ServiceHardSocket.mergeArray(PacketCmd, GoogleInfo);

            // 加入上 Signature Info 長度和 Signature Info
            PacketCmd = Communication.ServiceHardSocket.mergeArray(PacketCmd, Communication.ServiceHardSocket.inttoUShortBytes(SignatureInfo.Length));
            PacketCmd = Communication.ServiceHardSocket.mergeArray(PacketCmd, SignatureInfo);

            // The loading indicator is shown only if send reports success. It also holds back
            // Update's queue until the server's reply removes it.
            if (XMain.instance.send(PacketCmd))
                XMain.instance.ShowLoading(true, 10, true);
        }

        // 使用者購買前按下購買的物件,並把他加入 Listen Delegate
        public void OnBuyClick(GameObject Sender)
        {
            // AddSingleProductItem set the button's name to the product ID, so Sender.name is the
            // SKU to buy.
            if (null == Sender) return;

            // 實際消費則是透過 SendMessage()
            DicedeToBuy(Sender.name);
        }

        // 使用者購買
        private void DicedeToBuy(string ProductID)
        {
            if (null == m_Root) return;

            // 先檢查商品清單的道具名稱是否為空, 如果為空, google 身分在哪裡??
            string GoogleAccount = m_Root.GetGoogleAccount();
            // The Google account is passed to OpenIAB.purchaseProduct as the developer payload.
            // With no account, or no root, nothing is bought.
            if (string.IsNullOrEmpty(GoogleAccount))
            {
                // 取出錯誤訊息
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.LoginByGoogleFail));
                return;
            }

            OpenIAB.purchaseProduct(ProductID, GoogleAccount);
        }

        /// <summary>
        /// AppIAPMgr calls this after the server answers with result 1 or 2. It does nothing when
        /// no purchase is in flight, and success arrives as consumePurchaseSucceededEvent.
        /// </summary>
        public void RequestGooglePlayConsumeProduct()
        {
            // Request 給點
            // 成功後會收到 OnRecedicePoint
            if (null != m_NowWaitForAddPointPurchase)
                OpenIAB.consumeProduct(m_NowWaitForAddPointPurchase);
        }

        private void SetAllProductItems(Inventory invetory)
        {
            // 套用 Sku 清單順序排列
            foreach (var it in m_SkuList)
            {
                // SKUs without details in the inventory are skipped, so the list keeps the order
                // of m_SkuList minus the unknown ones.
                SkuDetails itemDetail = invetory.GetSkuDetails(it);

                if (null != itemDetail)
                {
                    GooglePlayItemData Item = new GooglePlayItemData();
                    Item.ID = itemDetail.Sku;
                    Item.Title = itemDetail.Title;
                    Item.Price = itemDetail.Price;
                    Item.Description = itemDetail.Description;

                    m_AllProductList.Add(Item);
                }
            }
        }

        // 每次有新增排列時,把以有的往上搬
        private void AdjustItemPos(GameObject ItemObj)
        {
            if (m_NowAddItemIndex <= 0) return;

            // 表示不是增加第一個,需搬移前一個
            foreach (Transform ItemPrefabeTransform in gameObject.transform)
            {
                // 搬移的 Item 也需是本地端必在可點清單中才可搬
                for (int k = 0; k < m_AllProductList.Count; k++)
                {
                    if (ItemPrefabeTransform.name.Equals(m_AllProductList[k].Title))
                    {
                        // 將自己位置也往上移
                        Vector3 MovePos = ItemPrefabeTransform.localPosition;
                        MovePos.y = MovePos.y + 35.0f;
                        ItemPrefabeTransform.localPosition = MovePos;
                        break;
                    }
                }
            }

            // 多少個Item * 上移格數
            ItemObj.transform.localPosition = new Vector3(0, m_NowAddItemIndex * -35.0f, 0);
        }

        private void AddSingleProductItem(int Index)
        {
            // 把本地端產品清單轉得一個一個塞到 Scroll View 裡
            if (Index < m_AllProductList.Count)
            {
                // 重新塞到 Scroll View 裡
                GameObject PtPlayGO = (GameObject)Instantiate(m_GoogleIAPItemPrefab);
                PtPlayGO.transform.parent = m_grid.transform;
                PtPlayGO.name = m_AllProductList[Index].Title;

                //取得上線資料顯示數值
                string[] TempIAPTitle = m_AllProductList[Index].ID.Split('_');
                // The row is renamed from the number after the first underscore in the ID,
                // zero-padded to eight digits, so ID "pt_700" becomes "00000700". IDs without an
                // underscore, or with a non-numeric second part, keep the product title as the
                // name.
                if (TempIAPTitle.Length >= 2)
                {
                    int Value = 0;
                    if (int.TryParse(TempIAPTitle[1], out Value))
                    {
                        PtPlayGO.name = string.Format("{0:D8}", Value);
                    }
                }

                PtPlayGO.transform.localPosition = new Vector3(0, 0, 0);
                PtPlayGO.transform.localScale = new Vector3(1, 1, 1);

                // 買下時的 Tag 及買下點數增加時的 Tag
                UIButton ButtonGOComponment = PtPlayGO.GetComponentInChildren<UIButton>();
                // The button is named with the product ID, which OnBuyClick reads back as the SKU,
                // and its click goes to OnBuyClick.
                if (null != ButtonGOComponment)
                {
                    // 在輸入名稱做 Tag
                    ButtonGOComponment.name = m_AllProductList[Index].ID;

                    // 還沒有物件 Listen
                    ButtonGOComponment.gameObject.AddComponent<UIEventListener>();

                    // 把既有物件加入 Listen tag
                    UIEventListener.Get(ButtonGOComponment.gameObject).onClick = this.OnBuyClick;
                }

                // 改 UI描述
                UILabel mLabel = PtPlayGO.gameObject.transform.FindChild("ItemDescript").GetComponent<UILabel>();
                if (null != mLabel)
                {
                    mLabel.text = m_AllProductList[Index].Description;
                }

                // 顯示 UI
                m_grid.repositionNow = true;
            }
        }

        private void CreateAllProductItems()
        {
            //======= 把本地端閏充的產品清單瞬間轉換成產品 UI =================	
            for (int i = 0; i < m_AllProductList.Count; i++)
            {
                AddSingleProductItem(i);
            }
        }

        /// <summary>
        /// Closing goes through AppIAPMgr.closeGooglePlayPage so that its m_GooglePage reference is
        /// updated too.
        /// </summary>
        public void HideSelf()
        {
            if (null == m_Root) return;
            if (null == m_Root.m_AppIAPMgr) return;
            m_Root.m_AppIAPMgr.closeGooglePlayPage();
        }

        // 把本次的請求單據存在 local , 以便到 server 回覆增加點數時比較用
        private void RecGooglePlayTradeLocalData(Purchase purchase)
        {
            // With no player name no receipt is written. Otherwise the text "name,signature" is
            // stored under a document file name built from the player name, and PlayerPrefs.Save
            // is called afterwards.
            if (string.IsNullOrEmpty(Lobby.BasicInfo.playerName))
            {
                return;
            }

            // 記錄到 bin 檔裡
            string filePath = Utility.RentetiaUtility.GetDocFileName(Lobby.BasicInfo.playerName + ".receipt");

            Utility.RentetiaUtility.EscapeURLSetString(filePath, Lobby.BasicInfo.playerName + "," + purchase.Signature);

            PlayerPrefs.Save();
        }
    }
}

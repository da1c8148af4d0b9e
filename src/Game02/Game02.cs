/*
 * Runs the bank scene. Awake decides which purchase manager is shown and registers this component
 * with the lobby. Start sends the entry packets and then polls the IO stream every 0.1 s in
 * GraphicUpdate. GraphicUpdate routes each packet by its second byte either to a handler here or
 * to one of the sub-managers (exchange point, reward money, security box, monthly payment,
 * transaction, store point, app purchase). Lottery packets 80 and 81 share one queue: the first is
 * held in m_TempByteArray, later ones wait in m_BufferData, and ContinueRouttle plays the next
 * one. A second class lays out the payment-type buttons of the store-point selection page.
 */
using UnityEngine;
using System.Collections.Generic;
using Communication;
using Lobby;
using Utility;
using Public;
using System.Collections;
using System.Text;

namespace Game02
{
    public class Game02 : MonoBehaviour
    {
        public UIAtlas AltasCardIcons;
        //----------------------------------------------------
        // 面版
        public GameObject panelBank;
        public SystemLabel panelBankTitle;
        //----------------------------------------------------
        // Prefab
        public BoxCollider m_MaskCollider;
        public AppIAPMgr m_AppIAPMgr = null;
        public TransactionMgr m_TransactionMgr = null;
        public StorePointMgr m_StorePointMgr = null;
        public SecurityBoxMgr m_SecurityBoxMgr = null;
        public RewardMoneyMgr m_RewardMoneyMgr = null;
        public ExchangePointMgr m_ExchangePointMgr = null;
        public MonthlyPaymentMgr m_MonthlyPaymentMgr = null;
        public BankMgr m_BankMgr = null;
        public GameObject m_SetPswPage;           // 尚未設定交易密碼頁面
        public SimpleItemPage m_SimpleItemPage;
        [HideInInspector]
        public bool 必須設定交易密碼 = false; // 第一筆交易份保護
        [HideInInspector]
        public int m_UsePswType = 0; // 0:不需要交易密碼 13:視窗輸入交易 14:視窗或自動輸出交易密碼
        [HideInInspector]
        public bool 打開輸入交易密碼視窗 = false;
        //
        private string m_GoogleAccount = string.Empty;
        //----------------------------------------------------
        void Awake()
        {
            // For languageCode 1 and up, m_OpenSPSS forces the store-point manager on; otherwise
            // m_UseStorePoint picks between it and the app purchase manager. For code 0 with store
            // points on, neither object is toggled, so both keep their scene state.
            if (RentetiaUtility.languageCode >= 1)
            {
                if (!RentetiaUtility.m_OpenSPSS)
                {
                    m_AppIAPMgr.gameObject.SetActive(!RentetiaUtility.m_UseStorePoint);
                    m_StorePointMgr.gameObject.SetActive(RentetiaUtility.m_UseStorePoint);
                }
                else
                {
                    m_AppIAPMgr.gameObject.SetActive(false);
                    m_StorePointMgr.gameObject.SetActive(true);
                }
            }
            else
            {
                if (!RentetiaUtility.m_UseStorePoint)
                {
                    m_AppIAPMgr.gameObject.SetActive(true);
                    (m_AppIAPMgr.transform.Find("Btn").GetComponent<BoxCollider>()).enabled = true;

                    // Only the emptiness of the message text matters here. An empty text, or
                    // single-game mode, dims the button to alpha 0x80 and turns off its collider
                    // so it cannot be clicked.
                    int GameMsg = CDispatcherManager.forceTestServer == true ? 102009 : 102154;//商城人數爆滿
                    string _Msg = RentetiaUtility.GetSystemMsg(GameMsg).Trim();
                    if (RentetiaUtility.singleGameMode > 0 || string.IsNullOrEmpty(_Msg))
                    {
                        m_AppIAPMgr.GetComponent<UISprite>().color = new Color32(0xff, 0xff, 0xff, 0x80);
                        (m_AppIAPMgr.transform.Find("Btn").GetComponent<BoxCollider>()).enabled = false;
                    }

                    m_StorePointMgr.gameObject.SetActive(false);
                }
            }
            // The lobby's m_Game02 reference is set here and cleared in OnDestroy. This keeps the
            // lobby from holding a destroyed component. Both steps are skipped while XMain is
            // being torn down.
            if (XMain.isDestroy == false && XMain.instance != null && XMain.instance.lobby != null)
            {
                XMain.instance.lobby.m_Game02 = this;
            }
        }

        void OnDestroy()
        {
            if (XMain.isDestroy == false && XMain.instance != null && XMain.instance.lobby != null)
            {
                XMain.instance.lobby.m_Game02 = null;
            }
        }

        //----------------------------------------------------
        // 自動開啟購點畫面
        private bool autoOpenTopUpPage()
        {
            // The gotoBank flag is cleared before the page opens, so each request opens the top-up
            // page only once. The return value tells RcvBankInfo whether to skip the red envelope
            // panel.
            if (XMain.isDestroy == false && XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null && XMain.instance.lobby.basicInfo.gotoBank == true)
            {
                XMain.instance.lobby.basicInfo.gotoBank = false;
                OpenTopUpPage();
                return true;
            }
            return false;
        }
        //----------------------------------------------------
        // 開啟購點畫面
        public void OpenTopUpPage()
        {
            // Uses the same m_UseStorePoint flag that Awake used to choose the visible manager.
            // Start also calls this method by its string name through Invoke, so renaming it
            // breaks that delayed call.
            if (RentetiaUtility.m_UseStorePoint)
            {
                m_StorePointMgr.OnOpenSelectStroeTypeClick();
            }
            else
            {
                m_AppIAPMgr.onIAPBtnClick();
            }
        }
        //----------------------------------------------------
        // 隱藏全部
        public void HideAll()
        {
            panelBank.SetActive(false);
        }

        void Start()
        {
            // Falls back to the component on this GameObject when none was assigned. GraphicUpdate
            // dereferences io on every tick.
            if (io == null)
            {
                io = GetComponent<Public.RentetiaIOStream>();
            }

            // These two packets go straight through XMain.instance.send rather than SendPacket, so
            // they carry their own leading bytes.
            XMain.instance.send(new byte[] { 0, 101, 2 });//進入銀行
            XMain.instance.send(new byte[] { 2, 5 });

            if (!RentetiaUtility.m_UseStorePoint)
            {
                SetIAPData();
            }

            GrabFirstGoogleAccount();

            HideAll();
            // Cancelling first leaves a single repeating schedule. Each 0.1 s tick reads at most
            // one packet, so at most ten packets are handled per second.
            CancelInvoke("GraphicUpdate");
            InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);

            // The flag is consumed before the top-up page opens, so the jump happens once per set.
            if (XMain.instance.threeHoursMsg)
            {
                XMain.instance.threeHoursMsg = false;
                OpenTopUpPage();

                // 魚機跳轉前，加快現金流說明載入
                BundleLoader.Create("CashFlowGuide", XMain.instance.lobby.launchBar.onCashFlowGuideLoaded, true, true);
            }

            // 開啟木頭人介面
            if (RentetiaUtility.languageCode == 18) // 18:マレーシア 越文
            {
                // The exit button gets the "close_1" sprite here; RcvLogout puts "btn_back" back
                // when the player leaves.
                XMain.instance.lobby.basicInfo.ChangeExitButtonSprite("close_1");

                // When openGame02Trans is set, the helper stays hidden and Update consumes the
                // flag to open the transaction room instead. Otherwise the helper is shown and the
                // top-up page opens 1.5 s later.
                if (XMain.instance.openGame02Trans) // 跳過100點
                {
                    newGame02Mgr.gameObject.SetActive(false);
                }
                else
                {
                    newGame02Mgr.init(this);
                    newGame02Mgr.gameObject.SetActive(true);
                    Invoke("OpenTopUpPage", 1.5f);
                }
            }
        }
        //----------------------------------------------------
        public JSNewGame02Mgr newGame02Mgr;
        //----------------------------------------------------
        void Update()
        {
            // The flag is cleared before the page opens, so the transaction room opens once per
            // request.
            if (XMain.instance.openGame02Trans)
            {
                XMain.instance.openGame02Trans = false;
                m_TransactionMgr.AutoOpenTransactionRoomPage();
            }
        }

        public void teststore()
        {
            // Feeds a fixed packet straight into the store-point handler without going through io.
            // Its second byte, 42, is one of the commands GraphicUpdate sends to that handler.
            byte[] data = new byte[9] { 0, 42, 1, 0, 0, 0, 0, 0, 1 };
            m_StorePointMgr.RcvStorePointResult(ref data);
        }
        //----------------------------------------------------
        public void onClickBack()
        {
            // Unity's bool conversion is false for a missing or destroyed page. Only then is the
            // leave packet written. The reply, command 100, reaches RcvLogout, which loads the
            // lobby on success.
            if (m_BankMgr.m_BankPage)
            {
                m_BankMgr.m_BankPage.OnClickBack();
                SoundManager.GetInstance.DestroyBGMusic();
            }
            else
            {
                io.write(new byte[] { 0, 100, 2 });//離開銀行
            }
        }
        //----------------------------------------------------
        // 按下返回鈕
        public void onQuit(GameObject go)
        {
            onClickBack();
        }

        public void SetPlayerFB_ID(string Name, string ID)
        {
            if (m_TransactionMgr != null)
                m_TransactionMgr.SetPlayerFacebookID(Name, ID);
        }

        public void OnSendTransactionPsw()
        {
            // The text is encoded as UTF-16 (Encoding.Unicode) and sent as [0, 70, text bytes];
            // for example, "ab" adds four bytes. The reply comes back as command 70 and is handled
            // in RcvTransactionPswState.
            UIInput PswInput = m_SetPswPage.transform.Find("PswInput").GetComponent<UIInput>();
            string PswText = PswInput.value;
            SendPacket(70, System.Text.Encoding.Unicode.GetBytes(PswText), 0);
        }

        public void OnCancelSendTransactionPsw()
        {
            NGUITools.SetActive(m_SetPswPage,false);
        }
        //----------------------------------------------------
        // 來自Server的資料
        public List<byte[]> m_BufferData = new List<byte[]>();
        
        void GraphicUpdate()
        {
            // When io.read returns false there is nothing to do this tick. Otherwise byte 1 is the
            // command; for example, [x, 31, ...] goes to the security box deposit handler. Paired
            // codes such as 2/102 share one handler, and unlisted commands are dropped without
            // notice.
            byte[] data = new byte[0];
            if (!io.read(ref data))
                return;

            byte cmd = data[1];
            switch (cmd)
            {
                case 1:
                    RcvBankInfo(ref data);
                    break;
                case 5:
                    RcvStatusResponse(ref data);
                    break;
                case 80:
                    RcvNormalLottery(ref data);
                    break;
                case 81:
                    RcvCyber300Point(ref data);
                    break;
                case 100:
                    RcvLogout(ref data);
                    break;
                case 101:
                    RcvLoginResult(ref data);
                    break;
                case 40:
                    m_ExchangePointMgr.RcvExchangePointData(ref data);
                    break;
                case 30:
                    m_SecurityBoxMgr.RcvWithdrawResult(ref data);
                    break;
                case 31:
                    m_SecurityBoxMgr.RcvDepositResult(ref data);
                    break;
                case 43:
                    m_MonthlyPaymentMgr.RcvMonthlyResult(ref data);
                    break;
                case 70: // layout as 40/30/31/43: the answer under its request's code
                    RcvTransactionPswState(ref data);
                    break;
                case 2:
                case 102:
                    m_TransactionMgr.RcvAddAllPlayersData(ref data);
                    break;
                case 21:
                case 121:
                    m_TransactionMgr.RcvRemovePlayersData(ref data);
                    break;
                case 22:
                case 122:
                    m_TransactionMgr.RcvAddSinglePlayerData(ref data);
                    break;
                case 23:
                case 123:
                    m_TransactionMgr.RcvBeginTrade(ref data);
                    break;
                case 29:
                    m_TransactionMgr.RcvCancelTradeBackToBank(ref data);
                    break;
                case 24:
                    m_TransactionMgr.RcvTradeMoney(ref data);
                    break;
                case 25:
                    m_TransactionMgr.RcvTradeCard(ref data);
                    break;
                case 26:
                    m_TransactionMgr.RcvTradeConfirmResult(ref data);
                    break;
                case 103:
                    m_TransactionMgr.RcvSafeTradeWaitForComfirmList(ref data);
                    break;
                case 124:
                    m_TransactionMgr.RcvSelfSafeTradeLocked(ref data);
                    break;
                case 125:
                    m_TransactionMgr.RcvPlayerSafeTradeLocked(ref data);
                    break;
                case 41:
                case 42:
                case 50:// 展示
                case 51:// 展示
                    m_StorePointMgr.RcvStorePointResult(ref data);
                    break;
                case 45:
                    m_StorePointMgr.RcvGashResult(ref data);
                    break;
                case 49:
                    m_StorePointMgr.RcvYoeCardLegalResult(ref data);
                    break;
                case 52:
                    m_AppIAPMgr.RcvGoogleIAPPurchaseResult(ref data);
                    break;
                case 53:
                    m_AppIAPMgr.RcvApplePayResult(ref data);
                    break;
                case 54:
                    m_AppIAPMgr.RcvRequestUseGoogleIAPResult(ref data);
                    break;
                case 55:
                    m_AppIAPMgr.RcvRequestUseAppleIAPResult(ref data);
                    break;
            }
        }
        //----------------------------------------------------
        // 更新銀行點數
        public void RcvUpdatePoint(ref byte[] Data)
        {
            // The three point bytes Data[2..4] are padded with a leading zero into four bytes
            // before bytesToInt32. RcvExchangePointData decodes Data[9..11] the same way.
            int Index = 0;
            byte[] PointData = new byte[4] { 0, Data[2], Data[3], Data[4] };
            int Point = ServiceHardSocket.bytesToInt32(PointData, Index);
            m_ExchangePointMgr.UpdatePlayerPoint(Point, false);
        }

        //----------------------------------------------------
        // 封包處理
        //----------------------------------------------------
        private bool RcvBankInfo(ref byte[] Data)
        {
            try
            {
                // The payload from byte 2 is read as UTF-16 text split on commas. Field 0 is
                // ignored; "a,1200,30,5,D" gives 1200 points, 30 reward money, 5 in the security
                // box and deadline "D". Fewer than five fields, or a non-numeric number field,
                // throws into the catch, which leaves the bank.
                string DataStr = TextTool.safeGetUTF16String(Data, 2, Data.Length - 2);

                string[] result = DataStr.Split(',');
                m_ExchangePointMgr.UpdatePlayerPoint(System.Convert.ToInt32(result[1]), false);
                m_RewardMoneyMgr.UpdateRewardMoney(System.Convert.ToInt32(result[2]), false);
                m_SecurityBoxMgr.UpdateSecurityBoxMoney(System.Convert.ToInt32(result[3]), false);
                m_MonthlyPaymentMgr.UpdateDeadline(result[4], false);

                // 收到後開啟銀行
                bool first = panelBank.activeSelf == false;

                panelBank.SetActive(true);

                // Short-circuiting means autoOpenTopUpPage runs only on the first packet. The red
                // envelope panel is reset to hidden and shown again only when the stored red code
                // equals 1.
                if (first && !autoOpenTopUpPage() && redEnvelopePanel != null)
                {
                    redEnvelopePanel.gameObject.SetActive(false);
                    if (PlayerPrefs.GetInt(RentetiaUtility.getRedCodeKey(), 0) == 1)
                        redEnvelopePanel.gameObject.SetActive(true);
                }
            }
            catch
            {
                onClickBack();
            }
            return true;
        }

        private bool RcvStatusResponse(ref byte[] Data)
        {
            // Data[2] is a status code. Status 11 shows message 102001 and status 12 shows
            // nothing, and both stay silent during the red guide. Status 13 or 14 records the
            // password mode. Every path returns true.
            if (Data[2] == 11)
            {
                if(RentetiaUtility.isRedGuiding())
                    return true;

                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102001), null, null, MsgBoxType.MsgBoxType_Ok);
            }
            else if (Data[2] == 12)
            {
                if (RentetiaUtility.isRedGuiding())
                    return true;
            }
            else if (Data[2] == 13 || Data[2] == 14)
            {
                m_UsePswType = Data[2];
                if (Data.Length >= 4)
                    打開輸入交易密碼視窗 = Data[3] == 0 ? false : true;
            }
            return true;
        }
        //----------------------------------------------------
        // 交易室密碼狀態
        public void RcvTransactionPswState(ref byte[] Data)
        {
            // Ignored entirely during the red guide. State 0 shows the set-password page, 1 shows
            // message 250006, 2 hides the page and shows message 673, and any other value does
            // nothing.
            if (RentetiaUtility.isRedGuiding())
                return;

            if (Data[2] == 0)
            {
                必須設定交易密碼 = true;

                NGUITools.SetActive(m_SetPswPage, true);
            }
            else if (Data[2] == 1)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(250006), null, null, MsgBoxType.MsgBoxType_Ok);
            }
            else if (Data[2] == 2)
            {
                必須設定交易密碼 = false;

                NGUITools.SetActive(m_SetPswPage, false);

                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(673), null, null, MsgBoxType.MsgBoxType_Ok);
            }
        }

        // 包含 dn和yoe 兩種獎池訊息
        private bool RcvNormalLottery(ref byte[] Data)
        {
            // If no lottery packet is held, this one becomes the current one. It only starts
            // playing when isExchangePointSuccess is already true; otherwise it waits in
            // m_TempByteArray for a later StartRouttle call. If one is already held, it is queued
            // instead.
            isReceive80 = true;
            if (!m_bRcvRouttle)
            {
                m_TempByteArray = Data;
                m_bRcvRouttle = true;

                if (isExchangePointSuccess)
                {
                    StartRouttle();
                }
            }
            else
            {
                m_BufferData.Add(Data);
            }
            return true;
        }
        
        // 100點獎池訊息
        private bool RcvCyber300Point(ref byte[] Data)
        {
            // Identical to RcvNormalLottery apart from the flag it sets. Because both share one
            // queue, 80 and 81 packets play in arrival order.
            isReceive81 = true;
            if (!m_bRcvRouttle)
            {
                m_TempByteArray = Data;
                m_bRcvRouttle = true;

                if (isExchangePointSuccess)
                {
                    StartRouttle();
                }
            }
            else
            {
                m_BufferData.Add(Data);
            }
            return true;
        }

        public void ContinueRouttle()
        {
            // The caller must make sure m_BufferData is not empty, because reading index 0 of an
            // empty List throws ArgumentOutOfRangeException. Unlike the receive handlers, this
            // does not check isExchangePointSuccess.
            m_TempByteArray = m_BufferData[0];
            m_bRcvRouttle = true;

            m_BufferData.RemoveAt(0);
            StartRouttle();
        }

        public void SendRouttleEndToServer()
        {
            // Sends [2, 80, three bytes of 100] and then [2, 81, three bytes of 100].
            SendPacket(80, ServiceHardSocket.intto3Bytes(100), 2);
            SendPacket(81, ServiceHardSocket.intto3Bytes(100), 2);
        }

        public void StartRouttle()
        {
            // For command 80, byte 2 picks the lottery kind (0 means normal, anything else means
            // package), and the text starts at byte 3. Command 81 passes the raw packet. Any other
            // command is ignored.
            if (!m_bRcvRouttle)
                return;

            // dn或混合yoe
            if (m_TempByteArray[1] == 80)
            {
                string DataStr = TextTool.safeGetUTF16String(m_TempByteArray, 3, m_TempByteArray.Length - 3);
                string[] result = DataStr.Split(',');
                if (m_TempByteArray[2] == 0)   // dn
                    m_BankMgr.StartNormalLottery(result);
                else                            // yoe
                    m_BankMgr.startPackageLottery(result);
            }
            // 100點
            else if (m_TempByteArray[1] == 81)
            {
                m_BankMgr.startCybercafeLottery(m_TempByteArray);
            }
        }
        //----------------------------------------------------
        // 登出
        private bool RcvLogout(ref byte[] Data)
        {
            // Only result 1 unlocks the bag and loads the lobby. Any other result, a packet
            // shorter than three bytes, or a missing lobby or launch bar leaves the player in the
            // bank.
            if (Data.Length > 2 && XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null)
            {
                if (Data[2] == 1)
                {
                    XMain.instance.lobby.launchBar.lockBag = false;
                    XMain.instance.LoadSceneWithLoading("Lobby");

                    // 關閉木頭人介面
                    if (RentetiaUtility.languageCode == 18) // 18:マレーシア 越文
                    {
                        XMain.instance.lobby.basicInfo.ChangeExitButtonSprite("btn_back");
                    }
                }
            }
            return true;
        }
        //----------------------------------------------------
        // 使用者要求的登入結果
        // Data[0] = Size;
        // Data[1] = Command;
        // Data[2] = Result; // 0 失敗, 1 成功
        private bool RcvLoginResult(ref byte[] Data)
        {
            // On success, onClickBack becomes the lobby's back handler for panelBank, and the mask
            // collider is turned off so clicks reach the bank UI. Without a lobby, the mask stays
            // on.
            if (Data[2] != 1) // 登入失敗, 返回大廳
            {
                XMain.instance.LoadSceneWithLoading("Lobby");
                return true;
            }
            else if (XMain.isDestroy == false && XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
            {
                XMain.instance.lobby.basicInfo.addBackEvent(this.panelBank, new BasicInfo.backDelegate(onClickBack));
                m_MaskCollider.enabled = false;
            }
            return true;
        }
        //----------------------------------------------------
        // 開啟介面框框
        public T OpenPage<T>(GameObject PagePrefab, Transform Parent)
            where T : MonoBehaviour
        {
            // The new instance is moved under Parent with unit scale, and its component is looked
            // up by T's type name string. The returned object comes from a scene-wide
            // FindObjectOfType<T> search, not from PageObject.
            GameObject PageObject = Instantiate(PagePrefab) as GameObject;
            if (PageObject != null)
            {
                MonoBehaviour Page = PageObject.GetComponent(typeof(T).Name) as MonoBehaviour;
                Page.transform.parent = Parent;
                Page.transform.localScale = Vector3.one;

                return FindObjectOfType<T>();
            }
            return null;
        }
        //----------------------------------------------------
        // 關閉介面框框
        public T ClosePage<T>(T Page)
            where T : MonoBehaviour
        {
            // Returns null on every path, so callers can assign the result to clear their
            // reference. Only objects carrying a TitlePage are destroyed; any other page is left
            // as it is.
            if (Page == null)
                return null;

            // 如果該物件派生自TitlePage, 則使用TitlePage的ClosePage方法
            TitlePage pageTmp = Page.GetComponent<TitlePage>();
            if (pageTmp != null)
            {
                pageTmp.ClosePage();
                return null;
            }
            return null;
        }
        //----------------------------------------------------
        // 封包處理
        public byte[] m_TempByteArray;
        /// <summary>
        /// True while a lottery packet is held; later 80/81 packets go to m_BufferData instead of
        /// replacing it.
        /// </summary>
        public bool m_bRcvRouttle = false;
        //----------------------------------------------------
        // Net IO
        public RentetiaIOStream io;

        /// <summary>
        /// Sends [Kind, Command] followed by Data. For example, SendPacket(81, x) with the default
        /// Kind sends [2, 81, x...].
        /// </summary>
        public bool SendPacket(byte Command, byte[] Data, byte Kind = 2)
        {
            return XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { new byte[] { Kind, Command }, Data }));
        }
        //----------------------------------------------------
        // 結算介面
        public RedEnvelopePanel redEnvelopePanel;

        public string GetGoogleAccount()
        {
            return m_GoogleAccount;
        }

        private void GrabFirstGoogleAccount()
        {
            // Needs the Android player and the account plugin class. On other platforms, or on any
            // exception, the failure is swallowed and m_GoogleAccount keeps what it held before,
            // so "a,b" becomes "a" only on success.
            try
            {
                AndroidJNI.AttachCurrentThread();
                using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
                using (AndroidJavaClass jc = new AndroidJavaClass("com.Player.Account.PlayerAccount"))
                {
                    AndroidJavaObject playerAccount = jc.CallStatic<AndroidJavaObject>("GetPlayerAccountInst");
                    playerAccount.CallStatic("Init", currentActivity);
                    m_GoogleAccount = playerAccount.Call<string>("GetGoogleAccount");
                    if (string.IsNullOrEmpty(m_GoogleAccount) == false)
                    {
                        string[] temp = m_GoogleAccount.Split(',');
                        m_GoogleAccount = temp[0];
                    }
                }
            }
            catch
            {}
        }

        private void SetIAPData()
        {
            // Returns quietly if the manager or its "Btn" child is missing. Start calls this only
            // when store points are off.
            if (m_AppIAPMgr == null || m_AppIAPMgr.transform.Find("Btn") == null)
            {
                return;
            }

            UISprite IAPButton = m_AppIAPMgr.transform.Find("Btn").GetComponent<UISprite>();
            if (IAPButton != null)
            {
                IAPButton.spriteName = "icon_googleplay";
            }
        }

        /// <summary>
        /// Gate for starting a newly received lottery packet in RcvNormalLottery and
        /// RcvCyber300Point.
        /// </summary>
        public bool isExchangePointSuccess = false;
        /// <summary>
        /// Set when a lottery packet of that command arrives; this class never clears them.
        /// </summary>
        public bool isReceive80 = false;
        public bool isReceive81 = false;

        public void GetFacebookPhotoByName(string PlayerName, string ID)
        {
            // The coroutine runs on this component, so destroying the bank scene stops any
            // download still in progress.
            StartCoroutine(GetPlayerFacebookPhotoByName(PlayerName, ID));
        }

        private IEnumerator GetPlayerFacebookPhotoByName(string PlayerName, string FacebookID)
        {
            // Requests the public Facebook Graph profile picture for the id at 160 by 160. The
            // image is passed on only when the download finished without an error text, and any
            // exception after that is swallowed.
            WWW ImageData = new WWW(string.Format("http://graph.facebook.com/{0}/picture?width=160&height=160", FacebookID));
            yield return ImageData;

            try
            {
                if (ImageData.isDone && string.IsNullOrEmpty(ImageData.error))
                {
                    m_TransactionMgr.SetPlayerFacebookPhoto(ImageData, PlayerName);
                }
            }
            catch {}
        }
    }
}

public class JSSelectStroePointsTypePage : MonoBehaviour {
    public UIButton CodaPay;
    public UIButton GV;
    public UIButton UniPin;
    public UIButton MOL;

    public void init()
    {
        // Returns unless the GameObject's name contains "SelectStroePointsTypePage", so the two
        // later name checks always pass when reached.
        if (!gameObject.name.Contains("SelectStroePointsTypePage"))
        {
            return;
        }

        Transform ExchangeRates = gameObject.transform.Find("ExchangeRates");
        if (ExchangeRates != null)
        {
            ExchangeRates.GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(102122);
        }

        if(this.gameObject.name.Contains("SelectStroePointsTypePage"))
        {
            Transform Ex = this.transform.Find("Title/CloseBtn/Label");
            if(Ex != null)
            {
                Ex.GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25500);
            }
            Transform Ex2 = this.transform.Find("Explain/Tip");
            if(Ex2 != null)
            {
                Ex2.GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(250001);
            }
        }

        if(this.gameObject.name.Contains("SelectStroePointsTypePage"))
            this.transform.localPosition = new Vector3(0, 38, 0);
        GameObject CodaPayObj = gameObject.transform.Find("CodaPay").gameObject;
        CodaPay = CodaPayObj.GetComponent<UIButton>();
        GameObject GVObj = gameObject.transform.Find("GV").gameObject;
        GV = GVObj.GetComponent<UIButton>();
        GameObject UniPinObj = gameObject.transform.Find("UniPin").gameObject;
        UniPin = UniPinObj.GetComponent<UIButton>();
        GameObject MOLObj = gameObject.transform.Find("MOL").gameObject;
        MOL = MOLObj.GetComponent<UIButton>();

        if (CodaPay == null) { return; }

        GameObject GGObj = this.transform.FindChild("GooglePlayy").gameObject;
        if (GGObj == null) { return; }

        // The layout has two rows: CodaPay, GV and UniPin at x -280, 0 and 280 on y 20, then
        // Google Play and MOL at x -140 and 140 on y -115. The Google Play object is also switched
        // on.
        CodaPay.transform.localPosition = new Vector3(-280.0f, 20.0f);
        GV.transform.localPosition = new Vector3(0.0f, 20.0f);
        UniPin.transform.localPosition = new Vector3(280.0f, 20.0f);
        MOL.transform.localPosition = new Vector3(140.0f, -115.0f);
        GGObj.transform.localPosition = new Vector3(-140.0f, -115.0f);
        GGObj.gameObject.SetActive(true);
    }
}

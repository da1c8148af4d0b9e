/*
 * Starts and settles in-app purchases with the server. A click on the IAP button asks the server
 * for leave to use Google billing by sending the Google account, and a reply with result 1 opens
 * or re-shows the GooglePlayPage held in m_GooglePage. After that page reports a purchase to the
 * server, RcvGoogleIAPPurchaseResult reads the result byte and tells the page to consume the
 * purchase, closes the page, or deletes the stored receipt. The Apple path sends the player name
 * instead and only shows messages on reply. Each request shows a loading indicator that a reply
 * handler, or the page, later removes.
 */
using UnityEngine;
using System;
using System.Text;

namespace Game02
{
    public class AppIAPMgr : MonoBehaviour
    {
        // 主流程.
        public Game02 m_Root;

        // Apple IAP 校验物件 PreFab
        public GameObject m_AppleIAPPrefab;

        // Googple IAP 校驗物件 PrefAb
        public GameObject m_GoogleIAPPrefab;

        // 目前開啟的 Google IAP 購物頁面物件 
        private GooglePlayPage m_GooglePage = null;

        void Start()
        {
        }

        // 向 Server 要求開啟 Google 購買頁面
        private void OnBuyGoolePlayPointClick(GameObject Sender)
        {
            // 先檢查 google 帳號有沒有 Login 成功
            string GoogleAccount = m_Root.GetGoogleAccount();
            // Without a logged-in Google account nothing is sent and an error message is shown
            // instead.
            if (string.IsNullOrEmpty(GoogleAccount))
            {
                // 取出錯誤訊息
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.IAPPayErrorNoGoogleAccount).Trim());
                return;
            }

            // 向 Server 要求開啟 Google 購買頁面
            byte[] TempCmd = { 2, (byte)Request.RequestUseGoogleIAP };
            // The request is the two-byte header {2, RequestUseGoogleIAP} followed by the account
            // as UTF-8 bytes. The loading shown next stays up until RcvRequestUseGoogleIAPResult,
            // or the opened page's billing callbacks, remove it.
            byte[] SendData = Communication.ServiceHardSocket.mergeArray(TempCmd, System.Text.Encoding.UTF8.GetBytes(GoogleAccount));
            XMain.instance.send(SendData);
            XMain.instance.ShowLoading(true, 10, true);
        }

        // 直接跟 Server 要求點數
        private void OnBuyApplePointClick(GameObject Sender)
        {
            // 先檢查帳號是否存在
            string PlayerName = Lobby.BasicInfo.playerName;
            if (string.IsNullOrEmpty(PlayerName))
            {
                // 取出錯誤訊息
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.IAPPayErrorNoPlayerName).Trim());
                return;
            }

            // 並告訴 Server Apple IAP 成功購買某商店道具的資訊,並將此資訊寫下 Log
            byte[] TempCmd = { 2, (byte)Request.RequestUseAppleIAP };
            // Unlike the Google request, the player name is encoded with Encoding.Unicode
            // (UTF-16), not UTF-8.
            byte[] SendData = Communication.ServiceHardSocket.mergeArray(TempCmd, System.Text.Encoding.Unicode.GetBytes(PlayerName));
            XMain.instance.send(SendData);
            XMain.instance.ShowLoading(true, 10, true);
        }

        #region button clicks and notification handlers

        // 取得 IAP 的標籤投入時的
        public void onIAPBtnClick()
        {
            // Clicks are ignored while any message box is open. The confirmation tip is shown only
            // while no page is held. Its OK button calls OnBuyGoolePlayPointClick, and its cancel
            // handler is null.
            if (UIMsgBox.IsShow())
                return;

            // 第一次啟動需詢問
            if (null == m_GooglePage)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.GooglePlayIAPTip), OnBuyGoolePlayPointClick, null, MsgBoxType.MsgBoxType_OkCancel);
            }
            else
            {
                // 第二次之後不用再問用者,因為使用者在關掉 Google PagePoint, 就會用 flag 關閉 IAPButton 的出現
                OnBuyGoolePlayPointClick(null);
            }
        }

        // 開啟 Apple 購買道具頁面
        public void showApplePurchasePage()
        {
            // Obsolete  直接透過Unity 的操作 Assets/Plugins/Store 裡的插件
            return;
        }

        // Google IAP 購買結果
        // Data[2] => 結果, 1 成功, 2 有購買過但玩家沒有給點
        public bool RcvGoogleIAPPurchaseResult(ref byte[] Data)
        {
            // Handles the server's answer to the page's RequestPointForIAPB packet, with the
            // result in Data[2]. The loading from RequestPoint is removed first, so it goes away
            // even when no page is held. In that case false is returned and nothing else happens.
            XMain.instance.DestroyLoading();

            // 取出是哪一個 googlePTUI 實體
            if (null == m_GooglePage)
            {
                //傳送的訊息無法執行
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.IAPRequestErrorNoTarget));
                return false;
            }

            // Result 1 consumes the in-flight purchase with Google and closes the page. Result 2
            // also consumes it but keeps the page open and shows the not-given-out notice. Result
            // 3 shows the no-player-name message and closes the page without consuming. Any other
            // value deletes the receipt file and shows an error, leaving the purchase unconsumed.
            if (Data[2] == (byte)1)
            {
                m_GooglePage.RequestGooglePlayConsumeProduct();
                //隱藏GooglePlayPage
                closeGooglePlayPage();
            }
            else if (Data[2] == (byte)2)
            {
                // 有購買過但玩家沒有給點
                m_GooglePage.RequestGooglePlayConsumeProduct();

                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.IAPNotGiveout));
            }
            else if (Data[2] == (byte)3)  // 沒有帳號, 無法購買,請於此帳號底下先建立角色
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.IAPPayErrorNoPlayerName));
                closeGooglePlayPage();
            }
            else
            {
                //表示 Server 沒有成功 存進DB,所以要刪掉存起來的私有資料,下次再存
                StorePointMgr.delReceiptFile();

                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.IAPRequestErrorNoTarget));
            }

            return true;
        }

        // 接收到給點成功的訊號,只當資訊使用而已,並將購物單據刪掉
        public bool RcvApplePayResult(ref byte[] Data)
        {
            // Only result 1 is acted on. The bytes from offset 3 to the end become text through
            // safeGetUTF16String, and that text is replaced by the PurchaseFail message if it
            // contains "fail". It is shown after the IAPBeginPurchase text, and the local receipt
            // file is deleted. Other results are ignored and true is still returned.
            if (Data[2] == (byte)1)
            {
                // 取出 Local 語言向 Server 要的結果
                string CurReason = Public.TextTool.safeGetUTF16String(Data, 3, Data.Length - 3);
                if (CurReason.Contains("fail"))
                {
                    // 取出錯誤訊息
                    CurReason = Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.PurchaseFail);
                }

                // 跳訊息框
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.IAPBeginPurchase) + " : " + CurReason);

                // 刪除 Local 端的單據
                StorePointMgr.delReceiptFile();
            }

            return true;
        }

        // 接收 Server 有過按 Google IAP 規則的訊息
        public bool RcvRequestUseGoogleIAPResult(ref byte[] Data)
        {
            if (Data[2] == (byte)1)
            {
                // 檢查 Googler 頁面在不在
                if (null == m_GooglePage)
                {
                    // With languageCode 18 the page is parented under page root 0 of newGame02Mgr
                    // at the origin, and other codes parent it under the root at y = -12. On a
                    // first open the loading is not removed here: the page's billingSupportedEvent
                    // or billingNotSupportedEvent does that after OpenIAB.init answers.
                    bool bUsePage2 = Utility.RentetiaUtility.languageCode == 18;
                    // 沒有表示原先被隱藏掉, 將其叫回來
                    m_GooglePage = m_Root.OpenPage<GooglePlayPage>(m_GoogleIAPPrefab, bUsePage2 ? m_Root.newGame02Mgr.pageRootTrans[0] : this.m_Root.transform);
                    if (null != m_GooglePage)
                    {
                        if (Utility.RentetiaUtility.languageCode == 18)
                        {
                            m_GooglePage.transform.localPosition = new Vector3(0f, 0f);
                        }
                        else
                        {
                            m_GooglePage.transform.localPosition = new Vector3(0f, -12f);
                        }

                        // The root is set before ConnectToGooglePlayIPC because the page's buy
                        // path reads m_Root for the Google account.
                        m_GooglePage.m_Root = this.m_Root;

                        // 向 Google 要求解析
                        m_GooglePage.ConnectToGooglePlayIPC();
                    }
                }
                else
                {
                    // 有表示原先 AppEntery 叫出後就隱藏掉, 將其叫回來 
                    m_GooglePage.gameObject.SetActive(true);
                    // A page that is already held is just activated again, with no new billing
                    // init.
                    XMain.instance.DestroyLoading();
                }
            }
            else
            {
                //顯示錯誤訊息
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.IAPPayErrorRequestFailed).Trim());

                XMain.instance.DestroyLoading();
            }

            return true;
        }

        // 接收 Server 有過按 Apple IAP 規則的訊息
        public bool RcvRequestUseAppleIAPResult(ref byte[] Data)
        {
            if (Data[2] == (byte)1)
            {
                showApplePurchasePage();
                XMain.instance.DestroyLoading();
            }
            else
            {
                //顯示錯誤訊息
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg((int)Public.ClientSystemMessage.IAPPayErrorRequestFailed).Trim());

                XMain.instance.DestroyLoading();
            }

            return true;
        }

        public void closeGooglePlayPage()
        {
            if (null == m_GooglePage) return;

            // ClosePage's return value replaces m_GooglePage. onIAPBtnClick checks whether that
            // field is null to choose between asking the user first and sending straight away.
            m_GooglePage = m_Root.ClosePage<GooglePlayPage>(m_GooglePage);
        }
        #endregion
    }
}

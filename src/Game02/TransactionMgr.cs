/*
 * Routes trade-related server packets and button clicks to the trade pages and keeps the list of
 * pending safe-trade records. Each Rcv method reads a raw packet whose text or fields start after
 * a two-byte header, passes the decoded values to whichever page field is non-null, and returns
 * true. Pages are opened and closed through m_Root.OpenPage and ClosePage, with the result stored
 * back into the same field, and a null field is treated as a page that is not open.
 * m_TransactionType and m_BackType decide where cancel and back actions lead. m_AllTradeRecordData
 * is passed by ref to the room page and filled by RcvSafeTradeWaitForComfirmList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Communication;
using Public;
using Lobby;
using Utility;

namespace Game02
{
    /// <summary>
    /// 交易系統管理器
    /// </summary>
    public class TransactionMgr : MonoBehaviour
    {
        /// <summary>
        /// On cancel, SafeTrade sends bytes 2,121, NormalTrade sends 2,21, and None quits through
        /// m_Root.onQuit instead.
        /// </summary>
        public enum TransactionType
        {
            None,
            NormalTrade,
            SafeTrade
        }

        public enum PlayerStatus { None, Suss, Cancel }

        public Game02 m_Root;
        /// <summary>
        /// Prefabs for each page; the room page prefab serves both OnOpenTransactionRoomPageClick
        /// and AutoOpenTransactionRoomPage.
        /// </summary>
        public GameObject m_TransactionPrefab;
        public GameObject m_TransPlayerListPrefab;
        public GameObject m_SafeTransactionPagePrefab;
        public GameObject m_TransactionRoomPagePrefab;
        private TransactionPage m_TransactionPage;
        private SafeTransactionPage m_SafeTransactionPage;
        private TransactionRoomPage m_TransactionRoomPage;
        private TransactionPlayerListPage m_TransPlayerListPage;
        /// <summary>
        /// Set to 2 when BackToBankPage sends a cancel for an open trade page; the cancel replies
        /// read it to decide whether to continue into BackToBankPage, then reset it to 0.
        /// </summary>
        [HideInInspector]
        //控制返回是通用路線下或大廳
        public byte m_BackType = 0;
        /// <summary>
        /// Pending records with the newest at index 0; passed by ref to the room page when it
        /// opens.
        /// </summary>
        [HideInInspector]
        public List<TradeRecordData> m_AllTradeRecordData = new List<TradeRecordData>();
        [HideInInspector]
        public TransactionType m_TransactionType = TransactionType.None;
        GameObject objTransactionRoomPage;
        //記錄目前這個UI的累計編號，依現目前值為排列編號
        private int m_TradeRecSerialNo = 999999;

        /// <summary>
        /// The back button takes the same path as cancelling a trade.
        /// </summary>
        public void OnBackToPrePageClick()
        {
            this.CancelTradeBackToBank();
        }

        /// <summary>
        /// Checks the open pages in a fixed order and acts only on the first one found. An open
        /// normal trade page sends 2,29 and an open safe trade page sends 2,121, both setting
        /// m_BackType to 2. An open player list cancels the trade. A room page that is open on its
        /// own is closed and the type reset. If no page is open, nothing happens.
        /// </summary>
        private void BackToBankPage()
        {
            if (null != m_TransactionPage)
            {
                //返回銀行狀態，否則返回大廳
                m_BackType = 2;
                XMain.instance.send(new byte[] { 2, 29 });
            }
            else if (null != m_SafeTransactionPage)
            {
                //返回銀行狀態，否則返回大廳
                m_BackType = 2;
                XMain.instance.send(new byte[] { 2, 121 });
            }
            else if (null != m_TransPlayerListPage)
            {
                this.CancelTradeBackToBank();
            }
            else if (null != m_TransactionRoomPage)
            {
                m_TransactionRoomPage = m_Root.ClosePage<TransactionRoomPage>(m_TransactionRoomPage);
                m_TransactionType = TransactionType.None;
            }
        }

        /// <summary>
        /// With no trade type set, leaves through m_Root.onQuit. Otherwise it sends the cancel for
        /// the trade kind, closes the player list and room page, and resets the type, so a second
        /// call quits instead.
        /// </summary>
        private void CancelTradeBackToBank()
        {
            //返回銀行狀態，否則返回大廳
            if (m_TransactionType == TransactionType.None)
            {
                m_Root.onQuit(null);
            }
            else
            {
                if (m_TransactionType == TransactionType.SafeTrade)
                {
                    XMain.instance.send(new byte[] { 2, 121 });
                }
                else
                {
                    XMain.instance.send(new byte[] { 2, 21 });
                }
                m_TransPlayerListPage = m_Root.ClosePage<TransactionPlayerListPage>(m_TransPlayerListPage);
                m_TransactionRoomPage = m_Root.ClosePage<TransactionRoomPage>(m_TransactionRoomPage);
                m_TransactionType = TransactionType.None;
            }
        }

        /// <summary>
        /// Opens the room page once; a call while it is open does nothing. It wires the shared
        /// record list and points the close button at onBackToBankPage.
        /// </summary>
        public void OnOpenTransactionRoomPageClick()
        {
            if (null == m_TransactionRoomPage)
            {
                m_TransactionRoomPage = m_Root.OpenPage<TransactionRoomPage>(
                    m_TransactionRoomPagePrefab, this.gameObject.transform);
                m_TransactionRoomPage.m_Game02 = m_Root;
                m_TransactionRoomPage.m_TransMgr = this;
                m_TransactionRoomPage.SetAllTradeRecData(ref this.m_AllTradeRecordData);

                if (m_TransactionRoomPage.m_CloseButton != null)
                {
                    UIEventListener.Get(m_TransactionRoomPage.m_CloseButton).onClick = onBackToBankPage;
                }
            }
        }

        /// <summary>
        /// Same setup as OnOpenTransactionRoomPageClick, but it instantiates the prefab directly
        /// under this object instead of going through m_Root.OpenPage.
        /// </summary>
        public void AutoOpenTransactionRoomPage()
        {
            if (null == m_TransactionRoomPage)
            {
                objTransactionRoomPage = GameObject.Instantiate(m_TransactionRoomPagePrefab) as GameObject;
                objTransactionRoomPage.transform.parent = this.gameObject.transform;
                // Setting the parent keeps the world transform, so the local scale is put back to
                // one.
                objTransactionRoomPage.transform.localScale = Vector3.one;
                m_TransactionRoomPage = objTransactionRoomPage.GetComponent<TransactionRoomPage>();
                m_TransactionRoomPage.m_Game02 = m_Root;
                m_TransactionRoomPage.m_TransMgr = this;
                m_TransactionRoomPage.SetAllTradeRecData(ref this.m_AllTradeRecordData);

                if (m_TransactionRoomPage.m_CloseButton != null)
                {
                    UIEventListener.Get(m_TransactionRoomPage.m_CloseButton).onClick = onBackToBankPage;
                }
            }
        }

        void onBackToBankPage(GameObject go)
        {
            BackToBankPage();
        }

        public void SetPlayerFacebookID(string PlayerName, string FacebookID)
        {
            // Forwarded only while the player list is open; otherwise the data is dropped.
            if (null != this.m_TransPlayerListPage)
            {
                this.m_TransPlayerListPage.RcvPlayerFacebookID(PlayerName, FacebookID);
            }
        }

        public void SetPlayerFacebookPhoto(WWW FacebookPhotoData, string PlayerName)
        {
            if (this.m_TransPlayerListPage != null)
            {
                this.m_TransPlayerListPage.RcvFacebookImageData(FacebookPhotoData, PlayerName);
            }
        }

        /// <summary>
        /// Forwarded only while the player list is open; otherwise the update is dropped.
        /// </summary>
        public void UpdateTradePlayerList(string PlayerName, string Gender, int UpdateType)
        {
            if (null != this.m_TransPlayerListPage)
            {
                this.m_TransPlayerListPage.UpdateFriendStatus(PlayerName, Gender, UpdateType);
            }
        }

        /// <summary>
        /// 2398 增加可交易的名單清單
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvAddAllPlayersData(ref byte[] Data)
        {
            List<string> PlayersNameList = null;
            string AllPlayersName =
                TextTool.safeGetUTF16String(Data, 2, Data.Length - 2);

            PlayersNameList = new List<string>(AllPlayersName.Split(','));

            if (this.m_TransPlayerListPage == null)
            {
                //優玩家名單清單
                if (this.m_TransactionRoomPage != null && m_Root != null)
                {
                    this.m_TransPlayerListPage = m_Root.OpenPage<TransactionPlayerListPage>
                        (m_TransPlayerListPrefab, m_TransactionRoomPage.transform);
                    if (this.m_TransPlayerListPage != null)
                    {
                        this.m_TransPlayerListPage.m_Game02 = m_Root;
                        this.m_TransPlayerListPage.m_TransMgr = this;

                        ////優化圖片更迭問題
                        if (PlayersNameList != null)
                        {
                            for (int i = 0; i < PlayersNameList.Count; i++)
                            {
                                string MessageData = PlayersNameList[i];
                                this.m_TransPlayerListPage.AddSinglePlayerData(ref MessageData);
                            }
                        }
                        //優化圖片更迭問題
                        if (this.m_TransPlayerListPage.m_SliderPanel != null)
                        {
                            if (this.m_TransPlayerListPage.m_SliderPanel.m_SliderBar != null)
                            {
                                // Moves the slider to 1 and back to 0, so the value changes twice
                                // and ends at the top even if it was already 0; then the container
                                // is resized.
                                this.m_TransPlayerListPage.m_SliderPanel.m_SliderBar.value = 1f;
                                this.m_TransPlayerListPage.m_SliderPanel.m_SliderBar.value = 0f;
                            }
                            this.m_TransPlayerListPage.m_SliderPanel.ResizeContainer();
                        }
                    }
                }
            }

            return true;
        }

        public bool RcvRemovePlayersData(ref byte[] Data)
        {
            if (m_Root == null)
            {
                return true;
            }

            // Names after the header, comma separated.
            string[] PlayerAry = TextTool.safeGetUTF16String(Data, 2, Data.Length - 2).Split(',');
            if (PlayerAry.Length < 1)
            {
                return true;
            }

            // With the list open, the names are removed from it. Otherwise, for a packet whose
            // second byte is 0x79 while the safe trade page is open, an empty first name or the
            // player's own name closes that page.
            if (this.m_TransPlayerListPage != null)
            {
                //刪除玩家名單清單
                this.m_TransPlayerListPage.RemovePlayersData(ref PlayerAry);
            }
            else if (Data[1] == 0x79 && null != m_SafeTransactionPage
                && null != XMain.instance.lobby && null != XMain.instance.lobby.basicInfo)
            {
                if (string.IsNullOrEmpty(PlayerAry[0]) || PlayerAry[0].Equals(Lobby.BasicInfo.playerName))
                {
                    ////取消保險箱交易
                    this.m_SafeTransactionPage = m_Root.ClosePage<SafeTransactionPage>(this.m_SafeTransactionPage);
                    // A value of 2 means a back request is pending, so the flow continues into
                    // BackToBankPage; the value is reset to 0 afterwards.
                    if (m_BackType == 2)
                    {
                        this.BackToBankPage();
                    }
                    else if (null != m_SafeTransactionPage)
                    {
                        XMain.instance.lobby.basicInfo.delBackEvent(m_TransactionRoomPage.gameObject);
                    }

                    m_BackType = 0;
                }
            }
            return true;
        }

        /// <summary>
        /// 2398 增加單商單名單清單
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool RcvAddSinglePlayerData(ref byte[] Data)
        {
            // Uses Unity's object truth test, so a destroyed page counts as absent.
            if (this.m_TransPlayerListPage)
            {
                string MessageData = TextTool.safeGetUTF16String(Data, 2, Data.Length - 2);
                //優化圖片更迭問題
                this.m_TransPlayerListPage.AddSinglePlayerData(ref MessageData);
            }
            return true;
        }

        /// <summary>
        /// When Data[2] is 2 or more, the text starts at byte 7 and is tab separated: the second
        /// field is the name, and under languageCode 18 a third field is the safe value. For
        /// example, "x\tName\t100" gives Name and "100". Lower values read the whole text from byte
        /// 18 as the name. An exception leaves the name empty, but the page still opens.
        /// </summary>
        public bool RcvBeginTrade(ref byte[] Data)
        {
            //交易開始
            if (m_Root == null)
            {
                return true;
            }
            string PlayerName = string.Empty;
            string FacebookSafeValue = string.Empty;
            try
            {
                int StringStartBit = 18;
                if (Data[2] >= 2)
                {
                    StringStartBit = 7;
                }
                PlayerName = TextTool.safeGetUTF16String(Data, StringStartBit, Data.Length - StringStartBit);
                if (Data[2] >= 2)
                {
                    string[] SafeAndName = PlayerName.Split('\t');
                    if (SafeAndName.Length >= 2)
                    {
                        PlayerName = SafeAndName[1];

                        if (RentetiaUtility.languageCode == 18 && SafeAndName.Length >= 3)
                        {
                            FacebookSafeValue = SafeAndName[2];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PlayerName = string.Empty;
                Debug.Log("Game02 Rcv BeginTrade Error Message = " + ex.Message);
            }

            // Second byte 0x17 opens or updates the normal trade page and 0x7B the safe trade
            // page; in either case the player list is closed at the end.
            if (Data[1] == 0x17)
            {
                if (null == m_TransactionPage)
                {
                    m_TransactionPage = m_Root.OpenPage<TransactionPage>(
                        m_TransactionPrefab, this.transform);
                }
                if (null != m_TransactionPage)
                {
                    m_TransactionPage.m_Root = m_Root;
                    m_TransactionPage.SetTradePlayerName(PlayerName);
                }
            }
            else if (Data[1] == 0x7B)
            {
                if (null == m_SafeTransactionPage)
                {
                    m_SafeTransactionPage = m_Root.OpenPage<SafeTransactionPage>(
                        m_SafeTransactionPagePrefab, this.transform);
                }
                if (null != m_SafeTransactionPage)
                {
                    if (RentetiaUtility.languageCode == 18)
                    {
                        // The partner's photo is looked up by name from the lobby's Facebook photo
                        // store.
                        m_SafeTransactionPage.SpriteFB.mainTexture = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(PlayerName);
                    }

                    if (RentetiaUtility.languageCode == 18)
                    {
                        m_SafeTransactionPage.SetTradePlayerSafeValue(FacebookSafeValue);
                    }
                    m_SafeTransactionPage.m_Game02 = m_Root;
                    m_SafeTransactionPage.SetTradePlayerName(PlayerName);
                }
            }
            m_TransPlayerListPage = m_Root.ClosePage<TransactionPlayerListPage>(m_TransPlayerListPage);
            return true;
        }

        public bool RcvTradeMoney(ref byte[] Data)
        {
            //交易對象目前輸入的金額
            if (m_TransactionPage != null)
            {
                // Layout: byte 2 is passed through, bytes 3 to 6 hold the amount, and the name
                // starts at byte 7.
                int TradeMoney = ServiceHardSocket.bytesToInt32(
                    new byte[] { Data[3], Data[4], Data[5], Data[6] }, 0);

                string PlayerName = TextTool.safeGetUTF16String(Data, 7, Data.Length - 7);

                m_TransactionPage.RcvTradeMoney(Data[2], PlayerName, TradeMoney);
            }
            return true;
        }

        public bool RcvTradeCard(ref byte[] Data)
        {
            //交易對象目前選擇的卡
            if (m_TransactionPage)
            {
                // The whole packet is handed on; the page does its own decoding.
                m_TransactionPage.RcvSelectTradeCardResult(ref Data);
            }
            return true;
        }

        public bool RcvTradeConfirmResult(ref byte[] Data)
        {
            //交易確認結果
            if (m_TransactionPage != null)
            {
                // Byte 2 carries the confirm result.
                m_TransactionPage.RcvTradeConfirmResult(Data[2]);
            }
            return true;
        }

        /// <summary>
        /// Server-side counterpart of CancelTradeBackToBank. It closes the normal trade page; with
        /// m_BackType 0 it removes the lobby back event registered for the room page, otherwise it
        /// continues with BackToBankPage. Either way m_BackType ends as 0.
        /// </summary>
        public bool RcvCancelTradeBackToBank(ref byte[] Data)
        {
            if (m_TransactionType == TransactionType.None)
            {
                m_Root.onQuit(null);
            }
            else
            {
                m_TransactionPage = m_Root.ClosePage<TransactionPage>(m_TransactionPage);
                if (m_BackType == 0)
                {
                    if (null != XMain.instance.lobby && null != XMain.instance.lobby.basicInfo)
                    {
                        XMain.instance.lobby.basicInfo.delBackEvent(m_TransactionRoomPage.gameObject);
                    }
                }
                else
                {
                    this.BackToBankPage();
                } m_BackType = 0;
            }
            return true;
        }

        /// <summary>
        /// After the header is cut: record number at 0, file time at 8, own money at 16, own item
        /// ID and amount at 20 and 22, own status at 24, partner money at 25, partner item ID and
        /// amount at 29 and 31, partner status at 33, and the partner name from 35; byte 34 is not
        /// read.
        /// </summary>
        public bool RcvSafeTradeWaitForComfirmList(ref byte[] Data)
        {
            //等待中的交易清單
            byte[] dataNew = ServiceHardSocket.cutArray(Data, 2, Data.Length - 2);
            long RecNo = BitConverter.ToInt64(dataNew, 0);

            TradeRecordData RecData = new TradeRecordData();
            int DataIndex = m_AllTradeRecordData.FindIndex((Rec) =>
            {
                return Rec.m_RecNo.Equals(RecNo);
            });

            if (DataIndex != -1)
            {
                // Starts from the stored record when the number matches, so the fields below
                // overwrite its values.
                RecData = this.m_AllTradeRecordData[DataIndex];
            }

            RecData.m_RecNo = RecNo;
            // FromFileTime converts the Windows file time to local time.
            RecData.m_TradeTime = DateTime.FromFileTime(BitConverter.ToInt64(dataNew, 8));
            RecData.m_PlayerMoney = ServiceHardSocket.bytesToInt32(
                new byte[] { dataNew[16], dataNew[17], dataNew[18], dataNew[19] }, 0);
            RecData.m_PlayerItemID = ServiceHardSocket.bytetoShort(
                new byte[] { dataNew[20], dataNew[21] }, 0);
            RecData.m_PlayerItemAmount = ServiceHardSocket.bytetoShort(
                new byte[] { dataNew[22], dataNew[23] }, 0);
            RecData.m_PlayerStatus = dataNew[24]; //自己狀態
            RecData.m_TradePlayerMoney = ServiceHardSocket.bytesToInt32(
                new byte[] { dataNew[25], dataNew[26], dataNew[27], dataNew[28] }, 0);
            RecData.m_TradePlayerItemID = ServiceHardSocket.bytetoShort(
                new byte[] { dataNew[29], dataNew[30] }, 0);
            RecData.m_TradePlayerItemAmount = ServiceHardSocket.bytetoShort(
                new byte[] { dataNew[31], dataNew[32] }, 0);
            RecData.m_TradePlayerStatus = dataNew[33];
            RecData.m_TradePlayerName = TextTool.safeGetUTF16String(dataNew, 35, dataNew.Length - 35);
            // A new record takes the next serial number and is placed at index 0. An existing
            // record keeps its serial number and stays at its index.
            if (DataIndex == -1)
            {
                // The first new record gets 999999, the next 999998.
                RecData.m_UITradeSerialNo = this.m_TradeRecSerialNo--;
                if (this.m_AllTradeRecordData.Count == 0)
                {
                    this.m_AllTradeRecordData.Add(RecData);
                }
                else
                {
                    this.m_AllTradeRecordData.Insert(0, RecData);
                }
            }
            else
            {
                RecData.m_UITradeSerialNo = this.m_AllTradeRecordData[DataIndex].m_UITradeSerialNo;
                this.m_AllTradeRecordData[DataIndex] = RecData;
            }

            // Refreshes the room page only if it is open; otherwise the record stays in the list
            // that is handed over when the page opens.
            if (this.m_TransactionRoomPage != null)
            {
                this.m_TransactionRoomPage.SetTradeRecItem(RecData);
            }




            return true;
        }

        //自己是否啟動保險箱
        public bool RcvSelfSafeTradeLocked(ref byte[] Data)
        {
            // The whole packet goes to the safe trade page if it is open.
            if (this.m_SafeTransactionPage != null)
            {
                this.m_SafeTransactionPage.RcvSelfLocked(ref Data);
            }
            return true;
        }

        //對方是否啟動保險箱
        public bool RcvPlayerSafeTradeLocked(ref byte[] Data)
        {
            // The whole packet goes to the safe trade page if it is open.
            if (this.m_SafeTransactionPage != null)
            {
                this.m_SafeTransactionPage.RcvPlayerLocked(ref Data);
            }
            return true;
        }
    }
}

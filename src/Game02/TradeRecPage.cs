/*
 * Shows one trade record in the transaction room and drives its confirm and abort buttons.
 * SetMultiLanguageUIText fills the caption labels with localized system messages. SetPageData
 * copies a TradeRecordData into the data labels, indexed by AllDataLabelName, then calls
 * SetStatusText to choose the status message and button layout from the two parties' status bytes.
 * The button mode is kept in m_BtnType and the record number in m_RecNo, and the click handlers
 * read both later. SetPageData must therefore run before a button is pressed, or the handlers act
 * on a zero or earlier record number.
 */
using System;
using UnityEngine;
using Lobby;
using LORLAVO;
using Utility;

namespace Game02
{

    public class TradeRecPage : MonoBehaviour
    {
        //等於交易紀錄頁面
        [HideInInspector]
        public TransactionRoomPage m_Root;
        /// <summary>
        /// Data labels, read by AllDataLabelName position, so at least nine entries are needed in
        /// that order.
        /// </summary>
        public UILabel[] m_AllDataLb;
        /// <summary>
        /// Caption labels, filled in order from the message table in SetMultiLanguageUIText.
        /// </summary>
        public UILabel[] m_AllCaptionLb;
        // m_BtnType => 0:協商, 1:等待同意, 2:對方等待同意
        int m_BtnType = 0;
        /// <summary>
        /// Record number of the shown record, sent after a two-byte command as the bytes from
        /// BitConverter.GetBytes; reset to 0 once the record is removed.
        /// </summary>
        long m_RecNo;//用這個換取數據

        //全部的數字格，代換為成交紀錄名稱
        enum AllDataLabelName
        {
            RecNo = 0,
            TradePlayerName = 1,
            TradeTime = 2,
            TradePlayerStatus = 3,
            TradePlayerMoney = 4,
            PlayerMoney = 5,
            TradePlayerItem = 6,
            PlayerItem = 7,
            TradeStatus = 8
        }

        public void SetMultiLanguageUIText()
        {
            // Caption i gets the message at position i; the table holds 13 IDs.
            int[] _SystemMessage ={ 102094, 102095, 102096, 102097, 102098, 102099, 
                                  102100, 102101, 102101, 102102, 102102 ,102074,102073};

            for (int i = 0; i < this.m_AllCaptionLb.Length; i++)
            {
                // Caption 12 keeps the text it already has; its table entry is never read here.
                if (i == 12) continue;
                this.m_AllCaptionLb[i].text = RentetiaUtility.GetSystemMsg(_SystemMessage[i]);
            }
        }

        public void SetPageData(TradeRecordData RecData)
        {
            int MessageType = 0;
            // Stored first so the button handlers act on this record.
            this.m_RecNo = RecData.m_RecNo;

            this.m_AllDataLb[(int)AllDataLabelName.RecNo].text =
                RecData.m_RecNo.ToString();

            this.m_AllDataLb[(int)AllDataLabelName.TradePlayerName].text =
                RecData.m_TradePlayerName; 
            // With languageCode 18, names longer than 18 characters are cut; a 20-character name
            // shows its first 18 characters followed by "...".
            if (RentetiaUtility.languageCode == 18 && RecData.m_TradePlayerName.Length > 18)
            {                
                this.m_AllDataLb[(int)AllDataLabelName.TradePlayerName].text = RecData.m_TradePlayerName.Substring(0,18) + "...";           
            }
            // Formats the time with the invariant culture and parses it back, so the sub-second
            // part of the ticks is dropped and the value has unspecified kind before it goes to
            // TimeEquation.
            System.DateTime datetimeOrg =
                new System.DateTime(
                    System.DateTime.ParseExact(
                        RecData.m_TradeTime.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture),
                        "yyyy/MM/dd HH:mm:ss",
                        System.Globalization.CultureInfo.InvariantCulture
                        ).Ticks
                        );

            this.m_AllDataLb[(int)AllDataLabelName.TradeTime].text = LorlavoOutFunction.TimeEquation(datetimeOrg, "yyyy/MM/dd HH:mm:ss");

            // Raw status number first; it is replaced below when the status is 0, 1 or 2.
            this.m_AllDataLb[(int)AllDataLabelName.TradePlayerStatus].text =
                RecData.m_TradePlayerStatus.ToString();

            this.m_AllDataLb[(int)AllDataLabelName.TradePlayerMoney].text =
                RecData.m_TradePlayerMoney.ToString();

            this.m_AllDataLb[(int)AllDataLabelName.PlayerMoney].text =
                RecData.m_PlayerMoney.ToString();

            // Only statuses 0 to 2 have their own message; any other value keeps the numeric text
            // set above.
            if (RecData.m_TradePlayerStatus == 0) MessageType = 102082;
            else if (RecData.m_TradePlayerStatus == 1) MessageType = 102083;
            else if (RecData.m_TradePlayerStatus == 2) MessageType = 102084;

            if (MessageType != 0)
            {
                this.m_AllDataLb[(int)AllDataLabelName.TradePlayerStatus].text =
                    RentetiaUtility.GetSystemMsg(MessageType);
            }

            // An item is shown only when its ID is non-zero and ItemInfo returns data for it, as
            // "name×amount" (an amount of 3 gives "name×3"); otherwise message 102110 is shown.
            ItemInfo Info = ItemInfo.getItemInfo(RecData.m_TradePlayerItemID);

            if (Info != null && !RecData.m_TradePlayerItemID.Equals(0))
            {
                this.m_AllDataLb[(int)AllDataLabelName.TradePlayerItem].text =
                    string.Format("{0}×{1}", Info.itemName, RecData.m_TradePlayerItemAmount.ToString());
            }
            else
            {
                //這裡需要顯示無
                this.m_AllDataLb[(int)AllDataLabelName.TradePlayerItem].text =
                    RentetiaUtility.GetSystemMsg(102110);
            }

            // Same rule for the player's own item, reusing Info.
            Info = ItemInfo.getItemInfo(RecData.m_PlayerItemID);
            if (Info != null && !RecData.m_PlayerItemID.Equals(0))
            {
                this.m_AllDataLb[(int)AllDataLabelName.PlayerItem].text =
                    string.Format("{0}×{1}", Info.itemName, RecData.m_PlayerItemAmount.ToString());
            }
            else
            {
                //這裡需要顯示無
                this.m_AllDataLb[(int)AllDataLabelName.PlayerItem].text =
                    RentetiaUtility.GetSystemMsg(102110);
            }



            // Runs after the fields are filled because it overwrites the status label and moves
            // the buttons.
            this.SetStatusText(RecData.m_PlayerStatus, RecData.m_TradePlayerStatus);


        }

        /// <summary>
        /// Equal non-zero statuses give mode 1 or 2; every other pair keeps mode 0 and takes its
        /// message from the switch. For example, self 1 and partner 1 give mode 1 with 102085,
        /// while self 1 and partner 2 give mode 0 with 102091. A pair with no case leaves
        /// MessageType 0, so the previous status text stays.
        /// </summary>
        private void SetStatusText(byte SelfStatus, byte TradePlayerStatus)
        {
            int MessageType = 0;
            // Reset on each call, so a reused page does not keep the previous record's mode.
            this.m_BtnType = 0;

            if (SelfStatus == TradePlayerStatus && SelfStatus != 0)
            {
                if (SelfStatus == 1)
                {
                    //等待對方同意
                    this.m_BtnType = 1;
                    MessageType = 102085;
                }
                else if (SelfStatus == 2)
                {
                    //對方等待你同意
                    this.m_BtnType = 2;
                    MessageType = 102086;
                }
            }
            else
            {
                switch (SelfStatus)
                {
                    case 0:
                        if (TradePlayerStatus == 0)
                        {
                            MessageType = 102087;
                        }
                        else if (TradePlayerStatus == 1)
                        {
                            MessageType = 102088;
                        }
                        else if (TradePlayerStatus == 2)
                        {
                            MessageType = 102089;
                        }
                        break;
                    // No branch for partner status 1 here, because equal statuses were handled
                    // above.
                    case 1:
                        if (TradePlayerStatus == 0)
                        {
                            MessageType = 102090;
                        }
                        else if (TradePlayerStatus == 2)
                        {
                            MessageType = 102091;
                        }
                        break;
                    case 2:
                        if (TradePlayerStatus == 0)
                        {
                            MessageType = 102092;
                        }
                        else if (TradePlayerStatus == 1)
                        {
                            MessageType = 102093;
                        }
                        break;
                }
            }

            // Looks up the confirm caption by child path on each call. Mode 0 uses 102073 and sits
            // at x -200 beside the abort button; other modes use 102105, centred at x 0.
            UILabel btnLabel = transform.FindChild("ComfirmBtn/Caption").GetComponent<UILabel>();
            btnLabel.text = RentetiaUtility.GetSystemMsg(this.m_BtnType == 0 ? 102073 : 102105);
            btnLabel.transform.parent.transform.localPosition = new Vector3(this.m_BtnType == 0 ? -200 : 0, -248);

            // The abort button is active only in mode 0.
            var btnAbort = this.transform.FindChild("AbortBtn").GetComponent<UIButton>();
            btnAbort.gameObject.SetActive(this.m_BtnType == 0 ? true : false);

            if (MessageType != 0)
            {
                // Messages hold literal backslash-n pairs, which are turned into real line breaks.
                this.m_AllDataLb[(int)AllDataLabelName.TradeStatus].text =
                    RentetiaUtility.GetSystemMsg(MessageType).Replace("\\n","\n");
            }
        }

        public void OnHidePage()
        {
            // Only deactivates the object, so the page can be filled again later.
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// OK callback of the mode-0 box; sends bytes 2,127 merged with the record number.
        /// </summary>
        void SureClick(GameObject Sender)
        {
            XMain.instance.send(Communication.ServiceHardSocket.mergeArray(
                    new byte[]{2,127},
                    BitConverter.GetBytes(this.m_RecNo))
                );
        }

        /// <summary>
        /// In mode 0 only a confirmation box opens, and SureClick sends once it is accepted. In
        /// other modes the record is removed from the room first; sending, clearing and hiding
        /// happen only when RemoveRec returns true.
        /// </summary>
        public void OnSureBtnClick()
        {
            //同意這個交易 
            if (this.m_BtnType == 0)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102103).Replace("\\n", "\n")
                    , SureClick, null, MsgBoxType.MsgBoxType_Ok);   
                return;
            }
                      
            if (this.m_Root.RemoveRec(this.m_RecNo))
            {
                XMain.instance.send(Communication.ServiceHardSocket.mergeArray(
                    new byte[]{2,129},
                    BitConverter.GetBytes(this.m_RecNo))
                );
                // Cleared after sending, so the page no longer points at the removed record.
                this.m_RecNo = 0;
                OnHidePage();
            }
            
        }

        /// <summary>
        /// OK callback of the abort box; sends bytes 2,128 with the record number and leaves the
        /// record and page as they are.
        /// </summary>
        void AbortClick(GameObject Sender)
        {
            XMain.instance.send(Communication.ServiceHardSocket.mergeArray(
                    new byte[]{2,128},
                    BitConverter.GetBytes(this.m_RecNo))
                );
        }

        /// <summary>
        /// Asks for confirmation first; AbortClick runs only if the box is accepted.
        /// </summary>
        public void OnAbortBtnClick()
        {
            //取消交易
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102104).Replace("\\n", "\n")
                    , AbortClick, null, MsgBoxType.MsgBoxType_Ok);   
        }

    }
}

/*
 * Builds and maintains the trade-record list of the transaction room and starts normal or safe
 * trades. Start wires the two trade-type buttons. A normal trade goes straight to
 * CheckTransactionCondition. A safe trade first opens a SafeTradeNoticePage that keeps a
 * back-reference to this page. Record data is kept in m_TransMgr.m_AllTradeRecordData. The grid
 * rows mirror that data, and each row is named by its m_UITradeSerialNo. Lookups, updates, the
 * detail button and removal all find rows by that name. The detail panel m_TradeRecPage is
 * refreshed whenever the record it shows is set again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LORLAVO;
using Utility;
namespace Game02
{
    public class TransactionRoomPage : MonoBehaviour {

		[HideInInspector]
		public Game02 m_Game02 ;
        [HideInInspector]
        public TransactionMgr m_TransMgr;
        public GameObject m_TransPswPrefab;
        public GameObject m_TradeRecItemPrefab;
        public GameObject m_SafeTradeNoticePagePrefab;
        public GameObject m_CloseButton;
        public UIScrollView m_ScrollView;
        public UIBetterGrid m_TradeRecGrid;
        //詳細紀錄的面版
        public TradeRecPage m_TradeRecPage;

        //------------------------------------------------------------------------保險交易須知確認頁面
        private SafeTradeNoticePage m_SafeTradeNoticePage = null;
        //------------------------------------------------------------------------密碼
        private TransactionPswInputPage m_PswPage = null;
        /// <summary>
        /// Name (serial number) of the record shown in m_TradeRecPage. SetTradeRecItem compares it
        /// so that an update to that record also refreshes the open detail panel.
        /// </summary>
        private string m_OpenedRecName = null;

		void Start ()
        {
            UIButton btn;
            btn = transform.FindChild("TransactionTypeBG/NormanTransBtn").GetComponent<UIButton>();
            UIEventListener.Get(btn.gameObject).onClick = OnNormalTransClick;

            btn = transform.FindChild("TransactionTypeBG/SafeTransBtn").GetComponent<UIButton>();
            UIEventListener.Get(btn.gameObject).onClick = OnSafeTransBtnClick;

            // The detail panel gets its root before its texts are set, so it can reach back to
            // this page.
            m_TradeRecPage.m_Root = this;
            m_TradeRecPage.SetMultiLanguageUIText();
            
            //---------------------------隱藏關閉交易按鈕
            if (RentetiaUtility.languageCode == 18)
            {
                GameObject closeBtn = transform.Find("TransactionTypeBG/CloseBtn").gameObject;
                closeBtn.SetActive(false);
                Invoke("ShowTrans",1f);
            }
		}

        void ShowTrans()
        {
            GameObject gridObj = transform.Find("TransListBg/Scroll View/Grid").gameObject;
            // The notice opens only when the record grid is still empty one second after Start.
            if (gridObj.transform.childCount == 0)
            {
                OnSafeTransBtnClick(null);
            }
        }
		void OnDestroy()
		{
			// ClosePage returns the value stored back into the field, so each page reference is
			// updated as it is closed.
			if(m_PswPage !=null){
				m_PswPage = m_Game02.ClosePage<TransactionPswInputPage>(m_PswPage);
			}
			if(m_SafeTradeNoticePage!=null){
				m_SafeTradeNoticePage = m_Game02.ClosePage<SafeTradeNoticePage>(m_SafeTradeNoticePage);
			}

		}
		//[used]
        void OnSafeTransBtnClick(GameObject Sender)
        {
            // The first click creates the notice page under this transform. Later clicks re-show
            // the same instance instead of creating another. Either way the transaction type
            // becomes SafeTrade.
            if (m_SafeTradeNoticePage == null)
            {
				m_SafeTradeNoticePage = m_Game02.OpenPage<SafeTradeNoticePage>(m_SafeTradeNoticePagePrefab,transform);
                m_SafeTradeNoticePage.m_TransRoomPage = this;
                m_TransMgr.m_TransactionType = TransactionMgr.TransactionType.SafeTrade;
            }
            else
            {
                m_TransMgr.m_TransactionType = TransactionMgr.TransactionType.SafeTrade;
                NGUITools.SetActive(m_SafeTradeNoticePage.gameObject, true);
            }
        }
		//[used]
        void OnNormalTransClick(GameObject Sender)
        {
            m_TransMgr.m_TransactionType = TransactionMgr.TransactionType.NormalTrade;
            CheckTransactionCondition();
        }
 
        public void CheckTransactionCondition()
        {
            // The checks run in order: level 0, then level below 50, then the password type. If
            // the level passes but the type is neither 13 nor 14, nothing happens.
            int UsePswType = m_Game02.m_UsePswType;

            //角色50級以上才能使用
            if (Lobby.BasicInfo.Level == 0)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102051), null, null, MsgBoxType.MsgBoxType_Ok);
            }
            else if (Lobby.BasicInfo.Level < 50)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102040), null, null, MsgBoxType.MsgBoxType_Ok);
            }
            else if (UsePswType == 13 || UsePswType == 14)
            {
                // The opcode follows the current trade type: 2 for NormalTrade, 102 for anything
                // else. After sending, the safe-trade notice page is closed and its reference is
                // replaced with ClosePage's return value.
                m_Game02.SendPacket((byte)(m_TransMgr.m_TransactionType == TransactionMgr.TransactionType.NormalTrade ? 2 : 102), System.Text.Encoding.Unicode.GetBytes("㍿"));
                m_SafeTradeNoticePage = m_Game02.ClosePage<SafeTradeNoticePage>(m_SafeTradeNoticePage);
            }
        }
        void OnOpenTransPageClick(GameObject Sender)
        {
            // An empty password sends nothing. It shows a message chosen by m_UsePswType (279 for
            // 13, 102025 for 14), and any other type shows nothing.
            string Psw = m_PswPage.transform.FindChild("PswInput").GetComponent<UIInput>().value;
            if (!string.IsNullOrEmpty(Psw))
            {
                m_PswPage.GetComponent<TitlePage>().ClosePage();
                if (m_TransMgr.m_TransactionType == TransactionMgr.TransactionType.NormalTrade)
                {
                    m_Game02.SendPacket(2, System.Text.Encoding.Unicode.GetBytes(Psw));
                }
                else if (m_TransMgr.m_TransactionType == TransactionMgr.TransactionType.SafeTrade)
                {
                    // Only the safe-trade branch closes the notice page, since only that flow
                    // opens it.
                    m_Game02.SendPacket(102, System.Text.Encoding.Unicode.GetBytes(Psw));
                    m_SafeTradeNoticePage = m_Game02.ClosePage<SafeTradeNoticePage>(m_SafeTradeNoticePage);
                }
            }
            else
            {
                if (m_Game02.m_UsePswType == 13)
                {
                    //沒輸入訊息
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(279), null, null, MsgBoxType.MsgBoxType_Ok);
                }
                else if (m_Game02.m_UsePswType == 14)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102025), null, null, MsgBoxType.MsgBoxType_Ok);
                }
            }
        }
        void SetTradeStatusText(Transform Trans, byte SelfStatus, byte TradePlayerStatus)
        {
            // Both results start at 0. If a status matches none of the enum values checked,
            // message id 0 is looked up.
            int SelfResult = 0;
            int TradePlayerResult = 0;
            UILabel SelfLabel = Trans.FindChild("SelfStatus").GetComponent<UILabel>();
            UILabel TradePlayerLabel = Trans.FindChild("TradePlayerStatus").GetComponent<UILabel>();

            // When both sides share the same non-None status, a combined wording is used. For
            // example, Suss/Suss gives 102073 for self and 102075 for the partner. Any mismatch,
            // or None on both sides, falls to the per-side messages below. For example, Suss/None
            // gives 102077 and 102079.
            if (SelfStatus == TradePlayerStatus && SelfStatus != (byte)TransactionMgr.PlayerStatus.None)
            {

                if (SelfStatus == (byte)TransactionMgr.PlayerStatus.Suss)
                {
                    SelfResult = 102073;
                }
                else if (SelfStatus == (byte)TransactionMgr.PlayerStatus.Cancel)
                {
                    SelfResult = 102074;
                }
                TradePlayerResult = 102075;
            }
            else
            {
                if (SelfStatus == (byte)TransactionMgr.PlayerStatus.None)
                {
                    SelfResult = 102076;
                }
                else if (SelfStatus == (byte)TransactionMgr.PlayerStatus.Suss)
                {
                    SelfResult = 102077;
                }
                else if (SelfStatus == (byte)TransactionMgr.PlayerStatus.Cancel)
                {
                    SelfResult = 102078;
                }

                if (TradePlayerStatus == (byte)TransactionMgr.PlayerStatus.None)
                {
                    TradePlayerResult = 102079;
                }
                else if (TradePlayerStatus == (byte)TransactionMgr.PlayerStatus.Suss)
                {
                    TradePlayerResult = 102080;
                }
                else if (TradePlayerStatus == (byte)TransactionMgr.PlayerStatus.Cancel)
                {
                    TradePlayerResult = 102081;
                }
            }

            SelfLabel.text = RentetiaUtility.GetSystemMsg(SelfResult);
            TradePlayerLabel.text = RentetiaUtility.GetSystemMsg(TradePlayerResult);
        }

        //[used]
        //開啟細部的紀錄
        void OnOpenRecPageBtnClick(GameObject Sender)
        {
            // The button's GameObject was renamed to the record's serial number in
            // SetTradeRecItem, so its name converts back to the serial used for the lookup.
            int Result = m_TransMgr.m_AllTradeRecordData.FindIndex((TradeRecordData TheData) =>
            {
                return TheData.m_UITradeSerialNo.Equals(System.Convert.ToInt32(Sender.name));
            });
            // The panel opens only when no other record is already shown. A second click while it
            // is open is ignored.
            if (Result != -1 && m_TradeRecPage.gameObject.activeSelf == false)
            {
                m_TradeRecPage.gameObject.SetActive(true);
                // Remembers which record is open, so later updates to it reach the panel.
                m_OpenedRecName = Sender.name;
                m_TradeRecPage.SetPageData(m_TransMgr.m_AllTradeRecordData[Result]);
            }
        }

        /// <summary>
        /// Creates or updates one grid row for a record, keyed by the serial number as the row
        /// name. Calling it again with the same serial only refreshes the time, name and status
        /// texts. The button setup is done just once, on creation.
        /// </summary>
        public void SetTradeRecItem(TradeRecordData RecData)
        {
            bool NeedCreate = false;
            Transform ItemTrans = null;
			string Name = RecData.m_UITradeSerialNo.ToString();
            // Linear search over existing rows, so a duplicate serial updates the existing row
            // instead of adding a second one.
            for (int Idx = 0; Idx < m_TradeRecGrid.transform.childCount; ++Idx)
            {
                if (m_TradeRecGrid.transform.GetChild(Idx).name.Equals(Name) == true)
                {
                    ItemTrans = m_TradeRecGrid.transform.GetChild(Idx);
                    break;
                }
            }
            if (ItemTrans == null)
            {
                NeedCreate = true;
                //生成UI實體
                GameObject NewTransObj = Instantiate(m_TradeRecItemPrefab) as GameObject;
                NewTransObj.name = RecData.m_UITradeSerialNo.ToString();
                NewTransObj.transform.parent = m_TradeRecGrid.transform;
                // Position and scale are reset after re-parenting so the row takes the grid's
                // space. The grid's sort and wrap at the end place it.
                NewTransObj.transform.localPosition = Vector3.zero;
                NewTransObj.transform.localScale = Vector3.one;
                ItemTrans = NewTransObj.transform;
            }


            UILabel TheLabel = ItemTrans.FindChild("Time").GetComponent<UILabel>();
            // Formats the time with seconds and parses it back with the same pattern, so the value
            // passed on keeps only whole seconds.
            DateTime TimeValue = DateTime.ParseExact(RecData.m_TradeTime.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

            TheLabel.text = LORLAVO.LorlavoOutFunction.TimeEquation(TimeValue,"yyyy/MM/dd\nHH:mm:ss");
            TheLabel = ItemTrans.FindChild("Name").GetComponent<UILabel>();
            TheLabel.text = RecData.m_TradePlayerName;
            SetTradeStatusText(ItemTrans, RecData.m_PlayerStatus, RecData.m_TradePlayerStatus);

			if (NeedCreate == true)
            {
                UIButton DetailBtn = ItemTrans.FindChild("DetailBtn").GetComponent<UIButton>();
                // Renaming the button to the serial is what OnOpenRecPageBtnClick relies on to
                // find the record.
                DetailBtn.name = RecData.m_UITradeSerialNo.ToString();
                UIEventListener.Get(DetailBtn.gameObject).onClick = OnOpenRecPageBtnClick;
                TheLabel = DetailBtn.transform.FindChild("Caption").GetComponent<UILabel>();
                TheLabel.text = RentetiaUtility.GetSystemMsg(102072);
	        }

            //讓只有七筆以上的時候贓物交易面版上的清單才會滾動
            ItemTrans = transform.FindChild("TransListBg");
            // The collider that drives scrolling is on only when the manager holds at least 7
            // records. For example, 6 records leave it off and 7 turn it on. This counts the data
            // list, not the grid rows.
            if (m_TransMgr.m_AllTradeRecordData.Count>=7)
            {
                ItemTrans.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                ItemTrans.GetComponent<BoxCollider>().enabled = false;
            }
			//因為詳細說明那邊可以在事務房間打開的時候也會同步更新紀錄的資料,所以要先檢查
			if(m_TradeRecPage !=null && m_TradeRecPage.gameObject.activeSelf && Name.Equals(m_OpenedRecName)){
				m_TradeRecPage.SetPageData(RecData);
			}
            // Runs on every call, so the grid is re-sorted and re-laid out after each single
            // record.
            m_TradeRecGrid.SortAlphabetically();
            m_TradeRecGrid.WrapContent();
        }

        /// <summary>
        /// Feeds each record through SetTradeRecItem in list order. Rows for records missing from
        /// the list are left in the grid.
        /// </summary>
        public void SetAllTradeRecData(ref List<TradeRecordData> AllRecData)
        {
            for (int Count = 0; Count < AllRecData.Count; ++Count)
            {
                SetTradeRecItem(AllRecData[Count]);
            }
        }


        /// <summary>
        /// Returns true only when the record exists in the data list and a grid row with its serial
        /// name is found. If the row is missing, the data entry is not removed and false is
        /// returned.
        /// </summary>
        public bool RemoveRec(long RecNo)
        {
            int Result = m_TransMgr.m_AllTradeRecordData.FindIndex((TradeRecordData TheData) =>
            {
                return TheData.m_RecNo.Equals(RecNo);
            });
            if (Result == -1)
            {
                return false;
            }

			TradeRecordData RemoveData = m_TransMgr.m_AllTradeRecordData[Result];
			string Name = RemoveData.m_UITradeSerialNo.ToString();
            for (int Idx = 0; Idx < m_TradeRecGrid.transform.childCount; ++Idx )
            {
                Transform ItemTrans = m_TradeRecGrid.transform.GetChild(Idx);
                if(ItemTrans.name.Equals(Name) == true)
                {
                    m_TransMgr.m_AllTradeRecordData.RemoveAt(Result);
                    // DestroyImmediate removes the row at once, so the sort and wrap that follow
                    // see the remaining children only.
                    DestroyImmediate(ItemTrans.gameObject);
                    m_TradeRecGrid.SortAlphabetically();
                    m_TradeRecGrid.SortAlphabetically();
                    m_TradeRecGrid.WrapContent();
                    // After removal the list is scrolled back to the top and repositioned before
                    // the collider rule (7 or more records) is applied again.
                    m_ScrollView.verticalScrollBar.value = 0;
                    m_ScrollView.ResetPosition();
                    m_ScrollView.UpdatePosition();
                    ItemTrans = transform.FindChild("TransListBg");
                    if (m_TransMgr.m_AllTradeRecordData.Count >= 7)
                    {
                        ItemTrans.GetComponent<BoxCollider>().enabled = true;
                    }
                    else
                    {
                        ItemTrans.GetComponent<BoxCollider>().enabled = false;
                    }
                    // Turning the scroll view off and on makes Unity run its OnDisable and
                    // OnEnable again.
                    m_ScrollView.gameObject.SetActive(false);
                    m_ScrollView.gameObject.SetActive(true);
                    return true;
                }
            }
            return false;
        }
	}
}

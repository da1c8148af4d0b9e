/*
 * Runs the trading screen between the local player and one other player: it sends digit presses,
 * card offers and confirmations to the server and redraws money, offered cards and trade state
 * from the replies. Start wires the numeric buttons, the bag slot and the bag page's item-click
 * event, and disables the lobby launch bar, which OnDestroy turns back on. Picking a card in the
 * bag opens a count input whose value is clamped to that card's maximum before it is sent.
 * Incoming money and card packets are applied only if they name the partner stored by
 * SetTradePlayerName, so that method must run before any packet arrives.
 */
using System;
using Utility;
using UnityEngine;
using Public;
namespace Game02
{
    public class TransactionPage : MonoBehaviour 
	{
		//------------------------------------------
		// 程式判讀的資訊
		//------------------------------------------
		[HideInInspector]
		public Game02 m_Root;
		/// <summary>
		/// Parent of the digit buttons; each child's GameObject name is read as the digit it types.
		/// </summary>
		public Transform m_NumericTable;
		
		/// <summary>
		/// 玩家金額資訊，有：玩家金額，交易玩家姓名、交易玩家金額
		/// </summary>
		public UILabel m_PlayerMoneyLb;
		public UILabel m_TradePlayerNameLb;
		public UILabel m_TradePlayerMoneyLb;
		
		/// <summary>
		/// 確認交易的按紐
		/// </summary>
		public UIButton m_SureBtn;
		
		/// <summary>
		/// 顯示交易狀態譜記的物件
		/// </summary>
		public UISprite m_TransStatusImage;
		
		/// <summary>
		/// 玩家與交易玩家的所物圖片
		/// </summary>
		public UISprite m_PlayerItem;
		public UISprite m_TradePlayerItem;
		
		/// <summary>
		/// 交易的卡片數量
		/// </summary>
		public GameObject m_TradCardCountInput;
		/// <summary>
		/// Upper bound for the card-count input, set from the bag when a card is picked and reset
		/// to 0 on cancel.
		/// </summary>
		private int m_TempMaxItemCount = 0;
		/// <summary>
		/// Card counts from the latest server reply for each side; a value above zero shows the
		/// amount badge on that side's card slot.
		/// </summary>
		private int m_TradeCardCount = 0;
		private int m_TradePlayerTradeCardCount = 0;

		
		/// <summary>
		/// 跟玩家交易的玩家名子
		/// </summary>
		private string             m_TradePlayerName;
		
		/// <summary>
		/// 表示交易狀態的物件
		/// </summary>
		public UISprite            m_StatusWidget;


        // Use this for initialization
		#region MonoBehaviour Function
        //-----------------------------------------------------------
        // 含句MonoBehaviour
        //-----------------------------------------------------------
        /// <summary>
        /// Start是在所有AWAKR之後啟籌的正常流程
        /// </summary>
        private void Start()
        {
            ///為開啟所物欄位的按料加上監聽大鍵呼叫函式
            UIEventListener.Get(transform.FindChild("PlayerItemBG/PlayerItem").gameObject).onClick = OnOpenBagClick;


            ///為數字按紐那一排都加上監聽大建呼叫函式
            for (int i = 0; i < m_NumericTable.childCount; i++)
            {   
                // The same handler serves every child, so each button is told apart only by its
                // GameObject name.
                UIEventListener.Get(m_NumericTable.GetChild(i).gameObject).onClick = OnNumericBtnClick;
            }

            //如果交易卡片欄位為Null，指請Root下一層00才行
            if (m_TradCardCountInput == null)
            {
                // Falls back to a child path only when the Inspector left the field empty.
                m_TradCardCountInput = transform.FindChild("TradeCardICountInput").gameObject;
            }

			//為背包欄位加上挑選某個卡片時觸發的Delegate執行函式
			m_Root.m_SimpleItemPage.onClickItemHandler += OpenTradeCardCountInput;

			//關閉搜尋頁面
			if ((XMain.instance.lobby != null) &&
				(XMain.instance.lobby.launchBar != null))
			{
				//關閉看到的郵件
				XMain.instance.lobby.launchBar.checkMutex(null);

				//禁價搜尋主功能
				XMain.instance.lobby.launchBar.Enabled = false;
			}

        }

		/// <summary>
		/// 當物件被關閉，或場景在切換到另一個時，沒加的路上
		/// 大部分寫在Destroy的code，通常是把事件註銷，讓在新的場景可以註銷事件不會發生錯誤
		/// </summary>
		private void OnDestroy()
		{
			//將加入的呼叫函式註銷掉
			m_Root.m_SimpleItemPage.onClickItemHandler -= OpenTradeCardCountInput;

			//開啟郵件頁面
			if ((XMain.instance.lobby != null) &&
				(XMain.instance.lobby.launchBar != null))
			{
				//開啟郵件
				XMain.instance.lobby.launchBar.lockBag  = false;

				//開啟配對主功能
				XMain.instance.lobby.launchBar.Enabled  = true;

			}

		}
		#endregion

		#region "動作函式"
		//-----------------------------------------------------------
		// 動作函式
		//-----------------------------------------------------------
		/// <summary>
		/// 設定顯示交易的玩家名字
		/// </summary>
		/// <param name='Name'>
		/// 玩家的名子
		/// </param>
		public void SetTradePlayerName(string Name)
		{
			//設定交易玩家的姓名
			if(RentetiaUtility.languageCode == 1)//日文
			{
				// With language code 1 the name follows a single prefix message; every other
				// language also appends a suffix message.
				m_TradePlayerNameLb.text = RentetiaUtility.GetSystemMsg(102047)+Name;
			}
			else
			{
				m_TradePlayerNameLb.text = RentetiaUtility.GetSystemMsg(102047)+Name+RentetiaUtility.GetSystemMsg(102048);
			}
			// The raw name is kept apart from the label text because incoming packets are compared
			// against it exactly.
			m_TradePlayerName = Name;
		}

        //-----------------------------------------------------------
        // 介面動作
        //-----------------------------------------------------------
        /// <summary>
        /// 按下退出按紐後執行的動作
        /// 通知Server自己取消交易了或返回到交易連絡人選擇頁面
        /// </summary>
        public void TradeCancel()
        {   ///返回到一開始點要交易的人物頁面
            // The transaction manager handles leaving the page; nothing is sent from here.
            m_Root.m_TransactionMgr.OnBackToPrePageClick();
        }

        /// <summary>
        /// 清除顯示玩家金額的欄位的函式
        /// </summary>
        public void TradeClear()
        {   //將玩家愛的TextBox清成0
            // Only the local text changes; the server is not told.
            m_PlayerMoneyLb.text = "0";
        }

        /// <summary>
        /// 數字鍵的作動函式
        /// </summary>
        /// <param name='Sender'></param>
        private void OnNumericBtnClick(GameObject Sender)
        {   
            ///怕數字欄位的MAX為10位數，所以檢查輸入值是否超過
            string TempLabelData = m_PlayerMoneyLb.text + Sender.name;
            // Holds the combined text to at most 10 characters by dropping the oldest digit, e.g.
            // "1234567890" plus "1" becomes "2345678901".
            if (TempLabelData.Length > 10)
            {   //將輸入值清除前面一位
                TempLabelData = TempLabelData.Substring(1);
            }

            // A non-numeric button name would make this conversion throw. A leading zero is
            // stripped, so "0" plus "5" gives "05" and then "5". The label itself is not written
            // here; it changes when RcvTradeMoney applies the server's value.
            if (Convert.ToInt64(TempLabelData) > 0)
            {   //如果在文板中第一位是0則清除掉
                if (TempLabelData.Substring(0, 1) == "0")
                {   //將第一位取代掉
                    TempLabelData = TempLabelData.Substring(1);
                }
                ///傳送在遊戲中輸入的數字到Server端
                XMain.instance.send(new byte[] { 0x02, 24 , Convert.ToByte(Sender.name) });
            }
            
        }
        
        /// <summary>
        /// 開啟放置交易卡片的包包頁面
        /// </summary>
        /// <param name='Sender'></param>
        private void OnOpenBagClick(GameObject Sender)
        {   //呼叫卡片包包頁面，並將分頁數設定為1。因為玩家卡片來自於包包分頁為1的箱子
            m_Root.m_SimpleItemPage.Show();
			XMain.instance.lobby.launchBar.lockBag  = true;
        }
        #endregion

        #region Event Function
        //-----------------------------------------------------------
        // Server Event
        //-----------------------------------------------------------
        /// <summary>
        /// 通知Server確定交易的按鍵觸發函式
        /// </summary>
        /// <param name='Sneder'></param>
        private void SendSure(GameObject Sneder)
        {   //傳封包到Server端
            // Runs only from the OK callback of the confirmation box in OnSureBtnClick.
            XMain.instance.send( new byte[] { 2, 26 } );
        }
        
        /// <summary>
        /// 按下可原項判斷的名鍵的事件觸發
        /// 彈出視窗，詢問玩家是否確認要進行交易
        /// </summary>
        public void OnSureBtnClick()
        {   //彈出視窗，詢問玩家是否確認要進行交易
            // SendSure is passed as the OK callback, so pressing the button alone sends nothing.
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102041), SendSure, null, MsgBoxType.MsgBoxType_OkCancel, 0f);
        }

        /// <summary>
        /// 收到交易給與的元紀的封包，通知TransPage顯示新的控
        /// </summary>
        /// <param name='Type'>
        /// 玩家元新,0表玩家自已,1為交易玩家
        /// </param>
        /// <param name='TradePlayerName'>
        /// 交易玩家姓名
        /// </param>
        /// <param name='Money'>
        /// 元素變更的金額
        /// </param>
        public void RcvTradeMoney(byte Type, string TradePlayerName, int Money)
        {   
            ///收到的封包資料有可能是前一個交易，所以這裡比對看看收到封包中玩家名子是否正確
            ///如果出是交易的玩家過不同，表示傳送封包程序出過，遊戲脫離交易模式
            if (m_TradePlayerName.Equals(TradePlayerName) == false)
            {   //也顯示錯誤訊息
                // On a name mismatch the packet is ignored and only this two-byte message goes
                // back; neither label changes.
                XMain.instance.send( new byte[] { 2, 29 } );
            }
            else
            {   //判斷收到玩家資訊是否有玩家自已的或交易玩家的
                // Type values other than 0 and 1 fall through with no change.
                switch (Type)
                {   //0表自己的
                    case 0:
                        //更新玩家企錢的欄位
                        m_PlayerMoneyLb.text = Money.ToString();
                        break;
                    //1表交易玩家的
                    case 1:
                        //更新交易玩家企錢的欄位
                        m_TradePlayerMoneyLb.text = Money.ToString();
                        break;
                    default:
                        break;
                }
            }
        }
		
		/// <summary>
		/// 收到封包時觸發的函式
		/// </summary>
		/// <param name='Data'>
		/// Data.
		/// </param>
		public void RcvSelectTradeCardResult(ref byte[] Data)
		{
			///解析封包資訊
			string str = TextTool.safeGetUTF16String(Data, 3, Data.Length-3);
		
			//隔開資料
			string [] vs = str.Split(',');
	
			
			///收到的封包資料有可能是前一個交易，所以這裡比對看看收到封包中玩家名子是否正確
			///如果出是交易的玩家過不同，表示傳送封包程序出過，遊戲脫離交易模式
			if(m_TradePlayerName.Equals(vs[2]) == false)
			{   //也顯示錯誤訊息
				// The name is the third comma-separated field, so a payload with fewer than three
				// fields throws before this check.
				XMain.instance.send( new byte[] { 2, 29 } );
			}
			else
			{//判斷是玩家自己的交易卡片
				// Byte 2 picks the side and the UTF-16 text starts at byte 3, e.g. "cardA,3,Bob"
				// puts sprite "cardA" with count 3 on the slot that byte names.
				if(Data[2] == 0)
				{
			        //由於所有的UI圖片都來自於Game02的容器中，所以引出Font來看
		        	Game02 gamefont = UnityEngine.Object.FindObjectOfType<Game02>();

			        // The card atlas is looked up on every packet instead of being cached.
			        UIAtlas TempAtlas = (gamefont != null)? gamefont.AltasCardIcons : null;
					
					//確認交易的玩家元素有不為空值
					if ((m_PlayerItem != null) && (gamefont != null))
					{	//將PlayerItem的Atlas讀入卡片的容器中，改設相應的圖片
			    		m_PlayerItem.atlas = TempAtlas;
						
						///[0]是卡片圖片的名子,[1]是卡片交易數量
						m_PlayerItem.spriteName = vs[0];
						// A count of 0 clears the badge text and hides the badge below.
						m_TradeCardCount = Convert.ToInt32(vs[1]);
						///如果收到的資料是0，表示玩家不在交易，所以關閉輸入數量的頁面
						m_TradCardCountInput.SetActive(false);
						
						///將數量顯示在小視窗中
						m_PlayerItem.transform.FindChild("AmountBG/Amount").GetComponent<UILabel>().text = 
							(m_TradeCardCount > 0)? m_TradeCardCount.ToString() : string.Empty;
						// The badge and its label are found by child path, so renaming "AmountBG"
						// or "Amount" in the prefab breaks this.
						m_PlayerItem.transform.FindChild("AmountBG").GetComponent<UISprite>().gameObject.SetActive((m_TradeCardCount > 0)? true:false);
					}
				}//判斷是交易玩家的交易卡片
				else if(Data[2] == 1)
				{
			        //由於所有的UI圖片都來自於Game02的容器中，所以引出Font來看
		        	Game02 gamefont = UnityEngine.Object.FindObjectOfType<Game02>();
			        UIAtlas TempAtlas = (gamefont != null)? gamefont.AltasCardIcons : null;
					
					//確認交易的玩家元素有不為空值
					if ((m_TradePlayerItem != null) && (gamefont != null))
					{	//將PlayerItem的Atlas讀入卡片的容器中，改設相應的圖片
			    		m_TradePlayerItem.atlas = TempAtlas;
						
						///[0]是卡片圖片的名子,[1]是卡片交易數量
						m_TradePlayerItem.spriteName = vs[0];
						// The partner's count is only displayed; the local count input stays as it
						// is.
						m_TradePlayerTradeCardCount = Convert.ToInt32(vs[1]);

						
						///將數量顯示在小視窗中
						m_TradePlayerItem.transform.FindChild("AmountBG/Amount").GetComponent<UILabel>().text = 
							(m_TradePlayerTradeCardCount > 0)? m_TradePlayerTradeCardCount.ToString() : string.Empty;
						m_TradePlayerItem.transform.FindChild("AmountBG").GetComponent<UISprite>().gameObject.SetActive((m_TradePlayerTradeCardCount > 0)? true:false);
					}
					
				}
			}
		}
		
        /// <summary>
        /// 收到Server端回傳的交易結果代碼，觸發函式
        /// </summary>
        /// <param name='Type'>
        /// 收到封包顯示的意思為何：
        /// 0表玩家切換到確認頁面，確認輸入的值和交雜玩家意的交易卡片以及玩家
        /// 1表玩家再度成功送出確認痛心交易
        /// 2表至公不成功
        /// </param>
        public void RcvTradeConfirmResult(byte Type)
        {
            // Values other than 0, 1 and 2 do nothing.
            switch ((int)Type)
            {   //0為交易玩家與自己由確認交易變成下一步確認
                case 0:
                    {   //將的頁面，確認按紐最取掉，因此和前
                        ///改變確認按紐的顯示內容，等待Server的逾時訊號
						UILabel labelWaite = m_SureBtn.transform.FindChild("Caption").GetComponent<UILabel>();
						// The caption is replaced with a waiting message while the button is
						// locked.
						labelWaite.text = RentetiaUtility.GetSystemMsg(102106);
						
						//Label提示Server那頂居世中
						m_SureBtn.SetState(UIButtonColor.State.Disabled, true );
			            // Both the visual state and the collider are disabled, because a disabled
			            // look alone would still take clicks.
			            m_SureBtn.GetComponent<BoxCollider>().enabled = false;
			            ///清除交掉取消與確認按納與數字鍵的功能
						
						//關閉修改玩家的交易卡片
						Transform tf = transform.FindChild("PlayerItemBG/PlayerItem");
						// Blocks reopening the bag so the offered card cannot change after
						// confirmation.
						tf.GetComponent<BoxCollider>().enabled = false;
			            
			            //關閉修改玩家元素的功能
						for (int i = 0; i < m_NumericTable.childCount; i++)
			            {
							Transform tfNumItem = m_NumericTable.GetChild(i);
							tfNumItem.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true );
			        		// Each digit button is locked the same way as the confirm button, so
			        		// the money amount can no longer change.
			        		tfNumItem.gameObject.GetComponent<BoxCollider>().enabled = false;
			            }
                    }
                    break;
                //1為玩家提入的頁面已成功
                case 1:

                    {
                        // Only the status icon changes; the controls stay locked as case 0 left
                        // them.
                        m_StatusWidget.spriteName = "icon_exchange";
                    }
                    break;
                case 2:
                    //彈出視窗，通知玩家交易終止
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102042), m_Root.onQuit, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    break;
            }

        }
		#endregion

		#region "持有卡片的欄位事件處理"
		//-----------------------------------------------------------
		// 持有卡片的欄位事件處理
		//-----------------------------------------------------------
		/// <summary>
		/// 開啟輸入要放置在交易上的卡片數量
		/// </summary>
		/// <param name='SpriteNmae'>
		/// 卡片圖片名
		/// </param>
		/// <param name='MaxItemCount'>
		/// 該卡片可交易的最大數量
		/// </param>
		private void OpenTradeCardCountInput(string SpriteNmae, int MaxItemCount)
		{
			// Stored for the clamps in the count handlers; it stays until another card is picked
			// or the input is cancelled.
			m_TempMaxItemCount = MaxItemCount;
			//開啟輸入頁面
			m_TradCardCountInput.SetActive(true);
			
			//顯示圖片
			UISprite CardSprite = m_TradCardCountInput.transform.FindChild("CardSprite").GetComponent<UISprite>();
			// The bag page is closed after the sprite is set, whether or not the CardSprite
			// component was found.
			if(CardSprite != null)
			{
				//由於所有的UI圖片都來自於Game02的容器中，所以引出Font來看
				Game02 gamefont = UnityEngine.Object.FindObjectOfType<Game02>();
				
				UIAtlas TempAtlas = (gamefont != null)? gamefont.AltasCardIcons : null;
				CardSprite.atlas = TempAtlas;
				CardSprite.spriteName = SpriteNmae;
			}
			
			///關閉掉卡片背包視窗
			m_Root.m_SimpleItemPage.close();
		}

		/// <summary>
		/// 數字改變時
		/// </summary>
		public void OnChangeTradeCardCount()
		{
			//限制玩家數量元素
			UIInput inputEl = m_TradCardCountInput.transform.FindChild("EditBox").GetComponent<UIInput>();
			
			int CardCount;
			// Text that does not parse is left as typed. Otherwise it is clamped, e.g. with a
			// maximum of 3, "7" becomes "3" and "0" becomes "1".
			if ((inputEl != null) && int.TryParse(inputEl.value, out CardCount))
			{
				//限制卡片數量的MAX,MIN
				CardCount = Mathf.Clamp(CardCount, 1, m_TempMaxItemCount);

				inputEl.value = CardCount.ToString();
			}
		}
		
		/// <summary>
		/// 增加持有卡片
		/// </summary>
		public void OnAddCount()
		{
			//限制玩家數量元素
			UIInput inputEl = m_TradCardCountInput.transform.FindChild("EditBox").GetComponent<UIInput>();	
			if(inputEl != null)
			{
				// Unlike OnChangeTradeCardCount this conversion has no guard, so empty or
				// non-numeric text throws here.
				int CardCount = Convert.ToInt32(inputEl.value);
				//如果卡片+1的數量超過MAX，則回到MAX值
				CardCount = Mathf.Clamp(CardCount+1, 1, m_TempMaxItemCount);
				inputEl.value = CardCount.ToString();
			}
		}
		
		/// <summary>
		/// 減少持有卡片
		/// </summary>
		public void OnMinusCount()
		{
			//限制玩家數量元素
			UIInput inputEl = m_TradCardCountInput.transform.FindChild("EditBox").GetComponent<UIInput>();
			if(inputEl != null)
			{
				int CardCount = Convert.ToInt32(inputEl.value);
				//如果卡片-1的數量超出MIN，則回到MIN值
				CardCount = Mathf.Clamp(CardCount-1, 1, m_TempMaxItemCount);
				inputEl.value = CardCount.ToString();
			}
		}
		
		/// <summary>
		/// 確定送出數量
		/// </summary>
		public void onCardSureBtnClick()
		{
			//將交易卡片資訊傳到Server端
			//限制玩家數量元素
			UISprite CardSprite = m_TradCardCountInput.transform.FindChild("CardSprite").GetComponent<UISprite>();
			
			//確認交易的卡片資訊有寫入
			if (CardSprite != null)
			{
				//判斷不是空白卡片
				if (CardSprite.spriteName.Equals("z27"))
				{	//顯示不能選空白卡片
					UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102043), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				}
				else
				{	//請封包送到Server端
					// Builds "sprite,count" as UTF-16 text, the same comma-separated form
					// RcvSelectTradeCardResult reads from the reply.
					string stTradeInfo = CardSprite.spriteName + ",";//持有的卡片名字
					UIInput inputEl = m_TradCardCountInput.transform.FindChild("EditBox").GetComponent<UIInput>();
					stTradeInfo += inputEl.value;//卡片數量的Value
					// Encoding.Unicode is UTF-16 little-endian, which matches the UTF-16 reader
					// used on incoming card packets.
					m_Root.SendPacket(25, System.Text.Encoding.Unicode.GetBytes(stTradeInfo), 2);
				}
			}
		}
		
		/// <summary>
		/// 按下放棄選卡片的按紐，會觸發此函式
		/// </summary>
		public void OnCardCancelBtnClick()
		{
			// Resetting the maximum to 0 does not clear the sprite or the text in the hidden
			// input.
			m_TempMaxItemCount = 0;
			m_TradCardCountInput.SetActive(false);
		}
		#endregion
    }
}

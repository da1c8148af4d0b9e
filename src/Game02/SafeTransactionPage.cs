/*
 * Runs the player's side of a two-party safe trade window: the player types an amount on a numeric
 * pad, picks one card stack from a SimpleItemPage, and sends an offer. RcvSelfLocked and
 * RcvPlayerLocked parse the server's lock replies and move the page through SafeTradeStatus, and
 * ChangeSafeTradeStatus redraws the status text and button states for each step. m_Game02 must be
 * assigned before Start, which subscribes to its item page's click event. OnDestroy removes that
 * subscription and re-enables the lobby launch bar.
 */
using System;
using UnityEngine;
using Lobby;
using Utility;
using Communication;

namespace Game02
{
    public class SafeTransactionPage : MonoBehaviour
    {
        /// <summary>
        /// Trade steps in the order the code relies on: ChangeSafeTradeStatus compares with &gt;=
        /// BothLocked, so BothLocked and Completed must stay the last two values.
        /// </summary>
        private enum SafeTradeStatus
        {
            None,
            SelfLocked,
            TradePlayerLocked,
            BothLocked,
            Completed
        };

        [HideInInspector]
        public Game02 m_Game02;

        public Transform m_NumericTable;

        public UILabel m_PlayerMoneyLb;

        public UILabel m_SafeTradeStatusLb;

        public UILabel m_TradePlayerMoneyLb;

        public UILabel m_PlayerLockedMoneyLb;

        public UISprite m_PlayerItem;

        public UISprite m_TradePlayerItem;

        public UISprite m_PlayerLockedItem;

        public UISprite m_LockedMask;

        public GameObject m_TradCardCountInput;

        /// <summary>
        /// Card count in the pending offer, or after RcvSelfLocked the count the server reported as
        /// locked; also used in the status text.
        /// </summary>
        private int m_TradeCardAmount;

        /// <summary>
        /// Upper bound for the count editor, taken from the clicked item's stack size;
        /// OnCardCancelBtnClick resets it to 0.
        /// </summary>
        private int m_TempMaxItemCount;

        private int m_TradePlayerCardAmount;

        private string m_TradeCardName;

        private string m_TradePlayerCardName;

        private string m_TradeCardSpriteName;

        [HideInInspector]
        public UISprite SpriteFB;

        [HideInInspector]
        public GameObject objTitle;


        /// <summary>
        /// Shown in the title only when the language code is 18, where SetTradePlayerName calls
        /// ToString on it, so it must be set before that call.
        /// </summary>
        [HideInInspector]
        public string tradePlayerSafeValue;   


        private SafeTradeStatus m_SafeTradeStatus;

        private void SetMultiLanguageUIText()
        {
            UILabel component = base.transform.FindChild("SureBtn/Caption").GetComponent<UILabel>();
            component.text = RentetiaUtility.GetSystemMsg(102058);
            component = base.transform.FindChild("ExitBtn/Caption").GetComponent<UILabel>();
            component.text = RentetiaUtility.GetSystemMsg(102060);
        }

        /// <summary>
        /// Two lock events merge: SelfLocked arriving while TradePlayerLocked is current, or the
        /// reverse, becomes BothLocked, and any other request replaces the state. For BothLocked
        /// the status text is filled with both sides' money, card name and count.
        /// </summary>
        private void ChangeSafeTradeStatus(SafeTradeStatus TradeStatus)
        {
            UILabel component = base.transform.FindChild("SureBtn/Caption").GetComponent<UILabel>();
            if ((this.m_SafeTradeStatus == SafeTradeStatus.SelfLocked && TradeStatus == SafeTradeStatus.TradePlayerLocked) || (this.m_SafeTradeStatus == SafeTradeStatus.TradePlayerLocked && TradeStatus == SafeTradeStatus.SelfLocked))
            {
                this.m_SafeTradeStatus = SafeTradeStatus.BothLocked;
            }
            else
            {
                this.m_SafeTradeStatus = TradeStatus;
            }
            switch (this.m_SafeTradeStatus)
            {
                case SafeTradeStatus.None:
                    this.m_SafeTradeStatusLb.text = RentetiaUtility.GetSystemMsg(102061).Replace("\\n", "\n");
                    break;

                case SafeTradeStatus.SelfLocked:
                {
                    string text = RentetiaUtility.GetSystemMsg(102062).Replace("\\n", "\n");
                    text = string.Format(text, this.m_PlayerLockedMoneyLb.text, this.m_TradeCardName, this.m_TradeCardAmount.ToString());
                    this.m_SafeTradeStatusLb.text = text;
                    break;
                }

                case SafeTradeStatus.TradePlayerLocked:
                {
                    string text = RentetiaUtility.GetSystemMsg(102063).Replace("\\n", "\n");
                    text = string.Format(text, this.m_TradePlayerMoneyLb.text, this.m_TradePlayerCardName, this.m_TradePlayerCardAmount.ToString());
                    this.m_SafeTradeStatusLb.text = text;
                    break;
                }

                case SafeTradeStatus.BothLocked:
                {
                    string text = RentetiaUtility.GetSystemMsg(102064).Replace("\\n", "\n");
                    text = string.Format(text, new object[]
					{
						this.m_PlayerLockedMoneyLb.text,
						this.m_TradeCardName,
						this.m_TradeCardAmount.ToString(),
						this.m_TradePlayerMoneyLb.text,
						this.m_TradePlayerCardName,
						this.m_TradePlayerCardAmount.ToString()
					});
                    this.m_SafeTradeStatusLb.text = text;
                    break;
                }

                case SafeTradeStatus.Completed:
                    this.m_SafeTradeStatusLb.text = RentetiaUtility.GetSystemMsg(102065).Replace("\\n", "\n");
                    break;
            }
            // The confirm caption changes only for these two states; in the others it keeps the
            // text from SetMultiLanguageUIText.
            if (this.m_SafeTradeStatus == SafeTradeStatus.SelfLocked || this.m_SafeTradeStatus == SafeTradeStatus.BothLocked)
            {
                component.text = RentetiaUtility.GetSystemMsg(102059);
            }
            UIButton component2 = base.transform.FindChild("SureBtn").GetComponent<UIButton>();
            // The confirm button is disabled while waiting for the other side (SelfLocked) and
            // after Completed; turning off the collider also blocks clicks, not just the look.
            component2.SetState((this.m_SafeTradeStatus == SafeTradeStatus.SelfLocked || this.m_SafeTradeStatus == SafeTradeStatus.Completed) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);
            component2.GetComponent<BoxCollider>().enabled = !(this.m_SafeTradeStatus == SafeTradeStatus.SelfLocked || this.m_SafeTradeStatus == SafeTradeStatus.Completed);
            // The clear button is also locked in BothLocked, so the offer cannot be edited once
            // both sides have locked it.
            component2 = base.transform.FindChild("ClearBtn").GetComponent<UIButton>();
            component2.SetState((this.m_SafeTradeStatus == SafeTradeStatus.SelfLocked || this.m_SafeTradeStatus == SafeTradeStatus.Completed || this.m_SafeTradeStatus == SafeTradeStatus.BothLocked) ? UIButtonColor.State.Disabled : UIButtonColor.State.Normal, true);
            component2.GetComponent<BoxCollider>().enabled = !(this.m_SafeTradeStatus == SafeTradeStatus.SelfLocked || this.m_SafeTradeStatus == SafeTradeStatus.Completed || this.m_SafeTradeStatus == SafeTradeStatus.BothLocked);
            base.transform.FindChild("TradeStatus").GetComponent<UISprite>().spriteName = ((this.m_SafeTradeStatus >= SafeTradeStatus.BothLocked) ? "lock_1" : "lock_2");
        }

        /// <summary>
        /// Prepares the sprites, wires the pad, bag and confirm buttons, and shows the initial None
        /// status. It hides the lobby launch bar and opens a message box. For language code 18 it
        /// also moves the title and adds three background sprites taken from the BG sprite's atlas.
        /// </summary>
        private void Start()
        {
			Game02 game02 = UnityEngine.Object.FindObjectOfType<Game02>();
			// With no Game02 in the scene the atlas stays null, and the three card sprites get no
			// atlas.
			UIAtlas atlas = (!(game02 != null)) ? null : game02.AltasCardIcons;
			this.m_PlayerItem.atlas = atlas;
			this.m_TradePlayerItem.atlas = atlas;
			this.m_PlayerLockedItem.atlas = atlas;
			this.m_PlayerItem.spriteName = "card";
			this.m_TradePlayerItem.spriteName = "card";
			this.m_PlayerLockedItem.spriteName = "card";
			UIEventListener.Get(this.m_PlayerItem.gameObject).onClick = new UIEventListener.VoidDelegate(this.OnOpenBagClick);
			UIEventListener.Get(base.transform.FindChild("SureBtn").gameObject).onClick = new UIEventListener.VoidDelegate(this.OnTradeSureBtnClick);
			for (int i = 0; i < this.m_NumericTable.childCount; i++)
			{
                UIEventListener.Get(this.m_NumericTable.GetChild(i).gameObject).onClick = new UIEventListener.VoidDelegate(this.OnNumericBtnClick);
			}
			this.SetMultiLanguageUIText();
			this.ChangeSafeTradeStatus(SafeTradeStatus.None);
			// Falls back to the child named TradeCardICountInput when the inspector field is left
			// empty.
			if (this.m_TradCardCountInput == null)
			{
				this.m_TradCardCountInput = base.transform.FindChild("TradeCardICountInput").gameObject;
			}
			// Needs m_Game02 and its m_SimpleItemPage here; choosing an item in that page opens
			// the count editor through OpenTradeCardCountInput.
			this.m_Game02.m_SimpleItemPage.onClickItemHandler += new Action<string, int>(this.OpenTradeCardCountInput);
			if (XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null)
			{
				XMain.instance.lobby.launchBar.checkMutex(null);
				XMain.instance.lobby.launchBar.Enabled = false;
			}

            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102161), null, null, MsgBoxType.MsgBoxType_Ok, 0f);

            if( RentetiaUtility.languageCode == 18 ){

                objTitle = base.transform.Find("Title").gameObject;
                objTitle.transform.localPosition = new Vector2(-400, 216);

                UILabel lbl = objTitle.GetComponent<UILabel>();
                lbl.alignment = NGUIText.Alignment.Left;
                lbl.pivot = UIWidget.Pivot.Left;
                lbl.width = 916;
                lbl.height = 61;

                objTitle.transform.localPosition = new Vector2(-400, 216);


                GameObject bgObj = base.transform.Find("BG").gameObject;

                UISprite uiSprite = bgObj.GetComponent<UISprite>();



                // Only SpriteFB is kept in a field; the other two sprites added below are
                // referenced nowhere else in this class.
                GameObject spFB = new GameObject("SpriteFB");
                spFB.transform.parent = this.gameObject.transform;
                spFB.transform.localPosition = new Vector2( -491 , 210 );
                spFB.transform.localScale = Vector3.one;
                SpriteFB = spFB.AddComponent<UISprite>();
                SpriteFB.atlas = uiSprite.atlas;
                SpriteFB.spriteName = "label_lblue";
                SpriteFB.pivot = UIWidget.Pivot.Left;
                SpriteFB.width = 70;
                SpriteFB.height = 70;
                SpriteFB.depth = 11;
                spFB.transform.localPosition = new Vector2(-491, 211 );

                
                GameObject spTradeName = new GameObject("SpriteTrandeName");
                spTradeName.transform.parent = this.gameObject.transform;
                spTradeName.transform.localPosition = new Vector2( -381 , 139 );
                spTradeName.transform.localScale = Vector3.one;
                UISprite spriteTrandeName = spTradeName.AddComponent<UISprite>();
                spriteTrandeName.atlas = uiSprite.atlas;
                spriteTrandeName.spriteName = "label_lblue";
                spriteTrandeName.pivot = UIWidget.Pivot.Left;
                spriteTrandeName.width = 300;
                spriteTrandeName.height = 30;
                spriteTrandeName.depth = 12;
                spTradeName.transform.localPosition = new Vector2(-381, 139 );


                GameObject spMe = new GameObject("SpriteMe");
                spMe.transform.parent = this.gameObject.transform;
                spMe.transform.localPosition = new Vector2( 80 , 152 );
                spMe.transform.localScale = Vector3.one;
                UISprite spriteMe = spMe.AddComponent<UISprite>();
                spriteMe.atlas = uiSprite.atlas;
                spriteMe.spriteName = "label_lblue";
                spriteMe.pivot = UIWidget.Pivot.Left;
                spriteMe.width = 300;
                spriteMe.height = 30;
                spriteMe.depth = 12;
                spMe.transform.localPosition = new Vector2(80, 152);

            }

        }


		/// <summary>
		/// Sets the manager's back type before the cancel message goes out, so it is already in
		/// place when a reply arrives.
		/// </summary>
		public void CancelTrade()
		{
			this.m_Game02.m_TransactionMgr.m_BackType = 1;
			XMain.instance.send(new byte[]
			{
				2,
				121
			});
		}

		/// <summary>
		/// Both blocks are null-guarded because the page can be destroyed after Game02 or XMain;
		/// lockBag is cleared here because OnOpenBagClick sets it.
		/// </summary>
		private void OnDestroy()
		{
			if (this.m_Game02 != null && this.m_Game02.m_SimpleItemPage != null)
			{
				this.m_Game02.m_SimpleItemPage.onClickItemHandler -= new Action<string, int>(this.OpenTradeCardCountInput);
			}
			if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.launchBar != null)
			{
				XMain.instance.lobby.launchBar.lockBag = false;
				XMain.instance.lobby.launchBar.Enabled = true;
			}
		}





        public void SetTradePlayerSafeValue( string setSafeValue ) {
        
            tradePlayerSafeValue = setSafeValue;
        }


		/// <summary>
		/// Hides the placeholder caption and writes the partner name. For language code 18 the name
		/// goes into the title with the safe value instead. Names longer than 30 characters are
		/// cut: a 35-character name shows its first 30 characters plus "...".
		/// </summary>
		public void SetTradePlayerName(string Name)
		{
			Transform transform = base.transform.FindChild("TradePlayerItemBG");
			if (transform != null)
			{
				Transform transform2 = transform.FindChild("Caption");
				if (transform2 != null)
				{
					transform2.gameObject.SetActive(false);
				}
				Transform transform3 = transform.FindChild("TradePlayerName");
				if (transform3 != null)
				{
					UILabel component = transform3.GetComponent<UILabel>();
					if (component != null)
					{
						component.text = Name;
					}
                    if (RentetiaUtility.languageCode == 18)
                    {
                        transform3.gameObject.SetActive(false);
                    }
				}
			}
            
            if (RentetiaUtility.languageCode == 18)
            {
                GameObject titleObj = base.transform.Find("Title").gameObject;
                UILabel titleLabel = titleObj.GetComponent<UILabel>();

                titleLabel.text = Name + " (" + RentetiaUtility.GetSystemMsg(25011) + " " + tradePlayerSafeValue.ToString() + ")";
                            
                if (Name.Length > 30) {
                    titleLabel.text = Name.Substring(0, 30) + "... (" + RentetiaUtility.GetSystemMsg(25011) + " " + tradePlayerSafeValue.ToString() + ")";
                }    

                GameObject ms = base.transform.Find("PlayerItemBG/Caption").gameObject;

                ms.SetActive(false);
            }




		}

		/// <summary>
		/// Locks the lobby bag while the item page is open and resets the count editor to 1 for the
		/// next selection.
		/// </summary>
		private void OnOpenBagClick(GameObject Sender)
		{
            XMain.instance.lobby.launchBar.lockBag = true;
            m_Game02.m_SimpleItemPage.Show();

			this.m_TradCardCountInput.transform.FindChild("EditBox").GetComponent<UIInput>().value = "1";
		}

		/// <summary>
		/// Appends the pressed button's name, a digit, to the money label. Past 10 characters the
		/// oldest digit is dropped, and text that doesn't parse to a positive int is ignored. An
		/// extra 2 percent, floored, is added before the balance check. With Money 100000 and label
		/// "5", pressing "0" gives 50 plus 1, leaving 99949 &gt; 30000, so "50" is accepted. With
		/// Money 40000 and a request of 20000, the extra is 400 and 19600 remains; the label is
		/// capped at 40000 - 30000 - 400 = 9600 and a message is shown.
		/// </summary>
		private void OnNumericBtnClick(GameObject Sender)
		{
            string text = this.m_PlayerMoneyLb.text + Sender.name;
			if (text.Length > 10)
			{
				text = text.Substring(1);
			}
			int num = 0;
			if (int.TryParse(text, out num) && num > 0)
			{
				// After OnClearBtn the label is "0", so pressing 5 gives "05"; the leading zero is
				// stripped to keep "5".
				if (text.Substring(0, 1) == "0")
				{
					text = text.Substring(1);
					int.TryParse(text, out num);
				}
				int num2 = Mathf.FloorToInt((float)num * 0.02f);
				if (Lobby.BasicInfo.Money - (num + num2) > 30000)
				{
					this.m_PlayerMoneyLb.text = text;
				}
				else
				{
					// The cap uses the extra computed from the rejected request, not from the
					// capped amount, and is floored at 0.
					int num3 = Lobby.BasicInfo.Money - 30000 - num2;
					if (num3 < 0)
					{
						num3 = 0;
					}
					this.m_PlayerMoneyLb.text = num3.ToString();
					UIMsgBox.Show(RentetiaUtility.GetSystemMsg(288), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				}
			}
		}

		/// <summary>
		/// Handler for SimpleItemPage.onClickItemHandler: remembers the stack size as the count
		/// limit, shows the chosen card in the editor, and closes the item page.
		/// </summary>
		private void OpenTradeCardCountInput(string SpriteNmae, int MaxItemCount)
		{
			this.m_TempMaxItemCount = MaxItemCount;
			this.m_TradCardCountInput.SetActive(true);
			UISprite component = this.m_TradCardCountInput.transform.FindChild("CardSprite").GetComponent<UISprite>();
			if (component != null)
			{
				Game02 game = UnityEngine.Object.FindObjectOfType<Game02>();
				component.atlas = ((!(game != null)) ? null : game.AltasCardIcons);
				component.spriteName = SpriteNmae;
			}
			this.m_Game02.m_SimpleItemPage.close();
		}

		/// <summary>
		/// Text that doesn't parse leaves 0, which clamps to 1; with a limit of 5, typing 7 becomes
		/// 5.
		/// </summary>
		public void OnChangeTradeCardCount()
		{
			UIInput component = this.m_TradCardCountInput.transform.FindChild("EditBox").GetComponent<UIInput>();
			if (component != null)
			{
				int value;
				int.TryParse(component.value, out value);
				value = Mathf.Clamp(value, 1, this.m_TempMaxItemCount);
				component.value = value.ToString();
			}
		}

		/// <summary>
		/// Adds one and clamps to 1..m_TempMaxItemCount; the edit box must hold digits, since
		/// Convert.ToInt32 throws on other text.
		/// </summary>
		public void OnAddCount()
		{
			UIInput component = this.m_TradCardCountInput.transform.FindChild("EditBox").GetComponent<UIInput>();
			if (component != null)
			{
				int value = Convert.ToInt32(component.value);
				value = Mathf.Clamp(++value, 1, this.m_TempMaxItemCount);
				component.value = value.ToString();
			}
		}

		public void OnMinusCount()
		{
			UIInput component = this.m_TradCardCountInput.transform.FindChild("EditBox").GetComponent<UIInput>();
			if (component != null)
			{
				int value = Convert.ToInt32(component.value);
				value = Mathf.Clamp(--value, 1, this.m_TempMaxItemCount);
				component.value = value.ToString();
			}
		}

		/// <summary>
		/// Copies the editor's card and count into the pending offer. For the z27 sprite a message
		/// is shown and the offer is left as it was. The amount badge is then redrawn from
		/// m_TradeCardAmount in both cases.
		/// </summary>
		public void onCardSureBtnClick()
		{
			UISprite component = this.m_TradCardCountInput.transform.FindChild("CardSprite").GetComponent<UISprite>();
			if (component.spriteName.Equals("z27"))
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102043), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
			}
			else
			{
				this.m_TradeCardAmount = Convert.ToInt32(this.m_TradCardCountInput.transform.FindChild("EditBox").GetComponent<UIInput>().value);
				this.m_TradeCardSpriteName = component.spriteName;
				this.m_PlayerItem.spriteName = this.m_TradeCardSpriteName;
			}
			this.m_PlayerItem.transform.FindChild("AmountBG/Amount").GetComponent<UILabel>().text = ((this.m_TradeCardAmount <= 0) ? string.Empty : this.m_TradeCardAmount.ToString());
			this.m_PlayerItem.transform.FindChild("AmountBG").GetComponent<UISprite>().gameObject.SetActive((this.m_TradeCardAmount <= 0) ? false : true);
			this.m_TradCardCountInput.SetActive(false);
		}

		public void OnCardCancelBtnClick()
		{
			this.m_TempMaxItemCount = 0;
			this.m_TradCardCountInput.SetActive(false);
		}

		/// <summary>
		/// Once both sides are locked this sends the final confirmation and marks the trade
		/// Completed. Otherwise it sends the offer as packet 124: a 4-byte money value, then a
		/// 2-byte item index and a 2-byte count, the same order RcvSelfLocked reads at offsets 2-5,
		/// 6-7 and 8-9. An empty money label sends 0 and no card sends index 0; non-numeric money
		/// shows an error and sends nothing.
		/// </summary>
		private void OnTradeSureBtnClick(GameObject Sender)
		{
			if (this.m_SafeTradeStatus == SafeTradeStatus.BothLocked)
			{
				XMain.instance.send(new byte[]
				{
					2,
					126
				});
				this.ChangeSafeTradeStatus(SafeTradeStatus.Completed);
			}
			else
			{
				int itemIndex = 0;
				int num = 0;
				if (!string.IsNullOrEmpty(this.m_TradeCardSpriteName))
				{
					itemIndex = Lobby.ItemInfo.getItemIndex(this.m_TradeCardSpriteName);
				}
				if (!string.IsNullOrEmpty(this.m_PlayerMoneyLb.text) && !int.TryParse(this.m_PlayerMoneyLb.text, out num))
				{
					UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102005), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
				}
				else
				{
					byte[] money4bytes = ServiceHardSocket.intto4BytesR(num);
					byte[] itemIndex2 = ServiceHardSocket.inttoUShortBytes(itemIndex);
					byte[] itemCount = ServiceHardSocket.inttoUShortBytes(this.m_TradeCardAmount);
					this.m_Game02.SendPacket(124, ServiceHardSocket.mergeArray(new byte[][]
					{
						money4bytes,
						itemIndex2,
						itemCount
					}), 2);
					// The pending card is cleared once sent; RcvSelfLocked later refills the count
					// and sprite name from the server's reply.
					this.m_TradeCardAmount = 0;
					this.m_TradeCardSpriteName = string.Empty;
				}
			}
		}

		/// <summary>
		/// Reads the locked offer after a two-byte header: money at 2-5, item index at 6-7 and
		/// count at 8-9. It shows them on the locked side, empties the editable side, and covers it
		/// with m_LockedMask. Index 0 or an unknown item leaves the placeholder sprite, and
		/// m_TradeCardName keeps its earlier value.
		/// </summary>
		public void RcvSelfLocked(ref byte[] Data)
		{
			this.m_PlayerLockedMoneyLb.text = ServiceHardSocket.bytesToInt32(new byte[]
			{
				Data[2],
				Data[3],
				Data[4],
				Data[5]
			}, 0).ToString();
			this.m_TradeCardAmount = (int)ServiceHardSocket.bytetoShort(new byte[]
			{
				Data[8],
				Data[9]
			}, 0);
			int num = (int)ServiceHardSocket.bytetoShort(new byte[]
			{
				Data[6],
				Data[7]
			}, 0);
			ItemInfo itemInfo = ItemInfo.getItemInfo(num);
			this.m_PlayerLockedItem.transform.FindChild("AmountBG/Amount").GetComponent<UILabel>().text = ((this.m_TradeCardAmount <= 0) ? string.Empty : this.m_TradeCardAmount.ToString());
			this.m_PlayerLockedItem.transform.FindChild("AmountBG").GetComponent<UISprite>().gameObject.SetActive((this.m_TradeCardAmount <= 0) ? false : true);
			if (itemInfo != null && num > 0)
			{
				this.m_TradeCardName = itemInfo.itemName;
				this.m_TradeCardSpriteName = itemInfo.code;
				this.m_PlayerLockedItem.spriteName = this.m_TradeCardSpriteName;
			}
			else
			{
				this.m_PlayerLockedItem.spriteName = "Img_Card";
			}
			this.m_PlayerMoneyLb.text = string.Empty;
			this.m_PlayerItem.spriteName = "Img_Card";
			this.m_PlayerItem.transform.FindChild("AmountBG/Amount").GetComponent<UILabel>().text = string.Empty;
			this.m_PlayerItem.transform.FindChild("AmountBG").GetComponent<UISprite>().gameObject.SetActive(false);
			this.m_LockedMask.gameObject.SetActive(true);
			this.ChangeSafeTradeStatus(SafeTradeStatus.SelfLocked);
		}

		/// <summary>
		/// Same packet layout as RcvSelfLocked but for the partner's offer; the local side stays
		/// editable and is not masked.
		/// </summary>
		public void RcvPlayerLocked(ref byte[] Data)
		{
			this.m_TradePlayerMoneyLb.text = ServiceHardSocket.bytesToInt32(new byte[]
			{
				Data[2],
				Data[3],
				Data[4],
				Data[5]
			}, 0).ToString();
			this.m_TradePlayerCardAmount = (int)ServiceHardSocket.bytetoShort(new byte[]
			{
				Data[8],
				Data[9]
			}, 0);
			int num = (int)ServiceHardSocket.bytetoShort(new byte[]
			{
				Data[6],
				Data[7]
			}, 0);
			ItemInfo itemInfo = ItemInfo.getItemInfo(num);
			this.m_TradePlayerItem.transform.FindChild("AmountBG/Amount").GetComponent<UILabel>().text = ((this.m_TradePlayerCardAmount <= 0) ? string.Empty : this.m_TradePlayerCardAmount.ToString());
			this.m_TradePlayerItem.transform.FindChild("AmountBG").GetComponent<UISprite>().gameObject.SetActive((this.m_TradePlayerCardAmount <= 0) ? false : true);
			if (itemInfo != null && num > 0)
			{
				this.m_TradePlayerCardName = itemInfo.itemName;
				this.m_TradePlayerItem.spriteName = itemInfo.code;
			}
			else
			{
				this.m_TradePlayerItem.spriteName = "Img_Card";
			}
			this.ChangeSafeTradeStatus(SafeTradeStatus.TradePlayerLocked);
		}

		/// <summary>
		/// Resets the editable offer to 0 money, no card and a count editor of 1; the count limit
		/// is kept.
		/// </summary>
		public void OnClearBtn()
		{
			int num = 1;
			this.m_TradeCardAmount = 0;
			this.m_PlayerMoneyLb.text = "0";
			this.m_PlayerItem.spriteName = "Img_Card";
			this.m_TradCardCountInput.transform.FindChild("EditBox").GetComponent<UIInput>().value = num.ToString();
			this.m_PlayerItem.transform.FindChild("AmountBG/Amount").GetComponent<UILabel>().text = string.Empty;
			this.m_PlayerItem.transform.FindChild("AmountBG").GetComponent<UISprite>().gameObject.SetActive(false);
			this.m_TradeCardSpriteName = string.Empty;
		}
    }

}

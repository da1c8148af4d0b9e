/*
 * Runs the point-store flow. It opens the store-type selection page, routes the pressed button to
 * a card-entry type, the GASH panel, an external store URL, in-app purchase or a guide, checks the
 * typed card data and sends it as a packet, then handles server result packets. State set in one
 * step is read in a later one: m_StroeType is set on selection and read on card submit. The card
 * fields are kept so OnClickUseYoeCard can resend them. m_ExchangePoint and m_ExchangeType are
 * filled by RcvStorePointResult for the confirmation box and packet 40. A static timestamp shared
 * by every instance limits URL opening to once per 60 seconds.
 */
namespace Game02
{
	using System;
	using UnityEngine;
	using Utility;
	using Communication;


	public class StorePointMgr : MonoBehaviour
	{
		#region [折現] - MyCashOut - controller

		/// <summary>
		/// Records which store flow was picked. eStoreTypeNone means no card-entry page is in play,
		/// and BackToBankPage uses that to choose which page to close.
		/// </summary>
		private enum eStroeType : int
		{
			eStoreTypeNone	= 0,

			eSotreTypeyoeCard,
			eStoreTypeRentetiaGameCard,
			eStoreTypeGashCard,
			eStoreTypeMOL,
		}


		public Game02			m_Root;
		public GameObject		m_StroePointPrefab;
		public GameObject		m_SelectStoreTypePrefab;
		public GameObject		m_ExchangePointYNBoxPrefab;

		/// <summary>
		/// GASH
		/// </summary>
		public GameObject		m_UIGASH;
		public Canvas			m_UIGASH_Canvas;

		private int				m_ExchangePoint;
		private byte			m_ExchangeType;		// 0: Deposit, 1: Withdraw
		
		private string			m_CardPsw;
		private string			m_CardSerialNo;

		[HideInInspector]
		public TitlePage		m_StoreTypePage;
		private JSSelectStroePointsTypePage selectStroePointsTypePage;


		private StorePointsPage		m_StorePointsPage;
		private ExchangePointYNBox	m_ExchangePointYNBox;
		
		private eStroeType			m_StroeType;
		
		private const float	StoreGashCardIntervalTime = 60f;

		/// <summary>
		/// RealTime.time of the last URL opened by GetStoreURL. A value of 0 counts as "never
		/// opened", so the first request always goes through.
		/// </summary>
		private static float m_TimeSinceStartUpMOL = 0;
		private const float	StoreMOLIntervalTime = 60f;

		/// <summary>
		/// uniPinIndex and uniSw hold the UniPin button's rotation: the current position in
		/// uniPinWeb and whether a rotation sequence has started.
		/// </summary>
		private int uniPinIndex;
		private bool uniSw;

		private DateTime pressTime = DateTime.Now;

		/// <summary>
		/// System message ids of the UniPin URLs, visited in order by repeated presses and wrapping
		/// back to the first.
		/// </summary>
		private int[] uniPinWeb = new int[] { 250004, 25279, 25280, 25281 };


		/// <summary>
		/// With no card type chosen, only the selection page can be open, so that page is closed.
		/// Otherwise the card-entry page is closed. Each field takes whatever ClosePage returns.
		/// </summary>
		void BackToBankPage()
		{
			if (m_StroeType == eStroeType.eStoreTypeNone)
			{
				this.m_StoreTypePage = m_Root.ClosePage< TitlePage >( this.m_StoreTypePage );
			}
			else
			{
				this.m_StorePointsPage = m_Root.ClosePage< StorePointsPage >( this.m_StorePointsPage );
			}
		}

		/// <summary>
		/// Returns at once if the selection page is already open, so repeated clicks never stack
		/// pages. The helper component is added and initialised before any button is wired.
		/// </summary>
		public void OnOpenSelectStroeTypeClick()
		{
			if( m_StoreTypePage != null )
				return;

			
			this.m_StoreTypePage = m_Root.OpenPage< TitlePage >( m_SelectStoreTypePrefab, m_Root.transform );
			
			this.selectStroePointsTypePage = this.m_StoreTypePage.gameObject.AddComponent<JSSelectStroePointsTypePage>();
			this.selectStroePointsTypePage.init();


			// This uses Unity's object truth test, which is false for a missing or destroyed
			// object.
			if( (bool)this.m_StoreTypePage )
			{
				UIEventListener.Get( this.selectStroePointsTypePage.transform.FindChild("Explain").gameObject ).onClick = this.OnSotreTypeBtnClick;
				UIEventListener.Get( this.selectStroePointsTypePage.transform.FindChild("GooglePlayy").gameObject ).onClick = this.OnSotreTypeBtnClick;
				
				// Flags 0 to 3 of threeHoursOpen gate the UniPin, MOL, GV and CodaPay buttons in
				// that order. When a flag is true, the click handler is attached and the button
				// enabled. When it is false, the button is only disabled and no handler is
				// attached.
				if (XMain.instance.threeHoursOpen[0] == true) 
				{
					UIEventListener.Get( this.selectStroePointsTypePage.transform.FindChild("UniPin").gameObject ).onClick = this.OnSotreTypeBtnClick;
					this.selectStroePointsTypePage.UniPin.isEnabled = true;
				} else {
					this.selectStroePointsTypePage.UniPin.isEnabled = false;
				}

				if (XMain.instance.threeHoursOpen[1] == true) 
				{
					UIEventListener.Get( this.selectStroePointsTypePage.transform.FindChild("MOL").gameObject ).onClick = this.OnSotreTypeBtnClick;
					this.selectStroePointsTypePage.MOL.isEnabled = true;
				} else {
					this.selectStroePointsTypePage.MOL.isEnabled = false;
				}

				if (XMain.instance.threeHoursOpen[2] == true) 
				{
					UIEventListener.Get( this.selectStroePointsTypePage.transform.FindChild("GV").gameObject ).onClick = this.OnSotreTypeBtnClick;
					this.selectStroePointsTypePage.GV.isEnabled = true;
				} else {
					this.selectStroePointsTypePage.GV.isEnabled = false;
				}

				if (XMain.instance.threeHoursOpen[3] == true) 
				{
					UIEventListener.Get( this.selectStroePointsTypePage.transform.FindChild("CodaPay").gameObject ).onClick = this.OnSotreTypeBtnClick;
					this.selectStroePointsTypePage.CodaPay.isEnabled = true;
				} else {
					this.selectStroePointsTypePage.CodaPay.isEnabled = false;
				}

			}

		}

		/// <summary>
		/// Dispatches on the pressed GameObject's name. An unmatched name resets the store type to
		/// None and does nothing else.
		/// </summary>
		private void OnSotreTypeBtnClick( GameObject Sender )
		{
			if( Sender == null )
				return;
			if( m_Root == null )
				return;
			
			bool GashSw = Sender.name.Equals( "GashCard" );
			if( Sender.name.Equals( "yoeCard" ) )
			{
				this.m_StroeType = eStroeType.eSotreTypeyoeCard;
			}else if( Sender.name.Equals( "RentetiaGameCard" ) )
			{
				this.m_StroeType = eStroeType.eStoreTypeRentetiaGameCard;
			}else if( GashSw )
			{
				// GASH opens its own canvas on the main camera. InitGashAPI runs only while the
				// banner texture is null, which is the case on first open and again after
				// closeGASHUI clears it.
				m_UIGASH_Canvas.worldCamera = XMain.instance.mainCamera;
				m_UIGASH.SetActive(true);
				if(m_UIGASH.GetComponent<UIGashMgr>().m_NormalPage.m_BannerImg.texture == null){
					m_UIGASH.GetComponent<UIGashMgr>().InitGashAPI();
				}
			}else if( Sender.name.Equals( "MOL" ) )
			{
				GetStoreURL(250002);
			}else if( Sender.name.Equals( "GV" ) )
			{
				GetStoreURL(250003);
			}else if( Sender.name.Equals( "UniPin" ) )
			{
				// The first press opens 250004 and starts the sequence. Each later press within 60
				// s of the previous one moves one step, e.g. index 3 goes to 4, wraps to 0 and
				// opens 250004. A press after a longer gap resets to 250004 and clears uniSw, so
				// the next press starts over. GetStoreURL still applies its own 60 s limit.
				if( !uniSw )
				{
					pressTime = DateTime.Now;
					uniSw = true;
					uniPinIndex = 0;
					GetStoreURL(250004);
				}
				else
				{
					int webId = 250004;
					if( (DateTime.Now - pressTime).TotalSeconds < 60d )
					{
						pressTime = DateTime.Now;
						uniPinIndex++;
						if( uniPinIndex >= uniPinWeb.Length )
						{
							uniPinIndex = 0;
						}
						webId = uniPinWeb[uniPinIndex];
					}
					else
					{
						uniPinIndex = 0;
						uniSw = false;
						webId = uniPinWeb[uniPinIndex];
					}
					Debug.Log( "use unipin web = " + webId.ToString() );
					GetStoreURL(webId);
				}
			}else if( Sender.name.Equals( "CodaPay" ) )
			{
				GetStoreURL(250005);
			}else if( Sender.name.Equals( "GooglePlayy" ) )
			{
				// Runs only when an IAP manager exists. The selection page is closed after the
				// purchase flow starts.
				if( this.m_Root.m_AppIAPMgr != null )
				{
					this.m_Root.m_AppIAPMgr.onIAPBtnClick();
					this.m_StoreTypePage.ClosePage();
					Debug.Log("this.m_Root.m_AppIAPMgr.onIAPBtnClick();");
				}
			}
			else if( Sender.name.Equals( "Explain" ) )
			{
				Public.BundleLoader.Create("CashFlowGuide", XMain.instance.lobby.launchBar.onCashFlowGuideLoaded, true, true);
			}
			else
			{
				this.m_StroeType = eStroeType.eStoreTypeNone;
				return;
			}
		}

		/// <summary>
		/// Opens the URL only on the first call or once at least 60 s have passed since the last
		/// one. For example, a last open at 100 and a call at 130 give nowTime 30, so the box
		/// reports (int)(60 - 30) = 30 seconds to wait. The timestamp is updated before the lobby
		/// check, so the wait starts even if no URL opens. Every id sets the type to MOL.
		/// </summary>
		void GetStoreURL(int id)
		{
			float nowTime = RealTime.time - m_TimeSinceStartUpMOL;
			if (m_TimeSinceStartUpMOL == 0 || nowTime >= StoreMOLIntervalTime) 
			{

				m_StroeType = eStroeType.eStoreTypeMOL;
				m_TimeSinceStartUpMOL = RealTime.time;

				if ( !XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
				{
					string saveData = RentetiaUtility.GetSystemMsg(id);
					string playerName = Lobby.BasicInfo.playerName;

					// The integer Random.Range excludes its maximum, so Range(0,1) is 0 and
					// firstRandom is always 1. secondRandom is 0 to 59.
					int firstRandom = (UnityEngine.Random.Range(0,1) * 2) + 1;
					int secondRandom = UnityEngine.Random.Range(0, 60);

					// The message for id is a format string: {0} takes firstRandom, {1} the player
					// name and {2} secondRandom. An index above 2 would make string.Format throw.
					saveData = string.Format (saveData, firstRandom.ToString(), playerName, secondRandom.ToString ());

					Application.OpenURL( saveData );
					this.m_Root.onClickBack();
				}


			} else {

				int goldderTime = (int)((StoreMOLIntervalTime) - nowTime);
				
				UIMsgBox.Show( RentetiaUtility.GetSystemMsg (102031) + goldderTime.ToString() + RentetiaUtility.GetSystemMsg (102032), null, null, MsgBoxType.MsgBoxType_Ok );



			}
		}

		/// <summary>
		/// Only a non-empty password is required here. Packet 45, the password's UTF-16 bytes, is
		/// sent only when the type is GashCard, and a successful send shows a 60 s loading overlay
		/// that RcvGashResult removes. Both pages are torn down whenever the type is not None.
		/// </summary>
		private void OnStorePointClick_Gash( GameObject Sender )
		{
			this.m_CardPsw 			= this.m_StorePointsPage.GetPsw();
			this.m_CardSerialNo 	= this.m_StorePointsPage.GetSerialNo();
			
			int TryOut = 0;
			int.TryParse( this.m_CardSerialNo, out TryOut );
			
			if( string.IsNullOrEmpty( this.m_CardPsw ) )
			{
				UIMsgBox.Show( RentetiaUtility.GetSystemMsg (102035), null, null, MsgBoxType.MsgBoxType_Ok );
				return;
			}
			
			if( m_StroeType != eStroeType.eStoreTypeNone )
			{
				if( m_StroeType == eStroeType.eStoreTypeGashCard )
				{
					if( this.m_Root.SendPacket( 45, System.Text.Encoding.Unicode.GetBytes( this.m_CardPsw ), 2 ) )
					{
						if( !XMain.isDestroy )
							XMain.instance.ShowLoading( true, 60, true );
					}
				}
				
				
				Destroy( this.m_StorePointsPage.gameObject );
				if( m_StoreTypePage != null )
				{
					DestroyImmediate( m_StoreTypePage.gameObject );
					m_StoreTypePage = null;
				}
			}
		}

		/// <summary>
		/// Checks run in order: negative serial, empty serial, empty password, then a password
		/// length of exactly 16. A serial that fails int.TryParse leaves TryOut at 0, so "abc"
		/// passes the first check while "-5" shows 102033.
		/// </summary>
		private void OnStorePointClick( GameObject Sender )
		{
			this.m_CardPsw 			= this.m_StorePointsPage.GetPsw();
			this.m_CardSerialNo 	= this.m_StorePointsPage.GetSerialNo();
			
			int TryOut = 0;
			int.TryParse( this.m_CardSerialNo, out TryOut );

			if( TryOut < 0 )
			{
				UIMsgBox.Show( RentetiaUtility.GetSystemMsg (102033), null, null, MsgBoxType.MsgBoxType_Ok );
				return;
			}else if( string.IsNullOrEmpty( this.m_CardSerialNo ) )
			{
				UIMsgBox.Show( RentetiaUtility.GetSystemMsg (102034), null, null, MsgBoxType.MsgBoxType_Ok );
				return;
			}
			
			if( string.IsNullOrEmpty( this.m_CardPsw ) )
			{
				UIMsgBox.Show( RentetiaUtility.GetSystemMsg (102035), null, null, MsgBoxType.MsgBoxType_Ok );
				return;
			}else if( this.m_CardPsw.Length != 16 )
			{
				UIMsgBox.Show( RentetiaUtility.GetSystemMsg (102036), null, null, MsgBoxType.MsgBoxType_Ok );
				return;
			}

			// The payload is "serial,password" in UTF-16. Only the serial is trimmed. yoeCard
			// sends packet 49 and RentetiaGameCard sends 51. Any other type sends nothing but
			// still closes the pages.
			string CardStr = m_CardSerialNo.Trim() + "," + m_CardPsw;
			
			if( m_StroeType != eStroeType.eStoreTypeNone )
			{
				if( m_StroeType == eStroeType.eSotreTypeyoeCard )
				{
					this.m_Root.SendPacket( 49, System.Text.Encoding.Unicode.GetBytes( CardStr ), 2 );
				}
				else if( m_StroeType == eStroeType.eStoreTypeRentetiaGameCard )
				{
					this.m_Root.SendPacket( 51, System.Text.Encoding.Unicode.GetBytes( CardStr ), 2 );
				}
				
				
				Destroy( this.m_StorePointsPage.gameObject );
				if( m_StoreTypePage != null )
				{
					DestroyImmediate( m_StoreTypePage.gameObject );
					m_StoreTypePage = null;
				}
			}
		}

		/// <summary>
		/// This is the OK handler of the box from RcvYoeCardLegalResult. It resends the stored
		/// serial and password as packet 50, so it does nothing once RcvStorePointResult has
		/// cleared them.
		/// </summary>
		public void OnClickUseYoeCard( GameObject Sender )
		{
			if( m_Root == null )
				return;
			
			if( string.IsNullOrEmpty( this.m_CardSerialNo ) )
				return;
			
			if( string.IsNullOrEmpty( this.m_CardPsw ) )
				return;
			
			this.m_Root.SendPacket( 50, System.Text.Encoding.Unicode.GetBytes( this.m_CardSerialNo.Trim() + "," + this.m_CardPsw ), 2 );
		}

		/// <summary>
		/// Sends the point amount from the last store result, packed into three bytes, as packet
		/// 40.
		/// </summary>
		public void OnSureExchangePointClick( GameObject Sender )
		{
			if( m_Root == null )
				return;
			
			m_Root.SendPacket( 40, Communication.ServiceHardSocket.intto3Bytes( this.m_ExchangePoint ), 2 );
		}

		/// <summary>
		/// Opens at most one confirmation box. It passes the box the exchange type and amount and a
		/// reference back to this manager.
		/// </summary>
		private void OnClickStoreSuccess( GameObject Sender )
		{
			if( m_ExchangePointYNBox == null )
			{
				if( m_Root != null )
				{
					this.m_ExchangePointYNBox = m_Root.OpenPage< ExchangePointYNBox>( m_ExchangePointYNBoxPrefab, m_Root.transform );
					
					Debug.Log( "m_ExchangePointYNBox = m_Root.OpenPage< ExchangePointYNBox >( m_ExchangePointYNBoxPrefab, m_Root.transform );" );
					
					if( this.m_ExchangePointYNBox != null )
					{
						this.m_ExchangePointYNBox.SetYNBoxType(this.m_ExchangeType, this.m_ExchangePoint);
						this.m_ExchangePointYNBox.m_StorePointMgr = this;
						Debug.Log( "m_ExchangePointYNBox.m_StorePointMgr = this;" );
					}
				}
			}
		}

		/// <summary>
		/// The PlayerPrefs key comes from the player name plus ".receipt" through GetDocFileName.
		/// It returns without change if the name or key is empty or the key is absent. Otherwise it
		/// deletes the key and saves.
		/// </summary>
		public static void delReceiptFile()
		{
			if (string.IsNullOrEmpty(Lobby.BasicInfo.playerName))
				return;
			
			string receiptFileName = Lobby.BasicInfo.playerName + ".receipt";
			receiptFileName = RentetiaUtility.GetDocFileName(receiptFileName);
			
			if (string.IsNullOrEmpty(receiptFileName))
				return;
			
			if (!PlayerPrefs.HasKey(receiptFileName))
				return;
			
			PlayerPrefs.DeleteKey(receiptFileName);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Only result byte 1 acts: it shows the UTF-16 text from byte 3 on, plus a prompt, with OK
		/// bound to OnClickUseYoeCard. The packet always counts as handled.
		/// </summary>
		public bool RcvYoeCardLegalResult( ref byte[] Data ) 
		{
			if( Data[2] == 1 )
			{
				string Msg = Public.TextTool.safeGetUTF16String( Data, 3, Data.Length - 3 );
				Msg += "\n\n" + RentetiaUtility.GetSystemMsg (102037);
				UIMsgBox.Show( Msg, new UIMsgBox.OnClickEvent( this.OnClickUseYoeCard ), null, MsgBoxType.MsgBoxType_OkCancel );
			}
			return true;
		}

		public bool RcvGashResult( ref byte[] Data )
		{
			if( XMain.isDestroy == false )
				XMain.instance.DestroyLoading();
			
			return true;
		}
		
		/// <summary>
		/// Byte 1 other than 42 clears the stored card data. Byte 2 is the result code. For codes 1
		/// and 3, bytes 3 to 5 hold the exchange amount and bytes 6 to 8 the deposit point. Each is
		/// widened with a leading zero byte into four bytes for bytesToInt32. Packets shorter than
		/// 9 bytes skip all of this. Code 3 also resets money to 0 and level to 1 and marks a
		/// withdraw. Every code ends by deleting the receipt entry.
		/// </summary>
		public bool RcvStorePointResult( ref byte[] Data )
		{
			if( Data[1] != 42 )
			{
				this.m_CardPsw 			= string.Empty;
				this.m_CardSerialNo 	= string.Empty;
			}
			
			switch( Data[2] )
			{
				case 1:
					
					if( Data.Length >= 9 )
					{
						if( this.m_Root != null && this.m_Root.m_ExchangePointMgr != null )
						{
							int depositPoint = Communication.ServiceHardSocket.bytesToInt32( new byte[]{ 0, Data[6], Data[7], Data[8] }, 0 );
							this.m_Root.m_ExchangePointMgr.UpdatePlayerPoint( depositPoint, false );
						}
						
						UIMsgBox.Show( RentetiaUtility.GetSystemMsg (102111), new UIMsgBox.OnClickEvent( this.OnClickStoreSuccess), null, MsgBoxType.MsgBoxType_Ok );
						this.m_ExchangePoint = Communication.ServiceHardSocket.bytesToInt32( new byte[]{ 0, Data[3], Data[4], Data[5] }, 0 );
						this.m_ExchangeType = 0;
					}
					break;
					
				case 2:
					break;
					
				case 3:
					if( Data.Length >= 9 )
					{
						if( this.m_Root != null && this.m_Root.m_ExchangePointMgr != null )
						{
							int depositPoint = Communication.ServiceHardSocket.bytesToInt32( new byte[]{ 0, Data[6], Data[7], Data[8] }, 0 );
							this.m_Root.m_ExchangePointMgr.UpdatePlayerPoint( depositPoint, false );
						}
						
						Lobby.BasicInfo.Money = 0;
						Lobby.BasicInfo.Level = 1;
						UIMsgBox.Show( RentetiaUtility.GetSystemMsg (102111), new UIMsgBox.OnClickEvent( this.OnClickStoreSuccess), null, MsgBoxType.MsgBoxType_Ok );
						this.m_ExchangePoint = Communication.ServiceHardSocket.bytesToInt32( new byte[]{ 0, Data[3], Data[4], Data[5] }, 0 );
						this.m_ExchangeType = 1;
					}
					break;
			}
			
			delReceiptFile();
			return true;
		}
		#endregion

		/// <summary>
		/// Hides the GASH panel and its event system and clears the password. It nulls the banner
		/// so the next open re-runs InitGashAPI, then closes the selection page and hides the
		/// shared message box.
		/// </summary>
		public void closeGASHUI(){
			if (GASHAPI.Instance != null && GASHAPI.Instance.m_EventSystem != null) {
				GASHAPI.Instance.m_EventSystem.SetActive (false);
			}
			m_UIGASH.SetActive(false);
			m_UIGASH.GetComponent<UIGashMgr>().m_NormalPage.m_PswInput.text = string.Empty;
			m_UIGASH.GetComponent<UIGashMgr>().m_NormalPage.m_BannerImg.texture = null; //prevent something out of UI frame
			m_StoreTypePage = m_Root.ClosePage< TitlePage >( this.m_StoreTypePage );
			MsgBox.Instance.gameObject.SetActive(false);
		}
	}
}

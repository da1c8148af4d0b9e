/*
 * Keeps the lobby's player list as PlayerInfo entries and serves them to a SliderPanel row view as
 * its data center. AddPlayer and RemovePlayer change m_PlayerListData and tell m_List that an item
 * was added or removed, refreshing rows only while the page is open. The view calls repaintAsk
 * with a data index and a row object to fill. Clicking a row opens that player's info through the
 * lobby.
 */
namespace Lobby
{
	using UnityEngine;
	using System.Collections;
	public class PlayerListMgr : MonoBehaviour ,ScrolledPanelDataCenter
	{
		private void Start ()
		{
			// Registers itself as the data source before any row is requested; the add, remove and
			// update calls run once on an empty list, and then the page is hidden.
			m_List.m_DataCenter = this;
			m_List.AddItem (true);
			m_List.RemoveItem ();
			m_List.UpdateItem ();

			NGUITools.SetActive (m_PlayerListPage, false);
		}
		/// <summary>
		/// Holds boxed PlayerInfo structs in add order; the position in this list is the index
		/// repaintAsk receives.
		/// </summary>
		public ArrayList m_PlayerListData = new ArrayList ();
		public void OnNameListInitialized ()
		{
			Transform T = m_List.m_Container.transform;
			for (int c = 0; c < T.childCount; c++) {
				// Assigns the handler instead of adding it, so running this again does not stack
				// click handlers.
				UIEventListener.Get (T.GetChild (c).gameObject).onClick = OnItemClick;
			}
		}
		public void repaintAsk (int Index, GameObject Sender)
		{
			if(XMain.isDestroy || XMain.instance.lobby==null)
			{
				return;
			}
			// An index outside the data leaves the row unchanged.
			if (Index >= 0 && Index < m_PlayerListData.Count) {
				PlayerInfo PInfo = (PlayerInfo)m_PlayerListData [Index];
				Transform O = Sender.transform;
				UILabel PlayerNameLabel = O.FindChild ("Name").GetComponent<UILabel> ();
				PlayerNameLabel.text = PInfo.m_PlayerName;

				UITexture FacebookPhoto = O.FindChild ("GenderFB").GetComponent<UITexture> ();
				UISprite PlayerGender = O.FindChild ("Gender").GetComponent<UISprite> ();
				// Returns after the name is set, leaving the icon as it was.
				if (FacebookPhoto == null || PlayerGender == null) {
					return;
				}                
				PlayerGender.atlas=XMain.instance.lobby.m_LobbyGenericV2;
				// The icon and photo are cleared first because one row object is filled for
				// different players.
				PlayerGender.spriteName = string.Empty;
				FacebookPhoto.mainTexture = null;
				if (Utility.RentetiaUtility.languageCode == 18) {
					Utility.RentetiaUtility.AddFBUILabel(O,PInfo.FBID);
				}
				// Codes 0 and 1 pick the "boy" and "girl" sprites, and 3 and 4 pick "ios" and
				// "android". Codes 2 and 5 show a cached photo looked up by name; when none is
				// cached, they fall back to an icon and request the ID.
				switch (PInfo.m_Gender) {
				case 0:
					PlayerGender.spriteName = "boy";
					break;
				case 1:
					PlayerGender.spriteName = "girl";	
					break;
				case 2: // Facebook login
					FacebookPhoto.mainTexture=(Texture)XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(PInfo.m_PlayerName);
					if (FacebookPhoto.mainTexture == null)
					{
						PlayerGender.spriteName="fb";
						XMain.instance.lobby.RequestFacebookID (PInfo.m_PlayerName);
					}
					break;
				case 3: // Mobile login
					PlayerGender.spriteName = "ios";	
					break;
				case 4: // Mobile login
					PlayerGender.spriteName = "android";	
					break;
				case 5: // twitter login
					FacebookPhoto.mainTexture=(Texture)XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(PInfo.m_PlayerName);
					if (FacebookPhoto.mainTexture == null)
					{
						PlayerGender.spriteName="twitter";
						XMain.instance.lobby.RequestFacebookID (PInfo.m_PlayerName);
					}
					break;
				}
			}
		}

		public UISprite m_DirBtn;
		public SliderPanel m_List;
		public GameObject m_PlayerListPage;

		public struct PlayerInfo
		{
			public string m_PlayerName;
			public int m_Gender;
			public int m_RankLv;
			public string FBID;
		};

		public void OnPlayerListClick ()
		{
			SetVisibile (!m_PlayerListPage.activeSelf);
		}

		private void OnItemClick (GameObject Sender)
		{

			if (Utility.RentetiaUtility.languageCode == 18) {
				string PlayerName = Sender.transform.FindChild ("Name").GetComponent<UILabel> ().text;
				string FBID = Sender.transform.FindChild ("FBID").GetComponent<UILabel> ().text;
				if (FBID.Length > 0) {
					// With languageCode 18, a non-empty FBID label is used as the key instead of
					// the name. The second argument tells whether the clicked row is the local
					// player.
					XMain.instance.lobby.OpenPlayerInfo (FBID, BasicInfo.playerName.Equals (PlayerName));
				} else {
					XMain.instance.lobby.OpenPlayerInfo (PlayerName, BasicInfo.playerName.Equals (PlayerName));
				}
			} else {
				string PlayerName = Sender.transform.FindChild ("Name").GetComponent<UILabel> ().text;
				XMain.instance.lobby.OpenPlayerInfo (PlayerName, BasicInfo.playerName.Equals (PlayerName));
			}
		}
	
		public void AddPlayer (string PlayerName, int Gender, int RankLv, string FBID = "")
		{
			// Names are unique: adding a name already in the list does nothing, so the first
			// entry's gender, rank and FBID stay.
			int Index = GetPlayerInfoIndexByName (PlayerName);
			if (Index == -1) {
				PlayerInfo PInfo = new PlayerInfo ();
				PInfo.m_PlayerName = PlayerName;
				PInfo.m_Gender = Gender;
				PInfo.m_RankLv = RankLv;
				PInfo.FBID = FBID;
				m_PlayerListData.Add (PInfo);
				// Gender codes 2 and 5 both make the same ID request.
				if (Gender == 2) {//FB
					XMain.instance.lobby.RequestFacebookID(PlayerName);
				}
				if (Gender == 5) {//推特
					XMain.instance.lobby.RequestFacebookID(PlayerName);
				}
				m_List.AddItem (true);
				if (m_PlayerListPage.activeSelf) {
					m_List.UpdateItem ();
				}
			}
		}

		public void RemovePlayer (string PlayerName)
		{
			int Index = GetPlayerInfoIndexByName (PlayerName);
			if (Index != -1) {
				m_PlayerListData.RemoveAt (Index);
				// RemoveItem takes no index; row contents are read by position from
				// m_PlayerListData in repaintAsk.
				m_List.RemoveItem ();
				if (m_PlayerListPage.activeSelf) {
					m_List.UpdateItem ();
				}
			}
		}
	
		public void ClearPlayer ()
		{
			m_PlayerListData.Clear ();
			m_List.ClearItem ();
		}

		private int GetPlayerInfoIndexByName (string PlayerName)
		{
			{
				for (int i = 0; i < m_PlayerListData.Count; ++i) {
					if (((PlayerInfo)m_PlayerListData [i]).m_PlayerName.Equals (PlayerName)) {
						return i;
					}
				}
				return -1;
			}
		}

		/// <summary>
		/// Unboxing gives a copy, so changes to the result do not reach the stored entry. Returns
		/// null when the name is absent.
		/// </summary>
		private PlayerInfo? GetPlayerInfoByName (string PlayerName)
		{
			int i = GetPlayerInfoIndexByName (PlayerName);
			if (i != -1) {
				return (PlayerInfo)m_PlayerListData [i];
			} else {
				return null;
			}
		}
	
		public void SetVisibile (bool bShow)
		{
			NGUITools.SetActive (m_PlayerListPage, bShow);
			// The arrow button is flipped vertically while the page is open.
			m_DirBtn.flip = (bShow == true) ? UIBasicSprite.Flip.Vertically : UIBasicSprite.Flip.Nothing;
		}

		public int GetPlayerGenderByName (string PlayerName)
		{
			for (int i = 0; i < m_PlayerListData.Count; ++i) {
				if (((PlayerInfo)m_PlayerListData [i]).m_PlayerName.Equals (PlayerName)) {
					return ((PlayerInfo)m_PlayerListData [i]).m_Gender;
				}
			}
			// -1 means the name is not in the list; the codes handled in repaintAsk start at 0.
			return -1;
		}
	}
}

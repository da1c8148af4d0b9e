/*
 * Keeps a list of FriendInfo values and feeds it row by row to a SliderPanel, which calls back
 * through repaintAsk to fill each row's name label, avatar sprite and texture. Outside callers use
 * AddFriend and RemoveFriend, which keep the list and the panel's item count in step and refresh
 * the panel only while this object is active. Clicking a row stores its name in m_SelectName. For
 * an online player the click opens their info; otherwise it shows a confirm box whose OK runs
 * OnRemovePlayerClick, which reads that stored name. FriendInfo is a value type here, so every
 * change is read out, edited and written back by index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Lobby
{
    public class FriendsListMgr : MonoBehaviour, ScrolledPanelDataCenter
    {
        public SliderPanel m_List;
        /// <summary>
        /// Rows are matched by exact name, and an index into this list is the item index the panel
        /// passes to repaintAsk.
        /// </summary>
        public List<FriendInfo> m_FriendsListData = new List<FriendInfo>();
        /// <summary>
        /// Set by OnItemClick from the clicked row's Name label and read later by
        /// OnRemovePlayerClick, which gets no row of its own.
        /// </summary>
        string m_SelectName;

        void Awake()
        {
            // Registered in Awake, which Unity runs before Start, so the callback is already in
            // place when Start sets up the list.
            m_List.m_OnInitialized = this.OnNameListInitialized;
        }

        // Use this for initialization
        void Start()
        {
            // The data source is assigned before any item calls so the panel can reach repaintAsk
            // whenever it redraws.
            m_List.m_DataCenter = this;
            // These calls are paired, adding one item and then removing one before a refresh;
            // m_FriendsListData is still empty at this point.
            m_List.AddItem(true);
            m_List.RemoveItem();
            m_List.UpdateItem();
        }

        void OnNameListInitialized()
        {
            // Hooks OnItemClick to every child currently under the panel container, each child
            // being one row.
            Transform iconContainer = m_List.m_Container.transform;
            for (int i = 0; i < iconContainer.childCount; ++i)
            {
                GameObject icon = iconContainer.GetChild(i).gameObject;
                UIEventListener.Get(icon).onClick = OnItemClick;
            }
        }

        /// <summary>
        /// Called by the panel for one row object; an index outside m_FriendsListData leaves the
        /// row untouched. The online flag is set true first and cleared only in the fallback
        /// branch, so here the gender code alone decides it. For example, code "A" from a logout
        /// matches no branch and gives the "nobody" sprite, a gray name and the offline texture.
        /// </summary>
        public void repaintAsk(int Index, GameObject Sender)
        {
            if (XMain.isDestroy || XMain.instance.lobby == null)
                return;
            if (Index >= 0 && Index < m_FriendsListData.Count)
            {
                FriendInfo _Item = m_FriendsListData[Index];

                Transform transform = Sender.transform;
                UILabel _Name = transform.FindChild("Name").GetComponent<UILabel>();
                if (_Name != null)
                    _Name.text = _Item.m_Name;

                UITexture _PhotoFB = transform.FindChild("PhotoFB").GetComponent<UITexture>();
                UISprite _Photo = transform.FindChild("Photo").GetComponent<UISprite>();
				// Under language code 18 the row is also given the friend's FBID; OnItemClick
				// reads an "FBID" child label under the same code.
				if(Utility.RentetiaUtility.languageCode == 18)
					Utility.RentetiaUtility.AddFBUILabel(transform, _Item.FBID);
                _Item.m_IsOnline = true;
                m_FriendsListData[Index] = _Item;
                if (_Name != null)
                    _Name.color = Color.white;
                if (_PhotoFB != null && _Photo != null)
                {
                    // Sprite and texture are both cleared before the code is checked, so nothing
                    // from an earlier repaint of the same row object stays when a branch sets only
                    // one of them.
                    _Photo.atlas = XMain.instance.lobby.m_LobbyGenericV2;
                    _Photo.spriteName = string.Empty;
                    _PhotoFB.mainTexture = null;

                    if (_Item.m_Gender.Equals("0"))
                    {//男
                        _Photo.spriteName = "boy";
                        _PhotoFB.mainTexture = XMain.instance.genders[0];
                    }
                    else if (_Item.m_Gender.Equals("1"))
                    {//女
                        _Photo.spriteName = "girl";
                        _PhotoFB.mainTexture = XMain.instance.genders[1];
                    }
                    else if (_Item.m_Gender.Equals("2"))
                    {
                        // Codes "2" and "5" first look up a cached picture by name; only when none
                        // is found does the row show a placeholder sprite and ask the lobby for
                        // the ID.
                        _PhotoFB.mainTexture = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(_Item.m_Name);

                        if (_PhotoFB.mainTexture == null)
                        {
                            _Photo.spriteName = "fb";

                            XMain.instance.lobby.RequestFacebookID(_Item.m_Name);
                        }
                    }
                    else if (_Item.m_Gender.Equals("5"))
                    {
                        _PhotoFB.mainTexture = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(_Item.m_Name);

                        if (_PhotoFB.mainTexture == null)
                        {
                            _Photo.spriteName = "twitter";

                            XMain.instance.lobby.RequestFacebookID(_Item.m_Name);
                        }

                    }
                    else if (_Item.m_Gender.Equals("3"))
                    {
                        _Photo.spriteName = "ios";
                        _PhotoFB.mainTexture = XMain.instance.genders[3];
                    }
                    else if (_Item.m_Gender.Equals("4"))
                    {
                        _Photo.spriteName = "android";
                        _PhotoFB.mainTexture = XMain.instance.genders[4];
                    }
                    else
                    {
                        _Photo.spriteName = "nobody";
                        _Item.m_IsOnline = false;
                        m_FriendsListData[Index] = _Item;
                        if (_Name != null)
                            _Name.color = Color.gray;
                        _PhotoFB.mainTexture = XMain.instance.genderOffline;
                    }
                }
            }
        }

        /// <summary>
        /// Acts on m_SelectName, not Sender. The kind byte depends on which lobby list holds the
        /// name: 52 for a friend, checked first, or 62 for a blocked player. A name in neither gets
        /// a notice and nothing is sent. The loading indicator is shown only when a request
        /// actually goes out.
        /// </summary>
        void OnRemovePlayerClick(GameObject Sender)
        {
            if (XMain.isDestroy)
                return;
            if (XMain.instance.lobby == null)
                return;
            Byte kind = 0;

            if (XMain.instance.lobby.IsFriendPlayer(m_SelectName))
                kind = 52;
            else if (XMain.instance.lobby.IsBlockPlayer(m_SelectName))
                kind = 62;
            else
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(30006), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return;
            }

            if (XMain.instance.lobby.m_FriendsMgr != null)
            {
                XMain.instance.ShowLoading(true, 5, true);
                XMain.instance.lobby.m_FriendsMgr.SendRemovePlayer(kind, m_SelectName);
            }
        }

        void OnItemClick(GameObject Sender)
        {
            // The second OpenPlayerInfo argument is true when the clicked name equals the local
            // player's name.
            m_SelectName = Sender.transform.FindChild("Name").GetComponent<UILabel>().text;
			if( Utility.RentetiaUtility.languageCode == 18 ){
				// An empty FBID falls back to opening info by name, and the FB friends view is
				// switched after either branch, online or not.
				string fbid = Sender.transform.FindChild("FBID").GetComponent<UILabel>().text;
				if (XMain.instance.lobby.IsOnlinePlayer(m_SelectName))
				{
					if(fbid.Length > 0)
						XMain.instance.lobby.OpenPlayerInfo(fbid, m_SelectName.Equals(BasicInfo.playerName));
					else
						XMain.instance.lobby.OpenPlayerInfo(m_SelectName, m_SelectName.Equals(BasicInfo.playerName));
				}
				else
				{
					UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102163) + Environment.NewLine + Utility.RentetiaUtility.GetSystemMsg(30005) + " " + m_SelectName + "?",
						   OnRemovePlayerClick, null, MsgBoxType.MsgBoxType_OkCancel, 0);
				}
				XMain.instance.lobby.launchBar.SwitchFBFriendsView();
			}
			else{		
				if (XMain.instance.lobby.IsOnlinePlayer(m_SelectName))
					XMain.instance.lobby.OpenPlayerInfo(m_SelectName, m_SelectName.Equals(BasicInfo.playerName));
				else
				{
					UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102163) + Environment.NewLine + Utility.RentetiaUtility.GetSystemMsg(30005) + " " + m_SelectName + "?",
						   OnRemovePlayerClick, null, MsgBoxType.MsgBoxType_OkCancel, 0);
				}
			}
        }

        /// <summary>
        /// Inserts or updates by name. A new name gets a fresh entry with its FBID and one panel
        /// item. An existing entry keeps its name and FBID and only takes the new gender and online
        /// flag. Gender "A" marks it offline and any other code online.
        /// </summary>
        public void AddFriend(string PlayerName, string Gender, string FBID = "")
        {
            Int32 Index = GetFriendInfoIndexByName(PlayerName);
            if (Index == -1)
            {
                FriendInfo _Item;
                _Item.m_Name = PlayerName;
                _Item.m_Gender = Gender;
				_Item.m_IsOnline = Gender.Equals("A") ? false : true;
				_Item.FBID = FBID;
                m_FriendsListData.Add(_Item);
                // The ID request is made only when a name is first added with code "2", never on
                // later updates.
                if (Gender.Equals("2"))
                {
                    XMain.instance.lobby.RequestFacebookID(PlayerName);
                }
                m_List.AddItem(true);
            }
            else
            {
                FriendInfo _Item = m_FriendsListData[Index];
                _Item.m_Gender = Gender;
                _Item.m_IsOnline = Gender.Equals("A") ? false : true;
                m_FriendsListData[Index] = _Item;

            }
            // While hidden the refresh is skipped, but the list itself has already changed.
            if (this.gameObject.activeSelf)
                m_List.UpdateItem();
            // Lets an open player info view update its buttons for this name after both inserts
            // and updates.
            if (XMain.instance != null && XMain.instance.lobby != null && XMain.instance.lobby.m_UIPlayerInfo != null)
            {
                XMain.instance.lobby.m_UIPlayerInfo.UpdateBtnStatus(PlayerName);
            }
        }

        public void RemoveFriend(string PlayerName)
        {
            // An unknown name is ignored; a match removes one data entry and one panel item,
            // keeping their counts equal.
            Int32 Index = GetFriendInfoIndexByName(PlayerName);
            if (Index != -1)
            {
                m_FriendsListData.RemoveAt(Index);
                m_List.RemoveItem();
				if(this.gameObject.activeSelf)
					m_List.UpdateItem();
				if (XMain.instance != null && XMain.instance.lobby != null && XMain.instance.lobby.m_UIPlayerInfo != null)
				{
					XMain.instance.lobby.m_UIPlayerInfo.UpdateBtnStatus(PlayerName);
				}
            }
        }

        public Boolean IsExist(string PlayerName)
        {
            return GetFriendInfoIndexByName(PlayerName) != -1 ? true : false;
        }

        /// <summary>
        /// Linear scan returning the first ordinal, case-sensitive match, or -1 when the name is
        /// absent or the list is empty.
        /// </summary>
        Int32 GetFriendInfoIndexByName(string Name)
        {
            for (Int32 i = 0; i < m_FriendsListData.Count; ++i)
            {
                if (m_FriendsListData[i].m_Name.Equals(Name))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns a copy, since FriendInfo is a value type, so edits to the result do not reach
        /// the list; returns null when the name is absent.
        /// </summary>
        public FriendInfo? GetFriendInfoByName(string Name)
        {
            Int32 index = GetFriendInfoIndexByName(Name);
            if (index != -1)
            {
                return m_FriendsListData[index];
            }
            return null;
        }
    }
}

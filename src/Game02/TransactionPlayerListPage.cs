/*
 * Builds a Unity page for choosing a trade partner. Player entries sit in four ordered lists
 * (tradeable players, online friends, offline friends, trade lobby players), and the SliderPanel
 * reads them as one flat sequence through repaintAsk. Each visible list has a Temp twin that holds
 * the unfiltered entries; search refills the visible lists from the twins, so every add, move or
 * removal is applied to both. The public update methods move entries between lists and tell the
 * panel to add, remove or redraw rows, so its item count follows the list total. Received photos
 * are cached and shown on a later redraw.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Communication;
using Game02;

namespace Game02
{
    /// <summary>
    /// Acts as the data center for m_SliderPanel, which asks repaintAsk to fill each row it shows.
    /// </summary>
    public class TransactionPlayerListPage : MonoBehaviour, ScrolledPanelDataCenter
    {
        /// <summary>
        /// Row entry. Because it is a struct, an entry read from a list is a copy, and any change
        /// must be written back into the list slot, as RcvPlayerFacebookID does.
        /// </summary>
        private struct PlayerData
        {
            /// <summary>
            /// Player name. It also becomes the row GameObject's name, which click handling and the
            /// repaint check compare against.
            /// </summary>
            public string Name;
            /// <summary>
            /// Starts empty and is filled in by RcvPlayerFacebookID.
            /// </summary>
            public string FB_ID;
            /// <summary>
            /// One-character code that repaintAsk uses to pick the icon. "2" and "5" use a cached
            /// photo or request one, and "0", "1", "3", "4" and "A" map to fixed sprites. Entries
            /// moved to the offline list by RemovePlayersData get "A".
            /// </summary>
            public string Gender;
            /// <summary>
            /// Filled only when the languageCode 18 input carries a tab-separated second field;
            /// otherwise it stays empty.
            /// </summary>
            public string SafeValue;
        }

        /// <summary>
        /// Cache entry that pairs a player name with the texture loaded for that player in
        /// RcvFacebookImageData.
        /// </summary>
        private struct FacebookPhoto
        {
            public string PlayerName;
            public Texture2D Photo;
        }

        //之前传过来的设定信息...

        [HideInInspector]
        public Game02 m_Game02;

        /// <summary>
        /// Its m_TransactionType decides the title text, whether the search box can be clicked, and
        /// which packet OnSureTradeClick sends.
        /// </summary>
        [HideInInspector]
        public TransactionMgr m_TransMgr;

        public UILabel m_Title;

        /// <summary>
        /// Set once the friend list has been copied in AddSinglePlayerData. It stays false while
        /// the lobby or its friend data is missing, so a later call retries the load.
        /// </summary>
        private bool m_bInitialized = false;

        /// <summary>
        /// Player name picked in OnPlayerItemClick, used later by OnRemovePlayerClick from the
        /// confirmation box.
        /// </summary>
        private string m_SelectName = string.Empty;

        /// <summary>
        /// Assigned only under languageCode 18 in Start; SearchFriend and SearchNameDo depend on
        /// that setup.
        /// </summary>
        private UIInput searchinput;
        private GameObject scview;

        /// <summary>
        /// Row pool that calls back into this page. Its item count is kept equal to the summed
        /// counts of the four visible lists.
        /// </summary>
        public SliderPanel m_SliderPanel;

        /// <summary>
        /// Visible lists, drawn in this order: tradeable players first, then online friends,
        /// offline friends and trade lobby players.
        /// </summary>
        private List<PlayerData> m_CanTradeList = new List<PlayerData>();

        private List<PlayerData> m_OnlineFriends = new List<PlayerData>();

        private List<PlayerData> m_OfflineFriends = new List<PlayerData>();
        
        /// <summary>
        /// Shown last; rows from this list hide both the Tip and the Exchange sprites.
        /// </summary>
        private List<PlayerData> m_TradeLobbyList = new List<PlayerData>();

        /// <summary>
        /// Unfiltered twins of the four visible lists. SearchNameProcess and FriendReload rebuild
        /// the visible lists from them, so each Temp list must follow every change made to its
        /// visible partner.
        /// </summary>
        private List<PlayerData> m_CanTradeListTemp = new List<PlayerData>();

        private List<PlayerData> m_OnlineFriendsTemp = new List<PlayerData>();

        private List<PlayerData> m_OfflineFriendsTemp = new List<PlayerData>();

        private List<PlayerData> m_TradeLobbyListTemp = new List<PlayerData>();

        //关于搜寻好友
        private string searchFriendName = string.Empty;
        //防止搜寻的时候，又出发重派
        private bool doingSearch = true;

        /// <summary>
        /// Photo cache that repaintAsk searches by name; RcvFacebookImageData trims it from the
        /// front.
        /// </summary>
        private List<FacebookPhoto> m_AllFacebookPhoto = new List<FacebookPhoto>();                

        /// <summary>
        /// Registers OnInitialized before asking the panel for its first UpdateItem.
        /// </summary>
        void Start()
        {
            // The title is a system message chosen by trade type: 102052 for NormalTrade, 102053
            // for anything else.
            m_Title.text = Utility.RentetiaUtility.GetSystemMsg(m_TransMgr.m_TransactionType == TransactionMgr.TransactionType.NormalTrade ? 102052 : 102053);

            // Makes the panel call repaintAsk on this page for each row.
            m_SliderPanel.m_DataCenter = this;

            //安全交易输入栏，没开启安全交易不能点
            transform.FindChild("SerachEditBox").GetComponent<BoxCollider>().enabled = m_TransMgr.m_TransactionType == TransactionMgr.TransactionType.SafeTrade ? true : false;

            m_SliderPanel.m_OnInitialized = new SliderPanel.OnInitialized(OnInitialized);
            m_SliderPanel.UpdateItem();

            //关于搜寻好友
            if (Utility.RentetiaUtility.languageCode == 18)
            {
                // Under languageCode 18 the search box filters the list as the user types, the
                // exit button is hidden and the scroll view object is cached.
                GameObject twgobj = gameObject.transform.Find("SerachEditBox").gameObject;

                searchinput = twgobj.GetComponent<UIInput>();

                // Every change to the input text calls SearchFriend, including changes made from
                // code, such as OnPlayerItemClick writing in a name.
                EventDelegate.Add(searchinput.onChange, SearchFriend);

                GameObject exbtn = gameObject.transform.Find("ExitBtn").gameObject;
                exbtn.SetActive(false);

                scview = gameObject.transform.Find("PlayerList/Scroll View").gameObject;
            }        
        }

        //关于搜寻好友
        void SearchFriend()
        {
            // A false doingSearch swallows exactly one change event and then re-arms the flag.
            // OnPlayerItemClick clears the flag before writing a name into the box, so that write
            // does not filter the list.
            if(!doingSearch)
            {
                doingSearch = true;
                return;
            }

            // An empty box restores every entry. The panel is emptied, FriendReload re-adds one
            // item per entry, and then rows are redrawn and the container resized.
            if(string.IsNullOrEmpty(searchinput.value))
            {
                m_SliderPanel.ClearItem();
                FriendReload();
                searchFriendName = searchinput.value;
                m_SliderPanel.UpdateItem();
                m_SliderPanel.ResizeContainer();
            }
            else
                SearchNameDo();
        }

        //关于搜寻好友
        void FriendReload()
        {
            //可交易
            m_CanTradeList.Clear();
            // Copies each Temp twin back into its visible list in order and adds one panel item
            // per entry, so the panel count equals the total. The caller must empty the panel
            // first.
            for (int index = 0; index < m_CanTradeListTemp.Count; index++)
            {
                m_CanTradeList.Add(m_CanTradeListTemp[index]);
                m_SliderPanel.AddItem(false);
            }

            //已上线
            m_OnlineFriends.Clear();
            for (int index = 0; index < m_OnlineFriendsTemp.Count; index++)
            {
                m_OnlineFriends.Add(m_OnlineFriendsTemp[index]);
                m_SliderPanel.AddItem(false);
            }

            //离线
            m_OfflineFriends.Clear();
            for (int index = 0; index < m_OfflineFriendsTemp.Count; index++)
            {
                m_OfflineFriends.Add(m_OfflineFriendsTemp[index]);
                m_SliderPanel.AddItem(false);
            }

            //不可交易
            m_TradeLobbyList.Clear();
            for (int index = 0; index < m_TradeLobbyListTemp.Count; index++)
            {
                m_TradeLobbyList.Add(m_TradeLobbyListTemp[index]);
                m_SliderPanel.AddItem(false);
            }
        }

        //关于搜寻好友
        void SearchNameDo()
        {
            // Lowercased once here, and SearchNameProcess lowercases each name too, so matching
            // ignores case: "ab" matches both "Abby" and "Crab".
            searchFriendName = searchinput.value.ToLower();

            // The panel is emptied before SearchNameProcess adds one item per match, which keeps
            // the item count equal to the filtered total.
            m_SliderPanel.ClearItem();
            SearchNameProcess();
            //防止清掉后，没选择，底下还是留空白
            m_SliderPanel.MoveToUpPos();
            m_SliderPanel.UpdateItem();
            m_SliderPanel.ResizeContainer();
        }

        //关于搜寻好友
        void SearchNameProcess()
        {
            // Keeps each Temp entry whose lowercased name contains searchFriendName, preserves its
            // order and adds a panel item for it. An empty filter would keep every entry.
            m_CanTradeList.Clear();
            for (int index = 0; index < m_CanTradeListTemp.Count; index++)
            {
                PlayerData Data = m_CanTradeListTemp[index];
                if (Data.Name.ToLower().Contains(searchFriendName))
                {
                    m_CanTradeList.Add(Data);
                    m_SliderPanel.AddItem(false);
                }
            }

            m_OnlineFriends.Clear();
            for (int index = 0; index < m_OnlineFriendsTemp.Count; index++)
            {
                PlayerData Data = m_OnlineFriendsTemp[index];
                if (Data.Name.ToLower().Contains(searchFriendName))
                {
                    m_OnlineFriends.Add(Data);
                    m_SliderPanel.AddItem(false);
                }
            }

            m_OfflineFriends.Clear();
            for (int index = 0; index < m_OfflineFriendsTemp.Count; index++)
            {
                PlayerData Data = m_OfflineFriendsTemp[index];
                if (Data.Name.ToLower().Contains(searchFriendName))
                {
                    m_OfflineFriends.Add(Data);
                    m_SliderPanel.AddItem(false);
                }
            }

            m_TradeLobbyList.Clear();
            for (int index = 0; index < m_TradeLobbyListTemp.Count; index++)
            {
                PlayerData Data = m_TradeLobbyListTemp[index];
                if (Data.Name.ToLower().Contains(searchFriendName))
                {
                    m_TradeLobbyList.Add(Data);
                    m_SliderPanel.AddItem(false);
                }
            }
        }

        void OnInitialized()
        {
            // Gives every row under the container the same click handler. The row's name, set in
            // repaintAsk, tells OnPlayerItemClick which player was clicked.
            Transform ScrollViewTrans = m_SliderPanel.m_Container.transform;
            for (int i = 0; i < ScrollViewTrans.childCount; ++i)
                UIEventListener.Get(ScrollViewTrans.GetChild(i).gameObject).onClick = OnPlayerItemClick;
        }

        /// <summary>
        /// Fills row Sender for flat Index by walking the lists in display order. Example with list
        /// counts 2, 3, 1 and 4: Index 4 drops to 2 after the tradeable list and picks
        /// m_OnlineFriends[2]; Index 6 drops to 0 after three subtractions and picks
        /// m_TradeLobbyList[0]. An Index past the total is ignored.
        /// </summary>
        public void repaintAsk(int Index, GameObject Sender)
        {
            if (XMain.isDestroy)
                return;

            if (XMain.instance.lobby == null)
                return;

            if (Index < 0)
                return;

            if (m_Game02 == null)
                return;

            PlayerData Data;
            // Trade lobby rows clear bCanTrade, and only tradeable rows set bShowExchange.
            bool bCanTrade = true;
            bool bShowExchange = false;
            Transform trans = Sender.transform;
            if (Index < m_CanTradeList.Count)
            {
                bShowExchange = true;
                Data = m_CanTradeList[Index];
            }
            else
            {
                Index -= m_CanTradeList.Count;

                if (Index < m_OnlineFriends.Count)
                {
                    Data = m_OnlineFriends[Index];
                }
                else
                {
                    Index -= m_OnlineFriends.Count;

                    if (Index < m_OfflineFriends.Count)
                    {
                        Data = m_OfflineFriends[Index];
                    }
                    else
                    {
                        Index -= m_OfflineFriends.Count;
                        if (Index < m_TradeLobbyList.Count)
                        {
                            bCanTrade = false;
                            Data = m_TradeLobbyList[Index];
                        }
                        else
                        {
                            return;
                        }
                    }
                }
            }

            // A row already named after this player is left as it is, so the rest of the method
            // runs only when the row shows a different player.
            if (trans.name.Equals(Data.Name))
                return;

            // The row object is renamed after the player; OnPlayerItemClick and
            // RcvPlayerFacebookID rely on that name.
            trans.name = Data.Name;
            trans.transform.FindChild("Name").GetComponent<UILabel>().text = Data.Name;
            //变更外观
            if (Utility.RentetiaUtility.languageCode == 18)
            {
                // Under languageCode 18 the label is widened to 400 and shrinks to fit, and names
                // longer than 31 characters are cut. A 40-character name shows its first 31
                // characters followed by "...".
                UILabel labeldata = trans.transform.FindChild("Name").GetComponent<UILabel>();
                labeldata.width = 400;
                labeldata.maxLineCount = 0;
                labeldata.overflowMethod = UILabel.Overflow.ShrinkContent;
                //处理玩家名称过长
                if (Data.Name.Length > 31)
                {
                    labeldata.text = Data.Name.Substring(0, 31) + "...";
                }
            }

            // Tip shows on every row except trade lobby rows; Exchange shows only on tradeable
            // rows.
            trans.FindChild("Tip").GetComponent<UISprite>().gameObject.SetActive(bCanTrade ? true : false);
            trans.FindChild("Exchange").GetComponent<UISprite>().gameObject.SetActive((bCanTrade && bShowExchange) ? true : false);
			// Players the lobby reports as online are drawn white, all others gray.
			trans.GetComponent<UIWidget>().color = XMain.instance.lobby.IsOnlinePlayer(Data.Name) ? Color.white : Color.gray;

            UITexture faceBGTex = trans.FindChild("GenderFB").GetComponent<UITexture>();
            UISprite genderSprite = trans.FindChild("Gender").GetComponent<UISprite>();
            // Both icon parts are reset before the gender code is applied, so nothing from the
            // row's previous player remains.
            if ((genderSprite != null) && (faceBGTex != null))
            {
                genderSprite.atlas = XMain.instance.lobby.m_LobbyGenericV2;
                genderSprite.spriteName = string.Empty;
                faceBGTex.mainTexture = null;
                // Codes "2" and "5" show a cached photo when one exists. Otherwise a sprite stands
                // in and GetFacebookPhotoByName is asked for the photo; RcvFacebookImageData
                // caches received images and redraws.
                if ((Data.Gender == "2") || (Data.Gender == "5"))
                {
                    int foundIndex = m_AllFacebookPhoto.FindIndex(
                        delegate(FacebookPhoto a)
                        {
                            return (a.PlayerName == Data.Name);
                        });
                    if (foundIndex != -1)
                    {
                        faceBGTex.mainTexture = m_AllFacebookPhoto[foundIndex].Photo;
                    }
                    else
                    {
						if (Data.Gender == "2")
                        {
                            genderSprite.spriteName = "fb";
                        }
                        else if (Data.Gender == "5")
                        {
                            genderSprite.spriteName = "twitter";
                            if (Utility.RentetiaUtility.languageCode == 18)
                            {
                                genderSprite.spriteName = "android";                                
                            }
                        }
                        else
                        {
                            genderSprite.spriteName = "boy";
                            if (Utility.RentetiaUtility.languageCode == 18)
                            {
                                genderSprite.spriteName = "android";                                
                            }
                        }

                        m_Game02.GetFacebookPhotoByName(Data.Name, Data.FB_ID);
                    }
                }
                else
                {
                    // Other codes map straight to sprites, and an unlisted code leaves the sprite
                    // name empty. Under languageCode 18 every choice is replaced with "android".
                    if (Data.Gender == "0")
                    {
                        genderSprite.spriteName = "boy";
                    }
                    else if (Data.Gender == "1")
                    {
                        genderSprite.spriteName = "girl";
                    }
					else if (Data.Gender == "3")
                    {
						genderSprite.spriteName = "ios";
					}
					else if (Data.Gender== "4")
                    {
						genderSprite.spriteName = "android";
                    }
                    else if (Data.Gender == "A")
                    {
                        genderSprite.spriteName = "nobody";
                    }
                    if (Utility.RentetiaUtility.languageCode == 18)
                    {
                        genderSprite.spriteName = "android";                        
                    }
                }
                // The icon is always resized to 76 by 76, whichever sprite was chosen.
                genderSprite.width = 76;
                genderSprite.height = 76;
            }
        }

        /// <summary>
        /// OK handler of the confirmation box opened by OnPlayerItemClick. It acts on m_SelectName,
        /// not on Sender.
        /// </summary>
        void OnRemovePlayerClick(GameObject Sender)
        {
            if (XMain.isDestroy)
                return;

            if (XMain.instance.lobby == null)
                return;

            // Option is 52 for a friend and 62 for a blocked player. A name in neither group gets
            // message 30006, and nothing is sent.
            byte Option = 0;

            if (XMain.instance.lobby.IsFriendPlayer(m_SelectName))
                Option = 52;
            else if (XMain.instance.lobby.IsBlockPlayer(m_SelectName))
                Option = 62;
            else
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(30006), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return;
            }

            if (XMain.instance.lobby.m_FriendsMgr != null)
            {
                // The loading indicator is shown before the removal request goes out through the
                // friends manager.
                XMain.instance.ShowLoading(true, 5, true);
                XMain.instance.lobby.m_FriendsMgr.SendRemovePlayer(Option, m_SelectName);
            }
        }

        /// <summary>
        /// Rows are identified by their object name; an empty name or the local player's own name
        /// is ignored.
        /// </summary>
        void OnPlayerItemClick(GameObject Sender)
        {
            if (XMain.isDestroy)
                return;

            if (Sender == null)
                return;

            if (string.IsNullOrEmpty(Sender.name))
                return;

            if (Sender.name.Equals(Lobby.BasicInfo.playerName))
                return;

            // Clicking a tradeable player copies the name into the search box, where
            // OnSureTradeClick reads it.
            if (m_CanTradeList.FindIndex(
                delegate(PlayerData a)
                {
                    return (a.Name.Equals(Sender.name));
                }) != -1)
            {
                Transform tt = transform.FindChild("SerachEditBox");
                if (tt != null)
                {
                    UIInput values = tt.GetComponent<UIInput>();
                    //现在改用文字盒来做输入
                    if (values != null)
                    {
                        // Under languageCode 18 the box's change handler would otherwise filter
                        // the list down to this name; clearing doingSearch makes SearchFriend skip
                        // this one change.
                        if (Utility.RentetiaUtility.languageCode == 18)
                        {
                            doingSearch = false;
                        }
                        values.value = Sender.name;
                    }
                }
            }
            else
            {
                // Any other player is remembered. An offline player gets an OK/Cancel box that
                // offers removal through OnRemovePlayerClick, and an online player opens the
                // player info view.
                m_SelectName = Sender.name;

                if (XMain.instance.lobby != null)
                {
                    if (!XMain.instance.lobby.IsOnlinePlayer(Sender.name))
                    {
                        UIMsgBox.Show(m_SelectName + Utility.RentetiaUtility.GetSystemMsg(102163) + Environment.NewLine + Utility.RentetiaUtility.GetSystemMsg(30005) + " " + m_SelectName + "?"
                            , OnRemovePlayerClick, null, MsgBoxType.MsgBoxType_OkCancel, 0f);
                    }
                    else
                    {
                        //友达上线
                        XMain.instance.lobby.OpenPlayerInfo(Sender.name, true);
                    }
                }
            }
        }

        //######################################################
        public void RcvPlayerFacebookID(string PlayerName, string ID)
        {
            // Stores the ID in the first visible list that holds the player, searched in display
            // order, and writes the same updated copy into the matching Temp entry. Only visible
            // lists are searched, so a player excluded by the current filter returns with nothing
            // changed.
            int foundIndex = m_CanTradeList.FindIndex(delegate(PlayerData a)
            {
                return (a.Name == PlayerName);
            });

            PlayerData Data;
            if (foundIndex == -1)
            {
                foundIndex = m_OnlineFriends.FindIndex(delegate(PlayerData a)
                {
                    return (a.Name == PlayerName);
                });
                if (foundIndex == -1)
                {
                    foundIndex = m_OfflineFriends.FindIndex(delegate(PlayerData a)
                    {
                        return (a.Name == PlayerName);
                    });
                    if (foundIndex == -1)
                    {
                        foundIndex = m_TradeLobbyList.FindIndex(delegate(PlayerData a)
                        {
                            return (a.Name == PlayerName);
                        });

                        if (foundIndex == -1)
                            return;

                        Data = m_TradeLobbyList[foundIndex];
                        // Data is a copy of the struct, so after the ID is set it is written back
                        // into both the visible list and its Temp twin.
                        Data.FB_ID = ID;
                        m_TradeLobbyList[foundIndex] = Data;
                        m_TradeLobbyListTemp[IndexOfName(m_TradeLobbyListTemp, PlayerName)] = Data;
                    }
                    else
                    {
                        Data = m_OfflineFriends[foundIndex];
                        Data.FB_ID = ID;
                        m_OfflineFriends[foundIndex] = Data;
                        m_OfflineFriendsTemp[IndexOfName(m_OfflineFriendsTemp, PlayerName)] = Data;
                    }
                }
                else
                {
                    Data = m_OnlineFriends[foundIndex];
                    Data.FB_ID = ID;
                    m_OnlineFriends[foundIndex] = Data;
                    m_OnlineFriendsTemp[IndexOfName(m_OnlineFriendsTemp, PlayerName)] = Data;
                }
            }
            else
            {
                Data = m_CanTradeList[foundIndex];
                Data.FB_ID = ID;
                m_CanTradeList[foundIndex] = Data;
                m_CanTradeListTemp[IndexOfName(m_CanTradeListTemp, PlayerName)] = Data;
            }

            // A photo is requested only if an active row currently shows this player; the loop
            // stops at the first row with that name either way.
            Transform LabelsRoot = m_SliderPanel.m_ScrollView.transform;
            Transform ChildTrans;
            for (int i = 0; i < LabelsRoot.childCount; ++i)
            {
                ChildTrans = LabelsRoot.GetChild(i);
                if (ChildTrans.name.Equals(PlayerName))
                {
                    if (ChildTrans.gameObject.activeSelf)
                    {
                        m_Game02.GetFacebookPhotoByName(PlayerName, ID);
                    }
                    return;
                }
            }
        }        

        #region UI押钮
        /// <summary>
        ///确定交易
        /// </summary>
        public void OnSureTradeClick()
        {
            // The name in the search box is sent as UTF-16 bytes, with packet id 23 for
            // NormalTrade and 123 for SafeTrade. An empty box shows message 102044 instead, and
            // any other trade type sends nothing.
            UIInput inputBox = transform.FindChild("SerachEditBox").GetComponent<UIInput>();
            if (inputBox != null)
            {
                if (!string.IsNullOrEmpty(inputBox.value))
                {
                    if (m_TransMgr.m_TransactionType == TransactionMgr.TransactionType.NormalTrade)
                    {
                       m_Game02.SendPacket(23, Encoding.Unicode.GetBytes(inputBox.value), 2);
                    }
                    else if (m_TransMgr.m_TransactionType == TransactionMgr.TransactionType.SafeTrade)
                    {
                        m_Game02.SendPacket(123, Encoding.Unicode.GetBytes(inputBox.value), 2);
                    }
                }
                else
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(102044), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                }
            }
        }

        /// <summary>
        ///取消交易
        /// </summary>
        public void OnExitTradeClick()
        {
            // Leaving the page is handed to TransactionMgr.
            m_TransMgr.OnBackToPrePageClick();
        }
        #endregion

        //######################################################
        public void AddSinglePlayerData(ref string PlayerData)
        {
            // Handles one incoming player entry, and on the first successful call also copies in
            // the whole friend list. An empty PlayerData performs only that first load.
            if (XMain.isDestroy)
                return;

            // Each early return leaves m_bInitialized false, so the friend list is loaded on a
            // later call once the lobby, its friends manager and its friends list all exist.
            if (!m_bInitialized)
            {
                if (XMain.instance.lobby == null)
                    return;

                if (XMain.instance.lobby.m_FriendsMgr == null)
                    return;

                if (XMain.instance.lobby.m_FriendsMgr.m_FriendsList == null)
                    return;

                m_bInitialized = true;
                List<Lobby.FriendInfo> FriendsList = XMain.instance.lobby.m_FriendsMgr.m_FriendsList.m_FriendsListData;
                for (int index = 0; index < FriendsList.Count; ++index)
                {
                    PlayerData NewData;
                    NewData.Name = FriendsList[index].m_Name;
                    NewData.FB_ID = string.Empty;
                    NewData.Gender = FriendsList[index].m_Gender;
                    NewData.SafeValue = string.Empty;
                    
                    //因为好友列表可能晚点收到,手动调用显示FB头像
                    if ((NewData.Gender == "2") && (!XMain.isDestroy))
                    {
                        // Friends with code "2" or "5" trigger a request made of a fixed
                        // three-byte header followed by the name in UTF-16; only the third header
                        // byte differs between the two codes.
                        XMain.instance.send(ServiceHardSocket.mergeArray(
                            new byte[][] { 
                                new byte[] { 0, 15, 1},
                                System.Text.Encoding.Unicode.GetBytes(NewData.Name)
                            }));
                    }
                    else if ((NewData.Gender == "5") && (!XMain.isDestroy))
                    {
                        XMain.instance.send(ServiceHardSocket.mergeArray(
                            new byte[][] { 
                                new byte[] { 0, 15, 15},
                                System.Text.Encoding.Unicode.GetBytes(NewData.Name)
                            }));
                    }
                    
                    // Friends are split by online state into both the visible list and its Temp
                    // twin, with one panel item added for each.
                    if (XMain.instance.lobby.IsOnlinePlayer(NewData.Name))
                    {
                        m_OnlineFriends.Add(NewData);
                        m_OnlineFriendsTemp.Add(NewData);
                    }
                    else
                    {
                        m_OfflineFriends.Add(NewData);
                        m_OfflineFriendsTemp.Add(NewData);
                    }
                    m_SliderPanel.AddItem(false);

                    // With an empty PlayerData the rows are redrawn after each friend, because the
                    // method returns before any later step runs.
                    if (PlayerData == string.Empty)
                        m_SliderPanel.UpdateItem();
                }
            }

            if (PlayerData == string.Empty)
                return;

            PlayerData Data;
            Data.SafeValue = string.Empty;

            // The first character is the gender code and the rest is the name. Under languageCode
            // 18 a tab may split off SafeValue: "2Alice\t7" gives Gender "2", Name "Alice" and
            // SafeValue "7", while "0Bob" gives Gender "0" and Name "Bob".
            if (Utility.RentetiaUtility.languageCode == 18)
            {
                string[] Split = PlayerData.Split('\t');

                if (Split.Length == 2)
                {
                    Data.Name = Split[0].Substring(1);
                    Data.FB_ID = string.Empty;
                    Data.Gender = Split[0].Substring(0, 1);
                    Data.SafeValue = Split[1];
                }
                else
                {
                    Data.Name = PlayerData.Substring(1);
                    Data.FB_ID = string.Empty;
                    Data.Gender = PlayerData.Substring(0, 1);
                }
            }
            else
            {
                Data.Name = PlayerData.Substring(1);
                Data.FB_ID = string.Empty;
                Data.Gender = PlayerData.Substring(0, 1);
            }

            // A player already listed as an online friend moves to the tradeable list unless it is
            // already there. The total stays the same, so no panel item is added.
            int foundIndex = m_OnlineFriends.FindIndex(
                delegate(PlayerData a)
                {
                    return (a.Name.Equals(Data.Name));
                });

            if (foundIndex != -1)
            {
                int FoundTempIndex = m_CanTradeList.FindIndex(
                    delegate(PlayerData a)
                    {
                        return (a.Name.Equals(Data.Name));
                    });

                if (FoundTempIndex == -1)
                {
                    m_CanTradeList.Add(Data);
                    m_OnlineFriends.RemoveAt(foundIndex);

                    m_CanTradeListTemp.Add(Data);
                    m_OnlineFriendsTemp.RemoveAt(IndexOfName(m_OnlineFriendsTemp, Data.Name));
                }
            }
            else
            {
                // Anyone else joins the trade lobby list once, with a photo request for codes "2"
                // and "5", one new panel item and a redraw.
                foundIndex = m_TradeLobbyList.FindIndex(
                    delegate(PlayerData a)
                    {
                        return (a.Name.Equals(Data.Name));
                    });

                if (foundIndex == -1)
                {
                    m_TradeLobbyList.Add(Data);
                    m_TradeLobbyListTemp.Add(Data);
                    
                    //因为好友列表可能晚点收到,手动调用显示FB头像
                    if ((Data.Gender == "2") && (!XMain.isDestroy))
                    {
                        XMain.instance.send(ServiceHardSocket.mergeArray(
                            new byte[][] { 
                                new byte[] { 0, 15, 1},
                                System.Text.Encoding.Unicode.GetBytes(Data.Name)
                            }));
                    }
                    else if ((Data.Gender == "5") && (!XMain.isDestroy))
                    {
                        XMain.instance.send(ServiceHardSocket.mergeArray(
                            new byte[][] { 
                                new byte[] { 0, 15, 15},
                                System.Text.Encoding.Unicode.GetBytes(Data.Name)
                            }));
                    }
                    m_SliderPanel.AddItem(false);
                    m_SliderPanel.UpdateItem();
                }
            }
        }

        /// <summary>
        /// For each name, a tradeable entry goes back to online friends if the lobby reports the
        /// player online, and to offline friends otherwise. The total is unchanged, so rows are
        /// only redrawn.
        /// </summary>
        public void RemovePlayersData(ref string[] PlayersData)
        {
            int foundIndex = -1;
            string PlayerName = string.Empty;
            for (int index = 0; index < PlayersData.Length; index++)
            {
                PlayerName = PlayersData[index];

                foundIndex = m_CanTradeList.FindIndex(
                    delegate(PlayerData a)
                    {
                        return (a.Name.Equals(PlayerName));
                    });

                if (foundIndex != -1)
                {
                    PlayerData Data = m_CanTradeList[foundIndex];
                    m_CanTradeList.RemoveAt(foundIndex);
                    m_CanTradeListTemp.RemoveAt(IndexOfName(m_CanTradeListTemp, PlayerName));
                    if (!XMain.isDestroy && (XMain.instance.lobby != null) && (XMain.instance.lobby.IsOnlinePlayer(Data.Name)))
                    {
                        m_OnlineFriends.Add(Data);
                        m_OnlineFriendsTemp.Add(Data);
                    }
                    else
                    {
                        // Gender "A" makes repaintAsk show the "nobody" sprite, except under
                        // languageCode 18.
                        Data.Gender = "A";
                        m_OfflineFriends.Add(Data);
                        m_OfflineFriendsTemp.Add(Data);
                    }
                    m_SliderPanel.UpdateItem();
                }
                else
                {
                    // A trade lobby entry returns to a friend list only when the lobby counts the
                    // player as a friend; otherwise it is dropped and the panel loses one item.
                    // Names found in neither list are skipped.
                    foundIndex = m_TradeLobbyList.FindIndex(
                        delegate(PlayerData a)
                        {
                            return (a.Name.Equals(PlayerName));
                        });

                    if (foundIndex != -1)
                    {
                        PlayerData Data = m_TradeLobbyList[foundIndex];
                        m_TradeLobbyList.RemoveAt(foundIndex);
                        m_TradeLobbyListTemp.RemoveAt(IndexOfName(m_TradeLobbyListTemp, PlayerName));
                        if (!XMain.isDestroy && (XMain.instance.lobby != null) && (XMain.instance.lobby.IsFriendPlayer(Data.Name)))
                        {
                            if (XMain.instance.lobby.IsOnlinePlayer(Data.Name))
                            {
                                m_OnlineFriends.Add(Data);
                                m_OnlineFriendsTemp.Add(Data);
                            }
                            else
                            {
                                Data.Gender = "A";
                                m_OfflineFriends.Add(Data);
                                m_OfflineFriendsTemp.Add(Data);
                            }
                            m_SliderPanel.UpdateItem();
                        }
                        else
                        {
                            m_SliderPanel.RemoveItem();
                        }
                    }
                }
            }
        }

        public void RcvFacebookImageData(WWW FacebookData, string PlayerName)
        {
            // The texture takes the size of the prefab's Gender widget, in ARGB32 without mipmaps,
            // before the downloaded image is loaded into it.
            UIWidget BG = m_SliderPanel.m_ItemPrefab.transform.FindChild("Gender").GetComponent<UIWidget>();
            FacebookPhoto Photo;
            Photo.PlayerName = PlayerName;
            Photo.Photo = new Texture2D(BG.width, BG.height, TextureFormat.ARGB32, false);
            FacebookData.LoadImageIntoTexture(Photo.Photo);
            m_AllFacebookPhoto.Add(Photo);
            // When the cache reaches 50 entries its oldest entry is removed, so at most 49 photos
            // stay cached. Rows are then redrawn.
            if (m_AllFacebookPhoto.Count >= 50)
            {
                m_AllFacebookPhoto.RemoveAt(0);
            }
            m_SliderPanel.UpdateItem(); 
        }

        /// <summary>
        /// Returns the index of the first entry with exactly this name, or -1. It is used to find
        /// the Temp twin of an entry whose visible index can differ under a filter.
        /// </summary>
        private static int IndexOfName(List<PlayerData> list, string name)
        {
            return list.FindIndex(delegate(PlayerData a) { return (a.Name.Equals(name)); });
        }

        /// <summary>
        /// Applies a status change for one player. UpdateType values 0 to 3 choose the case, and
        /// any other value does nothing.
        /// </summary>
        public void UpdateFriendStatus(string PlayerName, string Gender, int UpdateType)
        {
            int foundIndex = 0;
            switch (UpdateType)
            {
                case 0: //上线
                    // A player not in the trade lobby list becomes a new online friend with one
                    // new panel item. A player already in it moves to the tradeable list without
                    // changing the total.
                    foundIndex = m_TradeLobbyList.FindIndex(
                        delegate(PlayerData a)
                        {
                            return (a.Name.Equals(PlayerName));
                        });
                    PlayerData Data;
                    if (foundIndex == -1)
                    {
                        Data.Name = PlayerName;
                        Data.FB_ID = string.Empty;
                        Data.Gender = Gender;
                        Data.SafeValue = string.Empty;

                        //因为好友列表可能晚点收到,手动调用显示FB头像
                        if ((Data.Gender == "2") && (!XMain.isDestroy))
                        {
                            XMain.instance.send(ServiceHardSocket.mergeArray(
                                new byte[][] { 
                                    new byte[] { 0, 15, 1},
                                    System.Text.Encoding.Unicode.GetBytes(Data.Name)
                                }));
                        }
                        m_OnlineFriends.Add(Data);
                        m_OnlineFriendsTemp.Add(Data);
                        m_SliderPanel.AddItem(true);
                    }
                    else
                    {
                        Data = m_TradeLobbyList[foundIndex];
                        m_CanTradeList.Add(Data);
                        m_TradeLobbyList.RemoveAt(foundIndex);
                        m_SliderPanel.UpdateItem();

                        m_CanTradeListTemp.Add(Data);
                        m_TradeLobbyListTemp.RemoveAt(IndexOfName(m_TradeLobbyListTemp, PlayerName));
                    }
                    break;
                case 1://离线
                    // A tradeable player moves back to the trade lobby list with only a redraw;
                    // its Temp index is looked up separately because filtering can make it differ.
                    // A friend in either friend list is removed and the panel loses one item,
                    // while an unknown name changes nothing.
                    foundIndex = m_CanTradeList.FindIndex(
                        delegate(PlayerData a)
                        {
                            return (a.Name.Equals(PlayerName));
                        });
                    if (foundIndex == -1)
                    {
                        foundIndex = m_OnlineFriends.FindIndex(
                            delegate(PlayerData a)
                            {
                                return (a.Name.Equals(PlayerName));
                            });
                        if (foundIndex == -1)
                        {
                            foundIndex = m_OfflineFriends.FindIndex(
                                delegate(PlayerData a)
                                {
                                    return (a.Name.Equals(PlayerName));
                                });
                            if (foundIndex != -1)
                            {
                                m_OfflineFriends.RemoveAt(foundIndex);
                                m_OfflineFriendsTemp.RemoveAt(IndexOfName(m_OfflineFriendsTemp, PlayerName));
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            m_OnlineFriends.RemoveAt(foundIndex);
                            m_OnlineFriendsTemp.RemoveAt(IndexOfName(m_OnlineFriendsTemp, PlayerName));
                        }
                    }
                    else
                    {
                        m_TradeLobbyList.Add(m_CanTradeList[foundIndex]);
                        m_CanTradeList.RemoveAt(foundIndex);
                        m_SliderPanel.UpdateItem();

                        foundIndex = IndexOfName(m_CanTradeListTemp, PlayerName);
                        m_TradeLobbyListTemp.Add(m_CanTradeListTemp[foundIndex]);
                        m_CanTradeListTemp.RemoveAt(foundIndex);
                        return;
                    }
                    m_SliderPanel.RemoveItem();
                    break;
                case 2://交易隔离区
                    // A tradeable player or online friend moves to the offline friends list and
                    // keeps its gender code; other names are ignored.
                    foundIndex = m_CanTradeList.FindIndex(
                        delegate(PlayerData a)
                        {
                            return (a.Name.Equals(PlayerName));
                        });
                    if (foundIndex == -1)
                    {
                        foundIndex = m_OnlineFriends.FindIndex(
                            delegate(PlayerData a)
                            {
                                return (a.Name.Equals(PlayerName));
                            });
                        if (foundIndex == -1)
                            return;

                        Data = m_OnlineFriends[foundIndex];
                        m_OnlineFriends.RemoveAt(foundIndex);
                        m_OnlineFriendsTemp.RemoveAt(IndexOfName(m_OnlineFriendsTemp, PlayerName));
                    }
                    else
                    {
                        Data = m_CanTradeList[foundIndex];
                        m_CanTradeList.RemoveAt(foundIndex);
                        m_CanTradeListTemp.RemoveAt(IndexOfName(m_CanTradeListTemp, PlayerName));
                    }
                    m_OfflineFriends.Add(Data);
                    m_SliderPanel.UpdateItem();

                    m_OfflineFriendsTemp.Add(Data);
                    break;
                case 3://玩家更新性別
                    // Only an offline friend is updated: the new gender is stored, a photo request
                    // is sent for code "2", and the entry moves to the online friends list with a
                    // redraw.
                    foundIndex = m_OfflineFriends.FindIndex(
                        delegate(PlayerData a)
                        {
                            return (a.Name.Equals(PlayerName));
                        });

                    if (foundIndex != -1)
                    {
                        Data = m_OfflineFriends[foundIndex];
                        Data.Gender = Gender;
                        //因为好友列表可能晚点收到,手动调用显示FB头像
                        if ((Data.Gender == "2") && !XMain.isDestroy)
                        {
                            XMain.instance.send(ServiceHardSocket.mergeArray(
                                new byte[][] { 
                                    new byte[] { 0, 15, 1},
                                    System.Text.Encoding.Unicode.GetBytes(Data.Name)
                                }));
                        }
                        m_OnlineFriends.Add(Data);
                        m_OfflineFriends.RemoveAt(foundIndex);
                        m_SliderPanel.UpdateItem();

                        m_OnlineFriendsTemp.Add(Data);
                        m_OfflineFriendsTemp.RemoveAt(IndexOfName(m_OfflineFriendsTemp, PlayerName));
                    }
                    break;
            }
        }
    }
}

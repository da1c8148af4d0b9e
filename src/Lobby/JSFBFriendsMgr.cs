/*
 * Loads friends from a Facebook SDK JSON result and shows them through a FriendsListMgr.
 * GetFBFriends receives the result, and FriendsHighscoreHndlr parses its "data" array into
 * FBFriendInfo entries appended to FBFriendInfoList. UpdateFriendsData then pushes every stored
 * entry to m_FriendsList with code "2" and its FBID. AddFriend matches by name, so pushing the
 * same entries again updates their rows instead of duplicating them. The byte-payload handlers
 * follow FriendsMgr's layout but target m_FriendsList whatever bBlack is.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;


namespace Lobby
{
public class JSFBFriendsMgr : MonoBehaviour {

        public FriendsListMgr m_FriendsList;
        /// <summary>
        /// Every friend parsed so far. Entries are appended and never removed here, so each
        /// UpdateFriendsData call resends all of them.
        /// </summary>
        [HideInInspector]
        public List<FBFriendInfo> FBFriendInfoList = new List<FBFriendInfo>();
        public static bool waitAddResult = false;

        // Use this for initialization
        void Start () {
            // Sets the close button text from a system message at startup.
            GameObject _obj = this.transform.Find("BG/CloseBtn/Label").gameObject;
            UILabel _label = _obj.GetComponent<UILabel>();
            _label.text = Utility.RentetiaUtility.GetSystemMsg(168);
        }


        /// <summary>
        /// Loading is dismissed first on every path. An error string is only logged. A body equal
        /// to the cancel JSON, or containing "error" anywhere, counts as failure and is not parsed.
        /// </summary>
        public void GetFBFriends(FBResult Response){
            XMain.instance.DestroyLoading();
            if (!String.IsNullOrEmpty (Response.Error)) {
                Debug.Log ("FBcallback Error" + Response.Error);
            } else if (!String.IsNullOrEmpty (Response.Text)) {
                Debug.Log ("取得好友 Response.Text = " + Response.Text);
                Debug.Log ("FB.AccessToken = " + (String.IsNullOrEmpty (FB.AccessToken) ? "(none)" : "(hidden)"));

                if (Response.Text == "{\"cancelled\":true}" || Response.Text.Contains("error")) {
                    Debug.Log ("取得好友失敗");
                } else {
                    FriendsHighscoreHndlr (Response.Text);
                }
            }
        }

        /// <summary>
        /// Adds ten entries with code "2" and random numeric IDs and names, then displays them.
        /// Random.Range with ints excludes its upper bound, so the values run from 1000 to 4999999.
        /// </summary>
        public void TESTFBFriend(){
            for (int i = 0; i < 10; i++) {
                FBFriendInfo _Item = new FBFriendInfo();
                _Item.Gender = "2";
                _Item.FBID = UnityEngine.Random.Range(1000, 5000000).ToString();
                _Item.SetName("name" + UnityEngine.Random.Range(1000, 5000000).ToString());
                FBFriendInfoList.Add(_Item);
            }
            UpdateFriendsData();
        }

        void  FriendsHighscoreHndlr(string FBresult)
        {
            // Expects a top-level object whose "data" value is a list of objects. Each object's
            // "id" and "name" become the FBID and name, and a missing key gives an empty string.
            // All entries get code "2", so repaintAsk looks up their picture by name.
            var dict = Json.Deserialize(FBresult) as Dictionary<string, object>;
            List<object> _data = new List<object> ();
            _data = (List<object>)dict["data"];
            int _friendCount = _data.Count;
            Debug.Log("Found friends on FB, _friendCount ... " + _friendCount);

            for(int i = 0; i <_friendCount; i++){
                string _id = getDataValueForKey((Dictionary<string, object>)_data[i], "id");
                string _name = getDataValueForKey((Dictionary<string, object>)_data[i], "name");
                Debug.Log("FB_friend = " + i + "/" + _friendCount + " " + _id + " " + _name);
                FBFriendInfo _Item = new FBFriendInfo();
                _Item.FBID = _id;
                _Item.SetName(_name);
                _Item.Gender = "2";
                FBFriendInfoList.Add(_Item);
            }
            UpdateFriendsData();
        }

        /// <summary>
        /// Returns the value cast to string, or an empty string when the key is absent.
        /// </summary>
        string getDataValueForKey(Dictionary<string, object> dict, string key)
        {
            object _dictvalue;
            if(dict.TryGetValue(key, out _dictvalue))
                return (String) _dictvalue;
            return string.Empty;
        }

        /// <summary>
        /// An empty list returns early, after the loading check. The name passed on is shortName,
        /// which becomes the row's key and label in FriendsListMgr; the trade list gets operation
        /// 0.
        /// </summary>
        public void UpdateFriendsData()
        {
            if (!UIMsgBox.loadingLobby) XMain.instance.DestroyLoading();

            if (FBFriendInfoList.Count == 0)
                return ;
            FriendsListMgr _List = m_FriendsList;
            for(int i =0; i< FBFriendInfoList.Count; i++)
            {
                FBFriendInfo _item = FBFriendInfoList[i];
                _List.AddFriend(_item.shortName, _item.Gender, _item.FBID);
                if (XMain.instance != null && XMain.instance.lobby != null && XMain.instance.lobby.m_Game02 != null)
                {
                    XMain.instance.lobby.m_Game02.m_TransactionMgr.UpdateTradePlayerList(_item.shortName, _item.Gender, 0);
                }
            }
        }

        /// <summary>
        /// Reads one bare name and removes it from m_FriendsList; bBlack only decides whether the
        /// trade list is updated with operation 1.
        /// </summary>
        bool RemoveFriendData(ref byte[] Data, bool bBlack)
        {
            XMain.instance.DestroyLoading();
            FriendsListMgr _List = m_FriendsList;
            string _Name = Public.TextTool.safeGetUTF16String (Data, 2, Data.Length - 2);
            _List.RemoveFriend(_Name);
            if (!bBlack && XMain.instance.lobby.m_Game02 != null)
            {
                XMain.instance.lobby.m_Game02.m_TransactionMgr.UpdateTradePlayerList(_Name, "", 1);
            }
            return true;
        }

        /// <summary>
        /// The payload is a gender code then a name, so "0p4" gives code "0" and name "p4"; the
        /// trade list gets operation 3 unless bBlack is set.
        /// </summary>
        bool SetFriendLogin(ref byte[] Data, bool bBlack)
        {
            FriendsListMgr _List = m_FriendsList;
            string _Gender, _Name;
            string Names = Public.TextTool.safeGetUTF16String (Data, 2, Data.Length - 2);
            _Gender = Names[0].ToString();
            _Name = Names.Substring(1);
            _List.AddFriend(_Name, _Gender);
            if (!bBlack && XMain.instance.lobby.m_Game02 != null)
            {
                XMain.instance.lobby.m_Game02.m_TransactionMgr.UpdateTradePlayerList(_Name, _Gender, 3);
            }
            return true;
        }

        /// <summary>
        /// Code "A" marks the named entry offline through AddFriend; the trade list gets operation
        /// 2 unless bBlack is set.
        /// </summary>
        bool SetFriendLogout(ref byte[] Data, bool bBlack)
        {
            FriendsListMgr _List = m_FriendsList;
            string _Name = Public.TextTool.safeGetUTF16String (Data, 2, Data.Length - 2);
            _List.AddFriend(_Name, "A");
            if (!bBlack && XMain.instance.lobby.m_Game02 != null)
            {
                XMain.instance.lobby.m_Game02.m_TransactionMgr.UpdateTradePlayerList(_Name, "A", 2);
            }
            return true;
        }

        public void OnColseBtnClick()
        {
            XMain.instance.lobby.launchBar.SwitchFBFriendsView();
        }

        public void SendRemovePlayer(Byte Kind, string PlayerName)
        {
            // Request layout: the bytes 0x00 and Kind, then the name in UTF-16 little-endian.
            XMain.instance.send(Communication.ServiceHardSocket.mergeArray(new Byte[] { 0x00, Kind }, System.Text.Encoding.Unicode.GetBytes(PlayerName)));
        }

        // 用這個可以掌控中文名子的長度
        public class FBFriendInfo
        {
            // 全名
            public string fullName;
            // 顯示名子
            public string shortName;
            public string FBID;
            public string Gender;
            /// <summary>
            /// fullName keeps the input. shortName is cut to the first 70 characters plus "..."
            /// when the name is longer, so an 80-character name gives a 73-character shortName,
            /// while names of 70 or fewer characters stay whole.
            /// </summary>
            public void SetName(string name)
            {
                fullName = name;
                shortName = name;
                if (name.Length > 70)
                {
                    shortName = name.Substring(0, 70) + "...";
                }
            }
        }



}
}

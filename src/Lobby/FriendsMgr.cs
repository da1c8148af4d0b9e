/*
 * Turns server friend-list and block-list messages into calls on two FriendsListMgr instances and
 * sends removal requests back. Each public Rcv method hands off to a shared handler, whose bBlack
 * flag chooses m_BlackList or m_FriendsList. Every payload skips its two leading bytes and decodes
 * the rest as UTF-16 text. Friend-list changes, never block-list ones, are also forwarded to the
 * trade player list when m_Game02 exists.
 */
using UnityEngine;
using System;
using System.Text;
using Communication;

namespace Lobby
{
    public class FriendsMgr : MonoBehaviour
    {
        public FriendsListMgr m_BlackList;
        public FriendsListMgr m_FriendsList;
        public AddInputMgr m_AddInputMgr;
        public PlayerContextMenu m_PlayerContextMenu;

        /// <summary>
        /// Static flag read and cleared in AddFriendsData; while it is set, an add message holding
        /// exactly one entry shows a confirmation notice.
        /// </summary>
        public static bool waitAddResult = false;

        public bool RcvFriendData(ref byte[] Data)
        {
            return AddFriendsData(ref Data, false);
        }

        public bool RcvBlackData(ref byte[] Data)
        {
            return AddFriendsData(ref Data, true);
        }

        public bool RcvRemoveFriend(ref byte[] Data)
        {
            return RemoveFriendData(ref Data, false);
        }

        public bool RcvRemoveBlack(ref byte[] Data)
        {
            return RemoveFriendData(ref Data, true);
        }

        public bool RcvFriendLogin(ref byte[] Data)
        {
            return SetFriendLogin(ref Data, false);
        }

        public bool RcvBlackLogin(ref byte[] Data)
        {
            return SetFriendLogin(ref Data, true);
        }

        public bool RcvFriendLogout(ref byte[] Data)
        {
            return SetFriendLogout(ref Data, false);
        }

        public bool RcvBlackLogout(ref byte[] Data)
        {
            return SetFriendLogout(ref Data, true);
        }

        /// <summary>
        /// The text is a comma-separated list, each entry's first character being the gender code
        /// and the rest the name. For example, "0p1,Ap2" adds p1 with code "0" (online) and p2 with
        /// "A" (offline). AddFriend updates names already present instead of duplicating them, and
        /// the trade list gets each entry with operation 0.
        /// </summary>
        bool AddFriendsData(ref byte[] Data, bool bBlack)
        {
            // Loading is dismissed only when UIMsgBox.loadingLobby is false.
            if (!UIMsgBox.loadingLobby) XMain.instance.DestroyLoading();

            FriendsListMgr _List;

            if (bBlack)
                _List = m_BlackList;
            else
                _List = m_FriendsList;

            Int32 i = 0;
            String[] Names = Public.TextTool.safeGetUTF16String(Data, 2, Data.Length - 2).Split(',');
            String Gender;
            string _Name = "";
            while (i < Names.Length)
            {
                Gender = Names[i].Substring(0, 1);
                _Name = Names[i].Substring(1);
                _List.AddFriend(_Name, Gender);
                if (!bBlack && XMain.instance != null && XMain.instance.lobby != null && XMain.instance.lobby.m_Game02 != null)
                {
                    XMain.instance.lobby.m_Game02.m_TransactionMgr.UpdateTradePlayerList(_Name, Gender, 0);
                }
                ++i;
            }

            // A single-entry batch while waitAddResult is set counts as the answer to an add
            // request; larger batches leave the flag set.
            if (waitAddResult && Names.Length == 1)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(30025), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                waitAddResult = false;
            }
            return true;
        }

        /// <summary>
        /// The payload is one bare name with no gender prefix; the trade list gets operation 1.
        /// </summary>
        bool RemoveFriendData(ref byte[] Data, bool bBlack)
        {
            XMain.instance.DestroyLoading();

            FriendsListMgr _List;

            if (bBlack)
                _List = m_BlackList;
            else
                _List = m_FriendsList;

            string _Name = Public.TextTool.safeGetUTF16String(Data, 2, Data.Length - 2);
            _List.RemoveFriend(_Name);
            if (!bBlack && XMain.instance.lobby.m_Game02 != null)
            {
                XMain.instance.lobby.m_Game02.m_TransactionMgr.UpdateTradePlayerList(_Name, "", 1);
            }
            return true;
        }

        /// <summary>
        /// The payload is a gender code followed by a name, so "1p3" gives code "1" and name "p3".
        /// AddFriend inserts the name if it is unknown or else updates its code and online flag,
        /// and the trade list gets operation 3.
        /// </summary>
        bool SetFriendLogin(ref byte[] Data, bool bBlack)
        {
            FriendsListMgr _List;

            if (bBlack)
                _List = m_BlackList;
            else
                _List = m_FriendsList;
            string _Gender, _Name;
            string Names = Public.TextTool.safeGetUTF16String(Data, 2, Data.Length - 2);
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
        /// Logout reuses AddFriend with code "A", which marks the entry offline and makes
        /// repaintAsk draw it gray; the trade list gets operation 2.
        /// </summary>
        bool SetFriendLogout(ref byte[] Data, bool bBlack)
        {
            FriendsListMgr _List;

            if (bBlack)
                _List = m_BlackList;
            else
                _List = m_FriendsList;

            string _Name = Public.TextTool.safeGetUTF16String(Data, 2, Data.Length - 2);
            _List.AddFriend(_Name, "A");
            if (!bBlack && XMain.instance.lobby.m_Game02 != null)
            {
                XMain.instance.lobby.m_Game02.m_TransactionMgr.UpdateTradePlayerList(_Name, "A", 2);
            }
            return true;
        }

        public void OnAddFriendBtnClick()
        {
            m_AddInputMgr.Open(0);
        }

        public void OnAddBalckBtnClick()
        {
            m_AddInputMgr.Open(1);
        }

        public void OnColseBtnClick()
        {
            XMain.instance.lobby.launchBar.SwitchFriends();
        }

        /// <summary>
        /// Builds the request from the bytes 0x00 and Kind followed by the name in UTF-16
        /// little-endian, which is what Encoding.Unicode produces.
        /// </summary>
        public void SendRemovePlayer(Byte Kind, string PlayerName)
        {
            XMain.instance.send(ServiceHardSocket.mergeArray(new Byte[] { 0x00, Kind }, Encoding.Unicode.GetBytes(PlayerName)));
        }
    }
}

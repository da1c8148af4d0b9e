/*
 * Holds the lobby's panel references, the friend, blacklist and online lookups for a player name,
 * and the player card's flow. Opening a card records the name, clears the last answer's bytes and
 * sends the 0F 03 request. The answer, stored by Lobby.Packets into m_PlayerInfoData, and the
 * card's bundle may arrive in either order. showPlayerInfo runs after each of them and fills the
 * card only once both are there.
 */
namespace Lobby
{
    using System.Collections.Generic;
    using Communication;
    using UnityEngine;

    // The lobby's panels made of its own scripts (wired in the bundle, or assigned by the scripts that load them)
    public partial class Lobby
    {
        public BasicInfo basicInfo;
        public LaunchBar launchBar;
        public FollowPanel followPanel;
        public FriendsMgr m_FriendsMgr;
        public JSFBFriendsMgr fbFriendsMgr;
        public ChatControler m_ChatController;
        public Marquee marquees;
        public Marquee marqueesLottery;
        public RulePanel rulePanel;
        public PanelActiveCode activeCode;
        public Announcement panelAnnouncement;
        public UpCardBuff upCardBuff;
        public PlayerInfoMgr m_UIPlayerInfo;
        public UIMission m_UIMission;
        public Game02.Game02 m_Game02;

        /// <summary>
        /// The name last asked for; openPlayerInfo drops any answer whose name differs.
        /// </summary>
        private string m_sPlayerInfoName = string.Empty;
        /// <summary>
        /// The raw 0F 03 answer, null until it arrives for the current request.
        /// </summary>
        private byte[] m_PlayerInfoData;

        public bool IsFriendPlayer(string playerName)
        {
            return m_FriendsMgr != null && m_FriendsMgr.m_FriendsList != null && m_FriendsMgr.m_FriendsList.IsExist(playerName);
        }

        public bool IsBlockPlayer(string playerName)
        {
            return m_FriendsMgr != null && m_FriendsMgr.m_BlackList != null && m_FriendsMgr.m_BlackList.IsExist(playerName);
        }

        // online: in the channel's player list, or a friend not shown offline (gender "A")
        public bool IsOnlinePlayer(string playerName)
        {
            if (string.IsNullOrEmpty(playerName))
            {
                return false;
            }
            // One's own name counts as online without looking at any list.
            if (playerName.Equals(BasicInfo.playerName))
            {
                return true;
            }
            // GetPlayerGenderByName gives -1 for a name missing from the channel's list.
            if (m_ChatController != null && m_ChatController.m_PlayerListMgr != null
                && m_ChatController.m_PlayerListMgr.GetPlayerGenderByName(playerName) != -1)
            {
                return true;
            }
            if (m_FriendsMgr != null && m_FriendsMgr.m_FriendsList != null)
            {
                // Only the first friend entry with the name decides; a name in neither list is
                // offline.
                foreach (FriendInfo info in m_FriendsMgr.m_FriendsList.m_FriendsListData)
                {
                    if (info.m_Name.Equals(playerName))
                    {
                        return info.m_Gender != "A";
                    }
                }
            }
            return false;
        }

        // opens the player card (the "PanelPlayerInfo" bundle under functionPanel) for playerName
        public void OpenPlayerInfo(string playerName, bool isSelf)
        {
            if (string.IsNullOrEmpty(playerName))
            {
                return;
            }
            m_sPlayerInfoName = playerName;
            // the card's data comes as the answer 0F 03 (Lobby.Packets)
            m_PlayerInfoData = null;
            // The request is [0, 15, 3] followed by the name in UTF-16. Clearing m_PlayerInfoData
            // first keeps the previous player's answer from filling this card.
            XMain.instance.send(ServiceHardSocket.mergeArray(new byte[] { 0, 15, 3 }, System.Text.Encoding.Unicode.GetBytes(playerName)));
            // A card that is already loaded opens now with only the name; its data follows when
            // the answer calls showPlayerInfo again.
            if (m_UIPlayerInfo != null)
            {
                showPlayerInfo();
                return;
            }
            // The bundle is loaded only while no card exists; later opens reuse m_UIPlayerInfo.
            Public.BundleLoader.Create("PanelPlayerInfo", onPlayerInfoLoaded);
        }

        private void onPlayerInfoLoaded(GameObject go)
        {
            if (go == null)
            {
                return;
            }
            if (functionPanel != null)
            {
                // Setting transform.parent keeps the world scale, so the local scale is reset to
                // fit the panel.
                go.transform.parent = functionPanel.transform;
                go.transform.localScale = Vector3.one;
            }
            m_UIPlayerInfo = go.GetComponent<PlayerInfoMgr>();
            // If the answer came while the bundle was loading, its showPlayerInfo call returned
            // with no card, so the stored bytes are shown here.
            showPlayerInfo();
        }

        private void showPlayerInfo()
        {
            if (m_UIPlayerInfo == null)
            {
                return;
            }
            NGUITools.SetActive(m_UIPlayerInfo.gameObject, true);
            if (m_UIPlayerInfo.m_PlayerBaseInfo != null && m_UIPlayerInfo.m_PlayerBaseInfo.m_PlayerName != null)
            {
                m_UIPlayerInfo.m_PlayerBaseInfo.m_PlayerName.text = m_sPlayerInfoName;
            }
            if (m_PlayerInfoData != null)
            {
                openPlayerInfo(m_PlayerInfoData);
            }
        }

        // the card (0F 03): [gender 1][platform 1][position 1][Facebook link hidden 1][level 3][money 4][n 1][activity 2 by game number, n times]
        // [m 1][achievement 4, m times] + UTF-16 "name\tchannel\tFacebook id" (the follow panel's level and money, tab-separated texts)
        private void openPlayerInfo(byte[] data)
        {
            PlayerBaseInfo info = new PlayerBaseInfo();
            info.Gender = data[3];
            info.Platform = data[4];
            info.Pos = data[5];
            info.m_CloseInfo = data[6];
            info.Lv = ServiceHardSocket.bytetoInt(data[7], data[8], data[9]);
            info.Money = ServiceHardSocket.bytesToInt32(data, 10);
            // Worked layout: with n = 2 at byte 14, activity reads 15..18. m then sits at 19, and
            // with m = 1 the achievement reads 20..23, so the texts start at 24.
            int i = 14;
            List<int> activity = new List<int>();
            for (int n = data[i++]; n > 0; n--, i += 2)
            {
                activity.Add(ServiceHardSocket.bytetoInt(data[i], data[i + 1]));
            }
            List<int> achievements = new List<int>();
            for (int n = data[i++]; n > 0; n--, i += 4)
            {
                achievements.Add(ServiceHardSocket.bytesToInt32(data, i));
            }
            string[] texts = Public.TextTool.safeGetUTF16String(data, i, data.Length - i).Split('\t');
            // An answer for an earlier request, or one with fewer than three texts, leaves the
            // card showing only the name.
            if (texts.Length < 3 || texts[0] != m_sPlayerInfoName)
            {
                return;
            }
            info.PlayerName = texts[0];
            info.ChannelName = texts[1];
            info.FacebookID = texts[2];
            m_UIPlayerInfo.Open(ref info, ref activity, ref achievements);
        }


        // the up-card buff icon is gone (its hide animation ended)
        public void DeleteUpCardBuff()
        {
            if (upCardBuff != null)
            {
                // Nulling the field makes PlayUpCardAnim and later calls skip the destroyed icon.
                Destroy(upCardBuff.gameObject);
                upCardBuff = null;
            }
        }

        public void PlayUpCardAnim()
        {
            if (upCardBuff != null)
            {
                upCardBuff.playUpCardAnim();
            }
        }
    }
}

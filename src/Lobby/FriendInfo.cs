namespace Lobby
{
    // 好友 / 黑名單列表的一位玩家: 名稱, 性別碼 ("0" 男, "1" 女, "2" FB, "3" iOS, "4" Android, "5" Twitter, "A" 離線), 是否在線, FB 編號
    public struct FriendInfo
    {
        /// <summary>
        /// A struct, so changing a copy taken from a list leaves the entry in the list unchanged.
        /// </summary>
        public string m_Name;
        public string m_Gender;
        public bool m_IsOnline;
        public string FBID;
    }
}

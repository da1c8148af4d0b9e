namespace Lobby
{
    // 玩家資訊卡的基本資料: 名稱, 等級, 星幣 / 銀幣, 職位, 所在頻道, 平台, 性別碼 (0 男, 1 女, 2 FB, 3 iOS, 4 Android, 5 Twitter), FB 編號
    public struct PlayerBaseInfo
    {
        public string PlayerName;
        public int Lv;
        public int Money;
        public int silverMoney;
        public int Pos;
        public string ChannelName;
        public int Platform;
        public byte Gender;
        public string FacebookID;
        /// <summary>
        /// 0 keeps the social profile button open; 1 allows it only on one's own card.
        /// </summary>
        public byte m_CloseInfo;
    }
}

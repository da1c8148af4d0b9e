/*
 * One trade in the list awaiting confirmation: record number, trade time, the row number shown in
 * the list, and each side's money, item ID, item amount and status.
 */
namespace Game02
{
    using System;

    // 一筆保險箱交易紀錄 (等待確認的交易清單): 雙方的星幣, 卡片與數量, 狀態, 交易時間; m_UITradeSerialNo 是列表上那一列的名稱
    public struct TradeRecordData
    {
        public long m_RecNo;
        public DateTime m_TradeTime;
        public int m_UITradeSerialNo;

        public int m_PlayerMoney;
        public short m_PlayerItemID;
        public short m_PlayerItemAmount;
        public byte m_PlayerStatus;

        public string m_TradePlayerName;
        public int m_TradePlayerMoney;
        public short m_TradePlayerItemID;
        public short m_TradePlayerItemAmount;
        public byte m_TradePlayerStatus;
    }
}

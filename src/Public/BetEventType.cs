namespace Public
{
    // 押注鈕的行為: 預設 (不處理押注鈕), Game15 (押注鈕以 100 為單位加注, 上限 200)
    public enum BetEventType
    {
        /// <summary>
        /// Declaration order fixes the underlying values 0 and 1.
        /// </summary>
        BetEventType_Default,
        BetEventType_Game15,
    }
}

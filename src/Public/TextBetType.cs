namespace Public
{
    // 押注欄的顯示方式: 未設定, 只顯示總押注, 線注與總押注, 遊戲自訂
    public enum TextBetType
    {
        /// <summary>
        /// Being first, Undefined is the default (0) of an unset field.
        /// </summary>
        TextBetType_Undefined,
        TextBetType_TotalBet,
        TextBetType_LineTotalBet,
        TextBetType_Custom,
    }
}

namespace Utility
{
    // 聊天訊息是誰說的 (設定頁依此篩選: 系統, 頻道/道具, 密語)
    public enum SpeakType
    {
        /// <summary>
        /// Members number 0 to 4 in this order; reordering renumbers them.
        /// </summary>
        System,
        Chat,
        UseItem,
        Whisper_Self,
        Whisper_Others,
    }
}

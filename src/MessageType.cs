namespace Utility
{
    /// <summary>
    /// 聊天室訊息的種類 (決定顏色與顯示在哪些分頁)
    /// </summary>
    public enum MessageType
    {
        System,
        Chat,
        UseItem,
        Whisper,
    }
}

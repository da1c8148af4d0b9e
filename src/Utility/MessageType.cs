/*
 * The kinds of chat message.
 */
namespace Utility
{
    // 聊天室訊息的種類 (決定顏色與顯示在哪些分頁)
    public enum MessageType
    {
        System,
        Chat,
        UseItem,
        Whisper,
    }
}

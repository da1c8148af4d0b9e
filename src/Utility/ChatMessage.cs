/*
 * A chat line's text, speaker name and speak type.
 */
namespace Utility
{
    // 聊天室的一行訊息 (已含色碼), 說話者名稱只記在一則訊息的第一行
    public struct ChatMessage
    {
        public string Message;
        public string SpeakName;
        public SpeakType SpeakType;
    }
}

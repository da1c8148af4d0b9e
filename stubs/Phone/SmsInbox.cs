// Stand-in for the phone's SMS inbox (a device) and the app's Java reader of it, com/example/sms_read/SMS_Read
// (reached through the engine's JNI stand-in). The inbox is empty until a test hands it a message (Receive).
using System.Collections.Generic;

namespace Phone
{
    public static class SmsInbox
    {
        public const string CLASS_PATH = "com/example/sms_read/SMS_Read";
        public const string METHOD = "getVerifiCode";

        static readonly List<string> s_messages = new List<string>();

        // For tests only: a text message arrives on the phone.
        public static void Receive(string text)
        {
            lock (s_messages)
                s_messages.Add(text);
        }

        public static void Clear()
        {
            lock (s_messages)
                s_messages.Clear();
        }

        // SMS_Read.getVerifiCode(header, footer): the text between header and footer in the newest message that holds them, else null
        internal static string GetVerifiCode(string[] args)
        {
            string header = args.Length > 0 ? args[0] ?? string.Empty : string.Empty;
            string footer = args.Length > 1 ? args[1] ?? string.Empty : string.Empty;
            lock (s_messages)
            {
                for (int i = s_messages.Count - 1; i >= 0; i--)
                {
                    int start = s_messages[i].IndexOf(header, System.StringComparison.Ordinal);
                    if (start < 0)
                        continue;
                    start += header.Length;
                    int end = footer.Length > 0 ? s_messages[i].IndexOf(footer, start, System.StringComparison.Ordinal) : s_messages[i].Length;
                    if (end >= 0)
                        return s_messages[i].Substring(start, end - start);
                }
            }
            return null;
        }
    }
}

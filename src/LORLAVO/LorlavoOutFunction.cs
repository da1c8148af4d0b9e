namespace LORLAVO
{
    using System;

    // 大廳共用的小工具: 伺服器時間換成玩家的時區, 大廳載入完成後放出等待中的訊息框
    public static class LorlavoOutFunction
    {
        // 伺服器的時區 (台灣, UTC+8)
        private static readonly TimeSpan ServerUtcOffset = TimeSpan.FromHours(8);

        // 伺服器時間 (UTC+8) 換成玩家裝置的時區
        public static DateTime TimeEquation(DateTime serverTime)
        {
            // Kind is ignored and the value is read as UTC+8 wall time. Server 20:00 becomes 12:00
            // UTC, which a UTC-5 device shows as 07:00. The offset is taken at that instant, so
            // daylight saving applies.
            DateTime utc = DateTime.SpecifyKind(serverTime, DateTimeKind.Unspecified) - ServerUtcOffset;
            return utc + TimeZoneInfo.Local.GetUtcOffset(DateTime.SpecifyKind(utc, DateTimeKind.Utc));
        }

        // 伺服器時間 (UTC+8) 換成玩家裝置的時區, 以 format 顯示
        public static string TimeEquation(DateTime serverTime, string format)
        {
            return TimeEquation(serverTime).ToString(format);
        }

        // 大廳載入完成 (規則頁同意或不需要時): 載入期間排隊的訊息框一併顯示
        public static void UIMsgBoxShare()
        {
            UIMsgBox.loadingLobby = false;
            UIMsgBox.OnLobbyLoaded();
        }
    }
}

using System;
using UnityEngine;

// 錯誤回報與連線速度紀錄
public static class ErrorReport
{
    // 連線速度 (ms, 平均)
    public static int connectSpeed = 0;

    // 連線速度已回報 (回報後不再累計)
    public static bool sendConnectSpeed = false;

    // 目前連線的伺服器 ip:port
    public static string serverAddress = string.Empty;

    // 送出除錯紀錄: 標題, 說明, 內容
    public static void SendDebugLog(string title, string caption, string content)
    {
        // Logged as an error with local time, plus the current server address and connect speed.
        Debug.LogError(string.Format("ErrorReport [{0}] {1} | {2} | {3} | server {4} | speed {5}",
            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), title, caption, content, serverAddress, connectSpeed));
    }
}

using System;
using UnityEngine;

/// <summary>
/// 錯誤回報與連線速度紀錄
/// </summary>
public static class ErrorReport
{
    /// <summary>
    /// 連線速度 (ms, 平均)
    /// </summary>
    public static int connectSpeed = 0;

    /// <summary>
    /// 連線速度已回報 (回報後不再累計)
    /// </summary>
    public static bool sendConnectSpeed = false;

    /// <summary>
    /// 目前連線的伺服器 ip:port
    /// </summary>
    public static string serverAddress = string.Empty;

    /// <summary>
    /// 送出除錯紀錄: 標題, 說明, 內容
    /// </summary>
    public static void SendDebugLog(string title, string caption, string content)
    {
        Debug.LogError(string.Format("ErrorReport [{0}] {1} | {2} | {3} | server {4} | speed {5}",
            DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), title, caption, content, serverAddress, connectSpeed));
    }
}

// UIMsgBox 的按鈕型式
public enum MsgBoxType
{
    /// <summary>
    /// Values are implicit from zero, so inserting a member renumbers the later ones.
    /// </summary>
    MsgBoxType_Ok,          // 只有確定
    MsgBoxType_OkCancel,    // 確定 + 取消
    MsgBoxType_Duration,    // 倒數 (訊息中的 %s 為剩餘秒數), 時間到自動確定
    MsgBoxType_Guest,       // 確定鈕為註冊 (訪客)
}

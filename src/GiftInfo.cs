using UnityEngine;

// 禮物箱的一筆資料 (GiftMgr.m_ListData); 以值複製, 一個暫存填完即加入清單
public struct GiftInfo
{
    /// <summary>
    /// A struct, so changing a copy read from a list leaves the stored entry unchanged.
    /// </summary>
    public string m_Name;
    public string m_Gender;
    public bool m_IsSend;       // 0 == m_status: 可送出
    public int m_status;
    public int m_RemainDay;
}

// 禮物箱清單一列的元件 (名稱, 剩餘天數, 按鈕與其文字, 拒絕鈕)
public struct GiftItemsGameObject
{
    public UILabel lblName;
    public UILabel lblRemainDay;
    public GameObject obButtonReject;
    public Transform obButton;
    public UILabel lblText;
}

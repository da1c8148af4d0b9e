namespace Communication
{
    using UnityEngine;

    /// <summary>
    /// 聊天室與好友頁的玩家選單 (場景中接在 ChatControler / FriendsMgr 的 m_PlayerContextMenu)
    /// </summary>
    public class PlayerContextMenu : MonoBehaviour
    {
    }
}

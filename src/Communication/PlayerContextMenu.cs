namespace Communication
{
    using UnityEngine;

    // 聊天室與好友頁的玩家選單 (場景中接在 ChatControler / FriendsMgr 的 m_PlayerContextMenu)
    public class PlayerContextMenu : MonoBehaviour
    {
    }
}

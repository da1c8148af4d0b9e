namespace Utility
{
    using UnityEngine;

    // 聊天室的加入頻道頁 (場景中接在 ChatControler.m_JoinChannelMgr)
    public class JoinChannelMgr : MonoBehaviour
    {
    }
}

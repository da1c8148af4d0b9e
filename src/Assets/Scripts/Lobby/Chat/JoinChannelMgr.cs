namespace Utility
{
    using UnityEngine;

    /// <summary>
    /// 聊天室的加入頻道頁 (場景中接在 ChatControler.m_JoinChannelMgr)
    /// </summary>
    public class JoinChannelMgr : MonoBehaviour
    {
    }
}

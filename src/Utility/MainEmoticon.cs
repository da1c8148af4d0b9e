/*
 * Hooks up every sprite under the emoticon root so that a click passes the clicked object to
 * ChoiceEmoticon.
 */
namespace Utility
{
    using System;
    using UnityEngine;

    // 聊天表情頁: m_EmotcionRootTrans 下每個表情圖 (UISprite, 名稱即表情名) 可點, 點了 → ChoiceEmoticon(表情圖)
    public class MainEmoticon : MonoBehaviour
    {
        public Transform m_EmotcionRootTrans;

        public Action<GameObject> ChoiceEmoticon;

        void Start()
        {
            // Falls back to this object when no root is set.
            Transform root = m_EmotcionRootTrans != null ? m_EmotcionRootTrans : transform;
            UISprite[] emoticons = root.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < emoticons.Length; i++)
            {
                // Includes inactive sprites, so emoticons on hidden pages are hooked up too.
                // Handlers are set once, in Start.
                UIEventListener.Get(emoticons[i].gameObject).onClick = OnEmoticonClick;
            }
        }

        private void OnEmoticonClick(GameObject Sender)
        {
            if (ChoiceEmoticon != null)
            {
                ChoiceEmoticon(Sender);
            }
        }
    }
}

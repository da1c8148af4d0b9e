/*
 * Turns the sprites under this object into a colour palette. Each block gets a one-character code
 * by position, and a click passes the block's colour and code to ChoiceColor and then hides the
 * palette. The code table also turns codes back into NGUI colour markup for chat text.
 * MakeAllColorData must run before clicks or SelectRandomColor do anything.
 */
namespace Utility
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    // 聊天顏色盤: 點一個色塊 → ChoiceColor(顏色, 一個字的色碼)
    public class ChatColor : MonoBehaviour
    {
        /// <summary>
        /// 35 characters, so at most 35 blocks get a code, and any blocks beyond that are ignored.
        /// </summary>
        private const string Codes = "123456789abcdefghijklmnopqrstuvwxyz";

        public Action<Color, string> ChoiceColor;

        private Dictionary<string, Color> m_CodeToColor = new Dictionary<string, Color>();
        private List<string> m_CodeList = new List<string>();
        private Dictionary<GameObject, string> m_BlockToCode = new Dictionary<GameObject, string>();

        // 把頁面下的色塊依序編上色碼, 並接上點擊
        public void MakeAllColorData()
        {
            m_CodeToColor.Clear();
            m_CodeList.Clear();
            m_BlockToCode.Clear();
            // Inactive blocks are included, so the palette can be built while it is hidden.
            UISprite[] blocks = GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < blocks.Length && m_CodeList.Count < Codes.Length; i++)
            {
                // A sprite on the palette object itself is not a colour block.
                if (blocks[i].gameObject == gameObject)
                {
                    continue;
                }
                // The code is taken by the number of codes already handed out, so the first block
                // gets "1", the tenth "a", and so on.
                string code = Codes.Substring(m_CodeList.Count, 1);
                m_CodeList.Add(code);
                m_CodeToColor[code] = blocks[i].color;
                m_BlockToCode[blocks[i].gameObject] = code;
                // Sets onClick by assignment, which replaces any earlier handler on the block, so
                // rebuilding does not stack handlers.
                UIEventListener.Get(blocks[i].gameObject).onClick = OnColorClick;
            }
        }

        private void OnColorClick(GameObject Sender)
        {
            string code;
            if (m_BlockToCode.TryGetValue(Sender, out code))
            {
                Choice(code);
            }
            // The palette closes on any click it receives, even from an object without a code.
            gameObject.SetActive(false);
        }

        private void Choice(string code)
        {
            if (ChoiceColor != null)
            {
                ChoiceColor(m_CodeToColor[code], code);
            }
        }

        // 隨機選一種顏色 (開聊天室時)
        public void SelectRandomColor()
        {
            if (m_CodeList.Count == 0)
            {
                return;
            }
            // Picks uniformly among the coded colours. An empty palette does nothing.
            Choice(m_CodeList[UnityEngine.Random.Range(0, m_CodeList.Count)]);
        }

        // 色碼 → NGUI 的顏色標記 "[rrggbb]"; 不認得的色碼沒有標記 (標籤原色)
        public string GetColorCode(string code)
        {
            Color c;
            if (code == null || !m_CodeToColor.TryGetValue(code, out c))
            {
                return string.Empty;
            }
            return GetColorCodeWithBracket(c);
        }

        // 顏色 → NGUI 的顏色標記 "[rrggbb]"
        public string GetColorCodeWithBracket(Color c)
        {
            // Pure red (1,0,0) gives "[ff0000]". Alpha is dropped.
            return "[" + toByte(c.r).ToString("x2") + toByte(c.g).ToString("x2") + toByte(c.b).ToString("x2") + "]";
        }

        private static int toByte(float v)
        {
            // Values outside 0..1 are clamped, so the result is always two hex digits.
            return Mathf.Clamp(Mathf.RoundToInt(v * 255f), 0, 255);
        }
    }
}

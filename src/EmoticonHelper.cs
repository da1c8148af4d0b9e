/*
 * Turns chat emoticon codes into single symbols from the Unicode private-use range and wraps chat
 * text to a label's width. SetEmoticonTabel must run first to build the name-to-symbol table from
 * sprites under a root; ConvertToEmoticonSymbol then replaces chr(27) plus a name.
 * SplitContentParagraph and UpdateText work on the label given to SetLabel.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

// 聊天表情 (chr(27) + 圖名) 換成表情符號, 長訊息依標籤寬度分行
public static class EmoticonHelper
{
    private const char EmoticonMark = (char)27;
    private const char FirstSymbol = '\uE000';

    private static Dictionary<string, string> m_Table = new Dictionary<string, string>();
    private static UILabel m_Label;
    /// <summary>
    /// Matches one tag at the start: a 6- or 8-digit hex colour, [-], b, i, u, s, sub, sup, url
    /// (with an optional value) or c, opening or closing.
    /// </summary>
    private static readonly Regex m_Markup = new Regex(@"^\[(?:[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8}|-|/?[bius]|/?sub|/?sup|/?url(?:=[^\]]*)?|/?c)\]");
    private static readonly Regex m_Color = new Regex(@"^\[(?:[0-9A-Fa-f]{6}|[0-9A-Fa-f]{8})\]");

    // 表情表: 表情頁下每個表情圖 (UISprite) 的名稱各對應一個符號
    public static void SetEmoticonTabel(Transform root)
    {
        // Rebuilding clears the old table, so symbols are numbered again from U+E000.
        m_Table.Clear();
        if (root == null)
        {
            return;
        }
        UISprite[] sprites = root.GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < sprites.Length; i++)
        {
            string name = sprites[i].name;
            // A repeated sprite name keeps its first symbol, and symbols follow the order found:
            // the third distinct name gets U+E002.
            if (!m_Table.ContainsKey(name))
            {
                m_Table.Add(name, ((char)(FirstSymbol + m_Table.Count)).ToString());
            }
        }
    }

    public static bool IsNullEmoticonTable()
    {
        return m_Table.Count == 0;
    }

    // 之後切行與更新文字所用的標籤
    public static void SetLabel(UILabel label)
    {
        m_Label = label;
    }

    // chr(27) + 表情名稱 換成表情符號; 不認得的表情去掉 chr(27)
    public static string ConvertToEmoticonSymbol(string text)
    {
        if (string.IsNullOrEmpty(text) || text.IndexOf(EmoticonMark) == -1)
        {
            return text;
        }
        StringBuilder sb = new StringBuilder(text.Length);
        int i = 0;
        while (i < text.Length)
        {
            if (text[i] != EmoticonMark)
            {
                sb.Append(text[i]);
                ++i;
                continue;
            }
            string found = null;
            foreach (string name in m_Table.Keys)
            {
                // Of all names matching after the mark, the longest wins: with both smile and
                // smile2, chr(27)smile2 becomes smile2's symbol.
                if (string.CompareOrdinal(text, i + 1, name, 0, name.Length) == 0 && (found == null || name.Length > found.Length))
                {
                    found = name;
                }
            }
            if (found != null)
            {
                sb.Append(m_Table[found]);
                i += found.Length + 1;
            }
            else
            {
                // An unknown name loses only the mark and stays as plain text.
                ++i;
            }
        }
        return sb.ToString();
    }

    // 依換行與標籤寬度 (一行 width / fontSize 個字, 色碼等標記不算) 切成多行; 每行開頭補上前一行最後的色碼
    public static List<string> SplitContentParagraph(string text)
    {
        List<string> lines = new List<string>();
        if (text == null)
        {
            return lines;
        }
        int perLine = 0;
        if (m_Label != null && m_Label.fontSize > 0)
        {
            // Characters per line: a 300-wide label at size 20 fits 15; with no label or size 0,
            // perLine stays 0 and only newlines split.
            perLine = m_Label.width / m_Label.fontSize;
        }
        string color = string.Empty;
        StringBuilder line = new StringBuilder();
        int count = 0;
        int i = 0;
        while (i < text.Length)
        {
            char c = text[i];
            if (c == '\n')
            {
                lines.Add(line.ToString());
                line.Length = 0;
                line.Append(color);
                count = 0;
                ++i;
                continue;
            }
            // A [ that starts no known tag counts as a plain character.
            if (c == '[')
            {
                Match m = m_Markup.Match(text.Substring(i));
                if (m.Success)
                {
                    // Colour tags set the carried colour and [-] clears it; other tags pass
                    // through, and no tag counts toward the width.
                    if (m_Color.IsMatch(m.Value))
                    {
                        color = m.Value;
                    }
                    else if (m.Value == "[-]")
                    {
                        color = string.Empty;
                    }
                    line.Append(m.Value);
                    i += m.Length;
                    continue;
                }
            }
            // The break comes before the overflowing character: with 15 per line, the 16th visible
            // character starts the second line.
            if (perLine > 0 && count >= perLine)
            {
                lines.Add(line.ToString());
                line.Length = 0;
                line.Append(color);
                count = 0;
            }
            line.Append(c);
            ++count;
            ++i;
        }
        // The last line is always added, so empty text gives one empty line and a trailing newline
        // an empty last line.
        lines.Add(line.ToString());
        return lines;
    }

    // 標籤文字中的表情換成表情符號
    public static void UpdateText()
    {
        if (m_Label != null)
        {
            m_Label.text = ConvertToEmoticonSymbol(m_Label.text);
        }
    }
}

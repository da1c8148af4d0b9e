/*
 * When the label is clicked, finds the character under the pointer and opens the address of the
 * [url=...]...[/url] span holding it. GetUrlAt walks the spans from the start of the text.
 */
using UnityEngine;

// 點擊文字中的 [url=...] 連結時開啟該網址 (UIMsgBox 掛在訊息上)
public class OpenURLOnClick : MonoBehaviour
{
    private void OnClick()
    {
        UILabel label = GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }
        int index = label.GetCharacterIndexAtPosition(UICamera.lastWorldPosition, false);
        string url = GetUrlAt(label.text, index);
        if (!string.IsNullOrEmpty(url))
        {
            Application.OpenURL(url);
        }
    }

    // 文字第 index 個字所在的 [url=網址]...[/url] 的網址, 不在連結內回傳 null
    private static string GetUrlAt(string text, int index)
    {
        if (string.IsNullOrEmpty(text) || index < 0)
        {
            return null;
        }
        int start = 0;
        while ((start = text.IndexOf("[url=", start)) != -1)
        {
            int close = text.IndexOf(']', start);
            if (close == -1)
            {
                return null;
            }
            int end = text.IndexOf("[/url]", close);
            if (end == -1)
            {
                // A span with no closing tag runs to the end of the text.
                end = text.Length;
            }
            // end + 6 takes in the six characters of "[/url]". For "[url=a]b[/url]": start 0,
            // close 6, end 8, so clicks on indices 0..13 return Substring(5, 1) = "a".
            if (index >= start && index < end + 6)
            {
                return text.Substring(start + 5, close - start - 5);
            }
            // The next search starts at this span's closing tag.
            start = end;
        }
        return null;
    }
}

// Stand-in for NGUI's NGUIText (NGUI, the UI kit, can't be had): the text helpers the scripts
// call: the alignment of labels, and StripSymbols, which removes NGUI's inline markup
// ([rrggbb] colours, [-], [b], [i], [u], [s], [sub], [sup], [url=...], [/url] ...) from a text.
using System;
using System.Text;

public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
        Justified,
    }

    public static string StripSymbols(string text)
    {
        if (text == null)
        {
            return null;
        }
        StringBuilder sb = new StringBuilder(text.Length);
        int i = 0;
        while (i < text.Length)
        {
            if (text[i] == '[')
            {
                int end = text.IndexOf(']', i + 1);
                if (end > i && IsSymbol(text.Substring(i + 1, end - i - 1)))
                {
                    i = end + 1;
                    continue;
                }
            }
            sb.Append(text[i]);
            ++i;
        }
        return sb.ToString();
    }

    static bool IsSymbol(string s)
    {
        switch (s)
        {
            case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u":
            case "s": case "/s": case "sub": case "/sub": case "sup": case "/sup":
            case "c": case "/c": case "/url":
                return true;
        }
        if (s.StartsWith("url="))
        {
            return true;
        }
        if (s.Length == 6 || s.Length == 8)
        {
            foreach (char c in s)
            {
                if (!Uri.IsHexDigit(c))
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }
}

// Stand-in for NGUI's UITextList (NGUI, the UI kit, can't be had): a list of paragraphs shown in
// its label (textLabel), one per line, keeping at most paragraphHistory of the newest. In Chat
// style the list is read from the bottom (scrollValue 1 is the newest end). Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
    public enum Style
    {
        Text,
        Chat,
    }

    public UILabel textLabel;
    public Style style = Style.Text;
    public int paragraphHistory = 100;

    List<string> mParagraphs = new List<string>();
    float mScroll;

    public float scrollValue
    {
        get { return mScroll; }
        set { mScroll = Mathf.Clamp01(value); }
    }

    public void Add(string text)
    {
        mParagraphs.Add(text ?? "");
        while (paragraphHistory > 0 && mParagraphs.Count > paragraphHistory)
        {
            mParagraphs.RemoveAt(0);
        }
        UpdateLabel();
    }

    public void Clear()
    {
        mParagraphs.Clear();
        UpdateLabel();
    }

    void UpdateLabel()
    {
        if (textLabel == null)
        {
            textLabel = GetComponent<UILabel>();
        }
        if (textLabel != null)
        {
            textLabel.text = string.Join("\n", mParagraphs.ToArray());
        }
    }
}

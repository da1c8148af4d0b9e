// Stand-in for NGUI's UILabel (NGUI, the UI kit, can't be had): a widget showing a text. It
// keeps the text and its settings (font size, alignment, overflow, font) so that the scripts
// and the tests read what would be shown. Nothing is drawn: for hit tests the characters are
// taken as spread evenly along one line over the label's width.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    public enum Crispness
    {
        Never,
        OnDesktop,
        Always,
    }

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] UIFont mFont;
    public bool applyGradient = false;
    public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;
    public int maxLineCount = 0;
    public bool supportEncoding = true;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = Mathf.Max(0, value); }
    }

    // The height of one line of text.
    public int BaseHeight
    {
        get { return mFontSize; }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set { mOverflow = value; }
    }

    public NGUIText.Alignment alignment
    {
        get { return mAlignment; }
        set { mAlignment = value; }
    }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set { mFont = value; }
    }

    // The index of the character under a world position, or -1 when it is outside the text.
    public int GetCharacterIndexAtPosition(Vector3 worldPos, bool precise)
    {
        if (string.IsNullOrEmpty(mText))
        {
            return -1;
        }
        Vector3 local = transform.InverseTransformPoint(worldPos);
        float left = localRect.x;
        float x = local.x - left;
        if (x < 0f || x >= mWidth)
        {
            return -1;
        }
        int index = Mathf.FloorToInt(x * mText.Length / mWidth);
        return Mathf.Clamp(index, 0, mText.Length - 1);
    }
}

// Stand-in for NGUI's UIWidget (NGUI, the UI kit, can't be had): a rectangle on the UI with a
// tint colour (its alpha), a draw depth, a size in pixels and a pivot. Nothing is drawn; the
// values are kept so that the scripts and the tests can read what would be shown.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    // Visible when the widget and its object are on and it is not fully transparent.
    public bool isVisible
    {
        get { return enabled && gameObject.activeInHierarchy && mColor.a > 0.001f; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = Mathf.Max(0, value); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = Mathf.Max(0, value); }
    }

    public Vector2 localSize
    {
        get { return new Vector2(mWidth, mHeight); }
    }

    // Where the pivot sits in the widget's rectangle: 0..1 from its left and from its bottom.
    internal Vector2 pivotOffset
    {
        get
        {
            float x = 0.5f, y = 0.5f;
            if (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft)
            {
                x = 0f;
            }
            else if (mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight)
            {
                x = 1f;
            }
            if (mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight)
            {
                y = 1f;
            }
            else if (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight)
            {
                y = 0f;
            }
            return new Vector2(x, y);
        }
    }

    // The widget's rectangle in its own space: left, bottom, right, top.
    internal Vector4 localRect
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
            return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
        }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    // Snaps the widget to whole pixels; a sprite also takes its image's size (see UISprite).
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        transform.localPosition = pos;
    }
}

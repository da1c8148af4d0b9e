// Stand-in for NGUI's UIPanel (NGUI, the UI kit, can't be had): the area that holds and clips
// widgets. It keeps an alpha, a depth and a clip rectangle in its own space: baseClipRegion
// (centre x, y and size z, w) moved by clipOffset; finalClipRegion is the two together and
// worldCorners its corners in the world. Changing clipOffset runs onClipMove (scroll views move the
// panel's object and shift clipOffset back, so the clip stays put while the content moves).
using UnityEngine;

public class UIPanel : UIRect
{
    public delegate void OnClippingMoved(UIPanel panel);

    public OnClippingMoved onClipMove;

    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mDepth = 0;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (mClipOffset == value)
            {
                return;
            }
            mClipOffset = value;
            if (onClipMove != null)
            {
                onClipMove(this);
            }
        }
    }

    public Vector4 finalClipRegion
    {
        get { return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w); }
    }

    public float width
    {
        get { return mClipRange.z; }
    }

    public float height
    {
        get { return mClipRange.w; }
    }

    // Bottom left, top left, top right, bottom right of the clip region, in world space.
    public Vector3[] worldCorners
    {
        get
        {
            Vector4 r = finalClipRegion;
            float x0 = r.x - r.z * 0.5f, x1 = r.x + r.z * 0.5f;
            float y0 = r.y - r.w * 0.5f, y1 = r.y + r.w * 0.5f;
            Transform t = transform;
            return new Vector3[]
            {
                t.TransformPoint(new Vector3(x0, y0, 0f)),
                t.TransformPoint(new Vector3(x0, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y0, 0f)),
            };
        }
    }

    // The clip rectangle from its bottom left corner (x, y) and its size.
    public void SetRect(float x, float y, float width, float height)
    {
        baseClipRegion = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
    }
}

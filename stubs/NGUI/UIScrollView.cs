// Stand-in for NGUI's UIScrollView (NGUI, the UI kit, can't be had): a view that moves the content
// of its panel. Moving it (MoveRelative) shifts its object and shifts the panel's clipOffset back,
// so the clip stays where it is and the content slides under it. The drag amount (0..1 on each
// axis) says where the clip sits over the content's bounds (the rectangles of its widgets):
// 0 is the left/top end, 1 the right/bottom end; an axis whose content fits does not move.
// SetDragAmount/ResetPosition/UpdatePosition/Scroll move the content; UpdateScrollbars sets the
// scroll bars from it. Press and drags (from UIDragScrollView) make isDragging, onDragStarted and
// onStoppedMoving. Nothing is drawn.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum ShowCondition
    {
        Always,
        OnlyIfNeeded,
        WhenDragging,
    }

    public delegate void OnDragNotification();

    public bool restrictWithinPanel = true;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;
    public OnDragNotification onDragStarted;
    public OnDragNotification onStoppedMoving;

    UIPanel mPanel;
    bool mPressed;
    bool mDragging;

    public bool isDragging
    {
        get { return mPressed && mDragging; }
    }

    UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    // The content's rectangle in the panel's space (min x, min y, max x, max y); false when empty.
    bool GetBounds(out Vector4 b)
    {
        b = Vector4.zero;
        bool any = false;
        Transform pt = transform;
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
        {
            Vector4 r = w.localRect;
            Transform wt = w.transform;
            Vector3[] corners =
            {
                pt.InverseTransformPoint(wt.TransformPoint(new Vector3(r.x, r.y, 0f))),
                pt.InverseTransformPoint(wt.TransformPoint(new Vector3(r.z, r.w, 0f))),
            };
            foreach (Vector3 c in corners)
            {
                if (!any)
                {
                    b = new Vector4(c.x, c.y, c.x, c.y);
                    any = true;
                }
                b.x = Mathf.Min(b.x, c.x);
                b.y = Mathf.Min(b.y, c.y);
                b.z = Mathf.Max(b.z, c.x);
                b.w = Mathf.Max(b.w, c.y);
            }
        }
        return any;
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        if (panel != null)
        {
            Vector2 co = panel.clipOffset;
            co.x -= relative.x;
            co.y -= relative.y;
            panel.clipOffset = co;
        }
    }

    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        Vector4 b;
        if (panel == null || !GetBounds(out b))
        {
            return;
        }
        Vector4 clip = panel.finalClipRegion;
        float hw = clip.z * 0.5f, hh = clip.w * 0.5f;
        float cx = clip.x, cy = clip.y;
        if (b.z - b.x > clip.z)
        {
            cx = Mathf.Lerp(b.x + hw, b.z - hw, x);
        }
        if (b.w - b.y > clip.w)
        {
            cy = Mathf.Lerp(b.w - hh, b.y + hh, y);
        }
        MoveRelative(new Vector3(clip.x - cx, clip.y - cy, 0f));
        if (updateScrollbars)
        {
            UpdateScrollbars();
        }
    }

    // Where the clip sits over the content now, as drag amounts; an axis that fits reads 0.
    Vector2 GetDragAmount()
    {
        Vector4 b;
        Vector2 amount = Vector2.zero;
        if (panel == null || !GetBounds(out b))
        {
            return amount;
        }
        Vector4 clip = panel.finalClipRegion;
        float hw = clip.z * 0.5f, hh = clip.w * 0.5f;
        if (b.z - b.x > clip.z)
        {
            amount.x = Mathf.Clamp01((clip.x - (b.x + hw)) / ((b.z - hw) - (b.x + hw)));
        }
        if (b.w - b.y > clip.w)
        {
            amount.y = Mathf.Clamp01(((b.w - hh) - clip.y) / ((b.w - hh) - (b.y + hh)));
        }
        return amount;
    }

    public void ResetPosition()
    {
        SetDragAmount(0f, 0f, false);
        UpdateScrollbars();
    }

    // Moves the content to where the scroll bars say.
    public void UpdatePosition()
    {
        Vector2 amount = GetDragAmount();
        if (horizontalScrollBar != null)
        {
            amount.x = horizontalScrollBar.value;
        }
        if (verticalScrollBar != null)
        {
            amount.y = verticalScrollBar.value;
        }
        SetDragAmount(amount.x, amount.y, false);
    }

    public void UpdateScrollbars()
    {
        Vector2 amount = GetDragAmount();
        if (horizontalScrollBar != null)
        {
            horizontalScrollBar.value = amount.x;
        }
        if (verticalScrollBar != null)
        {
            verticalScrollBar.value = amount.y;
        }
    }

    // Scrolls by a share of the content (positive: towards the top, or the left when it only scrolls sideways).
    public void Scroll(float delta)
    {
        Vector4 b;
        if (panel == null || !GetBounds(out b))
        {
            return;
        }
        Vector2 amount = GetDragAmount();
        if (b.w - b.y > panel.finalClipRegion.w)
        {
            amount.y = Mathf.Clamp01(amount.y - delta);
        }
        else
        {
            amount.x = Mathf.Clamp01(amount.x - delta);
        }
        SetDragAmount(amount.x, amount.y, true);
    }

    public void Press(bool pressed)
    {
        mPressed = pressed;
        if (!pressed && mDragging)
        {
            mDragging = false;
            if (restrictWithinPanel)
            {
                Vector2 amount = GetDragAmount();
                SetDragAmount(amount.x, amount.y, true);
            }
            if (onStoppedMoving != null)
            {
                onStoppedMoving();
            }
        }
    }

    // A drag of the content while pressed (from UIDragScrollView's OnDrag).
    internal void Drag(Vector2 delta)
    {
        if (!mPressed || !enabled)
        {
            return;
        }
        if (!mDragging)
        {
            mDragging = true;
            if (onDragStarted != null)
            {
                onDragStarted();
            }
        }
        MoveRelative(new Vector3(delta.x, delta.y, 0f));
    }
}

// Stand-in for NGUI's UIDragScrollView (NGUI, the UI kit, can't be had): put on an item of a scroll
// view, it passes the presses and drags that reach the item (OnPress, OnDrag messages, as
// UICamera.Notify sends them) to its scroll view (the nearest UIScrollView above it), while enabled.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    UIScrollView target
    {
        get
        {
            if (scrollView == null)
            {
                scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            }
            return scrollView;
        }
    }

    void OnPress(bool pressed)
    {
        if (enabled && target != null)
        {
            target.Press(pressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (enabled && target != null)
        {
            target.Drag(delta);
        }
    }
}

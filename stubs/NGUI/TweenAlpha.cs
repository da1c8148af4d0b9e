// Stand-in for NGUI's TweenAlpha (NGUI, the UI kit, can't be had): fades the alpha of the widget or
// panel (UIRect) on its object from `from` to `to`, driven by UITweener.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    public float value
    {
        get
        {
            if (mRect == null)
            {
                mRect = GetComponent<UIRect>();
            }
            return mRect != null ? mRect.alpha : 1f;
        }
        set
        {
            if (mRect == null)
            {
                mRect = GetComponent<UIRect>();
            }
            if (mRect != null)
            {
                mRect.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from + (to - from) * factor;
    }

    public override void SetStartToCurrentValue()
    {
        from = value;
    }

    public override void SetEndToCurrentValue()
    {
        to = value;
    }
}

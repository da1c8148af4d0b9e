// Stand-in for NGUI's TweenColor (NGUI, the UI kit, can't be had): changes the colour of the widget
// on its object from `from` to `to`, driven by UITweener.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;

    public Color value
    {
        get
        {
            if (mWidget == null)
            {
                mWidget = GetComponent<UIWidget>();
            }
            return mWidget != null ? mWidget.color : Color.white;
        }
        set
        {
            if (mWidget == null)
            {
                mWidget = GetComponent<UIWidget>();
            }
            if (mWidget != null)
            {
                mWidget.color = value;
            }
        }
    }

    /// <summary>
    /// Only a UIWidget is coloured here; NGUI's also colours a SpriteRenderer, light or material.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Color.Lerp(from, to, factor);
    }
}

// Stand-in for NGUI's UIProgressBar (NGUI, the UI kit, can't be had): a value from 0 to 1 shown by
// its widgets (foreground, background, thumb). Setting a new value runs onChange. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    public Transform thumb;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue)
            {
                return;
            }
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

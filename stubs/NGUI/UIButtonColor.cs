// Stand-in for NGUI's UIButtonColor (NGUI, the UI kit, can't be had): gives a button's target
// widget (tweenTarget, by default its own object) a tint for each state (normal, hover, pressed,
// disabled). The state follows the hover and press messages; SetState sets it. The tint changes
// the widget's colour and keeps its alpha (so fades still apply). Nothing is drawn.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public GameObject tweenTarget;
    public Color hover = Color.white;
    public Color pressed = new Color(0.8f, 0.8f, 0.8f, 1f);
    protected Color mDisabledColor = Color.grey;

    protected State mState = State.Normal;
    protected Color mDefaultColor = Color.white;
    protected bool mInitDone;
    protected bool mHovered;
    protected UIWidget mWidget;

    public Color defaultColor
    {
        get
        {
            Init();
            return mDefaultColor;
        }
        set
        {
            Init();
            mDefaultColor = value;
            ApplyColor();
        }
    }

    public State state
    {
        get { return mState; }
        set { SetState(value, false); }
    }

    // Finds the target widget and takes its colour as the normal one, the first time it is needed.
    protected virtual void Init()
    {
        if (mInitDone)
        {
            return;
        }
        mInitDone = true;
        if (tweenTarget == null)
        {
            tweenTarget = gameObject;
        }
        mWidget = tweenTarget.GetComponent<UIWidget>();
        if (mWidget != null)
        {
            mDefaultColor = mWidget.color;
        }
    }

    protected virtual bool acceptsInput
    {
        get { return enabled; }
    }

    public virtual void SetState(State state, bool instant)
    {
        Init();
        mState = state;
        ApplyColor();
    }

    protected void ApplyColor()
    {
        if (mWidget == null)
        {
            return;
        }
        Color c = mDefaultColor;
        if (mState == State.Hover)
        {
            c = hover;
        }
        else if (mState == State.Pressed)
        {
            c = pressed;
        }
        else if (mState == State.Disabled)
        {
            c = mDisabledColor;
        }
        c.a = mWidget.color.a;
        mWidget.color = c;
    }

    protected virtual void OnHover(bool isOver)
    {
        mHovered = isOver;
        if (acceptsInput)
        {
            SetState(isOver ? State.Hover : State.Normal, false);
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (acceptsInput)
        {
            SetState(isPressed ? State.Pressed : (mHovered ? State.Hover : State.Normal), false);
        }
    }
}

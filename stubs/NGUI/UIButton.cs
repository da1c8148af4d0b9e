// Stand-in for NGUI's UIButton (NGUI, the UI kit, can't be had): a clickable button. A click (the
// OnClick message, e.g. from UICamera.Notify) runs its onClick EventDelegates while it is
// enabled (isEnabled). Each state shows its own sprite on the target's UISprite (normalSprite,
// hoverSprite, pressedSprite, disabledSprite) besides the tint of UIButtonColor.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] string mNormalSprite = "";
    [SerializeField] string mHoverSprite = "";
    [SerializeField] string mPressedSprite = "";
    [SerializeField] string mDisabledSprite = "";
    bool mIsEnabled = true;
    UISprite mSprite;

    // Off: clicks are ignored and the button shows its disabled state.
    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set
        {
            Init();
            mIsEnabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    protected override bool acceptsInput
    {
        get { return isEnabled; }
    }

    public string normalSprite
    {
        get
        {
            Init();
            return mNormalSprite;
        }
        set
        {
            Init();
            mNormalSprite = value;
            if (mState == State.Normal)
            {
                SetSprite(value);
            }
        }
    }

    public string hoverSprite
    {
        get { return mHoverSprite; }
        set
        {
            mHoverSprite = value;
            if (mState == State.Hover)
            {
                SetSprite(value);
            }
        }
    }

    public string pressedSprite
    {
        get { return mPressedSprite; }
        set
        {
            mPressedSprite = value;
            if (mState == State.Pressed)
            {
                SetSprite(value);
            }
        }
    }

    public string disabledSprite
    {
        get { return mDisabledSprite; }
        set
        {
            mDisabledSprite = value;
            if (mState == State.Disabled)
            {
                SetSprite(value);
            }
        }
    }

    // The normal sprite defaults to the one the target shows at first.
    protected override void Init()
    {
        if (mInitDone)
        {
            return;
        }
        base.Init();
        mSprite = tweenTarget.GetComponent<UISprite>();
        if (mSprite != null && string.IsNullOrEmpty(mNormalSprite))
        {
            mNormalSprite = mSprite.spriteName;
        }
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        switch (state)
        {
            case State.Hover:
                SetSprite(mHoverSprite);
                break;
            case State.Pressed:
                SetSprite(mPressedSprite);
                break;
            case State.Disabled:
                SetSprite(mDisabledSprite);
                break;
            default:
                SetSprite(mNormalSprite);
                break;
        }
    }

    // Shows the sprite of a state; a state without its own sprite shows the normal one.
    void SetSprite(string sprite)
    {
        if (mSprite == null)
        {
            return;
        }
        mSprite.spriteName = string.IsNullOrEmpty(sprite) ? mNormalSprite : sprite;
    }

    protected virtual void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

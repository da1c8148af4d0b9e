// Stand-in for NGUI's UIBasicSprite (NGUI, the UI kit, can't be had): what the sprite widgets
// share: how far they are filled (fillAmount, 0..1) and their mirroring (flip).
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both,
    }

    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected Flip mFlip = Flip.Nothing;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    public Flip flip
    {
        get { return mFlip; }
        set { mFlip = value; }
    }
}

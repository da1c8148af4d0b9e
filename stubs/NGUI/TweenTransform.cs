// Stand-in for NGUI's TweenTransform (NGUI, the UI kit, can't be had): moves its object from the
// place of the `from` transform to that of `to` (position, rotation and scale), driven by
// UITweener. Without `from` it starts where the object was when the tween began (or was reset).
using UnityEngine;

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    bool mHaveStart;
    Vector3 mStartPos;
    Quaternion mStartRot;
    Vector3 mStartScale;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (to == null)
        {
            return;
        }
        Transform t = transform;
        if (from == null && (!mHaveStart || factor <= 0f))
        {
            mHaveStart = true;
            mStartPos = t.position;
            mStartRot = t.rotation;
            mStartScale = t.localScale;
        }
        Vector3 pos = from != null ? from.position : mStartPos;
        Quaternion rot = from != null ? from.rotation : mStartRot;
        Vector3 scale = from != null ? from.localScale : mStartScale;
        t.position = pos * (1f - factor) + to.position * factor;
        t.rotation = Quaternion.Slerp(rot, to.rotation, factor);
        t.localScale = scale * (1f - factor) + to.localScale * factor;
    }
}

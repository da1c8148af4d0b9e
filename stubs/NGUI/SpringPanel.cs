// Stand-in for NGUI's SpringPanel (NGUI, the UI kit, can't be had): eases a panel's object towards a
// target local position over the frames (a spring of the given strength), shifting the panel's
// clipOffset back as it goes (as a scroll view does), then disables itself and runs onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public OnFinished onFinished;

    UIPanel mPanel;

    void Update()
    {
        if (mPanel == null)
        {
            mPanel = GetComponent<UIPanel>();
        }
        Transform t = transform;
        Vector3 before = t.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done)
        {
            after = target;
        }
        t.localPosition = after;
        if (mPanel != null)
        {
            Vector3 moved = after - before;
            Vector2 co = mPanel.clipOffset;
            co.x -= moved.x;
            co.y -= moved.y;
            mPanel.clipOffset = co;
        }
        if (done)
        {
            enabled = false;
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

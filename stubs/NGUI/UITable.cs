// Stand-in for NGUI's UITable (NGUI, the UI kit, can't be had): stacks its active children one under
// another, each as tall as the widgets on it, starting at its own origin. repositionNow asks for it
// at the next frame (it also happens at Start); onReposition runs after each layout.
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();

    public OnReposition onReposition;
    public bool repositionNow = false;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    void Reposition()
    {
        repositionNow = false;
        Transform t = transform;
        float y = 0f;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = new Vector3(child.localPosition.x, y, child.localPosition.z);
            float h = 0f;
            foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
            {
                h = Mathf.Max(h, w.height);
            }
            y -= h;
        }
        if (onReposition != null)
        {
            onReposition();
        }
    }
}

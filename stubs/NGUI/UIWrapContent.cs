// Stand-in for NGUI's UIWrapContent (NGUI, the UI kit, can't be had): keeps a column of items,
// itemSize apart along Y, wrapped around the panel's clip: an item that falls more than half the
// column's length from the clip's centre jumps to the other end (within minIndex..maxIndex, the
// item index being its y / itemSize, when they differ). It wraps when asked (WrapContent) and
// whenever the panel's clip moves. SortAlphabetically orders the items by name and lays them out
// downwards from the top.
using System.Collections.Generic;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;
    public int minIndex = 0;
    public int maxIndex = 0;

    UIPanel mPanel;

    void Start()
    {
        mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        if (mPanel != null)
        {
            mPanel.onClipMove += OnMove;
        }
    }

    void OnMove(UIPanel panel)
    {
        WrapContent();
    }

    public void SortAlphabetically()
    {
        List<Transform> children = new List<Transform>();
        Transform t = transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            children.Add(t.GetChild(i));
        }
        children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < children.Count; ++i)
        {
            children[i].SetSiblingIndex(i);
            Vector3 pos = children[i].localPosition;
            children[i].localPosition = new Vector3(pos.x, -i * itemSize, pos.z);
        }
        WrapContent();
    }

    public void WrapContent()
    {
        UIPanel panel = mPanel != null ? mPanel : NGUITools.FindInParents<UIPanel>(gameObject);
        Transform t = transform;
        if (panel == null || t.childCount == 0 || itemSize <= 0)
        {
            return;
        }
        Vector4 clip = panel.finalClipRegion;
        Vector3 centre = t.InverseTransformPoint(panel.transform.TransformPoint(new Vector3(clip.x, clip.y, 0f)));
        float extents = itemSize * t.childCount * 0.5f;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            Vector3 pos = child.localPosition;
            float distance = pos.y - centre.y;
            float y = pos.y;
            if (distance < -extents)
            {
                y += extents * 2f;
            }
            else if (distance > extents)
            {
                y -= extents * 2f;
            }
            else
            {
                continue;
            }
            int index = Mathf.RoundToInt(y / itemSize);
            if (minIndex == maxIndex || (index >= minIndex && index <= maxIndex))
            {
                child.localPosition = new Vector3(pos.x, y, pos.z);
            }
        }
    }
}

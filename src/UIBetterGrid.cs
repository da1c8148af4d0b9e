/*
 * Lays out this object's children in one column from the top down, one every itemSize units. The
 * order comes from the names, from the current heights, or, in WrapContent, from the order kept
 * since the last sort.
 */
using System.Collections.Generic;
using UnityEngine;

// 直向排列子物件的列表: 依名稱或目前位置排序, 再由上而下每 itemSize 放一個
public class UIBetterGrid : MonoBehaviour
{
    // 每個項目的高度
    public int itemSize = 100;

    private List<Transform> m_Children = new List<Transform>();

    // 依名稱排序並重新排列
    public void SortAlphabetically()
    {
        CollectChildren();
        // Ordinal comparison orders by character code, so "10" sorts before "9".
        m_Children.Sort((Transform a, Transform b) => string.CompareOrdinal(a.name, b.name));
        ResetChildPositions();
    }

    // 依目前位置 (上到下) 排序並重新排列
    public void SortBasedOnScrollMovement()
    {
        CollectChildren();
        // Higher y first, so the child nearest the top keeps the first slot after scrolling.
        m_Children.Sort((Transform a, Transform b) => b.localPosition.y.CompareTo(a.localPosition.y));
        ResetChildPositions();
    }

    // 依排序結果放置顯示中的項目 (隱藏的不佔位置); 新加入的項目接在後面
    public void WrapContent()
    {
        Transform trans = transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            Transform child = trans.GetChild(i);
            // Children already in the list keep their sorted place, and new ones go at the end in
            // sibling order.
            if (!m_Children.Contains(child))
            {
                m_Children.Add(child);
            }
        }
        // Drops entries that were destroyed or moved to another parent.
        m_Children.RemoveAll((Transform t) => t == null || t.parent != trans);
        ResetChildPositions();
    }

    private void CollectChildren()
    {
        m_Children.Clear();
        Transform trans = transform;
        for (int i = 0; i < trans.childCount; ++i)
        {
            m_Children.Add(trans.GetChild(i));
        }
    }

    private void ResetChildPositions()
    {
        int index = 0;
        for (int i = 0; i < m_Children.Count; ++i)
        {
            Transform child = m_Children[i];
            // Inactive children are skipped without using up a slot, so the visible items close up
            // with no gaps.
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            Vector3 pos = child.localPosition;
            pos.x = 0f;
            // With itemSize 100, the third visible child is placed at y = -200.
            pos.y = -index * itemSize;
            child.localPosition = pos;
            ++index;
        }
    }
}

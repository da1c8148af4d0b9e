/*
 * Closes a popup when the left mouse button is pressed outside one widget, unless the press lands
 * on one of the listed skip widgets. Start finds the NGUI camera for this object's layer and
 * caches the rectangles through SetRect. Update turns each press into a world point and tests it
 * against each cached rectangle in its widget's local space. If m_OutsideEvent has subscribers,
 * they are called instead of deactivating the object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class ClickOutsideDeactiveObject : MonoBehaviour
{
    public UIWidget m_InsideRect;
    public List<UIWidget> m_SkipRect = new List<UIWidget>();
    /// <summary>
    /// Holds one rectangle per entry of m_SkipRect, in the same order, because Update reads both
    /// lists with the same index.
    /// </summary>
    private List<Rect> m_Skip = new List<Rect>();
    private Camera m_Cam;
    private Rect m_Rect;

    public event Action m_OutsideEvent;
    void Start()
    {
        m_Cam = NGUITools.FindCameraForLayer(gameObject.layer);
        SetRect();
    }

    public void SetRect()
    {
        GetObjectRect(m_InsideRect, ref m_Rect);
        for (int i = 0; i < m_SkipRect.Count; i++)
        {
            Rect RetRect = new Rect();
            GetObjectRect(m_SkipRect[i], ref RetRect);
            m_Skip.Add(RetRect);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
	    {
            Vector3 MousePos = m_Cam.ScreenToWorldPoint(Input.mousePosition);
            if (m_InsideRect != null)
            {
                for (int i = 0; i < m_SkipRect.Count; i++)
                {
                    Rect SkipRect = m_Skip[i];
                    // A press inside any skip widget ends the check, so nothing is closed.
                    if (SkipRect.Contains(m_SkipRect[i].transform.worldToLocalMatrix.MultiplyPoint3x4(MousePos)))
                        return;
                }

                if (!m_Rect.Contains(m_InsideRect.transform.worldToLocalMatrix.MultiplyPoint3x4(MousePos)))
                {
                    if (m_OutsideEvent == null)
                    {
                        NGUITools.SetActive(gameObject, false);
                    }
                    else
                    {
                        m_OutsideEvent();
                    }
                }
            }
       	}
    }   
}

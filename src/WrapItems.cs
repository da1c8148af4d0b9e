/*
 * Stands in for a long list with a fixed set of child rows spaced m_ItemSize apart, reusing them
 * as the panel's clip moves. On each clip move, WrapItem finds the clip center in this object's
 * space. Any child farther than half the children's total span from it is moved one full span to
 * the other side, and its new data index is reported through OnUpdateItem. m_ItemCount sets how
 * many data indices are valid, and children at other indices are hidden with alpha 0.
 */
using UnityEngine;
using System.Collections.Generic;


public class WrapItems : MonoBehaviour
{
    public delegate void UpdateItem(Transform Item, int DataIndex);
	public UpdateItem OnUpdateItem;

	public UIPanel m_Panel;
	public UIScrollView m_ScrollView;
	public int m_ItemSize;
	public bool m_Horizontal;
	
	private Transform m_Trans;
	private List<Transform> m_Children = new List<Transform>();

	private List<UIWidget> m_ChildrenWidget = new List<UIWidget>();
	private int m_ItemCount;
	
	private bool m_bInitialized;
	private bool m_bUpdateAllItems;
	
	private Vector3 m_OriPanelPos;
	private Vector2 m_OriPanelClipOffset;

	private void Start()
	{
		m_Trans = transform;
		// Forces vertical layout regardless of the value set in the inspector.
		m_Horizontal = false;
		m_Panel.onClipMove = OnMove;
		
		m_OriPanelPos = m_Panel.transform.localPosition;
		m_OriPanelClipOffset = m_Panel.clipOffset;
		
		InitChild();
		
		m_bInitialized = true;
	}

    private void OnMove(UIPanel Panel)
	{
		WrapItem();
	}

	private void InitChild()
	{
		m_Children.Clear();
		m_ChildrenWidget.Clear();
		for(int i = 0; i < m_Trans.childCount; ++i)
		{
			m_Children.Add(m_Trans.GetChild(i));
			m_ChildrenWidget.Add(m_Children[i].gameObject.GetComponent<UIWidget>());
		}
		ResetChildPositions();
	}

	private void ResetChildPositions()
	{
		Vector3 Pos = Vector3.zero;
		for(int i = 0; i < m_Children.Count; ++i)
		{
			if(m_Horizontal)
			{
				Pos.x = i * m_ItemSize;
			}
			else
			{
				Pos.y = -i * m_ItemSize;
			}
			m_Children[i].localPosition = Pos;
		}
	}

	private float GetDistance(Vector3 PosA, Vector3 PosB)
	{
		if(m_Horizontal)
		{
			return PosA.x - PosB.x;
		}
		return PosA.y - PosB.y;
	}

	private int GetDataIndex(Vector3 Pos)
	{
		if(m_Horizontal)
		{
			return Mathf.RoundToInt(Pos.x / (float)m_ItemSize);
		}
		return Mathf.RoundToInt(Pos.y / (float)m_ItemSize);
	}

	private void WrapItem()
	{
		// Calls that come before Start has cached the children are ignored.
		if(m_bInitialized == false)
		{
			return;
		}
		Vector3[] Corners = m_Panel.worldCorners;
		for(int i = 0; i < Corners.Length; ++i)
		{
			Corners[i] = m_Trans.InverseTransformPoint(Corners[i]);
		}
		int DataIndex = -1;
		bool bValid = true;
		// Total span of all children; for example, 5 children of size 40 give 200, so a child
		// farther than 100 from the center wraps.
		float ClipSize = m_Children.Count * m_ItemSize;
		float Distance;
		float HalfSize = ClipSize * 0.5f;
		Transform Child;
		Vector3 Pos;
		Vector3 Origin = Vector3.zero;
		Vector3 MiddlePos = Vector3.Lerp(Corners[0], Corners[2], 0.5f);
		if(m_Horizontal)
		{
			Origin.x = ClipSize;
			MiddlePos.y = 0;
		}
		else
		{
			Origin.y = ClipSize;
			MiddlePos.x = 0;
		}
		for(int i = 0; i < m_Children.Count; ++i)
		{
			Child = m_Children[i];
			Pos = Child.localPosition;
			Distance = GetDistance(Child.localPosition, MiddlePos);
			// Rows sit at negative y, so the index is negated; for example, y = -120 with size 40
			// gives 3.
			DataIndex = -GetDataIndex(Pos);

			if(m_bUpdateAllItems)
			{
				UpdateItemData(Child, DataIndex);
			}
			else if(Distance < -HalfSize || Distance > HalfSize)
			{
				// A child above the center moves down one span, and a child below moves up; for
				// example, y 0 with the center at -150 goes to -200, which is index 5.
				Pos = Distance > HalfSize ? Pos - Origin : Pos + Origin;
				Distance = GetDistance(Pos, MiddlePos);
				DataIndex = -GetDataIndex(Pos);
				// If the target index has no data, the child stays in place and the scroll view is
				// set to keep content within the panel.
				if(DataIndex >= m_ItemCount || DataIndex < 0)
				{
					bValid = false;
				}
				else
				{
					Child.localPosition = Pos;
					UpdateItemData(Child, DataIndex);
				}
			}
			Distance += GetDistance((Vector3)m_Panel.clipOffset, m_Trans.localPosition);

			if(UICamera.IsPressed(Child.gameObject) == false)
			{
				// A child that is being pressed keeps its current alpha.
				m_ChildrenWidget[i].alpha = DataIndex >= 0 && DataIndex < m_ItemCount ? 1 : 0;
			}
		}
		m_bUpdateAllItems = false;
		m_ScrollView.restrictWithinPanel = !bValid;

	}
	
	private void UpdateItemData(Transform Item, int DataIndex)
	{
		if(OnUpdateItem != null)
		{
			OnUpdateItem(Item, DataIndex);
		}
	}

	public void AddItem(bool bWrapItem = true)
	{
		++m_ItemCount;
		// While there are fewer items than children, every child is refreshed on the next wrap,
		// not only the ones that moved.
		m_bUpdateAllItems = m_ItemCount < m_Children.Count ? true : false;
		if(bWrapItem)
		{
			WrapItem();
		}
	}

	public void UpdateAllItems()
	{
		m_bUpdateAllItems = true;
		WrapItem();
	}

	public void RemoveItem()
	{
		if(m_ItemCount > 0)
		{
			--m_ItemCount;
			UpdateAllItems();
		}
	}

	public void Clear()
	{
		// Resets children to their starting positions and the panel to the position and offset
		// cached in Start, then hides every child until items are added.
		m_ItemCount = 0;
		InitChild();
		m_Panel.transform.localPosition = m_OriPanelPos;
		m_Panel.clipOffset = m_OriPanelClipOffset;
		for(int i = 0; i < m_ChildrenWidget.Count; ++i)
		{
			m_ChildrenWidget[i].alpha = 0;
		}
	}
}

/*
 * Scrolls a long list with a small pool of reused row objects. objectLocations holds one local
 * position per item, placed fixedHeight apart going down, and resizeBasePanel sizes the grid to
 * fit them. barMoved maps the scrollbar value to a window of positions, moves pooled rows onto the
 * items in it, and asks dataCenter.repaintAsk to fill each one, hiding any spare rows. barMoved
 * does nothing until dataCenter is set.
 */
using UnityEngine;
using System.Collections;

public class ScrolledPanel : MonoBehaviour
{
	void Start ()
	{
		// The pool holds visibleUNIT + 4 rows, which is 11 for the default of 7.
		displayer = new GameObject[visibleUNIT + 4];
		for (int i = 0 ; i < displayer.Length; ++i) {
			GameObject go = Instantiate (subUnitPrefab) as GameObject;
			go.transform.parent = m_Panel.transform;
			go.transform.localScale = baseScale;
			go.transform.localPosition = Vector3.zero;
			displayer [i] = go;
		}
		myScrollBar.value = 0;
		m_ScrollView = m_Panel.GetComponent<UIScrollView> ();
		UIEventListener.Get (myScrollBar.foregroundWidget.gameObject).onPress += OnScrollBarPress;
		UIEventListener.Get (myScrollBar.backgroundWidget.gameObject).onPress += OnScrollBarPress;
		if (m_OnActive != null) {
			m_OnActive ();
		}
		
	}

	void OnDestroy ()
	{
		if (myScrollBar == null) {
			return;
		}
		if (myScrollBar.foregroundWidget != null && myScrollBar.foregroundWidget.gameObject != null) {
			UIEventListener.Get (myScrollBar.foregroundWidget.gameObject).onPress -= OnScrollBarPress;
		}
		if (myScrollBar.backgroundWidget != null && myScrollBar.backgroundWidget.gameObject != null) {
			UIEventListener.Get (myScrollBar.backgroundWidget.gameObject).onPress -= OnScrollBarPress;
		}
	}
	

	public void clear ()
	{
		objectLocations.Clear ();
		myScrollBar.value = 0;
		resizeBasePanel ();
		resetTick ();
	}
	void resetTick ()
	{}

	ArrayList objectLocations = new ArrayList ();

	Vector3 MyUIGridPos;
	public int fixedHeight = 30;
	public int visibleUNIT = 7;
	private float currentPosition;
	private float vdelta;
	private float uplimit;
	private float downlimit;
	private float backPanelPosition;
	public GameObject[] displayer;
	private Vector3 baseScale = Vector3.one;
	void resizeBasePanel ()
	{
		MyUIGridPos = myuiGrid.transform.localPosition;
		// Integer math centers the grid on the list; for example, 10 items of height 30 give -150
		// + 15 = -135.
		MyUIGridPos.y = -1 * objectLocations.Count * fixedHeight / 2 + fixedHeight / 2;
		myuiGrid.transform.localPosition = MyUIGridPos;
		myuiGrid.GetComponent<UIWidget> ().SetDimensions ((int)m_Panel.GetComponent<UIPanel> ().width, objectLocations.Count * fixedHeight);

		// Scrollable distance; for example, 10 items, 7 visible and height 30 give 90. It is
		// negative when there are fewer items than visible slots.
		vdelta = objectLocations.Count * fixedHeight - visibleUNIT * fixedHeight;
		barMoved ();
	}
	public void barMoved ()
	{
		if (dataCenter == null || displayer == null) {
			return;
		}

		// With vdelta 90 and a scrollbar value of 0.5, currentPosition is -45, uplimit is 15 and
		// downlimit is -285, so items 0 to 9 (y from 0 to -270) are drawn.
		currentPosition = -vdelta * myScrollBar.value;
		uplimit = currentPosition + fixedHeight * 2;
		downlimit = currentPosition - fixedHeight * (visibleUNIT + 1);
		int d = 0;
		for (int i = 0; i < objectLocations.Count; ++i) {
			if (((Vector3)objectLocations [i]).y <= uplimit) {
				if (((Vector3)objectLocations [i]).y >= downlimit) {
					// Items beyond the pool size are skipped and stay undrawn.
					if (d >= displayer.Length) {
						continue;
					}
					displayer [d].transform.localPosition = (Vector3)objectLocations [i];
					dataCenter.repaintAsk (i, displayer [d]);
					displayer [d].SetActive (true);
					++d;
				}
			}
		}
		if (d < displayer.Length) {
			for (int i = d; i < displayer.Length; ++i) {
				displayer [i].SetActive (false);
			}
		}
	}

	public void removeUnit ()
	{
		// Drops only the last position; the list must not be empty.
		objectLocations.RemoveAt (objectLocations.Count - 1);
		resizeBasePanel ();
		resetTick ();
	}

	public void addAUnit ()
	{
		Vector3 position = subUnitPrefab.transform.localPosition;
		position.y = -fixedHeight * objectLocations.Count;
		objectLocations.Add (position);
		resizeBasePanel ();
		resetTick ();
	}

	/// <summary>
	/// Adds a position without resizing or redrawing, so resize must be called after a batch.
	/// </summary>
	public void addAUnitDataOnly ()
	{
		Vector3 position = subUnitPrefab.transform.localPosition;
		position.y = -fixedHeight * objectLocations.Count;
		objectLocations.Add (position);
	}
	
	public void resize ()
	{
		resizeBasePanel ();
		resetTick ();
	}

	private bool bScrollBarPress = false;
	public UIScrollBar myScrollBar;
	public UIPanel m_Panel;
	[HideInInspector]
	public UIScrollView m_ScrollView;
	public GameObject myuiGrid;

    public GameObject subUnitPrefab;
	public ScrolledPanelDataCenter dataCenter;

	private void OnScrollBarPress (GameObject Sender, bool bPress)
	{
		bScrollBarPress = bPress;
	}

	public bool IsScroll ()
	{
		// && binds first, so this is true while the scroll view is dragged or the scrollbar is
		// held.
		if (m_ScrollView && m_ScrollView.isDragging || bScrollBarPress) {
			return true;
		}
		return false;
	}

	public void UpdateScrollView ()
	{
		if(m_ScrollView)
		{
			m_ScrollView.UpdatePosition();
		}
	}
	public delegate void OnActive ();
	public OnActive m_OnActive;
}

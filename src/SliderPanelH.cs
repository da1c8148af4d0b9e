/*
 * Horizontal form of the pooled list: rows advance along x, and UpdateItem places pool objects
 * only on rows inside a window around the slider value, letting m_DataCenter.repaintAsk fill them.
 * Unlike the vertical list, UpdateItem does nothing until Start has built the pool, and the
 * up/down buttons scroll the UIScrollView directly. The slider, its thumb and collider, and both
 * buttons are hidden when every row fits.
 */
using UnityEngine;
using System.Collections;

public class SliderPanelH : MonoBehaviour
{
    public delegate void OnInitialized();
    public OnInitialized m_OnInitialized;
    #region 成員函數
    public ScrolledPanelDataCenter m_DataCenter;
    public UIPanel m_Panel;
    public UISlider m_SliderBar;
    public UIScrollView m_ScrollView;
    public UIButton m_UpBtn;
    public UIButton m_DownBtn;

    void Start()
    {
        m_Items = new GameObject[m_ItemPerPage + 4];
        for (int i = 0; i < m_Items.Length; i++)
        {
            GameObject item = Instantiate(m_ItemPrefab) as GameObject;
            item.transform.parent = m_Container.transform;
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = m_ItemPrefab.transform.localScale;
            m_Items[i] = item;
        }
        m_SliderBar.value = 0;
        m_HalfItemWidth = m_ItemSize / 2;
        // Assigned with =, which replaces any other onPress handler on the slider parts.
        UIEventListener.Get(m_SliderBar.backgroundWidget.gameObject).onPress = OnSliderbarPress;
        if (m_SliderBar.thumb != null)
        {
            UIEventListener.Get(m_SliderBar.thumb.gameObject).onPress = OnSliderbarPress;
        }

        if (m_UpBtn != null)
        {
            UIEventListener.Get(m_UpBtn.gameObject).onClick = OnUpDownBtnClick;
        }
        if (m_DownBtn != null)
        {
            UIEventListener.Get(m_DownBtn.gameObject).onClick = OnUpDownBtnClick;
        }

        // May be null. UpdateItem checks it before toggling.
        m_SliderColider = m_SliderBar.GetComponent<BoxCollider>();

        if (m_OnInitialized != null) m_OnInitialized();
    }

    public void ResizeContainer()
    {
        //Resize container from item pos        
        m_ContainerWidth = m_ItemPos.Count * m_ItemSize;
        m_HalfContainerWidth = m_ContainerWidth / 2;

        Vector3 p = m_Container.transform.localPosition;
        // With m_ItemSize 60 and 10 rows, the width is 600, the container x is 300 + 30 = 330, and
        // m_Delta is 420.
        p.x = m_HalfContainerWidth + m_ItemSize / 2;
        m_Container.transform.localPosition = p;
        m_Container.SetDimensions(m_ContainerWidth, Mathf.RoundToInt(m_Panel.height));

        //Calculate max and min of scroll bar
        m_Delta = m_ContainerWidth - (m_ItemPerPage * m_ItemSize);
        UpdateItem();
        m_ScrollView.UpdatePosition();
    }

    /// <summary>
    /// 依照列表捲動位置, 更新真正顯示的物件
    /// </summary>
    public void UpdateItem()
    {
        // Rows added before Start are stored but not drawn until a later ResizeContainer or
        // UpdateItem.
        if (m_DataCenter == null || m_Items == null || m_Items.Length == 0)
            return;

        // Here the position grows with the value. At value 0.5 of 420, m_CurrentPos is 210, so
        // rows with x from 90 to 510 fall in the window, which is rows 2 to 8.
        m_CurrentPos = m_Delta * m_SliderBar.value;
        m_Max = m_CurrentPos + m_ItemSize * (m_ItemPerPage + 2);
        // The window is m_ItemPerPage + 4 rows wide, so up to m_ItemPerPage + 5 rows can qualify,
        // one more than the pool. At m_CurrentPos 120, rows 0 to 7 qualify.
        m_Min = m_CurrentPos - m_ItemSize * 2;

        int index = 0;
        // Strictly greater, so exactly m_ItemPerPage rows counts as fitting and hides the
        // controls.
        bool isItemGreaterThenPerPage = (m_ItemPos.Count > m_ItemPerPage) ? true : false;
        Vector3 ItemTempPos = Vector3.zero;
        for (int i = 0; i < m_ItemPos.Count; ++i)
        {
            ItemTempPos = ((Vector3)m_ItemPos[i]);
            if (ItemTempPos.x <= m_Max && ItemTempPos.x >= m_Min)
            {
                // In the 10-row example, row 0 lands at x -270 and row 9 at 270.
                ItemTempPos.x = ItemTempPos.x - m_HalfContainerWidth + m_HalfItemWidth;
                m_Items[index].transform.localPosition = ItemTempPos;
                m_DataCenter.repaintAsk(i, m_Items[index]);
                NGUITools.SetActive(m_Items[index], true);

                if (m_Items[index].GetComponent<UIDragScrollView>() != null)
                    m_Items[index].GetComponent<UIDragScrollView>().enabled = isItemGreaterThenPerPage;

                ++index;

                // 超出時避免停止反繪, 但保留不能超出處理物件包含在內
                if (index >= m_Items.Length)
                    index = m_Items.Length - 1;
            }
        }

        for (int i = index; i < m_Items.Length; ++i)
            NGUITools.SetActive(m_Items[i], false);

        // Always keeps the slider object shown even when rows fit, but the thumb, collider and
        // buttons still follow the row count.
        if (m_ScrollView.showScrollBars == UIScrollView.ShowCondition.Always)
            NGUITools.SetActive(m_SliderBar.gameObject, true);
        else
            NGUITools.SetActive(m_SliderBar.gameObject, isItemGreaterThenPerPage);

        if (m_SliderColider != null)
            m_SliderColider.enabled = isItemGreaterThenPerPage;

        if (m_SliderBar.thumb != null)
            NGUITools.SetActive(m_SliderBar.thumb.gameObject, isItemGreaterThenPerPage);

        if (m_UpBtn != null)
            NGUITools.SetActive(m_UpBtn.gameObject, isItemGreaterThenPerPage);

        if (m_DownBtn != null)
            NGUITools.SetActive(m_DownBtn.gameObject, isItemGreaterThenPerPage);
    }

    public void AddItem(bool bResize = true)
    {
        Vector3 NewItemPos = m_ItemPrefab.transform.localPosition;
        // Row n sits at x = n * m_ItemSize, and y and z come from the prefab.
        NewItemPos.x = m_ItemSize * m_ItemPos.Count;
        m_ItemPos.Add(NewItemPos);

        if (bResize)
        {
            ResizeContainer();
        }
    }

    public void RemoveItem()
    {
        m_ItemPos.RemoveAt(m_ItemPos.Count - 1);
        ResizeContainer();
    }

    public void ClearItem()
    {
        m_ItemPos.Clear();
        m_SliderBar.value = 0;
        ResizeContainer();
    }

    /// <summary>
    /// 因為UI有部件遮住無feedback物件, 所以不可以使用UI方式判斷按壓
    /// </summary>
    private void OnSliderbarPress(GameObject Sender, bool bPress)
    {
        m_bSliderPress = bPress;
    }

    public bool IsScroll()
    {
        if ((m_ScrollView && m_ScrollView.isDragging) || m_bSliderPress)
            return true;
        return false;
    }

    public void MoveToBottomPos()
    {
        if (m_ScrollView)
        {
            m_SliderBar.value = 1f;
            m_ScrollView.UpdatePosition();
        }
    }

    public void OnUpDownBtnClick(GameObject Sender)
    {
        // Uses the same page fraction as the vertical list (3 of 10 rows gives 0.3), but passes it
        // to UIScrollView.Scroll as a wheel amount. The up button gives a positive amount, and any
        // other sender does nothing.
        float step = (float)m_ItemPerPage / (float)m_ItemPos.Count;
        if (Sender.Equals(m_UpBtn.gameObject))
        {
            m_ScrollView.Scroll(step);
        }
        else if (Sender.Equals(m_DownBtn.gameObject))
        {
            m_ScrollView.Scroll(-step);
        }
    }
    #endregion

    private float m_Max, m_Min;
    /// <summary>
    /// Scroll range in pixels, negative when every row fits.
    /// </summary>
    private float m_Delta;
    private float m_CurrentPos;
    private float m_HalfItemWidth;
    private float m_HalfContainerWidth;
    private BoxCollider m_SliderColider;

    private int m_ContainerWidth;
    private bool m_bSliderPress;

    #region 成員變數
    public int m_ItemSize = 60;   // 高度
    public int m_ItemPerPage = 3; // 顯示數量

    ArrayList m_ItemPos = new ArrayList();
    GameObject[] m_Items;

    public UIWidget m_Container;
    public GameObject m_ItemPrefab;
    #endregion
}

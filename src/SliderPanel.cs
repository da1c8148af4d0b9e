/*
 * Shows a vertical list of any length with a fixed pool of m_ItemPerPage + 4 item objects. Each
 * logical row is only a y position in m_ItemPos. UpdateItem maps the slider value to a visible
 * window, places pooled objects on the rows inside it, asks m_DataCenter.repaintAsk(row, object)
 * to fill them, and hides the rest. AddItem, RemoveItem and ClearItem edit m_ItemPos and call
 * ResizeContainer, which resizes the container, recomputes the scroll range and redraws.
 */
using UnityEngine;
using System.Collections;

public class SliderPanel : MonoBehaviour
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
        // Set when UpdateItem has already run Start itself, so Unity's own Start call does not
        // build a second pool.
        if (m_bSkipStart)
            return;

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
        m_HalfItemHeight = m_ItemSize / 2;

        if (m_SliderBar.thumb != null)
        {
            UIButton thumbBtn = m_SliderBar.thumb.GetComponent<UIButton>();
            if (thumbBtn != null)
                thumbBtn.defaultColor = Color.white;
        }
        // Added with += and removed again in OnDestroy. The up/down buttons instead replace any
        // onClick handler with =.
        UIEventListener.Get(m_SliderBar.backgroundWidget.gameObject).onPress += OnSliderbarPress;
        if (m_SliderBar.thumb != null)
            UIEventListener.Get(m_SliderBar.thumb.gameObject).onPress += OnSliderbarPress;

        if (m_UpBtn != null)
        {
            UIEventListener.Get(m_UpBtn.gameObject).onClick = OnUpDownBtnClick;
        }
        if (m_DownBtn != null)
        {
            UIEventListener.Get(m_DownBtn.gameObject).onClick = OnUpDownBtnClick;
        }

        // Fires after the pool exists, so a listener can add rows right away.
        if (m_OnInitialized != null) m_OnInitialized();
    }


    void OnDestroy()
    {
        if(m_SliderBar != null)
        {
            if (m_SliderBar.backgroundWidget && m_SliderBar.backgroundWidget.gameObject != null)
                UIEventListener.Get(m_SliderBar.backgroundWidget.gameObject).onPress -= OnSliderbarPress;

            if (m_SliderBar.thumb && m_SliderBar.thumb.gameObject != null)
                UIEventListener.Get(m_SliderBar.thumb.gameObject).onPress -= OnSliderbarPress;
        }
    }

    /// <summary>
    /// 以當前列表長度調整容器, 限制滾輪長度
    /// </summary>
    public void ResizeContainer()
    {
        //Resize container from item pos
        Vector3 p = m_Container.transform.localPosition;
        // With m_ItemSize 60 and 10 rows, the container sits at y = -300 + 30 = -270 with height
        // 600, and m_Delta = 600 - 180 = 420 pixels of travel.
        p.y = -1 * m_ItemPos.Count * m_ItemSize / 2 + m_ItemSize / 2;
        m_Container.transform.localPosition = p;

        m_ContainerHeight = m_ItemPos.Count * m_ItemSize;
        m_HalfContainerHeight = m_ContainerHeight / 2;
        m_Container.SetDimensions(Mathf.RoundToInt(m_Panel.width), m_ContainerHeight);

        //Calculate max and min of scroll bar
        m_Delta = (m_ItemPos.Count * m_ItemSize) - (m_ItemPerPage * m_ItemSize);
        UpdateItem();

        //Move scrollview to top and update position
        if (m_ItemPos.Count <= m_ItemPerPage)
        {
            m_ScrollView.ResetPosition();
        }
        else
        {
            m_ScrollView.UpdatePosition();
        }
    }

    /// <summary>
    /// 依照列表捲動位置, 更新真正顯示的物件
    /// </summary>
    public void UpdateItem()
    {
        if (m_DataCenter == null)
            return;

        // If rows are added before Unity calls Start, the pool is built here. m_bSkipStart is set
        // only after the call, so that call runs in full.
        if (m_Items == null || m_Items.Length == 0)
        {
            Start();
            m_bSkipStart = true;
        }

        // Value 0 is the top and 1 the last page. With m_Delta 420 and value 0.5, m_CurrentPos is
        // -210, so rows with y from -450 up to -90 are drawn, which is rows 2 to 7.
        m_CurrentPos = -m_Delta * m_SliderBar.value;
        m_Max = m_CurrentPos + m_ItemSize * 2;
        // The window spans m_ItemPerPage + 3 rows and rows sit at multiples of m_ItemSize, so at
        // most m_ItemPerPage + 4 rows fall inside, which is the pool size.
        m_Min = m_CurrentPos - m_ItemSize * (m_ItemPerPage + 1);

        int index = 0;
        // Uses >=, so exactly m_ItemPerPage rows still shows the slider and allows dragging.
        bool isItemGreaterThenPerPage = (m_ItemPos.Count >= m_ItemPerPage) ? true : false;

        Vector3 ItemTempPos = Vector3.zero;
        for (int i = 0; i < m_ItemPos.Count; ++i)
        {
            ItemTempPos = ((Vector3)m_ItemPos[i]);
            if (ItemTempPos.y <= m_Max && ItemTempPos.y >= m_Min)
            {
                // Moves from row space into the container's centred space: in the 10-row example,
                // row 0 lands at y 270 and row 9 at -270.
                ItemTempPos.y = ItemTempPos.y + m_HalfContainerHeight - m_HalfItemHeight;
                m_Items[index].transform.localPosition = ItemTempPos;
                m_DataCenter.repaintAsk(i, m_Items[index]);
                NGUITools.SetActive(m_Items[index], true);

                if (m_Items[index].GetComponent<UIDragScrollView>() != null)
                    m_Items[index].GetComponent<UIDragScrollView>().enabled = isItemGreaterThenPerPage;

                ++index;
            }
        }

        for (int i = index; i < m_Items.Length; ++i)
        {
            NGUITools.SetActive(m_Items[i], false);
        }

        NGUITools.SetActive(m_SliderBar.gameObject, isItemGreaterThenPerPage);
    }

    public void AddItem(bool bResize = true)
    {
        Vector3 NewItemPos = m_ItemPrefab.transform.localPosition;
        NewItemPos.x = m_ItemPrefab.transform.localPosition.x;
        // Row n sits at y = -n * m_ItemSize. Passing bResize false lets a caller add many rows and
        // call ResizeContainer once.
        NewItemPos.y = -m_ItemSize * m_ItemPos.Count;
        m_ItemPos.Add(NewItemPos);

        if (bResize)
        {
            ResizeContainer();
        }
    }

    public void RemoveItem()
    {
        // With no rows, RemoveAt throws ArgumentOutOfRangeException.
        m_ItemPos.RemoveAt(m_ItemPos.Count - 1);
        ResizeContainer();
    }

    public void ClearItem()
    {
        m_ItemPos.Clear();
        // The value is reset before the redraw so the empty list starts from the top.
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
        // Counts as scrolling while the scroll view is being dragged or the slider is held down.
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

    public void MoveToUpPos()
    {
        if (m_ScrollView)
        {
            m_SliderBar.value = 0f;
            m_ScrollView.UpdatePosition();
        }
    }

    public void OnUpDownBtnClick(GameObject Sender)
    {
        // Any sender other than the up button scrolls down.
        OnMoveUpDownStep(Sender.Equals(m_UpBtn.gameObject) ? true : false);
    }

    public void OnMoveUpDownStep(bool bUp)
    {
        // 若要按鈕捲動期望為一個item, 就將Item數設為期望的item數
        float step = (float)m_ItemPerPage / (float)m_ItemPos.Count;

        if (bUp)
            m_SliderBar.value = Mathf.Clamp(m_SliderBar.value - step, 0, 1);
        else
            m_SliderBar.value = Mathf.Clamp(m_SliderBar.value + step, 0, 1);
    }
    #endregion

    private float m_Max, m_Min;
    /// <summary>
    /// Total row height minus one page. This is negative when all rows fit.
    /// </summary>
    private float m_Delta;  // Range
    private float m_CurrentPos;
    private float m_HalfItemHeight;
    private float m_HalfContainerHeight;

    private int m_ContainerHeight;
    private bool m_bSliderPress;
    private bool m_bSkipStart;

    #region 成員變數
    public int m_ItemSize = 60;   // 高度
    public int m_ItemPerPage = 3; // 顯示數量

    /// <summary>
    /// Boxed Vector3 positions, one per logical row, so its Count is the row count.
    /// </summary>
    ArrayList m_ItemPos = new ArrayList();
    GameObject[] m_Items;

    public UIWidget m_Container;
    public GameObject m_ItemPrefab;
    #endregion
}

using UnityEngine;

// 捲動列表 (ScrolledPanel, SliderPanel, SliderPanelH) 的資料來源: 第 Index 筆資料畫到顯示物件 Sender 上
public interface ScrolledPanelDataCenter
{
    /// <summary>
    /// Sender comes from a reused pool, so each call must redraw it fully.
    /// </summary>
    void repaintAsk(int Index, GameObject Sender);
}

/*
 * Places a fixed-width scrollbar thumb along a track according to the bar's value.
 */
using UnityEngine;

// 機台選擇的捲軸: 拉桿 (foreground) 固定 fixedBarSize 寬, 依 value 在 totalLength 長的軌道上左右移動
public class SpeUIScrollBar : UIScrollBar
{
    public int fixedBarSize = 200;
    public int totalLength = 900;

    private float m_fLastValue = -1f;

    void LateUpdate()
    {
        if (foregroundWidget == null || value == m_fLastValue)
            return;
        m_fLastValue = value;

        foregroundWidget.width = fixedBarSize;
        Vector3 pos = foregroundWidget.transform.localPosition;
        // Defaults of 900 and 200 give value 0 → -350, value 0.5 → 0, value 1 → 350, so the
        // thumb's edges stay inside the track.
        pos.x = -totalLength / 2f + fixedBarSize / 2f + (totalLength - fixedBarSize) * value;
        foregroundWidget.transform.localPosition = pos;
    }
}

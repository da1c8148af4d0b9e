/*
 * Gives a widget's rectangle in its local space, placed so its pivot sits at the origin; offset
 * (0.5, 0.5) on 100x40 gives x -50, y -20.
 */
using UnityEngine;

public partial class ClickOutsideDeactiveObject
{
    // 物件在自身座標的矩形 (依 pivot 與寬高); 無物件時為空矩形
    private void GetObjectRect(UIWidget Widget, ref Rect RetRect)
    {
        if (Widget == null)
        {
            RetRect = new Rect();
            return;
        }
        Vector2 Offset = Widget.pivotOffset;
        RetRect = new Rect(-Offset.x * Widget.width, -Offset.y * Widget.height, Widget.width, Widget.height);
    }
}

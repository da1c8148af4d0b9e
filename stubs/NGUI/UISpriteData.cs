// Stand-in for NGUI's UISpriteData (NGUI, the UI kit, can't be had): one sprite of an atlas,
// its name and its size in pixels.
using System;

/// <summary>
/// No position, border or padding, unlike NGUI's.
/// </summary>
[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int width = 0;
    public int height = 0;
}

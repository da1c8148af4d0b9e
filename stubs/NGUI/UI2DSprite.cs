// Stand-in for NGUI's UI2DSprite (NGUI, the UI kit, can't be had): a widget showing a Unity
// Sprite (sprite2D); nextSprite swaps the sprite it shows. Nothing is drawn.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
    [SerializeField] Sprite mSprite;

    public Sprite sprite2D
    {
        get { return mSprite; }
        set { mSprite = value; }
    }

    public Sprite nextSprite
    {
        get { return mSprite; }
        set { mSprite = value; }
    }
}

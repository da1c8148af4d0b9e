// Stand-in for NGUI's UISprite (NGUI, the UI kit, can't be had): a widget showing one named
// sprite of an atlas. It keeps the atlas and the sprite name (what the tests read), and
// MakePixelPerfect gives it the size that the atlas records for that sprite. Nothing is drawn.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = "";
    [SerializeField] Texture mTexture;
    [SerializeField] Sprite mSprite2D;
    public bool autoResizeBoxCollider = false;

    protected virtual void Awake()
    {
    }

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? ""; }
    }

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public Sprite sprite2D
    {
        get { return mSprite2D; }
        set { mSprite2D = value; }
    }

    // The atlas's record of the current sprite, or null when the atlas does not hold it.
    public UISpriteData GetAtlasSprite()
    {
        return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
    }

    /// <summary>
    /// Size only: NGUI's also adds the sprite's padding and scales by pixelSize.
    /// </summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sd = GetAtlasSprite();
        if (sd != null && sd.width > 0 && sd.height > 0)
        {
            width = sd.width;
            height = sd.height;
        }
    }
}

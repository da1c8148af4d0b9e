// Stand-in for NGUI's UITexture (NGUI, the UI kit, can't be had): a widget showing a whole
// texture (mainTexture) through a UV window (uvRect) with a shader. MakePixelPerfect gives it the
// texture's size. Nothing is drawn.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    [SerializeField] Shader mShader;
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public Shader shader
    {
        get { return mShader; }
        set { mShader = value; }
    }

    public Rect uvRect
    {
        get { return mRect; }
        set { mRect = value; }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture != null && mTexture.width > 0 && mTexture.height > 0)
        {
            width = Mathf.RoundToInt(mTexture.width * mRect.width);
            height = Mathf.RoundToInt(mTexture.height * mRect.height);
        }
    }
}

// Stand-in for NGUI's UICursor (NGUI, the UI kit, can't be had): a sprite that follows the pointer.
// Each frame it moves its object to the pointer (Input.mousePosition, taken from the screen's
// centre); Set shows a sprite of an atlas on it, Clear shows its first sprite again.
using UnityEngine;

public class UICursor : MonoBehaviour
{
    public static UICursor instance;

    UISprite mSprite;
    UIAtlas mAtlas;
    string mSpriteName;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void Start()
    {
        mSprite = GetComponentInChildren<UISprite>();
        if (mSprite != null)
        {
            mAtlas = mSprite.atlas;
            mSpriteName = mSprite.spriteName;
        }
    }

    void Update()
    {
        Vector3 pos = Input.mousePosition;
        // This is always screen pixels from the centre; NGUI's maps the pointer through its UI
        // camera when it has one.
        transform.localPosition = new Vector3(pos.x - Screen.width * 0.5f, pos.y - Screen.height * 0.5f, 0f);
    }

    public static void Set(UIAtlas atlas, string sprite)
    {
        if (instance != null && instance.mSprite != null)
        {
            instance.mSprite.atlas = atlas;
            instance.mSprite.spriteName = sprite;
            instance.mSprite.MakePixelPerfect();
        }
    }

    public static void Clear()
    {
        if (instance != null && instance.mSprite != null)
        {
            Set(instance.mAtlas, instance.mSpriteName);
        }
    }
}

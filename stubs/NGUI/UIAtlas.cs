// Stand-in for NGUI's UIAtlas (NGUI, the UI kit, can't be had): a named set of sprites, each
// recorded as a UISpriteData (name and size). The images themselves are not kept.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

    public List<UISpriteData> spriteList
    {
        get { return mSprites; }
        set { mSprites = value ?? new List<UISpriteData>(); }
    }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }
        for (int i = 0; i < mSprites.Count; ++i)
        {
            if (mSprites[i] != null && mSprites[i].name == name)
            {
                return mSprites[i];
            }
        }
        return null;
    }

    public BetterList<string> GetListOfSprites()
    {
        BetterList<string> list = new BetterList<string>();
        for (int i = 0; i < mSprites.Count; ++i)
        {
            if (mSprites[i] != null && !string.IsNullOrEmpty(mSprites[i].name))
            {
                list.Add(mSprites[i].name);
            }
        }
        return list;
    }
}

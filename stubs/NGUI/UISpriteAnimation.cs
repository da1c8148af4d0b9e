// Stand-in for NGUI's UISpriteAnimation (NGUI, the UI kit, can't be had): a flip-book on the
// UISprite of its object. The frames are the sprites of the sprite's atlas whose names start with
// namePrefix, in name order; each frame (Update, by Time.deltaTime) it shows the next one
// framesPerSecond times a second. At the last frame it starts over (loop) or stops (isPlaying
// false). ResetToBeginning shows the first frame and plays again.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;
    public bool loop = true;

    [SerializeField] string mPrefix = "";
    UISprite mSprite;
    List<string> mFrames = new List<string>();
    float mDelta;
    int mIndex;
    bool mActive = true;

    public string namePrefix
    {
        get { return mPrefix; }
        set
        {
            if (mPrefix != value)
            {
                mPrefix = value ?? "";
                RebuildSpriteList();
            }
        }
    }

    public bool isPlaying
    {
        get { return mActive; }
    }

    void Start()
    {
        RebuildSpriteList();
    }

    void Update()
    {
        if (!mActive || mFrames.Count < 2 || framesPerSecond <= 0)
        {
            return;
        }
        mDelta += Time.deltaTime;
        float rate = 1f / framesPerSecond;
        while (mActive && mDelta >= rate)
        {
            mDelta -= rate;
            if (++mIndex >= mFrames.Count)
            {
                mIndex = 0;
                mActive = loop;
            }
            if (mActive)
            {
                mSprite.spriteName = mFrames[mIndex];
            }
        }
    }

    void RebuildSpriteList()
    {
        if (mSprite == null)
        {
            mSprite = GetComponent<UISprite>();
        }
        mFrames.Clear();
        if (mSprite == null || mSprite.atlas == null)
        {
            return;
        }
        foreach (UISpriteData sd in mSprite.atlas.spriteList)
        {
            if (sd != null && sd.name.StartsWith(mPrefix))
            {
                mFrames.Add(sd.name);
            }
        }
        mFrames.Sort(string.CompareOrdinal);
    }

    public void ResetToBeginning()
    {
        mActive = true;
        mIndex = 0;
        mDelta = 0f;
        RebuildSpriteList();
        if (mSprite != null && mFrames.Count > 0)
        {
            mSprite.spriteName = mFrames[0];
        }
    }
}

/*
 * Steps a UISprite through frames named prefix plus index, from nStartIndex to nEndIndex, at mFPS
 * frames per second. PlayAni, or setting bPlayOnce, enables the component. LateUpdate then arms
 * the run and loads the repeat count. Update advances the frames and counts down one pass each
 * time it wraps. Play stops when the passes run out, when bStopPlay is set, or at nStopAt when
 * bStopAtOnce is set. The prefix comes from the sprite's current name up to its first underscore.
 */
namespace Game32 
{
using UnityEngine;

public class GSpriteAniCtrl : MonoBehaviour
{
	/// <summary>
	/// Animation framerate, in frames per second.
	/// </summary>

	public int mFPS = 30;

	public bool _bPlayOnce = false;

	public bool bIsSetPrefix = false;

	public bool bAlwaysPlay = false;

	public bool bStopPlay = false;

	public UIAtlas NextAtlas;
	public string NextSprite;
	public bool bNeedChange = false;
	public bool bReversOnce = false;
	public bool bStopAtOnce = false;
	public int nStartIndex = 1;
	public int nEndIndex = 12;
	public int nPlayTimes = 1;
	public int nStopAt = 0;
	private int _nPlayTimes = 1;
	private UISprite mSprite;
	private float mDelta;
	private int mIndex;
	public bool mActive = false;

	public string mPrefix = string.Empty;
	/// <summary>
	/// True when no run is active and neither bPlayOnce nor bStopAtOnce is still pending.
	/// </summary>
	public bool bIsPlayEnd { get { return !mActive && !bPlayOnce && !bStopAtOnce; } }

	public bool bPlayOnce {
		get { return _bPlayOnce; }
		set {
			this._bPlayOnce = value;
			if (this._bPlayOnce) {
				enabled = true;
			}
		}
	}

	/// <summary>
	/// Start the ball rolling.
	/// </summary>

	void Start ()
	{
		RebuildSpriteList ();
		if (!bAlwaysPlay) {
			// The component stays disabled until a play request arrives, unless bAlwaysPlay is
			// set.
			enabled = false;
		}
	}

	/// <summary>
	/// Advance the animation.
	/// </summary>

	void Update ()
	{
		if ((mActive) && mSprite != null && Application.isPlaying && (mFPS > 0)) {
			mDelta += Time.deltaTime;
			float rate = 1f / mFPS;
			if (rate < mDelta) {
				mDelta = (rate > 0f) ? mDelta - rate : 0f;
				// Going past nEndIndex wraps to nStartIndex and ends one pass. For example, with
				// frames 1 to 12 and nPlayTimes 2, the second wrap brings the count to 0 and stops
				// play, unless bAlwaysPlay is set.
				if (++mIndex > nEndIndex) {
					mIndex = nStartIndex;
					_nPlayTimes--;

					if (bStopPlay ||
					    !bAlwaysPlay && _nPlayTimes <= 0 ||
					    bStopAtOnce && mIndex == nStopAt) {
						bStopPlay = false;
						bStopAtOnce = false;
						// When a change is queued, the sprite switches to NextAtlas and NextSprite
						// at the end of the run, and the repeat count is refilled for the next
						// run.
						if (bNeedChange &&
						    NextSprite != null &&
						    NextAtlas != null) {
							
							_nPlayTimes = nPlayTimes;
							mSprite.atlas = NextAtlas;
							mSprite.spriteName = NextSprite;
							SetPrefix ();
							bNeedChange = false;
							mActive = false;
							enabled = false;
							bReversOnce = false;
						} else {
							mActive = false;
							enabled = false;
						}
                        
					}

					if (bReversOnce) {
						SetPrefix ();
						// In reverse, index i shows frame nEndIndex - i + 1. With a range of 1 to
						// 12, index 1 shows frame 12 and index 12 shows frame 1.
						mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString ();
					} else {
						SetPrefix ();
						mSprite.spriteName = mPrefix + mIndex.ToString ();
					}
					bReversOnce = false;

					return;
				}
				if (mActive) {
					SetPrefix ();
					if (bReversOnce) {
						mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString ();
					} else {
						mSprite.spriteName = mPrefix + mIndex.ToString ();
					}
				}
				if (bStopAtOnce && mIndex == nStopAt) {
					mActive = false;
					bStopPlay = false;
					bStopAtOnce = false;
					mActive = false;
					return;
				}
			}
		}
	}

	void LateUpdate ()
	{
		// Arming happens after Update has run, so a run requested during a frame starts advancing
		// on the next frame.
		if (_bPlayOnce) {
			mActive = true;
			_bPlayOnce = false;
			_nPlayTimes = nPlayTimes;                                        
		}
	}

	/// <summary>
	/// Rebuild the sprite list first thing.
	/// </summary>

	void RebuildSpriteList ()
	{
		if (mSprite == null) {
			mSprite = GetComponent<UISprite> ();
		}
		mIndex = nStartIndex;
	}

	// 动画结束 set 为原始状态
	public void Reset ()
	{
		if (bIsSetPrefix) {
			SetPrefix ();
		}
		mIndex = nStartIndex;

		if (bReversOnce) {
			mSprite.spriteName = mPrefix + (nEndIndex - mIndex + 1).ToString ();
		} else {
			mSprite.spriteName = mPrefix + mIndex.ToString ();
		}
	}

	void SetPrefix ()
	{
		// The prefix is the text before the first underscore plus the underscore, so "abc_7" gives
		// "abc_". A name with no underscore gives an empty prefix.
		if (mSprite.spriteName.Contains ("_")) {
			
			string[] strs = mSprite.spriteName.Split ('_');
			mPrefix = strs [0] + "_";
		} else {
			
			mPrefix = string.Empty;
		}
	}

	public void PlayAni ()
	{
		enabled = true;
		mActive = true;
		bPlayOnce = true;
	}
}

}

/*
 * Swaps a UITexture through the AniTexture array at intervals of fTimeDelay seconds of real time.
 * Setting bPlay arms a run in LateUpdate. Update advances the index up to a cycle end. It then
 * either loops back to the cycle start, or, with bEndStop, plays on to the last texture and stops
 * there. IsEnd is true for a stopping run that has finished, and always true when looping.
 */
namespace Game32 
{
using UnityEngine;



[ExecuteInEditMode]
public class TextureAnimMgr : MonoBehaviour
{
	public int nStartIndex = 0;

	public bool bPlay = false;



	public float fTimeDelay = 0.033f;
	public bool bEndStop = true;
	public Texture2D[] AniTexture;
	public int nCycleStartIndex = -1;
	public int nCycleEndIndex = -1;
	public bool bAtuoFindAll = false;
	private int nNowIndex = 0;
	private int nNowEndIndex = -1;
	private float fLastChangeTime = 0f;
	private bool _bStart = false;
	private UITexture _Texture;

	void Awake ()
	{
		_Texture = this.GetComponent<UITexture> ();

		// A cycle end of -1 means the whole array.
		nNowEndIndex = nCycleEndIndex;
		if (nCycleEndIndex == -1) {
			nNowEndIndex = AniTexture.Length;
		}
	}

	void Start ()
	{
		nNowIndex = nStartIndex;
		fLastChangeTime = Time.realtimeSinceStartup;
	}

	void Update ()
	{
		if (_bStart && (Time.realtimeSinceStartup - fLastChangeTime) > fTimeDelay) {
			// Moving the reference time forward by one delay keeps frames on schedule. After a
			// long pause, the missed frames follow on consecutive Updates.
			fLastChangeTime += fTimeDelay;
			nNowIndex++;
			if (nNowIndex < nNowEndIndex) {
				_Texture.mainTexture = AniTexture [nNowIndex];
			} else {
				if (bEndStop) {
					// With bEndStop and a cycle end before the array's end, the first pass beyond
					// the cycle end widens the limit to the array length so the rest play out. For
					// example, a cycle end of 5 in 10 textures shows 5 to 9, then stops on 9.
					if (nNowEndIndex != AniTexture.Length) {
						nNowEndIndex = AniTexture.Length;
						if (nNowIndex < nNowEndIndex) {
							_Texture.mainTexture = AniTexture [nNowIndex];
						}


					} else {
						_bStart = false;
						nNowIndex = AniTexture.Length - 1;
					}
				} else {
					if (nCycleStartIndex == -1) {
						nNowIndex = nStartIndex;
					} else {
						nNowIndex = nCycleStartIndex;
					}
					_Texture.mainTexture = AniTexture [nNowIndex];
				}
			}

		}

	}

	void LateUpdate ()
	{
		if (bPlay) {
			bPlay = false;
			nNowEndIndex = nCycleEndIndex;
			if (nCycleEndIndex == -1) {
				nNowEndIndex = AniTexture.Length;
			}
			_bStart = true;
			fLastChangeTime = Time.realtimeSinceStartup;
		}                                        
	}

	public void ReSet ()
	{
		nNowIndex = nStartIndex;
		nNowEndIndex = nCycleEndIndex;
		if (nCycleEndIndex == -1) {
			nNowEndIndex = AniTexture.Length;
		}
		_Texture.mainTexture = AniTexture [nNowIndex];
	}

	public bool IsEnd ()
	{
		return (bEndStop && !_bStart && !bPlay) || (!bEndStop);
	}
}

}

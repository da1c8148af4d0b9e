/*
 * Shows a number as a row of digit sprites that drop in one after another. ShowNum ignores
 * requests while any digit is still visible. Otherwise it grows a pool of mBaseNum clones to the
 * number of digits and hides any spare clones. A coroutine then sets each digit's sprite and
 * position, replays its drop animation, and hides all digits 2.5 seconds later.
 */
namespace Game32 
{
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreShow : MonoBehaviour
{
	public GameObject mBaseNum;

	List<PerNum> numObjs = new List<PerNum> ();

	void Awake ()
	{
		mBaseNum.SetActive (false);
	}

	public void HidenAll ()
	{
		for (int i = 0; i < numObjs.Count; i++) {
			numObjs [i].ReSet ();
		}
	}

	public bool CheckAllEnd ()
	{
		bool isEnd = true;
		for (int i = 0; i < numObjs.Count; i++) {
			if (!numObjs [i].bIsEnd ()) {
				isEnd = false;
			}
		}
		return isEnd;
	}

	public void ShowNum (int nNum)
	{
		// All digits are hidden together 2.5 seconds after the last one appears, so a new number
		// can show only after that.
		if (!CheckAllEnd ()) {
			return;
		}


		string sNum = nNum.ToString ();

		while (numObjs.Count < sNum.Length) {
			numObjs.Add (new PerNum (NGUITools.AddChild (gameObject, mBaseNum)));
		}

		for (int i = sNum.Length; i < numObjs.Count; i++) {
			numObjs [i].ReSet ();
		}


		StartCoroutine (ShowNum (sNum));
	}

	IEnumerator ShowNum (string sNum)
	{
		// Digits sit 100 units apart, centred on 0. For example, three digits are placed at -100,
		// 0 and 100.
		float x = -(sNum.Length - 1f) / 2f * 100f;
		for (int i = 0; i < sNum.Length; i++) {
			yield return new WaitForSeconds (0.00005f);
            
			numObjs [i].SetText (sNum.Substring (i, 1));
			numObjs [i].SetPosX (x);
			x += 100f;
			numObjs [i].ReSet ();
			yield return new WaitForSeconds (0.0001f);
			numObjs [i].RePlay ();
		}

		yield return new WaitForSeconds (2.5f);
		for (int i = 0; i < numObjs.Count; i++) {
			numObjs [i].ReSet ();
		}
	}

	public class PerNum
	{
		GameObject _tGO;

		Vector3 _tTPs;

		UISprite _tSprite;

		float[] _fDelays;

		FlopAni _flopAni;

		public PerNum (GameObject tGO)
		{
			_tGO = tGO;
			// Every clone starts at height 470, and SetPosX fills in x later. ReSet returns the
			// clone to this stored position.
			_tTPs = new Vector3 (0f, 470f, 0f);
			_tGO.transform.localPosition = _tTPs;
			_flopAni = _tGO.GetComponent<FlopAni> ();
			_tSprite = _tGO.GetComponent<UISprite> ();
			_flopAni.Init ();
		}

		public void SetText (string s)
		{
			_tSprite.spriteName = string.Format ("win_{0}", s);
		}

		public void SetPosX (float x)
		{
			_tTPs.x = x;
			_tGO.transform.localPosition = _tTPs;
		}

		public void ReSet ()
		{
			_tGO.SetActive (false);
			_tGO.transform.localPosition = _tTPs;
		}

		public void RePlay ()
		{
			_tGO.SetActive (true);
			_flopAni.AniPlay ();
		}

		public bool bIsEnd ()
		{
			// A digit counts as ended once it is inactive, which ReSet does. A playing digit stays
			// active until it is hidden.
			if (_tGO.activeSelf) {
				return false;
			}
			return true;
		}
	}

}

}

/*
 * Plays a win-rate banner: a background grows in scale toward 1 in 1/30-second ticks while four
 * word sprites pop in one after another. Start sets the words' scales to zero, lays the words out
 * by language and records the background's scale. PlayStart runs AniPlay on the shared coroutine
 * host. AniPlay starts the background, plays a sound and then triggers each word about 0.08
 * seconds apart. When a RateTxt finishes it calls WaitWordAniDone on the main game's rateEffect,
 * and the fourth call sets isWordAniDone. Reset restores all the scales and the counter.
 */
namespace Game32 
{
using UnityEngine;
using System.Collections;

public class RateEffect : MonoBehaviour
{

	float rate = 1f / 30f;
	float timer;
	int currentAniState;
	float currentSizeX;
	float currentSizeY;
	Vector3 ebgSize = new Vector3 (0f, 0f, 0f);
	Vector3 resetEbgSize = new Vector3 (0f, 0f, 0f);
	public GameObject ebg;
	public RateTxt w1;
	public RateTxt w2;
	public RateTxt w3;
	public RateTxt w4;
	bool isUpdate;
	[HideInInspector]
	public bool isAnimationPlay = false;
	public int wordAniDoneNum;
	[HideInInspector]
	public bool isWordAniDone;
	public bool isShow;
	float speed = 0.07f;

	void Start ()
	{
		Transform w1Trans = w1.transform;
		w1Trans.gameObject.GetComponent<UISprite> ().MakePixelPerfect ();
		// Words start at zero scale in x and y, with z kept at 1, so they stay invisible until
		// their own animation grows them.
		w1Trans.localScale = new Vector3 (0f, 0f, 1f);

		Transform w2Trans = w2.transform;
		w2Trans.gameObject.GetComponent<UISprite> ().MakePixelPerfect ();
		w2Trans.localScale = new Vector3 (0f, 0f, 1f);

		Transform w3Trans = w3.transform;
		w3Trans.gameObject.GetComponent<UISprite> ().MakePixelPerfect ();
		w3Trans.localScale = new Vector3 (0f, 0f, 1f);
        
		Transform w4Trans = w4.transform;
		w4Trans.gameObject.GetComponent<UISprite> ().MakePixelPerfect ();
		w4Trans.localScale = new Vector3 (0f, 0f, 1f);

		// German keeps the editor positions. Every other language moves the first two words, and
		// Japanese also moves the third, all placed at the first word's height.
		switch (Utility.RentetiaUtility.languageCode) {
		case GMDefine.AppLanguage.LANG_DE_DE:
			break;
		case GMDefine.AppLanguage.LANG_FR_FR:
			w1Trans.localPosition = new Vector3 (-100, w1Trans.localPosition.y, 0);
			w2Trans.localPosition = new Vector3 (100, w1Trans.localPosition.y, 0);
			break;
		case GMDefine.AppLanguage.LANG_JA_JP:
			w1Trans.localPosition = new Vector3 (-60, w1Trans.localPosition.y, 0);
			w2Trans.localPosition = new Vector3 (40, w1Trans.localPosition.y, 0);
			w3Trans.localPosition = new Vector3 (110, w1Trans.localPosition.y, 0);
			break;
		default:
			w1Trans.localPosition = new Vector3 (-50, w1Trans.localPosition.y, 0);
			w2Trans.localPosition = new Vector3 (120, w1Trans.localPosition.y, 0);
			break;
		}

		ebgSize = ebg.transform.localScale;
		resetEbgSize = ebgSize;

	}

	void Update ()
	{
		if (isAnimationPlay) {
			timer += Time.deltaTime;
			if (timer > rate) {
				timer = rate > 0 ? timer - rate : 0;
				if (currentAniState == (int)GuiEffectAniStateEnum.基本) {
					return;

				} else if (currentAniState == (int)GuiEffectAniStateEnum.第一階段) {
					
					if (ebgSize.x >= 1f && ebgSize.y >= 1f) {
						Ani1Stop ();
						isUpdate = false;
					}

					// This uses the same step-then-clamp as the words, but with a step of 0.07.
					// From 0 the scale goes 0.07, 0.14 and so on up to 0.98, then 1.
					if (ebgSize.x + speed < 1) {
						currentSizeX += speed;
					} else {
						currentSizeX = 1f;
					}

					if (ebgSize.y + speed < 1) {
						currentSizeY += speed;
					} else {
						currentSizeY = 1f;
					}

					fixSize ();
				}
			}
		}
	}

	void fixSize ()
	{
		if (isUpdate) {
			ebgSize.x = currentSizeX;
			ebgSize.y = currentSizeY;
			ebg.transform.localScale = ebgSize;
		}
	}

	IEnumerator AniPlay ()
	{
		isWordAniDone = false;
		isAnimationPlay = true;
		currentSizeX = ebgSize.x;
		currentSizeY = ebgSize.y;
		currentAniState = (int)GuiEffectAniStateEnum.第一階段;
		isUpdate = true;

		// The waits stagger the events: the sound plays at 0.13 s, the first word at 0.23 s, then
		// the others at 0.31, 0.39 and 0.47 s.
		yield return new WaitForSeconds (0.13f);
		SoundPlayer.PlaySound (SoundManager.GetInstance.GetSound ((int)SoundManager.Sound.winnumber), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
		yield return new WaitForSeconds (0.1f);
		w1.AniPlay ();
		yield return new WaitForSeconds (0.08f);
		w2.AniPlay ();
		yield return new WaitForSeconds (0.08f);
		w3.AniPlay ();
		yield return new WaitForSeconds (0.08f);
		w4.AniPlay ();
	}

	void Ani1Stop ()
	{
		currentAniState = (int)GuiEffectAniStateEnum.基本;
		isUpdate = false;
		isAnimationPlay = false;
	}

	public void WaitWordAniDone ()
	{
		wordAniDoneNum++;
		// The count must reach exactly 4, one per word, and Reset sets it back to 0 before the
		// next play.
		if (wordAniDoneNum == 4) {
			isWordAniDone = true;
		}
	}

	public void Reset ()
	{
		wordAniDoneNum = 0;
		ebgSize = resetEbgSize;
		ebg.transform.localScale = ebgSize;
		w1.Reset ();
		w2.Reset ();
		w3.Reset ();
		w4.Reset ();
	}

	public void PlayStart ()
	{
		// The coroutine is tied to the CoroutineMgr host, not to this component.
		CoroutineMgr.Instangce.StartCoroutine (AniPlay ());
	}
}

}

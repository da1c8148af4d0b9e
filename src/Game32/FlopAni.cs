/*
 * Drives a digit widget through a drop and then two bounces, in fixed 1/30-second ticks. Init
 * hides the widget and calls AniPlay. AniPlay records the current local position as the reset
 * point, shows the widget and starts the drop. Each stop method hands control to the next phase,
 * and after the last bounce the widget rests at endPosY. SetHide and Reset put it back at the
 * recorded starting height.
 */
namespace Game32 
{
using UnityEngine;

public class FlopAni : MonoBehaviour
{

	float rate = 1f / 30f;
	Vector3 textPos = new Vector3 (0f, 0f, 0f);
	Vector3 resetPos = new Vector3 (0f, 0f, 0f);
	/// <summary>
	/// Init fills this, and AniPlay and SetHide set its alpha, so Init must run before either of
	/// them.
	/// </summary>
	UIWidget mainScore;
	float timer;
	float time;
	int currentAniState;
	float currentPosX;
	float currentPosY;

	bool isUpdate;
	public float flopSpeed = 60f;
	public float jumpSpeed1 = 20f;
	public float jumpSpeed2 = 10f;
	[HideInInspector]
	public bool isAnimationPlay = false;
	public float endPosY;

	public void Init ()
	{
		mainScore = this.gameObject.GetComponent<UIWidget> ();
		mainScore.alpha = 0;

		AniPlay ();
	}

	void Update ()
	{
		if (isAnimationPlay) {
			timer += Time.deltaTime;
			if (timer > rate) {
				timer = rate > 0 ? timer - rate : 0;
				if (currentAniState == (int)GuiEffectAniStateEnum.基本) {
					time = 0;
					return;
				} else if (currentAniState == (int)GuiEffectAniStateEnum.第一階段) {
					// The widget drops by flopSpeed per tick until another step would pass
					// endPosY. For example, from 470 with speed 60 and endPosY 0 it falls to 50,
					// then snaps to 0 and the first bounce begins.
					if ((currentPosY - flopSpeed) > endPosY) {
						currentPosY -= flopSpeed;
					} else {
						isUpdate = false;
						currentPosY = endPosY;
						textPos.y = currentPosY;						
						this.gameObject.transform.localPosition = textPos;
						Ani1Stop ();
					}
					fixPositioning ();
				} else if (currentAniState == (int)GuiEffectAniStateEnum.第二階段) {
					// time counts ticks in this phase. Ticks 1 to 5 each raise the widget by
					// jumpSpeed1. After that it falls by the same step while textPos.y stays above
					// 0 after the step.
					time += 1f;

					if (time > 0 && time < 6f) {
						currentPosY += jumpSpeed1;

					} else if (time >= 6f) {

						if (textPos.y - jumpSpeed1 > 0) {
							currentPosY -= jumpSpeed1;

						} else {
							Ani2Stop ();
						}
					}
					fixPositioning ();
				} else if (currentAniState == (int)GuiEffectAniStateEnum.第三階段) {
					time += 1;

					// The second bounce is smaller: three ticks rise by half of jumpSpeed2 each,
					// then full jumpSpeed2 steps fall under the same above-zero test.
					if (time > 0 && time < 4) {
						currentPosY += jumpSpeed2 / 2;

					} else if (time >= 4) {

						if (textPos.y - jumpSpeed2 > 0) {
							currentPosY -= jumpSpeed2;

						} else {
							Ani3Stop ();

						}
					}
					fixPositioning ();
				}
			}
		}
	}

	void fixPositioning ()
	{
		if (isUpdate) {
			textPos.x = currentPosX;
			textPos.y = currentPosY;
			this.gameObject.transform.localPosition = textPos;
		}
	}

	public void AniPlay ()
	{
		isAnimationPlay = true;
		textPos = this.gameObject.transform.localPosition;
		resetPos = textPos;
		currentPosX = textPos.x;
		currentPosY = textPos.y;
		mainScore.alpha = 1f;
        
		currentAniState = (int)GuiEffectAniStateEnum.第一階段;
		isUpdate = true;
	}

	public void Ani1Stop ()
	{
		time = 0f;
		currentAniState = (int)GuiEffectAniStateEnum.第二階段;
		isUpdate = true;
	}

	public void Ani2Stop ()
	{
		isUpdate = false;
		// Snapping to the start x and to endPosY makes each bounce begin from the resting height.
		SetPosAndSize ();
		time = 0f;
		currentAniState = (int)GuiEffectAniStateEnum.第三階段;
		isUpdate = true;

	}

	public void Ani3Stop ()
	{
		isUpdate = false;
		SetPosAndSize ();
		time = 0f;
		currentAniState = (int)GuiEffectAniStateEnum.基本;
		isAnimationPlay = false;
		isUpdate = false;
	}

	public void SetHide ()
	{
		mainScore.alpha = 0;
		Reset ();
	}

	void SetPosAndSize ()
	{
		textPos.x = resetPos.x;
		textPos.y = endPosY;
		this.gameObject.transform.localPosition = textPos;

		currentPosX = textPos.x;
		currentPosY = textPos.y;

	}

	public void Reset ()
	{
		currentAniState = (int)GuiEffectAniStateEnum.基本;
		time = 0f;
		isUpdate = false;
		isAnimationPlay = false;
		textPos.y = resetPos.y;
		this.gameObject.transform.localPosition = textPos;
		currentPosY = textPos.y;

	}

}

}

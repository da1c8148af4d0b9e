/*
 * Grows this object's local scale toward 1 on both axes in fixed 1/30-second ticks, then stops.
 * Start records the starting scale as the reset size and begins playing at once. Reset snaps the
 * scale back to the recorded size.
 */
namespace Game32 
{
using UnityEngine;
public class BonusText : MonoBehaviour
{
	float timer;
	float rate = 1f / 30f;
	int currentAniState;
	float currentSizeX;
	float currentSizeY;
	Vector3 textSize = new Vector3 (0f, 0f, 0f);
	Vector3 resetSize = new Vector3 (0f, 0f, 0f);
	bool isUpdate;
	[HideInInspector]
	public bool isAnimationPlay = false;
	float speed = 0.1f;

	void Start ()
	{
		textSize = this.gameObject.transform.localScale;
		resetSize = textSize;

		AniPlay ();
	}

	void Update ()
	{
		if (isAnimationPlay) {
			timer += Time.deltaTime;
			if (timer > rate) {
				// Subtracting one tick instead of zeroing keeps the leftover time, so a long frame
				// carries its excess into the next check.
				timer = rate > 0 ? timer - rate : 0;
				if (currentAniState == (int)GuiEffectAniStateEnum.基本) {
					return;

				} else if (currentAniState == (int)GuiEffectAniStateEnum.第一階段) {
					
					// This test reads the size written on the previous tick, so the stop comes one
					// tick after both axes reach 1.
					if (textSize.x >= 1f && textSize.y >= 1f) {
						Ani1Stop ();
						isUpdate = false;
					}

					// Each axis grows by speed until one more step would reach 1, then it is set
					// to exactly 1. For example, 0.75 becomes 0.85, then 0.95, then 1.
					if (textSize.x + speed < 1f) {
						currentSizeX += speed;
					} else {
						currentSizeX = 1f;
					}

					if (textSize.y + speed < 1f) {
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
			textSize.x = currentSizeX;
			textSize.y = currentSizeY;
			this.gameObject.transform.localScale = textSize;
		}
	}

	public void AniPlay ()
	{
		isAnimationPlay = true;
		currentSizeX = textSize.x;
		currentSizeY = textSize.y;
		currentAniState = (int)GuiEffectAniStateEnum.第一階段;
		isUpdate = true;
	}

	void Ani1Stop ()
	{
		currentAniState = (int)GuiEffectAniStateEnum.基本;
		isUpdate = false;
		isAnimationPlay = false;
	}

	public void Reset ()
	{
		textSize = resetSize;
		this.gameObject.transform.localScale = textSize;
	}
}

}

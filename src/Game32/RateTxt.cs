/*
 * Pops one word sprite. Its scale grows by 0.1 per 1/30-second tick up to 1.3, then shrinks by
 * 0.07 per tick down to 1, and then it reports to the main game's rate effect. AniPlay starts from
 * the sprite's current scale, and Reset returns it to the scale recorded in Start.
 */
namespace Game32 
{
using UnityEngine;

public class RateTxt : MonoBehaviour
{
	float rate = 1f / 30f;
	float timer;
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

					// This test reads the previous tick's scale. Ani1Stop pins both sizes at 1.3,
					// so shrinking starts from there.
					if (textSize.x >= 1.3f && textSize.y >= 1.3f) {
						Ani1Stop ();
					}

					if (textSize.x + speed < 1.3f) {
						currentSizeX += speed;
					} else {
						currentSizeX = 1.3f;
					}

					if (textSize.y + speed < 1.3f) {
						currentSizeY += speed;
					} else {
						currentSizeY = 1.3f;
					}

					fixSize ();

				} else if (currentAniState == (int)GuiEffectAniStateEnum.第二階段) {
					
					if (textSize.x <= 1f && textSize.y <= 1f) {
						Ani2Stop ();
						isUpdate = false;
					}

					// For example, 1.3 shrinks to 1.23, 1.16, 1.09 and 1.02, then is set to 1. On
					// the next tick the size reads 1 and the word finishes.
					if (textSize.x - 0.07f > 1f) {
						currentSizeX -= 0.07f;
					} else {
						currentSizeX = 1f;
					}

					if (textSize.y - 0.07f > 1f) {
						currentSizeY -= 0.07f;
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
		currentSizeX = 1.3f;
		currentSizeY = 1.3f;
		currentAniState = (int)GuiEffectAniStateEnum.第二階段;
		isUpdate = true;
	}

	void Ani2Stop ()
	{
		// Each finished word adds one to the counter there, and four finishes mark the word
		// animation as done.
		Game32Main.GetInstance.rateEffect.WaitWordAniDone ();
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

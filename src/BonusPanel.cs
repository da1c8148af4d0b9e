/*
 * Bonus popup: init caches its child sprite and label and must run before show, which sets the
 * sprite from sprInfos by index and prints the number.
 */
using UnityEngine;

public class BonusPanel : MonoBehaviour {
	public Sprite[] sprInfos;
	
	UISprite spInfo;
	UILabel txNum;
	
	public void init()
	{
		spInfo = transform.FindChild("spBonusInfo").GetComponent<UISprite>();
		txNum = transform.FindChild("txBonusNum").GetComponent<UILabel>();
	}
	
	public void show(int iType, int iNum)
	{
		gameObject.SetActive(true);
		spInfo.sprite2D = sprInfos[iType];
		txNum.text = iNum.ToString();		
	}

	public void hide()
	{
		gameObject.SetActive(false);		
	}
}

using UnityEngine;
using System.Collections.Generic; //need for dictionary
#if UNITY_5 || UNITY_2017 || UNITY_3_5 || UNITY_5_3_OR_NEWER
using UnityEngine.UI;
#endif

namespace Game28{
public class BonusGame : MonoBehaviour {

	UISprite		dCurrentImage;

	private int m_iIndex = 0;

	private bool m_bAnimateStart;

	public void initBonusGame()
	{

		this.dCurrentImage =  base.gameObject.transform.Find("BonusGameAni").gameObject.GetComponent<UISprite>();

		this.dCurrentImage.transform.parent = base.gameObject.transform;

		this.dCurrentImage.transform.localScale = new Vector3(1f, 1f, 1f);

		this.dCurrentImage.transform.localPosition = new Vector3(-150f, 140f, 0f);

		this.dCurrentImage.spriteName = "bonusAni_00";

	}

	public void start()
	{
		m_bAnimateStart = true;
		this.dCurrentImage.gameObject.SetActive(true);
		this.dCurrentImage.spriteName = "bonusAni_00";
		m_iIndex = 0;

	}

	public void Stop()
	{
		m_bAnimateStart = false;


	}

	public void Hide()
	{
		this.dCurrentImage.gameObject.SetActive(false);
	}

	public void tick()
	{

		if(m_bAnimateStart)
		{
			
			m_iIndex++;

			if(m_iIndex > 29)
			{

				m_iIndex = 0;

			}

			if((m_iIndex >= 0)&&(m_iIndex <= 9)){
				
				this.dCurrentImage.spriteName = "bonusAni_0"+m_iIndex;

			}else{

				this.dCurrentImage.spriteName = "bonusAni_"+m_iIndex;

			}
		}
	}
}
}

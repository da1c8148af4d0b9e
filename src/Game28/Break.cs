using UnityEngine;
using System.Collections.Generic; //need for dictionary
#if UNITY_5 || UNITY_2017 || UNITY_3_5 || UNITY_5_3_OR_NEWER
using UnityEngine.UI;
#endif

namespace Game28{
public class Break : MonoBehaviour {

	private Game28Main  m_root;

	UISprite		dCurrentImage;
	
	private int m_iIndex = 0;
	
	private bool m_bAnimateStart;
	
	public void initBreak(float x , float y , UISprite spr)
	{
		UISprite explosion = spr;

		explosion.transform.parent = base.gameObject.transform;

		explosion.transform.localScale = new Vector3(1f, 1f, 1f);

		explosion.transform.localPosition = new Vector3(x, y, 0f);

		explosion.spriteName = "break1";

		explosion.width  = (int)(explosion.width  * 1.1f);
		explosion.height = (int)(explosion.height * 1.1f);

		explosion.depth = 12;

		dCurrentImage = explosion;

		m_bAnimateStart = false;

	}
	
	public void start()
	{
		m_bAnimateStart = true;
		this.dCurrentImage.gameObject.SetActive(true);
		this.dCurrentImage.spriteName = "break1";
		string str = this.dCurrentImage.spriteName;
		char c = str[str.Length-1];
		m_iIndex = int.Parse(c.ToString());
		
		
	}
	
	public void Hide()
	{
		this.dCurrentImage.gameObject.SetActive(false);
	}
	
	public bool tick()
	{
		
		if(m_bAnimateStart)
		{
			
			
			m_iIndex++;
			
			
			if(m_iIndex > 13 || m_iIndex < 0)
			{
				
				m_bAnimateStart =false;
				Hide();
				return true;
			}
			
			this.dCurrentImage.spriteName =	"break"+m_iIndex;
			
		}

		return false;

	}

}
}

/*
 * Draws an integer as a row of digit sprites from an NGUI atlas. SetNumber grows a pool of CNumber
 * children from the prefab as needed and never shrinks it. It centers the digits around x 0 at
 * m_iWidth spacing and names each sprite m_sNumName plus the digit. Pool entries beyond the
 * current length are hidden by setting their alpha to zero.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game14 {
public class CTexNumber : MonoBehaviour
{
	public GameObject m_prefabScoreUnit;
	public UIAtlas m_Atlas;
	public string m_sNumName;
	public int m_iWidth;

	List<CNumber> m_listNumber = new List<CNumber>();

	public CSpriteAni m_SpriteAni;

	int i;
	
	#region monobehaviour func
	void Awake () 
	{
		m_SpriteAni = GetComponent<CSpriteAni>();
	}
	
	void Update () {

	}
	#endregion

	#region basic func
	public void SetNumber( int iNum)
	{
		string sNum = iNum.ToString();

		while(m_listNumber.Count < sNum.Length)
		{
			// New digits take the depth of this object's CSpriteAni, so Awake must have assigned
			// m_SpriteAni first.
			m_listNumber.Add(new CNumber(NGUITools.AddChild(gameObject, m_prefabScoreUnit), m_Atlas, m_SpriteAni.depth));
		}

		// With 3 digits and width 20, iPosX is -20, giving -20, 0 and 20. Integer division
		// truncates, so 2 digits at width 25 sit at -12 and 13.
		int iPosX = -(sNum.Length - 1) * m_iWidth / 2;
		
		for(i = 0; i < sNum.Length; ++i)
		{
			m_listNumber[i].SetPosX(iPosX + i * m_iWidth);
			// A minus sign is its own character, so a negative value looks up m_sNumName followed
			// by "-".
			m_listNumber[i].SetNumber(m_sNumName, sNum.Substring(i, 1));
		}

		for(i = sNum.Length; i < m_listNumber.Count; ++i)
		{
			m_listNumber[i].SetAlpha(0f);
		}
	}

	public virtual void Reset()
	{
		for(i = 0; i < m_listNumber.Count; ++i)
		{
			m_listNumber[i].SetAlpha(0f);
		}
	}
	#endregion
	
	#region Class
	public class CNumber
	{
		UISprite m_sprite;
		Transform m_tm;
		Vector2  m_V2Pos;

		public CNumber(GameObject obj, UIAtlas atlas, int iDepth)
		{
			m_sprite = obj.GetComponent<UISprite>();
			m_sprite.atlas = atlas;
			m_sprite.depth = iDepth;
			m_tm = obj.transform;
			
			// Digits start inactive; CNumber.SetNumber activates them.
			obj.SetActive(false);
		}

		public void SetNumber(string sName, string sNum)
		{
			SetAlpha(1f);
			m_sprite.gameObject.SetActive(true);
			m_sprite.spriteName = sName + sNum;
			m_sprite.MakePixelPerfect();
		}

		public void SetPosX(int X)
		{
			m_V2Pos = m_tm.localPosition;
			m_V2Pos.x = X;
			m_tm.localPosition = m_V2Pos;
		}

		public void SetAlpha(float fAlpha)
		{
			m_sprite.alpha = fAlpha;
		}
	}
	#endregion
}
}

/*
 * Displays an integer as a row of atlas sprites, one child sprite for each character of the
 * number's decimal string, each sprite named by the prefix plus that character. SetNumber grows a
 * pool of child units on demand and never removes any. It places the used units at steps of
 * m_iWidth from a start chosen by the alignment, and fades out the leftover units. Child sprites
 * take the depth read from this object's UIWidget in Awake, so Awake must run before the first
 * SetNumber.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



public class CSpriteNumber : MonoBehaviour {
	public class CNumberUnit {
		private UISprite m_sprite;
		private Transform m_tm;
		private Vector2 m_V2Pos;
		public CNumberUnit(GameObject obj, UIAtlas atlas, int iDepth) {
			obj.name = "NumberUnit";
			m_sprite = obj.AddComponent<UISprite>();
			m_sprite.atlas = atlas;
			m_sprite.depth = iDepth;
			m_tm = obj.transform;
			obj.SetActive(false);
		}
		public void SetNumber(string sName, string sNum) {
			// Alpha is reset here because units beyond a shorter earlier number were faded to 0
			// rather than deactivated.
			SetAlpha(1f);
			m_sprite.gameObject.SetActive(true);
			m_sprite.spriteName = sName + sNum;
			m_sprite.MakePixelPerfect();
		}

		public void SetPosX(int X) {
			m_V2Pos = m_tm.localPosition;
			m_V2Pos.x = X;
			m_tm.localPosition = m_V2Pos;
		}
		public void SetAlpha(float fAlpha) {
			m_sprite.alpha = fAlpha;
		}
	}
	
	public UIAtlas m_Atlas;
	public string m_sPreName;
	public int m_iWidth;
	public TextAlignment m_textAlign;
	private List<CNumberUnit> m_listNumber = new List<CNumberUnit>();
	private int m_iDepth;
	private int i;
	public void SetNumber(int iNum) {
		string str = iNum.ToString();
		// The pool only grows, so a long number once shown leaves extra units that later calls
		// fade out.
		while (m_listNumber.Count < str.Length) {
			m_listNumber.Add(new CNumberUnit(NGUITools.AddChild(gameObject), m_Atlas, m_iDepth));
		}
		int iPosX = 0;
		if (m_textAlign == TextAlignment.Center) {
			// Start is half the row's span left of zero, in integer math. Example: 3 digits, width
			// 20 gives -(2)*20/2 = -20, so the centres are -20, 0, 20.
			iPosX = -(str.Length - 1) * m_iWidth / 2;
		}else if(m_textAlign == TextAlignment.Left) {
			iPosX = m_iWidth / 2;
		}else if(m_textAlign == TextAlignment.Right) {
			// Example: 3 digits, width 20 gives -(5)*20/2 = -50, so the centres are -50, -30, -10,
			// which puts the last centre half a width left of zero.
			iPosX = -(2 * str.Length - 1) * m_iWidth / 2;
		}

		for (i = 0; i < str.Length; ++i) {
			m_listNumber[i].SetPosX(iPosX + i * m_iWidth);
			m_listNumber[i].SetNumber(m_sPreName, str.Substring(i, 1));
		}
		// Leftover units stay active but are made invisible by alpha 0.
		for (i = str.Length; i < m_listNumber.Count; ++i) {
			m_listNumber[i].SetAlpha(0f);
		}
	}
	void Awake() {
		m_iDepth = GetComponent<UIWidget>().depth;
	}

	void Update () {
	
	}
}

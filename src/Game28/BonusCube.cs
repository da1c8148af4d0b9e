using UnityEngine;
using System.Collections.Generic; //need for dictionary
#if UNITY_5 || UNITY_2017 || UNITY_3_5 || UNITY_5_3_OR_NEWER
using UnityEngine.UI;
#endif

namespace Game28{
public class BonusCube : MonoBehaviour {

	private int m_iIndex;

	public bool m_bStart;

	public UISprite m_Cube;

	public void initBonusCube(UISprite cube)
	{
		m_bStart = false;

		m_Cube = cube;

	}

	public void start()
	{
		
		m_bStart = true;
	}

	public void end()
	{
		
		m_bStart = false;

	}

	public int getIndex
	{
		get{return m_iIndex;}
	}

	public void tick()
	{
		if(m_bStart)
		{

			string indexString = m_Cube.spriteName;
			char indexChar = indexString[indexString.Length-1];
			m_iIndex = int.Parse(indexChar.ToString());
			m_iIndex++;
			if(m_iIndex > 7)
			{
				m_iIndex = 1;

			}
			m_Cube.spriteName = "Neon"+m_iIndex;

		}

	}
}
}

using UnityEngine;
using System.Collections.Generic; 
#if UNITY_5 || UNITY_2017 || UNITY_3_5 || UNITY_5_3_OR_NEWER
using UnityEngine.UI;
#endif

namespace Game27
{
public class MyChip : MonoBehaviour
{
	public MyBetUnit		m_Mother;
	
	public GameObject		m_goChip;
	
	public UIWidget			m_widget;
	
	private int				m_nTotalMoney;
	
	private int				m_nShowCount;
	
	private int[]			m_nChipCount = new int[6];	

	private List<int>		m_nChipOrder = new List<int>();
	
	private	List<UISprite>	m_sprChips = new List<UISprite>();

	private Vector3 		m_vecLastChipPos = Vector3.one;
	
	private int i, j;
	
	public MyChip()
	{
	}

	public Vector3 getLastChipPos()
	{
		if (m_nShowCount <= 0)
		{
			return m_widget.transform.position;
		}
		
		m_vecLastChipPos = m_sprChips[(m_nShowCount - 1)].transform.localPosition;
		m_vecLastChipPos.y += 6;
		return transform.TransformPoint(m_vecLastChipPos);
	}

	public void init(MyBetUnit mother)
	{
		m_Mother = mother;
	}
	
	public void setChip(int value)
	{
		m_nChipOrder.Clear();
		
		m_nTotalMoney = value;
		m_nChipCount[5] 	= m_nTotalMoney / 50000;
		m_nTotalMoney 		= m_nTotalMoney - (m_nChipCount[5] * 50000);
				
		m_nChipCount[4] 	= m_nTotalMoney / 10000;
		m_nTotalMoney 		= m_nTotalMoney - (m_nChipCount[4] * 10000);
		
		m_nChipCount[3] 	= m_nTotalMoney / 5000;
		m_nTotalMoney 		= m_nTotalMoney - (m_nChipCount[3] * 5000);
		
		m_nChipCount[2] 	= m_nTotalMoney / 1000;
		m_nTotalMoney 		= m_nTotalMoney - (m_nChipCount[2] * 1000 );
		
		m_nChipCount[1] 	= m_nTotalMoney / 500;
		m_nTotalMoney 		= m_nTotalMoney - (m_nChipCount[1] * 500 );
		
		m_nChipCount[0] 	= m_nTotalMoney / 100; 
		m_nTotalMoney 		= m_nTotalMoney - (m_nChipCount[0] * 100 );
		
		for (i = 5; i >= 0; i--)
		{
			for (j = 0; j < m_nChipCount[i]; j++)
			{ 
					m_nChipOrder.Add(i);
			}
		}
		
		drawChip();
	}
		
	private void drawChip()
	{
		int nNeedAdd 	= m_nChipOrder.Count - m_sprChips.Count;
		int nNeedHide 	= m_nChipOrder.Count - m_nShowCount;
		
		if (nNeedAdd > 0)
		{
			for (i = 0; i < nNeedAdd; i++)
			{
				GameObject go 				= Instantiate(m_goChip) as GameObject;
				go.transform.parent 		= gameObject.transform;
				go.transform.localScale 	= new Vector2(0.9f, 0.9f);
				m_sprChips.Add( go.GetComponent<UISprite>() );
				m_sprChips[m_sprChips.Count - 1].name 			= "chip" + (m_sprChips.Count - 1);
				m_sprChips[m_sprChips.Count - 1].depth 			= m_widget.depth + m_sprChips.Count; 
			}
		}
		
		if (nNeedHide < 0)
		{
			nNeedHide = nNeedHide * (-1);
			for (i = 0; i < nNeedHide; i++)
			{
				m_sprChips[(m_nShowCount - 1 - i)].alpha = 0;
			}
		}
		
		m_nShowCount = 0;
		for (i = 0; i < m_nChipOrder.Count; i++)
		{
			m_nShowCount++;
			m_sprChips[i].alpha 			= 1;
			
			
			if (m_Mother.m_nID >= 0 && m_Mother.m_nID <= 5)
			{
				if (m_nChipOrder.Count <= 5)
				{
					m_sprChips[i].transform.localPosition 			= new Vector2(0, (i * 6));
				}
				else if (m_nChipOrder.Count > 5 && m_nChipOrder.Count <= 10)
				{
					if (i < 5)
					{
						m_sprChips[i].transform.localPosition 			= new Vector2(-32, ((i % 5) * 6));
					}
					else if (i < 10)
					{
						m_sprChips[i].transform.localPosition 			= new Vector2(32, ((i % 5) * 6));
					}
				}
				else if (m_nChipOrder.Count > 10)
				{
					if (i < 5)
					{
						m_sprChips[i].transform.localPosition 			= new Vector2(-62, ((i % 5) * 6));
					}
					else if (i < 10)
					{
						m_sprChips[i].transform.localPosition 			= new Vector2(0, ((i % 5) * 6));
					}
					else
					{
						m_sprChips[i].transform.localPosition 			= new Vector2(62, ((i % 5) * 6));
					}
				}
				else
				{
					m_sprChips[i].transform.localPosition 			= new Vector2(0, ((i % 5) * 6));
				}
			}
			else
			{
				m_sprChips[i].transform.localPosition 			= new Vector2(0, (i * 6));
			}
			
			switch (m_nChipOrder[i])
			{
				case 0:
					m_sprChips[i].spriteName 		= "c1";
					break;
				case 1:
					m_sprChips[i].spriteName 		= "c2";
					break;
				case 2:
					m_sprChips[i].spriteName 		= "c3";					
					break;
				case 3:
					m_sprChips[i].spriteName 		= "c4";					
					break;
				case 4:
					m_sprChips[i].spriteName 		= "c5";					
					break;
				case 5:
					m_sprChips[i].spriteName 		= "c6";					
					break;
			}
		}
	}
	
	public void hide()
	{
		for (i = 0; i < m_sprChips.Count; i++)
		{ 
			m_sprChips[i].alpha 			= 0;
		}
	}
}
}

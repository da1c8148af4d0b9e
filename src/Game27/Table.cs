/*
 * Draws one table tile: its number, counted from 1, the player count, and one person icon per
 * player up to the length of m_sprPerson. setNumber compares the new count with m_nNowNumber and
 * shows or hides only the difference. playerEnter and playerExit step the count by one, and click
 * passes this table's index to the TablePanel set in init.
 */
using UnityEngine;

namespace Game27
{
public class Table : MonoBehaviour
{
	public int							m_nTableNo;
	public UILabel						m_txtTableNo;
	public UILabel						m_txtNumber;
	public UISprite[]			 		m_sprPerson = new UISprite[24];
	
	private int							m_nNowNumber;
	
	private TablePanel					m_Mother;
	
	public void init(TablePanel mother, int tableNo)
	{
		m_Mother = mother;
		
		setTableNo(tableNo);
		setNumber(0);
		hide();
	}
	
	public void setTableNo(int value)
	{
		m_nTableNo = value;
		// Stored from 0 and shown from 1, so table 0 reads 1.
		m_txtTableNo.text = (m_nTableNo + 1).ToString();
		m_txtTableNo.transform.localPosition = new Vector3(-42, m_txtTableNo.transform.localPosition.y, 0);
	}
	
	public void setNumber(int value)
	{
		// A negative value hides every icon shown and sets the count to 0.
		if (value < 0)
		{
			for (int i = 0; i < m_nNowNumber; i++)
			{
				if ((m_nNowNumber - i - 1) < m_sprPerson.Length)
				{
					m_sprPerson[m_nNowNumber - i - 1].alpha = 0;
				}
			}
			
			m_nNowNumber = 0;
			m_txtNumber.text	= m_nNowNumber.ToString();
			return;
		}
		
		m_txtNumber.text	= value.ToString();
				
		// Count 3 to 5 gives i1=2, showing icons 3 and 4; count 3 to 1 hides icons 2 and 1.
		int i1 = value - m_nNowNumber;
		if (i1 > 0)
		{
			for (int i = 0; i < i1; i++)
			{
				// Counts above the array length change the label but show no more icons.
				if ((m_nNowNumber + i) < m_sprPerson.Length)
				{
					// The upper bound is exclusive, giving 0 to 3; 0 maps to p1, 1 to p2, and 2 or
					// 3 to p3.
					int nPersonType = Random.Range(0, 4);
					m_sprPerson[m_nNowNumber + i].spriteName = nPersonType == 0 ? "p1" : (nPersonType == 1 ? "p2" : "p3");
					m_sprPerson[m_nNowNumber + i].alpha = 1;
				}
			}
		}
		else if (i1 < 0)
		{
			i1 = i1 * (-1);
			for (int i = 0; i < i1; i++)
			{
				if ((m_nNowNumber - i - 1) < m_sprPerson.Length)
				{
					m_sprPerson[m_nNowNumber - i - 1].alpha = 0;
				}
			}
		}
		
		m_nNowNumber = value;
	}
	
	public void playerEnter()
	{
		setNumber(m_nNowNumber + 1);
	}
	
	public void playerExit()
	{
		// At count 0 this passes -1, which takes the clearing branch, so the count stays 0.
		setNumber(m_nNowNumber - 1);
	}
	
	public void hide()
	{
		for (int i = 0; i < m_sprPerson.Length; i++)
		{
			m_sprPerson[i].alpha = 0;
		}
	}
	
	public void click()
	{
		m_Mother.enterOneTable(m_nTableNo);
	}
}
}

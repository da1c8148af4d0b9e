/*
 * Shows a history of up to m_nMaxCount rounds, each holding three values si1 to si3, a total and a
 * result code. init builds the fixed pool of ResultUnit rows once, in two columns. add appends a
 * HistoryResult, dropping the oldest entry once the list is full, and refresh copies the data into
 * the rows with the newest first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game27
{
public class ResultList : MonoBehaviour
{
	public GameObject				m_goResultList;
	
	public GameObject 				m_prefabResultUnit;
	public UIScrollView 			m_ScrollViewl;
	public UIScrollBar				m_SpeUIScrollBar;

	public int						m_nMaxCount = 50;
	public int						m_nHeightGap = 46;
	public int						m_nWidthGap = 410;
		
	/// <summary>
	/// Row pool filled by init; its size stays m_nMaxCount.
	/// </summary>
	private List<ResultUnit>		m_listUIResult = new List<ResultUnit>();
	/// <summary>
	/// Data list, oldest at index 0 and never longer than m_nMaxCount.
	/// </summary>
	private List<HistoryResult>		m_listDataResult = new List<HistoryResult>();	
	
	public class HistoryResult
	{
		public int si1, si2, si3, totalPoint, result;
		
		public HistoryResult(int si1, int si2, int si3, int totalPoint, int result)
		{
			this.si1			= si1;
			this.si2			= si2;
			this.si3			= si3;
			this.totalPoint		= totalPoint;
			this.result			= result;
		}
	}
	
	private int i;
	
	public void init()
	{
		GameObject tmpObj 				= null;
		ResultUnit tmpUnit 				= null;
		
		float	x 						= 0;
		float	y 						= 0;
		
		for (i=0;i<m_nMaxCount; i++)
		{
			tmpObj 						= Instantiate(m_prefabResultUnit) as GameObject;
			tmpUnit 					= tmpObj.GetComponent<ResultUnit>() as ResultUnit;
			tmpUnit.transform.parent	= m_ScrollViewl.transform.FindChild("Grid");
			tmpUnit.transform.localScale		= new Vector3(1f, 1f, 1f);
			
			// With the default gaps, row 0 sits at (0,0), row 1 at (410,0), row 2 at (0,-46) and
			// row 3 at (410,-46).
			if (i % 2 == 0)
			{
				x 						= 0;
			}
			else
			{
				x 						= m_nWidthGap;
			}
			y 							= (i / 2) * (-m_nHeightGap);
			
			tmpUnit.transform.localPosition 	= new Vector2(x, y);
			
			
			// Numbers rows from 1 and passes result -1 so the result label starts blank.
			tmpUnit.setUI((i + 1), 0, 0, 0, 0, -1);
			
			m_listUIResult.Add(tmpUnit);		
		}
	}
	
	public void show()
	{
		m_goResultList.SetActive(true);
		m_SpeUIScrollBar.value 	= 0.0f;
		
		m_ScrollViewl.ResetPosition();
	}
	
	public void hide()
	{
		m_goResultList.SetActive(false);
	}
	
	public void add(int si1, int si2, int si3, int totalPoint, int result)
	{		
		HistoryResult tmpResult = new HistoryResult(si1, si2, si3, totalPoint, result);
		
		if (m_listDataResult.Count < m_nMaxCount)
		{
			m_listDataResult.Add(tmpResult);
		}
		else
		{
			// At 50 entries the oldest is removed before the append, so the count stays at 50.
			m_listDataResult.RemoveAt(0);
			m_listDataResult.Add(tmpResult);
		}
		
		refresh();
	}
	
	public void refresh()
	{
		// The last data entry goes to row 0: with three entries, i=2 fills row 0 and i=0 fills row
		// 2. The five-argument setUI keeps the row numbers set by init.
		for (i = (m_listDataResult.Count - 1); i >= 0; i--)
		{
			HistoryResult tmpResult = m_listDataResult[i] as HistoryResult;
			
			m_listUIResult[(m_listDataResult.Count - 1 - i)].setUI(tmpResult.si1, 
																   tmpResult.si2, 
																   tmpResult.si3, 
																   tmpResult.totalPoint, 
																   tmpResult.result);
		}
	}
	
	public void removeAll()
	{
		// Clears data only; rows keep their text until the next add calls refresh.
		m_listDataResult.Clear();
	}
}
}

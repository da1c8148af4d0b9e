/*
 * Keeps a scrollable list of player name rows, one per distinct name, each a PlayerUnit made from
 * a prefab under the grid and tracked in a dictionary keyed by that name. add and remove change
 * the grid's children, call Reposition, then call fresh, which turns scrolling and the two button
 * sprites on only when the grid holds more rows than one page. init and show put the scroll bar
 * back to 0 and reset the view to its start.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game27
{
public class PlayerList : MonoBehaviour
{
	public UIWidget 				m_widPlayerList;
	
	public GameObject 				m_prefabPlayerUnit;
	
	public UIGrid					m_Grid;
	
	public UIScrollView 			m_UIScrollView;
	
	public UIScrollBar				m_SpeUIScrollBar;

	public UISprite 				m_BGButton;
	
	public UISprite					m_MiddleButton;

	/// <summary>
	/// Keyed by player name; the key check in add keeps one row per name.
	/// </summary>
	public Dictionary<string, PlayerUnit>	m_dicPlayerInfos = new Dictionary<string, PlayerUnit>();
	
	/// <summary>
	/// Rows per page; with the default 6, a seventh child in the grid makes fresh enable scrolling.
	/// </summary>
	public int 						m_nOnePageItemNum = 6;
	
	public void init()
	{
		m_UIScrollView.enabled = true;
		m_SpeUIScrollBar.enabled = true;		
		m_SpeUIScrollBar.value 	= 0.0f;
		m_UIScrollView.ResetPosition();

		fresh();
	}
	
	public void show()
	{
		m_widPlayerList.alpha = 1;
		m_SpeUIScrollBar.value 	= 0.0f;
		
		m_UIScrollView.ResetPosition();
	}
	
	public void hide()
	{
		m_widPlayerList.alpha = 0;
	}
	
	public void add(string playerName)
	{
		// A name already listed is ignored, so no second row is made.
		if (m_dicPlayerInfos.ContainsKey(playerName))
		{
			return;
		}
		
		GameObject tmpObj 					= null;
		PlayerUnit tmpUnit 					= null;
		
		tmpObj 								= Instantiate(m_prefabPlayerUnit) as GameObject;
		tmpUnit 							= tmpObj.GetComponent<PlayerUnit>() as PlayerUnit;

		tmpUnit.m_Trans.parent 				= m_Grid.transform;
		tmpUnit.m_Trans.localScale			= new Vector3(1f, 1f, 1f);
		tmpUnit.m_Trans.localPosition		= new Vector3(0f, 0f, 0f);		
		
		tmpUnit.setName(playerName);
		
		m_dicPlayerInfos.Add(playerName, tmpUnit);
		
		m_Grid.Reposition();
		fresh();
	}
	
	public void remove(string playerName)
	{
		if (m_dicPlayerInfos.ContainsKey(playerName))
		{
			PlayerUnit tmpUnit = m_dicPlayerInfos[playerName];
			
			m_dicPlayerInfos.Remove(playerName);
			// DestroyImmediate removes the child now, so Reposition and the childCount test in
			// fresh no longer see it.
			DestroyImmediate(tmpUnit.gameObject);
			
			m_Grid.Reposition();
			fresh();
		}
	}
	
	public void removeAll()
	{
		// Finds rows through the grid's children, then empties the dictionary to match.
		PlayerUnit[] tmpAry = m_Grid.GetComponentsInChildren<PlayerUnit>();
		
		for (int i = 0; i < tmpAry.Length; i++)
		{
			DestroyImmediate(tmpAry[i].gameObject);
		}
		
		m_dicPlayerInfos.Clear();
	}
	
	private void fresh()
	{
		// Counts grid children, so anything else parented under the grid also counts toward a
		// page.
		if (m_Grid.transform.childCount <= m_nOnePageItemNum)
		{
			m_UIScrollView.ResetPosition();			
			m_UIScrollView.enabled = false;
			m_BGButton.enabled = false;
			m_MiddleButton.enabled = false;			
			m_SpeUIScrollBar.enabled = false;
		}
		else
		{
			m_UIScrollView.UpdatePosition();
			m_UIScrollView.enabled = true;
			m_BGButton.enabled = true;
			m_MiddleButton.enabled = true;
			m_SpeUIScrollBar.enabled = true;
		}		
	}
}
}

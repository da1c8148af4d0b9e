/*
 * Fills one history row with up to five copies of a symbol picture, the amount won and a
 * multiplier label. setStyle stores the four values and hides the five children history0 to
 * history4. It then shows the first quantity of them with the symbol's sprite. change copies
 * another row's values by passing them to setStyle.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Game20
{
	public class CHistoryUnit : MonoBehaviour 
	{
		private List<GameObject> m_listPicDispplayers;
		private GameObject m_txtTop;
		private GameObject m_txtDown;
		public int m_type;
		public int m_quantiy;
		public int m_money;
		public int m_rate;
		public CHistoryUnit()
		{

		}
		public void setStyle(int type,int quantiy,int money,int rate)
		{
			m_type = type;
			m_quantiy = quantiy;
			m_money = money;
			m_rate = rate;
			m_listPicDispplayers = new List<GameObject>();
			
			for(int i =0;i < 5; i++)
			{
				GameObject _pic = gameObject.transform.Find("history"+i).gameObject;
				_pic.SetActive(false);
				m_listPicDispplayers.Add(_pic);
			}

			// The quantity must be between 0 and 5, since only five pictures are collected above.
			for(int i=0; i< m_quantiy; i++)
			{
				m_listPicDispplayers[i].SetActive(true);
				UISprite _sprite = m_listPicDispplayers[i].GetComponent<UISprite>();
				_sprite.spriteName = m_type.ToString();
				// Symbol 9 uses a square 40x40 size, and every other symbol uses 46x40.
				if(m_type == 9)
				{
					_sprite.width = 40;
					_sprite.height = 40;
				}
				else{
					_sprite.width = 46;
					_sprite.height = 40;
				}
			}
			// Label children are found once and kept across calls.
			if(m_txtTop == null)
			{
				m_txtTop = 	gameObject.transform.Find("txtTop").gameObject;
			}
			UILabel _tui = m_txtTop.GetComponentInChildren<UILabel>();
			_tui.text = string.Empty ;
			if(m_txtDown ==null)
			{
				m_txtDown = gameObject.transform.Find("txtDown").gameObject;
			}
			UILabel _money = m_txtDown.GetComponentInChildren<UILabel>();
			_money.text = m_money+string.Empty;
			// The top label stays empty for a rate of 1 or less; a rate of 3 shows "X3".
			if(m_rate > 1)
			{
				_tui.text = "X" +m_rate;
			}
		}
		public void change(CHistoryUnit HistoryUnit)
		{
			this.setStyle(HistoryUnit.m_type,HistoryUnit.m_quantiy,HistoryUnit.m_money,HistoryUnit.m_rate);
		}
	}
}

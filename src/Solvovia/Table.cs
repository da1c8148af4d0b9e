/*
 * Drives one hall table tile: its number as digit sprites, its type as a background sprite and its
 * occupancy as up to sixteen person icons. A click sends a two-byte request with the table number
 * and hides the table list. The occupancy label is the only place the count is stored: number
 * parses it back, and updateUI enables entry only below 100.
 */
using UnityEngine;
using System;

namespace Solvovia
{
	public class Table : MonoBehaviour
	{
    	public UILabel labelNumber;
		public UISprite digitsInOne;
		public UISprite digitsInTen0;
		public UISprite digitsInTen1;

        public UIButton m_btnEnter;
        public UISprite[] m_sprPerson = new UISprite[16];
    
        private int tableNumber = 0;

		private bool _fixedTYpe = false;
		
		void Start() 
		{

            UIEventListener.Get(m_btnEnter.gameObject).onClick = onSelectTable;
		}

		/// <summary>
		/// Stores the zero-based index plus one; each digit sprite name is that digit plus one,
		/// zero-padded. Example: index 11 gives table 12, with digitsInTen0 "hn_03" for the units
		/// and digitsInTen1 "hn_02" for the tens.
		/// </summary>
		public int index
		{
			set
			{
				tableNumber = value + 1;
				if (tableNumber >= 10)
				{
					digitsInOne.enabled = false;
					digitsInTen0.enabled = true;
					digitsInTen1.enabled = true;
					digitsInTen0.spriteName = "hn_" + (tableNumber % 10 + 1).ToString("D2");
					digitsInTen1.spriteName = "hn_" + (tableNumber / 10 + 1).ToString("D2");
				}
				else
				{
					digitsInOne.enabled = true;
					digitsInTen0.enabled = false;
					digitsInTen1.enabled = false;
					digitsInOne.spriteName = "hn_" + (tableNumber + 1).ToString("D2");
				}
			}
		}

		public bool fixedType
		{
			set
			{
				_fixedTYpe = value;
				GetComponent<UISprite>().spriteName = value ? "hall_table1" : "hall_table2";
			}
			get
			{
				return _fixedTYpe;
			}
		}
	
		public int number
		{
			get
			{
				int number;

                if (int.TryParse(labelNumber.text, out number))
                {
					return number;
				}

				return 0;
			}
			set
			{
				// Values above 100 are ignored and leave the label unchanged.
				if (value > 100)
					return;

				labelNumber.text = value.ToString();
                updateUI();
			}
		}

		public void onSelectTable(GameObject go)
        {
            if (GameCenter.instance == null)
            {
                return;
            }
            if (GameCenter.instance.service == null)
            {
                return;
            }
			
            //登录房间
			byte[] logonSend ={ 11,  (byte)this.tableNumber};
            GameCenter.instance.service.send(logonSend);
			
			//隐藏桌子列表
			GameCenter.instance.tablePanel.gameObject.SetActive(false);
		}
		private void updateUI()
		{
			if (number >=100)
			{
				m_btnEnter.isEnabled = false;
			}
			else
			{
				m_btnEnter.isEnabled = true;
			}
			

			// The first number icons are shown. A visible icon keeps its sprite, so only newly
			// shown icons get a random pick: Range(0,4) yields 0 to 3, and both 2 and 3 map to p3.
			for (int i = 0; i < m_sprPerson.Length; i++)
			{
				if (number >= i + 1)
				{
					if (m_sprPerson[i].alpha == 0)
					{
						int colorType = UnityEngine.Random.Range(0,4);
						if (colorType == 0)
						{
							m_sprPerson[i].spriteName = "p1";
						}
						else if (colorType == 1)
						{
							m_sprPerson[i].spriteName = "p2";
						}
						else
						{
							m_sprPerson[i].spriteName = "p3";
						}
						m_sprPerson[i].alpha = 1;
					}					
				}
				else
				{
					m_sprPerson[i].alpha = 0;
				}
			}
		}
		public void hidePlayerIcon()
		{
			for (int i = 0; i < m_sprPerson.Length; i++)
			{
				m_sprPerson[i].alpha = 0;
			}
		}
	}
}

/*
 * A store page that re-lays out a shared store prefab when it starts. It hides the background,
 * title and tip children, sets the panel depths and positions the scroll view, then builds its
 * items. Each entry of m_AllProductList becomes one prefab instance under m_grid, named for
 * ordering and labelled with its title and description. The instance's button is wired to
 * OnBuyClick.
 */
using UnityEngine;
using System;
using Public;
using System.Collections.Generic;

namespace Game02
{
	public class JSNewMachineStorePage : MonoBehaviour {

		public Game02 m_Root;
		private int m_NowAddItemIndex = 0;
		private bool m_bUseAddSingleItemAni = false;
		public UISprite m_BG;
		
		/// <summary>
		/// Product data that CreateAllProductItems walks in list order; AddSingleProductItem reads
		/// one entry by index.
		/// </summary>
		List<NewMachineStoreItemData> m_AllProductList = new List<NewMachineStoreItemData>();
		
		public GameObject m_NewStoreItemPrefab;
		public UIGrid m_grid;

		void Awake()
		{
		}
		
		void Start () 
		{
			this.gameObject.transform.localPosition = new Vector2(0,0);
			
			GameObject removeObjChild = null;
			
			removeObjChild = this.gameObject.transform.Find ("BG").gameObject;
			removeObjChild.SetActive(false);
			
			removeObjChild = this.gameObject.transform.Find ("Title").gameObject;
			removeObjChild.SetActive(false);
			
			removeObjChild = this.gameObject.transform.Find ("GoogleIAPPage_Title").gameObject;
			removeObjChild.SetActive(false);
			
			removeObjChild = this.gameObject.transform.Find ("GoogleIAPPage_Tip").gameObject;
			removeObjChild.SetActive(false);
			
			// 移動 UI 位置
			UIPanel thisUIPanel = this.gameObject.GetComponent<UIPanel>();
			// Depth 21 for this panel and 22 for the scroll view panel draw the list above the
			// page itself.
			thisUIPanel.depth = 21;
			
			GameObject scrollViewObj = this.gameObject.transform.Find ("Scroll View").gameObject;
			
			// The scroll view moves up by 166 while its clip offset is set to -166, so the
			// clipping rectangle stays at the page origin and the content is shifted up.
			scrollViewObj.transform.localPosition = new Vector2( 0f, 166f);
			UIPanel mainPanel = scrollViewObj.GetComponent<UIPanel>();
			mainPanel.clipOffset = new Vector2(0f, -166f );
			mainPanel.depth = 22;

			// Clipping area of 1010 by 420 units.
			mainPanel.SetRect(0, 0, 1010, 420);
			
			// 設定路徑Item
			CreateItem();
		}
		
		void OnDestroy()
		{
		}
		
		public void CreateItem()
		{
		}
		
		void CreateAllProductItems()
		{
			for (int i=0;i<m_AllProductList.Count;i++)
			{
				AddSingleProductItem(i);
			}
		}
		
		
		void AddSingleProductItem(int Index)
		{
			// An index past the end of the list is ignored instead of throwing.
			if(Index < m_AllProductList.Count)
			{
				GameObject tmpItemGO = (GameObject)GameObject.Instantiate(m_NewStoreItemPrefab);
				tmpItemGO.transform.parent = m_grid.transform;
				tmpItemGO.name = m_AllProductList[Index].Title;
				// If the ID has an underscore and a numeric second part, the item is renamed to
				// that number padded to eight digits, so "x_42" becomes "00000042" and names
				// compare in numeric order. Otherwise the title set above stays as the name.
				string[] s = m_AllProductList[Index].ID.Split('_');
				if (s.Length >= 2)
				{
					int a = 0;
					if (int.TryParse(s[1], out a))
						tmpItemGO.name = string.Format("{0:D8}", a);
				}
				
				tmpItemGO.transform.localPosition =new Vector3( 0,0,0);
				tmpItemGO.transform.localScale = new Vector3(1,1,1);
				UIButton tmpButton = tmpItemGO.GetComponentInChildren<UIButton>();
				if( tmpButton != null )
				{
					tmpButton.name = m_AllProductList[Index].ID;
					// UIEventListener.Get returns the listener just added instead of adding a
					// second one.
					tmpButton.gameObject.AddComponent( typeof(UIEventListener) );
					UIEventListener.Get(tmpButton.gameObject).onClick = OnBuyClick;
					
				}
				UILabel TileLabel = tmpItemGO.gameObject.transform.FindChild ("ItemTitle").GetComponent<UILabel>();
				if( TileLabel != null )
				{
					TileLabel.text = m_AllProductList[Index].Title;
				}
				
				UILabel Description = tmpItemGO.gameObject.transform.FindChild ("ItemDescript").GetComponent<UILabel>();
				if( Description != null )
				{
					Description.text = m_AllProductList[Index].Description;
					Description.color = Color.white;
				}
				
				// Asks the grid to lay out its children again on its next update, after the new
				// item has been parented.
				m_grid.repositionNow = true;
			}
		}
		
		public void OnBuyClick(GameObject Sender)
		{
			if( Sender == null )
				return;
		}
	}
}

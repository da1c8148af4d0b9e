/*
 * Builds product rows by cloning a template, each named by its key. It reports each new row to
 * OnAddItemFinished, and reports clicks on clickable rows to OnCkickItem.
 */
using UnityEngine;
using UnityEngine.UI;

// GASH 商品清單 (uGUI): 以樣板複製一列, 名稱為商品代碼; 列建好後通知頁面填字, 可點的列點擊時通知頁面
public class UIItemsList : MonoBehaviour
{
	public delegate void CallbackEvent(GameObject Sender);

	public GameObject m_ItemTemplate;
	public Transform m_Content;

	public CallbackEvent OnCkickItem;
	public CallbackEvent OnAddItemFinished;

	public GameObject AddItem(string Key, bool bClickable)
	{
		GameObject Item = (GameObject)Instantiate(m_ItemTemplate);
		Item.name = Key;
		// Rows go under m_Content when it is set, otherwise under this object. Passing false keeps
		// the template's local layout.
		Item.transform.SetParent(m_Content != null ? m_Content : transform, false);
		Item.SetActive(true);

		Button Btn = Item.GetComponent<Button>();
		if (Btn != null)
		{
			Btn.interactable = bClickable;
			if (bClickable)
			{
				// The listener captures this row, so each click reports the row that was clicked.
				// The callback is read at click time, so it can be set later.
				Btn.onClick.AddListener(delegate { if (OnCkickItem != null) OnCkickItem(Item); });
			}
		}

		if (OnAddItemFinished != null)
		{
			OnAddItemFinished(Item);
		}
		return Item;
	}
}

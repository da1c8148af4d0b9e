/*
 * Lists items without a purchase step, filling each row from a tab-separated info string stored by
 * AddItem under the row's name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIVarietyPage : MonoBehaviour
{
	public UIGashMgr m_UIGashMgr;
	public UIItemsList m_ItemList;
	Dictionary<string, string> m_AllItems = new Dictionary<string, string>();

	void Awake()
	{
		m_ItemList.OnCkickItem = new UIItemsList.CallbackEvent(OnItemClick);
		m_ItemList.OnAddItemFinished = new UIItemsList.CallbackEvent(OnAddItemFinished);
	}

	void OnItemClick(GameObject Sender)
	{
	}

	void OnAddItemFinished(GameObject Sender)
	{
		if (m_AllItems.ContainsKey(Sender.name))
		{
			// Fields 0 and 1 are joined by a tab as the description and field 2 is the price, so
			// at least three fields are needed.
			string[] Temp = m_AllItems[Sender.name].Split('\t');
			Sender.transform.Find("Description").GetComponent<Text>().text = Temp[0] + '\t' + Temp[1];
			Sender.transform.Find("Prize").GetComponent<Text>().text = Temp[2];
		}
	}

	public void AddItem(string Key, string ItemInfo)
	{
		// Duplicate keys are ignored, so the first info string for a name is kept.
		if (!m_AllItems.ContainsKey(Key))
		{
			m_AllItems.Add(Key, ItemInfo);
			m_ItemList.AddItem(Key, false);
		}
	}

	void OnBuyItemSuccess(string Message)
	{
		m_UIGashMgr.SetMessageText("Buy Item Success = " + Message);
	}

	void OnBuyItemFail(string Message)
	{
		m_UIGashMgr.SetMessageText("Buy Item Fail = " + Message);
	}
}

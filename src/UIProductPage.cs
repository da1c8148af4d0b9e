/*
 * Lists purchasable items and starts a purchase through GASHAPI when one is clicked. Rows are
 * keyed by name; AddItem stores a tab-separated info string and the list's callback later fills
 * the row from it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIProductPage : MonoBehaviour
{
	public UIGashMgr m_UIGashMgr;

	public UIItemsList m_ItemList;
        public Text Message;
	Dictionary<string, string> m_AllItems = new Dictionary<string, string>();

	void Awake()
	{
		m_ItemList.OnCkickItem = new UIItemsList.CallbackEvent(OnItemClick);
		m_ItemList.OnAddItemFinished = new UIItemsList.CallbackEvent(OnAddItemFinished);
	}

	/// <summary>
	/// The clicked object's name is the key passed to BuyItem, so it must equal an Item value from
	/// the Info reply.
	/// </summary>
	void OnItemClick(GameObject Sender)
	{
		Debug.Log(Sender.name + " OnClick!!!");
		List<string> CustomPara = new List<string>();
		CustomPara.Add(Lobby.BasicInfo.playerName);
		CustomPara.Add("AndroidHD");
		GASHAPI.Instance.BuyItem(Sender.name, "PAID", CustomPara, new GASHAPI.CallbackDelegate(OnBuyItemSuccess), new GASHAPI.CallbackDelegate(OnBuyItemFail));
		Debug.Log(Sender.name + " OnClick!!!");
	}

	void OnAddItemFinished(GameObject Sender)
	{
		if (m_AllItems.ContainsKey(Sender.name))
		{
			// Needs at least five tab-separated fields: 0 is the name, 1 and 2 form the price, 4
			// the description; field 3 is not shown.
			string[] Temp = m_AllItems[Sender.name].Split('\t');
			Sender.transform.Find("Name").GetComponent<Text>().text = Temp[0];
			Sender.transform.Find("Prize").GetComponent<Text>().text = Temp[1] + ' ' + Temp[2];
			Sender.transform.Find("Description").GetComponent<Text>().text = Temp[4];
		}
	}

	public void AddItem(string Key, string ItemInfo)
	{
                Message.gameObject.SetActive(false);
		if (!m_AllItems.ContainsKey(Key))
		{
			m_AllItems.Add(Key, ItemInfo);
			m_ItemList.AddItem(Key, true);
		}
	}

        public void NoItem()
        {
            Message.gameObject.SetActive(true);
            Message.text = Utility.RentetiaUtility.GetSystemMsg(25263);
        }

	/// <summary>
	/// Success and failure both report the message and close the page by invoking its close button.
	/// </summary>
	void OnBuyItemSuccess(string Message)
	{
		m_UIGashMgr.SetMessageText("Buy Item Success = " + Message);
		m_UIGashMgr.m_CloseBtn.onClick.Invoke();
	}

	void OnBuyItemFail(string Message)
	{
		m_UIGashMgr.SetMessageText("Buy Item Fail = " + Message);
		m_UIGashMgr.m_CloseBtn.onClick.Invoke();
	}
}

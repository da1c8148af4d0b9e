/*
 * Fetches product information through the GASHAPI singleton using the scene-configured IDs. On
 * success it fills the product page and starts a coroutine that downloads the banner image.
 * Failures and any missing API end up in SetMessageText.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

// GASH 點數卡儲值畫面 (uGUI, StorePointMgr.m_UIGASH)
public class UIGashMgr : MonoBehaviour
{
	[Serializable]
	public class NormalPage
	{
		public RawImage m_BannerImg;
		public InputField m_PswInput;
	}

	public NormalPage m_NormalPage = new NormalPage();
	public Button m_CloseBtn;
	public UIProductPage m_ProductPage;

	// GASH 帳號設定 (場景設定)
	public string m_CPID = string.Empty;
	public string m_GameID = string.Empty;
	public string m_Currency = string.Empty;
	public List<string> m_WebServiceUrls = new List<string>();
	public GASHAPI.GashSrvType m_SrvType;

	// 向 GASH 取商品資訊; 成功後載入橫幅圖
	public void InitGashAPI()
	{
		if (GASHAPI.Instance == null)
		{
			SetMessageText("GASH API not found");
			return;
		}
		// Passes a copy of the URL list, so whatever the API does with it leaves the scene's list
		// unchanged.
		GASHAPI.Instance.Init(m_CPID, m_GameID, m_Currency, OnInfoSuccess, OnInfoFail, new List<string>(m_WebServiceUrls), m_SrvType);
	}

	private void OnInfoSuccess(string Message)
	{
		// The success callback's string is parsed as JSON into GASHAPI.Info.
		GASHAPI.Info Info = JsonConvert.DeserializeObject<GASHAPI.Info>(Message);
		if (m_ProductPage != null)
		{
			// 商品頁: 名稱, 價格, 幣別, 數量, 說明
			if (Info.Get_Res == null || Info.Get_Res.Length == 0)
			{
				m_ProductPage.NoItem();
			}
			else
			{
				foreach (GASHAPI.Res Res in Info.Get_Res)
				{
					// Each product becomes one tab-separated line: name, price, currency, count,
					// about. The item code is passed as the key.
					m_ProductPage.AddItem(Res.Item, Res.Name + "\t" + Res.Price + "\t" + Res.Currency + "\t" + Res.Count + "\t" + Res.About);
				}
			}
		}
		// The banner is loaded even when no product page is set.
		if (!string.IsNullOrEmpty(Info.Get_BannerImgURL))
		{
			StartCoroutine(LoadBanner(Info.Get_BannerImgURL));
		}
	}

	private void OnInfoFail(string Message)
	{
		SetMessageText(Message);
	}

	private IEnumerator LoadBanner(string URL)
	{
		WWW Www = new WWW(URL);
		yield return Www;
		// On a download error, or with no banner image set, the texture is left as it was. The WWW
		// object is disposed either way.
		if (string.IsNullOrEmpty(Www.error) && m_NormalPage.m_BannerImg != null)
		{
			m_NormalPage.m_BannerImg.texture = Www.texture;
		}
		Www.Dispose();
	}

	// 在 GASH 的訊息框顯示一段訊息
	public void SetMessageText(string Message)
	{
		// With no API instance the message only goes to the log, not to the message box.
		if (GASHAPI.Instance == null)
		{
			Debug.Log("UIGashMgr: " + Message);
			return;
		}
		MsgBox.Instance.Show(Message, null, null);
	}
}

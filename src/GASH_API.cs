/*
 * Runs purchase and point-storing requests against a remote service and a list of game web service
 * URLs, posting JSON through WWW and Newtonsoft.Json. Init posts an Info request whose item list
 * BuyItem later searches. Authority posts a pin and, on success, asks the player through MsgBox to
 * confirm; the store request then goes to the game web service URLs in shuffled order, moving to
 * the next one on timeout. PostJson is the one coroutine behind every request and parses each
 * reply by m_PostType, while Update enforces the timeout. Only one request is tracked at a time,
 * so a new call overwrites m_WWW, m_PostType and the callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Text;

public class GASHAPI : MonoBehaviour
{
	/// <summary>
	/// Chooses the base address that Init assigns to GashSrvURL; the Info, UserPin and ResBuy paths
	/// are appended to it.
	/// </summary>
	public enum GashSrvType
	{
		Test,
		Stage,
		Normal
	}

	/// <summary>
	/// Kind of the request in flight. PostJson reads it to pick the reply type, and both PostJson
	/// and Update read it to pick the failure suffix and whether a timeout fails over.
	/// </summary>
	public enum PostType
	{
		Info,
		Authority,
		Store,
		BuyItem
	}

	public delegate void CallbackDelegate(string Message);
	/// <summary>
	/// m_OnFail is replaced by every PostJson call; m_OnSuccess is set only when an Authority reply
	/// succeeds, and the store request and its dialog report to it.
	/// </summary>
	private CallbackDelegate m_OnFail = null;
	private CallbackDelegate m_OnSuccess = null;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; MsgBox.Instance parents its dialog to this object, so
	/// a GASHAPI must be alive before any dialog is shown.
	/// </summary>
	private static GASHAPI m_GashAPI;
	public static GASHAPI Instance
	{
		get { return m_GashAPI; }
	}

	private float m_Timeout;
	private bool bStartTimeoutCountdown = false;
	/// <summary>
	/// Switching this on records the current real time, so every PostJson call restarts the
	/// countdown that Update checks against m_Timeout.
	/// </summary>
	private bool m_bStartTimeoutCountdown
	{
		get { return bStartTimeoutCountdown; }
		set
		{
			bStartTimeoutCountdown = value;
			if (bStartTimeoutCountdown)
			{
				m_ConnectStartTime = Time.realtimeSinceStartup;
			}
		}
	}
	/// <summary>
	/// Disabled while a request is pending so the UI takes no input, and enabled again when a
	/// reply, a dialog or a timeout ends the wait.
	/// </summary>
	public GameObject m_EventSystem;
	public GameObject m_MsgBoxPrefab;
	private WWW m_WWW;
	private float m_ConnectStartTime;

	/// <summary>
	/// Timeout in seconds: 300 for Info and Authority, 25 once the store step has started; BuyItem
	/// uses whichever value was set last.
	/// </summary>
	private int DefaultTimeout = 300;
	[HideInInspector]
	public PostType m_PostType;
	private string m_PostURL = string.Empty;
	/// <summary>
	/// Shuffled copy of the URLs given to Init; WebSrvIndex points at the one the store request is
	/// using.
	/// </summary>
	private List<string> GameWebSrvUrlList = new List<string>();
	private string m_CPID;
	private string m_GameID;
	private List<string> m_CustomPara = new List<string>();
	private string m_RcvGameWebSrvMsg;
	Dictionary<string, string> m_Headers = new Dictionary<string, string>();

	int WebSrvIndex;
	string TimeOutMSG = string.Empty;

	string GashSrvURL = string.Empty;
	private string InfoURL
	{
		get { return GashSrvURL + "/Info"; }
	}

	private string AuthorityURL
	{
		get { return GashSrvURL + "/UserPin"; }
	}

	private string BuyItemURL
	{
		get { return GashSrvURL + "/ResBuy"; }
	}

	/// <summary>
	/// Items from the last successful Info reply; BuyItem finds its item here, so it has nothing to
	/// match before Init has succeeded.
	/// </summary>
	private List<Res> m_ResItemData = new List<Res>();

	public struct PA
	{
		public string ID;
		public string Name;
		public string Currency;
	}

	public struct Res
	{
		public string Item;
		public string Name;
		public string Currency;
		public decimal Price;
		public PA[] Open_PA;
		public string About;
		public int Count;
	}

	public struct Info
	{
		public string Set_CPID;		//設定
		public string Set_GameID;		//設定
		public string Get_BannerImgURL;
		public string Get_BannerLinkURL;
		public Res[] Get_Res;		//回傳

		//在Post加入
		public string ClinetIP;
		//反饋系統回應碼
		public int RetID;
		//反饋系統錯誤字串
		public string RetStr;
		//毫秒
		public int Millisecond;
	}

	public struct UserPin
	{
		public string Set_CPID;		//設定
		public string Set_GameID;		//設定
		public string Set_Pin;		//設定
		public string Set_UData1;		//設定
		public string Set_UData2;		//設定
		public Res Get_Res;			//回傳
		public decimal Get_Exchange;	//回傳
		public double Get_CPPoint;		//回傳
		public long Get_TID;			//回傳
		public string Get_OTP;			//回傳

		//在Post加入
		public string ClinetIP;
		//反饋系統回應碼
		public int RetID;
		//反饋系統錯誤字串
		public string RetStr;
		//毫秒
		public int Millisecond;
	}

	public struct CpPin
	{
		public string Set_CPID;		//設定
		public string Set_UIP;			//設定
		public string Set_OTP;		//設定
		public long Set_TID;			//設定
		public string Set_CPData1;		//設定
		public string Set_CPData2;		//設定
		public double Get_CPPoint;		//回傳
		public string Get_PAID;		//回傳
		public string Get_UData1;		//回傳
		public string Get_UData2;		//回傳
		public Res[] Get_Res;		//回傳
		public string Get_StoreTime;		//回傳

		//在Post加入
		public string ClinetIP;
		//反饋系統回應碼
		public int RetID;
		//反饋系統錯誤字串
		public string RetStr;
		//毫秒
		public int Millisecond;
	}
	/// <summary>
	/// Built when an Authority reply succeeds and resent unchanged to each game web service URL in
	/// turn.
	/// </summary>
	CpPin StoreSendData;

	public struct ResBuy
	{
		public string Set_CPID;		//設定
		public string Set_GameID;		//設定
		public string Set_CPReturnURL;	//設定
		public string Set_PAID;		//設定
		public Res[] Set_Res;		//設定
		public string Set_UData1;		//設定 	ex: Name
		public string Set_UData2;		//設定 	ex: Name
		public string Get_URL;			//回傳

		//在Post加入
		public string ClinetIP;
		//反饋系統回應碼
		public int RetID;
		//反饋系統錯誤字串
		public string RetStr;
		//毫秒
		public int Millisecond;
	}

	void Awake()
	{
		m_GashAPI = this;
	}

	void OnDestroy()
	{
		if (m_WWW != null)
		{
			m_WWW.Dispose();
		}

		m_GashAPI = null;
	}

	/// <summary>
	/// Polls the countdown each frame, since PostJson only waits for the WWW to finish.
	/// </summary>
	void Update()
	{
		if (m_bStartTimeoutCountdown)
		{
			// Example: a request started at 100.0 s with a 25 s timeout fails here on the first
			// frame after 125.0 s.
			if (Time.realtimeSinceStartup - m_ConnectStartTime > m_Timeout)
			{
				m_bStartTimeoutCountdown = false;
				if (m_PostType == PostType.Info)
				{
					TimeOutMSG = "_I";
				}
                    else if (m_PostType == PostType.Store)
				{
					TimeOutMSG = "_C";
				}
                    else if (m_PostType == PostType.Authority)
				{
					TimeOutMSG = "_U";
				}

                    // A store timeout moves on to the next shuffled URL with a fresh 25 s
                    // countdown, because PostJson switches the countdown back on.
                    if (m_PostType == PostType.Store)
                    {
                        WebSrvIndex++;
                        DefaultTimeout = 25;
                        m_PostType = PostType.Store;
                        if (WebSrvIndex < GameWebSrvUrlList.Count)
                        {
                            m_PostURL = GameWebSrvUrlList[WebSrvIndex];
                            StartCoroutine(PostJson(m_PostURL, new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(StoreSendData)), m_Headers, DefaultTimeout, m_OnSuccess, m_OnFail));
                        }
                        else
                        {
                            // All URLs tried: the index is reset so the next confirmed store
                            // starts from the first URL, and the failure reaches m_OnFail as "time
                            // out_C".
                            if (m_EventSystem != default(GameObject))
                            {
                                m_EventSystem.SetActive(true);
                            }

                            WebSrvIndex = 0;
                            m_WWW.Dispose();
                            m_WWW = null;
                            if (m_OnFail != null)
                            {
                                m_OnFail("time out" + TimeOutMSG);
                            }
                        }
                    }
                    else
				{
					// Other request kinds get no retry. With m_WWW nulled, the waiting PostJson
					// stops at its null check when it resumes instead of reporting again.
					if (m_EventSystem != default(GameObject))
					{
						m_EventSystem.SetActive(true);
					}
					m_WWW.Dispose();
					m_WWW = null;
					if (m_OnFail != null)
					{
						m_OnFail("time out" + TimeOutMSG);
					}
				}
			}
		}
	}
    public List<Res> GetResItemData()
    {
        return m_ResItemData;
    }
	/// <summary>
	/// Must run before Authority or BuyItem: it stores the IDs, sets the headers and base URL they
	/// reuse, and loads the item list. OnSuccess receives the raw reply JSON only when its RetID is
	/// 1.
	/// </summary>
	public void Init(string CPID, string GameID, string CurrencyType, CallbackDelegate OnSuccess, CallbackDelegate OnFail, List<string> WebServiceUrlList, GashSrvType SrvType)
	{
		m_CPID = CPID;
		m_GameID = GameID;
		m_CustomPara.Clear();

		DefaultTimeout = 300;
		switch (SrvType)
		{
		case GashSrvType.Test:
			GashSrvURL = "http://203.0.113.10:40005";
			break;
		case GashSrvType.Stage:
			GashSrvURL = "https://stage-gpsv4.gashplus.com:40004";
			break;
		case GashSrvType.Normal:
			GashSrvURL = "https://gpsv4.gashplus.com:40004";
			break;
		}

		// Moves the caller's URLs into GameWebSrvUrlList in random order, one random pick per
		// pass, leaving WebServiceUrlList empty. Example: [A, B, C] might become [C, A, B].
		GameWebSrvUrlList.Clear();
		int RandomIndex = 0;
		while (WebServiceUrlList.Count > 0)
		{
			RandomIndex = Random.Range(0, WebServiceUrlList.Count);
			GameWebSrvUrlList.Add(WebServiceUrlList[RandomIndex]);
			WebServiceUrlList.RemoveAt(RandomIndex);
		}
		WebSrvIndex = 0;

		Info JasonData;
		JasonData.Set_CPID = m_CPID;
		JasonData.Set_GameID = m_GameID;
		JasonData.Get_BannerImgURL = string.Empty;
		JasonData.Get_BannerLinkURL = string.Empty;
		JasonData.Get_Res = null;
		JasonData.ClinetIP = NetworkUtils.localAddress.ToString();
		JasonData.RetID = 0;
		JasonData.RetStr = string.Empty;
		JasonData.Millisecond = 0;

		// Set only here and shared by every later request.
		m_Headers.Clear();
		m_Headers.Add("Content-Type", "application/json");

		m_PostType = PostType.Info;
		m_PostURL = InfoURL;
		StartCoroutine(PostJson(m_PostURL, new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(JasonData)), m_Headers, DefaultTimeout, OnSuccess, OnFail));
	}

	/// <summary>
	/// Sends a pin for checking, with CustomPara as the user data fields. On success no callback
	/// runs yet: the player is asked to confirm, and the result arrives later from the store step.
	/// </summary>
	public void Authority(string Psw, List<string> CustomPara, CallbackDelegate OnSuccess, CallbackDelegate OnFail)
	{
		UserPin UserPinInfo = new UserPin();
		UserPinInfo.Set_CPID = m_CPID;
		UserPinInfo.Set_GameID = m_GameID;
		UserPinInfo.Set_Pin = Psw;
		UserPinInfo.Set_UData1 = string.Empty;
		UserPinInfo.Set_UData2 = string.Empty;

		m_CustomPara = CustomPara;

		DefaultTimeout = 300;
		bool ParaError = false;
		// CustomPara must be non-null with a non-empty first entry, otherwise OnFail gets a fixed
		// message and nothing is sent. A second entry fills Set_UData2; further entries are
		// ignored.
		if (CustomPara != null)
		{
			if (CustomPara.Count > 0)
			{
				UserPinInfo.Set_UData1 = CustomPara[0];
				if (string.IsNullOrEmpty(UserPinInfo.Set_UData1))
				{
					ParaError = true;
				}
				else
				{
					if (CustomPara.Count > 1)
					{
						UserPinInfo.Set_UData2 = CustomPara[1];
					}
				}
			}
			else
			{
				ParaError = true;
			}
		}
		else
		{
			ParaError = true;
		}

		if (ParaError)
		{
			if (OnFail != null)
			{
				//動態取得暱稱或識別碼失敗
				OnFail("暱稱取得失敗");
			}
			return;
		}

		UserPinInfo.Get_Exchange = 0;
		UserPinInfo.Get_CPPoint = 0;
		UserPinInfo.Get_TID = 0;
		UserPinInfo.Get_OTP = string.Empty;

		UserPinInfo.ClinetIP = NetworkUtils.localAddress.ToString();
		UserPinInfo.RetID = 0;
		UserPinInfo.RetStr = string.Empty;
		UserPinInfo.Millisecond = 0;

		m_PostType = PostType.Authority;
		m_PostURL = AuthorityURL;
		StartCoroutine(PostJson(m_PostURL, new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(UserPinInfo)), m_Headers, DefaultTimeout, OnSuccess, OnFail));
	}

	/// <summary>
	/// Buys one item from m_ResItemData, matched on its Item field. On success the reply's URL is
	/// opened and OnSuccess gets the raw JSON; an unknown item fails at once without a request.
	/// </summary>
	public void BuyItem(string ItemName, string PAID, List<string> CustomPara, CallbackDelegate OnSuccess, CallbackDelegate OnFail)
	{
		int index = m_ResItemData.FindIndex(delegate(Res item) { return item.Item.Equals(ItemName); });
		if (index != -1)
		{
			List<Res> ItemData = new List<Res>();
			ItemData.Add(m_ResItemData[index]);

			ResBuy ResBuyData = new ResBuy();
			ResBuyData.Set_CPID = m_CPID;
			ResBuyData.Set_GameID = m_GameID;
			ResBuyData.Set_CPReturnURL = string.Empty;
			ResBuyData.Set_PAID = PAID;
			ResBuyData.Set_Res = ItemData.ToArray();
			ResBuyData.Set_UData1 = string.Empty;
			ResBuyData.Set_UData2 = string.Empty;

			m_CustomPara = CustomPara;
			// Unlike Authority, missing custom entries are allowed and leave the user data fields
			// empty.
			if (CustomPara != null && CustomPara.Count > 0)
			{
				ResBuyData.Set_UData1 = CustomPara[0];
				if (CustomPara.Count > 1)
				{
					ResBuyData.Set_UData2 = CustomPara[1];
				}
			}
			ResBuyData.Get_URL = string.Empty;

			ResBuyData.ClinetIP = NetworkUtils.localAddress.ToString();
			ResBuyData.RetID = 0;
			ResBuyData.RetStr = string.Empty;
			ResBuyData.Millisecond = 0;

			m_PostType = PostType.BuyItem;
			m_PostURL = BuyItemURL;
			StartCoroutine(PostJson(m_PostURL, new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(ResBuyData)), m_Headers, DefaultTimeout, OnSuccess, OnFail));
		}
		else
		{
			if (OnFail != null)
			{
				OnFail("無此品項!!!");
			}
		}
	}

	/// <summary>
	/// Blocks UI input and starts the countdown, then waits for the reply and turns it into one
	/// OnSuccess or OnFail call by m_PostType. Authority success and any Store reply end in a
	/// MsgBox dialog instead.
	/// </summary>
	IEnumerator PostJson(string URL, byte[] Data, Dictionary<string,string> Headers, float Timeout, CallbackDelegate OnSuccess, CallbackDelegate OnFail)
	{
		m_WWW = new WWW(URL, Data, Headers);

		m_OnFail = OnFail;
		m_Timeout = Timeout;
		m_bStartTimeoutCountdown = true;
		if (m_EventSystem != default(GameObject))
		{
			m_EventSystem.SetActive(false);
		}
		yield return m_WWW;
		// Update nulls m_WWW on timeout and has already reported the failure.
		if (m_WWW == default(WWW))
		{
			yield break;
		}

		if (m_WWW.isDone)
		{
			string SuccessMsg = string.Empty;
			string FailMsg = string.Empty;

			if (!string.IsNullOrEmpty(m_WWW.error))
			{
				FailMsg = m_WWW.error;
			}
			else
			{
				//網站無法連線
				if (m_WWW.bytes.Length == 0 || string.IsNullOrEmpty(m_WWW.text))
				{
					FailMsg = Utility.RentetiaUtility.GetSystemMsg(25264);
				}
				else
				{
					try
					{
						string ResultStr = string.Empty;

						switch (m_PostType)
						{
						case PostType.Info:
							ResultStr = System.Text.Encoding.UTF8.GetString(m_WWW.bytes);
							Info ResultDataInfo = JsonConvert.DeserializeObject<Info>(ResultStr);

							// RetID 1 marks success; the item list is replaced only then, so a
							// failed Info keeps the previous list.
							if (ResultDataInfo.RetID == 1)
							{
								m_ResItemData.Clear();
								if (ResultDataInfo.Get_Res != null && ResultDataInfo.Get_Res.Length > 0)
								{
									m_ResItemData.AddRange(ResultDataInfo.Get_Res);
								}
								SuccessMsg = ResultStr;
							}
							else
							{
								FailMsg = ResultDataInfo.RetStr;
							}

							break;
						case PostType.Authority:
							ResultStr = System.Text.Encoding.UTF8.GetString(m_WWW.bytes);
							UserPin ResultDataUserPin = JsonConvert.DeserializeObject<UserPin>(ResultStr);

							// Cleared first so a failed Authority leaves no success callback
							// behind for the store step.
							m_OnSuccess = null;
							if (ResultDataUserPin.RetID == 1)
							{
							    	CpPin StorePointInfo;
							    	StorePointInfo.Set_CPID = m_CPID;
							    	StorePointInfo.Set_UIP = ResultDataUserPin.ClinetIP;
							    	StorePointInfo.Set_OTP = ResultDataUserPin.Get_OTP;
							    	StorePointInfo.Set_TID = ResultDataUserPin.Get_TID;
							    	StorePointInfo.Set_CPData1 = string.Empty;
							    	StorePointInfo.Set_CPData2 = string.Empty;
							    	StorePointInfo.Get_CPPoint = 0;
							    	StorePointInfo.Get_PAID = string.Empty;
							    	StorePointInfo.Get_UData1 = string.Empty;
							    	StorePointInfo.Get_UData2 = string.Empty;
							    	StorePointInfo.Get_Res = null;
							    	StorePointInfo.Get_StoreTime = string.Empty;

							    	StorePointInfo.ClinetIP = NetworkUtils.localAddress.ToString();
							    	StorePointInfo.RetID = 0;
							    	StorePointInfo.RetStr = string.Empty;
							    	StorePointInfo.Millisecond = 0;
							    	StoreSendData = StorePointInfo;

								// The dialog shows the returned point amount between two system
								// messages; confirm sends StoreSendData through OnStorePointClick
								// and cancel reports through m_OnFail.
								m_OnSuccess = OnSuccess;
								//是否確認儲值 點數是：ResultDataUserPin.Get_CPPoint 點
								MsgBox.Instance.Show(Utility.RentetiaUtility.GetSystemMsg(25265) + ' ' + ResultDataUserPin.Get_CPPoint.ToString() + Utility.RentetiaUtility.GetSystemMsg(25266), OnStorePointClick, OnCancelStorePoint);

								if (m_EventSystem != default(GameObject))
								{
									m_EventSystem.SetActive(true);
								}
								// The countdown stops while the player decides, so the dialog has
								// no timeout.
								m_bStartTimeoutCountdown = false;
								yield break;
							}
							else
							{
								FailMsg = ResultDataUserPin.RetStr;
							}

							break;
						case PostType.Store:
							ResultStr = System.Text.Encoding.UTF8.GetString(m_WWW.bytes);
							// The store reply is not parsed: its raw text is shown, and the
							// pressed button passes that text to m_OnSuccess or m_OnFail.
							m_RcvGameWebSrvMsg = ResultStr;
							MsgBox.Instance.Show(ResultStr, OnClickMsgSure, OnClickMsgCancel);

							if (m_EventSystem != default(GameObject))
							{
								m_EventSystem.SetActive(true);
							}
							m_bStartTimeoutCountdown = false;
							yield break;
						case PostType.BuyItem:
							ResultStr = System.Text.Encoding.UTF8.GetString(m_WWW.bytes);
							ResBuy ResultDataResBuy = JsonConvert.DeserializeObject<ResBuy>(ResultStr);
							if (ResultDataResBuy.RetID == 1)
							{
								SuccessMsg = ResultStr;
								// The purchase continues at Get_URL, opened through
								// Application.OpenURL.
								Application.OpenURL(ResultDataResBuy.Get_URL);
							}
							else
							{
								FailMsg = ResultDataResBuy.RetStr;
							}

							break;
						}
					}
					catch (System.Exception E)
					{
						// A reply that fails to parse becomes a failure carrying the exception
						// message.
						SuccessMsg = string.Empty;
						FailMsg = E.Message;
					}
				}
			}

			if (m_EventSystem != default(GameObject))
			{
				m_EventSystem.SetActive(true);
			}
			// SuccessMsg is set only by an Info or BuyItem reply with RetID 1.
			if (!string.IsNullOrEmpty(SuccessMsg))
			{
				m_bStartTimeoutCountdown = false;
				if (OnSuccess != null)
				{
					OnSuccess(SuccessMsg);
				}
			}
			else
			{
				if (OnFail != null)
				{
					// Failures are tagged by kind: "_U" for Authority, "_I" for Info, nothing for
					// BuyItem.
					if (m_PostType == PostType.Authority)
					{
						FailMsg += "_U";
						OnFail(FailMsg);
						m_bStartTimeoutCountdown = false;
					}
					else if (m_PostType == PostType.Store)
					{
						// A failed store reply calls nothing; input stays blocked and the
						// countdown keeps running, so Update later tries the next URL or reports
						// "time out_C".
						if (m_EventSystem != default(GameObject))
						{
							m_EventSystem.SetActive(false);
						}
					}
					else if (m_PostType == PostType.Info)
					{
						FailMsg += "_I";
						OnFail(FailMsg);
						m_bStartTimeoutCountdown = false;
					}
					else if (m_PostType == PostType.BuyItem)
					{
						OnFail(FailMsg);
						m_bStartTimeoutCountdown = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts the store request at the current URL with a 25 s timeout and the callbacks kept from
	/// Authority.
	/// </summary>
	void OnStorePointClick()
	{
		DefaultTimeout = 25;
		m_PostType = PostType.Store;
		m_PostURL = GameWebSrvUrlList[WebSrvIndex];
		StartCoroutine(PostJson(m_PostURL, new UTF8Encoding().GetBytes(JsonConvert.SerializeObject(StoreSendData)), m_Headers, DefaultTimeout, m_OnSuccess, m_OnFail));
	}

	/// <summary>
	/// Reports a system message through the last OnFail.
	/// </summary>
	void OnCancelStorePoint()
	{
		if (m_OnFail != null)
		{
			m_OnFail(Utility.RentetiaUtility.GetSystemMsg(25262));
		}
	}

	/// <summary>
	/// Both store dialog buttons pass on the raw store reply and then clear it.
	/// </summary>
	void OnClickMsgSure()
	{
		if (m_OnSuccess != null)
		{
			m_OnSuccess(m_RcvGameWebSrvMsg);
		}
		m_RcvGameWebSrvMsg = string.Empty;
	}

	void OnClickMsgCancel()
	{
		if (m_OnFail != null)
		{
			m_OnFail(m_RcvGameWebSrvMsg);
		}
		m_RcvGameWebSrvMsg = string.Empty;
	}
}

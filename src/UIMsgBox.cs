/*
 * Runs a stack of modal message boxes on one shared panel found under the loading object. Show
 * skips text that is already pending and pushes a new MsgBoxInfo onto m_AllMsgInfo. SetMessageInfo
 * renders the last entry, so the newest box sits on top and closing it reveals the one beneath.
 * While the lobby loads, Show queues entries and OnLobbyLoaded replays them later. Clicks pop the
 * top entry, run its callback and may advance a tutorial step counter in XMain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIMsgBox : MonoBehaviour
{
	/// <summary>
	/// Lazily finds the child named UIMsgBox under XMain.instance._loading and caches it. Show and
	/// SetMessageInfo go through this property, while the other static members read Current
	/// directly and so depend on an earlier Show.
	/// </summary>
	private static UIMsgBox m_Current
	{
		get
		{
			if (UIMsgBox.Current == null)
			{
				UIMsgBox.Current = XMain.instance._loading.transform.Find("UIMsgBox").GetComponent<UIMsgBox>();
			}
			return UIMsgBox.Current;
		}
	}

	/// <summary>
	/// Returns -1 rather than 0 when no box has been bound, so callers can tell "never shown" apart
	/// from "nothing pending".
	/// </summary>
	public static int MsgInfoCount
	{
		get
		{
			if (UIMsgBox.Current == null)
			{
				return -1;
			}
			return UIMsgBox.Current.m_AllMsgInfo.Count;
		}
	}

	private void Awake()
	{
		UIEventListener uieventListener = UIEventListener.Get(this.m_OkBtn.gameObject);
		uieventListener.onClick = new UIEventListener.VoidDelegate(this.OnBtnClick);
		uieventListener = UIEventListener.Get(this.m_OnlyOkBtn.gameObject);
		uieventListener.onClick = new UIEventListener.VoidDelegate(this.OnBtnClick);
		uieventListener = UIEventListener.Get(this.m_CancelBtn.gameObject);
		uieventListener.onClick = new UIEventListener.VoidDelegate(this.OnBtnClick);
		// Default title and captions are looked up once here. A blank or whitespace-only result
		// falls back to a fixed English string.
		this.m_DefaultTitle = Utility.RentetiaUtility.GetSystemMsg(107000);
		this.m_DefaultOkCaption = Utility.RentetiaUtility.GetSystemMsg(0xA7);
		this.m_DefaultCanelCaption = Utility.RentetiaUtility.GetSystemMsg(0xA8);
		this.m_Message.supportEncoding = true;
		GameObject gameObject = base.gameObject.transform.Find("BG/CancelBtn/Caption").gameObject;
		this.m_CanelBtnCaption = gameObject.GetComponent<UILabel>();
		if (string.IsNullOrEmpty(this.m_DefaultTitle.Trim()))
		{
			this.m_DefaultTitle = "Hint";
		}
		if (string.IsNullOrEmpty(this.m_DefaultOkCaption.Trim()))
		{
			this.m_DefaultOkCaption = "OK";
		}
		if (string.IsNullOrEmpty(this.m_DefaultCanelCaption.Trim()))
		{
			this.m_DefaultCanelCaption = "Canel";
		}
		// Makes the message area clickable by adding OpenURLOnClick and a 550 x 230 collider when
		// the prefab lacks them. An existing collider keeps its own size.
		GameObject gameObject2 = this.m_MessageWidget.gameObject;
		if (gameObject2.GetComponent<OpenURLOnClick>() == null)
		{
			gameObject2.AddComponent("OpenURLOnClick");
		}
		if (gameObject2.GetComponent<BoxCollider>() == null)
		{
			gameObject2.AddComponent("BoxCollider");
			gameObject2.GetComponent<BoxCollider>().size = new Vector3(550f, 230f, 0f);
		}
	}

	private void OnDestroy()
	{
		if (UIMsgBox.Current != null)
		{
			UnityEngine.Object.Destroy(UIMsgBox.Current);
			UIMsgBox.Current = null;
		}
	}

	private void Update()
	{
		if (this.m_bCountdownMsg)
		{
			// Only the first entry with time left counts down each frame. Later timed entries wait
			// until that one expires.
			this.Index = this.m_AllMsgInfo.FindIndex((UIMsgBox.MsgBoxInfo a) => a.m_Duration > 0f);
			if (this.Index != -1)
			{
				UIMsgBox.MsgBoxInfo item = this.m_AllMsgInfo[this.Index];
				// MsgBoxInfo is a struct, so this decrement changes only a copy. It is written
				// back into the list below while time remains.
				item.m_Duration -= Time.deltaTime;
				// On expiry, the OK callback runs with the OK button as sender, as if the user had
				// clicked it. The entry is then removed from wherever it sits in the stack.
				if (item.m_Duration <= 0f)
				{
					if (item.m_OkEvent != null)
					{
						item.m_OkEvent(this.m_OkBtn.gameObject);
					}
					this.m_AllMsgInfo.RemoveAt(this.Index);
					if (this.m_AllMsgInfo.Count == 0)
					{
						NGUITools.SetActive(base.gameObject, false);
					}
					else
					{
						UIMsgBox.SetMessageInfo();
					}
					this.m_bCountdownMsg = this.m_AllMsgInfo.Exists((UIMsgBox.MsgBoxInfo a) => a.m_Duration > 0f && a.m_Message.Contains("%s"));
				}
				else
				{
					// The countdown text is written only when the timed entry is the top box. The
					// cast truncates, so 3.7 seconds left shows as 3.
					if (this.Index.Equals(this.m_AllMsgInfo.Count - 1))
					{
						this.m_Message.text = item.m_Message.Replace("%s", ((int)item.m_Duration).ToString());
					}
					this.m_AllMsgInfo[this.Index] = item;
				}
			}
		}
	}

	/// <summary>
	/// Copies the top entry onto the labels, callbacks and buttons, then resizes and repositions
	/// the panel. It does nothing when the list is empty.
	/// </summary>
	private static void SetMessageInfo()
	{
		if (UIMsgBox.m_Current == null)
		{
			return;
		}
		if (UIMsgBox.Current == null)
		{
			UIMsgBox.Current = UIMsgBox.m_Current;
		}
		if (UIMsgBox.Current.m_AllMsgInfo.Count > 0)
		{
			UIMsgBox.MsgBoxInfo msgBoxInfo = UIMsgBox.Current.m_AllMsgInfo[UIMsgBox.Current.m_AllMsgInfo.Count - 1];
			UIMsgBox.Current.m_Title.text = msgBoxInfo.m_Title;
			UIMsgBox.Current.m_Message.text = msgBoxInfo.m_Message;
			UIMsgBox.Current.m_Message.alignment = msgBoxInfo.m_TextAlign;
			UIMsgBox.Current.OnOkBtnClick = msgBoxInfo.m_OkEvent;
			UIMsgBox.Current.OnCancelBtnClick = msgBoxInfo.m_CancelEvent;
			MsgBoxType type = msgBoxInfo.m_Type;
			UILabel okBtnCaption = UIMsgBox.Current.m_OkBtnCaption;
			string text = (type != MsgBoxType.MsgBoxType_Guest) ? UIMsgBox.Current.m_DefaultOkCaption : Utility.RentetiaUtility.GetSystemMsg(12355);
			UIMsgBox.Current.m_OnlyOkBtnCaption.text = text;
			okBtnCaption.text = text;
			UIMsgBox.Current.m_CanelBtnCaption.text = UIMsgBox.Current.m_DefaultCanelCaption;
			UIMsgBox.Current.m_BGWidget.SetDimensions(UIMsgBox.Current.m_MessageWidget.width + 36, UIMsgBox.Current.m_MessageWidget.height + 204);
			UIMsgBox.Current.Pos = UIMsgBox.Current.m_Message.transform.localPosition;
			// Taller messages move down by half their extra height over BaseHeight. For example,
			// 40 extra pixels puts the label at -180 - 20 = -200.
			UIMsgBox.Current.Pos.y = -180 - (UIMsgBox.Current.m_MessageWidget.height - UIMsgBox.Current.m_Message.BaseHeight) / 2;
			UIMsgBox.Current.m_Message.transform.localPosition = UIMsgBox.Current.Pos;
			UIMsgBox.Current.Pos = UIMsgBox.Current.m_BGWidget.transform.localPosition;
			// The background moves up by half of its height above 390, using integer division. A
			// height of 430 gives y = 190 + 20 = 210.
			UIMsgBox.Current.Pos.y = 190 + (UIMsgBox.Current.m_BGWidget.height - 390) / 2;
			UIMsgBox.Current.m_BGWidget.transform.localPosition = UIMsgBox.Current.Pos;
			// Ok and Duration types hide the OK/cancel pair, and only Ok shows the single OK
			// button. A Duration box therefore has no button and closes only by its timer or
			// RemoveMessage.
			NGUITools.SetActive(UIMsgBox.Current.m_OkBtn.gameObject, type != MsgBoxType.MsgBoxType_Ok && type != MsgBoxType.MsgBoxType_Duration);
			NGUITools.SetActive(UIMsgBox.Current.m_CancelBtn.gameObject, type != MsgBoxType.MsgBoxType_Ok && type != MsgBoxType.MsgBoxType_Duration);
			NGUITools.SetActive(UIMsgBox.Current.m_OnlyOkBtn.gameObject, type == MsgBoxType.MsgBoxType_Ok);
		}
	}

	private void OnBtnClick(GameObject Sender)
	{
		// The top entry is popped, but the callbacks that run are the ones SetMessageInfo copied
		// into the fields, which belong to that same entry.
		if (this.m_AllMsgInfo.Count > 0)
		{
			UIMsgBox.MsgBoxInfo msgBoxInfo = this.m_AllMsgInfo[this.m_AllMsgInfo.Count - 1];
			try
			{
				this.m_AllMsgInfo.RemoveAt(this.m_AllMsgInfo.Count - 1);
				if (Sender != null)
				{
					if (Sender.Equals(this.m_OkBtn.gameObject) || Sender.Equals(this.m_OnlyOkBtn.gameObject))
					{
						// The callback is skipped if the scene changed after the box was shown. An
						// entry with no recorded scene always runs it.
						if (this.OnOkBtnClick != null && (string.IsNullOrEmpty(msgBoxInfo.m_sceneName) || msgBoxInfo.m_sceneName == XMain._currentLoadSceneName))
						{
							this.OnOkBtnClick(Sender);
						}
					}
					else if (Sender.Equals(this.m_CancelBtn.gameObject) && this.OnCancelBtnClick != null && (string.IsNullOrEmpty(msgBoxInfo.m_sceneName) || msgBoxInfo.m_sceneName == XMain._currentLoadSceneName))
					{
						this.OnCancelBtnClick(Sender);
					}
				}
				this.OnOkBtnClick = null;
				this.OnCancelBtnClick = null;
				if (this.m_AllMsgInfo.Count == 0)
				{
					NGUITools.SetActive(base.gameObject, false);
				}
				else
				{
					UIMsgBox.SetMessageInfo();
				}
			}
			catch (Exception ex)
			{
				// A failure in a callback or in showing the next entry is rethrown with the
				// message text URL-escaped, and the original is kept as the inner exception.
				throw new Exception("UIMsgBox.OnBtnClick Exception: " + Uri.EscapeDataString(msgBoxInfo.m_Message), ex);
			}
		}
		// This runs after every click, even when no entry was pending. While a nickname is being
		// set, the step advances only if the label text equals the system message for the current
		// step.
		if (XMain.bEstablishNickname)
		{
			switch (XMain.NoviceTeaching)
			{
			case 1:
				if (this.m_Message.text == Utility.RentetiaUtility.GetSystemMsg(25269))
				{
					XMain.NoviceTeaching = 2;
				}
				break;
			case 2:
			case 3:
			case 4:
			case 5:
				break;
			case 6:
				if (this.m_Message.text == Utility.RentetiaUtility.GetSystemMsg(25274))
				{
					XMain.NoviceTeaching = 7;
				}
				break;
			// Step 7 jumps straight to 11, skipping steps 8 to 10.
			case 7:
				if (this.m_Message.text == Utility.RentetiaUtility.GetSystemMsg(25276))
				{
					XMain.NoviceTeaching = 0xB;
				}
				break;
			case 8:
				if (this.m_Message.text == Utility.RentetiaUtility.GetSystemMsg(25277))
				{
					XMain.NoviceTeaching = 9;
				}
				break;
			case 9:
				if (this.m_Message.text == Utility.RentetiaUtility.GetSystemMsg(25279))
				{
					XMain.NoviceTeaching = 0xA;
				}
				break;
			case 10:
				if (this.m_Message.text == Utility.RentetiaUtility.GetSystemMsg(25280))
				{
					XMain.NoviceTeaching = 0xB;
				}
				break;
			// The last step ends the tutorial. It sets NoviceTeaching to -1, clears the nickname
			// state, may show an OK/cancel box for instant-play logins, and saves a value through
			// EscapeURLSetString.
			case 11:
				if (this.m_Message.text == Utility.RentetiaUtility.GetSystemMsg(25278))
				{
					XMain.NoviceTeaching = -1;
					XMain.NoTeaching(null);
					XMain.sEstablishNickname = string.Empty;
					XMain.bEstablishNickname = false;
					if (MainService.loginType == MainService.LoginType.LoginByInstantPlay && XMain.instance.theNewMobile.立即玩可以綁門號)
					{
						UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(25256), new UIMsgBox.OnClickEvent(XMain.instance.theNewMobile.OnOK), new UIMsgBox.OnClickEvent(XMain.instance.theNewMobile.onNO), MsgBoxType.MsgBoxType_OkCancel, 0f);
					}
					Utility.RentetiaUtility.EscapeURLSetString(Utility.RentetiaUtility.已完成新手教學名稱, Utility.RentetiaUtility.已完成新手教學名稱);
				}
				break;
			default:
				return;
			}
		}
	}

	/// <summary>
	/// Replays queued boxes in arrival order, passing each title and alignment through
	/// m_ExtraSetting because Show reads them from there. loadingLobby must already be false, or
	/// every entry is queued again and the loop never ends.
	/// </summary>
	public static void OnLobbyLoaded()
	{
		while (UIMsgBox.queue4LoadingLobby.Count > 0)
		{
			UIMsgBox.MsgBoxInfo msgBoxInfo = UIMsgBox.queue4LoadingLobby.Dequeue();
			UIMsgBox.m_ExtraSetting.m_Title = msgBoxInfo.m_Title;
			UIMsgBox.m_ExtraSetting.m_TextAlign = msgBoxInfo.m_TextAlign;
			UIMsgBox.Show(msgBoxInfo.m_Message, msgBoxInfo.m_OkEvent, msgBoxInfo.m_CancelEvent, msgBoxInfo.m_Type, msgBoxInfo.m_Duration);
		}
	}

	/// <summary>
	/// m_ExtraSetting is a one-shot override: the title and alignment set before the call apply to
	/// this box only. On the non-queued path, the end of Show resets them to the default title and
	/// centred text.
	/// </summary>
	public static void Show(string Message, UIMsgBox.OnClickEvent Ok = null, UIMsgBox.OnClickEvent Cancel = null, MsgBoxType MsgBoxType = MsgBoxType.MsgBoxType_Ok, float Duration = 0f)
	{
		if (UIMsgBox.Current == null)
		{
			UIMsgBox.Current = UIMsgBox.m_Current;
		}
		if (UIMsgBox.m_ExtraSetting.m_Title == null)
		{
			UIMsgBox.m_ExtraSetting.m_Title = UIMsgBox.m_Current.m_DefaultTitle;
			UIMsgBox.m_ExtraSetting.m_TextAlign = NGUIText.Alignment.Center;
		}
		UIMsgBox.MsgBoxInfo item;
		item.m_Title = UIMsgBox.m_ExtraSetting.m_Title;
		item.m_Message = Message;
		item.m_OkEvent = Ok;
		item.m_CancelEvent = Cancel;
		item.m_Type = MsgBoxType;
		item.m_Duration = Duration;
		item.m_TextAlign = UIMsgBox.m_ExtraSetting.m_TextAlign;
		item.m_sceneName = XMain._currentLoadSceneName;
		if (UIMsgBox.loadingLobby)
		{
			UIMsgBox.queue4LoadingLobby.Enqueue(item);
			return;
		}
		// A message already in the stack is not added again. The check compares the text as
		// passed, before any blank-text fallback below.
		if (UIMsgBox.Current.m_AllMsgInfo.FindIndex((UIMsgBox.MsgBoxInfo a) => a.m_Message.Equals(item.m_Message)) == -1)
		{
			// Blank text becomes an OK-only box showing system message 12048. If that lookup is
			// blank too, a fixed string is used and OK quits the application.
			if (string.IsNullOrEmpty(item.m_Message) || item.m_Message.Equals(" "))
			{
				item.m_OkEvent = null;
				item.m_Type = MsgBoxType.MsgBoxType_Ok;
				item.m_Message = Utility.RentetiaUtility.GetSystemMsg(12048);
				if (string.IsNullOrEmpty(item.m_Message.Trim()))
				{
					item.m_Message = "Please check your internet connection!";
					item.m_OkEvent = new UIMsgBox.OnClickEvent(UIMsgBox.OnQuitApp);
				}
			}
			if (item.m_Duration > 0f && item.m_Message.Contains("%s"))
			{
				UIMsgBox.Current.m_bCountdownMsg = true;
			}
			UIMsgBox.Current.m_AllMsgInfo.Add(item);
			// Only the first entry activates the panel and, when in game, plays the warning sound.
			// Later entries just replace the content on top.
			if (UIMsgBox.Current.m_AllMsgInfo.Count == 1)
			{
				NGUITools.SetActive(UIMsgBox.Current.gameObject, true);
				if (XMain.instance.isInGame())
				{
					SoundPlayer.PlaySound(UIMsgBox.Current.m_soundWarning, false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
				}
			}
			UIMsgBox.SetMessageInfo();
		}
		UIMsgBox.m_ExtraSetting.m_Title = UIMsgBox.m_Current.m_DefaultTitle;
		UIMsgBox.m_ExtraSetting.m_TextAlign = NGUIText.Alignment.Center;
	}

	/// <summary>
	/// Removes the first entry with exactly this text and runs its cancel callback with the cancel
	/// button as sender. It then hides the panel or shows the new top entry; text that is not found
	/// does nothing.
	/// </summary>
	public static void RemoveMessage(string Msg)
	{
		if (UIMsgBox.Current == null)
		{
			return;
		}
		UIMsgBox.Current.Index = UIMsgBox.Current.m_AllMsgInfo.FindIndex((UIMsgBox.MsgBoxInfo a) => a.m_Message.Equals(Msg));
		if (UIMsgBox.Current.Index != -1)
		{
			UIMsgBox.MsgBoxInfo msgBoxInfo = UIMsgBox.Current.m_AllMsgInfo[UIMsgBox.Current.Index];
			if (msgBoxInfo.m_CancelEvent != null)
			{
				msgBoxInfo.m_CancelEvent(UIMsgBox.Current.m_CancelBtn.gameObject);
			}
			UIMsgBox.Current.m_AllMsgInfo.RemoveAt(UIMsgBox.Current.Index);
			if (UIMsgBox.Current.m_AllMsgInfo.Count == 0)
			{
				NGUITools.SetActive(UIMsgBox.Current.gameObject, false);
			}
			else
			{
				UIMsgBox.SetMessageInfo();
			}
		}
	}

	public static bool IsShow()
	{
		return !(UIMsgBox.Current == null) && UIMsgBox.Current.gameObject.activeSelf;
	}

	private static void OnQuitApp(GameObject Sender)
	{
		Application.Quit();
	}

	public static void ChangeOKText(string Text = "OK", bool TitleActivity = true)
	{
		UILabel component = UIMsgBox.Current.m_OkBtn.transform.FindChild("Caption").GetComponent<UILabel>();
		if (null != component)
		{
			component.text = Text;
		}
		UIMsgBox.Current.m_Title.gameObject.SetActive(TitleActivity);
	}

	/// <summary>
	/// Its signature matches OnClickEvent, so it can be passed as a box callback to restore the OK
	/// caption and show the title again.
	/// </summary>
	public static void ResetOKText(GameObject _go)
	{
		UIMsgBox.ChangeOKText("OK", true);
	}

	private static UIMsgBox Current;

	public UILabel m_Title;

	public UILabel m_Message;

	public UILabel m_OkBtnCaption;

	public UILabel m_CanelBtnCaption;

	public UILabel m_OnlyOkBtnCaption;

	public UIButton m_OkBtn;

	public UIButton m_OnlyOkBtn;

	public UIButton m_CancelBtn;

	public UIWidget m_BGWidget;

	public UIWidget m_MessageWidget;

	[HideInInspector]
	public static UIMsgBox.ExtraSetting m_ExtraSetting;

	/// <summary>
	/// While this is true, Show queues boxes in queue4LoadingLobby instead of displaying them.
	/// </summary>
	public static bool loadingLobby;

	private static Queue<UIMsgBox.MsgBoxInfo> queue4LoadingLobby = new Queue<UIMsgBox.MsgBoxInfo>();

	public AudioClip m_soundWarning;

	private string m_DefaultCanelCaption = string.Empty;

	private string m_DefaultTitle = string.Empty;

	private string m_DefaultOkCaption = string.Empty;

	private UIMsgBox.OnClickEvent OnOkBtnClick;

	private UIMsgBox.OnClickEvent OnCancelBtnClick;

	private Vector3 Pos = Vector3.zero;

	/// <summary>
	/// Stack of pending boxes; the last entry is the one on screen.
	/// </summary>
	private List<UIMsgBox.MsgBoxInfo> m_AllMsgInfo = new List<UIMsgBox.MsgBoxInfo>();

	private int Index;

	private bool m_bCountdownMsg;

	public delegate void OnClickEvent(GameObject Sender);

	public struct ExtraSetting
	{
		public string m_Title;

		public NGUIText.Alignment m_TextAlign;
	}

	public struct MsgBoxInfo
	{
		public string m_Title;

		public string m_Message;

		public UIMsgBox.OnClickEvent m_OkEvent;

		public UIMsgBox.OnClickEvent m_CancelEvent;

		public MsgBoxType m_Type;

		public NGUIText.Alignment m_TextAlign;

		public float m_Duration;

		public string m_sceneName;
	}
}

/*
 * Shows a two-button message box with a card image, kept as one static instance. Show binds that
 * instance from the given object, sets the text and the OK and cancel callbacks, and activates it.
 * Clicking either button runs the matching callback and then hides the box. SetCardUISprite
 * changes the card image on that same static instance.
 */
using System;
using UnityEngine;

public class UICardMsgBox : MonoBehaviour
{
	/// <summary>
	/// Writes to the static Current rather than this, so Show must have bound an instance first. An
	/// unknown card number leaves the sprite as it was.
	/// </summary>
	public void SetCardUISprite(int cardNo)
	{
		Lobby.ItemInfo itemInfo = Lobby.ItemInfo.getItemInfo(cardNo);
		if (itemInfo != null)
		{
			UICardMsgBox.Current.m_Card.spriteName = itemInfo.code;
		}
	}

	private void Awake()
	{
		UIEventListener uieventListener = UIEventListener.Get(this.m_OkBtn.gameObject);
		uieventListener.onClick = new UIEventListener.VoidDelegate(this.OnBtnClick);
		uieventListener = UIEventListener.Get(this.m_CancelBtn.gameObject);
		uieventListener.onClick = new UIEventListener.VoidDelegate(this.OnBtnClick);
	}

	private void OnDestroy()
	{
		if (UICardMsgBox.Current != null)
		{
			UnityEngine.Object.Destroy(UICardMsgBox.Current.gameObject);
			UICardMsgBox.Current = null;
		}
	}

	private void OnBtnClick(GameObject Sender)
	{
		// Callbacks receive the button object itself as sender. The box hides after any click,
		// even when no callback is set.
		if (Sender.Equals(this.m_OkBtn.gameObject))
		{
			if (this.OnOkBtnClick != null)
			{
				this.OnOkBtnClick(this.m_OkBtn.gameObject);
			}
		}
		else if (Sender.Equals(this.m_CancelBtn.gameObject) && this.OnCancelBtnClick != null)
		{
			this.OnCancelBtnClick(this.m_CancelBtn.gameObject);
		}
		NGUITools.SetActive(base.gameObject, false);
	}

	public static UICardMsgBox Show(GameObject obj, string Message, UICardMsgBox.OnClickEvent Ok = null, UICardMsgBox.OnClickEvent Cancel = null)
	{
		// Only the first call binds Current. Later calls ignore obj and reuse the bound box until
		// OnDestroy clears Current.
		if (UICardMsgBox.Current == null)
		{
			UICardMsgBox.Current = obj.GetComponent<UICardMsgBox>();
		}
		UICardMsgBox.UICardMsgBoxInfo uicardMsgBoxInfo;
		uicardMsgBoxInfo.m_Message = Message;
		uicardMsgBoxInfo.m_OkEvent = Ok;
		uicardMsgBoxInfo.m_CancelEvent = Cancel;
		// Null, empty or a single space is replaced by system message 12048 and both callbacks are
		// dropped, so either button just closes the box.
		if (string.IsNullOrEmpty(uicardMsgBoxInfo.m_Message) || uicardMsgBoxInfo.m_Message.Equals(" "))
		{
			UICardMsgBox.Current.OnOkBtnClick = null;
			UICardMsgBox.Current.OnCancelBtnClick = null;
			uicardMsgBoxInfo.m_Message = Utility.RentetiaUtility.GetSystemMsg(12048);
			UICardMsgBox.Current.m_Message.text = uicardMsgBoxInfo.m_Message;
		}
		else
		{
			UICardMsgBox.Current.m_Message.text = uicardMsgBoxInfo.m_Message;
			UICardMsgBox.Current.OnOkBtnClick = uicardMsgBoxInfo.m_OkEvent;
			UICardMsgBox.Current.OnCancelBtnClick = uicardMsgBoxInfo.m_CancelEvent;
		}
		NGUITools.SetActive(UICardMsgBox.Current.gameObject, true);
		return UICardMsgBox.Current;
	}

	private UICardMsgBox.OnClickEvent OnOkBtnClick;

	private UICardMsgBox.OnClickEvent OnCancelBtnClick;

	private static UICardMsgBox Current;

	public UILabel m_Message;

	public UIButton m_OkBtn;

	public UIButton m_CancelBtn;

	public UIWidget m_BGWidget;

	public UIWidget m_MessageWidget;

	public UISprite m_Card;

	public delegate void OnClickEvent(GameObject Sender);

	public struct UICardMsgBoxInfo
	{
		public string m_Message;

		public UICardMsgBox.OnClickEvent m_OkEvent;

		public UICardMsgBox.OnClickEvent m_CancelEvent;
	}
}

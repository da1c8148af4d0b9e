/*
 * Shows a text-input dialog with OK and cancel buttons, kept as one static instance that is found
 * by name under the loading object. Show sets the callbacks, the input validation and character
 * limit, the background size, and the label and button captions, then activates the box. A button
 * click passes the typed text to the matching callback, then clears the input and hides the box,
 * so each showing starts with an empty field.
 */
using System;
using UnityEngine;

public class UIInputMsgBox : MonoBehaviour
{
	/// <summary>
	/// On first access, finds the child named UIInputMsgBox under XMain.instance._loading and
	/// caches it in Current. Later reads reuse that cached instance.
	/// </summary>
	public static UIInputMsgBox m_Current
	{
		get
		{
			if (UIInputMsgBox.Current == null)
			{
				UIInputMsgBox.Current = XMain.instance._loading.transform.Find("UIInputMsgBox").GetComponent<UIInputMsgBox>();
			}
			return UIInputMsgBox.Current;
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
		if (UIInputMsgBox.Current != null)
		{
			UnityEngine.Object.Destroy(UIInputMsgBox.Current.gameObject);
			UIInputMsgBox.Current = null;
		}
	}

	private void OnBtnClick(GameObject Sender)
	{
		if (Sender.Equals(this.m_OkBtn.gameObject))
		{
			if (this.OnOkBtnClick != null)
			{
				// The callback gets the typed text as its second argument, along with the button
				// that was pressed.
				this.OnOkBtnClick(this.m_OkBtn.gameObject, this.m_Input.value);
			}
		}
		else if (Sender.Equals(this.m_CancelBtn.gameObject) && this.OnCancelBtnClick != null)
		{
			this.OnCancelBtnClick(this.m_CancelBtn.gameObject, this.m_Input.value);
		}
		// The field is cleared only after the callback has read it, so the callback still sees the
		// typed value and the next Show starts blank.
		this.m_Input.value = string.Empty;
		NGUITools.SetActive(base.gameObject, false);
	}

	public static void Show(string Message, UIInputMsgBox.OnClickEvent Ok = null, UIInputMsgBox.OnClickEvent Cancel = null, UIInput.Validation validation = UIInput.Validation.None, int iCharLimit = 50)
	{
		if (UIInputMsgBox.Current == null)
		{
			UIInputMsgBox.Current = UIInputMsgBox.m_Current;
		}
		UIInputMsgBox.InputMsgBoxInfo inputMsgBoxInfo;
		inputMsgBoxInfo.m_Message = Message;
		inputMsgBoxInfo.m_OkEvent = Ok;
		inputMsgBoxInfo.m_CancelEvent = Cancel;
		// Null, empty or a single space drops both callbacks, so a click only clears the input and
		// hides the box.
		if (string.IsNullOrEmpty(inputMsgBoxInfo.m_Message) || inputMsgBoxInfo.m_Message.Equals(" "))
		{
			UIInputMsgBox.Current.OnOkBtnClick = null;
			UIInputMsgBox.Current.OnCancelBtnClick = null;
			inputMsgBoxInfo.m_Message = Utility.RentetiaUtility.GetSystemMsg(12048);
		}
		else
		{
			UIInputMsgBox.Current.m_Message.text = inputMsgBoxInfo.m_Message;
			UIInputMsgBox.Current.OnOkBtnClick = inputMsgBoxInfo.m_OkEvent;
			UIInputMsgBox.Current.OnCancelBtnClick = inputMsgBoxInfo.m_CancelEvent;
		}
		// The background follows the message widget's size plus fixed padding of 36 by 240. For
		// example, a 300 x 60 widget gives a 336 x 300 background.
		UIInputMsgBox.Current.m_BGWidget.SetDimensions(UIInputMsgBox.Current.m_MessageWidget.width + 0x24, UIInputMsgBox.Current.m_MessageWidget.height + 0xF0);
		// Validation and the character limit are reapplied on every Show, so the defaults (no
		// validation, 50 characters) return unless the caller passes others.
		UIInputMsgBox.Current.m_Input.validation = validation;
		UIInputMsgBox.Current.m_Input.characterLimit = iCharLimit;
		UIInputMsgBox.Current.m_Message.text = Utility.RentetiaUtility.GetSystemMsg(25306);
		// Both button captions are found through a child named Caption and are reset from system
		// messages on every Show.
		GameObject gameObject = UIInputMsgBox.Current.m_OkBtn.transform.FindChild("Caption").gameObject;
		UILabel component = gameObject.GetComponent<UILabel>();
		component.text = Utility.RentetiaUtility.GetSystemMsg(0xA7);
		GameObject gameObject2 = UIInputMsgBox.Current.m_CancelBtn.transform.FindChild("Caption").gameObject;
		UILabel component2 = gameObject2.GetComponent<UILabel>();
		component2.text = Utility.RentetiaUtility.GetSystemMsg(0xA8);
		NGUITools.SetActive(UIInputMsgBox.Current.gameObject, true);
	}

	private UIInputMsgBox.OnClickEvent OnOkBtnClick;

	private UIInputMsgBox.OnClickEvent OnCancelBtnClick;

	private static UIInputMsgBox Current;

	public UIInput m_Input;

	public UILabel m_Message;

	public UIButton m_OkBtn;

	public UIButton m_CancelBtn;

	public UIWidget m_BGWidget;

	public UIWidget m_MessageWidget;

	public delegate void OnClickEvent(GameObject Sender, string InputValue);

	public struct InputMsgBoxInfo
	{
		public string m_Message;

		public UIInputMsgBox.OnClickEvent m_OkEvent;

		public UIInputMsgBox.OnClickEvent m_CancelEvent;
	}
}

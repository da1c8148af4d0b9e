/*
 * Shows one confirm/cancel dialog that stacks messages: each Show pushes one, the buttons act on
 * the newest, and the one below reappears once it is handled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MsgBox : MonoBehaviour
{
	public delegate void ClickEvent();

	private struct MsgBoxInfo
	{
		public string Msg;
		public ClickEvent m_SureClick;
		public ClickEvent m_CancelClick;
	}

	public Button m_SureBtn;
	public Button m_CancelBtn;
	public Text m_Content;

	List<MsgBoxInfo> m_AllMsg = new List<MsgBoxInfo>();
	static MsgBox  m_MsgBox = null;
	/// <summary>
	/// Created on first use from the prefab held by GASHAPI and parented to it, so GASHAPI.Instance
	/// must exist then.
	/// </summary>
	public static MsgBox Instance
	{
		get
		{
			if (m_MsgBox == null)
			{
				m_MsgBox = (Instantiate(GASHAPI.Instance.m_MsgBoxPrefab) as GameObject).GetComponent<MsgBox>();
				m_MsgBox.transform.SetParent(GASHAPI.Instance.transform);
				m_MsgBox.transform.localScale = Vector3.one;
				m_MsgBox.transform.localPosition = new Vector3(75, 0, 0);
			}

			return m_MsgBox;
		}
	}

	void Awake()
	{
		m_SureBtn.onClick.AddListener(() =>
		{
			OnBtnClick(m_SureBtn.gameObject);
		});

		m_CancelBtn.onClick.AddListener(() =>
		{
			OnBtnClick(m_CancelBtn.gameObject);
		});
	}

	/// <summary>
	/// The index is taken before the callback runs, so a message the callback shows itself stays
	/// while the handled one is removed; the box hides only when none remain.
	/// </summary>
	void OnBtnClick(GameObject Sender)
	{
		if (m_AllMsg.Count > 0)
		{
			int index = m_AllMsg.Count - 1;
			if (Sender.Equals(m_SureBtn.gameObject))
			{
				if (m_AllMsg[index].m_SureClick != null)
				{
					m_AllMsg[index].m_SureClick();
				}
			}
			else if (Sender.Equals(m_CancelBtn.gameObject))
			{
				if (m_AllMsg[index].m_CancelClick != null)
				{
					m_AllMsg[index].m_CancelClick();
				}
			}
			m_AllMsg.RemoveAt(index);

			if (m_AllMsg.Count == 0)
			{
				gameObject.SetActive(false);
			}
			else
			{
				m_Content.text = m_AllMsg[m_AllMsg.Count - 1].Msg;
			}
		}
	}

	/// <summary>
	/// A new message replaces the visible text at once, even while older ones still wait.
	/// </summary>
	public void Show(string Message, ClickEvent SureClick, ClickEvent CancelClick)
	{
		MsgBoxInfo Info;
		Info.Msg = Message;
		Info.m_SureClick = SureClick;
		Info.m_CancelClick = CancelClick;
		m_AllMsg.Add(Info);

		m_Content.text = Message;
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}
}

/*
 * Shows a dialog titled and described by a type flag, then sends the typed player name to the
 * server under a command chosen by that flag and closes.
 */
using Communication;
using Utility;
using System;
using System.Text;
using UnityEngine;


namespace Lobby
{
	public class AddInputMgr : MonoBehaviour
	{
		public UILabel m_Title;
		public UILabel m_Description;
		public UIInput m_InputBox;

		private int m_Type;

		public void Open(int Type)
		{
			m_Type = Type;

			m_Title.text = RentetiaUtility.GetSystemMsg (Type == 0 ? 30021 : 30022);
			m_Description.text = RentetiaUtility.GetSystemMsg (Type == 0 ? 30023 : 30024);
			m_InputBox.value = "";

			NGUITools.SetActive(gameObject, true);
		}

		public void OnAddBtnClick()
		{
			if (BasicInfo.playerName.Equals(m_InputBox.value))
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(30026), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
			}
			else if (RentetiaUtility.isPlayerNameValid(m_InputBox.value))
			{
				// Type 0 sends command 51 and any other type sends 61; the packet is 0, the
				// command byte, then the name as UTF-16 bytes.
				int cmdid = m_Type == 0 ? 51 : 61;
				XMain.instance.send(ServiceHardSocket.mergeArray(
					new byte[][]{new byte[]{0, (byte)cmdid},Encoding.Unicode.GetBytes(m_InputBox.value)}));
				FriendsMgr.waitAddResult = true;
			}
			OnCancelBtnClick();
		}

		public void OnCancelBtnClick()
		{
			NGUITools.SetActive(gameObject, false);
		}

	}
}

/*
 * Runs fast flip for the card page. It asks for a count, checks it against the held amount of item
 * 50019 and sends the request; the reply opens the result list and fills m_listCardInfo, which
 * CFastFlipList reads. In test mode the request is skipped and placeholder entries are built
 * locally. Cancelling, a bad count or closing the list all end in m_Mother.OnFastModeEnd.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game25
{
	public class CFastFlipMgr : MonoBehaviour
	{
		public CFlipCardPage m_Mother;

		public GameObject m_prefabFastList;

		[HideInInspector] public CFastFlipList m_List;
		public List<SFastFlipCardInfo> m_listCardInfo = new List<SFastFlipCardInfo> ();

		public void OpenFastFlipMsg ()
		{
			UIInputMsgBox.Show (
								"請輸入兌換數量",
								OnClickOk_InputMsgBox,
								OnClickCanel_InputMsgBox,
								UIInput.Validation.Integer,
								8
								);
		}

		public void OpenFastFlipList ()
		{
			m_List = NGUITools.AddChild (gameObject, m_prefabFastList).GetComponent<CFastFlipList> ();
			m_List.m_Mother = this;
			m_List.m_btnClose.onClick.Add (new EventDelegate (this, "OnClickClose_Page"));
		}

		#region 販售卡片兌換
		private void OnClickOk_InputMsgBox (GameObject go, string InputValue)
		{
			if (string.IsNullOrEmpty (InputValue))
			{
				//no input value
				UIMsgBox.Show ("未輸入數量", m_Mother.OnFastModeEnd);
				return;
			}
			int iCardCount = 0;
			if (!int.TryParse (InputValue, out iCardCount))
			{
				UIMsgBox.Show ("卡片數量錯誤", m_Mother.OnFastModeEnd);
				return;
			}

			if (!m_Mother.m_bTestMode)
			{
				// The count must be between 1 and the held amount. The list opens only when the
				// reply arrives through RxResult_FastFlip.
				if (iCardCount > Lobby.ItemPanel.getItemNumber (50019) || iCardCount < 1)
				{
					UIMsgBox.Show ("卡片數量錯誤", m_Mother.OnFastModeEnd);
					return;
				}

				TxFastFlip (iCardCount);
				XMain.instance.ShowLoading (true, 0, true);
			}
			else
			{
				OpenFastFlipList ();
				TestInit (iCardCount);
			}
		}

		private void OnClickCanel_InputMsgBox (GameObject go, string InputValue)
		{
			m_Mother.OnFastModeEnd (go);
		}

		private void OnClickClose_Page (GameObject sender)
		{
			// Destroying the list and clearing the reference lets OpenFastFlipList create a fresh
			// one next time.
			Destroy (m_List.gameObject);
			m_List = null;
			m_Mother.OnFastModeEnd (sender);
		}
		#endregion

		#region Tx & Rx
		private void TxFastFlip (int cardCount)
		{
			// The request is two command bytes, a zero byte, then the count as a two-byte integer.
			ByteArray ba = new ByteArray ();
			ba.writeByte (0x19);
			ba.writeByte (0x0C);

			ba.writeByte (0);
			ba.writeI (cardCount, 2);

			XMain.instance.send (ba.ToArray ());
		}

		public void RxResult_FastFlip (ByteArray bt)
		{
			OpenFastFlipList ();
			InitList (bt);
		}

		/// <summary>
		/// Reads pairs of a four-byte id and a two-byte count until the buffer is empty. Entries
		/// with id 0 are inserted at the front, in reverse order of arrival: ids 600, 0, 500, 0
		/// become 0, 0, 600, 500.
		/// </summary>
		private void InitList (ByteArray bt)
		{
			m_listCardInfo.Clear ();
			while (bt.available > 0)
			{
				SFastFlipCardInfo sInfo;
				sInfo = new SFastFlipCardInfo ();
				sInfo.iCardID = bt.readInt (4);
				sInfo.iCount = bt.readInt (2);
				sInfo.bFadeIn = false;

				if (sInfo.iCardID == 0)
				{
					m_listCardInfo.Insert (0, sInfo);
				}
				else
				{
					m_listCardInfo.Add (sInfo);
				}
			}
		}
		#endregion
		#region 測試
		/// <summary>
		/// The placeholder entries all use id 0, with counts 1 to n. InitCardList is called
		/// directly to size the list for them.
		/// </summary>
		private void TestInit (int iCount)
		{
			SFastFlipCardInfo sInfo;
			for (int i = 0; i < iCount; i += 1)
			{
				sInfo = new SFastFlipCardInfo ();
				sInfo.iCardID = 0;
				sInfo.iCount = 1 + i;
				sInfo.bFadeIn = false;
				m_listCardInfo.Add (sInfo);
			}
			m_List.InitCardList ();
		}
		#endregion
	}
}

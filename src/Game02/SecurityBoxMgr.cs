/*
 * Controls the safe box: opening it, the transaction-password prompt, and the server replies for
 * deposit and withdrawal. m_SecurityBoxMoney is the shared balance that SecurityBoxPage reads to
 * refresh its label and clamp its inputs. Opening is refused when the root's 必須設定交易密碼 is set,
 * which shows m_SetPswPage instead, or when the player level is 0 or lower. Withdraw replies
 * subtract from the balance, deposit replies replace both the balance and the lobby money, and
 * either reply refreshes an open page before showing a message.
 */
using UnityEngine;
using Utility;
using Communication;
using Lobby;

namespace Game02
{
    public class SecurityBoxMgr : MonoBehaviour
    {
        public Game02 m_Root;

        public GameObject m_SecurityBoxPrefab;//打開保險箱
        public GameObject m_SecurityBoxPswPrefab;//打開保險箱密碼輸入框
        public TitlePage m_SecurityBoxPswPage;//保險箱密碼介面
        SecurityBoxPage m_SecurityBoxPage;

        [HideInInspector]
        public string m_PswData = string.Empty;

        [HideInInspector]
        public int m_SecurityBoxMoney;

	    /// <summary>
	    /// Only stores the amount; bShowMsg is not read and an open page is not refreshed.
	    /// </summary>
	    public void UpdateSecurityBoxMoney(int Money, bool bShowMsg)
	    {
		    m_SecurityBoxMoney = Money;
	    }

        public void OnOpenSecurityBoxPage(GameObject Sender)
        {
            if (m_Root != null && m_Root.必須設定交易密碼)
            {
                NGUITools.SetActive(m_Root.m_SetPswPage, true);
                return;
            }
            if (BasicInfo.Level <= 0)
            {
                // 告知玩家保險箱需要達到一定等級
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(670), null, null, MsgBoxType.MsgBoxType_Ok);
                return;
            }
            // Opens a page only when none is held. The page is lowered to y = -30 and given this
            // manager before its first refresh, because UpdateSecurityBoxMoney reads the balance
            // through that link.
            if(m_SecurityBoxPage == null)
            {
                m_SecurityBoxPage = m_Root.OpenPage<SecurityBoxPage>(m_SecurityBoxPrefab, m_Root.transform);
                Vector3 vpos = m_SecurityBoxPage.transform.localPosition;
                vpos.y = -30;
                m_SecurityBoxPage.transform.localPosition = vpos;
                m_SecurityBoxPage.m_SecurityBoxMgr = this;
                m_SecurityBoxPage.UpdateSecurityBoxMoney();
            }
        }

        /// <summary>
        /// Reuses a held password page. m_SecurityBoxPage must be set, because its OnWithdrawClick
        /// becomes the Sure button handler, so the password check and the withdraw request both
        /// happen there.
        /// </summary>
        public void OnOpenPswInputPage()
        {
            if (m_SecurityBoxPswPage == null)
            {
                m_SecurityBoxPswPage = m_Root.OpenPage<TitlePage>(m_SecurityBoxPswPrefab, m_Root.transform);
            }
            // With m_UsePswType 13, the input text and title are set to message 102026; other
            // values keep the prefab texts.
            if (m_Root.m_UsePswType == 13)//設定過交易密碼
            {
                UILabel InputLabel = m_SecurityBoxPswPage.transform.FindChild("PswInput").GetComponentInChildren<UILabel>();
                InputLabel.text = RentetiaUtility.GetSystemMsg(102026);
                m_SecurityBoxPswPage.transform.FindChild("Title").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(102026);
            }

            UIButton SureBtn = m_SecurityBoxPswPage.transform.FindChild("SureBtn").GetComponent<UIButton>();
            UIEventListener.Get(SureBtn.gameObject).onClick = m_SecurityBoxPage.OnWithdrawClick;
        }
        /// <summary>
        /// With m_UsePswType 14, an empty input shows message 1160. Any non-empty input is stored
        /// in m_PswData, the password page is closed and dropped, and a safe-box page is opened if
        /// none is held.
        /// </summary>
        void OnOpenSecurityBoxPageClick(GameObject Sender)
        {
            UIInput PswInput = m_SecurityBoxPswPage.transform.FindChild("PswInput").GetComponent<UIInput>();

            //判斷輸入框不輸入
            if (m_Root.m_UsePswType == 14)
            {
                if (PswInput != null && string.IsNullOrEmpty(PswInput.value))
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(1160), null, null, MsgBoxType.MsgBoxType_Ok);
                }
            }

            if (PswInput != null && !string.IsNullOrEmpty(PswInput.value))
            {
                m_PswData = PswInput.value;
                m_SecurityBoxPswPage.ClosePage();
                m_SecurityBoxPswPage = null;

                if (m_SecurityBoxPage == null)
                {
                    m_SecurityBoxPage = m_Root.OpenPage<SecurityBoxPage>(m_SecurityBoxPrefab, m_Root.transform);
                    m_SecurityBoxPage.m_SecurityBoxMgr = this;
                    m_SecurityBoxPage.UpdateSecurityBoxMoney();
                }
            }
        }

        public bool RcvWithdrawResult(ref byte[] Data)
        {
            // Bytes 2 to 5 hold the withdrawn amount as a 32-bit integer in the byte order
            // bytesToInt32 uses.
            int Money = ServiceHardSocket.bytesToInt32(new byte[] { Data[2], Data[3], Data[4], Data[5] }, 0);
            // The balance cannot go below 0: a balance of 300 and a reply of 500 gives 0. The
            // upper bound is the old balance, so a negative amount cannot raise it either; -100
            // gives Clamp(400, 0, 300) = 300.
            m_SecurityBoxMoney = Mathf.Clamp(m_SecurityBoxMoney - Money, 0, m_SecurityBoxMoney);
            if (m_SecurityBoxPage != null)
            {
                m_SecurityBoxPage.UpdateSecurityBoxMoney();
            }
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102112) + " " + Money, null, null, MsgBoxType.MsgBoxType_Ok);
            return true;
        }

        public bool RcvDepositResult(ref byte[] Data)
        {
            // Skipped while XMain is flagged as destroyed, and still reported as handled.
            if (XMain.isDestroy)
            {
                return true;
            }

            m_SecurityBoxMoney = ServiceHardSocket.bytesToInt32(new byte[] { Data[2], Data[3], Data[4], Data[5] }, 0);
            // A 6-byte packet carries only the balance and sets lobby money to 0; a longer one
            // carries the new money in bytes 6 to 9.
            if (Data.Length == 6)
            {
                BasicInfo.Money = 0;
            }
            else
            {
                BasicInfo.Money = ServiceHardSocket.bytesToInt32(new byte[] { Data[6], Data[7], Data[8], Data[9] }, 0);
            }
            if (m_SecurityBoxPage != null)
            {
                m_SecurityBoxPage.UpdateSecurityBoxMoney();
            }
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102028) + " " + m_SecurityBoxMoney.ToString(), null, null, MsgBoxType.MsgBoxType_Ok);
            return true;
        }
    }
}

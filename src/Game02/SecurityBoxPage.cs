/*
 * Safe-box page with deposit and withdraw amount fields and a password field. The value-change
 * handlers clamp the deposit to the lobby money and the withdraw to the balance held by
 * m_SecurityBoxMgr. Deposit and withdraw build a packet from a 5-byte amount followed by UTF-16
 * text, send it through the root with codes 31 and 30, and destroy the page. When the root asks
 * for the password window, withdraw goes through the manager's password page instead.
 */
using UnityEngine;
using Utility;
using Communication;
using Lobby;
using System.Text;

namespace Game02
{
    public class SecurityBoxPage : MonoBehaviour
    {
        public UILabel m_CoinLb;
        public UIInput m_PswInput;
        public UIInput m_DepositInput;
        public UIInput m_WithdrawInput;
        public SecurityBoxMgr m_SecurityBoxMgr;

        /// <summary>
        /// m_SecurityBoxMgr must be set first. Re-running both clamp handlers trims any input that
        /// a new balance or money value has made too large.
        /// </summary>
        public void UpdateSecurityBoxMoney()
        {
            m_CoinLb.text = m_SecurityBoxMgr.m_SecurityBoxMoney.ToString();
            OnDepositValueChange();
            OnWithdrawValueChange();
        }

        public void OnDepositValueChange()
        {
            int TryVal = 0;
            // Empty or non-numeric text is left as typed. A number is clamped, so 900 with 600
            // money becomes 600 and -5 becomes 0.
            if (int.TryParse(m_DepositInput.value, out TryVal))
            {
                TryVal = Mathf.Clamp(TryVal, 0, BasicInfo.Money);
                if (m_DepositInput != null)
                {
                    m_DepositInput.value = TryVal.ToString();
                }
            }
        }

        public void OnWithdrawValueChange()
        {
            int TryVal = 0;
            if (int.TryParse(m_WithdrawInput.value, out TryVal))
            {
                TryVal = Mathf.Clamp(TryVal, 0, m_SecurityBoxMgr.m_SecurityBoxMoney);
                if (m_WithdrawInput != null)
                {
                    m_WithdrawInput.value = TryVal.ToString();
                }
            }
        }

        public void OnDepositClick()
        {
            if (string.IsNullOrEmpty(m_DepositInput.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102029), null, null, MsgBoxType.MsgBoxType_Ok);
            }
            else
            {
                // Convert.ToInt32 throws on text that is not a number. A zero amount sends
                // nothing, but the page is still destroyed.
                int Money = System.Convert.ToInt32(m_DepositInput.value);
                if (Money > 0)
                {
                    // The packet is the amount from longtoBytes5 followed by the UTF-16 bytes of a
                    // fixed one-character string.
                    byte[] BoxData = ServiceHardSocket.mergeArray(
                        ServiceHardSocket.longtoBytes5(Money),
                        Encoding.Unicode.GetBytes("㍿"));
                    m_SecurityBoxMgr.m_Root.SendPacket(31
                    , BoxData, 2);
                }
            }
            Destroy(gameObject);
        }

        public void OpenPW()
        {
            // If the root's 打開輸入交易密碼視窗 is false, the withdraw is sent at once with the fixed
            // string. Otherwise the manager's password page opens and its Sure button finishes the
            // withdraw through OnWithdrawClick.
            if (!m_SecurityBoxMgr.m_Root.打開輸入交易密碼視窗)
            {
                int Money = System.Convert.ToInt32(m_WithdrawInput.value);
                if (Money > 0)
                {
                    byte[] BoxData = ServiceHardSocket.mergeArray(
                        ServiceHardSocket.longtoBytes5(Money),
                        Encoding.Unicode.GetBytes("㍿"));
                    m_SecurityBoxMgr.m_Root.SendPacket(30
                    , BoxData, 2);
                }
            }
            else
            {
                if (m_SecurityBoxMgr != null)
                {
                    m_SecurityBoxMgr.OnOpenPswInputPage();//開啟打開保險箱密碼输入地方
                }
            }
        }

        public void OnWithdrawClick(GameObject Sender)
        {
            //------兌換交易密碼
            if (string.IsNullOrEmpty(m_WithdrawInput.value))
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102030), null, null, MsgBoxType.MsgBoxType_Ok);
            }
            else
            {
                // Reads the password from the manager's password page, so that page must exist. An
                // empty password returns early and keeps this page open.
                UIInput PswInput = m_SecurityBoxMgr.m_SecurityBoxPswPage.transform.FindChild("PswInput").GetComponent<UIInput>();
                if (PswInput == null)
                {
                    return;
                }

                //判断交易密码是否为空
                if (PswInput.value == string.Empty)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102035), null, null, MsgBoxType.MsgBoxType_Ok);
                    return;
                }

                int Money = System.Convert.ToInt32(m_WithdrawInput.value);//兌換金額數
                if (Money > 0)
                {
                    // Here the password text, encoded as UTF-16, follows the amount in place of
                    // the fixed string.
                    byte[] BoxData = ServiceHardSocket.mergeArray(
                        ServiceHardSocket.longtoBytes5(Money),
                        Encoding.Unicode.GetBytes(PswInput.value));//改傳密碼过来验证
                    m_SecurityBoxMgr.m_Root.SendPacket(30
                    , BoxData, 2);
                }
            }
            // Reached after the empty-amount message or after a send attempt.
            Destroy(gameObject);
        }

        public void OnPswChanged()
        {
            // Copies the password field into the manager on every change.
            m_SecurityBoxMgr.m_PswData = m_PswInput.value;
        }
    }
}

/*
 * Keeps the monthly-payment deadline and the page that shows it. Opening goes through a message
 * box whose OK creates MonthlyPaymentPage and pushes the stored deadline into it. RcvMonthlyResult
 * parses a server reply to update the deadline, the lobby money and the player's points.
 */
using UnityEngine;
using Utility;

namespace Game02
{
    public class MonthlyPaymentMgr : MonoBehaviour
    {
        string m_Deadline;
        public Game02 m_Root;

        public GameObject m_MonthlyPaymentPrefab;
        MonthlyPaymentPage m_MonthlyPaymentPage;

        public void UpdateDeadline(string Date, bool bShowMessage)
        {
            // The deadline is stored even when no page is open, so a page opened later still
            // receives it.
            m_Deadline = Date;
            if (m_MonthlyPaymentPage != null)
            {
                m_MonthlyPaymentPage.UpdateDeadlineData(m_Deadline, bShowMessage);
            }
        }

        void onClickMonthly(GameObject ob)
        {
            // Only one page is opened; another OK while a page is held does nothing.
            if (m_MonthlyPaymentPage == null)
            {
                m_MonthlyPaymentPage = m_Root.OpenPage<MonthlyPaymentPage>(m_MonthlyPaymentPrefab, m_Root.transform);
                m_MonthlyPaymentPage.m_Root = m_Root;
                UpdateDeadline(m_Deadline, false);
            }
        }

        public void OnOpenMonthlyPaymentPageClick()
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(25401), new UIMsgBox.OnClickEvent(onClickMonthly), null, MsgBoxType.MsgBoxType_Ok);
        }

        public bool RcvMonthlyResult(ref byte[] Data)
		{
			// Byte 2 is the success flag. On success, everything from byte 3 is a UTF-16 string of
			// comma-separated deadline, money and points.
			if (Data[2] == 1)
			{
                string[] SubStr = Public.TextTool.safeGetUTF16String(Data, 3, Data.Length - 3).Split(',');
                // With fewer than three fields, nothing is updated. Convert.ToInt32 throws if the
                // money or points field is not numeric.
                if (SubStr.Length >= 3)
                {
                    UpdateDeadline(SubStr[0], true); ;
                    Lobby.BasicInfo.Money = System.Convert.ToInt32(SubStr[1]);
                    m_Root.m_ExchangePointMgr.UpdatePlayerPoint(System.Convert.ToInt32(SubStr[2]), false);
                }
			}
			else
			{
				// 告知月結匯款失敗
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102017), null, null, MsgBoxType.MsgBoxType_Ok);
            }
			// Reports the packet as handled in every case.
			return true;
		}
    }
}

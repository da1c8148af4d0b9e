/*
 * Page that shows the monthly-payment deadline and starts a withdrawal. OnMonthlymentPaymentClick
 * checks that the player holds at least MonthlyPaymentPoint points and then asks for confirmation.
 * Confirming sends the two-byte request {2, 43}, and the result returns to this page through
 * MonthlyPaymentMgr.UpdateDeadline.
 */
using UnityEngine;
using Utility;

namespace Game02
{
    public class MonthlyPaymentPage : MonoBehaviour
    {
        public Game02 m_Root;
        private const int MonthlyPaymentPoint = 500;//月結匯款所需要點數
        public UILabel m_DeadiineLb;//顯示月結領取期限

        void Start()
        {
            UILabel Caption = transform.Find("WithdrawBtn/Caption").GetComponent<UILabel>();
            Caption.text = RentetiaUtility.GetSystemMsg(167);
        }
        public void UpdateDeadlineData(string Date, bool bShowmessage)
        {
            m_DeadiineLb.text = Date;
            // True, as passed for a server result, shows the notice and closes the page; false
            // only refreshes the label.
            if (bShowmessage)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102018), null, null, MsgBoxType.MsgBoxType_Ok );
                Destroy(gameObject);
            }
        }

        void OnMonthlyOKClick(GameObject Sender)
        {
            XMain.instance.send(new byte[] { 2, 43 });
        }
        public void OnMonthlymentPaymentClick()
        {
            int PlayerPoint = m_Root.m_ExchangePointMgr.GetPlayerPoint();
            // Example: 499 points fails the 500 check, shows the notice and closes the page, while
            // 500 passes.
            if (PlayerPoint < MonthlyPaymentPoint)
            {
                // 提示玩家點數不足
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102113), null, null, MsgBoxType.MsgBoxType_Ok );
                Destroy(gameObject);
                return;
            }
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102020) + "\n" + RentetiaUtility.GetSystemMsg(102022), new UIMsgBox.OnClickEvent(OnMonthlyOKClick), null, MsgBoxType.MsgBoxType_OkCancel);
            // 點擊領取會觸發提示
        }
    }
}

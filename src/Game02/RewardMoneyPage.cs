/*
 * Shows the reward-money amount and lets the player withdraw it.
 */
using UnityEngine;
using Utility;

namespace Game02
{
    public class RewardMoneyPage : MonoBehaviour
    {
        public UILabel m_RewardMoneyLb;
        int m_RewardMoney;
        public RewardMoneyMgr m_RewardMoneyMgr;

        public void OnWithdrawRewardMoneyClick()
        {
            // With a positive amount, request {2, 32} is sent and the manager is reset to 0 with
            // bShowMessage true, which shows the notice and destroys this page. Zero or less shows
            // a different notice and closes the page.
            if (m_RewardMoney > 0)
            {
                // 發送領取獎勵金指令
                XMain.instance.send(new byte[] { 2, 32 });
                m_RewardMoneyMgr.UpdateRewardMoney(0, true);
            }
            else //m_RewardMoney <= 0
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102023), null, null, MsgBoxType.MsgBoxType_Ok);
                Destroy(gameObject);
            }
        }

        public void UpdateRewardMoney(int RewardMoney, bool bShowMessage)
        {
            m_RewardMoney = RewardMoney;
            m_RewardMoneyLb.text = m_RewardMoney.ToString();

            if (bShowMessage)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(102024), null, null, MsgBoxType.MsgBoxType_Ok);
                // Destroy takes effect at the end of the frame, so callers still finish their
                // remaining statements.
                Destroy(gameObject);
            }
        }
    }
}

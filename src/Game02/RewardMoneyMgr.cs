/*
 * Holds the reward-money amount and opens RewardMoneyPage. It pushes the stored amount into the
 * page and gives the page a link back, so the page's withdraw can reset the amount through
 * UpdateRewardMoney.
 */
using UnityEngine;
using Utility;

namespace Game02
{
    public class RewardMoneyMgr : MonoBehaviour
    {
        public Game02 m_Root;

        public GameObject m_RewardMoneyPrefab;
        RewardMoneyPage m_RewardMoneyPage;

        int m_RewardMoney;

        public void UpdateRewardMoney(int RewardMoney, bool bShowMessage)
        {
            m_RewardMoney = RewardMoney;
            if (m_RewardMoneyPage != null)
            {
                m_RewardMoneyPage.UpdateRewardMoney(RewardMoney, bShowMessage);
            }
        }

        public void OnRewardMoneyBtnClick()
        {
            // 獎勵金介面打開
            m_RewardMoneyPage = m_Root.OpenPage<RewardMoneyPage>(m_RewardMoneyPrefab, m_Root.transform);
            UpdateRewardMoney(m_RewardMoney, false);
            // The link is set after the amount is pushed; the page only uses it when withdraw is
            // clicked.
            m_RewardMoneyPage.m_RewardMoneyMgr = this;
        }
    }
}

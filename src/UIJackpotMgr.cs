using UnityEngine;

// 遊戲中的 Jackpot 看板: 四種 JP 的獎金 (0x12 同步), 中獎通知 (0x13) 記下得獎的 JP 與獎金
public class UIJackpotMgr : MonoBehaviour
{
    // 一種 JP 的顯示: 獎金文字
    [System.Serializable]
    public class JackpotUI
    {
        public UILabel m_Label;
        public int m_iScore;

        public void SetScore(int score)
        {
            m_iScore = score;
            // N0 groups thousands: 1234567 shows as 1,234,567 in an English culture.
            if (m_Label != null)
                m_Label.text = score.ToString("N0");
        }

        // 得獎時看板停在目前的獎金
        public void SetJPMax()
        {
            // Shows the stored score again; no new value arrives here.
            SetScore(m_iScore);
        }
    }

    public JackpotUI[] m_JPUI = new JackpotUI[] { new JackpotUI(), new JackpotUI(), new JackpotUI(), new JackpotUI() };

    [HideInInspector]
    public int m_GetJpScore;
    [HideInInspector]
    public JackpotUI m_GetJpUI;

    // 同步第 index 種 JP 的獎金
    public void UpdateJP(int index, int score)
    {
        // Indexes out of range are ignored.
        if (index < 0 || index >= m_JPUI.Length)
            return;
        m_JPUI[index].SetScore(score);
    }

    // 中獎通知: 遊戲, 獎金, JP 種類 (1 起算), 中獎玩家
    public void GetJP(int gameID, int score, int jackpotType, int userID)
    {
        m_GetJpScore = score;
        // jackpotType starts at 1. Values outside the range clamp to the first or last board: 0
        // gives index 0, and 9 gives index 3 with four boards.
        int index = Mathf.Clamp(jackpotType - 1, 0, m_JPUI.Length - 1);
        m_GetJpUI = m_JPUI[index];
    }

    // 中獎動畫播完: 清除這次的中獎
    public void PlayGetJpAniFinished()
    {
        m_GetJpScore = 0;
        m_GetJpUI = null;
    }
}

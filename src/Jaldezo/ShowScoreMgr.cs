/*
 * Counts a label up from 0 to a score over m_iRunFrames frames, then calls OnScoreEnd once with
 * the full score.
 */
using UnityEngine;

namespace Jaldezo
{
    // The score pop-up: counts the step's score up, then reports it
    public class ShowScoreMgr : MonoBehaviour
    {
        public UILabel m_Label;
        public System.Action<int> OnScoreEnd;
        public int m_iRunFrames = 30;

        private int m_iScore;
        private int m_iCounter;
        private bool m_bRun;

        public void SetShowScore(int score)
        {
            m_iScore = score;
            m_iCounter = 0;
            m_bRun = true;
            m_Label.text = "0";
        }

        void Update()
        {
            if (!m_bRun)
                return;
            m_iCounter++;
            // This is integer math, multiplied before dividing: a score of 100 over 30 frames
            // shows 3, 6, … and reaches 100 at frame 30.
            m_Label.text = (m_iScore * m_iCounter / m_iRunFrames).ToString();
            if (m_iCounter >= m_iRunFrames)
            {
                m_bRun = false;
                if (OnScoreEnd != null)
                    OnScoreEnd(m_iScore);
            }
        }
    }
}

/*
 * Shows a round's win: StartShow counts the label from 0 up to the score set by SetScore over
 * m_iAddFrames frames. SetScoreMove then slides it to m_tmTarget over m_iMoveFrames. The caller
 * polls IsRunOver_Add and IsRunOver_Move to know each stage has ended.
 */
using UnityEngine;

namespace Game10
{
    // The round's win in the middle of the reels: counts up, then flies to the score box
    public class GameRunScore : MonoBehaviour
    {
        public UILabel m_Label;
        public Transform m_tmTarget;
        public int m_iAddFrames = 30;
        public int m_iMoveFrames = 15;

        private int m_iScore;
        private int m_iFrame;
        private int m_iStep;   // 0 idle, 1 counting, 2 moving
        private Vector3 m_v3Pos;

        void Awake()
        {
            m_v3Pos = transform.localPosition;
            m_Label.text = string.Empty;
        }

        void Update()
        {
            if (m_iStep == 1)
            {
                m_iFrame++;
                // Multiplying before dividing keeps the integer steps even: score 300 over 30
                // frames shows 100 at frame 10. The product must fit in an int.
                m_Label.text = (m_iScore * Mathf.Min(m_iFrame, m_iAddFrames) / m_iAddFrames).ToString();
                if (m_iFrame >= m_iAddFrames)
                {
                    m_iStep = 0;
                }
            }
            else if (m_iStep == 2)
            {
                m_iFrame++;
                // The start point is the position saved in Awake, so each move starts there.
                transform.localPosition = Vector3.Lerp(m_v3Pos, m_tmTarget.localPosition, (float)m_iFrame / m_iMoveFrames);
                if (m_iFrame >= m_iMoveFrames)
                {
                    m_iStep = 0;
                }
            }
        }

        public void SetScore(int score)
        {
            m_iScore = score;
        }

        public void StartShow()
        {
            transform.localPosition = m_v3Pos;
            m_Label.text = "0";
            m_iFrame = 0;
            m_iStep = 1;
        }

        public bool IsRunOver_Add()
        {
            return m_iStep != 1;
        }

        public void SetScoreMove()
        {
            m_iFrame = 0;
            // Without a target the move is skipped, and IsRunOver_Move is true at once.
            m_iStep = m_tmTarget != null ? 2 : 0;
        }

        public bool IsRunOver_Move()
        {
            return m_iStep != 2;
        }

        public void Reset()
        {
            m_iStep = 0;
            m_Label.text = string.Empty;
            transform.localPosition = m_v3Pos;
        }
    }
}

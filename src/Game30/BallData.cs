/*
 * Stores a ball's colour and stage values, which initBallData sets together.
 */
using UnityEngine;

namespace Game30
{
    public class BallData : MonoBehaviour
    {

        public int m_iColor;
        public int m_iStage;

        public void initBallData(int color, int state)
        {
            m_iColor = color;
            m_iStage = state;
        }
    }
}

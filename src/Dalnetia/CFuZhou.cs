/*
 * Drives one falling piece as a plain object whose tick is called by its owning CBonusLine. After
 * play, updateMove lowers it by a fixed speed each tick until it reaches the target Y. updateShock
 * then bounces it around the target with a shrinking amplitude, snaps it into place, goes idle and
 * notifies the owner.
 */
namespace Dalnetia
{
    using UnityEngine;

    public class CFuZhou
    {

        public Transform m_trans;
        /// <summary>
        /// Working copy of the position, written back to the transform on every tick, so changes
        /// made to the transform during the animation are overwritten.
        /// </summary>
        Vector3 m_v3Pos;

        /// <summary>
        /// Units moved per tick; it also serves as the bounce amplitude, which updateShock decays
        /// and nothing restores.
        /// </summary>
        float m_fSpeed = 40.0f;

        public float m_fEndPosY;

        /// <summary>
        /// Cosine phase in radians for the bounce.
        /// </summary>
        float m_fStopDegree;

        const int UPDATE_MODE_IDLE = 0;
        const int UPDATE_MODE_PLAY = 1;
        const int UPDATE_MODE_END = 2;

        int m_iAniType;

        CBonusLine m_mother;

        public CFuZhou(GameObject obj, CBonusLine mother)
        {
            m_trans = obj.transform;
            m_mother = mother;
        }

        public void tick()
        {
            if (m_iAniType == UPDATE_MODE_IDLE)
            {
                return;
            }
            else if (m_iAniType == UPDATE_MODE_PLAY)
            {
                updateMove();
            }
            else if (m_iAniType == UPDATE_MODE_END)
            {
                updateShock();
            }
        }

        public void play()
        {
            m_iAniType = UPDATE_MODE_PLAY;
            m_v3Pos = m_trans.localPosition;
        }

        void updateMove()
        {
            m_v3Pos.y -= m_fSpeed;

            // The piece can pass up to one step below the target on this tick; the bounce starts
            // on the next tick.
            if (m_v3Pos.y <= m_fEndPosY)
            {
                m_iAniType = UPDATE_MODE_END;
                m_fStopDegree = 0;
            }

            m_trans.localPosition = m_v3Pos;
        }

        void updateShock()
        {
            m_fSpeed *= 0.75f;
            // On the first bounce tick the amplitude is 40 × 0.75 = 30 and cos(0) = 1, so y = end
            // − 30; the phase then advances 0.8 rad per tick.
            m_v3Pos.y = m_fEndPosY - (m_fSpeed * Mathf.Cos(m_fStopDegree));
            m_fStopDegree += 0.8f;

            // Starting from 40, the amplitude is about 3.003 after 9 ticks and 2.25 after 10, so
            // the bounce lasts 10 ticks.
            if (m_fSpeed <= 3)
            {
                m_v3Pos.y = m_fEndPosY;
                m_iAniType = UPDATE_MODE_IDLE;
                // The mode is already idle, so later ticks do nothing after the owner is notified.
                m_mother.onFuZhouEnd();
            }
            m_trans.localPosition = m_v3Pos;
        }
    }
}

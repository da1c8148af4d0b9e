/*
 * Animates the bonus icons that leave their cells, one GameBonusUnit per cell found among the
 * children. StartRunShow shows the marked units and starts their first stage. After
 * m_iState1Frames frames, Update starts the second stage on visible idle units. State2UnitEnd
 * counts units down and raises onAnimEnd at zero.
 */
using System;
using UnityEngine;

namespace Game10
{
    // The bonus icons flying out of their cells (its children, one GameBonusUnit per cell, row by row)
    public class GameBonusAnim : MonoBehaviour
    {
        public Action onAnimEnd;
        public int m_iState1Frames = 33;   // the units fly 31 frames, then rest a frame

        private GameBonusUnit[] m_Units;
        private int m_iRunning;
        private int m_iFrame = -1;

        void Awake()
        {
            // Inactive children are included, and all start hidden.
            m_Units = GetComponentsInChildren<GameBonusUnit>(true);
            for (int i = 0; i < m_Units.Length; i++)
            {
                m_Units[i].SetAlpha(0f);
            }
        }

        void Update()
        {
            if (m_iFrame < 0)
            {
                return;
            }
            m_iFrame++;
            if (m_iFrame == m_iState1Frames)
            {
                m_iFrame = -1;
                for (int i = 0; i < m_Units.Length; i++)
                {
                    if (m_Units[i].m_State == GameBonusUnit.STATE.IDLE && m_Units[i].GetComponent<UISprite>().alpha > 0f)
                    {
                        m_Units[i].StartAnim_State2();
                    }
                }
            }
        }

        public void StartRunShow(bool[] data, bool isState2)
        {
            m_iRunning = 0;
            // Cells past the shorter of the unit list and data stay as they were.
            for (int i = 0; i < m_Units.Length && i < data.Length; i++)
            {
                m_Units[i].SetAlpha(data[i] ? 1f : 0f);
                if (data[i])
                {
                    m_iRunning++;
                    m_Units[i].StartAnim_State1(isState2);
                }
            }
            m_iFrame = m_iRunning > 0 ? 0 : -1;
            // With no marked cell the end event fires at once and Update stays idle.
            if (m_iRunning == 0 && onAnimEnd != null)
            {
                onAnimEnd();
            }
        }

        public void State2UnitEnd()
        {
            // onAnimEnd needs one call here per unit started; extra calls push the count below
            // zero and it never fires again.
            m_iRunning--;
            if (m_iRunning == 0 && onAnimEnd != null)
            {
                onAnimEnd();
            }
        }
    }
}

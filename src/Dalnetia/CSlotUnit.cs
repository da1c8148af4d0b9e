/*
 * Reel cell that can also show one segment of a line icon: 100 + k draws segment k from the first
 * half of the names given to initLine, and 200 + k from the second half. Line cells are one unit
 * taller than plain icons set by setIcon.
 */
using Public;
using UnityEngine;

namespace Dalnetia
{
    public class CSlotUnit : Public.CSlotUnit
    {
        string[] m_arySLine0Name;
        string[] m_arySLine1Name;

        int m_iLineCount;
        int m_iBaseH;

        public void initLine(string[] arySLineName, int iBaseH)
        {
            // For example, 8 names give 4 segments per kind: names 0 to 3 for 1xx and 4 to 7 for
            // 2xx.
            m_iLineCount = arySLineName.Length / 2;
            m_arySLine0Name = new string[m_iLineCount];
            m_arySLine1Name = new string[m_iLineCount];
            for (int i = 0; i < arySLineName.Length; i++)
            {
                if (i < m_iLineCount)
                    m_arySLine0Name[i] = arySLineName[i];
                else
                    m_arySLine1Name[i - m_iLineCount] = arySLineName[i];
            }

            m_iBaseH = iBaseH;
        }

        public override void setLineIcon(int index)
        {
            m_iIconIndex = index;
            if (m_iIconIndex >= 200)
                m_sprite.spriteName = m_arySLine1Name[m_iIconIndex % 200];
            else if (m_iIconIndex >= 100)
                m_sprite.spriteName = m_arySLine0Name[m_iIconIndex % 100];
            else if (m_iIconIndex >= 0)
            {
                // A value under 100 is logged, drawn as that segment of the first kind and stored
                // as 100 + value, so neighbours continue from it.
                Debug.Log("[CSlotUnit] Error!! m_iIconIndex = " + m_iIconIndex);
                m_sprite.spriteName = m_arySLine0Name[m_iIconIndex];
                m_iIconIndex += 100;
            }
            else
            {
                Debug.Log("[CSlotUnit] Error!! m_iIconIndex = " + m_iIconIndex);
            }

            m_sprite.height = m_iBaseH + 1;
        }

        public override void setIcon(int index)
        {
            base.setIcon(index);
            if (m_sprite != null)
                m_sprite.height = m_iBaseH;
        }
    }
}

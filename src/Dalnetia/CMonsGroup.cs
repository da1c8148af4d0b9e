/*
 * Carries five child slots along a quadratic Bezier curve from its start position to a stage
 * position while shrinking. The slots are tween targets for catch units, and the stored line index
 * names the destination stage.
 */
using UnityEngine;

namespace Dalnetia
{
    public class CMonsGroup
    {
        public Transform[] m_aryTmChild = new Transform[5];
        public Transform m_tm;

        private int m_iEndLineIndex;

        private Vector2 m_v2BasePos;
        private Vector2 m_v2Offset;
        private Vector2 m_v2End;
        private Vector2 m_v2BezierPos;
        private Vector2 m_v2Scale;

        public CMonsGroup(GameObject obj)
        {
            for (int i = 0; i < 5; i++) {
                m_aryTmChild[i] = obj.transform.GetChild(i);
            }
            m_tm = obj.transform;
        }

        public void init(int iEndIndex, Vector2 v2End)
        {
            m_iEndLineIndex = iEndIndex;
            m_v2BasePos = m_tm.localPosition;
            m_v2End = v2End;
            // The control point sits 100 above the end and 50 to one side of it: to the right when
            // the start is left of zero, otherwise to the left.
            m_v2Offset = new Vector2(m_v2End.x + (m_v2BasePos.x < 0.0f ? 50 : -50), m_v2End.y + 100.0f);
            m_v2Scale = Vector2.one;
        }

        public int getLineIndex()
        {
            return m_iEndLineIndex;
        }

        public void updateBezierPos(float fTime)
        {
            m_v2BezierPos.x = (1.0f - fTime) * (1.0f - fTime) * m_v2BasePos.x + 2 * fTime * (1.0f - fTime) * m_v2Offset.x + fTime * fTime * m_v2End.x;
            m_v2BezierPos.y = (1.0f - fTime) * (1.0f - fTime) * m_v2BasePos.y + 2 * fTime * (1.0f - fTime) * m_v2Offset.y + fTime * fTime * m_v2End.y;
            m_tm.localPosition = m_v2BezierPos;
            // Scale falls linearly from 1 at t = 0 to 0.2 at t = 1. At t = 0.5 the scale is 0.6
            // and the position is 0.25 start + 0.5 control + 0.25 end.
            m_v2Scale.x = (1.0f - fTime) * 0.8f + 0.2f;
            m_v2Scale.y = m_v2Scale.x;
            m_tm.localScale = m_v2Scale;
        }
    }
}

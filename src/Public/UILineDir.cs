using System.Collections.Generic;
using UnityEngine;

namespace Public
{
    // The direction marker of one payline (UILinesMgr): runs along the line's cells, one row index per reel in the line's TextAsset.
    public class UILineDir
    {
        GameObject m_Dir;
        List<Vector3> m_Points = new List<Vector3>();
        bool m_bUseTrail;
        bool m_bReverse;
        float m_fWidth;
        Vector3 m_LastPos;

        public UILineDir(GameObject e_Dir, TextAsset e_TextAsset, int e_iHeight, float e_fWidth, float e_fHeight, bool e_bUseTrail, bool e_bReverse)
        {
            m_Dir = e_Dir;
            m_fWidth = e_fWidth;
            m_bUseTrail = e_bUseTrail;
            m_bReverse = e_bReverse;
            string[] rows = e_TextAsset.text.Split(new char[] { ',', ' ', '\n', '\r', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < rows.Length; i++)
            {
                // Centre of reel i: a width of 600 with 5 reels gives x = -240 for i = 0.
                float x = e_fWidth / rows.Length * (i + 0.5f) - e_fWidth / 2f;
                // Row index 0, 1 or 2 maps to y = +h/3, 0 or -h/3. A token that isn't an integer
                // throws.
                float y = e_fHeight / 3f * (1 - int.Parse(rows[i]));
                m_Points.Add(new Vector3(x, y, 0));
            }
            // the marker enters at the left edge and leaves at the right one
            if (m_Points.Count > 0)
            {
                m_Points.Insert(0, new Vector3(-e_fWidth / 2f, m_Points[0].y, 0));
                m_Points.Add(new Vector3(e_fWidth / 2f, m_Points[m_Points.Count - 1].y, 0));
            }
            // Reversed lines run right to left; Draw flips its returned progress to match.
            if (m_bReverse)
            {
                m_Points.Reverse();
            }
            m_Dir.SetActive(false);
        }

        // Puts the marker at e_fTimer (0..1) of the line; returns how far across the width it is (0..1).
        public float Draw(float e_fTimer)
        {
            if (m_Points.Count == 0)
            {
                return e_fTimer;
            }
            m_Dir.SetActive(true);
            // Clamping i to Count - 2 keeps i + 1 in range at e_fTimer = 1. With 7 points, f = 6
            // and i = 5, so the Lerp lands on the last point.
            float f = Mathf.Clamp01(e_fTimer) * (m_Points.Count - 1);
            int i = Mathf.Min((int)f, m_Points.Count - 2);
            Vector3 pos = m_Points.Count > 1 ? Vector3.Lerp(m_Points[i], m_Points[i + 1], f - i) : m_Points[0];
            // The rotation only changes on movement, since Atan2(0, 0) would turn the marker to 0
            // degrees.
            if (pos != m_LastPos)
            {
                m_Dir.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Atan2(pos.y - m_LastPos.y, pos.x - m_LastPos.x) * Mathf.Rad2Deg);
            }
            m_LastPos = pos;
            m_Dir.transform.localPosition = pos;
            // Maps x from -width/2..width/2 to 0..1.
            float progress = (pos.x + m_fWidth / 2f) / m_fWidth;
            return m_bReverse ? 1 - progress : progress;
        }

        // After the wipe the marker stays only with a trail.
        public void DirUpdate()
        {
            if (!m_bUseTrail && m_Points.Count > 0 && m_Dir.transform.localPosition == m_Points[m_Points.Count - 1])
            {
                m_Dir.SetActive(false);
            }
        }

        public void Reset()
        {
            m_LastPos = Vector3.zero;
            m_Dir.SetActive(false);
        }
    }
}

/*
 * Shows a player's achievements as one grid row per number, titled from the achievement file, with
 * a count label. initAchieveData replaces the whole set and updateData adds one. Both go through
 * addRow, which ignores numbers already shown, and both end with refresh, which updates the count
 * and asks the grid to reposition.
 */
namespace Utility
{
    using System.Collections.Generic;
    using UnityEngine;

    // 玩家資訊卡的成就頁: 已達成的成就, 每項一列
    public class PanelAchievement : MonoBehaviour
    {
        public UIGrid m_Grid;
        public GameObject m_ItemPrefab;
        public UILabel m_Count;

        private List<int> m_Achieved = new List<int>();

        // 開資訊卡時: 換成這位玩家的成就
        public void initAchieveData(List<int> Achievement)
        {
            m_Achieved.Clear();
            if (m_Grid != null)
            {
                Transform container = m_Grid.transform;
                // Goes backwards and unparents each row first. Destroy only takes effect at the
                // end of the frame, so without unparenting the grid would still count the old rows
                // when it repositions.
                for (int i = container.childCount - 1; i >= 0; --i)
                {
                    GameObject row = container.GetChild(i).gameObject;
                    row.transform.parent = null;
                    Destroy(row);
                }
            }
            if (Achievement != null)
            {
                foreach (int AchieveIndex in Achievement)
                {
                    addRow(AchieveIndex);
                }
            }
            refresh();
        }

        // 自己剛達成一項成就
        public void updateData(int AchieveIndex)
        {
            addRow(AchieveIndex);
            refresh();
        }

        private void addRow(int AchieveIndex)
        {
            // Duplicate numbers are ignored, so the count shows distinct achievements only.
            if (m_Achieved.Contains(AchieveIndex))
            {
                return;
            }
            m_Achieved.Add(AchieveIndex);
            // Without a grid or prefab the number is still recorded and counted, but no row is
            // drawn.
            if (m_Grid == null || m_ItemPrefab == null)
            {
                return;
            }
            GameObject row = NGUITools.AddChild(m_Grid.gameObject, m_ItemPrefab);
            // The row is named by its number, so a row can be matched to its achievement.
            row.name = AchieveIndex.ToString();
            UILabel title = row.GetComponentInChildren<UILabel>();
            if (title != null)
            {
                // The game number comes from the achievement number itself, so the game check in
                // GetAchieveTitle always passes and only a missing title gives an empty label.
                title.text = CAchievementFileMgr.instance.GetAchieveTitle(CAchievementFileMgr.GetGameNo(AchieveIndex), AchieveIndex);
            }
            NGUITools.SetActive(row, true);
        }

        private void refresh()
        {
            if (m_Count != null)
            {
                m_Count.text = m_Achieved.Count.ToString();
            }
            if (m_Grid != null)
            {
                // Sets the flag so that UIGrid repositions its children, which takes the rows just
                // added or removed into account.
                m_Grid.repositionNow = true;
            }
        }
    }
}

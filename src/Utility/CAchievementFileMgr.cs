/*
 * Loads a tab-separated table of achievement titles once, on first access of the singleton, and
 * answers title lookups. A lookup succeeds only when the achievement number also encodes the
 * requested game number.
 */
namespace Utility
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    // 成就檔 (Resources/Achievement): 一行一筆 "成就編號 TAB 成就名稱", # 開頭為註解.
    public class CAchievementFileMgr
    {
        private const string AchievementFile = "Achievement";

        private static CAchievementFileMgr m_Instance;

        private Dictionary<int, string> m_Titles = new Dictionary<int, string>();

        public static CAchievementFileMgr instance
        {
            get
            {
                // Created lazily, so the resource is read on first use. If the file is missing,
                // that empty table stays for the rest of the run.
                if (m_Instance == null)
                {
                    m_Instance = new CAchievementFileMgr();
                }
                return m_Instance;
            }
        }

        private CAchievementFileMgr()
        {
            TextAsset ta = Resources.Load(AchievementFile) as TextAsset;
            if (ta == null)
            {
                Debug.LogWarning("CAchievementFileMgr: achievement file Resources/" + AchievementFile + " not found");
                return;
            }
            // Splits on both CRLF and LF, so files saved with either line ending parse the same.
            string[] rows = ta.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            foreach (string row in rows)
            {
                if (row.Length == 0 || row.StartsWith("#"))
                {
                    continue;
                }
                int tab = row.IndexOf('\t');
                int index;
                // Rows that have no tab, begin with a tab, or hold a non-integer number are
                // skipped. The title is everything after the first tab.
                if (tab > 0 && int.TryParse(row.Substring(0, tab), out index))
                {
                    // A repeated number keeps the last title seen in the file.
                    m_Titles[index] = row.Substring(tab + 1);
                }
            }
        }

        // 成就編號所屬的遊戲
        public static int GetGameNo(int AchieveIndex)
        {
            // The game number is digits 3–5 counted from the right. For example, 1234567 → 12345 →
            // 345.
            return (AchieveIndex / 100) % 1000;
        }

        // 遊戲 GameNo 的成就名稱; 沒有這項成就 (或不屬於這個遊戲) 回傳空字串
        public string GetAchieveTitle(int GameNo, int AchieveIndex)
        {
            string title;
            // Returns an empty string when the number belongs to a different game, even if the
            // table has a title for it.
            if (GetGameNo(AchieveIndex) != GameNo || !m_Titles.TryGetValue(AchieveIndex, out title))
            {
                return string.Empty;
            }
            return title;
        }
    }
}

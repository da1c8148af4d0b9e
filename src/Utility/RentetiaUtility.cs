/*
 * Shared static helpers. They read and cache tab-separated message and blocked-word tables from
 * Resources, read and write PlayerPrefs entries, build file paths, compute CRC-32 checksums and
 * compare them against version.txt, and validate player names. The two tables are loaded lazily on
 * first use and kept for the rest of the run. The static fields hold run-wide settings and flags
 * that other code reads and writes directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Utility
{
    // 共用工具: 系統訊息, 本機存檔字串, 檔案路徑與 CRC, 玩家名稱檢查, 語系與活動旗標
    public static class RentetiaUtility
    {
        #region 系統訊息
        // 系統訊息檔 (Resources/SystemMsg): 一行一筆 "編號或詞句 TAB 文字", # 開頭為註解, 文字中的 \n 為換行
        private const string SystemMsgFile = "SystemMsg";

        /// <summary>
        /// Null until first use. It is then filled once, and stays empty if the resource is
        /// missing.
        /// </summary>
        private static Dictionary<string, string> m_SystemMsg;

        private static Dictionary<string, string> SystemMsgTable
        {
            get
            {
                if (m_SystemMsg == null)
                {
                    m_SystemMsg = new Dictionary<string, string>();
                    TextAsset ta = Resources.Load(SystemMsgFile) as TextAsset;
                    if (ta != null)
                    {
                        string[] rows = ta.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                        foreach (string row in rows)
                        {
                            if (row.Length == 0 || row.StartsWith("#"))
                                continue;
                            int tab = row.IndexOf('\t');
                            // Rows with no tab, or a tab at the start, are skipped.
                            if (tab <= 0)
                                continue;
                            // The two characters backslash and n in the text become a real
                            // newline. A repeated key keeps the last row.
                            m_SystemMsg[row.Substring(0, tab)] = row.Substring(tab + 1).Replace("\\n", "\n");
                        }
                    }
                    else
                    {
                        Debug.LogWarning("RentetiaUtility: system message file Resources/" + SystemMsgFile + " not found");
                    }
                }
                return m_SystemMsg;
            }
        }

        // 以編號取系統訊息, 無此編號回傳空字串
        public static string GetSystemMsg(int id)
        {
            string text;
            // Numeric IDs are stored as their decimal text, so 105000 is looked up as "105000".
            if (SystemMsgTable.TryGetValue(id.ToString(), out text))
                return text;
            return string.Empty;
        }

        // 以詞句取系統訊息 (多國語系的對照), 無對照時回傳原詞句
        public static string GetSystemMsg(string key)
        {
            if (string.IsNullOrEmpty(key))
                return string.Empty;
            string text;
            if (SystemMsgTable.TryGetValue(key, out text))
                return text;
            // Returns the key itself when no translation exists, so untranslated text still shows.
            return key;
        }

        // 遊戲名稱: 系統訊息 1GG000
        public static string GetGameName(int gameID)
        {
            // gameID 5 → "1" + "05" + "000" → message 105000. IDs of 100 and above make the number
            // longer, for example 123 → 1123000.
            return GetSystemMsg(int.Parse("1" + gameID.ToString("00") + "000"));
        }

        // 多國語系的頻道名稱: 訊息中有對照的詞句都換成該語系文字
        public static string ChannelNameMLG(string message)
        {
            if (string.IsNullOrEmpty(message))
                return message;
            foreach (KeyValuePair<string, string> pair in SystemMsgTable)
            {
                int id;
                // Numeric keys are message IDs, not phrases, so they are not substituted.
                if (int.TryParse(pair.Key, out id))
                    continue;
                // Each non-numeric key found anywhere in the text is replaced, in the order the
                // dictionary enumerates them.
                if (message.Contains(pair.Key))
                    message = message.Replace(pair.Key, pair.Value);
            }
            return message;
        }

        // 訊息中的 &lt;color=#rrggbb&gt;...&lt;/color&gt; 轉成 NGUI 色碼 [rrggbb]...[-]
        public static string ConvertToColorString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            // An optional # and optional alpha digits are accepted; alpha is dropped.
            // "<color=#ff0000ff>hi</color>" → "[ff0000]hi[-]".
            text = Regex.Replace(text, "<color=#?([0-9A-Fa-f]{6})([0-9A-Fa-f]{2})?>", "[$1]");
            return text.Replace("</color>", "[-]");
        }

        // 禁言字詞 (Resources/stop) 以 * 遮蔽
        public static void CheckStopTalk(ref string text)
        {
            if (string.IsNullOrEmpty(text))
                return;
            // The word list is read on first call and cached. If the resource is missing, an empty
            // list is cached and nothing is masked.
            if (m_StopWords == null)
            {
                m_StopWords = new List<string>();
                TextAsset ta = Resources.Load("stop") as TextAsset;
                if (ta != null)
                {
                    foreach (string row in ta.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (row.Trim().Length > 0)
                            m_StopWords.Add(row.Trim());
                    }
                }
            }
            foreach (string word in m_StopWords)
            {
                // A case-insensitive check first, then every occurrence is replaced with as many
                // asterisks as the word has characters. Regex.Escape makes the word match
                // literally.
                if (text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
                    text = Regex.Replace(text, Regex.Escape(word), new string('*', word.Length), RegexOptions.IgnoreCase);
            }
        }

        private static List<string> m_StopWords;
        #endregion

        #region 語系與旗標
        // 語系: 0 繁中 (預設), 其他為各國語系
        public static int languageCode = 0;

        // 單一遊戲版本的遊戲編號, 0 為完整大廳
        public static int singleGameMode = 0;

        public static bool m_UseStorePoint = false;

        public static bool m_OpenSPSS = false;

        // 可否收發紅包訊息
        public static bool isRedEnvelope = false;

        // 已完成新手教學的存檔名稱 (值同名)
        public static string 已完成新手教學名稱 = "NoviceTeachingFinished";
        #endregion

        #region 本機存檔
        // 存檔字串 (URL 編碼後存入 PlayerPrefs), value 為 null 時刪除
        public static void EscapeURLSetString(string key, string value)
        {
            // A null value deletes the key instead of storing it. The save is flushed right away
            // either way.
            if (value == null)
            {
                PlayerPrefs.DeleteKey(key);
            }
            else
            {
                // Escaping keeps any characters in the value to plain ASCII in storage.
                // EscapeURLGetString reverses it.
                PlayerPrefs.SetString(key, Uri.EscapeDataString(value));
            }
            PlayerPrefs.Save();
        }

        // 讀存檔字串, 無此鍵回傳空字串
        public static string EscapeURLGetString(string key)
        {
            if (!PlayerPrefs.HasKey(key))
                return string.Empty;
            // An existing key goes through UnescapeDataString, undoing the escaping applied when
            // it was written.
            return Uri.UnescapeDataString(PlayerPrefs.GetString(key, string.Empty));
        }

        // 紅包碼引導進度的存檔鍵 (1,2 引導中, 3 完成)
        public static string getRedCodeKey(string playerName = "")
        {
            // With no player name the key is just "RedCode", which isRedGuiding uses.
            return "RedCode" + playerName;
        }

        public static bool isRedGuiding()
        {
            int step = PlayerPrefs.GetInt(getRedCodeKey(), 0);
            // Missing key reads as 0, so not guiding.
            return step == 1 || step == 2;
        }

        // 手機門號驗證的存檔鍵 (0 未驗證, 1 已驗證)
        public static string getVerifiedIDKey()
        {
            return "VerifiedID";
        }

        // sayhi 活動今日是否已領取 (每日一次)
        public static bool sayhi活動今日是否領取()
        {
            // The key includes the local date, so each calendar day gets its own flag.
            string key = "SayHi" + DateTime.Now.ToString("yyyyMMdd");
            if (PlayerPrefs.GetInt(key, 0) == 1)
                return true;
            // The first call of a day records the claim and returns false; later calls that day
            // return true.
            PlayerPrefs.SetInt(key, 1);
            return false;
        }

        // 裝置代碼: 第一次產生後存檔
        public static string GetDeviceID()
        {
            string id = PlayerPrefs.GetString("DeviceID", string.Empty);
            if (string.IsNullOrEmpty(id))
            {
                // "N" format gives 32 hex digits with no hyphens. The ID is saved immediately, so
                // it stays the same across runs.
                id = Guid.NewGuid().ToString("N");
                PlayerPrefs.SetString("DeviceID", id);
                PlayerPrefs.Save();
            }
            return id;
        }

        public static string deviceID
        {
            get { return GetDeviceID(); }
        }
        #endregion

        #region 檔案
        // 文件目錄下的檔名, name 空白時為目錄本身
        public static string GetDocFileName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return Application.persistentDataPath;
            // Uses a forward slash as the separator.
            return Application.persistentDataPath + "/" + name;
        }

        // 分享截圖檔名
        public static string GetFBShareFileName(int gameID)
        {
            // Game IDs below 10 are padded to two digits: 7 → "FBShare07.png".
            return "FBShare" + gameID.ToString("00") + ".png";
        }

        // 下載位址清單與目前使用的位址
        public static string[] baseUrl = new string[0];

        public static int baseUrlIndex = 0;

        public static string getAssetbundleName(string name)
        {
            // An index outside the list gives an empty prefix. With the default empty list, "abc"
            // → "abc.unity3d".
            string url = (baseUrlIndex >= 0 && baseUrlIndex < baseUrl.Length) ? baseUrl[baseUrlIndex] : string.Empty;
            return url + name + ".unity3d";
        }

        // 檔案內容的 CRC32 (8 位大寫 16 進位), 檔案不存在回傳空字串
        public static string getCRC32(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return string.Empty;
            return getCRC32(File.ReadAllBytes(fileName));
        }

        // 資料的 CRC32 (8 位大寫 16 進位)
        public static string getCRC32(byte[] data)
        {
            // The standard reflected CRC-32 with polynomial 0xEDB88320, initial value all ones and
            // a final inversion. The bytes "123456789" give "CBF43926".
            uint crc = 0xFFFFFFFF;
            for (int i = 0; i < data.Length; i++)
            {
                crc ^= data[i];
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            // Formatted as eight uppercase hex digits, matching the uppercased values from
            // getCRC32inVer.
            return (crc ^ 0xFFFFFFFF).ToString("X8");
        }

        // 版本檔 (文件目錄下 version.txt, 一行一筆 "檔名,CRC32") 記載的 CRC32, 無記載回傳空字串
        public static string getCRC32inVer(string name)
        {
            string verFile = GetDocFileName("version.txt");
            if (!File.Exists(verFile))
                return string.Empty;
            // The first row whose trimmed name matches exactly wins. Rows without a comma are
            // skipped.
            foreach (string row in File.ReadAllLines(verFile))
            {
                string[] cols = row.Split(',');
                if (cols.Length >= 2 && cols[0].Trim() == name)
                    return cols[1].Trim().ToUpperInvariant();
            }
            return string.Empty;
        }

        // 下載檔的 CRC32 是否與版本檔相符
        public static IEnumerator isCRC32OK(string name, Action<bool> result)
        {
            // Waits one frame first, then hashes the whole file in one go.
            yield return null;
            string crc = getCRC32(GetDocFileName(name));
            // A missing file gives an empty CRC and fails; a file with no version entry also
            // fails, because the CRC cannot equal the empty string.
            bool ok = !string.IsNullOrEmpty(crc) && crc.Equals(getCRC32inVer(name));
            if (result != null)
                result(ok);
        }
        #endregion

        #region 其他
        // 玩家名稱: 1~12 字, 不可有空白, 控制字元與封包分隔字元 (, \t)
        public static bool isPlayerNameValid(string name)
        {
            // Length is counted in UTF-16 code units, so a character outside the BMP counts as
            // two.
            if (string.IsNullOrEmpty(name) || name.Length > 12)
                return false;
            foreach (char c in name)
            {
                // For example "ab c" and "a,b" are rejected.
                if (char.IsWhiteSpace(c) || char.IsControl(c) || c == ',' || c == '\t')
                    return false;
            }
            return true;
        }

        // 物件在場景中的完整路徑 (a/b/c)
        public static string GetFullName(Transform t)
        {
            if (t == null)
                return string.Empty;
            string name = t.name;
            while (t.parent != null)
            {
                t = t.parent;
                // Prepends each parent, so Btn under Panel under UI gives "UI/Panel/Btn".
                name = t.name + "/" + name;
            }
            return name;
        }

        // 列表項目加上 Facebook ID 標籤 (子物件 FBID)
        public static void AddFBUILabel(Transform item, string fbID)
        {
            if (item == null)
                return;
            Transform t = item.Find("FBID");
            UILabel label;
            // A missing FBID child is created with a UILabel at the item's origin. An existing
            // child without a UILabel is left unchanged.
            if (t == null)
            {
                GameObject go = new GameObject("FBID");
                go.transform.parent = item;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                label = go.AddComponent<UILabel>();
            }
            else
            {
                label = t.GetComponent<UILabel>();
            }
            if (label != null)
                label.text = fbID;
        }

        // 回報玩家所在地 (本版不連外, 只記錄)
        public static IEnumerator sendLocationToServer(string location)
        {
            Debug.Log("RentetiaUtility.sendLocationToServer: " + location);
            // The coroutine finishes on its first step, right after logging.
            yield break;
        }
        #endregion
    }
}

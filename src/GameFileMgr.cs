/*
 * Turns a TextAsset into a list of data lines, keeping each kept line's text unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 遊戲資料檔 (.dat) 讀取: 一行一筆, 欄位以 TAB 分隔; 空行與 # 開頭的註解行略過
public static class GameFileMgr
{
    // 取出資料檔的每一行 (不含換行字元); 無檔案時回傳空的清單
    public static List<string> LoadDatFile(TextAsset textAsset)
    {
        List<string> listLine = new List<string>();
        if (textAsset == null)
        {
            Debug.LogWarning("GameFileMgr: no .dat file");
            return listLine;
        }

        // CRLF is tried first, so a Windows line break splits once and leaves no stray CR.
        string[] rows = textAsset.text.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
        for (int i = 0; i < rows.Length; i++)
        {
            // A row counts as blank only if it is all whitespace; a row with spaces before "#" is
            // kept.
            if (rows[i].Trim().Length == 0 || rows[i].StartsWith("#"))
                continue;
            listLine.Add(rows[i]);
        }
        return listLine;
    }
}

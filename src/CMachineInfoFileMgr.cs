/*
 * Loads the machine-info data file into a dictionary keyed by game id and answers lookups by id.
 * The shared instance is built lazily from the lobby's TextAsset the first time it is read.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 機台資訊.dat讀取器
/// </summary>
public class CMachineInfoFileMgr
{
    #region 靜態成員

    private static CMachineInfoFileMgr m_instance;
    private Dictionary<int, MachineInfoData> m_MachineInfoData = new Dictionary<int, MachineInfoData>();
    public static CMachineInfoFileMgr instance
    {
        get
        {
            if (m_instance == null)
            {
				// While XMain is being destroyed or has no lobby, null is returned and nothing is
				// cached, so a later read tries again.
				if(XMain.isDestroy || XMain.instance.lobby == null)
					return null;

                m_instance = new CMachineInfoFileMgr(XMain.instance.lobby.machineInfoFile);
            }
            return m_instance;
        }
    }
    #endregion

    #region 成員函數

    public CMachineInfoFileMgr(TextAsset textAsset)
    {
        List<string> listLine = GameFileMgr.LoadDatFile(textAsset);

        for (int i = 0; i < listLine.Count; i++)
        {
            string[] arrLine = listLine[i].Split('\t');
            // Lines with fewer than seven tab-separated fields are skipped, and column 0 is never
            // read.
            if (arrLine.Length >= 7)
            {
                MachineInfoData data = new MachineInfoData();
                int gameId = int.Parse(arrLine[1]);
                data.sIntro = arrLine[2];
                data.sInfo1 = arrLine[3];
                data.sInfo2 = arrLine[4];
                data.canUseCards = new List<int>();
                // Column 5 is a comma list, so "3,7" gives cards 3 and 7. An empty or non-numeric
                // entry makes int.Parse throw.
                string[] strCanUseCards = arrLine[5].Split(',');

                for (int j = 0; j < strCanUseCards.Length; j++)
                {
                    data.canUseCards.Add(int.Parse(strCanUseCards[j]));
                }

                data.iMaxUnlimit = int.Parse(arrLine[6]);

                // A repeated game id makes Dictionary.Add throw, which ends construction.
                m_MachineInfoData.Add(gameId, data);
            }
        }
    }

    public MachineInfoData GetDataByGameID(int GameID)
    {
        if(m_MachineInfoData.ContainsKey(GameID)){
            return m_MachineInfoData[GameID];
        }

        // Unknown ids get a newly constructed MachineInfoData, so callers never receive null.
        MachineInfoData data = new MachineInfoData();
        return data;
    }

    #endregion
}

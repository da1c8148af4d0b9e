using System.Collections.Generic;

// 機台資訊.dat 的一筆: 遊戲簡介, 兩行說明, 可用的道具卡, 超越 Jackpot 的上限 (0 為無)
public class MachineInfoData
{
    public string sIntro = string.Empty;
    public string sInfo1 = string.Empty;
    public string sInfo2 = string.Empty;
    /// <summary>
    /// Card IDs usable on this machine. Empty by default, never null.
    /// </summary>
    public List<int> canUseCards = new List<int>();
    public int iMaxUnlimit = 0;
}

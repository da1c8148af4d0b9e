/*
 * Holds the connection state of one remote player: an id, a UDP endpoint and a second endpoint
 * decoded from a byte record, and an optional CSocket. The constructor and 重連完成 read the same byte
 * offsets. 重連完成 also closes the current Tcp and resets 打洞完成 and 建立時間, but keeps the id.
 */
using System;
using System.Net;
using UnityEngine;
using Utility;
using System.Collections;

public class CFarPlayer
{
    public int 總編號;           //識別Id
    public byte[] 總編號bt;
    public bool 打洞完成;
    public System.Net.IPEndPoint 分流udpIP;
    public System.Net.IPEndPoint IP;

    public ArrayList c發送紀錄 = new ArrayList();
    public object L_發送紀錄 = new object();

    public CSocket Tcp;
    public bool Tcp已進多緒;
    public bool Tcp不準釋放;

    public int 發送旗標 = 1;    
    public int 接收旗標 = 1;

    public DateTime 告知時間 = DateTime.Now;
    public DateTime 建立時間 = DateTime.Now;
    /// <summary>
    /// Starts 100 seconds before construction, so the time elapsed since this value is already at
    /// least 100 seconds.
    /// </summary>
    public DateTime SendTime = DateTime.Now.AddSeconds(-100); //上次送出封包時間


    //建構涵數----------------------------
    public CFarPlayer(ByteArray s)
    {
        總編號 = ByteArray.readInt(s, 4);
        ByteArray tmpIP = new ByteArray(s, 0, 4);
        總編號bt = tmpIP.ToArray();
        // Bytes 4-7 form the dotted address and bytes 8-9 a big-endian port plus one. For example,
        // 0x25 and 0x80 give 37*256+128+1 = 9601.
        分流udpIP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(s[4] + "." + s[5] + "." + s[6] + "." + s[7]), s[8] * 256 + s[9] + 1);
        // Bytes 10-13 and 14-15 give the second endpoint; its port is used as read, without the
        // plus one.
        IP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(s[10] + "." + s[11] + "." + s[12] + "." + s[13]), s[14] * 256 + s[15]);        
    }

    public void 重連完成(ByteArray s)
    {
        // Clears both Tcp flags before closing, so the old socket is released even when Tcp不準釋放
        // was set.
        if (Tcp != null)
        {
            Tcp不準釋放 = false;
            Tcp已進多緒 = false;
            Tcp.closeSocket();
            Tcp = null;
        }
        建立時間 = DateTime.Now;
        打洞完成 = false;
        分流udpIP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(s[4] + "." + s[5] + "." + s[6] + "." + s[7]), s[8] * 256 + s[9] + 1);
        IP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(s[10] + "." + s[11] + "." + s[12] + "." + s[13]), s[14] * 256 + s[15]);
    }

    public virtual void OnDestroy()
    {
        if (Tcp != null)
        {
            // Leaves Tcp open when Tcp不準釋放 is set; any exception from closing is discarded.
            if (Tcp不準釋放 == false)
            {
                try {Tcp.closeSocket();} catch { }
            }
        }
    }
}

/*
 * Numbers the outgoing packets of one service and keeps a time-limited history of them. addPacket
 * frames each payload with a number from getNewSendNumber and appends it to sendHistory.
 * getSendHistory trims the history up to the number the server reports and returns what remains.
 * Both run under L_Packet, which also covers getNewSendNumber when it is called from addPacket.
 */
using System;
using System.Collections;
using Utility;

public class CService
{
    public int serviceID;                             //識別Id
    public ByteArray serviceIDBytes;                //識別Id    
    public System.Collections.Hashtable c群組_編號 = new System.Collections.Hashtable();
    public System.Collections.Hashtable c群組_名稱 = new System.Collections.Hashtable();
    public object L_群組Sync = new object();

    private int m_iSendNum;                             //封包發送次數   
    /// <summary>
    /// Milliseconds a packet stays in sendHistory; older entries are dropped on the next addPacket.
    /// </summary>
    private int packetKeepTime = 60000;
    public int recvNum;                             //封包收受次數   
    private ArrayList sendHistory;                  //TCP封包資料
    private object L_Packet = new object();

    //建構涵數----------------------------
    public CService(int num)
    {
        serviceID = num;
        serviceIDBytes = ByteArray.writeInt(serviceID, 2);
        sendHistory = new ArrayList();
        m_iSendNum = 0;
        recvNum = 1;
    }

    /// <summary>
    /// 取得新的封包發送號碼
    /// </summary>
    /// <returns></returns>
    public int getNewSendNumber()
    {
        // Counts up to 60000 and then wraps to 1, so after the first call 0 is never returned.
        m_iSendNum++;
        if (m_iSendNum > 60000)
            m_iSendNum = 1;

        return m_iSendNum;
    }
    /// <summary>
    /// 新增發送紀錄
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public ByteArray addPacket(ByteArray data)
    {
        lock (L_Packet)
        {
            DateTime tmp = DateTime.Now;
            // Entries are appended in send order, so the oldest are at the front; pruning stops at
            // the first entry still within packetKeepTime.
            while (sendHistory.Count > 0)
            {
                CPacket a = (CPacket)sendHistory[0];
                TimeSpan d = tmp - a.sendTime;
                if (d.TotalMilliseconds > packetKeepTime)
                {
                    sendHistory.RemoveAt(0);
                }
                else
                {
                    break;
                }
            }

            int sendNum = getNewSendNumber();
            ByteArray buf = new ByteArray();
            // Frame layout is byte 30, the service id bytes, the 2-byte sequence number, then the
            // payload. The same ByteArray is both stored in the history and returned.
            buf.writeByte(30);
            buf.writeBytes(serviceIDBytes);
            buf.writeBytes(ByteArray.writeInt(sendNum, 2));
            buf.writeBytes(data);
            CPacket ack = new CPacket(sendNum, buf);
            sendHistory.Add(ack);
            return buf;
        }
    }

    /// <summary>
    /// 取得有序接收的發送紀錄
    /// </summary>
    /// <param name="serverRecvNum"></param>
    /// <returns></returns>
    public ArrayList getSendHistory(int serverRecvNum)
    {
        lock (L_Packet)
        {
            // Discards entries ahead of the one numbered serverRecvNum: a history of 5,6,7 with
            // serverRecvNum 6 leaves 6,7. If no entry matches, the history is emptied and an empty
            // list is returned. Matching is by equality, so the wrap from 60000 to 1 does not
            // affect it.
            while (sendHistory.Count > 0)
            {
                if (((CPacket)sendHistory[0]).packetNo != serverRecvNum)
                {
                    sendHistory.RemoveAt(0);
                }
                else
                {
                    break;
                }
            }
            // Returns a new list, so callers iterate without holding L_Packet; the CPacket objects
            // themselves are shared.
            ArrayList newbuffList = new ArrayList();
            for (int i = 0; i < sendHistory.Count; i++)
            {
                newbuffList.Add(sendHistory[i]);
            }
            return newbuffList;
        }
    }
}

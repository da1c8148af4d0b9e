/*
 * Works as a UDP endpoint bound to an OS-chosen local port. It sends datagrams with a 4-byte
 * big-endian length prefix and polls for incoming ones. Each onSocketRev call reads at most one
 * datagram and checks its prefix. If the prefix is valid, it queues the payload together with the
 * sender's EndPoint, and getQueue hands these pairs out oldest first. Only the queue is locked.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Collections;
using Utility;
using UnityEngine;

public class CSocket_udp
{
    private Socket m_socket;            //檢視實體                
    private ArrayList m_queue = new ArrayList();           //佇列                
    private object L_Queue = new object();            //佇列鎖             


    /// <summary>
    /// One reusable buffer large enough for any datagram read; the two fields after it hold the
    /// last datagram's byte count and its decoded length.
    /// </summary>
    private byte[] udp_接收bt = new byte[65536];
    private int udp_已接收位元組;
    private int udp_長度;

    public CSocket_udp()
    {
        m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        m_socket.ReceiveBufferSize = 65536;
        // Binding to port 0 on any address lets the OS choose the local port; a bind failure is
        // ignored and the socket is kept.
        try
        {
            //繫結Port
            m_socket.Bind(new IPEndPoint(IPAddress.Any, 0));
        }
        catch { }
    }
    /// <summary>
    /// 完整清除
    /// </summary>
    public void release()
    {
        closeSocket();
    }
    /// <summary>
    /// 關閉訊號源
    /// </summary>
    public void closeSocket()
    {
        try
        {
            // After closing, the field is null, which makes later send and receive calls skip the
            // socket.
            if ((m_socket != null))
            {
                m_socket.Close();
                m_socket = null;
            }
        }
        catch
        {
            Debug.Log("UDPSocket Close Error");
        }
        Debug.Log("closeSocket_udp");
    }
    /// <summary>
    /// 使用UDP送出封包到指定IP
    /// </summary>
    /// <param name="data"></param>
    public void send(ByteArray data, string ip, int port)
    {
        // IPAddress.Parse throws on a malformed ip, and this overload does not catch it.
        IPEndPoint ipendpoint = new IPEndPoint(IPAddress.Parse(ip), port);
        send(data, ipendpoint);
    }
    /// <summary>
    /// 使用UDP送出封包到指定IP
    /// </summary>
    /// <param name="data"></param>
    public void send(ByteArray data, IPEndPoint ipEndPoint)
    {
        int len = data.Count;
        ByteArray ndata = new ByteArray();
        // The 4-byte length prefix matches the header that receive checks.
        ndata.writeBytes(ByteArray.writeInt(len,4));
        ndata.writeBytes(data);

        try
        {
            if (m_socket != null)
            {
                m_socket.SendTo(ndata.ToArray(), ipEndPoint);
            }
        }
        catch
        {
            Debug.Log("UDPSocket Send Error");
        }
    }
  


    /// <summary>
    /// 由Socket接收資料
    /// </summary>
    private void receive()
    {
        try
        {
            // Nothing is read unless data is waiting, so a call never blocks in ReceiveFrom.
            if ((m_socket != null) && (m_socket.Available > 0))
            {
                // ReceiveFrom overwrites Remote with the sender's address.
                IPEndPoint receive = new IPEndPoint(IPAddress.Any, 0);
                EndPoint Remote = (EndPoint)(receive);
                udp_已接收位元組 = m_socket.ReceiveFrom(udp_接收bt,0,65536, SocketFlags.None, ref Remote);
                // Datagrams of 4 bytes or fewer are ignored without logging.
                if (udp_已接收位元組 > 4)
                {
                    // The length is big-endian; a first byte of 128 or more makes it negative,
                    // which fails the check below.
                    udp_長度 = (udp_接收bt[0] << 24) + (udp_接收bt[1] << 16) + (udp_接收bt[2] << 8) + udp_接收bt[3];
                    // With 110 bytes received, a header of 100 is accepted and the last 6 bytes
                    // are ignored. A header of 107 is rejected, and so is 0.
                    if (udp_長度 < 1 || udp_長度 > (udp_已接收位元組 - 4))
                    {
                        Debug.Log(((IPEndPoint)Remote).Address.ToString() + " 收包長度不對");
                        return;
                    }
                    else
                    {
                        ByteArray bt = new ByteArray();
                        bt.writeBytes(udp_接收bt, 4, udp_長度);
                        // Each queue entry is a two-item ArrayList: index 0 holds the payload
                        // ByteArray and index 1 the sender EndPoint.
                        ArrayList packet = new ArrayList();
                        packet.Add(bt);
                        packet.Add(Remote);
                        addQueue(packet);
                    }
                }
            }
            
        }
        catch
        {
            Debug.Log("UDPSocket Recv Error");
        }
    }
    /// <summary>
    /// SOCKET接收API
    /// </summary>
    public void onSocketRev()
    {
        // Handles one datagram per call; call it repeatedly to drain the socket.
        receive();
    }


    /// <summary>
    /// 新增一筆資料到佇列
    /// </summary>
    /// <param name="ary"></param>
    private void addQueue(ArrayList ary)
    {
        lock (L_Queue)
        {
            m_queue.Add(ary);
        }
    }
    /// <summary>
    /// 取出一筆佇列資料
    /// </summary>
    /// <returns></returns>
    public ArrayList getQueue()
    {
        lock (L_Queue)
        {
            // Returns null when empty; otherwise entries come out in arrival order.
            if (m_queue.Count <= 0)
            {
                return null;
            }
            else
            {
                ArrayList newQueue = (ArrayList)m_queue[0];
                m_queue.RemoveAt(0);
                return newQueue;
            }
        }
    }
    /// <summary>
    /// 清空佇列
    /// </summary>
    public void clearQueue()
    {
        lock (L_Queue)
        {
            m_queue.Clear();
        }
    }
}

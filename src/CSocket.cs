/*
 * Acts as a TCP client that prefixes each message with a 3-byte big-endian length and rebuilds
 * incoming frames by polling. connect starts an asynchronous IPv4 connect. If that fails,
 * OnConnect retries the same address with a dual-mode IPv6 socket, and OnConnectV6 records the
 * final outcome in m_RcvConnectResult. onSocketRev must be called repeatedly; each call pulls what
 * is available, and completed frames go into a queue read by getQueue. L_Socket guards the socket
 * and receive state, while L_Queue guards only the queue, so readers do not wait on socket work.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Collections;
using Utility;
using System.Collections.Generic;
using UnityEngine;

public class CSocket
{
    private Socket m_socket;                //檢視實體                
    private bool m_bConnected;              //是否已經連線                
    private ArrayList m_queue = new ArrayList();               //佇列                
    private object L_Queue = new object();                //佇列鎖                
    private object L_Socket = new object();                //Socket鎖                

    /// <summary>
    /// Holds -1 while a connect is pending or after the IPv4 attempt failed, 1 once connected, and
    /// 0 after the IPv6 retry failed. A connect that completes without Connected set leaves it
    /// unchanged.
    /// </summary>
    public int m_RcvConnectResult = -1;

    /// <summary>
    /// Set on a successful connect and on each completed frame.
    /// </summary>
    public DateTime lastRecvTime;

    /// <summary>
    /// Kept between connect and its callbacks so the IPv6 retry can reach the same address; cleared
    /// on success.
    /// </summary>
    private CDispatcherAddr cur_address;
    
    //接收封包用的參數---------開始--------------                
    private int m_revCurrentSize;            //目前可接收大小                

    /// <summary>
    /// Buffer sized to the current frame's length. m_i已收長度 is the write offset into it and
    /// m_revCurrentSize the bytes still missing, with 0 meaning the next bytes to read are a
    /// header.
    /// </summary>
    private byte[] m_收集包;
    
    private int m_i已收長度;
    
    //接收封包用的參數---------結束--------------                

    public CSocket()
    {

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
        lock (L_Socket)
        {
            // Cleared before Close, so the socket reads as disconnected even when Close throws.
            m_bConnected = false;
            try
            {
                if (m_socket != null)
                {
                    m_socket.Close();
                    m_socket = null;
                }
            }
            catch
            {
                Debug.Log("Error:關閉Socket出錯!!");
            }
        }
    }
    /// <summary>
    /// 是否還連線中
    /// </summary>
    /// <returns></returns>
    public bool isConnected()
    {
        lock (L_Socket)
        {
            return m_bConnected;
        }
    }
    public IPEndPoint getIPEndPoint()
    {
        if (m_socket == null) return new IPEndPoint(0, 0);
        return (IPEndPoint)m_socket.RemoteEndPoint;
    }
    /// <summary>
    /// 連線
    /// </summary>
    /// <param name="address"></param>
    public void connect(CDispatcherAddr address)
    {
        lock (L_Socket)
        {
            try
            {
                Debug.Log("連線IP:" + address._sIP + " port:" + address._iPort);
                cur_address = address;
                Socket newsock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // The timeout bounds the synchronous Receive calls in receive, which only read
                // after Available reports data.
                newsock.ReceiveTimeout = 3000;
                newsock.ReceiveBufferSize = 65536;
                newsock.BeginConnect(address._sIP, address._iPort, new AsyncCallback(OnConnect), newsock);
                m_RcvConnectResult = -1;
            }
            catch
            {
                Debug.Log("Error:連接Socket出錯!!");
            }
        }
    }
    /// <summary>
    /// 送出TPC封包
    /// </summary>
    /// <param name="data"></param>
    public void send(ByteArray data)
    {
        int len = data.Count;
        ByteArray ndata = new ByteArray();
        // The length prefix uses the same 3-byte form that receive decodes, which limits a payload
        // to 16777215 bytes. While disconnected, the data is dropped without error.
        ndata.writeBytes(ByteArray.writeInt(len,3));
        ndata.writeBytes(data);
        
        lock (L_Socket)
        {
            try
            {
                if (m_bConnected)
                {
                    // No completion callback is given; only a failure when starting the send
                    // reaches the catch and marks the socket disconnected.
                    m_socket.BeginSend(ndata.ToArray(), 0, ndata.Count, SocketFlags.None, null, null);
                }
            }
            catch
            {
                Debug.Log("Error:Socket傳送出錯!!");
                m_bConnected = false;
            }
        }
    }
    /// <summary>
    /// Socket的連線回呼
    /// </summary>
    /// <param name="ar"></param>
    private void OnConnect(IAsyncResult ar)
    {
        try
        {
            lock (L_Socket)
            {
                Socket newsock = (Socket)ar.AsyncState;
                // EndConnect throws on failure, which sends control to the catch and the IPv6
                // retry.
                newsock.EndConnect(ar);
                if (newsock.Connected)
                {
                    m_revCurrentSize = 0;
                    m_收集包 = null;
                    m_i已收長度 = 0;
                    lastRecvTime = DateTime.Now;
                    m_socket = newsock;
                    m_bConnected = true;
                    cur_address = null;
                    m_RcvConnectResult = 1;
                }
            }

        }
        catch
        {
            // Retries with a dual-mode IPv6 socket using cur_address, which is still set because
            // only success clears it.
            Socket newsock = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
            newsock.DualMode = true;
            newsock.ReceiveTimeout = 3000;
            newsock.ReceiveBufferSize = 65536;
            newsock.BeginConnect(cur_address._sIP, cur_address._iPort, new AsyncCallback(OnConnectV6), newsock);
            Debug.Log("Error:連接Socket回呼出錯!!");
            m_RcvConnectResult = -1;
        }
    }

    private void OnConnectV6(IAsyncResult ar)
    {
        try
        {
            lock (L_Socket)
            {
                Socket newsock = (Socket)ar.AsyncState;
                newsock.EndConnect(ar);
                if (newsock.Connected)
                {
                    m_revCurrentSize = 0;
                    m_收集包 = null;
                    m_i已收長度 = 0;
                    lastRecvTime = DateTime.Now;
                    m_socket = newsock;
                    m_bConnected = true;
                    cur_address = null;
                    m_RcvConnectResult = 1;
                }
            }

        }
        catch
        {
            Debug.Log("Error:連接SocketV6回呼出錯!!");
            m_bConnected = false;
            m_RcvConnectResult = 0;
        }
    }

    /// <summary>
    /// 由Socket接收資料
    /// </summary>
    private void receive()
    {
        try
        {
            if (m_revCurrentSize == 0)
            {
                // Waits until all 3 header bytes are available, so a header is never split across
                // calls.
                if (m_socket.Available < 3) return;
                byte[] bt = new byte[3];
                m_socket.Receive(bt, 0, 3, SocketFlags.None);
                // A header of 0x00 0x01 0x2C gives 300. A header of 0 allocates an empty buffer
                // and skips the body stage, so a zero-length frame is dropped and the next call
                // reads another header.
                m_revCurrentSize = (bt[0] << 16) + (bt[1] << 8) + bt[2];
                m_i已收長度 = 0;
                m_收集包 = new byte[m_revCurrentSize];
            }
            if (m_revCurrentSize > 0)
            {
                if (m_socket.Available > 0)
                {
                    byte[] bts;
                    // Reads at most the bytes still missing, so the next frame's header stays in
                    // the socket. Receive may return fewer bytes, which the subtraction accounts
                    // for.
                    if (m_socket.Available >= m_revCurrentSize)
                    {
                        bts = new byte[m_revCurrentSize];
                        int ilen = m_socket.Receive(bts, 0, m_revCurrentSize, SocketFlags.None);
                        Array.Copy(bts, 0, m_收集包, m_i已收長度, ilen);
                        m_revCurrentSize = m_revCurrentSize - ilen;
                        m_i已收長度 = m_i已收長度 + ilen;
                    }
                    else
                    {
                        // Partial body: with 300 bytes needed and 120 available, m_revCurrentSize
                        // becomes 180 and m_i已收長度 120 for the next call.
                        int ilen_ = m_socket.Available;
                        bts = new byte[ilen_];
                        int ilen = m_socket.Receive(bts, 0, ilen_, SocketFlags.None);
                        Array.Copy(bts, 0, m_收集包, m_i已收長度, ilen);
                        m_revCurrentSize = m_revCurrentSize - ilen;
                        m_i已收長度 = m_i已收長度 + ilen;
                    }

                    // The frame is complete: it is queued, and with m_revCurrentSize back at 0 the
                    // next call starts with a header.
                    if (m_revCurrentSize == 0)
                    {
                        //封包拆解 
                        ByteArray queue = new ByteArray();
                        queue.AddRange(m_收集包);
                        addQueue(queue);
                        lastRecvTime = DateTime.Now;
                    }
                }
            }
        }
        catch
        {
            // Any exception, including one from a socket closed meanwhile, marks the connection
            // down.
            Debug.Log("Error:Socket接收出錯!!");
            m_bConnected = false;
        }
    }
    /// <summary>
    /// SOCKET接收API
    /// </summary>
    public void onSocketRev()
    {
        // Each call handles at most one header and one read of body bytes, so callers poll it
        // repeatedly; it does nothing while disconnected.
        lock (L_Socket)
        {
            if (m_bConnected)
            {
                receive();
            }
        }
    }



    /// <summary>
    /// 新增一筆資料到佇列
    /// </summary>
    /// <param name="bt"></param>
    private void addQueue(ByteArray bt)
    {
        lock (L_Queue)
        {
            m_queue.Add(bt);
        }
    }
    /// <summary>
    /// 取出一筆佇列資料
    /// </summary>
    /// <returns></returns>
    public ByteArray getQueue()
    {          
        lock (L_Queue)
        {
            if (m_queue.Count <= 0)
            {
                return null;
            }
            else
            {
                ByteArray newQueue = (ByteArray)m_queue[0];
                // Resets the read position so the consumer reads the frame from its start.
                newQueue.position = 0;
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

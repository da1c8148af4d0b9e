/*
 * Runs one TCP link to a dispatcher server as a polled state machine, and tracks the services
 * joined over it and direct sockets to far players. connect() puts the machine in CONNECT_START;
 * doUpdate, called each frame, advances it one step, then pumps socket receive and far-player
 * connections. onFixedUpdate drains received frames into handPacket, which answers the handshake
 * replies 112, 113 and 34 by changing state, maintains the dispatcher list, and routes sequenced
 * service payloads to m_funRev, the data queue or the group and player tables. The state field,
 * serviceList and per-service sequence numbers are shared by these paths, with L_State and
 * L_ServiceingList locking some accesses. Outgoing frames all start with a one-byte command code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

/// <summary>
/// 封包連線管理
/// </summary>
public class CConnectManager
{
    /// <summary>
    /// CONNECT_START increments the error counter on every attempt and gives up once it exceeds
    /// this, so five connection attempts are made after connect() resets the counter.
    /// </summary>
    private const int MAX_CONNECT_ERROR_TIMES = 5;//最大失敗連線次數

    #region   ..define
    public delegate void FUNDEF_DisconnectService(int SeviceID, string msg);
    public delegate void FUNDEF_ExitGame(byte kind, string msg);
    public delegate void FUNDEF_FinishReconnect();
    public delegate void FUNDEF_OutputMsg(string msg);
    public delegate void FUNDEF_Recv(int SeviceID, ByteArray bt);
    /// <summary>
    /// Receives a service code, a player's overall number and the payload.
    /// </summary>
    public delegate void FUNDEF_RecvHumanPackage(int 服務代碼, int 玩家總編號, ByteArray bt);

    //ui log
    public event FUNDEF_OutputMsg m_funLog;
    /// <summary>
    /// Receives text passed through GetSystemMsg before the matching disConnect call.
    /// </summary>
    public event FUNDEF_OutputMsg m_funErrorMsg;

    /// <summary>
    /// Raised when command 31 or 33 removes a tracked service, with its id and a reason text.
    /// </summary>
    public event FUNDEF_DisconnectService m_funDisService;
    //收到服務的處理事件
    public event FUNDEF_Recv m_funRev;
    /// <summary>
    /// No code here raises this event.
    /// </summary>
    public event FUNDEF_RecvHumanPackage m_funRevHumPg;

    //重連成功通知
    public event FUNDEF_FinishReconnect m_funFinishRecnt;

    //Server中斷 
    public event FUNDEF_ExitGame m_funExitGame;

    /// <summary>
    /// Raised alongside some m_funLog messages: the reconnect attempt and joining the main service.
    /// </summary>
    public event FUNDEF_OutputMsg m_funSystem;

    /// <summary>
    /// Drains the queue only while an m_funRev handler is attached; with none attached, entries
    /// stay queued for a later call.
    /// </summary>
    public void DequeueQueueDataInfo()
    {
        if (this.m_funRev != null)
        {
            while (this.m_QueueDataInfo.Count > 0)
            {
                QueueDataInfo Data = this.m_QueueDataInfo.Dequeue();
                this.m_funRev(Data.ServiceID, Data.Data);
            }
        }
    }

    /// <summary>
    /// Delivers one entry straight to m_funRev without touching the queue.
    /// </summary>
    public void ProcessQueueData(QueueDataInfo Info)
    {
        if (this.m_funRev != null)
        {
            this.m_funRev(Info.ServiceID, Info.Data);
        }
    }

    /// <summary>
    /// Filled by handPacket with sequenced payloads whose body starts with 254 when
    /// OnQueueDataCallback is absent or returns false.
    /// </summary>
    private Queue<QueueDataInfo> m_QueueDataInfo = new Queue<QueueDataInfo>();
    /// <summary>
    /// One queued payload: the service it arrived on and the body after its 254 marker byte.
    /// </summary>
    public struct QueueDataInfo
    {
        public int ServiceID;
        public ByteArray Data;
    }
    /// <summary>
    /// 底層連線狀態
    /// </summary>
    private enum State
    {
        /// <summary>
        /// connect() sets this; CONNECT_* states open the socket, send 112 and wait for the
        /// server's 112 reply.
        /// </summary>
        CONNECT_START,           //開始連線
        CONNECT_WAIT_CONNECT,    //wait 連線
        CONNECT_CONNECT_SUCCESS,//連線成功
        CONNECT_WAIT_SUCCESS,   //wait 112
        /// <summary>
        /// RECONNECT_* states reopen the socket, send 113 with the stored serial and random bytes,
        /// then wait for 113 and one 34 per rejoined service.
        /// </summary>
        RECONNECT_START,        //開始重連
        RECONNECT_WAIT_CONNECT,//wait重連
        RECONNECT_CONNECT_SUCCESS,//重連成功
        RECONNECT_WAIT_SUCCESS,   //wait 113
        /// <summary>
        /// Normal traffic: keepalives are sent and receive silence is watched.
        /// </summary>
        ONLINE,
        OFFLINE,
        /// <summary>
        /// No code here enters or handles these two states.
        /// </summary>
        CONNECT_FIRST_UDP,
        CONNECT_WAIT_UDP
    }

    #endregion

    /// <summary>
    /// The main service is joined automatically after the 112 reply; reconnect requires it to be in
    /// serviceList, and the keepalive is sent through it.
    /// </summary>
    public static int SERVICE_MAIN = 5000;
    /// <summary>
    /// Static, so the keepalive timer in onFixedUpdate is shared by every instance.
    /// </summary>
    public static DateTime sendAliveTime = DateTime.MinValue;
    //連線狀態
    private CConnectManager.State currentState;

    //分流管理器
    private CDispatcherManager dispatcherManager;
    //socket tcp管理
    private CSocket m_tcpSocket;

    //tcp 服務列表
    private Hashtable serviceList;

    //傳送紀錄
    private DateTime recordTime;

    //socket 序號
    private int m_SerialNumber = 0;
    /// <summary>
    /// Filled from the server's 112 reply and echoed back in the 113 reconnect frame;
    /// serverRandom_bt likewise.
    /// </summary>
    private byte[] SerialNumber_bt = new byte[4];
    private byte[] serverRandom_bt = new byte[4];

    //是否需要更新分流列表
    private bool NEED_UPDATE_SERVER = false;

    //重連接起算時間
    private DateTime reconnectTime;
    /// <summary>
    /// Counts CONNECT_START attempts; reset by connect() and after a successful 112 or 34.
    /// </summary>
    private int connectError = 0;

    /// <summary>
    /// If set before the 112 reply, handConnectSuccess sends it on the main service right after
    /// joining; otherwise only a log line is written.
    /// </summary>
    public ByteArray m_ConnectFirstData = null;
    /// <summary>
    /// Six bytes appended to the 112 and 113 frames; nothing here writes into them, so they stay
    /// zero.
    /// </summary>
    private byte[] UDP_IP = new byte[6];
    /// <summary>
    /// Milliseconds; sent to the server as whole seconds (60000 → 60 in two bytes) and used as the
    /// reconnect deadline and send-record expiry.
    /// </summary>
    private int lifeCycle = 60000;

    private object L_State = new object();
    private object L_ServiceingList = new object();

    /// <summary>
    /// Set to the number of 31 rejoin frames sent on receiving 113; each 34 bumps the received
    /// count, and equality switches to ONLINE.
    /// </summary>
    private int m_i總重連服務數 = 0;
    private int m_i重連接收數 = 0;

    /// <summary>
    /// Set by release(); once true onRun returns false and does nothing.
    /// </summary>
    private bool isStopThread;

    /// <summary>
    /// Starts OFFLINE, where onRun only pumps receive; nothing connects until connect() is called.
    /// </summary>
    public CConnectManager()
    {
        setState(State.OFFLINE);

        SerialNumber_bt = new byte[4];
        serverRandom_bt = new byte[4];
        m_tcpSocket = new CSocket();

        serviceList = new Hashtable();
        dispatcherManager = new CDispatcherManager();

        isStopThread = false;
    }
    /// <summary>
    /// Return true to consume a 254 payload; false, or no callback, puts it in m_QueueDataInfo
    /// instead.
    /// </summary>
    public delegate bool QueueDataCallback(QueueDataInfo Data);
    public QueueDataCallback OnQueueDataCallback = null;

    /// <summary>
    /// 取得 緩衝封包數 & 處理 緩衝封包, 不可在非主架構下執行, 可放在 LateUpdate() or FixedUpdate()
    /// </summary>
    public bool doUpdate()
    {
        return onRun();
    }

    /// <summary>
    /// Once the socket is nulled, onRun returns true without stepping, but isStopThread makes it
    /// return false first.
    /// </summary>
    public void release()
    {
        //送發送速度
        if (dispatcherManager != null)
        {
            dispatcherManager.doSendConnectSpeed();
        }

        m_tcpSocket.release();
        m_tcpSocket = null;

        isStopThread = true;
    }
    /// <summary>
    /// Forgets all joined services and resets the attempt counter; the next doUpdate tick performs
    /// the actual connect.
    /// </summary>
    public void connect()
    {
        lock (L_ServiceingList)
        {
            serviceList.Clear();
        }
        this.connectError = 0;
        setState(State.CONNECT_START);
    }

    /// <summary>
    /// Sends the one-byte command 33 without changing state or closing the socket.
    /// </summary>
    public void sendLogOutPacket()
    {
        ByteArray bt = new ByteArray();
        bt.writeByte(33);
        m_tcpSocket.send(bt);
    }

    /// <summary>
    /// Sends 33 before closing so the server is told of the logout; the socket queue and pending
    /// 254 payloads are then discarded, and OFFLINE stops the state machine.
    /// </summary>
    public void disConnect(string msg)
    {
        lock (L_ServiceingList)
        {
            XMain.isLogout = true;
            serviceList.Clear();
        }
        ByteArray bt = new ByteArray();
        bt.writeByte(33);
        m_tcpSocket.send(bt);

        setState(State.OFFLINE);
        m_tcpSocket.closeSocket();
        m_tcpSocket.clearQueue();
        this.m_QueueDataInfo.Clear();
    }
    private void setState(CConnectManager.State s)
    {
        lock (L_State)
        {
            currentState = s;
        }
    }

    private CConnectManager.State getState()
    {
        lock (L_State)
        {
            return currentState;
        }
    }

    /// <summary>
    /// True only in ONLINE; any connect or reconnect state counts as not connected.
    /// </summary>
    public bool isConnected()
    {
        return (currentState == State.ONLINE) ? true : false;
    }

    /// <summary>
    /// One step of the state machine per call; every branch ends by setting a new state or waiting,
    /// and any exception thrown in the step makes the call return false.
    /// </summary>
    private bool onRun()
    {
        if (isStopThread)
            return false;

        if (m_tcpSocket == null)
            return true;

        if (dispatcherManager == null)
            return true;

        try
        {
            switch (getState())
            {
                case State.CONNECT_START: //建立連線

                    connectError++;
                    if (connectError > MAX_CONNECT_ERROR_TIMES)//次數超過限制
                    {

                        if (m_funErrorMsg != null)
                        {
                            m_funErrorMsg(Utility.RentetiaUtility.GetSystemMsg("TCP連線失敗"));
                        }

                        this.disConnect("SecondTCP連線失敗");

                    }
                    else
                    {
                        // Closes any earlier socket before picking a random dispatcher for the new
                        // attempt.
                        m_tcpSocket.closeSocket();

                        //抓取分流IP位置
                        CDispatcherAddr addr = dispatcherManager.getDispatcher_Ran();
                        if (addr == null)
                        {
                            //無分流位置可使用
                            if (m_funErrorMsg != null)
                            {
                                m_funErrorMsg(Utility.RentetiaUtility.GetSystemMsg("找不到沒有分流資訊"));
                            }

                            this.disConnect("找不到沒有分流資訊");
                        }
                        else
                        {
                            m_tcpSocket.connect(addr);

                            recordTime = System.DateTime.Now;
                            setState(State.CONNECT_WAIT_CONNECT);
                        }
                    }
                    break;

                case State.CONNECT_WAIT_CONNECT:

                    // A socket still connecting keeps this state; m_RcvConnectResult of 0 is
                    // treated as a failed attempt and loops back to CONNECT_START, consuming
                    // another try.
                    if (m_tcpSocket.isConnected())
                    {
                        setState(State.CONNECT_CONNECT_SUCCESS);

                    }
                    else if (m_tcpSocket.m_RcvConnectResult == 0)
                    {
                        if (m_funLog != null)
                        {
                            m_funLog("等待socket連線超時");
                        }
                        setState(State.CONNECT_START);
                    }

                    break;

                case State.CONNECT_CONNECT_SUCCESS: //連線成功 送1st

                    // Frame 112: command byte, lifetime in seconds as 2 bytes, then the six UDP_IP
                    // bytes.
                    ByteArray sendCp = new ByteArray();
                    sendCp.writeByte(112);

                    sendCp.writeBytes(ByteArray.writeInt(this.lifeCycle / 1000, 2));//LifeCycle
                    sendCp.writeBytes(UDP_IP);

                    m_tcpSocket.send(sendCp);

                    recordTime = System.DateTime.Now;
                    setState(State.CONNECT_WAIT_SUCCESS);

                    if (m_funLog != null)
                    {
                        m_funLog("建立socket連線後送出112");
                    }

                    break;


                case State.CONNECT_WAIT_SUCCESS://等待1st封包收到2nd

                    // handPacket moves the state to ONLINE when the 112 reply arrives; after 6000
                    // ms without it, a new attempt starts.
                    TimeSpan ts = System.DateTime.Now - recordTime;
                    if (ts.TotalMilliseconds > 6000)
                    {
                        if (m_funLog != null)
                        {
                            m_funLog("等待112超時");
                        }
                        this.setState(State.CONNECT_START);
                    }

                    break;


                case State.RECONNECT_START:                  //關閉tcp   重連

                    // reconnectTime is set when ONLINE detects the loss, so all retries together
                    // get lifeCycle ms (60 s) before giving up.
                    TimeSpan tspan = System.DateTime.Now - this.reconnectTime;
                    if (tspan.TotalMilliseconds > this.lifeCycle)
                    {
                        if (this.m_funErrorMsg != null)
                        {
                            m_funErrorMsg(Utility.RentetiaUtility.GetSystemMsg("等待socket重連超過存活時間"));
                        }
                        this.disConnect("等待socket重連超過存活時間");
                    }
                    else
                    {
                        m_tcpSocket.closeSocket();

                        //抓取分流IP位置
                        CDispatcherAddr addr1 = dispatcherManager.getDispatcher_Ran();
                        if (addr1 == null)
                        {
                            //無分流位置可使用
                            if (m_funErrorMsg != null)
                            {
                                m_funErrorMsg(Utility.RentetiaUtility.GetSystemMsg("找不到沒有分流資訊"));
                            }

                            this.disConnect("找不到沒有分流資訊");
                        }
                        else
                        {
                            if (m_funLog != null)
                            {
                                m_funLog("socket reconnect");
                            }
                            if (m_funSystem != null) 
                            {
                                m_funSystem("socket reconnect");
                            }

                            m_tcpSocket.connect(addr1);
                            recordTime = System.DateTime.Now;
                            setState(State.RECONNECT_WAIT_CONNECT);
                        }
                    }
                    break;

                case State.RECONNECT_WAIT_CONNECT:          // wait tcp connected

                    // Same check as the first connect, but a failed attempt returns to
                    // RECONNECT_START, bounded by the lifetime rather than the attempt count.
                    if (m_tcpSocket.isConnected())
                    {
                        setState(State.RECONNECT_CONNECT_SUCCESS);
                    }
                    else if (m_tcpSocket.m_RcvConnectResult == 0)
                    {
                        if (m_funLog != null)
                        {
                            m_funLog("等待socket重連超時");
                        }
                        setState(State.RECONNECT_START);
                    }
                    break;


                case State.RECONNECT_CONNECT_SUCCESS:     //已連線需求送113

                    // Without the main service in the list nothing is sent, and the state stays
                    // here on every tick.
                    if (!serviceList.ContainsKey(SERVICE_MAIN))
                        break;
                    CService serv = (CService)serviceList[SERVICE_MAIN];

                    // Frame 113: command, main service id bytes, the 4 serial bytes and 4 random
                    // bytes from the 112 reply, then UDP_IP.
                    ByteArray sendRecnt = new ByteArray();
                    sendRecnt.writeByte(113);
                    sendRecnt.writeBytes(serv.serviceIDBytes);
                    sendRecnt.writeBytes(this.SerialNumber_bt);
                    sendRecnt.writeBytes(this.serverRandom_bt);
                    sendRecnt.writeBytes(UDP_IP);

                    m_tcpSocket.send(sendRecnt);

                    recordTime = System.DateTime.Now;
                    setState(State.RECONNECT_WAIT_SUCCESS);
                    if (m_funLog != null)
                    {
                        m_funLog("建立socket重連後送出113");
                    }
                    break;

                case State.RECONNECT_WAIT_SUCCESS:      //等待113收到34結果

                    // Allows 12000 ms for the 113 reply and the 34 replies before reopening the
                    // socket; unlike RECONNECT_START this does not reset reconnectTime.
                    TimeSpan tspan1 = System.DateTime.Now - recordTime;
                    if (tspan1.TotalMilliseconds > 12000)
                    {
                        if (m_funLog != null)
                        {
                            m_funLog("等待113超時");
                        }
                        this.setState(State.RECONNECT_START);
                    }
                    break;

                case State.ONLINE:  //收發
                    // Silence is measured from the socket's last received data, so a server that
                    // stops answering keepalives triggers a reconnect after 15 s.
                    TimeSpan timespan = System.DateTime.Now - m_tcpSocket.lastRecvTime;
                    Double 沒有存活強制重連 = timespan.TotalMilliseconds;
                    if (m_tcpSocket.isConnected() == false || 沒有存活強制重連 > 15 * 1000)//斷線或超過15秒沒有存活
                    {

                        if (this.serviceList.Count > 0)
                        {


                            // If the silence already exceeds the lifetime, the server session is
                            // treated as gone, so the connection is dropped instead of
                            // reconnected.
                            if (沒有存活強制重連 > this.lifeCycle)
                            {
                                if (this.m_funErrorMsg != null)
                                {
                                    m_funErrorMsg(Utility.RentetiaUtility.GetSystemMsg("閒置太久,超過存活時間"));
                                }
                                this.disConnect("閒置太久,超過存活時間");
                            }

                            else
                            {
                                if (m_tcpSocket.isConnected() == false)
                                {
                                    if (m_funLog != null)
                                    {
                                        m_funLog("<<開始建立重連,Socket斷連>>");
                                    }
                                }
                                else if (m_funLog != null)
                                {
                                    m_funLog("<<開始建立重連," + 沒有存活強制重連 + "ms沒有存活>>");
                                }
                                // Starts the lifetime window that RECONNECT_START checks.
                                this.reconnectTime = System.DateTime.Now;
                                setState(State.RECONNECT_START);
                            }
                        }
                        else
                        {
                            // With no joined service there is nothing to rejoin, so the link is
                            // dropped.
                            if (this.m_funErrorMsg != null)
                            {
                                m_funErrorMsg(Utility.RentetiaUtility.GetSystemMsg("沒有服務,無法重連"));
                            }
                            this.disConnect("沒有服務,無法重連");
                        }
                        break;
                    }

                    // recordTime is reset by every keepalive, so one 255 byte goes out at most
                    // every 5 s while online.
                    TimeSpan t1 = System.DateTime.Now - recordTime;

                    if (t1.TotalMilliseconds > 5000)
                    {
                        ByteArray aliveBt = new ByteArray();
                        aliveBt.writeByte(255);
                        m_tcpSocket.send(aliveBt);
                        recordTime = System.DateTime.Now;
                    }
                    break;
            }

            if (m_tcpSocket != null)
            {

                // Runs on every tick in every state so the socket keeps receiving while the
                // machine waits.
                m_tcpSocket.onSocketRev();
            }

            // Runs on every tick, so new far players get a socket and connected ones get their 49
            // frame without an explicit call.
            connectFarPlayer();
        }
        catch
        {
            return false;
        }
        return true;
    }

    //遠地玩家自動連線
    private void connectFarPlayer()
    {
        if (this.serviceList == null)
            return;

        if (serviceList.Count <= 0)
            return;


        foreach (DictionaryEntry d1 in serviceList)
        {
            CService service = (CService)d1.Value;

            foreach (DictionaryEntry d in service.c群組_編號)
            {
                CGroup group = (CGroup)d.Value;

                foreach (DictionaryEntry d2 in group.c玩家)
                {

                    CFarPlayer farPlayer = (CFarPlayer)d2.Value;


                    if (farPlayer.Tcp == null)
                    {

                        //把自己填入tcp
                        IPEndPoint remoteIpEndPoint = null;
                        try
                        {
                            // Failure here only skips the sharing check; a separate socket is
                            // opened below instead.
                            remoteIpEndPoint = m_tcpSocket.getIPEndPoint();
                        }
                        catch
                        {
                            //這個例外不防,會造成某玩家沒有遠端TCP
                        }


                        if (remoteIpEndPoint != null)
                        {
                            // The dispatcher's TCP port is taken as its UDP port minus one (UDP
                            // 9581 → TCP 9580); a player on the dispatcher this client already
                            // uses shares the main socket.
                            if (remoteIpEndPoint.Address.ToString() == farPlayer.分流udpIP.Address.ToString()
                                && remoteIpEndPoint.Port == farPlayer.分流udpIP.Port - 1
                                )
                            {
                                farPlayer.Tcp = this.m_tcpSocket;
                                // Marks the shared main socket so the player is not treated as
                                // owning it.
                                farPlayer.Tcp不準釋放 = true;
                            }
                        }

                        if (farPlayer.Tcp == null)
                        {

                            farPlayer.Tcp = new CSocket();

                            // When forceTestServer is set, a random known dispatcher is used
                            // instead of the player's own address.
                            CDispatcherAddr addr = (CDispatcherManager.forceTestServer) ? //調適模式
                                dispatcherManager.getDispatcher_Ran() :  //當分流
                                new CDispatcherAddr(farPlayer.分流udpIP.Address.ToString(), farPlayer.分流udpIP.Port - 1); //沒有分流
                            farPlayer.Tcp.connect(addr);
                        }
                    }
                    else
                    {

                        // Tcp已進多緒 makes the 49 frame a one-time send per socket; an unconnected
                        // socket is checked again on the next tick.
                        if (farPlayer.Tcp已進多緒 == false)
                            if (farPlayer.Tcp.isConnected())
                            {
                                ByteArray bt = new ByteArray();
                                bt.writeByte(49);
                                TCP_Send(bt, farPlayer.Tcp);
                                farPlayer.Tcp已進多緒 = true;
                            }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 需要每畫面uodate時間都要呼叫的
    /// </summary>
    public void onFixedUpdate()
    {
        // Drains received frames first, then sends the main-service keepalive at most every 5000
        // ms.
        doRecv_Tcp();

        TimeSpan diff = DateTime.Now - sendAliveTime;
        if (diff.TotalMilliseconds > 5000)
        {
            sendAliveTime = DateTime.Now;
            // The payload goes through send, so it is numbered and recorded like any main-service
            // packet and is dropped when the state is not a connect state or ONLINE.
            send(SERVICE_MAIN, new ByteArray(mixalive));
        }
    }

    /// <summary>
    /// Fixed keepalive payload, sent as-is.
    /// </summary>
    public static byte[] mixalive = new byte[] { 00, 99, 00, 00, 00, 00, 00, 0, 0, 0 };
    /// <summary>
    /// 處理接收到的tcp
    /// </summary>
    private void doRecv_Tcp()
    {
        while (true)
        {
            // When the target frame rate is -1, nothing is drained and frames stay queued in the
            // socket.
            if (UnityEngine.Application.targetFrameRate == -1)
            {
                return;
            }

            ByteArray bt = m_tcpSocket.getQueue();
            if (bt == null) break;

            handPacket(bt);
        }
    }

    /// <summary>
    /// 處理指定的tcp封包
    /// </summary>
    private void handPacket(ByteArray bt)
    {
        if (bt == null)
            return;

        switch (bt[0])
        {
            case 8:             //8 broadcast分流ip列表
                // Command 8 replaces the whole list: after the code byte each 6-byte record is one
                // dispatcher (e.g. 13 bytes → records at offsets 1 and 7).
                this.dispatcherManager.clear();
                bt.position = 1;
                for (int i = 1; i < bt.Count; i = i + 6)
                {
                    ByteArray btDispatch = new ByteArray(bt, i, 6);
                    this.dispatcherManager.addDispatcher(btDispatch);
                }
                break;


            case 30:         //30
                {
                    bt.position = 1;
                    // Layout: service number in bytes 1–2, sequence number in 3–4, body from byte
                    // 5.
                    int serviceNo = ByteArray.readInt(bt, 2);
                    int recvNum = ByteArray.readInt(bt, 2);
                    ByteArray btBody = new ByteArray(bt, 5, bt.Count - 5);

                    lock (L_ServiceingList)
                    {
                        // Frames for a service not in the list are dropped silently.
                        if (serviceList.Contains(serviceNo))
                        {
                            CService service = (CService)serviceList[serviceNo];

                            // Sequence 0 bypasses ordering and goes straight to m_funRev,
                            // including bodies starting with 255 or 254.
                            if (recvNum == 0)//不需保證送達(廣播)
                            {
                                if (m_funRev != null)
                                    m_funRev(serviceNo, btBody);
                            }
                            else if (service.recvNum == recvNum)//需保證送達
                            {
                                //目前接收到的編號為預期的號碼
                                service.recvNum++;
                                // Sequence runs 1..60000 and wraps to 1, so 0 stays reserved for
                                // unsequenced frames (60000 → 1).
                                if (service.recvNum > 60000)
                                    service.recvNum = 1;

                                // Body tag 255 is a group/player command handled here, 254 is
                                // queued data with the tag stripped, and anything else reaches
                                // m_funRev with its first byte intact.
                                if (btBody[0] == 255) //底層命令需分開處理 在收到重連完成前有可能會有broadcast的底層命令
                                    recvTcp_底層命令(service, new ByteArray(btBody, 1, btBody.Count - 1));
                                else if (btBody[0] == 254)
                                {
                                    QueueDataInfo xData = new QueueDataInfo();
                                    xData.ServiceID = serviceNo;
                                    xData.Data = new ByteArray(btBody, 1, btBody.Count - 1);
                                    if (this.OnQueueDataCallback == null || OnQueueDataCallback(xData) == false)
                                    {
                                        this.m_QueueDataInfo.Enqueue(xData);
                                    }
                                }
                                else
                                {

                                    if (m_funRev != null)
                                        m_funRev(serviceNo, btBody);
                                }
                            }
                            else
                            {
                                // Frames arriving out of order are logged and dropped without
                                // advancing the expected number.
                                if (m_funLog != null)
                                    m_funLog("封包編號錯誤!");
                            }
                        }
                    }
                }
                break;

            case 31: //加入服務失敗
                {
                    bt.position = 1;
                    int serviceID = ByteArray.readInt(bt, 2);
                    // Reads the error text following the 2-byte service id.
                    string errorMsg = ByteArray.readString(bt);
                    if (m_funLog != null)
                    {
                        m_funLog("加入服務失敗" + serviceID);
                    }
                    // Removing here means a later send to that service returns false until it is
                    // joined again.
                    if (serviceList.Contains(serviceID))
                    {
                        serviceList.Remove(serviceID);
                        if (m_funDisService != null)
                            m_funDisService(serviceID, errorMsg);
                    }
                }
                break;

            case 33: //service 踢掉
                {
                    bt.position = 1;
                    int serviceId = ByteArray.readInt(bt, 2);
                    if (m_funLog != null)
                    {
                        m_funLog("被踢出服務" + serviceId);
                    }
                    if (serviceList.Contains(serviceId))
                    {
                        serviceList.Remove(serviceId);
                        if (m_funDisService != null)
                            m_funDisService(serviceId, "被服務踢出" + serviceId);
                    }
                }
                break;
            case 34: //收到重連完成
                // Ignored unless a reconnect is waiting; one 34 arrives per service rejoined in
                // response to 113.
                if (this.getState() == State.RECONNECT_WAIT_SUCCESS)
                {
                    bt.position = 1;
                    int serviceId = ByteArray.readInt(bt, 2);
                    int packetNo = ByteArray.readInt(bt, 2);//最後成功接收編號

                    CService service = (CService)serviceList[serviceId];
                    if (service != null)
                    {
                        // packetNo is the last number the server received; the history returned
                        // for it is resent in order on the main socket.
                        ArrayList packetList = service.getSendHistory(packetNo);
                        foreach (CPacket pack in packetList)
                        {
                             m_tcpSocket.send(pack.buffer);
                        }
                    }

                    // Raised on each 34, not only when the last one arrives.
                    if (m_funFinishRecnt != null) m_funFinishRecnt();
                    connectError = 0;
                        
                    if (m_funLog != null)
                    {
                        m_funLog("收到34,服務" + serviceId);
                    }

                    this.m_i重連接收數++;
                    // ONLINE is entered only once every service counted when 113 arrived has
                    // answered.
                    if (this.m_i重連接收數 == this.m_i總重連服務數)
                    {
                        this.m_i重連接收數 = 0;
                        this.m_i總重連服務數 = 0;
                        if (m_funLog != null)
                        {
                            m_funLog("完成全部重連");
                        }
                        setState(State.ONLINE);
                    }
                }
                break;

            case 35:	//Server把你強制剔除
                if (this.m_funExitGame != null)
                    this.m_funExitGame(0, "Server中斷服務");
                // Resets login staging after the exit event is raised; the connection state is not
                // changed here.
                XMain.instance.ResetLoginStaging();

                break;

            case 112: //收到112
                // Accepted only while waiting after 112; a late reply in any other state is
                // ignored.
                if (this.getState() == State.CONNECT_WAIT_SUCCESS)
                {
                    bt.position = 1;

                    // Bytes 1–4 are the serial and 5–8 the server random; both are kept raw for
                    // the 113 frame.
                    for (int i = 0; i < 4; i++)
                    {
                        SerialNumber_bt[i] = bt.readUnsignedByte();
                    }

                    for (int i = 0; i < 4; i++)
                    {
                        serverRandom_bt[i] = bt.readUnsignedByte();
                    }
                    // Rewinds to read the same four serial bytes again as an integer, used to
                    // recognize this client in player lists.
                    bt.position = 1;

                    m_SerialNumber = ByteArray.readInt(bt, 4);

                    // Nothing here sets NEED_UPDATE_SERVER to true, so this request is skipped.
                    if (NEED_UPDATE_SERVER)
                    {
                        //送廣播位置給底層
                        ByteArray bt2 = new ByteArray();
                        bt2.writeByte(8);

                        m_tcpSocket.send(bt2);
                    }

                    //加入守護服務
                    this.joinService(SERVICE_MAIN);
                    handConnectSuccess();
                    recordTime = System.DateTime.Now;
                    connectError = 0;

                    if (m_funLog != null)
                    {
                        m_funLog("Join Main Service");
                    }

                    if (m_funSystem != null) 
                    {
                        m_funSystem("Join Main Service");
                    }

                    setState(State.ONLINE);
                }
                break;

            case 113: //收到113
                // Reply to 113: rejoins every tracked service with its next expected sequence
                // number, so the server can resend what was missed.
                if (this.getState() == State.RECONNECT_WAIT_SUCCESS)
                {
                    lock (L_ServiceingList)
                    {
                        this.m_i重連接收數 = 0;
                        this.m_i總重連服務數 = 0;
                        foreach (DictionaryEntry d in this.serviceList)
                        {
                            CService tempService = (CService)d.Value;

                            ByteArray joinPacket = new ByteArray();
                            joinPacket.writeByte(31);

                            joinPacket.writeBytes(tempService.serviceIDBytes);
                            joinPacket.writeBytes(ByteArray.writeInt(tempService.recvNum, 2));

                            joinPacket.writeBytes(ByteArray.writeInt(this.lifeCycle / 1000, 2));//LifeCycle

                            m_tcpSocket.send(joinPacket);
                            // The count of 31 frames sent is the number of 34 replies needed
                            // before ONLINE.
                            this.m_i總重連服務數++;
                        }
                        if (m_funLog != null)
                            m_funLog("收到113,發送31,重連服務數:" + this.m_i總重連服務數);
                    }
                }
                break;


            case 202: //新增分流

                // Commands 202 and 203 carry a single 6-byte dispatcher record after the code
                // byte.
                ByteArray bt200 = new ByteArray(bt, 1, 6);
                this.dispatcherManager.addDispatcher(bt200);
                break;

            case 203: //移除分流
                ByteArray bt201 = new ByteArray(bt, 1, 6);
                this.dispatcherManager.removeDispatcher(bt201);
                break;

            case 255:
                break;


        }
    }

    /// <summary>
    /// Applies a group command (51–54) from a sequenced body; bt excludes the 255 tag, so bt[0] is
    /// the command.
    /// </summary>
    private void recvTcp_底層命令(CService service, ByteArray bt)
    {
        if (m_funLog != null) m_funLog("收到底層命令" + bt[0]);
        switch (bt[0])
        {
            case 51://載入群組資訊

                // Command 51: player count at bytes 2–3, group number at playerCount*16, name from
                // playerCount*16+8 to the end (3 players → number at 48, name from 56).
                bt.position = 2;
                int playerCount = ByteArray.readInt(bt, 2);
                bt.position = playerCount * 16;
                int groupNo = ByteArray.readInt(bt, 4);
                // A group already known by number is updated in place, keeping its name; only a
                // new group reads the name.
                CGroup tmpGroup = (CGroup)service.c群組_編號[groupNo.ToString()];
                if (tmpGroup == null)
                {
                    tmpGroup = new CGroup();
                    ByteArray t2 = ByteArray.writeInt(groupNo, 4);
                    tmpGroup.編號bt = t2.ToArray();
                    tmpGroup.編號 = groupNo;
                    bt.position = playerCount * 16 + 8;//最後群組名稱所在
                    tmpGroup.名稱 = ByteArray.readString(bt, bt.Count - (playerCount * 16 + 8));
                }




                lock (tmpGroup.L_Sync)
                {
                    for (int i = 0; i < playerCount - 1; i++)
                    {
                        CFarPlayer tmpFPlayer = null;
                        // Player records are 16 bytes each starting at offset 4; the first four
                        // bytes of each are the serial number.
                        ByteArray playerData = new ByteArray(bt, i * 16 + 4, 16);

                        int serialNo = ByteArray.readInt(playerData, 4);//serial No


                        // This client's own serial, from the 112 reply, is skipped so it never
                        // appears as a far player.
                        if (serialNo != this.m_SerialNumber)//遠方玩家
                        {
                            if (tmpGroup.c玩家.Contains(serialNo.ToString()))
                            {
                                tmpFPlayer = (CFarPlayer)tmpGroup.c玩家[serialNo.ToString()];
                                playerData.position = 0;
                                tmpFPlayer.重連完成(playerData);//傳送資料
                            }
                            else
                            {
                                playerData.position = 0;
                                tmpFPlayer = new CFarPlayer(playerData);

                                tmpGroup.c玩家.Add(tmpFPlayer.總編號.ToString(), tmpFPlayer);
                            }
                        }
                    }
                }


                // Remove before Add so re-sending an existing group replaces it instead of
                // throwing on a duplicate Hashtable key.
                lock (service.L_群組Sync)
                {
                    service.c群組_編號.Remove(tmpGroup.編號.ToString());
                    service.c群組_編號.Add(tmpGroup.編號.ToString(), tmpGroup);
                    service.c群組_名稱.Remove(tmpGroup.名稱);
                    service.c群組_名稱.Add(tmpGroup.名稱, tmpGroup);
                }

                break;

            case 52://新增新玩家

                // Command 52: group number in bytes 1–4, then a 16-byte player record starting at
                // byte 5 whose first four bytes are the player number.
                bt.position = 1;
                int joinUnderGroupNo = ByteArray.readInt(bt, 4);
                int joinPlayerNo = ByteArray.readInt(bt, 4);
                if (joinPlayerNo == this.m_SerialNumber)	//自己本身
                    return;

                //找群組是否存在
                CGroup joinGroup = (CGroup)service.c群組_編號[joinUnderGroupNo.ToString()];
                // A player for an unknown group is ignored; command 51 must create the group
                // first.
                if (joinGroup == null)
                    return;

                lock (joinGroup.L_Sync)
                {
                    //加入新玩家
                    CFarPlayer joinFPlayer = null;

                    if (joinGroup.c玩家.Contains(joinPlayerNo.ToString()))
                    {
                        joinFPlayer = (CFarPlayer)joinGroup.c玩家[joinPlayerNo.ToString()];

                        joinFPlayer.重連完成(new ByteArray(bt, 5, 16));//傳送資料
                    }
                    else
                    {
                        joinFPlayer = new CFarPlayer(new ByteArray(bt, 5, 16));

                        joinGroup.c玩家.Add(joinFPlayer.總編號.ToString(), joinFPlayer);
                    }
                }
                break;

            case 53://離開群組時

                // Command 53: group number in bytes 1–4 and player number in 5–8; unknown groups
                // or players change nothing.
                bt.position = 1;
                int leaveGroup = ByteArray.readInt(bt, 4);
                CGroup tmpLeaveGroup = (CGroup)service.c群組_編號[leaveGroup.ToString()];
                if (tmpLeaveGroup == null)
                    return;

                int leavePlayerId = ByteArray.readInt(bt, 4);

                lock (tmpLeaveGroup.L_Sync)
                {
                    if (tmpLeaveGroup.c玩家.Contains(leavePlayerId.ToString()))
                    {
                        tmpLeaveGroup.c玩家.Remove(leavePlayerId.ToString());
                    }
                }
                break;

            case 54://remove 群時

                // Command 54 drops the group from both the number and name tables; its players go
                // with it.
                bt.position = 1;
                int removeGroup = ByteArray.readInt(bt, 4);
                CGroup tmpRemoveGroup = (CGroup)service.c群組_編號[removeGroup.ToString()];

                if (tmpRemoveGroup == null)
                    return;

                lock (tmpRemoveGroup.L_Sync)
                {
                    service.c群組_編號.Remove(tmpRemoveGroup.編號.ToString());
                    service.c群組_名稱.Remove(tmpRemoveGroup.名稱);
                }

                break;
        }
    }

    /// <summary>
    /// 加入服務
    /// </summary>
    public void joinService(int serviceId)
    {
        exitService(serviceId);

        lock (L_ServiceingList)
        {
            if (serviceList.Contains(serviceId) == false)
            {
                CService serv = new CService(serviceId);
                serviceList.Add(serviceId, serv);

                //傳送加入
                ByteArray joinPacket = new ByteArray();
                joinPacket.writeByte(31);
                joinPacket.writeBytes(serv.serviceIDBytes);
                joinPacket.writeBytes(ByteArray.writeInt(0, 2));

                joinPacket.writeBytes(ByteArray.writeInt(this.lifeCycle / 1000, 2));//LifeCycle
                m_tcpSocket.send(joinPacket);

                if (m_funLog != null)
                {
                    m_funLog("送加入服務[" + serv.serviceID + "]");
                }
            }
        }
    }

    /// <summary>
    /// 離開服務
    /// </summary>
    public void exitService(int serviceId)
    {
        lock (L_ServiceingList)
        {
            if (serviceList.Contains(serviceId))
            {
                CService tmpService = (CService)serviceList[serviceId];

                serviceList.Remove(serviceId);

                //傳送離開
                ByteArray joinPacket = new ByteArray();
                joinPacket.writeByte(32);

                joinPacket.writeBytes(tmpService.serviceIDBytes);

                m_tcpSocket.send(joinPacket);

                if (m_funLog != null)
                {
                    m_funLog("送離開服務[" + tmpService.serviceID + "]");
                }
            }
        }
    }

    /// <summary>
    /// 發送封包
    /// </summary>
    public bool send(int serviceId, ByteArray data)
    {
        //傳送資料
        if (this.serviceList == null)
        {
            return false;
        }


        if (serviceList.Contains(serviceId) == false)
        {
            return false;
        }


        CService service = (CService)serviceList[serviceId];

        if (service == null)
        {
            return false;
        }

        ByteArray btTemp = service.addPacket(data);


        State xState = getState();
        switch (xState)
        {
            case State.CONNECT_START:
            case State.CONNECT_WAIT_CONNECT:
            case State.CONNECT_CONNECT_SUCCESS:
            case State.CONNECT_WAIT_SUCCESS:
            case State.ONLINE:


                // Connect states also send immediately, even though the socket may not be
                // connected yet.
                if (m_tcpSocket != null)
                {
                    m_tcpSocket.send(btTemp);
                }

                break;
            default:
                return false;
        }

        return true;
    }


    /// <summary>
    /// 主呼叫傳送
    /// </summary>
    public void mainSend(ByteArray data)
    {
        send(SERVICE_MAIN, data);
    }


    /// <summary>
    /// 指定服務發送
    /// </summary>
    public void Send_Group(int serviceId, string 群組名稱, ByteArray data, bool 是否保證送達)
    {
        if (this.serviceList.Contains(serviceId) == false)
        {
            return;
        }

        CService service = (CService)this.serviceList[serviceId];
        if (service.c群組_名稱.Contains(群組名稱) == false)
        {
            return;
        }
        CGroup group = null;
        group = (CGroup)service.c群組_名稱[群組名稱];

        CFarPlayer player = null;

        foreach (DictionaryEntry d in group.c玩家)
        {
            player = (CFarPlayer)d.Value;

            CPacket pack = new CPacket();

            if (是否保證送達)
            {
                lock (player.L_發送紀錄)
                {
                    // Guaranteed delivery numbers each packet from the player's own counter,
                    // 1..60000 wrapping to 1, and keeps it in c發送紀錄.
                    pack.packetNo = player.發送旗標;


                    ByteArray btTemp = new ByteArray();
                    btTemp.writeByte(40);
                    // Frame 40: player overall number, service id, group number, then inner header
                    // 30, 2-byte packet number and the data.
                    btTemp.writeBytes(player.總編號bt);                   // 30. 2   from client總編號

                    btTemp.writeBytes(service.serviceIDBytes);            // 36. 2    服務編號
                    btTemp.writeBytes(group.編號bt);                     // 38. 4   傳送目標編號


                    btTemp.writeByte(30);           // 42  1    Client傳送Client標頭
                    btTemp.writeBytes(ByteArray.writeInt(pack.packetNo, 2));  //     2    ClientPacket編號
                    btTemp.writeBytes(data);               //                   data

                    pack.buffer = btTemp;

                    player.c發送紀錄.Add(pack);

                    player.發送旗標++;
                    if (player.發送旗標 > 60000)
                        player.發送旗標 = 1;

                    //清除失效的紀錄
                    DateTime rightNow = DateTime.Now;
                    // Records are pruned from the oldest end while older than lifeCycle + 20 ms
                    // (60020 ms); pruning stops at the first newer one.
                    while (player.c發送紀錄.Count > 0)
                    {
                        TimeSpan diff = rightNow - ((CPacket)player.c發送紀錄[0]).sendTime;
                        if (diff.TotalMilliseconds > lifeCycle + 20)
                            player.c發送紀錄.RemoveAt(0);
                        else
                            break;

                    }
                }
            }
            else//不需保證送達
            {
                //送出封包到分流
                ByteArray btTemp = new ByteArray();
                btTemp.writeByte(40);
                btTemp.writeBytes(player.總編號bt);              // 30. 2   from client總編號

                btTemp.writeBytes(service.serviceIDBytes);          // 36. 2    服務編號
                btTemp.writeBytes(group.編號bt);                   // 38. 4   傳送目標編號
                btTemp.writeByte(30);     // 42  1    Client傳送Client標頭
                // Packet number 0 marks the frame as not needing delivery, and no record is kept.
                btTemp.writeBytes(ByteArray.writeInt(0, 2));          //  2    ClientPacket編號
                btTemp.writeBytes(data);               //  data

                pack.buffer = btTemp;
            }
            Send_遠方玩家(pack.buffer, player);
        }
    }




    /// <summary>
    /// Send玩家
    /// </summary>
    private void Send_遠方玩家(ByteArray Buffer, CFarPlayer 遠方)
    {
        // Players without a socket yet get nothing; connectFarPlayer opens one on a later tick.
        if (遠方.Tcp != null)
        {
            遠方.Tcp.send(Buffer);
        }
    }

    /// <summary>
    /// 傳送封包
    /// </summary>
    private void TCP_Send(ByteArray bt, CSocket socket)
    {
        if (bt == null)
            return;

        // A null socket means the main socket.
        if (socket == null)
            socket = this.m_tcpSocket;

        socket.send(bt);
    }

    /// <summary>
    /// tcp 連線成功
    /// </summary>
    private void handConnectSuccess()
    {
        // m_ConnectFirstData is sent on each successful 112 connect, through the main service just
        // joined.
        if (m_ConnectFirstData != null)
        {
            mainSend(m_ConnectFirstData);
        }
        else
        {
            if (this.m_funLog != null)
                this.m_funLog("空的第一包");
        }
    }
    /// <summary>
    /// Output is 25 random bytes, then three bytes per UTF-16 byte of the input: the shifted byte
    /// followed by two random filler bytes.
    /// </summary>
    public ByteArray encrypt(string strValue)
    {
        byte[] arry = System.Text.Encoding.Unicode.GetBytes(strValue);
        ByteArray pp = new ByteArray();
        byte[] encrypt = new byte[arry.Length * 3];
        for (int i = 0; i <= 24; i++)
        {
            uint tt = (uint)(Math.Floor(new System.Random().NextDouble() * 10000000 * 10) % 256);
            pp.Add(Convert.ToByte(tt));
        }
        // Shifts come from prefix bytes 7, 12 and 20, each reduced mod 100 to 0..99, and rotate
        // with the byte index mod 3.
        uint mm1 = (uint)(pp[7] % 100);
        uint mm2 = (uint)(pp[12] % 100);
        uint mm3 = (uint)(pp[20] % 100);
        uint tt1 = 0;
        for (int i = 0; i < arry.Length; i++)
        {
            switch (i % 3)
            {
                case 0:
                    tt1 = (uint)(arry[i] + mm1);
                    break;
                case 1:
                    tt1 = (uint)(arry[i] + mm2);
                    break;
                case 2:
                    tt1 = (uint)(arry[i] + mm3);
                    break;
            }

            // Wraps past 255: byte 250 with shift 50 gives 300 % 256 = 44.
            encrypt[i * 3] = (byte)(tt1 % 256);
            encrypt[i * 3 + 1] = (byte)(Math.Floor(new System.Random().NextDouble() * 10000000 * 10) % 256);
            encrypt[i * 3 + 2] = (byte)(Math.Floor(new System.Random().NextDouble() * 10000000 * 10) % 256);
        }
        pp.writeBytes(encrypt);
        return pp;
    }

    /// <summary>
    /// Reverses encrypt using the shifts in prefix bytes 7, 12 and 20; fewer than 28 bytes (prefix
    /// plus one triple) gives an empty string.
    /// </summary>
    public string decrypt(ByteArray bt)
    {
        bt.position = 0;
        if (bt.Count < 28) { return string.Empty; };
        int mm1 = bt[7] % 100;
        int mm2 = bt[12] % 100;
        int mm3 = bt[20] % 100;

        // Only the first byte of each triple carries data; trailing bytes that do not form a full
        // triple are ignored.
        int realLength = (bt.Count - 25) / 3;
        byte[] query = new byte[realLength];
        for (int i = 0; i < realLength; i++)
        {
            // Adds 256 before subtracting so the value stays positive: 44 + 256 − 50 = 250.
            int tt1 = bt[25 + i * 3] + 256;
            switch (i % 3)
            {
                case 0: tt1 -= mm1;
                    break;
                case 1: tt1 -= mm2;
                    break;
                case 2: tt1 -= mm3;
                    break;
            }

            query[i] = (byte)(tt1 % 256);
        }
        return System.Text.Encoding.Unicode.GetString(query);
    }


    private void logPacketNum(string strLog)
    {
    }
}

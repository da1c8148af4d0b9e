/*
 * Owns the CConnectManager and the services registered on it, keyed by the decimal string of their
 * code, and routes connection events to them. Data callbacks are delivered at once through
 * incommingData and incommingUdpData. System messages, disconnect requests and exit requests are
 * only recorded; graphicThreadTick acts on them first, then calls connection.onFixedUpdate and
 * ticks every service. addService and removeService keep the table and the connection's joined
 * services in step. terminatedAck and Dispose end everything.
 */
namespace Communication
{
    using System;
    using System.Collections.Generic;
    using Utility;

    public class ServiceConqueror
    {
        public CConnectManager connection;
        public MainControler mother;
        public byte[] mainServiceByte;
        /// <summary>
        /// Set by onExitGame and consumed once by checkExitGame, with reasonExitGame holding its
        /// text.
        /// </summary>
        private bool needExitGame;
        private string reasonExitGame;
        public Dictionary<string, Service> serviceList;
        /// <summary>
        /// Filled by onSystemMsg and drained by doSystemMsg; each of these collections serves as
        /// its own lock.
        /// </summary>
        private Queue<string> SystemMsgs = new Queue<string>();
        private List<int> disConnectServiceIDs = new List<int>();

        public ServiceConqueror(MainControler imother)
        {
            this.serviceList = new Dictionary<string, Service>();
            this.connection = new CConnectManager();
            this.connection.m_funErrorMsg += new CConnectManager.FUNDEF_OutputMsg(this.onOutputErrorMsg);
            this.connection.m_funDisService += new CConnectManager.FUNDEF_DisconnectService(this.onDisconnectService);
            this.connection.m_funRev += new CConnectManager.FUNDEF_Recv(this.onRecv);
            this.connection.m_funRevHumPg += new CConnectManager.FUNDEF_RecvHumanPackage(this.onRecvHumanPackage);
            this.connection.m_funFinishRecnt += new CConnectManager.FUNDEF_FinishReconnect(this.onFinishReconnect);
            this.connection.m_funExitGame += new CConnectManager.FUNDEF_ExitGame(this.onExitGame);
            this.connection.m_funSystem += new CConnectManager.FUNDEF_OutputMsg(this.onSystemMsg);
            this.mainServiceByte = ServiceHardSocket.inttoUShortBytes(CConnectManager.SERVICE_MAIN);
            this.mother = imother;
        }

        public bool addService(ServiceUser user, int serviceCode)
        {
            // Returns false with no connection or table, or when the key is already present at
            // insert time despite the removal just before.
            if (this.connection == null)
            {
                return false;
            }
            if (this.serviceList == null)
            {
                return false;
            }
            // Replaces any existing service for the code; this reason tells Service.destroy not to
            // call distroiedACK on the old user.
            this.removeService(serviceCode, "remove from addService");
            lock (this.serviceList)
            {
                // Keys are the decimal code, so 12 becomes "12".
                if (!this.serviceList.ContainsKey(serviceCode.ToString() + string.Empty))
                {
                    Service service = new Service(this, user, serviceCode);
                    this.serviceList.Add(serviceCode.ToString() + string.Empty, service);
                    // The main service is registered locally only; every other code is also joined
                    // on the connection.
                    if (serviceCode != CConnectManager.SERVICE_MAIN)
                    {
                        this.connection.joinService(serviceCode);
                    }
                    return true;
                }
            }
            return false;
        }

        public void activate()
        {
            // Drops registered services without destroying them, then starts the connection.
            lock (this.serviceList)
            {
                this.serviceList.Clear();
            }
            if (this.connection != null)
            {
                this.connection.connect();
            }
        }

        private void checkExitGame()
        {
            // Runs terminatedAck at most once per exit request, then clears the stored reason.
            if (this.needExitGame)
            {
                this.needExitGame = false;
                this.terminatedAck(this.reasonExitGame);
                this.reasonExitGame = null;
            }
        }

        public bool doUpdate()
        {
            // False when there is no connection; otherwise whatever connection.doUpdate returns.
            return ((this.connection != null) && this.connection.doUpdate());
        }

        public Service getService(int serviceCode)
        {
            Service service = null;
            lock (this.serviceList)
            {
                this.serviceList.TryGetValue(serviceCode.ToString() + string.Empty, out service);
            }
            return service;
        }

        public void Dispose()
        {
            // Afterwards connection and serviceList are null, so addService and doUpdate return
            // false.
            this.connection.release();
            this.connection = null;
            lock (this.serviceList)
            {
                this.serviceList.Clear();
                this.serviceList = null;
            }
            this.mother = null;
        }

        private void doDisconnectService()
        {
            // Holds the list lock while closing, so onDisconnectService calls wait until the batch
            // is done; codes with no registered service are skipped by incommingCloseService.
            lock (this.disConnectServiceIDs)
            {
                if (this.disConnectServiceIDs.Count != 0)
                {
                    for (int i = 0; i < this.disConnectServiceIDs.Count; i++)
                    {
                        int serviceCode = this.disConnectServiceIDs[i];
                        this.incommingCloseService(serviceCode);
                    }
                    this.disConnectServiceIDs.Clear();
                }
            }
        }

        private void doSystemMsg()
        {
            lock (this.SystemMsgs)
            {
                if (this.SystemMsgs.Count != 0)
                {
                    while (this.SystemMsgs.Count > 0)
                    {
                        string item = this.SystemMsgs.Dequeue();
                        // Only these two messages have an effect; any other queued text is
                        // discarded.
                        if (item.Equals("socket reconnect"))
                        {
                            this.lineUnstatable();
                        }
                        else if (item.Equals("Join Main Service"))
                        {
                            this.connectionAck();
                        }
                    }
                }
            }
        }

        public void graphicThreadTick()
        {
            // Deferred work runs first, in this order, before the connection update and the
            // service ticks.
            this.doSystemMsg();
            this.checkExitGame();
            this.doDisconnectService();
            if (this.connection == null)
            {
                return;
            }
            if (this.serviceList == null)
            {
                return;
            }
            // An exception from the connection update or from any service tick is swallowed and
            // ends this tick, so services after the failing one are not ticked this time.
            try
            {
                this.connection.onFixedUpdate();
                lock (this.serviceList)
                {
                    foreach (KeyValuePair<string, Service> pair in this.serviceList)
                    {
                        pair.Value.graphicThreadTick();
                    }
                }
            }
            catch
            {
            }
        }

        public void incommingCloseService(int serviceCode)
        {
            Service service = this.getService(serviceCode);
            if (service != null)
            {
                // Removes the entry before destroying it and, unlike removeService, does not call
                // exitService on the connection.
                lock (this.serviceList)
                {
                    this.serviceList.Remove(serviceCode.ToString() + string.Empty);
                }
                service.destroy("server command you destroy a service:" + serviceCode);
            }
        }

        public void incommingData(int serviceCode, byte[] data)
        {
            Service service = this.getService(serviceCode);
            if (service != null)
            {
                service.receive(data);
            }
            // data must hold at least one byte. A non-main packet whose first byte is 0 is also
            // delivered to the main service, as the same array, even when no service for its own
            // code is registered.
            if ((serviceCode != CConnectManager.SERVICE_MAIN) && (data[0] == 0))
            {
                service = this.getService(CConnectManager.SERVICE_MAIN);
                if (service != null)
                {
                    service.receive(data);
                }
            }
        }

        public void incommingUdpData(int serviceCode, byte[] data, int playerCode)
        {
            Service service = this.getService(serviceCode);
            if (service != null)
            {
                service.receiveUdp(data, playerCode);
            }
        }

        public void connectionAck()
        {
            // Each service sends its acknowledgement packet before mother is told.
            lock (this.serviceList)
            {
                foreach (KeyValuePair<string, Service> pair in this.serviceList)
                {
                    pair.Value.connectionAck();
                }
            }
            if (this.mother != null)
            {
                this.mother.connectionAck();
            }
        }

        public void lineUnstatable()
        {
            lock (this.serviceList)
            {
                foreach (KeyValuePair<string, Service> pair in this.serviceList)
                {
                    pair.Value.lineUnstatable();
                }
            }
        }

        private void onDisconnectService(int SeviceID, string msg)
        {
            // Only the id is recorded and msg is dropped; the service is closed on the next
            // graphicThreadTick.
            lock (this.disConnectServiceIDs)
            {
                this.disConnectServiceIDs.Add(SeviceID);
            }
        }

        private void onExitGame(byte kind, string msg)
        {
            this.needExitGame = true;
            // The reason is msg passed through RentetiaUtility.GetSystemMsg; terminatedAck follows
            // on the next tick.
            this.reasonExitGame = RentetiaUtility.GetSystemMsg(msg);
        }

        private void onFinishReconnect()
        {
            if (this.serviceList != null)
            {
                lock (this.serviceList)
                {
                    foreach (KeyValuePair<string, Service> pair in this.serviceList)
                    {
                        // Tells each registered user that reconnection has finished.
                        pair.Value.user.endReconnect();
                    }
                }
            }
        }

        private void onOutputErrorMsg(string msg)
        {
            // Error messages are handled as exit requests with kind 1.
            this.onExitGame(1, msg);
        }

        private void onOutputMsg(string msg)
        {
        }

        private void onRecv(int SeviceID, ByteArray bt)
        {
            this.incommingData(SeviceID, bt.ToArray());
        }

        private void onRecvHumanPackage(int ServiceID, int playerCode, ByteArray bt)
        {
            this.incommingUdpData(ServiceID, bt.ToArray(), playerCode);
        }

        private void onSystemMsg(string msg)
        {
            lock (this.SystemMsgs)
            {
                this.SystemMsgs.Enqueue(msg);
            }
        }

        public void removeService(int serviceCode, string reason = null)
        {
            lock (this.serviceList)
            {
                // A registered code is left with exitService even when it is SERVICE_MAIN, then
                // destroyed with the reason and removed. An unregistered code still gets
                // exitService unless it is SERVICE_MAIN.
                if (this.serviceList.ContainsKey(serviceCode.ToString() + string.Empty))
                {
                    if (this.connection != null)
                    {
                        this.connection.exitService(serviceCode);
                    }
                    Service service = null;
                    this.serviceList.TryGetValue(serviceCode.ToString() + string.Empty, out service);
                    if (service != null)
                    {
                        service.destroy(reason);
                    }
                    this.serviceList.Remove(serviceCode.ToString() + string.Empty);
                    return;
                }
                if ((serviceCode != CConnectManager.SERVICE_MAIN) && (this.connection != null))
                {
                    this.connection.exitService(serviceCode);
                }
            }
        }

        public void terminatedAck(string reason)
        {
            // Mother is told first; then every service is destroyed with the reason and the table
            // is emptied.
            if (this.mother != null)
            {
                this.mother.terminatedAck();
            }
            lock (this.serviceList)
            {
                foreach (KeyValuePair<string, Service> pair in this.serviceList)
                {
                    pair.Value.destroy(reason);
                }
                this.serviceList.Clear();
            }
        }
    }
}

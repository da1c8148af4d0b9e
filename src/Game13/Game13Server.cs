/*
 * Network service for the game. The constructor registers it with XMain under the main service id
 * plus the game number. Incoming packets are routed by their first byte to the callback registered
 * for that protocol type, and the callback reads the remaining bytes from a stream. Group
 * messages, ticks and reconnect events are ignored, and a destroy acknowledgement loads the Lobby
 * scene.
 */
using System.Collections.Generic;
using System.IO;
using Communication;

namespace Game13
{
    public class Game13Server : ServiceUser
    {
        public delegate bool receiveDelegate(MemoryStream netinput);

        /// <summary>
        /// Holds one handler per protocol type; registering the same type again replaces the
        /// earlier handler.
        /// </summary>
        private Dictionary<int, receiveDelegate> recvHandlers = new Dictionary<int, receiveDelegate>();

        public Game13Server(int nGameNO)
        {
            XMain.instance.addService(this, CConnectManager.SERVICE_MAIN + nGameNO);
        }

        public void RegisterHandle(int nProtocolType, receiveDelegate refCallBack)
        {
            if (recvHandlers.ContainsKey(nProtocolType))
            {
                recvHandlers.Remove(nProtocolType);
            }

            recvHandlers.Add(nProtocolType, refCallBack);
        }

        public void UnRegisterHandle(int nProtocolType)
        {
            if (recvHandlers.ContainsKey(nProtocolType))
            {
                recvHandlers.Remove(nProtocolType);
            }
        }

        public override void receive(byte[] data)
        {
            receiveDelegate netInput = null;
            // The first byte selects the handler, so data must hold at least one byte. Types with
            // no registered handler are dropped, and the handler's bool result is ignored.
            if (recvHandlers.TryGetValue(data[0], out netInput))
            {
                // The stream starts at index 1, so handlers read only the payload: [2, 7, 9]
                // passes a 2-byte stream to the handler for type 2.
                MemoryStream net = new MemoryStream(data, 1, data.Length - 1);
                netInput(net);
            }
        }

        public override void receiveGroup(byte[] data, ServiceGroup group, ServiceOuterPlayer player)
        {
            return;
        }

        public override void tick()
        {
            return;
        }

        public override void distroiedACK(string reason)
        {
            // Any service shutdown sends the client back to the Lobby scene through
            // LoadSceneWithLoading.
            XMain.instance.LoadSceneWithLoading("Lobby");
        }

        public override void startReconnect()
        {
            return;
        }

        public override void endReconnect()
        {
            return;
        }

        public override void graphicThreadTick()
        {
            return;
        }
    }
}

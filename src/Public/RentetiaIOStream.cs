/*
 * Buffers packets between the connection layer and game components; each stream is identified by a
 * service code and a leading byte. Every live stream registers in a static list. recDispatcher
 * appends an incoming packet to the receive queue of each stream whose service code and firstByte
 * match, and read dequeues those packets one at a time. sendDispatcher sends at most one queued
 * outgoing packet per stream per call, while write hands a packet straight to XMain. One shared
 * lock guards the list and every queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utility;

namespace Public
{
    public class RentetiaIOStream : MonoBehaviour {
        public int firstByte = 0x00;
        private Queue<byte[]> _recvMsgs = new Queue<byte[]>();
        private Queue<byte[]> _sendMsgs = new Queue<byte[]>();
        public int serviceCode = CConnectManager.SERVICE_MAIN;
        
        public delegate void onReconnect(ref byte[] data);

        /// <summary>
        /// Static so the dispatchers can reach every instance. Entries are added in Start and
        /// removed in OnDestroy.
        /// </summary>
        private static List<RentetiaIOStream> _streams = new List<RentetiaIOStream>();
        private static Object m_handle = new Object();

        public static void recDispatcher(int a_serviceCode, byte[] a_packets)
        {
            lock (m_handle)
            {
                foreach (RentetiaIOStream ios in _streams)
                {
                    // A packet reaches every stream sharing both values. An empty packet throws on
                    // a_packets[0].
                    if (ios.serviceCode == a_serviceCode && ios.firstByte == a_packets[0])
                    {
                        ios.addPackets(a_packets);
                    }
                }
            }
        }
        public static void sendDispatcher(ref Communication.ServiceConqueror a_services)
        {
            if (a_services == null || a_services.connection == null)
            {
                return;
            }
            lock (m_handle)
            {
                foreach (RentetiaIOStream ios in _streams)
                {
                    byte[] datas = new byte[0];
                    if (ios.getPackets(ref datas))
                    {
                        a_services.connection.send(ios.serviceCode, new ByteArray(datas));
                    }
                }
            }
        }

	    // Use this for initialization
	    void Start () {
            // Keeps only the last three digits of the configured code and adds them to
            // SERVICE_MAIN, so 1005 becomes SERVICE_MAIN + 5.
            serviceCode = CConnectManager.SERVICE_MAIN + serviceCode % 1000;
            lock (m_handle)
            {
                _streams.Add(this);
            }
	    }
	
	    // Update is called once per frame
	    void Update () {
	    }
        void OnDestroy()
        {
            lock (m_handle)
            {
                _streams.Remove(this);
            }
        }
        public bool read(ref byte[] a_msgReceive) {
            bool ret = false;
            lock (m_handle)
            {
                if (_recvMsgs.Count > 0)
                {
                    // Packets come out in arrival order, one per call.
                    a_msgReceive = _recvMsgs.Dequeue();
                    ret = true;
                }
            }
            return ret;
        }
        public void write(byte[] a_msgSend) {
            // Bypasses _sendMsgs, so sendDispatcher never sends packets written here.
            XMain.instance.send(a_msgSend, serviceCode);
        }

        protected void addPackets(byte[] a_packets) {
            lock (m_handle) {
                _recvMsgs.Enqueue(a_packets);
            }
        }
        protected bool getPackets(ref byte[] a_packets) {
            bool ret = false;
            lock (m_handle) {
                if (_sendMsgs.Count > 0){
                    a_packets = _sendMsgs.Dequeue();
                    ret = true;
                }
            }
            return ret;
        }
    }
}

/*
 * Routes incoming game packets to handlers registered under a two-byte packet type. Handlers for
 * each type are combined into one multicast delegate, keyed by the ushort formed from the two
 * bytes, high byte first. Every 0.1 seconds a repeating invoke takes at most one packet from the
 * sibling VirtualPacket, splits off the first two bytes as the type, and passes the rest by
 * reference to that type's handler. The table is built in Awake, so AddHandler is only usable
 * after this component has awoken.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


namespace Public
{
    public class GamePacketDispatcher : MonoBehaviour
    {
        private RentetiaIOStream io;

        private VirtualPacket virtualData;

        /// <summary>
        /// Keys are type codes, so bytes 0x01 0x02 become 0x0102 (258). A null value means the type
        /// has no handlers left.
        /// </summary>
        private Dictionary<ushort, Delegate> dispatchTable;

        public byte GameNumber;


        public class DispachExcption : Exception
        {
            public DispachExcption(string msg)
                : base(msg)
            {
            }
        }


        void Awake()
        {
            dispatchTable = new Dictionary<ushort, Delegate>();
        }

        // Use this for initialization
        void Start()
        {
            io = this.GetComponent<RentetiaIOStream>();
            Debug.Log("offline : dispacher.");
            virtualData = this.gameObject.GetComponent<VirtualPacket>();

            // Cancelling first keeps only one repeating GraphicUpdate scheduled on this component.
            CancelInvoke("GraphicUpdate");
            // No Time.deltaTime can used in event even though the dispacher is protected level.
            // So reading is not run in Update().
            InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);
        }

        public void DisplayDispachTable()
        {
            Debug.Log("\t\t\t====== Dispach Table ======\n");
            byte b1, b2;
            ushort key;

            foreach (KeyValuePair<ushort, Delegate> kv in dispatchTable)
            {
                key = kv.Key;
                ShortToByte(ref key, out b1, out b2);
                Debug.Log(string.Format("\t\t\t code : {0} {1} \t\t{2} \n", b1, b2, kv.Value));
            }
        }

        /// <summary>
        /// CArray packetType always must be 2 bytes!
        /// </summary>
        /// <param name="packetType"></param>
        /// <param name="handler"></param>
        public void AddHandler(byte[] packetType, Handler handler)
        {
            ushort utype;
            ByteToUShort(ref packetType, out utype);
            // 0xFFFF is the value ByteToUShort returns for an unusable type array, so such
            // registrations are dropped.
            if (utype == 0xFFFF)
                return;
            if (dispatchTable.ContainsKey(utype) == false)
            {
                dispatchTable.Add(utype, null);
            }

            // Delegate.Combine treats the null placeholder as empty. The first handler becomes the
            // whole delegate, and later ones are appended to its invocation list.
            dispatchTable[utype] = (Handler)Delegate.Combine((Handler)dispatchTable[utype], handler);
        }
        public void RemoveHandler(byte[] packetType, Handler handler)
        {
            ushort utype;
            ByteToUShort(ref packetType, out utype);
            if (utype == 0xFFFF)
                return;
            if (dispatchTable.ContainsKey(utype) == false)
            {
                Debug.LogWarning("You are wanting remove a handler that is not exist in table!");
                return;
            }

            Delegate d = dispatchTable[utype];
            if (d == null)
            {
                Debug.LogWarning("The handler of this type is null!");
                return;
            }

            // Removing the last handler leaves null, which RemovePacketType then detects so it can
            // drop the type from the table.
            dispatchTable[utype] = (Handler)Delegate.Remove((Handler)dispatchTable[utype], handler);
            RemovePacketType(packetType);
        }

        public void RemovePacketType(byte[] packetType)
        {
            ushort utype;
            ByteToUShort(ref packetType, out utype);

            // If there is not any handler in this packetType, then remove 
            if (dispatchTable[utype] == null)
            {
                Debug.Log(string.Format("Remove type {0} {1} from table.", packetType[0], packetType[1]));
                // remove the packet type
                dispatchTable.Remove(utype);
            }
        }

        /// <summary>
        /// Convert byte array into short type.
        /// </summary>
        /// <param name="bType"></param>
        /// <param name="uType"></param>
        void ByteToUShort(ref byte[] bType, out ushort uType)
        {
            if (bType == null || bType.Length > 2)
            {
                Debug.LogError(" Wrong game packet type, please check the parameter of packetType, it only be byte array that length is 2!");
                uType = 0xFFFF;
                return;
            }

            // The high byte comes first, so {0x12, 0x34} gives 0x1234.
            uType = (ushort)((bType[0] << 8) + bType[1]);
        }
        void ShortToByte(ref ushort utype, out byte byte1, out byte byte2)
        {
            byte1 = (byte)(utype >> 8);
            byte2 = (byte)(utype & 0xFF);
        }

        void GraphicUpdate()
        {
            // Requires a RentetiaIOStream on the same object, although the packets themselves are
            // read from virtualData below.
            if (io == null)
            {
                throw new DispachExcption("Cant find instance of RentetiaIOStream!");
            }

            byte[] packet = new byte[0];
            byte[] data;
            byte[] packetType = new byte[2];
            Debug.Log("read");
            // Returns when nothing is pending, so at most one packet is dispatched per tick.
            if (virtualData.read(ref packet) == false)
                return;

            // A packet of n bytes yields a two-byte type and an n-2 byte payload. For example, a
            // 5-byte packet gives type bytes 0-1 and payload bytes 2-4.
            data = new byte[packet.Length - 2];
            Array.Copy(packet, 0, packetType, 0, 2);
            Array.Copy(packet, 2, data, 0, packet.Length - 2);

            ushort utype;
            ByteToUShort(ref packetType, out utype);
            Delegate d;

            // Types missing from the table are ignored. A type that is present but holds a null
            // delegate raises DispachExcption.
            if (dispatchTable.TryGetValue(utype, out d))
            {
                Handler handler = d as Handler;
                if (handler != null)
                {
                    handler(ref data);
                }
                else
                {
                    throw new DispachExcption(string.Format("Cant find handler that type is {0} {1} !", packetType[0], packetType[1]));
                }

            }
        }
    }
}

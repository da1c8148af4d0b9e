/*
 * Supplies packets from one of two byte arrays set on the component. A Produce call arms which
 * array to return. The next read hands out a fresh copy of it and disarms, so each Produce call
 * yields at most one packet.
 */
using UnityEngine;
using System;


namespace Public
{
    public class VirtualPacket : MonoBehaviour
    {
        // Initial data to fit receive packet.
        public byte[] InitialData;
        public byte[] GameData;

        private enum DATA_TYPE
        {
            NO_DATA = 0x00,
            INITIAL_DATA,
            GAME_DATA
        }

        private DATA_TYPE dataType;
       

        // Use this for initialization
        void Start()
        {
            // Start disarms, so a Produce call made before Start has no effect.
            dataType = DATA_TYPE.NO_DATA;
        }

        // Update is called once per frame
        void Update()
        {
        
        }

        public void ProducceVitualIninitailData()
        {
            Debug.Log("produce init data");
            dataType = DATA_TYPE.INITIAL_DATA;
        
        }
        public void ProduceVirtualGameData()
        {
            dataType = DATA_TYPE.GAME_DATA;
        }

        public bool read(ref byte[] output)
        {
            switch(dataType)
            {
                case DATA_TYPE.NO_DATA:
                    return false;
              
                case DATA_TYPE.INITIAL_DATA:
                    // Returns a copy, so changes to output leave InitialData intact for later
                    // reads.
                    output = new byte[InitialData.Length];
                    Array.Copy(InitialData, output, InitialData.Length);
                    dataType = DATA_TYPE.NO_DATA;
                    return true;

                case DATA_TYPE.GAME_DATA:
                    output = new byte[GameData.Length];
                    Array.Copy(GameData, output, GameData.Length);
                    dataType = DATA_TYPE.NO_DATA;
                    return true;

                default:
                    // Any value outside the enum also disarms and reports no data.
                    dataType = DATA_TYPE.NO_DATA;
                    return false;
            }

            
        }
    }
}

/*
 * Routes the poke game's server answers to Game13Main. Outside test mode, Awake creates a
 * Game13Server for game 13 and registers one handler per answer type, 0 to 3. Each handler reads
 * its fields from the stream in packet order, with multi-byte numbers read high byte first by
 * readInt, and passes them on. In test mode no server exists, so SendMessage drops data and the
 * back click leaves no service.
 */
using System.IO;
using UnityEngine;
using Communication;

namespace Game13
{
    // The poke game's root on its scene: the test-mode switch, its service (Game13Server) and the answers it routes
    public class Game13 : MonoBehaviour
    {
        public const int GAME_NO = 13;

        public static bool bTestMode = false;

        private static Game13 m_Instance = null;
        private static Game13Server m_Server = null;

        public bool m_bIsBackClick = false;

        public static Game13 GetInstance
        {
            get
            {
                if (m_Instance == null)
                {
                    // The instance is looked up in the scene when the handle is asked for before
                    // Awake has run or after it was cleared.
                    m_Instance = FindObjectOfType(typeof(Game13)) as Game13;
                }
                return m_Instance;
            }
        }

        void Awake()
        {
            m_Instance = this;
            if (!bTestMode)
            {
                m_Server = new Game13Server(GAME_NO);
                // The handlers start reading at the field after the type byte shown in their
                // packet comments.
                m_Server.RegisterHandle(0, recvEnter);
                m_Server.RegisterHandle(1, recvBet);
                m_Server.RegisterHandle(2, recvStart);
                m_Server.RegisterHandle(3, recvBingo);
            }
        }

        public static void SendMessage(byte[] data)
        {
            if (m_Server != null)
            {
                m_Server.send(data);
            }
        }

        // the back button: no more clicks, leave the service (its end loads the lobby)
        public void OnBackClick()
        {
            m_bIsBackClick = true;
            if (!bTestMode)
            {
                XMain.instance.removeService(CConnectManager.SERVICE_MAIN + GAME_NO);
            }
        }

        // [0][feedback:4]
        private bool recvEnter(MemoryStream ms)
        {
            Game13Main.GetInstance.setFeedback(readInt(ms, 4));
            Game13Main.GetInstance.initial();
            return true;
        }

        // [1][totalBet:4][7 gift types:1][feedback:4]
        private bool recvBet(MemoryStream ms)
        {
            int totalBet = readInt(ms, 4);
            int[] giftType = new int[7];
            for (int i = 0; i < giftType.Length; i++)
            {
                // MemoryStream.ReadByte returns -1 at the end of the stream, so a short packet
                // leaves -1 in the missing slots.
                giftType[i] = ms.ReadByte();
            }
            // The feedback comes after the seven type bytes, so it is read only once the loop has
            // finished.
            Game13Main.GetInstance.recvFromServerBet(totalBet, giftType, readInt(ms, 4));
            return true;
        }

        // [2][9 numbers under the boxes:1]
        private bool recvStart(MemoryStream ms)
        {
            int[] missions = new int[9];
            for (int i = 0; i < missions.Length; i++)
            {
                missions[i] = ms.ReadByte();
            }
            Game13Main.GetInstance.startRun(missions);
            return true;
        }

        // [3][bingo type:1][line:1]
        private bool recvBingo(MemoryStream ms)
        {
            Game13Main.eBingoType type = (Game13Main.eBingoType)ms.ReadByte();
            // C# evaluates arguments left to right, so the line byte is read after the type byte
            // read on the previous line.
            Game13Main.GetInstance.recvFromServerIsBingo(type, ms.ReadByte());
            return true;
        }

        /// <summary>
        /// Builds a big-endian number from count bytes. For example, 0, 0, 1, 44 gives 0, 0, 1 and
        /// then 256 + 44 = 300.
        /// </summary>
        private static int readInt(MemoryStream ms, int count)
        {
            int num = 0;
            for (; count > 0; count--)
            {
                num = (num << 8) + ms.ReadByte();
            }
            return num;
        }

        void OnDestroy()
        {
            if (m_Instance == this)
            {
                m_Instance = null;
            }
        }
    }
}

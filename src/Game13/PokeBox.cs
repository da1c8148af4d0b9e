/*
 * Owns the nine clickable poke boxes and limits the player to three picks per run. onButtonClick
 * gives the clicked unit the mission value for the current pick. The unit calls pokeStop when its
 * break animation reaches the reveal frame. After the third pick, pokeStop reports to the server,
 * or in test mode calls Game13Main directly.
 */
using UnityEngine;

namespace Game13
{
    public class PokeBox : MonoBehaviour
    {
        // 外部取得
        private static PokeBox m_Instance = null;
        public static PokeBox GetInstance
        {
            get
            {
                if(m_Instance == null) {
                    PokeBox Instance = FindObjectOfType(typeof(PokeBox)) as PokeBox;
                    if (Instance != null) {
                        m_Instance = Instance;
                    }
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// The same limit appears as the literal 3 in pokeStop and in PokeBoxUnit.Update, so those
        /// places must change together with this constant.
        /// </summary>
        const int MAX_POKE_TIME = 3;

        /// <summary>
        /// Click gate: PokeBoxUnit.showResult clears it while an animation plays, and
        /// PokeBoxUnit.Update sets it again at the end while fewer than three picks are done.
        /// m_nPokeTime counts finished picks.
        /// </summary>
        public bool         m_bCanPoke;
        public int          m_nPokeTime;

        public PokeBoxUnit[]        m_PokeBoxUnits = new PokeBoxUnit[9];

        /////////////////////////////////////通用/////////////////////////////////////////
        void Awake()
        {
            // The singleton is set eagerly here, unlike GiftBox. Children Item0..Item8 must each
            // carry a PokeBoxUnit.
            m_Instance = this;

            Transform thisTrans = transform;
            GameObject tempGOItem = null;
            for (int i = 0; i < m_PokeBoxUnits.Length; i++)
            {
                tempGOItem = thisTrans.FindChild(string.Format("Item{0}",i)).gameObject;
                m_PokeBoxUnits[i] = tempGOItem.GetComponent<PokeBoxUnit>();
                // Each unit gets its own pair of break sprites, numbered from 1: Item0 gets
                // "broken1" and "broken1_2".
                m_PokeBoxUnits[i].setBrokenFrontName(new string[]{"broken"+(i+1), "broken"+(i+1)+"_2"});
                UIEventListener.Get(tempGOItem).onClick = onButtonClick;
            }
        }

        public void reset()
        {
            m_bCanPoke = false;
            m_nPokeTime = 0;

            for (int i = 0; i < m_PokeBoxUnits.Length; i++)
            {
                m_PokeBoxUnits[i].reset();
            }
        }
        /////////////////////////////////////Click/////////////////////////////////////////
        public void onButtonClick(GameObject obj)
        {
            // Ignores clicks while an animation is running, before poking has been opened, and
            // after three picks.
            if (!m_bCanPoke) { return; }
            if (m_nPokeTime >= MAX_POKE_TIME) { return; }

            // The start sound is stopped on the first accepted click. The Unity object test is
            // false once the sound is null or destroyed, so later clicks skip this.
            if (Game13Main.GetInstance.m_soundStart)
            {
                Game13Main.GetInstance.m_soundStart.Stop();
                Game13Main.GetInstance.m_soundStart = null;
            }

            // The value depends on pick order, not on the box. The first pick always gets
            // m_nMission[0], whichever box was clicked.
            int result = Game13Main.GetInstance.m_nMission[m_nPokeTime];
            // Only objects named Item0..Item8 map to a unit; any other name does nothing.
            switch (obj.name)
            { 
                case "Item0":
                    m_PokeBoxUnits[0].showResult(result,true);
                    break;
                case "Item1":
                    m_PokeBoxUnits[1].showResult(result,true);
                    break;
                case "Item2":
                    m_PokeBoxUnits[2].showResult(result,true);
                    break;
                case "Item3":
                    m_PokeBoxUnits[3].showResult(result,true);
                    break;
                case "Item4":
                    m_PokeBoxUnits[4].showResult(result,true);
                    break;
                case "Item5":
                    m_PokeBoxUnits[5].showResult(result,true);
                    break;
                case "Item6":
                    m_PokeBoxUnits[6].showResult(result,true);
                    break;
                case "Item7":
                    m_PokeBoxUnits[7].showResult(result,true);
                    break;
                case "Item8":
                    m_PokeBoxUnits[8].showResult(result,true);
                    break;
            }
        }

        /////////////////////////////////////Method////////////////////////////////////////
        public void pokeStop()
        {
            // Called by PokeBoxUnit at the reveal frame of each animated pick. The third call
            // closes poking and sends a one-byte message holding 3.
            m_nPokeTime++;
            if (m_nPokeTime == 3)
            {
                m_bCanPoke = false;
                if (!Game13.bTestMode)
                {
                    byte[] send = new byte[1];
                    send[0] = 3;
                    Game13.SendMessage(send);
                }
                else
                {
                    // Test mode feeds Game13Main's current bingo type and line straight back, in
                    // place of a server reply.
                    Game13Main.GetInstance.recvFromServerIsBingo(Game13Main.GetInstance.m_eBingoType, Game13Main.GetInstance.m_nLine);
                }
            }
        }

        void OnDestroy()
        {
            m_Instance = null;
        }
    };
};

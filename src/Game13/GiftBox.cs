/*
 * Runs the prize board: seven gift slots that each show either a card sprite or a money amount,
 * and nine number markers that the line cases treat as a 3x3 grid with indices 0-8. setGift fills
 * the slots from Game13Main's gift types. PokeBoxUnit lights one marker through lightenNumber
 * after each animated reveal. play starts a frame-counted sequence in Update that has two
 * outcomes. When Game13Main reports no win, it reveals the boxes the player did not pick.
 * Otherwise it blinks the winning line with its gift. Both outcomes end by calling goNextRun, and
 * reset hides everything again between runs.
 */
using UnityEngine;

namespace Game13
{
    public class GiftBox : MonoBehaviour
    {
        // 外部取得
        private static GiftBox m_Instance = null;
        /// <summary>
        /// Looks the component up lazily with FindObjectOfType and caches it, so it returns null
        /// while no GiftBox exists in the scene. Awake never sets the cache; only OnDestroy clears
        /// it.
        /// </summary>
        public static GiftBox GetInstance
        {
            get
            {
                if(m_Instance == null) {
                    GiftBox Instance = FindObjectOfType(typeof(GiftBox)) as GiftBox;
                    if (Instance != null) {
                        m_Instance = Instance;
                    }
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// One prize slot that keeps both of its possible faces. m_bIsCard records which face
        /// setGift chose, and it tells checkLineOn and checkLineOff which object to toggle.
        /// </summary>
        public class Gift
        {
            public GameObject m_goMoney;
            public GameObject m_goCard;
            public UILabel m_txtMoney;
            public UISprite m_sprCard;
            public bool m_bIsCard;

            /// <summary>
            /// The money object must carry a UILabel and the card object a UISprite, or the
            /// GetComponent results are null and the next line fails. Every card sprite draws from
            /// the atlas passed in here.
            /// </summary>
            public Gift(GameObject money, GameObject card, UIAtlas cardAtlas)
            {
                m_goMoney = money;
                m_goCard = card;
                m_txtMoney = m_goMoney.GetComponent<UILabel>();
                m_sprCard = m_goCard.GetComponent<UISprite>();
                m_sprCard.atlas = cardAtlas;
            }
        };

        /// <summary>
        /// A marker for one number on the board. The constructor hides it, so every marker starts
        /// hidden until lightenNumber or checkLineOn shows it.
        /// </summary>
        public class LightNumber
        {
            public GameObject m_go;
            public Transform m_Trans;
            public Vector3 m_Pos = new Vector3(0,0,0);

            public LightNumber(GameObject obj)
            {
                m_go = obj;
                m_Trans = m_go.transform;
                m_go.SetActive(false);
            }

            /// <summary>
            /// Raises the marker for the winning-line highlight. localPosition is written from
            /// m_Pos as a whole, and m_Pos keeps x and z at 0, so the marker ends at (0,1,0)
            /// whatever x and z it had in the scene.
            /// </summary>
            public void setPos()
            {
                m_Pos.y = 1f;
                m_Trans.localPosition = m_Pos;
            }

            /// <summary>
            /// Undoes setPos by writing (0,0,0) and hides the marker, so it is ready for the next
            /// run.
            /// </summary>
            public void reset()
            {
                m_Pos.y = 0f;
                m_Trans.localPosition = m_Pos;
                m_go.SetActive(false);
            }
        };

        /// <summary>
        /// Gift slots are indexed by line number 0-6, the same index used in
        /// Game13Main.m_nGiftType. A marker for number n sits at index n-1 of m_LightNumbers.
        /// </summary>
        Gift[]          m_Gift              = new Gift[7];
        LightNumber[]   m_LightNumbers      = new LightNumber[9];

        /// <summary>
        /// Prefix of card sprite names. setGift appends the card number to it.
        /// </summary>
        string          m_sCardName         = "z";
        /// <summary>
        /// Next index into Game13Main.m_nMission for the no-win reveal. It starts at 3 because
        /// PokeBox.onButtonClick hands indexes 0-2 to the player's three picks. reset puts it back
        /// to 3.
        /// </summary>
        int             m_nShowNumTime      = 3;

        /// <summary>
        /// m_nShowCount counts frames since play set m_bIsShow. Both branches of Update clear the
        /// two fields together when they finish.
        /// </summary>
        int             m_nShowCount;
        bool            m_bIsShow;

        /// <summary>
        /// Set in the Inspector and handed to every Gift in Awake, so it must be assigned before
        /// the scene loads.
        /// </summary>
        public UIAtlas  atlasCard;

        /////////////////////////////////////通用/////////////////////////////////////////
        void Awake()
        {
            // Expects children Gift/Item0..Item6, each with Money and Card objects, and
            // Numbers/Item0..Item8/LightNumber. If a path is missing, FindChild returns null and
            // Awake throws.
            Transform gb = transform;

            Transform TGift = gb.FindChild("Gift");     
            Transform tempTrans = null;
            GameObject tempGoMoney = null;
            GameObject tempGoCard = null;
            for (int i = 0; i < m_Gift.Length; i++)
            {
                tempTrans = TGift.FindChild(string.Format("Item{0}", i));
                tempGoMoney = tempTrans.FindChild("Money").gameObject;
                tempGoCard = tempTrans.FindChild("Card").gameObject;
                m_Gift[i] = new Gift(tempGoMoney, tempGoCard,atlasCard);
                // Both faces stay hidden until setGift decides which one the slot shows.
                tempGoMoney.SetActive(false);
                tempGoCard.SetActive(false);
            }

            GameObject tempGoLight;
            Transform TNumbers = gb.FindChild("Numbers");
            for (int i = 0; i < m_LightNumbers.Length; i++)
            {
                // The combined path reaches the LightNumber object inside each numbered item in
                // one lookup. The LightNumber constructor then hides it.
                tempGoLight = TNumbers.FindChild(string.Format("Item{0}/LightNumber", i)).gameObject;
                m_LightNumbers[i] = new LightNumber(tempGoLight);
            }
        }

        /// <summary>
        /// Timing is counted in frames, not seconds, so the sequence runs faster or slower with the
        /// frame rate. Nothing happens until play sets m_bIsShow.
        /// </summary>
        void Update()
        {
            if(m_bIsShow)
            {
                m_nShowCount++;
                // No-win branch: the boxes the player did not pick are revealed automatically. Any
                // other bingo type takes the line-blinking branch below.
                if (Game13Main.GetInstance.m_eBingoType == Game13Main.eBingoType.eNoWin)
                {
                    // Guards the fixed indexes 0-8 used below against a shorter unit array.
                    if (PokeBox.GetInstance.m_PokeBoxUnits.Length > 8)
                    {
                        // Units 0 through 8 are visited one every two frames, at frames 51, 53 and
                        // so on up to 67. A unit the player already poked is skipped without using
                        // a mission entry. Example: if the player picked units 1, 4 and 7, unit 0
                        // gets m_nMission[3], unit 2 gets [4], unit 3 gets [5], unit 5 gets [6],
                        // unit 6 gets [7] and unit 8 gets [8].
                        if (m_nShowCount == 51)
                        {
                            if (!PokeBox.GetInstance.m_PokeBoxUnits[0].m_bIsPoke)
                            {
                                if (Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
                                {
                                    int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
                                    // Passing false reveals the number at once without the break
                                    // animation. On that path showResult never calls
                                    // PokeBox.pokeStop or lightenNumber, so the pick count and the
                                    // markers stay as they are.
                                    PokeBox.GetInstance.m_PokeBoxUnits[0].showResult(result, false);
                                }
                                // The index advances for every unpoked unit even when m_nMission
                                // is too short to supply a value. That unit simply stays
                                // unrevealed.
                                m_nShowNumTime++;
                            }
                        }
                        else if (m_nShowCount == 53)
                        {
                            if (!PokeBox.GetInstance.m_PokeBoxUnits[1].m_bIsPoke)
                            {
                                if (Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
                                {
                                    int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
                                    PokeBox.GetInstance.m_PokeBoxUnits[1].showResult(result, false);
                                }
                                m_nShowNumTime++;
                            }
                        }
                        else if (m_nShowCount == 55)
                        {
                            if (!PokeBox.GetInstance.m_PokeBoxUnits[2].m_bIsPoke)
                            {
                                if (Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
                                {
                                    int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
                                    PokeBox.GetInstance.m_PokeBoxUnits[2].showResult(result, false);
                                }
                                m_nShowNumTime++;
                            }
                        }
                        else if (m_nShowCount == 57)
                        {
                            if (!PokeBox.GetInstance.m_PokeBoxUnits[3].m_bIsPoke)
                            {
                                if (Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
                                {
                                    int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
                                    PokeBox.GetInstance.m_PokeBoxUnits[3].showResult(result, false);
                                }
                                m_nShowNumTime++;
                            }
                        }
                        else if (m_nShowCount == 59)
                        {
                            if (!PokeBox.GetInstance.m_PokeBoxUnits[4].m_bIsPoke)
                            {
                                if (Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
                                {
                                    int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
                                    PokeBox.GetInstance.m_PokeBoxUnits[4].showResult(result, false);
                                }
                                m_nShowNumTime++;
                            }
                        }
                        else if (m_nShowCount == 61)
                        {
                            if (!PokeBox.GetInstance.m_PokeBoxUnits[5].m_bIsPoke)
                            {
                                if (Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
                                {
                                    int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
                                    PokeBox.GetInstance.m_PokeBoxUnits[5].showResult(result, false);
                                }
                                m_nShowNumTime++;
                            }
                        }
                        else if (m_nShowCount == 63)
                        {
                            if (!PokeBox.GetInstance.m_PokeBoxUnits[6].m_bIsPoke)
                            {
                                if (Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
                                {
                                    int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
                                    PokeBox.GetInstance.m_PokeBoxUnits[6].showResult(result, false);
                                }
                                m_nShowNumTime++;
                            }
                        }
                        else if (m_nShowCount == 65)
                        {
                            if (!PokeBox.GetInstance.m_PokeBoxUnits[7].m_bIsPoke)
                            {
                                if (Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
                                {
                                    int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
                                    PokeBox.GetInstance.m_PokeBoxUnits[7].showResult(result, false);
                                }
                                m_nShowNumTime++;
                            }
                        }
                        else if (m_nShowCount == 67)
                        {
                            if (!PokeBox.GetInstance.m_PokeBoxUnits[8].m_bIsPoke)
                            {
                                if (Game13Main.GetInstance.m_nMission.Length > m_nShowNumTime)
                                {
                                    int result = Game13Main.GetInstance.m_nMission[m_nShowNumTime];
                                    PokeBox.GetInstance.m_PokeBoxUnits[8].showResult(result, false);
                                }
                                m_nShowNumTime++;
                            }
                        }
                        else if (m_nShowCount == 120)
                        {
                            // The flag and counter are cleared before handing off, so this frame's
                            // events cannot fire again if play is called once more.
                            m_bIsShow = false;
                            m_nShowCount = 0;

                            Game13Main.GetInstance.goNextRun();
                        }
                    }
                }
                else
                {
                    // Winning-line branch, on an eight-frame rhythm. The line is hidden at frame
                    // 30 and then toggled: on at 38, 54, 70, 86 and 102, off at 46, 62, 78 and 94.
                    // That gives five blinks, and the line stays visible until the sequence ends
                    // at frame 150.
                    if (m_nShowCount == 30)
                    {
                        // The markers are raised before the first hide, so each later checkLineOn
                        // shows them already in the raised position.
                        setWinNumberPos();
                        checkLineOff();
                    }
                    else if (m_nShowCount == 38)
                    {
                        checkLineOn();
                    }
                    else if (m_nShowCount == 46)
                    {
                        checkLineOff();
                    }
                    else if (m_nShowCount == 54)
                    {
                        checkLineOn();
                    }
                    else if (m_nShowCount == 62)
                    {
                        checkLineOff();
                    }
                    else if (m_nShowCount == 70)
                    {
                        checkLineOn();
                    }
                    else if (m_nShowCount == 78)
                    {
                        checkLineOff();
                    }
                    else if (m_nShowCount == 86)
                    {
                        checkLineOn();
                    }
                    else if (m_nShowCount == 94)
                    {
                        checkLineOff();
                    }
                    else if (m_nShowCount == 102)
                    {
                        checkLineOn();
                    }
                    else if (m_nShowCount == 150)
                    {
                        m_bIsShow = false;
                        m_nShowCount = 0;

                        Game13Main.GetInstance.goNextRun();
                    }
                }
            }
        }

        /////////////////////////////////////Method////////////////////////////////////////
        public void setGift()
        {
            // Each slot i takes its type from m_nGiftType[i], so that array needs at least seven
            // entries. A type above 100 means a card named by the prefix plus (type - 100): 105
            // gives "z5". Any other type means money worth m_nTotalBet * type: a bet of 20 with
            // type 3 shows "60". Each branch shows the chosen face and hides the other.
            int giftType;
            for (int i = 0; i < m_Gift.Length; i++)
            {
                giftType = Game13Main.GetInstance.m_nGiftType[i];
                if (giftType > 100)
                {
                    m_Gift[i].m_bIsCard = true;
                    m_Gift[i].m_goMoney.SetActive(false);
                    m_Gift[i].m_goCard.SetActive(true);
                    m_Gift[i].m_sprCard.spriteName = m_sCardName + (giftType - 100);
                }
                else
                {
                    m_Gift[i].m_bIsCard = false;
                    m_Gift[i].m_goCard.SetActive(false);
                    m_Gift[i].m_goMoney.SetActive(true);
                    m_Gift[i].m_txtMoney.text = (Game13Main.GetInstance.m_nTotalBet * giftType).ToString();
                }
            }
        }

        /// <summary>
        /// Only raises the flag. The counter continues from its current value, which is 0 after
        /// reset or after a finished sequence.
        /// </summary>
        public void play()
        {
            m_bIsShow = true;
        }

        /// <summary>
        /// Line to marker mapping: 0 lights 6,7,8; 1 lights 3,4,5; 2 lights 0,1,2; 3 lights the
        /// diagonal 0,4,8; 4, 5 and 6 light the columns 0,3,6 / 1,4,7 / 2,5,8. Any other m_nLine
        /// value changes nothing.
        /// </summary>
        public void setWinNumberPos()
        {
            switch(Game13Main.GetInstance.m_nLine)
            { 
                case 0:
                    m_LightNumbers[6].setPos();
                    m_LightNumbers[7].setPos();
                    m_LightNumbers[8].setPos();
                    break;
                case 1:
                    m_LightNumbers[3].setPos();
                    m_LightNumbers[4].setPos();
                    m_LightNumbers[5].setPos();
                    break;
                case 2:
                    m_LightNumbers[0].setPos();
                    m_LightNumbers[1].setPos();
                    m_LightNumbers[2].setPos();
                    break;
                case 4:
                    m_LightNumbers[0].setPos();
                    m_LightNumbers[3].setPos();
                    m_LightNumbers[6].setPos();
                    break;
                case 5:
                    m_LightNumbers[1].setPos();
                    m_LightNumbers[4].setPos();
                    m_LightNumbers[7].setPos();
                    break;
                case 6:
                    m_LightNumbers[2].setPos();
                    m_LightNumbers[5].setPos();
                    m_LightNumbers[8].setPos();
                    break;
                case 3:
                    m_LightNumbers[0].setPos();
                    m_LightNumbers[4].setPos();
                    m_LightNumbers[8].setPos();
                    break;
            }
        }

        /// <summary>
        /// Shows the gift slot whose index equals the line number, plus that line's three markers,
        /// using the same mapping as setWinNumberPos. Only the face that m_bIsCard selected is
        /// turned on.
        /// </summary>
        public void checkLineOn()
        {
            switch(Game13Main.GetInstance.m_nLine)
            { 
                case 0:
                    if (m_Gift[0].m_bIsCard) {
                        m_Gift[0].m_goCard.SetActive(true);
                    }else{
                        m_Gift[0].m_goMoney.SetActive(true);
                    }
                    m_LightNumbers[6].m_go.SetActive(true);
                    m_LightNumbers[7].m_go.SetActive(true);
                    m_LightNumbers[8].m_go.SetActive(true);
                    break;
                case 1:
                    if (m_Gift[1].m_bIsCard) {
                        m_Gift[1].m_goCard.SetActive(true);
                    }else{
                        m_Gift[1].m_goMoney.SetActive(true);
                    }
                    m_LightNumbers[3].m_go.SetActive(true);
                    m_LightNumbers[4].m_go.SetActive(true);
                    m_LightNumbers[5].m_go.SetActive(true);
                    break;
                case 2:
                    if (m_Gift[2].m_bIsCard) {
                        m_Gift[2].m_goCard.SetActive(true);
                    }else{
                        m_Gift[2].m_goMoney.SetActive(true);
                    }
                    m_LightNumbers[0].m_go.SetActive(true);
                    m_LightNumbers[1].m_go.SetActive(true);
                    m_LightNumbers[2].m_go.SetActive(true);
                    break;
                case 4:
                    if (m_Gift[4].m_bIsCard){
                        m_Gift[4].m_goCard.SetActive(true);
                    }else{
                        m_Gift[4].m_goMoney.SetActive(true);
                    }
                    m_LightNumbers[0].m_go.SetActive(true);
                    m_LightNumbers[3].m_go.SetActive(true);
                    m_LightNumbers[6].m_go.SetActive(true);
                    break;
                case 5:
                    if (m_Gift[5].m_bIsCard) {
                        m_Gift[5].m_goCard.SetActive(true);
                    }else{
                        m_Gift[5].m_goMoney.SetActive(true);
                    }
                    m_LightNumbers[1].m_go.SetActive(true);
                    m_LightNumbers[4].m_go.SetActive(true);
                    m_LightNumbers[7].m_go.SetActive(true);
                    break;
                case 6:
                    if (m_Gift[6].m_bIsCard) {
                        m_Gift[6].m_goCard.SetActive(true);
                    }else{
                        m_Gift[6].m_goMoney.SetActive(true);
                    }
                    m_LightNumbers[2].m_go.SetActive(true);
                    m_LightNumbers[5].m_go.SetActive(true);
                    m_LightNumbers[8].m_go.SetActive(true);
                    break;
                case 3:
                    if (m_Gift[3].m_bIsCard) {
                        m_Gift[3].m_goCard.SetActive(true);
                    }else{
                        m_Gift[3].m_goMoney.SetActive(true);
                    }
                    m_LightNumbers[0].m_go.SetActive(true);
                    m_LightNumbers[4].m_go.SetActive(true);
                    m_LightNumbers[8].m_go.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Mirror of checkLineOn: hides the same slot face and the same three markers. All other
        /// slots and markers are left as they are.
        /// </summary>
        public void checkLineOff()
        {
            switch(Game13Main.GetInstance.m_nLine)
            { 
                case 0:
                    if (m_Gift[0].m_bIsCard) {
                        m_Gift[0].m_goCard.SetActive(false);
                    }else{
                        m_Gift[0].m_goMoney.SetActive(false);
                    }
                    m_LightNumbers[6].m_go.SetActive(false);
                    m_LightNumbers[7].m_go.SetActive(false);
                    m_LightNumbers[8].m_go.SetActive(false);
                    break;
                case 1:
                    if (m_Gift[1].m_bIsCard) {
                        m_Gift[1].m_goCard.SetActive(false);
                    }else{
                        m_Gift[1].m_goMoney.SetActive(false);
                    }
                    m_LightNumbers[3].m_go.SetActive(false);
                    m_LightNumbers[4].m_go.SetActive(false);
                    m_LightNumbers[5].m_go.SetActive(false);
                    break;
                case 2:
                    if (m_Gift[2].m_bIsCard) {
                        m_Gift[2].m_goCard.SetActive(false);
                    }else{
                        m_Gift[2].m_goMoney.SetActive(false);
                    }
                    m_LightNumbers[0].m_go.SetActive(false);
                    m_LightNumbers[1].m_go.SetActive(false);
                    m_LightNumbers[2].m_go.SetActive(false);
                    break;
                case 4:
                    if (m_Gift[4].m_bIsCard){
                        m_Gift[4].m_goCard.SetActive(false);
                    }else{
                        m_Gift[4].m_goMoney.SetActive(false);
                    }
                    m_LightNumbers[0].m_go.SetActive(false);
                    m_LightNumbers[3].m_go.SetActive(false);
                    m_LightNumbers[6].m_go.SetActive(false);
                    break;
                case 5:
                    if (m_Gift[5].m_bIsCard) {
                        m_Gift[5].m_goCard.SetActive(false);
                    }else{
                        m_Gift[5].m_goMoney.SetActive(false);
                    }
                    m_LightNumbers[1].m_go.SetActive(false);
                    m_LightNumbers[4].m_go.SetActive(false);
                    m_LightNumbers[7].m_go.SetActive(false);
                    break;
                case 6:
                    if (m_Gift[6].m_bIsCard) {
                        m_Gift[6].m_goCard.SetActive(false);
                    }else{
                        m_Gift[6].m_goMoney.SetActive(false);
                    }
                    m_LightNumbers[2].m_go.SetActive(false);
                    m_LightNumbers[5].m_go.SetActive(false);
                    m_LightNumbers[8].m_go.SetActive(false);
                    break;
                case 3:
                    if (m_Gift[3].m_bIsCard) {
                        m_Gift[3].m_goCard.SetActive(false);
                    }else{
                        m_Gift[3].m_goMoney.SetActive(false);
                    }
                    m_LightNumbers[0].m_go.SetActive(false);
                    m_LightNumbers[4].m_go.SetActive(false);
                    m_LightNumbers[8].m_go.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// num is 1-based, so 5 lights m_LightNumbers[4], and values outside 1-9 are out of range.
        /// The light sound plays before the marker appears.
        /// </summary>
        public void lightenNumber(int num)
        {
            SoundPlayer.PlaySound(Game13Sound.GetInstance.GetSound(Game13Sound.SOUND_TYPE.LIGHT), false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
            m_LightNumbers[num - 1].m_go.SetActive(true);
        }

        /// <summary>
        /// Stops any running sequence. It also restores the mission index to 3, so the next no-win
        /// reveal again starts after the three player picks. Both faces of every slot are hidden,
        /// and each marker is lowered and hidden.
        /// </summary>
        public void reset()
        {
            m_bIsShow = false;
            m_nShowCount = 0;
            m_nShowNumTime = 3;

            for (int i = 0; i < m_Gift.Length; i++)
            {
                m_Gift[i].m_goCard.SetActive(false);
                m_Gift[i].m_goMoney.SetActive(false);
            }

            for (int i = 0; i < m_LightNumbers.Length; i++)
            {
                m_LightNumbers[i].reset();
            }
        }

        /// <summary>
        /// Clearing the static cache makes the next GetInstance search the scene again instead of
        /// returning the destroyed component.
        /// </summary>
        void OnDestroy()
        {
            m_Instance = null;
        }
    };
};

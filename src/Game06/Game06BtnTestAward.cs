/*
 * Provides a test panel for Game06 that feeds hand-made round data to Game06Center. Awake locates
 * the game center and the seven card animators. Each hand button then steps through a shared
 * two-stage sequence: first it sends a short three-entry code, then a full 22-entry code with all
 * seven cards and the win amounts, and a third press resets the table. With IsDefault off the
 * codes come from the Inspector fields; with it on, each button supplies its own fixed codes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Game06{
    public class Game06BtnTestAward : MonoBehaviour
    {
        /// <summary>
        /// Area and card values are sent to Game06Center as these strings unchanged; Card01 and
        /// Card03 also form the first-step code.
        /// </summary>
        public string BetArea = "1";
        public string Card01 = "103";
        public string Card02 = "121";
        public string Card03 = "132";
        public string Card04 = "51";
        public string Card05 = "82";
        public string Card06 = "01";
        public string Card07 = "10";

        public bool IsDefault;
        /// <summary>
        /// These amounts are split into base-256 digits, most significant first, when the full code
        /// is built.
        /// </summary>
        public int TotalBet = 200;
        public int NormalWinMoney = 600;
        public int NormalWinAward = 7;
        public int BonusWinAward = 0;
        public int BonusWinMoney = 0;
        public int FinalWinMoney = 0;

        /// <summary>
        /// Step counter shared by every hand button: 0 before the first press, 1 after the short
        /// code is sent, 2 after the full code; Reset returns it to 0.
        /// </summary>
        private int Betcount = 0;
        private string[] MissionCode;
        private Game06Center gameCenter;
        /// <summary>
        /// Filled in Awake from the children named Card1 through Card7 of the Cards object; Reset
        /// calls CardReset on each.
        /// </summary>
        private Game06MyAnim[] cards = new Game06MyAnim[7];
        /// <summary>
        /// Not looked up in Awake, so it must be assigned in the Inspector before Reset runs.
        /// </summary>
        public Game06CheckCard CheckCard;
        /// <summary>
        /// Passed to GuiButtonUsing: false with the short code and true with the full code. It must
        /// be true before a third press resets.
        /// </summary>
        private bool isDeal = false;

        void Awake()
        {
            // Both lookups use fixed scene paths, so the Game06/GameRoot hierarchy must exist and
            // be active when this component wakes.
            gameCenter = GameObject.Find("Game06/GameRoot").GetComponent<Game06Center>();
            GameObject obj = GameObject.Find("Game06/GameRoot/GamePanel/Cards");
            for (int i = 0; i < 7; i++)
            {
                // Child names have no zero padding, unlike the Card01 to Card07 fields.
                cards[i] = obj.transform.FindChild(string.Format("Card{0}", (i + 1))).GetComponent<Game06MyAnim>();
            }
        }

        public void OnButtonClick(GameObject obj)
        {
            // The Inspector code is built from Betcount before the button switch increments it.
            // Step 0 yields the three-entry code sent by the first press, and step 1 yields the
            // full code sent by the second. At step 2 MissionCode is left as it was.
            if (!IsDefault)
            {
                switch (Betcount)
                { 
                    case 0:
                        MissionCode = new string[] { BetArea, Card01, Card03 };
                        break;
                    case 1:
                        // Layout is area, seven cards, TotalBet in two entries, NormalWinMoney in
                        // three, the two award values, BonusWinMoney in three and FinalWinMoney in
                        // four, 22 entries in all. For example, the default TotalBet 200 becomes 0
                        // and 200, and NormalWinMoney 600 becomes 0, 2 and 88. TotalBet has no
                        // modulo on its high part, so a value of 65536 or more gives a first entry
                        // above 255.
                        MissionCode = new string[] {
                            BetArea,
                            Card01, Card02, Card03, Card04, Card05, Card06, Card07,
                            (TotalBet/256).ToString(),(TotalBet%256).ToString(),
                            (NormalWinMoney/65536).ToString(),(NormalWinMoney/256%256).ToString(),(NormalWinMoney%256).ToString(),
                            NormalWinAward.ToString(),BonusWinAward.ToString(),
                            (BonusWinMoney/65536).ToString(),(BonusWinMoney/256%256).ToString(),(BonusWinMoney%256).ToString(),
                            (FinalWinMoney /16777216).ToString(),(FinalWinMoney /65536%256).ToString(),(FinalWinMoney /256%256).ToString(),(FinalWinMoney %256).ToString()
                        };
                        break;
                }
            }
            
            // Only the button's GameObject name selects the branch, and every hand case follows
            // the same pattern. Because Betcount is shared, with IsDefault on a second press on a
            // different hand button sends that button's full code after the first button's short
            // code.
            switch (obj.name)
            {
                // In each hand case the fixed short code repeats the area and the first and third
                // card entries of that case's full code. This matches how the Inspector version
                // takes Card01 and Card03.
                case "Btn_SevenFour":
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;
                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "73", "71" };
                        }
                        // GuiButtonUsing receives the already incremented step, so it sees 1 here
                        // and 2 with the full code.
                        gameCenter.GuiButtonUsing(MissionCode,Betcount,isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;
                        if (IsDefault)
                        {
                            // Every fixed full code in this class uses the same TotalBet pair, 3
                            // and 32, and the same last four entries, 0, 21, 112 and 212.
                            MissionCode = new string[] { "1", "73", "72", "71", "70", "82", "82", "41", "3", "32", "0", "156", "64", "4", "41", "18", "79", "128", "0", "21", "112", "212" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                        Betcount = 2;
                    }
                    else
                    {
                        // A third press resets only after the full code was sent; any other hand
                        // button pressed at this step also resets.
                        if (isDeal)
                        {
                            if (Betcount == 2)
                            {
                                this.Reset();
                            }
                        }
                    }
                    break;

                case "Btn_RoyalFlush":
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;
                        if (IsDefault)
                        {
                            // Same short code as Btn_Flush.
                            MissionCode = new string[] { "1", "113", "123" };
                        }

                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;
                        if (IsDefault)
                        {
                           MissionCode = new string[] { "1", "113", "103", "123", "93", "133", "13", "03", "3", "32", "6", "26", "128", "1", "1", "15", "222", "128", "0", "21", "112", "212" };
                        }

                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else
                    {
                        if (isDeal)
                        {
                            if (Betcount == 2)
                            {
                                this.Reset();
                            }
                        }
                    }
                    break;
                case "Btn_FiveofKind":
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;
                        if (IsDefault)
                        {
                            // Btn_FiveofKind, Btn_PosFour, Btn_NegFour, Btn_FullHouse and
                            // Btn_TwoPair all send this same short code and differ only in their
                            // full codes.
                            MissionCode = new string[] { "1", "113", "112" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "113", "110", "112", "01", "03", "52", "63", "3", "32", "2", "113", "0", "2", "2", "3", "169", "128", "0", "21", "112", "212" };

                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else
                    {
                        if (isDeal)
                        {
                            if (Betcount == 2)
                            {
                                this.Reset();
                            }
                        }
                    }
                    break;
                case "Btn_StraightFlush":
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;
                        if (IsDefault)
                        {
                            // Same short code as Btn_Straight.
                            MissionCode = new string[] { "1", "131", "121" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "131", "01", "121", "101", "11", "62", "82", "3", "32", "1", "119", "0", "3", "3", "3", "13", "64", "0", "21", "112", "212" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else
                    {
                        if (isDeal)
                        {
                            if (Betcount == 2)
                            {
                                this.Reset();
                            }
                        }
                    }
                    break;
                case "Btn_PosFour":
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;
                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "113", "112" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        if (IsDefault)
                        {
                            // Shares its first four entries with Btn_NegFour's full code and
                            // differs from the fifth entry on.
                            MissionCode = new string[] { "1", "113", "111", "112", "110", "121", "122", "53", "3", "32", "0", "156", "64", "4", "42", "1", "212", "192", "0", "21", "112", "212" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else
                    {
                        if (isDeal)
                        {
                            if (Betcount == 2)
                            {
                                this.Reset();
                            }
                        }
                    }
                    break;
                case "Btn_NegFour":
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;
                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "113", "112" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "113", "111", "112", "52", "60", "02", "13", "3", "32", "0", "156", "64", "4", "43", "0", "156", "64", "0", "21", "112", "212" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else
                    {
                        if (isDeal)
                        {
                            if (Betcount == 2)
                            {
                                this.Reset();
                            }
                        }
                    }
                    break;
                case "Btn_FullHouse":
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;
                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "113", "112" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        if (IsDefault)
                        {
                            // From this case on, the fixed full codes set BonusWinAward and all
                            // three BonusWinMoney entries to 0, unlike the cases above.
                            MissionCode = new string[] { "1", "113", "110", "112", "93", "92", "52", "61", "3", "32", "0", "21", "224", "5", "0", "0", "0", "0", "0", "21", "112", "212" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else
                    {
                        if (isDeal)
                        {
                            if (Betcount == 2)
                            {
                                this.Reset();
                            }
                        }
                    }
                    break;
                case "Btn_Flush":
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;
                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "113", "123" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "113", "53", "123", "93", "131", "12", "03", "3", "32", "0", "15", "160", "6", "0", "0", "0", "0", "0", "21", "112", "212" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else
                    {
                        if (isDeal)
                        {
                            if (Betcount == 2)
                            {
                                this.Reset();
                            }
                        }
                    }
                    break;
                case "Btn_Straight":
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;
                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "131", "121" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "131", "52", "121", "102", "112", "30", "90", "3", "32", "0", "9", "96", "7", "0", "0", "0", "0", "0", "21", "112", "212" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else
                    {
                        if (isDeal)
                        {
                            if (Betcount == 2)
                            {
                                this.Reset();
                            }
                        }
                    }
                    break;
                case "Btn_ThreeofKind":
                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;
                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "113", "62" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "113", "110", "62", "90", "102", "13", "03", "3", "32", "0", "6", "64", "8", "0", "0", "0", "0", "0", "21", "112", "212" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else
                    {
                        if (isDeal)
                        {
                            if (Betcount == 2)
                            {
                                this.Reset();
                            }
                        }
                    }
                    break;
                case "Btn_TwoPair":

                    if (Betcount == 0)
                    {
                        Betcount = 1;
                        isDeal = false;
                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "113", "112" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else if (Betcount == 1)
                    {
                        Betcount = 2;
                        isDeal = true;

                        if (IsDefault)
                        {
                            MissionCode = new string[] { "1", "113", "52", "112", "53", "61", "81", "102", "3", "32", "0", "3", "32", "9", "0", "0", "0", "0", "0", "21", "112", "212" };
                        }
                        gameCenter.GuiButtonUsing(MissionCode, Betcount, isDeal);
                    }
                    else
                    {
                        if (isDeal)
                        {
                            if (Betcount == 2)
                            {
                                this.Reset();
                            }
                        }
                    }
                    break;

                // Resets at any step, without the isDeal check the hand buttons apply.
                case "Btn_Restart":
                    this.Reset();
                    break;

                // Unknown names do nothing here, although with IsDefault off MissionCode was still
                // rebuilt above.
                default:
                    break;
            }
        }

        private void Reset()
        {
            // Returning to 0 makes the next hand press send a short code again.
            Betcount = 0;
            // MissionCode is left as a one-entry array rather than null until the next press
            // rebuilds it.
            MissionCode = new string[] { string.Empty };
            CheckCard.Reset();
            for (int i = 0; i < 7; i++)
            {
                cards[i].CardReset();
            }
            // The game center's restart handling runs only after the card check and all seven
            // cards are reset.
            gameCenter.GuiBtnRestart();
        }
    }
}

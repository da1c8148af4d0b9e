/*
 * Keeps hand-set byte arrays that other code reads through the getters, and lets a tester reshape
 * them from on-screen arrow buttons before play begins. Awake fills the record array, applies
 * preset 6 and shows its labels. SetState is called with the clicked button object: Left_ and
 * Right_ buttons step a selector value with wrap-around, and Setting_ buttons write the selected
 * values into the arrays. The State_ presets rebuild every message array from fixed bytes, and
 * SetBankerStopCards derives the banker's extra stop cards from iBankerCount and iBankerSum.
 * Pressing Space or the Setting_GameStart button swaps the start panel for the game panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


namespace Game31
{
    /// <summary>
    /// Awake writes to most of the label fields and to both panel objects, so those must be
    /// assigned in the Inspector or Awake fails partway through and later setup is skipped.
    /// </summary>
    public class Game31TestModData : MonoBehaviour
    {
        /// <summary>
        /// Each UILabel below is paired with the int after it. The int holds the selection and the
        /// label only shows it, and SetState changes the int first and then rewrites the label.
        /// uState_Decription has no int twin; it shows the text of the currently selected preset.
        /// </summary>
        public UILabel uState_Decription;
        public UILabel uDefaultState;
        private int iDefaultState;
        public UILabel uGetOneNum;
        private int iGetOneNum;
        public UILabel uGetOneStyle;
        private int iGetOneStyle;
        public UILabel uBankerSum;
        private int iBankerSum;
        public UILabel uBankerCount;
        private int iBankerCount;
        public UILabel uDoubleNum;
        private int iDoubleNum;
        public UILabel uDoubleStyle;
        private int iDoubleStyle;
        public UILabel uPairOneNum;
        private int iPairOneNum;
        public UILabel uPairOneStyle;
        private int iPairOneStyle;

        /// <summary>
        /// Set in Awake, so when more than one instance exists, the last one to wake replaces the
        /// earlier value.
        /// </summary>
        public static Game31TestModData m_Instance = null;

        /// <summary>
        /// Only one of these panels is active at a time. Awake shows GameStart, and Space or
        /// Setting_GameStart flips to GameCenter. Nothing in this class switches back.
        /// </summary>
        public GameObject GameCenter;
        public GameObject GameStart;

        /// <summary>
        /// Loop counter for SetBankerStopCards. It is reset to 1 at the start of every call, so no
        /// value carries over between calls.
        /// </summary>
        private int setValue;

        private static Dictionary<string, int> lt;

        // 預留記錄紀錄
        private byte[] ToRefreshRecordGame_ary = new byte[31];

        // json 顯示遊戲初始畫面
        private byte[] FirstStartGame_ary = new byte[10];

        // Json 顯示 下注雙倍
        private byte[] DoubleGame_ary = new byte[7];

        /// <summary>
        /// 加牌1
        /// </summary>
        private byte[] GetNewOneGame_ary = new byte[3];

        /// <summary>
        /// Presets write indices 0 to 8 only, so index 9 keeps its default of 0.
        /// </summary>
        private byte[] ToSeparateGame_ary = new byte[10];

        /// <summary>
        /// Index 2 receives the card picked with the Pair selectors when Setting_PairGetCard is
        /// pressed, until the next preset overwrites it.
        /// </summary>
        private byte[] ToPairForGetNewCardGame_ary = new byte[7];

        // to_stop+需動態改變大小
        private byte[] ToStopCardGame_ary = new byte[14];

        /// <summary>
        /// 5 to_insurance
        /// </summary>
        private byte[] ToInsuranceCardGame_ary = new byte[5];

        /// <summary>
        /// Order matters here. SetRecordInit and State_6 fill the arrays first, and then the preset
        /// selector and its description are set to 6, so the data, the selector and its text all
        /// start on the same preset. iBankerSum and iBankerCount come from State_6 (18 and 6), but
        /// their labels are not written here.
        /// </summary>
        void Awake()
        {
            // GetComponent of this class's own type returns this component as long as it is the
            // only one of its type on the GameObject.
            m_Instance = this.GetComponent<Game31TestModData>();

            SetRecordInit();

            State_6();
            
            // This only sets which preset Setting_GameState will apply later; it does not apply a
            // preset by itself.
            iDefaultState = 6;
            uDefaultState.text = "6";
            uState_Decription.text = "6、首三張莊家J，玩家5、5，莊家共6張18點。";

            // Each card selector starts at number 1, style 0, which encodes to card code 1. The
            // arrays keep their preset bytes until the matching Setting_ button is pressed.
            iGetOneNum = 1;
            iGetOneStyle = 0;
            uGetOneNum.text = "1";
            uGetOneStyle.text = "黑桃";

            iDoubleNum = 1;
            iDoubleStyle = 0;
            uDoubleNum.text = "1";
            uDoubleStyle.text = "黑桃";

            iPairOneNum = 1;
            iPairOneStyle = 0;
            uPairOneNum.text = "1";
            uPairOneStyle.text = "黑桃";

            GameStart.SetActive(true);
            GameCenter.SetActive(false);
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Checked every frame, with the same effect as the Setting_GameStart button. Holding
            // or repeating the key leaves the same state.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                GameCenter.SetActive(true);
                GameStart.SetActive(false);
            }
        }

        /// <summary>
        /// Returns the array object itself, not a copy, so a caller holding it sees later in-place
        /// edits from presets and settings.
        /// </summary>
        public byte[] GetRecord()
        {
            return ToRefreshRecordGame_ary;
        }

        public byte[] GetFirstStartGame()
        {
            return FirstStartGame_ary;
        }

        public byte[] GetDoubleGame()
        {
            return DoubleGame_ary;
        }

        /// <summary>
        /// Index 2 carries the drawn card; the presets and Setting_GetnewCard both write it.
        /// </summary>
        public byte[] GetNewOneGame()
        {
            return GetNewOneGame_ary;
        }

        public byte[] ToSeparateGame()
        {
            return ToSeparateGame_ary;
        }

        public byte[] ToPairForGetNewCardGame()
        {
            return ToPairForGetNewCardGame_ary;
        }

        /// <summary>
        /// ToStopCardGame_ary is replaced by a new array in every preset except the initial field
        /// value, and also in Setting_BankerCard. A reference taken earlier keeps the old length
        /// and cards, so callers should fetch it again after settings change.
        /// </summary>
        public byte[] ToStopCardGame(int BankerFirstCardNum)
        {
            
            return ToStopCardGame_ary;
        }

        public byte[] ToInsuranceCardGame()
        {
            return ToInsuranceCardGame_ary;
        }

        /// <summary>
        /// Dispatches on the clicked object's name, and a name matching no case does nothing. Left_
        /// and Right_ cases step a selector and wrap at its ends: preset 1–6, card number 1–13,
        /// style 0–3, banker sum 17–22 and banker count 2–8. Setting_ cases copy the current
        /// selections into the arrays. Setting_GameState rebuilds every array from a preset, so it
        /// must be pressed before the card and banker settings, or it overwrites them.
        /// </summary>
        public void SetState(GameObject obj)
        {
            switch (obj.name)
            {
                case "Left_State":
                    // From 1, Left gives 0, which wraps to 6; the Right case below wraps 7 back to
                    // 1.
                    iDefaultState--;
                    if (iDefaultState < 1)
                    {
                        iDefaultState = 6;
                    }
                    uDefaultState.text = iDefaultState.ToString();
                    // This chain covers every value the wrap allows. Its texts repeat the ones in
                    // Right_State and Awake, so a change to a preset description must be made in
                    // all three places.
                    if (iDefaultState == 1)
                    {
                        uState_Decription.text = "1、首三張莊家10，玩家6、7，莊家共8張21點。";
                    }
                    else if (iDefaultState == 2)
                    {
                        uState_Decription.text = "2、首三張莊家10，玩家7、7，莊家共8張18點。";
                    }
                    else if (iDefaultState == 3)
                    {
                        uState_Decription.text = "3、首三張莊家A，玩家7、7，莊家共2張BJ。";
                    }
                    else if (iDefaultState == 4)
                    {
                        uState_Decription.text = "4、首三張莊家A，玩家A、12，莊家共2張BJ點。";
                    }
                    else if (iDefaultState == 5)
                    {
                        uState_Decription.text = "5、首三張莊家10，玩家A、12，莊家共5張19點。";
                    }
                    else if (iDefaultState == 6)
                    {
                        uState_Decription.text = "6、首三張莊家J，玩家5、5，莊家共6張18點。";
                    }
                    break;

                case "Right_State":
                    iDefaultState++;
                    if (iDefaultState > 6)
                    {
                        iDefaultState = 1;
                    }
                    uDefaultState.text = iDefaultState.ToString();
                    if (iDefaultState == 1)
                    {
                        uState_Decription.text = "1、首三張莊家10，玩家6、7，莊家共8張21點。";
                    }
                    else if (iDefaultState == 2)
                    {
                        uState_Decription.text = "2、首三張莊家10，玩家7、7，莊家共8張18點。";
                    }
                    else if (iDefaultState == 3)
                    {
                        uState_Decription.text = "3、首三張莊家A，玩家7、7，莊家共2張BJ。";
                    }
                    else if (iDefaultState == 4)
                    {
                        uState_Decription.text = "4、首三張莊家A，玩家A、12，莊家共2張BJ點。";
                    }
                    else if (iDefaultState == 5)
                    {
                        uState_Decription.text = "5、首三張莊家10，玩家A、12，莊家共5張19點。";
                    }
                    else if (iDefaultState == 6)
                    {
                        uState_Decription.text = "6、首三張莊家J，玩家5、5，莊家共6張18點。";
                    }
                    break;

                case "Left_GetNewNum":
                    // Card number runs from 1 to 13, so stepping down from 1 lands on 13.
                    iGetOneNum--;
                    if (iGetOneNum < 1)
                    {
                        iGetOneNum = 13;
                    }
                    uGetOneNum.text = iGetOneNum.ToString();
                    break;

                case "Right_GetNewNum":
                    iGetOneNum++;
                    if (iGetOneNum > 13)
                    {
                        iGetOneNum = 1;
                    }
                    uGetOneNum.text = iGetOneNum.ToString();
                    break;

                case "Left_GetNewStyle":
                    iGetOneStyle--;
                    if (iGetOneStyle < 0)
                    {
                        iGetOneStyle = 3;
                    }
                    // The style index maps to one of four suit names. Index order 0–3 must match
                    // the + style term in the card-code formula used by the Setting_ cases.
                    switch(iGetOneStyle){
                        case 0:
                            uGetOneStyle.text = "黑桃";
                            break;
                        case 1:
                            uGetOneStyle.text = "紅心";
                            break;
                        case 2:
                            uGetOneStyle.text = "方塊";
                            break;
                        case 3:
                            uGetOneStyle.text = "梅花";
                            break;
                    }
                    break;

                case "Right_GetNewStyle":
                    iGetOneStyle++;
                    if (iGetOneStyle > 3)
                    {
                        iGetOneStyle = 0;
                    }
                    switch(iGetOneStyle){
                        case 0:
                            uGetOneStyle.text = "黑桃";
                            break;
                        case 1:
                            uGetOneStyle.text = "紅心";
                            break;
                        case 2:
                            uGetOneStyle.text = "方塊";
                            break;
                        case 3:
                            uGetOneStyle.text = "梅花";
                            break;
                    }
                    break;

                case "Left_BankerSum":
                    iBankerSum--;
                    // Banker sum ranges from 17 to 22, so stepping down from 17 wraps to 22.
                    // Presets change iBankerSum without updating this label, so a step starts from
                    // the preset's value even if the label still shows an older one.
                    if (iBankerSum < 17)
                    {
                        iBankerSum = 22;
                    }
                    uBankerSum.text = iBankerSum.ToString();
                    break;

                case "Right_BankerSum":
                    iBankerSum++;
                    if (iBankerSum > 22)
                    {
                        iBankerSum = 17;
                    }
                    uBankerSum.text = iBankerSum.ToString();
                    break;

                case "Left_BankerCount":
                    iBankerCount--;
                    // Banker count ranges from 2 to 8. Setting_BankerCard sizes the stop-card
                    // array as 6 + count, so this gives arrays of 8 to 14 bytes.
                    if (iBankerCount < 2)
                    {
                        iBankerCount = 8;
                    }
                    uBankerCount.text = iBankerCount.ToString();
                    break;

                case "Right_BankerCount":
                    iBankerCount++;
                    if (iBankerCount > 8)
                    {
                        iBankerCount = 2;
                    }
                    uBankerCount.text = iBankerCount.ToString();
                    break;

                case "Left_DoubleNum":
                    iDoubleNum--;
                    if (iDoubleNum < 1)
                    {
                        iDoubleNum = 13;
                    }
                    uDoubleNum.text = iDoubleNum.ToString();
                    break;
                
                case "Right_DoubleNum":
                    iDoubleNum++;
                    if (iDoubleNum > 13)
                    {
                        iDoubleNum = 1;
                    }
                    uDoubleNum.text = iDoubleNum.ToString();
                    break;
                
                case "Left_DoubleStyle":
                    iDoubleStyle--;
                    if (iDoubleStyle < 0)
                    {
                        iDoubleStyle = 3;
                    }
                    switch(iDoubleStyle){
                        case 0:
                            uDoubleStyle.text = "黑桃";
                            break;
                        case 1:
                            uDoubleStyle.text = "紅心";
                            break;
                        case 2:
                            uDoubleStyle.text = "方塊";
                            break;
                        case 3:
                            uDoubleStyle.text = "梅花";
                            break;
                    }
                    break;
                
                case "Right_DoubleStyle":
                    iDoubleStyle++;
                    if (iDoubleStyle > 3)
                    {
                        iDoubleStyle = 0;
                    }
                    switch(iDoubleStyle){
                        case 0:
                            uDoubleStyle.text = "黑桃";
                            break;
                        case 1:
                            uDoubleStyle.text = "紅心";
                            break;
                        case 2:
                            uDoubleStyle.text = "方塊";
                            break;
                        case 3:
                            uDoubleStyle.text = "梅花";
                            break;
                    }
                    break;

                case "Left_PairNum":
                    iPairOneNum--;
                    if (iPairOneNum < 1)
                    {
                        iPairOneNum = 13;
                    }
                    uPairOneNum.text = iPairOneNum.ToString();
                    break;
                
                case "Right_PairNum":
                    iPairOneNum++;
                    if (iPairOneNum > 13)
                    {
                        iPairOneNum = 1;
                    }
                    uPairOneNum.text = iPairOneNum.ToString();
                    break;
                
                case "Left_PairStyle":
                    iPairOneStyle--;
                    if (iPairOneStyle < 0)
                    {
                        iPairOneStyle = 3;
                    }
                    switch(iPairOneStyle){
                        case 0:
                            uPairOneStyle.text = "黑桃";
                            break;
                        case 1:
                            uPairOneStyle.text = "紅心";
                            break;
                        case 2:
                            uPairOneStyle.text = "方塊";
                            break;
                        case 3:
                            uPairOneStyle.text = "梅花";
                            break;
                    }
                    break;
                
                case "Right_PairStyle":
                    iPairOneStyle++;
                    if (iPairOneStyle > 3)
                    {
                        iPairOneStyle = 0;
                    }
                    switch(iPairOneStyle){
                        case 0:
                            uPairOneStyle.text = "黑桃";
                            break;
                        case 1:
                            uPairOneStyle.text = "紅心";
                            break;
                        case 2:
                            uPairOneStyle.text = "方塊";
                            break;
                        case 3:
                            uPairOneStyle.text = "梅花";
                            break;
                    }
                    break;
                    // 設定遊戲設定
                case "Setting_GameState":
                    // Applies the preset the selector shows. It overwrites iBankerCount and
                    // iBankerSum, and it rewrites the card byte at index 2 that earlier Setting_
                    // buttons placed.
                    if (iDefaultState == 1)
                    {
                        State_1();
                    }
                    else if (iDefaultState == 2)
                    {
                        State_2();
                    }
                    else if (iDefaultState == 3)
                    {
                        State_3();
                    }
                    else if (iDefaultState == 4)
                    {
                        State_4();
                    }
                    else if (iDefaultState == 5)
                    {
                        State_5();
                    }
                    else if (iDefaultState == 6)
                    {
                        State_6();
                    }
                    break;

                    // 設定抽牌加牌
                case "Setting_GetnewCard":

                    // Card code = (number − 1) × 4 + 1 + style, which gives 1 to 52. For example,
                    // number 1 style 0 gives 1, number 2 style 1 gives 6, and number 13 style 3
                    // gives 52. Only index 2 changes; the other bytes stay as the last preset left
                    // them.
                    GetNewOneGame_ary[2] = (byte)(((iGetOneNum - 1) * 4) + 1 + iGetOneStyle);
                    break;

                    // 設定莊家牌數
                case "Setting_BankerCard":

                    // Keeps the current array so its header (indices 0–5) and first stop card
                    // (index 6) can be carried over. The preset sets that first card, and none of
                    // the selectors changes it.
                    byte[] prevStopCard_ary = ToStopCardGame_ary;
                    // Length 6 + iBankerCount holds the six header bytes, the first stop card and
                    // count − 1 computed cards; for example, count 5 gives 11 bytes.
                    ToStopCardGame_ary = new byte[6 + iBankerCount];
                    // Copying 7 bytes fits both arrays: the smallest new length is 6 + 2 = 8, and
                    // every preset builds at least 8 bytes.
                    System.Array.Copy(prevStopCard_ary, ToStopCardGame_ary, 7);

                    // Must run after the resize, because it writes up to index 5 + iBankerCount,
                    // the last slot of the new array.
                    SetBankerStopCards();
                    break;

                    // 設定下注加倍牌
                case "Setting_DoubleGetCard":

                    // Same card-code formula as Setting_GetnewCard, using the Double selectors.
                    DoubleGame_ary[2] = (byte)(((iDoubleNum - 1) * 4) + 1 + iDoubleStyle);
                    break;

                    // 設定下注對子牌
                case "Setting_PairGetCard":

                    // Same card-code formula, using the Pair selectors.
                    ToPairForGetNewCardGame_ary[2] = (byte)(((iPairOneNum - 1) * 4) + 1 + iPairOneStyle);
                    break;

                    // 設定開始畫面
                case "Setting_GameStart":
                    GameCenter.SetActive(true);
                    GameStart.SetActive(false);
                    break;
            }

        }

        // the banker's stop cards after the first one: iBankerCount cards that sum to iBankerSum
        private void SetBankerStopCards()
        {
            // The 10 subtracted is the part of the total not produced here. The ranks written
            // below add up to iBankerSum − 10 when number 1 counts as 1, except in the two-card
            // case with sum 21, where a single code 1 carries the whole 11.
            int stopcard_18 = iBankerSum - 10;
            setValue = 1;
            // Runs for setValue 1 to iBankerCount − 1 and writes indices 7 to 5 + iBankerCount.
            // The caller must already have sized the array to 6 + iBankerCount and set index 6.
            while (setValue < iBankerCount)
            {
                // True only when iBankerCount is 2, where the single computed card carries the
                // whole remainder. For example, sum 18 leaves 8, which is written as (8 − 1) × 4 +
                // 1 = 29; sum 21 leaves 11, which is written as code 1 instead.
                if ((iBankerCount - setValue) == 1 && setValue == 1)
                {
                    if (stopcard_18 == 11)
                    {
                        ToStopCardGame_ary[6 + setValue] = (byte)1;
                    }
                    else
                    {
                        ToStopCardGame_ary[6 + setValue] = (byte)((stopcard_18 - 1) * 4 + 1);
                    }
                }
                else if ((iBankerCount - setValue) != 1 && setValue < iBankerCount)
                {
                    ToStopCardGame_ary[6 + setValue] = (byte)1;
                }
                else if ((iBankerCount - setValue) == 1 && setValue != 1)
                {
                    ToStopCardGame_ary[6 + setValue] = (byte)((stopcard_18 - setValue + 1 - 1) * 4 + 1);
                }
                setValue += 1;
            }
        }

        /// <summary>
        /// Each preset changes FirstStartGame_ary at indices 1–3 and copies index 3 into
        /// ToStopCardGame_ary[6]. Its DoubleGame_ary, ToInsuranceCardGame_ary and
        /// ToSeparateGame_ary bytes are the same in all six presets. Here count 8 and sum 21 leave
        /// a remainder of 11, so six cards get code 1 and the last gets (11 − 7) × 4 + 1 = 17,
        /// number 5.
        /// </summary>
        private void State_1()
        {
            FirstStartGame_ary[0] = 31;
            FirstStartGame_ary[1] = 21;
            FirstStartGame_ary[2] = 25;
            FirstStartGame_ary[3] = 37;
            FirstStartGame_ary[4] = 1;
            FirstStartGame_ary[5] = 1;
            FirstStartGame_ary[6] = 0;
            FirstStartGame_ary[7] = 118;
            FirstStartGame_ary[8] = 114;
            FirstStartGame_ary[9] = 148;

            iBankerCount = 8;
            iBankerSum = 21;

            // Replaced rather than edited, because its length depends on the banker count: 6 + 8 =
            // 14.
            ToStopCardGame_ary = new byte[14];
            ToStopCardGame_ary[0] = 39;
            ToStopCardGame_ary[1] = 57;
            ToStopCardGame_ary[2] = 0;
            ToStopCardGame_ary[3] = 75;
            ToStopCardGame_ary[4] = 42;
            ToStopCardGame_ary[5] = 131;
            ToStopCardGame_ary[6] = 37;

            // Runs after the header, index 6, iBankerCount and iBankerSum are set, because it
            // reads all of them.
            SetBankerStopCards();

            GetNewOneGame_ary[0] = 33;
            GetNewOneGame_ary[1] = 1;
            GetNewOneGame_ary[2] = 2;

            DoubleGame_ary[0] = 24;
            DoubleGame_ary[1] = 1;
            DoubleGame_ary[2] = 2;
            DoubleGame_ary[3] = 0;
            DoubleGame_ary[4] = 75;
            DoubleGame_ary[5] = 42;
            DoubleGame_ary[6] = 131;

            ToPairForGetNewCardGame_ary[0] = 35;
            ToPairForGetNewCardGame_ary[1] = 1;
            ToPairForGetNewCardGame_ary[2] = 2;
            ToPairForGetNewCardGame_ary[3] = 0;
            ToPairForGetNewCardGame_ary[4] = 75;
            ToPairForGetNewCardGame_ary[5] = 42;
            ToPairForGetNewCardGame_ary[6] = 131;

            ToInsuranceCardGame_ary[0] = 40;
            ToInsuranceCardGame_ary[1] = 0;
            ToInsuranceCardGame_ary[2] = 75;
            ToInsuranceCardGame_ary[3] = 42;
            ToInsuranceCardGame_ary[4] = 131;

            ToSeparateGame_ary[0] = 34;
            ToSeparateGame_ary[1] = 1;
            ToSeparateGame_ary[2] = 2;
            ToSeparateGame_ary[3] = 3;
            ToSeparateGame_ary[4] = 1;
            ToSeparateGame_ary[5] = 0;
            ToSeparateGame_ary[6] = 75;
            ToSeparateGame_ary[7] = 42;
            ToSeparateGame_ary[8] = 131;
        }

        /// <summary>
        /// Same layout as State_1 with different player cards. Here sum 18 leaves a remainder of 8
        /// over seven computed cards: six get code 1, and the last gets (8 − 7) × 4 + 1 = 5, number
        /// 2, so 6 + 2 = 8.
        /// </summary>
        private void State_2()
        {
            FirstStartGame_ary[0] = 31;
            FirstStartGame_ary[1] = 25;
            FirstStartGame_ary[2] = 26;
            FirstStartGame_ary[3] = 37;
            FirstStartGame_ary[4] = 1;
            FirstStartGame_ary[5] = 1;
            FirstStartGame_ary[6] = 0;
            FirstStartGame_ary[7] = 118;
            FirstStartGame_ary[8] = 114;
            FirstStartGame_ary[9] = 148;

            iBankerCount = 8;
            iBankerSum = 18;

            ToStopCardGame_ary = new byte[14];
            ToStopCardGame_ary[0] = 39;
            ToStopCardGame_ary[1] = 57;
            ToStopCardGame_ary[2] = 0;
            ToStopCardGame_ary[3] = 75;
            ToStopCardGame_ary[4] = 42;
            ToStopCardGame_ary[5] = 131;
            ToStopCardGame_ary[6] = 37;
 
            SetBankerStopCards();

            GetNewOneGame_ary[0] = 33;
            GetNewOneGame_ary[1] = 1;
            // This preset alone puts a different card at index 2 here and in
            // ToPairForGetNewCardGame_ary.
            GetNewOneGame_ary[2] = 27;

            DoubleGame_ary[0] = 24;
            DoubleGame_ary[1] = 1;
            DoubleGame_ary[2] = 2;
            DoubleGame_ary[3] = 0;
            DoubleGame_ary[4] = 75;
            DoubleGame_ary[5] = 42;
            DoubleGame_ary[6] = 131;

            ToPairForGetNewCardGame_ary[0] = 35;
            ToPairForGetNewCardGame_ary[1] = 1;
            ToPairForGetNewCardGame_ary[2] = 28;
            ToPairForGetNewCardGame_ary[3] = 0;
            ToPairForGetNewCardGame_ary[4] = 75;
            ToPairForGetNewCardGame_ary[5] = 42;
            ToPairForGetNewCardGame_ary[6] = 131;

            ToInsuranceCardGame_ary[0] = 40;
            ToInsuranceCardGame_ary[1] = 0;
            ToInsuranceCardGame_ary[2] = 75;
            ToInsuranceCardGame_ary[3] = 42;
            ToInsuranceCardGame_ary[4] = 131;

            ToSeparateGame_ary[0] = 34;
            ToSeparateGame_ary[1] = 1;
            ToSeparateGame_ary[2] = 2;
            ToSeparateGame_ary[3] = 3;
            ToSeparateGame_ary[4] = 1;
            ToSeparateGame_ary[5] = 0;
            ToSeparateGame_ary[6] = 75;
            ToSeparateGame_ary[7] = 42;
            ToSeparateGame_ary[8] = 131;
        }

        /// <summary>
        /// Two-card banker. The stop array is exactly 8 bytes, and index 7 is written directly
        /// instead of by SetBankerStopCards, so the remainder rule plays no part in this preset.
        /// </summary>
        private void State_3()
        {
            FirstStartGame_ary[0] = 31;
            FirstStartGame_ary[1] = 25;
            FirstStartGame_ary[2] = 26;
            FirstStartGame_ary[3] = 2;
            FirstStartGame_ary[4] = 1;
            FirstStartGame_ary[5] = 1;
            FirstStartGame_ary[6] = 0;
            FirstStartGame_ary[7] = 118;
            FirstStartGame_ary[8] = 114;
            FirstStartGame_ary[9] = 148;

            iBankerCount = 2;
            iBankerSum = 21;

            // Length 6 + 2 matches what Setting_BankerCard would build for count 2.
            ToStopCardGame_ary = new byte[8];
            ToStopCardGame_ary[0] = 39;
            ToStopCardGame_ary[1] = 57;
            ToStopCardGame_ary[2] = 0;
            ToStopCardGame_ary[3] = 75;
            ToStopCardGame_ary[4] = 42;
            ToStopCardGame_ary[5] = 131;
            ToStopCardGame_ary[6] = 2;
            ToStopCardGame_ary[7] = 49;

            GetNewOneGame_ary[0] = 33;
            GetNewOneGame_ary[1] = 1;
            GetNewOneGame_ary[2] = 2;

            DoubleGame_ary[0] = 24;
            DoubleGame_ary[1] = 1;
            DoubleGame_ary[2] = 2;
            DoubleGame_ary[3] = 0;
            DoubleGame_ary[4] = 75;
            DoubleGame_ary[5] = 42;
            DoubleGame_ary[6] = 131;

            ToPairForGetNewCardGame_ary[0] = 35;
            ToPairForGetNewCardGame_ary[1] = 1;
            ToPairForGetNewCardGame_ary[2] = 2;
            ToPairForGetNewCardGame_ary[3] = 0;
            ToPairForGetNewCardGame_ary[4] = 75;
            ToPairForGetNewCardGame_ary[5] = 42;
            ToPairForGetNewCardGame_ary[6] = 131;

            ToInsuranceCardGame_ary[0] = 40;
            ToInsuranceCardGame_ary[1] = 0;
            ToInsuranceCardGame_ary[2] = 75;
            ToInsuranceCardGame_ary[3] = 42;
            ToInsuranceCardGame_ary[4] = 131;

            ToSeparateGame_ary[0] = 34;
            ToSeparateGame_ary[1] = 1;
            ToSeparateGame_ary[2] = 2;
            ToSeparateGame_ary[3] = 3;
            ToSeparateGame_ary[4] = 1;
            ToSeparateGame_ary[5] = 0;
            ToSeparateGame_ary[6] = 75;
            ToSeparateGame_ary[7] = 42;
            ToSeparateGame_ary[8] = 131;
        }

        /// <summary>
        /// Matches State_3 except for FirstStartGame_ary indices 1 and 2.
        /// </summary>
        private void State_4()
        {
            FirstStartGame_ary[0] = 31;
            FirstStartGame_ary[1] = 2;
            FirstStartGame_ary[2] = 49;
            FirstStartGame_ary[3] = 2;
            FirstStartGame_ary[4] = 1;
            FirstStartGame_ary[5] = 1;
            FirstStartGame_ary[6] = 0;
            FirstStartGame_ary[7] = 118;
            FirstStartGame_ary[8] = 114;
            FirstStartGame_ary[9] = 148;

            iBankerCount = 2;
            iBankerSum = 21;

            ToStopCardGame_ary = new byte[8];
            ToStopCardGame_ary[0] = 39;
            ToStopCardGame_ary[1] = 57;
            ToStopCardGame_ary[2] = 0;
            ToStopCardGame_ary[3] = 75;
            ToStopCardGame_ary[4] = 42;
            ToStopCardGame_ary[5] = 131;
            ToStopCardGame_ary[6] = 2;
            ToStopCardGame_ary[7] = 49;

            GetNewOneGame_ary[0] = 33;
            GetNewOneGame_ary[1] = 1;
            GetNewOneGame_ary[2] = 2;

            DoubleGame_ary[0] = 24;
            DoubleGame_ary[1] = 1;
            DoubleGame_ary[2] = 2;
            DoubleGame_ary[3] = 0;
            DoubleGame_ary[4] = 75;
            DoubleGame_ary[5] = 42;
            DoubleGame_ary[6] = 131;

            ToPairForGetNewCardGame_ary[0] = 35;
            ToPairForGetNewCardGame_ary[1] = 1;
            ToPairForGetNewCardGame_ary[2] = 2;
            ToPairForGetNewCardGame_ary[3] = 0;
            ToPairForGetNewCardGame_ary[4] = 75;
            ToPairForGetNewCardGame_ary[5] = 42;
            ToPairForGetNewCardGame_ary[6] = 131;

            ToInsuranceCardGame_ary[0] = 40;
            ToInsuranceCardGame_ary[1] = 0;
            ToInsuranceCardGame_ary[2] = 75;
            ToInsuranceCardGame_ary[3] = 42;
            ToInsuranceCardGame_ary[4] = 131;

            ToSeparateGame_ary[0] = 34;
            ToSeparateGame_ary[1] = 1;
            ToSeparateGame_ary[2] = 2;
            ToSeparateGame_ary[3] = 3;
            ToSeparateGame_ary[4] = 1;
            ToSeparateGame_ary[5] = 0;
            ToSeparateGame_ary[6] = 75;
            ToSeparateGame_ary[7] = 42;
            ToSeparateGame_ary[8] = 131;
        }

        /// <summary>
        /// Count 5 and sum 19 leave a remainder of 9. Three cards get code 1, and the last, at
        /// setValue 4, gets (9 − 4) × 4 + 1 = 21, number 6, so 3 + 6 = 9.
        /// </summary>
        private void State_5()
        {
            FirstStartGame_ary[0] = 31;
            FirstStartGame_ary[1] = 2;
            FirstStartGame_ary[2] = 49;
            FirstStartGame_ary[3] = 44;
            FirstStartGame_ary[4] = 1;
            FirstStartGame_ary[5] = 1;
            FirstStartGame_ary[6] = 0;
            FirstStartGame_ary[7] = 118;
            FirstStartGame_ary[8] = 114;
            FirstStartGame_ary[9] = 148;

            iBankerCount = 5;
            iBankerSum = 19;

            // 6 + 5 = 11 bytes, so SetBankerStopCards fills indices 7 to 10.
            ToStopCardGame_ary = new byte[11];
            ToStopCardGame_ary[0] = 39;
            ToStopCardGame_ary[1] = 57;
            ToStopCardGame_ary[2] = 0;
            ToStopCardGame_ary[3] = 75;
            ToStopCardGame_ary[4] = 42;
            ToStopCardGame_ary[5] = 131;
            ToStopCardGame_ary[6] = 44;

            SetBankerStopCards();

            GetNewOneGame_ary[0] = 33;
            GetNewOneGame_ary[1] = 1;
            GetNewOneGame_ary[2] = 2;

            DoubleGame_ary[0] = 24;
            DoubleGame_ary[1] = 1;
            DoubleGame_ary[2] = 2;
            DoubleGame_ary[3] = 0;
            DoubleGame_ary[4] = 75;
            DoubleGame_ary[5] = 42;
            DoubleGame_ary[6] = 131;

            ToPairForGetNewCardGame_ary[0] = 35;
            ToPairForGetNewCardGame_ary[1] = 1;
            ToPairForGetNewCardGame_ary[2] = 2;
            ToPairForGetNewCardGame_ary[3] = 0;
            ToPairForGetNewCardGame_ary[4] = 75;
            ToPairForGetNewCardGame_ary[5] = 42;
            ToPairForGetNewCardGame_ary[6] = 131;

            ToInsuranceCardGame_ary[0] = 40;
            ToInsuranceCardGame_ary[1] = 0;
            ToInsuranceCardGame_ary[2] = 75;
            ToInsuranceCardGame_ary[3] = 42;
            ToInsuranceCardGame_ary[4] = 131;

            ToSeparateGame_ary[0] = 34;
            ToSeparateGame_ary[1] = 1;
            ToSeparateGame_ary[2] = 2;
            ToSeparateGame_ary[3] = 3;
            ToSeparateGame_ary[4] = 1;
            ToSeparateGame_ary[5] = 0;
            ToSeparateGame_ary[6] = 75;
            ToSeparateGame_ary[7] = 42;
            ToSeparateGame_ary[8] = 131;
        }

        /// <summary>
        /// The preset Awake applies at startup. Count 6 and sum 18 give a 12-byte stop array whose
        /// computed cards are traced in SetBankerStopCards.
        /// </summary>
        private void State_6()
        {
            FirstStartGame_ary[0] = 31;
            FirstStartGame_ary[1] = 17;
            FirstStartGame_ary[2] = 18;
            FirstStartGame_ary[3] = 44;
            FirstStartGame_ary[4] = 1;
            FirstStartGame_ary[5] = 1;
            FirstStartGame_ary[6] = 0;
            FirstStartGame_ary[7] = 118;
            FirstStartGame_ary[8] = 114;
            FirstStartGame_ary[9] = 148;

            iBankerCount = 6;
            iBankerSum = 18;

            ToStopCardGame_ary = new byte[12];
            ToStopCardGame_ary[0] = 39;
            ToStopCardGame_ary[1] = 57;
            ToStopCardGame_ary[2] = 0;
            ToStopCardGame_ary[3] = 75;
            ToStopCardGame_ary[4] = 42;
            ToStopCardGame_ary[5] = 131;
            ToStopCardGame_ary[6] = 44;

            SetBankerStopCards();

            GetNewOneGame_ary[0] = 33;
            GetNewOneGame_ary[1] = 1;
            GetNewOneGame_ary[2] = 2;

            DoubleGame_ary[0] = 24;
            DoubleGame_ary[1] = 1;
            DoubleGame_ary[2] = 2;
            DoubleGame_ary[3] = 0;
            DoubleGame_ary[4] = 75;
            DoubleGame_ary[5] = 42;
            DoubleGame_ary[6] = 131;

            ToPairForGetNewCardGame_ary[0] = 35;
            ToPairForGetNewCardGame_ary[1] = 1;
            ToPairForGetNewCardGame_ary[2] = 2;
            ToPairForGetNewCardGame_ary[3] = 0;
            ToPairForGetNewCardGame_ary[4] = 75;
            ToPairForGetNewCardGame_ary[5] = 42;
            ToPairForGetNewCardGame_ary[6] = 131;

            ToInsuranceCardGame_ary[0] = 40;
            ToInsuranceCardGame_ary[1] = 0;
            ToInsuranceCardGame_ary[2] = 75;
            ToInsuranceCardGame_ary[3] = 42;
            ToInsuranceCardGame_ary[4] = 131;

            ToSeparateGame_ary[0] = 34;
            ToSeparateGame_ary[1] = 1;
            ToSeparateGame_ary[2] = 2;
            ToSeparateGame_ary[3] = 3;
            ToSeparateGame_ary[4] = 1;
            ToSeparateGame_ary[5] = 0;
            ToSeparateGame_ary[6] = 75;
            ToSeparateGame_ary[7] = 42;
            ToSeparateGame_ary[8] = 131;
        }

        /// <summary>
        /// Called once from Awake and fills all 31 bytes of the record array. Nothing else in this
        /// class writes to that array afterwards, so only callers holding it through GetRecord can
        /// change its contents.
        /// </summary>
        private void SetRecordInit()
        {
            ToRefreshRecordGame_ary[0] = 11;
            ToRefreshRecordGame_ary[1] = 0;
            ToRefreshRecordGame_ary[2] = 1;
            ToRefreshRecordGame_ary[3] = 0;
            ToRefreshRecordGame_ary[4] = 17;
            ToRefreshRecordGame_ary[5] = 37;
            ToRefreshRecordGame_ary[6] = 146;
            ToRefreshRecordGame_ary[7] = 0;
            ToRefreshRecordGame_ary[8] = 8;
            ToRefreshRecordGame_ary[9] = 106;
            ToRefreshRecordGame_ary[10] = 104;
            ToRefreshRecordGame_ary[11] = 87;
            ToRefreshRecordGame_ary[12] = 89;
            ToRefreshRecordGame_ary[13] = 49;
            ToRefreshRecordGame_ary[14] = 50;
            ToRefreshRecordGame_ary[15] = 52;
            ToRefreshRecordGame_ary[16] = 49;
            ToRefreshRecordGame_ary[17] = 89;
            ToRefreshRecordGame_ary[18] = 81;
            ToRefreshRecordGame_ary[19] = 21;
            ToRefreshRecordGame_ary[20] = 49;
            ToRefreshRecordGame_ary[21] = 57;
            ToRefreshRecordGame_ary[22] = 84;
            ToRefreshRecordGame_ary[23] = 53;
            ToRefreshRecordGame_ary[24] = 49;
            ToRefreshRecordGame_ary[25] = 23;
            ToRefreshRecordGame_ary[26] = 52;
            ToRefreshRecordGame_ary[27] = 149;
            ToRefreshRecordGame_ary[28] = 52;
            ToRefreshRecordGame_ary[29] = 20;
            ToRefreshRecordGame_ary[30] = 53;
        }
    }
}

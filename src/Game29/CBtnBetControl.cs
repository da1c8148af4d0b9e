/*
 * Drives a row of bet buttons: one per side plus a both-sides button. A press or click picks a
 * side and a bet unit, and each accepted bet goes through addBetNumber. That method checks the
 * combined cap, the level-based caps and the player's money before adding one unit. The two labels
 * in textLabel hold the left and right amounts and are parsed back as the bet state, while m_iTime
 * counts units per side. A spin marks the round for rebet so the next bet starts from zero, and
 * _bPlaying blocks all betting while a game runs.
 */
using UnityEngine;
using Utility;

namespace Game29
{
    public class CBtnBetControl : MonoBehaviour
    {
        /// <summary>
        /// Amount added per accepted bet: 100 for one side and 200 for both sides, set by ResetBet.
        /// </summary>
        [HideInInspector]
        private int m_iBetUnit = 100;
        /// <summary>
        /// Unit count that, multiplied by m_iBetUnit, gives the limited-mode cap in
        /// CheckUnlimitBet; it is 20 for one side and 10 for both.
        /// </summary>
        [HideInInspector]
        private int m_iMaxBet = 20;
        /// <summary>
        /// Combined cap for both labels: 5000 in unlimited mode, otherwise m_iMaxBet * m_iBetUnit,
        /// which is 2000 for either kind of button.
        /// </summary>
        [HideInInspector]
        private int m_iMaxBet_Unlimit = 5000;
        /// <summary>
        /// Multiplier on the per-level cap; with the default of 1, a level 5 player can put 5 × 100
        /// = 500 on one side.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private int m_iLevelBet = 1;
        /// <summary>
        /// Index of the label for the chosen single side: 0 for btnLight and 1 for btnDark; btnBoth
        /// leaves it unchanged.
        /// </summary>
        private int m_iNo = 0;

        // 按鈕
        public UIButton m_Lightbtn, m_Centertbtn, m_Darkbtn, m_btnPlay;
        /// <summary>
        /// Element 0 shows the left (btnLight) amount and element 1 the right (btnDark) amount;
        /// their text must stay an integer, because the bet logic parses it back with int.Parse.
        /// </summary>
        public UILabel[] textLabel;

        private bool m_bLight, m_bCenter;     // 一側下注or全下
        private bool m_bPlaying = false;      // 遊戲是否開始, true 以後無法再下注, false 以後才可進行下注
        private bool m_bClick = false;        // 點擊按鈕

        private float m_fPressTime = 0;       // 按壓按鈕的起始時間
        private float m_fActionTime = 0;      // 下一次執行的時間
        [HideInInspector]
        public bool m_bPress = false;         // 按鈕是否有被按壓
        /// <summary>
        /// Raised by setReBet after a spin; the next addBetNumber clears both labels, the counts
        /// and the manager total before it adds anything.
        /// </summary>
        [HideInInspector]
        public bool m_bReBet = false;
        private int m_iBothBetMoney = 0;

        /// <summary>
        /// Repeat interval chosen on each tick: 0.1 s for the first 2 s of auto-repeat, then 0.05
        /// s.
        /// </summary>
        private float iCheckTime;
        /// <summary>
        /// Working total for the bet being added, loaded from MainGame.getTotlaBet at the start of
        /// addBetNumber.
        /// </summary>
        private int iTotalBet;
        /// <summary>
        /// Units counted per side: element 0 is left and element 2 is right; element 1 counts
        /// both-sides presses, each of which also adds one to elements 0 and 2.
        /// </summary>
        private int[] m_iTime = new int[3] { 0, 0, 0 };
        // Use this for initialization
        void Start()
        {
            // Each bet button gets both handlers: a press starts or ends hold-to-repeat, and a
            // click adds one bet.
            UIEventListener.Get(m_Lightbtn.gameObject).onPress = onBtnPress;
            UIEventListener.Get(m_Lightbtn.gameObject).onClick = onBtnClick;
            UIEventListener.Get(m_Centertbtn.gameObject).onPress = onBtnPress;
            UIEventListener.Get(m_Centertbtn.gameObject).onClick = onBtnClick;
            UIEventListener.Get(m_Darkbtn.gameObject).onPress = onBtnPress;
            UIEventListener.Get(m_Darkbtn.gameObject).onClick = onBtnClick;
            UIEventListener.Get(m_btnPlay.gameObject).onClick = onBtnSpinClick;

            m_iTime[0] = 0;
            m_iTime[1] = 0;
            m_iTime[2] = 0;
        }

        /// <summary>
        /// 主程式每次呼叫, 處理按壓按鈕時的連續下注
        /// </summary>
        public void tick()
        {
            if (m_bPress)                                   // 按壓按鈕
            {
                if (m_bClick)                               // m_fPressTime = 按壓時間
                {
                    // A fresh press waits 0.5 s before repeating, so a short tap yields only the
                    // single bet from onBtnClick.
                    if (Time.time - m_fPressTime < 0.5f)
                        return;
                    else
                    {
                        m_bClick = false;                                   // 設定為多次點功能
                        m_fActionTime = Time.time;                          // 目前時間為下一次執行時間
                    }
                }

                // Online, an open message box ends the hold so that repeated bets cannot pile up
                // behind it.
                if(!GameRoot.instance.m_MainGame.OfflineMode)
                    if (UIMsgBox.IsShow() == true)
                    {
                        m_bPress = false;
                        return;
                    }

                // m_fActionTime marks when repeating began; for example, 1 s into the repeat a bet
                // fires every 0.1 s, and 3 s in it fires every 0.05 s.
                if (Time.time - m_fActionTime < 2)
                    iCheckTime = 0.1f;
                else
                    iCheckTime = 0.05f;

                if (Time.time - m_fPressTime >= iCheckTime)
                {
                    onBtnBetClick();
                    m_fPressTime = Time.time;
                }
            }
        }

        /// <summary>
        /// Ons the bet sc_10_click.
        /// </summary>
        public void onBtnBetClick()
        {
            // Bets are ignored once _bPlaying is true; the cap is refreshed before adding because
            // the unit may have changed with the button.
            if (!m_bPlaying)
            {
                GameRoot.instance.m_GameControlMgr.onBtnBetClick();
                CheckUnlimitBet();
                addBetNumber();
            }
        }

        /// <summary>
        /// 選擇下注的金額
        /// </summary>
        private void addBetNumber()
        {
            if (m_bReBet)
            {
                GameRoot.instance.m_GameControlMgr.totalBetValue = 0;
                m_bReBet = false;
                m_iTime[0] = 0;
                m_iTime[1] = 0;
                m_iTime[2] = 0;
                m_iBothBetMoney = 0;
                textLabel[0].text = "0";
                textLabel[1].text = "0";
            }

            // The stored game total, not the label sum, is the starting point for every cap check
            // below.
            iTotalBet = GameRoot.instance.m_MainGame.getTotlaBet;

            // For a single side the count is rebuilt from that side's label, e.g. "300" gives 3,
            // so the label is the source for that side's count.
            if (!m_bCenter && (m_bLight))
                m_iTime[0] = int.Parse(textLabel[m_iNo].text) / 100;
            else if (!m_bCenter && !m_bLight)
                m_iTime[2] = int.Parse(textLabel[m_iNo].text) / 100;


            // In either mode this trips once left plus right reaches m_iMaxBet_Unlimit; the bet is
            // then refused only if it is a both-sides bet or the chosen side alone has reached
            // that cap.
            if ((GameFramework.isUnlimitBet && (GetLeftLabel() + GetRightLabel() >= m_iMaxBet_Unlimit)) ||
                (!GameFramework.isUnlimitBet && (GetLeftLabel() + GetRightLabel() >= m_iMaxBet_Unlimit)))
            {
                if (m_bCenter ||
                    (m_bLight && GetLeftLabel() >= m_iMaxBet_Unlimit) ||
                    !m_bCenter && !m_bLight && GetRightLabel() >= m_iMaxBet_Unlimit)
                {
                    if (!GameRoot.instance.m_MainGame.OfflineMode)
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(999), null, null, MsgBoxType.MsgBoxType_Ok);

                        // The hold is ended even offline, where no box is shown.
                        m_bPress = false;

                    return;
                }
            }

            // Offline play uses level 999, which puts the level caps below far above the combined
            // cap; a level of 0 is treated as 1.
            int iCurLevel = 1;
            if(GameRoot.instance.m_MainGame.OfflineMode)
                iCurLevel = 999;
            else
                iCurLevel = Lobby.BasicInfo.Level;

            if (iCurLevel == 0)
                iCurLevel = 1;

            // Levels 1 and 2 allow at most 200 per side. The side tested is left when m_bLight is
            // set and right otherwise, which includes a both-sides bet. A both-sides bet is also
            // stopped once the two labels total 200.
            if (iCurLevel <= 2)
            {
                if ((m_bLight && GetLeftLabel() >= 200) ||
                    (!m_bLight && GetRightLabel() >= 200) ||
                    (m_bCenter && GetTotalLabel() >= 200))
                {
                    if (!GameRoot.instance.m_MainGame.OfflineMode)
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + " " + GameRoot.instance.m_MainGame.getTotlaBet, null, null, MsgBoxType.MsgBoxType_Ok);
                    
                    m_bPress = false;

                    return;
                }
            }
            else if ((m_bLight && GetLeftLabel() >= iCurLevel * m_iBetUnit * m_iLevelBet) ||
                     (!m_bLight && GetRightLabel() >= iCurLevel * m_iBetUnit * m_iLevelBet))
            {
                // Reached above level 2 when the tested side has hit level × m_iBetUnit ×
                // m_iLevelBet, e.g. 4 × 100 × 1 = 400.
                if (!GameRoot.instance.m_MainGame.OfflineMode)
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + " " + GameRoot.instance.m_MainGame.getTotlaBet, null, null, MsgBoxType.MsgBoxType_Ok);

                m_bPress = false;

                return;
            }

            if (iCurLevel > 2)
            {
                // Both-sides bets above level 2 are checked against the combined cap first and
                // then against half the level cap, using the total after one more 100.
                if (m_bCenter)
                {
                    if (iTotalBet >= m_iMaxBet_Unlimit)
                    {
                        if (!GameRoot.instance.m_MainGame.OfflineMode)
                            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + " " + GameRoot.instance.m_MainGame.getTotlaBet, null, null, MsgBoxType.MsgBoxType_Ok);

                        m_bPress = false;

                        return;
                    }
                    else if (iTotalBet + 100 >= iCurLevel * m_iBetUnit / 2 * m_iLevelBet)      // 以按下去第二次的金額來計算
                    {
                        if (!GameRoot.instance.m_MainGame.OfflineMode)
                        {
                            // Example: at level 5 with unit 200 the threshold is 5 × 200 / 2 =
                            // 500; a total of 400 passes the check 400 + 100 >= 500, so betting
                            // stops, and since 400 < 500 the message shows 500.
                            if (iTotalBet < iCurLevel * m_iBetUnit / 2)
                            {   //升級前夕, 如果下注差一「局」, 要能提示升下一等(下一等=X.50升X.5)
                                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + " " + (GameRoot.instance.m_MainGame.getTotlaBet + 100), null, null, MsgBoxType.MsgBoxType_Ok);
                            }
                            else
                                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + " " + GameRoot.instance.m_MainGame.getTotlaBet, null, null, MsgBoxType.MsgBoxType_Ok);
                        }
                        m_bPress = false;

                        return;
                    }
                    else if (iTotalBet + 100 >= m_iMaxBet_Unlimit)
                    {
                        // Close to the combined cap the bet is dropped silently, and the hold is
                        // not ended.
                        return;
                    }
                }
                else
                {
                    // A single-side bet that finds the labels at the combined cap or the level cap
                    // takes one unit back from the other side: a right bet lowers the left count
                    // and label, and a left bet lowers the right ones. Both modes run the same
                    // steps.
                    if (GameFramework.isUnlimitBet)
                    {
                        if (!m_bLight && (GetLeftLabel() + GetRightLabel() >= m_iMaxBet_Unlimit) ||
                            !m_bLight && (GetTotalLabel() >= iCurLevel * m_iBetUnit * m_iLevelBet))
                        {
                            m_iTime[0] -= 1;
                            iTotalBet -= 100;
                            textLabel[0].text = (m_iBetUnit * m_iTime[0]).ToString();
                            GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
                        }
                        else if (m_bLight && (GetLeftLabel() + GetRightLabel() >= m_iMaxBet_Unlimit) ||
                            m_bLight && (GetTotalLabel() >= iCurLevel * m_iBetUnit * m_iLevelBet))
                        {
                            m_iTime[2] -= 1;
                            iTotalBet -= 100;
                            textLabel[1].text = (m_iBetUnit * m_iTime[2]).ToString();
                            GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
                        }
                    }
                    else if (!GameFramework.isUnlimitBet)
                    {
                        if (!m_bLight && (GetLeftLabel() + GetRightLabel() >= m_iMaxBet_Unlimit) ||
                            !m_bLight && (GetTotalLabel() >= iCurLevel * m_iBetUnit * m_iLevelBet))
                        {
                            m_iTime[0] -= 1;
                            iTotalBet -= 100;
                            textLabel[0].text = (m_iBetUnit * m_iTime[0]).ToString();
                            GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
                        }
                        else if (m_bLight && (GetLeftLabel() + GetRightLabel() >= m_iMaxBet_Unlimit) ||
                                 m_bLight && (GetTotalLabel() >= iCurLevel * m_iBetUnit * m_iLevelBet))
                        {
                            m_iTime[2] -= 1;
                            iTotalBet -= 100;
                            textLabel[1].text = (m_iBetUnit * m_iTime[2]).ToString();
                            GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
                        }
                    }

                    // If the total is still at the level cap, the chosen side's label is redrawn
                    // from its count, the manager total is updated, and betting stops.
                    if (iTotalBet >= iCurLevel * m_iBetUnit * m_iLevelBet)
                    {
                        if (!m_bCenter && m_bLight)
                            textLabel[0].text = (m_iBetUnit * m_iTime[0]).ToString();
                        else if (!m_bCenter && !m_bLight)
                            textLabel[1].text = (m_iBetUnit * m_iTime[2]).ToString();

                        GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();

                        if (!GameRoot.instance.m_MainGame.OfflineMode)
                            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + " " + GameRoot.instance.m_MainGame.getTotlaBet, null, null, MsgBoxType.MsgBoxType_Ok);

                        m_bPress = false;

                        return;
                    }
                }
            }
            else
            {
                // Levels 1 and 2 repeat the same take-back and stop steps, with a fixed 200 in
                // place of the level cap.
                if (!m_bLight && GetTotalLabel() >= 200)
                {
                    m_iTime[0] -= 1;
                    iTotalBet -= 100;
                    textLabel[0].text = (m_iBetUnit * m_iTime[0]).ToString();
                    GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
                }
                else if (m_bLight && GetTotalLabel() >= 200)
                {
                    m_iTime[2] -= 1;
                    iTotalBet -= 100;
                    textLabel[1].text = (m_iBetUnit * m_iTime[2]).ToString();
                    GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
                }

                if (iTotalBet >= 200)
                {
                    if (!m_bCenter && m_bLight)
                        textLabel[0].text = (m_iBetUnit * m_iTime[0]).ToString();
                    else if (!m_bCenter && !m_bLight)
                        textLabel[1].text = (m_iBetUnit * m_iTime[2]).ToString();

                    GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();

                    if (!GameRoot.instance.m_MainGame.OfflineMode)
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + " " + GameRoot.instance.m_MainGame.getTotlaBet, null, null, MsgBoxType.MsgBoxType_Ok);

                    m_bPress = false;

                    return;
                }
                else if (m_bCenter && iTotalBet + m_iBetUnit > 200)
                {
                    // A both-sides bet that would push the total past 200 is refused; with a total
                    // of 100 and unit 200, 300 > 200 stops it, and the message shows 100 + 100 =
                    // 200.
                    if (!GameRoot.instance.m_MainGame.OfflineMode)
                    {
                        if (GameRoot.instance.m_MainGame.getTotlaBet <= 100)
                        {
                            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + " " + (GameRoot.instance.m_MainGame.getTotlaBet + 100), null, null, MsgBoxType.MsgBoxType_Ok);
                        }
                        else
                            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(82) + " " + GameRoot.instance.m_MainGame.getTotlaBet, null, null, MsgBoxType.MsgBoxType_Ok);
                    }

                    m_bPress = false;

                    return;
                }
            }

            // From here the bet is accepted into the counts; a both-sides press adds one to every
            // element of m_iTime.
            iTotalBet += m_iBetUnit;

            // 計算按下左右or中間的次數
            if (!m_bCenter && m_bLight)
                m_iTime[0]++;
            else if (!m_bCenter && !m_bLight)
                m_iTime[2] += 1;
            else                            // 中間加一次
            {
                m_iTime[1]++;
                m_iTime[0]++;
                m_iTime[2] += 1;
            }

            // Online, the Play button stays enabled only while money covers the new total.
            // Otherwise a message appears, and Play is disabled if even the previous total is
            // unaffordable or this was the first unit. The labels are then left as they were.
            if (!GameRoot.instance.m_MainGame.OfflineMode)
            {
                if (Lobby.BasicInfo.Money >= iTotalBet)
                    GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(true);
                else
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);                    
                    if (Lobby.BasicInfo.Money < (iTotalBet - m_iBetUnit) || iTotalBet == m_iBetUnit)
                        GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(false);
                    m_bPress = false;

                    return;
                }
            }
            else
                GameRoot.instance.m_GameControlMgr.setBtnPlayEnabled(true);

            if (!m_bCenter && m_bLight)
            {
                textLabel[0].text = (m_iBetUnit * m_iTime[0]).ToString();
                GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
            }
            else if (!m_bCenter && !m_bLight)
            {
                textLabel[1].text = (m_iBetUnit * m_iTime[2]).ToString();
                GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
            }
            else
            {
                // A both-sides unit of 200 is split as 100 onto each label, added to the current
                // values rather than rebuilt from the counts.
                setSingelText(textLabel[0], m_iBetUnit / 2);
                setSingelText(textLabel[1], m_iBetUnit / 2);
                m_iBothBetMoney += m_iBetUnit;
                GameRoot.instance.m_GameControlMgr.totalBetValue = GetTotalLabel();
            }

            // The manager ends up with the running iTotalBet, which replaces the label sum set
            // just above.
            GameRoot.instance.m_GameControlMgr.totalBetValue = iTotalBet;
        }

        /// <summary>
        /// Called on both press and release. Either one picks the side and unit and copies bPress
        /// into m_bPress, so a release stops the repeat; only a press records the start time used
        /// by the 0.5 s delay in tick.
        /// </summary>
        private void onBtnPress(GameObject go, bool bPress)
        {
            if (!m_bPlaying)                        // 尚未開始遊戲
            {
                SetBtn(go.name);
                ResetBet();
                m_bPress = bPress;
                if (bPress)
                {
                    m_bClick = true;                // 設定點擊按鈕
                    m_fPressTime = Time.time;       // 設定目前按壓起始時間 
                }
            }
        }

        /// <summary>
        /// A click adds exactly one bet directly, without calling the manager's onBtnBetClick or
        /// CheckUnlimitBet.
        /// </summary>
        public void onBtnClick(GameObject go)
        {
            if(!m_bPlaying)                        // 尚未開始遊戲
            {
                SetBtn(go.name);
                ResetBet();

                if (m_bCenter)
                    addBetNumber();
                else
                    addBetNumber();

            }
        }

        //======================設定左右中間按鈕=================//
        private void SetBtn(string btnName)
        {
            // Button names must match these three strings; any other name leaves the current side
            // unchanged.
            if (btnName == "btnBoth")
            {
                m_bCenter = true;
                m_bLight = false;
            }
            else if (btnName == "btnLight")
            {
                m_bLight = true;
                m_bCenter = false;
                m_iNo = 0;
            }
            else if (btnName == "btnDark")
            {
                m_bLight = false;
                m_bCenter = false;
                m_iNo = 1;
            }
        }

        /// <summary>
        /// 轉輪開始
        /// </summary>
        public void onBtnSpinClick(GameObject go)
        {
            // Spinning only marks the round for rebet; the labels keep their amounts until the
            // next bet clears them.
            setReBet();
        }

        /// <summary>
        /// 設定文字
        /// </summary>
        /// <param name="mLabel"></param>
        /// <param name="bet"></param>
        private void setSingelText(UILabel mLabel, int bet)
        {
            // Adds bet to the label's integer value, e.g. "300" plus 100 shows "400".
            int i = int.Parse(mLabel.text) + bet;
            mLabel.text = i + string.Empty;
        }

        private void ResetBet()
        {
            // Reads m_bCenter, so SetBtn must run first for the unit to match the pressed button.
            if (m_bCenter)
            {
                m_iBetUnit = 200;
                m_iMaxBet = 10;
            }
            else
            {
                m_iBetUnit = 100;
                m_iMaxBet = 20;
            }
        }

        /// <summary>
        /// The labels are the stored amounts, and these getters parse them on each call.
        /// </summary>
        private int GetLeftLabel()
        {
            return int.Parse(textLabel[0].text) ;
        }

        private int GetRightLabel()
        {
            return int.Parse(textLabel[1].text) ;
        }

        private int GetTotalLabel()
        {
            return int.Parse(textLabel[1].text) + int.Parse(textLabel[0].text);
        }

        /// <summary>
        /// Clears the side choice and counts and raises m_bReBet, but leaves the labels and the
        /// manager total for addBetNumber to clear.
        /// </summary>
        public void setReBet()
        {
                m_bCenter = false;
                m_bLight = false;
                m_bClick = false;
                m_bReBet = true;
                m_iTime[0] = 0;
                m_iTime[1] = 0;
                m_iTime[2] = 0;
                m_iBothBetMoney = 0;
        }

        /// <summary>
        /// 重新設定數值.
        /// </summary>
        public void ReSet()
        {
            // Unlike setReBet alone, this also clears the labels and the manager total at once and
            // re-enables betting.
            setReBet();
            textLabel[0].text = "0";
            textLabel[1].text = "0";
            GameRoot.instance.m_GameControlMgr.totalBetValue = 0;

            _bPlaying = false;
        }

        /// <summary>
        /// Write-only switch: true blocks presses, clicks and onBtnBetClick, and ReSet sets it back
        /// to false.
        /// </summary>
        public bool _bPlaying
        {
            set
            {
                m_bPlaying = value;
            }
        }

        public void CheckUnlimitBet()
        {
            if(GameFramework.isUnlimitBet)
            {
                m_iMaxBet_Unlimit = 5000;
            }
            else
            {
                // Limited mode gives 20 × 100 = 2000 for one side and 10 × 200 = 2000 for both
                // sides.
                m_iMaxBet_Unlimit = m_iMaxBet * m_iBetUnit;
            }
        }
    }
}

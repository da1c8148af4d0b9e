/*
 * Shows one player's hand total, normal bet and pair bet on UILabels, and switches each display's
 * GameObject on or off. CardNumShow stores the total and either writes it at once or starts an
 * animation state. In that state Update flips the label between the total and the total plus ten.
 * Each Active overload pair sets, or reads through activeSelf, one display object.
 */
using UnityEngine;


namespace Game31
{
    public class Game31LabelShow : MonoBehaviour
    {

        public GameObject PlayerTotalNum;
        public UILabel CardNumTotal;

        public GameObject PlayerNormalBetMoney;
        public UILabel BetTotal_Normal;

        public GameObject PlayerPairBetMoney;
        public UILabel BetTotal_Pair;

        public enum STATE
        {
            IDLE,
            CardNumAnim,
        }

        /// <summary>
        /// Frame counter for CardNumAnim, reset by CardNumShow and when it reaches 20.
        /// </summary>
        private int TimeCount = 0;
        private STATE m_State = STATE.IDLE;

        private int SaveNumber = 0;

        void Start()
        { }

        // Update is called once per frame
        void Update()
        {
            switch (m_State)
            {
                case STATE.IDLE:
                    break;
                case STATE.CardNumAnim:
                    TimeCount++;
                    // For a total of 7, frames 1 to 9 show "7" and frames 10 to 19 show "17".
                    // Frame 20 resets the counter without writing, so the cycle repeats every 20
                    // frames.
                    if (TimeCount < 10)
                        CardNumTotal.text = SaveNumber.ToString();
                    else if (TimeCount >= 10 && TimeCount < 20)
                        CardNumTotal.text = (SaveNumber + 10).ToString();
                    else if (TimeCount == 20)
                        TimeCount = 0;
                    break;
            }
        }

        public void CardNumShow(int NumTotal, bool isAim)
        {
            SaveNumber = NumTotal;
            // Restarting the count makes a new animation open on the plain total.
            if (TimeCount != 0)
                TimeCount = 0;
            if (!isAim)
            {
                CardNumTotal.text = SaveNumber.ToString();
                // Returning to IDLE stops Update from overwriting the label just written.
                m_State = STATE.IDLE;
            }
            else
            {
                m_State = STATE.CardNumAnim;
            }
        }
        //顯示玩家一般籌碼下注顯示
        public void BetTotalShow_Normal(int BetTotal_N)
        {
            BetTotal_Normal.text = BetTotal_N.ToString();
        }
        //顯示玩家同花籌碼下注顯示
        public void BetTotalShow_Pair(int BetTotal_P)
        {
            BetTotal_Pair.text = BetTotal_P.ToString();
        }
        //閒玩家一般籌碼下注顯示開關
        public void ActiveNormalBetNum(bool isOpen)
        {
            PlayerNormalBetMoney.SetActive(isOpen);
        }

        public bool ActiveNormalBetNum()
        {
            // activeSelf is the object's own flag, so it may be true while a parent keeps it
            // hidden.
            return PlayerNormalBetMoney.activeSelf;
        }

        //閒玩家同花籌碼下注顯示開關
        public void ActivePairBetNum(bool isOpen)
        {
            PlayerPairBetMoney.SetActive(isOpen);
        }

        public bool ActivePairBetNum()
        {
            return PlayerPairBetMoney.activeSelf;
        }

        //玩家手牌顯示開關
        public void ActiveCardNum(bool isOpen)
        {
            PlayerTotalNum.SetActive(isOpen);
        }

        public bool ActiveCardNum()
        {
            return PlayerTotalNum.activeSelf;
        }
    }
}

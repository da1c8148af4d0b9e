/*
 * Drives the visuals of one seat at a card table: the cards dealt to it, its bet and winnings chip
 * stacks for Normal and Pair bets and, on the seat named Player01, insurance bets, plus its
 * bet-zone buttons and its result badge. Initial must run first, because it looks up every child
 * sprite and sibling component by name. Reset and ResetChips then clear the seat between hands.
 * Each Set*Anim method loads a target, a per-frame step and a frame budget, then switches m_State;
 * Update moves the sprites every frame and, when the budget runs out, hides or re-places them and
 * calls back into Game31Center. Bet totals are split into per-denomination chip counts, which the
 * Show* methods stack from the largest denomination up.
 */
namespace Game31
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Only one animation can run at a time. Every Set*Anim method writes the same RunTime,
    /// Speed_Right, Speed_Left and m_State fields, so starting one replaces any animation still in
    /// progress.
    /// </summary>
    public class Game31PlayerState : MonoBehaviour
    {
        /// <summary>
        /// Looked up by absolute scene path in Initial. It receives the completion callbacks:
        /// GroupAnimOver, ChipAnimOver, CardAnimOver_ALL, ClearBetAnimOver, KeepBetAnimOver and
        /// MoveChipAnimOver.
        /// </summary>
        private Game31Center GameCenter;
        private GameObject Player;
        private Game31PlayerCircleBGAnim BetNormalCircle_Anim;           //有入Normal光圈
        private Game31PlayerCircleBGAnim BetPairCircle_Anim;             //有入Pair光圈
        /// <summary>
        /// The isEnabled flag of each button is both the switch set by SetBtnBetZoneActive_* and
        /// the value reported back by SendBtnBetZoneActive_*.
        /// </summary>
        private UIButton btn_BetNormalCircle;                   //可以下注Normal光圈
        private UIButton btn_BetPairCircle;                     //可以下注Pair光圈

        /// <summary>
        /// Moves chips between the seat and elsewhere for clearing, keeping and placing bets. This
        /// class only passes it chip counts, totals and group numbers.
        /// </summary>
        private Game31ChipsAnim ChipsAnimCtrl;                //籌碼移動動畫

        //Normal 籌碼預設值
        private GameObject NormalChip;                          //Normal籌碼
        /// <summary>
        /// Ten slots, filled from index 0 with the largest denomination. The five Normal counts
        /// must sum to 10 or less for the layout loops to stay inside the array.
        /// </summary>
        private UISprite[] NormalChips = new UISprite[10];     //Normal籌碼

        //Normal 獲勝籌碼預設值
        private GameObject N_WinChip;                           //Normal贏籌碼
        /// <summary>
        /// Same ten-slot bottom-up layout as NormalChips, filled by ShowWinBetChips_Normal from the
        /// current counts without recalculating them.
        /// </summary>
        private UISprite[] N_WinChips = new UISprite[10];    //Normal贏籌碼

        //Pair 籌碼預設值
        private GameObject PairChip;                            //Pair籌碼
        /// <summary>
        /// Only five slots, and ShowBetChips_Pair draws only the 1000, 5000 and 10000 counts here,
        /// so those three Pair counts must sum to 5 or less.
        /// </summary>
        private UISprite[] PairChips = new UISprite[5];        //Pair籌碼

        //Pair 獲勝籌碼預設值
        private GameObject P_WinChip;                           //Pair贏籌碼
        /// <summary>
        /// Ten slots. Unlike PairChips, ShowWinBetChips_Pair also draws the 50000 count into this
        /// stack.
        /// </summary>
        private UISprite[] P_WinChips = new UISprite[10];    //Pair贏籌碼

        private Game31LabelShow PlayerState;                  //玩家狀態
        /// <summary>
        /// Public and not looked up in Initial, so StateView and StateView_anim must be assigned on
        /// the component before ShowWinState runs. StateView serves state 1, and the five animation
        /// objects serve states 2 to 6.
        /// </summary>
        public UISprite StateView;                              //玩家狀態
        public GameObject[] StateView_anim = new GameObject[5]; //玩家狀態動畫

        private Game31CardGroupAnim CardGroupAnim;            //玩家牌組
        /// <summary>
        /// Eight card sprites, taken from the children Cards/Card1 to Cards/Card8. WhichCard is a
        /// 1-based index into this array and into Card_Anim.
        /// </summary>
        private UISprite[] PlayerCards = new UISprite[8];       //玩家牌

        /// <summary>
        /// Each ShowBetChips_* call stores its total here before splitting it into counts. The
        /// double, capitulate, keep and clear paths read it back.
        /// </summary>
        private int BetMoney_Normal;                            //玩家下注金額Normal
        private int BetMoney_Pair;                              //玩家下注金額Pair

        /// <summary>
        /// A code from 1 to 4, stored by SetFinalState and read by SetAllChipsAnimStart to choose
        /// how the Normal chips leave the table. Reset sets it back to 0, which selects none.
        /// </summary>
        private int iFinalChipsState;                           //籌碼狀態
        /// <summary>
        /// Number of cards currently laid out. ShowCard increments it, and its parity chooses the
        /// base offset that centres the row.
        /// </summary>
        private int CardTotalCount;                             //牌張數

        /// <summary>
        /// Sub-step used inside STATE.WaitDelayTime. Values 1 and 2 are the two timed steps of the
        /// Pair win reveal, 3 is a short pause before a dealt card flies, and 0 means no pending
        /// step.
        /// </summary>
        private int iGameDelayState;                            //嬌住狀態

        // Normal下注參數
        private int Bet500Count_Normal;                         //500 Normal參數
        /// <summary>
        /// Per-denomination Normal chip counts. They are written by CalculateChips_Normal or the
        /// Add/Set methods and read by the stack layouts and by ChipsAnimCtrl.
        /// </summary>
        private int Bet1000Count_Normal;                        //1000 Normal參數
        private int Bet5000Count_Normal;                        //5000 Normal參數
        private int Bet10000Count_Normal;                       //10000 Normal參數
        private int Bet50000Count_Normal;                       //50000 Normal參數

        // Pair下注參數
        private int Bet1000Count_Pair;                          //1000 Pair參數
        /// <summary>
        /// Pair counts have no 500 tier. The 50000 tier is filled only by CalculateChips_Pair, and
        /// only for totals of 50000 or more.
        /// </summary>
        private int Bet5000Count_Pair;                          //5000 Pair參數
        private int Bet10000Count_Pair;                         //10000 Pair參數
        private int Bet50000Count_Pair;                         //50000 Pair參數

        //Insurrance 籌碼預設值
        private GameObject InsurChip;                           //Insurrance籌碼
        /// <summary>
        /// Seven slots, looked up only on the seat named Player01. On other seats the insurance
        /// arrays keep their null entries.
        /// </summary>
        private UISprite[] InsurChips = new UISprite[7];       //Insurrance籌碼

        //Insurrance 獲勝籌碼預設值
        private GameObject I_WinChip;                           //Insurrance籌碼
        private UISprite[] I_WinChips = new UISprite[9];       //Insurrance籌碼

        //Insurrance下注參數
        private int BetMoney_Insurrance;                        //玩家下注金額Insurrance
        /// <summary>
        /// The insurance counts stop at 10000 and have no 50000 tier, so any part of the stake at
        /// or above 50000 produces no chip.
        /// </summary>
        private int Bet500Count_Insurrance;                     //500 Insurrance參數
        private int Bet1000Count_Insurrance;                    //1000 Insurrance參數
        private int Bet5000Count_Insurrance;                    //5000 Insurrance參數
        private int Bet10000Count_Insurrance;                   //10000 Insurrance參數

        //玩家籌碼狀態設定
        private Game31InsurChipsAnim Player01InsurAnim;       //籌碼動畫特效

        /// <summary>
        /// The current animation. Update dispatches on it every frame, and each finished animation
        /// sets it back to IDLE.
        /// </summary>
        private Game31PlayerState.STATE m_State;
        /// <summary>
        /// Frame budget for the current animation; every Set*Anim method sets it to 10. TimeCount
        /// counts frames against it and is reset to 0 when an animation ends.
        /// </summary>
        private int RunTime;
        private int TimeCount;
        /// <summary>
        /// Per-frame step lengths, computed as distance / RunTime so that the moving object covers
        /// its path in about RunTime frames. Speed_Right drives single-object moves; Speed_Left
        /// drives the second object in two-object moves.
        /// </summary>
        private float Speed_Right;
        private float Speed_Left;
        /// <summary>
        /// Targets used only by SeperateAnim, one for each of the first two cards.
        /// </summary>
        private Vector3 TargetPos_Right = new Vector3(0, 0, 0);
        private Vector3 TargetPos_Left = new Vector3(0, 0, 0);
        /// <summary>
        /// Shared scratch vector. It is the dealt card's target during SendCardAnim, and ShowCard
        /// and the chip-ending branches also reuse it to place sprites. Only its x and y are ever
        /// written, so z stays 0.
        /// </summary>
        private Vector3 SetPosition = new Vector3(0, 0, 0);
        /// <summary>
        /// The SendPoint child, where dealt cards start and where lost chips and recovered cards
        /// go. PlayerPoint is the WinPoint child, where winning and returned chips go.
        /// </summary>
        private Transform BankerPoint;
        private Transform PlayerPoint;

        //SetCardAnim參數
        private int WhichCard;
        /// <summary>
        /// Copies of the last SetSendCardAnim arguments. Update reads them when the card lands, and
        /// CardAnimOver replays them into ShowCard.
        /// </summary>
        private int CardNum;
        private int CardSum;
        private bool HasAce_Player;
        private bool NumShow;
        private bool isDouble;
        private Game31CardAnim[] Card_Anim = new Game31CardAnim[8];
        /// <summary>
        /// Loop counter shared by every loop in the class; each loop reassigns it before starting.
        /// Calling a looping method from inside another loop would disturb the outer count.
        /// </summary>
        private int SetIndex_i = 0;

        /// <summary>
        /// Public and not assigned in Initial, so it must be set on the component. It supplies
        /// getDistance and MoveTowards for every move in the class.
        /// </summary>
        public Distance m_Distance;

        /// <summary>
        /// Each moving state runs for RunTime frames (CardRecoverAnim runs five more) and then
        /// returns to IDLE. Reset only counts frames and never leaves on its own.
        /// </summary>
        public enum STATE
        {
            IDLE,
            SendCardAnim,
            SeperateAnim,
            WaitDelayTime,
            PairChipLoseAnim,
            PairChipWinAnim,
            NormalChipLoseAnim,
            NormalChipOver21Anim,
            NormalChipWinAnim,
            CapitulateChipAnim,
            NormalChipPeaceAnim,
            CardRecoverAnim,
            Reset
        }

        /// <summary>
        /// Runs once per rendered frame, so animation length is measured in frames, not seconds.
        /// With RunTime 10, a move takes about ten frames at any frame rate.
        /// </summary>
        private void Update()
        {
            switch (this.m_State)
            {
                case Game31PlayerState.STATE.IDLE:
                    break;
                // The budget is checked before moving, so the card takes RunTime steps and the
                // open animation starts on the next frame. For a double hand the card number is
                // passed with a "p" prefix and the flag true.
                case Game31PlayerState.STATE.SendCardAnim:
                    if (this.TimeCount >= this.RunTime)
                    {
                        this.TimeCount = 0;
                        this.m_State = Game31PlayerState.STATE.IDLE;
                        if (this.isDouble)
                            this.Card_Anim[this.WhichCard - 1].SetCardOpenAnim("p" + this.CardNum.ToString(), true);
                        else
                            this.Card_Anim[this.WhichCard - 1].SetCardOpenAnim(this.CardNum.ToString(), false);
                        break;
                    }
                    // Steps the dealt card from BankerPoint toward the slot stored in SetPosition
                    // by SetSendCardAnim.
                    this.PlayerCards[this.WhichCard - 1].transform.localPosition = this.m_Distance.MoveTowards(this.PlayerCards[this.WhichCard - 1].transform.localPosition, this.SetPosition, this.Speed_Right);
                    this.TimeCount++;
                    break;
                // Here the counter advances before the check, so with RunTime 10 the two cards
                // move on nine frames before GroupAnimOver is called.
                case Game31PlayerState.STATE.SeperateAnim:
                    this.TimeCount++;
                    if (this.TimeCount >= this.RunTime)
                    {
                        this.TimeCount = 0;
                        this.m_State = Game31PlayerState.STATE.IDLE;
                        this.GameCenter.GroupAnimOver();
                        break;
                    }
                    // Card 2 slides right toward TargetPos_Right and card 1 slides left toward
                    // TargetPos_Left, each at the step computed for its own distance.
                    this.PlayerCards[1].transform.localPosition = this.m_Distance.MoveTowards(this.PlayerCards[1].transform.localPosition, this.TargetPos_Right, this.Speed_Right);
                    this.PlayerCards[0].transform.localPosition = this.m_Distance.MoveTowards(this.PlayerCards[0].transform.localPosition, this.TargetPos_Left, this.Speed_Left);
                    break;
                // The checks use ==, so each step fires once when the counter reaches its count,
                // and the counter is reset to 0 for the next step.
                case Game31PlayerState.STATE.WaitDelayTime:
                    this.TimeCount++;
                    // Step 1: after 10 frames, hide the Pair bet label, show the Pair winnings
                    // stack, and move on to step 2.
                    if (this.iGameDelayState == 1)
                    {
                        if (this.TimeCount == 10)
                        {
                            this.iGameDelayState = 2;
                            this.TimeCount = 0;
                            this.PlayerState.ActivePairBetNum(false);
                            this.ShowWinBetChips_Pair();
                            break;
                        }
                        break;
                    }
                    // Step 2: after 20 more frames, start the Pair win move. This replaces
                    // m_State, which ends the wait.
                    if (this.iGameDelayState == 2)
                    {
                        if (this.TimeCount == 20)
                        {
                            this.iGameDelayState = 0;
                            this.TimeCount = 0;
                            this.SetPairChipsAnim(true);
                            break;
                        }
                        break;
                    }
                    // Step 3: after a 3-frame pause, start the card flight that SetSendCardAnim
                    // already prepared.
                    if (this.iGameDelayState == 3 && this.TimeCount == 3)
                    {
                        this.iGameDelayState = 0;
                        this.TimeCount = 0;
                        this.m_State = Game31PlayerState.STATE.SendCardAnim;
                        break;
                    }
                    break;
                // Both Pair stacks fly to PlayerPoint. At the end they are hidden and put back at
                // their rest positions, (0, -60) for the bet stack and (55, -60) for the winnings
                // stack, ready for the next round.
                case Game31PlayerState.STATE.PairChipWinAnim:
                    this.TimeCount++;
                    if (this.TimeCount >= this.RunTime)
                    {
                        this.TimeCount = 0;
                        this.m_State = Game31PlayerState.STATE.IDLE;
                        this.CloseChips_Pair();
                        this.CloseChips_Pair_Win();
                        this.SetPosition.x = 0f;
                        this.SetPosition.y = -60f;
                        this.PairChip.transform.localPosition = this.SetPosition;
                        this.SetPosition.x = 55f;
                        this.P_WinChip.transform.localPosition = this.SetPosition;
                        break;
                    }
                    this.PairChip.transform.localPosition = this.m_Distance.MoveTowards(this.PairChip.transform.localPosition, this.PlayerPoint.localPosition, this.Speed_Right);
                    this.P_WinChip.transform.localPosition = this.m_Distance.MoveTowards(this.P_WinChip.transform.localPosition, this.PlayerPoint.localPosition, this.Speed_Left);
                    break;
                // A losing Pair bet moves only the bet stack, to BankerPoint; it is then hidden
                // and returned to (0, -60). No Game31Center callback is made.
                case Game31PlayerState.STATE.PairChipLoseAnim:
                    this.TimeCount++;
                    if (this.TimeCount >= this.RunTime)
                    {
                        this.TimeCount = 0;
                        this.m_State = Game31PlayerState.STATE.IDLE;
                        this.CloseChips_Pair();
                        this.SetPosition.x = 0f;
                        this.SetPosition.y = -60f;
                        this.PairChip.transform.localPosition = this.SetPosition;
                        break;
                    }
                    this.PairChip.transform.localPosition = this.m_Distance.MoveTowards(this.PairChip.transform.localPosition, this.BankerPoint.localPosition, this.Speed_Right);
                    break;
                // The Normal stacks rest at y -150. After both reach PlayerPoint they are hidden
                // and re-placed, and Game31Center is told with ChipAnimOver(1).
                case Game31PlayerState.STATE.NormalChipWinAnim:
                    this.TimeCount++;
                    if (this.TimeCount >= this.RunTime)
                    {
                        this.TimeCount = 0;
                        this.m_State = Game31PlayerState.STATE.IDLE;
                        this.CloseChips_Normal();
                        this.CloseChips_Normal_Win();
                        this.SetPosition.x = 0f;
                        this.SetPosition.y = -150f;
                        this.NormalChip.transform.localPosition = this.SetPosition;
                        this.SetPosition.x = 55f;
                        this.N_WinChip.transform.localPosition = this.SetPosition;
                        this.GameCenter.ChipAnimOver(1);
                        break;
                    }
                    this.NormalChip.transform.localPosition = this.m_Distance.MoveTowards(this.NormalChip.transform.localPosition, this.PlayerPoint.localPosition, this.Speed_Right);
                    this.N_WinChip.transform.localPosition = this.m_Distance.MoveTowards(this.N_WinChip.transform.localPosition, this.PlayerPoint.localPosition, this.Speed_Left);
                    break;
                // Same as the Over21 branch below except for the code sent to ChipAnimOver: 1
                // here, 2 there.
                case Game31PlayerState.STATE.NormalChipLoseAnim:
                    this.TimeCount++;
                    if (this.TimeCount >= this.RunTime)
                    {
                        this.TimeCount = 0;
                        this.m_State = Game31PlayerState.STATE.IDLE;
                        this.CloseChips_Normal();
                        this.SetPosition.x = 0f;
                        this.SetPosition.y = -150f;
                        this.NormalChip.transform.localPosition = this.SetPosition;
                        this.GameCenter.ChipAnimOver(1);
                        break;
                    }
                    this.NormalChip.transform.localPosition = this.m_Distance.MoveTowards(this.NormalChip.transform.localPosition, this.BankerPoint.localPosition, this.Speed_Right);
                    break;
                // Entered through SetNormalChipsOver21Anim, which hides the Normal bet label
                // before the stack leaves.
                case Game31PlayerState.STATE.NormalChipOver21Anim:
                    this.TimeCount++;
                    if (this.TimeCount >= this.RunTime)
                    {
                        this.TimeCount = 0;
                        this.m_State = Game31PlayerState.STATE.IDLE;
                        this.CloseChips_Normal();
                        this.SetPosition.x = 0f;
                        this.SetPosition.y = -150f;
                        this.NormalChip.transform.localPosition = this.SetPosition;
                        this.GameCenter.ChipAnimOver(2);
                        break;
                    }
                    this.NormalChip.transform.localPosition = this.m_Distance.MoveTowards(this.NormalChip.transform.localPosition, this.BankerPoint.localPosition, this.Speed_Right);
                    break;
                // The bet stack goes to BankerPoint while the winnings stack, which
                // Capitulate_Normal filled with the returned half, goes to PlayerPoint. Both are
                // then hidden and re-placed.
                case Game31PlayerState.STATE.CapitulateChipAnim:
                    this.TimeCount++;
                    if (this.TimeCount >= this.RunTime)
                    {
                        this.TimeCount = 0;
                        this.m_State = Game31PlayerState.STATE.IDLE;
                        this.CloseChips_Normal();
                        this.CloseChips_Normal_Win();
                        this.SetPosition.x = 0f;
                        this.SetPosition.y = -150f;
                        this.NormalChip.transform.localPosition = this.SetPosition;
                        this.SetPosition.x = 55f;
                        this.N_WinChip.transform.localPosition = this.SetPosition;
                        this.GameCenter.ChipAnimOver(1);
                        break;
                    }
                    this.NormalChip.transform.localPosition = this.m_Distance.MoveTowards(this.NormalChip.transform.localPosition, this.BankerPoint.localPosition, this.Speed_Right);
                    this.N_WinChip.transform.localPosition = this.m_Distance.MoveTowards(this.N_WinChip.transform.localPosition, this.PlayerPoint.localPosition, this.Speed_Left);
                    break;
                // The bet stack returns to PlayerPoint with no winnings stack, then is hidden and
                // reset like the other Normal endings.
                case Game31PlayerState.STATE.NormalChipPeaceAnim:
                    this.TimeCount++;
                    if (this.TimeCount >= this.RunTime)
                    {
                        this.TimeCount = 0;
                        this.m_State = Game31PlayerState.STATE.IDLE;
                        this.CloseChips_Normal();
                        this.SetPosition.x = 0f;
                        this.SetPosition.y = -150f;
                        this.NormalChip.transform.localPosition = this.SetPosition;
                        this.GameCenter.ChipAnimOver(1);
                        break;
                    }
                    this.NormalChip.transform.localPosition = this.m_Distance.MoveTowards(this.NormalChip.transform.localPosition, this.PlayerPoint.localPosition, this.Speed_Right);
                    break;
                // Runs five frames beyond RunTime, so the cards rest at BankerPoint for a moment
                // before CloseCard hides each of the CardTotalCount cards.
                case Game31PlayerState.STATE.CardRecoverAnim:
                    this.TimeCount++;
                    if (this.TimeCount >= this.RunTime + 5)
                    {
                        this.TimeCount = 0;
                        this.m_State = Game31PlayerState.STATE.IDLE;
                        this.SetIndex_i = 0;
                        while (this.SetIndex_i < this.CardTotalCount)
                        {
                            this.CloseCard(this.SetIndex_i + 1);
                            this.SetIndex_i++;
                        }
                        break;
                    }
                    this.SetIndex_i = 0;
                    while (this.SetIndex_i < this.CardTotalCount)
                    {
                        // Every laid-out card uses the single step that SetCardRecoverAnim
                        // computed from card 1's distance to BankerPoint.
                        this.PlayerCards[this.SetIndex_i].transform.localPosition = this.m_Distance.MoveTowards(this.PlayerCards[this.SetIndex_i].transform.localPosition, this.BankerPoint.localPosition, this.Speed_Right);
                        this.SetIndex_i++;
                    }
                    break;
                // Only counts frames. No branch in Update moves the seat out of this state.
                case Game31PlayerState.STATE.Reset:
                    this.TimeCount++;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Must run before any other method, because every reference below is found by child name
        /// and every layout and chip method indexes the arrays filled here. The prefab must contain
        /// Chip1..ChipN under each stack and Cards/Card1..Card8, as many as the loops read.
        /// </summary>
        public void Initial()
        {
            //撈取初始設定
            this.Player = base.gameObject;
            // Found by absolute path, so the scene root must be named Game31 and must have a
            // GameRoot child holding Game31Center.
            this.GameCenter = GameObject.Find("Game31/GameRoot").GetComponent<Game31Center>();
            this.PlayerState = this.Player.GetComponent<Game31LabelShow>();
            this.CardGroupAnim = this.Player.GetComponent<Game31CardGroupAnim>();
            // The same PlayBg and PlayBgPair children provide both the circle animators and the
            // buttons.
            this.BetNormalCircle_Anim = this.Player.transform.FindChild("PlayBg").GetComponent<Game31PlayerCircleBGAnim>();
            this.BetPairCircle_Anim = this.Player.transform.FindChild("PlayBgPair").GetComponent<Game31PlayerCircleBGAnim>();
            this.btn_BetNormalCircle = this.Player.transform.FindChild("PlayBg").GetComponent<UIButton>();
            this.btn_BetPairCircle = this.Player.transform.FindChild("PlayBgPair").GetComponent<UIButton>();
            this.ChipsAnimCtrl = GameObject.Find("Game31/GameRoot/GamePanel/MoveChips").GetComponent<Game31ChipsAnim>();
            this.NormalChip = this.Player.transform.FindChild("NormalChips").gameObject;
            this.N_WinChip = this.Player.transform.FindChild("N_WinChips").gameObject;
            this.PairChip = this.Player.transform.FindChild("PairChips").gameObject;
            this.P_WinChip = this.Player.transform.FindChild("P_WinChips").gameObject;
            this.BankerPoint = this.Player.transform.FindChild("SendPoint");
            this.PlayerPoint = this.Player.transform.FindChild("WinPoint");

            //Normal 籌碼撈取
            this.SetIndex_i = 0;
            while (this.SetIndex_i < 10)
            {
                this.NormalChips[this.SetIndex_i] = this.NormalChip.transform.FindChild(string.Format("Chip{0}", this.SetIndex_i + 1)).GetComponent<UISprite>();
                this.N_WinChips[this.SetIndex_i] = this.N_WinChip.transform.FindChild(string.Format("Chip{0}", this.SetIndex_i + 1)).GetComponent<UISprite>();
                this.SetIndex_i++;
            }

            //Pair 籌碼撈取
            this.SetIndex_i = 0;
            while (this.SetIndex_i < 5)
            {
                this.PairChips[this.SetIndex_i] = this.PairChip.transform.FindChild(string.Format("Chip{0}", this.SetIndex_i + 1)).GetComponent<UISprite>();
                this.SetIndex_i++;
            }

            //Pair贏籌碼撈取
            this.SetIndex_i = 0;
            while (this.SetIndex_i < 10)
            {
                this.P_WinChips[this.SetIndex_i] = this.P_WinChip.transform.FindChild(string.Format("Chip{0}", this.SetIndex_i + 1)).GetComponent<UISprite>();
                this.SetIndex_i++;
            }

            // 牌撈取
            this.SetIndex_i = 0;
            while (this.SetIndex_i < 8)
            {
                this.PlayerCards[this.SetIndex_i] = this.Player.transform.FindChild(string.Format("Cards/Card{0}", this.SetIndex_i + 1)).GetComponent<UISprite>();
                this.Card_Anim[this.SetIndex_i] = this.PlayerCards[this.SetIndex_i].GetComponent<Game31CardAnim>();
                this.SetIndex_i++;
            }

            //保險部分
            if (base.gameObject.name == "Player01")
            {
                // Only the seat named Player01 gets insurance components. On other seats
                // Player01InsurAnim and the insurance arrays stay unset, so the insurance methods
                // apply to that seat only.
                this.Player01InsurAnim = this.Player.GetComponent<Game31InsurChipsAnim>();
                this.InsurChip = this.Player.transform.FindChild("InsurChips").gameObject;
                this.I_WinChip = this.Player.transform.FindChild("I_WinChips").gameObject;

                //Insurrance 籌碼撈取
                this.SetIndex_i = 0;
                while (this.SetIndex_i < 7)
                {
                    this.InsurChips[this.SetIndex_i] = this.InsurChip.transform.FindChild(String.Format("Chip{0}", this.SetIndex_i + 1)).GetComponent<UISprite>();
                    this.SetIndex_i++;
                }

                //Insurrance贏籌碼撈取
                this.SetIndex_i = 0;
                while (this.SetIndex_i < 9)
                {
                    this.I_WinChips[this.SetIndex_i] = this.I_WinChip.transform.FindChild(String.Format("Chip{0}", this.SetIndex_i + 1)).GetComponent<UISprite>();
                    this.SetIndex_i++;
                }
            }
        }

        /// <summary>
        /// Prepares the seat for a new hand. It hides all eight cards, clears the result badge
        /// (state 7 closes every view), hides the card-sum and bet labels, and zeroes the card,
        /// total and delay state. Chip counts and chip sprites are left as they are; ResetChips
        /// clears the sprites.
        /// </summary>
        public void Reset()
        {
            //初始牌數值
            this.SetIndex_i = 0;
            while (this.SetIndex_i < 8)
            {
                this.PlayerCards[this.SetIndex_i].alpha = 0f;
                this.SetIndex_i++;
            }
            this.ShowWinState(false, 7, " ");
            this.PlayerState.ActiveCardNum(false);

            //初始下注參數
            this.PlayerState.ActiveNormalBetNum(false);
            this.PlayerState.ActivePairBetNum(false);
            this.CardTotalCount = 0;
            this.iFinalChipsState = 0;
            this.iGameDelayState = 0;
            this.BetMoney_Normal = 0;
            this.BetMoney_Pair = 0;
            this.WhichCard = 0;
            this.CardNum = 0;
            this.CardSum = 0;
            this.HasAce_Player = false;
            this.NumShow = false;
            this.isDouble = false;
        }

        /// <summary>
        /// Hides every chip slot of every stack. The insurance stacks are handled only on Player01,
        /// the only seat whose insurance arrays were filled.
        /// </summary>
        public void ResetChips()
        {
            //初始籌碼
            this.CloseChips_Normal();
            this.CloseChips_Normal_Win();
            this.CloseChips_Pair();
            this.CloseChips_Pair_Win();

            //保險部分
            if (base.gameObject.name == "Player01")
            {
                this.CloseChips_Insurrance();
                this.CloseChips_Insurrance_Wins();
            }
        }

        /// <summary>
        /// Splits the first two cards apart. Each target is 20 units farther out on its own side at
        /// y -193; for example, card 2 at x 10 aims for 30 and card 1 at x -10 aims for -30. Each
        /// side's speed is its own distance divided over 10 frames.
        /// </summary>
        public void SetSeperateAnim()
        {
            this.RunTime = 10;

            this.TargetPos_Right.x = this.PlayerCards[1].transform.localPosition.x + 20f;
            this.TargetPos_Right.y = -193f;
            this.Speed_Right = this.m_Distance.getDistance(this.PlayerCards[1].transform.localPosition, this.TargetPos_Right) / (float)this.RunTime;

            this.TargetPos_Left.x = this.PlayerCards[0].transform.localPosition.x - 20f;
            this.TargetPos_Left.y = -193f;
            this.Speed_Left = this.m_Distance.getDistance(this.PlayerCards[0].transform.localPosition, this.TargetPos_Left) / (float)this.RunTime;
            this.m_State = Game31PlayerState.STATE.SeperateAnim;
        }

        /// <summary>
        /// Only stores the result code. The chips move later, when SetAllChipsAnimStart is called.
        /// </summary>
        public void SetFinalState(int WinState)
        {
            this.iFinalChipsState = WinState;
        }

        /// <summary>
        /// Maps iFinalChipsState to a Normal chip ending: 1 is NormalChipWinAnim, 2
        /// NormalChipLoseAnim, 3 NormalChipPeaceAnim and 4 CapitulateChipAnim. Any other code,
        /// including 0 after Reset, sets RunTime but leaves m_State unchanged.
        /// </summary>
        public void SetAllChipsAnimStart()
        {
            this.RunTime = 10;
            if (this.iFinalChipsState == 1)
            {
                this.Speed_Right = this.m_Distance.getDistance(this.NormalChip.transform.localPosition, this.PlayerPoint.localPosition) / (float)this.RunTime;
                this.Speed_Left = this.m_Distance.getDistance(this.N_WinChip.transform.localPosition, this.PlayerPoint.localPosition) / (float)this.RunTime;
                this.m_State = Game31PlayerState.STATE.NormalChipWinAnim;
                return;
            }
            if (this.iFinalChipsState == 2)
            {
                this.Speed_Right = this.m_Distance.getDistance(this.NormalChip.transform.localPosition, this.BankerPoint.localPosition) / (float)this.RunTime;
                this.m_State = Game31PlayerState.STATE.NormalChipLoseAnim;
                return;
            }
            if (this.iFinalChipsState == 3)
            {
                this.Speed_Right = this.m_Distance.getDistance(this.NormalChip.transform.localPosition, this.PlayerPoint.localPosition) / (float)this.RunTime;
                this.m_State = Game31PlayerState.STATE.NormalChipPeaceAnim;
                return;
            }
            else if (this.iFinalChipsState == 4)
            {
                this.Speed_Right = this.m_Distance.getDistance(this.NormalChip.transform.localPosition, this.BankerPoint.localPosition) / (float)this.RunTime;
                this.Speed_Left = this.m_Distance.getDistance(this.N_WinChip.transform.localPosition, this.PlayerPoint.localPosition) / (float)this.RunTime;
                this.m_State = Game31PlayerState.STATE.CapitulateChipAnim;
            }
        }

        /// <summary>
        /// Win sends both Pair stacks to PlayerPoint; a loss sends only the bet stack to
        /// BankerPoint. Step 2 of WaitDelayTime calls this with true after a Pair win.
        /// </summary>
        public void SetPairChipsAnim(bool Win)
        {
            this.RunTime = 10;

            if (Win)
            {
                this.Speed_Right = this.m_Distance.getDistance(this.PairChip.transform.localPosition, this.PlayerPoint.localPosition) / (float)this.RunTime;
                this.Speed_Left = this.m_Distance.getDistance(this.P_WinChip.transform.localPosition, this.PlayerPoint.localPosition) / (float)this.RunTime;
                this.m_State = Game31PlayerState.STATE.PairChipWinAnim;
                return;
            }
            
            this.Speed_Right = this.m_Distance.getDistance(this.PairChip.transform.localPosition, this.BankerPoint.localPosition) / (float)this.RunTime;
            this.m_State = Game31PlayerState.STATE.PairChipLoseAnim;
        }

        /// <summary>
        /// Hides the Normal bet label before the bet stack leaves for BankerPoint. On completion
        /// Game31Center receives ChipAnimOver(2) rather than 1.
        /// </summary>
        public void SetNormalChipsOver21Anim()
        {
            this.ActiveBetMoney_Normal(false);

            this.RunTime = 10;
            this.Speed_Right = this.m_Distance.getDistance(this.NormalChip.transform.localPosition, this.BankerPoint.localPosition) / (float)this.RunTime;
            this.m_State = Game31PlayerState.STATE.NormalChipOver21Anim;
        }

        /// <summary>
        /// Works only on Player01, the only seat where Initial assigns Player01InsurAnim.
        /// </summary>
        public void SetInsurranceChipsAnim(bool Win)
        {
            Player01InsurAnim.SetInsurranceChipsAnim(Win);
        }

        /// <summary>
        /// isActive defaults to true, so a plain call both updates the card-sum label and shows it.
        /// </summary>
        public void CardNumShow(int NumTotal, bool isAim, bool isActive = true)
        {
            this.PlayerState.CardNumShow(NumTotal, isAim);
            this.PlayerState.ActiveCardNum(isActive);
        }

        /// <summary>
        /// Switches each laid-out card to sprite "53"; in a double hand the third card (index 2)
        /// gets "p53". It then clears the sum label and the badge, and finally asks Game31Center to
        /// cover every group.
        /// </summary>
        public void CoverCards()
        {
            //初始牌數值
            this.SetIndex_i = 0;
            while (this.SetIndex_i < this.CardTotalCount)
            {
                if (this.isDouble)
                {
                    if (this.SetIndex_i == 2)
                        this.PlayerCards[this.SetIndex_i].spriteName = "p53";
                    else
                        this.PlayerCards[this.SetIndex_i].spriteName = "53";
                }
                else
                    this.PlayerCards[this.SetIndex_i].spriteName = "53";
                this.SetIndex_i++;
            }
            this.PlayerState.CardNumShow(0, false);
            this.PlayerState.ActiveCardNum(false);
            this.ShowWinState(false, 7, " ");

            //遊戲stage蓋牌
            this.GameCenter.AllGroupCoverCards();
        }

        /// <summary>
        /// Speed is computed from card 1's distance to BankerPoint only. Update reuses that step
        /// for every card.
        /// </summary>
        public void SetCardRecoverAnim(int _SeperateNum)
        {
            this.RunTime = 10;
            this.Speed_Right = this.m_Distance.getDistance(this.PlayerCards[0].transform.localPosition, this.BankerPoint.localPosition) / (float)this.RunTime;
            this.m_State = Game31PlayerState.STATE.CardRecoverAnim;
        }

        /// <summary>
        /// Prepares one dealt card. It stores the card data for CardAnimOver, shows the card with
        /// sprite "53" (or "p53" for a double hand) at BankerPoint, and aims it at the slot it will
        /// hold once ShowCard counts it. Because ShowCard increments CardTotalCount only after the
        /// flight, the target formulas look one card ahead.
        /// </summary>
        public void SetSendCardAnim(int _WhichCard, int _CardNum, int _CardSum, bool _HasAce_Player, bool _NumShow, bool _isDouble, int _SeperateNum, int _NowGroupNum)
        {
            this.WhichCard = _WhichCard;
            this.CardNum = _CardNum;
            this.CardSum = _CardSum;
            this.HasAce_Player = _HasAce_Player;
            this.NumShow = _NumShow;
            this.isDouble = _isDouble;

            if (this.isDouble)
                this.PlayerCards[this.WhichCard - 1].spriteName = "p53";
            else
                this.PlayerCards[this.WhichCard - 1].spriteName = "53";
            this.PlayerCards[this.WhichCard - 1].alpha = 1f;
            this.RunTime = 10;
            // An even count means the new card will make an odd-sized row, so the base is -80. For
            // example, with 2 cards shown: x = -80 + (4 - 3/2) * 20 + 2 * 20 = 20, the third slot
            // of the row -20, 0, 20.
            if (this.CardTotalCount % 2 == 0)
            {
                // In a double hand, a card dealt onto an even count goes to the fixed spot (38,
                // -205) at 140 x 95 instead of a row slot.
                if (this.isDouble)
                {
                    this.PlayerCards[this.WhichCard - 1].width = 140;
                    this.PlayerCards[this.WhichCard - 1].height = 95;
                    this.SetPosition.x = 38f;
                    this.SetPosition.y = -205f;
                }
                else
                {
                    this.PlayerCards[this.WhichCard - 1].width = 110;
                    this.PlayerCards[this.WhichCard - 1].height = 120;
                    this.SetPosition.x = -80 + (4 - (this.CardTotalCount + 1) / 2) * 20 + this.CardTotalCount * 20;
                    this.SetPosition.y = -193f;
                }
            }
            else
            {
                this.PlayerCards[this.WhichCard - 1].width = 110;
                this.PlayerCards[this.WhichCard - 1].height = 120;
                // An odd count means the new card will make an even-sized row, so the base is -70.
                // For example, with 1 card shown: x = -70 + (4 - 1) * 20 + 20 = 10, the right slot
                // of the row -10, 10.
                this.SetPosition.x = -70 + (4 - (this.CardTotalCount + 1) / 2) * 20 + this.CardTotalCount * 20;
                this.SetPosition.y = -193f;
            }

            this.PlayerCards[this.WhichCard - 1].transform.localPosition = this.BankerPoint.transform.localPosition;
            this.Speed_Right = this.m_Distance.getDistance(this.PlayerCards[this.WhichCard - 1].transform.localPosition, this.SetPosition) / (float)this.RunTime;

            // Delay state 3 inserts the 3-frame WaitDelayTime pause before the flight; otherwise
            // the flight starts on the next Update.
            if (this.iGameDelayState == 3)
                this.m_State = Game31PlayerState.STATE.WaitDelayTime;
            else
                this.m_State = Game31PlayerState.STATE.SendCardAnim;
        }

        /// <summary>
        /// Replays the arguments stored by SetSendCardAnim into ShowCard, which counts the card,
        /// re-lays the row and notifies Game31Center.
        /// </summary>
        public void CardAnimOver()
        {
            this.ShowCard(this.WhichCard, this.CardNum, this.CardSum, this.HasAce_Player, this.NumShow, this.isDouble);
        }

        /// <summary>
        /// Lays out all CardTotalCount cards centred on x 0, 20 units apart. Odd rows use -80 + (4
        /// - n/2) * 20 + i * 20, which gives -20, 0, 20 for n = 3; even rows use -70, which gives
        /// -30, -10, 10, 30 for n = 4. With isForSeperate, the row is re-laid without counting a
        /// new card, the card face is set directly, and the CardAnimOver_ALL callback is skipped.
        /// </summary>
        public void ShowCard(int _WhichCard, int _CardNum, int _CardSum, bool _HasAce_Player, bool _NumShow, bool _isDouble, bool isForSeperate = false)
        {
            if (!isForSeperate)
                this.CardTotalCount++;
            this.SetIndex_i = 0;
            while (this.SetIndex_i < this.CardTotalCount)
            {
                // In a double hand with an odd count, the third card (index 2) keeps the fixed
                // spot (38, -205) instead of a row slot.
                if (this.CardTotalCount % 2 == 1)
                {
                    if (_isDouble)
                    {
                        if (this.SetIndex_i == 2)
                        {
                            this.PlayerCards[this.WhichCard - 1].width = 140;
                            this.PlayerCards[this.WhichCard - 1].height = 95;
                            this.SetPosition.x = 38f;
                            this.SetPosition.y = -205f;
                        }
                        else
                        {
                            this.PlayerCards[this.WhichCard - 1].width = 110;
                            this.PlayerCards[this.WhichCard - 1].height = 120;
                            this.SetPosition.x = -80 + (4 - this.CardTotalCount / 2) * 20 + this.SetIndex_i * 20;
                            this.SetPosition.y = -193f;
                        }
                    }
                    else
                    {
                        this.SetPosition.x = -80 + (4 - this.CardTotalCount / 2) * 20 + this.SetIndex_i * 20;
                        this.SetPosition.y = -193f;
                    }
                    this.PlayerCards[this.SetIndex_i].transform.localPosition = this.SetPosition;
                }
                else
                {
                    this.PlayerCards[this.WhichCard - 1].width = 110;
                    this.PlayerCards[this.WhichCard - 1].height = 120;
                    this.SetPosition.x = -70 + (4 - this.CardTotalCount / 2) * 20 + this.SetIndex_i * 20;
                    this.SetPosition.y = -193f;
                    this.PlayerCards[this.SetIndex_i].transform.localPosition = this.SetPosition;
                }
                this.SetIndex_i++;
            }

            // The second argument to CardNumShow is true only when the sum is below 11 and an ace
            // is held. For example, sum 7 with an ace passes true, while 7 without an ace or 15
            // with one passes false.
            if (_NumShow)
            {
                if (_CardSum < 11 && _HasAce_Player)
                    this.PlayerState.CardNumShow(_CardSum, true);
                else
                    this.PlayerState.CardNumShow(_CardSum, false);
                this.PlayerState.ActiveCardNum(true);
            }

            if (isForSeperate)
            {
                this.PlayerCards[_WhichCard - 1].spriteName = _CardNum.ToString();
                this.PlayerCards[_WhichCard - 1].alpha = 1f;
            }
            else
                this.GameCenter.CardAnimOver_ALL();
        }

        /// <summary>
        /// Takes a 1-based index like WhichCard. It hides the card by alpha only, so the sprite
        /// keeps its position and name.
        /// </summary>
        public void CloseCard(int WhichCard)
        {
            this.PlayerCards[WhichCard - 1].alpha = 0f;
        }

        /// <summary>
        /// When opening, every view is hidden first so that at most one shows: state 1 is StateView
        /// with sprite StateName, and states 2 to 6 map to StateView_anim[0] to [4]. When closing,
        /// only the named view is hidden; state 7 hides all views, and state 8 hides the five
        /// animations but not StateView.
        /// </summary>
        public void ShowWinState(bool _isOpen, int _State = 1, string StateName = " ")
        {
            if (_isOpen)
            {
                this.StateView.gameObject.SetActive(false);
                this.StateView_anim[0].SetActive(false);
                this.StateView_anim[1].SetActive(false);
                this.StateView_anim[2].SetActive(false);
                this.StateView_anim[3].SetActive(false);
                this.StateView_anim[4].SetActive(false);

                if (_State == 1)
                {
                    this.StateView.gameObject.SetActive(true);
                    this.StateView.spriteName = StateName;
                }
                else if (_State == 2)
                    this.StateView_anim[0].SetActive(true);
                else if (_State == 3)
                    this.StateView_anim[1].SetActive(true);
                else if (_State == 4)
                    this.StateView_anim[2].SetActive(true);
                else if (_State == 5)
                    this.StateView_anim[3].SetActive(true);
                else if (_State == 6)
                    this.StateView_anim[4].SetActive(true);

                // States 4 to 6 also call FBShareInit, but only when languageCode is 18 and the
                // login type is LoginByFB.
                if (Utility.RentetiaUtility.languageCode == 18)
                    if (MainService.loginType == MainService.LoginType.LoginByFB)
                        if (_State >= 4 && _State <= 6)
                            this.GameCenter.FBShareInit(_State);
            }
            else
            {
                if (_State == 1)
                    this.StateView.gameObject.SetActive(false);
                else if (_State == 2)
                    this.StateView_anim[0].SetActive(false);
                else if (_State == 3)
                    this.StateView_anim[1].SetActive(false);
                else if (_State == 4)
                    this.StateView_anim[2].SetActive(false);
                else if (_State == 5)
                    this.StateView_anim[3].SetActive(false);
                else if (_State == 6)
                    this.StateView_anim[4].SetActive(false);
                else if (_State == 7)
                {
                    this.StateView.gameObject.SetActive(false);
                    this.StateView_anim[0].SetActive(false);
                    this.StateView_anim[1].SetActive(false);
                    this.StateView_anim[2].SetActive(false);
                    this.StateView_anim[3].SetActive(false);
                    this.StateView_anim[4].SetActive(false);
                }
                else if (_State == 8)
                {
                    this.StateView_anim[0].SetActive(false);
                    this.StateView_anim[1].SetActive(false);
                    this.StateView_anim[2].SetActive(false);
                    this.StateView_anim[3].SetActive(false);
                    this.StateView_anim[4].SetActive(false);
                }

            }
        }

        /// <summary>
        /// With UpdateCardCount, CardTotalCount is reset to 1, so later layouts count one card in
        /// this zone. CardGroupAnim then repositions the group.
        /// </summary>
        public void SetCardZonePosition(int SeperateNum, int GroupNum, int NowPokerGroup, bool UpdateCardCount)
        {
            if (UpdateCardCount)
                this.CardTotalCount = 1;
            CardGroupAnim.SetGroupAnim(SeperateNum, GroupNum, NowPokerGroup);
        }

        /// <summary>
        /// isEnabled controls whether the Normal bet circle accepts clicks.
        /// SendBtnBetZoneActive_Normal reads the same flag back.
        /// </summary>
        public void SetBtnBetZoneActive_Normal(bool Active)
        {
            this.btn_BetNormalCircle.isEnabled = Active;
        }

        public void SetBtnBetZoneActive_Pair(bool Active)
        {
            this.btn_BetPairCircle.isEnabled = Active;
        }

        public bool SendBtnBetZoneActive_Normal()
        {
            return this.btn_BetNormalCircle.isEnabled;
        }

        public bool SendBtnBetZoneActive_Pair()
        {
            return this.btn_BetPairCircle.isEnabled;
        }

        /// <summary>
        /// These methods only forward flags to the circle animators. Only the Normal circle takes a
        /// sprite switch and a _State value.
        /// </summary>
        public void SetBetZoneSprite(bool _isShine)
        {
            this.BetNormalCircle_Anim.BetNormalCircleSprite(_isShine);
        }

        public void SetBtnBetZoneAnimActive_Normal(bool Active, int _State = 1)
        {
            this.BetNormalCircle_Anim.BetNormalCircleAnim(Active, _State);
        }

        public void SetBtnBetZoneAnimActive_Pair(bool Active)
        {
            this.BetPairCircle_Anim.BetPairCircleAnim(Active);
        }

        public void SetBtnBetZoneEffectActive_Normal(bool Active)
        {
            this.BetNormalCircle_Anim.ShowBetNormalEffect(Active);
        }

        public void SetBtnBetZoneEffectActive_Pair(bool Active)
        {
            this.BetPairCircle_Anim.ShowBetPairEffect(Active);
        }

        /// <summary>
        /// Adds chips and carries upward: five 1000s become one 5000, two 5000s become one 10000,
        /// and five 10000s become one 50000. Each carry is a single if, so at most one chip moves
        /// up per tier per call. For example, 4 x 1000 plus 1 gives 0 x 1000 and one more 5000,
        /// which may carry again.
        /// </summary>
        public void AddBet1000Count_Normal(int count)
        {
            this.Bet1000Count_Normal += count;
            if (this.Bet1000Count_Normal >= 5)
            {
                this.Bet1000Count_Normal -= 5;
                this.Bet5000Count_Normal++;
            }
            if (this.Bet5000Count_Normal >= 2)
            {
                this.Bet5000Count_Normal -= 2;
                this.Bet10000Count_Normal++;
            }
            if (this.Bet10000Count_Normal >= 5)
            {
                this.Bet10000Count_Normal -= 5;
                this.Bet50000Count_Normal++;
            }
        }

        /// <summary>
        /// Enters the carry chain at the 5000 tier, so the 1000 count is untouched.
        /// </summary>
        public void AddBet5000Count_Normal(int count)
        {
            this.Bet5000Count_Normal += count;
            if (this.Bet5000Count_Normal >= 2)
            {
                this.Bet5000Count_Normal -= 2;
                this.Bet10000Count_Normal++;
            }
            if (this.Bet10000Count_Normal >= 5)
            {
                this.Bet10000Count_Normal -= 5;
                this.Bet50000Count_Normal++;
            }
        }

        /// <summary>
        /// Only the 10000-to-50000 carry applies here.
        /// </summary>
        public void AddBet10000Count_Normal(int count)
        {
            this.Bet10000Count_Normal += count;
            if (this.Bet10000Count_Normal >= 5)
            {
                this.Bet10000Count_Normal -= 5;
                this.Bet50000Count_Normal++;
            }
        }

        /// <summary>
        /// The 50000 tier is the top tier and has no carry.
        /// </summary>
        public void AddBet50000Count_Normal(int count)
        {
            this.Bet50000Count_Normal += count;
        }

        /// <summary>
        /// Same carrying as the Normal version but it stops at 10000. Pair chips added through
        /// these methods never reach the 50000 tier.
        /// </summary>
        public void AddBet1000Count_Pair(int count)
        {
            this.Bet1000Count_Pair += count;
            if (this.Bet1000Count_Pair >= 5)
            {
                this.Bet1000Count_Pair -= 5;
                this.Bet5000Count_Pair++;
            }
            if (this.Bet5000Count_Pair >= 2)
            {
                this.Bet5000Count_Pair -= 2;
                this.Bet10000Count_Pair++;
            }
        }

        public void AddBet5000Count_Pair(int count)
        {
            this.Bet5000Count_Pair += count;
            if (this.Bet5000Count_Pair >= 2)
            {
                this.Bet5000Count_Pair -= 2;
                this.Bet10000Count_Pair++;
            }
        }

        /// <summary>
        /// No carry; the 10000 count simply grows.
        /// </summary>
        public void AddBet10000Count_Pair(int count)
        {
            this.Bet10000Count_Pair += count;
        }

        /// <summary>
        /// These setters overwrite one tier without carrying and without changing BetMoney_Normal
        /// or BetMoney_Pair.
        /// </summary>
        public void SetBet1000Count_Normal(int count)
        {
            this.Bet1000Count_Normal = count;
        }

        public void SetBet5000Count_Normal(int count)
        {
            this.Bet5000Count_Normal = count;
        }

        public void SetBet10000Count_Normal(int count)
        {
            this.Bet10000Count_Normal = count;
        }

        public void SetBet50000Count_Normal(int count)
        {
            this.Bet50000Count_Normal = count;
        }

        public void SetBet1000Count_Pair(int count)
        {
            this.Bet1000Count_Pair = count;
        }

        public void SetBet5000Count_Pair(int count)
        {
            this.Bet5000Count_Pair = count;
        }

        public void SetBet10000Count_Pair(int count)
        {
            this.Bet10000Count_Pair = count;
        }

        /// <summary>
        /// Sets every tier to the same count. ClearBetChips calls the Normal and Pair versions with
        /// 0 to empty the counts.
        /// </summary>
        public void setBetAllCount_Normal(int count)
        {
            this.Bet500Count_Normal = count;
            this.Bet1000Count_Normal = count;
            this.Bet5000Count_Normal = count;
            this.Bet10000Count_Normal = count;
            this.Bet50000Count_Normal = count;
        }

        public void setBetAllCount_Pair(int count)
        {
            this.Bet1000Count_Pair = count;
            this.Bet5000Count_Pair = count;
            this.Bet10000Count_Pair = count;
            this.Bet50000Count_Pair = count;
        }

        public void setBetAllCount_Insurrance(int count)
        {
            this.Bet500Count_Insurrance = count;
            this.Bet1000Count_Insurrance = count;
            this.Bet5000Count_Insurrance = count;
            this.Bet10000Count_Insurrance = count;
        }

        /// <summary>
        /// Sums only the 1000, 5000 and 10000 tiers. For example, 2, 1 and 1 chips give 17000.
        /// </summary>
        public int TotalBetMoney_Pair()
        {
            return this.Bet1000Count_Pair * 1000 + this.Bet5000Count_Pair * 5000 + this.Bet10000Count_Pair * 10000;
        }

        /// <summary>
        /// Greedy split by denomination. For example, 17500 gives one 500, two 1000, one 5000, one
        /// 10000 and no 50000, which stack as five sprites. A remainder below 500 produces no chip.
        /// </summary>
        public void CalculateChips_Normal(int TotalBet_Normal)
        {
            this.Bet500Count_Normal = (TotalBet_Normal % 1000) / 500;
            this.Bet1000Count_Normal = (TotalBet_Normal % 5000) / 1000;
            this.Bet5000Count_Normal = (TotalBet_Normal % 10000) / 5000;
            this.Bet10000Count_Normal = (TotalBet_Normal % 50000) / 10000;
            this.Bet50000Count_Normal = TotalBet_Normal / 50000;
        }

        /// <summary>
        /// Pair has no 500 tier, so any part below 1000 is dropped. Below 50000 the 10000 tier
        /// takes everything from 10000 up, so 30000 gives three. From 50000 up, the 50000 tier is
        /// split off as well, so 60000 gives one 50000 and one 10000.
        /// </summary>
        public void CalculateChips_Pair(int TotalBet_Pair)
        {
            if (TotalBet_Pair >= 50000)
            {
                this.Bet1000Count_Pair = (TotalBet_Pair % 5000) / 1000;
                this.Bet5000Count_Pair = (TotalBet_Pair % 10000) / 5000;
                this.Bet10000Count_Pair = (TotalBet_Pair % 50000) / 10000;
                this.Bet50000Count_Pair = TotalBet_Pair / 50000;
                return;
            }
            this.Bet1000Count_Pair = (TotalBet_Pair % 5000) / 1000;
            this.Bet5000Count_Pair = (TotalBet_Pair % 10000) / 5000;
            this.Bet10000Count_Pair = TotalBet_Pair / 10000;
        }

        /// <summary>
        /// Same split as Normal but without a 50000 tier, so the 10000 tier counts only the part
        /// below 50000. For example, 12500 gives one 500, two 1000 and one 10000.
        /// </summary>
        public void CalculateChips_Insurrance(int TotalBet_Normal)
        {
            this.Bet500Count_Insurrance = (TotalBet_Normal % 1000) / 500;
            this.Bet1000Count_Insurrance = (TotalBet_Normal % 5000) / 1000;
            this.Bet5000Count_Insurrance = (TotalBet_Normal % 10000) / 5000;
            this.Bet10000Count_Insurrance = (TotalBet_Normal % 50000) / 10000;
        }

        /// <summary>
        /// Doubles the stake, for example 3000 to 6000, recomputes the chips, plays sound 2 and
        /// redraws the stack with its label.
        /// </summary>
        public void DoubleBet_Normal()
        {
            this.BetMoney_Normal *= 2;
            this.CalculateChips_Normal(this.BetMoney_Normal);
            Game31SoundMgr.m_Instance.PlaySound(2);
            this.ShowBetChips_Normal(this.BetMoney_Normal, true, 0, false, true);
        }

        /// <summary>
        /// Multiplies the Pair total by 11 and starts step 1 of the WaitDelayTime reveal. For
        /// example, 1000 becomes 11000, drawn as one 10000 and one 1000 chip.
        /// </summary>
        public void WinShowBet_Pair()
        {
            this.BetMoney_Pair *= 11;
            this.CalculateChips_Pair(this.BetMoney_Pair);
            this.iGameDelayState = 1;
            this.m_State = Game31PlayerState.STATE.WaitDelayTime;
        }

        /// <summary>
        /// Halves the stake with truncation, for example 3000 to 1500. The half is shown on both
        /// the bet stack and the winnings stack, ready for CapitulateChipAnim to send them to
        /// BankerPoint and PlayerPoint.
        /// </summary>
        public void Capitulate_Normal()
        {
            this.PlayerState.ActiveNormalBetNum(false);
            this.BetMoney_Normal = (int)((double)this.BetMoney_Normal * 0.5);
            this.CalculateChips_Normal(this.BetMoney_Normal);
            this.ShowBetChips_Normal(this.BetMoney_Normal, false, 0, false, true);
            this.ShowWinBetChips_Normal();
        }

        /// <summary>
        /// Doubles the insurance stake and shows it on the winnings stack only; the insurance bet
        /// stack is not redrawn.
        /// </summary>
        public void Win_Insurrance()
        {
            this.BetMoney_Insurrance *= 2;
            this.CalculateChips_Insurrance(this.BetMoney_Insurrance);
            this.ShowWinBetChips_Insurrance();
        }

        /// <summary>
        /// Stores the insurance stake, splits it into chips, plays sound 2 and draws the insurance
        /// bet stack.
        /// </summary>
        public void Insurrance(int TotalBet_Insurrance)
        {
            this.BetMoney_Insurrance = TotalBet_Insurrance;
            this.CalculateChips_Insurrance(this.BetMoney_Insurrance);
            Game31SoundMgr.m_Instance.PlaySound(2);
            this.ShowBetChips_Insurrance();
        }

        /// <summary>
        /// Hides the Normal label first. When BlackJack is true, the stake grows by half with
        /// truncation, for example 2000 to 3000, drawn as three 1000 chips. Otherwise the winnings
        /// stack repeats the current counts.
        /// </summary>
        public void WinShowBet(bool BlackJack)
        {
            this.PlayerState.ActiveNormalBetNum(false);
            if (BlackJack)
            {
                this.BetMoney_Normal = (int)((double)this.BetMoney_Normal + (double)this.BetMoney_Normal * 0.5);
                this.CalculateChips_Normal(this.BetMoney_Normal);
            }
            this.ShowWinBetChips_Normal();
        }

        /// <summary>
        /// Each Close method hides every slot of one stack by alpha; positions and sprite names are
        /// kept.
        /// </summary>
        public void CloseChips_Pair()
        {
            this.SetIndex_i = 0;
            while (this.SetIndex_i < 5)
            {
                this.PairChips[this.SetIndex_i].alpha = 0f;
                this.SetIndex_i++;
            }
        }

        public void CloseChips_Pair_Win()
        {
            this.SetIndex_i = 0;
            while (this.SetIndex_i < 10)
            {
                this.P_WinChips[this.SetIndex_i].alpha = 0f;
                this.SetIndex_i++;
            }
        }

        public void CloseChips_Normal()
        {
            this.SetIndex_i = 0;
            while (this.SetIndex_i < 10)
            {
                this.NormalChips[this.SetIndex_i].alpha = 0f;
                this.SetIndex_i++;
            }
        }

        public void CloseChips_Normal_Win()
        {
            this.SetIndex_i = 0;
            while (this.SetIndex_i < 10)
            {
                this.N_WinChips[this.SetIndex_i].alpha = 0f;
                this.SetIndex_i++;
            }
        }

        public void CloseChips_Insurrance()
        {
            this.SetIndex_i = 0;
            while (this.SetIndex_i < 7)
            {
                this.InsurChips[this.SetIndex_i].alpha = 0f;
                this.SetIndex_i++;
            }
        }

        public void CloseChips_Insurrance_Wins()
        {
            this.SetIndex_i = 0;
            while (this.SetIndex_i < 9)
            {
                this.I_WinChips[this.SetIndex_i].alpha = 0f;
                this.SetIndex_i++;
            }
        }

        public void ActiveBetMoney_Normal(bool Active)
        {
            this.PlayerState.ActiveNormalBetNum(Active);
        }

        /// <summary>
        /// Stacks from the bottom slot up: 50000 chips first, then 10000, 5000, 1000, and 500 on
        /// top, each tier starting where the larger tiers end. Slots past the total are hidden. For
        /// 17500: [0] 10k, [1] 5k, [2]-[3] 1k, [4] 500, and [5]-[9] hidden.
        /// </summary>
        public void ShowWinBetChips_Normal()
        {
            if (this.Bet500Count_Normal != 0)
            {
                for (this.SetIndex_i = this.Bet50000Count_Normal + this.Bet10000Count_Normal + this.Bet5000Count_Normal + this.Bet1000Count_Normal; this.SetIndex_i < this.Bet50000Count_Normal + this.Bet10000Count_Normal + this.Bet5000Count_Normal + this.Bet1000Count_Normal + this.Bet500Count_Normal; this.SetIndex_i++)
                {
                    this.N_WinChips[this.SetIndex_i].spriteName = "c_500";
                    this.N_WinChips[this.SetIndex_i].alpha = 1f;
                }
            }
            if (this.Bet1000Count_Normal != 0)
            {
                for (this.SetIndex_i = this.Bet50000Count_Normal + this.Bet10000Count_Normal + this.Bet5000Count_Normal; this.SetIndex_i < this.Bet50000Count_Normal + this.Bet10000Count_Normal + this.Bet5000Count_Normal + this.Bet1000Count_Normal; this.SetIndex_i++)
                {
                    this.N_WinChips[this.SetIndex_i].spriteName = "c_1k";
                    this.N_WinChips[this.SetIndex_i].alpha = 1f;
                }
            }
            if (this.Bet5000Count_Normal != 0)
            {
                for (this.SetIndex_i = this.Bet50000Count_Normal + this.Bet10000Count_Normal; this.SetIndex_i < this.Bet50000Count_Normal + this.Bet10000Count_Normal + this.Bet5000Count_Normal; this.SetIndex_i++)
                {
                    this.N_WinChips[this.SetIndex_i].spriteName = "c_5k";
                    this.N_WinChips[this.SetIndex_i].alpha = 1f;
                }
            }
            if (this.Bet10000Count_Normal != 0)
            {
                for (this.SetIndex_i = this.Bet50000Count_Normal; this.SetIndex_i < this.Bet50000Count_Normal + this.Bet10000Count_Normal; this.SetIndex_i++)
                {
                    this.N_WinChips[this.SetIndex_i].spriteName = "c_10k";
                    this.N_WinChips[this.SetIndex_i].alpha = 1f;
                }
            }
            if (this.Bet50000Count_Normal != 0)
            {
                for (this.SetIndex_i = 0; this.SetIndex_i < this.Bet50000Count_Normal; this.SetIndex_i++)
                {
                    this.N_WinChips[this.SetIndex_i].spriteName = "c_50k";
                    this.N_WinChips[this.SetIndex_i].alpha = 1f;
                }
            }
            for (this.SetIndex_i = this.Bet500Count_Normal + this.Bet1000Count_Normal + this.Bet5000Count_Normal + this.Bet10000Count_Normal + this.Bet50000Count_Normal; this.SetIndex_i < 10; this.SetIndex_i++)
                this.N_WinChips[this.SetIndex_i].alpha = 0f;
        }

        /// <summary>
        /// Same bottom-up layout as the Normal winnings stack, with 50000, 10000, 5000 and 1000
        /// tiers, no 500 tier, over ten slots.
        /// </summary>
        public void ShowWinBetChips_Pair()
        {
            if (this.Bet1000Count_Pair != 0)
            {
                for (this.SetIndex_i = this.Bet50000Count_Pair + this.Bet10000Count_Pair + this.Bet5000Count_Pair; this.SetIndex_i < this.Bet50000Count_Pair + this.Bet10000Count_Pair + this.Bet5000Count_Pair + this.Bet1000Count_Pair; this.SetIndex_i++)
                {
                    this.P_WinChips[this.SetIndex_i].spriteName = "c_1k";
                    this.P_WinChips[this.SetIndex_i].alpha = 1f;
                }
            }
            if (this.Bet5000Count_Pair != 0)
            {
                for (this.SetIndex_i = this.Bet50000Count_Pair + this.Bet10000Count_Pair; this.SetIndex_i < this.Bet50000Count_Pair + this.Bet10000Count_Pair + this.Bet5000Count_Pair; this.SetIndex_i++)
                {
                    this.P_WinChips[this.SetIndex_i].spriteName = "c_5k";
                    this.P_WinChips[this.SetIndex_i].alpha = 1f;
                }
            }
            if (this.Bet10000Count_Pair != 0)
            {
                for (this.SetIndex_i = this.Bet50000Count_Pair; this.SetIndex_i < this.Bet50000Count_Pair + this.Bet10000Count_Pair; this.SetIndex_i++)
                {
                    this.P_WinChips[this.SetIndex_i].spriteName = "c_10k";
                    this.P_WinChips[this.SetIndex_i].alpha = 1f;
                }
            }
            if (this.Bet50000Count_Pair != 0)
            {
                for (this.SetIndex_i = 0; this.SetIndex_i < this.Bet50000Count_Pair; this.SetIndex_i++)
                {
                    this.P_WinChips[this.SetIndex_i].spriteName = "c_50k";
                    this.P_WinChips[this.SetIndex_i].alpha = 1f;
                }
            }

            for (this.SetIndex_i = this.Bet1000Count_Pair + this.Bet5000Count_Pair + this.Bet10000Count_Pair + this.Bet50000Count_Pair; this.SetIndex_i < 10; this.SetIndex_i++)
                this.P_WinChips[this.SetIndex_i].alpha = 0f;
        }

        /// <summary>
        /// Bottom-up from 10000 down to 500 over nine slots. The slots above the total are hidden.
        /// </summary>
        public void ShowWinBetChips_Insurrance()
        {
            if (this.Bet500Count_Insurrance != 0)
            {
                for (this.SetIndex_i = this.Bet1000Count_Insurrance + this.Bet5000Count_Insurrance + this.Bet10000Count_Insurrance; this.SetIndex_i < this.Bet10000Count_Insurrance + this.Bet5000Count_Insurrance + this.Bet1000Count_Insurrance + this.Bet500Count_Insurrance; this.SetIndex_i++)
                {
                    this.I_WinChips[this.SetIndex_i].spriteName = "c_500";
                    this.I_WinChips[this.SetIndex_i].alpha = 1f;
                }
            }
            if (this.Bet1000Count_Insurrance != 0)
            {
                for (this.SetIndex_i = this.Bet5000Count_Insurrance + this.Bet10000Count_Insurrance; this.SetIndex_i < this.Bet10000Count_Insurrance + this.Bet5000Count_Insurrance + this.Bet1000Count_Insurrance; this.SetIndex_i++)
                {
                    this.I_WinChips[this.SetIndex_i].spriteName = "c_1k";
                    this.I_WinChips[this.SetIndex_i].alpha = 1f;
                }
            }
            if (this.Bet5000Count_Insurrance != 0)
            {
                for (this.SetIndex_i = this.Bet10000Count_Insurrance; this.SetIndex_i < this.Bet10000Count_Insurrance + this.Bet5000Count_Insurrance; this.SetIndex_i++)
                {
                    this.I_WinChips[this.SetIndex_i].spriteName = "c_5k";
                    this.I_WinChips[this.SetIndex_i].alpha = 1f;
                }
            }
            if (this.Bet10000Count_Insurrance != 0)
            {
                for (this.SetIndex_i = 0; this.SetIndex_i < this.Bet10000Count_Insurrance; this.SetIndex_i++)
                {
                    this.I_WinChips[this.SetIndex_i].spriteName = "c_10k";
                    this.I_WinChips[this.SetIndex_i].alpha = 1f;
                }
            }

            for (this.SetIndex_i = this.Bet500Count_Insurrance + this.Bet1000Count_Insurrance + this.Bet5000Count_Insurrance + this.Bet10000Count_Insurrance; this.SetIndex_i < 9; this.SetIndex_i++)
                this.I_WinChips[this.SetIndex_i].alpha = 0f;
        }

        /// <summary>
        /// Sends the current chips back through ChipsAnimCtrl and empties the stacks. Normal chips
        /// go back only when _SeperateNum is 1; Pair chips always do, and the split number is
        /// passed on. After the counts are zeroed, ShowBetChips_*(0) hides every slot and the label
        /// and sets the total to 0.
        /// </summary>
        public void ClearBetChips(int _SeperateNum, int _GroupNum)
        {
            this.ChipsAnimCtrl.ResetMoveGroup(_GroupNum);
            if (this.BetMoney_Normal != 0 && _SeperateNum == 1)
            {
                this.ChipsAnimCtrl.StartMoveBackChip_Normal(this.Bet1000Count_Normal, this.Bet5000Count_Normal, this.Bet10000Count_Normal, this.Bet50000Count_Normal);
                this.setBetAllCount_Normal(0);
                this.ShowBetChips_Normal(0, false, 0, false, true);
            }
            if (this.BetMoney_Pair != 0)
            {
                this.ChipsAnimCtrl.StartMoveBackChip_Pair(this.Bet1000Count_Pair, this.Bet5000Count_Pair, this.Bet10000Count_Pair, _SeperateNum);
                this.setBetAllCount_Pair(0);
                this.ShowBetChips_Pair(0, false, 0, false, false, 1, 1);
            }
        }

        /// <summary>
        /// Forwards the end of the clear-chip move to Game31Center.ClearBetAnimOver.
        /// </summary>
        public void ClearBetChipsAnimOver()
        {
            this.GameCenter.ClearBetAnimOver();
        }

        /// <summary>
        /// Sets both totals from the arguments, splits them into chips, and starts flying chips in
        /// move group 1. The stacks are drawn later by KeepBetChipsAnimOver, which reads the totals
        /// stored here.
        /// </summary>
        public void KeepBetChipsAnim(int _m_nTotalNormalBet, int _m_nTotalPairBet)
        {
            this.BetMoney_Normal = _m_nTotalNormalBet;
            this.BetMoney_Pair = _m_nTotalPairBet;
            this.CalculateChips_Normal(this.BetMoney_Normal);
            this.CalculateChips_Pair(this.BetMoney_Pair);

            this.ChipsAnimCtrl.ResetMoveGroup(1);
            if (this.BetMoney_Normal != 0)
                this.ChipsAnimCtrl.StartMoveKeepChip_Normal(this.Bet1000Count_Normal, this.Bet5000Count_Normal, this.Bet10000Count_Normal, this.Bet50000Count_Normal);
            if (this.BetMoney_Pair != 0)
                this.ChipsAnimCtrl.StartMoveKeepChip_Pair(this.Bet1000Count_Pair, this.Bet5000Count_Pair, this.Bet10000Count_Pair);
        }

        /// <summary>
        /// Draws each kept stack, with its label, only if its total is non-zero, then tells
        /// Game31Center.
        /// </summary>
        public void KeepBetChipsAnimOver()
        {
            if (this.BetMoney_Normal != 0)
                this.ShowBetChips_Normal(this.BetMoney_Normal, true, 0, false, true);
            if (this.BetMoney_Pair != 0)
                this.ShowBetChips_Pair(this.BetMoney_Pair, true, 0, false, false, 1, 1);
            this.GameCenter.KeepBetAnimOver();
        }

        /// <summary>
        /// Reports ChipsAnimCtrl's moving flag so that callers can wait before starting another
        /// move.
        /// </summary>
        public bool ChipsIsMoving()
        {
            return this.ChipsAnimCtrl.GetMoveSate();
        }

        public void MoveChipsOver(bool _IsNormal)
        {
            this.GameCenter.MoveChipAnimOver(_IsNormal);
        }

        /// <summary>
        /// Always stores the total and splits it into chips first. It then either draws the stack
        /// here or, with b_MoveAnim, passes the total and ChipState to ChipsAnimCtrl.StartMoveChip
        /// for group 1 of 1 and leaves the sprites untouched.
        /// </summary>
        public void ShowBetChips_Normal(int TotalBet_Normal = 0, bool OpenLableView = true, int ChipState = 0, bool b_MoveAnim = false, bool is_NormalBet = true)
        {
            this.BetMoney_Normal = TotalBet_Normal;
            this.CalculateChips_Normal(TotalBet_Normal);

            if (b_MoveAnim == false)
            {
                if (this.Bet500Count_Normal != 0)
                {
                    for (this.SetIndex_i = this.Bet50000Count_Normal + this.Bet10000Count_Normal + this.Bet5000Count_Normal + this.Bet1000Count_Normal; this.SetIndex_i < this.Bet50000Count_Normal + this.Bet10000Count_Normal + this.Bet5000Count_Normal + this.Bet1000Count_Normal + this.Bet500Count_Normal; this.SetIndex_i++)
                    {
                        this.NormalChips[this.SetIndex_i].spriteName = "c_500";
                        this.NormalChips[this.SetIndex_i].alpha = 1f;
                    }
                }
                if (this.Bet1000Count_Normal != 0)
                {
                    for (this.SetIndex_i = this.Bet50000Count_Normal + this.Bet5000Count_Normal + this.Bet10000Count_Normal; this.SetIndex_i < this.Bet50000Count_Normal + this.Bet10000Count_Normal + this.Bet5000Count_Normal + this.Bet1000Count_Normal; this.SetIndex_i++)
                    {
                        this.NormalChips[this.SetIndex_i].spriteName = "c_1k";
                        this.NormalChips[this.SetIndex_i].alpha = 1f;
                    }
                }
                if (this.Bet5000Count_Normal != 0)
                {
                    for (this.SetIndex_i = this.Bet50000Count_Normal + this.Bet10000Count_Normal; this.SetIndex_i < this.Bet50000Count_Normal + this.Bet10000Count_Normal + this.Bet5000Count_Normal; this.SetIndex_i++)
                    {
                        this.NormalChips[this.SetIndex_i].spriteName = "c_5k";
                        this.NormalChips[this.SetIndex_i].alpha = 1f;
                    }
                }
                if (this.Bet10000Count_Normal != 0)
                {
                    for (this.SetIndex_i = this.Bet50000Count_Normal; this.SetIndex_i < this.Bet50000Count_Normal + this.Bet10000Count_Normal; this.SetIndex_i++)
                    {
                        this.NormalChips[this.SetIndex_i].spriteName = "c_10k";
                        this.NormalChips[this.SetIndex_i].alpha = 1f;
                    }
                }
                if (this.Bet50000Count_Normal != 0)
                {
                    for (this.SetIndex_i = 0; this.SetIndex_i < this.Bet50000Count_Normal; this.SetIndex_i++)
                    {
                        this.NormalChips[this.SetIndex_i].spriteName = "c_50k";
                        this.NormalChips[this.SetIndex_i].alpha = 1f;
                    }
                }
                // Hides the slots above the drawn chips; with a total of 0 this hides all ten.
                for (this.SetIndex_i = this.Bet500Count_Normal + this.Bet1000Count_Normal + this.Bet5000Count_Normal + this.Bet10000Count_Normal + this.Bet50000Count_Normal; this.SetIndex_i < 10; this.SetIndex_i++)
                    this.NormalChips[this.SetIndex_i].alpha = 0f;
                // When OpenLableView is false, the total label is hidden instead of updated.
                if (OpenLableView)
                    this.BetTotalShow_Normal(TotalBet_Normal);
                else
                {
                    if (this.PlayerState.ActiveNormalBetNum())
                        this.PlayerState.ActiveNormalBetNum(false);
                }
            }
            else
                this.ChipsAnimCtrl.StartMoveChip(is_NormalBet, TotalBet_Normal, ChipState, 1, 1);
        }

        /// <summary>
        /// Draws only the 10000, 5000 and 1000 tiers into five slots, bottom-up. The group numbers
        /// are passed through to StartMoveChip when b_MoveAnim is set.
        /// </summary>
        public void ShowBetChips_Pair(int TotalBet_Pair = 0, bool OpenLableView = true, int ChipState = 0, bool b_MoveAnim = false, bool is_NormalBet = false, int _TotalGroupNum = 1, int _NowGroupNum = 1)
        {
            this.BetMoney_Pair = TotalBet_Pair;
            this.CalculateChips_Pair(TotalBet_Pair);

            if (b_MoveAnim == false)
            {
                if (this.Bet1000Count_Pair != 0)
                {
                    for (this.SetIndex_i = this.Bet5000Count_Pair + this.Bet10000Count_Pair; this.SetIndex_i < this.Bet10000Count_Pair + this.Bet5000Count_Pair + this.Bet1000Count_Pair; this.SetIndex_i++)
                    {
                        this.PairChips[this.SetIndex_i].spriteName = "c_1k";
                        this.PairChips[this.SetIndex_i].alpha = 1f;
                    }
                }
                if (this.Bet5000Count_Pair != 0)
                {
                    for (this.SetIndex_i = this.Bet10000Count_Pair; this.SetIndex_i < this.Bet10000Count_Pair + this.Bet5000Count_Pair; this.SetIndex_i++)
                    {
                        this.PairChips[this.SetIndex_i].spriteName = "c_5k";
                        this.PairChips[this.SetIndex_i].alpha = 1f;
                    }
                }
                if (this.Bet10000Count_Pair != 0)
                {
                    for (this.SetIndex_i = 0; this.SetIndex_i < this.Bet10000Count_Pair; this.SetIndex_i++)
                    {
                        this.PairChips[this.SetIndex_i].spriteName = "c_10k";
                        this.PairChips[this.SetIndex_i].alpha = 1f;
                    }
                }
                for (this.SetIndex_i = this.Bet1000Count_Pair + this.Bet5000Count_Pair + this.Bet10000Count_Pair; this.SetIndex_i < 5; this.SetIndex_i++)
                    this.PairChips[this.SetIndex_i].alpha = 0f;
                if (OpenLableView)
                    this.BetTotalShow_Pair(TotalBet_Pair);
                else
                {
                    if (this.PlayerState.ActivePairBetNum())
                        this.PlayerState.ActivePairBetNum(false);
                }
            }
            else
                this.ChipsAnimCtrl.StartMoveChip(is_NormalBet, TotalBet_Pair, ChipState, _TotalGroupNum, _NowGroupNum);
        }

        /// <summary>
        /// Draws InsurChips from the current counts, bottom-up, with 10000 at slot 0 and 500 on
        /// top, and hides the rest of the seven slots.
        /// </summary>
        public void ShowBetChips_Insurrance()
        {
            if (this.Bet500Count_Insurrance != 0)
            {
                for (this.SetIndex_i = this.Bet1000Count_Insurrance + this.Bet5000Count_Insurrance + this.Bet10000Count_Insurrance; this.SetIndex_i < this.Bet10000Count_Insurrance + this.Bet5000Count_Insurrance + this.Bet1000Count_Insurrance + this.Bet500Count_Insurrance; this.SetIndex_i++)
                {
                    this.InsurChips[this.SetIndex_i].spriteName = "c_500";
                    this.InsurChips[this.SetIndex_i].alpha = 1f;
                }
            }
            if (this.Bet1000Count_Insurrance != 0)
            {
                for (this.SetIndex_i = this.Bet5000Count_Insurrance + this.Bet10000Count_Insurrance; this.SetIndex_i < this.Bet10000Count_Insurrance + this.Bet5000Count_Insurrance + this.Bet1000Count_Insurrance; this.SetIndex_i++)
                {
                    this.InsurChips[this.SetIndex_i].spriteName = "c_1k";
                    this.InsurChips[this.SetIndex_i].alpha = 1f;
                }
            }
            if (this.Bet5000Count_Insurrance != 0)
            {
                for (this.SetIndex_i = this.Bet10000Count_Insurrance; this.SetIndex_i < this.Bet10000Count_Insurrance + this.Bet5000Count_Insurrance; this.SetIndex_i++)
                {
                    this.InsurChips[this.SetIndex_i].spriteName = "c_5k";
                    this.InsurChips[this.SetIndex_i].alpha = 1f;
                }
            }
            if (this.Bet10000Count_Insurrance != 0)
            {
                for (this.SetIndex_i = 0; this.SetIndex_i < this.Bet10000Count_Insurrance; this.SetIndex_i++)
                {
                    this.InsurChips[this.SetIndex_i].spriteName = "c_10k";
                    this.InsurChips[this.SetIndex_i].alpha = 1f;
                }
            }
            for (this.SetIndex_i = this.Bet500Count_Insurrance + this.Bet1000Count_Insurrance + this.Bet5000Count_Insurrance + this.Bet10000Count_Insurrance; this.SetIndex_i < 7; this.SetIndex_i++)
                this.InsurChips[this.SetIndex_i].alpha = 0f;
        }

        /// <summary>
        /// A total of zero hides the label. Any other amount makes sure the label is visible before
        /// writing the number.
        /// </summary>
        public void BetTotalShow_Normal(int Money_Normal)
        {
            if (Money_Normal != 0)
            {
                if (!this.PlayerState.ActiveNormalBetNum())
                    this.PlayerState.ActiveNormalBetNum(true);
                this.PlayerState.BetTotalShow_Normal(Money_Normal);
                return;
            }
            this.PlayerState.ActiveNormalBetNum(false);
        }

        /// <summary>
        /// Same rule as BetTotalShow_Normal, applied to the Pair label.
        /// </summary>
        public void BetTotalShow_Pair(int Money_Pair)
        {
            if (Money_Pair != 0)
            {
                if (!this.PlayerState.ActivePairBetNum())
                    this.PlayerState.ActivePairBetNum(true);
                this.PlayerState.BetTotalShow_Pair(Money_Pair);
                return;
            }
            this.PlayerState.ActivePairBetNum(false);
        }
    }
}

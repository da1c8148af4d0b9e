/*
 * Runs the player's own betting step: choosing a chip, placing it on one of five areas, sending
 * the bet, repeating the last round's bet and cancelling. Amounts are kept in units of 500
 * throughout: chipFlag turns the selected chip into units, curBets holds units per area, and only
 * totals that are shown or checked against the balance are multiplied by 500. A click on an area
 * adds to curBets at once and starts a chip flight. The chip stacks on the table (betChipsSelf)
 * change only when the flight's callback lands, through m_nTempCurBets. doBet validates curBets
 * and sends them in one packet; recvPlayerSelfBet then copies them into preBets so doBetAgain can
 * restore them in the next round.
 */
using UnityEngine;

namespace Solvovia
{
    public class BetArea : MonoBehaviour
    {
        /// <summary>
        /// Each entry is handled by onClickArea, and its GameObject name must parse as the area
        /// index 0–4.
        /// </summary>
        public GameObject[] betAreas;
        public GameObject[] chips;
        [HideInInspector]
        public int curBetMoney = 0;
        /// <summary>
        /// This player's chip stacks per area, indexed like curBets; their bet setter takes 500
        /// units.
        /// </summary>
        public BetChips[] betChipsSelf;
        public BetChips[] betChipsOthers;
        public BoxCollider[] chipButtons;
        public ChipAnimationMag m_ChipAnimationMag;
        /// <summary>
        /// Flight targets per area, indexed like curBets.
        /// </summary>
        public Transform[] m_transBetAreas;
        public TweenPosition m_tpBg;
        public TweenPosition m_tpChipBoard;
        public GameObject m_goEnterBetCollider;
        public bool m_bSelectChip = false;
        /// <summary>
        /// Last sent bet per area in 500 units, filled by recvPlayerSelfBet and replayed by
        /// doBetAgain.
        /// </summary>
        private int[] preBets = new int[5];
        /// <summary>
        /// Bet being built this round, in 500 units per area; doBet logs indexes 0–4 as Banker,
        /// Player, Tie, BankerPair and PlayerPair.
        /// </summary>
        private int[] curBets = new int[5];
        /// <summary>
        /// Holds what betChipsSelf shows. It rises only as chip flights land in clickBetAniFinish,
        /// so it lags curBets while animations run.
        /// </summary>
        private int[] m_nTempCurBets = new int[5]; //起始值與 curBets 相同 當移除時 curBets = 0  TempCurBets 不動
        /// <summary>
        /// Chip buttons in ascending value order; index k matches m_nChipValue[k] and chip index
        /// k+1 in selectChip.
        /// </summary>
        public ChipButtonAni[] m_ChipButtonAnis = new ChipButtonAni[4];
        public BetAreaLight[] m_BetAreaLights = new BetAreaLight[5];
        /// <summary>
        /// Face values of the four chips, used by flyChip to pick the button each denomination
        /// flies from or to.
        /// </summary>
        private int[] m_nChipValue = new int[]{ 500 ,1000 ,5000 ,10000};
        
        public UILabel[] lblBetMoney;
        [HideInInspector]
        public int betLimitFlag = 0;

        //限額
        public static int[] betLimit = { 5, 5, 1, 1, 1 };  //for single player
        public static int[] betLimitOthers = {2032, 2032, 432, 432, 432};  //for other player
        /// <summary>
        /// Set by checkBet. While true, landing chip flights no longer update the table stacks;
        /// reset clears it.
        /// </summary>
        private bool m_bBetFail = false;
        /// <summary>
        /// Loop counter shared by many methods; a loop over it must not call another method that
        /// also loops on it.
        /// </summary>
        private int  i;
        
        /// <summary>
        /// Pos1 values are the resting layout set by initBetStatePos; Pos2 values are the raised
        /// layout that setShowChipUnitEffect tweens to.
        /// </summary>
        private Vector3 m_vecBgPos1 = new Vector3(-640, 328, 0);
        private Vector3 m_vecBgPos2 = new Vector3(-640, 430, 0);
        private Vector3 m_vecChipBoardPos1 = new Vector3(640, -761, 0);
        private Vector3 m_vecChipBoardPos2 = new Vector3(640, -628, 0);

        /// <summary>
        /// Selected chip: 1–4 for 500 up to 10000, 0 for none.
        /// </summary>
        private int m_nChipIndex = 0;
        /// <summary>
        /// Last nonzero chip, kept when selectChip(0) deselects so onEnableFinished can select it
        /// again.
        /// </summary>
        private int m_nTempChipIndex = 1;

        /// <summary>
        /// Clears the bet-failure flag and the displayed-chip counts but leaves curBets, preBets
        /// and the table stacks untouched.
        /// </summary>
        public void reset()
        {
            m_bBetFail = false;

            for (i = 0; i < 5; i++)
            {
                m_nTempCurBets[i] = 0;
            }
        }
        /// <summary>
        /// Setting this also switches every chip button. On false it also deselects the chip,
        /// clears the area lights and leaves chip-selection mode. The loop uses chipButtons'
        /// indexes on m_ChipButtonAnis, so that array needs at least as many entries.
        /// </summary>
        public bool isEnabled
        {
            get { return this.gameObject.activeSelf; }
            set
            {
                this.gameObject.SetActive(value);

                for (i = 0; i < chipButtons.Length; i++)
                {
                    chipButtons[i].enabled = value;
                    m_ChipButtonAnis[i].setEnable(value);
                }

                if (!value)
                {
                    this.selectChip(0);//set no chip
                    hideLight();
                    this.setSelectChipEnable(false);
                }
            }
        }
        public int chipFlag
        {
            get
            {
                // Value      : SmallestUnit = 500
                // Bet Amount : ChipValue * 500
                // [chipFlag] x ChipValue = Bet Amount
                
                if (m_nChipIndex == 1)
                {
                    return 1; //chip = 500
                }
                else if (m_nChipIndex == 2)
                {
                    return 2; //chip = 1000
                }
                else if (m_nChipIndex == 3)
                {
                    return 10; //chip = 5000
                }
                else if (m_nChipIndex == 4)
                {
                    return 20; //chip = 10000
                }

                // No chip selected gives 0, which onClickArea treats as a reason to ignore the
                // click.
                return 0;
            }
        }
        /// <summary>
        /// Zero-based index into m_ChipButtonAnis for the selected chip. It is also 0 when nothing
        /// is selected, so onClickArea checks chipFlag before using it.
        /// </summary>
        public int chipSelectIndex
        {
            get { return (m_nChipIndex > 0) ? m_nChipIndex-1 : 0; }
        }

        /// <summary>
        /// Wires every area and chip button to the click handlers, which then dispatch on the
        /// object's name.
        /// </summary>
        void Start()
        {
            for (i = 0; i < betAreas.Length; i++)
            {
                UIEventListener.Get(betAreas[i]).onClick = onClickArea;
            }
            for (i = 0; i < m_ChipButtonAnis.Length; i++)
            {
                UIEventListener.Get(m_ChipButtonAnis[i].gameObject).onClick = onButtonClick;
            }
            m_ChipAnimationMag.init(this);
        }

        /// <summary>
        /// Names not listed here are ignored. The four chip buttons map 500, 1000, 5000 and 10000
        /// to chip indexes 1–4.
        /// </summary>
        public void onButtonClick(GameObject go)
        {
            if(go.name == "btnBet")
            {
                onClickBet();
            }
            else if(go.name == "btnAgain")
            {
                onClickAgain();
            }
            else if(go.name == "btnCancel")
            {
                onClickCancel();
            }
            else if(go.name == "btnChip500")
            {
                playChipSound();
                selectChip(1);
            }
            else if(go.name == "btnChip1000")
            {
                playChipSound();
                selectChip(2);
            }
            else if(go.name == "btnChip5000")
            {
                playChipSound();
                selectChip(3);
            }
            else if(go.name == "btnChip10000")
            {
                playChipSound();
                selectChip(4);
            }
        }

        /// <summary>
        /// Index 0 deselects and remembers the old chip. Indexes 1–4 select only while the game
        /// panel allows betting; the previous button's animation is reset and the new one plays.
        /// Negative indexes are ignored.
        /// </summary>
        public void selectChip(int index)
        {
            if(index < 0)
            {
                return;
            }

            if (index == 0)
            {
                if (m_nChipIndex > 0)
                {
                    m_nTempChipIndex = m_nChipIndex;
                }

                m_nChipIndex = index;
                // Deselecting resets every button animation, not only the previous one.
                resetChipsButton();
            }
            else
            {
                if (!GameCenter.instance.gamePanel.m_bCanBet)
                    return;
                if (m_nChipIndex != index && m_nChipIndex != 0)
                {
                    m_ChipButtonAnis[m_nChipIndex -1].finisheReset();
                }
                m_nChipIndex = index;
                m_nTempChipIndex = m_nChipIndex;
                m_ChipButtonAnis[m_nChipIndex-1].play();
            }
        }


        /// <summary>
        /// Needs chip-selection mode and a selected chip. Example: with the 5000 chip (10 units)
        /// and curBetMoney 3, the balance must be at least (3+10)*500 = 6500, and curBets[index]+10
        /// must not exceed betLimit[index]*betLimitFlag.
        /// </summary>
        void onClickArea(GameObject go)
        {
            if (!m_bSelectChip)
                return;

            if (chipFlag == 0) return;
            
            int index = 0;
            // Objects whose names are not integers are ignored.
            if (int.TryParse(go.name, out index))
            {
                // Areas 0 and 1 exclude each other: once one holds a bet, clicks on the other are
                // dropped without a message, and doBet also rejects the pair.
                if (index == 0 && curBets[1] > 0) return;
                if (index == 1 && curBets[0] > 0) return;

                int bet = chipFlag;

                int currentStarCoin = 0;

                if(GameCenter.instance.m_bOfflineMode)
                {
                    // Offline play uses a fixed balance so the balance check still runs.
                    currentStarCoin = (int)10000000;
                }
                else
                {
                    currentStarCoin = Lobby.BasicInfo.Money;
                }

                // The check is done in money, so units are multiplied by 500.
                if ( ( (curBetMoney + bet) * 500) > currentStarCoin)
                {
                    if (GameCenter.instance.m_bOfflineMode)
                    {
                        Debug.Log("星幣餘額不足");
                    }
                    else
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    }

                    return;
                }

                if (curBets[index] + bet > betLimit[index] * betLimitFlag)
                {
                    if (GameCenter.instance.m_bOfflineMode)
                    {
                        Debug.Log("超過該下注區域最大押注額");
                    }
                    else
                    {
                        UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(678), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    }

                    return;
                }

                m_BetAreaLights[index].playFadeBG(true, true, 0.25f);

                // curBets and the total change now; this area's table stack changes only when
                // clickBetAniFinish runs at the end of the flight.
                curBets[index] += bet;
                curBetMoney += bet;

                GameCenter.instance.gamePanel.setTotalBet(curBetMoney * 500);

                int selectChipIndex = chipSelectIndex;
                // The flight starts at the selected chip button and carries bet*500 in money.
                m_ChipAnimationMag.showAndFly(index, bet * 500, m_ChipButtonAnis[selectChipIndex].transform.position, m_transBetAreas[index].position, false ,clickBetAniFinish);
                GameCenter.instance.playOnceSound("chipBet");
            }
        }

        /// <summary>
        /// selectChipValue is money, so dividing by 500 turns it back into units. The curBets check
        /// skips flights that land after clearBet has zeroed the area, so they don't put chips back
        /// on the table.
        /// </summary>
        public void clickBetAniFinish(int index, int selectChipValue)
        {
            if (!m_bBetFail && curBets[index] > 0)
            {
                m_nTempCurBets[index] += (selectChipValue / 500);
                betChipsSelf[index].bet = m_nTempCurBets[index];
            }
        }

        /// <summary>
        /// Callback of the first flight in flyChip's board-to-area type. It acts only while no bet
        /// has been sent. In auto mode only the label is set, from m_nTempCurBets; otherwise the
        /// whole stack is redrawn from curBets.
        /// </summary>
        public void clickContuineAniFinish(int index, int selectChipValue)
        {
            if (!m_bBetFail && !GameCenter.instance.gamePanel.isBet)
            {
                if(GameCenter.instance.gamePanel.m_bAutoMode)
                {
                    betChipsSelf[index].setLabel(m_nTempCurBets[index]);
                }
                else  
                {
                    betChipsSelf[index].bet = curBets[index];
                }
            }
        }

        public void resetChipsButton()
        {
            for (i = 0; i < m_ChipButtonAnis.Length; i++)
            {
                m_ChipButtonAnis[i].directReset();
            }
        }

        /// <summary>
        /// Zeroes every per-area count and stack, for this player and for others, and puts the
        /// board back in its resting layout without a tween.
        /// </summary>
        public void init()
        {
            for (int i = 0; i < 5; i++)
            {
                curBets[i] = 0;
                m_nTempCurBets[i] = 0;
                preBets[i] = 0;
                betChipsSelf[i].bet = 0;
                betChipsOthers[i].bet = 0;
            }

            initBetStatePos();
        }

        /// <summary>
        /// Clears only the lblBetMoney labels, not the bet counts.
        /// </summary>
        public void clearCurrentBet()
        {
            for (int i = 0; i < 5; i++)
            {
                lblBetMoney[i].text = string.Empty;
                lblBetMoney[i].transform.parent.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Does nothing in offline mode. Online, any bet still in curBets counts as failed: the
        /// flag stops pending flights from updating stacks, a message is shown and the bet is
        /// cleared.
        /// </summary>
        public void checkBet()
        {
            if (GameCenter.instance.m_bOfflineMode)
            {
                return;
            }

            for (int i = 0; i < 5; i++)
            {
                if (curBets[i] != 0)
                {
                    m_bBetFail = true;
                    GameCenter.instance.gamePanel.isBet = false;
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(143002), null, null, MsgBoxType.MsgBoxType_Ok, 0f);

                    clearBet();
                    return;
                }
            }
        }

        /// <summary>
        /// Returns false without sending when no area has a bet, when areas 0 and 1 both hold one,
        /// when any area is over its limit, or when betting is closed. Every check except the last
        /// shows a message.
        /// </summary>
        public bool doBet()
        {
            bool valid = false;
            for (int i = 0; i < curBets.Length; i++)
            {
                if (curBets[i] > 0)
                {
                    valid = true;
                    break;
                }
            }
            if (!valid)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(31), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return false;
            }

            if(curBets[0] > 0 && curBets[1] > 0)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(33), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return false;
            }

            for (int i = 0; i < curBets.Length; i++)
            {
                if (curBets[i] > betLimit[i] * betLimitFlag)
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(33), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                    return false;
                }
            }

            if (!GameCenter.instance.gamePanel.m_bCanBet)
                return false;

            GameCenter.instance.gamePanel.m_CheckFlow = string.Empty;

            // The packet is the leading byte 21 followed by one byte per area holding its unit
            // count, in curBets order.
            byte[] buff = new byte[6];
            buff[0] = 21;
            buff[1] = (byte)curBets[0];
            buff[2] = (byte)curBets[1];
            buff[3] = (byte)curBets[2];
            buff[4] = (byte)curBets[3];
            buff[5] = (byte)curBets[4];

            for (i = 0; i < curBets.Length; i++)
            {
                // The game panel gets a copy of the sent amounts before the packet goes out.
                GameCenter.instance.gamePanel.clientPlayerBet[i] = curBets[i];
            }
            GameCenter.instance.gamePanel.m_CheckFlow += ", betArea Send curBets :  Banker: " + curBets[0] + ", Player: " + curBets[1] + ", Tie: " + curBets[2] + ", BankerPair: " + curBets[3] + ", PlayerPair: " + curBets[4];
            GameCenter.instance.service.send(buff);

            // After sending, the panel and the three bet buttons are disabled and going back is
            // blocked until another step enables them again.
            this.isEnabled = false;
            GameCenter.instance.gamePanel.m_bCanBet = false;

            GameCenter.instance.gamePanel.doFlowHintEffect(2);

            GameCenter.instance.gamePanel.controller.btnBet.isEnabled = false;
            GameCenter.instance.gamePanel.controller.btnBetAgain.isEnabled = false;
            GameCenter.instance.gamePanel.controller.btnBetCancel.isEnabled = false;

            Lobby.BasicInfo.BackEnabled = false;
            return true;
        }

        /// <summary>
        /// Counts a round and moves the accepted bet from curBets into preBets, leaving curBets
        /// empty. The round count decides whether onClickCancel enables the repeat button.
        /// </summary>
        public void recvPlayerSelfBet()
        {
            GameCenter.instance.gamePanel.earnPanel.round++;

            for (int i = 0; i < 5; i++)
            {
                preBets[i] = curBets[i];
                curBets[i] = 0;
            }
        }

        /// <summary>
        /// Offline, nothing is sent and the panel's test step is called directly. Online, a failed
        /// doBet enables going back again; success enables the auto button.
        /// </summary>
        public void onClickBet()
        {
            if (GameCenter.instance.m_bOfflineMode)
            {
                GameCenter.instance.gamePanel.recvNormalStep4Test();
            }
            else
            {
                if (!doBet())
                {
                    Lobby.BasicInfo.BackEnabled = true;
                    return;
                }

                GameCenter.instance.gamePanel.controller.btnBetAuto.isEnabled = true;
                GameCenter.instance.playOnceSound("betBt");
            }            
        }

        /// <summary>
        /// Checks the previous total against the balance, then makes curBets equal preBets area by
        /// area and rebuilds curBetMoney as their sum. Example: curBets 4 and preBets 1 flies 1500
        /// back to the board and redraws the stack at 1 at once; curBets 0 and preBets 2 flies 1000
        /// onto the area, and the stack waits for clickContuineAniFinish.
        /// </summary>
        public bool doBetAgain()
        {
            int totalBet = 0;
            for(i = 0; i< preBets.Length; i++)
            {
                totalBet += preBets[i];
            }

            if ( (totalBet * 500) > Lobby.BasicInfo.Money)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0f);
                return false;
            }

            curBetMoney = 0;


            for (i = 0; i < preBets.Length; i++)
            {
                if (curBets[i] != preBets[i])
                {
                    int flyValue = 0;
                    bool isRemove = false;

                    if (curBets[i] - preBets[i] > 0)
                    {
                        isRemove = false;
                        flyValue = curBets[i] - preBets[i];
                    }
                    else
                    {
                        isRemove = true;
                        flyValue = preBets[i] - curBets[i];
                    }

                    curBets[i] = preBets[i];
                    // The displayed count jumps straight to the target, so later callbacks and
                    // auto-mode labels read the replayed amount.
                    m_nTempCurBets[i] = curBets[i];

                    if(!isRemove)
                    {
                        betChipsSelf[i].bet = curBets[i];
                    }

                    if (m_bSelectChip)
                    {
                        // Flight type 1 (area to board) runs when the current bet is larger, and
                        // type 0 (board to area) when it is smaller.
                        flyChip(flyValue * 500, i, isRemove ? 0 : 1);
                    }
                    else
                    {
                        betChipsSelf[i].bet = curBets[i];
                    }

                   
                }

                curBetMoney += curBets[i];
            }

            GameCenter.instance.gamePanel.setTotalBet(curBetMoney * 500);
            return true;
        }

        /// <summary>
        /// On success the bet and cancel buttons are enabled and the repeat button is disabled; on
        /// failure going back is enabled again.
        /// </summary>
        public void onClickAgain()
        {
            if (!doBetAgain())
            {
                Lobby.BasicInfo.BackEnabled = true;
                return;
            }
            GameCenter.instance.gamePanel.controller.btnBet.isEnabled = true;
            GameCenter.instance.gamePanel.controller.btnBetAgain.isEnabled = false;
            GameCenter.instance.gamePanel.controller.btnBetCancel.isEnabled = true;

            GameCenter.instance.playOnceSound("betBt");
        }

        /// <summary>
        /// In chip-selection mode nothing happens unless a total is shown, and running flights are
        /// stopped before the chips fly back. Outside that mode the auto button is also disabled.
        /// The repeat button comes back only after at least one round has been received.
        /// </summary>
        public void onClickCancel()
        {
            if(m_bSelectChip)
            {
                if(GameCenter.instance.gamePanel.getTotalBet() > 0)
                {
                    m_ChipAnimationMag.stopAll();
                    clearBet();

                    GameCenter.instance.gamePanel.controller.btnBet.isEnabled = false;
                    GameCenter.instance.gamePanel.controller.btnBetCancel.isEnabled = false;
                    GameCenter.instance.gamePanel.controller.btnBetAgain.isEnabled = (GameCenter.instance.gamePanel.earnPanel.round == 0) ? false : true;

                    GameCenter.instance.playOnceSound("betBt");
                }
             
            }
            else
            {
                clearBet();

                GameCenter.instance.gamePanel.controller.btnBet.isEnabled = false;
                GameCenter.instance.gamePanel.controller.btnBetAgain.isEnabled = (GameCenter.instance.gamePanel.earnPanel.round == 0) ? false : true;
                GameCenter.instance.gamePanel.controller.btnBetCancel.isEnabled = false;
                GameCenter.instance.gamePanel.controller.btnBetAuto.isEnabled = false;

                GameCenter.instance.playOnceSound("betBt");
            }
        }

        /// <summary>
        /// Clears the bet and disables all four bet buttons.
        /// </summary>
        public void recvBetFailed()
        {
            clearBet();

            GameCenter.instance.gamePanel.controller.btnBet.isEnabled = false;
            GameCenter.instance.gamePanel.controller.btnBetAgain.isEnabled = false;
            GameCenter.instance.gamePanel.controller.btnBetCancel.isEnabled = false;
            GameCenter.instance.gamePanel.controller.btnBetAuto.isEnabled = false;
        }

        //private*****************
        private void clearBet()
        {
            // Zeroes the total first. Then, for each area in chip-selection mode, any held chips
            // fly back to the board before curBets, the displayed count and the stack are zeroed.
            curBetMoney = 0;

            GameCenter.instance.gamePanel.setTotalBet(0);

            for (i = 0; i < curBets.Length; i++)
            {
                if (curBets[i] > 0 && m_bSelectChip)
                {
                    flyChip(curBets[i] * 500, i, 1);
                }
                curBets[i] = 0;
                m_nTempCurBets[i] = 0;
                betChipsSelf[i].bet = 0;
            }
        }

        /// <summary>
        /// Splits money greedily into 10000, 5000, 1000 and 500 chips; 16500 gives one of each.
        /// Only one flight is made per denomination present, carrying that chip's face value, and
        /// anything below 500 is dropped. Any flyType other than 0 or 1 does nothing.
        /// </summary>
        private void flyChip(int money, int betAreaIndex, int flyType)
        {
            int value = 0;
            int[] phaseChip = new int[4];

            phaseChip[3] = money / 10000;
            money -= phaseChip[3] * 10000;

            phaseChip[2] = money / 5000;
            money -= phaseChip[2] * 5000;

            phaseChip[1] = money / 1000;
            money -= phaseChip[1] * 1000;

            phaseChip[0] = money / 500;

            if (flyType == 0) // From board to bet area-----
            {
                // Only the first flight, which carries the largest denomination, gets the
                // clickContuineAniFinish callback, so the stack is redrawn once.
                bool alreadyAddCallBack = false;
                for (int i = 3; i >= 0; i--)
                {
                    if (phaseChip[i] > 0)
                    {
                        value = m_nChipValue[i];

                        ChipAnimationMag.voidFlyFinished call = null;

                        if (!alreadyAddCallBack)
                        {
                            call = new ChipAnimationMag.voidFlyFinished(clickContuineAniFinish);
                            alreadyAddCallBack = true;
                        }

                        m_ChipAnimationMag.showAndFly(betAreaIndex, value, m_ChipButtonAnis[i].transform.position, m_transBetAreas[betAreaIndex].transform.position, false, call);
                    }
                }
            }
            else if (flyType == 1) // From bet area to board -------
            {
                // These flights have no callback; callers redraw or clear the stack themselves.
                for (int i = 3; i >= 0; i--)
                {
                    if (phaseChip[i] > 0)
                    {
                        value = m_nChipValue[i];

                        m_ChipAnimationMag.showAndFly(betAreaIndex, value, m_transBetAreas[betAreaIndex].transform.position, m_ChipButtonAnis[i].transform.position, false, null);
                    }
                }
            }
        }

        public void playChipSound()
        {
            GameCenter.instance.playOnceSound("chipBet");
        }

        /// <summary>
        /// Resets every area light.
        /// </summary>
        private void hideLight()
        {
            for (i = 0; i < m_BetAreaLights.Length; i++)
            {
                m_BetAreaLights[i].reset();
            }
        }

        /// <summary>
        /// Leaves chip-selection mode and puts the background and the board at their resting
        /// positions directly, without a tween.
        /// </summary>
        private void initBetStatePos()
        {
            m_bSelectChip = false;
            m_tpBg.transform.localPosition = m_vecBgPos1;
            m_tpChipBoard.transform.localPosition = m_vecChipBoardPos1;            
        }

        /// <summary>
        /// Only sets the flag; the layout moves are done by setShowChipUnitEffect.
        /// </summary>
        public void setSelectChipEnable(bool bEnable)
        {
            if (bEnable)
            {
                m_bSelectChip = true;
                
            }
            else
            {
                m_bSelectChip = false; 
                
            }
        }
        /// <summary>
        /// Tweens the background and the chip board over 0.3 s to the raised layout (true) or the
        /// resting one (false). When the background is already there, the board's tween is skipped
        /// too.
        /// </summary>
        public void setShowChipUnitEffect(bool bShow)
        {
            if (bShow)
            {
                
                    if (!m_tpBg.transform.localPosition.Equals(m_vecBgPos2))
                    {
                        // Each tween starts from the current position, so interrupting one halfway
                        // does not make the object jump.
                        m_tpBg.from = m_tpBg.transform.localPosition;
                        m_tpBg.to = m_vecBgPos2;
                        m_tpBg.duration = 0.3f;
                        m_tpBg.delay = 0.0f;
                        m_tpBg.ResetToBeginning();
                        m_tpBg.PlayForward();

                        m_tpChipBoard.from = m_tpChipBoard.transform.localPosition;
                        m_tpChipBoard.to = m_vecChipBoardPos2;
                        m_tpChipBoard.duration = 0.3f;
                        m_tpChipBoard.delay = 0.0f;

                        m_tpChipBoard.ResetToBeginning();
                        m_tpChipBoard.PlayForward();
                    }
                
            }
            else
            {
               
                    if (!m_tpBg.transform.localPosition.Equals(m_vecBgPos1))
                    {
                        m_tpBg.from = m_tpBg.transform.localPosition;
                        m_tpBg.to = m_vecBgPos1;
                        m_tpBg.duration = 0.3f;
                        m_tpBg.delay = 0.0f;

                        m_tpBg.ResetToBeginning();
                        m_tpBg.PlayForward();

                        m_tpChipBoard.from = m_tpChipBoard.transform.localPosition;
                        m_tpChipBoard.to = m_vecChipBoardPos1;
                        m_tpChipBoard.duration = 0.3f;
                        m_tpChipBoard.delay = 0.0f;

                        m_tpChipBoard.ResetToBeginning();
                        m_tpChipBoard.PlayForward();
                    }
                   
            }
          
        }


        public void onClickEnterBetCollider(GameObject go)
        {
            if (!GameCenter.instance.gamePanel.m_bCanBet)
                return;
        }

        /// <summary>
        /// Acts only in chip-selection mode: shows hint 1, starts the other players' chip display,
        /// selects the last chip again (selectChip ignores this if betting is closed) and checks
        /// auto play.
        /// </summary>
        public void onEnableFinished()
        {
            if(m_bSelectChip)
            {
                GameCenter.instance.gamePanel.doFlowHintEffect(1);
                GameCenter.instance.gamePanel.otherPlayerChipMag.play();
                selectChip(m_nTempChipIndex);


                GameCenter.instance.gamePanel.controller.checkAutoPlay();
            }
        }
    }
}

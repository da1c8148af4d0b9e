/*
 * Manages the player's own betting panel: four bet areas covering 50 bet slots. Taps on slots
 * arrive through MyBetUnit into clickBet. clickBet checks the game state, the balance and a
 * per-slot cap, then adds the chip value to a working copy of the bets (m_nTempSelfBets), to the
 * area's running total and to the parent's self total. It also plays a chip flight, whose callback
 * finished redraws the slot's chip stack. onClickOk copies the working bets into the parent's
 * committed m_nSelfBets, while switching areas throws away unconfirmed bets. The slot groups are
 * 0–12 and 48–49 for area 1, 13–26 for area 2, 27–41 for area 3 and 42–47 for area 4.
 */
using UnityEngine;

namespace Game27
{
    public class MyBetArea : MonoBehaviour
    {
        public BetArea m_Mother;
        public MyBetAreaUnit[] m_MyBetAreaUnits = new MyBetAreaUnit[4];
        public ChipBetAniMag[] m_chipBetAniMags = new ChipBetAniMag[4];
        public LightAndShadeAni m_aniBtnOK;
        public UIButton m_btnOK;
        public UIButton m_btnReset;
        public ChipButtonAni[] m_aniBtnChips = new ChipButtonAni[6];
        /// <summary>
        /// One unit per bet slot, indexed 0–49. Each unit is told its index in init and passes it
        /// back to clickBet when tapped.
        /// </summary>
        public MyBetUnit[] m_MyBetUnits = new MyBetUnit[50];
        /// <summary>
        /// Labels for the bet totals of all players. Any entry may be null and is then skipped.
        /// </summary>
        public UILabel[] m_txtOtherMoney = new UILabel[50];

        //目前狀態
        private int m_nState = 0;	// 0=非押注狀態 1=大(上) 2=小(左)3=中(右) 4=豹子(下)
        //目前籌碼值
        private int m_nSelectChipValue = 0;
        /// <summary>
        /// Working copy of this player's bet per slot. It is refilled from the parent's m_nSelfBets
        /// whenever an area opens and written back only by onClickOk.
        /// </summary>
        private int[] m_nTempSelfBets = new int[50];
        //目前注的區域總和
        private int[] m_nAreaTotalBet = new int[4];
        //紀錄注的區域總和
        private int[] m_nAreaRecordTotalBet = new int[4];

        /// <summary>
        /// Shared loop counter used by almost every method. A loop body must not call another
        /// method of this class that also loops with it.
        /// </summary>
        private int i;
        //目前籌碼
        private int m_nSelectChip = 0;

        //是否可選籌碼
        private bool m_bSelectChip = false;
        //是否播放選籌碼音效
        private bool m_bPlayChipSound = false;

        public void init(BetArea mother)
        {
            m_Mother = mother;
            // Slot index i becomes the id that each MyBetUnit reports when clicked.
            for (i = 0; i < m_MyBetUnits.Length; ++i)
            {
                m_MyBetUnits[i].init(this, i);
            }
            for (i = 0; i < m_aniBtnChips.Length; ++i)
            {
                UIEventListener listener = UIEventListener.Get(m_aniBtnChips[i].gameObject);
                listener.onClick = onButtonClick;
                m_aniBtnChips[i].directReset();
            }
            //init chipAni
            for (i = 0; i < m_chipBetAniMags.Length; ++i)
            {
                m_chipBetAniMags[i].init(this);
            }

            // While m_bSelectChip is still false, selectChip returns at once; the chip only
            // becomes active when setCanSelectChip(true) is called. openBetArea(0) then starts the
            // panel hidden with no area open.
            selectChip(m_nSelectChip);
            openBetArea(0);
        }

        /// <summary>
        /// on button click
        /// </summary>
        /// <param name="go"></param>
        public void onButtonClick(GameObject go)
        {
            // Button names btnChip1–btnChip6 map to chip indices 0–5; any other name is ignored.
            switch (go.name)
            {
                case "btnChip1":
                    selectChip(0);
                    break;
                case "btnChip2":
                    selectChip(1);
                    break;
                case "btnChip3":
                    selectChip(2);
                    break;
                case "btnChip4":
                    selectChip(3);
                    break;
                case "btnChip5":
                    selectChip(4);
                    break;
                case "btnChip6":
                    selectChip(5);
                    break;
            }
        }

        /// <summary>
        /// get select chip
        /// </summary>
        /// <returns></returns>
        public int getSelectChip()
        {
            return m_nSelectChip;
        }

        /// <summary>
        /// set select chip state
        /// (開局或押注時沒辦法選籌碼
        /// </summary>
        /// <param name="canSelect">是否可以選</param>
        public void setCanSelectChip(bool canSelect)
        {
            m_bSelectChip = canSelect;
            // Re-selecting the current chip with sound off lights its button without a click
            // sound. Sound is switched on afterwards, so later chip picks are heard.
            if (m_bSelectChip == true)
            {
                setPlayChipSound(false);
                selectChip(m_nSelectChip);
                setPlayChipSound(true);
            }
        }

        /// <summary>
        /// set play chip sound
        /// </summary>
        /// <param name="canPlay"></param>
        public void setPlayChipSound(bool canPlay)
        {
            m_bPlayChipSound = canPlay;
        }

        public void clickBet(int index)
        {
            // Bets are only taken while the game waits for bets, before the player has confirmed,
            // and while an area is open.
            if (m_Mother.m_Mother.m_nState != GameState.waitBet)
                return;

            if (m_Mother.isConfirmBet())
                return;

            //not in betArea, return
            if (m_nState <= 0)
                return;

            // The cap level and the balance are fixed values in offline mode and come from the
            // lobby's player info otherwise.
            int nBankerSeatID = -1;
            int selfMoney = 0;
            if (m_Mother.m_Mother.m_Root.m_bOfflineMode)
            {
                nBankerSeatID = 90;
                selfMoney = 666660;
            }
            else
            {
                nBankerSeatID = Lobby.BasicInfo.Level;
                selfMoney = Lobby.BasicInfo.Money;
            }
            // Slots 42–47 allow 1000 per level, and all other slots allow 200 per level.
            int nMaxBet = 0;
            //第二區:豹子
            if (index >= 42 && index < 48)
                nMaxBet = 1000;
            //第一區:大小
            else
                nMaxBet = 200;

            // The level is clamped to 1–50 before scaling. Level 3 on slot 44 caps at 3000, and
            // level 0 on slot 5 caps at 200. The offline 90 becomes 50, giving a cap of 50000 or
            // 10000.
            if (nBankerSeatID == 0)
                nBankerSeatID = 1;
            if (nBankerSeatID > 50)
                nBankerSeatID = 50;

            nMaxBet *= nBankerSeatID;
            //Money not enough
            if (selfMoney - (m_Mother.getSelfTotalBet() + m_nSelectChipValue) < 0)
            {
                // The balance check counts everything already bet this round plus this chip. When
                // it fails, message 677 is shown online (offline it is only logged) and nothing
                // changes.
                if (m_Mother.m_Mother.m_Root.m_bOfflineMode)
                {
                    Debug.Log("星幣不足");
                }
                else
                {

                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(677), null, null, MsgBoxType.MsgBoxType_Ok, 0.0f);
                }

                return;
            }

            // The cap applies per slot to the working bet. With a 600 cap and 500 already on the
            // slot, a 200 chip is refused, and message 678 is shown with the cap.
            if (m_nTempSelfBets[index] + m_nSelectChipValue > nMaxBet)
            {
                if (m_Mother.m_Mother.m_Root.m_bOfflineMode)
                {
                    Debug.Log("超過該下注區域最大押注額" + nMaxBet);
                }
                else
                {
                    UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(678) + "\n" + nMaxBet, null, null, MsgBoxType.MsgBoxType_Ok, 0.0f);
                }
                return;
            }

            // The area total tracks what has been added in this area since it opened. It drives
            // the OK sprite set and whether Reset is enabled.
            m_nAreaTotalBet[m_nState - 1] += m_nSelectChipValue;
            setBtnOK(m_nState - 1);
            setBtnReset(m_nState - 1);
            // Chip Ani
            m_chipBetAniMags[m_nState - 1].showAndPlay(index, m_nSelectChipValue, m_MyBetUnits[index].m_TotalChip.getLastChipPos(), finished);

            // The working bet and the slot's money label update at once. The slot's chip stack is
            // only redrawn when the flight animation calls finished.
            m_nTempSelfBets[index] += m_nSelectChipValue;
            int tempTotalMyBet = m_Mother.getSelfTotalBet() + m_nSelectChipValue;
            m_Mother.setSelfTotalBet(tempTotalMyBet);

            m_Mother.m_Mother.m_Root.playSound("chip2", false);
            //更新自己押注
            m_MyBetUnits[index].setMyMoney(m_nTempSelfBets[index]);
            m_MyBetUnits[index].setMoneyColor(0);
        }

        /// <summary>
        /// call after chip fly to bet
        /// </summary>
        /// <param name="index"></param>
        public void finished(int index)
        {
            // The working bet is read when the callback runs, so after several quick taps on one
            // slot the stack ends up showing the latest total.
            m_MyBetUnits[index].setTotalChip(m_nTempSelfBets[index]);
        }

        public bool isOpen()
        {
            if (m_nState > 0)
                return true;

            return false;
        }

        public void openBetArea(int index)
        {
            openBetArea(index, -1);
        }

        public void openBetArea(int index, int value)
        {
            // Index 0 closes the panel, 1–4 open that area, and any other value is ignored.
            if (index < 0 || index > 4)
                return;

            //open myBetArea
            if (index == 0)
            {
                // Closing needs no game-state check. It also deactivates every area's unit, stops
                // their chip flights and resets the chip buttons.
                this.gameObject.SetActive(false);
                for (i = 0; i < m_MyBetAreaUnits.Length; ++i)
                {
                    m_MyBetAreaUnits[i].close();
                    m_chipBetAniMags[i].stopAll();
                }
                //reset chip button
                for (i = 0; i < m_aniBtnChips.Length; ++i)
                {
                    m_aniBtnChips[i].directReset();
                }

            }

            //openBetArea
            if (index > 0)
            {
                // If these guards fail, the method returns before m_nState changes, so the
                // previous area stays current.
                if (m_Mother.m_Mother.m_nState != GameState.waitBet)
                    return;

                if (m_Mother.isConfirmBet())
                    return;

                // Switching away from an open area discards its unconfirmed bets. pending is the
                // working total minus the committed total across all slots (for example 300 versus
                // 100 gives 200), and it is removed from the old area total and from the parent's
                // self total.
                if (m_nState > 0 && m_nState < 5)
                {
                    m_MyBetAreaUnits[m_nState - 1].close();
                    m_chipBetAniMags[m_nState - 1].stopAll();
                    int pending = 0;
                    for (i = 0; i < m_nTempSelfBets.Length; ++i)
                        pending += m_nTempSelfBets[i] - m_Mother.m_nSelfBets[i];
                    m_nAreaTotalBet[m_nState - 1] -= pending;
                    m_Mother.setSelfTotalBet(m_Mother.getSelfTotalBet() - pending);
                }

                // The working bets are then reset to the committed bets, and the new area's slots
                // are redrawn from them.
                System.Array.Copy(m_Mother.m_nSelfBets, m_nTempSelfBets, m_nTempSelfBets.Length);
                refreshAreaBet(index);

                this.gameObject.SetActive(true);
                // value picks a scroll position from MyBetAreaUnit.m_fMove. The one-argument
                // overload passes -1, which keeps the current position.
                m_MyBetAreaUnits[index - 1].open(value);

                m_aniBtnChips[m_nSelectChip].directResetAndPlay();
            }

            // 開啟此區域下注畫面
            m_nState = index;
            // With index 0 the area index is -1, so the OK and Reset refreshes return without
            // changes.
            setBtnOK(m_nState - 1);
            setBtnReset(m_nState - 1);
            //按押注後如果此區沒有押注狀態歸0
            m_Mother.m_Mother.setBtnConfirmAni();
        }

        /// <summary>
        /// 選取籌碼
        /// </summary>
        /// <param name="index"></param>
        public void selectChip(int index)
        {
            // The index must be 0–5, and nothing happens while chip selection is disabled.
            if (index < 0 || index > 5)
                return;

            if (m_bSelectChip == false)
                return;

            if (m_nSelectChip != index)
            {
                // The previous chip's button animation is finished off before the new one plays;
                // re-selecting the same chip only replays its animation.
                m_aniBtnChips[m_nSelectChip].finisheReset();
            }

            m_nSelectChip = index;
            m_aniBtnChips[m_nSelectChip].play();

            // The chip's value comes from the game's chip table, which is indexed like the
            // buttons.
            m_nSelectChipValue = m_Mother.m_Mother.m_nChipValue[m_nSelectChip];

            if (m_bPlayChipSound)
                m_Mother.m_Mother.m_Root.playSound("chip1", false);
        }

        /// <summary>
        /// 按ok
        /// </summary>
        public void onClickOk()
        {
            // Only acts while an area is open.
            if (m_nState <= 0 || m_nState > 4)
                return;

            m_Mother.m_Mother.m_Root.playSound("button", false);
            // Confirming commits every slot's working bet to the parent, refreshes the parent's
            // display and then closes the panel.
            System.Array.Copy(m_nTempSelfBets, m_Mother.m_nSelfBets, m_nTempSelfBets.Length);
            m_Mother.refreshBet();
            openBetArea(0);
            //設定確定押注button狀態
            m_Mother.m_Mother.setBtnConfirmAni();
        }

        /// <summary>
        /// 按reset
        /// </summary>
        public void onClickReset()
        {
            if (m_nState <= 0 || m_nState > 4)
                return;

            // Reset clears only the current area's slots, using the same slot groups as
            // refreshAreaBet; area 1 covers slots 0–12 plus 48–49.
            if (m_nState == 1)
            {
                for (i = 0; i < 13; ++i)
                {
                    m_MyBetUnits[i].reset();
                    m_nTempSelfBets[i] = 0;
                }

                for (i = 48; i < 50; ++i)
                {
                    m_MyBetUnits[i].reset();
                    m_nTempSelfBets[i] = 0;
                }

            }
            else if (m_nState == 2)
            {
                for (i = 13; i < 27; ++i)
                {
                    m_MyBetUnits[i].reset();
                    m_nTempSelfBets[i] = 0;
                }

            }
            else if (m_nState == 3)
            {
                for (i = 27; i < 42; ++i)
                {
                    m_MyBetUnits[i].reset();
                    m_nTempSelfBets[i] = 0;
                }

            }
            else if (m_nState == 4)
            {
                for (i = 42; i < 48; ++i)
                {
                    m_MyBetUnits[i].reset();
                    m_nTempSelfBets[i] = 0;
                }

            }

            //計算剩餘總合
            int tempTotalMyBet = m_Mother.getSelfTotalBet() - m_nAreaTotalBet[m_nState - 1];
            // The area's running total is taken out of the parent's self total before the area
            // total is zeroed, so the two stay in step.
            m_Mother.setSelfTotalBet(tempTotalMyBet);
            //此區清0
            m_nAreaTotalBet[m_nState - 1] = 0;

            m_Mother.m_Mother.m_Root.playSound("button", false);

            setBtnOK(m_nState - 1);
            setBtnReset(m_nState - 1);
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void reset()
        {
            // Closes the panel first, then clears all 50 slots, their working bets, the
            // other-players labels and all four area totals. The recorded totals are kept;
            // clearAreaRecordBet clears those.
            openBetArea(0);
            for (i = 0; i < 50; ++i)
            {
                m_MyBetUnits[i].reset();
                m_nTempSelfBets[i] = 0;

                if (m_txtOtherMoney[i] != null)
                    m_txtOtherMoney[i].text = "0";
            }

            for (i = 0; i < 4; ++i)
            {
                m_nAreaTotalBet[i] = 0;
            }
        }

        public void setAreaRecordBet()
        {
            for (i = 0; i < 4; ++i)
            {
                // Snapshots the current area totals so that onContinueClick can restore them.
                m_nAreaRecordTotalBet[i] = m_nAreaTotalBet[i];
            }
        }

        public void clearAreaRecordBet()
        {
            for (i = 0; i < 4; ++i)
            {
                m_nAreaRecordTotalBet[i] = 0;
            }
        }

        /// <summary>
        /// 刷新所有
        /// </summary>
        public void refreshAllBet()
        {
            for (i = 0; i < 50; ++i)
            {
                // Redraws every slot from the working bets, not from the parent's committed ones.
                m_MyBetUnits[i].setTotalChip(m_nTempSelfBets[i]);
                m_MyBetUnits[i].setMyMoney(m_nTempSelfBets[i]);
                m_MyBetUnits[i].setMoneyColor(0);
            }
        }

        /// <summary>
        /// 刷新押注區數字
        /// </summary>
        /// <param name="areaIndex"></param>
        public void refreshAreaBet(int areaIndex)
        {
            //大小
            if (areaIndex == 1)
            {
                for (i = 0; i < 13; ++i)
                {
                    m_MyBetUnits[i].setTotalChip(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMyMoney(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMoneyColor(0);
                }

                for (i = 48; i < 50; ++i)
                {
                    m_MyBetUnits[i].setTotalChip(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMyMoney(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMoneyColor(0);
                }
            }
            //1~6
            else if (areaIndex == 2)
            {
                for (i = 13; i < 27; ++i)
                {
                    m_MyBetUnits[i].setTotalChip(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMyMoney(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMoneyColor(0);
                }
            }
            //10~15
            else if (areaIndex == 3)
            {
                for (i = 27; i < 42; ++i)
                {
                    m_MyBetUnits[i].setTotalChip(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMyMoney(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMoneyColor(0);
                }
            }
            //豹子
            else if (areaIndex == 4)
            {
                for (i = 42; i < 48; ++i)
                {
                    m_MyBetUnits[i].setTotalChip(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMyMoney(m_nTempSelfBets[i]);
                    m_MyBetUnits[i].setMoneyColor(0);
                }
            }
        }

        /// <summary>
        /// 續押
        /// </summary>
        public void onContinueClick()
        {
            for (i = 0; i < 4; ++i)
            {
                // Only the area totals are restored here; slot bets and their displays are not
                // touched.
                m_nAreaTotalBet[i] = m_nAreaRecordTotalBet[i];
            }
        }
		
        /// <summary>
        /// 取消押注滿注
        /// </summary>
        public void onCancelClick()
        {
            for (i = 0; i < 50; ++i)
            {
                // Zeroes only the working bets and the area totals; the parent's totals and the
                // slot displays are left as they are.
                m_nTempSelfBets[i] = 0;
            }
            for (i = 0; i < 4; ++i)
            {
                m_nAreaTotalBet[i] = 0;
            }
        }
        public void betFail()
        {
            // A failed bet clears the same state as a cancel.
            onCancelClick();
        }

        public void refreshOtherMoney()
        {
            for (i = 0; i < 50; i++)
            {
                if(m_txtOtherMoney[i] == null)
                    continue;
                // Labels 0, 3, 7 and 10 each show the sum of three consecutive totals (label 0
                // shows totals 0+1+2); every other label shows its own slot's total.
                if (i == 0)
                {
                    m_txtOtherMoney[i].text = (m_Mother.m_nTotalBets[0] + m_Mother.m_nTotalBets[1] + m_Mother.m_nTotalBets[2]).ToString();
                }
                else if (i == 3)
                {
                    m_txtOtherMoney[i].text = (m_Mother.m_nTotalBets[3] + m_Mother.m_nTotalBets[4] + m_Mother.m_nTotalBets[5]).ToString();
                }
                else if (i == 7)
                {
                    m_txtOtherMoney[i].text = (m_Mother.m_nTotalBets[7] + m_Mother.m_nTotalBets[8] + m_Mother.m_nTotalBets[9]).ToString();
                }
                else if (i == 10)
                {
                    m_txtOtherMoney[i].text = (m_Mother.m_nTotalBets[10] + m_Mother.m_nTotalBets[11] + m_Mother.m_nTotalBets[12]).ToString();
                }
                else
                {
                    m_txtOtherMoney[i].text = m_Mother.m_nTotalBets[i].ToString();
                }
            }
        }

        private void setBtnOK(int areaIndex)
        {
            // A negative index means no area is open, and the button is left unchanged.
            if (areaIndex<0)
                return;

            // A positive area total shows the bu4 sprite set and animates OK; a zero total shows
            // the bu6 set and stops the animation.
            if (m_nAreaTotalBet[areaIndex] > 0)
            {
                m_aniBtnOK.play();
                m_btnOK.normalSprite = "bu4_1";
                m_btnOK.hoverSprite = "bu4_1";
                m_btnOK.pressedSprite = "bu4_2";
                m_btnOK.disabledSprite = "bu4_3";
            }
            else
            {
                m_aniBtnOK.stop();
                m_btnOK.normalSprite = "bu6_1";
                m_btnOK.hoverSprite = "bu6_1";
                m_btnOK.pressedSprite = "bu6_2";
                m_btnOK.disabledSprite = "bu6_3";
            }
        }

        private void setBtnReset(int areaIndex)
        {
            if (areaIndex < 0)
                return;

            // Reset only becomes clickable once the current area holds a bet added since the area
            // opened.
            if (m_nAreaTotalBet[areaIndex] > 0)
                m_btnReset.isEnabled = true;
            else
                m_btnReset.isEnabled = false;
        }
    }
}

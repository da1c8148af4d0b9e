/*
 * Drives one reel column, either a left or a right bar as m_bRight selects. It fills its slot
 * units with plain icons and multi-cell line icons while spinning, then lays down the target icons
 * as it stops. Picks of 0 and 1 start a line whose cells carry 100+k or 200+k, with k counting up
 * until m_iLineIndex wraps at m_iUnitConut; picks of 2 and up are plain icons. changeIcon sets one
 * unit from its neighbour at index+1, so resetRandom and resetAssign call it from the last index
 * down to 0. Each cell has a CSlotEffect overlay whose animation ends are counted in onWildEnd,
 * and tick steps the wild cascades and the CWildFlash sweep before the base tick.
 */
using UnityEngine;
using Public;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dalnetia
{
    public class CBarUnit : Public.CBarUnit
    {
        /// <summary>
        /// True for a right bar. It then builds runs of repeated icons, stays silent on stop in
        /// turbo mode and uses the right-side wild cascade; false selects the left behaviour.
        /// </summary>
        public bool m_bRight;
        public GameObject m_goFlash;

        [HideInInspector]
        public bool m_bWildStop;
        private CWildFlash m_wildFlash;
        /// <summary>
        /// Length of the current run of identical plain icons on a right bar; getRandomPic(int)
        /// repeats the neighbour's icon while it is 1 or 2.
        /// </summary>
        private int m_iRandCount;
        /// <summary>
        /// Next segment offset within a line icon; 0 means no line is in progress, so the next cell
        /// gets a fresh pick.
        /// </summary>
        private int m_iLineIndex;
        private int m_iRandom;

        /// <summary>
        /// Ticks between cells of the left wild cascade; the right cascade uses half of it, which
        /// is 1 in integer division.
        /// </summary>
        private int WILD_DELAY_TICK = 3;
        private bool m_bNoRing;

        /// <summary>
        /// Filler cells still to generate after setStop before changeIcon reads m_aryiTarget; at 0
        /// the targets are read directly.
        /// </summary>
        private int m_iEndFlag;
        /// <summary>
        /// Overlay animation ends counted so far; reaching m_iUnitConut reports the bar as stopped.
        /// </summary>
        private int m_iWildEndCount;

        /// <summary>
        /// 0 for no cascade, 1 for the left cascade from the bottom cell up, 2 for the right
        /// cascade from the top cell down; tick resets it to 0 when done.
        /// </summary>
        private int m_iAnimateKind;
        /// <summary>
        /// One overlay per visible cell i, rebound to the unit at getIndex(i) before each state
        /// change.
        /// </summary>
        List<CSlotEffect> m_listSlotEffect = new List<CSlotEffect>();


        public override void init(Public.CBarManager mother, UIAtlas atlas, string[] arySName)
        {
            base.init(mother, atlas, arySName);

            // Line sprite names come from the manager, and line cells are sized from the bar's
            // cell height.
            for (int i = 0; i < m_listSlotUnit.Count; i++)
            {
                ((CSlotUnit)m_listSlotUnit[i]).initLine(((CBarManager)m_mother).m_arySLineName, m_iHeight);
            }

            for (int i = 0; i < m_iUnitConut; i++)
            {
                // One overlay per visible cell; the cast assumes the manager is a Dalnetia
                // CBarManager.
                CSlotEffect se = NGUITools.AddChild(gameObject, ((CBarManager)m_mother).m_prefabSlotEffect).GetComponent<CSlotEffect>();
                // Centres the overlay on cell i in the bar's local space, with rows growing
                // downward: with m_iHeight 100, cell 0 sits at y -50 and cell 1 at y -150.
                se.transform.localPosition = new Vector3(0, (-i - 0.5f) * m_iHeight, 0);
                // Right bars get overlays 2.5 times smaller than left bars.
                if (m_bRight)
                    se.transform.localScale = Vector3.one * 1.2254902f / 2.5f;
                else
                    se.transform.localScale = Vector3.one * 1.2254902f;
                // Transform.parent keeps the world placement when set, so the overlay stays over
                // its cell while living under the shared effect panel.
                se.transform.parent = ((CBarManager)m_mother).m_tmEffectPanel;
                m_listSlotEffect.Add(se);
                // Every overlay reports its Wild and WildOver animation ends here.
                se.m_funWildEnd += onWildEnd;
            }

            // The flash stores the bar's x and the manager's y as they are now; later moves are
            // not picked up.
            m_wildFlash = new CWildFlash(m_goFlash);
            m_wildFlash.init(transform.localPosition.x, m_mother.transform.localPosition.y, m_iWidth, m_bRight);

            //現在測試，壓一下機率
            if (GameRoot.TestMode)
            {
                resetRandom();
            }
        }



        /// <summary>
        /// When true, getRandomPic and getRandomPicNoPeople drop the last sprite name from their
        /// range, unless an earlier mode case applies.
        /// </summary>
        public void setNoRing(bool b)
        {
            m_bNoRing = b;
        }

        /// <summary>
        /// Prepares a spin. A target array is padded by checkTarget, while a null one sets
        /// m_iAutoStopTick to -1. Every overlay returns to Idle before the base spin starts.
        /// </summary>
        public override void setRun(int[] aryITarget)
        {
            if (aryITarget != null)
                checkTarget(ref aryITarget);
            else
                m_iAutoStopTick = -1;

            // For Bounce
            if (m_bRight)
            {
                m_iRandCount = 0;
                // Right bars measure the run of identical plain icons from position 0 so
                // getRandomPic(int) can go on repeating it. For example, icons 5, 5, 7 at
                // positions 0 to 2 give 2, and 4, 4, 4 give 3.
                for (int i = 0; i < 3; i++)
                {
                    // A line cell, a bonus or a free icon at position 0 leaves the count at 0.
                    if (m_listSlotUnit[getIndex(0)].getIconIndex() >= 100 || m_listSlotUnit[getIndex(0)].getIconIndex() == GameRoot.BonusIconIndex || m_listSlotUnit[getIndex(0)].getIconIndex() == GameRoot.FreeIconIndex)
                        break;
                    if (m_iRandCount > 0 && m_listSlotUnit[getIndex(i)].getIconIndex() != m_listSlotUnit[getIndex(i - 1)].getIconIndex())
                        break;
                    m_iRandCount++;
                }
            }

            resetAllSlotUnit();
            base.setRun(aryITarget);
        }

        public override void setStop()
        {
            // Filler cells before targets begin: twice the cell count minus the padding
            // checkTarget added. With m_iUnitConut 4, an unpadded 4-entry target gives 8 and one
            // padded to 7 entries gives 5.
            m_iEndFlag = m_iUnitConut * 2 - (m_aryiTarget.Length - m_iUnitConut);
            base.setStop();
        }

        /// <summary>
        /// Clears run, line and filler state and marks a wild stop, so changeIcon reads targets at
        /// once and onFinish plays the wild cascade.
        /// </summary>
        public override void setStrongStop()
        {
            m_iEndFlag = 0;
            m_iRandCount = 0;
            m_iLineIndex = 0;
            m_iWildEndCount = 0;
            m_bWildStop = true;

            base.setStrongStop();
        }

        /// <summary>
        /// Stores the target, padded by checkTarget when it ends in a line run, without starting a
        /// spin.
        /// </summary>
        public void setTarget(int[] aryITarget)
        {
            checkTarget(ref aryITarget);
            m_aryiTarget = aryITarget;
        }

        private int iTemp;
        /// <summary>
        /// Only right bars react. In turbo with the bar already Idle the cascade plays at once;
        /// otherwise setStrongStop sets m_bWildStop, so onFinish plays it when the bar stops.
        /// </summary>
        public void setRightWildEffect()
        {
            if (!m_bRight)
                return;

            if (((CBarManager)m_mother).m_bTurbo && m_eStep == enuStep.Idle)
                PlayWildEffect();
            else
                setStrongStop();
        }
        IEnumerator setDelayWildEffect()
        {
            yield return new WaitForSeconds(0.1f);
            setStrongStop();

        }

        public void setSlotUnitWild(int index)
        {
            // index is a visible cell; the overlay is bound to the unit shown there before
            // switching to Wild.
            m_listSlotEffect[index].p_slotUnit = (CSlotUnit)m_listSlotUnit[getIndex(index)];
            m_listSlotEffect[index].setEffect(CSlotEffect.enuState.Wild);
        }

        public void setFreeGameIcon()
        {
            // Target index i is treated as visible cell i, and each match with the free icon gets
            // the FreeGame overlay.
            for (int i = 0; i < m_aryiTarget.Length; i++)
            {
                if (m_aryiTarget[i] == GameRoot.FreeIconIndex)
                {
                    m_listSlotEffect[i].p_slotUnit = (CSlotUnit)m_listSlotUnit[getIndex(i)];
                    m_listSlotEffect[i].setEffect(CSlotEffect.enuState.FreeGame);
                }
            }
        }

        public void setBonusGameIcon()
        {
            // Same position matching as setFreeGameIcon, for the bonus icon.
            for (int i = 0; i < m_aryiTarget.Length; i++)
            {
                if (m_aryiTarget[i] == GameRoot.BonusIconIndex)
                {
                    m_listSlotEffect[i].p_slotUnit = (CSlotUnit)m_listSlotUnit[getIndex(i)];
                    m_listSlotEffect[i].setEffect(CSlotEffect.enuState.BonusGame);
                }
            }
        }

        /// <summary>
        /// An overlay already Idle is skipped by setEffect; the others re-enable their slot unit.
        /// </summary>
        public void resetAllSlotUnit()
        {
            for (int i = 0; i < m_listSlotEffect.Count; i++)
            {
                m_listSlotEffect[i].p_slotUnit = (CSlotUnit)m_listSlotUnit[getIndex(i)];
                m_listSlotEffect[i].setEffect(CSlotEffect.enuState.Idle);
            }
        }

        /// <summary>
        /// Cells showing the wild icon with an active overlay play WildOver and report to onWildEnd
        /// when it ends; every other visited cell reports at once.
        /// </summary>
        public void resetWildOver()
        {
            // Starts the count fresh so earlier Wild ends do not carry over.
            m_iWildEndCount = 0;
            for (int i = 0; i < m_listSlotUnit.Count - 1; i++)
            {
                if (((CSlotUnit)m_listSlotUnit[getIndex(i)]).getIconIndex() == GameRoot.WildIconIndex && !m_listSlotEffect[i].isIdle())
                {
                    m_listSlotEffect[i].p_slotUnit = (CSlotUnit)m_listSlotUnit[getIndex(i)];
                    m_listSlotEffect[i].setEffect(CSlotEffect.enuState.WildOver);
                }
                else
                {
                    onWildEnd();
                }
            }
        }




        #region Test



        /// <summary>
        /// Left bars keep the stop tick and tell the manager a left wild starts when every target
        /// equals 2. Right bars in wild-stop get -1 instead of iTick.
        /// </summary>
        public void setAutoStopTick(int iTick)
        {
            if (!m_bRight)
            {
                m_bWildStop = true;
                for (int i = 0; i < m_aryiTarget.Length; i++)
                {
                    if (m_aryiTarget[i] != 2)
                    {
                        m_bWildStop = false;
                        break;
                    }
                }
                if (m_bWildStop)
                    ((CBarManager)m_mother).onLeftWildStart(name);
                m_iAutoStopTick = iTick;
            }
            else
            {
                if (m_bWildStop)
                    m_iAutoStopTick = -1;
                else
                    m_iAutoStopTick = iTick;
            }
        }

        /// <summary>
        /// Integer Random.Range excludes its upper bound, so Length - 2 drops the last two sprite
        /// names and Length - 1 drops the last one.
        /// </summary>
        protected override int getRandomPic()
        {
            // 可觸發「scatter可互撈」，但是不可有圖案可撈時保持原樣
            if ((((CBarManager)m_mother).isFreeMode() || m_bRight && m_bWildStop))
                return UnityEngine.Random.Range(0, m_mother.m_arySName.Length - 2);
            else if (m_bNoRing)
                return UnityEngine.Random.Range(0, m_mother.m_arySName.Length - 1);
            else
                return base.getRandomPic();
        }

        /// <summary>
        /// Starts at 2, so it never yields 0 or 1 and cannot start a line. The upper bound follows
        /// getRandomPic's rules, except that the right wild-stop case is not checked.
        /// </summary>
        int getRandomPicNoPeople()
        {
            if (((CBarManager)m_mother).isFreeMode())
                return UnityEngine.Random.Range(2, m_mother.m_arySName.Length - 2);
            else if (m_bNoRing)
                return UnityEngine.Random.Range(2, m_mother.m_arySName.Length - 1);
            else
                return UnityEngine.Random.Range(2, m_mother.m_arySName.Length);
        }

        /// <summary>
        /// On right bars, no run means a fresh pick, and a run of 1 or 2 repeats the neighbour at
        /// iUnitIndex+1. From 3 on, half the time a fresh pick that differs from the neighbour ends
        /// the run.
        /// </summary>
        int getRandomPic(int iUnitIndex)
        {
            if (m_bRight)
            {
                if (m_iRandCount == 0)
                    return getRandomPic();
                else if (m_iRandCount > 2 && UnityEngine.Random.Range(0, 2) == 0)
                {
                    m_iRandom = getRandomPic();
                    if (m_iRandom != m_listSlotUnit[getIndex(iUnitIndex + 1)].getIconIndex())
                    {
                        m_iRandCount = 0;
                        return m_iRandom;
                    }
                }
                return m_listSlotUnit[getIndex(iUnitIndex + 1)].getIconIndex();
            }
            else
                return getRandomPic();
        }

        /// <summary>
        /// Without bEnd the unit spins freely. With bEnd, m_iEndFlag filler cells are spent first,
        /// then m_aryiTarget is read from its end backwards, one entry per call.
        /// </summary>
        protected override void changeIcon(int iUnitIndex, bool bEnd)
        {
            if (!bEnd)
            {
                if (m_iLineIndex == 0)
                {
                    m_iRandom = getRandomPic(iUnitIndex);
                    // Plain picks lengthen a right-bar run unless they are bonus or free.
                    if (m_iRandom >= 2)
                    {
                        if (m_bRight && m_iRandom != GameRoot.BonusIconIndex && m_iRandom != GameRoot.FreeIconIndex)
                            m_iRandCount++;
                        m_listSlotUnit[getIndex(iUnitIndex)].setIcon(m_iRandom);
                    }
                    else
                    {
                        if (m_iRandom == 0)
                            m_listSlotUnit[getIndex(iUnitIndex)].setLineIcon(100);
                        else if (m_iRandom == 1)
                            m_listSlotUnit[getIndex(iUnitIndex)].setLineIcon(200);
                        // The line has its first cell; following calls continue it.
                        m_iLineIndex++;
                    }
                }
                else
                {
                    // With m_iUnitConut 4, neighbour 101 gives 102. Neighbour 103 would give
                    // segment 4, out of range, so the line restarts at 100 + m_iLineIndex, as it
                    // also does after a plain neighbour.
                    int iTemp = m_listSlotUnit[getIndex(iUnitIndex + 1)].getIconIndex() + 1;
                    if (iTemp < 100 || iTemp % 100 >= m_iUnitConut)
                        iTemp = 100 + m_iLineIndex;

                    m_listSlotUnit[getIndex(iUnitIndex)].setLineIcon(iTemp);

                    // After m_iUnitConut cells the line is complete, and the next call picks
                    // afresh.
                    m_iLineIndex++;
                    if (m_iLineIndex == m_iUnitConut)
                        m_iLineIndex = 0;
                }
            }
            else
            {
                if (m_iEndFlag != 0)
                {
                    // A line already under way is finished before any other filler.
                    if (m_iLineIndex != 0)
                    {
                        // 這邊也有補足「為什麼最右側為生肖線，左側接近結束時，有機率生肖線會與中間線斷開」的功能
                        changeIcon(0, false);
                    }
                    else if (m_bRight)
                    {
                        // A run keeps copying the neighbour. It ends once it has at least 3 cells
                        // while more than 2 fillers remain, so the last fillers may extend it.
                        if (m_iRandCount != 0)
                        {
                            m_listSlotUnit[getIndex(iUnitIndex)].setIcon(m_listSlotUnit[getIndex(iUnitIndex + 1)].getIconIndex());

                            m_iRandCount++;
                            if (m_iRandCount > 2 && m_iEndFlag > 2)
                                m_iRandCount = 0;
                        }
                        else
                        {
                            // Fresh picks, which may start a line, happen while m_iEndFlag is at
                            // least m_iUnitConut + 3 or exactly m_iUnitConut; otherwise a non-line
                            // icon starts a new run. With m_iUnitConut 4, that means flags 7 and
                            // up, and 4.
                            if (m_iEndFlag >= m_iUnitConut + 3 || m_iEndFlag == m_iUnitConut)
                            {
                                changeIcon(0, false);
                            }
                            else
                            {
                                // 這邊將getRandomPic()換成getRandomPicNoPeople()， 
                                // 跟重力blast一樣，將人頭過濾
                                m_listSlotUnit[getIndex(iUnitIndex)].setIcon(getRandomPicNoPeople());
                                m_iRandCount++;
                            }
                        }
                    }
                    else
                    {
                        // A line started when m_iEndFlag equals m_iUnitConut has exactly
                        // m_iUnitConut - 1 fillers left to finish in, and those fillers cannot
                        // start another line.
                        if (m_iEndFlag >= m_iUnitConut)
                        {
                            changeIcon(0, false);
                        }
                        else
                        {
                            // 這邊也有補足「為什麼某輪左側全滿，右側不會停讓左側連線」的原因
                            // 跟重力blast一樣，將人頭過濾
                            m_listSlotUnit[getIndex(iUnitIndex)].setIcon(getRandomPicNoPeople());
                        }
                    }
                    m_iEndFlag--;
                }
                else
                {

                    // The first call after the fillers reads the last entry, and m_iEndCount moves
                    // one entry back per call.
                    int iTemp = m_aryiTarget[m_aryiTarget.Length - m_iEndCount - 1];
                    if (m_iLineIndex == 0)
                    {
                        if (iTemp == 0)
                        {
                            m_listSlotUnit[getIndex(iUnitIndex)].setLineIcon(100);
                            m_iLineIndex++;
                        }
                        else if (iTemp == 1)
                        {
                            m_listSlotUnit[getIndex(iUnitIndex)].setLineIcon(200);
                            m_iLineIndex++;
                        }
                        else
                            m_listSlotUnit[getIndex(iUnitIndex)].setIcon(iTemp);
                    }
                    else
                    {
                        // Inside a line the target entry is not used; the segment follows the
                        // neighbour, so the padded line entries stay continuous.
                        m_listSlotUnit[getIndex(iUnitIndex)].setLineIcon(m_listSlotUnit[getIndex(iUnitIndex + 1)].getIconIndex() + 1);
                        m_iLineIndex++;
                        if (m_iLineIndex == m_iUnitConut)
                            m_iLineIndex = 0;
                    }
                    m_iEndCount++;
                }
            }
        }

        /// <summary>
        /// Fills the bar with a random resting layout, starting from the last unit. A line is
        /// entered at a random segment from 0 to m_iUnitConut - 1. Does nothing with no units. The
        /// run count is cleared at the end.
        /// </summary>
        public void resetRandom()
        {
            if (m_listSlotUnit.Count == 0)
                return;

            m_iRandCount = 0;
            m_iLineIndex = 0;
            m_iRandom = getRandomPic();
            if (m_iRandom == 0)
            {
                m_iLineIndex = UnityEngine.Random.Range(0, m_iUnitConut);
                ((CSlotUnit)m_listSlotUnit[getIndex(m_iUnitConut - 1)]).setLineIcon(100 + m_iLineIndex);
                m_iLineIndex++;
                if (m_iLineIndex == m_iUnitConut)
                    m_iLineIndex = 0;
            }
            else if (m_iRandom == 1)
            {
                m_iLineIndex = UnityEngine.Random.Range(0, m_iUnitConut);
                ((CSlotUnit)m_listSlotUnit[getIndex(m_iUnitConut - 1)]).setLineIcon(200 + m_iLineIndex);
                m_iLineIndex++;
                if (m_iLineIndex == m_iUnitConut)
                    m_iLineIndex = 0;
            }
            else
            {
                if (m_bRight && m_iRandom != GameRoot.BonusIconIndex && m_iRandom != GameRoot.FreeIconIndex)
                    m_iRandCount = UnityEngine.Random.Range(0, 3);
                m_listSlotUnit[getIndex(m_iUnitConut - 1)].setIcon(m_iRandom);
            }

            for (int i = m_iUnitConut - 2; i >= 0; i--)
            {
                changeIcon(i, false);
            }
            m_iRandCount = 0;
        }

        /// <summary>
        /// Shows the target layout without a spin; changeIcon reads targets only while m_iEndFlag
        /// is 0.
        /// </summary>
        public void resetAssign(int[] aryITarget)
        {
            m_aryiTarget = aryITarget;
            m_iLineIndex = 0;
            m_iEndCount = 0;
            if (m_aryiTarget[m_aryiTarget.Length - 1] < 2)
            {
                // The last cell's segment is m_iUnitConut - 1 minus the matching line entries
                // before it. With m_iUnitConut 4 and targets 5,0,0,0, two matches give segment 1:
                // unit 3 shows 101, units 2 and 1 get 102 and 103, and unit 0 gets 5.
                m_iLineIndex = m_iUnitConut - 1;
                for (int i = m_aryiTarget.Length - 2; i >= 0; i--)
                {
                    if (m_aryiTarget[i] > 1)
                        break;
                    if (m_aryiTarget[i] != m_aryiTarget[i + 1])
                        break;
                    m_iLineIndex--;
                }
                if (m_aryiTarget[m_aryiTarget.Length - 1] == 0)
                    ((CSlotUnit)m_listSlotUnit[getIndex(m_iUnitConut - 1)]).setLineIcon(100 + m_iLineIndex);
                else if (m_aryiTarget[m_aryiTarget.Length - 1] == 1)
                    ((CSlotUnit)m_listSlotUnit[getIndex(m_iUnitConut - 1)]).setLineIcon(200 + m_iLineIndex);

                m_iLineIndex++;
                if (m_iLineIndex == m_iUnitConut)
                    m_iLineIndex = 0;
            }
            else
                m_listSlotUnit[getIndex(m_iUnitConut - 1)].setIcon(m_aryiTarget[m_aryiTarget.Length - 1]);

            // The last entry is used, so changeIcon starts at the one before it.
            m_iEndCount++;
            for (int i = m_iUnitConut - 2; i >= 0; i--)
            {
                changeIcon(i, true);
            }
        }

        /// <summary>
        /// Pads a target ending in a run of equal line entries (0 or 1) so the whole line fits. The
        /// run length iFlag is counted from the end, then m_iUnitConut - iFlag copies of entry
        /// m_iUnitConut - 1 are appended. With m_iUnitConut 4, 5,3,0,0 gives iFlag 2 and becomes
        /// 5,3,0,0,0,0. An all-line target is unchanged. Array.Resize hands the caller a new array
        /// through ref.
        /// </summary>
        void checkTarget(ref int[] aryITarget)
        {
            int iFlag = 0;
            for (int i = aryITarget.Length - 1; i >= 0; i--)
            {
                if (aryITarget[i] > 1)
                    break;
                if (iFlag > 0 && aryITarget[i] != aryITarget[i + 1])
                    break;
                iFlag++;
            }
            if (iFlag >= aryITarget.Length)
                iFlag = 0;

            if (iFlag != 0)
            {
                Array.Resize<int>(ref aryITarget, aryITarget.Length + m_iUnitConut - iFlag);
                for (int i = m_iUnitConut; i < aryITarget.Length; i++)
                {
                    aryITarget[i] = aryITarget[m_iUnitConut - 1];
                }
            }
        }
        #endregion


        public override void tick()
        {
            if (m_iAnimateKind != 0)
            {
                if (m_iAnimateKind == 1)
                {
                    // With m_iUnitConut 4, cells 3, 2, 1 and 0 turn Wild at ticks 0, 3, 6 and 9.
                    // After tick 9 the cascade ends and the manager hears the left wild ended.
                    if (m_iTickTime % WILD_DELAY_TICK == 0)
                    {
                        iTemp = m_iUnitConut - 1 - m_iTickTime / WILD_DELAY_TICK;
                        m_listSlotEffect[iTemp].p_slotUnit = (CSlotUnit)m_listSlotUnit[getIndex(iTemp)];
                        m_listSlotEffect[iTemp].setEffect(CSlotEffect.enuState.Wild);
                    }
                    m_iTickTime++;
                    if (m_iTickTime > WILD_DELAY_TICK * (m_iUnitConut - 1))
                    {
                        m_iAnimateKind = 0;
                        m_iTickTime = 0;
                        ((CBarManager)m_mother).onLeftWildEnd(name);
                    }
                }
                else if (m_iAnimateKind == 2)
                {
                    // Steps every tick from cell 0 downward, setting icon 2 and the Wild overlay
                    // on each.
                    iTemp = WILD_DELAY_TICK / 2;
                    // 目前如果單線的話，圖是由右至左轉成照片并有動畫，
                    // 雙線的話，圖是由左至右再轉成照片，最後才進動畫
                    // 所以第一個if是在判斷m_iTickTime遇到的倍數時，是要作雙線還是單線
                    if (m_iTickTime % iTemp == 0)
                    {
                        ((CSlotUnit)m_listSlotUnit[getIndex(m_iTickTime / iTemp)]).setIcon(2);
                        m_listSlotEffect[m_iTickTime / iTemp].p_slotUnit = (CSlotUnit)m_listSlotUnit[getIndex(m_iTickTime / iTemp)];
                        m_listSlotEffect[m_iTickTime / iTemp].setEffect(CSlotEffect.enuState.Wild);
                    }
                    m_iTickTime++;
                    if (m_iTickTime > iTemp * (m_iUnitConut - 1))
                    {
                        m_iAnimateKind = 0;
                        m_iTickTime = 0;
                    }
                }
            }
            // The flash and base tick run on every call, cascade or not.
            m_wildFlash.tick();
            base.tick();
        }

        /// <summary>
        /// A right bar in wild-stop turns Idle without the base finish; outside turbo it starts its
        /// cascade now, and in turbo setRightWildEffect starts it. A left bar in wild-stop starts
        /// its cascade, flash and sound, then finishes normally.
        /// </summary>
        protected override void onFinish()
        {
            if (m_bRight)
            {
                if (m_bWildStop)
                {
                    setStep(enuStep.Idle);
                    if (((CBarManager)m_mother).m_bTurbo)
                        return;
                    PlayWildEffect();
                }
                else
                    base.onFinish();
            }
            else
            {
                if (m_bWildStop)
                {
                    m_iAnimateKind = 1;
                    m_iTickTime = 0;
                    m_wildFlash.play();
                    CSoundPlayer._instance.PlayOnce((int)enuSoundName.Type3_Wild);
                }
                base.onFinish();
            }
        }

        /// <summary>
        /// Once m_iUnitConut ends are counted, the manager hears the bar stopped and the count
        /// restarts.
        /// </summary>
        void onWildEnd()
        {
            m_iWildEndCount++;
            if (m_iWildEndCount >= m_iUnitConut)
            {
                m_iWildEndCount = 0;
                m_mother.onBarStop();
            }
        }

        protected override void playStopSound()
        {
            if (m_bRight)
            {
                if (!((CBarManager)m_mother).m_bTurbo)
                    CSoundPlayer._instance.PlayOnce((int)enuSoundName.Stop_2);
            }
            else
            {
                CSoundPlayer._instance.PlayOnce((int)enuSoundName.Stop_1);
                // 這邊在處理快轉結束的問題。
                // 快轉結束在這首次發生，通知Manager快轉結束
                if (((CBarManager)m_mother).m_bTurbo && m_bWildStop)
                    ((CBarManager)m_mother).onLeftWildEnd(name);
            }
        }

        /// <summary>
        /// Clearing m_bWildStop restores the normal random range and lets setAutoStopTick use a
        /// real stop tick again.
        /// </summary>
        private void PlayWildEffect()
        {
            m_iAnimateKind = 2;
            m_iTickTime = 0;
            m_bWildStop = false;
            m_wildFlash.play();
            CSoundPlayer._instance.PlayOnce((int)enuSoundName.Type3_WildParticle);
        }
    }
}

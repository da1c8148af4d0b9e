/*
 * Runs the left and right bar managers as one machine. It splits an 80-entry result into 20 left
 * and 60 right entries, starts both managers, staggers their stop ticks and routes per-cell wild,
 * free and bonus requests. Two start sounds loop while spinning. onBarStop counts the managers'
 * finish events: the first stops loop 1, and the second stops loop 2 and raises m_funFinish. play
 * and resetWildOver set that count to 2, so each must come before the finishes it should count.
 */
using UnityEngine;

namespace Dalnetia
{
    public class CSlotBarMachine : MonoBehaviour
    {
        /// <summary>
        /// Bars per manager touched by Start and setAutoStopTick; also scales the right side's stop
        /// offset.
        /// </summary>
        const int INT_STOP_SPACE = 5;
        public CBarManager m_barMgrLeft;
        public CBarManager m_barMgrRight;
        [HideInInspector]
        public bool        m_bFreeMode;

        public delegate void FUNDEF_FinishEvent();
        public event FUNDEF_FinishEvent m_funFinish;

        void Start()
        {
            m_barMgrLeft.init(this);
            m_barMgrRight.init(this);

            m_barMgrLeft.m_funFinish += onBarStop;
            m_barMgrRight.m_funFinish += onBarStop;

            // Bars 1 and 3 get setNoRing(true); each manager needs at least five bar units.
            for (int i = 0; i < INT_STOP_SPACE; i++)
            {
                ((CBarUnit)m_barMgrLeft.m_listBarUnit[i]).setNoRing(!(i % 2 == 0));
                ((CBarUnit)m_barMgrRight.m_listBarUnit[i]).setNoRing(!(i % 2 == 0));
            }
        }

        int m_iStopCount;
        /// <summary>
        /// Each call refills and passes these same two arrays. Array.Copy throws if the input has
        /// fewer than 80 entries.
        /// </summary>
        int[] m_aryITargetLeft = new int[20];
        int[] m_aryITargetRight = new int[60];

        public void play(int[] aryITarget)
        {
            CSoundPlayer._instance.PlayLoop((int)Dalnetia.enuSoundName.Start_1, 1);
            CSoundPlayer._instance.PlayLoop((int)Dalnetia.enuSoundName.Start_2, 2);
            System.Array.Copy(aryITarget, m_aryITargetLeft, 20);
            System.Array.Copy(aryITarget, 20, m_aryITargetRight, 0, 60);

            m_barMgrLeft.play(1, m_aryITargetLeft);
            m_barMgrRight.play(1, m_aryITargetRight);
            m_iStopCount = 2;
        }

        public void play()
        {
            // 快轉音效
            CSoundPlayer._instance.PlayLoop((int)Dalnetia.enuSoundName.Start_1, 1);
            CSoundPlayer._instance.PlayLoop((int)Dalnetia.enuSoundName.Start_2, 2);

            m_barMgrLeft.play(1, null);
            m_barMgrRight.play(1, null);
            m_iStopCount = 2;
        }




        #region Test

        /// <summary>
        /// Outside turbo each bar stops 5 ticks after the previous one, and the right side starts
        /// 15 later. iTick 10 gives left 10, 15, 20, 25, 30 and right 25 to 45. Right bars in
        /// wild-stop keep -1.
        /// </summary>
        public void setAutoStopTick(int iTick, bool bTurbo = false)
        {
            for (int i = 0; i < INT_STOP_SPACE; i++)
            {
                m_barMgrLeft.m_bTurbo = bTurbo;
                m_barMgrRight.m_bTurbo = bTurbo;

                if (bTurbo)
                {
                    // 快轉秒停
                    ((CBarUnit)m_barMgrLeft.m_listBarUnit[i]).setAutoStopTick(24);
                    ((CBarUnit)m_barMgrRight.m_listBarUnit[i]).setAutoStopTick(10);
                }
                else
                {
                    ((CBarUnit)m_barMgrLeft.m_listBarUnit[i]).setAutoStopTick(iTick + i * 5);
                    ((CBarUnit)m_barMgrRight.m_listBarUnit[i]).setAutoStopTick(iTick + (INT_STOP_SPACE*3) + i * 5);
                }
            }
        }

        public void setTarget(int[] aryITarget)
        {
            System.Array.Copy(aryITarget, m_aryITargetLeft, 20);
            System.Array.Copy(aryITarget, 20, m_aryITargetRight, 0, 60);

            m_barMgrLeft.setTarget(m_aryITargetLeft);
            m_barMgrRight.setTarget(m_aryITargetRight);
        }

        public void setRightWild(int index)
        {
            ((CBarUnit)m_barMgrRight.m_listBarUnit[index]).setRightWildEffect();
        }

        /// <summary>
        /// 初始化時，右邊BarUnit狀態設為靜態
        /// </summary>
        /// <param name="index"></param>
        public void initRightWild(int index)
        {
            ((CBarUnit)m_barMgrRight.m_listBarUnit[index]).m_bWildStop = true;
        }

        /// <summary>
        /// Indices 0 to 19 map to left bar index/4, cell index%4. From 20 up, index-20 maps over 12
        /// cells, so 45 becomes right bar 2, cell 1.
        /// </summary>
        public void setSingleWild(int index)
        {
            if (index < 20)
            {
                m_barMgrLeft.setSingleWild(index / 4, index % 4);
            }
            else
            {
                index -= 20;
                m_barMgrRight.setSingleWild(index / 12, index % 12);
            }
        }

        public void setFreeIcon()
        {
            m_barMgrLeft.setFreeGameEffect();
            m_barMgrRight.setFreeGameEffect();
        }

        public void setBonusIcon()
        {
            m_barMgrLeft.setBonusGameEffect();
            m_barMgrRight.setBonusGameEffect();
        }

        public void resetSlot()
        { 
            m_barMgrLeft.resetSlot();
            m_barMgrRight.resetSlot();
        }

        public void resetWildOver()
        {
            // Re-arms the finish counter so the next two manager finishes raise m_funFinish again.
            m_iStopCount = 2;
            m_barMgrLeft.resetWildOver();
            m_barMgrRight.resetWildOver();
        }

        public void resetRandom()
        { 
            m_barMgrLeft.resetRandom();
            m_barMgrRight.resetRandom();
        }

        public void resetAssign(int[] aryITarget)
        {
            System.Array.Copy(aryITarget, m_aryITargetLeft, 20);
            System.Array.Copy(aryITarget, 20, m_aryITargetRight, 0, 60);

            m_barMgrLeft.resetAssign(m_aryITargetLeft);
            m_barMgrRight.resetAssign(m_aryITargetRight);
        }

        #endregion

        void onBarStop()
        {
            // A finish arriving after the count has reached 0 drives it negative and triggers
            // nothing.
            m_iStopCount--;
            if (m_iStopCount == 1)
            {
                // 停止快轉
                CSoundPlayer._instance.StopLoop(1);
            }
            else if (m_iStopCount == 0)
            {
                CSoundPlayer._instance.StopLoop(2);
                if (m_funFinish != null)
                    m_funFinish();
            }
        }
    }
}

/*
 * Drives one vertical reel of slot icons: it builds the icon objects, scrolls them through a
 * per-tick state machine, feeds random icons while spinning and preset targets while stopping,
 * then settles with a damped bounce and raises Finish. The list holds two more icons than visible
 * rows, one hidden above and one below, so every row accessor adds one to its row index. A caller
 * sets targets with SetTarget, starts with SetRun, stops with SetStop or SetAllStop, and calls
 * tick once per frame. The other setters restyle icons already in place.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game29
{
    public class CFreeBar : MonoBehaviour 
    {
        /// <summary>
        /// tick has branches for RUN, SPEEDUP, SLOWDOWN, STOP and SHOCK; NO_ACTION returns at once
        /// and DOWN has no branch, so the reel stays where it is.
        /// </summary>
        public enum enuStatus
        {
            NO_ACTION,
            RUN,
            SPEEDUP,
            SLOWDOWN,
            STOP,
            SHOCK,
            DOWN,
        };

        public delegate void Delegate();
        public Delegate Finish;

        /// <summary>
        /// Growth factor applied to the speed every tick in RUN and SPEEDUP.
        /// </summary>
        private const float m_fSpeed = 1.5f;
        [HideInInspector]
        public enuStatus m_enuStatus = enuStatus.NO_ACTION;

        private List<SlotIcon> m_SlotIconList = new List<SlotIcon>();

        public GameObject m_SlotUnitPrefab;
        public int m_SlotIconCount = 3;
        public bool m_bWild = false;
        bool m_bLockWild = false;
        public int index = 0;

        private int m_iHeight = 0;
        /// <summary>
        /// Vertical offset of the whole strip in pixels; fixPositioning places icon i at this
        /// offset plus (2 - i) row heights.
        /// </summary>
        private float m_fCurrentHead = 0f;
        private float m_fCurrentSpeed = 1f;
        private int m_iEndCount = 0;
        /// <summary>
        /// One target icon per visible row, filled through SetTarget; its three slots match the
        /// default m_SlotIconCount of 3.
        /// </summary>
        private int[] m_aryiTarget = new int[3];
        private Vector3 m_v3FixPos = Vector3.zero;
        private float m_fStopDegree = 0f;
        public bool InBonus = false;
        int RandomIndex = -1;
        const float m_fMaxSpeed = 105f;

        private void Awake()
        {
            // Row spacing is the prefab sprite height less 30, so neighbouring icons overlap by 30
            // pixels.
            m_iHeight = m_SlotUnitPrefab.GetComponent<UISprite>().height - 30;

            GameObject tempObj;
            Vector2 v2 = Vector2.zero;
            Vector3 ve = Vector3.one;
            // With the default three rows this makes five icons at y = 2h, h, 0, -h, -2h; only the
            // first and last, the hidden ones, get an icon below.
            for (int i = 0; i < m_SlotIconCount + 2; i++)
            {
                tempObj = NGUITools.AddChild(gameObject, m_SlotUnitPrefab);
                tempObj.transform.parent = transform;
                v2.y = m_iHeight * 2 - m_iHeight * i;
                tempObj.transform.localPosition = v2;
                tempObj.transform.localScale = ve;

                m_SlotIconList.Add(new SlotIcon(tempObj));
            }

            //隨機主題或野生初始icon
            if (m_bWild == true)
            {
                // Random.Range with integers excludes its upper bound, so this gives 0 to 8. The
                // range below gives 10 to 14, and 0 to 15 with 9 rerolled gives any icon from 0 to
                // 14 except 9.
                m_SlotIconList[0].SetIcon(Random.Range(0, 9));
                m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(Random.Range(0, 9));
            }
            else if (m_bLockWild)
            {
                m_SlotIconList[0].SetIcon(Random.Range(10, 15));
                m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(Random.Range(10, 15));
            }
            else
            {
                int index = Random.Range(0, 15);
                while (index == 9)
                {
                    index = Random.Range(0, 9);
                }
                m_SlotIconList[0].SetIcon(index);
                index = Random.Range(0, 15);
                while (index == 9)
                {
                    index = Random.Range(0, 9);
                }
                m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(index);
            }
        }

        public void Init()
        {
            for (int i = 0; i < m_SlotIconCount + 2; i++)
            {
                m_SlotIconList[i].m_Trans.localPosition = new Vector3(0f, m_iHeight * 2 - m_iHeight * i, 0f);
            }
        }

        void Start() 
        {
        }

        /// <summary>
        /// Called once per frame by the owner; each branch moves m_fCurrentHead and then
        /// repositions the icons through fixPositioning.
        /// </summary>
        public void tick() 
        {
            if (m_enuStatus == enuStatus.NO_ACTION) return;
            if (m_enuStatus == enuStatus.RUN)
            {
                // RUN pushes the strip up until it has moved half a row, then hands over to
                // SPEEDUP; SetRun skips this phase.
                m_fCurrentSpeed *= m_fSpeed;
                m_fCurrentHead += m_fCurrentSpeed;
                if (m_fCurrentHead >= m_iHeight / 2)
                {
                    m_enuStatus = enuStatus.SPEEDUP;
                }
                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.SPEEDUP)
            {
                m_fCurrentSpeed *= m_fSpeed;
                if (m_fCurrentSpeed > m_fMaxSpeed)
                {
                    m_fCurrentSpeed = m_fMaxSpeed;
                }
                // Scrolling runs downward. When the offset drops to zero or below it gains a row
                // height back and the bottom icon moves to the top of the list, so the same five
                // objects cycle and none are created.
                m_fCurrentHead -= m_fCurrentSpeed;
                if (m_fCurrentHead <= 0f)
                {
                    m_fCurrentHead += m_iHeight;
                    m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
                    m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);
                    // While spinning, the icon arriving in the hidden top slot gets a random face.
                    ChangeIcon(0, false);
                }
                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.SLOWDOWN)
            {
                // SLOWDOWN keeps the speed given by SetStop or SetAllStop, with no growth and no
                // cap.
                m_fCurrentHead -= m_fCurrentSpeed;
                if (m_fCurrentHead <= 0f)
                {
                    m_fCurrentHead += m_iHeight;
                    m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
                    m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);
                    // On each wrap the icon now in slot 1 takes the next target. With five icons
                    // the wraps write m_aryiTarget[2], then [1], then [0], and each later wrap
                    // shifts the earlier ones down, so target i ends in visible row i, where
                    // getIcon(i) reads it.
                    ChangeIcon(1, true);

                    // After all three targets are placed the state becomes STOP, which does not
                    // wrap again.
                    if (m_iEndCount >= m_aryiTarget.Length)
                    {
                        m_enuStatus = enuStatus.STOP;
                    }
                }
                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.STOP)
            {
                // STOP runs the offset down from about one row height to zero, the aligned
                // position, and fires Finish before the bounce starts.
                m_fCurrentHead -= m_fCurrentSpeed;
                if (m_fCurrentHead <= 0f)
                {
                    if (Finish != null)
                    {
                        Finish();
                    }
                    m_enuStatus = enuStatus.SHOCK;
                    m_fStopDegree = 0f;
                }
                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.SHOCK)
            {
                // SHOCK halves the speed each tick and swings the offset by speed × cos(angle) ×
                // 2.25, with the angle stepping 0.8 radians. From SetStop's 84 the speed runs 42,
                // 21, 10.5, 5.25, 2.6, 1.3, then 0.66, so six swings play before the strip snaps
                // to zero and goes idle.
                m_fCurrentSpeed *= 0.5f;
                if (m_fCurrentSpeed < 1f)
                {
                    m_fCurrentHead = 0f;
                    fixPositioning();
                    m_enuStatus = enuStatus.NO_ACTION;
                    return;
                }
                m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * 2.25f;
                m_fStopDegree += 0.8f;
                fixPositioning();
            }
        }

        int getMultiple(int iconIndex)
        {
            // Icons up to 10 get a random multiplier from 1 to 5, because Range excludes 6; higher
            // icons get 0.
            int rMulti = 0;
            if (iconIndex <= 10)
            {
                rMulti = Random.Range(1, 6);//隨機1~5倍搶乘
            }
            return rMulti;
        }

        public void setFreeGameIcon(int row, int index)
        {
            // Puts icon 20 in visible row index; row is not used. SlotIcon shows no word overlay
            // for icon 20.
            m_SlotIconList[index + 1].SetIcon(20);
        }

        public void setIconRandom(int row, int index)
        {
            // row is the reel's position among the five. Outside lock mode, reels 0 and 4 reroll
            // into 0 to 8 whenever 10 or above is drawn, and a 9 is always rerolled; lock mode
            // draws only 10 to 14.
            int Idx = 0;
            //順序固定，索引值+10才是wild
            if (m_bLockWild)
            {
                Idx = Random.Range(10, 15);
            }
            else
            {
                Idx = Random.Range(0, 15);
                while ((row == 0 || row == 4) && Idx >= 10)//第一五行不允許wild
                {
                    Idx = Random.Range(0, 9);
                }

                while (Idx == 9)
                {
                    Idx = Random.Range(0, 9);
                }
            }

            // SlotIcon.SetIcon below also sets the word alpha from the index, so the final
            // visibility comes from that call.
            if (Idx >= 10)
            {
                m_SlotIconList[index + 1].SetWord(1);
            }
            else
            {
                m_SlotIconList[index + 1].SetWord(0);
            }

            m_SlotIconList[index + 1].SetIcon(Idx);
            m_SlotIconList[index + 1].SetMultiple(getMultiple(Idx));
        }

        //安排野生
        public void SetIcon(int index, int icon,int iMultiple=0)
        {
            // For icons 10 and above the given multiplier is stored too; below 10 the icon's
            // stored multiplier is left as it was.
            if (icon >= 10)
            {
                m_SlotIconList[index + 1].SetIcon(icon);
                m_SlotIconList[index + 1].SetMultiple(iMultiple);
                m_SlotIconList[index + 1].SetWord(1);
            }
            else
            {
                m_SlotIconList[index + 1].SetIcon(icon);
                m_SlotIconList[index + 1].SetWord(0);
            }
        }

        public void SetTarget(int index, int target)
        {
            // index is the visible row, 0 at the top. Values are read only by the SLOWDOWN wraps,
            // so they must be in place before SetStop or SetAllStop.
            m_aryiTarget[index] = target;
        }

        public void SetAlpha(int index, float alpha)
        {
            m_SlotIconList[index + 1].SetAlpha(alpha);
        }

        public void SetMask(int index, float alpha)
        {
            m_SlotIconList[index + 1].SetMask(alpha);
        }

        public void SetWord(int index, float alpha)
        {
            m_SlotIconList[index + 1].SetWord(alpha);
        }

        public void SetBonus(int index)
        {
            m_SlotIconList[index + 1].SetBonus();
        }

        public int getIcon(int index)
        {
            // Returns the index last passed to SlotIcon.SetIcon; SetBonus changes only the sprite
            // name, so it does not change this value.
            return m_SlotIconList[index + 1].m_iIconIndex;
        }

        private void fixPositioning()
        {
            for (int i = 0; i < m_SlotIconList.Count; i++)
            {
                // Example with h = 100 and offset 40: icon 0 sits at 240, icon 1 at 140, icon 4 at
                // -160.
                m_v3FixPos.y = m_fCurrentHead - i * m_iHeight + m_iHeight * 2;
                m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
            }
        }

        private void ChangeIcon(int index, bool end)
        {
            //非停止狀態更換Banner
            if(end == false)
            {
                if (m_bWild == true)
                {
                    RandomIndex = Random.Range(0, 9);
                }
                else if (m_bLockWild)
                {
                    RandomIndex = Random.Range(10, 15);
                }
                else
                {
                    RandomIndex = Random.Range(0, 15);
                    while (RandomIndex == 9)
                    {
                        RandomIndex = Random.Range(0, 15);
                    }
                }

                if (InBonus == false && RandomIndex == 9)
                {
                    if (m_bWild)
                    {
                        RandomIndex = Random.Range(0, 9);
                    }
                    else if (m_bLockWild)
                    {
                        RandomIndex = Random.Range(10, 15);
                    }
                    else
                    {
                        RandomIndex = Random.Range(0, 15);
                        while (RandomIndex == 9)
                        {
                            RandomIndex = Random.Range(0, 15);
                        }
                    }
                }
                m_SlotIconList[index].SetIcon(RandomIndex);
            }
            else
            {
                // With five icons, m_iEndCount values 0, 1 and 2 read targets 2, 1 and 0.
                m_SlotIconList[index].SetIcon(m_aryiTarget[m_SlotIconList.Count - 2 - m_iEndCount - 1]);
                m_iEndCount++;
            }
        }

        public void FreeIcon(int index)
        {
            // Fills every slot, hidden ones included, with one icon, and resets the stop counter.
            m_iEndCount = 0;
            for (int i = 0; i < m_SlotIconList.Count; i++)
            {
                m_SlotIconList[i].SetIcon(index);
            }
        }

        public void SetRun()
        {
            // Starts directly in SPEEDUP at speed 1; growing ×1.5 per tick, it reaches the 105 cap
            // after 12 ticks.
            m_enuStatus = enuStatus.SPEEDUP;
            m_fCurrentSpeed = 1f;
        }

        public void SetStop()
        {
            // Resets the target counter so the next three wraps write all the targets.
            m_iEndCount = 0;
            m_enuStatus = enuStatus.SLOWDOWN;
            m_fCurrentSpeed = 84f;
        }

        public void SetLockWild(bool b)
        {
            m_bLockWild = b;
        }

        public void SetAllStop(int index)
        {
            int Speed = 0;
            // Reel 0 gets 99 and each later reel 9 less, down to 63, so later reels take more
            // ticks for their three wraps and stop one after another.
            switch(index)
            {
                case 0:
                    Speed = 99;
                    break;
                case 1:
                    Speed = 90;
                    break;
                case 2:
                    Speed = 81;
                    break;
                case 3:
                    Speed = 72;
                    break;
                case 4:
                    Speed = 63;
                    break;
            }
            m_iEndCount = 0;
            m_enuStatus = enuStatus.SLOWDOWN;
            m_fCurrentSpeed = Speed;
        }

        /// <summary>
        /// Wraps one icon object: its main sprite plus the child sprites "Mask" and "word".
        /// m_iIconIndex mirrors the last icon set.
        /// </summary>
        public class SlotIcon
        {
            public Transform m_Trans;
            private UISprite m_Sprite;
            private UISprite m_Mask;
            private UISprite m_Word;

            public int wildMultiple = 0;

            /// <summary>
            /// Icons 10 to 14 map to these five names in order through index - 10.
            /// </summary>
            private List<string> wildName = new List<string> { "wildtext_x1", "wildtext_x2", "wildtext_x3", "wildtext_x4", "wildtext_x5" };

            public int m_iIconIndex;

            public SlotIcon(GameObject obj)
            {
                m_Trans = obj.transform;
                m_Sprite = obj.GetComponent<UISprite>();
                m_Mask = obj.transform.FindChild("Mask").GetComponent<UISprite>();
                m_Word = obj.transform.FindChild("word").GetComponent<UISprite>();
            }

            public void SetIcon(int index)
            {
                m_iIconIndex = index;

                m_Sprite.spriteName = "icon_" + index.ToString();

                // Icon 20 is excluded, so it shows no word overlay.
                if (m_iIconIndex >= 10 && m_iIconIndex != 20)
                {
                    SetWord(1f);
                    m_Word.spriteName = wildName[m_iIconIndex - 10];
                }
                else
                {
                    SetWord(0f);
                }

            }

            public void SetMultiple(int multiple)
            {
                wildMultiple = multiple;
                if (m_iIconIndex >= 10)
                {
                    // Refreshes the word sprite from the icon index; the stored multiple does not
                    // choose the name.
                    m_Word.spriteName = wildName[m_iIconIndex - 10];
                }

            }

            public void SetAlpha(float a)
            {
                m_Sprite.alpha = a;
            }

            public void SetBonus()
            {
                m_Sprite.spriteName = "icon_9";
            }

            public void SetMask(float a)
            {
                m_Mask.alpha = a;
            }

            public void SetWord(float a)
            {
                m_Word.alpha = a;
            }
        }
    }
}

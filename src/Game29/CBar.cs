/*
 * Drives one slot-machine reel built from NGUI sprites. Awake stacks m_SlotIconCount + 2 icons:
 * one spare above the visible rows and one below. An outside caller advances the animation by
 * calling tick once per step. SetRun starts a short upward nudge that turns into an accelerating
 * downward spin, and each time the reel moves one row the bottom icon is recycled to the top with
 * a random face. The caller fills the targets with SetTarget and calls SetStop; the next three
 * wraps place those targets, then the reel lands, fires Finish and wobbles to rest.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game29
{
    public class CBar : MonoBehaviour
    {
        /// <summary>
        /// 控制開始時往前進的速度.
        /// </summary>
        private const float m_fSpeed = 1.5f;
        /// <summary>
        /// 往下滑的最高速.
        /// </summary>
        private const float m_fMaxSpeed = 105f;
        /// <summary>
        /// 目前轉輪狀態.
        /// </summary>
        [HideInInspector]
        public enuStatus m_enuStatus = enuStatus.NO_ACTION;
        /// <summary>
        /// 轉輪停止時要呼叫的Delegate
        /// </summary>
        public Delegate Finish;

        /// <summary>
        /// Wraps one icon GameObject: its main sprite shows "icon_N" for face N, a "Mask" child
        /// darkens it, and a "word" child shows a wild label for faces 10 and up.
        /// </summary>
        public class SlotIcon
        {
            public Transform m_Trans;
            public UISprite m_Sprite;
            private UISprite m_Mask;
            private UISprite m_Word;
            public int wildMultiple = 0;
            public int m_iIconIndex = 0;
            /// <summary>
            /// Picked by face index minus 10, so only faces 10 to 14 map to a label.
            /// </summary>
            private List<string> wildName = new List<string>() { "wildtext_x1", "wildtext_x2", "wildtext_x3", "wildtext_x4", "wildtext_x5" };

            public SlotIcon(GameObject obj)
            {
                m_Trans = obj.transform;
                m_Sprite = obj.GetComponent<UISprite>();
                // The prefab needs children named Mask and word, each with a UISprite; FindChild
                // returns null for a missing child and the GetComponent call then throws.
                m_Mask = obj.transform.FindChild("Mask").GetComponent<UISprite>();
                m_Word = obj.transform.FindChild("word").GetComponent<UISprite>();
            }

            /// <summary>
            /// Sets the icon.
            /// </summary>
            /// <param name="index">Index.</param>
            public void SetIcon(int index)
            {
                m_iIconIndex = index;
                m_Sprite.spriteName = "icon_" + index.ToString();
                // Faces 10 and up show the word overlay with its label; lower faces hide it.
                if (m_iIconIndex >= 10)
                {
                    SetWord(1);
                    m_Word.spriteName = wildName[m_iIconIndex - 10];
                }
                else
                {
                    SetWord(0);
                }
            }

            /// <summary>
            /// 設定百搭倍數
            /// </summary>
            /// <param name="multiple">Multiple.</param>
            public void SetMultiple(int multiple)
            {
                // The multiple is only stored; the word sprite is still chosen from the face
                // index, not from the multiple.
                wildMultiple = multiple;
                if (m_iIconIndex >= 10) {
                    m_Word.spriteName = wildName[m_iIconIndex - 10];
                }
            }

            /// <summary>
            /// Sets the alpha.
            /// </summary>
            /// <param name="a">The alpha component.</param>
            public void SetAlpha(float a)
            {
                m_Sprite.alpha = a;
            }

            public void SetBonus()
            {
                // Only the sprite changes; m_iIconIndex keeps the earlier face, so getIcon still
                // reports that face.
                m_Sprite.spriteName = "icon_9";
            }

            /// <summary>
            /// 設定遮黑
            /// </summary>
            /// <param name="a">The alpha component.</param>
            public void SetMask(float a)
            {
                m_Mask.alpha = a;
            }

            /// <summary>
            /// 打開百搭字
            /// </summary>
            /// <param name="a">The alpha component.</param>
            public void SetWord(float a)
            {
                m_Word.alpha = a;
            }
        }

        /// <summary>
        /// 轉輪Prefab, 有滾動會使用到兩個slot外加在最上方和最下方放兩個slot來方便資料交換
        /// </summary>
        public GameObject m_SlotUnitPrefab;
        /// <summary>
        /// Slot有幾個Icon.
        /// </summary>
        public int m_SlotIconCount = 0;
        /// <summary>
        /// 百搭轉輪.
        /// </summary>
        public bool m_bWild = false;

        /// <summary>
        /// Ordered top to bottom: element 0 is the spare above the visible rows and the last
        /// element is the spare below. tick rotates this list instead of moving objects between
        /// slots.
        /// </summary>
        private List<SlotIcon> m_SlotIconList = new List<SlotIcon>();
        /// <summary>
        /// 轉輪計算高度用.
        /// </summary>
        private int m_iHeight = 0;
        /// <summary>
        /// 轉輪滑動.
        /// </summary>
        private float m_fCurrentHead = 0;
        /// <summary>
        /// 紀錄出現幾次停止的標的.
        /// </summary>
        private int m_iEndCount = 0;
        /// <summary>
        /// 紀錄停止時震動狀態.
        /// </summary>
        private float m_fStopDegree = 0;
        /// <summary>
        /// 紀錄轉輪哪個排.
        /// </summary>
        public int index = 0;
        /// <summary>
        /// Position.
        /// </summary>
        private Vector3 m_v3FixPos = Vector3.zero;
        /// <summary>
        /// 目標要轉到的Icon.
        /// </summary>
        private int[] m_aryiTarget = new int[3];

        /// <summary>
        /// 目前Slot的速度.
        /// </summary>
        private float m_fCurrentSpeed = 1;

        void Awake()
        {
            // Row spacing is 30 units less than the prefab sprite height; for example, a 200-high
            // sprite gives rows 170 apart.
            m_iHeight = m_SlotUnitPrefab.GetComponent<UISprite>().height - 30;

            GameObject IconPrefab;
            Vector2 IconPos = Vector2.zero;
            Vector3 IconScale = Vector3.one;
            for (i = 0; i < m_SlotIconCount + 2; i++)
            {
                IconPrefab = NGUITools.AddChild(this.gameObject, m_SlotUnitPrefab);
                IconPrefab.transform.parent = this.transform;
                // Element i sits at 2h - i*h, so with h = 170 and three visible icons the five
                // elements sit at 340, 170, 0, -170 and -340.
                IconPos.y = m_iHeight * 2 - (m_iHeight * i);
                IconPrefab.transform.localPosition = IconPos;
                IconPrefab.transform.localScale = IconScale;
                m_SlotIconList.Add(new SlotIcon(IconPrefab));
            }

            // Only the two spares get a random face here; wild reels draw 0 to 9, so they get no
            // wild face (10 or more).
            if (m_bWild) {
                m_SlotIconList[0].SetIcon(Random.Range(0, 10));
                m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(Random.Range(0, 10));       
            }
            else {
                m_SlotIconList[0].SetIcon(Random.Range(0, 15));
                m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(Random.Range(0, 15));
            }
        }

        //===============為了要重新Call script的Awake, 多加一個Init()來回歸最初的位置===============//
        public void Init()
        {
            // Restores only the Awake layout for the current list order; the head offset, state
            // and faces are left as they are.
            for (i = 0; i < m_SlotIconCount + 2; i++) {
                m_SlotIconList[i].m_Trans.localPosition = new Vector3(0, (m_iHeight * 2 - (m_iHeight * i)), 0);
            }
        }

        void Start()
        {
        }

        /// <summary>
        /// 轉輪變盤.
        /// </summary>
        public void tick()
        {
            // Each call advances the state machine one step: every moving branch changes the head
            // offset and then redraws through fixPositioning.
            if (m_enuStatus == enuStatus.NO_ACTION)
            {
                return;
            }
            else if (m_enuStatus == enuStatus.RUN)
            {
                // RUN moves the reel up, with speed growing 1.5 times per call from 1 (1.5, 2.25,
                // 3.375 and so on), until the head reaches half a row; m_iHeight / 2 uses integer
                // division.
                m_fCurrentSpeed *= m_fSpeed;
                m_fCurrentHead += m_fCurrentSpeed;

                if (m_fCurrentHead >= m_iHeight / 2)
                    m_enuStatus = enuStatus.SPEEDUP;

                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.SPEEDUP)
            {
                // The downward spin keeps the speed reached in RUN and goes on multiplying it.
                // Counted from SetRun, the twelfth multiplication (1.5^12 ≈ 130) is the first to
                // pass the 105 cap.
                m_fCurrentSpeed *= m_fSpeed;
                if (m_fCurrentSpeed > m_fMaxSpeed)
                    m_fCurrentSpeed = m_fMaxSpeed;
                m_fCurrentHead -= m_fCurrentSpeed;

                // After a full row of travel the offset jumps back up by one row and the bottom
                // element becomes the new top spare, so the strip looks continuous while only the
                // list order changes.
                if (m_fCurrentHead <= 0)
                {
                    m_fCurrentHead += m_iHeight;
                    m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
                    m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);

                    // The recycled top spare gets a random face before it scrolls into view.
                    ChangeIcon(0, false);
                }

                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.SLOWDOWN)
            {
                // SLOWDOWN moves at the constant 75 set by SetStop; the speed is not multiplied
                // here.
                m_fCurrentHead -= m_fCurrentSpeed;

                if (m_fCurrentHead <= 0)
                {
                    m_fCurrentHead += m_iHeight;

                    m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
                    m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);

                    // Each wrap writes a target into element 1, the top visible row, and later
                    // wraps push it down. With three visible rows the list has five elements, so
                    // the targets read are m_aryiTarget[2], then [1], then [0]; after three wraps
                    // target k sits in visible row k.
                    ChangeIcon(1, true);                 

                    // Once all three targets are placed the reel switches to STOP, which does no
                    // further wrap.
                    if (m_iEndCount >= m_aryiTarget.Length)
                    {
                        m_enuStatus = enuStatus.STOP;
                    }
                }

                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.STOP)
            {
                // STOP carries the reel at speed 75 through the last row until the head reaches 0
                // or goes slightly below it.
                m_fCurrentHead -= m_fCurrentSpeed;
                if (m_fCurrentHead <= 0)
                {
                    // Finish fires once, when the row lands and before the wobble starts.
                    if (Finish != null)
                    {
                        Finish();
                    }

                    m_enuStatus = enuStatus.SHOCK;
                    m_fStopDegree = 0;
                }

                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.SHOCK)
            {
                // Starting from 75 the speed halves on each call. The values 37.5, 18.75 and on
                // down to 1.17 give six wobble frames; 0.59 ends the wobble and snaps the head to
                // exactly 0, which matches the Awake layout.
                m_fCurrentSpeed *= 0.5f;

                if (m_fCurrentSpeed < 1)
                {
                    m_fCurrentHead = 0;
                    fixPositioning();

                    m_enuStatus = enuStatus.NO_ACTION;
                    return;
                }

                // On the first wobble frame the head is -37.5 * cos(0) * 2.25 = -84.375. The angle
                // then steps 0.8 radians per call, so the cosine swings the offset to both sides
                // of 0 while the halving speed shrinks it.
                m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * 2.25f;
                m_fStopDegree += 0.8f;

                fixPositioning();
            }
        }

        //============計算該Slotl每個ICon的倍數=============//
        private int getMultiple(int iconIndex) {
            int multiple = 0;
            // Faces 0 to 10 get a multiple of 1 to 5, because the int overload of Random.Range
            // excludes its upper bound; faces 11 and above get 0.
            if (iconIndex <= 10) {
                multiple = Random.Range(1, 6);
            }
            return multiple;
        }

        /// <summary>
        /// The parameter index hides the field of the same name. Rows 0 and 4 never receive a face
        /// of 10 or more.
        /// </summary>
        public void setIconRandom(int row, int index)
        {
            int n = Random.Range(0, 15);
            // The redraw from 0 to 9 always ends the loop after one pass.
            while ((row == 0 || row == 4) && n >= 10)
                n = Random.Range(0, 10);

            if (n >= 10) {
                m_SlotIconList[index + 1].SetWord(1f);
            }
            else {
                m_SlotIconList[index + 1].SetWord(0f);
            }

            m_SlotIconList[index + 1].SetIcon(n);
            m_SlotIconList[index + 1].SetMultiple(getMultiple(n));
        }

        /// <summary>
        /// 設定轉輪的圖片
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="icon">Icon.</param>
        public void SetIcon(int index, int icon, int iMultiple = 0)
        {            
            // Only faces 10 and up take iMultiple; lower faces keep whatever wildMultiple was set
            // before.
            if (icon >= 10) {
                m_SlotIconList[index + 1].SetIcon(icon);
                m_SlotIconList[index + 1].SetMultiple(iMultiple);
                m_SlotIconList[index + 1].SetWord(1f);
            }
            else {             
                m_SlotIconList[index + 1].SetIcon(icon);
                m_SlotIconList[index + 1].SetWord(0f);
            }
        }

        /// <summary>
        /// 設定目標到哪一個Icon上.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="target">Target.</param>
        public void SetTarget(int index, int target)
        {
            // index must be 0 to 2, the size of m_aryiTarget; ChangeIcon reads these entries in
            // reverse order during SLOWDOWN.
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

        /// <summary>
        /// 取得該index的icon
        /// </summary>
        public int getIcon(int index)
        {
            // Returns the stored face index, which SetBonus does not change.
            return m_SlotIconList[index + 1].m_iIconIndex;
        }

        /// <summary>
        /// 調整頭位置.
        /// </summary>
        private void fixPositioning()
        {
            for (i = 0; i < m_SlotIconList.Count; i++)
            {
                // Element i goes to head - i*h + 2h, so at head 0 the layout matches Awake, and a
                // nonzero head shifts every icon by the same amount.
                m_v3FixPos.y = m_fCurrentHead - i * m_iHeight + m_iHeight * 2;
                m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
            }
        }

        /// <summary>
        /// A loop counter shared by Awake, Init, fixPositioning and FreeIcon; none of them calls
        /// another of them while looping.
        /// </summary>
        int i;
        int RandomIndex = -1;
        /// <summary>
        /// 轉輪的Icon更換.
        /// </summary>
        /// <param name="index">該轉輪.</param>
        /// <param name="end">是否停止轉動.</param>
        private void ChangeIcon(int index, bool end)
        {
            if (!end)
            {
                if (m_bWild) {
                    // Wild reels draw 0 to 9, so they never show a wild face while spinning.
                    RandomIndex = UnityEngine.Random.Range(0, 10);
                }
                else {
                    RandomIndex = UnityEngine.Random.Range(0, 15);
                }

                // Outside InBonus a 9 is redrawn once: wild reels redraw from 0 to 8, which
                // excludes 9, while other reels redraw from 0 to 14, so 9 can still come up.
                if (!InBonus && RandomIndex == 9)
                {
                    if (m_bWild) {
                        RandomIndex = UnityEngine.Random.Range(0, 9);
                    }
                    else {
                        RandomIndex = UnityEngine.Random.Range(0, 15);
                    }
                }

                m_SlotIconList[index].SetIcon(RandomIndex);
            }
            else
            {
                m_SlotIconList[index].SetIcon(m_aryiTarget[m_SlotIconList.Count - 2 - m_iEndCount - 1]);
                m_iEndCount++;
            }
        }

        public bool InBonus = false;
        /// <summary>
        /// 轉為大量轉動
        /// </summary>
        public void FreeIcon(int index)
        {
            // Resets the target counter and gives every element, spares included, the same face.
            m_iEndCount = 0;
            for(i=0; i<m_SlotIconList.Count; i++) {
                m_SlotIconList[i].SetIcon(index);
            }
        }

        /// <summary>
        /// 開始轉動.
        /// </summary>
        public void SetRun()
        {
            // Speed restarts at 1, so RUN's upward nudge grows from the same small value on every
            // spin.
            m_fCurrentSpeed = 1;
            m_enuStatus = enuStatus.RUN;
        }

        /// <summary>
        /// 轉輪停止.
        /// </summary>
        public void SetStop()
        {
            // The counter restarts at 0 so that ChangeIcon reads targets starting from the last
            // entry. Targets are read from the next wrap on, so all three should be set with
            // SetTarget before that wrap.
            m_iEndCount = 0;
            m_enuStatus = enuStatus.SLOWDOWN;
            m_fCurrentSpeed = 75f;
        }

        /// <summary>
        /// A spin passes through RUN, SPEEDUP, SLOWDOWN (after SetStop), STOP and SHOCK, then
        /// returns to NO_ACTION.
        /// </summary>
        public enum enuStatus
        {
            NO_ACTION,      // 初始狀態
            RUN,            // 開始轉動, 轉速與方向
            SPEEDUP,        // 開始加速, 方向與轉速也會改變, 從半光to全光
            SLOWDOWN,       // 減速
            STOP,           // 停止, 轉輪還會前後震動
            SHOCK,          // 前後震動
            DOWN,
        }

        public delegate void Delegate();
    }
}

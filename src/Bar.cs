/*
 * Drives one slot-machine reel column of UI icons. SetBar builds count + 2 stacked icons: a hidden
 * one above, the visible rows, and one below. Update then runs a per-frame state machine that
 * winds up, spins, slows onto preset targets, stops and shakes, all by moving one head offset and
 * laying every icon out from it. A separate DOWN state drops new faces into rows flagged by
 * SetDown; each icon animates itself and calls back on landing and settling. SetRandomIcons must
 * run before SetBar, and SetTarget/SetLastTarget before SetStop.
 */
using System.Collections.Generic;
using UnityEngine;
using Evrolia;

public class Bar : MonoBehaviour
{
	/// <summary>
	/// BAR的狀態
	/// </summary>
	public enum enuStatus
    {
        /// <summary>
        /// In a spin the states go RUN, SPEEDUP, SLOWDOWN (via SetStop), STOP, SHOCK and back to
        /// NO_ACTION; DOWN is entered only from SetDown and left via CheckIconsDown or SetDown
        /// itself.
        /// </summary>
        NO_ACTION = 0,  //沒事做
        RUN = 1,
        SPEEDUP = 2,
        SLOWDOWN = 3,
        STOP = 4,
        SHOCK = 5,
        DOWN=6,
    }
    public enuStatus m_enuStatus;

    public delegate void VoidDelegate();
    /// <summary>
    /// Invoked when a DOWN sequence finishes, or at once from SetDown when no row is flagged.
    /// </summary>
    public VoidDelegate onExplodeEnd = null;

    //Icon
    private GameObject m_Icon = null;

    /// <summary>
    /// Vertical spacing between icons; an integer, so m_iHeight / 2 in RUN truncates (101 gives
    /// 50).
    /// </summary>
    private int m_iHeight;

    /// <summary>
    /// 有幾個小方塊
    /// </summary>
    private int m_SlotIconCount;

    /// <summary>
    /// 小方塊的加速度
    /// </summary>
    private float m_fSpeedUp = 1.5f;

    /// <summary>
    /// 最大的速度
    /// </summary>
    private float m_fMaxSpeed = 105.0f;

    /// <summary>
    /// Shake defaults that SetSpeed can replace: speed is multiplied by m_fShockSpeed per frame,
    /// the phase advances by m_fShockDegree radians, and m_fViolence scales the swing.
    /// </summary>
    private float m_fShockSpeed = 0.5f;
    private float m_fShockDegree = 0.8f;
    private float m_fViolence = 2.5f;

    /// <summary>
    /// 目前速度
    /// </summary>
    private float m_fCurrentSpeed = 1.0f;

    /// <summary>
    /// 停止時的Icon
    /// </summary>
    private int[] m_aryiTarget;
    /// <summary>
    /// Base multipliers paired index for index with m_aryiTarget; both are sized to the visible row
    /// count by SetBar.
    /// </summary>
    private int[] m_aryiBaseTarget;

    /// <summary>
    /// 目前開頭
    /// </summary>
    private float m_fCurrentHead = 0.0f;

    /// <summary>
    /// 結尾有幾個
    /// </summary>
    private int m_iEndCount = 0;

    /// <summary>
    /// 強制修正位置的Vector3
    /// </summary>
    private Vector3 m_v3FixPos = Vector3.zero;
    
    /// <summary>
    /// 震幅的度數
    /// </summary>
    private float m_fStopDegree = 0;

    /// <summary>
    /// Icon的列表
    /// </summary>
    private List<SlotIcon> m_SlotIconList = new List<SlotIcon>();

    /// <summary>
    /// Face and base written into the hidden top slot on each SLOWDOWN wrap; while still -1 (before
    /// SetLastTarget) that slot keeps its random face.
    /// </summary>
    private int m_iLastIcon = -1;
    private int m_iLaseBase = -1;

    //爆炸時的位置
    private int[] m_PosY;
    /// <summary>
    /// Replacement faces and bases for a drop, indexed by visible row (entry 0 goes to list index
    /// 1); each needs at least as many entries as there are rows.
    /// </summary>
    private int[] m_ExplodeData;
    private int[] m_ExplodeBaseData;
    /// <summary>
    /// Frames since SetDown: DOWN reshuffles at 10, starts the falls at 15 and moves icons on every
    /// frame after that.
    /// </summary>
    private int Timer = 0;

    /// <summary>
    /// Drop parameters from SetDown: m_fDownSpeed scales the squared-tick fall step, and the four
    /// shock values are handed to SlotIcon.SetPos.
    /// </summary>
    private float m_fDownSpeed;
    private float m_fExplodeShockSpeed;
    private float m_fExplodeShockDown;
    private float m_fExplodeShockDegree;
    private float m_fExplodeShockViolance;

    private int m_iDownTick = 0;
    /// <summary>
    /// Loop counter shared by nearly every loop in this class, so none of those loops may call
    /// another method that also loops over it.
    /// </summary>
    private int i;
    /// <summary>
    /// Number of icons sent falling at Timer 15; the landing and settling counters below are
    /// compared against it.
    /// </summary>
    private int m_iIconsDownCount = 0;
    private int m_iCheckIconsDownCount = 0;
    private int m_iCheckIconsStopSoundCount = 0;
    /// <summary>
    /// List indices (visible row + 1) of exploded icons, in ascending order; the Timer 10 reshuffle
    /// depends on that order.
    /// </summary>
    private List<int> m_ExplodeIndexList = new List<int>();

    /// <summary>
    /// ChangeIcon draws only from indices 1 to 9, giving multiplier 1 in six of nine picks, 2 in
    /// two and 3 in one.
    /// </summary>
    private int[] m_Base = new int[] { 1,1,1,1,1,1,1,2,2,3 };
    private bool m_bHasBase = false;

    /// <summary>
    /// Pool of icon numbers for random faces; must be non-empty before SetBar or any spin.
    /// </summary>
    private List<int> m_Random = new List<int>();

    void Start()
    {

    }

    /// <summary>
    /// Restores the rest layout that m_PosY records; valid only after SetBar has created the icons.
    /// </summary>
    public void Reset()
    {
        for (i = 0; i < m_SlotIconCount + 2; i++)
        {
            m_SlotIconList[i].m_Trans.localPosition = new Vector3(0f, m_iHeight * 2 - m_iHeight * i, 0f);
        }
    }

    /// <summary>
    /// 設定Bar
    /// </summary>
    /// <param name="count">數量</param>
    /// <param name="icon">資源</param>
    /// <param name="height">高度</param>
    /// <param name="name">Icon名稱</param>
    public void SetBar(int count, GameObject icon, int height,string name)
    {
        m_SlotIconCount = count;
        m_iHeight = height;
        m_aryiTarget = new int[count];
        m_aryiBaseTarget = new int[count];

        // Rest heights: index 0 sits at 2 × height (hidden above), index 1 at height, index 2 at
        // 0, and so on downward.
        m_PosY = new int[count + 2];
        for (i = 0; i < count + 2; i++)
        {
            // The prefab must have children named Icon and Base for SlotIcon to find.
            GameObject obj = NGUITools.AddChild(gameObject, icon);
            obj.transform.name = i.ToString();
            obj.transform.parent = transform;
            m_SlotIconList.Add(new SlotIcon(obj, name));
            m_PosY[i] = m_iHeight * 2 - m_iHeight * i;
        }

        //加入開始的兩個Icon
        m_SlotIconList[0].SetIcon(m_Random[UnityEngine.Random.Range(0,m_Random.Count)], 1);
        // Only the top and bottom slots start with a random face at base 1; middle slots keep the
        // prefab sprite until a spin or SetIcon fills them.
        m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(m_Random[UnityEngine.Random.Range(0, m_Random.Count)], 1);

        for (i = 0; i < m_SlotIconList.Count; i++)
        {
            // Every icon reports landing and settling back here; StopSound and CheckIconsDown
            // count these calls.
            m_SlotIconList[i].onDownEnd = CheckIconsDown;
            m_SlotIconList[i].onStopSound = StopSound;
        }
    }

    void Update()
    {
        // There is no delta time, so every speed here is in units per frame.
        if (m_enuStatus == enuStatus.NO_ACTION)
        {
            return;
        }
        else if (m_enuStatus == enuStatus.RUN)
        {
            //加速階段
            m_fCurrentSpeed *= m_fSpeedUp;
            // The head first rises: with the default speed-up 1.5 and height 100 it reaches 1.5,
            // 3.75, 7.1, … and passes 50 on the eighth frame at about speed 25.6.
            m_fCurrentHead += m_fCurrentSpeed;
            if (m_fCurrentHead >= m_iHeight / 2)
            {
                m_enuStatus = enuStatus.SPEEDUP;
            }
            fixPositioning();
        }
        else if (m_enuStatus == enuStatus.SPEEDUP)
        {
            //加速階段
            m_fCurrentSpeed *= m_fSpeedUp;
            if (m_fCurrentSpeed > m_fMaxSpeed)
            {
                m_fCurrentSpeed = m_fMaxSpeed;
            }
            // The head now falls; each time it passes zero it wraps up by one height and the
            // bottom icon moves to the top with a random face, so the reel scrolls down endlessly.
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0)
            {
                m_fCurrentHead += m_iHeight;
                m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
                m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);
                ChangeIcon(0, false);
            }
            fixPositioning();
        }
        else if (m_enuStatus == enuStatus.SLOWDOWN)
        {
            // Speed stays at the value SetStop chose; each wrap writes the next target into list
            // index 1, and later wraps push it down to its row.
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0)
            {
                m_fCurrentHead += m_iHeight;
                m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
                m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);
                ChangeIcon(1, true);

                // One wrap per target; when m_iEndCount reaches the target count every row holds
                // its target and the bar moves to STOP.
                if (m_iEndCount >= m_aryiTarget.Length)
                {
                    SoundMgr.m_Instance.PlaySound(8);
                    m_enuStatus = enuStatus.STOP;
                }
            }
            fixPositioning();
        }
        else if (m_enuStatus == enuStatus.STOP)
        {
            // The head keeps falling without recycling icons until it reaches zero, then the shake
            // starts from phase 0.
            m_fCurrentHead -= m_fCurrentSpeed;
            if (m_fCurrentHead <= 0)
            {
                m_enuStatus = enuStatus.SHOCK;
                m_fStopDegree = 0;
            }
            fixPositioning();
        }
        else if (m_enuStatus == enuStatus.SHOCK)
        {
            // With the default factor 0.5 a speed of 84 runs 42, 21, … 1.31, giving six shake
            // frames before 0.66 falls under 1 and the head snaps to 0.
            m_fCurrentSpeed *= m_fShockSpeed;
            if (m_fCurrentSpeed < 1.0f)
            {
                m_fCurrentHead = 0;
                fixPositioning();
                m_enuStatus = enuStatus.NO_ACTION;
                return;
            }
            // The swing follows the cosine of the phase, scaled by the decaying speed and
            // m_fViolence, so it dies away.
            m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * m_fViolence;
            m_fStopDegree += m_fShockDegree;
            fixPositioning();
        }
        else if (m_enuStatus == enuStatus.DOWN)
        {
            Timer++;
            if (Timer == 10)
            {
                //爆掉的要補上一個隨機的
                for (i = 0; i < m_ExplodeIndexList.Count; i++)
                {
                    // Each exploded icon is parked above the top (the first at 3 heights, the next
                    // at 4) and moved to the front of the list; with ascending indices, removing
                    // at index + 1 takes the original entry and later indices stay valid.
                    m_v3FixPos.y = 2 * m_iHeight + (i + 1) * m_iHeight;
                    m_SlotIconList[m_ExplodeIndexList[i]].m_Trans.localPosition = m_v3FixPos;
                    m_SlotIconList.Insert(0, m_SlotIconList[m_ExplodeIndexList[i]]);
                    m_SlotIconList.RemoveAt(m_ExplodeIndexList[i] + 1);
                }
            }
            else if (Timer == 15)
            {
                //開始修正位置
                for (i = 0; i < m_SlotIconList.Count - 1; i++)
                {
                    // Row data goes to list indices 1 to count; index 0 keeps its face and only
                    // moves if displaced, and the last slot is never touched.
                    if (i > 0)
                    {
                        m_SlotIconList[i].SetIcon(m_ExplodeData[i - 1], m_ExplodeBaseData[i - 1]);
                    }
                    // Only icons away from their rest height are animated and counted.
                    if (m_SlotIconList[i].m_Trans.localPosition.y != m_PosY[i])
                    {
                        m_iIconsDownCount++;
                        m_SlotIconList[i].SetPos(m_PosY[i], m_fExplodeShockSpeed, m_fExplodeShockDown, m_fExplodeShockDegree, m_fExplodeShockViolance);
                    }
                }
            }else if(Timer > 15){
                //移動的時間
                m_iDownTick++;
                for (i = 0; i < m_SlotIconList.Count - 1; i++)
                {
                    // The step grows with the square of the tick: with m_fDownSpeed 1 the steps
                    // are 1, 4, 9, 16 …, like constant acceleration.
                    m_SlotIconList[i].MoveUpdate(m_iDownTick * m_iDownTick * m_fDownSpeed);
                }
            }
        }
    }

    //修正位置
    void fixPositioning()
    {
        // y = head + 2 × height − i × height; with head 30 and height 100, index 2 sits at 30 and
        // index 3 at −70.
        for (i = 0; i < m_SlotIconList.Count; i++)
        {
            m_v3FixPos.y = m_fCurrentHead - (i * m_iHeight) + m_iHeight * 2;
            m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
        }
    }

    /// <summary>
    /// 換Icon
    /// </summary>
    /// <param name="index">在列表的索引</param>
    /// <param name="end">是否是目標</param>
    void ChangeIcon(int index, bool end)
    {
        if (!end)
        {
            // Random bases are used only when SetRun enabled them; base 1 keeps the base sprite
            // hidden.
            if (m_bHasBase)
            {
                m_SlotIconList[index].SetIcon(m_Random[UnityEngine.Random.Range(0, m_Random.Count)], m_Base[UnityEngine.Random.Range(1,m_Base.Length)]);
            }
            else
            {
                m_SlotIconList[index].SetIcon(m_Random[UnityEngine.Random.Range(0, m_Random.Count)], 1);
            }
        }
        else
        {
            //切換上一個最後值
            if (m_iLastIcon >= 0)
            {
                // Index 0 is the icon just recycled to the top, so it shows the preset last icon
                // when one is given.
                m_SlotIconList[0].SetIcon(m_iLastIcon, m_iLaseBase);
            }
            // The list holds count + 2, so this index is count − 1 − m_iEndCount: for 3 rows,
            // successive wraps write targets 2, 1, 0, which end in list indices 3, 2, 1.
            m_SlotIconList[index].SetIcon(m_aryiTarget[m_SlotIconList.Count - 2 - m_iEndCount - 1], m_aryiBaseTarget[m_SlotIconList.Count - 2 - m_iEndCount - 1]);
            m_iEndCount++;
        }
    }

    private void StopSound()
    {
        // The landing sound plays once, when the last moving icon lands.
        m_iCheckIconsStopSoundCount++;
        if (m_iIconsDownCount == m_iCheckIconsStopSoundCount)
        {
            SoundMgr.m_Instance.PlaySound(8);
        }
    }

    private void CheckIconsDown()
    {
        // When every moved icon has settled, the owner is told and the bar goes idle with Timer
        // reset.
        m_iCheckIconsDownCount++;
        if (m_iIconsDownCount == m_iCheckIconsDownCount)
        {
            if (onExplodeEnd != null)
            {
                onExplodeEnd();
            }
            m_enuStatus = enuStatus.NO_ACTION;
            Timer = 0;
        }
    }

    /// <summary>
    /// 開始迴轉
    /// </summary>
    public void SetRun(bool basBase)
    {
        // Speed restarts at 1, but the head keeps its value, which is 0 after a completed shake.
        m_enuStatus = enuStatus.RUN;
        m_fCurrentSpeed = 1.0f;
        m_bHasBase = basBase;
    }

    /// <summary>
    /// 設定要結束
    /// </summary>
	public void SetStop()
    {
        m_iEndCount = 0;
        m_enuStatus = enuStatus.SLOWDOWN;
        // Slowdown runs at 80% of the top speed (84 with the default 105); m_iEndCount restarts so
        // targets are laid from the last row again.
        m_fCurrentSpeed = m_fMaxSpeed * 0.8f;
    }

    /// <summary>
    /// 設定最後目標
    /// </summary>
    /// <param name="index">Bar個數</param>
    /// <param name="target">目標</param>
    public void SetTarget(int index, int target,int basetarget)
    {
        // index is a visible row, 0 at the top, and must be below the count given to SetBar.
        m_aryiTarget[index] = target;
        m_aryiBaseTarget[index] = basetarget;
    }

    public void SetLastTarget(int last,int lastbase)
    {
        m_iLastIcon = last;
        m_iLaseBase = lastbase;
    }

    public void SetIcon(int index,int icon,int iconbase)
    {
        //停下來要+1 因為有Icon先跑出去
        m_SlotIconList[index + 1].SetIcon(icon, iconbase);
    }

    /// <summary>
    /// 設定透明度
    /// </summary>
    /// <param name="index">第幾個</param>
    /// <param name="alpha">透明度</param>
    public void SetAlpha(int index,float alpha)
    {
        m_SlotIconList[index + 1].SetAlpha(alpha);
    }

    /// <summary>
    /// 設定底的透明度
    /// </summary>
    /// <param name="index"></param>
    /// <param name="alpha"></param>
    public void SetBaseAlpha(int index, float alpha)
    {
        m_SlotIconList[index + 1].SetBaseAlpha(alpha);
    }

    /// <summary>
    /// 爆炸
    /// </summary>
    /// <param name="explode">是否爆快</param>
    /// <param name="data">資料</param>
    public void SetDown(bool[] explode,int[] data,float speed,float shockspeed,float shockdown,float shockdegree,float shockviolance,int[] basedata)
    {
        // The count scans the whole flag array, but only the first m_SlotIconCount flags build the
        // index list.
        int count = 0;
        for(i=0;i<explode.Length;i++)
        {
            if (explode[i])
            {
                count++;
            }
        }
        if (count == 0)
        {
            if(onExplodeEnd != null)
            {
                onExplodeEnd();
            }
            m_enuStatus = enuStatus.NO_ACTION;
            Timer = 0;
        }
        else
        {
            m_fDownSpeed = speed;
            m_fExplodeShockSpeed = shockspeed;
            m_fExplodeShockDown = shockdown;
            m_fExplodeShockDegree = shockdegree;
            m_fExplodeShockViolance = shockviolance;
            m_ExplodeIndexList.Clear();
            for (i = 0; i < m_SlotIconCount; i++)
            {

                if (explode[i])
                {
                    // Stored as list indices, one past the hidden top slot.
                    m_ExplodeIndexList.Add(i + 1);
                }
            }
            m_ExplodeBaseData = basedata;
            m_ExplodeData = data;
            m_enuStatus = enuStatus.DOWN;
            // Counters and Timer restart so the Timer 10 and 15 steps and the completion checks
            // run afresh.
            m_iCheckIconsDownCount = 0;
            m_iCheckIconsStopSoundCount = 0;
            m_iIconsDownCount = 0;
            m_iDownTick = 0;
            Timer = 0;
        }
    }

    /// <summary>
    /// 設定速度相關
    /// </summary>
    /// <param name="speedup">加速度</param>
    /// <param name="maxspeed">最高速度</param>
    /// <param name="shockspeed">震幅速度</param>
    /// <param name="shockdegree">震幅角度</param>
    /// <param name="violence">震幅強度</param>
    public void SetSpeed(float speedup, float maxspeed, float shockspeed, float shockdegree, float violence)
    {
        // Takes effect on the next frame, even in the middle of a spin.
        m_fSpeedUp = speedup;
        m_fMaxSpeed = maxspeed;
        m_fShockSpeed = shockspeed;
        m_fShockDegree = shockdegree;
        m_fViolence = violence;
    }

    public void SetRandomIcons(int[] data)
    {
        // Duplicates in data make those icons more likely to be drawn.
        m_Random.Clear();
        for(i=0;i<data.Length;i++)
        {
            m_Random.Add(data[i]);
        }
    }

    /// <summary>
    /// Bar上的單一Icon
    /// </summary>
    public class SlotIcon
    {
        public Transform m_Trans;
        private UISprite m_Icon;
        private UISprite m_Base;
        private string m_Name;

        public delegate void VoidDelegate();
        public VoidDelegate onDownEnd;
        public VoidDelegate onStopSound;

        private float m_fSHMDegree;
        private float m_fSHMSpeed;
        private float temPosY;
        /// <summary>
        /// Last multiplier set; SetAlpha fades the base only when it is above 1.
        /// </summary>
        private int m_iBase = 1;
        private Vector3 m_v3Pos = default(Vector3);

        /// <summary>
        /// 移動狀態，-1為不動
        /// </summary>
        public int m_MoveStatus = -1;

        /// <summary>
        /// Shake defaults, replaced by every SetPos call.
        /// </summary>
        private float m_fShockDown = 0.02f;
        private float m_fDegree = 1.0f;
        private float m_fViolance = 20.0f;

        public SlotIcon(GameObject obj, string name)
        {
            m_Trans = obj.transform;
            m_Icon = obj.transform.FindChild("Icon").GetComponent<UISprite>();
            m_Base = obj.transform.FindChild("Base").GetComponent<UISprite>();
            m_Base.alpha = 0f;
            m_Name = name;
        }

        /// <summary>
        /// 設定Icon與底
        /// </summary>
        /// <param name="e_index">Icon編號</param>
        /// <param name="e_base">底的倍數</param>
        public void SetIcon(int e_index, int e_base)
        {
            // Names are the prefix plus a two-digit number (icon 7 with prefix P gives P07), and
            // the base is BaseX plus the multiplier, shown only above 1.
            m_Icon.spriteName = m_Name + e_index.ToString("00");
            m_iBase = e_base;
            m_Base.spriteName = "BaseX" + e_base.ToString();
            if (e_base > 1)
            {
                m_Base.alpha = 1.0f;
            }
            else
            {
                m_Base.alpha = 0.0f;
            }
        }

        public void SetAlpha(float alpha)
        {
            m_Icon.alpha = alpha;
            if (m_iBase > 1)
            {
                m_Base.alpha = alpha;
            }
        }

        public void SetBaseAlpha(float alpha)
        {
            m_Base.alpha = alpha;
        }

        /// <summary>
        /// 設定要落下的位置
        /// </summary>
        public void SetPos(int posY, float shockspeed, float shockdown, float degree, float violance)
        {
            // Keeps the current x and z, replaces y, and arms the fall (status 0) with a fresh
            // shake phase.
            m_v3Pos = m_Trans.localPosition;
            m_v3Pos.y = posY;
            m_MoveStatus = 0;
            m_fSHMDegree = 0f;
            m_fSHMSpeed = shockspeed;
            m_fShockDown = shockdown;
            m_fDegree = degree;
            m_fViolance = violance;
        }

        /// <summary>
        /// 落下與震動的更新
        /// </summary>
        /// <param name="delta">移動量</param>
        public void MoveUpdate(float delta)
        {
            if (m_MoveStatus == -1)
            {
                return;
            }
            if (m_MoveStatus == 0)
            {
                // MoveTowards returns the exact target once it is within delta, so the exact y
                // comparison detects arrival.
                m_Trans.localPosition = Vector3.MoveTowards(m_Trans.localPosition, m_v3Pos, delta);
                if (m_Trans.localPosition.y == m_v3Pos.y)
                {
                    m_MoveStatus = 1;
                    if (onStopSound != null)
                    {
                        onStopSound();
                    }
                    temPosY = m_v3Pos.y;
                }
            }
            else if (m_MoveStatus == 1)
            {
                // The offset m_fSHMSpeed shrinks by m_fShockDown each frame under a cosine swing
                // of fixed size m_fViolance; starting at 10 with 0.5 it runs 5, 2.5, … and ends on
                // the seventh frame at 0.078.
                m_fSHMSpeed *= m_fShockDown;
                m_fSHMDegree += m_fDegree;
                m_v3Pos.y = temPosY + m_fSHMSpeed + Mathf.Cos(m_fSHMDegree) * m_fViolance;
                if (m_fSHMSpeed < 0.1)
                {
                    // onDownEnd fires before the icon snaps back to its rest height and stops
                    // updating.
                    if (onDownEnd != null)
                    {
                        onDownEnd();
                    }
                    m_v3Pos.y = temPosY;
                    m_MoveStatus = -1;
                }
                m_Trans.localPosition = m_v3Pos;
            }
        }
    }
}

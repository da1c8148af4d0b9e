/*
 * Runs a slot-machine grid of BarCount vertical bars, each a Bar component cloned from a child
 * template in Start. Update is a per-frame state machine that spaces out commands across the bars.
 * PLAY starts the bars one at a time, ROLL waits for Stop(), and STOP halts the bars one at a time
 * before returning to NO_ACTION. EXPLODE drops each bar's marked cells and ends only when every
 * bar has called back through onExplodeEnd. Flat arrays passed in are row-major, so index i goes
 * to bar i % BarCount, row i / BarCount. Start must run before any other public method, because it
 * builds m_BarList and the explode arrays.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Evrolia;

public class SlotMgr : MonoBehaviour
{
    #region member variable

    #region game variable
    /// <summary>
    /// Play acts only from NO_ACTION and Stop only from ROLL, so either call made in any other
    /// phase is ignored.
    /// </summary>
    [HideInInspector]
    public enuStatus m_enuStatus = enuStatus.NO_ACTION;

    /// <summary>
    /// BarCount is the number of columns and IconCount the rows per bar; both size the explode
    /// arrays and the panel clip region.
    /// </summary>
    public int BarCount;
    public int IconCount;
    public int IconWidth;
    public int IconHeight;
    public int BarBetween;
    public int IconBetween;

    /// <summary>
    /// Number of frames between starting or stopping one bar and the next; zero or less makes every
    /// bar change in the same frame.
    /// </summary>
    public int PlayTick;
    public int StopTick;

    public UIAtlas m_Icons;
    public string IconName;
    #endregion

    #region msg
    [HideInInspector]
    public List<Bar> m_BarList = new List<Bar>();
    #endregion

    #region icon info
    /// <summary>
    /// Icon pool handed to each bar's SetRandomIcons when the bars are created.
    /// </summary>
    public int[] IconsIndex;
    #endregion

    #region Explode
    /// <summary>
    /// Defaults forwarded to every Bar.SetDown call until SetExplodeShockData replaces them.
    /// </summary>
    private float m_fExplodeShockSpeed = 80.0f;
    private float m_fExplodeShockDown = 0.02f;
    private float m_fExplodeShockDegree = 1.0f;
    private float m_fExplodeShockViolance = 20.0f;
    #endregion

    public int IconsDepth;
    public GameObject m_Icon;

    public FrameAni m_FrameAni;

    /// <summary>
    /// i and j are fields shared by most loops in this class; SetIconsBonus declares its own locals
    /// instead.
    /// </summary>
    int i, j;
    /// <summary>
    /// Timer counts frames within the current spaced-out phase, and m_iIndex is the next bar to act
    /// on.
    /// </summary>
    int Timer;
    int m_iIndex;
    /// <summary>
    /// ExplodeBarTick is the frame gap between bars during EXPLODE; m_iBarExplodeCount counts the
    /// bars that have reported the end of their explode.
    /// </summary>
    int ExplodeBarTick;
    int m_iBarExplodeCount;
    bool m_bHasBase = false;
    /// <summary>
    /// For each bar, these hold the data and base value of its last marked explode row, or -1 and 1
    /// when no row is marked.
    /// </summary>
    int[] m_Last;
    int[] m_LastBase;
    /// <summary>
    /// All three explode arrays are indexed [bar][row].
    /// </summary>
    bool[][] ExplodeMap;
    int[][] ExplodeData;
    int[][] ExplodeBaseData;
    bool m_bIsExplode;
    float m_fExplodeDownSpeed;
    #endregion

    private void Start()
    {
        for (i = 0; i < BarCount; ++i)
        {
            GameObject obj = (GameObject)GameObject.Instantiate(transform.FindChild("ObjBar").gameObject);
            obj.transform.parent = gameObject.transform;
            // Bars are laid out around the centre. With BarCount 5, IconWidth 100 and BarBetween
            // 10, the offset (5-1)/2 = 2 puts bar 0 at -220, bar 2 at 0 and bar 4 at 220.
            obj.transform.localPosition = new Vector2((IconWidth + BarBetween) * (i - (BarCount - 1) / 2), 0);
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.name = "SlotBar" + i.ToString();
            obj.AddComponent<Bar>();
            obj.GetComponent<Bar>().SetRandomIcons(IconsIndex);
            obj.GetComponent<Bar>().SetBar(IconCount, m_Icon, IconBetween + IconHeight, IconName);
            // Each bar reports the end of its explode to CheckBarExplode, which tells EXPLODE when
            // to finish.
            obj.GetComponent<Bar>().onExplodeEnd = CheckBarExplode;
            m_BarList.Add(obj.GetComponent<Bar>());
        }

        // The template is hidden only after the loop, so the clones were copied while it was still
        // active.
        transform.FindChild("ObjBar").gameObject.SetActive(false);
        var panel = gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            // Width spans every bar, for example 5 × (100 + 10) = 550; height covers every row
            // plus 500 extra.
            panel.baseClipRegion = new Vector4(0, 0, (IconWidth + BarBetween) * BarCount, (IconHeight + IconBetween) * IconCount + 500);
        }

        ExplodeMap = new bool[BarCount][];
        ExplodeData = new int[BarCount][];
        ExplodeBaseData = new int[BarCount][];
        m_Last = new int[BarCount];
        m_LastBase = new int[BarCount];
        for (i = 0; i < BarCount; ++i)
        {
            ExplodeMap[i] = new bool[IconCount];
            ExplodeData[i] = new int[IconCount];
            ExplodeBaseData[i] = new int[IconCount];
        }
    }

    private void Update()
    {
        // Renames the object to the current status every frame, so the phase is visible in the
        // hierarchy.
        transform.name = m_enuStatus.ToString();
        switch (m_enuStatus)
        {
            case enuStatus.NO_ACTION:
                {
                    break;
                }
            case enuStatus.PLAY:
                {
                    // With PlayTick 3, the first bar starts on the fourth frame after Play and
                    // each later bar three frames after the previous one. Timer resets to 0 and is
                    // then incremented in the same frame.
                    if (PlayTick > 0)
                    {
                        if (Timer == PlayTick)
                        {
                            // After the last bar has started, one more interval passes before
                            // ROLL; the return skips the Timer increment.
                            if (m_iIndex >= m_BarList.Count)
                            {
                                m_iIndex = 0;
                                Timer = 0;
                                m_enuStatus = enuStatus.ROLL;
                                return;
                            }
                            else
                            {
                                m_BarList[m_iIndex].SetRun(m_bHasBase);
                                m_iIndex++;
                                Timer = 0;
                            }
                        }
                        Timer++;
                    }
                    else
                    {
                        // With no delay, every bar starts at once and the machine moves straight
                        // to ROLL.
                        for (i = 0; i < m_BarList.Count; ++i)
                        {
                            m_BarList[i].SetRun(m_bHasBase);
                        }

                        Timer = 0;
                        m_enuStatus = enuStatus.ROLL;
                    }
                    break;
                }
            case enuStatus.STOP:
                {
                    if (StopTick > 0)
                    {
                        // Same spacing as PLAY, but it calls SetStop and ends in NO_ACTION once
                        // every bar has been told to stop.
                        if (Timer == StopTick)
                        {
                            if (m_iIndex >= m_BarList.Count)
                            {
                                m_iIndex = 0;
                                Timer = 0;
                                m_enuStatus = enuStatus.NO_ACTION;
                                return;
                            }
                            else
                            {
                                m_BarList[m_iIndex].SetStop();
                                m_iIndex++;
                                Timer = 0;
                            }
                        }
                        Timer++;
                    }
                    else
                    {
                        for (i = 0; i < m_BarList.Count; ++i)
                        {
                            m_BarList[i].SetStop();
                        }
                        Timer = 0;
                        m_enuStatus = enuStatus.NO_ACTION;
                    }
                    break;
                }
            case enuStatus.EXPLODE:
                {
                    // m_bIsExplode goes false once every bar has been given SetDown, but the
                    // status stays EXPLODE until CheckBarExplode has counted every bar.
                    if (m_bIsExplode)
                    {
                        if (ExplodeBarTick > 0)
                        {
                            if (Timer == ExplodeBarTick)
                            {
                                if (m_iIndex == m_BarList.Count)
                                {
                                    m_iIndex = 0;
                                    Timer = 0;
                                    m_bIsExplode = false;
                                    return;
                                }
                                else
                                {
                                    // For each marked row of this bar, starts a frame animation at
                                    // index bar + row * 5.
                                    for(i = 0; i < ExplodeMap[m_iIndex].Length; ++i)
                                    {
                                        if(ExplodeMap[m_iIndex][i])
                                        {
                                            m_FrameAni.SetFrameExplodeAni(m_iIndex + i * 5);
                                        }
                                    }
                                    m_BarList[m_iIndex].SetDown(ExplodeMap[m_iIndex], ExplodeData[m_iIndex], m_fExplodeDownSpeed,m_fExplodeShockSpeed,m_fExplodeShockDown,m_fExplodeShockDegree, m_fExplodeShockViolance,ExplodeBaseData[m_iIndex]);
                                    m_iIndex++;
                                    Timer = 0;
                                }
                            }
                            Timer++;
                        }
                        else
                        {
                            for (i = 0; i < m_BarList.Count; ++i)
                            {
                                m_BarList[i].SetDown(ExplodeMap[i], ExplodeData[i], m_fExplodeDownSpeed,m_fExplodeShockSpeed,m_fExplodeShockDown,m_fExplodeShockDegree, m_fExplodeShockViolance,ExplodeBaseData[i]);
                            }
                            Timer = 0;
                            m_bIsExplode = false;
                        }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Counts explode callbacks and returns to NO_ACTION when the count reaches the number of bars;
    /// StartExplodeDown resets the count.
    /// </summary>
    private void CheckBarExplode()
    {
        m_iBarExplodeCount++;
        if(m_iBarExplodeCount == m_BarList.Count)
        {
            m_enuStatus = enuStatus.NO_ACTION;
            m_bIsExplode = false;
            Timer = 0;
        }
    }

    /// <summary>
    /// Resets every bar, then places icons from row-major data. With BarCount 5, i = 7 goes to bar
    /// 2, row 1. It forces NO_ACTION whatever the current phase.
    /// </summary>
    public void Init(int[] data)
    {
        for (i = 0; i < m_BarList.Count; ++i)
        {
            m_BarList[i].Reset();
        }
        for (i = 0; i < data.Length; ++i)
        {
            int row = (i - i % BarCount) / BarCount;
            m_BarList[i % BarCount].SetIcon(row, data[i], 1);
        }
        m_enuStatus = enuStatus.NO_ACTION;
    }

    /// <summary>
    /// The base flag is stored before the phase check, so a call made during PLAY changes the flag
    /// for bars that have not started yet.
    /// </summary>
    public void Play(bool e_bHasBase = false)
    {
        m_bHasBase = e_bHasBase;
        if (m_enuStatus == enuStatus.NO_ACTION)
        {
            m_enuStatus = enuStatus.PLAY;
            m_iIndex = 0;
            Timer = 0;
        }
    }

    /// <summary>
    /// Sets each cell's landing icon; without basedata every cell gets base value 1. When basedata
    /// is given, it needs at least as many entries as data.
    /// </summary>
    public void SetTarget(int[] data, int[] basedata = null)
    {
        if (basedata != null)
        {
            for (i = 0; i < data.Length; ++i)
            {
                int row = (i - i % BarCount) / BarCount;
                m_BarList[i % BarCount].SetTarget(row, data[i], basedata[i]);
            }
        }
        else
        {
            for (i = 0; i < data.Length; ++i)
            {
                int row = (i - i % BarCount) / BarCount;
                m_BarList[i % BarCount].SetTarget(row, data[i], 1);
            }
        }
    }

    public void Stop()
    {
        if (m_enuStatus == enuStatus.ROLL)
        {
            m_enuStatus = enuStatus.STOP;
            m_iIndex = 0;
            Timer = 0;
        }
    }

    /// <summary>
    /// The first loop reads BarCount × IconCount entries, so map, data and basedata (when given)
    /// need at least that many.
    /// </summary>
    public void SetExplodeTarget(bool[] map,int[] data, int[] basedata = null)
    {
        for (i = 0; i < BarCount * IconCount; ++i)
        {
            int row = (i - i % BarCount) / BarCount;
            ExplodeMap[i % BarCount][row] = map[i];
            ExplodeData[i % BarCount][row] = data[i];
            if (basedata != null)
            {
                ExplodeBaseData[i % BarCount][row] = basedata[i];
            }
            else
            {
                ExplodeBaseData[i % BarCount][row] = 1;
            }
        }

        // Keeps the highest marked row per bar. With rows 1 and 3 marked, m_Last takes row 3's
        // data; with none marked it stays -1.
        for(i=0;i<BarCount;++i)
        {
            m_Last[i] = -1;
            m_LastBase[i] = 1;
            for(j=0;j<IconCount;++j)
            {
                if(ExplodeMap[i][j])
                {
                    m_Last[i] = ExplodeData[i][j];
                    m_LastBase[i] = ExplodeBaseData[i][j];
                }
            }
        }


        // Runs once per cell, so each bar receives the same last target once for every row it has
        // in data.
        for (i = 0; i < data.Length; ++i)
        {
            m_BarList[i % BarCount].SetLastTarget(m_Last[i % BarCount], m_LastBase[i % BarCount]);
        }
    }

    /// <summary>
    /// Enters EXPLODE from any phase and restarts the bar spacing. SetExplodeTarget must come
    /// first, because Update reads the explode arrays.
    /// </summary>
    public void StartExplodeDown(float speed, int tick)
    {
        m_enuStatus = enuStatus.EXPLODE;
        Timer = 0;
        m_bIsExplode = true;
        m_fExplodeDownSpeed = speed;
        ExplodeBarTick = tick;
        m_iIndex = 0;
        m_iBarExplodeCount = 0;
    }

    /// <summary>
    /// index selects a bar in m_BarList; the values are forwarded to that bar unchanged.
    /// </summary>
    public void SetBarSpeedData(int index, float speedUp,float maxSpeed,float shockSpeed,float shockDegree, float violence)
    {
        m_BarList[index].SetSpeed(speedUp, maxSpeed, shockSpeed, shockDegree, violence);
    }

    /// <summary>
    /// Row-major like Init: each value sets the alpha of one cell.
    /// </summary>
    public void SetAlpha(float[] data)
    {
        for (i = 0; i < data.Length; ++i)
        {
            int row = (i - i % BarCount) / BarCount;
            m_BarList[i % BarCount].SetAlpha(row, data[i]);
        }
    }

    /// <summary>
    /// Same mapping as SetAlpha, applied to each cell's base layer.
    /// </summary>
    public void SetBaseAlpha(float[] data)
    {
        for (i = 0; i < data.Length; ++i)
        {
            int row = (i - i % BarCount) / BarCount;
            m_BarList[i % BarCount].SetBaseAlpha(row, data[i]);
        }
    }

    /// <summary>
    /// Same as Init's placement loop, but it does not reset the bars or change the phase.
    /// </summary>
    public void SetIcons(int[] data)
    {
        for (i = 0; i < data.Length; ++i)
        {
            int row = (i - i % BarCount) / BarCount;
            m_BarList[i % BarCount].SetIcon(row, data[i], 1);
        }
    }
    /// <summary>
    /// Uses fixed bounds rather than BarCount and IconCount: bars 0 to 4, rows -1 to 3, all set to
    /// icon 100.
    /// </summary>
    public void SetIconsBonus()
    {
        for (int i = 0; i < 5; ++i)
        {
            for (int j = -1; j < 4; ++j)
            {
                m_BarList[i].SetIcon(j, 100, 1);
            }
        }
    }

    /// <summary>
    /// New values take effect on the next SetDown calls made in EXPLODE.
    /// </summary>
    public void SetExplodeShockData(float explodeShockSpeed, float explodeShockDown, float explodeShockDegree, float explodeShockViolance)
    {
        m_fExplodeShockSpeed = explodeShockSpeed;
        m_fExplodeShockDown = explodeShockDown;
        m_fExplodeShockDegree = explodeShockDegree;
        m_fExplodeShockViolance = explodeShockViolance;
    }

    /// <summary>
    /// Replaces the random icon pool of every bar.
    /// </summary>
    public void SetRandomIcons(int[] data)
    {
        for(i=0;i<m_BarList.Count;++i)
        {
            m_BarList[i].SetRandomIcons(data);
        }

    }

    /// <summary>
    /// ROLL has no case in Update, so the bars keep spinning until Stop moves the machine to STOP.
    /// </summary>
    public enum enuStatus
    {
        NO_ACTION = 0,
        PLAY = 1,
        ROLL = 2,
        STOP = 3,
        EXPLODE = 4,
    }
}

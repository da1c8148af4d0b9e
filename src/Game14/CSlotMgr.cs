/*
 * Manages a 7×7 grid of slot cells and sequences its animations frame by frame. Awake creates each
 * cell together with a paired reel cell, indexed column-major so that index / 7 is the column and
 * index % 7 is the row. Update dispatches on m_iAniType (1 fade in, 2 fade out, 3 staggered
 * explosions, 4 stop, 5 short delay), and each phase ends by resetting it to 0, chaining into
 * another phase or raising OnFinish. m_iBoomCount is a shared countdown: it is loaded before cells
 * are started and decremented by their OnReadyToBoom, OnBoomEnd and OnStopEnd callbacks, and the
 * next step runs when it reaches 0. During a spin, GetRunIcon feeds every reel cell its next icon
 * from a per-column strip in m_listRunindex.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game14
{
public class CSlotMgr : MonoBehaviour
{
    public delegate void VoidDelegate();
    public event VoidDelegate OnFinish;     // 滑動結束的回呼

    public GameObject m_PrefabSlot;
    public GameObject m_PrefabRunSlot;
    public GameObject p_goBonus;            // Bonus的光圈
    public GameObject m_goBonusRoot;

    public List<UIPanel> m_listPanels = new List<UIPanel>();    // 格子的panel
    public Game14Main m_Main;

    /// <summary>
    /// UpdatePlayBoom advances only on every m_iDelayTime-th frame, so 2 means every other frame; 0
    /// would divide by zero in its modulo.
    /// </summary>
    public int m_iDelayTime = 2;

    public string m_sPreName;

    public bool _bBonus
    {
        get
        {
            return m_bBonus;
        }
        set
        {
            m_bBonus = value;
            m_sPreName = m_bBonus ? "iconBonus_" : "icon_";
        }
    }

    public string _sWildTick
    {
        get
        {
            // m_iWildTick runs 0 to 27, so halving it gives frame names 00 to 13, each lasting two
            // frames.
            return (m_iWildTick / 2).ToString("D2");
        }
    }

    private List<CSlotUnit> m_listSlot = new List<CSlotUnit>();
    private List<int> m_listBoom = new List<int>();     // 爆炸的清單
    private List<GameObject> m_listGoBonus = new List<GameObject>();

    private bool m_bBonus;
    private int m_iTickTime;
    private int m_iAniType;                 // 動畫類型
    private int m_iBoomCount;               // 爆炸計數，每顆圖會+1，做完後會-1，0時表示爆炸兼起來的動畫都跑完了
    private bool m_bPlayBonus;              // 要不要播Bouns的狀態
    private int m_iWildTick;

    private AudioSource m_soundLoop;

    #region 跑輪代碼
    /// <summary>
    /// Icon strip for the reels, one entry per cell in the same index order. InitEnterRoom fills
    /// it, and GetRunIcon and PlayColRun need all 49 entries present.
    /// </summary>
    private List<int> m_listRunindex = new List<int>();
    /// <summary>
    /// Per column, the number of GetRunIcon calls in the current round of seven.
    /// </summary>
    private int[] iRunCounts = new int[7];
    /// <summary>
    /// Per column, how many final icons have been fed into the strip since stop mode began.
    /// </summary>
    private int[] iFinishCouts = new int[7];
    #endregion

    #region 復用變數
    /// <summary>
    /// Shared loop variables reused by the Update handlers and spin methods; methods that declare a
    /// local i do not touch the field.
    /// </summary>
    private int i;
    private int iTempIndex;
    private int iDelay;
    private int iPlaySound;
    #endregion

    #region Unity callback
    private void Awake()
    {
        GameObject go;

        // The outer loop is the column (116 px apart) and the inner loop is the row (75 px down),
        // so the list index is column * 7 + row. Each reel cell goes under its row's panel, so
        // m_listPanels needs at least seven entries.
        for (int i = 0; i < 7; i++)
        {
            for (int j = 0; j < 7; j++)
            {
                go = NGUITools.AddChild(gameObject, m_PrefabSlot);
                go.transform.localPosition = new Vector2(i * 116, j * -75);
                m_listSlot.Add(go.GetComponent<CSlotUnit>());

                m_listSlot[m_listSlot.Count - 1].m_Mother = this;

                go = NGUITools.AddChild(m_listPanels[j].gameObject, m_PrefabRunSlot);
                go.transform.localPosition = new Vector2(i * 116, j * -75);

                // The reel cell's parent is the slot cell, and its index matches the list index,
                // which GetRunIcon uses to find its column.
                m_listSlot[m_listSlot.Count - 1].m_RunSlot = go.GetComponent<CRunSlotUnit>();

                m_listSlot[m_listSlot.Count - 1].m_RunSlot.m_Mother = m_listSlot[m_listSlot.Count - 1];
                m_listSlot[m_listSlot.Count - 1].m_RunSlot.m_iSlotIndex = m_listSlot.Count - 1;
            }
        }
    }


    private void Update()
    {
        // The wild tick advances every frame, whatever animation is running.
        UpdateWildTick();

        if (m_iAniType == 1)
        {
            UpdateFadeIn();
        }
        else if (m_iAniType == 2)
        {
            UpdateFadeOut();
        }
        else if (m_iAniType == 3)
        {
            UpdatePlayBoom();
        }
        else if (m_iAniType == 4)
        {
            UpdateStop();
        }
        else if (m_iAniType == 5)
        {
            UpdateDelayFinish();
        }
    }
    #endregion

    #region public func
    public void ResetAllSlot()
    {
        for (int i = 0; i < m_listSlot.Count; i++)
        {
            m_listSlot[i].Reset();
        }
    }

    public void ResetBonus()
    {
        for (int i = 0; i < m_listGoBonus.Count; i++)
        {
            m_listGoBonus[i].SetActive(false);
        }
    }

    public void FadeIn()
    {
        m_iTickTime = 0;
        m_iAniType = 1;

        m_Main.PlaySound(7);
    }

    public void FadeOut()
    {
        m_iTickTime = 0;
        m_iAniType = 2;
    }

    public void FadeInBoom()
    {
        // iPlaySound 0 lets the first explosion play its sound.
        iDelay = 0;
        m_iTickTime = 0;
        iPlaySound = 0;
        m_iAniType = 3;
    }

    public void PlayLine(List<SLineData> listLineData)
    {
        // 把要爆炸的線中的元素清單切換到爆炸動畫
        m_iBoomCount = m_Main._CurrentData.m_listAllLineIndex.Count;

        // The countdown holds one entry per distinct cell in m_listAllLineIndex, so it reaches 0
        // only after one OnReadyToBoom per such cell.
        for (int i = 0; i < m_Main._CurrentData.m_listLineData.Count; i++)
        {
            for (int j = 0; j < m_Main._CurrentData.m_listLineData[i].listIndex.Count; j++)
            {
                m_listSlot[m_Main._CurrentData.m_listLineData[i].listIndex[j]].PlayLine();
            }
        }
    }

    /// <summary>
    /// Asks each busy cell to level up. Cells that did are added to the current line cells, without
    /// duplicates, so they join the explosion. Returns true if any cell changed.
    /// </summary>
    public bool AddLevel()
    {
        bool bRtn = false;
        for (int i = 0; i < m_listSlot.Count; i++)
        {
            if (!m_listSlot[i].IsIdle() && m_listSlot[i].AddLevel(false))
            {
                bRtn = true;
                if (!m_Main._CurrentData.m_listAllLineIndex.Contains(i))
                {
                    m_Main._CurrentData.m_listAllLineIndex.Add(i);
                }
            }
        }
        return bRtn;
    }

    public void OnReadyToBoom()
    {
        // 個別圖塊準備爆炸的回呼
        m_iBoomCount--;

        // When the last cell is ready, a pending bonus takes priority, then a jackpot; otherwise
        // the explosion phase starts.
        if (m_iBoomCount == 0)
        {
            if (m_bPlayBonus)
            {
                PlayBonus();
            }
            else if (m_Main._CurrentData.m_iJPType > 0)
            {
                m_Main.OnTurnJP();
            }
            else
            {
                if (!_bBonus)
                {
                    // 把要爆炸的格子丟到爆炸動畫

                    m_listBoom.Clear();

                    int index;

                    // Outside bonus mode, each line cell also tries to level its four neighbours:
                    // index ± 1 is the row above or below in the same column, and index ± 7 is the
                    // column left or right. The % 7 and / 7 checks stop rows 0 and 6 from reaching
                    // into another column and keep index + 7 inside the grid; for example, index 8
                    // (column 1, row 1) checks 7, 9, 1 and 15.
                    for (int i = 0; i < m_Main._CurrentData.m_listAllLineIndex.Count; i++)
                    {
                        index = m_Main._CurrentData.m_listAllLineIndex[i];

                        if (index % 7 != 0 && m_listSlot[index - 1].AddLevel(false))
                        {
                            m_listBoom.Add(index - 1);
                        }

                        if (index % 7 != 6 && m_listSlot[index + 1].AddLevel(false))
                        {
                            m_listBoom.Add(index + 1);
                        }

                        if (index - 7 >= 0 && m_listSlot[index - 7].AddLevel(false))
                        {
                            m_listBoom.Add(index - 7);
                        }

                        if (index / 7 != 6 && m_listSlot[index + 7].AddLevel(false))
                        {
                            m_listBoom.Add(index + 7);
                        }
                    }

                    // Every entry counted here needs one OnBoomEnd before the final call can reach
                    // Main.OnBoomEnd.
                    m_iBoomCount += m_listBoom.Count;
                }

                m_iBoomCount += m_Main._CurrentData.m_listAllLineIndex.Count;
                FadeInBoom();
            }
        }
    }

    public void OnBoomEnd()
    {
        // 個別圖塊爆炸結束的回呼
        m_iBoomCount--;

        if (m_iBoomCount == 0)
        {
            m_Main.OnBoomEnd();
        }
    }

    public void OnReadyToBonus()
    {
        // Only marks the bonus; PlayBonus runs once the countdown in OnReadyToBoom reaches 0.
        m_bPlayBonus = true;
    }

    public void ResetNormal()
    {
        for (int i = 0; i < m_listSlot.Count; i++)
        {
            m_listSlot[i].SetPoint(m_Main._CurrentData.m_listPoint[i], true, false);
        }
    }

    /// <summary>
    /// Shows the given icons at level 3, with icon / 8 as the bonus type, stores each one as its
    /// reel's final icon and rebuilds the run strip from them; the list must not exceed the 49
    /// cells.
    /// </summary>
    public void InitEnterRoom(List<int> icons)
    {
        m_listRunindex.Clear();

        CPointData point;

        for (int i = 0; i < icons.Count; i++)
        {
            point = new CPointData(icons[i], icons[i] / 8);
            point.m_iLevel = 3;

            m_listSlot[i].SetPoint(point, true, false);
            m_listSlot[i].m_RunSlot.iFinalIcon = icons[i];

            m_listRunindex.Add(icons[i]);
        }
    }
    #endregion

    #region private
    private void UpdateFadeIn()
    {
        // Tick 0 gives idle cells their new point and level. The phase then waits until tick 25
        // before clearing itself and raising OnFinish.
        if (m_iTickTime == 0)
        {
            for (i = 0; i < m_listSlot.Count; i++)
            {
                if (m_listSlot[i].IsIdle())
                {
                    m_listSlot[i].SetPoint(m_Main._CurrentData.m_listPoint[i], false, false);
                    m_listSlot[i].AddLevel(m_bBonus);
                }
            }
        }
        else if (m_iTickTime >= 25)
        {
            m_iAniType = 0;

            if (OnFinish != null)
            {
                OnFinish();
            }

            return;
        }

        m_iTickTime++;
    }

    private void UpdateFadeOut()
    {
        // Fades every cell on tick 0, then after 20 frames chains straight into FadeIn, which
        // plays its sound and restarts the tick.
        if (m_iTickTime == 0)
        {
            for (i = 0; i < m_listSlot.Count; i++)
            {
                m_listSlot[i].FadeOut();
            }
        }
        else if (m_iTickTime >= 20)
        {
            m_iAniType = 0;
            FadeIn();
            return;
        }

        m_iTickTime++;
    }

    /// <summary>
    /// iDelay++ % m_iDelayTime lets only every m_iDelayTime-th frame through: with 2, iDelay 0
    /// passes, 1 is skipped, and 2 passes and wraps to 0.
    /// </summary>
    private void UpdatePlayBoom()
    {
        // 每個格子直接播完爆炸動畫
        if (iDelay++ % m_iDelayTime != 0)
        {
            return;
        }

        if (iDelay >= m_iDelayTime)
        {
            iDelay = 0;
        }

        // The first wave, ticks 0 to 12, sweeps a diagonal where column i shows row tick - i, at
        // index tick + 6 * i, so tick 3 hits 3, 9, 15 and 21. Only cells in the line list explode.
        if (m_iTickTime <= 12)
        {
            for (i = 0; i < 7; i++)
            {
                if (m_iTickTime >= i && m_iTickTime < (7 + i))
                {
                    iTempIndex = m_iTickTime + i * 6;

                    if (m_Main._CurrentData.m_listAllLineIndex.Contains(iTempIndex))
                    {
                        m_listSlot[iTempIndex].PlayBoom(iPlaySound == 0);
                        if (iPlaySound == 0)
                            iPlaySound++;
                    }
                }
            }
        }
        else if (!_bBonus && m_iTickTime <= 25)
        {
            // The second wave, ticks 13 to 25 and skipped in bonus mode, repeats the same diagonal
            // with i - 13 as the column, exploding cells whose current level is 4 or more.
            for (i = 13; i < 20; i++)
            {
                if (m_iTickTime >= i && m_iTickTime < (7 + i))
                {
                    iTempIndex = m_iTickTime + 6 * (i - 13) - 13;

                    if (m_Main._CurrentData.m_listPoint[iTempIndex].m_iLevel >= 4)
                    {
                        m_listSlot[iTempIndex].PlayBoom(iPlaySound == 0);
                        if (iPlaySound == 0)
                            iPlaySound++;
                    }
                }
            }
        }
        else
        {
            // Ends the phase; in bonus mode this happens right after tick 12.
            m_iAniType = 0;
        }

        // After a sound plays, iPlaySound climbs to 4 over the following processed ticks and then
        // returns to 0, so a boom sound plays at most every fourth processed tick.
        if (iPlaySound > 0)
        {
            if (iPlaySound >= 4)
            {
                iPlaySound = 0;
            }
            else
            {
                iPlaySound++;
            }
        }

        m_iTickTime++;
    }

    /// <summary>
    /// Runs once per pending flag. Every line cell with bonus type 1 plays its bonus, but only the
    /// first gets the halo, placed at column * 0.72 and -row * 0.46 (index 16 gives 1.44, -0.92). A
    /// single halo object is created on first use and reused after that.
    /// </summary>
    private void PlayBonus()
    {
        if (!m_bPlayBonus)
            return;

        m_bPlayBonus = false;

        int iBonusCount = 0;
        Vector2 vBonusPosition = Vector2.zero;
        for (int i = 0; i < m_Main._CurrentData.m_listAllLineIndex.Count; i++)
        {
            if (m_Main._CurrentData.m_listPoint[m_Main._CurrentData.m_listAllLineIndex[i]].m_iBonusType == 1)
            {
                iBonusCount++;

                if (iBonusCount == 1)
                {
                    while (m_listGoBonus.Count < iBonusCount)
                    {
                        m_listGoBonus.Add(NGUITools.AddChild(m_goBonusRoot, p_goBonus));
                    }

                    vBonusPosition.x = Mathf.Floor(m_Main._CurrentData.m_listAllLineIndex[i]/7.0f) * 0.72f;
                    vBonusPosition.y = -(m_Main._CurrentData.m_listAllLineIndex[i] % 7) * 0.46f;
                    
                    m_listGoBonus[iBonusCount - 1].transform.localPosition = vBonusPosition;

                    m_listGoBonus[iBonusCount - 1].SetActive(true);
                }

                m_listSlot[m_Main._CurrentData.m_listAllLineIndex[i]].PlayBonus();
            }
        }

        m_Main.OnTurnBonus();
    }

    /// <summary>
    /// At 27 the next frame sets 0 instead of 28, so the cycle is 28 frames long.
    /// </summary>
    private void UpdateWildTick()
    {
        if (m_iWildTick >= 14 * 2 - 1)
        {
            m_iWildTick = 0;
            return;
        }

        m_iWildTick++;

        return;
    }
    #endregion

    #region 跑輪子模式
    /// <summary>
    /// Starts the loop sound and every reel; the countdown is set to all cells, so OnStopEnd
    /// reaches 0 only after each reel has stopped.
    /// </summary>
    public void Spin()
    {
        m_soundLoop = SoundPlayer.PlaySound(m_Main.m_arySound[(int)CSoundData.data.game14_Loop1],
            true,
            SoundPlayer.FadeType.None,
            SoundPlayer.SoundType.Sound,
            false);

        for (i = 0; i < m_listSlot.Count; i++)
        {
            m_listSlot[i].Spin();
        }

        m_iBoomCount = m_listSlot.Count;
    }

    /// <summary>
    /// Restores the narrow panel clipping and respins only idle cells, counting just those for
    /// OnStopEnd.
    /// </summary>
    public void ReSpin()
    {
        AdjustPanels(false);

        m_iBoomCount = 0;
        for (i = 0; i < m_listSlot.Count; i++)
        {
            if (m_listSlot[i].IsIdle())
            {
                m_iBoomCount++;
                m_listSlot[i].ReSpin(m_Main._CurrentData.m_listPoint[i]);
            }
        }
    }

    /// <summary>
    /// Forces every point to level 3, shows it at once and marks it final, then runs UpdateStop.
    /// Frame 1 switches GetRunIcon to stop mode; frame 31 plays sound 7, stops the loop sound and
    /// ends the phase.
    /// </summary>
    public void SetStop()
    {
        for (i = 0; i < m_listSlot.Count; i++)
        {
            m_Main._CurrentData.m_listPoint[i].m_iLevel = 3;
            m_listSlot[i].SetPoint(m_Main._CurrentData.m_listPoint[i], true, false);
            m_listSlot[i].SetFinal();
        }

        m_iTickTime = 0;
        m_iAniType = 4;
    }

    public void OnStopEnd()
    {
        m_iBoomCount--;

        // The last stopped reel starts a six-frame delay in UpdateDelayFinish before OnFinish
        // fires.
        if (m_iBoomCount == 0)
        {
            m_iTickTime = 0;
            m_iAniType = 5;
        }
    }

    private void UpdateStop()
    {
        m_iTickTime++;

        if (m_iTickTime == 1)
        {
            StopColRun();
        }
        else if (m_iTickTime == 31)
        {
            m_Main.PlaySound(7);

            if (m_soundLoop != null)
            {
                m_soundLoop.Stop();
                m_soundLoop = null;
            }

            m_iAniType = 0;
        }
    }

    private void UpdateDelayFinish()
    {

        m_iTickTime++;
        
        if (m_iTickTime >= 6)
        {
            m_iTickTime = 0;
            m_iAniType = 0;
            if (OnFinish != null)
            {
                OnFinish();
            }
        }
    }

    /// <summary>
    /// Widens the panel clipping, clears the stop counters and seeds the strip with each reel's
    /// last final icon, so the spin starts from the current results. The length check keeps the
    /// counter arrays within their seven columns while the strip index runs up to 48.
    /// </summary>
    public void PlayColRun()
    {
        m_soundLoop = SoundPlayer.PlaySound(m_Main.m_arySound[(int)CSoundData.data.game14_Loop1], 
            true,
            SoundPlayer.FadeType.None,
            SoundPlayer.SoundType.Sound,
            false);

        AdjustPanels(true);

        bReadyToStop = false;
        
        for (int i = 0; i < m_listRunindex.Count; i++)
        {
            if (i < iFinishCouts.Length)
            {
                iFinishCouts[i] = 0;
                iRunCounts[i] = 0;
                
            }
            m_listRunindex[i] = m_listSlot[i].m_RunSlot.iFinalIcon;
        }
        for (int i = 0; i < m_listSlot.Count; i++)
        {
            m_listSlot[i].Spin();
        }

        m_iBoomCount = m_listSlot.Count;
    }

    private bool    bReadyToStop;
    private int     iCol;
    public void StopColRun()
    {
        bReadyToStop = true;
    }

    /// <summary>
    /// Called by each reel cell at Spin and on every wrap. Each column counts its calls; the first
    /// of every seven shifts that column's strip down one row (row r takes row r - 1) and writes a
    /// new row 0, so a cell receives the icon that was just above it. The counter resets after the
    /// seventh call, which relies on all seven cells of a column calling once per wrap.
    /// </summary>
    public int GetRunIcon(int index)
    {
        iCol = index / 7;
        iRunCounts[iCol]++;

        if (!bReadyToStop)
        {
            if (iRunCounts[iCol] == 1)
            {
                for (int i = 6; i >= 0; i--)
                {
                    if (i != 0)
                    {
                        m_listRunindex[iCol * 7 + i] = m_listRunindex[iCol * 7 + i - 1];
                    }
                    else
                    {
                        // Integer Random.Range excludes its upper bound, giving 0 to 6, where 6 is
                        // the wild. A non-wild icon has a 1 in 31 chance to get +8, the form
                        // SetIcon shows with the bonus overlay.
                        int iTemp = Random.Range(0, 7); //7:HG number
                        if (iTemp < 6)                  //6: HG Max-number
                        {
                            iTemp += Random.Range(0, 31) == 0 ? 8 : 0;
                        }
                        m_listRunindex[iCol * 7] = iTemp;
                    }
                }
            }
            else if (iRunCounts[iCol] == 7)     // 一格轉7個之後
            {
                iRunCounts[iCol] = 0;
            }
        }
        else
        {
            if (iRunCounts[iCol] == 1)
            {
                for (int i = 6; i >= 0; i--)
                {
                    if (i != 0)
                    {
                        m_listRunindex[iCol * 7 + i] = m_listRunindex[iCol * 7 + i - 1];
                    }
                    else
                    {
                        // Stop mode feeds the column's own final icons into row 0 starting from
                        // the bottom row: first row 6, then 5, and so on; for column 2 the first
                        // is cell 20.
                        int iTemp = 6 - iFinishCouts[iCol];
                        m_listRunindex[iCol * 7] = m_listSlot[iCol * 7 + iTemp].m_RunSlot.iFinalIcon;
                        // 最後的顯示編號
                        iFinishCouts[iCol]++;
                    }
                }
            }
            else if (iRunCounts[iCol] == 7)
            {
                iRunCounts[iCol] = 0;
                // After six finals have been fed and that round of seven calls completes, every
                // cell in the column is stopped, and each reel then takes its own iFinalIcon on
                // its next wrap.
                if (iFinishCouts[iCol] == 6)
                {
                    for (int i = 0; i < 7; i++)
                    {
                        m_listSlot[(iCol * 7) + i].Stop();
                    }
                }
            }
        }

        return m_listRunindex[index];
    }

    /// <summary>
    /// Panel 0 is never changed. true sets panels 1 and up to clip height 90 with y offset 7 (8 for
    /// panel 6); false restores height 76 with offset 0 (1 for panel 6).
    /// </summary>
    private void AdjustPanels(bool bStart)
    {
        Vector4 baseClipRegion;
        Vector2 clipOffset;

        if (bStart)
        {
            for (int i = 1; i < m_listPanels.Count; i++)
            {
                baseClipRegion = m_listPanels[i].baseClipRegion;
                clipOffset = m_listPanels[i].clipOffset;

                baseClipRegion.w = 90f;
                clipOffset.y = i == 6 ? 8 : 7;

                m_listPanels[i].baseClipRegion = baseClipRegion;
                m_listPanels[i].clipOffset = clipOffset;
            }
        }
        else
        {
            for (int i = 1; i < m_listPanels.Count; i++)
            {
                baseClipRegion = m_listPanels[i].baseClipRegion;
                clipOffset = m_listPanels[i].clipOffset;

                baseClipRegion.w = 76f;
                clipOffset.y = i == 6 ? 1 : 0;

                m_listPanels[i].baseClipRegion = baseClipRegion;
                m_listPanels[i].clipOffset = clipOffset;
            }
        }
    }
    #endregion
}
} // namespace Game14

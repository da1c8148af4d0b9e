/*
 * Runs the 18-cell board: it places the cell units, plays a shuffle, then replays a result script
 * one record at a time. The replay lights winning lines, multi-cell hits and bonus rounds, and
 * logs each win to a history panel. initFrameMachina must run first, because every other method
 * uses the cells, line shower, history panel and continue banner that it looks up. animationStart
 * begins the shuffle, and standardStart loads the final symbols and the script. Update drives tick
 * on every frame, and tick advances a stage only on frames when every cell reports animate type
 * 999. Each stage ends by calling parseAndPlayResultAnimate for the next record, and when the
 * script runs out the final flash stage hands control to the game controller's score run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game20
{
	/// <summary>
	/// 一个frameMachin是由很多个frameSingleUnit组成。
	/// </summary>
	public class CFrameMachina : MonoBehaviour
	{
		/// <summary>
		/// The result script being replayed. Its position is the read cursor, so each
		/// parseAndPlayResultAnimate call uses up one record, and the game ends once position
		/// reaches Count.
		/// </summary>
		private ByteArray m_resultAnimate;
        /// <summary>
        /// The owning object, which supplies sounds, the line prefab, the bonus flag and the score
        /// controller. It must be assigned before initFrameMachina, which reads m_mother.gameObject
        /// and m_PrefabLine from it.
        /// </summary>
        public Game20Main m_mother = null;
        /// <summary>
        /// Holds whichever cell initFrameMachina set up last. The cells themselves are kept in
        /// m_aryFrames.
        /// </summary>
        public CFrameSingleUnit m_FrameSingleUnit = null;
        public CHistoryMachina m_HistoryMachina = null;
        public CLineShower m_LineShower = null;
        public CContinueKotoba m_ContinueKotoba = null;
        /// <summary>
        /// The banner sprite. Stage 3 sets its alpha, fades it and checks isVisible to decide
        /// whether to show or hide the banner object.
        /// </summary>
        public UISprite m_spritrKotoba;
        /// <summary>
        /// The bet per line. Every history record multiplies its payout by this value; for example,
        /// a bet of 5 on an amount of 300 records 1500.
        /// </summary>
        public int m_iSingleBet = 0;

        /// <summary>
        /// 演出牌开始
        /// </summary>
        int m_iAnimateName = 999;

        /// <summary>
        /// 上次的动作全都结束
        /// </summary>
        int m_iTemp = 0;
        /// <summary>
        /// 动作的阶段，比如百裁等动作是分成好几个阶段的
        /// </summary>
        int m_iAnimateStep = 0;
        /// <summary>
        /// 动作的延时，是散图像数量变化速度减慢的一种手法。
        /// </summary>
        int m_iAnimateDelay = 0;
        /// <summary>
        /// Counts the cells started during the shuffle. It starts at 1 for cell 0. Value 2 plays
        /// sound 5, and value 18 ends step 1.
        /// </summary>
        int m_iAnimateFlag = 0;
        /// <summary>
        /// 演出牌效果【标记当前是哪个正方形的图像正在演出】
        /// </summary>
        ArrayList m_aryFrames = new ArrayList(18);
        /// <summary>
        /// One flag per cell, marking which cells the shuffle has started. initFrameMachina fills
        /// it with 18 falses, and stage 0 clears it before each shuffle.
        /// </summary>
        List<bool> m_aryTouchedFrame = new List<bool>();
        //-----------------------
        //快速加速游戏说明【为true的时候正常游戏速度，为false的时候是加速状态】
        bool m_bHalfSpeed = false;
        /// <summary>
        /// Recomputed on every tick. It is true only when every cell's m_iAnimateType is 999, which
        /// is the condition for the stage timers to advance.
        /// </summary>
        bool m_bNoAnimate = false;
        /// <summary>
        /// Chooses which of the two final flash timings stage 6 uses.
        /// </summary>
        bool m_bGotBounty = false;
        /// <summary>
        /// Copy of the current script record, with the record code in dd[0]. The tick stages read
        /// its later bytes after parseAndPlayResultAnimate returns, so it holds the record until
        /// the next one is parsed.
        /// </summary>
        ByteArray dd = new ByteArray();
        /// <summary>
        /// Counts completions for jobDone and returns to zero once it reaches the cell count.
        /// </summary>
        int m_iCount = 0;
        /// <summary>
        /// iWorkingCount counts cells given a working animation (a bonus restyle or the final
        /// flash), and this iTemp counts MissionWork calls against it. It is a different variable
        /// from the local iTemp in initFrameMachina.
        /// </summary>
        int iWorkingCount = 0, iTemp = 0;
        /// <summary>
        /// Loop index shared by the two passes over the cells in tick.
        /// </summary>
        int SetIndext = 0;

        /// <summary>
        /// 初始20G机器
        /// </summary>
        public void initFrameMachina()
        {
            // 安装扭蛋字的画面[及下部的guta画面]
            UIWidget _ContinueKotobaPanel =
            this.transform.root.FindChild("Game20Main/ContinueKotoba").gameObject.GetComponent<UIWidget>();
            // Finds the banner component under the ContinueKotoba widget. Stage 3 calls setRound
            // on it.
            m_ContinueKotoba = _ContinueKotobaPanel.gameObject.GetComponentInChildren<CContinueKotoba>();
            m_spritrKotoba = this.transform.root.FindChild("Game20Main/ContinueKotoba/spriteContinueKotoba").gameObject.GetComponent<UISprite>();
            // The banner stays hidden until stage 3 shows it for a bonus record with a nonzero
            // round count.
            m_ContinueKotoba.gameObject.SetActive(false);

            // 安装历史框里面的18个数字
            UIWidget _History = this.transform.root.FindChild("Game20Main/history").gameObject.GetComponent<UIWidget>();
            m_HistoryMachina = _History.gameObject.GetComponentInChildren<CHistoryMachina>();
            // The history panel receives the owner's GameObject, which is why m_mother must
            // already be set.
            m_HistoryMachina.inithistoryMachina(m_mother.gameObject);
            // 安装18个演出牌的界面
            int Xstar = 137;
            float YStar = 57f + 66;
            int i = 0;
            // Running cell number across all five loops. It names FrameUnit0 to FrameUnit17 and
            // equals each unit's index in m_aryFrames. The first loop uses i, which has the same
            // value there.
            int iTemp = 0;
            // Column 1, cells 0-3.
            for (i = 0; i < 4; i++)
            {
                //安装左手边的4个
                UIWidget _FrameSingleUnit_ = this.transform.root.FindChild("Game20Main/Frame/FrameUnit" + i.ToString()).gameObject.GetComponent<UIWidget>();
                _FrameSingleUnit_.depth = 1;
                m_FrameSingleUnit = _FrameSingleUnit_.GetComponentInChildren<CFrameSingleUnit>();
                m_FrameSingleUnit.transform.localPosition = new Vector3(Xstar, YStar - i * 129, 0f);
                // Each unit receives its GameObject name and this machine as owner, and is reset
                // before being stored. The add order therefore fixes each unit's index.
                m_FrameSingleUnit.initFrameSingleUnit(_FrameSingleUnit_.name, this);
                m_FrameSingleUnit.setToInitialStatus();
                m_aryFrames.Add(m_FrameSingleUnit);
                iTemp++;
            }
            // Column 2, cells 4-6, placed half a row lower than column 1.
            for (i = 0; i < 3; i++)
            {
                //安装中段的3个
                UIWidget _FrameSingleUnit_ = this.transform.root.FindChild("Game20Main/Frame/FrameUnit" + iTemp.ToString()).gameObject.GetComponent<UIWidget>();
                _FrameSingleUnit_.depth = 1;
                m_FrameSingleUnit = _FrameSingleUnit_.GetComponentInChildren<CFrameSingleUnit>();
                m_FrameSingleUnit.transform.localPosition = new Vector3(Xstar + 111, YStar - 64 - i * 129, 0f);
                m_FrameSingleUnit.initFrameSingleUnit(_FrameSingleUnit_.name, this);
                m_FrameSingleUnit.setToInitialStatus();
                m_aryFrames.Add(m_FrameSingleUnit);
                iTemp++;
            }
            // Column 3, cells 7-10, aligned with column 1.
            for (i = 0; i < 4; i++)
            {
                //安装右手边的4个
                UIWidget _FrameSingleUnit_ = this.transform.root.FindChild("Game20Main/Frame/FrameUnit" + iTemp.ToString()).gameObject.GetComponent<UIWidget>();
                _FrameSingleUnit_.depth = 1;
                m_FrameSingleUnit = _FrameSingleUnit_.GetComponentInChildren<CFrameSingleUnit>();
                m_FrameSingleUnit.transform.localPosition = new Vector3(Xstar + 222, YStar - i * 129, 0f);
                m_FrameSingleUnit.initFrameSingleUnit(_FrameSingleUnit_.name, this);
                m_FrameSingleUnit.setToInitialStatus();
                m_aryFrames.Add(m_FrameSingleUnit);
                iTemp++;
            }
            // Column 4, cells 11-13, half a row lower.
            for (i = 0; i < 3; i++)
            {
                //安装中段剩下来的3个
                UIWidget _FrameSingleUnit_ = this.transform.root.FindChild("Game20Main/Frame/FrameUnit" + iTemp.ToString()).gameObject.GetComponent<UIWidget>();
                _FrameSingleUnit_.depth = 1;
                m_FrameSingleUnit = _FrameSingleUnit_.GetComponentInChildren<CFrameSingleUnit>();
                m_FrameSingleUnit.transform.localPosition = new Vector3(Xstar + 333, YStar - 64 - i * 129, 0f);
                m_FrameSingleUnit.initFrameSingleUnit(_FrameSingleUnit_.name, this);
                m_FrameSingleUnit.setToInitialStatus();
                m_aryFrames.Add(m_FrameSingleUnit);
                iTemp++;
            }
            // Column 5, cells 14-17.
            for (i = 0; i < 4; i++)
            {
                //安装下方的剩下来的4个
                UIWidget _FrameSingleUnit_ = this.transform.root.FindChild("Game20Main/Frame/FrameUnit" + iTemp.ToString()).gameObject.GetComponent<UIWidget>();
                _FrameSingleUnit_.depth = 1;
                m_FrameSingleUnit = _FrameSingleUnit_.GetComponentInChildren<CFrameSingleUnit>();
                m_FrameSingleUnit.transform.localPosition = new Vector3(Xstar + 444, YStar - i * 129, 0f);
                m_FrameSingleUnit.initFrameSingleUnit(_FrameSingleUnit_.name, this);
                m_FrameSingleUnit.setToInitialStatus();
                m_aryFrames.Add(m_FrameSingleUnit);
                iTemp++;
            }
            // One touched flag per cell, matching the 18 cells added above.
            for (i = 0; i < 18; i++)
            {
                m_aryTouchedFrame.Add(false);
            }

            // 对于m_resultAnimate分配内存
            m_resultAnimate = new ByteArray();
            // 下注的直线开始
            UIWidget _WidgetLine = this.transform.root.FindChild("Game20Main/Line").gameObject.GetComponent<UIWidget>();
            // The line panel is set to unit scale at the origin and renamed before the shower
            // component is added to it.
            _WidgetLine.transform.localScale = new Vector3(1, 1, 1);
            _WidgetLine.transform.localPosition = new Vector3(0f, 0f, 0f);
            _WidgetLine.name = "m_LinePanel";
            // The line shower is added at runtime and built from the owner's line prefab. reset
            // and the line stages depend on it.
            this.m_LineShower = _WidgetLine.gameObject.AddComponent<CLineShower>();
            m_LineShower.initLineShower(m_mother.m_PrefabLine);
        }

        /// <summary>
        /// 把所有的单元图像点亮或变暗
        /// 20g 点亮或变暗
        /// </summary>
        public void brightAllSlot()
        {
            // Lights every stored cell in index order.
            for (int i = 0; i < m_aryFrames.Count; i++)
            {
                ((CFrameSingleUnit)m_aryFrames[i]).brighten();
            }
        }
        /// <summary>
        /// Called before most stages, so that each stage then brightens only the cells it concerns.
        /// </summary>
        public void darkenAllSlot()
        {
            for (int i = 0; i < m_aryFrames.Count; i++)
            {
                ((CFrameSingleUnit)m_aryFrames[i]).darken();
            }
        }

        /// <summary>
        /// 20g 切換至新牌
        /// </summary>
        public void forceToDirectPosition(ArrayList greeds)
        {
            // greeds needs at least as many entries as there are cells, each a boxed int. Unboxing
            // any other type throws InvalidCastException.
            for (int i = 0; i < m_aryFrames.Count; i++)
            {
                ((CFrameSingleUnit)m_aryFrames[i]).setCurrentStyle((int)greeds[i]);
            }
        }

        /// <summary>
        /// Assigns styles like forceToDirectPosition and also returns each cell to its initial
        /// status. It sets the stage to 999, which no stage in tick handles, so nothing plays until
        /// animationStart.
        /// </summary>
        public void forceInitial(ArrayList greeds)
        {
            for (int i = 0; i < m_aryFrames.Count; i++)
            {
                ((CFrameSingleUnit)m_aryFrames[i]).setCurrentStyle((int)greeds[i]);
                ((CFrameSingleUnit)m_aryFrames[i]).setToInitialStatus();
            }
            m_iAnimateName = 999;
        }


        /// <summary>
        /// 一个单位图像的动作完成以后， m_mother就会调用这个方法，统计已经完成的FrameSingleUnit的动作
        ///  当全部的Frame都做完以后。这方法会吧所有的工作重新设定为真。
        /// </summary>
        public void jobDone()
        {
            // Counts one completion per call. The 18th call moves the shuffle to step 2 and
            // restarts the count, so an extra or missing call shifts when step 2 begins.
            m_iCount++;
            if (m_iCount == m_aryFrames.Count)
            {
                m_iAnimateStep = 2;
                m_iCount = 0;
            }
        }
        // 演出牌动作开始。
        public void animationStart()
        {
            // Sound 6 marks the start, and reset then hides the line and banner and restores every
            // cell.
            m_mother.playSound(6);
            reset();
            // Stage 0, step 0: the shuffle begins after a wait of 20 idle frames.
            m_iAnimateName = 0;
            m_iAnimateStep = 0;
            m_iAnimateDelay = 0;
            m_HistoryMachina.setText(0);
            // Each cell is lit and given type 2, so tick sees busy cells until they return to 999.
            for (int i = 0; i < m_aryFrames.Count; i++)
            {
                ((CFrameSingleUnit)m_aryFrames[i]).brighten();
                ((CFrameSingleUnit)m_aryFrames[i]).m_iAnimateType = 2;
                ((CFrameSingleUnit)m_aryFrames[i]).m_bAniStop = false;
            }
        }
        /// <summary>
        /// Loads the final symbols and the script but starts no animation. Stage 0 calls
        /// parseAndPlayResultAnimate after the shuffle, so this must run before that handoff, or
        /// whatever stream is held at that moment is used.
        /// </summary>
        public void standardStart(ByteArray iresult, ByteArray iresultAnimate, bool igotBounty)
        {
            //,每个FrameSingleUnit都随机挑4个图像，插入 它们的图像列表。
            for (int i = 0; i < m_aryFrames.Count; i++)
            {
                ((CFrameSingleUnit)m_aryFrames[i]).m_bAniStop = true;
                // Appends four random symbol ids from 0 to 26 per cell (NGUITools.RandomRange
                // includes both ends), then overwrites the first entry with the result. iresult is
                // indexed per cell, so it needs at least 18 bytes.
                for (int j = 0; j < 4; j++)
                {
                    ((CFrameSingleUnit)m_aryFrames[i]).m_aryScenes.Add(NGUITools.RandomRange(0, 26));
                }
                //正确的结果永远排在第一个
                ((CFrameSingleUnit)m_aryFrames[i]).m_aryScenes[0] = iresult[i];
            }

            // The caller's stream is kept and rewound, so playback starts at its first record.
            m_resultAnimate = iresultAnimate;
            m_resultAnimate.position = 0;
            // Decides the timing of stage 6.
            this.m_bGotBounty = igotBounty;
        }

        /// <summary>
        /// 找出一个还没演出过的单元格
        /// 20g 未演出的单元格numerical 
        /// </summary>
        int findUntouched()
        {
            // 在1至17之间找一下迄今为止还没描绘的Frame.
            while (true)
            {
                // Draws a number from 1 to 17 and probes that cell and up to three following ones,
                // wrapping 18 back to 1; if all four are taken it draws again. For example, a draw
                // of 16 with 16 and 17 taken moves to 18, wraps to 1 and returns 1 if it is free.
                // Cell 0 is never returned because stage 0 marks it itself. The returned cell is
                // marked touched, and stage 0 calls this 17 times, once for each of cells 1-17.
                int lineIndex = NGUITools.RandomRange(1, 17);
                if (lineIndex > 17)
                    lineIndex = 1;
                if (!m_aryTouchedFrame[lineIndex])
                {
                    m_aryTouchedFrame[lineIndex] = true;
                    return lineIndex;
                }
                else
                    lineIndex++;
                if (lineIndex > 17)
                    lineIndex = 1;
                if (!m_aryTouchedFrame[lineIndex])
                {
                    m_aryTouchedFrame[lineIndex] = true;
                    return lineIndex;
                }
                else
                    lineIndex++;
                if (lineIndex > 17)
                    lineIndex = 1;
                if (!m_aryTouchedFrame[lineIndex])
                {
                    m_aryTouchedFrame[lineIndex] = true;
                    return lineIndex;
                }
                else
                    lineIndex++;
                if (lineIndex > 17)
                    lineIndex = 1;
                if (!m_aryTouchedFrame[lineIndex])
                {
                    m_aryTouchedFrame[lineIndex] = true;
                    return lineIndex;
                }
            }
        }

        /// <summary>
        /// 正在播放动画 m_resultAnimate.position < m_resultAnimate.Count
        /// 20g 播放动画
        /// </summary>
        public void parseAndPlayResultAnimate()
        {
            // Every record starts from a dark board, and the branch then lights only its own
            // cells.
            darkenAllSlot();
            // Records are read while bytes remain. A code that matches no branch leaves the cursor
            // on that code and the stage at 999, so tick runs no further stage.
            if (m_resultAnimate.position < m_resultAnimate.Count)
            {
                // Peeks at the record code: reading and then stepping back leaves the cursor on
                // the code, so each branch copies the whole record, code included, into dd.
                int a = m_resultAnimate.readUnsignedByte();
                m_resultAnimate.position--;
                // 如果遇到直线的情况
                if (a >= 201 && a <= 220)
                {
                    // Codes 201-220 are line wins of 4 bytes: the code, a combined row-and-line
                    // byte, and a two-byte big-endian amount read by stage 1.
                    dd = new ByteArray();
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    m_LineShower.gameObject.SetActive(true);
                    setLine(dd[0] - 200);   // 点燃直线
                    m_iAnimateDelay = 0;
                    // Stage 1 logs the win, then clears the line and moves on.
                    m_iAnimateName = 1;    // 带光直线的权宜之计
                    m_mother.playSound(4);
                }
                else if (a == 233)    // 遇到三扭蛋字的情况
                {
                    // Code 233 is a 5-byte record: the code, a multiplier, and three cell indices
                    // from 0 to 17, each lit with type 5.
                    dd = new ByteArray();
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    ((CFrameSingleUnit)m_aryFrames[dd[2]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)m_aryFrames[dd[2]]).brighten();
                    ((CFrameSingleUnit)m_aryFrames[dd[3]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)m_aryFrames[dd[3]]).brighten();
                    ((CFrameSingleUnit)m_aryFrames[dd[4]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)m_aryFrames[dd[4]]).brighten();
                    m_iAnimateDelay = 0;
                    // Stage 2 waits for these cells to finish type 5 before logging the hit.
                    m_iAnimateName = 2;
                    m_mother.playSound(7);

                }
                else if (a == 234)    // 四重扭蛋字的情况
                {
                    // Code 234 has the same layout with four cell indices, for 6 bytes.
                    dd = new ByteArray();
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    ((CFrameSingleUnit)m_aryFrames[dd[2]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)m_aryFrames[dd[2]]).brighten();
                    ((CFrameSingleUnit)m_aryFrames[dd[3]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)m_aryFrames[dd[3]]).brighten();
                    ((CFrameSingleUnit)m_aryFrames[dd[4]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)m_aryFrames[dd[4]]).brighten();
                    ((CFrameSingleUnit)m_aryFrames[dd[5]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)m_aryFrames[dd[5]]).brighten();
                    m_iAnimateDelay = 0;
                    m_iAnimateName = 2;
                    m_mother.playSound(7);
                }
                else if (a == 235)    // 五重扭蛋字的情况
                {
                    // Code 235 has five cell indices, for 7 bytes.
                    dd = new ByteArray();
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    dd.writeByte(m_resultAnimate.readUnsignedByte());
                    ((CFrameSingleUnit)m_aryFrames[dd[2]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)m_aryFrames[dd[2]]).brighten();
                    ((CFrameSingleUnit)m_aryFrames[dd[3]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)m_aryFrames[dd[3]]).brighten();
                    ((CFrameSingleUnit)m_aryFrames[dd[4]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)m_aryFrames[dd[4]]).brighten();
                    ((CFrameSingleUnit)m_aryFrames[dd[5]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)m_aryFrames[dd[5]]).brighten();
                    ((CFrameSingleUnit)m_aryFrames[dd[6]]).m_iAnimateType = 5;
                    ((CFrameSingleUnit)m_aryFrames[dd[6]]).brighten();
                    m_iAnimateDelay = 0;
                    m_iAnimateName = 2;
                    m_mother.playSound(7);
                }
                else if (a == 254)    // 开了BONUS
                {
                    // Code 254 starts a bonus round with 21 bytes: the code, an amount, a round
                    // count, then one symbol for each cell 0-17. For example, dd[3] is cell 0 and
                    // dd[20] is cell 17.
                    dd = new ByteArray();
                    for (int b = 0; b < 21; b++)
                    {
                        dd.writeByte(m_resultAnimate.readUnsignedByte());
                    }
                    for (int i = 3; i < 21; i++)
                    {
                        // A value of 255 leaves that cell unchanged and does not count it as
                        // working.
                        if (dd[i] != 255)
                        {
                            ((CFrameSingleUnit)m_aryFrames[i - 3]).setCurrentStyle(dd[i]);
                            ((CFrameSingleUnit)m_aryFrames[i - 3]).m_iAnimateType =  4;
                            // Each restyled cell adds to iWorkingCount, the total that MissionWork
                            // counts towards.
                            this.iWorkingCount++;                            
                        }
                    }
                    m_mother.playSound(2);
                    m_iAnimateDelay = 0;
                    // Step 1 of stage 3 is a wait of 10 frames that runs while the restyled cells
                    // are busy.
                    m_iAnimateStep = 1;
                    m_iAnimateName = 3;
                }
            }
            else
            {

                // Outside test mode, the end of the script is reported with a one-byte message and
                // the owner refreshes its history data. In test mode both are skipped.
                if (!Game20Main.m_bTestMod)
                {
                    GameNetworkMgr.Current.send(new byte[] { 22 });
                    m_mother.updateHistoricalData();
                }
                // Clears the bonus flag that stage 3 sets for four or more rounds.
                m_mother.m_bBonus = false;
                m_iAnimateDelay = 0;
                m_mother.playSound(13);
                m_iAnimateName = 6;             // 强制设定此游戏的最后动作是金额闪烁派对演出。
            }
        }

        /// <summary>
        /// Counts every call in iTemp and plays a sound when the count equals iWorkingCount. State
        /// 1 then resets only iTemp, so iWorkingCount carries into the next count, while states 11
        /// and 2 reset both. Any other state still counts the call but plays nothing.
        /// </summary>
        public void MissionWork(int _State)
        {
            iTemp++;
            if (_State == 1)
            {//兩條線以上中獎
                if (iTemp == iWorkingCount)
                {
                    iTemp = 0;
                    m_mother.playSound(1);
                }

            }
            else if (_State == 11)
            {
                if (iTemp == iWorkingCount)
                {
                    iTemp = 0;
                    iWorkingCount = 0;
                    m_mother.playSound(16);
                }
            }
            else if (_State == 2)
            {
                if (iTemp == iWorkingCount)
                {
                    iTemp = 0;
                    iWorkingCount = 0;
                    m_mother.playSound(11);
                }
            }
        }
        
        /// <summary>
        /// 调入指定的直线线路，arin直线旁打开亮灯
        /// 20g 啟用打開指令線路
        /// </summary>
        void setLine(int index)
        {
            // SetStyle is always 0, so every line is drawn with the same style value.
            int SetStyle = 0;
            darkenAllSlot();
            List<int> temp = new List<int>();
            temp = getFrameSeting(index);
            switch (index)
            {
                case 1:
                    m_LineShower.setLine(0, SetStyle, 148); break;
                case 2:
                    m_LineShower.setLine(1, SetStyle, 80); break;
                case 3:
                    m_LineShower.setLine(0, SetStyle, 18); break;
                case 4:
                    m_LineShower.setLine(1, SetStyle, -50); break;
                case 5:
                    m_LineShower.setLine(0, SetStyle, -115); break;
                case 6:
                    m_LineShower.setLine(1, SetStyle, -180); break;
                case 7:
                    m_LineShower.setLine(2, SetStyle, 115); break;
                case 8:
                    m_LineShower.setLine(3, SetStyle, 110); break;
                case 9:
                    m_LineShower.setLine(2, SetStyle, -20); break;
                case 10:
                    m_LineShower.setLine(3, SetStyle, -20); break;
                case 11:
                    m_LineShower.setLine(2, SetStyle, -145); break;
                case 12:
                    m_LineShower.setLine(3, SetStyle, -145); break;
                case 13:
                    m_LineShower.setLine(4, SetStyle, 50); break;
                case 14:
                    m_LineShower.setLine(5, SetStyle, 50); break;
                case 15:
                    m_LineShower.setLine(4, SetStyle, -85); break;
                case 16:
                    m_LineShower.setLine(5, SetStyle, -85); break;
                case 17:
                    m_LineShower.setLine(6, SetStyle, 80); break;
                case 18:
                    m_LineShower.setLine(6, SetStyle, -50); break;
                case 19:
                    m_LineShower.setLine(7, SetStyle, -110); break;
                case 20:
                    m_LineShower.setLine(7, SetStyle, 15); break;
                default:
                    m_LineShower.setLine(0, SetStyle, 18); break;
            }
            // Lights the five cells of the line after darkenAllSlot has cleared the board.
            for (int i = 0; i < temp.Count; i++)
            {
                ((CFrameSingleUnit)m_aryFrames[temp[i]]).brighten();
            }
        }
        List<int> getFrameSeting(int iLine)
        {
            List<int> temp = new List<int>();
            switch (iLine)
            {
                case 1://綠色輸入法121
                    temp = new List<int>() { 0, 4, 7, 11, 14 }; break;
                case 2://紅色輸入法122
                    temp = new List<int>() { 1, 4, 8, 11, 15 }; break;
                case 3://綠色輸入法123
                    temp = new List<int>() { 1, 5, 8, 12, 15 }; break;
                case 4://紅色輸入法124
                    temp = new List<int>() { 2, 5, 9, 12, 16 }; break;
                case 5://綠色輸入法125
                    temp = new List<int>() { 2, 6, 9, 13, 16 }; break;
                case 6://紅色輸入法126
                    temp = new List<int>() { 3, 6, 10, 13, 17 }; break;
                case 7://褐色輸入法221
                    temp = new List<int>() { 0, 4, 8, 11, 14 }; break;
                case 8://紫色輸入法222
                    temp = new List<int>() { 1, 4, 7, 11, 15 }; break;
                case 9://褐色輸入法223
                    temp = new List<int>() { 1, 5, 9, 12, 15 }; break;
                case 10://紫色輸入法224
                    temp = new List<int>() { 2, 5, 8, 12, 16 }; break;
                case 11://褐色輸入法225
                    temp = new List<int>() { 2, 6, 10, 13, 16 }; break;
                case 12://紫色輸入法226
                    temp = new List<int>() { 3, 6, 9, 13, 17 }; break;
                case 13://黑色輸入法321
                    temp = new List<int>() { 0, 4, 8, 12, 16 }; break;
                case 14://黑色輸入法322
                    temp = new List<int>() { 2, 5, 8, 11, 14 }; break;
                case 15://黑色輸入法323
                    temp = new List<int>() { 1, 5, 9, 13, 17 }; break;
                case 16://黑色輸入法324
                    temp = new List<int>() { 3, 6, 9, 12, 15 }; break;
                case 17://黑色輸入法325
                    temp = new List<int>() { 0, 4, 8, 12, 15 }; break;
                case 18://黑色輸入法326
                    temp = new List<int>() { 1, 5, 9, 13, 16 }; break;
                case 19://黑色輸入法327
                    temp = new List<int>() { 2, 5, 9, 13, 17 }; break;
                case 20://黑色輸入法328
                    temp = new List<int>() { 1, 4, 8, 12, 16 }; break;
                default:
                    temp = new List<int>() { 0, 4, 7, 11, 14 }; break;
            }
            return temp;
        }

        /// <summary>
        /// Unity calls this once per rendered frame, so every stage timing is counted in frames
        /// rather than seconds.
        /// </summary>
        void Update()
        {
            this.tick();
        }

        /// <summary>
        ///  心跳！each second are approximately 30 times.
        ///  演出牌中每30分之1秒的演出是这里处理。
        ///  这里的每一个策略都是将演出牌的效果按照时间先后次序 分列成若干个分场面。
        ///  
        /// 1.    先让每个Frame做自己的tick();
        /// 2.    如果每个Frame都空闲，就马上处理 接下来的动画
        /// 3.    如果Frame还不空闲，那就就一轮演出戏散图片变化没有停止就不能开始下一轮演出戏演出。
        ///  然后退出，直到其他FrameMachina把工作做完。
        /// </summary>
        public void tick()
        {
            // (0)先让每个Frame做自己的tick();
            SetIndext = 0;
            // The cells advance first, so the idle check below sees their state after this frame's
            // update.
            while (SetIndext < m_aryFrames.Count)
            {
                ((CFrameSingleUnit)m_aryFrames[SetIndext]).tick();
                SetIndext++;
            }
            // (1)	找出每个Frame的状态，如果它们都空闲.
            m_bNoAnimate = true;
            SetIndext = 0;
            // Any cell not at 999 marks the frame as busy. Stage timers in the first switch move
            // only on fully idle frames, so a stage's numbered delays count idle frames and pause
            // while cells animate.
            while (SetIndext < m_aryFrames.Count)
            {
                if (((CFrameSingleUnit)m_aryFrames[SetIndext]).m_iAnimateType != 999)
                {
                    m_bNoAnimate = false;
                    break;
                }
                SetIndext++;
            }

            if (m_bNoAnimate)
            // (2)     如果每个Frame都空闲，就马上处理 接下来的动画
            {
                // m_iAnimateName selects the stage: 0 is the shuffle, 1 a line win, 2 a multi-cell
                // hit, 3 a bonus round and 6 the final flash. A value of 999 or any other value
                // does nothing.
                switch (m_iAnimateName)
                {
                    case 0:
                        // 通常演出的序列
                        // 在通常演出中，则需要先将触碰标记清楚，将2号演出的序列将失控
                        // 并且每轮演出间隔1秒钟【20下】
                        if (m_iAnimateStep == 0)
                        {
                            m_iAnimateDelay++;
                            // After 20 idle frames, the touched flags are cleared and the shuffle
                            // starts.
                            if (m_iAnimateDelay == 20)
                            {

                                m_iAnimateStep = 1;
                                m_iAnimateDelay = 0;
                                for (int i = 0; i < m_aryTouchedFrame.Count; i++)
                                {
                                    m_aryTouchedFrame[i] = false;
                                }
                                // 第一次一定要佼18上
                                if (m_aryFrames[0] != null)
                                {
                                    ((CFrameSingleUnit)m_aryFrames[0]).m_iAnimateType = 0;
                                }
                                // Cell 0 is started and marked here. This is why findUntouched
                                // draws only from 1 to 17, and why the start count begins at 1.
                                m_aryTouchedFrame[0] = true;
                                m_iAnimateFlag = 1;

                            }
                        }
                        else if (m_iAnimateStep == 2)
                        {
                            // Step 2 is reached either when jobDone has counted every cell or on
                            // the 18th start. At idle frame 15 the board goes dark, and at frame
                            // 20 playback of the result script begins.
                            m_iAnimateDelay++;
                            if (m_iAnimateDelay == 15)
                            {
                                // darken all 20nextslots
                                darkenAllSlot();
                            }
                            else if (m_iAnimateDelay == 20)
                            {
                                //连忙调去打光记分牌的方法 进行下个游戏剧本的演出。
                                m_iAnimateName = 999;
                                if (m_HistoryMachina != null)
                                    m_HistoryMachina.clearText();
                                // Sets the next stage. If no record remains, it moves straight to
                                // stage 6.
                                parseAndPlayResultAnimate();
                            }

                        }
                        break;
                    case 1:// 直线剧本的演出
                        // 在20张单元中，找出下面的直线指示的单元 点亮
                        m_iAnimateDelay++;
                        if (m_iAnimateDelay == 1)
                        {
                            int _row = dd[1] / 10;
                            int line = dd[1] % 10;
                            int cell = 0;//記錄中獎的位置
                            int story = 0;
                            // Rows 0-14 map to a cell count of 3 to 5 and a story of 1 to 5, in
                            // groups of three. A row above 14 leaves both at 0.
                            switch (_row)
                            {
                                case 0://5倍
                                    cell =3;
                                    story = 1;
                                    break;
                                case 1://15倍
                                    cell =4;
                                    story = 1;
                                    break;
                                case 2://90倍 
                                    cell =5;
                                    story = 1;
                                    break;
                                case 3://20倍
                                    cell =3;
                                    story = 2;
                                    break;
                                case 4://75倍  
                                    cell =4;
                                    story = 2;
                                    break;
                                case 5://400倍
                                    cell =5;
                                    story = 2;
                                    break;
                                case 6://75倍
                                    cell =3;
                                    story = 3;
                                    break;
                                case 7://250倍
                                    cell =4;
                                    story = 3;
                                    break;
                                case 8://1200倍
                                    cell =5;
                                    story = 3;
                                    break;
                                case 9://150倍
                                    cell = 3;
                                    story = 4;
                                    break;
                                case 10://500倍
                                    cell = 4;
                                    story = 4;
                                    break;
                                case 11://2400
                                    cell = 5;
                                    story = 4;
                                    break;
                                case 12://250倍
                                    cell =3;
                                    story = 5;
                                    break;
                                case 13://750倍
                                    cell =4;
                                    story = 5;
                                    break;
                                case 14://5000
                                    cell =5;
                                    story = 5;
                                    break;
                            }
                            // The amount is dd[2] * 256 + dd[3]. With dd[2] = 1, dd[3] = 44 and a
                            // bet of 5, the record holds 5 * 300 = 1500.
                            if (m_HistoryMachina != null)
                                m_HistoryMachina.pushRecord(line, cell, m_iSingleBet*(dd[2] * 256 + dd[3]), story);
                        }
                        else if (m_iAnimateDelay == 31)
                        {
                            // Idle frame 31 clears the highlight and hides the line, and frame 51
                            // moves on to the next record.
                            darkenAllSlot();
                            if (this.m_LineShower != null)
                                this.m_LineShower.gameObject.SetActive(false);
                        }
                        else if (m_iAnimateDelay == 51)
                        {
                            //连忙调去打光记分牌的方法 进行下个游戏剧本的演出。
                            m_iAnimateName = 999;
                            parseAndPlayResultAnimate();
                        }
                        break;
                    case 2:
                        // 打开三重扭蛋字的演出
                        m_iAnimateDelay++;

                        if (m_iAnimateDelay == 1)
                        {
                            //記錄歷史路徑到history，m_iSingleBet為各線壓注分數1、5、10
                            int bonousRate = 0;
                            // The rate depends on the code: 233 gives 10, 234 gives 400 and 235
                            // gives 1200. For example, code 234 with dd[1] = 2 and a bet of 10
                            // records 10 * 400 * 2 = 8000.
                            if (dd[0]== 233)
                            {
                                bonousRate=10;
                            } else if(dd[0]== 234)
                            {
                                bonousRate=400;
                            }else if(dd[0]== 235)
                            {
                                bonousRate=1200;
                            }
                            // Records dd[0] - 230 (3, 4 or 5) as the cell count and dd[1] as the
                            // story. This runs on the first idle frame, which comes only after the
                            // lit cells finish type 5.
                            m_HistoryMachina.pushRecord(0, dd[0] - 230, m_iSingleBet*bonousRate*dd[1], dd[1]);
                            darkenAllSlot();
                            
                        }
                        else if (m_iAnimateDelay == 51)
                        {
                            //连忙调去打光记分牌的方法 进行下个游戏剧本的演出。
                            m_iAnimateName = 999;
                            parseAndPlayResultAnimate();
                        }
                        break;
                    case 3:
                        // 切换画面和扭蛋字的演出
                        m_iAnimateDelay++;
                        // Stage 3 counts from 1 only after step 1's wait of 10 frames has reset
                        // the delay to 0.
                        if (m_iAnimateDelay == 1)
                        {
                            // dd[2] is the round count. A count of 4 or more marks the owner as in
                            // bonus, and 2 or more plays sound 12. The banner is shown only for a
                            // nonzero count, and only when its sprite is not already visible.
                            m_ContinueKotoba.setRound(dd[2]);

                            if (dd[2] >= 4)
                                m_mother.m_bBonus = true;
                            if (dd[2] >= 2)
                                m_mother.playSound(12);
                            m_spritrKotoba.alpha = 1;
                            if (!m_spritrKotoba.isVisible && dd[2] > 0)
                                m_ContinueKotoba.gameObject.SetActive(true);

                            m_HistoryMachina.pushRecord(9, 5, m_iSingleBet * 2 * dd[1], 1);
                        }
                        else if (m_iAnimateDelay >= 29 && m_iAnimateDelay <= 37)
                        {
                            // Over the nine frames from 29 to 37, each frame subtracts 0.16 from
                            // the alpha that was set to 1 above.
                            m_spritrKotoba.alpha -= 0.16f;
                        }
                        else if (m_iAnimateDelay == 38)
                        {
                            // At frame 38 the banner is hidden if it is still visible and the
                            // board is cleared. Frame 58 moves on to the next record.
                            if (m_spritrKotoba.isVisible)
                                m_ContinueKotoba.gameObject.SetActive(false);

                            darkenAllSlot();
                        }
                        else if (m_iAnimateDelay == 58)
                        {
                            //连忙调去打光记分牌的方法 进行下个游戏剧本的演出。
                            m_iAnimateName = 999;
                            parseAndPlayResultAnimate();
                        }
                        break;
                    case 6:
                        // 金额闪烁的派对演出.
                        m_iAnimateDelay++;
                        //是否有得到boun
                        if (m_bGotBounty)
                        {
                            // With a bounty, the board goes dark at frame 1, all cells flash at
                            // frame 20 and the score run starts at frame 43. The flash keeps the
                            // board busy, so frame 43 arrives only after the flash ends.
                            if (m_iAnimateDelay == 1)
                            {
                                darkenAllSlot();
                            }

                            if (m_iAnimateDelay == 20)
                            {
                                m_mother.playSound(3);
                                for (int i = 0; i < m_aryFrames.Count; i++)
                                {
                                    if (m_aryFrames[i] != null)
                                    {
                                        ((CFrameSingleUnit)m_aryFrames[i]).brighten();
                                        ((CFrameSingleUnit)m_aryFrames[i]).m_iAnimateType = 1;
                                        // Each flashing cell adds to the total that MissionWork
                                        // counts towards.
                                        this.iWorkingCount++;
                                    }
                                }
                            }
                            else if (m_iAnimateDelay == 43)
                            {
                                // A stage of 999 stops further stages, and RunScore(true) hands
                                // control to the game controller.
                                m_iAnimateName = 999;
                                m_mother.m_GameControler.RunScore(true);
                            }
                        }
                        else
                        {
                            // Without a bounty, text 2 is set at frame 1 and the cells flash at
                            // frame 15. Text 1 is set at frame 35 if cell 17 is idle, and the
                            // score run starts at frame 45.
                            if (m_iAnimateDelay == 1)
                            {
                                m_HistoryMachina.setText(2);
                            }

                            if (m_iAnimateDelay == 15)
                            {
                                m_mother.playSound(3);
                                for (int i = 0; i < m_aryFrames.Count; i++)
                                {
                                    if (m_aryFrames[i] != null)
                                    {
                                        ((CFrameSingleUnit)m_aryFrames[i]).brighten();
                                        ((CFrameSingleUnit)m_aryFrames[i]).m_iAnimateType = 1;
                                        this.iWorkingCount++;
                                    }
                                }

                            }
                            else if (m_iAnimateDelay == 35)
                            {
                                if ((m_aryFrames[17] != null) && (((CFrameSingleUnit)m_aryFrames[17]).m_iAnimateType == 999))
                                {
                                    m_HistoryMachina.setText(1);
                                }
                            }
                            else if (m_iAnimateDelay == 45)
                            {
                                m_iAnimateName = 999;
                                m_mother.m_GameControler.RunScore(true);
                            }
                        }
                        break;
                }
            }// if(Bm_NoAnimate)
            else
            {
                // On busy frames, only step 1 of stage 0 and step 1 of stage 3 do work; every
                // other stage waits for the cells.
                switch (m_iAnimateName)//上次动画还没结束就继续做这次的动画
                {
                    case 0:
                        if (m_iAnimateStep == 1)
                        {
                            // The delay is reset as soon as it reaches 1, so one new cell starts
                            // on each busy frame.
                            m_iAnimateDelay++;
                            if (m_iAnimateDelay == 1)
                            {
                                m_iAnimateDelay = 0;
                                if (m_aryFrames.Count > 0)
                                {
                                    ((CFrameSingleUnit)m_aryFrames[findUntouched()]).m_iAnimateType = 0;
                                }
                                m_iAnimateFlag++;
                                if (m_iAnimateFlag == 2)
                                {
                                    m_mother.playSound(5);
                                }
                                // Cell 0 already counted as 1, so 17 more starts bring the count
                                // to 18 and hand over to step 2.
                                if (m_iAnimateFlag == 18)
                                {
                                    m_iAnimateStep = 2;
                                    m_iAnimateDelay = 0;
                                }
                            }
                        }
                        break;
                    case 3:
                        if (m_iAnimateStep == 1)
                        {
                            m_iAnimateDelay++;
                            // After 10 busy frames, sound 0 plays and the delay returns to 0. The
                            // idle branch of stage 3 then counts its frames from 1.
                            if (m_iAnimateDelay == 10)
                            {
                                m_mother.playSound(0);
                                m_iAnimateStep = 0;
                                m_iAnimateDelay = 0;
                            }

                        }
                        break;
                    default:
                        break;
                }
            }// end of else
        }
        /// <summary>
        /// 重设FrameMachina状态
        /// 20g 重設
        /// </summary>
        public void reset()
        {
            // A stage of 999 stops all stages until animationStart or a stage handoff sets a new
            // one.
            m_iAnimateName = 999;

            for (int i = 0; i < m_aryFrames.Count; i++)
            {
                ((CFrameSingleUnit)m_aryFrames[i]).setToInitialStatus();
                ((CFrameSingleUnit)m_aryFrames[i]).m_bAniStop = false;
            }
            // Needs initFrameMachina to have run, because the line shower, banner and history
            // panel used here are found there.
            this.m_LineShower.gameObject.SetActive(false);
            this.m_ContinueKotoba.gameObject.SetActive(false);
            // Restores history text 1, the same text that stage 6 sets once cell 17 is idle.
            m_HistoryMachina.setText(1);
        }
    }
}

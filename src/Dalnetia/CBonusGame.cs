/*
 * Runs the bonus round as a frame-driven state machine: init loads the round list and game-over
 * money, start enters Start, and Update advances the current enuStep by m_iTickTime, which setStep
 * zeroes. Each round spins the bars, shows winning lines, flies captured icons into stages,
 * reveals stage numbers and credits the score, then waits in DelayPlay before the next. Callbacks
 * from the bar manager, the bonus line and the catch tweens end the steps that wait on animations.
 * After the last round, a boss sequence ends in Lose when the game-over money is zero and YouWin
 * otherwise; GameOver credits that money and raises m_funEndEvent.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dalnetia
{
    public class CBonusGame : MonoBehaviour
    {
        // Define
        public enum enuStep
        {
            Idle,
            Start,
            BarPlay,
            LinePlay,
            MonsCatch,
            StagePlay,
            Score,
            ShowBlack,
            FinalAttack,
            Lose,
            YouWin,
            GameOver,
            DelayPlay,
        }

        // Delegate
        public delegate void FUNDEF_EndEvent(int iAllBonusMoney);

        // Event
        public event FUNDEF_EndEvent m_funEndEvent;

        // Public Field
        public GameRoot p_GameRoot;
        public Public.CBarManager m_barMgr;
        public CNumberSlotManger m_NumSlotMgr;
        public GameObject[] m_aryGoStageUnit;
        public CBonusLine m_bonusLine;
        public GameObject m_penalEffect;
        public CScoreNumber m_scoreNumber;
        public CSpriteAni[] m_arySpriteBurst;
        public GameObject[] m_aryGoVSUnit;
        public CSpriteAni m_aniLoseBurst;

        public UISprite m_spriteGameOver;
        public UISprite m_spriteWord_VS;
        public UISprite m_spriteUWin;
        public UIWidget m_widgetBoss;
        public UIWidget m_widgetBar;
        public UIWidget m_widgetChar;

        public Transform m_tmMan;
        public Transform m_tmWoman;

        public GameObject p_prefabMonsGroup;
        public GameObject p_prefabMonsCatchUnit;
        public UITexture m_test;
        // Property
        public float _alpha { get { return m_uiWidget.alpha; } set { m_uiWidget.alpha = value; } }

        private enuStep m_eStep;
        private UIWidget m_uiWidget;
        private List<GameRoot.BonusGameData> m_listBonusGameData = new List<GameRoot.BonusGameData>();
        private int m_iDataIndex;
        private List<CStageUnit> m_listStageUnit = new List<CStageUnit>();
        private List<CMonsGroup> m_listMonsGroup = new List<CMonsGroup>();
        private List<CMonsCatchUnit> m_listMonsUnit = new List<CMonsCatchUnit>();
        private List<int> m_listStagePlaying = new List<int>();
        private List<int> m_listBlackIndex = new List<int>();
        private List<CVSCatchUnit> m_listVSUnit = new List<CVSCatchUnit>();

        /// <summary>
        /// Twelve target icons for the bars, allocated by init; BarPlay fills them from entries 4
        /// to 15 of the round's IconsData.
        /// </summary>
        private int[] m_aryITarget;
        /// <summary>
        /// Frame counter within the current step; setStep zeroes it, and each case reads it as its
        /// timeline.
        /// </summary>
        private int m_iTickTime;
        /// <summary>
        /// Number of catch-unit tweens that have finished in this MonsCatch step, counted by
        /// onCatchMonsEnd.
        /// </summary>
        private int m_iEndCount;
        /// <summary>
        /// Position in m_listStagePlaying of the stage whose number is being revealed; it starts at
        /// -1 so the first reveal lands on entry 0.
        /// </summary>
        private int m_iPlayIndex;
        /// <summary>
        /// Sum for this round of each stage's score times its captures, before the bet multiplier.
        /// </summary>
        private int m_iSingleMoney;
        private int m_iGameOverMoney;
        private int m_iDelayTime = 15;
        /// <summary>
        /// Stage column x positions. A line icon picks its column by icon / 4 and its row in the
        /// next array by icon % 4, so icon 5 lands at (435, 64).
        /// </summary>
        private int[] m_aryStagePosX = {-435, 435};
        private int[] m_aryStagePosY = {200, 64, -72, -208};
        private float m_fVSMoveTime;
        private Vector2 v2Move;

        /// <summary>
        /// One flag per stage row, so each row's prize sound plays at most once per line display.
        /// </summary>
        private bool[] m_aryBPlay = new bool[4];

        private void Awake()
        {
            m_uiWidget = GetComponent<UIWidget>();
        }

        private void Start()
        {
            m_barMgr.m_funFinish += onSlotBarEnd;
            m_bonusLine.m_funFinish += onLineEnd;
            m_bonusLine.p_gameRoot = p_GameRoot;

            for (int i = 0; i < m_aryGoStageUnit.Length; i++)
            {
                m_listStageUnit.Add(new CStageUnit(m_aryGoStageUnit[i]));
            }

            Vector2 v2Pos = new Vector2(0.0f,-290.0f);
            m_scoreNumber.init(v2Pos, v2Pos);

            CVSCatchUnit vsUnit;
            for (int i = 0; i < m_aryGoVSUnit.Length; i++)
            {
                vsUnit = new CVSCatchUnit(m_aryGoVSUnit[i]);
                m_listVSUnit.Add(vsUnit);
            }

            // 加速模式判斷
            if (p_GameRoot.m_GameControl.IsTurbo()) {
                for (int i = 0; i < m_barMgr.m_listBarUnit.Count; i++) {
                    m_barMgr.m_listBarUnit[i].m_iAutoStopTick = 40;
                }
            } else {
                // Outside turbo the stop ticks are staggered by 20 (60, 80 and 100 for three
                // bars), so the bars stop one after another; turbo stops them all at 40.
                for (int i = 0; i < m_barMgr.m_listBarUnit.Count; i++) {
                    m_barMgr.m_listBarUnit[i].m_iAutoStopTick = 60 + i * 20;
                }
            }
        }

        private void Update()
        {
            switch(m_eStep)
            {
                case enuStep.Idle:
                    break;
                case enuStep.Start:
                    // Waits 10 frames before starting the bonus music and the first spin.
                    if (m_iTickTime >= 10) 
                    {
                        CSoundPlayer._instance.PlayLoop(CSoundPlayer.SoundEnum.BunsGameBGM,CSoundPlayer.Loop_Bonus);
                        setStep(enuStep.BarPlay);
                    }
                    else
                    {
                        m_iTickTime++;
                    }
                    break;
                case enuStep.BarPlay:
                    // Keeps stepping the reset animation of the previous round's stages while the
                    // bars spin; onSlotBarEnd then moves on to LinePlay.
                    for (int i = 0; i < m_listStagePlaying.Count; i++) {
                        m_listStageUnit[m_listStagePlaying[i]].updateReset();
                    }
                    break;
                case enuStep.LinePlay:

                    // Display penal effect
                    if (m_iTickTime < 15) 
                    {
                        m_iTickTime++;
                    }
                    else if(m_iTickTime == 15)
                    {
                        // Runs exactly once, at tick 15. The counter then moves to 16 and neither
                        // branch runs again, so the step waits for onLineEnd.
                        CSoundPlayer._instance.PlayOnce(CSoundPlayer.SoundEnum.BonusPrize);
                        CSoundPlayer._instance.PlayOnce(CSoundPlayer.SoundEnum.BonusPrizeBurst);
                        resetStageSound();
                        for(int i = 0 ; i < m_listBonusGameData[m_iDataIndex].m_LineDataList.Count; i++)    
                        {
                            m_bonusLine.setShowLine(m_listBonusGameData[m_iDataIndex].m_LineDataList[i].LineIndex);
                            // Prize sounds are keyed to the stage row, so several lines ending in
                            // one row still play that row's sound only once.
                            setStageSound(m_listBonusGameData[m_iDataIndex].m_LineDataList[i].iLineIcon);
                        }
                        m_iTickTime++;
                    }
                    
                    break;
                case enuStep.MonsCatch:
                    // Update when MonsCatchUnit move finish
                    if (m_listMonsUnit.Count > m_iEndCount) 
                    {
                        // Ticks every unit so each finishes its fade-in and starts its tween; the
                        // step waits until every tween has reported through onCatchMonsEnd.
                        for (int i = 0; i < m_listMonsUnit.Count; i++)
                        {
                            m_listMonsUnit[i].tick();
                        }
                    }
                    // Play CMonsGroup burst animate
                    else
                    {
                        // Over ticks 0 to 30 the groups fly along their curves with t = tick / 30,
                        // reaching their stages at t = 1; they are counted and destroyed at tick
                        // 31.
                        if (m_iTickTime <= 30)
                        {
                            for (int i = 0; i < m_listMonsGroup.Count; i++) {
                                m_listMonsGroup[i].updateBezierPos(m_iTickTime / 30.0f);
                            }
                        }

                        if (m_iTickTime > 30) 
                        {
                            for (int i = 0; i < m_listMonsGroup.Count; i++)
                            {
                                // Each arriving group adds one capture to its destination stage;
                                // StagePlay reveals only stages with a nonzero count.
                                m_listStageUnit[m_listMonsGroup[i].getLineIndex()].m_iCount++;
                                Destroy(m_listMonsGroup[i].m_tm.gameObject);
                            }
                            m_listMonsGroup.Clear();
                            setStep(enuStep.StagePlay);
                            return;
                        }
                        m_iTickTime++;
                    }
                    break;
                case enuStep.StagePlay:
                    // Shack StageSP
                    if (m_iTickTime <= 15)
                    {
                        for (int i = 0; i < m_listStagePlaying.Count; i++) {
                            // The shake amplitude falls from 1 at tick 0 to 0 at tick 15.
                            m_listStageUnit[m_listStagePlaying[i]].updateShack(1.0f - m_iTickTime / 15.0f);
                        }
                    }
                    // Play number animate after shack
                    else if (m_iTickTime >= 20)
                    {
                        // From tick 20 a new stage is revealed every 10 ticks: tick 20 reveals
                        // entry 0, tick 30 entry 1, and the reveal after the last entry moves to
                        // Score.
                        if(m_iTickTime % 10 == 0)
                        {
                            m_iPlayIndex++;
                            if (m_iPlayIndex >= m_listStagePlaying.Count) {
                                setStep(enuStep.Score);
                                return;
                            }
                            int stageIndex = m_listStagePlaying[m_iPlayIndex];
                            m_NumSlotMgr.stopLine(stageIndex, m_listBonusGameData[m_iDataIndex].m_aryLevelNum[stageIndex]);
                            // A stage adds its slot score times its captures, e.g. a score of 5
                            // with 2 captures adds 10.
                            m_iSingleMoney += m_NumSlotMgr.getScoreByIndex(stageIndex) * m_listStageUnit[stageIndex].m_iCount;
                            if (m_listStageUnit[stageIndex].m_iCount > 1) {
                                m_listStageUnit[stageIndex].setNumShow();
                            }
                        }
                        // Runs every frame from tick 20 on, animating the number of the stage
                        // revealed most recently.
                        m_listStageUnit[m_listStagePlaying[m_iPlayIndex]].updateNumShow();
                    }
                    m_iTickTime++;
                    break;
                case enuStep.Score:
                    // Check score animate finish
                    if(m_iTickTime == 0)
                    {
                        // Credits the round only once the score number animation has stopped, then
                        // moves the counter off 0 so the next frame calls checkNext.
                        if (m_scoreNumber.isRun() == false)
                        {
                            // With a sum of 3 and a BaseBet of 2, 600 is credited, matching the
                            // number shown when the step began.
                            m_iSingleMoney = m_iSingleMoney * p_GameRoot.BaseBet * 100; // 加算百位
                            p_GameRoot.AddTotalGameMoney(m_iSingleMoney);    
                            m_iTickTime++;
                        }
                    }
                    else
                    {
                        checkNext();
                    }
                    break;
                case enuStep.ShowBlack:
                    for (int i = 0; i < m_listStagePlaying.Count; i++) {
                        m_listStageUnit[m_listStagePlaying[i]].updateReset();
                    }
                    // The boss first fades in at 0.05 per frame, about 20 frames, before the tick
                    // counter starts.
                    if (m_widgetBoss.alpha < 1.0f)
                    {
                        m_widgetBoss.alpha += 0.05f;
                    }
                    else
                    {
                        updateCharMove(m_iTickTime);
                        if (m_iTickTime == 0)
                        {
                            CSoundPlayer._instance.PlayOnce(CSoundPlayer.SoundEnum.BonusVS);
                        }
                        // Ticks 0 to 20 fade the bar out and the VS word in; from tick 50 the VS
                        // word fades at 0.1 per frame, and FinalAttack starts once it is gone.
                        if (m_iTickTime <= 20)
                        {
                            m_widgetBar.alpha -= 0.025f;
                            m_spriteWord_VS.alpha += 0.05f;
                        }
                        else if (m_iTickTime >= 50)
                        {
                            m_spriteWord_VS.alpha -= 0.1f;
                            if (m_spriteWord_VS.alpha <= 0.0f)
                            {
                                setStep(enuStep.FinalAttack);
                                return;
                            }
                        }
                        m_iTickTime++;                        
                    }
                    break;
                case enuStep.FinalAttack:
                    // The counter stays at 0 until onLineEnd sees the bonus line finish during
                    // FinalAttack and bumps it to 1; only then does the boss sequence run.
                    if (m_iTickTime > 0)
                    {   // Shack Boss
                        if (m_iTickTime <= 45)
                        {
                            for (int i = 0; i < m_listBlackIndex.Count; i++) {
                                m_listVSUnit[m_listBlackIndex[i]].updateShack(m_iTickTime / 45.0f);
                            }
                            // When the game-over money is zero, the step branches to Lose partway
                            // through the shake instead of finishing the attack.
                            if (m_iTickTime == 40 && m_iGameOverMoney == 0)
                            {
                                setStep(enuStep.Lose);
                                return;
                            }
                        }
                        else if (m_iTickTime <= 96)
                        {
                            // Over ticks 46 to 96 the sine argument runs from 0 to -1.5π, so the
                            // value dips to -1 near tick 63, crosses zero near tick 79 and ends at
                            // 1 on tick 96.
                            m_fVSMoveTime = Mathf.Sin((m_iTickTime - 46) / 50.0f * Mathf.PI * -1.5f);
                            for (int i = 0; i < m_listBlackIndex.Count; i++) {
                                if (m_listBlackIndex[i] == 5 || m_listBlackIndex[i] == 6)
                                {
                                    // Units 5 and 6 swing three times as far while the curve is
                                    // negative.
                                    if (m_fVSMoveTime < 0.0f)
                                    {
                                        m_listVSUnit[m_listBlackIndex[i]].updateMove(3.0f * m_fVSMoveTime);
                                    }
                                    else
                                    {
                                        m_listVSUnit[m_listBlackIndex[i]].updateMove(m_fVSMoveTime);
                                    }
                                }
                                else
                                {
                                    m_listVSUnit[m_listBlackIndex[i]].updateMove(m_fVSMoveTime);
                                }
                            }
                            // Spins the boss 5 degrees about z each frame of this phase.
                            m_widgetBoss.transform.Rotate(Vector3.back * -5.0f);
                        }
                        else if (m_iTickTime == 97)
                        {
                            // Tick 97 hides every boss unit, plays the burst and hands over to
                            // YouWin.
                            for (int i = 0; i < m_listBlackIndex.Count; i++)
                            {
                                m_listVSUnit[m_listBlackIndex[i]].m_widget.alpha = 0.0f;
                            }
                            m_aniLoseBurst.setPlay();
                            setStep(enuStep.YouWin);
                            return;
                        }
                        m_iTickTime++;
                    }
                    break;
                case enuStep.YouWin:
                    // setStep starts this step at tick 10, so the banner grows for 10 frames to
                    // scale 3.0, holds, fades over ticks 35 to 44, and the game-over money appears
                    // at tick 45.
                    if (m_iTickTime < 20)
                    {
                        m_spriteUWin.transform.localScale += new Vector3(0.3f, 0.3f, 0.0f);
                    }
                    else if (m_iTickTime >= 35 && m_iTickTime < 45)
                    {
                        if (m_spriteUWin.alpha > 0.0f)
                        {
                            m_spriteUWin.alpha -= 0.1f;
                        }
                    }
                    else if (m_iTickTime == 45)
                    {
                        m_scoreNumber.setNumber(m_iGameOverMoney, false);
                        m_scoreNumber.setStep(CScoreNumber.enuStep.FadeIn);
                    }
                    else if (m_iTickTime > 45)
                    {
                        // Waits for the score number animation to end before GameOver.
                        if (m_scoreNumber.isRun() == false)
                        {
                            setStep(enuStep.GameOver);
                            return;
                        }
                    }
                    m_iTickTime++;
                    break;
                case enuStep.Lose:
                    for (int i = 0; i < m_listBlackIndex.Count; i++)
                    {
                        // The progress value is negative until tick 20, reaches 0 there and 1 at
                        // tick 50, when the step ends.
                        m_listVSUnit[m_listBlackIndex[i]].m_loseFuZhou.updateLoseAni((m_iTickTime - 20) / 30.0f);
                    }
                    if (m_iTickTime == 20)
                    {
                        CSoundPlayer._instance.PlayOnce(CSoundPlayer.SoundEnum.BonusLose);
                    }
                    else if (m_iTickTime >= 50)
                    {
                        setStep(enuStep.GameOver);
                        return;
                    }
                    m_iTickTime++;
                    break;
                case enuStep.GameOver:
                    if (m_iTickTime == 0)
                    {
                        m_spriteGameOver.gameObject.SetActive(true);
                        m_spriteGameOver.alpha = 0.0f;
                    }
                    else if (m_spriteGameOver.alpha < 1.0f)
                    {
                        // Alpha tracks tick / 15 and reaches 1 at tick 15; the step then idles
                        // until tick 40.
                        m_spriteGameOver.alpha = m_iTickTime / 15.0f;
                    }
                    else if (m_iTickTime == 40)
                    {
                        CSoundPlayer._instance.StopLoop(CSoundPlayer.Loop_Bonus);
                        setStep(enuStep.Idle);
                        if (m_funEndEvent != null) 
                        {
                            // The end event always reports 0; the money was already credited when
                            // GameOver began.
                            m_funEndEvent.Invoke(0);
                        }
                        return;
                    }
                    m_iTickTime++;
                    break;
                case enuStep.DelayPlay:
                    // A gap of m_iDelayTime frames, 15 by default, between rounds.
                    if (m_iTickTime >= m_iDelayTime) {
                        setStep(enuStep.BarPlay);
                        return;
                    }
                    m_iTickTime++;
                    break;
            }
        }

        private void setStep(enuStep eStep)
        {
            // Every transition zeroes the tick counter before the entry work below, so a case that
            // sets m_iTickTime must do so afterwards, as YouWin does.
            m_eStep = eStep;
            m_iTickTime = 0;
            switch(m_eStep)
            {
                case enuStep.Idle:
                    break;
                case enuStep.Start:
                    break;
                case enuStep.BarPlay:
                    for (int i = 0; i < m_listStageUnit.Count; i++)
                    {
                        m_listStageUnit[i].reset();
                    }
                    m_bonusLine.reset();
                    m_NumSlotMgr.play();
                    // Needs m_aryITarget allocated by init and the round's IconsData to hold at
                    // least 16 entries; entries 0 to 3 are skipped.
                    System.Array.Copy(m_listBonusGameData[m_iDataIndex].IconsData, 4, m_aryITarget, 0, 12);
                    m_barMgr.play(1,m_aryITarget);
                    CSoundPlayer._instance.PlayLoop(CSoundPlayer.SoundEnum.BonusPlay, CSoundPlayer.Loop_SingleBonus);
                    break;
                case enuStep.LinePlay:
                    // A round with no winning lines skips capture and scoring and goes straight to
                    // the next round or to the boss.
                    if (m_listBonusGameData[m_iDataIndex].m_LineDataList.Count == 0) {
                        checkNext();
                    }
                    break;
                case enuStep.MonsCatch:
                    m_iEndCount = 0;
                    CMonsGroup monsGroup;
                    CMonsCatchUnit monsUnit;
                    int iLineIndex;
                    Vector2 v2Pos = Vector2.zero;
                    Vector2 v2Temp = Vector2.zero;
                    m_listMonsUnit.Clear();
                    for (int i = 0; i < m_listBonusGameData[m_iDataIndex].m_LineDataList.Count; i++)
                    {
                        iLineIndex = m_listBonusGameData[m_iDataIndex].m_LineDataList[i].iLineIcon;

                        // Every group starts at x 0 at the middle row's height and takes its end
                        // point from its line icon's stage column and row.
                        monsGroup = new CMonsGroup(NGUITools.AddChild(m_penalEffect, p_prefabMonsGroup));
                        v2Pos.x = 0.0f;
                        v2Pos.y = m_bonusLine.m_aryPosY[2];
                        monsGroup.m_tm.localPosition = v2Pos;
                        v2Temp.x = m_aryStagePosX[iLineIndex/4];
                        v2Temp.y = m_aryStagePosY[iLineIndex%4];
                        monsGroup.init(iLineIndex, v2Temp);
                        m_listMonsGroup.Add(monsGroup);

                        // Start to catch
                        for (int lineIconIndex = 0; lineIconIndex < 5; lineIconIndex++) {
                            monsUnit = new CMonsCatchUnit(NGUITools.AddChild(m_penalEffect, p_prefabMonsCatchUnit));
                            // Catch units sit on the five columns at x -264, -132, 0, 132 and 264,
                            // placed 66 above the row that the line uses in that column.
                            v2Pos.x = -264 + lineIconIndex * 132;
                            v2Pos.y = m_bonusLine.m_aryPosY[m_listBonusGameData[m_iDataIndex].m_LineDataList[i].LineIconsIndexArray[lineIconIndex]%4] + 66;
                            monsUnit.m_tm.localPosition = v2Pos;
                            monsUnit.setPlay(monsGroup.m_aryTmChild[lineIconIndex], iLineIndex);
                            monsUnit.m_tweenTm.AddOnFinished(onCatchMonsEnd);
                            m_listMonsUnit.Add(monsUnit);

                            // BonusBar disable
                            if (lineIconIndex > 0 && lineIconIndex < 4) {
                                // Only columns 1 to 3 are disabled here, mapped to bar units 0 to
                                // 2 at the row given by the index % 4.
                                m_barMgr.m_listBarUnit[lineIconIndex-1].setDisable(m_listBonusGameData[m_iDataIndex].m_LineDataList[i].LineIconsIndexArray[lineIconIndex] % 4);                                      
                            }
                        }
                    }
                    m_bonusLine.setDestoryFuZhou();
                    break;
                case enuStep.StagePlay:
                    // m_iPlayIndex is first incremented at tick 20 of StagePlay, so entry 0 is the
                    // first stage revealed.
                    m_iPlayIndex = -1;
                    m_iSingleMoney = 0;
                    m_listStagePlaying.Clear();
                    // Only stages that captured something burst, shake and join the reveal list,
                    // in stage order.
                    for (int i = 0; i < m_listStageUnit.Count; i++)
                    {
                        if (m_listStageUnit[i].m_iCount > 0)
                        {
                            m_arySpriteBurst[i].setPlay();
                            m_listStagePlaying.Add(i);
                            m_listStageUnit[i].setShack(3.0f, 3.0f);
                        }
                    }
                    break;
                case enuStep.Score:
                    // A zero sum shows no number.
                    if (m_iSingleMoney != 0)
                    {
                        m_scoreNumber.setNumber(m_iSingleMoney * p_GameRoot.BaseBet * 100, false);
                        m_scoreNumber.setStep(CScoreNumber.enuStep.FadeIn);
                    }
                    break;
                case enuStep.ShowBlack:
                    // Boss Appear
                    for (int i = 0; i < m_listStageUnit.Count; i++)
                    {
                        m_listStageUnit[i].reset();
                    }
                    m_bonusLine.reset();
                    m_NumSlotMgr.play();
                    for (int i = 0; i < 12; i++) {
                        // checkNext has already moved m_iDataIndex past the last round, so index -
                        // 1 reads the final round; cells whose icon equals BonusGameOverIndex
                        // become boss units.
                        if (m_listBonusGameData[m_iDataIndex - 1].IconsData[i + 4] == GameRoot.BonusGameOverIndex)
                        {
                            m_listBlackIndex.Add(i);
                            m_listVSUnit[i].playIcon();
                        }
                    }
                    break;
                case enuStep.FinalAttack:
                    // The bonus line's finish callback after this call is what moves FinalAttack
                    // off tick 0.
                    m_bonusLine.setVersusFuZhou(m_listBlackIndex);
                    break;
                case enuStep.Lose:
                    for (int i = 0; i < m_listBlackIndex.Count; i++)
                    {
                        m_listVSUnit[m_listBlackIndex[i]].m_aniBurst.setPlay();
                        m_listVSUnit[m_listBlackIndex[i]].m_widgetBall.alpha = 0.0f;
                    }
                    CSoundPlayer._instance.StopLoop(0);
                    break;
                case enuStep.YouWin:
                    m_spriteUWin.alpha = 1.0f;
                    m_spriteUWin.transform.localScale = Vector2.zero;
                    // Overrides the zero set above, which shortens the banner growth to 10 frames.
                    m_iTickTime = 10;
                    CSoundPlayer._instance.StopLoop(0);
                    CSoundPlayer._instance.PlayOnce(CSoundPlayer.SoundEnum.LMT_Victory);
                    break;
                case enuStep.GameOver:
                    // Credited once on entry to GameOver, on both the win path and the lose path.
                    p_GameRoot.AddTotalGameMoney(m_iGameOverMoney);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Must be called before start. It allocates the bar target array, resets the round index
        /// and the boss list, and keeps the game's bonus round list itself rather than a copy.
        /// </summary>
        public void init(GameRoot.MainGameData mainGameData)
        {
            m_aryITarget = new int[12];
            m_iDataIndex = 0;
            m_listBlackIndex.Clear();
            m_iGameOverMoney = mainGameData.BonusOverWinMoney;
            m_listBonusGameData = mainGameData.m_BonusGameList;
        }

        public void start()
        {
            setStep(enuStep.Start);
        }

        /// <summary>
        /// Called from Score or from an empty LinePlay; after the last round it moves to ShowBlack,
        /// which then reads the previous index.
        /// </summary>
        private void checkNext()
        {
            m_iDataIndex++;
            if (m_iDataIndex >= m_listBonusGameData.Count)
            {
                setStep(enuStep.ShowBlack);
            }
            else
            {
                setStep(enuStep.DelayPlay);
            }
        }

        // Slot Play Finish
        private void onSlotBarEnd()
        {
            CSoundPlayer._instance.StopLoop(CSoundPlayer.Loop_SingleBonus);
            setStep(enuStep.LinePlay);
        }

        private void onLineEnd()
        {
            // The same finish event ends two steps: in LinePlay it leads to capture, and in
            // FinalAttack it starts the boss shake and disables each boss cell's bar row.
            if (m_eStep == enuStep.LinePlay)
            {
                setStep(enuStep.MonsCatch);
            }
            else if (m_eStep == enuStep.FinalAttack)
            {
                m_bonusLine.setDestoryFuZhou();
                for (int i = 0; i < m_listBlackIndex.Count; i++)
                {
                    m_listVSUnit[m_listBlackIndex[i]].setShack();
                    // Boss cell i maps to bar unit i / 4 and row i % 4, so cell 6 goes to bar 1,
                    // row 2.
                    m_barMgr.m_listBarUnit[m_listBlackIndex[i] / 4].setDisable(m_listBlackIndex[i] % 4);
                }
                m_iTickTime++;
            }
        }

        private void onCatchMonsEnd()
        {
            m_iEndCount++;
        }

        private void onFinalAttackEnd()
        {
            m_iTickTime++;
        }

        private void updateCharMove(int iTick)
        {
            // Alpha follows sin(tick·π/60), and each frame moves the man left and the woman right
            // by 35 − 30·sin: 35 units at tick 0 and 5 units at tick 30.
            m_fVSMoveTime = Mathf.Sin(iTick / 60.0f * Mathf.PI);
            m_widgetChar.alpha = m_fVSMoveTime;
            m_fVSMoveTime = 35.0f - m_fVSMoveTime * 30.0f; 
            v2Move = m_tmMan.localPosition;
            v2Move.x -= m_fVSMoveTime;
            m_tmMan.localPosition = v2Move;
            v2Move = m_tmWoman.localPosition;
            v2Move.x += m_fVSMoveTime;
            m_tmWoman.localPosition = v2Move;
        }

        private void resetStageSound()
        {
            m_aryBPlay[0] = false;
            m_aryBPlay[1] = false;
            m_aryBPlay[2] = false;
            m_aryBPlay[3] = false;
        }

        private void setStageSound(int index)
        {
            // Line icons are folded to their row, 0 to 3, so BonusPrizeRole1 plus the row selects
            // the sound.
            index = index % 4;
            if (!m_aryBPlay[index])
            {
                CSoundPlayer._instance.PlayOnce(CSoundPlayer.SoundEnum.BonusPrizeRole1 + index);
                m_aryBPlay[index] = true;
            }
        }

        public void onTestBtnClick()
        {
        }
    }
}

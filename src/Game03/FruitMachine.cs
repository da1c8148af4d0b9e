/*
 * Drives a grid of nine FruitUnit reels as one machine. Each frame it advances every unit. It
 * starts spins in a common, a 7 or a bar mode, hands the decoded server result to the units with
 * staggered stop steps, and lets the player stop them three at a time. A result string becomes
 * nine symbol indices, which are assigned to units column by column so the reels land in sequence.
 * Each unit reports back through RunStop; after the ninth report the machine checks the landed
 * indices, lights matching units and asks Game03Center to show lines. The looping run sound lives
 * in one field that the start, stop and teardown paths all clear.
 */
using UnityEngine;

namespace Game03
{
    // 水果機的邏輯核心，管理與呈現9顆FruitUnit的行為表現
    public class FruitMachine : MonoBehaviour
    {
        /// <summary>
        /// Bounds every loop here, so it must not exceed the length of m_FruitUnits, or the
        /// indexing throws.
        /// </summary>
        public int MAX_POS                      = 9;        // 水果機的最大格數
        /// <summary>
        /// Stop step of the first unit to land. Later units add multiples of m_nStopGap, so with 60
        /// and 5 the stop steps run 60, 65 and so on up to 100.
        /// </summary>
        public int m_nBasicRunCounts            = 60;       // 在10號遊戲預期的轉數
        public int m_nStopGap                   = 5;        // 在10號遊戲每顆停止的間隔 
        /// <summary>
        /// Grouped by index into three lines: 0-2 for StopLine1, 3-5 for StopLine2, 6-8 for
        /// StopLine3.
        /// </summary>
        public FruitUnit[] m_FruitUnits         = new FruitUnit[9];

        // 判定是否為全中
        public bool m_bSameColor                = true;
        /// <summary>
        /// JudgeAllFruit overwrites all four flags, so their true defaults hold only until the
        /// first spin finishes.
        /// </summary>
        public bool m_bKind7                    = true;
        public bool m_bKindBar                  = true;
        public bool m_bKindFruit                = true;

        /// <summary>
        /// Taken from the parent object in Awake. Supplies the mission run type for the stop sound
        /// and receives ShowLine once all units settle.
        /// </summary>
        private Game03Center m_GameCenter;
        /// <summary>
        /// Units that have reported through RunStop since the last Reset; reaching MAX_POS triggers
        /// the checks.
        /// </summary>
        private int m_nStopedItem;
        /// <summary>
        /// StopLine calls that actually stopped something; the third one triggers SetStopSound.
        /// Reset to zero only when all nine units have finished.
        /// </summary>
        private int m_nStopedLineNum;
        /// <summary>
        /// Looping run sound; null when nothing loops, which makes SetStopSound and stopRunSound do
        /// nothing.
        /// </summary>
        private AudioSource m_soundRun;
        /// <summary>
        /// One loop counter shared by every loop in this class.
        /// </summary>
        private int i;
        /// <summary>
        /// Set by JudgeMore7 when more than one unit lands on 9 or 10; this class only ever sets it
        /// to true.
        /// </summary>
        public bool m_bPlay7Sound;

        /// <summary>
        /// Registers RunStop as each unit's end callback, with the array index as its ID, so units
        /// report back by position. Game03Center must sit on the direct parent.
        /// </summary>
        private void Awake()
        {
            // 初始化
            for (i = 0; i < MAX_POS; ++i)
            {
                m_FruitUnits[i].SetCallBack(RunStop, i);
            }
            m_GameCenter = gameObject.transform.parent.GetComponent<Game03Center>();
        }

        /// <summary>
        /// FruitUnit moves only when UpdateRun is called, so this loop is what animates the reels,
        /// in index order, every frame.
        /// </summary>
        private void Update()
        {
            // 驅動
            for (i = 0; i < MAX_POS; ++i)
            {
                m_FruitUnits[i].UpdateRun();
            }
        }

        // 開始Bar,icon格一般狀態轉動
        public void SetBarCommonStart()
        {
            // The loop sound starts before Reset. Units then spin without counting steps until
            // SetBarCommonResult supplies their stops.
            playNGRunSound();
            // Clearing m_nStopedItem here makes the ninth RunStop of this spin, not a leftover
            // count, trigger the checks.
            Reset();
            m_FruitUnits[0].StartCommonRun();
            m_FruitUnits[1].StartCommonRun();
            m_FruitUnits[2].StartCommonRun(); 
            m_FruitUnits[3].StartCommonRun(); 
            m_FruitUnits[4].StartCommonRun(); 
            m_FruitUnits[5].StartCommonRun(); 
            m_FruitUnits[6].StartCommonRun(); 
            m_FruitUnits[7].StartCommonRun(); 
            m_FruitUnits[8].StartCommonRun();           
        }

        // Response轉動結束位置設定
        public void SetBarCommonResult( string parse )
        {
            // Parse Server Data
            int f0 = GetTranslate(parse.Substring(1, 1));
            // Characters 1 to 9 hold the symbols and character 0 is skipped, so the string needs
            // at least ten characters or Substring throws.
            int f1 = GetTranslate(parse.Substring(2, 1));
            int f2 = GetTranslate(parse.Substring(3, 1));
            int f3 = GetTranslate(parse.Substring(4, 1));
            int f4 = GetTranslate(parse.Substring(5, 1));
            int f5 = GetTranslate(parse.Substring(6, 1));
            int f6 = GetTranslate(parse.Substring(7, 1));
            int f7 = GetTranslate(parse.Substring(8, 1));
            int f8 = GetTranslate(parse.Substring(9, 1));

            // 設定FruitUnit結果
            m_FruitUnits[0].SetResult(f0, m_nBasicRunCounts + m_nStopGap * 0);
            // Symbols are read column by column: f0-f2 go to units 0, 3, 6; f3-f5 to 1, 4, 7;
            // f6-f8 to 2, 5, 8. The stop step grows with the symbol position. With the defaults,
            // unit 0 stops at 60, unit 3 at 65 and unit 6 at 70, then unit 1 at 75.
            m_FruitUnits[1].SetResult(f3, m_nBasicRunCounts + m_nStopGap * 3);
            m_FruitUnits[2].SetResult(f6, m_nBasicRunCounts + m_nStopGap * 6);
            m_FruitUnits[3].SetResult(f1, m_nBasicRunCounts + m_nStopGap * 1);
            m_FruitUnits[4].SetResult(f4, m_nBasicRunCounts + m_nStopGap * 4);
            m_FruitUnits[5].SetResult(f7, m_nBasicRunCounts + m_nStopGap * 7);
            m_FruitUnits[6].SetResult(f2, m_nBasicRunCounts + m_nStopGap * 2);
            m_FruitUnits[7].SetResult(f5, m_nBasicRunCounts + m_nStopGap * 5);
            m_FruitUnits[8].SetResult(f8, m_nBasicRunCounts + m_nStopGap * 8);
        }        

        // 随机7关卡开始转动设定
        public void SetBar7Start(string parse)
        {
            // Parse Server Data
            int f0 = GetTranslate(parse.Substring(1, 1));
            // Same ten-character layout and column mapping as SetBarCommonResult. Here the result
            // and stop step are given at the start, so units count steps from the first frame.
            int f1 = GetTranslate(parse.Substring(2, 1));
            int f2 = GetTranslate(parse.Substring(3, 1));
            int f3 = GetTranslate(parse.Substring(4, 1));
            int f4 = GetTranslate(parse.Substring(5, 1));
            int f5 = GetTranslate(parse.Substring(6, 1));
            int f6 = GetTranslate(parse.Substring(7, 1));
            int f7 = GetTranslate(parse.Substring(8, 1));
            int f8 = GetTranslate(parse.Substring(9, 1));

            // Reset runs after decoding, so a malformed string throws before any unit is touched.
            Reset();
            m_FruitUnits[0].StartRandom7(f0, m_nBasicRunCounts + m_nStopGap * 0);
            m_FruitUnits[1].StartRandom7(f3, m_nBasicRunCounts + m_nStopGap * 3);
            m_FruitUnits[2].StartRandom7(f6, m_nBasicRunCounts + m_nStopGap * 6);
            m_FruitUnits[3].StartRandom7(f1, m_nBasicRunCounts + m_nStopGap * 1);
            m_FruitUnits[4].StartRandom7(f4, m_nBasicRunCounts + m_nStopGap * 4);
            m_FruitUnits[5].StartRandom7(f7, m_nBasicRunCounts + m_nStopGap * 7);
            m_FruitUnits[6].StartRandom7(f2, m_nBasicRunCounts + m_nStopGap * 2);
            m_FruitUnits[7].StartRandom7(f5, m_nBasicRunCounts + m_nStopGap * 5);
            m_FruitUnits[8].StartRandom7(f8, m_nBasicRunCounts + m_nStopGap * 8);
            // The loop starts after the units here; for these run types SetStopSound later plays
            // the SG stop sound instead of NG.
            playSGRunSound();
        }

        // 随机Bar关卡开始转动设定
        public void SetBarBarStart(string parse)
        {
            // Parse Server Data
            int f0 = GetTranslate(parse.Substring(1, 1));
            // Mirrors SetBar7Start but with StartRandomBar, whose spinning icons come from indices
            // 0, 6, 7 and 8.
            int f1 = GetTranslate(parse.Substring(2, 1));
            int f2 = GetTranslate(parse.Substring(3, 1));
            int f3 = GetTranslate(parse.Substring(4, 1));
            int f4 = GetTranslate(parse.Substring(5, 1));
            int f5 = GetTranslate(parse.Substring(6, 1));
            int f6 = GetTranslate(parse.Substring(7, 1));
            int f7 = GetTranslate(parse.Substring(8, 1));
            int f8 = GetTranslate(parse.Substring(9, 1));
            
            Reset();
            m_FruitUnits[0].StartRandomBar(f0, m_nBasicRunCounts + m_nStopGap * 0);
            m_FruitUnits[1].StartRandomBar(f3, m_nBasicRunCounts + m_nStopGap * 3);
            m_FruitUnits[2].StartRandomBar(f6, m_nBasicRunCounts + m_nStopGap * 6);
            m_FruitUnits[3].StartRandomBar(f1, m_nBasicRunCounts + m_nStopGap * 1);
            m_FruitUnits[4].StartRandomBar(f4, m_nBasicRunCounts + m_nStopGap * 4);
            m_FruitUnits[5].StartRandomBar(f7, m_nBasicRunCounts + m_nStopGap * 7);
            m_FruitUnits[6].StartRandomBar(f2, m_nBasicRunCounts + m_nStopGap * 2);
            m_FruitUnits[7].StartRandomBar(f5, m_nBasicRunCounts + m_nStopGap * 5);
            m_FruitUnits[8].StartRandomBar(f8, m_nBasicRunCounts + m_nStopGap * 8);
            playSGRunSound();
        }

        // 译码
        private int GetTranslate(string code)
        {
            // Maps one character to an index: "A" gives 10, "B" gives 11, and a digit gives its
            // value, e.g. "7" gives 7. Anything else makes int.Parse throw FormatException.
            if (code == "A")
                return 10;
            else if (code == "B")
                return 11;
            else
                return int.Parse(code);
        }

        public void StopAll()
        {
            // The stop sound plays here first. The line stops that follow then find m_soundRun
            // null, so their own third-line SetStopSound does nothing.
            SetStopSound();
            StopLine1();
            StopLine2();
            StopLine3();
        }

        public void StopLine1()
        {
            // Acts only if some unit in the line has not begun stopping. IsStoped also turns true
            // when a unit starts its automatic slowdown, so a line that is already slowing is
            // skipped and not counted.
            if (!m_FruitUnits[0].IsStoped() || !m_FruitUnits[1].IsStoped() || !m_FruitUnits[2].IsStoped())
            {
                // 格子停止
                if (!m_FruitUnits[0].IsStoped())
                {
                    m_FruitUnits[0].Stop();
                }
                if (!m_FruitUnits[1].IsStoped())
                {
                    m_FruitUnits[1].Stop();
                }
                if (!m_FruitUnits[2].IsStoped())
                {
                    m_FruitUnits[2].Stop();
                }
                
                // 音效計數
                ++m_nStopedLineNum;
                // After the third line stopped by hand, the run loop is cut and the stop sound
                // plays. For example, calling StopLine1, StopLine2 and StopLine3 in turn plays it
                // on the third call.
                if (m_nStopedLineNum >= 3)
                {                 
                    SetStopSound();                    
                }
            }      
        }
        public void StopLine2()
        {
            // Same as StopLine1 for units 3 to 5, sharing the same line counter.
            if (!m_FruitUnits[3].IsStoped() || !m_FruitUnits[4].IsStoped() || !m_FruitUnits[5].IsStoped())
            {
                // 格子停止
                if (!m_FruitUnits[3].IsStoped())
                {
                    m_FruitUnits[3].Stop();
                }
                if (!m_FruitUnits[4].IsStoped())
                {
                    m_FruitUnits[4].Stop();
                }
                if (!m_FruitUnits[5].IsStoped())
                {
                    m_FruitUnits[5].Stop();
                }

                // 音效計數
                ++m_nStopedLineNum;
                if (m_nStopedLineNum >= 3)
                {
                    SetStopSound();                    
                }
            }  
        }
        public void StopLine3()
        {
            // Same as StopLine1 for units 6 to 8.
            if (!m_FruitUnits[6].IsStoped() || !m_FruitUnits[7].IsStoped() || !m_FruitUnits[8].IsStoped())
            {
                // 格子停止
                if (!m_FruitUnits[6].IsStoped())
                {
                    m_FruitUnits[6].Stop();
                }
                if (!m_FruitUnits[7].IsStoped())
                {
                    m_FruitUnits[7].Stop();
                }
                if (!m_FruitUnits[8].IsStoped())
                {
                    m_FruitUnits[8].Stop();
                }

                // 音效計數
                ++m_nStopedLineNum;
                if (m_nStopedLineNum >= 3)
                {
                    SetStopSound();                    
                }
            }      
        }

        // 強制排列FruitUnits位置，在Server關閉後使用
        public void ForceArrange(int f0, int f1, int f2, int f3, int f4, int f5, int f6, int f7, int f8)
        {
            // Set Destination
            m_FruitUnits[0].SetCurrent(f0);
            // Values go to units 0-8 in their given order, not in the column order used for result
            // strings. Only the shown sprites change, so the checks still read each unit's last
            // destination.
            m_FruitUnits[1].SetCurrent(f1);
            m_FruitUnits[2].SetCurrent(f2);
            m_FruitUnits[3].SetCurrent(f3);
            m_FruitUnits[4].SetCurrent(f4);
            m_FruitUnits[5].SetCurrent(f5);
            m_FruitUnits[6].SetCurrent(f6);
            m_FruitUnits[7].SetCurrent(f7);
            m_FruitUnits[8].SetCurrent(f8);
        }
        
        private void SetStopSound()
        {
            // Works only while the run loop is held, and clears it, so this plays at most one stop
            // sound per spin.
            if (m_soundRun != null)
            {                             
                m_soundRun.Stop();
                m_soundRun = null;

                // W_RANDOMBAR and X_RANDOM7 missions get SG_STOP and all others get NG_STOP;
                // either plays only in server mode.
                if (m_GameCenter.m_NowMission.m_RunType == MissionObj.RUN_TYPE.W_RANDOMBAR || m_GameCenter.m_NowMission.m_RunType == MissionObj.RUN_TYPE.X_RANDOM7)
                {
                    if(Game03Center.GetInstance != null && Game03Center.GetInstance.m_bIsServerMode)
                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.SG_STOP), false);
                }
                else
                {
                    if (Game03Center.GetInstance != null && Game03Center.GetInstance.m_bIsServerMode)                   
                        SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.NG_STOP), false);
                }
            }
        }

        // On call back do...
        private void RunStop(int index)
        {
            // 計數
            ++m_nStopedItem;       

            // The eighth report cuts the loop without a stop sound. So when every reel lands by
            // itself, SetStopSound at the ninth report finds nothing and stays silent.
            if (m_nStopedItem == MAX_POS - 1)
            {
                stopRunSound();
            }

            // 結束轉動
            if (m_nStopedItem == MAX_POS)
            {
                SetStopSound();
                // Once all nine have landed, the line counter is cleared for the next spin before
                // the checks and the line display run.
                m_nStopedLineNum = 0;

                // Both checks read DestinationIndex, so they judge the server result, not sprites
                // placed by ForceArrange.
                JudgeMore7();
                                
                JudgeAllFruit();

                m_GameCenter.ShowLine();

                // Stops three hold-tip animations, so Game03Center must hold at least three.
                m_GameCenter.m_HoldTipAnis[0].stop();
                m_GameCenter.m_HoldTipAnis[1].stop();
                m_GameCenter.m_HoldTipAnis[2].stop();
                
                return;
            }
        }
        
        /// <summary>
        /// Starts the two-blink effect on each unit whose destination is 11; the blink advances
        /// only once that unit is in its SHOW state.
        /// </summary>
        public void JudgeLogo()
        {
            for (i = 0; i < MAX_POS; i++)
            {
                if (m_FruitUnits[i].DestinationIndex == 11)
                {
                    m_FruitUnits[i].ShineTwoTimes();
                }
            }
        }

        // 判定停止位置兩個以上的7
        public void JudgeMore7()
        {
            // Counts destinations of 9 or 10. With two or more, each of those units gets a
            // rotating star, e.g. a 9, a 10 and a 9 anywhere light three units.
            int cnt = 0;
            for ( i = 0; i < MAX_POS; i++ )
            {
                if (m_FruitUnits[i].DestinationIndex == 9 || m_FruitUnits[i].DestinationIndex == 10)
                {
                    cnt++;
                }
            }

            if (cnt > 1)
            {
                // play 7 effect sound
                m_bPlay7Sound = true;
                for (i = 0; i < MAX_POS; i++)
                {
                    if (m_FruitUnits[i].DestinationIndex == 9 || m_FruitUnits[i].DestinationIndex == 10)
                    {
                        m_FruitUnits[i].RoatingStar();
                    }
                }
            }
        }

        // 判断停止位置是否全中
        public void JudgeAllFruit()
        {
            // 全BAR
            m_bKindBar = true;
            // Each flag starts true and ANDs in every unit, so a single mismatch clears it. Here
            // every index must be 6, 7 or 8.
            for (i = 0; i < MAX_POS; i++)
            {
                m_bKindBar = m_bKindBar && (m_FruitUnits[i].DestinationIndex == 6 || m_FruitUnits[i].DestinationIndex == 7 || m_FruitUnits[i].DestinationIndex == 8);
            }

            // 全水果
            m_bKindFruit = true;
            for (i = 0; i < MAX_POS; i++)
            {
                // Every index must be between 1 and 4.
                m_bKindFruit = m_bKindFruit && (m_FruitUnits[i].DestinationIndex == 1 || m_FruitUnits[i].DestinationIndex == 2 || m_FruitUnits[i].DestinationIndex == 3 || m_FruitUnits[i].DestinationIndex == 4);
            }

            // 全紅全綠全金
            m_bSameColor = true;
            for (i = 0; i < MAX_POS; i++)
            {
                // Every index must equal unit 0's and be neither 9 nor 10; nine 3s set this and
                // m_bKindFruit together.
                m_bSameColor = m_bSameColor && m_FruitUnits[0].DestinationIndex == m_FruitUnits[i].DestinationIndex && (m_FruitUnits[i].DestinationIndex != 9 && m_FruitUnits[i].DestinationIndex != 10);
            }

            // 全7 either 77金77
            m_bKind7 = true;
            for (i = 0; i < MAX_POS; i++)
            {
                // Every index must be 9 or 10, in any mix, e.g. five 9s and four 10s.
                m_bKind7 = m_bKind7 && (m_FruitUnits[i].DestinationIndex == 9 || m_FruitUnits[i].DestinationIndex == 10);
            }

            // Any one of the four flags lights all nine units with both the star and the back
            // light.
            if (m_bKindFruit || m_bSameColor || m_bKind7 || m_bKindBar)
            {
                // 全中閃爍特效
                for (i = 0; i < MAX_POS; i++)
                {
                    m_FruitUnits[i].RoatingStar();
                    m_FruitUnits[i].Brighten();
                }
            }
        }

        // 初始化格子
        public void Reset()
        {
            // Clears only the finish count and each unit's effects and speed. Unit states and
            // destinations stay until a start method sets them.
            m_nStopedItem = 0;
            for (i = 0; i < MAX_POS; i++)
            {
                m_FruitUnits[i].Reset();
            }
        }

        
        public void AllSameFlash()
        {
            // The glow this starts times out only while a unit is in its SHOW state.
            for (i = 0; i < MAX_POS; i++)
            {
                m_FruitUnits[i].Shine();                
            }
        }

        public void FlashBigX()
        {
            // Indices 0, 4, 8 and 2, 4, 6 are the two diagonals when the units are laid out in
            // three-per-line order; unit 4 belongs to both.
            m_FruitUnits[0].Shine();
            m_FruitUnits[6].Shine();
            m_FruitUnits[4].Shine();
            m_FruitUnits[2].Shine();
            m_FruitUnits[8].Shine();
        }

        // Sound ----------------------

        private void playNGRunSound()
        {
            // Plays only in server mode; otherwise m_soundRun stays null, which also makes every
            // stop path silent.
            if (Game03Center.GetInstance != null && Game03Center.GetInstance.m_bIsServerMode)
                m_soundRun = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.NG_RUN), true);
        }

        private void playSGRunSound()
        {
            if (Game03Center.GetInstance != null && Game03Center.GetInstance.m_bIsServerMode)
                m_soundRun = SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(SoundManager.SOUND_TYPE.SG_RUN), true);
        }

        public void stopRunSound()
        {
            // Cuts the loop without a stop sound and releases the reference.
            if (m_soundRun != null)
            {
                m_soundRun.Stop();
                m_soundRun = null;
            }
        }

        private void OnDestroy()
        {
            // Keeps the looping sound from outliving the machine.
            stopRunSound();
        }
    }
}

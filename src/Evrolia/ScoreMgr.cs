/*
 * Animates a score readout in two phases on seven digit sprites under the Nums container. After
 * SetScore stores the target, StartShow waits five frames, then ShowScore picks a counting state
 * from the digit count. In each counting frame a chunk of the remaining GetScore moves into
 * RunScore and the digits are redrawn centred on x = 0, until RunOver_Add is raised. SetScoreMove
 * then plays a 15-frame grow, shrink and slide of Nums toward EndPoint and raises RunOver_Move.
 * Every phase shares Time_Count and m_State and ends in IDLE, so the flags are read through
 * IsRunOver_Add and IsRunOver_Move and Reset is needed before the next show.
 */
using UnityEngine;

namespace Evrolia
{
	public class ScoreMgr : MonoBehaviour {
		/// <summary>
		/// ShowScore maps a digit count of 1 to 7 onto the counting states in declaration order,
		/// from RunScore_Under10 for one digit to RunScore_Under10000000 for seven, matching the
		/// seven sprite slots.
		/// </summary>
		public enum STATE
		{
			IDLE,
			ScoreMove,       // Ｓｃｏｒｅ從後方開始飛行...
			DelayStart,      // 延遲跑分，讓Ｓｃｏｒｅ在畫面上停留一下...
			RunScore_Under10,		
			RunScore_Under100,
			RunScore_Under1000,
			RunScore_Under10000,
			RunScore_Under100000,
			RunScore_Under1000000,
			RunScore_Under10000000,
		}
		//-----------------------------------------------
		private STATE m_State;
		/// <summary>
		/// Slot 0 always shows the ones digit, and higher slots show higher digits further left, so
		/// at most seven digits can be drawn.
		/// </summary>
		private UISprite[] ScoreNums = new UISprite[7];     // ＵＩ的Score圖...
		//-----------------------------------------------
		private  string  StrScroe = string.Empty;     // 分數...(要顯示幾分...)
		/// <summary>
		/// Amount still to be counted up; each counting frame subtracts the step from it, and
		/// counting ends once it is no longer above zero.
		/// </summary>
		private  int     GetScore;                    // 抓到的分數...
		/// <summary>
		/// Step of the current counting frame; it is added to RunScore and subtracted from
		/// GetScore, so their sum stays equal to the score given to SetScore.
		/// </summary>
		private  int     SaveScore;                   // 暫存分數...
		/// <summary>
		/// Value currently drawn; it is set to 0 on the setup frame and turned into StrScroe for
		/// each redraw.
		/// </summary>
		private  int     RunScore;					  // 跑面板上的分數...
		/// <summary>
		/// Frame counter shared by DelayStart, the counting states and ScoreMove; each phase sets
		/// it back to 0 when it hands over, and the states for three or more digits also use it as
		/// a growing multiplier for the step.
		/// </summary>
		private  int     Time_Count;
		private  int     setIndex;
		// ▋飛的準備...▋
		private bool     CanRun;
		// ▋跑分是否結束...▋
		private bool     RunOver_Add;                 // 跑分是否結束...   ( 數字跑分 )...
		/// <summary>
		/// CanRun marks that a counting state has done its setup frame, and the two RunOver flags
		/// mark the end of counting and of the move; only Reset clears all three.
		/// </summary>
		private bool     RunOver_Move;                // 數字位移是否結束 ( 數字跑分結束後 )...
		// ▋數字間的差距...▋
		private float    SpriteWidth;
		// ▋數字資訊...▋
		public string m_sScoreName;
		//---------------
		public Transform EndPoint;
		/// <summary>
		/// ScoreMove scales this container and slides it toward EndPoint, and Reset puts it back at
		/// OriginalVec.
		/// </summary>
		public GameObject Nums;
		//---------------
		private Vector3 V_Position = new Vector3(0f,0f,0f);
		/// <summary>
		/// OriginalVec keeps the Nums start position; V_Position is a scratch vector whose x alone
		/// changes, so every digit keeps y at 0.
		/// </summary>
		private Vector3 OriginalVec = new Vector3(0f,0f,0f);
		/// <summary>
		/// Holds the Nums scale between ScoreMove frames, because each frame multiplies the
		/// previous value; Reset sets x and y back to 1.
		/// </summary>
		private Vector3 SetVector = new Vector3(0f,0f,0f);
		// *--------------------------------------------------------*
		void Awake () {
			Transform   TamParent = transform;
			
			for(int i=0; i< ScoreNums.Length ; i++)
			{
				// Expects children NumberShow/Nums/Num1 to Num7, each with a UISprite; index i
				// maps to child Num(i+1).
				ScoreNums[i] = TamParent.FindChild("NumberShow/Nums/Num" +  (i + 1)).GetComponent<UISprite>();
			}
			
			// Digit spacing comes from the first sprite's width, so all slots are assumed to be
			// that wide.
			SpriteWidth = ScoreNums[0].width;
			
			// Captured before Reset runs, because Reset moves Nums back to this position.
			OriginalVec = Nums.transform.localPosition;
			Reset ();
		}
		// *--------------------------------------------------------*
		//    Ｃａｌｌｅｒ...
		// *--------------------------------------------------------*
		public void StartShow()
		{
			// DelayStart calls ShowScore after five frames, and ShowScore reads StrScroe, so
			// SetScore has to come first.
			m_State = STATE.DelayStart; 
			SoundMgr.m_Instance.PlaySound( (int)HIM_Sounds.CN_SnowMine_Score );
		}
		// *--------------------------------------------------------*
		public void ShowScore()
		{
			// ▋清空跑分顯示...▋
			for(int i=0;i< StrScroe.Length;i++)
			{
				// Only the slots the final score needs become visible, with an empty sprite name
				// until the count reaches them; the other slots keep the zero alpha from Reset.
				ScoreNums[i].spriteName = string.Empty;
				ScoreNums[i].alpha = 1.0f;
			}
			
			// For example, 4520 gives "4520", length 4, so RunScore_Under10000. A length outside 1
			// to 7 sets no state: DelayStart keeps running and calls this again every fifth frame.
			if( StrScroe.Length == 1)
				m_State = STATE.RunScore_Under10;
			else if( StrScroe.Length == 2)
				m_State = STATE.RunScore_Under100;
			else if( StrScroe.Length == 3)
				m_State = STATE.RunScore_Under1000;
			else if( StrScroe.Length == 4)
				m_State = STATE.RunScore_Under10000;
			else if( StrScroe.Length == 5)
				m_State = STATE.RunScore_Under100000;
			else if( StrScroe.Length == 6)
				m_State = STATE.RunScore_Under1000000;
			else if( StrScroe.Length == 7)
				m_State = STATE.RunScore_Under10000000;
		}
		// *--------------------------------------------------------*
		public void SetScoreMove()
		{
			// The move starts from the current SetVector scale and Nums position; a second move
			// without Reset would start from the already shrunken scale.
			m_State = STATE.ScoreMove;
		}
		// *--------------------------------------------------------*
		public void Reset()
		{
			// ▋清空ＵＩ數字圖...▋
			for(int i=0;i< 7 ;i++)
			{
				ScoreNums[i].alpha = 0.0f;
			}

			SetVector.x = 1.0f;
			SetVector.y = 1.0f;
			Nums.transform.localScale =  SetVector;
			Nums.transform.localPosition =  OriginalVec;
			
				
			m_State  = STATE.IDLE;
			
			GetScore = 0;
			
			StrScroe = string.Empty;
			SaveScore = 0;
			RunScore = 0;
			Time_Count = 0;
			
			// ▋飛的準備...▋
			CanRun = false;
			
			// ▋跑分是否結束...▋
			RunOver_Add = false;
			
			// ▋數字位移是否結束...▋
			RunOver_Move = false;
		}
		// *--------------------------------------------------------*
		public bool IsRunOver_Add()
		{
			return RunOver_Add;
		}
		// *--------------------------------------------------------*
		public bool IsRunOver_Move()
		{
			return RunOver_Move;
		}
		// *--------------------------------------------------------*
		public void SetScore(int Score)
		{
			// ▋分數...▋
			GetScore = Score;
			// StrScroe holds the target digits only until ShowScore reads its length; after that
			// the counting states reuse it for the running value.
			StrScroe = GetScore.ToString();
		}
		// *********************************************************
		//		            統一的狀態更新...
		// *********************************************************
		void Update()
		{
			// All timing counts Update calls, not seconds, so animation speed follows the frame
			// rate.
			switch(m_State)
			{
			case STATE.IDLE:
				break;			
			case STATE.ScoreMove:                                              // 開始跑面板...
				// Runs for 15 frames: Time_Count 1 to 4 grows the scale, 5 to 14 slides and
				// shrinks, and 15 ends the phase.
				Time_Count++;	
				
				if(Time_Count<15)
				{
					if(Time_Count<5)
					{
						// Four frames of 1.1x growth take the scale from 1 to about 1.46.
						SetVector.x *= 1.1f;
						SetVector.y *= 1.1f;
					}
					else
					{
						// The largest move per frame is Time_Count squared, from 25 units at frame
						// 5 up to 196 at frame 14, so the slide speeds up; ten frames of 0.75x
						// shrink the scale from about 1.46 to about 0.08.
						Nums.transform.localPosition = Vector3.MoveTowards(Nums.transform.localPosition, EndPoint.localPosition,Time_Count*Time_Count);
						SetVector.x *= 0.75f;
						SetVector.y *= 0.75f;
					}
					
					Nums.transform.localScale = SetVector;
				}
				else
				{
					// Clear the counter for the next phase, then raise the flag read by
					// IsRunOver_Move.
					Time_Count = 0;
					m_State = STATE.IDLE;
					RunOver_Move = true;
				}
				
				break;

			case STATE.DelayStart:                                         // 延遲跑面板...
				Time_Count+=1;
				
				// Time_Count is 0 on entry after Reset or a finished phase, so ShowScore runs on
				// the fifth frame, and the counter is cleared again for the counting state's setup
				// frame.
				if(Time_Count == 5)
				{
					Time_Count = 0;
					ShowScore();	   
				}
				break;
				
			case STATE.RunScore_Under10:                                    // 分數小於10...
				// Setup frame, the same in every counting state: the first increment reaches 1, a
				// single 0 is shown at x = 0 and CanRun is set; counting starts on the next frame.
				if(!CanRun)                                                 // 預備...
				{
					Time_Count++;
					
					if(Time_Count == 1)
					{
						CanRun = true;
						Time_Count = 0;
						RunScore = 0;
						StrScroe = RunScore.ToString();
						
						ScoreNums[0].spriteName = m_sScoreName + StrScroe;
						V_Position.x = 0f;
						ScoreNums[0].transform.localPosition = V_Position;
					}
				}
				else
				{
					// One point per frame, so a score of 7 takes seven frames; Substring(0,1) is
					// the whole string because RunScore stays below 10 here.
					if(GetScore>0)
					{
						// ▋暫存分數...▋
						SaveScore = 1;
						
						// ▋處理分數...▋
						GetScore = GetScore-SaveScore;
						RunScore = RunScore+SaveScore;
						
						StrScroe = RunScore.ToString();
						ScoreNums[0].spriteName = m_sScoreName + StrScroe.Substring(0,1);
						
					}
					else
					{
						Time_Count = 0;
						RunOver_Add = true;
						m_State = STATE.IDLE;
					}
				}
				break;
				
			case STATE.RunScore_Under100:                      // 分數小於100...
				if(!CanRun)                                    // 預備...
				{
					Time_Count++;
					
					if(Time_Count == 1)
					{
						CanRun = true;
						Time_Count = 0;
						RunScore = 0;
						StrScroe = RunScore.ToString();
		
						ScoreNums[0].spriteName = m_sScoreName  + StrScroe;
						V_Position.x = 0f;
						ScoreNums[0].transform.localPosition = V_Position;
					}
				}
				else
				{
					// A score that is not above zero ends here on the first counting frame with
					// RunScore still 0; for example, -3 has the string "-3" of length 2.
					if(GetScore>0)
					{
						// While more than 10 remain, the step is a tenth of the rest, otherwise 1.
						// For 45, the steps run 4, 4, 3, 3, 3, 2 and so on, ending in 1s.
						SaveScore = (GetScore>10)? (GetScore/10):1;
						
						// ▋處理分數...▋
						GetScore = GetScore - SaveScore;
						RunScore = RunScore + SaveScore;
						
						StrScroe = RunScore.ToString();
						
						if(RunScore < 10)
						{
							// ▋分數從１進位至１０...▋
							ScoreNums[0].spriteName = m_sScoreName + StrScroe;
						}
						else if(RunScore >= 10 && RunScore <100)
						{
							// ▋分數從１０進位至９９...▋
							setIndex = 0;
							
							while(setIndex <StrScroe.Length)
							{
								// Slot setIndex takes the character setIndex places from the
								// right; for 37, slot 0 gets the prefix plus "7" and slot 1 the
								// prefix plus "3".
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								
								// Two digits are centred on 0, with slot 0 at +W/2 and slot 1 at
								// -W/2; for W = 40 they sit at 20 and -20.
								V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								
								setIndex++;
							}
						}
					}
					else
					{
						// Counting is done: the flag read by IsRunOver_Add is raised, and CanRun
						// stays set until Reset.
						Time_Count = 0;
						RunOver_Add = true;
						m_State = STATE.IDLE;
					}
				}
				break;
			case STATE.RunScore_Under1000:
				if(!CanRun)                                    // 預備...
				{
					Time_Count++;
					
					if(Time_Count == 1)
					{
						CanRun = true;
						Time_Count = 0;
						RunScore = 0;
						StrScroe = RunScore.ToString();
						
						ScoreNums[0].spriteName =  m_sScoreName + StrScroe;
						V_Position.x = 0f;
						ScoreNums[0].transform.localPosition = V_Position;		
					}
				}
				else
				{
					if(GetScore>0)
					{
						Time_Count++;
						
						// With more than 100 left, the step is 7% of the rest times the frame
						// count, so it grows each frame; for 500 the first steps are 35, 65, 84
						// and 88. From 11 to 100 the step is a tenth, and 10 or less moves at
						// once.
						SaveScore = (GetScore>100)? (int)(GetScore*0.07f*Time_Count) : ((GetScore>10 && GetScore<=100)? (GetScore/10):(GetScore));
						
						// ▋處理分數...▋
						GetScore = GetScore - SaveScore;
						RunScore = RunScore + SaveScore;
						
						StrScroe = RunScore.ToString();
						
						if(RunScore >= 10 && RunScore <100)
						{
							// ▋分數從１０進位至９９...▋
							setIndex = 0;
							
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								
								V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								
								setIndex++;
							}
						}
						else if(RunScore >= 100 && RunScore <1000)
						{
							// ▋分數從１００進位至９９...▋
							setIndex = 0;
							
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								
								// Three digits use offset W, giving W, 0 and -W; in general the
								// offset is (digits - 1) * W / 2, which keeps the number centred
								// on x = 0.
								V_Position.x = SpriteWidth  - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								
								setIndex++;
							}
						}
					}
					else
					{
						Time_Count = 0;
						RunOver_Add = true;
						m_State = STATE.IDLE;
					}
				}
				break;
			case STATE.RunScore_Under10000:
				if(!CanRun)                                    // 預備...
				{
					Time_Count++;
					
					if(Time_Count == 1)
					{
						CanRun = true;
						Time_Count = 0;
						RunScore = 0;
						StrScroe = RunScore.ToString();
						
						ScoreNums[0].spriteName =  m_sScoreName + StrScroe;
						V_Position.x = 0f;
						ScoreNums[0].transform.localPosition = V_Position;		
					}
				}
				else
				{
					if(GetScore>0)
					{
						Time_Count++;
						
						// Above 1000 the step is 4% times the frame count, from 101 to 1000 it is
						// 0.6% times the frame count, from 51 to 100 half the rest, and 50 or less
						// all at once. The int cast can give 0: with 150 left at Time_Count 1
						// (0.9) nothing moves, and at Time_Count 2 (1.8) the step reaches 1.
						SaveScore = (GetScore>1000)? 	(int)(GetScore*0.04f*Time_Count):
									((GetScore>100 && GetScore <=1000)? 	(int)(GetScore*0.006f*Time_Count):
										((GetScore>50 && GetScore <=100)? 	(GetScore/2):
											(GetScore)));
						
						// ▋處理分數...▋
						GetScore = GetScore - SaveScore;
						RunScore = RunScore + SaveScore;
						
						StrScroe = RunScore.ToString();
						
						if(RunScore >= 10 && RunScore < 100)
						{
							// ▋分數從１０進位至９９...▋
							setIndex = 0;
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								setIndex++;
							}
						}
						else if(RunScore >= 100 && RunScore <1000)
						{
							// ▋分數從１００進位至９９...▋
							setIndex = 0;
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								V_Position.x = SpriteWidth - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								setIndex++;
							}
						}
						else if(RunScore >= 1000 && RunScore <10000)
						{
							// ▋分數從１０００進位至９９...▋
							setIndex = 0;
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								// Four digits use offset 1.5W, so for W = 40 slots 0 to 3 sit at
								// 60, 20, -20 and -60.
								V_Position.x =  SpriteWidth / 2 + SpriteWidth  - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								setIndex++;
							}
						}
					}
					else
					{
						Time_Count = 0;
						RunOver_Add = true;
						m_State = STATE.IDLE;
					}
				}
				break;
			case STATE.RunScore_Under100000:
				if(!CanRun)                                    // 預備...
				{
					Time_Count++;
					
					if(Time_Count == 1)
					{
						CanRun = true;
						Time_Count = 0;
						RunScore = 0;
						StrScroe = RunScore.ToString();
						
						ScoreNums[0].spriteName = m_sScoreName + StrScroe;
						V_Position.x = 0f;
						ScoreNums[0].transform.localPosition = V_Position;		
					}
				}
				else
				{
					if(GetScore>0)
					{
						Time_Count++;
						
						// Same tiers as four digits, with 4% above 10000 and 1% from 101 to 10000,
						// each times the frame count.
						SaveScore = (GetScore>10000)? 		(int)(GetScore*0.04f*Time_Count):
							((GetScore>100 && GetScore <=10000)? 	(int)(GetScore*0.01f*Time_Count):
									((GetScore>50 && GetScore <=100)? 	(GetScore/2):
										(GetScore)));
						// ▋處理分數...▋
						GetScore = GetScore - SaveScore;
						RunScore = RunScore + SaveScore;
						
						StrScroe = RunScore.ToString();
						
						if(RunScore >= 10 && RunScore < 100)
						{
							// ▋分數從１０進位至９９...▋
							setIndex = 0;
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								setIndex++;
							}
						}
						else if(RunScore >= 100 && RunScore <1000)
						{
							// ▋分數從１００進位至９９...▋
							setIndex = 0;
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								V_Position.x = SpriteWidth - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								setIndex++;
							}
						}
						else if(RunScore >= 1000 && RunScore <10000)
						{
							// ▋分數從１０００進位至９９...▋
							setIndex = 0;
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								V_Position.x =  SpriteWidth / 2 + SpriteWidth  - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								setIndex++;
							}
						}
						else if(RunScore >= 10000 && RunScore < 100000)
						{
							// ▋分數從10000進位至９９...▋
							setIndex = 0;
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								// Five digits use offset 2W, placing the slots at 2W, W, 0, -W and
								// -2W.
								V_Position.x =   SpriteWidth * 2 - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								setIndex++;
							}
						}
					}
					else
					{
						Time_Count = 0;
						RunOver_Add = true;
						m_State = STATE.IDLE;
					}
				}
				break;
			case STATE.RunScore_Under1000000:
				if(!CanRun)                                    // 預備...
				{
					Time_Count++;
					
					if(Time_Count == 1)
					{
						CanRun = true;
						Time_Count = 0;
						RunScore = 0;
						StrScroe = RunScore.ToString();
						
						ScoreNums[0].spriteName = m_sScoreName + StrScroe;
						V_Position.x = 0f;
						ScoreNums[0].transform.localPosition = V_Position;		
					}
				}
				else
				{
					if(GetScore>0)
					{
						Time_Count++;
						
						// Here the rates are 6% above 100000 and 1.5% from 101 to 100000, each
						// times the frame count.
						SaveScore = (GetScore>100000)? 		(int)(GetScore*0.06f*Time_Count):
							((GetScore>100 && GetScore <=100000)? 	(int)(GetScore*0.015f*Time_Count):
									((GetScore>50 && GetScore <=100)? 	(GetScore/2):
										(GetScore)));
						// ▋處理分數...▋
						GetScore = GetScore - SaveScore;
						RunScore = RunScore + SaveScore;
						
						StrScroe = RunScore.ToString();
						
						if(RunScore >= 10 && RunScore <100)
						{
							// ▋分數從１０進位至９９...▋
							setIndex = 0;
							
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								setIndex++;
							}
						}
						else if(RunScore >= 100 && RunScore <1000)
						{
							// ▋分數從１００進位至９９...▋
							setIndex = 0;
							
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								
								V_Position.x = SpriteWidth  - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								
								setIndex++;
							}
						}
						else if(RunScore >= 1000 && RunScore <10000)
						{
							// ▋分數從１０００進位至９９...▋
							setIndex = 0;
							
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								
								V_Position.x =  SpriteWidth / 2 + SpriteWidth  - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								
								setIndex++;
							}
						}
						else if(RunScore >= 10000 && RunScore < 100000)
						{
							// ▋分數從10000進位至９９...▋
							setIndex = 0;
							
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								
								V_Position.x =   SpriteWidth * 2 - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								
								setIndex++;
							}
						}
						else if(RunScore >= 100000 && RunScore < 1000000)
						{
							// ▋分數從100000進位至９９...▋
							setIndex = 0;
							
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								
								// Six digits use offset 2.5W, so the slots run from 2.5W down to
								// -2.5W.
								V_Position.x =   SpriteWidth / 2 + SpriteWidth*2 - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								
								setIndex++;
							}
						}
					}
					else
					{
						Time_Count = 0;
						RunOver_Add = true;
						m_State = STATE.IDLE;
					}
				}
				break;
			case STATE.RunScore_Under10000000:
				if(!CanRun)                                    // 預備...
				{
					Time_Count++;
					
					if(Time_Count == 1)
					{
						CanRun = true;
						Time_Count = 0;
						RunScore = 0;
						StrScroe = RunScore.ToString();
						
						ScoreNums[0].spriteName = m_sScoreName + StrScroe;
						V_Position.x = 0f;
						ScoreNums[0].transform.localPosition = V_Position;		
					}
				}
				else
				{
					if(GetScore>0)
					{
						Time_Count++;
						
						// Here the rates are 6% above 1000000 and 1.8% from 101 to 1000000, each
						// times the frame count; 5000000 left at Time_Count 1 gives a first step
						// of about 300000.
						SaveScore = (GetScore>1000000)? 		(int)(GetScore*0.06f*Time_Count):
							((GetScore>100 && GetScore <=1000000)? 	(int)(GetScore*0.018f*Time_Count):
									((GetScore>50 && GetScore <=100)? 	(GetScore/2):
										(GetScore)));
						// ▋處理分數...▋
						GetScore = GetScore - SaveScore;
						RunScore = RunScore + SaveScore;
						
						StrScroe = RunScore.ToString();
						
						if(RunScore >= 10 && RunScore < 100)
						{
							// ▋分數從１０進位至９９...▋
							setIndex = 0;
							
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								
								V_Position.x = SpriteWidth / 2 - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								
								setIndex++;
							}
						}
						else if(RunScore >= 100 && RunScore <1000)
						{
							// ▋分數從１００進位至９９...▋
							setIndex = 0;
							
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								
								V_Position.x = SpriteWidth  - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								
								setIndex++;
							}
						}
						else if(RunScore >= 1000 && RunScore <10000)
						{
							// ▋分數從１０００進位至９９...▋
							setIndex = 0;
							
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								
								V_Position.x =  SpriteWidth / 2 + SpriteWidth  - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								
								setIndex++;
							}
						}
						else if(RunScore >= 10000 && RunScore < 100000)
						{
							// ▋分數從10000進位至９９...▋
							setIndex = 0;
							
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								
								V_Position.x =   SpriteWidth * 2 - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								
								setIndex++;
							}
						}
						else if(RunScore >= 100000 && RunScore < 1000000)
						{
							// ▋分數從100000進位至９９...▋
							setIndex = 0;
							
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								
								V_Position.x =   SpriteWidth / 2 + SpriteWidth*2 - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								
								setIndex++;
							}
						}
						else if(RunScore >= 1000000 && RunScore < 10000000)
						{
							// ▋分數從1000000進位至９９...▋
							setIndex = 0;
							
							while(setIndex <StrScroe.Length)
							{
								ScoreNums[setIndex].spriteName = m_sScoreName + StrScroe.Substring(StrScroe.Length-setIndex-1,1);
								
								// Seven digits use offset 3W and fill every slot, from 3W down to
								// -3W.
								V_Position.x =   SpriteWidth*3 - setIndex * SpriteWidth;
								ScoreNums[setIndex].transform.localPosition = V_Position;
								
								setIndex++;
							}
						}
					}
					else
					{
						// The cleared counter lets a following SetScoreMove start ScoreMove at
						// frame 1.
						Time_Count = 0;
						RunOver_Add = true;
						m_State = STATE.IDLE;
					}				
				}
				break;
			}
		}

		
	}
}

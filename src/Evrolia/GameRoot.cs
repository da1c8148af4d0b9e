/*
 * Runs one spin as a per-frame state machine. OnClickSpin starts the reels and sends the bet, and
 * NetworkHandle passes the server reply to recvBetReturn. Update then moves m_enuGameStatus
 * through START, SET_DATA, STOP, CHECKBONUS, an optional BONUS, COUNTING and OVER, timing each
 * state with the shared Timer frame counter. Each round's result is read from m_NewGameData at
 * index m_iRoundCount; after a scoring round the marked icons explode, the next round's icons drop
 * in, and control returns to CHECKBONUS. Callbacks registered in Start bring control back from the
 * bonus game and line animations, and ScoreRunEnd returns to NO_ACTION and may start another spin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Public;
using Communication;
using Lobby;
using Utility;

namespace Evrolia
{
	public class GameRoot	: GameInstance
	{	
		/// <summary>
		/// Divisor between totalBetValue and the bet multiple sent to the server and given to
		/// NewGameData; a total bet of 1500 becomes 15.
		/// </summary>
		const int m_iBetUnit									= 100;
		
		public SlotMgr m_Slot;
		public CGameControlMgr m_GameControl;
		public  GameAni m_GameAni;
		public BonusGame m_BonusGame;
		public GameObject[] m_SlotBarFrame;
		public FrameAni m_FrameAni;
		public CWinShowMgr m_WinShow;
		public ScoreMgr m_Score;
		public ParticleMgr m_ParticleEffect;
		/// <summary>
		/// Frame counter for the score-move sequence in COUNTING, reset when a scoring round starts
		/// and again once the particles start moving.
		/// </summary>
		int m_iParticleTick 									= 0;
		public ComboMgr m_Combo;
		public UILinesMgr m_LinesMgr;
		public GameObject[] m_LinePoint;
		
		public CHistoricalInfo m_HistoricalInfo;
		/// <summary>
		/// When true, the money check, bet request, local deduction and server money update are all
		/// skipped.
		/// </summary>
		public static bool OfflineMode							= false;

		/// <summary>
		/// Copies the static flag into the control manager, so OfflineMode has to be set before
		/// this object awakes.
		/// </summary>
		void Awake ()
		{
			m_GameControl.offlineMode = OfflineMode;
		}
		void Start ()
		{	
			// Starts at index 1, so frame 0 keeps its current state; the hidden frames are shown
			// again during the slow stop in STOP.
			for(i=1; i<m_SlotBarFrame.Length; i++)
			{
				m_SlotBarFrame[i].SetActive(false);
			}

			// ScoreRunEnd ends the spin, BonusEnd leaves BONUS, IconsBack restores the masked
			// icons and LineFinish releases the score-move wait.
			m_GameControl.onRunScoreEnd.Add(new EventDelegate(ScoreRunEnd));
			m_BonusGame.onBonusEnd = new BonusGame.VoidDelegate(BonusEnd);
			m_BonusGame.onIconsBack = new BonusGame.VoidDelegate(IconsBack);
			m_LinesMgr.LinesFinish += new UILinesMgr.LinesFinishDelegate(LineFinish);
		}
		
		enum enuGameStatus
		{
			NO_ACTION = 0,
			START,
			SET_DATA, 
			STOP,
			COUNTING,
			CHECKBONUS,
			BONUS,
			OVER
		}
		/// <summary>
		/// Only NO_ACTION accepts a new spin; every other value is a stage of a running spin.
		/// </summary>
		enuGameStatus m_enuGameStatus							= enuGameStatus.NO_ACTION;
		
		/// <summary>
		/// Shared frame counter; each state change resets it to 0, and every delay below is counted
		/// in Update calls from there.
		/// </summary>
		int Timer												= 0;
		int m_iCountingStep										= -1;
		/// <summary>
		/// Class-level loop counters shared by Update and the line helpers, so a loop on i must not
		/// call another method that loops on i.
		/// </summary>
		int i,j;
		/// <summary>
		/// Set by recvBetReturn; SetData runs only once this is set and the slot is rolling,
		/// whichever happens last.
		/// </summary>
		bool m_bRcvData											= false;
		int[] NormalIconsArray 									= {0,1,2,3,4,5,9,10};
		int m_iRoundCount										= 0;
		/// <summary>
		/// -1 idle, 0 waits for all five bars to settle, 1 makes the timed bonus-or-count decision.
		/// </summary>
		int m_iCheckingStep										= -1;
		int m_iStopColumn										= 0;
		/// <summary>
		/// 0 stops columns one by one, 1 pauses with highlight frames, 2 stops the remaining
		/// columns.
		/// </summary>
		int m_iStopStep											= -1;
		
		int[] m_InitIcons										= new int[15];
		/// <summary>
		/// Current round's 15 icons with bonus icons replaced by 99; IconsBack puts this same set
		/// back on the slot.
		/// </summary>
		int[] m_TempIcons										= new int[15];
		
		/// <summary>
		/// Frames between column stops; 0 in turbo, which stops every bar at once.
		/// </summary>
		int m_iStopTick											= 0;
		public int SlotStopTick;
		List<int> m_LineList 									= new List<int>();
		int m_iLineIndex 										= -1;

		bool m_bIsScoreMove										= false;
		bool m_bIsLineAniFinish									= true;
		
		int m_iComboCount										= 0;
		/// <summary>
		/// Frame after which the score may start moving: 90, or 105 for scores above 20000.
		/// </summary>
		int m_ScoreParticleTick									= 90;

		/// <summary>
		/// One-based line numbers: SetLine lights these points at once, LineFinish lights the
		/// others after the line animation.
		/// </summary>
		public List<int> m_LeftPointList						= new List<int>();
		
		void Update()
		{
			if((int)m_enuGameStatus == (int)enuGameStatus.NO_ACTION)
			{
				return;
			}
			else if(m_enuGameStatus == enuGameStatus.START)
			{
				if(m_Slot.m_enuStatus == SlotMgr.enuStatus.ROLL && m_bRcvData == true)
				{
					SetData();
					m_bRcvData = false;
				}			
			}
			else if(m_enuGameStatus == enuGameStatus.SET_DATA)
			{
				Timer++;
				// Stops automatically after 30 frames unless the player pressed stop first, which
				// reaches StopSlot through OnClickSpin.
				if(Timer == 30)
				{
					StopSlot();
				}			
			}	
			else if(m_enuGameStatus == enuGameStatus.STOP)
			{
				if(m_iStopTick > 0)
				{
					if(m_iStopStep == 0)
					{
						// Timer is incremented at the end of this branch, so with a tick of 10 the
						// first column stops on Timer 10 and each next one 11 frames later.
						if(Timer == m_iStopTick)
						{
							m_Slot.m_BarList[m_iStopColumn].SetStop();
						}
						else if(Timer > m_iStopTick)
						{
							m_iStopColumn++;
							Timer = 0;
							
							// With an expected-icon column, passing it switches to the pause in
							// step 1; without one, stopping the fifth column ends STOP.
							if(m_NewGameData.m_iExpectIconsShowIndex != -1)
							{
								if(m_iStopColumn > m_NewGameData.m_iExpectIconsShowIndex)
								{
									Timer = 0;
									m_iStopStep = 1;
									return;
								}
							}
							else
							{
								if(m_iStopColumn == 5)
								{
									Timer = 0;
									SoundMgr.m_Instance.StopMusic(1);
									m_enuGameStatus = enuGameStatus.CHECKBONUS;
									m_iCheckingStep = 0;
									return;
								}
							}
						}
					}
					else if(m_iStopStep == 1)
					{
						// Replays the bonus-cell animation for each stopped column every frame;
						// cell i+j*5 is column i, row j of the 5×3 grid.
						if(m_iStopColumn > m_NewGameData.m_iExpectIconsShowIndex)
						{
							for(i=0; i<m_iStopColumn; i++)
							{
								if(m_Slot.m_BarList[i].m_enuStatus == Bar.enuStatus.STOP)
								{
									for(j=0; j<3; j++)
									{
										if(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_IsBonus[i+j*5])
										{
											m_GameAni.setAniPlay(i+j*5);
										}
									}
								}
							}
						}

						// Step 1 is entered with Timer 0; three or more expected icons skip the
						// pause and go straight to step 2.
						if(Timer == 0)
						{
							SoundMgr.m_Instance.PlaySound(16);
							if(m_NewGameData.m_iExpectIconsShowCount >= 3)
							{
								Timer = 0;
								m_iStopStep = 2;
								return;
							}
						}

						if(Timer == 5)
						{
							SoundMgr.m_Instance.PlaySound(9);
							SoundMgr.m_Instance.PlayMusic(20,4);

							// Highlights every column after the expected-icon column, and step 2
							// hides each frame as its column stops.
							for(i=m_NewGameData.m_iExpectIconsShowIndex+1; i<m_SlotBarFrame.Length; i++)
							{
								m_SlotBarFrame[i].SetActive(true);
							}
						}
						else if(Timer == 30)
						{
							Timer = 0;
							m_iStopStep = 2;
							return;
						}
					}
					else if(m_iStopStep == 2)
					{
						if(m_iStopColumn > m_NewGameData.m_iExpectIconsShowIndex)
						{
							for(i=0; i<m_iStopColumn; i++)
							{
								if(m_Slot.m_BarList[i].m_enuStatus == Bar.enuStatus.STOP)
								{
									for(j=0; j<3; j++)
									{
										if(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_IsBonus[i+j*5])
										{
											m_GameAni.setAniPlay(i+j*5);
										}
									}
								}
							}
						}
						
						// Same stop timing as step 0, but the loop ends only after the fifth
						// column.
						if(Timer == m_iStopTick)
						{
							m_Slot.m_BarList[m_iStopColumn].SetStop();
							m_SlotBarFrame[m_iStopColumn].SetActive(false);
						}
						else if(Timer > m_iStopTick)
						{
							m_iStopColumn++;
							Timer = 0;
							
							if(m_iStopColumn == 5)
							{
								SoundMgr.m_Instance.StopMusic(4);
								SoundMgr.m_Instance.StopMusic(1);

								Timer = 0;
								m_enuGameStatus = enuGameStatus.CHECKBONUS;
								m_iCheckingStep = 0;
								return;
							}				
						}
					}
				}
				else
				{
					// Turbo path: every bar is told to stop on the first STOP frame.
					if(Timer == 0)
					{
						for(i=0; i<m_Slot.m_BarList.Count; i++)
						{
							m_Slot.m_BarList[i].SetStop();
						}
						SoundMgr.m_Instance.StopMusic(1);
						m_enuGameStatus = enuGameStatus.CHECKBONUS;
						m_iCheckingStep = 0;
						Timer = 0;
						return;
					}
				}
				Timer++;				
			}
			else if(m_enuGameStatus == enuGameStatus.CHECKBONUS)
			{
				if(m_iCheckingStep == 0)
				{
					// Waits until all five bars have settled back to NO_ACTION before judging the
					// result.
					if(	m_Slot.m_BarList[0].m_enuStatus != Bar.enuStatus.NO_ACTION ||
						m_Slot.m_BarList[1].m_enuStatus != Bar.enuStatus.NO_ACTION ||
						m_Slot.m_BarList[2].m_enuStatus != Bar.enuStatus.NO_ACTION ||
						m_Slot.m_BarList[3].m_enuStatus != Bar.enuStatus.NO_ACTION ||
						m_Slot.m_BarList[4].m_enuStatus != Bar.enuStatus.NO_ACTION )
					{
						return;
					}
					
					m_iCheckingStep = 1;
					Timer = 0;
				}
				else if(m_iCheckingStep == 1)
				{
					// Also entered directly from COUNTING after an explode-down, which skips the
					// bar check above; on frame 15 a round with bonus data goes to BONUS,
					// otherwise to COUNTING.
					Timer++;
					if(Timer == 1)
					{
						m_GameAni.StopAni();
					}
					else if(Timer == 15)
					{
						if(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Bonus.Count > 0)
						{
							m_GameAni.StopAni();
							m_GameAni.setIconList(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_Icons);
							m_GameAni.setAniPlay(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_IsBonus);
							SoundMgr.m_Instance.PlaySound(16);

							m_enuGameStatus = enuGameStatus.BONUS;
							
							Timer = 0;						
						}
						else
						{
							m_GameAni.StopAni();
							m_enuGameStatus = enuGameStatus.COUNTING;
							m_iCountingStep = 0;
							Timer = 0;
						}
						
						m_iCheckingStep = -1;
					}
				}
			}
			else if(m_enuGameStatus == enuGameStatus.BONUS)
			{
				Timer++;
				// Setup runs once on frame 1, then BONUS waits for the BonusEnd callback to switch
				// to COUNTING.
				if(Timer == 1)
				{
					m_Slot.m_enuStatus = SlotMgr.enuStatus.NO_ACTION;
					
					m_FrameAni.SetMask(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_IsBonus);
					
					// Builds the masked icon set from the round's icons, kept in m_TempIcons so
					// IconsBack can restore it.
					for(i=0; i<m_TempIcons.Length; i++)
					{
						if(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_Icons[i] == NewGameData.BonusIndex)
						{
							m_TempIcons[i] = 99;
						}
						else
						{
							m_TempIcons[i] = m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_Icons[i];
						}
					}
					
					m_Slot.SetIcons(m_TempIcons);
					
					m_BonusGame.SetBonus(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Bonus, m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_IsBonus, m_iStopTick);
				}
			}
			else if(m_enuGameStatus == enuGameStatus.COUNTING)
			{
				// Step 0 timeline: frame 1 starts win animations or goes to OVER, 15 draws lines,
				// 45 shows the score, 60 sends scoreless rounds to step 1, and after
				// m_ScoreParticleTick the score moves.
				if(m_iCountingStep == 0)
				{
					Timer++;
					if(Timer == 1)
					{
						// A round with bonus data but no score still animates, then reaches step 1
						// at frame 60 to explode.
						if(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_iScore > 0 || m_NewGameData.m_RoundDataList[m_iRoundCount].m_Bonus.Count > 0)
						{
							m_bIsScoreMove = false;
							m_iParticleTick = 0;
							
							m_GameAni.setIconList(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_Icons);
							m_GameAni.setAniPlay(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_IsAni);						
							
							m_FrameAni.SetMask(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_IsLine);
							m_FrameAni.SetFrameLoopAni(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_IsLine);

							SoundMgr.m_Instance.PlaySound(14);
						}
						else
						{
							Timer = 0;
							m_iCountingStep = -1;
							m_enuGameStatus = enuGameStatus.OVER;
						}					
					}
					else if(Timer == 15)
					{
						if(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_iScore > 0)
						{
							SetLine();							
						}
					}					
					else if(Timer == 45)
					{
						if(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_iScore > 0)
						{
							m_iComboCount++;
							// Big-win sound when the round pays more than ten times the total bet,
							// for example 16000 on a bet of 1500.
							if(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_iScore > m_GameControl.totalBetValue*10)
							{
								SoundMgr.m_Instance.PlaySound(11);
							}
							else
							{
								SoundMgr.m_Instance.PlaySound(10);
							}
							
							m_Score.SetScore(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_iScore);
							m_Score.StartShow();

							m_ParticleEffect.PlayParticle(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_iScore);
							m_Combo.SetNumber(m_iComboCount,false);

							if(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_iScore > 20000)
							{
								m_ScoreParticleTick = 105;
							}
							else
							{
								m_ScoreParticleTick = 90;
							}
						}
					}
					else if(Timer == 60)
					{
						if(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_iScore <= 0)
						{
							m_iCountingStep = 1;
							Timer = 0;
						}
					}
					else if(Timer > m_ScoreParticleTick)
					{
						if(m_bIsScoreMove == false)
						{
							// Waits for the score count to finish and for LineFinish; the score
							// starts moving on the first frame after that, and the particles on
							// the tenth.
							if(m_Score.IsRunOver_Add() && m_bIsLineAniFinish)
							{
								m_iParticleTick++;
								if(m_iParticleTick == 1)
								{
									m_Score.SetScoreMove();
									m_Combo.SetPlay();
								}
								else if(m_iParticleTick == 10)
								{
									m_ParticleEffect.MoveToTarget();
									m_bIsScoreMove = true;
									m_iParticleTick = 0;
								}
							}
						}
						else
						{
							if(m_Score.IsRunOver_Move() == true)
							{
								m_Score.Reset();
								m_ParticleEffect.Reset();
								ResetLine();
								// The round's score is added to the running total only after its
								// move animation has finished.
								m_GameControl.scoreValue += m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_iScore;

								m_iCountingStep = 1;
								Timer = 0;
							}
						}
					}
				}
				else if(m_iCountingStep == 1)
				{
					Timer++;
					if(Timer == 1)
					{
						m_Combo.Reset();
						
						m_GameAni.StopAni();
						m_FrameAni.CloseMask();
						
						// Explodes the marked cells and drops in the next round's icons; once the
						// slot is idle, the round index advances and CHECKBONUS judges the new
						// grid.
						m_Slot.SetExplodeTarget(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_IsExplode, m_NewGameData.m_RoundDataList[m_iRoundCount+1].m_Main.m_Icons);
						m_Slot.StartExplodeDown(5.0f, 3);
						SoundMgr.m_Instance.PlaySound(15);

					}
					else if(Timer > 15)
					{
						if(m_Slot.m_enuStatus == SlotMgr.enuStatus.NO_ACTION)
						{
							m_iRoundCount++;
							Timer = 0;
							m_iCountingStep = -1;
							m_enuGameStatus = enuGameStatus.CHECKBONUS;
							m_iCheckingStep = 1;						
						}
					}
				}
			}
			else if(m_enuGameStatus == enuGameStatus.OVER)
			{
				Timer++;
				// Runs once; the state stays OVER until ScoreRunEnd sets it back to NO_ACTION.
				if(Timer == 1)
				{
					m_Score.Reset();
					
					m_Slot.SetRandomIcons(NormalIconsArray);
					m_Slot.m_enuStatus = SlotMgr.enuStatus.NO_ACTION;

					if(m_GameControl.scoreValue > 0)
					{
						m_WinShow.FadeIn(5,m_GameControl.scoreValue);
					}
					
					m_GameControl.RunScoreAfterFlash(false);
				}
			}
		}
		
		public override void gameInitialData(byte[] data)
		{
			m_bRcvData								=false;
			m_GameControl.reset();
			// Bytes 1–2 give the machine number and bytes 3–17 the 15 starting icons.
			m_GameControl.machineNo = ServiceHardSocket.bytetoInt(data[1],data[2]);
			m_GameControl.setTxtWays("Lines","15");
			m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);			

			int[] ws      = 	{
								10,11,12,13,14,
								5,6,7,8,9,
								0,1,2,3,4	
			};
			
			// Byte i goes to cell ws[i], so the first five bytes fill cells 10–14 and the last
			// five fill cells 0–4, reversing row order.
			for(int i=0; i<m_InitIcons.Length; i++)
			{
				m_InitIcons[ws[i]] = data[i+3];
			}

			m_Slot.SetRandomIcons(NormalIconsArray);
			m_Slot.Init(m_InitIcons);
			
			m_HistoricalInfo.init();
			SoundMgr.m_Instance.PlayMusic(0,0);
			m_WinShow.SetVisible(false);
		}
		
		public override void NetworkHandle(ref byte[] data)
		{
			// Dispatches on the first byte; unknown message types are ignored.
			switch(data[0])
			{
				case 20:
					recvBetReturn(ref data);
					break;
				case 21:
					recvBetFail(ref data);
					break;
				#region historical
				/* historical */
				case 183:
					setHistoricalData(ref data);
					break;
				case 184:
					recvHistoricalData(ref data);
					break;
				#endregion
			}
		}
		#region historical
		private bool setHistoricalData(ref byte[] data)
		{
			m_HistoricalInfo.setNoBonusRounds(ref data,2,(int)NewGameData.BonusType.Free);
			m_HistoricalInfo.setHistoricalData(ref data,15);
			return true;
		}
		
		private bool recvHistoricalData(ref byte[] data)
		{		
			m_HistoricalInfo.recvHistoricalData(ref data);		
			return true;
		}
		#endregion		
		public override void backToSelector()
		{
			SoundMgr.m_Instance.StopMusic(0);
			m_Score.Reset();
		}
		
		NewGameData m_NewGameData;
		
		/// <summary>
		/// Builds all rounds of the spin from the reply; Update applies them once the reels are
		/// rolling.
		/// </summary>
		bool recvBetReturn(ref byte[] data)
		{	
			m_NewGameData	=	null;
			
			m_NewGameData		=	new NewGameData(data,m_GameControl.totalBetValue/m_iBetUnit);
			
			m_bRcvData			=	true;

			return true;
		}
		
		/// <summary>
		/// Shows a system message and leaves only the exit button enabled.
		/// </summary>
		bool recvBetFail(ref byte[] data)
		{
			UIMsgBox.Show(RentetiaUtility.GetSystemMsg(390));
			m_GameControl.setBtnPlayEnabled(false);
			m_GameControl.setBtnBetEnabled(false);
			m_GameControl.setBtnExitEnabled(true);
			return true;
		}
		
		#region Click Event
		
		/// <summary>
		/// Starts a spin only when idle; during SET_DATA the same button stops the reels, and in
		/// any other state it does nothing.
		/// </summary>
		public void OnClickSpin()
		{
			if((int)m_enuGameStatus == (int)enuGameStatus.NO_ACTION)
			{
				if (!OfflineMode && Lobby.BasicInfo.Money < m_GameControl.totalBetValue) 
				{
					UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));
					return;
				}
				else
				{
					StartSlot();
					
					if(!OfflineMode)
					{
						// Request is message 20 plus the bet multiple; the (byte) cast keeps only
						// the low 8 bits of the quotient.
						byte[] data = {20,(byte)(m_GameControl.totalBetValue/m_iBetUnit)};
						Lobby.ItemPanel.UseDockCard(ref data);
						GameNetworkMgr.Current.send(data);
						// Money is deducted locally here and overwritten with the server's value
						// in ScoreRunEnd.
						Lobby.BasicInfo.Money -= m_GameControl.totalBetValue;					
					}
					m_WinShow.FadeOut(5);
				}
			}
			else if(m_enuGameStatus == enuGameStatus.SET_DATA)
			{
				StopSlot();
			}
		}
		
		void SetData()
		{
			m_GameControl.setBtnPlayEnabled(true);
			m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Stop);
			
			m_GameAni.setIconList(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_Icons);

			// Explode targets are set only when this round wins or has a bonus and another round
			// follows.
			if(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_iScore > 0 || m_NewGameData.m_RoundDataList[m_iRoundCount].m_Bonus.Count > 0)
			{
				if(m_NewGameData.m_RoundDataList.Count > 1)
				{
					m_Slot.SetExplodeTarget(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_IsExplode, m_NewGameData.m_RoundDataList[m_iRoundCount+1].m_Main.m_Icons);
				}
			}			
			
			m_Slot.SetTarget(m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_Icons);
			m_enuGameStatus = enuGameStatus.SET_DATA;
			Timer = 0;
		}
		
		/// <summary>
		/// Resets the per-spin counters and picks the stop spacing: 0 in turbo, otherwise
		/// SlotStopTick.
		/// </summary>
		void StartSlot()
		{
			m_enuGameStatus = enuGameStatus.START;
			
			Timer = 0;
			
			m_Score.Reset();
			
			if(m_GameControl.IsTurbo())
			{
				m_iStopTick = 0;
			}
			else
			{
				m_iStopTick = SlotStopTick;
			}
			
			m_iStopColumn = 0;
			m_iRoundCount = 0;
			m_Slot.Play(false);
			m_GameControl.setBtnPlayEnabled(false);			
			m_GameControl.setBtnBetEnabled(false);
			m_GameControl.setBtnExitEnabled(false);
			m_HistoricalInfo._bPlaying = true;
			
			SoundMgr.m_Instance.PlaySound(6);
			SoundMgr.m_Instance.PlayMusic(7,1);

			m_iComboCount = 0;
		}
		
		/// <summary>
		/// Shared by the automatic stop and the player's stop button; it disables the button so
		/// stop cannot be pressed twice.
		/// </summary>
		void StopSlot()
		{
			m_GameControl.setBtnPlayEnabled(false);
			m_iStopStep = 0;
			m_enuGameStatus = enuGameStatus.STOP;
			Timer = 0;
		}
		
		/// <summary>
		/// Finishes the spin: syncs money, records history and re-enables the buttons.
		/// </summary>
		void ScoreRunEnd()
		{		
			Timer = 0;
			m_iComboCount = 0;
			m_enuGameStatus = enuGameStatus.NO_ACTION;

			if(!OfflineMode)
			{
				Lobby.BasicInfo.Money	=	m_NewGameData.PlayerMoney_Server;			
			}

			GameNetworkMgr.Current.send(ServiceHardSocket.mergeArray(new byte[][]
			                                                         {
				new byte[]{23},
			}));
			
			m_HistoricalInfo.updateHistoricalData(m_NewGameData.m_bHasBonus,m_GameControl.totalBetValue,m_NewGameData.GameScore_Server,(int)NewGameData.BonusType.Free);				
			m_GameControl.setBtnPlayEnabled(true);
			m_GameControl.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Spin);
			m_GameControl.setBtnBetEnabled(true);
			m_GameControl.setBtnExitEnabled(true);

			// The state is already NO_ACTION here, so auto-bet starts the next spin at once.
			if(m_GameControl.IsAutoBet(true))
			{
				OnClickSpin();
			}
		}	
		#endregion

		/// <summary>
		/// Resumes the counting timeline from its beginning for the current round.
		/// </summary>
		private void BonusEnd()
		{
			Timer = 0;
			SoundMgr.m_Instance.PlayMusic(0,0);
			m_enuGameStatus = enuGameStatus.COUNTING;
			m_iCountingStep = 0;
		}

		private void IconsBack()
		{
			m_Slot.SetIcons(m_TempIcons);
		}

		/// <summary>
		/// Line indices are zero-based and m_LeftPointList holds one-based numbers, hence the +1;
		/// this clears the flag that COUNTING waits on.
		/// </summary>
		private void SetLine()
		{
			SoundMgr.m_Instance.PlaySound(13);
			m_LineList.Clear();
			bool bIsPlay = false;
			for(i=0; i<m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_LineDataList.Count; i++)
			{
				m_iLineIndex = m_NewGameData.m_RoundDataList[m_iRoundCount].m_Main.m_LineDataList[i].m_iLineIndex;
				m_LineList.Add(m_iLineIndex);
				if(m_LeftPointList.Contains(m_iLineIndex+1))
				{
					m_LinePoint[m_iLineIndex].SetActive(true);
					bIsPlay = true;
				}
			}
			m_LinesMgr.SetLine(m_LineList);

			if(bIsPlay)
			{
				SoundMgr.m_Instance.PlaySound(12);
			}

			m_bIsLineAniFinish = false;
		}

		/// <summary>
		/// Clears the winning lines and hides every line point before the next round.
		/// </summary>
		private void ResetLine()
		{
			m_LineList.Clear();
			m_LinesMgr.ResetLines();
			for(i=0; i<m_LinePoint.Length; i++)
			{
				m_LinePoint[i].SetActive(false);
			}
		}

		/// <summary>
		/// Lights the points SetLine skipped, so each winning line ends with its point on, then
		/// releases the score-move wait.
		/// </summary>
		void LineFinish()
		{
			bool bIsPlay = false;
			for(i=0; i<m_LineList.Count; i++)
			{
				if(!m_LeftPointList.Contains(m_LineList[i]+1))
				{
					m_LinePoint[m_LineList[i]].SetActive(true);
					bIsPlay = true;
				}
			}

			if(bIsPlay)
			{
				SoundMgr.m_Instance.PlaySound(12);
			}
			m_bIsLineAniFinish = true;
		}
	}
}

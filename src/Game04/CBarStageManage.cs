/*
 * Runs a ring of 24 light positions as a state machine that advances one step per tick call: a
 * chase that speeds up while awaiting a result, then a single stop, a shot, a running train of
 * lights or a jackpot display, each ending in Idle. The set methods choose the target and enter a
 * step, and setStep resets the counters that step uses. m_iShootStart holds the position where the
 * next chase begins, and Game04Main supplies result readiness, scores and jackpot data. When a
 * light's flash ends, it reports back through onCallBack.
 */
using UnityEngine;
namespace Game04
{
	public class CBarStageManage : MonoBehaviour
	{

		public enum enuStep
		{
			Idle,
			SingleOpen,
			StopLight,
			ShootLight,
			Train,
			TrainScore,
			WinJP,
			BeforeResult,
		}

		public CBarUnit[] m_aryBarLight;
		public Game04Main m_main;
		[SerializeField]
		private enuStep m_eStep = enuStep.Idle;
		private enuStep m_eStepPre;
		private int m_iIndex=0;
		/// <summary>
		/// Wraps by a single lap, so 24 becomes 0 and -1 becomes 23; this holds for values from -24
		/// to 47.
		/// </summary>
		private int _iIndex
		{
			get
			{
				return m_iIndex;
			}
			set
			{
				if (value > 23)          //如果增加後大於23，則從頭計算
					m_iIndex = value - 24;
				else if (value < 0)       //如果減後小於0，則從尾計算
					m_iIndex = value + 24;
				else
					m_iIndex = value;
			}
		}

		private CTxtScore m_txtJP;
		private AudioSource m_JpSound;
		private int m_iTarget;
		[HideInInspector]public int m_iShootStart = 0;
		private bool m_bShoot;
		private int m_iTickTimes;
		private int m_iPause;
		private int m_iTrainCount;
		private int m_iScore;

		//--------------------------
		private int getBarIndex(int iNum)
		{
			int iKeepNum = _iIndex + iNum;
			if (iKeepNum > 23)          //如果增加後大於23，則從頭計算
				return iKeepNum - 24;
			else if (iKeepNum < 0)       //如果減後小於0，則從尾計算
				return iKeepNum + 24;
			else
				return iKeepNum;
		}
		private void Start()
		{
			// Every light's end event is routed to onCallBack, which lets a finished flash end
			// StopLight.
			for (int i = 0; i < m_aryBarLight.Length; i++)
			{
				m_aryBarLight[i].m_funCallBack += new CBarUnit.FUNDEF_EndEvent(onCallBack);
			}
		}

		/// <summary>
		/// m_eStepPre lets SingleOpen and Train keep the tick count and pause left by BeforeResult,
		/// so the chase continues at full speed instead of starting slowly again.
		/// </summary>
		private void setStep(enuStep eStep)
		{
			m_eStep = eStep;
			switch (m_eStep)
			{
				case enuStep.Idle:
					m_bShoot = false;
					break;
				case enuStep.BeforeResult:
					{
						m_iTickTimes = 0;
						m_iPause = 0;
						resetLight();
					}
					break;

				case enuStep.SingleOpen:
					if (m_eStepPre != enuStep.BeforeResult)
					{
						m_iTickTimes = 0;
						m_iPause = 0;
						resetLight();
					}
					break;
				case enuStep.StopLight:
					{
						m_iTickTimes = 0;
						m_iPause = 0;
					}
					break;
				case enuStep.ShootLight:
					{
						m_iTickTimes = 0;
						m_iPause = 0;
						// The light under the head is fixed at light_1 as already-set before the
						// head may jump to m_iShootStart, if Game04Main's m_bShootStart is set.
						m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_1, true);
						if (m_main.m_bShootStart)
							_iIndex = m_iShootStart;
				
					} break;

				case enuStep.Train:
					{
						if (m_eStepPre != enuStep.BeforeResult)
						{
							m_iTickTimes = 0;
							m_iPause =0;
						}
						m_iTrainCount = 1;
						resetLight();
					} break;

				case enuStep.TrainScore:
					{
						// TrainScore waits 20 ticks before its first car, and m_iTrainCount now
						// counts scored cars from the head.
						m_iPause = 20;
						m_iTrainCount = 0;
					} break;

				case enuStep.WinJP:
					{
						m_iTickTimes = 0;
						// The jackpot kind, cast to int, selects the text from m_aryJPNum.
						m_txtJP = m_main.m_aryJPNum[(int)m_main.m_eJPKind];
					}break;
			}
			m_eStepPre = eStep;

		}

		public void tick()
		{
			// Each light's own flash or fade advances first, even while Idle.
			for (int i = 0; i < m_aryBarLight.Length; i++)
			{
				m_aryBarLight[i].tick();
			}
			switch (m_eStep)
			{
				case enuStep.Idle:
					break;
				#region SingleOpen
				case enuStep.SingleOpen:
					{
						// Returning during a pause means the tick count does not advance while
						// waiting.
						if(m_iPause > 0)
						{
							m_iPause --;
							return;
						}
						if (m_iTickTimes <= 60)
						{
							m_aryBarLight[_iIndex].playFadeOut();
							_iIndex++;
							// Four minus the tick count gives pauses of 4, 3, 2 and 1 on the first
							// steps and none after that, so the chase speeds up to one step per
							// tick.
							m_iPause = 4 - m_iTickTimes;
							m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_2);
							CSoundPlayer.instance.play(0);
						}
						else if (m_iTickTimes > 60)
						{
							m_aryBarLight[_iIndex].playFadeOut();
							// Without result data the count drops back to 60 and the increment is
							// skipped, so the next tick takes the branch above, and the light
							// moves every second tick until data arrives.
							if (!Game04Main.instance.m_isGetResultData)
							{
								m_iTickTimes--;
								break;
							}
							// The forward distance to the target is taken before the head moves,
							// e.g. target 2 and head 20 give 6.
							int iDistance = m_iTarget - _iIndex;
							if (iDistance < 0)
								iDistance += 24;

							_iIndex++;
							// If the target is under 7 steps away on the first tick with data, the
							// head steps every tick without advancing the count until it has
							// passed the target, and only then slows on the next lap.
							if (iDistance < 7 && m_iTickTimes == 61)
							{
								m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_2);
								CSoundPlayer.instance.play(0);
								break;
							}
							// The pause before the next step grows as the target nears, from 2
							// ticks at distance 7 to 12 at distance 2; at distance 1 the step
							// lands on the target and StopLight begins.
							switch (iDistance)
							{
								case 1:
									m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_2);
									CSoundPlayer.instance.play(0);
									setStep(enuStep.StopLight);
									return;
								case 2: m_iPause = 12; break;
								case 3: m_iPause = 10; break;
								case 4: m_iPause = 8; break;
								case 5: m_iPause = 6; break;
								case 6: m_iPause = 4; break;
								case 7: m_iPause = 2; break;
								
							}
							m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_2);
							CSoundPlayer.instance.play(0);
						}
						m_iTickTimes++;
					}
					break;
				#endregion
				#region BeforeResult
				case enuStep.BeforeResult:
					{
						// The head is recorded every tick, so setSingleOpen resumes the chase from
						// where it stands.
						m_iShootStart = _iIndex;
						if (m_iPause > 0)
						{
							m_iPause--;
							break;
						}
						m_aryBarLight[_iIndex].playFadeOut();
						_iIndex++;
						// The tick count stops at 4 once the pause reaches zero, which holds the
						// chase at one step per tick until another step takes over.
						m_iPause = 4 - m_iTickTimes;
						m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_2);
						CSoundPlayer.instance.play(0);
						if (m_iPause > 0)
						{
							m_iTickTimes += 1;
						}
					}
					break;
				#endregion
				
				#region StopLight
				case enuStep.StopLight:
					{
						if (m_iPause > 0)
						{
							m_iPause--;
							break;
						}
						// Pauses do not advance the count. Tick 3 starts a 5-tick pause, tick 7
						// adds the score, and tick 8 ends the step unless there is a score or the
						// target is 6, 12 or 18. Tick 9 flashes the target, and sounds play at
						// ticks 14 and 22.
						switch (m_iTickTimes)
						{
							case 3:
								m_iPause = 5;
								break;
							case 7:
								//累加分數
								m_main.m_GameControler.scoreValue += m_iScore;
								if(m_iScore > 0)
									CSoundPlayer.instance.play(7);
								break;
							case 8:
								if (m_iScore > 0
								    || m_iTarget == 6
								    || m_iTarget == 12
								    || m_iTarget == 18)
								{
									m_iPause = 10;
								}
								else
								{
									// After a shot, the target is fixed at light_1 as already-set
									// before Idle.
									if (m_bShoot)
										m_aryBarLight[m_iTarget].setColor(CBarUnit.enuColor.light_1, true);
									setStep(enuStep.Idle);
									return;
								}
								break;
							case 9:
								// When the flash started here ends, the light raises its end
								// event, and onCallBack moves this step to Idle.
								m_aryBarLight[m_iTarget].setColor(CBarUnit.enuColor.light_1, true);
								//亮燈表示
								m_aryBarLight[m_iTarget].play(5, 20);
								//閃爍分數
								m_main.m_GameControler.FlashScore(3, 15, false);
								break;
							case 14:
							case 22:
								CSoundPlayer.instance.play(3);
								break;
						}
						m_iTickTimes++;
					}
					break;
				#endregion
				#region ShootLight
				case enuStep.ShootLight:
					{
						if (m_iTickTimes == 1)
							CSoundPlayer.instance.play(1);
						if (m_iTickTimes == 2)
							m_aryBarLight[_iIndex].play(1, 20);
						
						if (m_iTickTimes == 25)
							CSoundPlayer.instance.play(4);
						// From tick 26 the head moves each tick and fades lights that are not
						// already-set; it can stop on the target only after tick 50, so earlier
						// passes over the target continue.
						if (m_iTickTimes >25)
						{
							m_aryBarLight[_iIndex].checkDisable();
							_iIndex++;
							if (m_iTickTimes > 50 && m_iTarget == _iIndex)
							{
								m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_1, true);
								CSoundPlayer.instance.play(2);
								setStep(enuStep.StopLight);
								return;
							}
							else
							{
								// Stepping onto a light that is not fully opaque relights it as
								// light_2, while a fully lit light keeps its colour.
								if (!m_aryBarLight[_iIndex].visible)
									m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_2);
							}
						}
						m_iTickTimes++;
					}
					break;
				#endregion
				#region Train
				case enuStep.Train:
					{
						if(m_iPause > 0)
						{
							m_iPause --;
							return;
						}
						// The first 41 ticks chase with the same speed-up as SingleOpen.
						if (m_iTickTimes <= 40)
						{
							m_aryBarLight[_iIndex].playFadeOut();
							_iIndex++;
							m_iPause = 4 - m_iTickTimes;
							m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_2);
							CSoundPlayer.instance.play(0);
						}
						else if (m_iTickTimes <= 160)
						{
							// The count rises at ticks 60, 70, 80, 100 and 110, reaching 6.
							if (m_iTickTimes >= 60 && m_iTickTimes < 111 && m_iTickTimes % 10 == 0 && m_iTickTimes != 90)
								m_iTrainCount++;
							_iIndex++;
							// The light m_iTrainCount positions behind the head fades, so the
							// train shows that many lights: the head in light_1 and those behind
							// it in light_2.
							m_aryBarLight[getBarIndex(-m_iTrainCount)].playFadeOut();
							m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_1);
							if (m_iTrainCount > 1)
								m_aryBarLight[getBarIndex(-1)].setColor(CBarUnit.enuColor.light_2);
						}
						else
						{
							// After tick 160 the train keeps running until the head reaches the
							// target.
							_iIndex++;
							m_aryBarLight[getBarIndex(-m_iTrainCount)].playFadeOut();
							m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_1);
							m_aryBarLight[getBarIndex(-1)].setColor(CBarUnit.enuColor.light_2);
							if (m_iTarget == _iIndex)
							{
								setStep(CBarStageManage.enuStep.TrainScore);
								return;
							}
						}
						m_iTickTimes++;
					}
					break;
				#endregion
				#region TrainScore
				case enuStep.TrainScore:
					{
						if (m_iPause > 0)
						{
							m_iPause--;
							if (m_iTrainCount != 0)
							{
								// Sounds play at three points in each 50-tick wait after a car has
								// been scored; the first 20-tick wait is silent.
								if (m_iPause == 36 || m_iPause == 32 || m_iPause == 28)
								{
									CSoundPlayer.instance.play(3);
								}

							}
							break;
						}
						// Six cars are scored, from the head backwards at offsets 0 to 5, each
						// adding getSingleScore for its position; then the step ends.
						if (m_iTrainCount >= 6)
						{
							setStep(CBarStageManage.enuStep.Idle);
							break;
						}
						m_iPause = 50;
						m_aryBarLight[getBarIndex(-m_iTrainCount)].setColor(CBarUnit.enuColor.light_1);
						m_aryBarLight[getBarIndex(-m_iTrainCount)].play(5, 30);
						m_main.m_GameControler.scoreValue += m_main.getSingleScore(getBarIndex(-m_iTrainCount));
						m_main.m_GameControler.FlashScore(3, 15, false);
						m_iTrainCount++;
						
					}
					break;
				#endregion
				#region WinJP
				case enuStep.WinJP:
					{
						// The jackpot text ticks on every tick of this step, so its flash from
						// tick 100 animates.
						if (null != m_txtJP)
							m_txtJP.tick();
						// At tick 50 the jackpot sound loops and the lights come on; at 60 and 80
						// they hide, and at 70 and 90 they return. At 100 they flash with the
						// jackpot amount, and after 210 everything stops and the step ends.
						if (m_iTickTimes == 50)
						{
							m_JpSound = SoundPlayer.PlaySound(Game04Main.instance.m_arySound[5], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
							m_aryBarLight[m_iShootStart].setColor(CBarUnit.enuColor.light_1);
							for (int i = 0; i < m_aryBarLight.Length; i++)
							{
								// The shoot-start light stays light_1 unless the kind is AllLight,
								// which turns it light_2 along with the rest.
								if (i != m_iShootStart || Game04Main.instance.m_eJPKind == Game04Main.enuJPKind.AllLight)
									m_aryBarLight[i].setColor(CBarUnit.enuColor.light_2);
							}
						}
						else if (m_iTickTimes == 60 || m_iTickTimes == 80)
						{
							for (int i = 0; i < m_aryBarLight.Length; i++)
							{
								if (i != m_iShootStart)
									m_aryBarLight[i].visible = false;
							}
						}
						else if (m_iTickTimes == 70 || m_iTickTimes == 90)
						{
							for (int i = 0; i < m_aryBarLight.Length; i++)
							{
								if (i != m_iShootStart || Game04Main.instance.m_eJPKind == Game04Main.enuJPKind.AllLight)
									m_aryBarLight[i].setColor(CBarUnit.enuColor.light_2);
							}
						}
						else if (m_iTickTimes == 100)
						{
							for (int i = 0; i < m_aryBarLight.Length; i++)
							{
								if(i != m_iShootStart ||Game04Main.instance.m_eJPKind == Game04Main.enuJPKind.AllLight)
									m_aryBarLight[i].play(2, 100);
								if (null != m_txtJP)
								{
									m_txtJP._text = m_main.m_iWinJP;
									m_txtJP.playFlashScore(20, 100);
								}
							}
						}
						else if (m_iTickTimes > 210)
						{
							m_txtJP = null;
							for (int i = 0; i < m_aryBarLight.Length; i++)
							{
								if (i != m_iShootStart)
									m_aryBarLight[i].visible = false;
							}
							if (null != m_JpSound)
							{
								m_JpSound.Stop();
								m_JpSound = null;
							}
							setStep(enuStep.Idle);
							break;
						}

						m_iTickTimes++;
					}
					break;
				#endregion
			}
				
		}
		/// <summary>
		/// Only StopLight reacts to this event, and any light's finished flash ends it.
		/// </summary>
		public void onCallBack()
		{
			switch (m_eStep)
			{
				case enuStep.StopLight:
					setStep(CBarStageManage.enuStep.Idle);
					break;
				case enuStep.ShootLight:
					break;
			}
		}

		private void resetLight()
		{
			for (int i = 0; i < m_aryBarLight.Length; i++)
			{
				m_aryBarLight[i].visible = false;
			}}

		public void enterRoom()
		{
			resetLight();
			// Integer Random.Range excludes its maximum, so the start position is 0 to 22.
			_iIndex = Random.Range(0, 23);
			m_iShootStart = _iIndex;
			m_aryBarLight[_iIndex].visible = true;
			setStep(CBarStageManage.enuStep.Idle);
		}

		public void setBeforeResult()
		{
			setStep(CBarStageManage.enuStep.BeforeResult);
		}

		public void setSingleOpen(int iTarget)
		{
			m_iTarget = iTarget;
			m_iScore = m_main.getSingleScore(m_iTarget);
			// The chase resumes from m_iShootStart, and the target then becomes the next round's
			// start.
			_iIndex = m_iShootStart;
			m_iShootStart = m_iTarget;
			setStep(CBarStageManage.enuStep.SingleOpen);
		}

		public void setShootLight(int iTarget)
		{
			m_iTarget = iTarget;
			m_iScore = m_main.getSingleScore(m_iTarget);
			// m_bShoot stays set until setStep clears it on entering Idle.
			m_bShoot = true;
			setStep(CBarStageManage.enuStep.ShootLight);
		}

		public void setTrain(int iTarget)
		{
			m_iTarget = iTarget;
			// No score is stored here because TrainScore reads each car's score as that car is
			// scored.
			m_iShootStart =m_iTarget;
			setStep(CBarStageManage.enuStep.Train);
		}

		public void setWinJP()
		{
			setStep(CBarStageManage.enuStep.WinJP);
		}

		public bool isRun()
		{
			if (m_eStep != enuStep.Idle)
				return true;
			else
				return false;
		}


	}
}

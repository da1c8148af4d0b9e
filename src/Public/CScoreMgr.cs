/*
 * Drives a score label through a state machine that Update advances once per frame. RunScore
 * drains the shown win to zero with SmoothDamp, crediting each drained part to
 * Lobby.BasicInfo.Money when online. With bNoRun it instead waits m_iEndTime frames and credits
 * the whole win at once. Both paths end in a delayTime-frame wait before onRunScoreEnd fires.
 * FlashScore blinks the label and can chain into RunScore. AddScore counts a pending amount up
 * into the label and fires onAddScoreEnd. Starting a run or flash mid-add finishes the add at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Public {
	public class CScoreMgr : MonoBehaviour {
		public AudioClip m_soundScore;
		/// <summary>
		/// The label text is the stored score; reading throws if the text is not an integer.
		/// </summary>
		public int value {
			get {
				return int.Parse(m_txtScore.text);
			}
			set {
				m_txtScore.text = value.ToString();
			}
		}
		/// <summary>
		/// While adding, this is the label's base plus the pending amount still left. Example: base
		/// 100 with 40 pending gives 140.
		/// </summary>
		public int endValue {
			get {
				if (m_eScoreStep == enuScoreStep.AddScore) {
					return m_iTotalScore + iTempScore;
				}
				return value;
			}
		}
		public int delayTime {
			get {
				return m_iDelayTime;
			}
			set {
				m_iDelayTime = value;
			}
		}
		[SerializeField]
		private UILabel m_txtScore;
		[HideInInspector]
		public List<EventDelegate> onRunScoreEnd = new List<EventDelegate>();
		[HideInInspector]
		public List<EventDelegate> onFlashScoreEnd = new List<EventDelegate>();
		[HideInInspector]
		public List<EventDelegate> onAddScoreEnd = new List<EventDelegate>();

		private enuScoreStep m_eScoreStep;
		private bool m_bAutoRunScore;
		private bool m_bOfflineMode;

		private int m_iTickTime;
		private int m_iDuration = 0;
		private int iDarkTick = 1;
		private int iPhaseTick;
		private int m_iTotalScore;
		private int iTempScore;
		private int m_iDelayTime = 15;
		private int m_iEndTime = 20;
		private float fVelocity;
		private float fTempScore;

		public bool m_bFlashSwitch = true;

		public void Show(bool bShow) {
			if (bShow) {
				m_txtScore.alpha = 1f;
			} else {
				m_txtScore.alpha = 0.01f;
			}
		}
		/// <summary>
		/// In any busy state other than AddScore the call is ignored and a chained auto-run is
		/// cancelled.
		/// </summary>
		public void FlashScore(int iTimes = 3, int iDuration = 15, bool bAlwaysFlash = false) {
			if (m_eScoreStep == enuScoreStep.AddScore) {
				EndAddScore();
			} else if(m_eScoreStep != enuScoreStep.Idle) {
				m_bAutoRunScore = false;
				return;
			}
			if (bAlwaysFlash) {
				m_iTickTime = 0;
			} else {
				// A zero score starts at the end of the blink phase, so it only waits the 5-frame
				// tail.
				m_iTickTime = (value == 0) ? iDuration : 0;
			}
			m_iDuration = iDuration;
			// Example with the defaults 3 and 15: phase 5, dark at tick 2 of each phase, so alpha
			// is 1 at ticks 0, 5, 10, 15 and 0.01 at 2, 7, 12.
			iPhaseTick = m_iDuration / iTimes;
			iDarkTick = iPhaseTick / 2;
			m_eScoreStep = enuScoreStep.Flash;
		}

		public void RunScore(bool bNoRun) {
			if (m_eScoreStep == enuScoreStep.AddScore) {
				EndAddScore();
			} else if (m_eScoreStep != enuScoreStep.Idle) {
				return;
			}
			m_txtScore.alpha = 1f;
			// A zero win skips straight to the closing delay and removes the card buff instead of
			// playing its animation.
			if (value == 0) {
				if (!m_bOfflineMode && !XMain.isDestroy && XMain.instance.lobby != null) {
					XMain.instance.lobby.DeleteUpCardBuff();
				}
				DelayEnd();
			} else {
				if (bNoRun) {
					m_iTickTime = 0;
					m_eScoreStep = enuScoreStep.EndScore;
				} else {
					// m_iTotalScore holds the amount still to drain.
					m_iTotalScore = value;
					fTempScore = m_iTotalScore;
					fVelocity = 0;
					m_eScoreStep = enuScoreStep.RunScore;
					if (m_Sound == null) {
						m_Sound = SoundPlayer.PlaySound(m_soundScore, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
					}
				}
				if (!m_bOfflineMode && !XMain.isDestroy && XMain.instance.lobby != null) {
					XMain.instance.lobby.PlayUpCardAnim();
				}
			}
		}


		/// <summary>
		/// The end wait is 0 after a flash and 20 frames without one. If FlashScore rejects the
		/// call, the auto-run flag it set is cleared again.
		/// </summary>
		public void RunScoreAfterFlash(bool bAlwaysFlash = false) {
			if (m_bFlashSwitch) {
				m_iEndTime = 0;
				m_bAutoRunScore = true;
				FlashScore(3, 15, bAlwaysFlash);
			} else {
				m_iEndTime = 20;
				RunScore(true);
			}
		}

		public void AddScore(int iAddScore) {
			if (m_eScoreStep != enuScoreStep.Idle && m_eScoreStep != enuScoreStep.AddScore) {
				return;
			}
			// Zero fires onAddScoreEnd at once when idle; mid-add it does nothing.
			if (iAddScore == 0) {
				if (m_eScoreStep != enuScoreStep.AddScore) {
					if (onAddScoreEnd.Count > 0) {
						EventDelegate.Execute(onAddScoreEnd);
					}
				}
				return;
			}
			if (m_eScoreStep != enuScoreStep.AddScore) {
				iTempScore = iAddScore;
			} else {
				// Mid-add, the new amount joins what is still pending, and the base is re-read
				// from the label, which already shows the drained part.
				iTempScore += iAddScore;
			}
			m_iTotalScore = value;
			fTempScore = iTempScore;
			m_txtScore.alpha = 1f;
			m_eScoreStep = enuScoreStep.AddScore;
			if (m_Sound == null) {
				m_Sound = SoundPlayer.PlaySound(m_soundScore, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
			}
		}

		/// <summary>
		/// The callback lists are replaced by the ones passed, not appended to.
		/// </summary>
		public void Init(bool bOffline, List<EventDelegate> runScoreEnd, List<EventDelegate> flashScoreEnd, List<EventDelegate> addScoreEnd) {
			value = 0;
			m_bOfflineMode = bOffline;
			onRunScoreEnd = runScoreEnd;
			onFlashScoreEnd = flashScoreEnd;
			onAddScoreEnd = addScoreEnd;
		}
		private void Update() {
			switch (m_eScoreStep) {
				case enuScoreStep.RunScore: UpdateRunScore(); break;
				case enuScoreStep.EndScore: UpdateEndScore(); break;
				case enuScoreStep.Flash: UpdateFlashScore(); break;
				case enuScoreStep.AddScore: UpdateAddScore(); break;
				case enuScoreStep.DelayEnd: UpdateDelayEnd(); break;
			}
		}
		private void UpdateRunScore() {
			iTempScore = m_iTotalScore;
			// SmoothDamp only nears zero, so flooring is what ends the run: a value of 0.7 floors
			// to 0.
			fTempScore = Mathf.SmoothDamp(fTempScore, 0, ref fVelocity, 0.15f);
			m_iTotalScore = Mathf.FloorToInt(fTempScore);
			if (!m_bOfflineMode) {
				if (iTempScore > m_iTotalScore) {
					// Only the drop since the last frame is credited, so the sum of credits equals
					// the starting win.
					Lobby.BasicInfo.Money += iTempScore - m_iTotalScore;
				}
			}
			m_txtScore.text = m_iTotalScore.ToString();
			if (m_iTotalScore == 0) {
				if (m_Sound != null) {
					m_Sound.Stop();
					m_Sound = null;
				}
				DelayEnd();
			}
		}
		private void UpdateAddScore() {
			iTemp = iTempScore;
			fTempScore = Mathf.SmoothDamp(fTempScore, 0, ref fVelocity, 0.15f);
			iTempScore = Mathf.FloorToInt(fTempScore);
			if (iTemp > iTempScore) {
				// The drained part moves into the base. Example: base 100 with 40 pending; when
				// pending floors to 25, the label shows 115.
				m_iTotalScore += iTemp - iTempScore;
			}
			m_txtScore.text = m_iTotalScore.ToString();
			if (iTempScore == 0) {
				m_eScoreStep = enuScoreStep.Idle;
				if (m_Sound != null) {
					m_Sound.Stop();
					m_Sound = null;
				}
				if (onAddScoreEnd.Count > 0) {
					EventDelegate.Execute(onAddScoreEnd);
				}
			}
		}
		private void UpdateFlashScore() {
			if (m_iTickTime <= m_iDuration) {
				iTemp = m_iTickTime % iPhaseTick;
				if (iTemp == 0) {
					m_txtScore.alpha = 1f;
				} else if(iTemp == iDarkTick){
					m_txtScore.alpha = 0.01f;
				}
			} else if (m_iTickTime >= m_iDuration + 5) {
				m_txtScore.alpha = 1f;
				m_eScoreStep = enuScoreStep.Idle;
				if (onFlashScoreEnd.Count > 0) {
					EventDelegate.Execute(onFlashScoreEnd);
				}
				if (m_bAutoRunScore) {
					m_bAutoRunScore = false;
					// The state is already Idle, which RunScore requires, so the chained run is
					// accepted.
					RunScore(true);
				}
				return;
			}
			++m_iTickTime;
		}

		private void UpdateEndScore() {
			if (m_iTickTime >= m_iEndTime) {
				if (!m_bOfflineMode) {
					// The whole remaining label value is credited in one step, then cleared.
					Lobby.BasicInfo.Money += value;
				}
				value = 0;
				DelayEnd();
			} else {
				++m_iTickTime;
			}
		}
		private void UpdateDelayEnd() {
			// m_iTickTime was reset by DelayEnd, so this waits delayTime frames (15 by default).
			if (m_iTickTime >= delayTime) {
				m_eScoreStep = enuScoreStep.Idle;
				if (onRunScoreEnd.Count > 0) {
					EventDelegate.Execute(onRunScoreEnd);
				}

				if (!m_bOfflineMode && XMain.instance != null)
					MissionAchieveNetwork.CheckEventStatus();
			} else {
				++m_iTickTime;
			}
		}

		private void DelayEnd() {
			m_iTickTime = 0;
			m_eScoreStep = enuScoreStep.DelayEnd;
		}
		/// <summary>
		/// Jumps the label straight to base plus pending and stops the looping sound.
		/// </summary>
		private void EndAddScore() {
			m_eScoreStep = enuScoreStep.Idle;
			m_iTotalScore += iTempScore;
			m_txtScore.text = m_iTotalScore.ToString();
			if (m_Sound != null) {
				m_Sound.Stop();
				m_Sound = null;
			}
			if (onAddScoreEnd.Count > 0) {
				EventDelegate.Execute(onAddScoreEnd);
			}
		}
		private AudioSource m_Sound;
		private int iTemp;
		private enum enuScoreStep {
			Idle = 0,
			RunScore = 1,
			EndScore,
			Flash,
			AddScore,
			DelayEnd,
		}
	}
}

/*
 * Animates a score display that counts up from zero to a target value using seven digit sprites
 * found as children named Num1 to Num7. Callers are expected to call Reset, then SetScore with the
 * target, then StartShow. Update waits 30 frames, ShowScore picks a state from the target's digit
 * count and readies that many digits, and each later frame moves part of the remaining amount into
 * the shown value. When the remainder reaches zero the state returns to IDLE and IsRunOver reports
 * true. All timing is counted in Update calls, not seconds.
 */
using UnityEngine;

namespace Game06{
	//以下是根據數字依數字得到前面圖片張數的判斷

	public class Game06ScoreCtrl : MonoBehaviour {
	
		/// <summary>
		/// 動畫狀態切換.
		/// </summary>
		public enum STATE{
			IDLE = 0,
			DelayStart,
			/// <summary>
			/// Each RunScore state matches a target digit count: Under1000 is used for three
			/// digits, and each later state for one more digit, up to seven.
			/// </summary>
			RunScore_Under1000,   //1000
			RunScore_Under10000,   //10000
			RunScore_Under100000,  //100000
			RunScore_Under1000000, //1000000
			RunScore_Under10000000,//10000000
		}
		/// <summary>
		/// Selects the per-frame work in Update; it is set by StartShow, by ShowScore and at the
		/// end of each count.
		/// </summary>
		private STATE m_State;

		/// <summary>
		/// Amount still to be counted; it shrinks each frame by SaveScore until it reaches zero.
		/// </summary>
		public int GetScore;
		/// <summary>
		/// Step moved from GetScore to RunScore on the current frame.
		/// </summary>
		private int SaveScore = 0;
		/// <summary>
		/// Value currently shown; after Reset and SetScore, GetScore plus RunScore stays equal to
		/// the score passed to SetScore while counting.
		/// </summary>
		private int RunScore = 0;

		/// <summary>
		/// Frame counter shared by every state: it times the start delay, the one-frame gate and
		/// the stepped phases, and it is zeroed at each hand-over.
		/// </summary>
		public int Time_Count = 0;

		/// <summary>
		/// Index 0 is Num1, the rightmost slot after Reset; lower indices hold lower digits.
		/// </summary>
		public UISprite[] ScoreNums = new UISprite[7];

		/// <summary>
		/// Holds the target's text after SetScore, and ShowScore reads its length; during counting
		/// it is overwritten with RunScore's text, so ShowScore must run before counting begins.
		/// </summary>
		private string StrScroe = string.Empty;
		/// <summary>
		/// Lets the first frame of a counting state pass without changing anything.
		/// </summary>
		private bool CanRun = false;

		/// <summary>
		/// Set when counting finishes or when ShowScore finds no matching digit count; cleared only
		/// by Reset.
		/// </summary>
		private bool RunOver = false;

	
		private void Awake()
		{
			Transform View = gameObject.transform;
			for(int i=0;i<7;i++)
			{
				// A missing child makes FindChild return null, and calling GetComponent on it then
				// throws.
				ScoreNums[i] = View.FindChild(string.Format("Num{0}",i+1)).GetComponent<UISprite>();
			}
		} 
		/// <summary>
		/// Runs one step of the current state per frame; the five counting states share one pattern
		/// and differ only in their number of phases and in which slots they write.
		/// </summary>
		private void Update () {
			switch(m_State)
			{
			case STATE.IDLE:
				break;
			// Waits 30 frames after StartShow before ShowScore readies the digits.
			case STATE.DelayStart:
				Time_Count++;
				if(Time_Count == 30)
				{
					Time_Count = 0;
					ShowScore();
				}
				break;
			case STATE.RunScore_Under1000:
				// On a state's first frame only the gate opens and Time_Count is zeroed; counting
				// starts on the next frame.
				if(CanRun == false)
				{
					Time_Count++;
					if(Time_Count == 1)
					{
						CanRun = true;
						Time_Count = 0;
					}
					return;
				}
				if(GetScore > 0)
				{
					// For the first five frames the step is a hundredth of what remains,
					// recomputed from the shrinking remainder; e.g. a target of 500 moves 5, then
					// 4, 4, 4, 4, leaving 479. On the frame that pushes Time_Count to 6 the inner
					// test fails and SaveScore keeps its last value.
					if(Time_Count <= 5)  //前10%
					{
						Time_Count++;
						if(Time_Count <= 5)
						{
							SaveScore = GetScore / 100;
						}
						
					}
					else //超過前10% 扣最小值
					{
						// After that the step is a tenth of the remainder, or 1 once 10 or less
						// remains, so the step never exceeds GetScore and the count ends exactly
						// on the target; e.g. with 475 left it moves 47, then 42.
						if(GetScore > 10)
						{
							SaveScore = GetScore / 10;
						}
						else
						{
							SaveScore = 1;
						}
					}
					GetScore -= SaveScore;
					RunScore += SaveScore;
					StrScroe = RunScore.ToString();
					

					// Each character of RunScore's text becomes a sprite name, written from the
					// ones digit at slot 2 leftward; e.g. 472 sets slot 2 to "2", slot 3 to "7"
					// and slot 4 to "4".
					if(RunScore >= 10 && RunScore < 100)
					{
						ScoreNums[2].spriteName = StrScroe.Substring(1,1);
						ScoreNums[3].spriteName = StrScroe.Substring(0,1);
					}
					else if(RunScore >= 100 && RunScore < 1000)
					{
						ScoreNums[2].spriteName = StrScroe.Substring(2,1);
						ScoreNums[3].spriteName = StrScroe.Substring(1,1);
						ScoreNums[4].spriteName = StrScroe.Substring(0,1);
					}
				}
				else
				{
					// The remainder is used up: counting stops and completion is reported through
					// IsRunOver.
					Time_Count = 0;
					RunOver = true;
					m_State = STATE.IDLE;
				}
				break;
			case STATE.RunScore_Under10000:
				if(CanRun == false)
				{
					Time_Count++;
					if(Time_Count == 1)
					{
						CanRun = true;
						Time_Count = 0;
					}
					return;
				}
				if(GetScore > 0)
				{
					// Four-digit targets get two five-frame phases, dividing the remainder by 1000
					// and then by 100, before the tenth-of-remainder tail; e.g. a target of 5000
					// first moves 5, then 4.
					if(Time_Count <= 10)  //前10%
					{
						Time_Count++;
						if(Time_Count <= 5)
						{
							SaveScore = GetScore / 1000;
						}
						else if(Time_Count <= 10 && Time_Count > 5)
						{
							SaveScore = GetScore / 100;
						}
					}
					else
					{
						if(GetScore > 10)
						{
							SaveScore = GetScore / 10;
						}
						else
						{
							SaveScore = 1;
						}
					}
					GetScore -= SaveScore;
					RunScore += SaveScore;
					StrScroe = RunScore.ToString();
					
					// Four-digit targets use slots 1 to 4, with the ones digit at slot 1.
					if(RunScore >= 10 && RunScore < 100)
					{
						ScoreNums[1].spriteName = StrScroe.Substring(1,1);
						ScoreNums[2].spriteName = StrScroe.Substring(0,1);
					}
					else if(RunScore >= 100 && RunScore < 1000)
					{
						ScoreNums[1].spriteName = StrScroe.Substring(2,1);
						ScoreNums[2].spriteName = StrScroe.Substring(1,1);
						ScoreNums[3].spriteName = StrScroe.Substring(0,1);
					}
					else if(RunScore >= 1000 && RunScore < 10000)
					{
						ScoreNums[1].spriteName = StrScroe.Substring(3,1);
						ScoreNums[2].spriteName = StrScroe.Substring(2,1);
						ScoreNums[3].spriteName = StrScroe.Substring(1,1);
						ScoreNums[4].spriteName = StrScroe.Substring(0,1);
					}
				}
				else
				{
					Time_Count = 0;
					RunOver = true;
					m_State = STATE.IDLE;
				}
				break;
			case STATE.RunScore_Under100000:
				if(CanRun == false)
				{
					Time_Count++;
					if(Time_Count == 1)
					{
						CanRun = true;
						Time_Count = 0;
					}
					return;
				}
				if(GetScore > 0)
				{
					// Five-digit targets step through divisors 10000, 1000 and 100, five frames
					// each, so each phase moves larger steps than the one before.
					if(Time_Count <= 15)  //前10%
					{
						Time_Count++;
						if(Time_Count <= 5)
						{
							SaveScore = GetScore / 10000;
						}
						else if(Time_Count <= 10 && Time_Count > 5)
						{
							SaveScore = GetScore / 1000;
						}
						else if(Time_Count <= 15 && Time_Count > 10)
						{
							SaveScore = GetScore / 100;
						}
					}
					else
					{
						if(GetScore > 10)
						{
							SaveScore = GetScore / 10;
						}
						else
						{
							SaveScore = 1;
						}
					}
					GetScore -= SaveScore;
					RunScore += SaveScore;
					StrScroe = RunScore.ToString();
					
					// Slots 1 to 5 are used, with the ones digit at slot 1.
					if(RunScore >= 10 && RunScore < 100)
					{
						ScoreNums[1].spriteName = StrScroe.Substring(1,1);
						ScoreNums[2].spriteName = StrScroe.Substring(0,1);
					}
					else if(RunScore >= 100 && RunScore < 1000)
					{
						ScoreNums[1].spriteName = StrScroe.Substring(2,1);
						ScoreNums[2].spriteName = StrScroe.Substring(1,1);
						ScoreNums[3].spriteName = StrScroe.Substring(0,1);
					}
					else if(RunScore >= 1000 && RunScore < 10000)
					{
						ScoreNums[1].spriteName = StrScroe.Substring(3,1);
						ScoreNums[2].spriteName = StrScroe.Substring(2,1);
						ScoreNums[3].spriteName = StrScroe.Substring(1,1);
						ScoreNums[4].spriteName = StrScroe.Substring(0,1);
					}
					else if(RunScore >= 10000 && RunScore < 100000)
					{
						ScoreNums[1].spriteName = StrScroe.Substring(4,1);
						ScoreNums[2].spriteName = StrScroe.Substring(3,1);
						ScoreNums[3].spriteName = StrScroe.Substring(2,1);
						ScoreNums[4].spriteName = StrScroe.Substring(1,1);
						ScoreNums[5].spriteName = StrScroe.Substring(0,1);
					}
				}
				else
				{
					Time_Count = 0;
					RunOver = true;
					m_State = STATE.IDLE;
				}
				break;
			case STATE.RunScore_Under1000000:
				if(CanRun == false)
				{
					Time_Count++;
					if(Time_Count == 1)
					{
						CanRun = true;
						Time_Count = 0;
					}
					return;
				}
				if(GetScore > 0)
				{
					// Six-digit targets add a fourth phase: divisors 100000, 10000, 1000 and 100
					// over 20 frames.
					if(Time_Count <= 20)  //前10%
					{
						
						Time_Count++;
						if(Time_Count <= 5)
						{
							SaveScore = GetScore / 100000;
						}
						else if(Time_Count <= 10 && Time_Count > 5)
						{
							SaveScore = GetScore / 10000;
						}
						else if(Time_Count <= 15 && Time_Count > 10)
						{
							SaveScore = GetScore / 1000;
						}
						else if(Time_Count <= 20 && Time_Count > 15)
						{
							SaveScore = GetScore / 100;
						}
					}
					else
					{
						if(GetScore > 10)
						{
							SaveScore = GetScore / 10;
						}
						else
						{
							SaveScore = 1;
						}
					}
					GetScore -= SaveScore;
					RunScore += SaveScore;
					StrScroe = RunScore.ToString();
					
					// Six-digit targets start at slot 0, so the ones digit sits in the rightmost
					// slot.
					if(RunScore >= 10 && RunScore < 100)
					{
						ScoreNums[0].spriteName = StrScroe.Substring(1,1);
						ScoreNums[1].spriteName = StrScroe.Substring(0,1);	
					}
					else if(RunScore >= 100 && RunScore < 1000)
					{
						ScoreNums[0].spriteName = StrScroe.Substring(2,1);
						ScoreNums[1].spriteName = StrScroe.Substring(1,1);
						ScoreNums[2].spriteName = StrScroe.Substring(0,1);
					}
					else if(RunScore >= 1000 && RunScore < 10000)
					{
						ScoreNums[0].spriteName = StrScroe.Substring(3,1);
						ScoreNums[1].spriteName = StrScroe.Substring(2,1);
						ScoreNums[2].spriteName = StrScroe.Substring(1,1);
						ScoreNums[3].spriteName = StrScroe.Substring(0,1);
					}
					else if(RunScore >= 10000 && RunScore < 100000)
					{
						ScoreNums[0].spriteName = StrScroe.Substring(4,1);
						ScoreNums[1].spriteName = StrScroe.Substring(3,1);
						ScoreNums[2].spriteName = StrScroe.Substring(2,1);
						ScoreNums[3].spriteName = StrScroe.Substring(1,1);
						ScoreNums[4].spriteName = StrScroe.Substring(0,1);
					}
					else if(RunScore >= 100000 && RunScore < 1000000)
					{
						ScoreNums[0].spriteName = StrScroe.Substring(5,1);
						ScoreNums[1].spriteName = StrScroe.Substring(4,1);
						ScoreNums[2].spriteName = StrScroe.Substring(3,1);
						ScoreNums[3].spriteName = StrScroe.Substring(2,1);
						ScoreNums[4].spriteName = StrScroe.Substring(1,1);
						ScoreNums[5].spriteName = StrScroe.Substring(0,1);
					}
				}
				else
				{
					Time_Count = 0;
					RunOver = true;
					m_State = STATE.IDLE;
				}
				break;
			case STATE.RunScore_Under10000000:
				if(CanRun == false)
				{
					Time_Count++;
					if(Time_Count == 1)
					{
						CanRun = true;
						Time_Count = 0;
					}
					return;
				}
				if(GetScore > 0)
				{
					// Seven-digit targets run five phases, with divisors from 1000000 down to 100,
					// over 25 frames.
					if(Time_Count <= 25)  //前10%
					{
						
						Time_Count++;
						if(Time_Count <= 5)
						{
							SaveScore = GetScore / 1000000;
						}
						else if(Time_Count <= 10 && Time_Count > 5)
						{
							SaveScore = GetScore / 100000;
						}
						else if(Time_Count <= 15 && Time_Count > 10)
						{
							SaveScore = GetScore / 10000;
						}
						else if(Time_Count <= 20 && Time_Count > 15)
						{
							SaveScore = GetScore / 1000;
						}
						else if(Time_Count <= 25 && Time_Count > 20)
						{
							SaveScore = GetScore / 100;
						}
					}
					else
					{
						if(GetScore > 10)
						{
							SaveScore = GetScore / 10;
						}
						else
						{
							SaveScore = 1;
						}
					}
					GetScore -= SaveScore;
					RunScore += SaveScore;
					StrScroe = RunScore.ToString();
					
					// All seven slots are used, with the ones digit at slot 0.
					if(RunScore >= 10 && RunScore < 100)
					{
						ScoreNums[0].spriteName = StrScroe.Substring(1,1);
						ScoreNums[1].spriteName = StrScroe.Substring(0,1);	
					}
					else if(RunScore >= 100 && RunScore < 1000)
					{
						ScoreNums[0].spriteName = StrScroe.Substring(2,1);
						ScoreNums[1].spriteName = StrScroe.Substring(1,1);
						ScoreNums[2].spriteName = StrScroe.Substring(0,1);
					}
					else if(RunScore >= 1000 && RunScore < 10000)
					{
						ScoreNums[0].spriteName = StrScroe.Substring(3,1);
						ScoreNums[1].spriteName = StrScroe.Substring(2,1);
						ScoreNums[2].spriteName = StrScroe.Substring(1,1);
						ScoreNums[3].spriteName = StrScroe.Substring(0,1);
					}
					else if(RunScore >= 10000 && RunScore < 100000)
					{
						ScoreNums[0].spriteName = StrScroe.Substring(4,1);
						ScoreNums[1].spriteName = StrScroe.Substring(3,1);
						ScoreNums[2].spriteName = StrScroe.Substring(2,1);
						ScoreNums[3].spriteName = StrScroe.Substring(1,1);
						ScoreNums[4].spriteName = StrScroe.Substring(0,1);
					}
					else if(RunScore >= 100000 && RunScore < 1000000)
					{
						ScoreNums[0].spriteName = StrScroe.Substring(5,1);
						ScoreNums[1].spriteName = StrScroe.Substring(4,1);
						ScoreNums[2].spriteName = StrScroe.Substring(3,1);
						ScoreNums[3].spriteName = StrScroe.Substring(2,1);
						ScoreNums[4].spriteName = StrScroe.Substring(1,1);
						ScoreNums[5].spriteName = StrScroe.Substring(0,1);
					}
					else if(RunScore >= 1000000 && RunScore < 10000000)
					{
						ScoreNums[0].spriteName = StrScroe.Substring(6,1);
						ScoreNums[1].spriteName = StrScroe.Substring(5,1);
						ScoreNums[2].spriteName = StrScroe.Substring(4,1);
						ScoreNums[3].spriteName = StrScroe.Substring(3,1);
						ScoreNums[4].spriteName = StrScroe.Substring(2,1);
						ScoreNums[5].spriteName = StrScroe.Substring(1,1);
						ScoreNums[6].spriteName = StrScroe.Substring(0,1);
					}
				}
				else
				{
					Time_Count = 0;
					RunOver = true;
					m_State = STATE.IDLE;
				}
				break;
			}
		}
		//分數出現延遲
		public void StartShow()
		{
			// Only arms the delay; the digit layout is chosen when the delay ends, from the text
			// SetScore stored.
			m_State = STATE.DelayStart;
		}
		//根據分數顯示
		public void ShowScore()
		{

			
			// Chooses the counting state from the target's digit count, clears the sprites of the
			// slots it will use and shows them. Odd counts (3, 5, 7) rely on the centred positions
			// Reset gives slots 2 to 4, 1 to 5 and 0 to 6; even counts shift their slots by 25 so
			// the group stays centred.
			if(StrScroe.Length == 3)
			{
				//先清空
				ScoreNums[2].spriteName = string.Empty;
				ScoreNums[3].spriteName = string.Empty;
				ScoreNums[4].spriteName = string.Empty;
				
				ScoreNums[2].gameObject.SetActive(true);
				ScoreNums[3].gameObject.SetActive(true);
				ScoreNums[4].gameObject.SetActive(true);
				m_State = STATE.RunScore_Under1000;
			}
			else if(StrScroe.Length == 4)
			{

				//先清空
				ScoreNums[1].spriteName = string.Empty;
				ScoreNums[2].spriteName = string.Empty;
				ScoreNums[3].spriteName = string.Empty;
				ScoreNums[4].spriteName = string.Empty;

				// Slots at 75, 25, -25 and -75 centre a four-digit number on x = 0.
				ScoreNums[1].transform.localPosition = new Vector3(75,-268,0);
				ScoreNums[2].transform.localPosition = new Vector3(25,-268,0);
				ScoreNums[3].transform.localPosition = new Vector3(-25,-268,0);
				ScoreNums[4].transform.localPosition = new Vector3(-75,-268,0);

				ScoreNums[1].gameObject.SetActive(true);
				ScoreNums[2].gameObject.SetActive(true);
				ScoreNums[3].gameObject.SetActive(true);
				ScoreNums[4].gameObject.SetActive(true);

				m_State = STATE.RunScore_Under10000;
			}
			else if(StrScroe.Length == 5)
			{
				//先清空
				ScoreNums[1].spriteName = string.Empty;
				ScoreNums[2].spriteName = string.Empty;
				ScoreNums[3].spriteName = string.Empty;
				ScoreNums[4].spriteName = string.Empty;
				ScoreNums[5].spriteName = string.Empty;
				
				ScoreNums[1].gameObject.SetActive(true);
				ScoreNums[2].gameObject.SetActive(true);
				ScoreNums[3].gameObject.SetActive(true);
				ScoreNums[4].gameObject.SetActive(true);
				ScoreNums[5].gameObject.SetActive(true);
				
				m_State = STATE.RunScore_Under100000;
			}
			else if(StrScroe.Length == 6)
			{
				//先清空
				ScoreNums[0].spriteName = string.Empty;
				ScoreNums[1].spriteName = string.Empty;
				ScoreNums[2].spriteName = string.Empty;
				ScoreNums[3].spriteName = string.Empty;
				ScoreNums[4].spriteName = string.Empty;
				ScoreNums[5].spriteName = string.Empty;
				
				// Six slots spaced 50 apart from 125 to -125 centre a six-digit number.
				ScoreNums[0].transform.localPosition = new Vector3(125,-268,0);
				ScoreNums[1].transform.localPosition = new Vector3(75,-268,0);
				ScoreNums[2].transform.localPosition = new Vector3(25,-268,0);
				ScoreNums[3].transform.localPosition = new Vector3(-25,-268,0);
				ScoreNums[4].transform.localPosition = new Vector3(-75,-268,0);
				ScoreNums[5].transform.localPosition = new Vector3(-125,-268,0);
				
				ScoreNums[0].gameObject.SetActive(true);
				ScoreNums[1].gameObject.SetActive(true);
				ScoreNums[2].gameObject.SetActive(true);
				ScoreNums[3].gameObject.SetActive(true);
				ScoreNums[4].gameObject.SetActive(true);
				ScoreNums[5].gameObject.SetActive(true);
				
				m_State = STATE.RunScore_Under1000000;
			}
			else if(StrScroe.Length == 7)
			{
				//先清空
				ScoreNums[0].spriteName = string.Empty;
				ScoreNums[1].spriteName = string.Empty;
				ScoreNums[2].spriteName = string.Empty;
				ScoreNums[3].spriteName = string.Empty;
				ScoreNums[4].spriteName = string.Empty;
				ScoreNums[5].spriteName = string.Empty;
				ScoreNums[6].spriteName = string.Empty;
				
				ScoreNums[0].gameObject.SetActive(true);
				ScoreNums[1].gameObject.SetActive(true);
				ScoreNums[2].gameObject.SetActive(true);
				ScoreNums[3].gameObject.SetActive(true);
				ScoreNums[4].gameObject.SetActive(true);
				ScoreNums[5].gameObject.SetActive(true);
				ScoreNums[6].gameObject.SetActive(true);
				
				m_State = STATE.RunScore_Under10000000;
			}
			else
			{
				// Any other text length shows nothing and finishes at once.
				Time_Count = 0;
				RunOver = true;
				m_State = STATE.IDLE;
			}
		}

		public void Reset()
		{
			for(int i=0;i<7;i++)
			{
				// Spaces the slots 50 apart, from x = 150 for Num1 to -150 for Num7, all at y =
				// -268.
				ScoreNums[i].transform.localPosition = new Vector3(150-(i*50),-268,0);
			}
			for(int i=0;i<7;i++)
			{
				ScoreNums[i].gameObject.SetActive(false);
			}
			// Clearing every counter and flag here is what lets the same object count a new score.
			GetScore = 0;
			StrScroe = string.Empty;
			SaveScore = 0;
			RunScore = 0;
			Time_Count = 0;
			CanRun = false;
			RunOver = false;
		}
		/// <summary>
		/// runover
		/// </summary>
		public bool IsRunOver()
		{
			// True once counting has finished; callers can poll it to know the display is done.
			return RunOver;
		}

		public void SetScore(int Score)
		{
			GetScore = Score;
			// Caches the text so ShowScore can choose a layout from its length; this does not
			// start the display.
			StrScroe = GetScore.ToString();
		}
	}


}

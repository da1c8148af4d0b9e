/*
 * Swaps two panels, PreView and FormulaView, with frame-stepped slide animations and a bounce of a
 * pull button. A click on the object named ViewChangeBtn picks the direction from whichever panel
 * is active, disables btnPullBotton and sets phase 1. Update then slides the visible panel up
 * while the button dips from y 200 to 150 and back, and toggles which panel is active. In phase 2
 * it slides the other panel into place before returning to IDLE and re-enabling the button.
 * Positions change by a fixed amount per frame, so the duration depends on frame rate.
 */
using UnityEngine;
using Utility;

namespace Game06{
	public class Game06ViewAnim : MonoBehaviour {	
		public Transform PreView;
		public Transform FormulaView;
		public Transform PullBotton;
		public UIButton btnPullBotton;

		public float Speed_PreviewPanel;
		public float Speed_FormulaViewPanel;
		public float Speed_Btn;

		/// <summary>
		/// Frames elapsed in the current panel phase; each new position is a fixed start plus this
		/// count times a speed, not an offset from the current position.
		/// </summary>
		private int TimeCount_Panel;
		private int TimeCount_Btn;
		/// <summary>
		/// Panel phase: 1 moves the outgoing panel away, 2 brings the incoming panel in, and 0
		/// means idle.
		/// </summary>
		private int State_Panel;
		/// <summary>
		/// Button bounce: 1 moving down, 2 moving up, 0 finished.
		/// </summary>
		private int State_Btn;

		/// <summary>
		/// Shared scratch vector written before every position assignment.
		/// </summary>
		Vector3 SetPos = new Vector3(0,0,0);
		/// <summary>
		/// move type
		/// </summary>
		public enum GAME_STATE{
			IDLE = 0,
			PreViewAnim,
			FormulaViewAnim
		}
		public GAME_STATE m_GameState;


		
		/// <summary>
		/// Shows PreView and hides FormulaView; it does not change positions or stop an animation
		/// in progress.
		/// </summary>
		public void Reset()
		{
			FormulaView.gameObject.SetActive(false);
			PreView.gameObject.SetActive(true);
		}
		public void OnButtonClick(GameObject obj){
			switch(obj.name){
			case "ViewChangeBtn":
				if(PreView.gameObject.activeSelf)
				{
					// The button stays disabled until Update finishes the animation.
					btnPullBotton.enabled = false;
					SetPos.x = -30;
					SetPos.y = 575;
					// FormulaView is placed at its start y = 575 while still hidden, so phase 2
					// can slide it down from there.
					FormulaView.localPosition = SetPos;
					m_GameState = GAME_STATE.FormulaViewAnim;
					State_Panel = 1;
					State_Btn = 1;
				}
				else if(FormulaView.gameObject.activeSelf)
				{

					btnPullBotton.enabled = false;
					SetPos.x = 0;
					SetPos.y = 500;
					PreView.localPosition = SetPos;
					m_GameState = GAME_STATE.PreViewAnim;
					State_Panel = 1;
					State_Btn = 1;
				}
				break;
			default:
				break;
			}
		}
		
		private void Update () 
		{
			switch(m_GameState)
			{
			case GAME_STATE.IDLE:
				break;
			case GAME_STATE.PreViewAnim:
				if(State_Panel == 1)  //上方的panel
				{
					// Phase 1: FormulaView rises from y = -25 by Speed_FormulaViewPanel per frame
					// until it reaches 545; e.g. at speed 10 that takes 57 frames.
					if(FormulaView.localPosition.y < 545)
					{
						TimeCount_Panel++;
						SetPos.x = -30;
						SetPos.y = -25 + TimeCount_Panel*(Speed_FormulaViewPanel);
						FormulaView.localPosition = SetPos;
						// The button bounce only advances while this panel phase is still running.
						if(PullBotton.localPosition.y > 150 && State_Btn == 1)  //往下 pullbotton
						{

							TimeCount_Btn++;
							SetPos.x = 480;
							SetPos.y = 200 - TimeCount_Btn*(Speed_Btn);
							PullBotton.localPosition = SetPos;
						}
						else if(PullBotton.localPosition.y <= 150 && State_Btn == 1)
						{

							SetPos.x = 480;
							SetPos.y = 150;
							PullBotton.localPosition = SetPos;
							State_Btn = 2;
							TimeCount_Btn = 0;
						}
						else if(PullBotton.localPosition.y < 200 && State_Btn == 2)//往上 pullbotton
						{
							TimeCount_Btn++;
							SetPos.x = 480;
							SetPos.y = 150 + TimeCount_Btn*(Speed_Btn);
							PullBotton.localPosition = SetPos;
						}
						else if(PullBotton.localPosition.y >= 200 && State_Btn == 2)
						{

							SetPos.x = 480;
							SetPos.y = 200;
							PullBotton.localPosition = SetPos;
							State_Btn = 0;
							TimeCount_Btn = 0;
						}
					}

					else
					{
						TimeCount_Panel = 0;
						State_Panel = 2;
						FormulaView.gameObject.SetActive(false);
						PreView.gameObject.SetActive(true);
					}
				}
				else if(State_Panel == 2)  //中央的panel
				{

					// Phase 2: PreView drops from 500 toward 200, then the state returns to IDLE.
					if(PreView.localPosition.y > 200)
					{
						TimeCount_Panel++;
						SetPos.x = 0;
						SetPos.y = 500 - TimeCount_Panel*(Speed_PreviewPanel);
						PreView.localPosition = SetPos;
					}
					else
					{
						m_GameState = GAME_STATE.IDLE;
						TimeCount_Panel = 0;
						State_Panel = 0;
						btnPullBotton.enabled = true;
					}
				}
				break;
			case GAME_STATE.FormulaViewAnim:
				if(State_Panel == 1)  //中央的panel
				{
					// Mirrors the other direction: PreView rises from 200 to 500 while the button
					// bounces, then the panels swap.
					if(PreView.localPosition.y < 500)
					{
						TimeCount_Panel++;
						SetPos.x = 0;
						SetPos.y = 200 + TimeCount_Panel*(Speed_PreviewPanel);
						PreView.localPosition = SetPos;

						if(PullBotton.localPosition.y > 150 && State_Btn == 1)  //往下 pullbotton
						{
							TimeCount_Btn++;
							SetPos.x = 480;
							SetPos.y = 200 - TimeCount_Btn*(Speed_Btn);
							PullBotton.localPosition = SetPos;
						}
						else if(PullBotton.localPosition.y <= 150 && State_Btn == 1)
						{
							SetPos.x = 480;
							SetPos.y = 150;
							PullBotton.localPosition = SetPos;
							State_Btn = 2;
							TimeCount_Btn = 0;
						}
						else if(PullBotton.localPosition.y < 200 && State_Btn == 2)//往上 pullbotton
						{
							TimeCount_Btn++;
							SetPos.x = 480;
							SetPos.y = 150 + TimeCount_Btn*(Speed_Btn);
							PullBotton.localPosition = SetPos;
						}
						else if(PullBotton.localPosition.y >= 200 && State_Btn == 2)//往上 pullbotton
						{
							SetPos.x = 480;
							SetPos.y = 200;
							PullBotton.localPosition = SetPos;
							State_Btn = 0;
							TimeCount_Btn = 0;
						}
					}
					else
					{
						TimeCount_Panel = 0;
						State_Panel = 2;
						PreView.gameObject.SetActive(false);
						FormulaView.gameObject.SetActive(true);
					}
				}
				else if(State_Panel == 2)  //上方的panel
				{
					// FormulaView drops from 575 until it is at or below -25.
					if(FormulaView.localPosition.y > -25)
					{
						TimeCount_Panel++;
						SetPos.x = -30;
						SetPos.y = 575 - TimeCount_Panel*(Speed_FormulaViewPanel);
						FormulaView.localPosition = SetPos;
					}
					else
					{
						
						m_GameState = GAME_STATE.IDLE;
						TimeCount_Panel = 0;
						State_Panel = 0;
						btnPullBotton.enabled = true;
					}
				}
				break;
			default:
				break;
			}
		}
	}
}

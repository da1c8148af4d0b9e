/*
 * Runs a one-pass tutorial of the slot game as a state machine in m_DemoState. Update shows the
 * first message once the loading screen is gone. Each OK on a message box comes back through
 * clickMsgOK, which highlights the next button to press. Button handlers such as clickBet or
 * clickSpin act only in their matching state and then advance it, so out-of-order clicks are
 * ignored. The last OK resets a PlayerPrefs value, leaves the machine selector and unmutes music.
 */
using UnityEngine;
using LORLAVO;
using Utility;

namespace Game03{
	public class Demo : MonoBehaviour {
		
		public MachineSelector m_MachineSelector;
		public GameObject m_goMain;
		public enum eDemoState
		{
			Idle			= 0,
			Machine_Msg		= 1,
			Machine_ClickRandom = 2,
			Game_EnterMsg	= 3,
			Game_ClickBet	= 4,
			Game_ClickSpin	= 5,
			Game_Run		= 6,
			Game_InfoMsg	= 7,
			Game_ClickInfo	= 8,
			Game_ClickInfoClose = 9,
			Game_CompleteMsg = 10
		}
		/// <summary>
		/// The order is Idle, Machine_Msg, Machine_ClickRandom, Game_EnterMsg, Game_ClickBet,
		/// Game_ClickSpin, Game_Run, Game_InfoMsg, Game_ClickInfo, Game_ClickInfoClose,
		/// Game_CompleteMsg. The state is never reset after Game_CompleteMsg.
		/// </summary>
		public eDemoState m_DemoState = eDemoState.Idle;
		
		public GameObject m_goBlack;
		public GameObject m_goTipAni;
		public GameObject m_goNormalBtn;
		public GameObject m_goBtnBet;
		public GameObject m_goBtnStart;
		public GameObject m_goBtnInfo;
		public GameObject m_GameHelpBg;
		public GameObject m_GameRunBg;

		// Use this for initialization
		void Start () {
			m_goBlack.SetActive(false);
			m_goTipAni.SetActive(false);
			m_goNormalBtn.SetActive(false);
			m_goBtnBet.SetActive(false);
			m_goBtnStart.SetActive(false);
			m_goBtnInfo.SetActive(false);
			m_GameHelpBg.SetActive(false);
			m_GameRunBg.SetActive(false);
		}
		
		// Update is called once per frame
		void Update () {
			switch(m_DemoState)
			{
			case eDemoState.Idle:
				// Only Idle does work. Moving to Machine_Msg at once keeps the message from being
				// shown again on later frames.
				if(XMain.instance.isLoadingShowing() == false)
				{
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(103001), new UIMsgBox.OnClickEvent(this.clickMsgOK), null, MsgBoxType.MsgBoxType_Ok);
					m_DemoState = eDemoState.Machine_Msg;
				}
				break;
			case eDemoState.Machine_Msg:
				break;
			case eDemoState.Machine_ClickRandom:
				break;
			case eDemoState.Game_EnterMsg:
				break;
			case eDemoState.Game_ClickBet:
				break;
			case eDemoState.Game_ClickSpin:
				break;
			case eDemoState.Game_InfoMsg:
				break;
			case eDemoState.Game_ClickInfo:
				break;
			case eDemoState.Game_ClickInfoClose:
				break;
			case eDemoState.Game_CompleteMsg:
				break;
			}
		}

		public void clickMsgOK(GameObject go){
			// Returns without changing state if the main object is gone or the game is back at
			// login.
			if (XMain.isDestroy || XMain.instance == null) {
				return;
			}
			if (XMain.instance.isInLogin()) {
				return;
			}
			// Only the three message states that lead to a button step, plus the final message,
			// react. An OK in any other state does nothing.
			switch(m_DemoState){
			case eDemoState.Machine_Msg:
				if(m_goBlack != null){m_goBlack.SetActive(true);}
				if(m_goTipAni != null){m_goTipAni.SetActive(true);}
				if(m_goNormalBtn != null){m_goNormalBtn.SetActive(true);}
				// The tip animation is moved to a fixed local position for each step: (580,-322)
				// here, (450,-322) for bet, (-340,-322) for info.
				if(m_goTipAni != null){m_goTipAni.transform.localPosition = new Vector3(580,-322,0);}
				m_DemoState = eDemoState.Machine_ClickRandom;
				break;
			case eDemoState.Game_EnterMsg:
				if(m_goBlack != null){m_goBlack.SetActive(true);}
				if(m_goTipAni != null){m_goTipAni.SetActive(true);}
				if(m_goBtnBet != null){m_goBtnBet.SetActive(true);}
				if(m_goTipAni != null){m_goTipAni.transform.localPosition = new Vector3(450,-322,0);}
				m_DemoState = eDemoState.Game_ClickBet;
				break;
			case eDemoState.Game_InfoMsg:
				if(m_goBlack != null){m_goBlack.SetActive(true);}
				if(m_goTipAni != null){m_goTipAni.SetActive(true);}
				if(m_goBtnInfo != null){m_goBtnInfo.SetActive(true);}
				if(m_goTipAni != null){m_goTipAni.transform.localPosition = new Vector3(-340,-322,0);}
				m_DemoState = eDemoState.Game_ClickInfo;
				break;
			case eDemoState.Game_CompleteMsg:
				// The key comes from getRedCodeKey with an empty argument, and its value is set to
				// 0.
				PlayerPrefs.SetInt(RentetiaUtility.getRedCodeKey(""),0);
				if(m_MachineSelector != null){
					m_MachineSelector.exit();
                }
                MusicPlayer.Unmute();
				break;
			}
		}

		/// <summary>
		/// Not guarded by state. It always hides the selector, enters the game with fixed arguments
		/// and mutes music. clickEnter then advances only if the state is Machine_ClickRandom.
		/// </summary>
		public void clickRandom(){
			m_MachineSelector.gameObject.SetActive(false);
			m_goMain.SetActive(true);
			Game03Center.GetInstance.Initial();
			Game03Center.GetInstance.ReceiveFromServerEnterGame(1,3467498,1,2,18401,2980,Lobby.BasicInfo.Money);
			Game03Center.GetInstance.FocreArrangeFruitMachine(5,1,2,4,6,7,5,8,2);
			Game03Center.GetInstance.playBGSound();
            // Muting here is undone by MusicPlayer.Unmute in the final clickMsgOK step.
            MusicPlayer.Mute();
			clickEnter();
		}

		public void clickEnter(){
			if(m_DemoState == eDemoState.Machine_ClickRandom){
				m_goBlack.SetActive(false);
				m_goTipAni.SetActive(false);
				m_goNormalBtn.SetActive(false);
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(103002), new UIMsgBox.OnClickEvent(this.clickMsgOK), null, MsgBoxType.MsgBoxType_Ok);
				m_DemoState = eDemoState.Game_EnterMsg;
			}
		}
		
		public void clickBet(){
			if(m_DemoState == eDemoState.Game_ClickBet){
				// The tip moves from the bet button's position (450,-322) to (570,-322) as the
				// start button replaces the bet button.
				m_goTipAni.transform.localPosition = new Vector3(570,-322,0);
				m_goBtnBet.SetActive(false);
				m_goBtnStart.SetActive(true);
				m_DemoState = eDemoState.Game_ClickSpin;
			}
		}
		
		public void clickSpin(){
			if(m_DemoState == eDemoState.Game_ClickSpin){
				m_goBlack.SetActive(false);
				m_goTipAni.SetActive(false);
				m_goBtnStart.SetActive(false);
				m_GameRunBg.SetActive(true);
				m_DemoState = eDemoState.Game_Run;
			}
		}
		
		public void RunEnd(){
			// Expected to be called when the demo spin finishes. It does nothing unless clickSpin
			// has set Game_Run.
			if(m_DemoState == eDemoState.Game_Run){
				m_GameRunBg.SetActive(false);
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(103003), new UIMsgBox.OnClickEvent(this.clickMsgOK), null, MsgBoxType.MsgBoxType_Ok);
				m_DemoState = eDemoState.Game_InfoMsg;
			}
		}
		
		public void clickInfo(){
			if(m_DemoState == eDemoState.Game_ClickInfo){
				m_goBlack.SetActive(false);
				// Unlike the other steps, the tip stays visible here and moves to (457,175) while
				// the help background is open.
				m_goTipAni.SetActive(true);
				m_goBtnInfo.SetActive(false);
				m_GameHelpBg.SetActive(true);
				m_goTipAni.transform.localPosition = new Vector3(457,175,0);
				m_DemoState = eDemoState.Game_ClickInfoClose;
			}
		}
		
		public void clickInfoClose(){
			if(m_DemoState == eDemoState.Game_ClickInfoClose){
				m_goTipAni.SetActive(false);
				m_GameHelpBg.SetActive(false);
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(103004), new UIMsgBox.OnClickEvent(this.clickMsgOK), null, MsgBoxType.MsgBoxType_Ok);
				m_DemoState = eDemoState.Game_CompleteMsg;
			}
		}
	}
}

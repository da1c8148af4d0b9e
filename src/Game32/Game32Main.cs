namespace Game32
{
using UnityEngine;

// Game32's main page: the round's win, the reels' stop buttons and the collect of a win
public class Game32Main : MonoBehaviour
{
	public enum SlotState
	{
		uppic,
		downpic
	}

	public static Game32Main GetInstance { get; private set; }

	public Game32FrameMachine frameMachine;
	public RateEffect rateEffect;
	public UIButton[] btnStops = new UIButton[5];
	[HideInInspector]
	public int currentWin;
	[HideInInspector]
	public SlotState currentSlotState = SlotState.uppic;

	void Awake ()
	{
		GetInstance = this;
	}

	void OnDestroy ()
	{
		if (GetInstance == this) {
			GetInstance = null;
		}
	}

	public bool GetIsTurbo ()
	{
		return Game32Root.GetInstance.cGameControlMgr.IsTurbo ();
	}

	public void OnbtnAllStop ()
	{
		frameMachine.stopAll ();
		StartShowBtnStop (false);
	}

	public void OnbtnStop (int column)
	{
		frameMachine.stopLine (column);
	}

	public void SetStopActive (bool active, int column)
	{
		btnStops [column].isEnabled = active;
	}

	public void StartShowBtnStop (bool show)
	{
		for (int i = 0; i < btnStops.Length; i++) {
			btnStops [i].gameObject.SetActive (show);
		}
	}

	// all reels stopped: the win shows on the panel
	public void FinishedGame ()
	{
		Game32Root.GetInstance.isReceiveResult = false;
		Game32Root.GetInstance.cGameControlMgr.scoreValue = currentWin;
		if (currentWin > 0 && rateEffect != null) {
			rateEffect.Reset ();
			rateEffect.PlayStart ();
		}
	}

	// the win is collected (after the double-up page)
	public void OnGetMoney ()
	{
		Game32Root.GetInstance.cGameControlMgr.scoreValue = currentWin;
		Game32Root.GetInstance.cGameControlMgr.RunScore (false);
		currentWin = 0;
	}
}

}

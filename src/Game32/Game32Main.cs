namespace Game32
{
using Communication;
using Public;
using UnityEngine;

// Game32's main page (the GameInstance of its GameFramework on 5032): the round's win, the reels' stop buttons and the collect of a win
public class Game32Main : GameInstance
{
	public enum SlotState
	{
		uppic,
		downpic
	}

	public static Game32Main GetInstance { get; private set; }

	public Game32FrameMachine frameMachine;
	public RateEffect rateEffect;
	public Game32Page2 page2;
	public UIButton[] btnStops = new UIButton[5];
	[HideInInspector]
	public int currentWin;
	// the server's money after the round, the purse's once its win is collected
	private int currentMoney;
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

	// 0x0B: the seat is entered
	public override void gameInitialData (byte[] data)
	{
		Game32Root.GetInstance.cGameControlMgr.machineNo = ServiceHardSocket.bytetoInt (data [1], data [2]);
	}

	// 0x0C: the seat is left
	public override void backToSelector ()
	{
		MainFrame.GetInstance.StopSlotRollSound ();
		page2.SetLoopSound ();
	}

	// layouts as Game10's GameRoot: [20][money:4][win:4][15 icons 1-9]; the answer to [23]/[24]: [23|24][1 the coin's left face, 0 right]
	public override void NetworkHandle (ref byte[] data)
	{
		switch (data [0]) {
		case 20:
			currentMoney = ServiceHardSocket.bytesToInt32 (data, 1);
			currentWin = ServiceHardSocket.bytesToInt32 (data, 5);
			int[] icons = new int[frameMachine.singleFields.Length];
			for (int i = 0; i < icons.Length; i++) {
				icons [i] = data [i + 9];
			}
			frameMachine.SetResult (icons);
			break;
		case 23:
		case 24:
			page2.SetServerRateResul (data [1] == 1);
			break;
		}
	}

	// the play button: the bet goes out as Game10's GameRoot sends it and the reels roll
	public void OnbtnSpin ()
	{
		CGameControlMgr control = Game32Root.GetInstance.cGameControlMgr;
		if (currentWin > 0) {
			// the win not doubled up is collected: the purse is the server's money, as Game10's ScoreRunEnd sets it
			control.scoreValue = 0;
			currentWin = 0;
			Lobby.BasicInfo.Money = currentMoney;
		}
		if (Lobby.BasicInfo.Money < control.totalBetValue) {
			UIMsgBox.Show (Utility.RentetiaUtility.GetSystemMsg (32), null, null, MsgBoxType.MsgBoxType_Ok);
			return;
		}
		byte[] data = new byte[] { (byte)20, (byte)(control.totalBetValue / 100) };
		Lobby.ItemPanel.UseDockCard (ref data);
		GameNetworkMgr.Current.send (data);
		Lobby.BasicInfo.Money -= control.totalBetValue;
		control.setBtnPlayEnabled (false);
		control.setBtnBetEnabled (false);
		frameMachine.Reset ();
		frameMachine.start (0);
		StartShowBtnStop (true);
	}

	// the double-up button: the double-up page plays for the round's win
	public void OnbtnDouble ()
	{
		Game32Root.ChangePage ((int)GMDefine.NowSence.DoubleGame, true);
		page2.ReSet ();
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
			btnStops [i].isEnabled = show;
		}
	}

	// all reels stopped: the win shows on the panel
	public void FinishedGame ()
	{
		Game32Root.GetInstance.isReceiveResult = false;
		Game32Root.GetInstance.cGameControlMgr.scoreValue = currentWin;
		Game32Root.GetInstance.cGameControlMgr.setBtnPlayEnabled (true);
		Game32Root.GetInstance.cGameControlMgr.setBtnBetEnabled (true);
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

/*
 * Runs one seat of a twenty-one card game against a banker as a Unity component. Update is a
 * per-frame state machine that takes each round through betting, dealing, player choices, the
 * banker's draw, scoring and chip payout, then resets for the next round. Player actions from UI
 * buttons go to the game server as byte packets whose first byte is a command code. NetworkHandle
 * routes each reply by its first byte to a Recv method, which stores cards and balances and picks
 * the next scene; in test mode those same Recv methods are fed canned packets from
 * Game31TestModData instead. Hand state lives in shared arrays indexed by the 1-based
 * iNowPokerGroup minus one, with slot 4 of the five-slot arrays reserved for the banker. Animation
 * callbacks from the player and banker views move the flow forward between steps.
 */
using UnityEngine;
using System;
using Communication;
using System.Collections.Generic;
using Game31;
using Utility;
using Public;
using Common;
using Utility;

namespace Game31
{
	/// <summary>
	/// Three values steer the flow. m_GameScene picks the branch Update runs each frame, iGameFlag
	/// picks a sub-step inside that branch, and iGameStateFlag gates the dealing scenes.
	/// m_nTimeCount counts Update calls, so every delay here is a number of frames rather than a
	/// fixed time.
	/// </summary>
	public class Game31Center : GameInstance
	{
		//===============委託視窗==========================================
		private static Dictionary<string,int> lr;
		private static Dictionary<string,int> ls;
		//================================================================
		public bool m_bIsTestMode;  // 是否為測試模式
		//============UI參數==============================================
		//檢查按鈕
		public bool DebugMode;
		/// <summary>
		/// Comes from bytes 1 and 2 of the first server packet, or is fixed at 123 in test mode; it
		/// is always copied to m_GameControl.machineNo.
		/// </summary>
		private int m_nMachineNumber = 0;	//機台號碼
		/// <summary>
		/// Holds every stake placed this round: the normal bet, the pair bet, and any insurance,
		/// doubling or split stakes added as they happen. Each change is mirrored into
		/// m_GameControl.totalBetValue.
		/// </summary>
		private int m_nTotalBet = 0;   // 總共下注金額
		/// <summary>
		/// Normal stake of the opening hand, built from chip clicks in steps of 1000, 5000, 10000
		/// or 50000; it is sent to the server divided by 1000 in a single byte.
		/// </summary>
		private int m_nTotalNormalBet = 0;   // 一般押注
		/// <summary>
		/// Pair side-bet stake for the hand being bet right now. Stop and RecvToSeparateCard zero
		/// it when play moves to a split hand, so each split hand gets its own pair bet.
		/// </summary>
		public int m_nTotalPairBet = 0;    //    對子押注
		/// <summary>
		/// Running payout for the round. Every winning branch adds the full return including the
		/// stake, and the new value is pushed to m_GameControl.scoreValue so it can be shown.
		/// </summary>
		private int m_nTotalWin;   // 獲勝總金額
		/// <summary>
		/// Balance as last reported in a server reply; runScoreStop compares it with the lobby
		/// balance when the score count ends.
		/// </summary>
		private int m_nTotalMoney;  //玩家可存取金額
		//下注分數金額處理   
		private int m_nTempPairBet = 0;
		//===================================================================================
		public CGameControlMgr m_GameControl;
		//===================================================================================
		public enum GAME_SCENE
		{
			IDLE,         //閒置狀態
			BetState,      //監聽下注等待Start按鈕被按下
			CheckBet,      //分段處理Start按鈕被按下後的行為
			SendCard_State1,  //準備發牌前的事前處理
			SendCard_State2,   //發對應玩家目前局面的牌
			WaitAnimTime,	//用來判斷是否要出現先買保險或押對子的訊息
			WaitDelayTime,   //等待處理的原因而設下的延遲時間
			ReturnToIdle,   //處理一圈動畫結束後的處理
			AskInsurrance,  //詢問是否要買保險
			AskSameMoney,   //詢問同花平手時是否要發Bonus
			AskBetPair, //詢問要不要押注對子改為 BetPair
			AskNextstep,  //詢問下一個動作
			WaitSeperateOver, //等待分牌後的動畫出現完畢
			CheckGroupWinState,	//檢查分組後的輸贏狀態
			ShowChipsAnim,  //出現籌碼的動畫效果
			ReCoverCards, //回收卡片
			COMPLETE,  //Reset
		}
		/// <summary>
		/// Many branches set this to IDLE as their first step. That makes the branch run only once,
		/// and nothing more happens until a callback or server reply chooses a new scene.
		/// </summary>
		private GAME_SCENE m_GameScene;
		//===========檢查用參數==========================================
		//<伺服器狀態流程用>
		private int iGameStateFlag = 1;  //遊戲流程判斷用參數

		//<遊戲內部流程用>
		private int iGameFlag = 10;  //遊戲時程控制用參數

		//<控制發牌用>
		private int iPokerNowCardNum_Banker;   //莊家目前發牌張數
		//<流程計時用>
		private int m_nTimeCount = 0;  //計時用的參數
									   //<UI元件控制用>
		[SerializeField]
		public GameObject m_CursorObject;
		/// <summary>
		/// NGUI sprite on the cursor object; its spriteName (c_1k, c_5k, c_10k, c_50k) is how
		/// OnBetClick knows which chip value the next click on a bet zone adds.
		/// </summary>
		private UISprite m_CursorSprite;
		public Game31CoinAnim m_BetArea;
		private UIButton m_Btn1000;
		private UIButton m_Btn5000;
		private UIButton m_Btn10000;
		private UIButton m_Btn50000;
		public Game31PanelMove m_PanelMove;
		public GameObject MessageBox;
		private UISprite MessageLabel;
		public GameObject NextStepBtn;
		private UIButton btn_Capitulate;
		private UIButton btn_Double;
		private UIButton btn_GetOne;
		private UIButton btn_Stop;
		private UIButton btn_Separate;
		public GameObject Bet;
		private UIButton btn_ClearBet;
		private UIButton btn_StartGame;
		private UIButton btn_KeepBet;
		/// <summary>
		/// Banker view; it receives the banker's card animations and the total shown for the
		/// banker.
		/// </summary>
		public Game31BankerState BankerState_m;
		//<內部參數>
		private bool isPlaying;
		private bool isFirstIntoGame;  // 是否是第一次進遊戲
		/// <summary>
		/// Loop counters kept as fields and reused by many methods. A loop body that uses
		/// SetIndex_i must not call a method that runs its own SetIndex_i loop.
		/// </summary>
		private int SetIndex_i;
		private int SetIndex_j;
		/// <summary>
		/// Shared counter of per-hand animation callbacks. AllGroupCoverCards, ChipAnimOver and
		/// SeperateAnimOver each act when it reaches iSeparateSum and then set it back to 0.
		/// </summary>
		private int AnimOverCount;
		/// <summary>
		/// Point values of the two opening cards: ace 1, face cards capped at 10. They are used for
		/// the blackjack, double and split tests in FirstcheckCard.
		/// </summary>
		private int Player_Card01;
		private int Player_Card02;
		/// <summary>
		/// Point value of the banker card dealt most recently. After the opening deal it holds the
		/// upcard, which decides whether insurance or even money is offered.
		/// </summary>
		private int BankerGetOneCard;
		/// <summary>
		/// Set to false when play starts and back to true by Reset, Initial or a yes to the
		/// split-hand pair question; OnBetClick accepts pair chips only while it is true.
		/// </summary>
		private bool isPairBetting;  //判定是否可以下注對子
		private bool isNormalBetting;  //判定是否可以下注一般賠率
		public GameObject m_Jackpot;
		public UILabel StraightFlush;    //同花順Bonus金額
		public UILabel ThreeofSeven;     //777 Bonus金額
		public Game31RecordView RecordView;     // 五子紀錄
		/// <summary>
		/// True once the current hand holds an ace. Totals count an ace as 1, and Stop, Capitulate
		/// and RecvGetNewOneCard add 10 when this is set and the total is low enough.
		/// </summary>
		private bool HasAce_Player;
		private bool HasAce_Banker;
		/// <summary>
		/// Passed to WinShowBet; true only on the branches that pay a natural twenty-one at 2.5
		/// times the stake.
		/// </summary>
		private bool BJWin;
		private int Player_Card_ForS;
		/// <summary>
		/// Set when the player accepts the word_3 question. It caps a natural twenty-one's payout
		/// at 2 times the stake instead of 2.5 times, and Reset clears it.
		/// </summary>
		private bool bSameMoney;
		/// <summary>
		/// True while chip clicks are accepted; GetBetState exposes it to other components.
		/// </summary>
		private bool BetState;

		//=================================================================
		public int iNowPokerGroup;    // 目前手牌在哪組牌堆
		/// <summary>
		/// Number of cards of the current hand already dealt on screen. It is the 1-based card slot
		/// for the next deal animation, and it is set back to 1 when play moves to a split hand.
		/// </summary>
		private int iNowPokerSum;	// 目前手牌張數
		/// <summary>
		/// Number of hands in play, 1 to 4; it grows by one on each split reply.
		/// </summary>
		public int iSeparateSum;    // 總共有多少手牌數(用來控制顯示牌堆的參照)
		/// <summary>
		/// Bonus paid when a hand makes 21 with three 7s. A 46 packet sets it, and outside test
		/// mode Reset zeroes it, so a round pays only an amount set during that round.
		/// </summary>
		private int i777BonusMoney;   //是否中777大獎參數及金額
		/// <summary>
		/// Bonus paid for a three-card suited 6-7-8. Like the 777 bonus, it is set by a 46 packet
		/// and zeroed by Reset outside test mode.
		/// </summary>
		private int iStraightFlushBonusMoney;   //是否中同花大獎參數及金額
		/// <summary>
		/// Outcome of the hand being scored: 1 loss, 2 push, 3 win (following the inline notes in
		/// CheckWinOrLose), 4 straight-flush bonus, 5 triple-seven bonus. It picks the sounds and
		/// the extra wait in WaitDelayTime.
		/// </summary>
		private int iGameWinState;    //紀錄自己贏的方式用的
									  //=================================================================
		private bool bCapitulate;	// 是否有投降
		/// <summary>
		/// Bet amounts returned by the server in reply 31, already multiplied by 1000.
		/// RecvFirstGetCard trims the local bets to them.
		/// </summary>
		private int m_iServerBet_N;         //限制用參數
		private int m_iServerBet_P;			//限制用參數
		/// <summary>
		/// Point value of the card drawn most recently into the current hand, capped at 10.
		/// CheckAfterBetPairState compares it with the rest of the hand total.
		/// </summary>
		private int GetNewOne;
		/// <summary>
		/// Byte 1 of the stop reply, passed to RecordView.AddRecord once every hand's cards are
		/// covered.
		/// </summary>
		private int OneRecord;
		//遊戲條件判定
		private int[,] iPlayerPoker = new int[4, 8];					//玩家手牌
		/// <summary>
		/// Banker card codes. Slot 0 holds the upcard from reply 31, and RecvToStopCard fills the
		/// rest from index 1 on.
		/// </summary>
		private int[] iBankerPoker = new int[8];							//莊家手牌

		/// <summary>
		/// Cards held per hand. Slots 0 to 3 are player hands and slot 4 is the banker, so the
		/// dealing code compares the banker's dealt count with slot 4.
		/// </summary>
		private int[] iNowGetPokerSum = new int[5];						//目前玩家拿到手牌的數量(注意!!當牌堆分成兩堆的時候他會有兩個!)
		/// <summary>
		/// Point totals per hand, with the banker in slot 4. Aces are counted as 1 until a step
		/// adds 10 for a soft total.
		/// </summary>
		private int[] iNowGetPokerNumberSum = new int[5];					//目前玩家拿到牌的數字總和(注意!!當牌堆分成兩堆的時候他會有兩個索引)
		/// <summary>
		/// Maps hand position to the hand index used by the server. It starts as [1], and splits
		/// insert entries so that position i - 1 always names the server's hand for on-screen hand
		/// i.
		/// </summary>
		private List<int> iServerSeparateIndex = new List<int> { };		// 分牌時伺服器給予的分牌索引值(目前遊戲設定上下標)
		/// <summary>
		/// Stakes per hand: column 0 is the normal bet and column 1 the pair bet. Reset clears rows
		/// 1 to 3 only, so row 0 keeps the last opening bet for KeepBet.
		/// </summary>
		private int[,] iPokerGroupBet = new int[4, 2];					// 各組牌堆 的 押注金額紀錄(一般押注,對子押注)
		private int LimitBetMoney_N;
		private int LimitBetMoney_P;
		/// <summary>
		/// Bust flags per hand, with the banker in slot 4. CheckWinOrLose reads them before it
		/// compares totals.
		/// </summary>
		private bool[] bIsOver21 = new bool[5];						   // 是否超過21點了
		/// <summary>
		/// Set when insurance is bought for a hand; it also keeps the surrender button disabled
		/// afterwards.
		/// </summary>
		private bool[] bInsuranceBet = new bool[4];                    // 各組牌堆 是否有保險注
		/// <summary>
		/// Set when a hand doubles. CheckWinOrLose then pays twice the stake on a push and four
		/// times on a win.
		/// </summary>
		private bool[] bDoublePoker = new bool[4];                     // 各組牌堆 是否有加倍注
		private string m_TempSpriteName = string.Empty;

		/// <summary>
		/// Views for the up to four hands. Index 0 is always shown; the others are hidden by
		/// Initial and Reset and activated as splits create hands.
		/// </summary>
		public Game31PlayerState[] PlayerState = new Game31PlayerState[4];
		//======================================================================
		private string OverBet_str = "超過最高押注金額";
		/// <summary>
		/// Text for the screenshot share prompt, filled by FBShareInit. HowFBShare clears it after
		/// showing it once, so each share prompt appears at most once.
		/// </summary>
		private string fbShare = string.Empty;
		//=======================================================================

		private static Game31Center m_Instance = null;
		/// <summary>
		/// Lazy lookup: the first call searches the scene with FindObjectOfType and caches the
		/// result. If no instance exists yet, it returns null and searches again on the next call.
		/// </summary>
		public static Game31Center GetInstance
		{
			get
			{
				if (m_Instance == null)
				{
					Game31Center instance = FindObjectOfType(typeof(Game31Center)) as Game31Center;
					if (instance != null)
					{
						m_Instance = instance;
					}
				}
				return m_Instance;
			}
		}

		// Use this for initialization
		private void Awake()
		{
			// Buttons and labels are found by child object name with FindChild, so renaming a
			// child in the scene makes the lookup fail here.
			m_CursorSprite = m_CursorObject.GetComponent<UISprite>();
			m_Btn1000 = m_BetArea.transform.FindChild("btn1000").GetComponent<UIButton>();
			m_Btn5000 = m_BetArea.transform.FindChild("btn5000").GetComponent<UIButton>();
			m_Btn10000 = m_BetArea.transform.FindChild("btn10000").GetComponent<UIButton>();
			m_Btn50000 = m_BetArea.transform.FindChild("btn50000").GetComponent<UIButton>();
			btn_Capitulate = NextStepBtn.transform.FindChild("Capitulate").GetComponent<UIButton>();
			btn_Double = NextStepBtn.transform.FindChild("Double").GetComponent<UIButton>();
			btn_GetOne = NextStepBtn.transform.FindChild("GetOne").GetComponent<UIButton>();
			btn_Stop = NextStepBtn.transform.FindChild("Stop").GetComponent<UIButton>();
			btn_Separate = NextStepBtn.transform.FindChild("Separate").GetComponent<UIButton>();
			btn_ClearBet = Bet.transform.FindChild("ClearBet").GetComponent<UIButton>();
			btn_StartGame = Bet.transform.FindChild("StartGame").GetComponent<UIButton>();
			btn_KeepBet = Bet.transform.FindChild("KeepBet").GetComponent<UIButton>();
			MessageLabel = MessageBox.transform.FindChild("MessageLabel").GetComponent<UISprite>();



			// Initializes the banker view and all four hand views before any round setup. Initial,
			// called later from Start or gameInitialData, relies on these views being ready.
			BankerState_m.Initial();
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++)
			{
				PlayerState[SetIndex_i].Initial();
			}
			// runScoreStop is run when m_GameControl's score count finishes; that is how the
			// end-of-round card covering is triggered.
			m_GameControl.onRunScoreEnd.Add(new EventDelegate(runScoreStop));
			m_GameControl.m_AutoBet.gameObject.SetActive(false);
		}

		void Start()
		{
			// Start only does full setup in test mode. Outside it, gameInitialData calls Initial
			// when the server's first packet arrives.
			OverBet_str = RentetiaUtility.GetSystemMsg(131002);
			if (m_bIsTestMode)
			{
				// Turns vSync off and pins the frame rate at 33. The frame-counted delays in
				// Update then run at a steady pace during tests.
				QualitySettings.vSyncCount = 0;
				Application.targetFrameRate = 33;

				Initial();
				m_nMachineNumber = 123;
				m_GameControl.machineNo = m_nMachineNumber;

				// Fixed test balance and bonus amounts, so that bonus payouts can be seen without
				// a server.
				m_nTotalMoney = 1000000;
				i777BonusMoney = 551528;
				iStraightFlushBonusMoney = 1123730;

				Game31SoundMgr.m_Instance.PlayMusic(0, 0);
				byte[] rec_buf;
				rec_buf = Game31TestModData.m_Instance.GetRecord();
				// Loads the record view from canned data through the same parser that live packet
				// 11 uses.
				RecvToRefreshRecord(ref rec_buf);
			}
		}

		/// <summary>
		/// Picks a game name from the comma-separated system message by kind - 4, so kind 4 picks
		/// the first name and kind 5 the second. A kind below 4 throws. The screenshot is taken 1.5
		/// seconds later through Invoke.
		/// </summary>
		public void FBShareInit(int kind)
		{
			string[] gameName = RentetiaUtility.GetSystemMsg(25631).Split(',');
			fbShare = string.Format(RentetiaUtility.GetSystemMsg(25356), gameName[kind - 4]);
			Invoke("GetPicture", 1.5f);
		}

		void GetPicture()
		{
			// Saves a screenshot to the document path for share file 31; HowFBShare later offers
			// to share it.
			string path = RentetiaUtility.GetDocFileName(RentetiaUtility.GetFBShareFileName(31));
			Application.CaptureScreenshot(path);
		}

		/// <summary>
		/// Runs only when FBShareInit has filled fbShare. It shows the OK/Cancel share prompt and
		/// clears the text, so the same prompt is not shown twice.
		/// </summary>
		void HowFBShare()
		{
			if (!string.IsNullOrEmpty(fbShare))
			{
				UIMsgBox.ChangeOKText("Share", false);
				UIMsgBox.Show(fbShare, XMain.instance.OnClickFBShare,
						UIMsgBox.ResetOKText, MsgBoxType.MsgBoxType_OkCancel);
				fbShare = string.Empty;
			}
		}

		////===================================================================================//
		public void Initial()
		{
			// Full reset for a fresh session. Unlike Reset, it clears every row of iPokerGroupBet,
			// resets chips, disables KeepBet and marks the next round as the first, and it also
			// ends in BetState.
			m_nTotalBet = 0;
			m_nTotalWin = 0;
			m_nTotalNormalBet = 0;
			m_nTotalPairBet = 0;
			iNowPokerGroup = 1;
			iNowPokerSum = 0;
			iSeparateSum = 1;
			iGameWinState = 0;
			iPokerNowCardNum_Banker = 0;
			m_nTimeCount = 0;
			iGameStateFlag = 1;
			iGameFlag = 10;
			// The panel movement modes (here 3) are passed through to Game31PanelMove and are not
			// read anywhere else in this class.
			m_PanelMove.SetStartMove(3);
			BankerState_m.Reset();


			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++)
			{
				PlayerState[SetIndex_i].setBetAllCount_Normal(0);
				PlayerState[SetIndex_i].setBetAllCount_Pair(0);
				PlayerState[SetIndex_i].Reset();
				PlayerState[SetIndex_i].ResetChips();
				// Only the first hand view stays visible with active bet zones; views 1 to 3 are
				// hidden until a split shows them.
				if (SetIndex_i == 0)
				{
					PlayerState[SetIndex_i].setBetAllCount_Insurrance(0);
					PlayerState[SetIndex_i].SetBtnBetZoneActive_Normal(true);
					PlayerState[SetIndex_i].SetBtnBetZoneActive_Pair(true);
					PlayerState[SetIndex_i].SetCardZonePosition(1, 1, iNowPokerGroup, false);
					PlayerState[SetIndex_i].SetBtnBetZoneEffectActive_Normal(true);
					PlayerState[SetIndex_i].SetBtnBetZoneEffectActive_Pair(true);
				}
				else
				{
					PlayerState[SetIndex_i].SetBtnBetZoneActive_Normal(false);
					PlayerState[SetIndex_i].SetBtnBetZoneActive_Pair(false);
					PlayerState[SetIndex_i].gameObject.SetActive(false);
				}
			}
			m_GameControl.totalBetValue = 0;
			m_GameControl.scoreValue = 0;
			// While isFirstIntoGame is true, KeepBet stays disabled, because there is no earlier
			// bet to repeat.
			isFirstIntoGame = true;
			isPlaying = false;
			BetState = true;
			isNormalBetting = true;
			isPairBetting = true;
			m_BetArea.ShowBetArea("c_1k");
			m_Btn1000.enabled = true;
			m_Btn5000.enabled = true;
			m_Btn10000.enabled = true;
			m_Btn50000.enabled = true;
			HasAce_Player = false;
			HasAce_Banker = false;
			bCapitulate = false;
			m_CursorSprite.gameObject.SetActive(false);
			m_CursorSprite.spriteName = "c_1k";
			// m_TempSpriteName remembers the chosen chip, so Reset and COMPLETE can restore the
			// cursor after a round.
			m_TempSpriteName = m_CursorSprite.spriteName;
			MessageBox.SetActive(false);
			NextStepBtn.SetActive(false);
			btn_Capitulate.isEnabled = false;
			btn_GetOne.isEnabled = false;
			btn_Stop.isEnabled = false;
			btn_Separate.isEnabled = false;
			btn_Double.isEnabled = false;
			btn_KeepBet.isEnabled = false;
			btn_ClearBet.isEnabled = false;
			btn_StartGame.isEnabled = false;

			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++)
			{
				for (SetIndex_j = 0; SetIndex_j < 8; SetIndex_j++)
				{
					iPlayerPoker[SetIndex_i, SetIndex_j] = 0;
				}
			}

			for (SetIndex_i = 0; SetIndex_i < 8; SetIndex_i++)
			{
				iBankerPoker[SetIndex_i] = 0;
			}

			for (SetIndex_i = 0; SetIndex_i < 5; SetIndex_i++)
			{
				iNowGetPokerSum[SetIndex_i] = 0;

			}
			for (SetIndex_i = 0; SetIndex_i < 5; SetIndex_i++)
			{
				iNowGetPokerNumberSum[SetIndex_i] = 0;
			}
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++)
			{
				for (SetIndex_j = 0; SetIndex_j < 2; SetIndex_j++)
				{
					iPokerGroupBet[SetIndex_i, SetIndex_j] = 0;
				}
			}
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++)
			{
				bInsuranceBet[SetIndex_i] = false;
				bDoublePoker[SetIndex_i] = false;
			}
			for (SetIndex_i = 0; SetIndex_i < 5; SetIndex_i++)
			{
				bIsOver21[SetIndex_i] = false;
			}
			// The round starts in BetState, where Update does nothing and chip clicks in
			// OnBetClick drive the flow.
			m_GameScene = GAME_SCENE.BetState;
		}

		////===================================================================================//

		void Update()
		{
			// Runs once per frame. Branches that wait on an animation or a server reply switch to
			// IDLE, so later frames do nothing until a callback or Recv method sets a new scene.
			switch (m_GameScene)
			{
				case GAME_SCENE.IDLE:
					break;

				case GAME_SCENE.BetState:
					if (iGameStateFlag == 1)
					{
					}
					break;

				case GAME_SCENE.CheckBet:
					// StartGame, SureNoBetPair and KeepBetAnimOver enter here with iGameStateFlag
					// 6. The request waits until the panel movement has finished.
					if (iGameStateFlag == 6)
					{
						if (m_PanelMove.IsAnimOver())
						{
							m_GameScene = GAME_SCENE.IDLE;
							// With a single hand this is the opening request; with split hands it
							// asks for the current hand's second card along with its pair bet.
							if (iSeparateSum == 1) // 沒有分牌 直接開始賽局
							{
								iGameStateFlag = 7;
								// Records server hand index 1 for position 1. Later stop, hit,
								// double, surrender and insurance packets name the hand through
								// this list.
								iServerSeparateIndex.Add(1);
								if (!m_bIsTestMode)
								{
									byte[] sbuf = null;
									// Packet 20 carries both bets in thousands, one byte each. For
									// example, a normal bet of 5000 and a pair bet of 1000 send
									// {20, 5, 1}. Reply 31 goes to RecvFirstGetCard.
									sbuf =
									new byte[]{ 20,
										(byte)(m_nTotalNormalBet/1000), (byte)(m_nTotalPairBet/1000) }; //請求取得牌組
									GameNetworkMgr.Current.send(sbuf);
								}
								else
								{
									byte[] rec_buf;
									rec_buf = Game31TestModData.m_Instance.GetFirstStartGame();
									RecvFirstGetCard(ref rec_buf);

								}
							}
							else if (iSeparateSum > 1) // 有分牌
							{
								iGameStateFlag = 7;
								if (!m_bIsTestMode)
								{
									byte[] sbuf = null;
									// Packet 26 carries the current hand's server index and its
									// pair bet in thousands. Reply 35 deals that hand's second
									// card through RecvToPairForGetNewCard.
									sbuf =
									new byte[]{ 26,
										(byte)iServerSeparateIndex[(iNowPokerGroup-1)],
										(byte)(m_nTotalPairBet/1000)
									}; //請求分牌中的對子加押

									GameNetworkMgr.Current.send(sbuf);

								}
								else
								{
									byte[] rec_buf;
									rec_buf = Game31TestModData.m_Instance.ToPairForGetNewCardGame();
									RecvToPairForGetNewCard(ref rec_buf);
								}
							}
						}
					}
					break;

				case GAME_SCENE.SendCard_State1:
					// Once the panel stops moving, iGameFlag is turned into a dealing sub-state: 1
					// opening player card, 2 banker card, 3 hit, 4 double, 5 split hand's second
					// card, mapped to iGameStateFlag 10 to 14.
					if (iGameStateFlag == 9)
					{
						if (m_PanelMove.IsAnimOver())
						{
							if (iGameFlag == 1)
							{
								iGameStateFlag = 10;
								PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal(true, 1);
							}
							else if (iGameFlag == 2)
							{
								iGameStateFlag = 11;
							}
							else if (iGameFlag == 3)
							{
								iGameStateFlag = 12;
								PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal(true, 1);
							}
							else if (iGameFlag == 4)
							{
								iGameStateFlag = 13;
								PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal(true, 1);
							}
							else if (iGameFlag == 5)
							{
								iGameStateFlag = 14;
								PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal(true, 1);
							}
							// Every mapped case moves on to SendCard_State2. If iGameFlag is
							// outside 1 to 5, iGameStateFlag stays 9 and SendCard_State2 does
							// nothing.
							m_GameScene = GAME_SCENE.SendCard_State2;
						}
					}
					break;

				case GAME_SCENE.SendCard_State2:
					// The opening deal runs player card, banker upcard, player card. iNowPokerSum
					// is bumped first, so it names the slot being dealt: 1 for the first card and
					// 2 for the second.
					if (iGameStateFlag == 10)
					{
						m_GameScene = GAME_SCENE.IDLE;
						iNowPokerSum++;
						if (iGameFlag == 1)
						{
							if (iNowPokerSum == 1)
							{
								if (Player_Card01 == 1)
								{
									HasAce_Player = true;
								}
								// The first card sets the total (it does not add to it), which
								// discards any value left over from an earlier hand.
								iNowGetPokerNumberSum[iNowPokerGroup - 1] = Player_Card01;
								PlayerState[0].SetSendCardAnim(iNowPokerSum, iPlayerPoker[iNowPokerGroup - 1, iNowPokerSum - 1], iNowGetPokerNumberSum[(iNowPokerGroup - 1)],
									HasAce_Player, false, false, iSeparateSum, iNowPokerGroup);
								Game31SoundMgr.m_Instance.PlaySound(4);
							}
							else if (iNowPokerSum == 2)
							{
								if (Player_Card02 == 1 && HasAce_Player == false)
								{
									HasAce_Player = true;
								}
								iNowGetPokerNumberSum[iNowPokerGroup - 1] += Player_Card02;
								// The second deal passes true where the first passed false; the
								// view uses this flag, which the view code decides how to treat.
								PlayerState[0].SetSendCardAnim(iNowPokerSum, iPlayerPoker[iNowPokerGroup - 1, iNowPokerSum - 1], iNowGetPokerNumberSum[(iNowPokerGroup - 1)],
									HasAce_Player, true, false, iSeparateSum, iNowPokerGroup);
								Game31SoundMgr.m_Instance.PlaySound(4);
							}
						}
					}
					else if (iGameStateFlag == 11)
					{
						if (iGameFlag == 2)
						{
							m_GameScene = GAME_SCENE.IDLE;

							iPokerNowCardNum_Banker++;
							// Turns the code into points: code 45 gives (44) / 4 + 1 = 12, which
							// is capped to 10, and codes 1 to 4 give 1 for an ace.
							BankerGetOneCard = (iBankerPoker[iPokerNowCardNum_Banker - 1] - 1) / 4 + 1;
							if (BankerGetOneCard > 10)
								BankerGetOneCard = 10;

							if (BankerGetOneCard == 1)
							{
								HasAce_Banker = true;
							}
							// The banker total counts aces as 1 here. ReturnToIdle adds 10 once
							// the banker's drawing is done.
							iNowGetPokerNumberSum[4] += BankerGetOneCard;
							BankerState_m.SetSendCardAnim(iPokerNowCardNum_Banker, iBankerPoker[iPokerNowCardNum_Banker - 1], iNowGetPokerNumberSum[4],
								HasAce_Banker, true);
							Game31SoundMgr.m_Instance.PlaySound(3);
						}
					}
					else if (iGameStateFlag == 12)
					{
						if (iGameFlag == 3)
						{
							m_GameScene = GAME_SCENE.IDLE;
							iNowPokerSum++;

							// For hit, double and split-hand deals, the card and the new total
							// were already stored by the Recv method, so this step only animates
							// slot iNowPokerSum.
							PlayerState[iNowPokerGroup - 1].SetSendCardAnim(iNowPokerSum, iPlayerPoker[iNowPokerGroup - 1, iNowPokerSum - 1], iNowGetPokerNumberSum[(iNowPokerGroup - 1)],
										HasAce_Player, true, false, iSeparateSum, iNowPokerGroup);
							Game31SoundMgr.m_Instance.PlaySound(4);
						}

					}
					else if (iGameStateFlag == 13)
					{
						if (iGameFlag == 4)
						{
							m_GameScene = GAME_SCENE.IDLE;
							iNowPokerSum++;

							PlayerState[iNowPokerGroup - 1].SetSendCardAnim(iNowPokerSum, iPlayerPoker[iNowPokerGroup - 1, iNowPokerSum - 1], iNowGetPokerNumberSum[(iNowPokerGroup - 1)],
										HasAce_Player, true, true, iSeparateSum, iNowPokerGroup);
							Game31SoundMgr.m_Instance.PlaySound(4);

						}
					}
					else if (iGameStateFlag == 14)
					{
						if (iGameFlag == 5)
						{
							m_GameScene = GAME_SCENE.IDLE;
							iNowPokerSum++;

							PlayerState[iNowPokerGroup - 1].SetSendCardAnim(iNowPokerSum, iPlayerPoker[iNowPokerGroup - 1, iNowPokerSum - 1], iNowGetPokerNumberSum[(iNowPokerGroup - 1)],
										HasAce_Player, true, false, iSeparateSum, iNowPokerGroup);
							Game31SoundMgr.m_Instance.PlaySound(4);

						}
					}
					break;

				case GAME_SCENE.WaitAnimTime:
					// CardAnimOver_ALL enters this scene when a deal animation ends. Every branch
					// waits 20 frames before going on.
					m_nTimeCount++;
					if (iGameFlag == 1)
					{
						if (m_nTimeCount >= 20)
						{
							m_nTimeCount = 0;
							// After the player's first card the banker's upcard is dealt next;
							// after the second card the opening deal is done and ReturnToIdle
							// checks it.
							if (iNowPokerSum == 1)
							{
								m_GameScene = GAME_SCENE.SendCard_State1;
								iGameFlag = 2;
								iGameStateFlag = 9;
							}
							if (iNowPokerSum == 2)
							{
								////強迫進入1.5秒延遲判定是否還有其他狀態等待處理
								PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal(false, 3);
								m_GameScene = GAME_SCENE.ReturnToIdle;
							}
						}
					}
					else if (iGameFlag == 2)
					{
						if (m_nTimeCount >= 20)
						{
							m_nTimeCount = 0;
							// A banker count of 1 means only the upcard is out, so the deal goes
							// back to the player's second card. A higher count keeps dealing
							// banker cards until it equals the total from RecvToStopCard.
							if (iPokerNowCardNum_Banker == 1)
							{
								iGameFlag = 1;
								iGameStateFlag = 9;
								m_GameScene = GAME_SCENE.SendCard_State1;
							}
							else if (iPokerNowCardNum_Banker > 1 && iPokerNowCardNum_Banker < iNowGetPokerSum[4])
							{
								iGameFlag = 2;
								iGameStateFlag = 9;
								m_GameScene = GAME_SCENE.SendCard_State1;
							}
							else if (iPokerNowCardNum_Banker == iNowGetPokerSum[4])
							{
								////強迫進入1.5秒延遲判定是否還有其他狀態等待處理
								m_GameScene = GAME_SCENE.ReturnToIdle;
							}
						}
					}
					else if (iGameFlag == 3 || (iGameFlag == 4) || (iGameFlag == 5))
					{
						if (m_nTimeCount >= 20)
						{
							m_nTimeCount = 0;
							// After a hit, double or split-hand card, ReturnToIdle sends play to
							// AskNextstep with the same iGameFlag.
							PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal(false, 3);
							m_GameScene = GAME_SCENE.ReturnToIdle;
							////強迫進入1.5秒延遲判定是否還有其他狀態等待處理
						}
					}
					break;

				case GAME_SCENE.WaitDelayTime:
					// Sub-steps are chained by iGameFlag. Each waits a number of frames, then sets
					// the next value and resets m_nTimeCount, so a chain such as 34, 341, 342
					// plays sound, payout and follow-up in order.
					m_nTimeCount++;
					// Value 32 comes from RecvToSeparateCard. It runs on the first frame and
					// rearranges the hands, then waits in IDLE for SeperateAnimOver.
					if (iGameFlag == 32)
					{
						iGameFlag = 0;
						m_nTimeCount = 0;
						m_GameScene = GAME_SCENE.IDLE;
						// Splitting the only hand: a hand [a, b] becomes hand 1 = [b] and hand 2 =
						// [a]. The new hand takes a copy of the current normal stake.
						if (iSeparateSum == 2 && iNowPokerGroup == 1)
						{
							iServerSeparateIndex.Add(2);
							iPokerGroupBet[iNowPokerGroup, 0] = iPokerGroupBet[(iNowPokerGroup - 1), 0];

							//===============================================================
							iPlayerPoker[iNowPokerGroup, 0] = iPlayerPoker[iNowPokerGroup - 1, 0];
							iPlayerPoker[iNowPokerGroup - 1, 0] = iPlayerPoker[iNowPokerGroup - 1, 1];
							//由第二張移動到第一張後面那張就歸0
							iPlayerPoker[iNowPokerGroup - 1, 1] = 0;
							//===============================================================
							iNowGetPokerSum[iNowPokerGroup] = 1;
							iNowGetPokerSum[iNowPokerGroup - 1] = 1;
							PlayerState[0].SetSeperateAnim();
						}
						else if (iSeparateSum == 3 && iNowPokerGroup == 1)
						{
							// Inserting keeps the position-to-server mapping aligned when the new
							// hand goes between existing ones; for example [1, 2] becomes [1, 3,
							// 2].
							iServerSeparateIndex.Insert(1, 3);
							iPokerGroupBet[(iNowPokerGroup + 1), 0] = iPokerGroupBet[iNowPokerGroup, 0];

							//===============================================================
							iPlayerPoker[iNowPokerGroup + 1, 0] = iPlayerPoker[iNowPokerGroup, 0];
							// Hands after the current one shift one position right before the
							// split card moves in, so their cards stay with their server indexes.
							iPlayerPoker[iNowPokerGroup, 0] = iPlayerPoker[iNowPokerGroup - 1, 0];
							iPlayerPoker[iNowPokerGroup - 1, 0] = iPlayerPoker[iNowPokerGroup - 1, 1];
							//由第二張移動到第一張後面那張就歸0
							iPlayerPoker[iNowPokerGroup - 1, 1] = 0;
							//===============================================================
							iNowGetPokerSum[iNowPokerGroup + 1] = 1;
							iNowGetPokerSum[iNowPokerGroup] = 1;
							iNowGetPokerSum[iNowPokerGroup - 1] = 1;
							PlayerState[0].SetSeperateAnim();
						}
						else if (iSeparateSum == 3 && iNowPokerGroup == 2)
						{
							iServerSeparateIndex.Add(3);
							iPokerGroupBet[iNowPokerGroup, 0] = iPokerGroupBet[(iNowPokerGroup - 1), 0];

							//===============================================================
							iPlayerPoker[iNowPokerGroup, 0] = iPlayerPoker[iNowPokerGroup - 1, 0];
							iPlayerPoker[iNowPokerGroup - 1, 0] = iPlayerPoker[iNowPokerGroup - 1, 1];
							//由第二張移動到第一張後面那張就歸0
							iPlayerPoker[iNowPokerGroup - 1, 1] = 0;
							//===============================================================
							iNowGetPokerSum[iNowPokerGroup] = 1;
							iNowGetPokerSum[iNowPokerGroup - 1] = 1;
							PlayerState[1].SetSeperateAnim();
						}
						else if (iSeparateSum == 4 && iNowPokerGroup == 1)
						{
							// Splitting hand 1 while hands 2 and 3 exist: their cards and stakes
							// shift to positions 3 and 4 first, and the new hand takes position 2.
							iServerSeparateIndex.Insert(1, 4);
							iPokerGroupBet[(iNowPokerGroup + 2), 0] = iPokerGroupBet[(iNowPokerGroup + 1), 0];

							//===============================================================
							iPlayerPoker[iNowPokerGroup + 2, 0] = iPlayerPoker[iNowPokerGroup + 1, 0];
							iPlayerPoker[iNowPokerGroup + 1, 0] = iPlayerPoker[iNowPokerGroup, 0];
							iPlayerPoker[iNowPokerGroup, 0] = iPlayerPoker[iNowPokerGroup - 1, 0];
							iPlayerPoker[iNowPokerGroup - 1, 0] = iPlayerPoker[iNowPokerGroup - 1, 1];
							//由第二張移動到第一張後面那張就歸0
							iPlayerPoker[iNowPokerGroup - 1, 1] = 0;
							//===============================================================

							iNowGetPokerSum[iNowPokerGroup + 2] = 1;
							iNowGetPokerSum[iNowPokerGroup + 1] = 1;
							iNowGetPokerSum[iNowPokerGroup] = 1;
							iNowGetPokerSum[iNowPokerGroup - 1] = 1;
							PlayerState[0].SetSeperateAnim();
						}
						else if (iSeparateSum == 4 && iNowPokerGroup == 2)
						{
							iServerSeparateIndex.Insert(2, 4);
							iPokerGroupBet[(iNowPokerGroup + 1), 0] = iPokerGroupBet[(iNowPokerGroup), 0];

							//===============================================================
							iPlayerPoker[iNowPokerGroup + 1, 0] = iPlayerPoker[iNowPokerGroup, 0];
							iPlayerPoker[iNowPokerGroup, 0] = iPlayerPoker[iNowPokerGroup - 1, 0];
							iPlayerPoker[iNowPokerGroup - 1, 0] = iPlayerPoker[iNowPokerGroup - 1, 1];
							//由第二張移動到第一張後面那張就歸0
							iPlayerPoker[iNowPokerGroup - 1, 1] = 0;
							//===============================================================

							iNowGetPokerSum[iNowPokerGroup + 1] = 1;
							iNowGetPokerSum[iNowPokerGroup] = 1;
							iNowGetPokerSum[iNowPokerGroup - 1] = 1;
							PlayerState[1].SetSeperateAnim();
						}
						else if (iSeparateSum == 4 && iNowPokerGroup == 3)
						{
							// Splitting the last of three hands only appends, because no later
							// hands need to shift.
							iServerSeparateIndex.Add(4);
							iPokerGroupBet[iNowPokerGroup, 0] = iPokerGroupBet[(iNowPokerGroup - 1), 0];

							//==============================================================
							iPlayerPoker[iNowPokerGroup, 0] = iPlayerPoker[iNowPokerGroup - 1, 0];
							iPlayerPoker[iNowPokerGroup - 1, 0] = iPlayerPoker[iNowPokerGroup - 1, 1];
							//由第二張移動到第一張後面那張就歸0
							iPlayerPoker[iNowPokerGroup - 1, 1] = 0;
							//===============================================================

							iNowGetPokerSum[iNowPokerGroup] = 1;
							iNowGetPokerSum[iNowPokerGroup - 1] = 1;
							PlayerState[2].SetSeperateAnim();
						}
					}
					else if (iGameFlag == 34)
					{
						// Opening pair win: sound after 2 frames, payout after 14 more, then the
						// normal opening checks after 28 more.
						if (m_nTimeCount >= 2)
						{
							iGameFlag = 341;
							m_nTimeCount = 0;
							Game31SoundMgr.m_Instance.PlaySound(48);
						}
					}
					else if (iGameFlag == 341)
					{
						if (m_nTimeCount >= 14)
						{
							iGameFlag = 342;
							m_nTimeCount = 0;
							// The pair bet pays 12 times the stake, so a pair bet of 1000 adds
							// 12000 to the round's winnings.
							m_nTotalWin += iPokerGroupBet[iNowPokerGroup - 1, 1] * 12;
							PlayerState[0].WinShowBet_Pair();
							m_GameControl.scoreValue = m_nTotalWin;
						}
					}
					else if (iGameFlag == 342)
					{
						if (m_nTimeCount >= 28)
						{
							iGameFlag = 1;
							m_nTimeCount = 0;
							m_GameScene = GAME_SCENE.IDLE;
							CheckFirstGetTwoCardsState();
						}
					}
					else if (iGameFlag == 35)
					{
						if (m_nTimeCount >= 2)
						{
							iGameFlag = 351;
							m_nTimeCount = 0;
							// 中獎音樂
							Game31SoundMgr.m_Instance.PlaySound(48);
						}
					}
					else if (iGameFlag == 351)
					{
						if (m_nTimeCount >= 14)
						{
							iGameFlag = 352;
							m_nTimeCount = 0;
							// Same payout for a split hand's pair bet, read from m_nTotalPairBet
							// because that hand's bet is still held there.
							m_nTotalWin += (m_nTotalPairBet) * 12;
							PlayerState[iNowPokerGroup - 1].WinShowBet_Pair();
							m_GameControl.scoreValue = m_nTotalWin;
						}
					}
					else if (iGameFlag == 352)
					{
						if (m_nTimeCount >= 14)
						{
							iGameFlag = 5;
							m_nTimeCount = 0;
							m_GameScene = GAME_SCENE.IDLE;
							// Hands control back to the split-hand checks with iGameFlag 5 already
							// set.
							CheckAfterBetPairState();
						}
					}
					else if (iGameFlag == 36)
					{
						if (m_nTimeCount >= 2)
						{
							iGameFlag = 361;
							m_nTimeCount = 0;
							// 音樂
							Game31SoundMgr.m_Instance.PlaySound(47);
						}
					}
					else if (iGameFlag == 361)
					{
						// After 30 frames the banker total is announced. For 2 to 20 the sound id
						// is points + 24, so 17 plays sound 41.
						if (m_nTimeCount >= 30)
						{
							switch (iNowGetPokerNumberSum[4])
							{
								case 2:
									// 2分
									Game31SoundMgr.m_Instance.PlaySound(26);
									break;
								case 3:
									// 3分
									Game31SoundMgr.m_Instance.PlaySound(27);
									break;
								case 4:
									// 4分
									Game31SoundMgr.m_Instance.PlaySound(28);
									break;
								case 5:
									// 5分
									Game31SoundMgr.m_Instance.PlaySound(29);
									break;
								case 6:
									// 6分
									Game31SoundMgr.m_Instance.PlaySound(30);
									break;
								case 7:
									// 7分
									Game31SoundMgr.m_Instance.PlaySound(31);
									break;
								case 8:
									// 8分
									Game31SoundMgr.m_Instance.PlaySound(32);
									break;
								case 9:
									// 9分
									Game31SoundMgr.m_Instance.PlaySound(33);
									break;
								case 10:
									// 10分
									Game31SoundMgr.m_Instance.PlaySound(34);
									break;
								case 11:
									// 11分
									Game31SoundMgr.m_Instance.PlaySound(35);
									break;
								case 12:
									// 12分
									Game31SoundMgr.m_Instance.PlaySound(36);
									break;
								case 13:
									// 13分
									Game31SoundMgr.m_Instance.PlaySound(37);
									break;
								case 14:
									// 14分
									Game31SoundMgr.m_Instance.PlaySound(38);
									break;
								case 15:
									// 15分
									Game31SoundMgr.m_Instance.PlaySound(39);
									break;
								case 16:
									// 16分
									Game31SoundMgr.m_Instance.PlaySound(40);
									break;
								case 17:
									// 17分
									Game31SoundMgr.m_Instance.PlaySound(41);
									break;
								case 18:
									// 18分
									Game31SoundMgr.m_Instance.PlaySound(42);
									break;
								case 19:
									// 19分
									Game31SoundMgr.m_Instance.PlaySound(43);
									break;
								case 20:
									// 20分
									Game31SoundMgr.m_Instance.PlaySound(44);
									break;
								case 21:
									// A two-card 21 gets its own sound (24); 21 made with more
									// cards plays 45.
									if (iNowGetPokerSum[4] == 2)
									{
										Game31SoundMgr.m_Instance.PlaySound(24);
									}
									else
									{
										// 21分
										Game31SoundMgr.m_Instance.PlaySound(45);
									}
									break;
								// Every other value, including every bust total, plays the bust
								// sound.
								default:
									Game31SoundMgr.m_Instance.PlaySound(25);//爆
									break;
							}
							iGameFlag = 362;
							m_nTimeCount = 0;
						}
					}
					else if (iGameFlag == 362)
					{
						if (m_nTimeCount >= 6)
						{
							iGameFlag = 37;
							m_nTimeCount = 0;
						}
					}
					else if (iGameFlag == 37)
					{
						// After the banker's announcement, CheckGroupWinState starts the 371 step,
						// which scores the hand at iNowPokerGroup.
						if (m_nTimeCount >= 14)
						{
							iGameFlag = 0;
							m_nTimeCount = 0;
							m_GameScene = GAME_SCENE.CheckGroupWinState;
						}
					}
					else if (iGameFlag == 371)
					{
						// Hides the hand's normal bet amount, highlights its bet zone and, 15
						// frames later, moves to the hand's announcement.
						if (m_nTimeCount >= 15)
						{
							iGameFlag = 38;
							m_nTimeCount = 0;
							PlayerState[iNowPokerGroup - 1].ActiveBetMoney_Normal(false);
							PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal(true, 1);
							iGameStateFlag = 17;
						}
					}
					else if (iGameFlag == 38)
					{
						if (m_nTimeCount >= 5)
						{// 音樂
							Game31SoundMgr.m_Instance.PlaySound(46);
							// A surrendered hand skips its points sound and takes the refund path
							// at 40.
							if (bCapitulate == false)
							{
								iGameFlag = 39;
							}
							else
							{
								iGameFlag = 40;
							}
							m_nTimeCount = 0;
						}
					}
					else if (iGameFlag == 39)
					{
						if (m_nTimeCount >= 30)
						{
							iGameFlag = 392;
							m_nTimeCount = 0;
							// The same points-to-sound mapping as for the banker, applied to the
							// hand being scored.
							switch (iNowGetPokerNumberSum[iNowPokerGroup - 1])
							{
								case 2:
									// 2分
									Game31SoundMgr.m_Instance.PlaySound(26);
									break;
								case 3:
									// 3分
									Game31SoundMgr.m_Instance.PlaySound(27);
									break;
								case 4:
									// 4分
									Game31SoundMgr.m_Instance.PlaySound(28);
									break;
								case 5:
									// 5分
									Game31SoundMgr.m_Instance.PlaySound(29);
									break;
								case 6:
									// 6分
									Game31SoundMgr.m_Instance.PlaySound(30);
									break;
								case 7:
									// 7分
									Game31SoundMgr.m_Instance.PlaySound(31);
									break;
								case 8:
									// 8分
									Game31SoundMgr.m_Instance.PlaySound(32);
									break;
								case 9:
									// 9分
									Game31SoundMgr.m_Instance.PlaySound(33);
									break;
								case 10:
									// 10分
									Game31SoundMgr.m_Instance.PlaySound(34);
									break;
								case 11:
									// 11分
									Game31SoundMgr.m_Instance.PlaySound(35);
									break;
								case 12:
									// 12分
									Game31SoundMgr.m_Instance.PlaySound(36);
									break;
								case 13:
									// 13分
									Game31SoundMgr.m_Instance.PlaySound(37);
									break;
								case 14:
									// 14分
									Game31SoundMgr.m_Instance.PlaySound(38);
									break;
								case 15:
									// 15分
									Game31SoundMgr.m_Instance.PlaySound(39);
									break;
								case 16:
									// 16分
									Game31SoundMgr.m_Instance.PlaySound(40);
									break;
								case 17:
									// 17分
									Game31SoundMgr.m_Instance.PlaySound(41);
									break;
								case 18:
									// 18分
									Game31SoundMgr.m_Instance.PlaySound(42);
									break;
								case 19:
									// 19分
									Game31SoundMgr.m_Instance.PlaySound(43);
									break;
								case 20:
									// 20分
									Game31SoundMgr.m_Instance.PlaySound(44);
									break;
								case 21:
									// Only a two-card 21 in an unsplit game plays the natural
									// sound; a split hand's two-card 21 plays the plain 21 sound.
									if (iSeparateSum == 1 && iNowGetPokerSum[(iNowPokerGroup - 1)] == 2)
									{
										Game31SoundMgr.m_Instance.PlaySound(24);
									}
									else if ((iSeparateSum > 1) && iNowGetPokerSum[(iNowPokerGroup - 1)] == 2)
									{
										Game31SoundMgr.m_Instance.PlaySound(45);
									}
									else
									{
										// 21分
										Game31SoundMgr.m_Instance.PlaySound(45);
									}
									break;
								default:
									Game31SoundMgr.m_Instance.PlaySound(25);//爆
									break;
							}
						}
					}
					else if (iGameFlag == 392)
					{
						if (m_nTimeCount >= 30)
						{
							////強迫檢查輸贏判定動畫結束
							iGameFlag = 0;
							m_nTimeCount = 0;
							m_GameScene = GAME_SCENE.IDLE;
							// CheckWinOrLose scores this hand and chains into 41 itself.
							CheckWinOrLose();
						}
					}
					else if (iGameFlag == 40)
					{
						if (m_nTimeCount >= 30)
						{
							iGameFlag = 402;
							m_nTimeCount = 0;
							// 音樂
							Game31SoundMgr.m_Instance.PlaySound(23);
						}
					}
					else if (iGameFlag == 402)
					{
						if (m_nTimeCount >= 30)
						{
							iGameFlag = 41;
							m_nTimeCount = 0;
							// Surrender returns half the normal stake, rounded down: 5000 gives
							// back 2500.
							m_nTotalWin += (int)((iPokerGroupBet[iNowPokerGroup - 1, 0]) / 2);
							m_GameControl.scoreValue = m_nTotalWin;
							PlayerState[0].Capitulate_Normal();
							PlayerState[0].SetFinalState(4);

						}
					}
					else if (iGameFlag == 41)
					{
						// The win, push and loss states (1, 2, 3) play sounds 20, 21 and 22; other
						// states play nothing here.
						if (m_nTimeCount >= 25)
						{
							iGameFlag = 42;
							m_nTimeCount = 0;
							PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal(false, 1);
							if (iGameWinState == 1)
							{// 音樂
								Game31SoundMgr.m_Instance.PlaySound(20);
							}
							else if (iGameWinState == 2)
							{
								// 音樂
								Game31SoundMgr.m_Instance.PlaySound(21);
							}
							else if (iGameWinState == 3)
							{
								// 音樂
								Game31SoundMgr.m_Instance.PlaySound(22);
							}
						}
					}
					else if (iGameFlag == 42)
					{
						if (m_nTimeCount >= 2)
						{
							iGameFlag = 0;
							m_nTimeCount = 0;
							iGameWinState = 0;
							// ShowChipsAnim either moves on to the next hand or starts the payout
							// animations.
							m_GameScene = GAME_SCENE.ShowChipsAnim;
						}
					}
					else if (iGameFlag == 43)
					{
						if (m_nTimeCount >= 2)
						{
							m_nTimeCount = 0;
							Game31SoundMgr.m_Instance.PlaySound(19);
							iGameFlag = 1;
							// Reached from CheckFirstGetTwoCardsState when the banker shows an
							// ace: a sound, then the insurance question.
							m_GameScene = GAME_SCENE.AskInsurrance;
						}
					}
					else if (iGameFlag == 433)
					{
						if (m_nTimeCount >= 14)
						{
							m_nTimeCount = 0;
						}
					}
					else if (iGameFlag == 44)
					{
						if (m_nTimeCount >= 2)
						{
							m_nTimeCount = 0;
							// 音樂
							Game31SoundMgr.m_Instance.PlaySound(18);
							iGameFlag = 0;
							// Reached after a split or after moving on to the next hand: the
							// pair-bet question for the new hand.
							m_GameScene = GAME_SCENE.AskBetPair;
						}
					}
					else if (iGameFlag == 45)
					{
						if (m_nTimeCount >= 2)
						{
							m_nTimeCount = 0;
							Game31SoundMgr.m_Instance.PlaySound(17);
							iGameFlag = 1;
							// Reached from FirstcheckCard when the player has a natural and the
							// banker shows an ace or a 10-point card: the even-money question.
							m_GameScene = GAME_SCENE.AskSameMoney;
						}
					}
					else if (iGameFlag == 46)
					{
						// Entered with a hand at 21 or after a double. A bonus win holds the
						// screen for 120 frames plus 110 more before standing; otherwise the hand
						// stands after 5 frames.
						if (iGameWinState != 0) //有特殊狀態顯示
						{
							if (m_nTimeCount >= 120)
							{
								iGameFlag = 461;
								m_nTimeCount = 0;
								if (iGameWinState == 4)
								{
									// 播同花順Bonus
									Game31SoundMgr.m_Instance.PlaySound(15);
								}
								else if (iGameWinState == 5)
								{
									// 中777
									Game31SoundMgr.m_Instance.PlaySound(16);
								}
							}
						}
						else //沒有特殊狀態顯示直接進入Idle檢查剩下的球堆有沒有輸贏
						{
							if (m_nTimeCount >= 5)
							{
								iGameFlag = 0;
								m_nTimeCount = 0;
								m_GameScene = GAME_SCENE.IDLE;
								Stop();
							}
						}
					}
					else if (iGameFlag == 461)
					{
						if (m_nTimeCount >= 110)
						{
							/////////////////////這邊是 特殊狀態牌組用
							//移動籌碼回Idle
							iGameFlag = 0;
							m_nTimeCount = 0;
							iGameWinState = 0;
							m_GameScene = GAME_SCENE.IDLE;
							// Pushes the bonus-inclusive total to the score display before
							// standing.
							m_GameControl.scoreValue = m_nTotalWin;
							Stop();
						}
					}
					else if (iGameFlag == 47)
					{
						if (m_nTimeCount >= 15)
						{
							// Entered through ChipAnimOver(2); it stands the current hand after 15
							// frames.
							iGameFlag = 3;
							m_nTimeCount = 0;
							m_GameScene = GAME_SCENE.IDLE;
							Stop();
						}
					}
					else if (iGameFlag == 9999)
					{
						// After 900 frames this covers the banker's and every hand's cards and
						// idles.
						if (m_nTimeCount >= 900)
						{
							//強迫停止
							iGameFlag = 0;
							m_nTimeCount = 0;
							m_GameScene = GAME_SCENE.IDLE;
							BankerState_m.ShowCardNum(false);
							BankerState_m.SetCoverAllCards();
							for (SetIndex_i = 0; SetIndex_i < iSeparateSum; SetIndex_i++)
							{
								PlayerState[SetIndex_i].CoverCards();
							}
						}
					}

					break;

				case GAME_SCENE.ReturnToIdle:
					// Opening deal finished. A pair bet is settled first, then the blackjack and
					// insurance checks run.
					if (iGameFlag == 1)
					{
						if (m_nTotalPairBet != 0)
						{
							// A pair needs equal point values and equal full ranks. Codes 37 and
							// 49 are ranks 10 and 13; both count 10 points, but they are not a
							// pair.
							if (Player_Card01 == Player_Card02 && (iPlayerPoker[0, 0] - 1) / 4 + 1 == (iPlayerPoker[0, 1] - 1) / 4 + 1)
							{
								iGameFlag = 34;
								Game31SoundMgr.m_Instance.PlaySound(12);
								m_GameScene = GAME_SCENE.WaitDelayTime;
							}
							else
							{
								// A losing pair bet is cleared from the display before play goes
								// on.
								PlayerState[0].BetTotalShow_Pair(0);
								PlayerState[0].SetPairChipsAnim(false);
								CheckFirstGetTwoCardsState();
							}
						}
						else
							CheckFirstGetTwoCardsState();
					}
					else if (iGameFlag == 2)
					{
						// An ace plus a 10-point card is counted 11 at this point, so exactly two
						// banker cards totalling 11 with an ace make a banker natural of 21.
						if (HasAce_Banker && iNowGetPokerNumberSum[4] == 11 && iNowGetPokerSum[4] == 2)
						{
							iNowGetPokerNumberSum[4] += 10;
							//做保險狀態下              //又莊家直接中
							if (bInsuranceBet[0])
							{
								// Insurance pays the stake plus half of it. With a 4000 bet the
								// insurance cost 2000, and 6000 is paid out.
								m_nTotalWin += iPokerGroupBet[iNowPokerGroup - 1, 0] + iPokerGroupBet[iNowPokerGroup - 1, 0] / 2;
								m_GameControl.scoreValue = m_nTotalWin;
								PlayerState[0].Win_Insurrance();
								PlayerState[0].SetInsurranceChipsAnim(true);
							}
						}
						else if (iNowGetPokerNumberSum[4] > 21)
						{
							bIsOver21[4] = true;
							//做保險狀態下     //又莊家超過點數
							if (bInsuranceBet[0])
							{
								PlayerState[0].SetInsurranceChipsAnim(false);
							}
						}
						else
						{
							// Soft banker total: with an ace and at most 11 points, the ace counts
							// as 11.
							if (HasAce_Banker && iNowGetPokerNumberSum[4] <= 11 && iNowGetPokerSum[4] >= 2)
							{
								iNowGetPokerNumberSum[4] += 10;
							}
							//做保險狀態下      // 發到LOSE
							if (bInsuranceBet[0])
							{
								PlayerState[0].SetInsurranceChipsAnim(false);
							}
						}
						BankerState_m.SetCardNum(iNowGetPokerNumberSum[4]);
						if (iSeparateSum > 1)
						{
							// Scoring restarts at hand 1 so every split hand is compared with the
							// banker in turn.
							iNowPokerGroup = 1;
						}
						iGameStateFlag = 16;
						iGameFlag = 36;
						m_GameScene = GAME_SCENE.WaitDelayTime;
					}
					else if (iGameFlag == 3)
					{
						m_GameScene = GAME_SCENE.AskNextstep;
					}
					else if (iGameFlag == 4)
					{
						m_GameScene = GAME_SCENE.AskNextstep;
					}
					else if (iGameFlag == 5)
					{
						m_GameScene = GAME_SCENE.AskNextstep;
					}
					break;

				case GAME_SCENE.AskNextstep:
					// From CheckFirstGetTwoCardsState, when no insurance question and no natural
					// apply.
					if (iGameFlag == 1)
					{
						m_GameScene = GAME_SCENE.IDLE;
						FirstcheckCard();
					}
					else if (iGameFlag == 3)
					{
						m_GameScene = GAME_SCENE.IDLE;
						// After a hit: a bust is marked and animated, 21 checks the three-card
						// bonuses, and a lower total offers hit or stand again.
						if (iNowGetPokerNumberSum[iNowPokerGroup - 1] > 21)
						{
							bIsOver21[iNowPokerGroup - 1] = true;
							//播爆掉音效
							Game31SoundMgr.m_Instance.PlaySound(14);
							PlayerState[iNowPokerGroup - 1].ShowWinState(true, 2, " ");
							PlayerState[iNowPokerGroup - 1].SetNormalChipsOver21Anim();
						}
						else if (iNowGetPokerNumberSum[iNowPokerGroup - 1] == 21)
						{
							// Straight flush means the three cards share code % 4 and come in
							// order as ranks 6, 7, 8. Codes 21, 25 and 29 give ranks 6, 7, 8, all
							// with remainder 1, for a total of 21.
							if (iNowGetPokerSum[iNowPokerGroup - 1] == 3 && (iPlayerPoker[iNowPokerGroup - 1, 0] % 4 == iPlayerPoker[iNowPokerGroup - 1, 1] % 4 &&
											iPlayerPoker[iNowPokerGroup - 1, 1] % 4 == iPlayerPoker[iNowPokerGroup - 1, 2] % 4) &&
										((iPlayerPoker[iNowPokerGroup - 1, 0] - 1) / 4 + 1 == 6 &&
											(iPlayerPoker[iNowPokerGroup - 1, 1] - 1) / 4 + 1 == 7 && (iPlayerPoker[iNowPokerGroup - 1, 2] - 1) / 4 + 1 == 8))
							{
								m_nTotalWin += iStraightFlushBonusMoney;
								Game31SoundMgr.m_Instance.PlaySound(13);
								iGameWinState = 4;
								PlayerState[iNowPokerGroup - 1].ShowWinState(true, 6, " ");
							}
							// Triple seven: all three cards are rank 7 (codes 25 to 28), which
							// makes 21.
							if (iNowGetPokerSum[iNowPokerGroup - 1] == 3 &&
									((iPlayerPoker[iNowPokerGroup - 1, 0] - 1) / 4 + 1 == 7 &&
										(iPlayerPoker[iNowPokerGroup - 1, 1] - 1) / 4 + 1 == 7 && (iPlayerPoker[iNowPokerGroup - 1, 2] - 1) / 4 + 1 == 7))
							{
								m_nTotalWin += i777BonusMoney;
								Game31SoundMgr.m_Instance.PlaySound(13);
								iGameWinState = 5;
								PlayerState[iNowPokerGroup - 1].ShowWinState(true, 5, " ");
							}
							iGameFlag = 46;
							m_GameScene = GAME_SCENE.WaitDelayTime;
						}
						else if (iNowGetPokerNumberSum[iNowPokerGroup - 1] < 21 && iNowPokerSum < 8)
						{
							//顯示下一個動作
							NextStepBtn.SetActive(true);
							// After a draw, only hit and stand are offered; surrender, double and
							// split apply only to the first decision.
							btn_Capitulate.isEnabled = false;
							btn_GetOne.isEnabled = true;
							btn_Stop.isEnabled = true;
							btn_Separate.isEnabled = false;
							btn_Double.isEnabled = false;
						}
						else if (iNowGetPokerNumberSum[iNowPokerGroup - 1] < 21 && iNowPokerSum == 8)
						{
							// An eighth card fills the hand's array row, so the hand stands
							// automatically.
							Stop();
						}
					}
					else if (iGameFlag == 4)
					{
						m_GameScene = GAME_SCENE.IDLE;
						// A double draws exactly one card: bonuses are checked and the hand stands
						// through step 46, with no further buttons.
						if (iNowGetPokerSum[iNowPokerGroup - 1] == 3 && (iPlayerPoker[iNowPokerGroup - 1, 0] % 4 == iPlayerPoker[iNowPokerGroup - 1, 1] % 4 &&
											iPlayerPoker[iNowPokerGroup - 1, 1] % 4 == iPlayerPoker[iNowPokerGroup - 1, 2] % 4) &&
									((iPlayerPoker[iNowPokerGroup - 1, 0] - 1) / 4 + 1 == 6 &&
										(iPlayerPoker[iNowPokerGroup - 1, 1] - 1) / 4 + 1 == 7 && (iPlayerPoker[iNowPokerGroup - 1, 2] - 1) / 4 + 1 == 8))
						{
							m_nTotalWin += iStraightFlushBonusMoney;
							Game31SoundMgr.m_Instance.PlaySound(13);
							iGameWinState = 4;
							PlayerState[iNowPokerGroup - 1].ShowWinState(true, 6, " ");
						}
						if (iNowGetPokerSum[iNowPokerGroup - 1] == 3 &&
								((iPlayerPoker[iNowPokerGroup - 1, 0] - 1) / 4 + 1 == 7 &&
									(iPlayerPoker[iNowPokerGroup - 1, 1] - 1) / 4 + 1 == 7 && (iPlayerPoker[iNowPokerGroup - 1, 2] - 1) / 4 + 1 == 7))
						{
							m_nTotalWin += i777BonusMoney;
							Game31SoundMgr.m_Instance.PlaySound(13);
							iGameWinState = 5;
							PlayerState[iNowPokerGroup - 1].ShowWinState(true, 5, " ");
						}
						iGameFlag = 46;
						m_GameScene = GAME_SCENE.WaitDelayTime;
					}
					else if (iGameFlag == 5)
					{
						m_GameScene = GAME_SCENE.IDLE;
						// Pair bet on a split hand: its last two cards are compared by full rank,
						// as in the opening check.
						if (m_nTotalPairBet != 0)
						{
							if ((iPlayerPoker[iNowPokerGroup - 1, iNowPokerSum - 2] - 1) / 4 + 1 == (iPlayerPoker[iNowPokerGroup - 1, iNowPokerSum - 1] - 1) / 4 + 1)
							{
								iGameFlag = 35;
								Game31SoundMgr.m_Instance.PlaySound(12);
								m_GameScene = GAME_SCENE.WaitDelayTime;
							}
							else
							{
								PlayerState[iNowPokerGroup - 1].BetTotalShow_Pair(0);
								PlayerState[iNowPokerGroup - 1].SetPairChipsAnim(false);
								CheckAfterBetPairState();
							}
						}
						else
							CheckAfterBetPairState();
					}
					break;

				case GAME_SCENE.AskInsurrance:
					// One message box serves three questions, told apart by sprite: word_1
					// insurance, word_2 split-hand pair bet, word_3 even money. OnButtonClick
					// reads the sprite name to know which question was answered.
					m_GameScene = GAME_SCENE.IDLE;
					MessageBox.SetActive(true);
					MessageLabel.spriteName = "word_1";
					MessageLabel.MakePixelPerfect();
					break;

				case GAME_SCENE.AskBetPair:
					m_GameScene = GAME_SCENE.IDLE;
					MessageBox.SetActive(true);
					MessageLabel.spriteName = "word_2";
					MessageLabel.MakePixelPerfect();
					break;

				case GAME_SCENE.AskSameMoney:
					m_GameScene = GAME_SCENE.IDLE;
					MessageBox.SetActive(true);
					MessageLabel.spriteName = "word_3";
					MessageLabel.MakePixelPerfect();

					break;

				case GAME_SCENE.WaitSeperateOver:
					//發下一堆牌動畫
					PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal(true, 2);
					PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Pair(true);
					iGameFlag = 44;
					m_GameScene = GAME_SCENE.WaitDelayTime;

					break;

				case GAME_SCENE.CheckGroupWinState:
					// Starts scoring the hand at iNowPokerGroup.
					iGameFlag = 371;
					m_GameScene = GAME_SCENE.WaitDelayTime;
					break;

				case GAME_SCENE.ShowChipsAnim:
					// Waits exactly 20 frames, using equality, because the counter was reset on
					// entry.
					m_nTimeCount++;
					if (m_nTimeCount == 20)
					{
						m_nTimeCount = 0;
						iGameStateFlag = 18;

						// A single hand pays out directly. A busted hand has no chips to move, so
						// it is counted at once through ChipAnimOver(1).
						if (iSeparateSum == 1 && iNowPokerGroup == 1)
						{
							//完成計算手牌算式動畫 = 兌現全拿動畫
							m_GameScene = GAME_SCENE.IDLE;
							if (bIsOver21[0] == false)
							{
								PlayerState[0].SetAllChipsAnimStart();
							}
							else
							{
								ChipAnimOver(1);
							}
						}
						else if (iNowPokerGroup < iSeparateSum)
						{
							//抓出下一組有保險押注的組別位子
							iNowPokerGroup++;
							//播放收籌碼動畫
							m_GameScene = GAME_SCENE.CheckGroupWinState;
						}
						else
						{

							// After the last hand is scored, every hand starts its chip animation.
							// ChipAnimOver counts completions up to iSeparateSum before the score
							// count starts.
							m_GameScene = GAME_SCENE.IDLE;
							//一般狀態
							for (SetIndex_i = 0; SetIndex_i < iSeparateSum; SetIndex_i++)
							{
								if (bIsOver21[SetIndex_i] == false)
								{
									PlayerState[SetIndex_i].SetAllChipsAnimStart();
								}
								else
								{
									ChipAnimOver(1);
								}
							}
						}
					}
					break;

				case GAME_SCENE.ReCoverCards:
					// At frame 20 the banker's and every hand's cards start their recover
					// animations; after frame 40 the round completes.
					m_nTimeCount++;
					if (m_nTimeCount == 20)
					{
						BankerState_m.ShowCardNum(false);
						BankerState_m.SetRecoverCardAnim();
						Game31SoundMgr.m_Instance.PlaySound(11);
						for (SetIndex_i = 0; SetIndex_i < iSeparateSum; SetIndex_i++)
						{
							PlayerState[SetIndex_i].SetCardRecoverAnim(iSeparateSum);
						}
						Game31SoundMgr.m_Instance.PlaySound(11);

					}
					else if (m_nTimeCount > 40)
					{
						m_nTimeCount = 0;
						m_GameScene = GAME_SCENE.COMPLETE;
					}

					break;

				case GAME_SCENE.COMPLETE:
					// After 10 frames the first hand's bet zones are re-enabled, the last chosen
					// chip is restored and exit is allowed. Reset then clears the round and
					// betting reopens.
					m_nTimeCount++;
					if (m_nTimeCount >= 10)
					{
						PlayerState[0].SetBtnBetZoneActive_Normal(true);
						PlayerState[0].SetBtnBetZoneActive_Pair(true);
						PlayerState[0].SetBtnBetZoneEffectActive_Normal(true);
						PlayerState[0].SetBtnBetZoneEffectActive_Pair(true);
						m_CursorSprite.spriteName = m_TempSpriteName;
						m_GameControl.setBtnExitEnabled(true);
						Reset();
						m_PanelMove.SetStartMove(4);
						if (isFirstIntoGame == true)
						{
							isFirstIntoGame = false;
						}
						m_GameScene = GAME_SCENE.BetState;
					}
					break;
			}
		}

		/// <summary>
		/// Runs when the score count ends. Outside test mode, any difference between the lobby
		/// balance and the server-reported balance is corrected to the server value; then every
		/// card is covered.
		/// </summary>
		void runScoreStop()
		{
			if (!m_bIsTestMode)
			{
				if (m_nTotalMoney == Lobby.BasicInfo.Money)
				{
					if (DebugMode)
						Debug.Log("金額正確，Very GOOD!!!!!!!!=============================>明顯記號");
				}
				else
				{
					if (DebugMode)
						Debug.Log("金額錯了啦，小廢物!!!!!!!!=============================>嚴重明顯記號");
					if (!m_bIsTestMode)
					{
						// The server-reported balance overwrites the lobby value.
						Lobby.BasicInfo.Money = m_nTotalMoney;
					}
				}
			}
			else
			{
				if (DebugMode)
					Debug.Log("測試模式 不做最後確認分數!!!!!!!!=============================>明顯記號");
			}

			// Covering cards leads to AllGroupCoverCards callbacks, one per hand.
			BankerState_m.ShowCardNum(false);
			BankerState_m.SetCoverAllCards();
			for (SetIndex_i = 0; SetIndex_i < iSeparateSum; SetIndex_i++)
			{
				PlayerState[SetIndex_i].CoverCards();
			}
		}

		/// <summary>
		/// Called once per hand when its cover animation ends. When all hands have reported, the
		/// round record is stored and card recovery starts.
		/// </summary>
		public void AllGroupCoverCards()
		{
			AnimOverCount++;
			if (AnimOverCount == iSeparateSum)
			{
				AnimOverCount = 0;
				RecordView.AddRecord(OneRecord);
				m_GameScene = GAME_SCENE.ReCoverCards;
			}
			// The share prompt check runs on every call for language code 18, whether or not all
			// hands have reported yet.
			if (RentetiaUtility.languageCode == 18)
				HowFBShare();
		}

		/// <summary>
		/// Callback at the end of each deal animation; it starts the 20-frame wait in WaitAnimTime.
		/// </summary>
		public void CardAnimOver_ALL()
		{
			m_GameScene = GAME_SCENE.WaitAnimTime;
			m_nTimeCount = 0;
		}

		/// <summary>
		/// State 1 counts per-hand chip animations and starts the score count when all have
		/// reported. It flashes first when something was won and runs the other score path when
		/// nothing was. State 2 schedules a stand through step 47.
		/// </summary>
		public void ChipAnimOver(int State = 1)
		{
			if (State == 1)
			{
				AnimOverCount++;
				if (AnimOverCount == iSeparateSum)
				{
					AnimOverCount = 0;
					if (m_nTotalWin != 0)
					{
						m_GameControl.RunScoreAfterFlash(false);
					}
					else
					{
						//剝奪跑分數字
						m_GameControl.RunScore(true);
					}
				}
			}
			else if (State == 2)
			{
				iGameFlag = 47;
				m_GameScene = GAME_SCENE.WaitDelayTime;
			}
		}

		/// <summary>
		/// Called after the pair-bet check on the opening cards. When the banker shows an ace,
		/// insurance is asked first, even if the player holds a natural.
		/// </summary>
		void CheckFirstGetTwoCardsState()
		{
			//莊家開到顯示11 就先不要發出動畫
			if (BankerGetOneCard == 1)
			{
				//玩家出現10+A
				if ((Player_Card01 == 1 && Player_Card02 == 10) || (Player_Card01 == 10 && Player_Card02 == 1))
				{
					// A natural is shown as 21: the 10 added here makes the ace count as 11.
					iNowGetPokerNumberSum[iNowPokerGroup - 1] += 10;
					PlayerState[0].CardNumShow(iNowGetPokerNumberSum[iNowPokerGroup - 1], false);
					PlayerState[0].ShowWinState(true, 4, " ");
					//播出動畫提示
					Game31SoundMgr.m_Instance.PlaySound(10);
				}
				else
				{
					PlayerState[0].CardNumShow(iNowGetPokerNumberSum[iNowPokerGroup - 1], HasAce_Player);
				}
				//0.5秒後出現保險押注訊息
				iGameFlag = 43;
				m_GameScene = GAME_SCENE.WaitDelayTime;
			}
			else if (BankerGetOneCard != 1)
			{
				if ((Player_Card01 == 1 && Player_Card02 == 10) || (Player_Card01 == 10 && Player_Card02 == 1))
				{
					iNowGetPokerNumberSum[iNowPokerGroup - 1] += 10;
					PlayerState[0].CardNumShow(iNowGetPokerNumberSum[iNowPokerGroup - 1], false);
					PlayerState[0].ShowWinState(true, 4, " ");
					//播出動畫提示
					Game31SoundMgr.m_Instance.PlaySound(10);
					// A player natural with no ace up for the banker goes straight to
					// FirstcheckCard, which may offer even money or stand.
					m_GameScene = GAME_SCENE.IDLE;
					FirstcheckCard();
				}
				else
				{
					PlayerState[0].CardNumShow(iNowGetPokerNumberSum[iNowPokerGroup - 1], HasAce_Player);
					iGameFlag = 1;
					m_GameScene = GAME_SCENE.AskNextstep;
				}
			}
		}

		void CheckAfterBetPairState()
		{
			//每一次動作後的確認法
			if (iNowGetPokerNumberSum[iNowPokerGroup - 1] - GetNewOne == 1)
			{
				// Split-hand checks after the second card. If the first card is an ace (total
				// minus new card is 1), the ace counts 11 and the hand stands at once; for example
				// A then 7 gives 8 + 10 = 18.
				iNowGetPokerNumberSum[iNowPokerGroup - 1] += 10;
				Stop();
				return;
			}
			bool only21 = false;
			// A 10-point first card plus an ace makes 21 and the hand stands.
			if ((iNowGetPokerNumberSum[iNowPokerGroup - 1] - GetNewOne == 1 && GetNewOne == 10) ||
					(iNowGetPokerNumberSum[iNowPokerGroup - 1] - GetNewOne == 10 && GetNewOne == 1))
			{
				iNowGetPokerNumberSum[iNowPokerGroup - 1] += 10;
				Stop();
				only21 = true;
			}
			if (iNowGetPokerNumberSum[iNowPokerGroup - 1] < 21 && !only21)
			{
				//顯示下一個動作
				NextStepBtn.SetActive(true);
				// A split hand may hit, stand, split again while fewer than four hands exist and
				// both cards have equal points, or double on a total of 9 to 11; it may not
				// surrender.
				btn_Capitulate.isEnabled = false;
				btn_GetOne.isEnabled = true;
				btn_Stop.isEnabled = true;
				if (iNowGetPokerNumberSum[iNowPokerGroup - 1] - GetNewOne == GetNewOne && iSeparateSum < 4)
				{
					btn_Separate.isEnabled = true;
				}
				else
				{
					btn_Separate.isEnabled = false;
				}
				btn_Double.isEnabled = false;
				if (iNowGetPokerNumberSum[iNowPokerGroup - 1] >= 9 && iNowGetPokerNumberSum[iNowPokerGroup - 1] <= 11)
				{
					btn_Double.isEnabled = true;
				}
				else
				{
					btn_Double.isEnabled = false;
				}
			}
		}

		/// <summary>
		/// Lets other components ask whether chip clicks are currently accepted.
		/// </summary>
		public bool GetBetState()
		{
			return BetState;
		}

		/// <summary>
		/// Callback after the clear-bet chip animation. With one hand every bet is cleared; during
		/// a split only the current hand's pair bet is removed from the total.
		/// </summary>
		public void ClearBetAnimOver()
		{
			//清除下注後的動畫結束
			if (iSeparateSum == 1)
			{
				m_nTotalNormalBet = 0;
				m_nTotalPairBet = 0;
				m_nTotalBet = 0;
				m_GameControl.totalBetValue = m_nTotalBet;
				if (!isFirstIntoGame)
				{
					btn_KeepBet.isEnabled = true;
				}
			}
			else
			{
				// 下注總金額 = 總金額 - 對子押注
				m_nTotalBet = m_nTotalBet - m_nTotalPairBet;
				// Subtracting only the pair bet keeps the split stakes in the total; start stays
				// enabled because the hand's normal stake still stands.
				m_GameControl.totalBetValue = m_nTotalBet;
				m_nTotalPairBet = 0;
				btn_StartGame.isEnabled = true;
			}

			BetState = true;
		}

		/// <summary>
		/// Callback after KeepBet's chip animation; the opening request is sent from CheckBet.
		/// </summary>
		public void KeepBetAnimOver()
		{
			iGameStateFlag = 6;
			m_GameScene = GAME_SCENE.CheckBet;
		}


		//點寫在BackGroud裡的按鈕 
		public void OnButtonClick(GameObject obj)
		{
			// Routes clicks on background buttons by object name; names not listed here are
			// ignored.
			switch (obj.name)
			{
				case "BtnHistory": // open
					RecordView.show();
					Game31SoundMgr.m_Instance.PlaySound(49);
					break;
				case "btnCloseHistory": // close
					RecordView.hide();
					Game31SoundMgr.m_Instance.PlaySound(50);
					break;
				case "YesBtn":
					// Insurance costs half the current hand's normal stake, rounded down. It is
					// bought only if the lobby balance covers it, and the server is told with
					// packet 29 and the hand's server index.
					if (MessageLabel.spriteName == "word_1")
					{
						Game31SoundMgr.m_Instance.PlaySound(5);
						if (!m_bIsTestMode)
						{
							if (Lobby.BasicInfo.Money >= iPokerGroupBet[iNowPokerGroup - 1, 0] / 2)
							{
								MessageBox.SetActive(false);
								int temp = (int)(iPokerGroupBet[iNowPokerGroup - 1, 0] / 2);
								m_nTotalBet += temp;
								m_GameControl.totalBetValue = m_nTotalBet;
								PlayerState[0].Insurrance(temp);
								byte[] sbuf = null;
								sbuf = new byte[]{ 29, (byte)iServerSeparateIndex[iNowPokerGroup - 1]
					};//伺服器知道是誰買保險了
								bInsuranceBet[iNowPokerGroup - 1] = true;
								GameNetworkMgr.Current.send(sbuf);
							}
							else
							{
								UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
							}
						}
						else
						{
							MessageBox.SetActive(false);
							int temp = (int)(iPokerGroupBet[iNowPokerGroup - 1, 0] / 2);
							m_nTotalBet += temp;
							m_GameControl.totalBetValue = m_nTotalBet;
							// Test mode takes the insurance cost from the local balance, because
							// no server reply will correct it.
							m_nTotalMoney -= temp;
							PlayerState[0].Insurrance(temp);
							bInsuranceBet[iNowPokerGroup - 1] = true;
							byte[] rec_buf;
							rec_buf = Game31TestModData.m_Instance.ToInsuranceCardGame();
							RecvToInsuranceCard(ref rec_buf);
						}
					}
					else if (MessageLabel.spriteName == "word_2")
					{
						// Yes to the split-hand pair bet reopens betting for pair chips only: the
						// bet zones of the current hand are reset and StartGame then sends packet
						// 26.
						Game31SoundMgr.m_Instance.PlaySound(5);
						MessageBox.SetActive(false);
						isPairBetting = true;


						BetState = true;
						m_BetArea.ShowBetArea("c_1k");
						m_Btn1000.enabled = true;
						m_Btn5000.enabled = true;
						m_Btn10000.enabled = true;
						m_Btn50000.enabled = true;
						m_CursorSprite.spriteName = "c_1k";
						m_PanelMove.SetStartMove(1);
						// The jackpot display is hidden while betting from the third hand on;
						// StartGame shows it again.
						if (iSeparateSum >= 3)
						{
							m_Jackpot.SetActive(false);
						}
						m_GameScene = GAME_SCENE.BetState;

						//清除押注
						PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal(false, 1);
						PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Pair(false);
						PlayerState[iNowPokerGroup - 1].SetBtnBetZoneEffectActive_Pair(true);
						PlayerState[iNowPokerGroup - 1].SetBtnBetZoneActive_Pair(true);
						PlayerState[iNowPokerGroup - 1].setBetAllCount_Pair(0);
						btn_ClearBet.isEnabled = false;
						btn_StartGame.isEnabled = true;
						btn_KeepBet.isEnabled = false;
					}
					else if (MessageLabel.spriteName == "word_3")
					{
						// Accepting even money sends packet 30 and stands; bSameMoney later caps
						// the natural's payout at 2 times the stake.
						MessageBox.SetActive(false);
						Game31SoundMgr.m_Instance.PlaySound(5);
						if (!m_bIsTestMode)
						{
							byte[] sbuf = null;
							sbuf = new byte[]{ 30, (byte)iServerSeparateIndex[iNowPokerGroup - 1] };
							GameNetworkMgr.Current.send(sbuf);
						}
						bSameMoney = true;
						Stop();
					}
					break;

				case "NoBtn":
					// Declining insurance: with split hands the pair-bet question follows,
					// otherwise the normal decision buttons appear.
					if (MessageLabel.spriteName == "word_1")
					{
						MessageBox.SetActive(false);
						Game31SoundMgr.m_Instance.PlaySound(5);
						if (iSeparateSum > 1)
						{
							MessageBox.SetActive(true);
							MessageLabel.spriteName = "word_2";
							MessageLabel.MakePixelPerfect();
						}
						else
						{
							FirstcheckCard();
						}
					}
					else if (MessageLabel.spriteName == "word_2")
					{
						// Declining the split-hand pair bet still asks for the hand's second card,
						// with a pair amount of 0.
						Game31SoundMgr.m_Instance.PlaySound(5);
						PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal(false, 1);
						PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Pair(false);
						MessageBox.SetActive(false);
						if (!m_bIsTestMode)
						{

							byte[] sbuf = null;
							sbuf = new byte[]{26, (byte)iServerSeparateIndex[iNowPokerGroup - 1], (byte)0
					}; //請求分牌中的對子加押
							GameNetworkMgr.Current.send(sbuf);
						}
						else
						{
							byte[] rec_buf;
							rec_buf = Game31TestModData.m_Instance.ToPairForGetNewCardGame();
							RecvToPairForGetNewCard(ref rec_buf);
						}
					}
					else if (MessageLabel.spriteName == "word_3")
					{
						MessageBox.SetActive(false);
						Game31SoundMgr.m_Instance.PlaySound(5);
						Stop();
					}
					break;

				case "ClearBet":
					Game31SoundMgr.m_Instance.PlaySound(5);
					ClearBet();
					break;

				case "StartGame":
					Game31SoundMgr.m_Instance.PlaySound(5);
					StartGame();
					break;

				case "KeepBet":
					Game31SoundMgr.m_Instance.PlaySound(5);
					KeepBet();
					break;

				case "Capitulate":
					Game31SoundMgr.m_Instance.PlaySound(6);
					Capitulate();
					break;

				case "Double":
					Game31SoundMgr.m_Instance.PlaySound(6);
					Double();
					break;

				case "GetOne":
					Game31SoundMgr.m_Instance.PlaySound(6);
					GetOne();
					break;

				case "Stop":
					Game31SoundMgr.m_Instance.PlaySound(6);
					Stop();
					break;

				case "Separate":
					Separate();
					Game31SoundMgr.m_Instance.PlaySound(6);
					break;
			}
		}

		/// <summary>
		/// Blocks betting while the chips fly back; ClearBetAnimOver updates the totals and
		/// re-enables betting.
		/// </summary>
		void ClearBet()   // 清除押注
		{
			btn_ClearBet.isEnabled = false;
			btn_StartGame.isEnabled = false;
			BetState = false;
			if (!isFirstIntoGame)
			{
				btn_KeepBet.isEnabled = false;
			}
			PlayerState[iNowPokerGroup - 1].ClearBetChips(iSeparateSum, iNowPokerGroup);
		}


		/// <summary>
		/// Needs a nonzero normal stake. A single hand locks its bet zones; a split hand needs a
		/// pair bet or a confirmation through SureNoBetPair. Both paths end in CheckBet, which
		/// sends the request.
		/// </summary>
		void StartGame()  // 開始遊戲
		{
			if (m_nTotalNormalBet != 0)
			{
				if (iSeparateSum == 1)
				{
					m_PanelMove.SetStartMove(2);
					m_GameControl.setBtnExitEnabled(false);
					iGameStateFlag = 6;
					isNormalBetting = false;
					isPlaying = true;
					PlayerState[0].SetBtnBetZoneActive_Normal(false);
					PlayerState[0].SetBtnBetZoneEffectActive_Normal(false);
					PlayerState[0].SetBtnBetZoneActive_Pair(false);
					PlayerState[0].SetBtnBetZoneEffectActive_Pair(false);
				}
				else if (iSeparateSum > 1)
				{


					// NowBetTotal returns the pair bet while a round is in play, so this asks
					// whether a pair bet was placed on the split hand.
					if (NowBetTotal() != 0)
					{
						m_PanelMove.SetStartMove(2);
						iGameStateFlag = 6;
						PlayerState[iNowPokerGroup - 1].SetBtnBetZoneActive_Pair(false);
						PlayerState[iNowPokerGroup - 1].SetBtnBetZoneEffectActive_Pair(false);
						if (iSeparateSum >= 3)
						{
							m_Jackpot.SetActive(true);
						}
					}
					else
					{
						// With no pair bet the player must confirm, and SureNoBetPair then does
						// the rest of the start.
						UIMsgBox.Show(RentetiaUtility.GetSystemMsg(131001),
										SureNoBetPair, null, MsgBoxType.MsgBoxType_OkCancel);
						return;
					}
				}

				m_nTimeCount = 0;
				BetState = false;
				m_BetArea.HideBetArea();
				isPairBetting = false;
				m_Btn1000.enabled = false;
				m_Btn5000.enabled = false;
				m_Btn10000.enabled = false;
				m_Btn50000.enabled = false;
				btn_StartGame.isEnabled = false;
				btn_ClearBet.isEnabled = false;
				btn_KeepBet.isEnabled = false;
				m_GameScene = GAME_SCENE.CheckBet;

			}
			else
			{
				UIMsgBox.Show(RentetiaUtility.GetSystemMsg(31), null, null, MsgBoxType.MsgBoxType_Ok);
			}
		}
		/// <summary>
		/// Confirmation callback for starting a split hand without a pair bet; it does the same
		/// locking as StartGame's split path.
		/// </summary>
		void SureNoBetPair(GameObject Sender)
		{
			m_PanelMove.SetStartMove(2);
			iGameStateFlag = 6;
			PlayerState[iNowPokerGroup - 1].SetBtnBetZoneActive_Pair(false);
			PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Pair(false);
			PlayerState[iNowPokerGroup - 1].SetBtnBetZoneEffectActive_Pair(false);
			if (iSeparateSum >= 3)
			{
				m_Jackpot.SetActive(true);
			}
			m_nTimeCount = 0;
			btn_StartGame.isEnabled = false;
			btn_ClearBet.isEnabled = false;
			btn_KeepBet.isEnabled = false;

			BetState = false;
			m_BetArea.HideBetArea();
			isPairBetting = false;
			m_Btn1000.enabled = false;
			m_Btn5000.enabled = false;
			m_Btn10000.enabled = false;
			m_Btn50000.enabled = false;
			m_GameScene = GAME_SCENE.CheckBet;
		}

		/// <summary>
		/// Repeats last round's stakes from row 0 of iPokerGroupBet, which Reset leaves intact. It
		/// does nothing until the panel has stopped moving.
		/// </summary>
		private void KeepBet()     // 保留下注
		{
			if (m_PanelMove.IsAnimOver())
			{
				if (!m_bIsTestMode)
				{
					// Outside test mode the lobby balance must cover both repeated stakes, for
					// example 5000 normal plus 1000 pair needs 6000.
					if (Lobby.BasicInfo.Money >= iPokerGroupBet[0, 0] + iPokerGroupBet[0, 1])
					{ // 餘額夠
						m_PanelMove.SetStartMove(2);
						m_GameControl.setBtnExitEnabled(false);
						if (m_nTotalNormalBet != 0)
						{
							PlayerState[0].CloseChips_Normal();
							PlayerState[0].BetTotalShow_Normal(0);
						}
						if (m_nTotalPairBet != 0)
						{
							PlayerState[0].CloseChips_Pair();
							PlayerState[0].BetTotalShow_Pair(0);
						}
						// The totals are rebuilt from the stored row, not added to, so any chips
						// placed before pressing keep are replaced.
						m_nTotalBet = iPokerGroupBet[0, 0] + iPokerGroupBet[0, 1];
						m_nTotalNormalBet = iPokerGroupBet[0, 0];
						m_nTotalPairBet = iPokerGroupBet[0, 1];
						m_GameControl.totalBetValue = m_nTotalBet;
						btn_KeepBet.isEnabled = false;
						btn_ClearBet.isEnabled = false;
						btn_StartGame.isEnabled = false;
						m_nTimeCount = 0;
						BetState = false;
						m_BetArea.HideBetArea();
						isPairBetting = false;
						isNormalBetting = false;
						isPlaying = true;
						PlayerState[0].SetBtnBetZoneActive_Normal(false);
						PlayerState[0].SetBtnBetZoneActive_Pair(false);
						PlayerState[0].SetBtnBetZoneEffectActive_Normal(false);
						PlayerState[0].SetBtnBetZoneEffectActive_Pair(false);
						m_Btn1000.enabled = false;
						m_Btn5000.enabled = false;
						m_Btn10000.enabled = false;
						m_Btn50000.enabled = false;
						// KeepBetAnimOver, called after this animation, moves on to CheckBet.
						PlayerState[0].KeepBetChipsAnim(m_nTotalNormalBet, m_nTotalPairBet);
					}
					else
					{
						UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
					}
				}
				else
				{
					//餘額夠
					m_PanelMove.SetStartMove(2);
					m_GameControl.setBtnExitEnabled(false);
					if (m_nTotalNormalBet != 0)
					{
						PlayerState[0].CloseChips_Normal();
						PlayerState[0].BetTotalShow_Normal(0);
					}
					if (m_nTotalPairBet != 0)
					{
						PlayerState[0].CloseChips_Pair();
						PlayerState[0].BetTotalShow_Pair(0);
					}
					m_nTotalBet = iPokerGroupBet[0, 0] + iPokerGroupBet[0, 1];
					m_nTotalNormalBet = iPokerGroupBet[0, 0];
					m_nTotalPairBet = iPokerGroupBet[0, 1];
					m_GameControl.totalBetValue = m_nTotalBet;
					btn_KeepBet.isEnabled = false;
					btn_ClearBet.isEnabled = false;
					btn_StartGame.isEnabled = false;
					m_nTimeCount = 0;
					BetState = false;
					m_BetArea.HideBetArea();
					isPairBetting = false;
					isNormalBetting = false;
					isPlaying = true;
					PlayerState[0].SetBtnBetZoneActive_Normal(false);
					PlayerState[0].SetBtnBetZoneActive_Pair(false);
					PlayerState[0].SetBtnBetZoneEffectActive_Normal(false);
					PlayerState[0].SetBtnBetZoneEffectActive_Pair(false);
					m_Btn1000.enabled = false;
					m_Btn5000.enabled = false;
					m_Btn10000.enabled = false;
					m_Btn50000.enabled = false;
					PlayerState[0].KeepBetChipsAnim(m_nTotalNormalBet, m_nTotalPairBet);
				}

			}
		}

		/// <summary>
		/// Surrender shows the final total with a soft ace counted 11 while under 11, then sends
		/// packet 23. In test mode a canned stop reply starts the banker's draw.
		/// </summary>
		private void Capitulate()    // 投降
		{
			NextStepBtn.SetActive(false);
			PlayerState[0].SetBetZoneSprite(false);
			bCapitulate = true;
			if (!bIsOver21[iNowPokerGroup - 1] && iNowGetPokerNumberSum[iNowPokerGroup - 1] < 11 && HasAce_Player)
			{
				iNowGetPokerNumberSum[iNowPokerGroup - 1] += 10;
			}
			////////////////////////////////////////////////////////////
			PlayerState[0].CardNumShow(iNowGetPokerNumberSum[iNowPokerGroup - 1], false);
			////////////////////////////////////////////////////////////
			if (!m_bIsTestMode)
			{
				byte[] sbuf = null;
				// Packet 23 names the hand by its server index.
				sbuf = new byte[]{ 23, (byte)iServerSeparateIndex[iNowPokerGroup - 1] }; //請求投降
				GameNetworkMgr.Current.send(sbuf);
			}
			else
			{
				byte[] rec_buf;
				rec_buf = Game31TestModData.m_Instance.ToStopCardGame((iBankerPoker[0] - 1) / 4 + 1);
				RecvToStopCard(ref rec_buf);
			}

		}

		/// <summary>
		/// Doubling needs a balance of at least the hand's normal stake, which is added to the
		/// total again. Packet 24 asks for exactly one more card, handled by RecvToDoubleCard.
		/// </summary>
		void Double()      // 加倍
		{
			if (!m_bIsTestMode)
			{
				if (Lobby.BasicInfo.Money >= iPokerGroupBet[iNowPokerGroup - 1, 0])
				{
					m_nTotalBet += iPokerGroupBet[iNowPokerGroup - 1, 0];
					m_GameControl.totalBetValue = m_nTotalBet;
					PlayerState[iNowPokerGroup - 1].DoubleBet_Normal();
					NextStepBtn.SetActive(false);
					byte[] sbuf = null;
					sbuf = new byte[]{ 24,(byte)iServerSeparateIndex[iNowPokerGroup - 1] };
					bDoublePoker[iNowPokerGroup - 1] = true;
					GameNetworkMgr.Current.send(sbuf);
				}
				else
				{
					UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
				}
			}
			else
			{
				m_nTotalBet += iPokerGroupBet[iNowPokerGroup - 1, 0];
				m_GameControl.totalBetValue = m_nTotalBet;
				PlayerState[iNowPokerGroup - 1].DoubleBet_Normal();
				NextStepBtn.SetActive(false);
				bDoublePoker[iNowPokerGroup - 1] = true;
				byte[] rec_buf;
				rec_buf = Game31TestModData.m_Instance.GetDoubleGame();
				RecvToDoubleCard(ref rec_buf);
			}
		}

		/// <summary>
		/// Hides the decision buttons until the card arrives, so the same action cannot be sent
		/// twice; packet 21 names the hand by server index.
		/// </summary>
		void GetOne()     //要牌
		{
			NextStepBtn.SetActive(false);
			if (!m_bIsTestMode)
			{
				byte[] sbuf = null;
				sbuf = new byte[]{ 21, (byte)iServerSeparateIndex[iNowPokerGroup - 1] };
				GameNetworkMgr.Current.send(sbuf);
			}
			else
			{
				byte[] rec_buf;
				rec_buf = Game31TestModData.m_Instance.GetNewOneGame();
				RecvGetNewOneCard(ref rec_buf);
			}
		}

		/// <summary>
		/// Stands the current hand. A soft total of at most 11 with an ace gets 10 added, so A + 6
		/// = 7 shows as 17. Packet 22 is sent, then play moves on to the next split hand or the
		/// round waits for the banker.
		/// </summary>
		void Stop()      // 停止
		{
			NextStepBtn.SetActive(false);
			if (!bIsOver21[iNowPokerGroup - 1] && iNowGetPokerNumberSum[iNowPokerGroup - 1] <= 11 && HasAce_Player)
			{
				iNowGetPokerNumberSum[iNowPokerGroup - 1] += 10;
			}

			PlayerState[iNowPokerGroup - 1].CardNumShow(iNowGetPokerNumberSum[iNowPokerGroup - 1], false);
			if (!m_bIsTestMode)
			{
				byte[] sbuf = null;
				sbuf = new byte[]{	22,	(byte)iServerSeparateIndex[iNowPokerGroup - 1] }; //請求開莊家牌
				GameNetworkMgr.Current.send(sbuf);
			}
			else
			{
				//只有最後一次開牌準備時
				if (iNowPokerGroup == iSeparateSum)
				{
					// In test mode the banker's draw is simulated only after the last hand stands.
					byte[] rec_buf;
					rec_buf = Game31TestModData.m_Instance.ToStopCardGame((iBankerPoker[0] - 1) / 4 + 1);
					RecvToStopCard(ref rec_buf);
				}
			}

			// Moving to the next split hand clears the ace flag and the pair bet, then asks the
			// pair-bet question through step 44.
			if (iNowPokerGroup < iSeparateSum)
			{
				iNowPokerGroup++;
				iNowPokerSum = 1;
				HasAce_Player = false;
				//下一堆牌就清除對子押注等下對應再加
				m_nTotalPairBet = 0;
				// The next hand's zones are highlighted and the previous hand's bet zone sprite is
				// switched off.
				PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Normal(true, 2);
				PlayerState[iNowPokerGroup - 1].SetBtnBetZoneAnimActive_Pair(true);
				if (iNowPokerGroup != 1)
				{
					PlayerState[iNowPokerGroup - 2].SetBetZoneSprite(false);
				}
				iGameFlag = 44;
				m_GameScene = GAME_SCENE.WaitDelayTime;
			}
			else
			{
				PlayerState[iNowPokerGroup - 1].SetBetZoneSprite(false);
			}
		}

		/// <summary>
		/// Splitting needs a balance of at least the hand's normal stake. Packet 25 is sent, and
		/// reply 34 goes to RecvToSeparateCard.
		/// </summary>
		void Separate()     // 分組
		{
			if (!m_bIsTestMode)
			{
				if (Lobby.BasicInfo.Money >= iPokerGroupBet[iNowPokerGroup - 1, 0])
				{
					PlayerState[iNowPokerGroup - 1].SetBetZoneSprite(false);
					NextStepBtn.SetActive(false);
					byte[] sbuf = null;
					sbuf = new byte[]{ 25, (byte)iServerSeparateIndex[iNowPokerGroup - 1] }; //請求分牌
					GameNetworkMgr.Current.send(sbuf);
				}
				else
				{
					UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
				}
			}
			else
			{
				PlayerState[iNowPokerGroup - 1].SetBetZoneSprite(false);
				NextStepBtn.SetActive(false);
				byte[] rec_buf;
				rec_buf = Game31TestModData.m_Instance.ToSeparateGame();
				RecvToSeparateCard(ref rec_buf);
			}

		}

		/// <summary>
		/// Compares the hand at iNowPokerGroup with the banker and adds the return to m_nTotalWin.
		/// Payouts include the stake: 2 times for a win, 1 time for a push, doubled hands twice
		/// that, and a natural in an unsplit game 2.5 times unless even money was taken.
		/// </summary>
		void CheckWinOrLose()//檢查分組輸贏
		{
			PlayerState[iNowPokerGroup - 1].ActiveBetMoney_Normal(false);
			// Banker higher with neither hand bust: the stake is lost and nothing is added.
			if (iNowGetPokerNumberSum[4] > iNowGetPokerNumberSum[iNowPokerGroup - 1] && !bIsOver21[iNowPokerGroup - 1] && !bIsOver21[4])
			{//莊家贏
				Game31SoundMgr.m_Instance.PlaySound(7);
				iGameWinState = 1;
				PlayerState[iNowPokerGroup - 1].ShowWinState(true, 1, "word_5");
				PlayerState[iNowPokerGroup - 1].SetFinalState(2);
			}
			else if (iNowGetPokerNumberSum[4] == iNowGetPokerNumberSum[(iNowPokerGroup - 1)] && !bIsOver21[iNowPokerGroup - 1] && !bIsOver21[4])
			{//平手
				//檢查是否小於21
				if (iNowGetPokerNumberSum[4] < 21)
				{
					// Push below 21 returns the stake, or twice it for a doubled hand.
					if (bDoublePoker[iNowPokerGroup - 1])
					{
						m_nTotalWin += iPokerGroupBet[iNowPokerGroup - 1, 0] * 2;
					}
					else
					{
						m_nTotalWin += iPokerGroupBet[iNowPokerGroup - 1, 0];
					}
					m_GameControl.scoreValue = m_nTotalWin;
					Game31SoundMgr.m_Instance.PlaySound(9);
					iGameWinState = 2;
					PlayerState[iNowPokerGroup - 1].ShowWinState(true, 1, "word_6");
					PlayerState[iNowPokerGroup - 1].SetFinalState(3);
				}
				else
				{
					if (iNowGetPokerNumberSum[(iNowPokerGroup - 1)] == 21)
					{
						//莊家21點且玩家21點
						if (iNowGetPokerSum[4] == 2 && iNowGetPokerSum[(iNowPokerGroup - 1)] == 2 && (iSeparateSum == 1))
						{
							// Both two-card 21 with a single hand: even money pays 2 times the
							// stake, otherwise it is a push.
							if (bSameMoney == true)
							{
								m_nTotalWin += (int)(iPokerGroupBet[iNowPokerGroup - 1, 0] * 2);
								m_GameControl.scoreValue = m_nTotalWin;
								Game31SoundMgr.m_Instance.PlaySound(8);
								iGameWinState = 3;//贏
								PlayerState[iNowPokerGroup - 1].ShowWinState(true, 3, " ");
								PlayerState[iNowPokerGroup - 1].WinShowBet(false);   // false 表示一般贏法
								PlayerState[iNowPokerGroup - 1].SetFinalState(1);
							}
							else
							{
								m_nTotalWin += iPokerGroupBet[iNowPokerGroup - 1, 0];
								m_GameControl.scoreValue = m_nTotalWin;
								Game31SoundMgr.m_Instance.PlaySound(9);
								iGameWinState = 2;//和局
								PlayerState[iNowPokerGroup - 1].ShowWinState(true, 1, "word_6");
								PlayerState[iNowPokerGroup - 1].SetFinalState(3);
							}
						}
						else if (iNowGetPokerSum[4] == 2 && iNowGetPokerSum[(iNowPokerGroup - 1)] == 2 && (iSeparateSum > 1))
						{
							//分牌運算過的21點沒有Bonus
							Game31SoundMgr.m_Instance.PlaySound(7);
							// Both two-card 21 after a split: the hand is scored as a loss.
							iGameWinState = 1;
							PlayerState[iNowPokerGroup - 1].ShowWinState(true, 1, "word_5");
							PlayerState[iNowPokerGroup - 1].SetFinalState(2);
						}
						else if (iNowGetPokerSum[4] > 2 && iNowGetPokerSum[iNowPokerGroup - 1] > 2)
						{
							// Both at 21 with three or more cards each: a push.
							if (bDoublePoker[iNowPokerGroup - 1])
							{
								m_nTotalWin += iPokerGroupBet[iNowPokerGroup - 1, 0] * 2;
							}
							else
							{
								m_nTotalWin += iPokerGroupBet[iNowPokerGroup - 1, 0];
							}
							m_GameControl.scoreValue = m_nTotalWin;
							Game31SoundMgr.m_Instance.PlaySound(9);
							iGameWinState = 2;
							PlayerState[iNowPokerGroup - 1].ShowWinState(true, 1, "word_6");
							PlayerState[iNowPokerGroup - 1].SetFinalState(3);
						}
						else if (iNowGetPokerSum[4] > 2 && iNowGetPokerSum[(iNowPokerGroup - 1)] == 2 && (iSeparateSum == 1))
						{
							// Player natural against a banker 21 of three or more cards: a win
							// paying 2.5 times, so 1000 returns 2000 + 500 = 2500, or 2 times with
							// even money.
							BJWin = false;
							if (bSameMoney == true)
							{
								m_nTotalWin += (int)((iPokerGroupBet[iNowPokerGroup - 1, 0] * 2));
								m_GameControl.scoreValue = m_nTotalWin;
							}
							else
							{
								BJWin = true;
								m_nTotalWin += (int)((iPokerGroupBet[iNowPokerGroup - 1, 0] * 2) + (iPokerGroupBet[iNowPokerGroup - 1, 0] / 2));
								m_GameControl.scoreValue = m_nTotalWin;
							}
							Game31SoundMgr.m_Instance.PlaySound(8);
							iGameWinState = 3;//贏
							PlayerState[iNowPokerGroup - 1].ShowWinState(true, 3, " ");
							PlayerState[iNowPokerGroup - 1].WinShowBet(BJWin);
							PlayerState[iNowPokerGroup - 1].SetFinalState(1);
						}
						else if (iNowGetPokerSum[4] > 2 && iNowGetPokerSum[(iNowPokerGroup - 1)] == 2 && (iSeparateSum > 1))
						{                                        //只有一般玩法有Bonus
							// A split hand's two-card 21 against a banker's multi-card 21 is only
							// a push.
							m_nTotalWin += iPokerGroupBet[iNowPokerGroup - 1, 0];
							m_GameControl.scoreValue = m_nTotalWin;
							Game31SoundMgr.m_Instance.PlaySound(9);
							iGameWinState = 2;//和局
							PlayerState[iNowPokerGroup - 1].ShowWinState(true, 1, "word_6");
							PlayerState[iNowPokerGroup - 1].SetFinalState(3);
						}
						else if (iNowGetPokerSum[4] == 2 && iNowGetPokerSum[(iNowPokerGroup - 1)] > 2)
						{
							// Banker natural against a player's multi-card 21: a loss.
							Game31SoundMgr.m_Instance.PlaySound(7);
							iGameWinState = 1;
							PlayerState[iNowPokerGroup - 1].ShowWinState(true, 1, "word_5");
							PlayerState[iNowPokerGroup - 1].SetFinalState(2);
						}

					}
				}
			}
			else if (iNowGetPokerNumberSum[4] < iNowGetPokerNumberSum[(iNowPokerGroup - 1)] && !bIsOver21[iNowPokerGroup - 1] && !bIsOver21[4])
			{//玩家贏
				// Player higher: a two-card 21 is scored here as a natural, paying 2.5 times only
				// without splits and without even money.
				if (iNowGetPokerNumberSum[(iNowPokerGroup - 1)] == 21 && iNowGetPokerSum[(iNowPokerGroup - 1)] == 2)
				{
					BJWin = false;
					if (iSeparateSum == 1)
					{
						if (bSameMoney == true)
						{
							m_nTotalWin += (int)(iPokerGroupBet[iNowPokerGroup - 1, 0] * 2);
						}
						else
						{
							BJWin = true;
							m_nTotalWin += (int)(iPokerGroupBet[iNowPokerGroup - 1, 0] * 2) + (int)(iPokerGroupBet[iNowPokerGroup - 1, 0] / 2);
						}
					}
					else
					{
						m_nTotalWin += (int)(iPokerGroupBet[iNowPokerGroup - 1, 0] * 2);
					}
					m_GameControl.scoreValue = m_nTotalWin;
					Game31SoundMgr.m_Instance.PlaySound(8);
					iGameWinState = 3;//贏
					PlayerState[iNowPokerGroup - 1].ShowWinState(true, 3, " ");
					PlayerState[iNowPokerGroup - 1].WinShowBet(BJWin);
					PlayerState[iNowPokerGroup - 1].SetFinalState(1);
				}
				else
				{
					if (bDoublePoker[iNowPokerGroup - 1])
					{
						// A doubled hand that wins returns 4 times the original stake, which is
						// twice the doubled amount; 1000 doubled returns 4000.
						m_nTotalWin += (int)(iPokerGroupBet[(iNowPokerGroup - 1), 0] * 4);
					}
					else
					{
						m_nTotalWin += (int)(iPokerGroupBet[(iNowPokerGroup - 1), 0] * 2);
					}
					m_GameControl.scoreValue = m_nTotalWin;
					Game31SoundMgr.m_Instance.PlaySound(8);
					iGameWinState = 3;//贏
					PlayerState[iNowPokerGroup - 1].ShowWinState(true, 3, " ");
					PlayerState[iNowPokerGroup - 1].WinShowBet(false);
					PlayerState[iNowPokerGroup - 1].SetFinalState(1);
				}
			}
			else if (!bIsOver21[iNowPokerGroup - 1] && bIsOver21[4])
			{//玩家贏
				// Banker bust with the player standing: the same payout rules as a higher player
				// total.
				BJWin = false;
				if (iNowGetPokerNumberSum[(iNowPokerGroup - 1)] == 21 && iNowGetPokerSum[(iNowPokerGroup - 1)] == 2 && (iSeparateSum == 1))
				{
					BJWin = true;
					if (bSameMoney == true)
					{
						m_nTotalWin += (int)(iPokerGroupBet[iNowPokerGroup - 1, 0] * 2);
					}
					else
					{
						m_nTotalWin += (int)(iPokerGroupBet[iNowPokerGroup - 1, 0] * 2) + (int)(iPokerGroupBet[iNowPokerGroup - 1, 0] / 2);
					}
					m_GameControl.scoreValue = m_nTotalWin;
				}
				else if (iNowGetPokerNumberSum[(iNowPokerGroup - 1)] == 21 && iNowGetPokerSum[(iNowPokerGroup - 1)] == 2 && (iSeparateSum > 1))
				{
					m_nTotalWin += (int)(iPokerGroupBet[iNowPokerGroup - 1, 0] * 2);
					m_GameControl.scoreValue = m_nTotalWin;
				}
				else
				{
					if (bDoublePoker[iNowPokerGroup - 1])
					{
						m_nTotalWin += (int)(iPokerGroupBet[iNowPokerGroup - 1, 0] * 4);
					}
					else
					{
						m_nTotalWin += (int)(iPokerGroupBet[iNowPokerGroup - 1, 0] * 2);
					}
					m_GameControl.scoreValue = m_nTotalWin;
				}
				Game31SoundMgr.m_Instance.PlaySound(8);
				iGameWinState = 3;//贏
				PlayerState[iNowPokerGroup - 1].ShowWinState(true, 3, " ");
				PlayerState[iNowPokerGroup - 1].WinShowBet(BJWin);
				PlayerState[iNowPokerGroup - 1].SetFinalState(1);
			}
			else if ((bIsOver21[iNowPokerGroup - 1] && !bIsOver21[4]) || (bIsOver21[iNowPokerGroup - 1] && bIsOver21[4]))
			{
				// A busted player hand loses whether or not the banker also bust.
				Game31SoundMgr.m_Instance.PlaySound(7);
				iGameWinState = 1;//輸
				PlayerState[iNowPokerGroup - 1].ShowWinState(true, 1, "word_5");
				PlayerState[iNowPokerGroup - 1].SetFinalState(2);
			}
			// Every branch chains into step 41, which plays the result sound and moves to chip
			// animation.
			iGameFlag = 41;
			m_GameScene = GAME_SCENE.WaitDelayTime;
		}

		/// <summary>
		/// End-of-round reset. Unlike Initial, it keeps row 0 of iPokerGroupBet for KeepBet and
		/// leaves isFirstIntoGame and the chips alone.
		/// </summary>
		private void Reset()
		{
			iServerSeparateIndex.Clear();
			//莊家狀態重置
			BankerState_m.Reset();

			//玩家狀態重置
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++)
			{
				PlayerState[SetIndex_i].Reset();
				if (SetIndex_i == 0)
				{
					PlayerState[SetIndex_i].SetCardZonePosition(1, 1, iNowPokerGroup, false);
				}
				else
				{
					PlayerState[SetIndex_i].gameObject.SetActive(false);
				}
				PlayerState[SetIndex_i].SetBtnBetZoneAnimActive_Normal(false, 1);
				PlayerState[SetIndex_i].setBetAllCount_Normal(0);
				PlayerState[SetIndex_i].setBetAllCount_Pair(0);
			}
			//變數初始化
			m_nTotalWin = 0;
			m_nTotalBet = 0;
			m_nTotalNormalBet = 0;
			m_nTotalPairBet = 0;
			iGameStateFlag = 1;
			iGameFlag = 10;
			m_nTimeCount = 0;
			iPokerNowCardNum_Banker = 0;
			iGameWinState = 0;
			// Bonus amounts are zeroed outside test mode; only a new 46 packet can make the next
			// round pay one.
			if (!m_bIsTestMode)
			{
				i777BonusMoney = 0;
				iStraightFlushBonusMoney = 0;
			}
			HasAce_Player = false;
			HasAce_Banker = false;
			bSameMoney = false;
			isPlaying = false;
			BetState = true;
			m_BetArea.ShowBetArea(m_TempSpriteName);
			isNormalBetting = true;
			isPairBetting = true;
			m_Btn1000.enabled = true;
			m_Btn5000.enabled = true;
			m_Btn10000.enabled = true;
			m_Btn50000.enabled = true;
			bCapitulate = false;
			MessageBox.SetActive(false);
			NextStepBtn.SetActive(false);
			btn_Capitulate.isEnabled = false;
			btn_GetOne.isEnabled = false;
			btn_Stop.isEnabled = false;
			btn_Separate.isEnabled = false;
			btn_Double.isEnabled = false;
			iNowPokerGroup = 1;
			iNowPokerSum = 0;
			iSeparateSum = 1;
			m_GameControl.totalBetValue = 0;

			//遊戲參數初始化
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++)
			{
				for (SetIndex_j = 0; SetIndex_j < 8; SetIndex_j++)
					iPlayerPoker[SetIndex_i, SetIndex_j] = 0;
			}

			for (SetIndex_i = 0; SetIndex_i < 8; SetIndex_i++)
			{
				iBankerPoker[SetIndex_i] = 0;
			}

			for (SetIndex_i = 0; SetIndex_i < 5; SetIndex_i++)
			{

				iNowGetPokerSum[SetIndex_i] = 0;

			}
			for (SetIndex_i = 0; SetIndex_i < 5; SetIndex_i++)
			{
				iNowGetPokerNumberSum[SetIndex_i] = 0;
			}
			// Starts at row 1, keeping last round's opening normal stake.
			for (SetIndex_i = 1; SetIndex_i < 4; SetIndex_i++)
			{
				for (SetIndex_j = 0; SetIndex_j < 2; SetIndex_j++)
				{
					iPokerGroupBet[SetIndex_i, SetIndex_j] = 0;
				}
			}
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++)
			{
				bInsuranceBet[SetIndex_i] = false;
				bDoublePoker[SetIndex_i] = false;
			}
			for (SetIndex_i = 0; SetIndex_i < 5; SetIndex_i++)
			{
				bIsOver21[SetIndex_i] = false;
			}

			// Restores the opening pair bet saved by RecvFirstGetCard, because a split hand's pair
			// bet written into row 0 can replace it.
			iPokerGroupBet[0, 1] = m_nTempPairBet;
		}

		/// <summary>
		/// Called after a split's rearrangement animation. It lays out the hand views for the new
		/// hand count, shows the single remaining card of each affected hand, and charges and shows
		/// the new hand's stake.
		/// </summary>
		public void GroupAnimOver()
		{
			Player_Card_ForS = 0;
			// Every affected hand now holds the one card from the split pair, so one value and one
			// ace flag serve them all.
			Player_Card_ForS = (iPlayerPoker[iNowPokerGroup - 1, 0] - 1) / 4 + 1;
			if (Player_Card_ForS > 10)
				Player_Card_ForS = 10;

			if (Player_Card_ForS == 1)
				HasAce_Player = true;

			if (iSeparateSum == 2)
			{
				PlayerState[0].SetCardZonePosition(iSeparateSum, 1, iNowPokerGroup, true);
				PlayerState[1].SetCardZonePosition(iSeparateSum, 2, iNowPokerGroup, true);

				PlayerState[0].CloseCard(iNowPokerSum + 1);
				iNowGetPokerNumberSum[iNowPokerGroup - 1] = Player_Card_ForS;
				iNowGetPokerNumberSum[iNowPokerGroup] = Player_Card_ForS;

				PlayerState[0].ShowCard(iNowPokerSum, iPlayerPoker[iNowPokerGroup - 1, iNowPokerSum - 1], iNowGetPokerNumberSum[(iNowPokerGroup - 1)],
											HasAce_Player, true, false, true);
				PlayerState[1].ShowCard(iNowPokerSum, iPlayerPoker[iNowPokerGroup, iNowPokerSum - 1], iNowGetPokerNumberSum[iNowPokerGroup],
											HasAce_Player, true, false, true);
				PlayerState[1].gameObject.SetActive(true);
				// The new hand's normal stake is added to the round total here, after the split
				// animation rather than when the reply arrived.
				m_nTotalBet += iPokerGroupBet[iNowPokerGroup, 0];
				m_GameControl.totalBetValue = m_nTotalBet;
				PlayerState[1].CalculateChips_Normal(iPokerGroupBet[1, 0]);
				PlayerState[1].ShowBetChips_Normal(iPokerGroupBet[1, 0], true, 0, false, true);
			}
			else if (iSeparateSum == 3)
			{
				// With three hands the stake that is charged depends on where the split happened,
				// but the chips are always drawn on view 2, the last position.
				if (iNowPokerGroup == 1)
				{
					PlayerState[0].SetCardZonePosition(iSeparateSum, 1, iNowPokerGroup, true);
					PlayerState[1].SetCardZonePosition(iSeparateSum, 2, iNowPokerGroup, true);
					PlayerState[2].SetCardZonePosition(iSeparateSum, 3, iNowPokerGroup, true);

					PlayerState[2].gameObject.SetActive(true);
					iNowGetPokerNumberSum[iNowPokerGroup - 1] = Player_Card_ForS;
					iNowGetPokerNumberSum[iNowPokerGroup] = Player_Card_ForS;
					iNowGetPokerNumberSum[iNowPokerGroup + 1] = Player_Card_ForS;

					PlayerState[0].ShowCard(iNowPokerSum, iPlayerPoker[iNowPokerGroup - 1, iNowPokerSum - 1], iNowGetPokerNumberSum[(iNowPokerGroup - 1)],
												HasAce_Player, true, false, true);
					PlayerState[1].ShowCard(iNowPokerSum, iPlayerPoker[iNowPokerGroup, iNowPokerSum - 1], iNowGetPokerNumberSum[iNowPokerGroup],
												HasAce_Player, true, false, true);
					PlayerState[2].ShowCard(iNowPokerSum, iPlayerPoker[(iNowPokerGroup + 1), iNowPokerSum - 1], iNowGetPokerNumberSum[iNowPokerGroup + 1],
												HasAce_Player, true, false, true);

					PlayerState[0].CloseCard(iNowPokerSum + 1);
					m_nTotalBet += iPokerGroupBet[iNowPokerGroup + 1, 0];
				}
				else if (iNowPokerGroup == 2)
				{

					PlayerState[0].SetCardZonePosition(iSeparateSum, 1, iNowPokerGroup, false);
					PlayerState[1].SetCardZonePosition(iSeparateSum, 2, iNowPokerGroup, true);
					PlayerState[2].SetCardZonePosition(iSeparateSum, 3, iNowPokerGroup, true);
					PlayerState[2].gameObject.SetActive(true);
					iNowGetPokerNumberSum[iNowPokerGroup - 1] = Player_Card_ForS;
					iNowGetPokerNumberSum[iNowPokerGroup] = Player_Card_ForS;

					PlayerState[1].ShowCard(iNowPokerSum, iPlayerPoker[iNowPokerGroup - 1, iNowPokerSum - 1], iNowGetPokerNumberSum[(iNowPokerGroup - 1)],
												HasAce_Player, true, false, true);
					PlayerState[2].ShowCard(iNowPokerSum, iPlayerPoker[iNowPokerGroup, iNowPokerSum - 1], iNowGetPokerNumberSum[iNowPokerGroup],
													HasAce_Player, true, false, true);

					PlayerState[1].CloseCard(iNowPokerSum + 1);
					m_nTotalBet += iPokerGroupBet[iNowPokerGroup, 0];

				}
				m_GameControl.totalBetValue = m_nTotalBet;
				PlayerState[2].CalculateChips_Normal(iPokerGroupBet[2, 0]);
				PlayerState[2].ShowBetChips_Normal(iPokerGroupBet[2, 0], true, 0, false, true);
			}
			else if (iSeparateSum == 4)
			{
				if (iNowPokerGroup == 1)
				{
					PlayerState[0].SetCardZonePosition(iSeparateSum, 1, iNowPokerGroup, true);
					PlayerState[1].SetCardZonePosition(iSeparateSum, 2, iNowPokerGroup, true);
					PlayerState[2].SetCardZonePosition(iSeparateSum, 3, iNowPokerGroup, true);
					PlayerState[3].SetCardZonePosition(iSeparateSum, 4, iNowPokerGroup, true);

					PlayerState[3].gameObject.SetActive(true);
					iNowGetPokerNumberSum[iNowPokerGroup - 1] = Player_Card_ForS;
					iNowGetPokerNumberSum[iNowPokerGroup] = Player_Card_ForS;
					iNowGetPokerNumberSum[iNowPokerGroup + 1] = Player_Card_ForS;
					iNowGetPokerNumberSum[iNowPokerGroup + 2] = Player_Card_ForS;
					PlayerState[0].ShowCard(iNowPokerSum, iPlayerPoker[iNowPokerGroup - 1, iNowPokerSum - 1], iNowGetPokerNumberSum[iNowPokerGroup - 1],
											HasAce_Player, true, false, true);
					PlayerState[1].ShowCard(iNowPokerSum, iPlayerPoker[iNowPokerGroup, iNowPokerSum - 1], iNowGetPokerNumberSum[iNowPokerGroup],
											HasAce_Player, true, false, true);
					PlayerState[2].ShowCard(iNowPokerSum, iPlayerPoker[iNowPokerGroup + 1, iNowPokerSum - 1], iNowGetPokerNumberSum[iNowPokerGroup + 1],
													HasAce_Player, true, false, true);
					PlayerState[3].ShowCard(iNowPokerSum, iPlayerPoker[(iNowPokerGroup + 2), iNowPokerSum - 1], iNowGetPokerNumberSum[iNowPokerGroup + 2],
													HasAce_Player, true, false, true);
					PlayerState[0].CloseCard(iNowPokerSum + 1);
					m_nTotalBet += iPokerGroupBet[iNowPokerGroup + 2, 0];
				}
				else if (iNowPokerGroup == 2)
				{
					PlayerState[0].SetCardZonePosition(iSeparateSum, 1, iNowPokerGroup, false);
					PlayerState[1].SetCardZonePosition(iSeparateSum, 2, iNowPokerGroup, true);
					PlayerState[2].SetCardZonePosition(iSeparateSum, 3, iNowPokerGroup, true);
					PlayerState[3].SetCardZonePosition(iSeparateSum, 4, iNowPokerGroup, true);
					PlayerState[3].gameObject.SetActive(true);
					iNowGetPokerNumberSum[iNowPokerGroup - 1] = Player_Card_ForS;
					iNowGetPokerNumberSum[iNowPokerGroup] = Player_Card_ForS;
					iNowGetPokerNumberSum[iNowPokerGroup + 1] = Player_Card_ForS;

					PlayerState[1].ShowCard(iNowPokerSum, iPlayerPoker[iNowPokerGroup - 1, iNowPokerSum - 1], iNowGetPokerNumberSum[(iNowPokerGroup - 1)],
												HasAce_Player, true, false, true);
					PlayerState[2].ShowCard(iNowPokerSum, iPlayerPoker[iNowPokerGroup, iNowPokerSum - 1], iNowGetPokerNumberSum[iNowPokerGroup],
													HasAce_Player, true, false, true);
					PlayerState[3].ShowCard(iNowPokerSum, iPlayerPoker[(iNowPokerGroup + 1), iNowPokerSum - 1], iNowGetPokerNumberSum[iNowPokerGroup + 1],
													HasAce_Player, true, false, true);

					PlayerState[1].CloseCard(iNowPokerSum + 1);
					m_nTotalBet += iPokerGroupBet[(iNowPokerGroup + 1), 0];
				}
				else if (iNowPokerGroup == 3)
				{
					PlayerState[0].SetCardZonePosition(iSeparateSum, 1, iNowPokerGroup, false);
					PlayerState[1].SetCardZonePosition(iSeparateSum, 2, iNowPokerGroup, false);
					PlayerState[2].SetCardZonePosition(iSeparateSum, 3, iNowPokerGroup, true);
					PlayerState[3].SetCardZonePosition(iSeparateSum, 4, iNowPokerGroup, true);
					PlayerState[3].gameObject.SetActive(true);
					iNowGetPokerNumberSum[iNowPokerGroup - 1] = Player_Card_ForS;
					iNowGetPokerNumberSum[iNowPokerGroup] = Player_Card_ForS;


					PlayerState[2].ShowCard(iNowPokerSum, iPlayerPoker[iNowPokerGroup - 1, iNowPokerSum - 1], iNowGetPokerNumberSum[(iNowPokerGroup - 1)],
												HasAce_Player, true, false, true);
					PlayerState[3].ShowCard(iNowPokerSum, iPlayerPoker[iNowPokerGroup, iNowPokerSum - 1], iNowGetPokerNumberSum[iNowPokerGroup],
													HasAce_Player, true, false, true);

					PlayerState[2].CloseCard(iNowPokerSum + 1);
					m_nTotalBet += iPokerGroupBet[iNowPokerGroup, 0];
				}
				m_GameControl.totalBetValue = m_nTotalBet;
				PlayerState[3].CalculateChips_Normal(iPokerGroupBet[3, 0]);
				PlayerState[3].ShowBetChips_Normal(iPokerGroupBet[3, 0], true, 0, false, true);
			}
		}


		/// <summary>
		/// Counts each hand's split animation; when all iSeparateSum hands have reported,
		/// WaitSeperateOver continues the flow.
		/// </summary>
		public void SeperateAnimOver()
		{
			AnimOverCount++;
			if (AnimOverCount == iSeparateSum)
			{
				AnimOverCount = 0;
				// 顯示播完的動畫等User按按鈕
				m_GameScene = GAME_SCENE.WaitSeperateOver;
			}
		}
		#region 網路連線
		/// <summary>
		/// First server packet for the game: the machine number from bytes 1 and 2, the balance
		/// from the lobby, then a full Initial.
		/// </summary>
		public override void gameInitialData(byte[] data)
		{
			m_nMachineNumber = ServiceHardSocket.bytetoInt(data[1], data[2]);
			m_nTotalMoney = Lobby.BasicInfo.Money;
			m_GameControl.machineNo = m_nMachineNumber;
			Initial();
			RecordView.m_SpeUIScrollBar.value = 0f;
			RecordView.hide();
			Game31SoundMgr.m_Instance.PlayMusic(0, 0);
		}
		/// <summary>
		/// Leaving the game only stops the background music.
		/// </summary>
		public override void backToSelector()
		{
			Game31SoundMgr.m_Instance.StopMusic(0);
		}
		/// <summary>
		/// Dispatches by the command byte in data[0]; codes not listed here are ignored.
		/// </summary>
		public override void NetworkHandle(ref byte[] data)
		{
			switch ((int)data[0])
			{

				case 11:
					RecvToRefreshRecord(ref data);
					break;

				case 20:
					RecvBetFail(ref data);
					break;

				case 24:
					RecvToDoubleCard(ref data);
					break;

				case 31:
					RecvFirstGetCard(ref data);
					break;

				case 33:
					RecvGetNewOneCard(ref data);
					break;

				case 34:
					RecvToSeparateCard(ref data);
					break;

				case 35:
					RecvToPairForGetNewCard(ref data);
					break;

				case 39:
					RecvToStopCard(ref data);
					break;

				case 40:
					RecvToInsuranceCard(ref data);
					break;
				// 取得777及Straight Flush大獎金額
				case 45:
					// Packet 45 carries the displayed bonus amounts as two 4-byte integers: 777
					// from bytes 1 to 4, straight flush from bytes 5 to 8.
					ThreeofSeven.text =
						ServiceHardSocket.bytetoInt(data[1], data[2], data[3], data[4]).ToString();
					StraightFlush.text =
							ServiceHardSocket.bytetoInt(data[5], data[6], data[7], data[8]).ToString();
					break;
				case 46:
					// Packet 46 carries a bonus won this round: byte 1 equal to 0 means the 777
					// amount, any other value the straight-flush amount, read from bytes 2 to 5.
					if (data[1] == 0)
						i777BonusMoney = ServiceHardSocket.bytetoInt(data[2], data[3], data[4], data[5]);
					else
						iStraightFlushBonusMoney = ServiceHardSocket.bytetoInt(data[2], data[3], data[4], data[5]);
					break;
			}
		}

		/// <summary>
		/// Server refused the bet. The message string starts at byte 1; everything is reset, the
		/// message is shown, and all views and round state are initialized again.
		/// </summary>
		void RecvBetFail(ref byte[] data)
		{
			if (DebugMode)
				Debug.Log("下注失敗");
			ByteArray ba = new ByteArray((byte[])data);
			ba.position = 1;
			string a = ByteArray.readString(ba);
			Reset();
			m_GameControl.setBtnExitEnabled(true);
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++)
			{
				PlayerState[SetIndex_i].ResetChips();
			}
			// For language codes of 1 and above, the server text is used as a key for a localized
			// system message.
			if (RentetiaUtility.languageCode >= 1)
				a = RentetiaUtility.GetSystemMsg(a);
			UIMsgBox.Show(a, null, null);
			BankerState_m.Initial();
			for (SetIndex_i = 0; SetIndex_i < 4; SetIndex_i++)
			{
				PlayerState[SetIndex_i].Initial();
			}
			Initial();
			m_BetArea.gameObject.SetActive(true);
			m_GameControl.setBtnExitEnabled(true);
		}

		/// <summary>
		/// Opening reply. Bytes 1 and 2 are the player's cards, byte 3 the banker's upcard, bytes 4
		/// and 5 the accepted normal and pair bets in thousands, and bytes 6 to 9 the balance. It
		/// starts the three-card deal.
		/// </summary>
		void RecvFirstGetCard(ref byte[] data)  //伺服器傳來  弱檢查通過需求後,玩家牌組,莊家牌組,押注金額參數
		{
			iPlayerPoker[0, 0] = System.Convert.ToInt32(data[1]);   //pa
			iPlayerPoker[0, 1] = System.Convert.ToInt32(data[2]);   //pa
			iBankerPoker[0] = System.Convert.ToInt32(data[3]);    //pa
			m_iServerBet_N = System.Convert.ToInt32(data[4]) * 1000;  //伺服器回傳的上限
			m_iServerBet_P = System.Convert.ToInt32(data[5]) * 1000;
			m_nTotalMoney = ServiceHardSocket.bytetoInt(data[6], data[7], data[8], data[9]);
			// Local bets above the server's amounts are trimmed and redrawn. For example, a local
			// normal bet of 6000 with byte 4 equal to 5 becomes 5000.
			if (m_nTotalNormalBet > m_iServerBet_N && m_nTotalPairBet > m_iServerBet_P)
			{
				m_nTotalNormalBet = m_iServerBet_N;
				m_nTotalPairBet = m_iServerBet_P;
				PlayerState[0].ShowBetChips_Normal(m_nTotalNormalBet, true, 1, false, true);
				PlayerState[0].ShowBetChips_Pair(m_nTotalPairBet, true, 1, false, false, 1, 1);
			}
			else if (m_nTotalNormalBet > m_iServerBet_N && m_nTotalPairBet == m_iServerBet_P)
			{
				m_nTotalNormalBet = m_iServerBet_N;
				PlayerState[0].ShowBetChips_Normal(m_nTotalNormalBet, true, 1, false, true);
			}
			else if (m_nTotalNormalBet == m_iServerBet_N && m_nTotalPairBet > m_iServerBet_P)
			{
				m_nTotalPairBet = m_iServerBet_P;
				PlayerState[0].ShowBetChips_Pair(m_nTotalPairBet, true, 1, false, false, 1, 1);
			}

			// The round total always follows the server's accepted amounts.
			if (m_nTotalBet != m_iServerBet_N + m_iServerBet_P)
			{
				m_nTotalBet = m_iServerBet_N + m_iServerBet_P;
			}
			if (!m_bIsTestMode)
			{
				Lobby.BasicInfo.Money = m_nTotalMoney;
			}
			iPokerGroupBet[0, 0] = m_nTotalNormalBet;
			iPokerGroupBet[0, 1] = m_nTotalPairBet;
			// The opening pair bet is saved here, so Reset can restore it for KeepBet after a
			// split hand's pair bet overwrites row 0.
			m_nTempPairBet = iPokerGroupBet[0, 1];
			m_GameControl.totalBetValue = m_nTotalBet;

			iNowPokerSum = 0;
			iPokerNowCardNum_Banker = 0;
			// Point values are capped at 10 so face cards count as ten.
			Player_Card01 = (iPlayerPoker[0, 0] - 1) / 4 + 1;
			if (Player_Card01 > 10)
				Player_Card01 = 10;
			Player_Card02 = (iPlayerPoker[0, 1] - 1) / 4 + 1;
			if (Player_Card02 > 10)
				Player_Card02 = 10;
			// Two player cards and one banker card are now in hand; the dealing animation then
			// shows them one at a time.
			iNowGetPokerSum[iNowPokerGroup - 1] = 2;
			iNowGetPokerSum[4] = 1;
			iGameStateFlag = 9;
			iGameFlag = 1;
			m_GameScene = GAME_SCENE.SendCard_State1;
		}

		/// <summary>
		/// First decision after the opening deal. A natural takes the even-money question when the
		/// banker shows an ace or a 10-point card and stands otherwise; a lower total gets the
		/// decision buttons.
		/// </summary>
		void FirstcheckCard()                   //確認比牌與對子押注是否開出，並可以下一個動作
		{
			if ((Player_Card01 == 1 && Player_Card02 == 10) || (Player_Card01 == 10 && Player_Card02 == 1))
			{
				if (BankerGetOneCard == 1 || BankerGetOneCard == 10)
				{
					iGameFlag = 45;
					m_GameScene = GAME_SCENE.WaitDelayTime;
				}
				else
				{
					Stop();
				}
			}
			else if ((Player_Card01 + Player_Card02) < 21)
			{
				NextStepBtn.SetActive(true);
				btn_GetOne.isEnabled = true;
				btn_Stop.isEnabled = true;
				// Surrender is not offered once insurance has been bought.
				if (bInsuranceBet[iNowPokerGroup - 1] == false)
				{
					btn_Capitulate.isEnabled = true;
				}
				else
				{
					btn_Capitulate.isEnabled = false;
				}
				// Double is offered on an opening total of 9 to 11 with aces counted as 1, so A +
				// 8 = 9 qualifies.
				if ((Player_Card01 + Player_Card02) >= 9 && (Player_Card01 + Player_Card02) <= 11)
				{
					btn_Double.isEnabled = true;
				}
				else
				{
					btn_Double.isEnabled = false;
				}
				// Split compares capped points, so any two 10-point cards, such as a 10 and a
				// king, may be split.
				if (Player_Card01 == Player_Card02)
				{
					btn_Separate.isEnabled = true;
				}
				else
				{
					btn_Separate.isEnabled = false;
				}
			}
		}

		/// <summary>
		/// Hit reply: the card code is in byte 2. It is appended to the current hand, its points
		/// are added, and a soft 11 with an ace becomes 21 at once.
		/// </summary>
		void RecvGetNewOneCard(ref byte[] data)
		{
			iNowGetPokerSum[iNowPokerGroup - 1]++;  //一個在這OK
			iPlayerPoker[(iNowPokerGroup - 1), iNowGetPokerSum[(iNowPokerGroup - 1)] - 1] = System.Convert.ToInt32(data[2]);
			GetNewOne = (iPlayerPoker[iNowPokerGroup - 1, iNowGetPokerSum[(iNowPokerGroup - 1)] - 1] - 1) / 4 + 1;
			if (GetNewOne > 10)
				GetNewOne = 10;
			iNowGetPokerNumberSum[(iNowPokerGroup - 1)] += GetNewOne;
			if (GetNewOne == 1 && HasAce_Player == false)
			{
				HasAce_Player = true;
			}
			// An ace total of exactly 11 is turned into 21 here, and AskNextstep then scores the
			// hand as 21.
			if (HasAce_Player == true && iNowGetPokerNumberSum[(iNowPokerGroup - 1)] == 11)
			{
				iNowGetPokerNumberSum[(iNowPokerGroup - 1)] += 10;
			}

			iGameStateFlag = 9;
			iGameFlag = 3;
			m_GameScene = GAME_SCENE.SendCard_State1;
		}

		/// <summary>
		/// Banker reply: byte 1 is the round record, bytes 2 to 5 the balance, and the banker's
		/// remaining cards start at byte 7. They fill iBankerPoker from index 1, since slot 0 holds
		/// the upcard.
		/// </summary>
		void RecvToStopCard(ref byte[] data)    //為單組牌 直接結束 多組牌 觸發下一堆牌動作
		{
			OneRecord = data[1];
			m_nTotalMoney = ServiceHardSocket.bytetoInt(data[2], data[3], data[4], data[5]);
			// One card per byte from index 7 to the end: a 9-byte packet gives two cards, from
			// data[7] and data[8], and raises the banker's count by 2.
			for (SetIndex_i = 1; SetIndex_i < data.Length - 6; SetIndex_i++)
			{
				iBankerPoker[SetIndex_i] = System.Convert.ToInt32(data[6 + SetIndex_i]);
				iNowGetPokerSum[4]++;
			}
			iGameStateFlag = 9;
			iGameFlag = 2;
			m_GameScene = GAME_SCENE.SendCard_State1;

		}

		/// <summary>
		/// Double reply: the card is in byte 2 and the balance in bytes 3 to 6. A soft total is not
		/// turned into 21 here; Stop does that after the bonus checks.
		/// </summary>
		void RecvToDoubleCard(ref byte[] data)
		{
			iNowGetPokerSum[(iNowPokerGroup - 1)]++;
			iPlayerPoker[(iNowPokerGroup - 1), iNowGetPokerSum[(iNowPokerGroup - 1)] - 1] = System.Convert.ToInt32(data[2]);
			m_nTotalMoney = ServiceHardSocket.bytetoInt(data[3], data[4], data[5], data[6]);
			if (!m_bIsTestMode)
			{
				Lobby.BasicInfo.Money = m_nTotalMoney;
			}
			GetNewOne = (iPlayerPoker[iNowPokerGroup - 1, iNowGetPokerSum[(iNowPokerGroup - 1)] - 1] - 1) / 4 + 1;
			if (GetNewOne > 10)
				GetNewOne = 10;
			if (GetNewOne == 1 && HasAce_Player == false)
			{
				HasAce_Player = true;
			}
			iNowGetPokerNumberSum[(iNowPokerGroup - 1)] += GetNewOne;

			iGameStateFlag = 9;
			iGameFlag = 4;
			m_GameScene = GAME_SCENE.SendCard_State1;
		}     //為單組牌 用此結果做最終比牌 if(下一堆牌) 要發牌

		/// <summary>
		/// Insurance reply: the balance is in bytes 1 to 4, then the first decision buttons appear.
		/// </summary>
		void RecvToInsuranceCard(ref byte[] data)
		{
			m_nTotalMoney = ServiceHardSocket.bytetoInt(data[1], data[2], data[3], data[4]);
			if (!m_bIsTestMode)
			{
				Lobby.BasicInfo.Money = m_nTotalMoney;
			}
			FirstcheckCard();
		}

		/// <summary>
		/// Split reply: only the balance (bytes 5 to 8) is read. The hand count rises by one, and
		/// the cards are rearranged in WaitDelayTime step 32.
		/// </summary>
		void RecvToSeparateCard(ref byte[] data)
		{
			//===============================================================
			//////多堆牌
			m_nTotalMoney = ServiceHardSocket.bytetoInt(data[5], data[6], data[7], data[8]);
			if (!m_bIsTestMode)
			{
				Lobby.BasicInfo.Money = m_nTotalMoney;
			}
			m_nTotalPairBet = 0;
			// The current hand restarts at one card; the ace flag and pair bet are cleared for the
			// new pair question.
			iSeparateSum++;
			iNowPokerSum = 1;
			HasAce_Player = false;
			iGameFlag = 32;
			m_GameScene = GAME_SCENE.WaitDelayTime;
		}

		/// <summary>
		/// Second card of a split hand (byte 2), with the balance after the pair bet (bytes 3 to
		/// 6). The pair stake actually charged is worked out from the change in balance.
		/// </summary>
		void RecvToPairForGetNewCard(ref byte[] data)
		{
			iNowGetPokerSum[iNowPokerGroup - 1]++;
			iPlayerPoker[iNowPokerGroup - 1, iNowGetPokerSum[iNowPokerGroup - 1] - 1] = System.Convert.ToInt32(data[2]);
			int temp = m_nTotalMoney;
			m_nTotalMoney = ServiceHardSocket.bytetoInt(data[3], data[4], data[5], data[6]);
			if (!m_bIsTestMode)
			{
				Lobby.BasicInfo.Money = m_nTotalMoney;
			}
			if (DebugMode)
				Debug.Log("扣除分牌後 加押對子的金額m_nTotalMoney : " + m_nTotalMoney);
			// If the balance drop differs from the local pair bet, the drop is used. For example,
			// a balance of 100000 before, a pair bet of 5000 and 97000 reported sets the pair bet
			// to 3000.
			if (temp - m_nTotalPairBet != m_nTotalMoney)
			{
				m_nTotalPairBet = temp - m_nTotalMoney;
				PlayerState[iNowPokerGroup - 1].ShowBetChips_Pair(m_nTotalPairBet, true, 0, false, false, 1, 1);
			}
			iPokerGroupBet[iNowPokerGroup - 1, 1] = m_nTotalPairBet;
			GetNewOne = (iPlayerPoker[iNowPokerGroup - 1, iNowGetPokerSum[iNowPokerGroup - 1] - 1] - 1) / 4 + 1;
			if (GetNewOne > 10)
				GetNewOne = 10;
			// The ace flag covers either of the hand's two cards, because the split card's ace was
			// not recorded for this hand.
			if (GetNewOne == 1 || (iPlayerPoker[iNowPokerGroup - 1, iNowGetPokerSum[iNowPokerGroup - 1] - 2] - 1) / 4 + 1 == 1)
			{
				if (HasAce_Player == false)
				{
					HasAce_Player = true;
				}
			}
			iNowGetPokerNumberSum[(iNowPokerGroup - 1)] += GetNewOne;

			iGameStateFlag = 9;
			iGameFlag = 5;
			m_GameScene = GAME_SCENE.SendCard_State1;
		}

		/// <summary>
		/// Record packet: bonus displays come from bytes 3 to 6 and 7 to 10, and the 20 record
		/// bytes from bytes 11 to 30, so the packet must be at least 31 bytes long.
		/// </summary>
		void RecvToRefreshRecord(ref byte[] data)
		{
			// 取得777 and Straight Flush Bonus金額
			ThreeofSeven.text =
					ServiceHardSocket.bytetoInt(data[3], data[4], data[5], data[6]).ToString();

			StraightFlush.text =
					ServiceHardSocket.bytetoInt(data[7], data[8], data[9], data[10]).ToString();

			//移除Record數值
			byte[] temp = new byte[20];
			for (SetIndex_i = 0; SetIndex_i < 20; SetIndex_i++)
			{
				temp[SetIndex_i] = data[11 + SetIndex_i];
			}
			ByteArray ba = new ByteArray(temp);

			RecordView.RefreshRecord(ba);
		}
		#endregion

		/// <summary>
		/// Amount already committed for the pair-bet balance check: the whole round total before
		/// play, only the split hand's pair bet once play has started.
		/// </summary>
		int NowBetTotal()
		{
			if (isPlaying == false)
			{
				return m_nTotalBet;
			}
			else
				return m_nTotalPairBet;
		}

		/// <summary>
		/// Called when a chip animation ends. Once the current hand's chips stop moving, start
		/// (needing a normal stake), keep (not on the first round) and clear are re-enabled.
		/// </summary>
		public void MoveChipAnimOver(bool _isNormal)
		{
			if (!PlayerState[iNowPokerGroup - 1].ChipsIsMoving())
			{
				if (!btn_StartGame.isEnabled && m_nTotalNormalBet != 0)
					btn_StartGame.isEnabled = true;
				if (!isFirstIntoGame)
				{
					if (isNormalBetting && !btn_KeepBet.isEnabled)
						btn_KeepBet.isEnabled = true;
				}
				if (!btn_ClearBet.isEnabled)
					btn_ClearBet.isEnabled = true;
			}
		}

		/// <summary>
		/// Bet limit by lobby level: level 0 allows 1000, levels 1 to 50 allow 5000, any other
		/// level allows 50000 for normal bets and 10000 for pair bets.
		/// </summary>
		private int CheckLimit(bool _isNormal)
		{
			if (_isNormal)
			{
				if (Lobby.BasicInfo.Level == 0)
				{
					LimitBetMoney_N = 1000;
				}
				else if (Lobby.BasicInfo.Level > 0 && Lobby.BasicInfo.Level <= 50)
				{
					LimitBetMoney_N = 5000;
				}
				else
				{
					LimitBetMoney_N = 50000;
				}
				return LimitBetMoney_N;
			}
			else
			{
				if (Lobby.BasicInfo.Level == 0)
				{
					LimitBetMoney_P = 1000;
				}
				else if (Lobby.BasicInfo.Level > 0 && Lobby.BasicInfo.Level <= 50)
				{
					LimitBetMoney_P = 5000;
				}
				else
				{
					LimitBetMoney_P = 10000;
				}
				return LimitBetMoney_P;
			}
		}



		/// <summary>
		/// Chip buttons pick the cursor chip; a click on a bet zone adds that chip to the normal or
		/// pair bet. Each accepted chip disables start, clear and keep until MoveChipAnimOver sees
		/// the chips stop.
		/// </summary>
		public void OnBetClick(GameObject obj)
		{
			switch (obj.name)
			{
				case "btn1000":
					if (BetState == true)
					{
						if (isNormalBetting && !PlayerState[0].SendBtnBetZoneActive_Normal())
						{
							PlayerState[0].SetBtnBetZoneActive_Normal(true);
						}
						// Choosing a chip also reactivates any bet zone that is off while that
						// kind of bet is still open.
						if (isPairBetting && !PlayerState[iNowPokerGroup - 1].SendBtnBetZoneActive_Pair())
						{
							PlayerState[iNowPokerGroup - 1].SetBtnBetZoneActive_Pair(true);
						}
						Game31SoundMgr.m_Instance.PlaySound(1);
						m_CursorSprite.spriteName = "c_1k";
						m_TempSpriteName = m_CursorSprite.spriteName;
					}
					break;
				case "btn5000":
					if (BetState == true)
					{
						if (isNormalBetting && !PlayerState[0].SendBtnBetZoneActive_Normal())
						{
							PlayerState[0].SetBtnBetZoneActive_Normal(true);
						}
						if (isPairBetting && !PlayerState[iNowPokerGroup - 1].SendBtnBetZoneActive_Pair())
						{
							PlayerState[iNowPokerGroup - 1].SetBtnBetZoneActive_Pair(true);
						}
						Game31SoundMgr.m_Instance.PlaySound(1);
						m_CursorSprite.spriteName = "c_5k";
						m_TempSpriteName = m_CursorSprite.spriteName;
					}
					break;
				case "btn10000":
					if (BetState == true)
					{
						if (isNormalBetting && !PlayerState[0].SendBtnBetZoneActive_Normal())
						{
							PlayerState[0].SetBtnBetZoneActive_Normal(true);
						}
						if (isPairBetting && !PlayerState[iNowPokerGroup - 1].SendBtnBetZoneActive_Pair())
						{
							PlayerState[iNowPokerGroup - 1].SetBtnBetZoneActive_Pair(true);
						}
						Game31SoundMgr.m_Instance.PlaySound(1);
						m_CursorSprite.spriteName = "c_10k";
						m_TempSpriteName = m_CursorSprite.spriteName;
					}
					break;
				case "btn50000":
					if (BetState == true)
					{
						if (isNormalBetting && !PlayerState[0].SendBtnBetZoneActive_Normal())
						{
							PlayerState[0].SetBtnBetZoneActive_Normal(true);
						}
						if (isPairBetting && !PlayerState[iNowPokerGroup - 1].SendBtnBetZoneActive_Pair())
						{
							PlayerState[iNowPokerGroup - 1].SetBtnBetZoneActive_Pair(true);
						}
						Game31SoundMgr.m_Instance.PlaySound(1);
						m_CursorSprite.spriteName = "c_50k";
						m_TempSpriteName = m_CursorSprite.spriteName;
					}
					break;
				// Normal bet zone: outside test mode a chip needs enough balance beyond the round
				// total and must keep the bet within CheckLimit.
				case "PlayBg":
					if (BetState == true && isNormalBetting == true) //下注一般賠率
					{
						if (m_CursorSprite.spriteName == "c_1k")
						{
							if (!m_bIsTestMode)
							{
								if (Lobby.BasicInfo.Money - m_nTotalBet >= 1000)
								{
									// The limit test allows a chip while the bet plus the chip
									// fits. With a limit of 5000, the fifth 1000 chip brings the
									// bet to 5000 and a sixth is refused.
									if (m_nTotalNormalBet <= CheckLimit(true) - 1000)
									{
										Game31SoundMgr.m_Instance.PlaySound(2);
										m_nTotalNormalBet += 1000;
										m_nTotalBet += 1000;
										//顯示籌碼圖片
										PlayerState[0].ShowBetChips_Normal(m_nTotalNormalBet, true, 1, true, true);
										//總下注金額表示
										m_GameControl.totalBetValue = m_nTotalBet;
										//開始押注按鈕啟動
										if (btn_StartGame.isEnabled)
											btn_StartGame.isEnabled = false;
										//清除押注按鈕啟動
										if (btn_ClearBet.isEnabled)
											btn_ClearBet.isEnabled = false;
										//保留押注按鈕啟動
										if (btn_KeepBet.isEnabled)
											btn_KeepBet.isEnabled = false;
									}
									else
									{
										UIMsgBox.Show(OverBet_str, null, null);
									}
								}
								else
								{
									UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
								}
							}
							else
							{
								// Test mode uses a fixed normal limit of 50000 in place of the
								// level-based one.
								if (m_nTotalNormalBet <= 49000)
								{
									Game31SoundMgr.m_Instance.PlaySound(2);
									m_nTotalNormalBet += 1000;
									m_nTotalBet += 1000;
									//顯示籌碼圖片
									PlayerState[0].ShowBetChips_Normal(m_nTotalNormalBet, true, 1, true, true);
									//總下注金額表示
									m_GameControl.totalBetValue = m_nTotalBet;
									//開始押注按鈕啟動
									if (btn_StartGame.isEnabled)
									{
										btn_StartGame.isEnabled = false;
									}
									//清除押注按鈕啟動
									if (btn_ClearBet.isEnabled)
									{
										btn_ClearBet.isEnabled = false;
									}
									//保留押注按鈕啟動
									if (btn_KeepBet.isEnabled)
									{
										btn_KeepBet.isEnabled = false;
									}
								}
								else
								{
									UIMsgBox.Show(OverBet_str, null, null);
								}

							}
						}
						else if (m_CursorSprite.spriteName == "c_5k")
						{
							if (!m_bIsTestMode)
							{
								if (Lobby.BasicInfo.Money - m_nTotalBet >= 5000)
								{
									if (m_nTotalNormalBet <= CheckLimit(true) - 5000)
									{
										Game31SoundMgr.m_Instance.PlaySound(2);
										m_nTotalNormalBet += 5000;
										m_nTotalBet += 5000;
										//顯示籌碼圖片
										PlayerState[0].ShowBetChips_Normal(m_nTotalNormalBet, true, 2, true, true);
										//總下注金額表示
										m_GameControl.totalBetValue = m_nTotalBet;

										//開始押注按鈕啟動
										if (btn_StartGame.isEnabled)
											btn_StartGame.isEnabled = false;
										//清除押注按鈕啟動
										if (btn_ClearBet.isEnabled)
											btn_ClearBet.isEnabled = false;
										//保留押注按鈕啟動
										if (btn_KeepBet.isEnabled)
											btn_KeepBet.isEnabled = false;
									}
									else
									{
										UIMsgBox.Show(OverBet_str, null, null);
									}
								}
								else
								{
									UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
								}
							}
							else
							{
								if (m_nTotalNormalBet <= 45000)
								{
									Game31SoundMgr.m_Instance.PlaySound(2);
									m_nTotalNormalBet += 5000;
									m_nTotalBet += 5000;
									//顯示籌碼圖片
									PlayerState[0].ShowBetChips_Normal(m_nTotalNormalBet, true, 2, true, true);
									//總下注金額表示
									m_GameControl.totalBetValue = m_nTotalBet;

									//開始押注按鈕啟動
									if (btn_StartGame.isEnabled)
									{
										btn_StartGame.isEnabled = false;
									}
									//清除押注按鈕啟動
									if (btn_ClearBet.isEnabled)
									{
										btn_ClearBet.isEnabled = false;
									}
									//保留押注按鈕啟動
									if (btn_KeepBet.isEnabled)
									{
										btn_KeepBet.isEnabled = false;
									}
								}
								else
								{
									UIMsgBox.Show(OverBet_str, null, null);
								}
							}
						}
						else if (m_CursorSprite.spriteName == "c_10k")
						{
							if (!m_bIsTestMode)
							{
								if (Lobby.BasicInfo.Money - m_nTotalBet >= 10000)
								{
									if (m_nTotalNormalBet <= CheckLimit(true) - 10000)
									{
										Game31SoundMgr.m_Instance.PlaySound(2);
										m_nTotalNormalBet += 10000;
										m_nTotalBet += 10000;
										//顯示籌碼圖片
										PlayerState[0].ShowBetChips_Normal(m_nTotalNormalBet, true, 3, true, true);
										//總下注金額表示
										m_GameControl.totalBetValue = m_nTotalBet;

										//開始押注按鈕啟動
										if (btn_StartGame.isEnabled)
											btn_StartGame.isEnabled = false;
										//清除押注按鈕啟動
										if (btn_ClearBet.isEnabled)
											btn_ClearBet.isEnabled = false;
										//保留押注按鈕啟動
										if (btn_KeepBet.isEnabled)
											btn_KeepBet.isEnabled = false;
									}
									else
									{
										UIMsgBox.Show(OverBet_str, null, null);
									}
								}
								else
								{
									UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
								}
							}
							else
							{
								if (m_nTotalNormalBet <= 40000)
								{
									Game31SoundMgr.m_Instance.PlaySound(2);
									m_nTotalNormalBet += 10000;
									m_nTotalBet += 10000;
									//顯示籌碼圖片
									PlayerState[0].ShowBetChips_Normal(m_nTotalNormalBet, true, 3, true, true);
									//總下注金額表示
									m_GameControl.totalBetValue = m_nTotalBet;

									//開始押注按鈕啟動
									if (btn_StartGame.isEnabled)
									{
										btn_StartGame.isEnabled = false;
									}
									//清除押注按鈕啟動
									if (btn_ClearBet.isEnabled)
									{
										btn_ClearBet.isEnabled = false;
									}
									//保留押注按鈕啟動
									if (btn_KeepBet.isEnabled)
									{
										btn_KeepBet.isEnabled = false;
									}
								}
								else
								{
									UIMsgBox.Show(OverBet_str, null, null);
								}
							}

						}
						else if (m_CursorSprite.spriteName == "c_50k")
						{
							if (!m_bIsTestMode)
							{
								if (Lobby.BasicInfo.Money - m_nTotalBet >= 50000)
								{
									// A 50000 chip is accepted only if it lands exactly on the
									// limit. That means a level above 50 and no normal bet yet;
									// with a limit of 5000 it is always refused.
									if (m_nTotalNormalBet == CheckLimit(true) - 50000)
									{
										Game31SoundMgr.m_Instance.PlaySound(2);
										m_nTotalNormalBet += 50000;
										m_nTotalBet += 50000;
										//顯示籌碼圖片
										PlayerState[0].ShowBetChips_Normal(m_nTotalNormalBet, true, 4, true, true);
										//總下注金額表示
										m_GameControl.totalBetValue = m_nTotalBet;

										//開始押注按鈕啟動
										if (btn_StartGame.isEnabled)
											btn_StartGame.isEnabled = false;
										//清除押注按鈕啟動
										if (btn_ClearBet.isEnabled)
											btn_ClearBet.isEnabled = false;
										//保留押注按鈕啟動
										if (btn_KeepBet.isEnabled)
											btn_KeepBet.isEnabled = false;
									}
									else
									{
										UIMsgBox.Show(OverBet_str, null, null);
									}
								}
								else
								{
									UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
								}
							}
							else
							{
								// In test mode a 50000 chip is accepted only on an empty normal
								// bet.
								if (m_nTotalNormalBet == 0)
								{
									Game31SoundMgr.m_Instance.PlaySound(2);
									m_nTotalNormalBet += 50000;
									m_nTotalBet += 50000;
									//顯示籌碼圖片
									PlayerState[0].ShowBetChips_Normal(m_nTotalNormalBet, true, 4, true, true);
									//總下注金額表示
									m_GameControl.totalBetValue = m_nTotalBet;

									//開始押注按鈕啟動
									if (btn_StartGame.isEnabled)
									{
										btn_StartGame.isEnabled = false;
									}
									//清除押注按鈕啟動
									if (btn_ClearBet.isEnabled)
									{
										btn_ClearBet.isEnabled = false;
									}
									//保留押注按鈕啟動
									if (btn_KeepBet.isEnabled)
									{
										btn_KeepBet.isEnabled = false;
									}
								}
								else
								{
									UIMsgBox.Show(OverBet_str, null, null);
								}
							}

						}
					}
					break;
				// Pair bet zone: the balance check uses NowBetTotal, so during a split only the
				// new pair bet counts against the balance.
				case "PlayBgPair":
					if (BetState == true && isPairBetting == true)  //下注對子
					{
						if (m_CursorSprite.spriteName == "c_1k")
						{
							if (!m_bIsTestMode)
							{
								if (Lobby.BasicInfo.Money - NowBetTotal() >= 1000)
								{
									// The same fit test as for normal bets, against the pair
									// limit: with 10000, ten 1000 chips are allowed.
									if (m_nTotalPairBet <= CheckLimit(false) - 1000)
									{
										Game31SoundMgr.m_Instance.PlaySound(2);
										m_nTotalPairBet += 1000;
										m_nTotalBet += 1000;
										//顯示籌碼圖片
										PlayerState[iNowPokerGroup - 1].ShowBetChips_Pair(m_nTotalPairBet, true, 1, true, false, iSeparateSum, iNowPokerGroup);

										//總下注金額表示
										m_GameControl.totalBetValue = m_nTotalBet;

										//開始押注按鈕啟動
										if (btn_StartGame.isEnabled)
											btn_StartGame.isEnabled = false;
										//清除押注按鈕啟動
										if (btn_ClearBet.isEnabled)
											btn_ClearBet.isEnabled = false;
										//保留押注按鈕啟動
										if (btn_KeepBet.isEnabled)
											btn_KeepBet.isEnabled = false;
									}
									else
									{
										UIMsgBox.Show(OverBet_str, null, null);
									}
								}
								else
								{
									UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
								}
							}
							else
							{
								// Test mode uses a fixed pair limit of 10000.
								if (m_nTotalPairBet <= 9000)
								{
									Game31SoundMgr.m_Instance.PlaySound(2);
									m_nTotalPairBet += 1000;
									m_nTotalBet += 1000;
									//顯示籌碼圖片
									PlayerState[iNowPokerGroup - 1].ShowBetChips_Pair(m_nTotalPairBet, true, 1, true, false, iSeparateSum, iNowPokerGroup);

									//總下注金額表示
									m_GameControl.totalBetValue = m_nTotalBet;

									//開始押注按鈕啟動
									if (btn_StartGame.isEnabled)
										btn_StartGame.isEnabled = false;
									//清除押注按鈕啟動
									if (btn_ClearBet.isEnabled)
										btn_ClearBet.isEnabled = false;
									//保留押注按鈕啟動
									if (btn_KeepBet.isEnabled)
										btn_KeepBet.isEnabled = false;
								}
								else
								{
									UIMsgBox.Show(OverBet_str, null, null);
								}

							}

						}
						else if (m_CursorSprite.spriteName == "c_5k")
						{
							if (!m_bIsTestMode)
							{
								if (Lobby.BasicInfo.Money - NowBetTotal() >= 5000)
								{
									if (m_nTotalPairBet <= CheckLimit(false) - 5000)
									{
										Game31SoundMgr.m_Instance.PlaySound(2);
										m_nTotalPairBet += 5000;
										m_nTotalBet += 5000;
										//顯示籌碼圖片
										PlayerState[iNowPokerGroup - 1].ShowBetChips_Pair(m_nTotalPairBet, true, 2, true, false, iSeparateSum, iNowPokerGroup);

										//總下注金額表示
										m_GameControl.totalBetValue = m_nTotalBet;

										//開始押注按鈕啟動
										if (btn_StartGame.isEnabled)
											btn_StartGame.isEnabled = false;
										//清除押注按鈕啟動
										if (btn_ClearBet.isEnabled)
											btn_ClearBet.isEnabled = false;
										//保留押注按鈕啟動
										if (btn_KeepBet.isEnabled)
											btn_KeepBet.isEnabled = false;
									}
									else
									{
										UIMsgBox.Show(OverBet_str, null, null);
									}
								}
								else
								{
									UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
								}
							}
							else
							{
								if (m_nTotalPairBet <= 5000)
								{
									Game31SoundMgr.m_Instance.PlaySound(2);
									m_nTotalPairBet += 5000;
									m_nTotalBet += 5000;
									//顯示籌碼圖片
									PlayerState[iNowPokerGroup - 1].ShowBetChips_Pair(m_nTotalPairBet, true, 2, true, false, iSeparateSum, iNowPokerGroup);

									//總下注金額表示
									m_GameControl.totalBetValue = m_nTotalBet;

									//開始押注按鈕啟動
									if (btn_StartGame.isEnabled)
										btn_StartGame.isEnabled = false;
									//清除押注按鈕啟動
									if (btn_ClearBet.isEnabled)
										btn_ClearBet.isEnabled = false;
									//保留押注按鈕啟動
									if (btn_KeepBet.isEnabled)
										btn_KeepBet.isEnabled = false;
								}
								else
								{
									UIMsgBox.Show(OverBet_str, null, null);
								}

							}

						}
						else if (m_CursorSprite.spriteName == "c_10k")
						{

							if (!m_bIsTestMode)
							{
								if (Lobby.BasicInfo.Money - NowBetTotal() >= 10000)
								{
									// A 10000 pair chip must land exactly on the limit, so it
									// needs a level above 50 and an empty pair bet.
									if (m_nTotalPairBet == CheckLimit(false) - 10000)
									{
										Game31SoundMgr.m_Instance.PlaySound(2);
										m_nTotalPairBet += 10000;
										m_nTotalBet += 10000;          //總共押注增加10000

										//總下注金額表示
										m_GameControl.totalBetValue = m_nTotalBet;
										//顯示籌碼圖片
										PlayerState[iNowPokerGroup - 1].ShowBetChips_Pair(m_nTotalPairBet, true, 3, true, false, iSeparateSum, iNowPokerGroup);

										//開始押注按鈕啟動
										if (btn_StartGame.isEnabled)
											btn_StartGame.isEnabled = false;
										//清除押注按鈕啟動
										if (btn_ClearBet.isEnabled)
											btn_ClearBet.isEnabled = false;
										//保留押注按鈕啟動
										if (btn_KeepBet.isEnabled)
											btn_KeepBet.isEnabled = false;
									}
									else
									{
										UIMsgBox.Show(OverBet_str, null, null);
									}

								}
								else
								{
									UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok);
								}
							}
							else
							{
								// In test mode a 10000 pair chip is accepted only on an empty pair
								// bet.
								if (m_nTotalPairBet <= 0)
								{
									Game31SoundMgr.m_Instance.PlaySound(2);
									m_nTotalPairBet += 10000;
									m_nTotalBet += 10000;          //總共押注增加10000

									//總下注金額表示
									m_GameControl.totalBetValue = m_nTotalBet;
									//顯示籌碼圖片
									PlayerState[iNowPokerGroup - 1].ShowBetChips_Pair(m_nTotalPairBet, true, 3, true, false, iSeparateSum, iNowPokerGroup);

									//開始押注按鈕啟動
									if (btn_StartGame.isEnabled)
									{
										btn_StartGame.isEnabled = false;
									}
									//清除押注按鈕啟動
									if (btn_ClearBet.isEnabled)
									{
										btn_ClearBet.isEnabled = false;
									}
									//保留押注按鈕啟動
									if (btn_KeepBet.isEnabled)
									{
										btn_KeepBet.isEnabled = false;
									}
								}
								else
								{
									UIMsgBox.Show(OverBet_str, null, null);
								}
							}

						}
						else if (m_CursorSprite.spriteName == "c_50k")
						{
							// A 50000 chip is always refused on the pair bet.
							UIMsgBox.Show(OverBet_str, null, null);
							break;
						}
					}
					break;
			}
		}
	}
}

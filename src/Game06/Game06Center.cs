/*
 * Runs one seven-card betting round in a Unity scene, from bets and card reveals through award
 * animations, score counting and balance settlement. The player can bet up to four times at 200
 * each, or press deal to reveal the rest. Each action sends a packet, or builds a canned reply
 * when offline. The reply's decimal-string fields drive CardOpen and ServerConfirmed, and CardStop
 * counts finished card animations before unlocking buttons or entering the award sequence. From
 * there Update advances a frame-counted GAME_SCENE state machine through normal and bonus awards,
 * score counting and settlement, then back to IDLE, re-betting automatically while the auto-bet
 * counter is positive.
 */
using UnityEngine;
using Communication;
using Public;
using Utility;

namespace Game06 {
	public class Game06Center : GameInstance
	{	
		public bool DebugMode = false;
		
		private const int BET_UNIT = 200;       // 每次下注金額
		private const int MAX_TOTAL_BET = 800;     // 最大總下注金額
		
		public bool m_bIsServerMode = true;
		public UISprite[] m_TotalCard;
		public Game06MyAnim[] cards = new Game06MyAnim[7];
		public GAME_SCENE m_GameScene;
		private static Game06Center m_Instance = null;
		/// <summary>
		/// Lazily finds the scene's Game06Center and caches it. If none exists it returns null and
		/// searches again on the next access.
		/// </summary>
		public static Game06Center GetInstance
		{
			get {
				if (m_Instance == null) {
					Game06Center instance = FindObjectOfType (typeof(Game06Center)) as Game06Center;
					if (instance != null) {
						m_Instance = instance;
					}
				}
				return m_Instance;
			}
		}
	
		// ****AUdio****
		public AudioClip[] Sounds;
		// ---- UI ----
		public Game06FrameShine CardFrame;
		public Game06CheckCard m_CardsCheck;
		public Game06PreView m_CardPreview;
		public Game06ViewAnim PreViewPanel;
		public GameObject GameStateParent;
		public UISprite GameState;
		public UIButton m_btnBet;
		public UIButton m_btnDeal;
		public CGameControlMgr m_GameControl;
		public GameObject WinState;
		public GameObject WinBonus;
		public Animation WinBonus_Anim;
		public GameObject WinLV3;
		public Animation WinLV3_Anim;
		public UISprite WinLV3_Word;
		public GameObject WinLV2;
		public Animation WinLV2_Anim;
		public UISprite WinLV2_Word;
		public GameObject WinLV1;
		public Animation WinLV1_Anim;
		public UISprite WinLV1_Word;
		public Game06ScoreCtrl ScoreCtrl;
		// ---- Game ----
		string[] missionCodeArray;
		bool CannotBet;
		/// <summary>
		/// Set to a fixed number offline, or taken from the enter-machine packet in
		/// gameInitialData.
		/// </summary>
		int m_nMachineNumber = 0;		  // 機器號碼
		int m_nTotalBet = 0;        // 總下注金額
		/// <summary>
		/// Number of bets placed this round, 0 to 4. OnPlayClick raises it, CardStop clears it at
		/// round end, and it selects which cards ServerConfirmed reveals.
		/// </summary>
		int BetCount;                // 目前下注分數
		/// <summary>
		/// Win accumulated across the normal and bonus awards, added to m_nTotalMoney in CheckMoney
		/// and cleared in COMPLETE.
		/// </summary>
		int m_nTotalWin = 0;        // 玩家贏分
		int m_nTotalMoney = 0;	  // 玩家總金額
		/// <summary>
		/// Balance reported by the server with the four-bet result, which CheckMoney takes as the
		/// authoritative balance.
		/// </summary>
		int FinalMoney;				//最終金額
		int Normal_Money;			//一般獎金
		int Bonusl_Money;			//Bonus獎金
		/// <summary>
		/// Normal award code, 0 for none; CheckGetAward_N maps 1-4, 5-7 and 8-9 to the LV3, LV2 and
		/// LV1 panels.
		/// </summary>
		int N_ShowAwardAnim;		//一般玩法字的動畫
		/// <summary>
		/// Bonus award code, 0 for none; CheckGetAward_B handles 1, 2, 3, 41, 42 and 43.
		/// </summary>
		int B_ShowAwardAnim;		//Bonus玩法字的動畫
		// ---- Private ----
		Vector3 SetVector = new Vector3 (0f, 0f, 0f);
		/// <summary>
		/// Counts CardStop callbacks for the cards started by the last reveal and resets once the
		/// expected count is reached.
		/// </summary>
		int CardStopNum = 0;
		bool isDealPressed = false;
		/// <summary>
		/// Frame counter shared by every timed GAME_SCENE state; each state zeroes it when it hands
		/// off so the next state starts from 0.
		/// </summary>
		int m_nTimeCount = 0;
		bool isAutoPlay = false;
		AudioSource m_SoundBG;
		/// <summary>
		/// Armed by SetReport; makes the next four-bet packet send its 22 raw values through
		/// ErrorReport, then disarms.
		/// </summary>
		bool ReadyReport = false;
		string ReportString = "";	// 線上異常回報

		void Awake ()
		{
			// 程式啟動時執行。
			m_CardPreview.PreviewInit ();
			// Offline mode is the inverse of server mode, so the control manager and this class
			// agree on whether packets are sent.
			m_GameControl.offlineMode = !m_bIsServerMode;
			// Hooks score-counting completion so runScoreStop can move TAKE_MONEY on to
			// DelayNextRound.
			m_GameControl.onRunScoreEnd.Add (new EventDelegate (runScoreStop));
		}

		void OnEnable ()
		{
			// 物件啟動時執行。
			for (int i = 0; i < m_TotalCard.Length; ++i)
			{
				m_TotalCard [i].spriteName = "140";
			}
		}

		void Start ()
		{
			// 遊戲開始執行。
			if (!m_bIsServerMode) {
				Screen.sleepTimeout = SleepTimeout.NeverSleep;   // 休眠-> 永不休眠
				Application.runInBackground = true;   //程序在后台运行 -> 前景時作業
				QualitySettings.vSyncCount = 2;    // 變成 每兩個"更新週期"，畫一次frame。所以60hz除以2 = 30 frame
				Application.targetFrameRate = 30;
				Initial ();    //初始化
				m_SoundBG = SoundPlayer.PlaySound (Sounds [0], true, SoundPlayer.FadeType.None);
			}
			// These lookups use fixed child paths under this transform, so renaming or moving
			// those preview objects breaks Start.
			GameObject pre01_goWin = transform.Find ("GamePanel/ViewPanel/PreView/PreView_Right/Pre_One").gameObject;
			UISprite pre01_sWin = pre01_goWin.GetComponent<UISprite> ();
			pre01_sWin.enabled = false;
			GameObject pre02_goWin = transform.Find ("GamePanel/ViewPanel/PreView/PreView_Right/Pre_Two").gameObject;
			UISprite pre02_sWin = pre02_goWin.GetComponent<UISprite> ();
			pre02_sWin.enabled = false;
		}

		/// <summary>
		/// Clears the per-round bet and win values and resets the preview panels and control
		/// displays. The play button stays disabled until a bet is placed. Offline it also loads
		/// the stored credit and the fixed machine number.
		/// </summary>
		public void Initial ()
		{
			
			isDealPressed = false;
			m_GameControl.setBtnPlayEnabled (false);	// 下注完成前此play按鈕不可點擊
			m_nTotalBet = 0;
			m_nTotalWin = 0;
			BetCount = 0;
			CannotBet = false;
			isAutoPlay = false;
			PreViewPanel.Reset ();
			m_CardPreview.PreviewReset ();
			m_GameControl.scoreValue = 0;        // 總得分為0
			m_GameControl.totalBetValue = 0;        // 總下注為0
			m_GameControl.setInfoBg (false); //修正一打開就能點左右箭頭切換
			m_GameControl.m_AutoBet.SetBetValue (0, true);
			// 線上模式時玩家初始金額來自server回傳的金額
			if (!m_bIsServerMode) {//如果離線
				m_nMachineNumber = 123;
				m_nTotalMoney = Game06PlayerData.Credit;        // 玩家金額
				m_GameControl.machineNo = m_nMachineNumber;        // 機器號碼
			}
			if (m_bIsServerMode) {
				Lobby.BasicInfo.BackEnabled = true;
			}
		}

		/// <summary>
		/// Routes NGUI button clicks by GameObject name; any other name is ignored.
		/// </summary>
		public void OnButtonClick (GameObject obj)
		{
			switch (obj.name) {
			case "BtnBet":
				{
					OnPlayClick ();
				}
				break;
			case "BtnStart":
				{
					OnDealClick ();
				}
				break;
			}
		}

		/// <summary>
		/// Stores the decoded reply fields and reveals cards straight away. The Length argument
		/// does not limit what is kept; the passed array itself is stored.
		/// </summary>
		public void ReceiveFromServerBet (string[] missionString, int Length)
		{
			missionCodeArray = new string[Length];
			missionCodeArray = missionString;
			ServerConfirmed ();
		}

		void Update ()
		{
			// 更新遊戲
			switch (m_GameScene) {
			case GAME_SCENE.IDLE:
				break;
			case GAME_SCENE.DelayToShow://先停一下再去檢查有沒有得一般獎
				{
					// Waits 11 frames after the last card stops before checking for a normal
					// award.
					m_nTimeCount++;
					if (m_nTimeCount > 10) {
						m_nTimeCount = 0;
						m_GameScene = GAME_SCENE.IDLE;
						CheckGetAward_N ();
					}
				}
				break;

			case GAME_SCENE.ShowAwards_N:
				// 如果打點目前不在run分數
				if (ScoreCtrl.IsRunOver ()) {
					m_nTimeCount++;
					//看最高等的LV3動畫是否有播完
					if (!WinLV3_Anim.isPlaying && WinLV3.activeSelf && m_nTimeCount > 60) {
						m_GameScene = GAME_SCENE.IDLE;
						ScoreCtrl.Reset ();
						WinLV3.SetActive (false);
						CheckGetAward_B ();
						m_nTimeCount = 0;
					} else if (!WinLV2_Anim.isPlaying && WinLV2.activeSelf && m_nTimeCount > 90) {
						m_GameScene = GAME_SCENE.IDLE;
						ScoreCtrl.Reset ();
						WinLV2.SetActive (false);
						CheckGetAward_B ();
						m_nTimeCount = 0;
					} else if (!WinLV1_Anim.isPlaying && WinLV1.activeSelf && m_nTimeCount > 90) {
						m_GameScene = GAME_SCENE.IDLE;
						ScoreCtrl.Reset ();
						WinLV1.SetActive (false);
						CheckGetAward_B ();
						m_nTimeCount = 0;
					}
				}
				break;
			case GAME_SCENE.ShowAwards_BonusDelay:
				{
					m_nTimeCount++;
					// After 21 frames the bonus overlay and its sound start, and ShowAwards_B
					// waits for them to finish.
					if (m_nTimeCount > 20) {
						WinBonus.SetActive (true);
						WinBonus_Anim.Play ();
						SoundPlayer.PlaySound (Sounds [9], false, SoundPlayer.FadeType.None);
						m_GameScene = GAME_SCENE.ShowAwards_B;
						m_nTimeCount = 0;
					}
				}
				break;
			case GAME_SCENE.ShowAwards_B:
				// 如果打點目前不在run分數
				if (ScoreCtrl.IsRunOver ()) {
					m_nTimeCount++;
					//看最高等的LV3動畫是否有播完
					if (!WinLV3_Anim.isPlaying && WinLV3.activeSelf && m_nTimeCount > 120) {
						m_GameScene = GAME_SCENE.TAKE_MONEY;
						ScoreCtrl.Reset ();
						WinLV3.SetActive (false);
						WinBonus.SetActive (false);

						if (m_bIsServerMode) {
							m_SoundBG.volume = XMain.instance.localSetting.soundVolume;
						}

						m_nTimeCount = 0;
					}
				}
				break;

			case GAME_SCENE.TAKE_MONEY:
				{
					m_nTimeCount++;
					// Score counting starts once on the first frame; the state then idles until
					// runScoreStop fires from the control manager's run-score-end event.
					if (m_nTimeCount == 1) {
						//	顯示文字動畫
						if (m_nTotalWin != 0) {
							m_GameControl.RunScoreAfterFlash (false);
						} else {
							m_GameControl.RunScore (true);
						}
					}
					
				}
				break;
			case GAME_SCENE.DelayNextRound:
				if (m_nTotalWin == 0) {
					// runScoreStop zeroes the counter, so the ==0 branches settle the balance
					// exactly once. A losing round shows GameOver and waits 61 frames; a winning
					// round waits 16.
					if (m_nTimeCount == 0) {
						if (DebugMode)
							Debug.Log ("Gameover");
						GameState.spriteName = "GameOver";
						GameState.MakePixelPerfect ();
						GameStateParent.SetActive (true);
						CheckMoney ();
					}
					m_nTimeCount++;
					if (m_nTimeCount > 60) {
						m_nTimeCount = 0;
						m_GameScene = GAME_SCENE.COMPLETE;
					}
				} else {
					if (m_nTimeCount == 0) {
						CheckMoney ();
					}
					m_nTimeCount++;
					if (m_nTimeCount > 15) {
						m_nTimeCount = 0;
						m_GameScene = GAME_SCENE.COMPLETE;
					}
				}
				break;
			// Returns the UI to the betting prompt and clears every per-round amount and award
			// code.
			case GAME_SCENE.COMPLETE:
				m_GameControl.setBtnPlayEnabled (false);	// 下注完成前此play按鈕不可點擊
				m_GameControl.setBtnBetEnabled (true);
				isDealPressed = false;
				CannotBet = false;
				isAutoPlay = false;
				GameState.spriteName = "please_bet";
				GameState.MakePixelPerfect ();
				GameStateParent.SetActive (true);
				m_CardPreview.PreviewReset ();
				if (m_bIsServerMode) {
					Lobby.BasicInfo.BackEnabled = true;
				}

				m_nTotalWin = 0;
				m_nTotalBet = 0;
				FinalMoney = 0;
				Normal_Money = 0;
				Bonusl_Money = 0;
				N_ShowAwardAnim = 0;
				B_ShowAwardAnim = 0;
				m_GameControl.scoreValue = m_nTotalWin;
				m_GameControl.totalBetValue = m_nTotalBet;
				m_GameScene = GAME_SCENE.IDLE;
				// Consumes one auto-bet. A stored 3 becomes 2, a new bet starts and 2 is written
				// back; a stored 0 becomes -1, so auto play stops and the value is written as 0.
				int AutoTime = m_GameControl.m_AutoBet.GetBetValue ();
				AutoTime--;
				if (AutoTime >= 0) {
					isAutoPlay = true;
					OnPlayClick ();
				} else {
					AutoTime = 0;
					isAutoPlay = false;
					m_GameControl.m_AutoBet.SetBetValue (AutoTime, true);
				}
				m_GameControl.m_AutoBet.SetBetValue (AutoTime, false);
				break;
			}
		}

		/// <summary>
		/// Settles the balance after a round. In server mode FinalMoney is taken whether or not it
		/// equals the local total plus the win, and both branches log only in DebugMode. Offline,
		/// the win is added to the stored credit.
		/// </summary>
		void CheckMoney ()
		{
			if (m_bIsServerMode) {
				if ((m_nTotalMoney + m_nTotalWin) == FinalMoney) {
					if (DebugMode)
						Debug.Log ("CheckMoney() : 金額確認無誤!!!!!!!!!!!!!!!");
					Lobby.BasicInfo.Money = FinalMoney;
				} else {
					if (DebugMode)
						Debug.Log ("CheckMoney() : 金額確認有誤-------逼逼逼逼逼逼");
					//client的金額有誤時，改用server端的真實金額
					Lobby.BasicInfo.Money = FinalMoney;
				}
				m_nTotalMoney = FinalMoney;
			} else {
				Game06PlayerData.Credit = m_nTotalMoney + m_nTotalWin;
				if (DebugMode)
					Debug.Log ("Game06PlayerData.Credit金額 : " + Game06PlayerData.Credit);
				m_nTotalMoney = Game06PlayerData.Credit;      // Update 總金額
			}
		}

		/// <summary>
		/// Acts only in TAKE_MONEY, so score runs finishing in other states (such as award
		/// counting) do not end the round.
		/// </summary>
		void runScoreStop ()
		{
			if (m_GameScene == GAME_SCENE.TAKE_MONEY) {
				m_nTimeCount = 0;
				CardFrame.FrameReset ();
				m_CardsCheck.Reset ();
				m_GameScene = GAME_SCENE.DelayNextRound;
			}
		}

		//檢查一般是否有獲獎
		void CheckGetAward_N ()
		{
			// A zero code skips straight to the bonus check. Any nonzero code halves the
			// background volume in server mode and adds Normal_Money to the win.
			if (N_ShowAwardAnim != 0) {
				if (m_bIsServerMode && m_SoundBG != null) {
					m_SoundBG.volume = XMain.instance.localSetting.soundVolume * 0.5f;
				}
				if (DebugMode)
					Debug.Log ("N_ShowAwardAnim: " + N_ShowAwardAnim);
				SoundPlayer.PlaySound (Sounds [8], false, SoundPlayer.FadeType.None);
				if (N_ShowAwardAnim >= 1 && N_ShowAwardAnim <= 4) {
					SetVector.y = 0.0f;
					ScoreCtrl.transform.localPosition = SetVector;
					WinLV3.SetActive (true);
					WinLV3_Anim.Play ();
					SoundPlayer.PlaySound (Sounds [4], false, SoundPlayer.FadeType.None);
					if (N_ShowAwardAnim == 4) {
						WinLV3_Word.spriteName = "lv3_word_012";
					} else {
						// The word sprite is built from the code: code 2 gives "lv3_word_02",
						// while code 4 is mapped separately to "lv3_word_012".
						WinLV3_Word.spriteName = "lv3_word_0" + N_ShowAwardAnim;
					}
					WinLV3_Word.MakePixelPerfect ();
					if (N_ShowAwardAnim == 1) {
						m_GameControl.scoreValue = Normal_Money;
						m_nTotalWin += Normal_Money;
					} else if (N_ShowAwardAnim == 2) {
						m_GameControl.scoreValue = Normal_Money;
						m_nTotalWin += Normal_Money;
					} else if (N_ShowAwardAnim == 3) {
						m_GameControl.scoreValue = Normal_Money;
						m_nTotalWin += Normal_Money;
					} else if (N_ShowAwardAnim == 4) {
						m_GameControl.scoreValue = Normal_Money;
						m_nTotalWin += Normal_Money;
					}
				} else if (N_ShowAwardAnim >= 5 && N_ShowAwardAnim <= 7) {
					SetVector.y = 0.0f;
					ScoreCtrl.transform.localPosition = SetVector;
					WinLV2.SetActive (true);
					WinLV2_Anim.Play ();
					// Suffix is the code plus 2, so code 5 gives "lv2_word_07" and code 7 gives
					// "lv2_word_09".
					WinLV2_Word.spriteName = "lv2_word_0" + (N_ShowAwardAnim + 2);
					WinLV2_Word.MakePixelPerfect ();
					SoundPlayer.PlaySound (Sounds [3], false, SoundPlayer.FadeType.None);
					if (N_ShowAwardAnim == 5) {
						m_GameControl.scoreValue = Normal_Money;
						m_nTotalWin += Normal_Money;
					} else if (N_ShowAwardAnim == 6) {
						m_GameControl.scoreValue = Normal_Money;
						m_nTotalWin += Normal_Money;
					} else if (N_ShowAwardAnim == 7) {
						m_GameControl.scoreValue = Normal_Money;
						m_nTotalWin += Normal_Money;
					}
				} else if (N_ShowAwardAnim == 8 || N_ShowAwardAnim == 9) {
					// LV1 places the score counter 69 units higher, while the LV3 and LV2 branches
					// place it at 0.
					SetVector.y = 69f;
					ScoreCtrl.transform.localPosition = SetVector;
					WinLV1.SetActive (true);
					WinLV1_Anim.Play ();
					// Code 8 gives "lv1_word_010" and code 9 gives "lv1_word_011".
					WinLV1_Word.spriteName = "lv1_word_0" + (N_ShowAwardAnim + 2);
					WinLV1_Word.MakePixelPerfect ();
					SoundPlayer.PlaySound (Sounds [2], false, SoundPlayer.FadeType.None);
					if (N_ShowAwardAnim == 8) {
						m_GameControl.scoreValue = Normal_Money;
						m_nTotalWin += Normal_Money;
					} else if (N_ShowAwardAnim == 9) {
						m_GameControl.scoreValue = Normal_Money;
						m_nTotalWin += Normal_Money;
					}
				}
				ScoreCtrl.SetScore (Normal_Money);
				// Highlights the winning cards from the award code and the stored reply fields,
				// then moves to ShowAwards_N, which waits for the counter and animation.
				m_CardsCheck.ChooceCardOpenFrame (N_ShowAwardAnim, missionCodeArray);
				m_GameScene = GAME_SCENE.ShowAwards_N;
				ScoreCtrl.StartShow ();
			} else {
				CheckGetAward_B ();
			}
		}

		//檢查Bonus是否有獲獎
		void CheckGetAward_B ()
		{
			// The bonus reuses the LV3 panel. scoreValue shows the running total: a normal win of
			// 400 followed by a bonus of 100 displays 500.
			if (B_ShowAwardAnim != 0) {
				SetVector.y = 0.0f;
				ScoreCtrl.transform.localPosition = SetVector;
				if (DebugMode)
					Debug.Log ("B_ShowAwardAnim: " + B_ShowAwardAnim);
				WinLV3.SetActive (true);
				WinLV3_Anim.Play ();
				SoundPlayer.PlaySound (Sounds [8], false, SoundPlayer.FadeType.None);
				if (B_ShowAwardAnim == 1) {
					WinLV3_Word.spriteName = "lv3_word_01";
					m_GameControl.scoreValue = m_nTotalWin + Bonusl_Money;
					m_nTotalWin += Bonusl_Money;
					SoundPlayer.PlaySound (Sounds [7], false, SoundPlayer.FadeType.None);
				} else if (B_ShowAwardAnim == 2) {
					WinLV3_Word.spriteName = "lv3_word_02";
					m_GameControl.scoreValue = m_nTotalWin + Bonusl_Money;
					m_nTotalWin += Bonusl_Money;
					SoundPlayer.PlaySound (Sounds [6], false, SoundPlayer.FadeType.None);
				} else if (B_ShowAwardAnim == 3) {
					WinLV3_Word.spriteName = "lv3_word_03";
					m_GameControl.scoreValue = m_nTotalWin + Bonusl_Money;
					m_nTotalWin += Bonusl_Money;
					SoundPlayer.PlaySound (Sounds [6], false, SoundPlayer.FadeType.None);
				} else if (B_ShowAwardAnim == 41) {
					WinLV3_Word.spriteName = "lv3_word_00";
					m_GameControl.scoreValue = m_nTotalWin + Bonusl_Money;
					m_nTotalWin += Bonusl_Money;
					SoundPlayer.PlaySound (Sounds [7], false, SoundPlayer.FadeType.None);
				} else if (B_ShowAwardAnim == 42) {
					WinLV3_Word.spriteName = "lv3_word_04";
					m_GameControl.scoreValue = m_nTotalWin + Bonusl_Money;
					m_nTotalWin += Bonusl_Money;
					SoundPlayer.PlaySound (Sounds [5], false, SoundPlayer.FadeType.None);
				} else if (B_ShowAwardAnim == 43) {
					WinLV3_Word.spriteName = "lv3_word_05";
					m_GameControl.scoreValue = m_nTotalWin + Bonusl_Money;
					m_nTotalWin += Bonusl_Money;
					SoundPlayer.PlaySound (Sounds [5], false, SoundPlayer.FadeType.None);
				}
				WinLV3_Word.MakePixelPerfect ();
				ScoreCtrl.SetScore (Bonusl_Money);
				m_GameScene = GAME_SCENE.ShowAwards_BonusDelay;
				ScoreCtrl.StartShow ();
			} else {
				// With no bonus, the background volume is restored only when the main instance and
				// its settings are present, and the round goes straight to settlement.
				if (m_bIsServerMode && m_SoundBG != null && XMain.isDestroy == false && XMain.instance.localSetting != null) {
					m_SoundBG.volume = XMain.instance.localSetting.soundVolume;
				}
				m_GameScene = GAME_SCENE.TAKE_MONEY;
			}
		}

		/// <summary>
		/// Places one 200 bet when input is unlocked and the balance covers it. The first bet
		/// resets all seven cards, and the total grows as 200 times the count, so the third bet
		/// shows 600. A fifth press is ignored. CannotBet locks input until CardStop sees the
		/// revealed cards stop.
		/// </summary>
		void OnPlayClick ()
		{
			if (!CannotBet) {
				int playerMoney;   // 新增區域變數
				if (m_bIsServerMode) {
					playerMoney = Lobby.BasicInfo.Money;
					if (playerMoney - BET_UNIT >= 0) {
						if (BetCount < 4) {
							++BetCount;
							if (BetCount == 1) {
								for (int i = 0; i < 7; i++) {
									cards [i].CardReset ();
								}
							}
							m_nTotalBet = BET_UNIT * BetCount;
							m_GameControl.totalBetValue = m_nTotalBet;   // 取得下注數
							ActionStartGame ();
							CannotBet = true;
						}
					} else {
						UIMsgBox.Show (RentetiaUtility.GetSystemMsg (32));//SystemMessage.strInsufficientCreditNotify 
					}
				} else {
					playerMoney = Game06PlayerData.Credit;
					if (playerMoney - BET_UNIT >= 0) {
						if (BetCount < 4) {
							++BetCount;
							if (BetCount == 1) {
								for (int i = 0; i < 7; i++) {
									cards [i].CardReset ();
								}
							}
							m_nTotalBet = BET_UNIT * BetCount;
							m_GameControl.totalBetValue = m_nTotalBet;   // 取得下注數
							ActionStartGame ();
							CannotBet = true;
						}
					} else {
						if (DebugMode)
							Debug.Log ("星幣餘額不足!");
					}
				}
			}
		}

		void OnDealClick ()
		{
			// Deal needs at least one placed bet; without one, server mode shows system message 31
			// and offline only logs.
			if (BetCount > 0) {
				isDealPressed = true;
				ActionStartGame ();
			} else {
				if (!m_bIsServerMode) {
					if (DebugMode)
						Debug.Log ("請先下注!!!!");
				} else {
					UIMsgBox.Show (RentetiaUtility.GetSystemMsg (31));
				}

			}
		}


		void ActionStartGame ()
		{
			// Only IDLE starts a send, so presses during award or settlement states do nothing.
			if (m_GameScene == GAME_SCENE.IDLE) {
				// 當Bet
				if (m_bIsServerMode) {
					if (DebugMode) Debug.Log ("Game06Center ActionStartGame()---->  標準的一次, 表示是送封包的開始 + m_bIsServerMode is True");
					SendToServerBet ();
				} else {
					if (DebugMode) Debug.Log ("Game06Center ActionStartGame()---->  標準的一次, 表示是送封包的開始 + m_bIsServerMode is False");
					SendToServerBet ();
				}
			}
		}
		
		/// <summary>
		/// Hides the prompt, locks both buttons and, in server mode, blocks going back to the lobby
		/// until COMPLETE re-enables it. A bet sends opcode 20 with the bet unit and deducts 200
		/// locally at once; a deal sends opcode 21 and deducts nothing.
		/// </summary>
		void SendToServerBet ()
		{
			if (DebugMode) Debug.Log ("Game06Center SendToServerBet()---->  送出下注封包");
			GameStateParent.SetActive (false);   // 下注後把 please bet 字幕關掉
			m_GameControl.setBtnBetEnabled (false);
			m_GameControl.setBtnPlayEnabled (false);	// 下注完成前此play按鈕不可點擊
			int AutoTime = m_GameControl.m_AutoBet.GetBetValue ();
			if (AutoTime > 0) {
				isAutoPlay = true;
			}
			if (m_bIsServerMode) {
				Lobby.BasicInfo.BackEnabled = false;
			}
			if (m_bIsServerMode) {
				if (!isDealPressed) {
					byte[] msg = null;	
					msg = new byte[2] { (byte)20, BET_UNIT };
					GameNetworkMgr.Current.send (msg);
					m_nTotalMoney -= BET_UNIT;
					Lobby.BasicInfo.Money = m_nTotalMoney;
				} else {
					byte[] msg = null;	
					msg = new byte[2] { (byte)21, BET_UNIT };
					GameNetworkMgr.Current.send (msg);
				}
			} else {
				//當離線測試時強制接收封包
				ReceiveFromServerBetTest ();
				//下注時花錢
				if (!isDealPressed) {
					m_nTotalMoney -= BET_UNIT;        // Update 離線扣款
					Game06PlayerData.Credit = m_nTotalMoney;
				}
			}
		}

		//開始記錄回報用的牌組
		public void SetReport ()
		{
			ReadyReport = true;
			ReportString = "";
		}

		/// <summary>
		/// Builds a fixed reply sized like the server's: 3, 4 or 5 fields for bets one to three,
		/// and 22 for the fourth bet or a deal.
		/// </summary>
		void ReceiveFromServerBetTest ()
		{
			if (DebugMode) Debug.Log ("Game06Center ReceiveFromServerBetTest()---->  送出下注封包");
			if (!isDealPressed) {
				if (BetCount == 1) {
					missionCodeArray = new string[3] { "1", "71", "83" };
				} else if (BetCount == 2) {
					missionCodeArray = new string[4] { "1", "71", "83", "112" };
				} else if (BetCount == 3) {
					missionCodeArray = new string[5] { "1", "71", "83", "112", "53" };
				} else if (BetCount == 4) {
					missionCodeArray = new string[22] { "1", "71", "60", "83", "91", "112", "53", "13", "3", "32", "0", "15", "160", "7", "0", "0", "0", "0", "0", "21", "112", "212" };
				}
			} else {
				missionCodeArray = new string[22] { "1", "71", "60", "83", "91", "112", "53", "13", "3", "32", "0", "15", "160", "0", "0", "0", "0", "0", "0", "21", "112", "212" };
			}
			ServerConfirmed ();
		}

		/// <summary>
		/// Feeds a prepared reply through the normal reveal path. BetNum 1 passes the first three
		/// fields. BetNum 2 parses the amounts as base-256 digits, so fields "0", "1", "44" give
		/// 0*65536 + 1*256 + 44 = 300. It then forces BetCount to 1 and passes all 22 fields. Other
		/// values set the total bet but reveal nothing.
		/// </summary>
		public void GuiButtonUsing (string[] Mission, int BetNum, bool isDeal)
		{
			GameStateParent.SetActive (false);   // 下注後把 please bet 字幕關掉
			BetCount = BetNum;
			missionCodeArray = Mission;
			if (DebugMode)
				Debug.Log ("missionCodeArray.Length" + missionCodeArray.Length);
			m_nTotalBet = BET_UNIT * BetCount;
			m_GameControl.totalBetValue = m_nTotalBet;   // 取得下注數
			isDealPressed = isDeal;
			string[] missionString = null;
			if (BetCount == 1) {
				missionString = new string[3];
				for (int i = 0; i < 3; i++) {
					missionString [i] = Mission [i];
					if (DebugMode)
						Debug.Log ("missionString[" + i + "] : " + missionString [i]);
				}
				ReceiveFromServerBet (missionString, 3);
			} else if (BetCount == 2) {
				//把金額切出來
				Normal_Money = System.Convert.ToInt32 (Mission [10]) * 256 * 256 + System.Convert.ToInt32 (Mission [11]) * 256 + System.Convert.ToInt32 (Mission [12]);
				Bonusl_Money = System.Convert.ToInt32 (Mission [15]) * 256 * 256 + System.Convert.ToInt32 (Mission [16]) * 256 + System.Convert.ToInt32 (Mission [17]);
				FinalMoney = System.Convert.ToInt32 (Mission [18]) * 256 * 256 * 256 + System.Convert.ToInt32 (Mission [19]) * 256 * 256 + System.Convert.ToInt32 (Mission [20]) * 256 + System.Convert.ToInt32 (Mission [21]);
				N_ShowAwardAnim = System.Convert.ToInt32 (Mission [13]);
				B_ShowAwardAnim = System.Convert.ToInt32 (Mission [14]);

				missionString = new string[22];
				for (int i = 0; i < 22; i++) {
					missionString [i] = Mission [i];
					if (DebugMode)
						Debug.Log ("missionString[" + i + "] : " + missionString [i]);
				}
				BetCount = 1;
				ReceiveFromServerBet (missionString, 22);
			}
		}

		/// <summary>
		/// Clears the bet count and leaves a one-element empty reply, so later reveals have no
		/// stored card fields.
		/// </summary>
		public void GuiBtnRestart ()
		{
			isDealPressed = false;
			BetCount = 0;
			missionCodeArray = new string[] { "" };
		}

		/// <summary>
		/// A bet reveals cards by the new count: 2 cards for the first bet, 1 for the second and
		/// third, 3 for the fourth. A deal reveals every card not yet shown, 5, 4 or 3 for counts 1
		/// to 3. CardStop expects these same counts.
		/// </summary>
		void ServerConfirmed ()
		{
			SoundPlayer.PlaySound (Sounds [1], false, SoundPlayer.FadeType.None);
			if (!isDealPressed) {
				if (BetCount == 1) {
					CardOpen (2, 0, false);
				} else if (BetCount == 2 || BetCount == 3) {
					CardOpen (1, BetCount, false);
				} else if (BetCount == 4) {
					CardOpen (3, BetCount, true);
				}
			} else {
				if (BetCount == 1) {
					// Each field is a two-digit decimal value split into tens and units for
					// CardStart, so 53 becomes CardStart(5, 3).
					cards [2].CardStart (int.Parse (missionCodeArray [5]) / 10, int.Parse (missionCodeArray [5]) % 10);		//玩家
					cards [3].CardStart (int.Parse (missionCodeArray [6]) / 10, int.Parse (missionCodeArray [6]) % 10);		//玩家
					cards [4].CardStart (int.Parse (missionCodeArray [7]) / 10, int.Parse (missionCodeArray [7]) % 10);		//玩家
					cards [5].CardStart (int.Parse (missionCodeArray [2]) / 10, int.Parse (missionCodeArray [2]) % 10);		//Dealer
					cards [6].CardStart (int.Parse (missionCodeArray [4]) / 10, int.Parse (missionCodeArray [4]) % 10);		//系統
				} else if (BetCount == 2) {
					cards [3].CardStart (int.Parse (missionCodeArray [6]) / 10, int.Parse (missionCodeArray [6]) % 10);		//玩家
					cards [4].CardStart (int.Parse (missionCodeArray [7]) / 10, int.Parse (missionCodeArray [7]) % 10);		//玩家
					cards [5].CardStart (int.Parse (missionCodeArray [2]) / 10, int.Parse (missionCodeArray [2]) % 10);		//Dealer
					cards [6].CardStart (int.Parse (missionCodeArray [4]) / 10, int.Parse (missionCodeArray [4]) % 10);		//系統
				} else if (BetCount == 3) {
					cards [4].CardStart (int.Parse (missionCodeArray [7]) / 10, int.Parse (missionCodeArray [7]) % 10);		//玩家
					cards [5].CardStart (int.Parse (missionCodeArray [2]) / 10, int.Parse (missionCodeArray [2]) % 10);		//Dealer
					cards [6].CardStart (int.Parse (missionCodeArray [4]) / 10, int.Parse (missionCodeArray [4]) % 10);		//系統
				}
			}
		}

		/// <summary>
		/// Card i+Pos takes reply field Pos+i+1. With Count 2 and Pos 0, fields 1 and 2 go to cards
		/// 0 and 1; with Count 1 and Pos 3, field 4 goes to card 3. The last-bet case instead uses
		/// fields 7, 2 and 4 for cards 4, 5 and 6.
		/// </summary>
		void CardOpen (int Count, int Pos, bool isLast)
		{
			if (!isLast) {
				for (int i = 0; i < Count; i++) {
					int PosI = int.Parse (missionCodeArray [(i + 1) + Pos]);
					int x = PosI / 10;
					int y = PosI % 10;
					cards [i + Pos].CardStart (x, y);
				}
			} else {
				cards [4].CardStart (int.Parse (missionCodeArray [7]) / 10, int.Parse (missionCodeArray [7]) % 10);		//玩家
				cards [5].CardStart (int.Parse (missionCodeArray [2]) / 10, int.Parse (missionCodeArray [2]) % 10);		//Dealer
				cards [6].CardStart (int.Parse (missionCodeArray [4]) / 10, int.Parse (missionCodeArray [4]) % 10);		//系統
			}
		}

		/// <summary>
		/// Called once per finished card animation; each threshold equals the number of cards the
		/// preceding reveal started. Bets one to three unlock input, update the preview and, under
		/// auto play, bet again. The fourth bet or a deal clears BetCount and starts the award
		/// sequence.
		/// </summary>
		public void CardStop ()
		{//CardStopNum == 2/1/3/5
			CardStopNum++;
			if (!isDealPressed) {
				if (BetCount == 1) {
					if (CardStopNum == 2) {
						m_btnBet.isEnabled = true;
						m_btnDeal.isEnabled = true;
						CardStopNum = 0;
						CannotBet = false;
						m_CardPreview.CalculatePreview01 (BetCount, missionCodeArray [0], missionCodeArray [1]);
						if (isAutoPlay) {
							OnPlayClick ();
						}
					}
				} else if (BetCount > 1 && BetCount < 4) {
					if (CardStopNum == 1) {
						m_btnBet.isEnabled = true;
						m_btnDeal.isEnabled = true;
						CannotBet = false;
						if (BetCount == 2) {
							m_CardPreview.CalculatePreview02 (BetCount, missionCodeArray [0], missionCodeArray [2]);
						} else if (BetCount == 3) {
							m_CardPreview.CalculatePreview03 (BetCount, missionCodeArray [0], missionCodeArray [4]);
						}
						CardStopNum = 0;
						if (isAutoPlay) {
							OnPlayClick ();
						}
					}
				} else if (BetCount == 4) {
					if (CardStopNum == 3) {
						CardStopNum = 0;
						BetCount = 0;
						m_GameScene = GAME_SCENE.DelayToShow;
					}
				}
			} else {
				if (BetCount == 1) {
					if (CardStopNum == 5) {
						CardStopNum = 0;
						BetCount = 0;
						m_GameScene = GAME_SCENE.DelayToShow;
					}
				} else if (BetCount == 2) {
					if (CardStopNum == 4) {
						CardStopNum = 0;
						BetCount = 0;
						m_GameScene = GAME_SCENE.DelayToShow;
					}
				} else if (BetCount == 3) {
					if (CardStopNum == 3) {
						CardStopNum = 0;
						BetCount = 0;
						m_GameScene = GAME_SCENE.DelayToShow;
					}
				}
			}
		}
//-----------------------================ Server呼叫用 ================----------------------------
		public override void gameInitialData (byte[] data)
		{
			if (DebugMode)
				Debug.Log ("Game06 handleOnEnterMachineSuccess()---->  註冊Server傳來封包時，所觸發的事件: 登入機台成功");
			// The machine number comes from bytes 1 and 2; the balance comes from the lobby, not
			// from the packet.
			int machineNumber = ServiceHardSocket.bytetoInt (data [1], data [2]);
			int totalMoney = Lobby.BasicInfo.Money;
			m_nMachineNumber = machineNumber;
			m_nTotalMoney = totalMoney;

			m_GameControl.machineNo = m_nMachineNumber;   // 設定機器號碼
			m_GameControl.setTxtWays ("Prizes", "9");
			m_GameControl.setBtnBetEnabled (true);
			m_GameControl.setBtnPlayEnabled (true);
			if (DebugMode) {
				Debug.Log ("Game06 handleOnEnterMachineSuccess()---->  註冊Server傳來封包時，machineNumber:  " + machineNumber);
				Debug.Log ("Game06 handleOnEnterMachineSuccess()---->  註冊Server傳來封包時，totalMoney:  " + totalMoney);
			}			
			// Initial runs after the buttons are set, so the play button ends disabled while the
			// bet button stays enabled.
			Initial ();      // 初始化要放到receive之後才不會因為因果關係導致的亂跑
			ReadyReport = false;			//報牌初始化用
			m_SoundBG = SoundPlayer.PlaySound (Sounds [0], true, SoundPlayer.FadeType.None);
		}
		
		public override void backToSelector ()
		{
			// Stops the looping background track and drops the reference so volume updates skip
			// it.
			if (m_SoundBG != null) {
				m_SoundBG.Stop ();
				m_SoundBG = null;
			}
		}
		
		public override void NetworkHandle (ref byte[] data)
		{
			// Dispatches on the first byte; only codes 21 to 24 are handled and any other is
			// ignored.
			switch (data [0]) {
			case 21:
				RcvGameStartOne (ref data);
				break;
			case 22:
				RcvGameStartTwo (ref data);
				break;
			case 23:
				RcvGameStartThree (ref data);
				break;
			case 24:
				RcvGameStartFour (ref data);
				break;
			}
		}

		void RcvGameStartOne (ref byte[] data)
		{
			if (DebugMode)
				Debug.Log ("Game06 handleOnGameBetOne()---->  註冊Server傳來封包時，所觸發的事件: 下注1");
			string[] missionString = new string[3];
			for (int i = 0; i < 3; i++) {
				// Field i is packet byte i+1 written as a decimal string, the format CardOpen and
				// ServerConfirmed parse back.
				missionString [i] = System.Convert.ToInt32 (data [i + 1]).ToString ();
				if (DebugMode)
					Debug.Log ("missionString[" + i + "] : " + missionString [i]);
			}
			ReceiveFromServerBet (missionString, 3);
		}

		void RcvGameStartTwo (ref byte[] data)
		{
			if (DebugMode)
				Debug.Log ("Game06 handleOnGameBetTwo()---->  註冊Server傳來封包時，所觸發的事件: 下注2");
			string[] missionString = new string[4];
			for (int i = 0; i < 4; i++) {
				missionString [i] = System.Convert.ToInt32 (data [i + 1]).ToString ();
				if (DebugMode)
					Debug.Log ("missionString[" + i + "] : " + missionString [i]);
			}
			ReceiveFromServerBet (missionString, 4);
		}

		void RcvGameStartThree (ref byte[] data)
		{
			if (DebugMode)
				Debug.Log ("Game06 handleOnGameBetThree()---->  註冊Server傳來封包時，所觸發的事件: 下注3");
			string[] missionString = new string[5];
			for (int i = 0; i < 5; i++) {
				missionString [i] = System.Convert.ToInt32 (data [i + 1]).ToString ();
				if (DebugMode)
					Debug.Log ("missionString[" + i + "] : " + missionString [i]);
			}
			ReceiveFromServerBet (missionString, 5);
		}

		void RcvGameStartFour (ref byte[] data)
		{
			if (DebugMode)
				Debug.Log ("Game06 handleOnGameBetFour()---->  註冊Server傳來封包時，所觸發的事件: 下注4");
			//把金額切出來
			Normal_Money = ServiceHardSocket.bytetoInt (data [11], data [12], data [13]);
			Bonusl_Money = ServiceHardSocket.bytetoInt (data [16], data [17], data [18]);
			Normal_Money -= Bonusl_Money;//一般的獎要扣掉BONUS給分
			FinalMoney = ServiceHardSocket.bytetoInt (data [19], data [20], data [21], data [22]);
			N_ShowAwardAnim = data [14];
			B_ShowAwardAnim = data [15];

			string[] missionString = new string[22];
			for (int i = 0; i < 22; i++) {
				missionString [i] = System.Convert.ToInt32 (data [i + 1]).ToString ();
				if (DebugMode)
					Debug.Log ("missionString[" + i + "] : " + missionString [i]);
			}
			// Appends the same 22 bytes as comma-terminated decimals to ReportString and sends
			// them with the escaped player name and the machine number.
			if (ReadyReport) {
				ReadyReport = false;
				for (int i = 0; i < 22; i++) {
					ReportString = ReportString + System.Convert.ToInt32 (data [i + 1]).ToString () + ", ";
				}
				ErrorReport.SendDebugLog ("Player Name: " + System.Uri.EscapeDataString (Lobby.BasicInfo.playerName), "m_nMachineNumber: " + m_nMachineNumber, "ReportString: " + ReportString);
			}
			ReceiveFromServerBet (missionString, 22);
		}

		/// <summary>
		/// Frame-driven round states. The flow runs DelayToShow, ShowAwards_N,
		/// ShowAwards_BonusDelay, ShowAwards_B, TAKE_MONEY, DelayNextRound, COMPLETE and back to
		/// IDLE, which is not numeric order.
		/// </summary>
		public enum GAME_SCENE
		{
			IDLE = 0,
			DelayToShow = 1,
			ShowAwards_N = 2,
			ShowAwards_BonusDelay = 3,
			ShowAwards_B = 4,
			DelayNextRound = 5,
			TAKE_MONEY = 6,
			COMPLETE = 7,
		}
	}
}

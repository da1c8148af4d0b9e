/*
 * Runs one machine of this betting game. Per-slot bet labels feed onBtnStartClick, which deducts
 * the stake locally, enters BeforeResult and sends opcode 20. The reply reaches rxResult through
 * NetworkHandle; it fills in jackpot, win and light values and a string holding one character per
 * stop, then starts SingleOpen or Train. Update calls tick every frame, and tick waits on
 * m_barStageMg before each move, using up one stop per ShootLight. It then goes through WinJP if a
 * jackpot was won, and on to Score, which waits for the scoreboard callback before NewGame.
 */
using UnityEngine;
using System.Collections;

using Utility;

namespace Game04
{
	public class Game04Main : GameInstance
	{	
		/// <summary>
		/// Money value of one bet count; stakes, payouts and the Score step's frame delay all use
		/// it.
		/// </summary>
		const int BET_MONEY_UNIT = 10;

        public enum enuJPKind
        {
            Null = -1,
            RentetiaStar = 0,
            AllLight = 1,
            Bar200   = 2,
            Bar100   = 3,
        }

        [HideInInspector]
        public enuJPKind m_eJPKind = enuJPKind.Null;

		public enum enuStep 
		{
			Idle,
			EnterRoom,
			NewGame,
			SingleOpen,     // 接收結果值
			StopLight,
			ShootLight,
			Score, 
			Train,
			WinJP, 
			BeforeResult
		};

		[SerializeField]
		private enuStep m_eStep = enuStep.Idle;

		public static bool m_bTestMode = false;

		//	-------------------------------------
		//  Variable
		//	-------------------------------------
		
		// 彩金 大 小 
		[HideInInspector]
		public int m_iWinJP = 0;
		/// <summary>
		/// The four jackpot values from the server; resetJPMoney indexes this array by m_aryJPNum's
		/// length, so m_aryJPNum must not hold more than four entries.
		/// </summary>
		int[] m_aryIJPMoney = new int[4];
		int m_iEndMoney = 0;

    	int m_iWinMoney = 0;
		
		int m_iBigLightIndex;
		int m_iSmallLightIndex;

		/// <summary>
		/// The remaining stops, each stored as the character 96 + n for server byte n, so byte 1
		/// becomes char 97; readers subtract 97 to get a zero-based index.
		/// </summary>
		string m_sResultData;
	
		[HideInInspector]
		public bool m_bShootStart;   // 閃電開始(不閃電)

		[HideInInspector]
		public bool m_bChance;  // 是否為機會產生的射擊

		int m_iTickTimes;
		int m_iBetSum = 0; // 押注總分


		public CTxtScore[] m_aryJPNum;	// 彩金值

		public UILabel[] m_aryNumBet;				// 押注值
		public CBtnBetManage[] m_aryBtnBet;
		
		public UIButton m_btnStart;
		public UIButton m_btnBetSwitch;

		public CBtnBetAll m_BtnBetAll;

		public GameObject m_FateAniObj;
		public GameObject m_ChanceAniObj;
		public GameObject m_objBtnSwitchBG;
		public GameObject m_objBtnBetAll;

		public CBarBetManage m_barBetMg;
		public CBarStageManage m_barStageMg;


		public Public.CGameControlMgr m_GameControler;	//記分板；
		public Public.CHistoricalInfo m_HistoricalInfo;

       


		//	-------------------------------------
		//  Sound
		//	-------------------------------------
		public AudioClip[] m_arySound;
       

        #region Main
        public bool m_isGetResultData = false; //是否收到了成绩队列
		public bool m_bReBetAll;  


		static Game04Main _instance;
		/// <summary>
		/// Falls back to a scene search when Awake has not run yet or OnDestroy has cleared the
		/// field.
		/// </summary>
		public static Game04Main instance
		{
			get{
				if (_instance == null)
				{
					_instance = GameObject.FindObjectOfType<Game04Main>();
				}
				return _instance;
			}
		}
		
		// Use this for initialization
		public void Awake()
		{
			_instance = this;


			m_BtnBetAll = new CBtnBetAll(m_objBtnBetAll);

			m_GameControler.offlineMode = m_bTestMode;  //只能在此添加 不 可在Update 循环中添


			// The Score branch of tick waits on the flag that this callback sets.
			m_GameControler.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));

			m_GameControler.setBtnPlayPic(Public.BtnPlayType.BtnPlayType_Play);
		}

		bool m_bRunScoreEnd;
        
		// Update is called once per frame
		void Update () {
			
			// Everything here runs once per frame, so tick counters such as the Score delay count
			// frames.
			m_barBetMg.tick();
			m_barStageMg.tick();
			
			m_BtnBetAll.tick();
			tick();
		}

		private void setStep(enuStep eStep)
		{
			m_eStep = eStep;

			switch(m_eStep)
			{
			case enuStep.Idle:
				break;

			    case enuStep.EnterRoom:

				m_bRunScoreEnd = false;
				resetBetAll();
				m_barStageMg.enterRoom();
				m_btnStart.isEnabled = false;
				resetJPMoney();
				setBtnBetEnable(true);
				
				m_GameControler.m_AutoBet.SetBetValue(0,true);
				
				//資訊背景隱藏
				m_objBtnSwitchBG.SetActive(false);
				m_GameControler.setInfoBg(false);

				m_HistoricalInfo.init();
				m_HistoricalInfo.gameObject.SetActive(false);

				
                m_barBetMg.reset();
                
				break;

              case enuStep.NewGame:

                m_bRunScoreEnd = false;

                m_btnStart.isEnabled = true;

				setBtnBetEnable(true);
				
				// Without a lobby the step stops here, so the back button, jackpot refresh and
				// auto bet are left untouched.
				if ( XMain.instance.lobby == null )
					return;
				
				Lobby.BasicInfo.BackEnabled = true;

				// 彩金重新刷新
				resetJPMoney();

				checkAutoBet();
				break;

			case enuStep.BeforeResult:
				m_barStageMg.setBeforeResult();

				m_sResultData = "a";
				break;

			case enuStep.SingleOpen:
                
				// Turns the first stop back into a zero-based index (byte 24 gives 23) and drops
				// it, so each step uses up exactly one stop.
				m_barStageMg.setSingleOpen(m_sResultData[0]-96-1);
				m_sResultData = m_sResultData.Substring(1);
				break;
				
			case enuStep.ShootLight:
				
				m_barStageMg.setShootLight(m_sResultData[0]-96-1);
				m_sResultData = m_sResultData.Substring(1);
				break;

			case enuStep.Score:
                    
                    CSoundPlayer.instance.stop();

					// A score sound is chosen only when no jackpot was won; play(…, true) makes
					// CSoundPlayer bring back music 10 when that sound ends.
					if ( m_iWinMoney > 0 && m_iWinJP == 0 )
						CSoundPlayer.instance.play(9 , true);
					else if ( m_iWinMoney == 0  && m_iWinJP == 0)
						CSoundPlayer.instance.play(8 , true);

                    m_iTickTimes = 0;
                    // A mismatch is only logged; the WinJP branch adds the jackpot to scoreValue
                    // first, so in that path the sum compared here includes it.
                    if (m_iWinMoney + m_iWinJP != m_GameControler.scoreValue)
                    {
                        Debug.Log("Game04Main Error " + (m_iWinMoney + m_iWinJP) + "!=" + m_GameControler.scoreValue);
                    }
                    m_GameControler.RunScore(true);
				break;

				case enuStep.Train:
				m_barStageMg.setTrain(m_sResultData[0]-96-1);
				break;

			case enuStep.WinJP:
				m_barStageMg.setWinJP();
				break;
			}		
		}

		void tick()
		{		
			switch( m_eStep )
			{
			case enuStep.Idle:
				break;
			
			case enuStep.SingleOpen:

			// SingleOpen falls through to here. Once the stage animation ends, a non-empty string
			// fires the next ShootLight with the chance or fate animation. An empty string ends in
			// WinJP when a jackpot kind is set and the amount is positive, and in Score otherwise.
			case enuStep.ShootLight:
				if ( m_barStageMg.isRun() )
					return;
				
				if  ( m_sResultData == string.Empty)
				{
					if ( m_eJPKind != enuJPKind.Null && m_iWinJP > 0 )
					{
						setStep(enuStep.WinJP);
					}
					else
					{
						setStep(enuStep.Score);
					}
				}
				else
				{
					CSoundPlayer.instance.music(11);
					
					if ( m_bChance)
						playChance();
					else
                        playFate();

					setStep(enuStep.ShootLight);
				}

				break;
				
			case enuStep.Score:
				if ( !m_bRunScoreEnd)
					return;

				// On the first frame after the score run, the server's end money overrides the
				// local balance, history is recorded, and every bet button plus the bet-all state
				// are flagged so the next change starts from zero.
				if ( m_iTickTimes == 0 )
				{
					if ( Lobby.BasicInfo.Money != m_iEndMoney )
					{
						string sMsg = "[Game04Main] 最終金額不一致!!:" + Lobby.BasicInfo.Money + "!=" + m_iEndMoney + " bt:";
						Debug.LogWarning(sMsg);
						Lobby.BasicInfo.Money = m_iEndMoney;
					}
					m_HistoricalInfo.updateHistoricalData(m_eJPKind != enuJPKind.Null , m_iBetSum , m_iWinMoney, 1);

		
					// Rebet
					for ( int i = 0 ; i < m_aryBtnBet.Length ; ++i )
						m_aryBtnBet[i].m_bReBet = true;
					m_bReBetAll = true;

					MissionAchieveNetwork.CheckEventStatus();
				}

				// The counter runs from 0 to 10 over eleven frames, then a new game opens.
				if ( m_iTickTimes >= BET_MONEY_UNIT )
				{
					setStep(enuStep.NewGame);
				}
				else
					m_iTickTimes++;

				break;

			case enuStep.Train:
				if ( m_barStageMg.isRun() )
					return;
				
				setStep(enuStep.Score);
				break;
				
			case enuStep.WinJP:
				if ( m_barStageMg.isRun() )
					return;
				
				// The jackpot joins the scoreboard total before Score checks it, and opcode 45
				// tells the server the jackpot display has ended.
				m_GameControler.scoreValue += m_iWinJP;
				txWinJPEnd();
				setStep(enuStep.Score);
				break;
			}
		}

		void resetJPMoney()
		{
			for ( int i = 0 ; i < m_aryJPNum.Length;++i)
				m_aryJPNum[i]._text = m_aryIJPMoney[i];
		}

		void checkAutoBet()
		{
			// 自動押注
			if ( m_GameControler.IsAutoBet(true) )
				onBtnStartClick();
		}

		public void playChance()
		{
			m_ChanceAniObj.GetComponent<CChanceAnimation>().play();
		}

		public void playFate()
		{
			m_FateAniObj.GetComponent<CFateAnimation>().play();
		}

		void runBeforeResult()
		{		
			setStep(enuStep.BeforeResult);
			
			// 燈閃爍
			m_barBetMg.playBetLight(20,20);
		}

		void onRunScoreEnd()
		{
			m_bRunScoreEnd = true;
		}

		public void resetBetAll()
		{
			for ( int i = 0 ; i < m_aryNumBet.Length ; ++i)
				m_aryNumBet[i].text = "0";
			
			m_GameControler.totalBetValue = 0;
		}

		public void setBtnBetEnable(bool b)
		{
			m_btnBetSwitch.isEnabled = b;

			// Disabling also releases any held bet or bet-all press, so their repeated adding
			// stops.
			if ( !b )
			{
				m_BtnBetAll.m_bPress = false;
				for ( int i = 0 ;i < m_aryBtnBet.Length ; ++i )
				{
					m_aryBtnBet[i].m_btnBet.isEnabled = b;
					m_aryBtnBet[i].m_bPress = false;
				}
			}
			else
			{
				for ( int i = 0 ;i < m_aryBtnBet.Length ; ++i )
				{
					m_aryBtnBet[i].m_btnBet.isEnabled = b;
				}
			}
		}

		/// <summary>
		/// Money paid for one result index: the slot's bet count times 10 times a multiplier, where
		/// some entries use the light indexes from the last result; e.g. index 7 with 3 on slot 7
		/// gives 10 × 3 × 5 = 150. Unlisted indexes pay 0.
		/// </summary>
		public int getSingleScore(int index)
		{
			switch( index )
			{
			case 0:   // BAR
				return BET_MONEY_UNIT * getBetNum(0) * 200;
			case 1:	  // JP
				return BET_MONEY_UNIT * getBetNum(0) * 100;
			case 23:  // 宙斯JP
				return BET_MONEY_UNIT * getBetNum(0) * 50;
			case 2: 	//7
				return BET_MONEY_UNIT * getBetNum(7) * 5;
			case 3:		//小紅7
				return BET_MONEY_UNIT * getBetNum(4) * m_iSmallLightIndex;
			case 4:		//大紅7
				return BET_MONEY_UNIT * getBetNum(1) * m_iBigLightIndex;
			case 5:		//W紅7
				return BET_MONEY_UNIT * getBetNum(1) * 2;
			case 6:		//空
				return 0;
			case 7:		//7
				return BET_MONEY_UNIT * getBetNum(7) * 5 ;
			case 8:		//綠7
				return BET_MONEY_UNIT * getBetNum(6) * 2;
			case 9:		//小綠7
				return BET_MONEY_UNIT * getBetNum(6) * m_iSmallLightIndex;
			case 10:	//小白7
				return BET_MONEY_UNIT * getBetNum(5) * m_iSmallLightIndex;
			case 11:	//紅77
				return BET_MONEY_UNIT * getBetNum(3) * 2;
			case 12:	//空
				return 0;
			case 13:	//大紅7
				return BET_MONEY_UNIT * getBetNum(3) * m_iBigLightIndex;
			case 14:	//紅7
				return BET_MONEY_UNIT * getBetNum(4) * 2;
			case 15:	//小紅7
				return BET_MONEY_UNIT * getBetNum(4) * m_iSmallLightIndex;
			case 16:	//大白7
				return BET_MONEY_UNIT * getBetNum(2) * m_iBigLightIndex;
			case 17:	//白7
				return BET_MONEY_UNIT * getBetNum(2) * 2;
			case 18:	//空
				return 0;
			case 19:	//7
				return BET_MONEY_UNIT * getBetNum(7) * 5;
			case 20:	//白77
				return BET_MONEY_UNIT * getBetNum(5) * 2;
			case 21:	//小綠7
				return BET_MONEY_UNIT * getBetNum(6) * m_iSmallLightIndex;
			case 22:	//小白7
				return BET_MONEY_UNIT * getBetNum(5) * m_iSmallLightIndex;
			}

			return 0;
		}

		public int getBetNum(int index)
		{
			// A blank label counts as 0; any other text that is not an integer makes int.Parse
			// throw.
			if ( m_aryNumBet[index].text != string.Empty )
				return int.Parse(m_aryNumBet[index].text );

			return 0;
		}
		
		public void onBtnStartClick()
		{
			// 查看下注總量
			m_iBetSum = 0;
			for ( int i = 0 ; i < m_aryNumBet.Length ; ++i )
				m_iBetSum+=(getBetNum(i) * BET_MONEY_UNIT);
			
			// An empty table does nothing, and money short of the stake shows a message instead of
			// starting.
			if ( m_iBetSum <= 0)
				return;
			
			if ( Lobby.BasicInfo.Money < m_iBetSum )
			{

				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32)
				              ,null 
				              ,null 
				              ,MsgBoxType.MsgBoxType_Ok 
				              ,0.0f
				              );

				return;
			}

			m_btnStart.isEnabled = false;
			setBtnBetEnable(false);

			Lobby.BasicInfo.BackEnabled = false;
			// The stake is taken before the reply arrives; the Score step later replaces Money
			// with the server's end value.
			Lobby.BasicInfo.Money -= m_iBetSum;
			
			runBeforeResult();
			
			// Send
			txPlayGame();
		}
    

		public void onBtnBetClearClick()
		{
			CSoundPlayer.instance.play(12);

			for ( int i = 0 ; i < m_aryNumBet.Length;++i)
				m_aryNumBet[i].text = "0";
			
			setTotalBet(0);
		}


		public void onBtnBetSwitchClick()
		{
			m_objBtnSwitchBG.SetActive(!m_objBtnSwitchBG.activeSelf);

			if (m_GameControler.m_AutoBet.panelAutoBet.activeSelf) 
            {
				m_GameControler.m_AutoBet.onClickAutoBet();
            }
		}

		public void setTotalBet(int iSum)
		{
			m_GameControler.totalBetValue = iSum;

			// Start stays usable only while the table total is nonzero.
			if ( iSum == 0 )
				m_btnStart.isEnabled = false;
			else
				m_btnStart.isEnabled = true;
		}
		#endregion

		#region SERVER_FUNCTION 

		// 進來
		public override void gameInitialData(byte[] data)
		{
            ByteArray rbt = new ByteArray(data);
            // Parses the entry data, then starts music 10 and marks the player as in game so score
            // sounds hand back to that music.
            rxEnterRoom(rbt);

			CSoundPlayer.instance.music(10);
			CSoundPlayer.instance.m_bInGame = true;
        }

		// 出去
		public override void backToSelector()
		{
			CSoundPlayer.instance.stop();
            CSoundPlayer.instance.m_bInGame = false;
        }

		// 網路把資料交這裡
		public override void NetworkHandle(ref byte[] data)
		{
			ByteArray rbt = new ByteArray(data);

			// The first byte picks the handler, and any other code is ignored.
			int code = rbt.readUnsignedByte();

			switch	( code )
			{
			case 20:
				rxResult(rbt);
				break;

            case 183:
                m_HistoricalInfo.setHistoricalData(rbt);
                break;

            case 184:
                m_HistoricalInfo.recvHistoricalData(rbt);
                break;
			}
		}

		public void rxEnterRoom(ByteArray bt)
		{
			// Position 1 skips the opcode byte; the machine number comes next, then the four
			// jackpot values.
			bt.position = 1;
			m_GameControler.machineNo = ByteArray.readInt(bt,2);

            m_aryIJPMoney[0] = ByteArray.readInt(bt,4);
			m_aryIJPMoney[1] = ByteArray.readInt(bt,3);
			m_aryIJPMoney[2] = ByteArray.readInt(bt,3);
			m_aryIJPMoney[3] = ByteArray.readInt(bt,3);

			setStep(enuStep.EnterRoom);
		}

		public void rxResult(ByteArray bt)
		{
			m_isGetResultData = true; //成功收到成绩队列  用来网络错误时 再次重试发送下注参数
			//	Field
			bt.position = 1;
			// Field order after the opcode: jackpot win, end money, four jackpot values, win
			// money, the two light indexes and the result kind, then one byte per stop.
			m_iWinJP = ByteArray.readInt(bt,4);
			m_iEndMoney = ByteArray.readInt(bt,4);
		
			m_aryIJPMoney[0] = ByteArray.readInt(bt,4);
			m_aryIJPMoney[1] = ByteArray.readInt(bt,3);
			m_aryIJPMoney[2] = ByteArray.readInt(bt,3);
			m_aryIJPMoney[3] = ByteArray.readInt(bt,3);

			m_iWinMoney = ByteArray.readInt(bt,3);
			
			m_iBigLightIndex = bt.readUnsignedByte();
			m_iSmallLightIndex = bt.readUnsignedByte();
					
			m_barBetMg.playBetLight(m_iBigLightIndex , m_iSmallLightIndex);

			int iResultKind = bt.readUnsignedByte();			

			m_eJPKind = enuJPKind.Null;

			m_sResultData = string.Empty;

            int iLen = bt.available;
			int iNum;

			bool bError = false;
			for ( int i = 0 ; i < iLen ; ++i)
			{
                iNum = bt.readUnsignedByte();
                // Every remaining byte must lie from 1 to 24; any other value reports the whole
                // string and returns before any step change.
                if (iNum < 1 || iNum > 24)	//防止数据越界
                {
                    bError = true;
                }
				m_sResultData+=((char)(96+iNum)).ToString();
			}
            if (bError)
            {
                ErrorReport.SendDebugLog(
                        System.Uri.EscapeDataString(Lobby.BasicInfo.playerName) + " , " + XMain.instance.lobby.dateTime,
                        "ResultData Error",
                        m_sResultData);
                XMain.instance.onErrorPacket();
                return ;
            }

            if (m_sResultData == "mm")
				m_eJPKind = enuJPKind.RentetiaStar;

			// Kind 99 replaces the stops with all 24 values in random order, drawn without repeats
			// by removing each pick from the list.
			if ( iResultKind == 99 )
			{
				m_eJPKind = enuJPKind.AllLight;
				m_sResultData = string.Empty;

				ArrayList ary = new ArrayList();

				for ( int i = 1 ; i < 25 ; ++i)
					ary.Add(i);

				while( ary.Count > 0 )
				{
					int index = Random.Range(0,ary.Count);

					m_sResultData+=((char)(96+(int)(ary[index]))).ToString();

					ary.RemoveAt(index);
				}
			}

			m_bShootStart = false;
			// Kind 91 reads packet byte 28 directly: 1 and 2 set the bar jackpot kinds, while 7
			// and 19 set m_bShootStart and choose chance (7) or fate (19); other values leave
			// m_bChance as it was.
			if ( iResultKind == 91)
			{
				//1:BAR2000  2:BAR100  7:閃7  19:閃白7
				if ( bt[28] == 1 )
					m_eJPKind = enuJPKind.Bar200;
				else if ( bt[28] == 2 )
					m_eJPKind = enuJPKind.Bar100;
				else if ( bt[28] == 7 || bt[28] == 19 )
					m_bShootStart = true;
				
				if ( bt[28] == 7 )
					m_bChance = true;
				else if ( bt[28] == 19 )
					m_bChance = false;
			}
			
			// Kind 96 goes to Train, which reads the first stop without using it up; every other
			// kind starts with SingleOpen.
			if ( iResultKind == 96 )
			{
				setStep(enuStep.Train);
			}
			else
				setStep(enuStep.SingleOpen);
		}
		
		// 開始玩遊戲
		void txPlayGame()
		{
			m_isGetResultData = false; //置为未收到成绩队列  用来网络错误时 再次重试发送下注参数
			ByteArray bt = new ByteArray();
			// Opcode 20 is followed by one byte per bet slot in label order; CBtnBetManage caps
			// counts at 100, so each one fits in a byte.
			bt.writeByte(20);
			
			for ( int i = 0 ; i < m_aryNumBet.Length;++i)
			{
                string str = m_aryNumBet[i].text;
                if(str != string.Empty)
                {
                    bt.writeByte(int.Parse(str));
                }
                else
                {
                    bt.writeByte(0);
                }
			}

            byte[] tmp = bt.ToArray();

			//道具使用
			Lobby.ItemPanel.UseDockCard(ref tmp);
			// UseDockCard takes the packet by ref, so the array sent is whatever array it leaves
			// in tmp.
			GameNetworkMgr.Current.send(tmp);
			
			m_HistoricalInfo._bPlaying = true;
		}

		// WinJP 結束
		void txWinJPEnd()
		{
			ByteArray bt = new ByteArray();
			bt.writeByte(45);

			GameNetworkMgr.Current.send(bt.ToArray());
		}
		#endregion


        private void OnDestroy()
        {
            // Stops the music and clears the singleton, so instance searches the scene again.
            CSoundPlayer.instance.stop();
            _instance = null;
        }
    }
}

/*
 * Drives a 20-line slot machine screen. Button clicks raise the per-line bet and start a spin,
 * which sends a start request to the server, and NetworkHandle routes the server's replies to the
 * result, round-counter and history handlers. A result packet supplies the line bet, the win, the
 * new balance, 18 grid bytes and a trailing result block, which go to the reel manager to animate
 * and to the mission list. When the score count-up ends, onRunScoreEnd restores the balance,
 * re-enables the buttons and may start the next spin automatically. A static flag switches to a
 * test mode that picks one of six built-in packets instead of using the server.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Utility;
using Public;

namespace Game20
{
public class Game20Main : GameInstance
{
	public UIButton m_betButton;                  //下注button 
	public UIButton m_startButton;               //开始button
	public UILabel m_txtUnforfillRounds;         //未满场次label
	
	public List <UILabel> m_aryRounds = new List<UILabel> ();  //轮数加总
	
	/// <summary>
	/// Per-line bet cap: bet() sets it to level times 10, or to 10 at level 0 and in test mode, and
	/// gameInitialData clamps it to 100.
	/// </summary>
	public int m_iBetUpLimit = 0;    //bet上线，跟等级有关
	public int finalWin = 0;
	public int finalMoney = 0;

	public bool m_bDone = false;			//是否跑完            
	[UnityEngine.HideInInspector]
	public bool m_bBonus = false;           //是否有bonus
	public GameObject m_PrefabLine;
    
	/// <summary>
	/// When true, sounds are muted, balance checks and message boxes are skipped, and spins replay
	/// built-in packets instead of using the network.
	/// </summary>
	public static bool m_bTestMod = false;              //false :平常模式   true：测试模式 

    /**
	 * 单例指针， 初始化函数设定其值
	 */
	public static Game20Main m_instance = null;
	public CFrameMachina m_FrameMachina;			//摇奖的管理
	public CHistoricalInfo m_HistoricalInfo;			//历史信息管理
	public CGameControlMgr m_GameControler;			//游戏变数管理
	
	public AudioClip[] m_AllSounds;              //槽的声音
	private AudioSource m_SoundBG;         //背景音效
	
	private CMissionList MissionList;
	
    /// <summary>
    /// Sets the singleton first so that GetSound works, and subscribes onRunScoreEnd so that the
    /// end of the score count-up unlocks the UI again.
    /// </summary>
    void Awake()
    {
	    m_instance = this;
		m_FrameMachina.initFrameMachina();

		MissionList = this.gameObject.GetComponent<CMissionList>();
		
		m_GameControler.onRunScoreEnd.Add(new EventDelegate (onRunScoreEnd));
    }
	
	public void playSound(int index)
	{
		if(!m_bTestMod)
			SoundPlayer.PlaySound(Game20Main.GetSound(index));
	}

	/// <summary>
	/// Gets the sound at specific index, range: 0~length-1
	/// </summary>
	public static AudioClip GetSound(int nID)
	{
        if (m_instance != null)
        {
            // Returns null, rather than throwing, when no instance exists or the index is out of
            // range.
            if (nID >= 0 && nID < m_instance.m_AllSounds.Length)
            {
                return m_instance.m_AllSounds[nID];
            }
        }
        

		return null;
	}
	
	public void onClickAdd(GameObject go)
	{
	}
	
    /// <summary>
    /// 当开始按钮按下时
    /// </summary>
    public void OnStartBtnClick()
    {
        startGame();
    }
	
	/// <summary>
	/// 当按下按钮时触发
	/// </summary>
	public void OnBtnClick(GameObject obj)
	{
		// Dispatches on the GameObject name, so scene buttons must keep these exact names; any
		// other name is ignored.
		switch(obj.name)
		{
		case "BtnBet":          //下注
			playSound(10);
			bet();
			break;
		case "BtnStart":        //开始
			startGame();
			break;
		case "HistoryBtn":		// 历史记录
			if(m_HistoricalInfo.gameObject.activeSelf)
				m_HistoricalInfo.gameObject.SetActive(false);
			else
				m_HistoricalInfo.gameObject.SetActive(true);
			break;
		}
	}
	
	public void startGame()
	{
		actionStartGame ();
	}
	
	public void actionStartGame()
	{
		// Random.Range with ints excludes the upper bound, so one of packets 0 to 5 is replayed
		// through testStart with no money check and no network traffic.
		if (m_bTestMod)       
		{
			int iTmp = UnityEngine.Random.Range(0, 6);
			byte[] result = null;
			switch(iTmp)
			{
			case 0:
				result = new byte[] { 0x15, 0x0A, 0x00, 0x00, 0x00, 0x00, 0x00, 0x4D, 0x58, 0x03, 0x08, 0x04,
					0x0D, 0x19, 0x0E, 0x0E, 0x07, 0x03, 0x12, 0x07, 0x12, 0x06, 0x17, 0x10, 0x0D, 0x15, 0x05 };
				break;
			case 1:
				result = new byte[] { 0x15, 0x0A, 0x00, 0x00, 0x14, 0x00, 0x00, 0x4D, 0x6C, 0x09, 0x0B, 0x04, 
					0x13, 0x16, 0x06, 0x04, 0x14, 0x11, 0x02, 0x1A, 0x08, 0x08, 0x0B, 0x05, 0x00, 0x04, 0x07, 
					0xFE, 0x01, 0x01, 0xFF, 0xFF, 0x05, 0xFF, 0xFF, 0x07, 0xFF, 0xFF, 0xFF, 0x0C, 0xFF, 0xFF,
					0x1A, 0xFF, 0xFF, 0xFF, 0x1A, 0xFF };
				break;
			case 2:
				result = new byte[] { 0x15, 0x0A, 0x00, 0x00, 0x64, 0x00, 0x00, 0x4C, 0xF4, 0x00, 0x01, 0x0F, 
					0x19, 0x16, 0x08, 0x13, 0x12, 0x06, 0x0D, 0x10, 0x04, 0x0F, 0x0A, 0x0C, 0x09, 0x08, 0x13, 
					0xE9, 0x01, 0x00, 0x07, 0x0F };
				break;
			case 3:
				result = new byte[] { 0x15, 0x0A, 0x00, 0x00, 0x3C, 0x00, 0x00, 0x4B, 0x50, 0x16, 0x08, 0x03, 
					0x16, 0x17, 0x10, 0x16, 0x07, 0x18, 0x07, 0x06, 0x05, 0x17, 0x0D, 0x0C, 0x17, 0x1A, 0x03, 
					0xFE, 0x02, 0x01, 0x0E, 0xFF, 0xFF, 0xFF, 0x01, 0xFF, 0xFF, 0xFF, 0x13, 0xFF, 0xFF, 0xFF, 
					0x0C, 0xFF, 0xFF, 0x08, 0x05, 0xFF, 0xFE, 0x01, 0x02, 0xFF, 0x0A, 0xFF, 0xFF, 0x00, 0xFF, 
					0xFF, 0x17, 0xFF, 0xFF, 0xFF, 0x07, 0xFF, 0xFF, 0xFF, 0x09, 0xFF, 0xFF };
				break;
			case 4:
				result = new byte[] { 0x15, 0x0A, 0x00, 0xF1, 0xE0, 0x00, 0x01, 0x3F, 0x38, 0x03, 0x10, 0x18, 
					0x13, 0x0C, 0x00, 0x14, 0x03, 0x0C, 0x13, 0x12, 0x0F, 0x17, 0x0B, 0x03, 0x15, 0x13, 0x14, 
					0xC9, 0x03, 0x00, 0x2D, 0xCF, 0x03, 0x00, 0x2D, 0xD5, 0x03, 0x00, 0x2D, 0xD9, 0x03, 0x00, 
					0x2D, 0xFE, 0x01, 0x01, 0xFF, 0xFF, 0xFF, 0x0C, 0xFF, 0xFF, 0x0B, 0xFF, 0xFF, 0x0D, 0xFF, 
					0xFF, 0x10, 0xFF, 0xFF, 0x10, 0xFF, 0xFF, 0xC9, 0x21, 0x00, 0x5A, 0xCF, 0x21, 0x00, 0x5A, 
					0xD5, 0x21, 0x00, 0x5A, 0xD9, 0x21, 0x00, 0x5A, 0xFE, 0x02, 0x02, 0xFF, 0x0F, 0xFF, 0x0E, 
					0x08, 0xFF, 0x17, 0xFF, 0x19, 0x17, 0xFF, 0x04, 0x09, 0xFF, 0xFF, 0x09, 0xFF, 0xFF, 0xD4, 
					0x41, 0x00, 0x69, 0xD8, 0x41, 0x00, 0x69, 0xEA, 0x03, 0x05, 0x0A, 0x0C, 0x0F, 0xFE, 0x01, 
					0x03, 0x0C, 0xFF, 0xFF, 0xFF, 0x10, 0xFF, 0xFF, 0x11, 0xFF, 0xFF, 0xFF, 0x11, 0xFF, 0xFF, 
					0x0A, 0xFF, 0xFF, 0xFF, 0xD4, 0x5F, 0x00, 0x8C, 0xD8, 0x5F, 0x00, 0x8C, 0xEA, 0x04, 0x05, 
					0x0A, 0x0C, 0x0F, 0xFE, 0x02, 0x04, 0x09, 0x06, 0xFF, 0xFF, 0x14, 0xFF, 0xFF, 0x10, 0xFF, 
					0xFF, 0xFF, 0x01, 0xFF, 0xFF, 0x05, 0x03, 0xFF, 0xFF, 0xD4, 0x7D, 0x00, 0xAF, 0xD8, 0x7D, 
					0x00, 0xAF, 0xEA, 0x05, 0x00, 0x05, 0x0A, 0x0C };
				break;
			case 5:
				result = new byte[] { 0x15, 0x0A, 0x00, 0x9F, 0xEC, 0x00, 0x03, 0x86, 0xA8, 0x12, 0x02, 0x06, 
					0x02, 0x04, 0x03, 0x00, 0x07, 0x06, 0x05, 0x02, 0x0E, 0x0B, 0x02, 0x01, 0x16, 0x08, 0x0F, 
					0xFE, 0x03, 0x01, 0xFF, 0x08, 0x05, 0xFF, 0xFF, 0x11, 0x02, 0xFF, 0xFF, 0x15, 0x07, 0xFF, 
					0xFF, 0x02, 0xFF, 0xFF, 0x05, 0xFF, 0xFE, 0x01, 0x02, 0xFF, 0xFF, 0x1A, 0xFF, 0xFF, 0xFF, 
					0x12, 0xFF, 0xFF, 0xFF, 0x02, 0xFF, 0xFF, 0x1A, 0xFF, 0xFF, 0x16, 0xFF, 0xFE, 0x01, 0x03, 
					0xFF, 0xFF, 0x11, 0xFF, 0xFF, 0xFF, 0x03, 0xFF, 0xFF, 0x0B, 0xFF, 0xFF, 0xFF, 0x0D, 0xFF, 
					0xFF, 0x12, 0xFF, 0xFE, 0x01, 0x04, 0xFF, 0xFF, 0x1A, 0xFF, 0xFF, 0x00, 0xFF, 0xFF, 0xFF, 
					0x12, 0xFF, 0xFF, 0xFF, 0x07, 0xFF, 0xFF, 0xFF, 0x01, 0xEA, 0x05, 0x00, 0x05, 0x09, 0x10, 
					0xFE, 0x01, 0x05, 0xFF, 0xFF, 0xFF, 0x05, 0xFF, 0xFF, 0x08, 0xFF, 0xFF, 0xFF, 0x1A, 0xFF, 
					0xFF, 0x0D, 0xFF, 0xFF, 0xFF, 0x06, 0xD3, 0x80, 0x00, 0x50, 0xEA, 0x05, 0x00, 0x05, 0x09, 
					0x10 };
				break;
			}
			UnityEngine.Debug.Log("radoms: " + iTmp);
			m_FrameMachina.animationStart();
			testStart(result);
		}
		else
		{
			//防止按下多次
			if(m_startButton == null)
				return;
			if(!m_startButton.isEnabled)
				return;
			if(m_FrameMachina == null)
				return;
			// The total stake is 20 lines times the line bet; for example, a line bet of 30 needs
			// a balance of at least 600.
			if(Lobby.BasicInfo.Money < m_FrameMachina.m_iSingleBet * 20)
			{
				UIMsgBox.Show( Utility.RentetiaUtility.GetSystemMsg(32));    // balance not enough
				return;
			}
			// Only a line bet between 10 and the level cap is sent; otherwise the click does
			// nothing.
			if((m_FrameMachina.m_iSingleBet >= 10) && (m_FrameMachina.m_iSingleBet <= m_iBetUpLimit))
			{
				// The buttons and the back action stay disabled until onRunScoreEnd, which keeps a
				// second start request from being sent during a spin.
				if(m_betButton != null)
					m_betButton.isEnabled = false;
				if(m_startButton != null)
					m_startButton.isEnabled = false;
				Lobby.BasicInfo.BackEnabled = false;
				// The request is opcode 21 followed by the line bet byte; UseDockCard receives the
				// buffer by ref before it is sent.
				ByteArray data = new ByteArray();
				data.writeByte(21);      // game start
				data.writeByte(m_FrameMachina.m_iSingleBet);
				Lobby.ItemPanel.UseDockCard(ref data);
				
				// The reels start spinning before the reply arrives; rxResult then supplies the
				// final grid.
				m_FrameMachina.animationStart();
				GameNetworkMgr.Current.send(data.ToArray());
				m_HistoricalInfo._bPlaying = true;
			}
		}
	}
	
	
	/// <summary>
	/// 单击下注按钮
	/// </summary>
	public bool bet()
	{
		// The line bet rises by 10 per press, but the limit checks use bet+5. With a cap of 20,
		// presses give 10, then 20, and the next is refused because 25 > 20.
		if(!m_betButton.isEnabled)
			return false;

		// After a finished spin, the first press restarts the line bet from zero, so the new bet
		// is 10.
		if(m_bDone)
		{
			m_bDone = false;
			m_FrameMachina.m_iSingleBet = 0;
		}
		// The balance is checked against the bet after this press: (bet+10)*20.
		if(!m_bTestMod && XMain.instance.lobby != null
			&& (m_FrameMachina.m_iSingleBet + 10) * 20 > Lobby.BasicInfo.Money)
		{
			UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32));   // balance not enough
			return false;
		}
		else if(m_FrameMachina.m_iSingleBet + 5 > 100)
		{
			if (!m_bTestMod) {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(999));  //bet was max
			}
			return false;
		}
		
		if(!m_bTestMod)
		{
			// Level 0 still gets a cap of 10 so that betting is possible. Here the cap is not
			// clamped to 100, but the earlier +5 > 100 check bounds the bet.
			if(XMain.instance.lobby != null && Lobby.BasicInfo.Level == 0)
				m_iBetUpLimit = 10;    //bet超過現有數值 則提示
			else
				m_iBetUpLimit = Lobby.BasicInfo.Level * 10;    //bet超過現有數值 則提示				
		}
		else
		{
			m_iBetUpLimit = 10;
		}
		// The message shows the cap as a total stake (cap*20).
		if(m_FrameMachina.m_iSingleBet + 5 > m_iBetUpLimit)
		{
			if(!m_bTestMod)
			{
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + " " + m_iBetUpLimit*20);	//"The maximum line bet is " ... . \nUpgrade for higher bet"
			}
			return false;
		}
		if(m_FrameMachina.m_iSingleBet < m_iBetUpLimit)
		{
			m_FrameMachina.m_iSingleBet += 10;
			m_GameControler.totalBetValue = m_FrameMachina.m_iSingleBet * 20;
		}
		
		// Start becomes available once a nonzero total bet exists.
		if(m_GameControler.totalBetValue > 0)
		{
			if(!m_startButton.isEnabled)
				m_startButton.isEnabled = true;
		}
		return true;
	}

	// 未滿場次信息

    public void rxBompCount(ArrayList ary) 
    {
		// Expects at least six entries in ary and six labels in m_aryRounds; fewer throws.
		for (int i = 0; i < 6; i++) 
		{
			UILabel slb = m_aryRounds[i];
			slb.text = ary[i].ToString();
        }
	}
	
	/// <summary>
	/// Runs through the m_GameControler.onRunScoreEnd delegate added in Awake.
	/// </summary>
	public void onRunScoreEnd() {		// 跑分結束  可進行操作
		m_GameControler.scoreValue = 0;
		m_GameControler.ShowScore(true);
		
		if(!m_bTestMod)
		{
			// finalMoney comes from the last result packet and already includes the win, so it
			// overwrites the stake deducted in rxResult.
			Lobby.BasicInfo.Money = finalMoney;  //總金額 （包含得分）
			Lobby.BasicInfo.BackEnabled = true;
		}
		
		m_betButton.isEnabled = true;
        m_startButton.isEnabled = true;

        // Makes the next bet() press reset the line bet.
        m_bDone = true;
        onFinishGame();
        
        // Auto-bet restarts through the full start checks, keeping the current line bet.
        if(m_GameControler.IsAutoBet(true))
        	actionStartGame();
	}

	public void updateHistoricalData()
	{
		// The stake is reported as the total over 20 lines.
		m_HistoricalInfo.updateHistoricalData(m_bBonus, m_FrameMachina.m_iSingleBet * 20, 
											finalWin, 1);
	}		
	
	public void onFinishGame()
	{
        if (!m_bTestMod)
        {
            MissionAchieveNetwork.CheckEventStatus();
        }            
    }
	
	void OnDestroy() 
	{  
         m_instance = null;  
	}


	/// <summary>
	/// Byte 0 is skipped. Then the reader takes, in order: the machine number (readInt width 2), 18
	/// single bytes for the initial grid, one width-3 unfilled-round count, and six width-3 round
	/// counters.
	/// </summary>
	public override void gameInitialData(byte[] data) 
    {
		ByteArray rx_Data = new ByteArray( data );
        rx_Data.position = 1;
		m_GameControler.reset ();
		m_GameControler.machineNo = ByteArray.readInt (rx_Data, 2);
		m_GameControler.setTxtWays ("Lines", "20");
		
		ArrayList dataAray = new ArrayList ();
		for (int i = 0; i < 18; i++)
			dataAray.Add ((int)rx_Data.readUnsignedByte ());
		m_FrameMachina.forceInitial (dataAray);
		
		// Clamped to 100 to match the maximum that bet() allows.
		m_iBetUpLimit = Lobby.BasicInfo.Level * 10;
		if(m_iBetUpLimit > 100)
			m_iBetUpLimit = 100;
		// The bet starts at zero, so totalBetValue is 0 until bet() is pressed.
		m_FrameMachina.m_iSingleBet = 0;
		m_FrameMachina.reset ();
		m_GameControler.totalBetValue = m_FrameMachina.m_iSingleBet * 20;
		m_GameControler.scoreValue = 0;
		
		m_txtUnforfillRounds.text = ByteArray.readInt (rx_Data, 3) + "";
		dataAray = new ArrayList();
		for (int i = 0; i < 6; i ++)
			dataAray.Add (ByteArray.readInt (rx_Data, 3));
		rxBompCount(dataAray);
		m_HistoricalInfo.init();
		m_HistoricalInfo.gameObject.SetActive (false);
		
		// Background clip 9 loops and is kept in m_SoundBG so that backToSelector can stop it.
		m_SoundBG = SoundPlayer.PlaySound(Game20Main.GetSound(9), true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
	}

    /// <summary>
    /// 当从游戏机里返回时做的事
    /// </summary>
    public override void backToSelector()
    {
        if(m_SoundBG != null)
        {
    	   m_SoundBG.Stop();
    	   m_SoundBG = null;
    	}
    }

	/// <summary>
	/// 接受到服务器收的数据时处理
	/// </summary>
	public override void NetworkHandle( ref byte[] data )
	{
		ByteArray rx_Data = new ByteArray( data );
		
		// The first byte is the opcode; 20 and unknown opcodes are ignored.
		switch(rx_Data.readUnsignedByte())
		{
		case 20:      // game start
			break;
		case 21:      // game result
			rxResult(rx_Data);
			break;
		case 22:      // round counters
			rxRenewRpm(rx_Data);
			break;
		case 183:     // history info
			m_HistoricalInfo.setHistoricalData(rx_Data);
			break;
		case 184:     // history trace
			m_HistoricalInfo.recvHistoricalData(rx_Data);
			break;
		}
	}

	/// <summary>
	/// After the opcode, the packet holds the line bet byte, the win (width 3), the balance after
	/// the spin (width 4), 18 grid bytes, and then everything left as the result block.
	/// </summary>
	void rxResult(ByteArray bt)
	{
		m_FrameMachina.m_iSingleBet = bt.readUnsignedByte ();   
		// The stake is taken off at once; for example, a line bet of 10 removes 200. The final
		// balance is applied only when the score count-up ends.
		Lobby.BasicInfo.Money -= (m_FrameMachina.m_iSingleBet * 20);
		
		finalWin = ByteArray.readInt (bt, 3);
		finalMoney = ByteArray.readInt (bt, 4);

		ByteArray grid = new ByteArray ();
		for (int i = 0; i < 18; i++)
			grid.writeByte (bt.readUnsignedByte ());
		ByteArray result = new ByteArray ();
		
		while (bt.available > 0)
			result.writeByte (bt.readUnsignedByte ());
		bool bMinScroll = finalWin > 0;
        m_FrameMachina.standardStart(grid, result, bMinScroll);

		ByteArray grid1 = new ByteArray ((List<byte>)grid);
		ByteArray result1 = new ByteArray ((List<byte>)result);
		MissionList.setGrid (grid1, m_FrameMachina.m_iSingleBet, result1, finalWin);
	}

	/// <summary>
	/// The unfilled count comes first, then up to six counters, each read only while bytes remain,
	/// so a shorter packet updates fewer labels. Only UnityException is caught.
	/// </summary>
	void rxRenewRpm(ByteArray bt)
	{
		try
		{
			m_txtUnforfillRounds.text = ByteArray.readInt(bt, 3).ToString();
			if (bt.available > 0)
				m_aryRounds[0].text = ByteArray.readInt (bt, 3).ToString ();
			if (bt.available > 0)
				m_aryRounds[1].text = ByteArray.readInt (bt, 3).ToString ();
			if (bt.available > 0)
				m_aryRounds[2].text =  ByteArray.readInt (bt, 3).ToString ();
			if (bt.available > 0)
				m_aryRounds[3].text =  ByteArray.readInt (bt, 3).ToString ();
			if (bt.available > 0)
				m_aryRounds[4].text =  ByteArray.readInt (bt, 3).ToString ();
			if (bt.available > 0)
				m_aryRounds[5].text =  ByteArray.readInt (bt, 3).ToString ();
		}
		catch (UnityException e) 
		{
			Debug.Log ("error" + e);
		}		
	}

	/// <summary>
	/// Parses the same layout as rxResult, with the opcode skipped by position 1. It sets the bet
	/// totals itself, deducts nothing from the balance, and logs every byte.
	/// </summary>
	void testStart(byte[] data)
	{
		ByteArray rx_Data = new ByteArray( data );
		string temp = string.Empty;
		for(int i = 0; i < data.Length; i++)
    	{
    		temp += data[i] + ",";
    	}
    	Debug.Log(temp);
        rx_Data.position = 1;
		
		m_FrameMachina.m_iSingleBet = rx_Data.readUnsignedByte();   
		m_GameControler.totalBetValue = m_FrameMachina.m_iSingleBet * 20;
		m_GameControler.scoreValue = 0;
		finalWin = ByteArray.readInt(rx_Data, 3);
		Debug.Log("finalWin: " + finalWin);
		finalMoney = ByteArray.readInt(rx_Data, 4);
		Debug.Log("finalMoney: " + finalMoney);
        ByteArray grid = new ByteArray();
        for(int i = 0; i < 18; i++)
            grid.writeByte(rx_Data.readUnsignedByte());
        ByteArray result = new ByteArray();
        while(rx_Data.available > 0)
            result.writeByte(rx_Data.readUnsignedByte());
        m_FrameMachina.standardStart(grid, result, finalMoney > 0);

        ByteArray grid1 = new ByteArray((List<byte>)grid);
        ByteArray result1 = new ByteArray ((List<byte>)result);
        MissionList.setGrid(grid1, m_FrameMachina.m_iSingleBet, result1, finalWin);
	}	
}
}

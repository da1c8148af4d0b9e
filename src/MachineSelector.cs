/*
 * Shows the seats of a multi-seat game as a horizontally scrolling grid and keeps each seat's
 * state in step with server packets. setupMachineFormate either hands off to the single-machine
 * panel or, for the old machine layout, builds a SeatData and a grid position per seat plus a
 * small pool of MachineUnit widgets. Packets reach NetworkHandle, which updates record and then
 * calls barMoved. barMoved places pool widgets over the positions inside the scroll window and
 * repaints them. Seat clicks, the random button and the single-machine buttons send enter
 * requests. They go through the stream given to setupCommunication(stream) or through
 * GameNetworkMgr.Current, and share one lastClick throttle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

public class MachineSelector : MonoBehaviour {
	/// <summary>
	/// Server game ID. It also selects the packed seat format in NetworkHandle, the extra enter
	/// bytes in enterOneMachine and the divider label count.
	/// </summary>
	private byte gameID;
	/// <summary>
	/// Set only by setupCommunication(stream). When true, outgoing packets go through _NetIO and
	/// carry the game ID; otherwise they go through GameNetworkMgr.Current without it.
	/// </summary>
	private bool oldType = false;

	public SpeUIScrollBar myScrollBar;
    public UIPanel myScrollView;
    public GameObject myuiGrid;
	public GameObject subUnitPrefab;
	public UIButton randomButton;
    public UILabel gameName;

	/// <summary>
	/// One entry per seat, indexed by seat number minus one. It stays null in single-machine mode,
	/// which makes isValidSeat reject every seat.
	/// </summary>
	private SeatData[] record;
	/// <summary>
	/// Scroll offset in grid pixels; barMoved fills the x window from one column before it to nine
	/// columns after it.
	/// </summary>
	private float currentPosition;
	/// <summary>
	/// Scrollable width, which is the grid width minus the eight visible columns; the scroll bar
	/// value 0..1 maps onto 0..vdelta.
	/// </summary>
	private float vdelta;
	private float uplimit;
    private float downlimit;
	/// <summary>
	/// Replaced by the quantity passed to setupMachineFormate.
	/// </summary>
	private int totalMachine = 2340;
	/// <summary>
	/// Seats fill each column top to bottom (visibleH rows) before moving right; visibleW columns
	/// are on screen.
	/// </summary>
	private int visibleW = 8;
	private int visibleH = 3;
	/// <summary>
	/// Cell size in grid pixels. With middleDelta, the three rows sit at y 170, -4 and -178.
	/// </summary>
	private int fixedWidth = 122;
	private int fixedHeight = 174;
	private int middleDelta = 170;
	private float unitPercent;
	/// <summary>
	/// Boxed Vector3 grid position per seat, in the same order as record; barMoved scans all of it
	/// on every call.
	/// </summary>
	private ArrayList objectLocations = new ArrayList();
	/// <summary>
	/// Pool of MachineUnit objects, reused for whichever seats are in view.
	/// </summary>
	private GameObject[] displayer;
	private Vector3 baseScale = Vector3.one;
	private Vector3 Pos = new Vector3(0,0);
    private bool bScrollBarPress;
    private UIScrollView m_ScrollView;
	/// <summary>
	/// Frame counter for the scroll bar sweep in Update; setupMachineFormate resets it to 0.
	/// </summary>
	private int init = 0;
	private bool reseted = false;
	private int pc;

    /// <summary>
    /// Used only while oldType is true.
    /// </summary>
    private Public.RentetiaIOStream _NetIO = null;

    /// <summary>
    /// Set by randomSeat when every seat was drawn without finding an empty one. It is cleared at
    /// the start of each random or single-machine enter.
    /// </summary>
    [HideInInspector]
    public bool m_bFull = false;


    // 單機專用. 顯示 "舊詔機" + 單機都適用內容
    public GameObject m_goOldMachine;
    public UISingleMachine m_SingleMachine;

    /// <summary>
    /// Divider label texts: seats numbered up to m_iDivideNum show m_sFront in yellow, and the rest
    /// show m_sBack in white.
    /// </summary>
    [HideInInspector]
    public string m_sFront = "1:1000";
    [HideInInspector]
    public string m_sBack = "1:100";

    /// <summary>
    /// Count of seats that get the front label; at 0, MachineUnit adds no label at all. It must be
    /// set before the pool is built, since basicSetup reads it.
    /// </summary>
    [HideInInspector]
    public int m_iDivideNum = 0;
    /// <summary>
    /// While true, barMoved also refreshes the divider label of every visible unit; only renewInfo
    /// sets it.
    /// </summary>
    private bool m_bRenewInfo = false;
    /// <summary>
    /// Scratch vectors reused by barMoved.
    /// </summary>
    Vector3 localTrans = new Vector3(0f, 0f, 0f);
    Vector3 temp = new Vector3(0f, 0f, 0f);
    private int type;
    public GameObject objButSelectCoinPrefab;

    void OnEnable ()
    {
    }

    void Awake()
    {
        myScrollBar.fixedBarSize = 200;
        myScrollBar.totalLength = 900;
    }

    /// <summary>
    /// Must run before packets arrive, since record and the pool are built here. Single-machine
    /// mode only initializes m_SingleMachine and leaves record, displayer and the grid unset.
    /// </summary>
    public void setupMachineFormate(byte igameID, string igameName, int quantity, int color, UIAtlas iuniqueSeatpic, GameFramework.enuMachineType eMachineType = GameFramework.enuMachineType.OldMachine)
    {
        this.gameID = igameID;
        totalMachine = quantity;

        // Gives this game one front-labelled seat. This is set before the pool is built, so each
        // unit's basicSetup sees it.
        if (gameID == 12)
        {
            m_iDivideNum  = 1;
        }

        switch (eMachineType)
        {
            case GameFramework.enuMachineType.SingleMachine:
                m_SingleMachine.gameObject.SetActive(true);
                m_SingleMachine.Init(igameID, color, iuniqueSeatpic);
                break;
            case GameFramework.enuMachineType.OldMachine:
                m_goOldMachine.SetActive(true);
                if (this.gameName != null)
                    this.gameName.text = Utility.RentetiaUtility.GetGameName(this.gameID);

                // Keeps the color argument; it is handed to each unit's basicSetup.
                type = color;

                ((UISprite)randomButton.GetComponent("UISprite")).atlas = iuniqueSeatpic;
                ((UISprite)randomButton.GetComponent("UISprite")).width = 160;
                ((UISprite)randomButton.GetComponent("UISprite")).height = 52;
                randomButton.hoverSprite = "btn_purple";
                randomButton.normalSprite = "btn_purple";
                randomButton.pressedSprite = "btn_purple2";

                // The pool covers the visible columns plus two spare columns, times the rows:
                // 8*3+2*3 = 30. That is exactly how many cells barMoved's ten-column window can
                // hold.
                displayer = new GameObject[visibleW*visibleH+2*visibleH];
                for(int i = 0;i<displayer.Length;i++)
                {
                    GameObject display = Instantiate(subUnitPrefab) as GameObject;
                    if (iuniqueSeatpic != null)
                    {
                        display.GetComponent<MachineUnit>().basicSetup(type, iuniqueSeatpic, this);
                    }
                    else
                    {
                        display.GetComponent<MachineUnit>().basicSetup(type, iuniqueSeatpic, this);
                    }
                    display.transform.parent = myuiGrid.transform;
                    display.transform.localScale = baseScale;
                    display.transform.localPosition = Vector3.zero;
                    displayer[i] = display;
                }
                myScrollBar.value = 0f;
                m_ScrollView = myScrollView.GetComponent<UIScrollView>();
                // Presses on the bar's thumb or track set bScrollBarPress for IsScroll; OnDestroy
                // removes these handlers.
                UIEventListener.Get(myScrollBar.foregroundWidget.gameObject).onPress += OnScrollBarPress;
                UIEventListener.Get(myScrollBar.backgroundWidget.gameObject).onPress += OnScrollBarPress;
                // record and objectLocations are filled in the same seat order. Because of this,
                // barMoved's index into objectLocations also indexes record.
                record = new SeatData[totalMachine];
                for (int i = 0; i < totalMachine; i++)
                {
                    record[i] = new SeatData(i + 1);
                }
                for (int i = 0; i < totalMachine; i++)
                {
                    addAUnitDataOnly(i);
                }
                // Worked example with 2340 seats: ceil(2340/3) = 780 columns, a 95160-pixel grid
                // and a grid x of 780*122/2 + 61 = 47641. vdelta is then 95160 - 976 = 94184.
                int realTotalNumber = (int)(Mathf.Ceil(objectLocations.Count / (float)(visibleH * 1f)));
                Pos.x = realTotalNumber * fixedWidth / 2 + fixedWidth / 2;
                myuiGrid.transform.localPosition = Pos;
                currentPanelWidth = realTotalNumber * fixedWidth;
                halfFullWidth = currentPanelWidth / 2;
                halfFixedWidth = fixedWidth / 2;

                // The grid widget spans every column; its height follows the panel.
                myuiGrid.GetComponent<UIWidget>().SetDimensions(currentPanelWidth, (int)myScrollView.GetComponent<UIPanel>().height);
                vdelta = realTotalNumber * fixedWidth - visibleW * fixedWidth;
                resetTick();
                // Restarts Update's scroll bar sweep for the new grid.
                init = 0;
                break;
        }
    }

    /// <summary>
    /// 改成istream 直式系統中使用. 單機系統使用newtwork handle
    /// </summary>
    /// <param name="i_NetIO"></param>
    public void setupCommunication(Public.RentetiaIOStream i_NetIO)
    {
        // Only routes outgoing data; the parameterless overload is the one that subscribes
        // NetworkHandle.
        _NetIO = i_NetIO;
        oldType = true;
    }

    /// <summary>
    /// 設定通訊
    /// </summary>
    public void setupCommunication()
    {
        // OnDestroy removes this subscription.
        GameNetworkMgr.OnRcvNetworkData.Add(NetworkHandle);
    }

    void Start()
    {
        // For this language code, the single-machine enter button is hidden and replaced by two
        // clones of objButSelectCoinPrefab. One is wired to EnterSingleMachineUseGold; the other
        // shows the play_silver sprite and is wired to EnterSingleMachineUseSilver.
        if (Utility.RentetiaUtility.languageCode == 18)
        {
            GameObject btnEnter = gameObject.transform.Find("SingleMachine/SeatUnit/BtnEnter").gameObject;
            btnEnter.SetActive(false);
            if (objButSelectCoinPrefab == null)
                UIMsgBox.Show("Error, objButSelectCoin == null");
            else
            {
                GameObject uiSinginMachineInfo_SeatUnit = gameObject.transform.Find("SingleMachine/SeatUnit").gameObject;

                GameObject BtnEnter_Gold = GameObject.Instantiate(objButSelectCoinPrefab) as GameObject;
                BtnEnter_Gold.name = "BtnEnter_Gold";
                BtnEnter_Gold.transform.parent = uiSinginMachineInfo_SeatUnit.transform;
                BtnEnter_Gold.transform.localPosition = new Vector2(266.7f, -71);
                BtnEnter_Gold.transform.localScale = Vector3.one;
                UIEventListener.Get(BtnEnter_Gold).onClick = EnterSingleMachineUseGold;

                GameObject BtnEnter_Silver = GameObject.Instantiate(objButSelectCoinPrefab) as GameObject;
                BtnEnter_Silver.name = "BtnEnter_Silver";
                BtnEnter_Silver.transform.parent = uiSinginMachineInfo_SeatUnit.transform;
                BtnEnter_Silver.transform.localPosition = new Vector2(385, -71);
                BtnEnter_Silver.transform.localScale = Vector3.one;
                UISprite sprBtnEnter_Silver = BtnEnter_Silver.GetComponent<UISprite>();
                sprBtnEnter_Silver.spriteName = "play_silver";
                UIEventListener.Get(BtnEnter_Silver).onClick = EnterSingleMachineUseSilver;
            }
        }
    }

    /// <summary>
    /// Dispatches on the first byte. For games 45, 10 and 14, a 0x01 packet is a packed full seat
    /// list rather than the two-byte list that parseSeatData(ref) reads.
    /// </summary>
    private void NetworkHandle(ref byte[] Data)
	{
        if (Data == null || Data.Length == 0)
            return;

        if (gameID == 45 || gameID == 10 || gameID == 14)
        {
            if (Data[0] == 0x01)
            {
                List<int> seair = new List<int>();
                List<int> resair = new List<int>();
                List<int> resec = new List<int>();

                // Each byte after the first holds five seats as base-3 digits, lowest digit first:
                // 1 means seated and 2 reserved. For example, 23 = 2 + 1*3 + 2*9 gives seat 1
                // reserved, seat 2 seated, seat 3 reserved, and seats 4 and 5 neither.
                int i = 1, blockCast, data;
                // The 1-based seat number. Decoding stops once it passes totalMachine, so trailing
                // digits in the last byte are ignored.
                int counter = 1;
                while (i < Data.Length)
                {
                    data = Data[i];

                    blockCast = data % 3;
                    if (blockCast == 1)
                        seair.Add(counter);
                    else if (blockCast == 2)
                    {
                        resair.Add(counter);
                        // The packed form carries no time, so reserved seats get int.MaxValue
                        // seconds.
                        resec.Add(int.MaxValue);
                    }
                    counter++;
                    if (counter > totalMachine)
                        break;
                    blockCast = (data / 3) % 3;
                    if (blockCast == 1)
                        seair.Add(counter);
                    else if (blockCast == 2)
                    {
                        resair.Add(counter);
                        resec.Add(int.MaxValue);
                    }
                    counter++;
                    if (counter > totalMachine)
                        break;
                    blockCast = (data / 3 / 3) % 3;
                    if (blockCast == 1)
                        seair.Add(counter);
                    else if (blockCast == 2)
                    {
                        resair.Add(counter);
                        resec.Add(int.MaxValue);
                    }
                    counter++;
                    if (counter > totalMachine)
                        break;
                    blockCast = (data / 3 / 3 / 3) % 3;
                    if (blockCast == 1)
                        seair.Add(counter);
                    else if (blockCast == 2)
                    {
                        resair.Add(counter);
                        resec.Add(int.MaxValue);
                    }
                    counter++;
                    if (counter > totalMachine)
                        break;
                    blockCast = (data / 3 / 3 / 3 / 3);
                    if (blockCast == 1)
                        seair.Add(counter);
                    else if (blockCast == 2)
                    {
                        resair.Add(counter);
                        resec.Add(int.MaxValue);
                    }
                    counter++;
                    i++;

                    if (i >= Data.Length || counter > totalMachine)
                        break;
                }
                // Seat data is applied before reserve data. Each call ends in barMoved, so the
                // grid redraws twice.
                parseSeatData(seair.ToArray());
                parseReserveData(resair.ToArray(), resec.ToArray());

                return;
            }
        }

		// Codes 0x01 and 0x02 are full lists, 0x03 a player name, 0x07 a single-machine
		// reservation, and 0x0d to 0x0f single-seat changes; other codes are ignored.
		switch(Data[0])
		{
			// 坐位資訊
			case 0x01:
				parseSeatData(ref Data);
				break;
			
			// 預約資訊
			case 0x02:
				parseReserveData(ref Data);
				break;
			
			// 玩家資訊
			case 0x03:
				parsePlayerName(ref Data);
				break;

            case 0x07:
                RxReserveData(ref Data);
                break;

			case 0x0d:	// 坐位
				parseSeet(ref Data);
				break;
			
			case 0x0e:	// 離開
				parseLeave(ref Data);
				break;
			
			case 0x0f:	// 預約
				parseReserve(ref Data);
				break;
		}
	}

    /// <summary>
    /// Bytes 1-2 hold the seat, where 0 means none. Otherwise bytes 3-10 hold a Windows file time,
    /// read by BitConverter in the platform's byte order; FromFileTime turns it into local time
    /// before TimeEquation adjusts it.
    /// </summary>
    void RxReserveData(ref byte[] Data)
    {
        if (Data.Length < 3)
            return;
        int seat = Communication.ServiceHardSocket.bytetoInt(Data[1], Data[2]);
        if(seat == 0)
            m_SingleMachine.SetSeat_Emtpy();
        else
        {
            if (Data.Length < 3 + sizeof(long))
                return;
            DateTime dte = DateTime.FromFileTime(System.BitConverter.ToInt64(Data, 3));
            dte = LORLAVO.LorlavoOutFunction.TimeEquation(dte);
            m_SingleMachine.SetSeat_Reserve(seat, dte);
        }
        // Clearing lastClick lets the next enter click pass the throttle at once.
        lastClick = 0;

        XMain.instance.DestroyLoading();
    }

    /// <summary>
    /// Resets every seat to empty with no name or time, then redraws.
    /// </summary>
    public void ClearAll()
    {
        for(int i=0;i<record.Length;i++)
        {
            record[i].ownerName = string.Empty;
            record[i].reserveSeconds = 0;
            record[i].seatStatus = 0;
        }
        barMoved();
    }
    /// <summary>
    /// Parses a notice of the form "NO:&lt;seat&gt;-&lt;a&gt;:&lt;b&gt;". For example, "NO:25-12:5"
    /// yields seat 25 and the text "12:05" in a timed message box, whose confirm handler enters
    /// that seat.
    /// </summary>
    public void AutoKeepMachine(string msgPacket)
    {
        string[] sp = msgPacket.Split('-');
        if (sp.Length < 2)
            return;
        // A failed parse leaves keepMachineNumber at 0 through TryParse's out value.
        if (!int.TryParse(sp[0].Replace("NO:", string.Empty), out keepMachineNumber))
            return;
        if (keepMachineNumber <= 0)
            return;
        string[] sp2 = sp[1].Split(':');
        if (sp2.Length < 2)
            return;
        int wTime;
        if(!int.TryParse(sp2[1], out wTime))
            return;
        string content = Utility.RentetiaUtility.GetSystemMsg(327) + sp[0] + System.Environment.NewLine + Utility.RentetiaUtility.GetSystemMsg(12229) +sp2[0]+":"+ wTime.ToString("D2") + System.Environment.NewLine + Utility.RentetiaUtility.GetSystemMsg(12012);
        UIMsgBox.Show(content, new UIMsgBox.OnClickEvent(onAutoSelectMachine),null,MsgBoxType.MsgBoxType_Duration,10);
    }
	
	/// <summary>
	/// Reads two-byte seat numbers from byte 1 onward; an odd trailing byte is dropped by the i + 1
	/// bound.
	/// </summary>
	public void parseSeatData(ref byte[] Data)
	{
		List<int> seats = new List<int>();
		int i = 1, temp;
		for(; i + 1 < Data.Length; i+=2)
		{
			temp = Communication.ServiceHardSocket.bytetoInt(Data[i], Data[i+1]);
			seats.Add(temp);
		}
		parseSeatData(seats.ToArray());
	}
	
	
	/// <summary>
	/// Each entry is four bytes: a two-byte seat, then two-byte seconds. i advances by two inside
	/// the body and by two in the loop header, so a 9-byte packet yields entries at offsets 1 and
	/// 5.
	/// </summary>
	public void parseReserveData(ref byte[] Data)
	{
		List<int> seats = new List<int>();
		List<int> seconds = new List<int>();
		
		int i = 1, temp;
		for(; i + 3 < Data.Length; i+=2)
		{
			temp = Communication.ServiceHardSocket.bytetoInt(Data[i], Data[i+1]);
			seats.Add(temp);
			i+=2;
			seconds.Add(Communication.ServiceHardSocket.bytetoInt(Data[i], Data[i+1]));
		}
		parseReserveData(seats.ToArray(), seconds.ToArray());
	}
	
	/// <summary>
	/// Packets too short for their two-byte fields are dropped, here and in the single-seat parsers
	/// below.
	/// </summary>
	public void parseLeave(ref byte[] Data)
	{
		if (Data.Length < 3)
			return;
		parseLeave(Communication.ServiceHardSocket.bytetoInt(Data[1], Data[2]));
	}
	
	public void parseSeet(ref byte[] Data)
	{
		if (Data.Length < 3)
			return;
		parseSeet(Communication.ServiceHardSocket.bytetoInt(Data[1], Data[2]));
	}
	
	/// <summary>
	/// The seat is at bytes 1-2 and the seconds at bytes 3-4.
	/// </summary>
	public void parseReserve(ref byte[] Data)
	{
		if (Data.Length < 5)
			return;
		parseReserve(Communication.ServiceHardSocket.bytetoInt(Data[1], Data[2]), Communication.ServiceHardSocket.bytetoInt(Data[3], Data[4]));
	}
	
	/// <summary>
	/// The name is the UTF-16 text after the three header bytes.
	/// </summary>
	public void parsePlayerName(ref byte[] Data)
	{
		if (Data.Length < 3)
			return;
		parsePlayerName(Communication.ServiceHardSocket.bytetoInt(Data[1], Data[2]), Public.TextTool.safeGetUTF16String(Data, 3, Data.Length-3));
	}
	
	/// <summary>
	/// Guards every record write. Seat numbers are 1-based, and a null record rejects all of them.
	/// </summary>
	private bool isValidSeat(int seat)
	{
		return record != null && seat >= 1 && seat <= record.Length;
	}
	
	/// <summary>
	/// Only marks the listed seats as seated; seats not listed keep their previous state.
	/// </summary>
	public void parseSeatData(int[] seats)
	{
		for(int i=0;i<seats.Length;i++)
		{
			if (!isValidSeat(seats[i]))
				continue;
			record[seats[i]-1].seatStatus = 1;
		}
		barMoved();
	}
	
	/// <summary>
	/// Pairs seats with seconds by position; extra entries in the longer array are ignored.
	/// </summary>
	public void parseReserveData(int[] seats, int[] seconds)
	{
		for(int i=0;i<seats.Length && i<seconds.Length;i++)
		{
			if (!isValidSeat(seats[i]))
				continue;
			record[seats[i]-1].seatStatus = 2;
			record[seats[i]-1].reserveSeconds = seconds[i];
		}
		barMoved();
	}
	
	public void parseLeave(int seat)
	{
		if (!isValidSeat(seat))
			return;
		record[seat-1].seatStatus = 0;
		barMoved();
	}
	public void parseSeet(int seat)
	{
		if (!isValidSeat(seat))
			return;
		record[seat-1].seatStatus = 1;
		barMoved();
	}
	public void parseReserve(int seat, int seconds)
	{
		if (!isValidSeat(seat))
			return;
		record[seat-1].seatStatus = 2;
		record[seat-1].reserveSeconds = seconds;
		barMoved();
	}
	
	public void parsePlayerName(int seat, string name)
	{
		if (!isValidSeat(seat))
			return;
		record[seat-1].ownerName = name;
		// Only this seat is repainted, and it is forced even if its state is unchanged. Clearing
		// forceDraw afterwards makes later redraws skip unchanged units again.
		forceSeat = seat-1;
		forceDraw = true;
		barMoved();
		forceDraw = false;
	}
	
	/// <summary>
	/// Draws random seats until an empty one turns up, marking each draw in testRecord. Once every
	/// index has been drawn with none empty, m_bFull is set and the last draw is still sent. Clicks
	/// within 2 seconds of the last accepted click are dropped after the sound plays.
	/// </summary>
	public void randomSeat()
	{
        m_bFull = false;
		defaultClickSound();
		if(Time.time-lastClick<2)
			return;
		lastClick = Time.time;
		int targetSeat;
		
		bool[] testRecord = new bool[totalMachine];
		while(true)
		{
			// The int overload excludes the maximum, so the result is 0..totalMachine-1.
			targetSeat = UnityEngine.Random.Range(0, totalMachine);
			testRecord[targetSeat] = true;
			if(record[targetSeat].seatStatus == 0)
			{
				break;
			}
			else
			{
				bool isAllOlder = true;
				for(int i=0;i<totalMachine;i++)
				{
					isAllOlder &= testRecord[i];
				}
				if(isAllOlder)
				{
					m_bFull = true;
					break;
				}
			}
		}
		enterOneMachine(targetSeat+1);
	}
	
	/// <summary>
	/// Stream mode asks the server to leave with [0x00, 0x64, gameID]; otherwise the game's service
	/// is removed and the lobby scene loaded.
	/// </summary>
	public void exit()
	{
		defaultClickSound();
		if(oldType)
		{
			byte[] Data = new byte[3];
			Data[0] = 0x00;
			Data[1] = 0x64;
			Data[2] = gameID;
			_NetIO.write(Data);
		}
		else
		{
            XMain.instance.removeService(CConnectManager.SERVICE_MAIN+gameID);
            XMain.instance.LoadSceneWithLoading("Lobby");
		}
	}
	
	/// <summary>
	/// The seat goes out as a high byte then a low byte, so seat 300 becomes 0x01, 0x2C. Stream
	/// packets lead with the game ID and manager packets do not; games 28 and 30 append two 0x07
	/// bytes.
	/// </summary>
	private void enterOneMachine(int machineNumber)
	{
        if (oldType)
        {
            byte[] Data = new byte[4];
            Data[0] = gameID;
            Data[1] = 0x0b;
            Data[2] = (byte)(machineNumber / 256);
            Data[3] = (byte)(machineNumber % 256);
            _NetIO.write(Data);
        }
        else
        {
            // With no current connection, the request is dropped.
            if (GameNetworkMgr.Current == null)
                return;

            byte[] data = null;
            if (gameID == 28 || gameID == 30)
                data = new byte[]{0x0b, (byte)(machineNumber/256), (byte)(machineNumber%256), 0x07, 0x07};
            else
                data = new byte[] { 0x0b, (byte)(machineNumber / 256), (byte)(machineNumber % 256) };

            GameNetworkMgr.Current.send(data);
        }
	}
	
	/// <summary>
	/// Reached from MachineUnit.pressed. It cancels a pending name query from nameAsk, then allows
	/// at most one enter per second.
	/// </summary>
	public void clickEnter(int seat)
	{
		defaultClickSound();
		pressDetectionStart = false;
		if(Time.time-lastClick<1)
			return;
		lastClick = Time.time;
		enterOneMachine(seat);
	}
	
	/// <summary>
	/// Starts a hold counter. If clickEnter does not cancel it within seven Update frames, Update
	/// sends a 0x03 query for this seat; the reply arrives in parsePlayerName.
	/// </summary>
	public void nameAsk(int seat)
	{
		pressSeat = seat;
		pressCount = 0;
		pressDetectionStart = true;
	}
    /// <summary>
    /// Confirm handler of the AutoKeepMachine message box.
    /// </summary>
    void onAutoSelectMachine(GameObject go)
    {
        enterOneMachine(keepMachineNumber);
    }
	private void Update()
	{
		// For its first six frames, the bar is set to a fixed small value.
		if(!reseted)
		{
			pc ++;
			myScrollBar.value = 0.0004093029f;
			if(pc>5)
				reseted = true;
		}
		// While init is below 3, the bar is set to 1 and then to 0 on the next two frames. This
		// write comes after the one above, so it wins in those frames.
		if(init<3)
		{
			if(init==0)
			{
				myScrollBar.value = 1;
			}
			else
			{
				myScrollBar.value = 0;
			}
			init++;
		}
		if(pressDetectionStart)
		{
			// Counts frames, not time, so the hold delay depends on the frame rate.
			pressCount++;
			if(pressCount>=7)
			{
				pressDetectionStart = false;
				if(oldType)
				{
					byte[] Data = new byte[4];
					Data[0] = gameID;
					Data[1] = 0x03;
					Data[2] = (byte)(pressSeat/256);
					Data[3] = (byte)(pressSeat%256);
					_NetIO.write(Data);
				}
				else
				{
                    if (GameNetworkMgr.Current == null)
                        return;

                    byte[] data = new byte[] { 0x03, (byte)(pressSeat / 256), (byte)(pressSeat % 256) };
                    GameNetworkMgr.Current.send(data);
				}
			}
		}
	}
	
	/// <summary>
	/// Undoes setupCommunication() and the press handlers added in setupMachineFormate.
	/// </summary>
	void OnDestroy()
	{
		GameNetworkMgr.OnRcvNetworkData.Remove(NetworkHandle);
		if ( null != myScrollBar )
		{
			if( null != myScrollBar.foregroundWidget )
				UIEventListener.Get( myScrollBar.foregroundWidget.gameObject ).onPress -= OnScrollBarPress;
			
			if( null != myScrollBar.backgroundWidget )
				UIEventListener.Get( myScrollBar.backgroundWidget.gameObject ).onPress -= OnScrollBarPress;
		}
	}
	
	/// <summary>
	/// Drops every seat position, so barMoved then finds nothing in range and hides the whole pool;
	/// record keeps its data.
	/// </summary>
	public void clear()
	{
		objectLocations.Clear();
        myScrollBar.value = 0f;
        resizeBasePanel();
        resetTick();
	}
	
	private void resetTick()
	{
		
	}
	
    private void resizeBasePanel()
    {
        barMoved();
    }

    private int index;
    private int a;
    /// <summary>
    /// forceDraw is true only around parsePlayerName's barMoved call, and repaintAsk then repaints
    /// just forceSeat.
    /// </summary>
    bool forceDraw = false;
    int forceSeat;

    /// <summary>
    /// Gives the next pool unit to each seat whose x lies in [offset - 122, offset + 1098). Those
    /// ten columns hold at most 30 seats, the pool size, and unused units are hidden. With vdelta
    /// 94184 and value 0.5, the offset is 47092, so columns x 46970 to 48068 are shown.
    /// </summary>
    public void barMoved()
    {
        if (displayer == null)
            return;
        if (displayer.Length == 0)
            return;

        currentPosition = vdelta * myScrollBar.value;

		uplimit = currentPosition - fixedWidth;
		downlimit = currentPosition+fixedWidth*(visibleW+1);
		index = 0;

		for(a=0;a<objectLocations.Count;a++)
		{
			if(((Vector3)objectLocations[a]).x >= uplimit)
                if(((Vector3)objectLocations[a]).x < downlimit)
				{
                    temp = ((Vector3)objectLocations[a]);
                    // Shifts from left-based grid x to the grid's centered space. With 780
                    // columns, x 0 maps to 0 - 47580 + 61 = -47519.
                    localTrans.x = temp.x - halfFullWidth + halfFixedWidth;
                    localTrans.y = temp.y;
					displayer[index].transform.localPosition = localTrans;
					repaintAsk(a, displayer[index]);
					displayer[index].SetActive(true);
					index++;
				}
		}
		if(index<displayer.Length)
		{
			for(a=index;a<displayer.Length;a++)
			{
				displayer[a].SetActive(false);
			}
		}
    }

    /// <summary>
    /// Set in setupMachineFormate for barMoved's centering.
    /// </summary>
    int currentPanelWidth;
    float halfFullWidth;
    float halfFixedWidth;

	/// <summary>
	/// Seat index 7 lands in column 7/3 = 2 (x 244) and row 7%3 = 1 (y -174 + 170 = -4). z comes
	/// from the prefab's local position.
	/// </summary>
	private void addAUnitDataOnly(int sequence)
	{
		Vector3 obj = subUnitPrefab.transform.localPosition;
		obj.x = fixedWidth*(sequence/visibleH);
		obj.y = -fixedHeight*(sequence%visibleH)+middleDelta;
		objectLocations.Add(obj);
	}
	
	public void resize()
    {
        resizeBasePanel();
        resetTick();
    }

    private void OnScrollBarPress(GameObject Sender, bool bPress)
    {
        bScrollBarPress = bPress;
    }

    /// <summary>
    /// True while the scroll view is being dragged or the bar's thumb or track is held.
    /// </summary>
    public bool IsScroll()
    {
      	if( ( m_ScrollView && m_ScrollView.isDragging ) || bScrollBarPress ) 
    	        return true;
    	return false;
    }

    public void UpdateToScrollBarPos()
    {
        m_ScrollView.UpdatePosition();
    }
	
	/// <summary>
	/// Normal redraws go through MachineUnit's change check and also refresh the divider label
	/// during renewInfo. Forced redraws touch only forceSeat.
	/// </summary>
	private void repaintAsk(int dataIndex, GameObject displayer)
	{
		MachineUnit checker = displayer.GetComponent<MachineUnit>();
		SeatData temp = record[dataIndex];
		
		if (!forceDraw) 
		{
			checker.redrawSetup(temp, forceDraw);
			if(m_bRenewInfo)
			{
				checker.setInfo();
			}
		}
		else
		{
			if(forceSeat == dataIndex)
				checker.redrawSetup(temp, forceDraw);
		}
	}
	
	/// <summary>
	/// seatStatus is 0 for empty, 1 for seated and 2 for reserved, as set by the parse methods.
	/// reserveSeconds holds the server value, or int.MaxValue from packed lists.
	/// </summary>
	public class SeatData
	{
		public int seatNumber, seatStatus;
		public int reserveSeconds;
		public string ownerName;
		public SeatData(int iseatNumber)
		{
			seatNumber = iseatNumber;
		}
	}

    /// <summary>
    /// Plays only when XMain is not being destroyed and the lobby and its sounds exist.
    /// </summary>
    public void defaultClickSound()
    {
        if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.sounds != null)
        {
            XMain.instance.lobby.sounds.Play("btnOpenInfo");
        }
    }

    /// <summary>
    /// 單機 按下確認按鈕時, 送出訊息.
    /// </summary>
    public void EnterSingleMachine()
    {
        // Sends a bare 0x0b, prefixed with the game ID in stream mode, and records coinType 1.
        m_SingleMachine.m_btnEnter.isEnabled = false;
        m_bFull = false;
        defaultClickSound();
        if (Time.time - lastClick < 2)
            return;
        lastClick = Time.time;
        if(oldType)
        {
            byte[] Data = new byte[2];
            Data[0] = gameID;
            Data[1] = 0x0b;
            _NetIO.write(Data);
            XMain.coinType = 1;
        }
        else
        {
            if (GameNetworkMgr.Current == null)
                return;

            byte[] data = new byte[] { 0x0b };

            GameNetworkMgr.Current.send(data);
            XMain.coinType = 1;
        }
    }

    /// <summary>
    /// Same packet and coinType as EnterSingleMachine, taking the click handler signature used by
    /// the button created in Start.
    /// </summary>
    public void EnterSingleMachineUseGold(GameObject obj)
    {
        m_SingleMachine.m_btnEnter.isEnabled = false;
        m_bFull = false;
        defaultClickSound();
        if (Time.time - lastClick < 2)
            return;
        lastClick = Time.time;
        if(oldType)
        {
            byte[] Data = new byte[2];
            Data[0] = gameID;
            Data[1] = 0x0b;
            _NetIO.write(Data);
            XMain.coinType = 1;
        }
        else
        {
            if (GameNetworkMgr.Current == null)
                return;

            byte[] data = new byte[] { 0x0b };

            GameNetworkMgr.Current.send(data);
            XMain.coinType = 1;
        }
    }

    /// <summary>
    /// Adds a 0x01 byte after 0x0b and records coinType 2.
    /// </summary>
    public void EnterSingleMachineUseSilver(GameObject obj)
    {
        m_SingleMachine.m_btnEnter.isEnabled = false;
        m_bFull = false;
        defaultClickSound();
        if (Time.time - lastClick < 2)
            return;
        lastClick = Time.time;
        if (oldType)
        {
            byte[] Data = new byte[3];
            Data[0] = gameID;
            Data[1] = 0x0b;
            Data[2] = 0x01;
            _NetIO.write(Data);
            XMain.coinType = 2;
        }
        else
        {
            if (GameNetworkMgr.Current == null)
                return;

            byte[] data = new byte[] { 0x0b , 0x01};

            GameNetworkMgr.Current.send(data);
            XMain.coinType = 2;
        }
    }

    /// <summary>
    /// Makes visible units pick up the current m_sFront, m_sBack and m_iDivideNum.
    /// </summary>
    public void renewInfo()
    {
        m_bRenewInfo = true;
        barMoved();
        m_bRenewInfo = false;
    }



    /// <summary>
    /// Seat from the last AutoKeepMachine notice.
    /// </summary>
    int keepMachineNumber = 0;
    bool pressDetectionStart = false;
	int pressCount = 0;
	int pressSeat = 0;
	/// <summary>
	/// Time.time of the last accepted click, shared by every throttle and cleared by RxReserveData.
	/// </summary>
	float lastClick = 0f;
}

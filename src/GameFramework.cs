/*
 * Runs one game scene, switching between a machine selector view and the game view. Start reads
 * the seat count from a system message, configures the selector, subscribes the game instance and
 * this class's NetworkHandle to GameNetworkMgr packets, and shows the selector first. Packets are
 * dispatched on their first byte: login success switches to the game unless gold-mode resources
 * are still loading, in which case OnGoldResoureLoadingEnd switches a frame later; logout returns
 * to the selector; other packets update unlimited-bet or jackpot state. The public static flags
 * outlive the component and are reset in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameFramework : MonoBehaviour {
	public string gameName="遊戲名稱";
	public string gameType="Slot遊戲";

	public GameInstance gameInstance;
    public MachineSelector machineSelector;
    public byte gameID;
	public int seatQuantity;
	public UIAtlas seatTexture;
    public UIJackpotMgr m_JPMgr;

    public static bool isChangedToGame = false;

    public enum enuMachineType 
    {
        OldMachine = 0,
        SingleMachine
    }
    public enuMachineType MachineType;

	void Start () {

		int type = 0;
		// gameType is compared with three fixed labels to get type 0, 1 or 2; any other text keeps
		// 0.
		if(gameType.Equals("Slot遊戲")) {
			type = 0;
		} else if(gameType.Equals("休閒遊戲")) {
			type = 1;
		} else if(gameType.Equals("撲克遊戲")) {
			type = 2;
		}
		// The code is "1", the two-digit game ID, then "999"; e.g. gameID 7 gives "107999", i.e.
		// 107999. The looked-up text must parse as an integer or int.Parse throws.
		int code = int.Parse("1"+gameID.ToString("00")+"999");
		seatQuantity = int.Parse(Utility.RentetiaUtility.GetSystemMsg(code));
		machineSelector.setupMachineFormate(gameID, gameName, seatQuantity, type, seatTexture ,MachineType);
        machineSelector.setupCommunication();
		// Adds the game instance's NetworkHandle to the same OnRcvNetworkData list this class
		// joins below, so both receive each packet.
		gameInstance.setupCommunication();

        // If the game has no CGameControlMgr, the loading-end callback is never hooked and only
        // RcvGameLoginSuccess can switch to the game.
        Public.CGameControlMgr game = gameInstance.GetComponentInChildren<Public.CGameControlMgr>();
        if (game != null)
        {
            game.OnResourceLoadingEnd += OnGoldResoureLoadingEnd;
        }

		// Also resets isChangedToGame and isUnlimitBet.
		changeToMachineSelector();

        GameNetworkMgr.OnRcvNetworkData.Add(new GameNetworkMgr.RcvNetworkData(NetworkHandle));
        GameNetworkMgr.InitData(gameID);

        // Tutorial stage goes to 3 here; login success later sets 4 and login failure sets 12.
        if(XMain.bEstablishNickname)
        {
            XMain.NoviceTeaching = 3;
        }
    }

    void OnDestroy()
    {
        // Statics survive the scene, so they are reset here to keep them from carrying into the
        // next instance.
        isChangedToGame = false;
        isUnlimitBet = false;
        isGoldModeResourceLoading = false;
    }

	public void onClickBack() {
		// Back closes the selector when it is visible; otherwise, with the game visible, XMain
		// asks whether to keep the machine and calls one of the two handlers below.
		if(machineSelector != null && machineSelector.gameObject.activeInHierarchy == true) {
			machineSelector.exit();
		} else if(gameInstance != null && gameInstance.gameObject.activeInHierarchy == true) {

            if (!XMain.isDestroy)
            {
                XMain.instance.onPublicLeaveGame(onClickKeepMachine, onClickNotKeepMachine, false);
            }
		}
	}

    /// <summary>
    /// 保留機台點擊事件
    /// </summary>
    void onClickKeepMachine(GameObject g)
    {
        if (GameNetworkMgr.Current == null)
            return;
        XMain.instance.ShowLoading(true, 30, true);
        //發送是否保留機台
        byte[] data = new byte[2];
        // Message 0x0C with flag 1; a reply whose first byte is 0x0C is routed to
        // RcvGameLogoutSuccess.
        data[0] = 0x0c;
        data[1] = 0x01;
        GameNetworkMgr.Current.send(data);
    }
    /// <summary>
    /// 不保留機台點擊事件
    /// </summary>
    void onClickNotKeepMachine(GameObject g)
    {
        if (GameNetworkMgr.Current == null)
            return;
        XMain.instance.ShowLoading(true, 30, true);
        //發送是否不保留機台
        byte[] data = new byte[2];
        // Same message with flag 0.
        data[0] = 0x0c;
        data[1] = 0x00;
        GameNetworkMgr.Current.send(data);
    }

    void changeToMachineSelector() {
        isChangedToGame = false;
        isUnlimitBet = false;
		// Both views are deactivated before one is re-enabled, so the chosen view always gets a
		// disable/enable cycle even if it was already active.
		NGUITools.SetActive(machineSelector.gameObject, false);
		NGUITools.SetActive(gameInstance.gameObject, false);
		NGUITools.SetActive(machineSelector.gameObject, true);

		// The lobby back action is registered only when XMain, the lobby and its basic info all
		// exist.
		if(!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null) {
			XMain.instance.lobby.basicInfo.addBackEvent(XMain.instance.currentGame, onClickBack);
		}
	}

	void changeToGame() {
        isChangedToGame = true;
		NGUITools.SetActive(machineSelector.gameObject, false);
		NGUITools.SetActive(gameInstance.gameObject, false);
		NGUITools.SetActive(gameInstance.gameObject, true);
	}

    void Awake ()
    {
    }

    void NetworkHandle(ref byte[] Data)
    {
        // Data[0] is the packet type; types not listed are ignored.
        switch (Data[0])
        {
            case 0x0A:
                RcvGameLoginFail(ref Data);
                break;
            case 0x0B:
                RcvGameLoginSuccess(ref Data);
                break;
            case 0x0C:
                RcvGameLogoutSuccess(ref Data);
                break;
            case 0x10://無限制下注開啟或關閉
                RcvUnlimitBet(ref Data);
                break;
            case 0x12://同步JP獎金資料
                if (m_JPMgr != null)
                {
                    //JP獎金
                    int index = 1;
                    // Up to four 4-byte jackpot values follow the type byte; e.g. a 13-byte packet
                    // fills only three, because the fourth would need bytes 13 to 16.
                    int count = 4;
                    for (int i = 0; i < count; i++)
                    {
                        if (index + 4 > Data.Length)
                            break;
                        m_JPMgr.UpdateJP(i, Communication.ServiceHardSocket.bytesToInt32(Data, index));
                        index += 4;
                    }
                }
                break;
            case 0x13://JP中獎通知
                if (m_JPMgr != null)
                {
                    // Layout: byte 1 game ID, bytes 2 to 5 score, 6 to 9 user ID, 10 to 13 jackpot
                    // type.
                    int index = 1;
                    int gameID = (int)Data[index];
                    index++;
                    int iBpg_Score = Communication.ServiceHardSocket.bytesToInt32(Data, index);
                    index += 4;
                    int iUser_Id = Communication.ServiceHardSocket.bytesToInt32(Data, index);
                    index += 4;
                    int iJackpotType = Communication.ServiceHardSocket.bytesToInt32(Data, index);
                    m_JPMgr.GetJP(gameID, iBpg_Score, iJackpotType, iUser_Id);
                }
				break;
        }
    }

    void RcvGameLoginFail(ref byte[] Data)
    {
        // Bytes 1 and 2 form the error code; the remainder is a UTF-16 message.
        int ErrorCode = Communication.ServiceHardSocket.bytetoInt(Data[1], Data[2]);
        string message = Public.TextTool.safeGetUTF16String(Data, 3, Data.Length - 3);

        if (ErrorCode == 327)//進入遊戲人數超過機台上限(外接端需求)
        {
            machineSelector.AutoKeepMachine(message);
            return;
        }

        // 326 is the only code that keeps the current view; it still falls through to the message
        // box below.
        if (ErrorCode != 326)//此遊戲已額滿(GameLoading錯誤判定,回到機台選擇介面)
        {
            changeToMachineSelector();
        }

        if (ErrorCode == 329 || ErrorCode == 330)
        {
            // For 329 and 330 the server text is not appended, and message 12088 replaces the
            // code's own text when the selector reports m_bFull.
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(machineSelector.m_bFull? 12088 : ErrorCode), null, null, MsgBoxType.MsgBoxType_Ok);
        }
        else
            UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(ErrorCode)+message, null, null, MsgBoxType.MsgBoxType_Ok);

        if (MachineType == enuMachineType.SingleMachine)//單機台模式使用
        {
            machineSelector.m_SingleMachine.m_btnEnter.isEnabled = true;
        }

        // A failed login during the nickname tutorial sets stage 12 and clears the nickname flag
        // and text.
        if(XMain.bEstablishNickname)
        {
            XMain.NoviceTeaching = 12;
            XMain.bEstablishNickname = false;
            XMain.sEstablishNickname = string.Empty;
        }
    }

    void RcvGameLoginSuccess(ref byte[] Data)
    {
        if (XMain.bEstablishNickname)
        {
            XMain.NoviceTeaching = 4;
        }

        // Login data is handed to the game before any view switch.
        gameInstance.gameInitialData(Data);
        if (MachineType == enuMachineType.OldMachine)//舊機台
        {
            machineSelector.ClearAll();
        }
        
        // While gold resources load, the switch is left to OnGoldResoureLoadingEnd.
        if(!isGoldModeResourceLoading)
        {
            changeToGame();
            MusicPlayer.Mute();
        }
    }

    void RcvGameLogoutSuccess(ref byte[] Data)
    {
        gameInstance.backToSelector();
        changeToMachineSelector();
        if (MachineType == enuMachineType.OldMachine)//舊機台
        {
            // Only old machines remove the loading overlay here.
            XMain.instance.DestroyLoading();
        }
        MusicPlayer.Unmute();
    }

    void RcvUnlimitBet(ref byte[] Data)
    {
        // Any bytes after the flag are a UTF-16 message, shown whatever the flag is.
        if (Data.Length > 2)
        {
            string message = Public.TextTool.safeGetUTF16String(Data, 2, Data.Length - 2);
            UIMsgBox.Show(message, null, null, MsgBoxType.MsgBoxType_Ok);
        }

        // Only flag 1 is acted on; unlimited bet is turned off only by changeToMachineSelector and
        // OnDestroy.
        if (Data[1] == 1)
        {
            isUnlimitBet = true;

            Lobby.ItemPanel.ResetCurrentUsePostfix(-1);

            //change to gold mode
            if (gameInstance.gameObject.activeSelf)
            {
                gameInstance.GetComponentInChildren<Public.CGameControlMgr>().ChangeGoldMode();
            }
        }
    }

    public void OnGoldResoureLoadingEnd()
    {
        StartCoroutine(DelayChangeToGame());
    }

    IEnumerator DelayChangeToGame()
    {
        // Waits to the end of the frame; isChangedToGame prevents a second switch if login success
        // already switched, while the loading overlay is removed either way.
        yield return new WaitForEndOfFrame();
        if (!isChangedToGame)
        {
            changeToGame();
            MusicPlayer.Mute();
        }
        XMain.instance.DestroyLoading();
    }

    public static bool isUnlimitBet = false;
    public static bool isGoldModeResourceLoading = false;
}

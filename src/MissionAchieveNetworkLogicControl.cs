/*
 * A static mission store and the handler for its network messages. OnSendeMission builds accept or
 * abort requests. RcvMissionAchieveData reads an opcode at byte 2 and dispatches on it. Opcodes 1
 * and 2 append a mission, 4–7 change or remove one through SetMissionStatus, 12 announces an
 * achievement, 22 updates the activity ratio and 100 forwards card data. After each list change,
 * the launch bar's mission tip and the open UIMission panel are refreshed.
 */
using UnityEngine;
using System.Collections.Generic;
using Communication;
using Lobby;
using Public;
using Utility;


public static class MissionAchieveNetwork
{
	#region ENUM
	public enum MissionStatus
	{
		Acceptable = 0,	//可接取
		Running,		//進行中
		Finished,		//結算完畢
		Remove,			//放棄
	}
	#endregion
	
	#region STRUCT
	public struct MissionInfo
	{
		public int ID;
		public int GameNo;
		public string Caption;
		public string Content;
		public MissionStatus Status;
	}
	#endregion

	#region VARIABLE
	/// <summary>
	/// A single-element list reused to pass one mission ID by ref to UIMission.
	/// </summary>
	static private List<int> TempList = new List<int>();		//暫存
	static public List<MissionInfo> m_AllMission = new List<MissionInfo>();
	#endregion
	
	#region FUNCTION
	static private int GetMissionIndexByID( int MissionID )
	{
		// Returns the first entry with that ID, or -1 when there is none.
		return m_AllMission.FindIndex( delegate( MissionInfo a ) { return a.ID.Equals( MissionID ); } );
	}
	#endregion

	#region ASK
	static public void OnSendeMission( int Type, int MissionNo )
	{
        if (XMain.isDestroy) 
            return;
		if (  Type == 0 )		//接取任務
		{
            // A three-byte header, then the mission number as two bytes. The third header byte (4
            // for accept, 5 for abort) matches the reply opcodes handled below.
            XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { new byte[]{0,11, 4}, ServiceHardSocket.inttoUShortBytes(MissionNo)}));
		}
		else if( Type == 1 )	//放棄任務
		{
            XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { new byte[]{0,11, 5}, ServiceHardSocket.inttoUShortBytes(MissionNo)}));
		}
	}
	#endregion
	
	#region RETURN
	static public bool RcvMissionAchieveData( ref byte[] Data )
	{
		int Offset = 2;
		// Bytes 0–1 are skipped; the opcode is at byte 2 and the payload starts at byte 3.
		byte Opcode = Data[Offset++];
		switch( Opcode )
		{
			case 1:
			case 2:
			{
				int CharLength = 0;
				MissionInfo NewInfo;
				// Layout: ID at bytes 3–4, caption length L1 at 5–6, then L1 bytes of caption,
				// then a two-byte content length L2, L2 bytes of content, and one byte of game
				// number. Example: with L1 = 6 the caption spans bytes 7–12 and the content length
				// sits at 13–14.
				NewInfo.ID = Communication.ServiceHardSocket.bytetoShort( Data, Offset );		Offset += 2;			//MissionNo
				CharLength = Communication.ServiceHardSocket.bytetoShort( Data, Offset );		Offset += 2;			//Caption Length
				NewInfo.Caption = TextTool.safeGetUTF16String( Data, Offset, CharLength );		Offset += CharLength;	//Caption Text
				CharLength = Communication.ServiceHardSocket.bytetoShort( Data, Offset );		Offset += 2;			//Content Length
				NewInfo.Content = TextTool.safeGetUTF16String( Data, Offset, CharLength );		Offset += CharLength;	//Content Text
				NewInfo.Status = ( Opcode == 1 ) ? MissionStatus.Acceptable : MissionStatus.Running;					//Status
				NewInfo.GameNo = Data[Offset];																			//GameNo
				++Offset;
				// No existing ID is checked for, so a repeated mission is listed twice.
				m_AllMission.Add( NewInfo );
				
				if ( XMain.instance != null && XMain.instance.lobby != null )
				{
                    if (XMain.instance.lobby.launchBar != null)
                    {
                        XMain.instance.lobby.launchBar.UpdateMissionTip();
                    }
					if( XMain.instance.lobby.m_UIMission != null )
					{
						XMain.instance.lobby.m_UIMission.UpdateAllMission();
					}
				}
			}
			break;
			
			case 4:		//任務接取成功
			case 5:		//任務放棄成功
			{
				// 4 marks the mission Running and 5 returns it to Acceptable.
				SetMissionStatus( Communication.ServiceHardSocket.bytetoShort( Data, Offset ), ( Opcode == 4 ) ? MissionStatus.Running : MissionStatus.Acceptable );
			}
			break;
			
			case 6:		//條件符合
			case 7:		//條件不符合
			{
				// 6 maps to Remove and 7 to Finished; SetMissionStatus deletes the entry in both
				// cases.
				SetMissionStatus( Communication.ServiceHardSocket.bytetoShort( Data, Offset ), ( Opcode == 6 ) ? MissionStatus.Remove : MissionStatus.Finished );
			}
			break;
			
			case 12:		//成就結算
			{
				int GameNo = Data[Offset++];
				int DetailNo = Data[Offset];
				// Example: GameNo 3 and DetailNo 12 give "4003" + "12", which is 400312.
				int AchieveIndex = int.Parse( string.Format("4{0:D3}",GameNo) + string.Format("{0:D2}",DetailNo) );
				string CongratulationStr = CAchievementFileMgr.instance.GetAchieveTitle( GameNo, AchieveIndex );
				// An empty title shows nothing and leaves the player panel untouched.
				if( CongratulationStr != string.Empty )
				{
                    // The achievement panel is updated only when the player-info panel is showing
                    // the local player.
                    if (XMain.instance != null && XMain.instance.lobby != null && XMain.instance.lobby.m_UIPlayerInfo != null &&
                        XMain.instance.lobby.m_UIPlayerInfo.m_PlayerBaseInfo.m_PlayerName.text.Equals(BasicInfo.playerName))
                    {
                        XMain.instance.lobby.m_UIPlayerInfo.m_Achievement.updateData(AchieveIndex);
                    }

                    string DisplayStr = string.Format(RentetiaUtility.GetSystemMsg(21197), RentetiaUtility.GetGameName((GameNo)), CongratulationStr);
                    if (XMain.instance != null && XMain.instance.lobby != null)
                        XMain.instance.lobby.m_ChatController.m_ChatTextMgr.AddMessage(DisplayStr, MessageType.System, string.Empty, string.Empty, false);
					UIMsgBox.Show( DisplayStr, null, null, MsgBoxType.MsgBoxType_Ok );
				}
			}
			break;
			
			case 22:		//活躍度
			{
				int ClientActive = Data[Offset++];
				// The client value is one byte at offset 3 and the server value is two bytes at
				// offset 4.
				int ServerActive = Communication.ServiceHardSocket.bytetoShort( Data, Offset );
                if (XMain.instance != null && XMain.instance.lobby != null && XMain.instance.lobby.m_UIPlayerInfo != null &&
                    XMain.instance.lobby.m_UIPlayerInfo.m_PlayerBaseInfo.m_PlayerName.text.Equals(BasicInfo.playerName))
                {
                    XMain.instance.lobby.m_UIPlayerInfo.m_ActRatio.UpdateActiveRatio(ClientActive, ServerActive);
                }
			}
			break;
			
			#region NOT_SURE
			case 100:	//發牌順序使用率
			{
				RcvUpCardData( ref Data );
			}
			break;
			#endregion
		}
		return true;
	}

    static private bool RcvUpCardData(ref byte[] Data)
    {
        // Reads the fixed bytes 3–4 and 5–7 of the packet.
        LaunchBar.addUpCardData(Communication.ServiceHardSocket.bytetoInt(Data[3], Data[4]), Communication.ServiceHardSocket.bytetoInt(Data[5], Data[6], Data[7]));        
        return true;
    }

	
	static private void SetMissionStatus( int MissionID, MissionStatus Status )
	{
		int Index = GetMissionIndexByID( MissionID );
		// For an unknown ID the list stays unchanged, but the UI is still notified.
		if( Index != -1 )
		{
			if( Status.Equals( MissionStatus.Acceptable ) || Status.Equals( MissionStatus.Running ) )
			{
				MissionInfo TempInfo = m_AllMission[ Index ];
				TempInfo.Status = Status;
				m_AllMission[ Index ] = TempInfo;
			}
			else if( Status.Equals( MissionStatus.Finished ) || Status.Equals( MissionStatus.Remove ) )
			{
				m_AllMission.RemoveAt( Index );
			}
		}
		
		TempList.Clear();
		// Only one ID is reported per call.
		TempList.Add( MissionID );	//一次只會有一個
		
		if ( XMain.instance != null && XMain.instance.lobby != null )
		{
			if( XMain.instance.lobby.launchBar != null )
				XMain.instance.lobby.launchBar.UpdateMissionTip();
			if( XMain.instance.lobby.m_UIMission != null )
			{
				XMain.instance.lobby.m_UIMission.UpdateMissionStatus( ref TempList, Status );
			}
		}
	}

    static public void CheckEventStatus()
    {
        XMain.instance.CheckEventStatus4MissionAchieve();
    }
	#endregion
	
}

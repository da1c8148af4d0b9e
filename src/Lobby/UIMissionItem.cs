/*
 * One row of the mission list. UpdateData stores the mission and game numbers, picks a logo sprite
 * and fills the caption and content from system messages. UpdateStauts restyles the button for
 * Acceptable or Running. OnBtnClick sends an accept request right away, but asks for confirmation
 * before sending an abort.
 */
using System;
using UnityEngine;
using Utility;

namespace Lobby
{
	public class UIMissionItem : MonoBehaviour
	{
		public UISprite m_Logo;
		public UIButton m_Btn;
		public UILabel m_Caption;
		public UILabel m_Content;
		public UILabel m_BtnCaption;
		private int m_GameNo;
		private int m_MissionID;
		private int m_ExpireTime;
		private MissionAchieveNetwork.MissionStatus m_Status;
		

		public void UpdateData( ref MissionAchieveNetwork.MissionInfo Info )
		{
			m_GameNo = Info.GameNo;
			m_MissionID = Info.ID;

			// Example: GameNo 7 gives "logo_game07"; if the atlas has no sprite with that name,
			// "logo_dorlenex" is used.
			string SpriteName = string.Format( "logo_game{0:D2}", m_GameNo );
			int ResultIndex = m_Logo.atlas.spriteList.FindIndex( delegate( UISpriteData a ) { return a.name.Equals( SpriteName ); } );
			if( ResultIndex == -1 )
			{
				m_Logo.spriteName = "logo_dorlenex";
			}
			else
			{
				m_Logo.spriteName = SpriteName;
			}
			m_Caption.text = RentetiaUtility.ConvertToColorString( RentetiaUtility.GetSystemMsg( Info.Caption ) );
			string ContentText = RentetiaUtility.GetSystemMsg( Info.Content );

			// Each '#' in the content text becomes a line break.
			m_Content.text = RentetiaUtility.ConvertToColorString( ContentText.Replace( "#", "\n" ) );
			UpdateStauts( Info.Status );
		}

		public void UpdateStauts( MissionAchieveNetwork.MissionStatus Status )
		{
			m_Status = Status;
			// Any other status leaves the button sprites and caption as they were.
			if( m_Status.Equals( MissionAchieveNetwork.MissionStatus.Acceptable ) )
			{
				m_Btn.normalSprite = "btn_green";
				m_Btn.pressedSprite = "btn_green2";
				m_BtnCaption.text = RentetiaUtility.GetSystemMsg( 25009 );
			}
			else if( m_Status.Equals( MissionAchieveNetwork.MissionStatus.Running ) )
			{
				m_Btn.normalSprite = "btn_red";
				m_Btn.pressedSprite = "btn_red2";
				m_BtnCaption.text = RentetiaUtility.GetSystemMsg( 25010 );
			}

			UIButtonColor.State TempState = m_Btn.state;
			// Switching to a different state and back with immediate=true makes the button redraw
			// with the sprite names just assigned, while it ends in the state it had.
			m_Btn.SetState( ( TempState == UIButtonColor.State.Normal ) ? UIButtonColor.State.Hover : UIButtonColor.State.Normal, true );
			m_Btn.SetState( TempState, true );
		}

		public void OnBtnClick()
		{
			if( m_Status.Equals( MissionAchieveNetwork.MissionStatus.Acceptable ) )
			{
				// The local status is not changed here; the reply with opcode 4 or 5 updates it.
				MissionAchieveNetwork.OnSendeMission( 0, m_MissionID );
			}
			else if( m_Status.Equals( MissionAchieveNetwork.MissionStatus.Running ) )
			{
				UIMsgBox.Show( RentetiaUtility.GetSystemMsg( 21198 ), new UIMsgBox.OnClickEvent( OnAbortMissionSure ), null, MsgBoxType.MsgBoxType_OkCancel );
			}
		}

		/// <summary>
		/// Called only after the player confirms the message box; type 1 is the abort request.
		/// </summary>
		void OnAbortMissionSure( GameObject Sender )
		{
			MissionAchieveNetwork.OnSendeMission( 1, m_MissionID );
		}
	}
}

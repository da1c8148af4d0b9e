/*
 * A mission list panel that serves as the data source for a SliderPanel. It creates one item slot
 * per entry in MissionAchieveNetwork.m_AllMission. The slider calls repaintAsk to fill a slot by
 * index, which renames the item object to its mission ID so later status updates can find it.
 * m_Dir is shown only when there are more missions than fit on one page. UpdateMissionStatus
 * patches visible items for Acceptable or Running. For Finished or Remove it rebuilds the list,
 * and it closes the panel through the launch bar when no missions remain.
 */
using System;
using UnityEngine;

namespace Lobby
{
	public class UIMission : MonoBehaviour, ScrolledPanelDataCenter
	{
		public GameObject m_Dir;
		public SliderPanel m_List;

		void Awake()
		{
			m_List.m_DataCenter = this;
			// Hooked in Awake so the callback is in place before the slider reports that it is
			// initialized.
			m_List.m_OnInitialized = new SliderPanel.OnInitialized( OnSliderPanelInitialized );
			NGUITools.SetActive( m_Dir, false );
		}

		void OnEnable()
		{
			m_List.ResizeContainer();
		}

		void OnSliderPanelInitialized()
		{
			// Setting 1 before 0 makes sure the value really changes even if it was already 0.
			m_List.m_SliderBar.value = 1;
			m_List.m_SliderBar.value = 0;
			UpdateAllMission();
		}


		public void repaintAsk( int Index, GameObject Sender )
		{
			// An index outside the mission list leaves the item untouched.
			if( Index >= 0 && Index < MissionAchieveNetwork.m_AllMission.Count )
			{
				UIMissionItem TempItem = Sender.GetComponent<UIMissionItem>();
				if( TempItem != null )
				{
					MissionAchieveNetwork.MissionInfo Info = MissionAchieveNetwork.m_AllMission[ Index ];
					TempItem.UpdateData( ref Info );
					// This name is the key that GetItemObjectByMissionID searches for.
					Sender.name = Info.ID.ToString();
				}
			}
		}

		private UIMissionItem GetItemObjectByMissionID( string MissionID )
		{
			int ChildCount = m_List.m_Container.transform.childCount;
			Transform ContainerTrans = m_List.m_Container.transform;
			UIMissionItem ReturnScript = null;

			for( int i = 0; i < ChildCount; ++i )
			{
				ReturnScript = ContainerTrans.GetChild( i ).GetComponent<UIMissionItem>();
				// A linear scan of the container's children by object name; it returns null when
				// no built item carries that ID.
				if( ReturnScript != null && ReturnScript.name.Equals( MissionID ) )
				{
					return ReturnScript;
				}
			}


			return null;
		}

		public void OnCloseBtnClick()
		{
			XMain.instance.lobby.launchBar.SwitchMission( null );
		}

		public void UpdateAllMission()
		{
			m_List.ClearItem();
			for( int Index = 0; Index < MissionAchieveNetwork.m_AllMission.Count; ++Index )
			{
				m_List.AddItem();
			}
			m_List.ResizeContainer();
			// Example: 4 items per page and 5 missions shows m_Dir; 4 missions hides it.
			NGUITools.SetActive( m_Dir, ( MissionAchieveNetwork.m_AllMission.Count > m_List.m_ItemPerPage ) ? true : false );
		}

		public void UpdateMissionStatus( ref System.Collections.Generic.List<int> MissionID, MissionAchieveNetwork.MissionStatus Status )
		{
			bool UpdateMissionList = false;
			UIMissionItem TempItemScript = null;

			for( int Index = 0; Index < MissionID.Count; ++Index )
			{
				switch( Status )
				{
				case MissionAchieveNetwork.MissionStatus.Acceptable:
				case MissionAchieveNetwork.MissionStatus.Running:
					{
						TempItemScript = GetItemObjectByMissionID( MissionID[Index].ToString() );
						if( TempItemScript != null )
							TempItemScript.UpdateStauts( Status );
					}
					break;

				// By this point SetMissionStatus has already removed these missions from
				// m_AllMission, so the list is rebuilt rather than patched.
				case MissionAchieveNetwork.MissionStatus.Finished:
				case MissionAchieveNetwork.MissionStatus.Remove:
					{
						UpdateMissionList = true;
					}
					break;
				}
			}

			if( UpdateMissionList )
			{
				m_List.ClearItem();
				for( int Index = 0; Index < MissionAchieveNetwork.m_AllMission.Count; ++Index )
				{
					m_List.AddItem();
				}
			}

			// An empty mission list closes the panel.
			if( MissionAchieveNetwork.m_AllMission.Count > 0 )
			{
				m_List.ResizeContainer();
			}
			else
			{
				XMain.instance.lobby.launchBar.SwitchMission( null );
			}
		}
	}
}

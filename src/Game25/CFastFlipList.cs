/*
 * Shows the fast-flip results in a recycling horizontal list and reveals them one at a time. The
 * list asks repaintAsk to fill each row from CFastFlipMgr.m_listCardInfo. Update fades in the next
 * entry every third frame, and once five are revealed it waits for the last one to go Idle, then
 * scrolls one step before each further reveal. The buttons stay disabled until every entry is
 * revealed.
 */
using UnityEngine;

namespace Game25
{
	public class CFastFlipList : MonoBehaviour, ScrolledPanelDataCenter
	{
		public CFastFlipMgr m_Mother;

		public SliderPanelH m_List;
		public BoxCollider m_maskCollider;
		public UIButton m_btnSlider;
		public UIButton m_btnClose;

		#region 開卡動作
		/// <summary>
		/// Frame counter for the reveal, where -1 ends playback. m_iPlayCount is the next entry to
		/// reveal, m_iFadeInIndex counts the scroll steps taken, and m_iPlayIndex is the row last
		/// searched.
		/// </summary>
		private int m_iTickTime = 0;
		private int m_iFadeInIndex = 0;
		private int m_iPlayIndex = 0;
		private int m_iPlayCount = 0;
		#endregion

		#region 捲動量
		private float fVelocity;
		private float fTarget;
		private float fResult;
		private bool m_bScrollMove = false;
		#endregion

		private void Awake ()
		{
			m_List.m_DataCenter = this;
			m_List.m_OnInitialized += OnInitialized;
		}

		private void Update ()
		{
			if (m_bScrollMove)
			{
				UpdateListScroll ();
			}
			else if (m_iTickTime >= 0)
			{
				m_iTickTime += 1;
				if (m_iTickTime % 3 == 0)
				{
					if (m_iPlayCount < m_Mother.m_listCardInfo.Count)
					{
						// From the sixth entry on, the list scrolls once before each reveal: with
						// 5 revealed and no scroll yet, 0 + 5 == 5 triggers a scroll before entry
						// 5.
						if (m_iPlayCount >= 5 && m_iFadeInIndex + 5 == m_iPlayCount)
						{
							if (m_List.m_Container.transform.GetChild (m_iPlayIndex).GetComponent<CFastFlipCard> ().isIdle == false)
							{
								// Undoing the tick keeps the counter on a multiple of 3, so the
								// check repeats next frame until the row is Idle.
								m_iTickTime -= 1;
								return;
							}
							
							MoveListScroll ();
							m_iFadeInIndex += 1;
							// Subtracting 3 delays the next reveal by another three frames after
							// the scroll.
							m_iTickTime -= 3;
							return;
						}

						CFastFlipCard cfc;

						int iMaxIndex = m_List.m_Container.transform.childCount;
						m_iPlayIndex = 0;
						// Rows are recycled, so the row showing entry m_iPlayCount is found by its
						// m_iListIndex. If no row shows it, the entry is counted without
						// animating.
						while (iMaxIndex > m_iPlayIndex)
						{
							cfc = m_List.m_Container.transform.GetChild (m_iPlayIndex).GetComponent<CFastFlipCard> ();
							if (cfc.m_iListIndex == m_iPlayCount)
							{
								cfc.FadeIn ();
								SetFadeInInfo (m_iPlayCount);
								break;
							}
							else
							{
								m_iPlayIndex += 1;
							}
						}

						m_iPlayCount += 1;
					}
					else
					{
                        m_iTickTime = -1;
						SetBtnEnabled (true);
                        MissionAchieveNetwork.CheckEventStatus();

						// Five or fewer entries all fit on screen, so dragging is turned off.
						if(m_Mother.m_listCardInfo.Count <= 5)
						{
							m_List.GetComponent<UIDragScrollView>().enabled = false;
						}
					}
				}
			}
		}

		public void repaintAsk (int Index, GameObject Sender)
		{
			// Out-of-range indexes leave the row untouched.
			if (Index < 0 || Index >= m_Mother.m_listCardInfo.Count)
			{
				return;
			}

			CFastFlipCard fipCard = Sender.GetComponent<CFastFlipCard> ();
			SFastFlipCardInfo sInfo = m_Mother.m_listCardInfo[Index];
			fipCard.SetCard (sInfo.iCardID, sInfo.iCount, sInfo.bFadeIn);
			fipCard.m_iListIndex = Index;
		}

		public void InitCardList ()
		{
			m_List.ClearItem ();
			for (int i = 0; i < m_Mother.m_listCardInfo.Count; i += 1)
			{
				m_List.AddItem (false);
			}
			m_List.ResizeContainer ();
			m_List.m_SliderBar.value = 0;
			SetBtnEnabled (false);
		}

		private void OnInitialized ()
		{
			int iMaxIndex = m_List.m_Container.transform.childCount;
			Transform tmp = m_List.m_Container.transform;
			CFastFlipCard cfc = null;
			for (int i = 0; i < iMaxIndex; i += 1)
			{
				cfc = tmp.GetChild (i).GetComponent<CFastFlipCard> ();
				if (cfc != null)
				{
					cfc.m_MainPage = m_Mother.m_Mother;
				}
			}
			InitCardList ();
		}

		private void SetBtnEnabled (bool bEnabled)
		{
			m_maskCollider.enabled = !bEnabled;
			m_btnSlider.isEnabled = bEnabled;
			m_btnSlider.SetState (bEnabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true);
			m_btnClose.isEnabled = bEnabled;

            // The back action is left unchanged in test mode.
            if (!m_Mother.m_Mother.m_bTestMode)
            {
			    Lobby.BasicInfo.BackEnabled = bEnabled;
            }
		}

		private void SetFadeInInfo (int index)
		{
			SFastFlipCardInfo sInfo = m_Mother.m_listCardInfo[index];
			// The entry is read, flagged and stored back into the list, so a row repainted later
			// shows it already revealed.
			sInfo.bFadeIn = true;
			m_Mother.m_listCardInfo[index] = sInfo;
		}

		private void MoveListScroll ()
		{
			fVelocity = 0;
			fResult = m_List.m_SliderBar.value;
			// Each step moves the slider by 1/(count - 5); with 15 entries that is 0.1, and ten
			// steps reach the end. The count is at least 6 here, because a scroll only happens
			// while entries remain beyond the fifth.
			fTarget = fResult + 1f / (m_Mother.m_listCardInfo.Count - 5);
			m_bScrollMove = true;
		}

		private void UpdateListScroll ()
		{
			// Eases toward the target over about 0.08 s and snaps once within 0.01, which ends the
			// scroll so reveals resume.
			fResult = Mathf.SmoothDamp (fResult, fTarget, ref fVelocity, 0.08f);
			if (fTarget - fResult < 0.01f)
			{
				fResult = fTarget;
				m_bScrollMove = false;
			}

			m_List.m_SliderBar.value = fResult;
		}
	}
}

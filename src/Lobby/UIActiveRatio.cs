/*
 * Fills a scrolling list with per-game active ratios. SetActiveRatio rebuilds the rows from a
 * server list indexed by game number, keeping only the numbers in ActRatioGameNo, and the
 * SliderPanel calls back into repaintAsk to fill each row through UIActiveRatioItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lobby
{
	public class UIActiveRatio : MonoBehaviour, ScrolledPanelDataCenter
	{
		private struct ActRatioInfo
		{
			public int GameNo;

			public int ActiveRatio;

			public string GameName;
		}

		/// <summary>
		/// Game numbers to show, in display order; each is used as an index into the list passed to
		/// SetActiveRatio.
		/// </summary>
		private readonly byte[] ActRatioGameNo = new byte[]
		{
			0,
			3,
			6,
			10,
			14,
			15,
			17,
			18,
			27,
			28,
			29,
			30,
			31,
			32,
			43,
			44,
			45
		};

		public SliderPanel m_List;

		private List<UIActiveRatio.ActRatioInfo> m_ActRatio = new List<UIActiveRatio.ActRatioInfo>();

		private void Start()
		{
			this.m_List.m_DataCenter = this;
		}

		public void repaintAsk(int Index, GameObject Sender)
		{
			if (Index < 0 || Index >= this.m_ActRatio.Count)
			{
				return;
			}
			UIActiveRatioItem component = Sender.GetComponent<UIActiveRatioItem>();
			if (component != null)
			{
				component.SetActRatio(this.m_ActRatio[Index].GameName, this.m_ActRatio[Index].ActiveRatio);
			}
		}

		public void SetActiveRatio(ref List<int> ActRatio)
		{
			this.m_List.ClearItem();
			this.m_ActRatio.Clear();
			for (int i = 0; i < this.ActRatioGameNo.Length; i++)
			{
				// Numbers beyond the supplied list and game 0 are skipped; a row is added only
				// together with an m_ActRatio entry, so row index and list index stay in step.
				if ((int)this.ActRatioGameNo[i] < ActRatio.Count)
				{
					int gameNo = (int)this.ActRatioGameNo[i];
					if (gameNo != 0)
					{
						this.m_List.AddItem(false);
						string gameName;
						// Names come from system message 400 plus the game number, except games 14
						// and 32, which use their own message IDs; e.g. game 10 reads message 410.
						if (gameNo != 14)
						{
							if (gameNo != 32)
							{
								gameName = Utility.RentetiaUtility.GetSystemMsg(400 + gameNo);
							}
							else
							{
								gameName = Utility.RentetiaUtility.GetSystemMsg(132507);
							}
						}
						else
						{
							gameName = Utility.RentetiaUtility.GetSystemMsg(25403);
						}
						this.m_ActRatio.Add(new UIActiveRatio.ActRatioInfo
						{
							GameNo = gameNo,
							GameName = gameName,
							ActiveRatio = ActRatio[gameNo]
						});
					}
				}
			}
			this.m_List.ResizeContainer();
		}

		public void UpdateActiveRatio(int iGameNo, int iActRatio)
		{
			int num = this.m_ActRatio.FindIndex((UIActiveRatio.ActRatioInfo a) => a.GameNo == iGameNo);
			if (num != -1)
			{
				// ActRatioInfo is a struct, so the element is copied, changed and written back;
				// the visible row is not repainted here.
				UIActiveRatio.ActRatioInfo value = this.m_ActRatio[num];
				value.ActiveRatio = iActRatio;
				this.m_ActRatio[num] = value;
			}
		}
	}
}

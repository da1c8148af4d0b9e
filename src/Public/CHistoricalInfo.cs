/*
 * Shows a score history table and an optional strip of counters of rounds since the last bonus.
 * The table has m_iCount rows of bonus, rounds, total bet and score labels, found by child path in
 * Awake. Byte buffers are read column by column through ByteArray. While a round is playing (set
 * through _bPlaying), received history is stored as strings and only copied to the labels by the
 * next updateHistoricalData. Otherwise the history is written at once. updateHistoricalData then
 * updates the no-bonus counters and clears the playing flag.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Public {
	[ExecuteInEditMode]
	public class CHistoricalInfo : MonoBehaviour {//分數歷程
		public bool UseNoBonusRounds;
		public Transform m_tmNoBonusRoot;
		private struct HistoricalData {
			public UILabel txtBonus;
			public UILabel txtRounds;
			public UILabel txtTotalBet;
			public UILabel txtScore;
		}
		private struct HistoricalDataTemp {
			public string sTempBonus;
			public string sTempRounds;
			public string sTempTotalBet;
			public string sTempScore;
		}
		[HideInInspector]
		public List<UILabel> m_listTxtNoBonusRounds = new List<UILabel>();
		
		[SerializeField]
		private int m_iNoBonusCount = 7;
		[SerializeField]
		private int m_iCount = 6;
		private List<HistoricalData> m_listHistoricalData = new List<HistoricalData>();
		private List<HistoricalDataTemp> m_listHistoricalDataTemp;
		private bool m_bPlaying;
		/// <summary>
		/// Set false in Awake when there is no "Rounds" child; the rounds column is then neither
		/// shown nor read from incoming bytes, which changes the expected byte layout.
		/// </summary>
		private bool m_bShowRounds = true;
		private bool m_bUseNoBonus;
		public bool _bPlaying { set { m_bPlaying = value; } }
		private int i;

		public void init() {
			for (i = 0; i < m_listHistoricalData.Count; ++i) {
				m_listHistoricalData[i].txtBonus.text = "0";
				if (m_bShowRounds) {
					m_listHistoricalData[i].txtRounds.text = "0";
				}
				m_listHistoricalData[i].txtTotalBet.text = "0";
				m_listHistoricalData[i].txtScore.text = "0";
			}
			for (i = 0; i < m_listTxtNoBonusRounds.Count; ++i) {
				m_listTxtNoBonusRounds[i].text = "0";
			}
		}
		/// <summary>
		/// Copies the buffer from iStartIndex to its end; each counter is then read as an
		/// iDataLength-byte integer, one for each label in order.
		/// </summary>
		public void setNoBonusRounds(ref byte[] data, int iDataLength, int iStartIndex) {
			if (!m_bUseNoBonus) {
				return;
			}

			byte[] btNoBonus = Communication.ServiceHardSocket.cutArray(data, iStartIndex, data.Length - iStartIndex);
			ByteArray bt = new ByteArray(btNoBonus);
			setNoBonusRounds(ref bt, iDataLength);
		}
		public void setNoBonusRounds(ref ByteArray bt, int iDataLength) {
			if (!m_bUseNoBonus) {
				return;
			}
			for (i = 0; i < m_listTxtNoBonusRounds.Count; ++i) {
				m_listTxtNoBonusRounds[i].text = bt.readInt(iDataLength) + string.Empty;
			}
		}

		public void setHistoricalData(ref byte[] data, int iStartIndex) {
			byte[] btHistorical = Communication.ServiceHardSocket.cutArray(data, iStartIndex, data.Length - iStartIndex);
			ByteArray bt = new ByteArray(btHistorical);
			setHistoricalData(bt);
		}
		/// <summary>
		/// Layout, row by row within each column: all bonus values (2 bytes each), then all rounds
		/// (2 bytes, only when shown), then all total bets (4 bytes), then all scores (4 bytes).
		/// Example: 6 rows with rounds take 12+12+24+24 = 72 bytes.
		/// </summary>
		public void setHistoricalData(ByteArray bt) {			
			for (i = 0; i < m_listHistoricalData.Count; ++i) {m_listHistoricalData[i].txtBonus.text = bt.readInt(2) + string.Empty;}
			if (m_bShowRounds) {
				for (i = 0; i < m_listHistoricalData.Count; ++i) { m_listHistoricalData[i].txtRounds.text = bt.readInt(2) + string.Empty; }
			}
			for (i = 0; i < m_listHistoricalData.Count; ++i) {m_listHistoricalData[i].txtTotalBet.text = bt.readInt(4) + string.Empty;}
			for (i = 0; i < m_listHistoricalData.Count; ++i) {m_listHistoricalData[i].txtScore.text = bt.readInt(4) + string.Empty;}
		}
		public bool recvHistoricalData(ref byte[] data) {
			ByteArray bt = new ByteArray(data);
			return recvHistoricalData(bt);
		}
		public bool recvHistoricalData(ByteArray bt) {
			return recvHistoricalData(bt, 1);
		}
		/// <summary>
		/// Any earlier stored data is discarded first. The overloads without an index start at 1,
		/// skipping the first byte. The result is always true.
		/// </summary>
		public bool recvHistoricalData(ByteArray bt, int index) {
			bt.position = index;
			m_listHistoricalDataTemp = null;
			if (m_bPlaying) {
				// Sized by m_iCount, which matches the row count Awake built, so
				// updateHistoricalData can index both lists alike.
				HistoricalDataTemp[] aTemp = new HistoricalDataTemp[m_iCount];
				for (i = 0; i < aTemp.Length; ++i) { aTemp[i].sTempBonus = bt.readInt(2) + string.Empty; }
				if (m_bShowRounds) {
					for (i = 0; i < aTemp.Length; ++i) { aTemp[i].sTempRounds = bt.readInt(2) + string.Empty; }
				}
				for (i = 0; i < aTemp.Length; ++i) { aTemp[i].sTempTotalBet = bt.readInt(4) + string.Empty; }
				for (i = 0; i < aTemp.Length; ++i) { aTemp[i].sTempScore = bt.readInt(4) + string.Empty; }
				m_listHistoricalDataTemp = new List<HistoricalDataTemp>(aTemp);
			} else {
				setHistoricalData(bt);
			}
			return true;
		}

		/// <summary>
		/// Stored history, if present, replaces all rows and is consumed. Otherwise only row 0 is
		/// incremented: bonus by iBonusTime when bISBonus, rounds by 1, plus the bet and score.
		/// </summary>
		public void updateHistoricalData(bool bISBonus, int iBetMoney, int iScore, int iBonusTime = 1) {
			HistoricalData data;
			if (m_listHistoricalDataTemp != null) {
				for (i = 0; i < m_listHistoricalData.Count; ++i) {
					data = m_listHistoricalData[i];
					HistoricalDataTemp temp = m_listHistoricalDataTemp[i];
					data.txtBonus.text = temp.sTempBonus;
					if (m_bShowRounds) {
						data.txtRounds.text = temp.sTempRounds;
					}
					data.txtTotalBet.text = temp.sTempTotalBet;
					data.txtScore.text = temp.sTempScore;
				}
				m_listHistoricalDataTemp = null;
			} else {
				data = m_listHistoricalData[0];
				if (bISBonus) {
					data.txtBonus.text = addStringValue(data.txtBonus.text, iBonusTime);
				}
				if (m_bShowRounds) { data.txtRounds.text = addStringValue(data.txtRounds.text, 1); }
				data.txtTotalBet.text = addStringValue(data.txtTotalBet.text, iBetMoney);
				data.txtScore.text = addStringValue(data.txtScore.text, iScore);
			}
			UpdateNoBonusRounds(bISBonus);
		}
		/// <summary>
		/// Text that does not parse as an int is returned unchanged rather than throwing.
		/// </summary>
		private string addStringValue(string source, int value) {
			int num;
			if (int.TryParse(source, out num)) {
				return (num + value).ToString();
			}
			return source;
		}
		/// <summary>
		/// Also clears m_bPlaying. On a bonus, counters shift one place toward the end, dropping
		/// the last, and the first becomes "0". Example: 3,5,2 becomes 0,3,5. Otherwise the first
		/// counter goes up by one.
		/// </summary>
		public void UpdateNoBonusRounds(bool bISBonus) {
			m_bPlaying = false;
			if (m_bUseNoBonus) {
				if (bISBonus) {
					for (i = m_listTxtNoBonusRounds.Count - 1; i > -1; --i) {
						if (i > 0) {
							m_listTxtNoBonusRounds[i].text = m_listTxtNoBonusRounds[i - 1].text;
						} else {
							m_listTxtNoBonusRounds[i].text = "0";
						}
					}
				} else {
					// int.Parse throws if the label text is not an integer.
					m_listTxtNoBonusRounds[0].text = ((int.Parse(m_listTxtNoBonusRounds[0].text)) + 1).ToString();
				}
			}
		}
		protected virtual void Awake() {
			if (transform.FindChild("Rounds") == null) {
				m_bShowRounds = false;
			}
			for (i = 0; i < m_iCount; ++i) {
				HistoricalData data;
				// Paths are Bonus/txtBonus0, Bonus/txtBonus1 and so on; a missing child makes
				// GetComponent fail on null.
				data.txtBonus = transform.FindChild("Bonus/txtBonus" + i).GetComponent<UILabel>();

				if (m_bShowRounds) {
					data.txtRounds = transform.FindChild("Rounds/txtRounds" + i).GetComponent<UILabel>();
				} else {
					data.txtRounds = null;
				}
				data.txtTotalBet = transform.FindChild("TotalBet/txtTotalBet" + i).GetComponent<UILabel>();
				data.txtScore = transform.FindChild("Score/txtScore" + i).GetComponent<UILabel>();

				data.txtBonus.text = "0";
				if (m_bShowRounds) {
					data.txtRounds.text = "0";
				}
				data.txtTotalBet.text = "0";
				data.txtScore.text = "0";
				m_listHistoricalData.Add(data);
			}
			// The public flag is read only here, so changing UseNoBonusRounds later has no effect.
			m_bUseNoBonus = UseNoBonusRounds;
			// The list is serialized, so it is cleared to hold only the labels found in this
			// Awake.
			m_listTxtNoBonusRounds.Clear();
			if (m_bUseNoBonus) {
				UILabel LbText;
				// With no root assigned, the labels are looked up under a "NoBonusRounds" child;
				// otherwise directly under m_tmNoBonusRoot.
				if (m_tmNoBonusRoot == null) {
					for (i = 0; i < m_iNoBonusCount; ++i) {
						LbText = transform.FindChild("NoBonusRounds/txtNoBonusRound" + i).GetComponent<UILabel>();
						m_listTxtNoBonusRounds.Add(LbText);
					}
				} else { 
					for (i = 0; i < m_iNoBonusCount; ++i) {
						LbText = m_tmNoBonusRoot.FindChild("txtNoBonusRound" + i).GetComponent<UILabel>();
						m_listTxtNoBonusRounds.Add(LbText);
					}
				}
			}
		}
		private void LateUpdate() {
		}
	}
}

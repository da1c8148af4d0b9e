/*
 * Shows total-bet and line-bet labels kept in step by a line multiplier; setting either value
 * recomputes the other when the multiplier is positive. Init sets the layout. The total-bet-only
 * type hides the line-bet labels and moves the total-bet labels to fixed positions; the other
 * types leave the layout as is.
 */
using UnityEngine;

namespace Public {
	public class CTotalBetMgr : MonoBehaviour {
		[SerializeField]
		private UILabel m_txtTotalBetTitle;
		[SerializeField]
		private UILabel m_txtTotalBet;
		[SerializeField]
		private UILabel m_txtLineBetTitle;
		[SerializeField]
		private UILabel m_txtLineBet;

		private int m_iLineBet;

		public void Init(TextBetType eType, int iLineBet) {
			m_iLineBet = iLineBet;
			switch (eType) {
				case TextBetType.TextBetType_TotalBet:
					m_txtLineBetTitle.gameObject.SetActive(false);
					m_txtLineBet.gameObject.SetActive(false);
					m_txtTotalBetTitle.transform.localPosition = new Vector2(-100, -26);
					m_txtTotalBet.transform.localPosition = new Vector2(40, -26);
					break;
				case TextBetType.TextBetType_LineTotalBet:
					break;
				case TextBetType.TextBetType_Custom:
					break;
			}
		}
		public int value {
			// Reading throws if the label text is not an integer.
			get { return int.Parse(m_txtTotalBet.text); }
			// Integer division truncates: a total of 250 with multiplier 20 shows a line bet of
			// 12.
			set { m_txtTotalBet.text = value.ToString(); if (m_iLineBet > 0) m_txtLineBet.text = (value / m_iLineBet).ToString(); }
		}
		public int linebetValue {
			get { return int.Parse(m_txtLineBet.text); }
			set { m_txtLineBet.text = value.ToString(); if (m_iLineBet > 0) m_txtTotalBet.text = (value * m_iLineBet).ToString(); }
		}
		public void SetTotalBeTitletText(string sText) {
			m_txtTotalBetTitle.text = sText;
		}
		public void ShowTotalBet(bool bShow) {
			// Fades the UIWidget on this object, which covers its child labels.
			GetComponent<UIWidget>().alpha = (bShow) ? 1 : 0;
		}
	}
}

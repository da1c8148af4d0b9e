using UnityEngine;

namespace Evrolia
{
	// The combo count of the cascade: shown with each scoring round, fades out when the score flies
	public class ComboMgr : MonoBehaviour
	{
		public UILabel m_Number;
		public UISprite m_Word;
		// the respin combo shows its own word
		public string NormalWord = "combo";
		public string BonusWord = "combo_b";

		private bool m_bPlay = false;
		private int Timer = 0;

		/// <summary>
		/// Cancels any fade still running, so a new number always shows at full alpha.
		/// </summary>
		public void SetNumber(int number, bool isBonus)
		{
			m_bPlay = false;
			gameObject.SetActive(true);
			m_Number.text = number.ToString();
			m_Number.alpha = 1;
			if (m_Word != null)
			{
				m_Word.spriteName = isBonus ? BonusWord : NormalWord;
				m_Word.alpha = 1;
			}
		}

		public void SetPlay()
		{
			m_bPlay = true;
			Timer = 0;
		}

		public void Reset()
		{
			m_bPlay = false;
			gameObject.SetActive(false);
		}

		void Update()
		{
			if (!m_bPlay)
			{
				return;
			}
			Timer++;
			// Fades over 15 Update calls. After 5 calls alpha is 1 - 5/15, about 0.67. At 15 it is
			// 0 and the object is hidden.
			m_Number.alpha = 1 - Timer / 15f;
			if (m_Word != null)
			{
				m_Word.alpha = m_Number.alpha;
			}
			if (Timer >= 15)
			{
				Reset();
			}
		}
	}
}

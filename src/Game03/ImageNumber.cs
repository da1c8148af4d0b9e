using UnityEngine;

namespace Game03
{
	// a number drawn with one digit sprite each (m_sprDigits[0] is the highest place), leading zeros hidden
	public class ImageNumber : MonoBehaviour
	{
		public UISprite[] m_sprDigits;
		public string m_sPrefix = "";

		public void setNumber(int num)
		{
			string digits = Mathf.Max(0, num).ToString();
			if (digits.Length > m_sprDigits.Length)
				digits = digits.Substring(digits.Length - m_sprDigits.Length);
			int start = m_sprDigits.Length - digits.Length;
			for (int i = 0; i < m_sprDigits.Length; i++)
			{
				// Negative numbers show as 0; when there are more digits than sprites, only the
				// lowest places remain, e.g. 12345 on three sprites shows 345.
				bool show = i >= start;
				m_sprDigits[i].gameObject.SetActive(show);
				if (show)
					m_sprDigits[i].spriteName = m_sPrefix + digits[i - start];
			}
		}
	}
}

/*
 * Component that keeps five integers (line position, start position, amount, color and score), set
 * together by initLine, with no other behaviour.
 */
using UnityEngine;

namespace Game30
{
	public class Line : MonoBehaviour
	{
		public int m_iLinePos;
		public int m_iStartPos;
		public int m_iAmount;
		public int m_iColor;

		public int m_iScore;

		public void initLine(int linePos , int startPos , int amount , int color , int score)
		{
			m_iLinePos = linePos;
			m_iStartPos = startPos;
			m_iAmount = amount;
			m_iColor = color;
			m_iScore = score;
		}
	}
}

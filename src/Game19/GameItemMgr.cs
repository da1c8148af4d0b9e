/*
 * Fills one cell's labels. A fruit cell shows its prize with group separators, or the item name
 * when the prize is 0 or less. A WuKong cell shows a number and a prize, and the lucky-number cell
 * puts its two numbers in the same labels.
 */
using UnityEngine;

namespace Game19
{
	// one cell of a lottery card: what lies under its scratch layer
	public class GameItemMgr : MonoBehaviour
	{
		public Scratch m_Scratch;
		public UILabel m_Number;
		public UILabel m_Prize;

		public void SetFruitItemData(int Prize, string ItemName)
		{
			// With "N0" under an English culture, 12345 shows as "12,345".
			m_Prize.text = Prize > 0 ? string.Format("{0:N0}", Prize) : ItemName;
		}

		public void SetWuKongLuckyNumData(int LuckyNumA, int LuckyNumB)
		{
			m_Number.text = LuckyNumA.ToString();
			m_Prize.text = LuckyNumB.ToString();
		}

		public void SetWuKongPlayerNumData(WuKongData Data)
		{
			m_Number.text = Data.Number.ToString();
			m_Prize.text = string.Format("{0:N0}", Data.Prize);
		}
	}
}

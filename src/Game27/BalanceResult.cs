/*
 * Builds a per-group summary of one round's bets and wins, then pushes it to labels and to the
 * owning BetArea. init must run first so that m_Mother is set. setWinList folds the raw bet array
 * (at least 50 entries) into 15 display slots and computes each winning entry's payout. It writes
 * those payouts into m_Mother.m_nWinScores and reports the summed group wins to m_Mother.m_Mother.
 * The public field i is the loop counter that every method shares.
 */
using UnityEngine;

namespace Game27
{
	public class BalanceResult : MonoBehaviour
	{
		/// <summary>
		/// Label k shows slot k of m_nBets or m_nWins, so all 15 labels in each array must be
		/// assigned or the display loops throw.
		/// </summary>
		public UILabel[] m_txtBets = new UILabel[15];
		public UILabel[] m_txtWins = new UILabel[15];

		/// <summary>
		/// Slots 0-13 each cover a group of raw bet indices, and slot 14 holds the sum of indices
		/// 0-49.
		/// </summary>
		public int[] m_nBets = new int[15];
		public int[] m_nWins = new int[15];

		public GameObject m_goBalanceResult;
		
		public int i;
		
		private BetArea m_Mother;

		private int totalWin;

		/// <summary>
		/// Stores the owner that receives the per-entry scores and the total, and starts the panel
		/// hidden.
		/// </summary>
		public void init(BetArea mother)
		{
			m_Mother = mother;

			hide();
		}

		public void show()
		{
			m_goBalanceResult.SetActive(true);
		}

		public void hide(){
			m_goBalanceResult.SetActive(false);
		}

		/// <summary>
		/// The arrays are indexed by raw entry 0-49, and a winItem value of 2 marks a win. addWin
		/// is read only for entries 0-6 and 27-41, and si only for its first three values.
		/// m_Mother.m_nWinScores is written only for winning entries, so other entries keep
		/// whatever they held before.
		/// </summary>
		public void setWinList(int[] betScore, int[] winItem, int[] addWin, int[] si, int winScore)
		{
			totalWin = 0;
			for( i=0 ; i<15 ; i++ )
			{
				m_nBets[i] = 0;
				m_nWins[i] = 0;
			}
			
			for( i = 0 ; i <= 5 ; i++ )
			{
				m_nBets[0] += betScore[i];
			}
			
			m_nBets[1] = betScore[6];
			
			for( i = 7 ; i <= 12 ; i++ )
			{
				m_nBets[2] += betScore[i];
			}
			
			// Slots 3-9 each combine two mirrored indices; for example, slot 3 sums entries 13 and
			// 26.
			m_nBets[3] += betScore[13] + betScore[26];
			m_nBets[4] += betScore[14] + betScore[25];
			m_nBets[5] += betScore[15] + betScore[24];
			m_nBets[6] += betScore[16] + betScore[23];
			m_nBets[7] += betScore[17] + betScore[22];
			m_nBets[8] += betScore[18] + betScore[21];
			m_nBets[9] += betScore[19] + betScore[20];
			
			for( i = 27 ; i <= 41 ; i++ )
			{
				m_nBets[10] += betScore[i];
			}
			
			for( i = 42 ; i <= 47 ; i++ )
			{
				m_nBets[11] += betScore[i];
			}
			
			m_nBets[12] = betScore[48];
			m_nBets[13] = betScore[49];
			
			for( i = 0 ; i < 50 ; i++ )
			{
				m_nBets[14] += betScore[i];
			}
			
			for( i = 0 ; i <= 5 ; i++ )
			{
				if (winItem[i] == 2)
				{
					// Example: a bet of 10 with addWin 5 gives 2110 + 50 = 2160 here, which equals
					// the per-entry score of 10 * 216.
					m_nWins[0] += (int)Mathf.RoundToInt(betScore[i]*211);
					m_nWins[0] += (int)Mathf.RoundToInt(betScore[i]*addWin[i]);
					m_Mother.m_nWinScores[i] = (int)Mathf.RoundToInt(betScore[i] * (211 + addWin[i]));
				}
			}
			if (winItem[6] == 2)
			{
				m_nWins[1] = (int)Mathf.RoundToInt(betScore[6] * 35);
				m_nWins[1] += (int)Mathf.RoundToInt(betScore[6] * addWin[6]);
				m_Mother.m_nWinScores[6] = (int)Mathf.RoundToInt(betScore[6] * (35 + addWin[6]));
			}
			for( i = 7 ; i <= 12 ; i++ )
			{
				if(winItem[i] == 2)
				{
					// Fractional multipliers are rounded per entry before summing, so a bet of 7 *
					// 13.2 = 92.4 adds 92.
					m_nWins[2] += (int)Mathf.RoundToInt(betScore[i]*13.2f);
					m_Mother.m_nWinScores[i] = (int)Mathf.RoundToInt(betScore[i] * 13.2f);
				}
			}
			// Because of the else-if, only one entry of each pair is paid; if both are marked, the
			// lower index takes it.
			if (winItem[13] == 2)
			{
				m_nWins[3] += (int)Mathf.RoundToInt(betScore[13] * 70);
				m_Mother.m_nWinScores[13] = (int)Mathf.RoundToInt(betScore[13] * 70);
			}
			else if (winItem[26] == 2)
			{
				m_nWins[3] += (int)Mathf.RoundToInt(betScore[26] * 70);
				m_Mother.m_nWinScores[26] = (int)Mathf.RoundToInt(betScore[26] * 70);
			}
			if (winItem[14] == 2)
			{
				m_nWins[4] += (int)Mathf.RoundToInt(betScore[14] * 35);
				m_Mother.m_nWinScores[14] = (int)Mathf.RoundToInt(betScore[14] * 35);
			}
			else if (winItem[25] == 2)
			{
				m_nWins[4] += (int)Mathf.RoundToInt(betScore[25] * 35);
				m_Mother.m_nWinScores[25] = (int)Mathf.RoundToInt(betScore[25] * 35);
			}
			if (winItem[15] == 2)
			{
				m_nWins[5] += (int)Mathf.RoundToInt(betScore[15] * 21);
				m_Mother.m_nWinScores[15] = (int)Mathf.RoundToInt(betScore[15] * 21);
			}
			else if (winItem[24] == 2)
			{
				m_nWins[5] += (int)Mathf.RoundToInt(betScore[24] * 21);
				m_Mother.m_nWinScores[24] = (int)Mathf.RoundToInt(betScore[24] * 21);
			}
			if (winItem[16] == 2)
			{
				m_nWins[6] += (int)Mathf.RoundToInt(betScore[16] * 14);
				m_Mother.m_nWinScores[16] = (int)Mathf.RoundToInt(betScore[16] * 14);
			}
			else if (winItem[23] == 2)
			{
				m_nWins[6] += (int)Mathf.RoundToInt(betScore[23] * 14);
				m_Mother.m_nWinScores[23] = (int)Mathf.RoundToInt(betScore[23] * 14);
			}
			if (winItem[17] == 2)
			{
				m_nWins[7] += (int)Mathf.RoundToInt(betScore[17] * 10);
				m_Mother.m_nWinScores[17] = (int)Mathf.RoundToInt(betScore[17] * 10);
			}
			else if (winItem[22] == 2)
			{
				m_nWins[7] += (int)Mathf.RoundToInt(betScore[22] * 10);
				m_Mother.m_nWinScores[22] = (int)Mathf.RoundToInt(betScore[22] * 10);
			}
			if (winItem[18] == 2)
			{
				m_nWins[8] += (int)Mathf.RoundToInt(betScore[18] * 8.45f);
				m_Mother.m_nWinScores[18] = (int)Mathf.RoundToInt(betScore[18] * 8.45f);
			}
			else if (winItem[21] == 2)
			{
				m_nWins[8] += (int)Mathf.RoundToInt(betScore[21] * 8.45f);
				m_Mother.m_nWinScores[21] = (int)Mathf.RoundToInt(betScore[21] * 8.45f);
			}
			if (winItem[19] == 2)
			{
				m_nWins[9] += (int)Mathf.RoundToInt(betScore[19] * 7.8f);
				m_Mother.m_nWinScores[19] = (int)Mathf.RoundToInt(betScore[19] * 7.8f);
			}
			else if (winItem[20] == 2)
			{
				m_nWins[9] += (int)Mathf.RoundToInt(betScore[20] * 7.8f);
				m_Mother.m_nWinScores[20] = (int)Mathf.RoundToInt(betScore[20] * 7.8f);
			}
			for( i = 27 ; i <= 41 ; i++ )
			{
				if(winItem[i] == 2)
				{
					m_nWins[10] += (int)Mathf.RoundToInt(betScore[i] * 7);
					m_nWins[10] += (int)Mathf.RoundToInt(betScore[i] * addWin[i]);
					m_Mother.m_nWinScores[i] = (int)Mathf.RoundToInt(betScore[i] * (7 + addWin[i]));
				}
			}
			
			int collideCount = 0;
			for( i = 42 ; i <= 47 ; i++ )
			{
				if(winItem[i] == 2)
				{
					// Counts how many of the three si values equal this entry's number, where
					// entry 42 maps to 1 and entry 47 maps to 6. A count of 0 leaves a marked
					// entry unpaid.
					collideCount = 0;
					for( int j=0 ; j<3 ; j++)
					{
						if(si[j] == i-41){
							collideCount++;
						}
					}
					
					if(collideCount == 1){
						m_nWins[11] += (int)Mathf.RoundToInt(betScore[i]*2);
						m_Mother.m_nWinScores[i] = (int)Mathf.RoundToInt(betScore[i] * 2);
					}else if(collideCount == 2){
						// Example: a bet of 10 matched twice gives 10 * 3.3 = 33.
						m_nWins[11] += (int)Mathf.RoundToInt(betScore[i]*3.3f);
						m_Mother.m_nWinScores[i] = (int)Mathf.RoundToInt(betScore[i] * 3.3f);
					}else if(collideCount == 3){
						m_nWins[11] += (int)Mathf.RoundToInt(betScore[i]*13);
						m_Mother.m_nWinScores[i] = (int)Mathf.RoundToInt(betScore[i] * 13);
					}
				}
			}
			
			if (winItem[48] == 2)
			{
				m_nWins[12] = (int)Mathf.RoundToInt(betScore[48] * 2.02f);
				m_Mother.m_nWinScores[48] = (int)Mathf.RoundToInt(betScore[48] * 2.02f);
			}
			
			if (winItem[49] == 2)
			{
				m_nWins[13] = (int)Mathf.RoundToInt(betScore[49] * 2.02f);
				m_Mother.m_nWinScores[49] = (int)Mathf.RoundToInt(betScore[49] * 2.02f);
			}
			// Slot 14 takes the caller's winScore as given, and the totalWin loop below sums only
			// slots 0-13, so it leaves this value out.
			m_nWins[14] = winScore;
			
			for( i=0;i<15;i++)
			{
				m_txtBets[i].text = m_nBets[i].ToString();
				m_txtWins[i].text = m_nWins[i].ToString();
			}
			for (i = 0; i < 14; i++)
			{
				totalWin += m_nWins[i];
			}
			m_Mother.m_Mother.setSelfTotalWin(totalWin);
		}
		
		// reset BalanceResult
		public void reset()
		{
			// Zeroes the values and labels but does not touch m_nWinScores or totalWin, and does
			// not hide the panel.
			for( i=0;i<15;i++)
			{
				m_nBets[i] = 0; m_txtBets[i].text = m_nBets[i].ToString();
				m_nWins[i] = 0; m_txtWins[i].text = m_nWins[i].ToString();
			}
		}
	}
}

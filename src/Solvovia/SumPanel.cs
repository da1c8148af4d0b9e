/*
 * Fills the summary labels from the game panel's bets and earnings and lights crowns for the
 * higher side, a tie and any pairs; results needs at least 18 labels and crowns at least 5.
 */
using UnityEngine;

namespace Solvovia
{
	public class SumPanel : MonoBehaviour
	{
		public UILabel[] results;
		public GameObject[] crowns;
		
		public void init()
		{
			this.gameObject.SetActive(false);
			for(int i = 0; i < results.Length; i++){
				results[i].text = string.Empty;
			}
		}
		
		public void Show() {			
			
			// Labels 0-4 show betMoney[5..9] times 500, with the sum in label 5. Labels 6-10 show
			// betMoney[0..4] times 500, with the sum in label 11. Example: betMoney[5] of 2 shows
			// 1000.
			int total = 0;
			for(int i = 0; i < 5; i ++) {
				int bet = GameCenter.instance.gamePanel.betMoney[5 + i] * 500;
				results[i].text = bet.ToString();
				total += bet;
			}
			results[5].text = total.ToString();
			
			total = 0;
			for(int i = 6; i < 11; i++) {
				int bet = GameCenter.instance.gamePanel.betMoney[i - 6] * 500;
				results[i].text = bet.ToString();	
				total += bet;
			}
			results[11].text = total.ToString();			
			
			total = 0;
			for(int i = 0; i < 5; i++) {		
				results[12+i].text = "0";
				// Only positive earnings are shown, as the earning plus the same slot's bet; all
				// other slots read 0 and add nothing to the total in label 17.
				if(GameCenter.instance.gamePanel.earnPanel.singleEarn[i] > 0) {
					int bet = GameCenter.instance.gamePanel.earnPanel.singleEarn[i] + GameCenter.instance.gamePanel.betMoney[5 + i] * 500;
					results[12+i].text = bet.ToString();
					total += bet;
				}
			}
			results[17].text = total.ToString();
			
			
			int PScore = GameCenter.instance.gamePanel.dealer.player.point;
			int BScore = GameCenter.instance.gamePanel.dealer.banker.point;
			
			///////// 开出牌面图标
			crowns[0].SetActive(BScore > PScore);
			crowns[1].SetActive(BScore < PScore);
			crowns[2].SetActive(BScore == PScore);
			crowns[3].SetActive(GameCenter.instance.gamePanel.dealer.banker.isPair()); 
			crowns[4].SetActive(GameCenter.instance.gamePanel.dealer.player.isPair());
			
			
		}
		
	}
	
	
}

/*
 * Test panel that builds a six-card deal from popup lists, corrects the two third-card popups to
 * follow the baccarat drawing rules, and hands the encoded cards to GamePanel. Slots 0-2 are the
 * player's cards and 3-5 the banker's, with slots 2 and 5 as the third cards. onClickStart sets
 * the frame rate from the speed popup, runs check, which may rewrite popup values, then encodes
 * and sends the deal.
 */
using UnityEngine;

namespace Solvovia
{
	public class TestPeepCard : MonoBehaviour
	{

		public GamePanel gamepanel;
		public UIPopupList[] listFlowers;
		public UIPopupList[] listPoints;
		public UIPopupList speed;
		
		public void onClickStart()
		{
			if( speed.value == "快" )
			{
				Application.targetFrameRate = 60;
			}
			else
			{
				Application.targetFrameRate = 30;
			}
			check();
			
			int[] cardIndexs = new int[6];
			cardIndexs = getCardIndexs();
			
			gamepanel.setResultTest( cardIndexs );
			gamepanel.recvNormalStep4Test();
		}
		
		public void check()
		{
			bool isP = true;
			bool isB = true;
			
			int[] values = new int[6];
			string point = string.Empty;
			for(int i = 0; i < 6; i++){
				point = listPoints[i].value.Trim();
				values[i] = getPointNumber(point);
			}
			
			// Two-card totals keep only the last digit; one subtraction is enough because two
			// values of at most 9 sum to at most 18.
			int P1 = values[0] + values[1];
			if(P1 >= 10){
				P1 -= 10;
			}
			int P3 = values[2];
			
			int B1 = values[3] + values[4];
			if(B1 >= 10){
				B1 -= 10;
			}
			int B3 = values[5];

			
			// A two-card 8 or 9 on either side means neither hand draws.
			if(P1 >= 8 || B1 >= 8){
				isP = false;
				isB = false;
				
				P3 = -1;
				B3 = -1;
			}
			
			if(P1 == 6 || P1 == 7){
				isP = false;
				P3 = -1;
			}
			
			// A drawing player with no third card chosen gets the defaults J and 黑桃 (spades), so
			// P3 becomes 0. A standing player has the third-card popups cleared, leaving P3 at -1.
			if(isP && P3 == -1){
				if(listPoints[2].value == "None"){
					listPoints[2].value = "J";
				}
				if(listFlowers[2].value == "None"){
					listFlowers[2].value = "黑桃";
				}
				
				point = listPoints[2].value.Trim();
				P3 = getPointNumber(point);
			}
			else if(isP && P3 != -1 && listFlowers[2].value == "None") {
				listFlowers[2].value = "黑桃";
			}
			
			if(!isP){
				listPoints[2].value = "None";
				listFlowers[2].value = "None";
				
				point = listPoints[2].value.Trim();
				P3 = getPointNumber(point);
			}
			
			if(B1 == 7){
				isB = false;
				B3 = -1;
			}
			
			// The banker rules apply only when the player has no two-card 8 or 9, and they depend
			// on the player's third-card value. A standing player leaves P3 at -1, which matches
			// none of the lists, so the banker draws on 3 to 5 and stands on 6.
			if(P1 < 8){
				if(B1 == 6){
					if(P3 == 6 || P3 == 7){
						isB = true;
					} else{
						isB = false;
						B3 = -1;
					}
				}
				
				if(B1 == 5) {
					if(P3 == 0 || P3 == 1 || P3 == 2 || P3 == 3 || P3 == 8 || P3 == 9) {
						isB = false;
						B3 = -1;
					}
					else {
						isB = true;
					}	
				}
				
				if(B1 == 4) {
					if(P3 == 0 || P3 == 1 || P3 == 8 || P3 == 9) {
						isB = false;
						B3 = -1;
					}
					else {
						isB = true;
					}	
				}
				
				if(B1 == 3) {
					if(P3 == 8){
						isB = false;
						B3 = -1;
					} else{
						isB = true;
					}
				}
				
				if(B1 == 2 || B1 == 1 || B1 == 0){
					isB = true;	
				}
			}
			
			// The banker's third card gets the same defaults or clearing as the player's.
			if(isB && B3 == -1){
				if(listPoints[5].value == "None"){
					listPoints[5].value = "J";
				}
				
				if(listFlowers[5].value == "None"){
					listFlowers[5].value = "黑桃";
				}
				
				point = listPoints[5].value.Trim();
				B3 = getPointNumber(point);
			}
			else if(isB && B3 != -1 && listFlowers[5].value == "None") {
				listFlowers[5].value = "黑桃";	
			}
			
			if(!isB){
				listPoints[5].value = "None";
				listFlowers[5].value = "None";
				
				point = listPoints[5].value.Trim();
				B3 = getPointNumber(point);
			}

		}
		
		
		public int getFlowerIndex(string flower){
			int index = 0;
			if(flower == "黑桃"){
				index = 1;
			} else if(flower == "愛心"){
				index = 3;
			} else if(flower == "方塊"){
				index = 4;
			} else if(flower == "梅花"){
				index = 2;
			}
			return index;
		}
		
		public int getPointIndex(string point){
			int index = 0;
			if(point == "A"){
				index = 1;
			} else if(point == "2"){
				index = 2;
			} else if(point == "3"){
				index = 3;
			} else if(point == "4"){
				index = 4;
			} else if(point == "5"){
				index = 5;
			} else if(point == "6"){
				index = 6;
			} else if(point == "7"){
				index = 7;
			} else if(point == "8"){
				index = 8;
			} else if(point == "9"){
				index = 9;
			} else if(point == "10"){
				index = 10;
			} else if(point == "J"){
				index = 11;
			} else if(point == "Q"){
				index = 12;
			} else if(point == "K"){
				index = 13;
			} else if(point == "None"){
				index = -1;
			}
			
			return index;			
		}
		
		/// <summary>
		/// Baccarat value: ace is 1, 2 to 9 are face value, 10 and court cards are 0, None is -1
		/// and anything else is 0.
		/// </summary>
		public int getPointNumber(string point){
			int index = 0;
			if(point == "A"){
				index = 1;
			} else if(point == "2"){
				index = 2;
			} else if(point == "3"){
				index = 3;
			} else if(point == "4"){
				index = 4;
			} else if(point == "5"){
				index = 5;
			} else if(point == "6"){
				index = 6;
			} else if(point == "7"){
				index = 7;
			} else if(point == "8"){
				index = 8;
			} else if(point == "9"){
				index = 9;
			} else if(point == "10"){
				index = 0;
			} else if(point == "J"){
				index = 0;
			} else if(point == "Q"){
				index = 0;
			} else if(point == "K"){
				index = 0;
			} else if(point == "None"){
				index = -1;
			}
			
			return index;			
		}
		
		
		public int[] getCardIndexs()
		{
			int[] cardIndexs = new int[6];
			string flower = string.Empty;
			string point = string.Empty;
			int index = 0;
			int flowerIndex = 0;
			int pointIndex = 0;
			for(int i = 0; i < 6; i++){
				flower = listFlowers[i].value.Trim();
				point = listPoints[i].value.Trim();
				
				flowerIndex = getFlowerIndex(flower);
				pointIndex = getPointIndex(point);
				// Cards are numbered 1 to 52 as (rank - 1) * 4 + suit, with ranks A=1 to K=13 and
				// suits 黑桃 1, 梅花 2, 愛心 3, 方塊 4. A None rank or suit gives 0. Example: 7 of 愛心 is 6
				// * 4 + 3 = 27.
				index = (pointIndex - 1) * 4 + flowerIndex;
				
				if(flower == "None" || point == "None"){
					index = 0;
				}
				
				cardIndexs[i] = index;
			}
			
			return cardIndexs;
		}
		
	}
}

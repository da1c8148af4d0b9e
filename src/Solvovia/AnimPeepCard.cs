/*
 * Plays a two-card peep reveal as a per-frame state machine. Update counts ticks, makes the dealer
 * wink now and then, and runs one step method chosen by int1; each step sets int1 and int2 to pick
 * the next one. When the fade-in finishes, the two results are read from the game panel for the
 * player (flag1 1) or the banker (flag1 2). A staged decision loop then uses the cards' possible
 * points and a target set to decide how far each card is peeped, shown, covered or removed.
 * checkFlow, delay and staySomeTime consume each PeepCard's scenarioIndex list from the front to
 * choose peeping, swapping, rotating or fading, and the sequence ends with flowControl.Play(2).
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Solvovia
{
	public class AnimPeepCard : UISpriteAnimatorExtend
	{
		/// <summary>
		/// The two animated cards: index 0 is handled as the left card and index 1 as the right,
		/// and most steps index both directly, so exactly two entries are expected.
		/// </summary>
		public PeepCard[] peepCards;
		/// <summary>
		/// Sprite shown while a card rotates; its sprite name is rebuilt from rotateCardFlag on
		/// every rotation frame.
		/// </summary>
		public UISprite rotateCard;
		[HideInInspector]
		public int int1 = 10;
		[HideInInspector]
		public int int2 = 0;
		[HideInInspector]
		public int flag = 1;
		/// <summary>
		///  1:閒,其它：莊 翻牌判斷
		/// </summary>
		[HideInInspector]
		public int flag1 = 0;
		/// <summary>
		/// Frame number of the rotation sprite, counted from 1 up to 9.
		/// </summary>
		[HideInInspector]
		public int rotateCardFlag = 0;
		/// <summary>
		/// Frames since Play, compared with the dealer's winkCount to time the wink.
		/// </summary>
		int ticks = 0;
		/// <summary>
		/// Update returns at once while false; Play sets it and init and Stop clear it.
		/// </summary>
		public bool playing = false;
		public int test1 = 3;
		public int test2 = 3;
		public int testPlayer = 0;
		/// <summary>
		/// Result cards built from the game panel's card records when a peep starts; the stage
		/// methods change them, and setResult then hands them to peepCards 0 and 1.
		/// </summary>
		AnimPeepCardData.cardData card1;
		AnimPeepCardData.cardData card2;
		/// <summary>
		/// Distinct totals, in first-seen order, that the two cards can still make from their
		/// possible points; rebuilt by countMayTotalPoints.
		/// </summary>
		List<int> mayTotalPoints = new List<int>();
		/// <summary>
		/// Totals that make further peeping worthwhile, filled by setPlayerTarget or
		/// setBankerTarget.
		/// </summary>
		List<int> targetTotalPoints = new List<int>();
		/// <summary>
		/// The player's point, read only on the banker path, where it chooses both the banker
		/// targets and the banker rules in isContinuePeep.
		/// </summary>
		int playerTotalPoint;
		/// <summary>
		/// For a pair, the point of the first card that reaches its max stage; -1 means not yet
		/// known and is reset at the start of doPeepPairStage.
		/// </summary>
		int targetPoint = -1;
		void Update()
		{
			if (playing == false)
				return;
			ticks++;
			// When ticks reaches winkCount the dealer winks and the next wink is set 200 to 299
			// frames ahead, because integer Random.Range excludes its upper bound; at tick 150
			// with a roll of 40 the next wink is at tick 390.
			if (ticks == GameCenter.instance.gamePanel.dealer.winkCount) {
				GameCenter.instance.gamePanel.dealer.wink(1);
				GameCenter.instance.gamePanel.dealer.winkCount = ticks + 200 + UnityEngine.Random.Range (0, 100);
			}
			// Only one handler runs per frame, and a change to int1 takes effect on the next
			// frame.
			if (int1 == 10) {
				do10 ();
			}else if (int1 == 11) {
				do11 ();
			}else if (int1 == 20) {
				exchangeCard (false);
			}else if (int1 == 30) {
				exchangeCard (true);
			}else if (int1 == 40) {
				peep (true);
			}else if (int1 == 41) {
				delay (true);
			}else if (int1 == 50) {
				peep (false);
			}else if (int1 == 51) {
				delay (false);
			}else if (int1 == 60) {
				coverCard ();
			}else if (int1 == 70) {
				hide ();
			}else if (int1 == 110) {
				coverBeforeRotate (true);
			}else if (int1 == 111) {
				rotate (true);
			}else if (int1 == 120) {
				coverBeforeRotate (false);
			}else if (int1 == 121) {
				rotate (false);
			}else if (int1 == 300) {
				fadeOut (true);
			}else if (int1 == 301) {
				staySomeTime (true);
			}else if (int1 == 400) {
				fadeOut (false);
			}else if (int1 == 401) {
				staySomeTime (false);
			}else if (int1 == 500) {
				fadeOut2 (true);
			}else if (int1 == 501) {
				staySomeTime2 (true);
			}else if (int1 == 600) {
				fadeOut2 (false);
			}else if (int1 == 601) {
				staySomeTime2 (false);
			}else if (int1 == 700) {
				fadeOutAll ();
			}
		}
		/// <summary>
		/// Returns to the fade-in state 10 with flag 1 and resets both peep cards; flag1,
		/// targetPoint and the card data are left alone and are set later in the flow.
		/// </summary>
		public override void init ()
		{
			playing = false;
			this.ticks = 0;
			for (int a = 0; a < peepCards.Length; a++) {
				peepCards [a].init ();
			}
			int1 = 10;
			int2 = 0;
			flag = 1;
		}
		/// <summary>
		/// Starts ticking from 0 without touching int1, so init must run first for the sequence to
		/// begin at state 10.
		/// </summary>
		public override void Play ()
		{
			playing = true;
			this.ticks = 0;
		}
		/// <summary>
		/// Halts the per-frame updates and stops both cards; hide calls this at the end of the
		/// sequence.
		/// </summary>
		public void Stop ()
		{
			playing = false;
			for (int a = 0; a < peepCards.Length; a++) {
				peepCards [a].stop ();
			}
		}
		/// <summary>
		/// Builds the player's cards from records 3 and 4, then picks one decision path. Matching
		/// sideType goes to the pair logic; a public side on either card goes to the public stage;
		/// anything else goes to the other stage. The last two paths set the player targets first,
		/// and both results then go to peep cards 0 and 1.
		/// </summary>
		void peepPlayerFirstTwoCard(){
			card1 = AnimPeepCardData.createCard(1,GameCenter.instance.gamePanel.getCardRecord(3));
			card2 = AnimPeepCardData.createCard(2,GameCenter.instance.gamePanel.getCardRecord(4));
			if(card1.sideType == card2.sideType){
				doPeepPairStage ();
			}else if(card1.sideType == AnimPeepCardData.enumSideType.ePublic || card2.sideType == AnimPeepCardData.enumSideType.ePublic){
				setPlayerTarget ();
				doPeepPublicStage ();
			}else{
				setPlayerTarget ();
				doPeepOtherStage ();
			}
			peepCards [0].setResult(card1);
			peepCards [1].setResult(card2);
		}
		void peepBankerFirstTwoCard(){
			card1 = AnimPeepCardData.createCard(1,GameCenter.instance.gamePanel.getCardRecord(0));
			card2 = AnimPeepCardData.createCard(2,GameCenter.instance.gamePanel.getCardRecord(1));
			// Read before the stage runs, because setBankerTarget and the banker branch of
			// isContinuePeep both depend on it.
			playerTotalPoint = GameCenter.instance.gamePanel.dealer.player.point;
			if(card1.sideType == card2.sideType){
				doPeepPairStage ();
			}else if(card1.sideType == AnimPeepCardData.enumSideType.ePublic || card2.sideType == AnimPeepCardData.enumSideType.ePublic){
				setBankerTarget ();
				doPeepPublicStage ();
			}else{
				setBankerTarget ();
				doPeepOtherStage ();
			}
			peepCards [0].setResult(card1);
			peepCards [1].setResult(card2);
		}
		void setPlayerTarget(){
			//莊輸才會翻牌
			targetTotalPoints.Clear ();
			// The player targets are 6 through 9 no matter what the banker holds.
			targetTotalPoints.Add (6);
			targetTotalPoints.Add (7);
			targetTotalPoints.Add (8);
			targetTotalPoints.Add (9);
		}
		void setBankerTarget(){
			//閒比5點還小就會翻牌,比較點數6點前
			//閒比5小，目標點數6,7,8,9
			//閒是6，目標點數6,7,8,9
			//閒是7，目標點數7,8,9
			//閒是8，目標點數8,9
			//閒是9，目標點數9
			targetTotalPoints.Clear ();
			// A player point of 3 or 6 gives targets 6 to 9, and 8 gives 8 and 9; a value above 9
			// adds nothing, so no total can match.
			if (playerTotalPoint <= 5 || playerTotalPoint == 6) {
				targetTotalPoints.Add (6);
				targetTotalPoints.Add (7);
				targetTotalPoints.Add (8);
				targetTotalPoints.Add (9);
			} else if (playerTotalPoint == 7) {
				targetTotalPoints.Add (7);
				targetTotalPoints.Add (8);
				targetTotalPoints.Add (9);
			} else if (playerTotalPoint == 8) {
				targetTotalPoints.Add (8);
				targetTotalPoints.Add (9);
			} else if (playerTotalPoint == 9) {
				targetTotalPoints.Add (9);
			}
		}
		/// <summary>
		/// Pairs every possible point of card1 with every possible point of card2; values of 10 or
		/// more count as 0 and the sum wraps past 9. Possible points {3,12} and {7} give 3+7=10→0
		/// and 0+7=7, so the list becomes [0,7].
		/// </summary>
		void countMayTotalPoints(){
			int c1 = 0;
			int c2 = 0;
			int a = 0;
			mayTotalPoints.Clear ();
			for (int b = 0; b < card1.mayPoints.Count; b++) {
				if (card1.mayPoints [b] >= 10) {
					c1 = 0;
				} else {
					c1 = card1.mayPoints [b];
				}
				for (int c = 0; c < card2.mayPoints.Count; c++) {
					if (card2.mayPoints [c] >= 10) {
						c2 = 0;
					} else {
						c2 = card2.mayPoints [c];
					}
					a = c1 + c2;
					// Both parts are at most 9, so one subtraction brings the sum into 0..9.
					if (a >= 10) {
						a -= 10;
					}
					if (mayTotalPoints.Contains (a) == false) {
						mayTotalPoints.Add (a);
					}
				}
			}
		}
		/// <summary>
		/// Until a target exists, every rotatable card rotates; after that, only a card whose
		/// possible points still include the target rotates. The first card to reach its max stage
		/// fixes targetPoint, so the other card of the pair is judged against that value.
		/// </summary>
		void doPeepPair(AnimPeepCardData.cardData card,int stage){
			card.setAndCheckStage (stage);
			card.setMayPoint ();
			if (card.canRotate ()) {
				if (targetPoint == -1) {
					card.setRotate ();
				} else {
					//若此牌可能點數可以等於目標點數,翻牌
					if (card.mayPoints.Contains (targetPoint)) {
						card.setRotate ();
					}
				}
			}
			if (card.isMaxStage () && targetPoint == -1) {
				targetPoint = card.point;
			}
		}
		/// <summary>
		/// Refreshes the card's possible points and the pair's possible totals before asking
		/// isContinuePeep, so the rotate decision uses this stage's range.
		/// </summary>
		void doPeepCard(AnimPeepCardData.cardData card,int stage){
			card.setAndCheckStage (stage);
			card.setMayPoint ();
			this.countMayTotalPoints ();
			if (card.canRotate ()) {
				//可不可以翻牌判斷,
				bool value = false;
				value = this.isContinuePeep ();
				if (value == true) {
					card.setRotate ();
					if(card.rotate){
					}
				}
			}
		}
		/// <summary>
		/// Returns true when some possible total is in the target list, except for exact total sets
		/// that stop the peep. The player side, and the banker side with the player at 5 or less,
		/// stop on exactly {6,7} or {8,9}; for example, [6,7] stops even though both are targets.
		/// Any flag1 other than 1 or 2 returns false.
		/// </summary>
		bool isContinuePeep(){
			bool value = false;
			if (flag1 == 1) {
				//閒家是否要翻牌
				if (mayTotalPoints.Count == 2 && mayTotalPoints.Contains (6) && mayTotalPoints.Contains (7) == true) {
					//6,7不要翻
					value = false;
				} else if (mayTotalPoints.Count == 2 && mayTotalPoints.Contains (8) && mayTotalPoints.Contains (9) == true) {
					//8,9不要翻
					value = false;
				} else {
					//其它點數判斷
					for (int a = 0; a < mayTotalPoints.Count; a++) {
						// Player side with totals [2,7] and targets 6 to 9: 7 matches, so peeping
						// continues.
						if (targetTotalPoints.Contains (mayTotalPoints [a])) {
							value = true;
						}
					}
				}
			} else if (flag1 == 2) {
				//莊家是否要翻牌
				//比較點數是1,2,3,4,5
				if(playerTotalPoint <= 5){
					//判斷 6,7 不要翻
					if (mayTotalPoints.Count == 2 && mayTotalPoints.Contains (6) && mayTotalPoints.Contains (7) == true) {
						//6,7不要翻
						value = false;
					} else if (mayTotalPoints.Count == 2 && mayTotalPoints.Contains (8) && mayTotalPoints.Contains (9) == true) {
						//8,9不要翻
						value = false;
					} else {
						//其它點數判斷
						for (int a = 0; a < mayTotalPoints.Count; a++) {
							if (targetTotalPoints.Contains (mayTotalPoints [a])) {
								value = true;
							}
						}
					}
				} else if (playerTotalPoint == 6) {
					//判斷 只有翻到8或9不翻牌
					if (mayTotalPoints.Count == 2 && mayTotalPoints.Contains (8) && mayTotalPoints.Contains (9) == true) {
						//8,9不要翻
						value = false;
					} else if (mayTotalPoints.Count == 2 && mayTotalPoints.Contains (7) && mayTotalPoints.Contains (8) == true) {
						//7,8不要翻
						value = false;
					} else if (mayTotalPoints.Count == 3 && mayTotalPoints.Contains (7) && mayTotalPoints.Contains (8)
						&& mayTotalPoints.Contains (9) == true) {
						//7,8,9不要翻
						value = false;
					} else {
						//其它點數判斷
						for (int a = 0; a < mayTotalPoints.Count; a++) {
							// Reached with the player at 6 only when the totals are not exactly
							// {8,9}, {7,8} or {7,8,9}; [5,9] continues because 9 is a target.
							if (targetTotalPoints.Contains (mayTotalPoints [a])) {
								value = true;
							}
						}
					}
				} else if (playerTotalPoint == 7) {
					//判斷 只有翻到8或9不翻牌
					if (mayTotalPoints.Count == 2 && mayTotalPoints.Contains (8) && mayTotalPoints.Contains (9) == true) {
						//8,9不要翻
						value = false;
					} else {
						// With the player at 7, only the exact set {8,9} stops; [7,8] continues
						// because both are in the targets 7, 8 and 9.
						for (int a = 0; a < mayTotalPoints.Count; a++) {
							if (targetTotalPoints.Contains (mayTotalPoints [a])) {
								value = true;
							}
						}
					}
				} else if (playerTotalPoint == 8 || playerTotalPoint == 9) {
					// With the player at 8 or 9 there are no special sets; with 9, only a possible
					// 9 continues.
					for (int a = 0; a < mayTotalPoints.Count; a++) {
						if (targetTotalPoints.Contains (mayTotalPoints [a])) {
							value = true;
						}
					}
				}
			}
			return value;
		}
		/// <summary>
		/// Runs once targetPoint is known. If card2 is fully revealed, card1 is not, and card1 can
		/// no longer hit the target, both cards get setShow(4). Otherwise each card not yet shown
		/// gets 0 at its max stage, or 3 when its possible points exclude the target.
		/// </summary>
		void checkPairShow(){
			//判斷是否出牌
			if (card1.isMaxStage () == false && card2.isMaxStage () == true) {
				if (card1.mayPoints.Contains (targetPoint) == false) {
					card1.setShow (4);//拿掉
					card2.setShow (4);//拿掉
				}
			} else {
				if (card1.show == false && card1.isMaxStage () == true) {
					card1.setShow (0);//可出牌
				} else if (card1.show == false && card1.mayPoints.Contains (targetPoint) == false) {
					card1.setShow (3);//覆蓋掉
				}
				if (card2.show == false && card2.isMaxStage () == true) {
					card2.setShow (0);//可出牌
				} else if (card2.show == false && card2.mayPoints.Contains (targetPoint) == false) {
					card2.setShow (3);//覆蓋掉
				}
			}
		}
		void doPeepPairStage(){
			// Cleared so that the first card to finish in this pair sets the target.
			targetPoint = -1;
			for (int a = 1; a < 5; a++) {
				if (card1.show == true && card2.show == true) {
					break;
				}
				if (card1.show == false) {
					doPeepPair (card1, a);
				}
				if (card2.show == false) {
					doPeepPair (card2, a);
				}
				// checkPairShow needs a known target; before any card finishes, no card is shown
				// or covered.
				if (targetPoint != -1) {
					checkPairShow ();
				}
			}
		}
		/// <summary>
		/// Runs up to four stages and ends early once both cards report show. Each stage peeps the
		/// unshown cards, shows cards at their max stage, and covers unfinished cards when peeping
		/// should stop.
		/// </summary>
		void doPeepPublicStage(){
			for (int a = 1; a < 5; a++) {
				if (card1.show == true && card2.show == true) {
					break;
				}
				if (card1.show == false) {
					doPeepCard (card1, a);
				}
				if (card2.show == false) {
					doPeepCard (card2, a);
				}
				if (a == 1) {
					// A point above 10 is judged only right after the first stage: it is shown at
					// once if peeping continues, otherwise both cards are removed.
					if (card1.point > 10) {
						if (this.isContinuePeep () == true) {
							card1.setShow (2);//一翻就爆牌
						} else {
							card1.setShow (4);//不翻牌
							card2.setShow (4);//不翻牌
						}
					}
					if (card2.point > 10) {
						if (this.isContinuePeep () == true) {
							card2.setShow (3);
						} else {
							card1.setShow (4);//不翻牌
							card2.setShow (4);//不翻牌
						}
					}
				}
				if (card1.show == false && card1.isMaxStage () == true) {
					card1.setShow (0);//可出牌
				}
				if (card2.show == false && card2.isMaxStage () == true) {
					card2.setShow (0);//可出牌
				}
				// isContinuePeep uses the mayTotalPoints last computed by doPeepCard in this
				// stage.
				if(card1.show == false || card2.show == false){
					//判斷是否要翻下一張
					if(isContinuePeep() == false){
						if (card1.show == false && card1.isMaxStage () == false) {
							card1.setShow (3);//覆蓋掉
						}
						if (card2.show == false && card2.isMaxStage () == false) {
							card2.setShow (3);//覆蓋掉
						}
					}
				}
			}
		}
		/// <summary>
		/// The first stage peeps both cards. Later stages finish card1's step before card2's and
		/// recheck after each one, so when no target remains reachable, both cards are removed
		/// before the other card is peeped further.
		/// </summary>
		void doPeepOtherStage(){//非公牌階段,同花、順子階段
			for (int a = 1; a < 5; a++) {
				if (card1.show == true && card2.show == true) {
					break;
				}
				if (a == 1) {
					if (card1.show == false) {
						doPeepCard (card1, a);
					}
					if (card2.show == false) {
						doPeepCard (card2, a);
					}
				} else {
					if (card1.show == false) {
						doPeepCard (card1, a);
					}
					if (card1.show == false && card2.show == false && isContinuePeep() == false) {
						card1.setShow (4);//拿掉
						card2.setShow (4);//拿掉
					}
					if (card1.show == false && card1.isMaxStage () == true) {
						// At card1's last stage its possible points are recomputed before the
						// final check, so the decision uses the revealed value and not the
						// previous range.
						card1.setMayPoint ();
						countMayTotalPoints ();
						if (card1.show == false && card2.show == false && isContinuePeep() == false) {//不翻牌拿掉
							card1.setShow (4);//拿掉
							card2.setShow (4);//拿掉
						} else {
							card1.setShow (0);//可出牌
						}
					}
					if (card2.show == false) {
						doPeepCard (card2, a);
					}
					if (card1.show == false && card2.show == false && isContinuePeep() == false) {
						card1.setShow (4);//拿掉
						card2.setShow (4);//拿掉
					}
					if (card2.show == false && card2.isMaxStage () == true) {
						card2.setMayPoint ();
						countMayTotalPoints ();
						if (card1.show == false && card2.show == false && isContinuePeep() == false) {//不翻牌拿掉
							card1.setShow (4);//拿掉
							card2.setShow (4);//拿掉
						} else {
							card2.setShow (0);//可出牌
						}
					}
				}
				// End-of-stage sweep: covers unfinished cards when peeping should stop, and shows
				// any card at its max stage.
				if(card1.show == false || card2.show == false){
					if (isContinuePeep () == false) {
						if (card1.show == false && card1.isMaxStage () == false) {
							card1.setShow (3);//覆蓋掉
						}
						if (card2.show == false && card2.isMaxStage () == false) {
							card2.setShow (3);//覆蓋掉
						}
					}
					if (card1.show == false && card1.isMaxStage () == true) {
						card1.setMayPoint ();
						countMayTotalPoints ();
						card1.setShow (0);//可出牌
					}
					if (card2.show == false && card2.isMaxStage () == true) {
						card2.setMayPoint ();
						countMayTotalPoints ();
						card2.setShow (0);//可出牌
					}
				}
			}
		}
		void do10(){
			// Fades both cards in by 0.08 per frame, with card 1 copying card 0's alpha; from 0
			// this takes about 13 frames. At full alpha the results are built according to flag1,
			// and a flag1 other than 1 or 2 builds none but still moves on.
			if (peepCards [0].main.alpha + 0.08f >= 1.0f) {
				peepCards [0].main.alpha = 1.0f;
				if (flag1 == 1) {
					peepPlayerFirstTwoCard ();
				} else if (flag1 == 2) {
					peepBankerFirstTwoCard ();
				}
				int1 = 11;
				int2 = 0;
			} else {
				peepCards [0].main.alpha += 0.08f;
			}
			peepCards [1].main.alpha = peepCards [0].main.alpha;
		}
		/// <summary>
		/// Records 21 through 32 first get a random flipFlag of 1 or 2, because Range excludes 3;
		/// both branches then pass the record and its index to setResult.
		/// </summary>
		void setCardResult(int cardIndex,int peepCardIndex){
			if (GameCenter.instance.gamePanel.getCardRecord (cardIndex) >= 21 && GameCenter.instance.gamePanel.getCardRecord (cardIndex) <= 32) {
				peepCards [peepCardIndex].flipFlag = UnityEngine.Random.Range (1, 3);
				peepCards [peepCardIndex].setResult (GameCenter.instance.gamePanel.getCardRecord (cardIndex),cardIndex);
			} else {
				peepCards [peepCardIndex].setResult (GameCenter.instance.gamePanel.getCardRecord (cardIndex),cardIndex);
			}
		}
		void do11(){
			int2++;
			// Waits 20 frames after the fade-in, then checkFlow picks the first scenario step.
			if (int2 == 20) {
				this.checkFlow ();
			}
		}
		/// <summary>
		/// Each frame, both cards move a third of the remaining distance toward their destinations
		/// and change scale by 0.05. A gap of 90 closes as 30, 50, 63.3 and so on. With
		/// exchangeBack false, card 0 heads to card 1's start and card 1 to card 0's; with true,
		/// each card heads home.
		/// </summary>
		void exchangeCard(bool exchangeBack){
			float x = peepCards [0].curPos.x;
			float y = peepCards [0].curPos.y;
			peepCards [0].curPos = new Vector3 (x+(peepCards [exchangeBack == true ? 0 : 1].startPos.x-x)/3f,y+(peepCards [exchangeBack == true ? 0 : 1].startPos.y-y)/3f,1.0f);
			x = peepCards [1].curPos.x;
			y = peepCards [1].curPos.y;
			peepCards [1].curPos = new Vector3 (x+(peepCards [exchangeBack == true ? 1 : 0].startPos.x-x)/3f,y+(peepCards [exchangeBack == true ? 1 : 0].startPos.y-y)/3f,1.0f);
			peepCards [0].scale += exchangeBack == true ? 0.05f : -0.05f;
			peepCards [1].scale += exchangeBack == true ? -0.05f : 0.05f;
			int2++;
			// From the 10th frame, positions and scales snap to their end values, with 1.1 for the
			// card at card 0's start and 0.55 for the other. They hold until frame 30, when flag
			// records the active card and checkFlow chooses the next state.
			if (int2 >= 10) {
				peepCards [0].curPos = peepCards [exchangeBack == true ? 0 : 1].startPos;
				peepCards [1].curPos = peepCards [exchangeBack == true ? 1 : 0].startPos;
				peepCards [0].scale = exchangeBack == true ? 1.1f : 0.55f;
				peepCards [1].scale = exchangeBack == true ? 0.55f : 1.1f;
				if (int2 == 30) {
					flag = exchangeBack == true ? 1 : 2;
					this.checkFlow ();
				}
			}
		}
		void peep(bool isLeft){
			int2++;
			// Every flowSpeed frames the card advances one peel frame, so flowSpeed must be
			// positive; the sound plays when leaving frame 5.
			if (int2 % GameCenter.instance.gamePanel.flowSpeed == 0) {
				if (peepCards [isLeft == true ? 0 : 1].mainFlag == 5) {
					GameCenter.instance.playOnceSound ("card_c_1");
				}
				peepCards [isLeft == true ? 0 : 1].mainFlag ++;
				peepCards [isLeft == true ? 0 : 1].setFrame (peepCards [isLeft == true ? 0 : 1].mainFlag);
				// When the peel reaches the first scenario entry, the card pauses in delay (41 or
				// 51), and the public overlay is enabled only if its alpha is already 1.
				if (peepCards [isLeft == true ? 0 : 1].mainFlag == peepCards [isLeft == true ? 0 : 1].scenarioIndex [0]) {
					if (peepCards [isLeft == true ? 0 : 1].publicCard.alpha == 1.0f) {
						peepCards [isLeft == true ? 0 : 1].publicCard.enabled = true;
					}
					int1 = isLeft == true ? 41 : 51;
					int2 = 0;
				}
			}
		}
		void delay(bool isLeft){
			int2++;
			// After 45 frames, drops the reached entry. An empty list fades this card; both lists
			// at exactly [99] fade both cards; this card's lone 98 fades it; the other card's lone
			// 97 fades that card through the second fade states. Otherwise, a front 100 goes
			// through checkFlow toward the rotate states, and a remaining entry on the other card
			// starts a swap.
			if (int2 == 45) {
				peepCards [isLeft == true ? 0 : 1].scenarioIndex.RemoveAt (0);
				if (peepCards [isLeft == true ? 0 : 1].scenarioIndex.Count == 0) {
					int2 = 0;
					int1 = isLeft == true ? 300 : 400;
				}else if((peepCards [0].scenarioIndex.Count == 1 && peepCards [0].scenarioIndex [0] == 99)
					&& (peepCards [1].scenarioIndex.Count == 1 && peepCards [1].scenarioIndex [0] == 99)){
					peepCards [0].scenarioIndex.RemoveAt (0);
					peepCards [1].scenarioIndex.RemoveAt (0);
					int1 = 700;
					int2 = 0;
				}else {
					if (peepCards [isLeft == true ? 0 : 1].scenarioIndex.Count == 1) {
						if (peepCards [isLeft == true ? 0 : 1].scenarioIndex [0] == 98) {
							peepCards [isLeft == true ? 0 : 1].scenarioIndex.RemoveAt (0);
							int1 = isLeft == true ? 300 : 400;
							int2 = 0;
							return;
						}
					}
					if (peepCards [isLeft == true ? 1 : 0].scenarioIndex.Count == 1) {
						if (peepCards [isLeft == true ? 1 : 0].scenarioIndex [0] == 97) {
							peepCards [isLeft == true ? 1 : 0].scenarioIndex.RemoveAt (0);
							int1 = isLeft == true ? 600 : 500;
							int2 = 0;
							return;
						}
					}
					// This list cannot be empty here, because the empty case was handled first.
					if (peepCards [isLeft == true ? 0 : 1].scenarioIndex[0] == 100) {
						this.checkFlow ();
					} else if (peepCards [isLeft == true ? 1 : 0].scenarioIndex.Count > 0) {
						GameCenter.instance.playOnceSound ("card_e");
						int1 = isLeft == true ? 20 : 30;
						int2 = 0;
					} else {
						this.checkFlow ();
					}
				}
			}
		}
		/// <summary>
		/// Steps both cards' peel frames back toward 1; a card's public overlay is hidden as it
		/// passes frame 8. Once both reach 1, they are deactivated and hide begins.
		/// </summary>
		void coverCard(){
			for (int a = 0; a < 2; a++) {
				if (peepCards [a].mainFlag > 1) {
					peepCards [a].mainFlag--;
				}
				if (peepCards [a].publicCard.alpha == 1.0f && peepCards [a].mainFlag == 8) {
					peepCards [a].publicCard.alpha = 0.0f;
					peepCards [a].publicCard.enabled = false;
				}
				peepCards [a].setFrame (peepCards [a].mainFlag);
			}
			if (peepCards [0].mainFlag == 1 && peepCards [1].mainFlag == 1) {
				int1 = 70;
				int2 = 0;
				peepCards [0].gameObject.SetActive (false);
				peepCards [1].gameObject.SetActive (false);
			}
		}
		void hide(){
			// Fades the panel by 0.08 per frame and jumps to 0 once the next step would reach 0.6
			// or less, then stops everything and hands off to flowControl.Play(2).
			if (peepCards [0].main.alpha - 0.08f <= 0.6f) {
				peepCards [0].main.alpha = 0.0f;
				int1 = 0;
				int2 = 0;
				peepCards [0].stop ();
				peepCards [1].stop ();
				Stop ();
				GameCenter.instance.flowControl.Play (2);
			} else {
				peepCards [0].main.alpha -= 0.08f;
			}
			peepCards [1].main.alpha = peepCards [0].main.alpha;
		}
		/// <summary>
		/// Unpeels the card back to frame 1, then replaces it with the rotation sprite at frame 1
		/// and moves on to rotate.
		/// </summary>
		void coverBeforeRotate(bool isLeft){
			if (peepCards [isLeft == true ? 0 : 1].mainFlag > 1) {
				peepCards [isLeft == true ? 0 : 1].mainFlag--;
			}
			peepCards [isLeft == true ? 0 : 1].setFrame (peepCards [isLeft == true ? 0 : 1].mainFlag);
			if (peepCards [isLeft == true ? 0 : 1].mainFlag == 1) {
				rotateCardFlag = 1;
				rotateCard.spriteName = "a_002"+rotateCardFlag.ToString();
				rotateCard.enabled = true;
				GameCenter.instance.playOnceSound ("card_d");
				peepCards [isLeft == true ? 0 : 1].gameObject.SetActive (false);
				int1 = isLeft == true ? 111 : 121;
				int2 = 0;
			}
		}
		void rotate(bool isLeft){
			// Advances the rotation sprite one frame per update. At frame 9 the card returns and
			// its flipFlag toggles between 1 and 2, with any other value becoming 1. The side's
			// result is reapplied (records 3 and 4 for the player, 0 and 1 for the banker) and
			// flipFlag goes back to 0.
			rotateCardFlag++;
			rotateCard.spriteName = "a_002" + rotateCardFlag.ToString ();
			if (rotateCardFlag == 9) {
				rotateCard.enabled = false;
				peepCards [isLeft == true ? 0 : 1].gameObject.SetActive (true);
				if (flag1 == 1) {
					peepCards [isLeft == true ? 0 : 1].flipFlag = peepCards [isLeft == true ? 0 : 1].flipFlag == 1 ? 2 : 1;
					peepCards [isLeft == true ? 0 : 1].setResult (GameCenter.instance.gamePanel.getCardRecord (isLeft == true ? 3 : 4),isLeft == true ? 0 : 1);
					peepCards [isLeft == true ? 0 : 1].flipFlag = 0;
				}else if(flag1 == 2){
					peepCards [isLeft == true ? 0 : 1].flipFlag = peepCards [isLeft == true ? 0 : 1].flipFlag == 1 ? 2 : 1;
					peepCards [isLeft == true ? 0 : 1].setResult (GameCenter.instance.gamePanel.getCardRecord (isLeft == true ? 0 : 1),isLeft == true ? 0 : 1);
					peepCards [isLeft == true ? 0 : 1].flipFlag = 0;
				}
				// Consumes the front entry, which checkFlow found to be 100 before routing here.
				peepCards [isLeft == true ? 0 : 1].scenarioIndex.RemoveAt (0);
				this.checkFlow ();
			}
		}
		void fadeOut(bool isLeft){
			// Fades this card until the next step would reach 0.6 or less, then zeroes it, hides
			// its parts, has the dealer flip that side directly, and waits in staySomeTime.
			if (peepCards [isLeft == true ? 0 : 1].main.alpha - 0.08f <= 0.6f) {
				peepCards [isLeft == true ? 0 : 1].main.alpha = 0.0f;
				peepCards [isLeft == true ? 0 : 1].hideAll();//會動之後的牌
				GameCenter.instance.gamePanel.dealer.directFlip (isLeft == true ? 0 : 1);
				int2 = 0;
				int1 = isLeft == true ? 301 : 401;
			} else {
				peepCards [isLeft == true ? 0 : 1].main.alpha -= 0.08f;
			}
		}
		void fadeOut2(bool isLeft){
			// Same fade as fadeOut, but it continues into staySomeTime2, which only waits before
			// calling checkFlow.
			if (peepCards [isLeft == true ? 0 : 1].main.alpha - 0.08f <= 0.6f) {
				peepCards [isLeft == true ? 0 : 1].main.alpha = 0.0f;
				peepCards [isLeft == true ? 0 : 1].hideAll();//會動之後的牌
				GameCenter.instance.gamePanel.dealer.directFlip (isLeft == true ? 0 : 1);
				int2 = 0;
				int1 = isLeft == true ? 501 : 601;
			} else {
				peepCards [isLeft == true ? 0 : 1].main.alpha -= 0.08f;
			}
		}
		void fadeOutAll(){
			// Fades both cards together, flips both sides through directFlip(2), then moves to
			// coverCard.
			if (peepCards [0].main.alpha - 0.08f <= 0.6f) {
				peepCards [0].main.alpha = 0.0f;
				peepCards [0].hideAll();//會動之後的牌
				peepCards [1].main.alpha = 0.0f;
				peepCards [1].hideAll();//會動之後的牌
				GameCenter.instance.gamePanel.dealer.directFlip (2);
				int1 = 60;
				int2 = 0;
			} else {
				peepCards [0].main.alpha -= 0.08f;
			}
			peepCards [1].main.alpha = peepCards [0].main.alpha;
		}
		void staySomeTime(bool isLeft){
			// If the other card still has entries, waits 45 frames and then either fades that card
			// too, when its only entry is 96, or swaps the cards; with no entries left, checkFlow
			// runs at once.
			if (peepCards [isLeft == true ? 1 : 0].scenarioIndex.Count > 0) {
				int2++;
				if (int2 == 45) {//增加發一張牌的動畫延遲動作
					GameCenter.instance.playOnceSound ("card_e");
					if (peepCards [isLeft == true ? 1 : 0].scenarioIndex.Count == 1) {
						if (peepCards [isLeft == true ? 1 : 0].scenarioIndex [0] == 96) {
							peepCards [isLeft == true ? 1 : 0].scenarioIndex.RemoveAt (0);
							int1 = isLeft == true ? 400 : 300;
							int2 = 0;
							return;
						}
					}
					int1 = isLeft == true ? 20 : 30;
					int2 = 0;
				}
			} else {
				this.checkFlow ();
			}
		}
		void staySomeTime2(bool isLeft){
			int2++;
			// Waits 45 frames, then lets checkFlow choose the next step.
			if (int2 == 45) {
				this.checkFlow ();
			}
		}
		void checkFlow(){
			// When the active card has entries, a front 100 leads to cover and rotate (110 or 120)
			// and anything else to peep (40 or 50). Otherwise, remaining entries on the other card
			// lead to the exchange states, and when both lists are empty, coverCard (60) follows.
			if(peepCards [flag == 1 ? 0 : 1].scenarioIndex.Count > 0){//判斷自己還有沒有劇本
				if (peepCards [flag == 1 ? 0 : 1].scenarioIndex [0] == 100) {
					int1 = flag == 1 ? 110 : 120;
					int2 = 0;
				} else {
					int1 = flag == 1 ? 40 : 50;
					int2 = 0;
				}
			}else if(peepCards [flag == 1 ? 1 : 0].scenarioIndex.Count > 0){//自己沒劇本對方還有
				if (peepCards [flag == 1 ? 1 : 0].scenarioIndex [0] == 100) {
					GameCenter.instance.playOnceSound ("card_e");
					int1 = flag == 1 ? 30 : 20;
					int2 = 0;
				} else {
					GameCenter.instance.playOnceSound ("card_e");
					int1 = flag == 1 ? 30 : 20;
					int2 = 0;
				}
			}else{
				int1 = 60;
				int2 = 0;
			}
		}
	}
}

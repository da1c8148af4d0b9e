/*
 * Runs a frame-by-frame state machine that animates peeking at a third card. Update drives it only
 * while playing is set, dispatching on int1 and using int2 as the tick count inside a state. In
 * the first state the card data is built from the game panel's card record, index 5 when flag1 is
 * 1 and index 2 when flag1 is 2. The code then works out which values would still matter from both
 * totals and steps the card through peek stages before handing the result to peepCard. Later
 * states step peepCard frames toward each entry of peepCard.scenarioIndex, with an optional
 * rotation, then fade out and call flowControl.Play(2). init must run before Play so the machine
 * starts at state 10.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Solvovia
{
	public class AnimPeepThirdCard : UISpriteAnimatorExtend
	{
		
		/// <summary>
		/// Current state of the Update dispatch. init resets it to 10, and do40 sets it to 0, which
		/// matches no branch, so Update then does nothing.
		/// </summary>
		[HideInInspector]
		public int int1 = 10;
		/// <summary>
		/// Tick counter inside the current state, reset to 0 on every state change. do11 waits 20
		/// ticks, do21 waits 45, and do20 steps a frame each time it is a multiple of flowSpeed.
		/// </summary>
		[HideInInspector]
		public int int2 = 0;
		/// <summary>
		/// Frame number appended to the rotate sprite name. do110 sets it to 1 and do111 counts it
		/// up to 9.
		/// </summary>
		[HideInInspector]
		public int rotateCardFlag = 0;
		/// <summary>
		/// 1表示闲家补牌，2表示庄家补牌
		/// </summary>
		[HideInInspector]
		public int flag1 = 0;
		[HideInInspector]
		public int flag = 1;
		public PeepCard peepCard;
		/// <summary>
		/// Sprite shown in place of peepCard while the rotation frames play.
		/// </summary>
		public UISprite rotateCard;
		/// <summary>
		/// Frames since Play. The dealer winks once, on the frame this equals the dealer's
		/// winkCount.
		/// </summary>
		private int ticks = 0;
		private bool playing = false;
		/// <summary>
		/// Peek data for the current card, rebuilt when state 10 finishes its fade-in.
		/// </summary>
		private AnimPeepCardData.cardData card3;

		/// <summary>
		/// Totals snapshotted from the dealer when card3 is built; the target and continue checks
		/// compare against these.
		/// </summary>
		private int playerTotalPoint = 0;
		private int bankerTotalPoint = 0;
		public int test3 = 0;
		public int testPlayer = 0;
		public int testBanker = 0;
		/// <summary>
		/// Card values 0 to 9 that keep a player-side peep going. It is filled by setPlayerTarget
		/// or setBankerTarget, but isContinuePeep reads it only in the player branch.
		/// </summary>
		List<int> targetPoints = new List<int>();
		/// <summary>
		/// Distinct values card3 can still be at its current stage, with 10 and above folded to 0.
		/// </summary>
		List<int> mayPoints = new List<int>();
		void Update()
		{	
			if (!playing)
				return;
			ticks++;
			if (ticks == GameCenter.instance.gamePanel.dealer.winkCount) {
				GameCenter.instance.gamePanel.dealer.wink (1);
			}
			// Any int1 outside these values, such as 0 after do40, leaves the frame idle.
			if (int1 == 10)
				do10();
			else if (int1 == 11)
				do11();
			else if (int1 == 20)
				do20();
			else if (int1 == 21)
				do21();
			else if (int1 == 30)
				do30();
			else if (int1 == 40)
				do40();
			else if (int1 == 110)
				do110();
			else if (int1 == 111)
				do111();
			else if (int1 == 300)
				do300();
		}

        /// <summary>
        /// Resets the machine to state 10 without starting it; Play must follow before Update does
        /// anything.
        /// </summary>
        public override void init()
        {
            playing = false;
            ticks = 0;
            this.peepCard.init();
			this.int1 = 10;
            this.int2 = 0;
			this.flag = 1;
        }

		/// <summary>
		/// Starts ticking from whatever state int1 holds, which is why a fresh run needs init
		/// first.
		/// </summary>
		public override void Play()
		{
			playing = true;
			ticks = 0;
		}

		public void Stop()
		{
			playing = false;
			peepCard.stop();
		}
    

		/// <summary>
		/// Builds card3 with id 3 from card record 5 and snapshots both totals. It fills the target
		/// list before resolving the stages, because isContinuePeep reads targetPoints at each
		/// stage. The resolved point, flower, stage, flip flag and open type are then passed to
		/// peepCard.
		/// </summary>
		void peepPlayerThirdCard()
		{
			card3 = AnimPeepCardData.createCard(3, GameCenter.instance.gamePanel.getCardRecord (5));
			playerTotalPoint = GameCenter.instance.gamePanel.dealer.player.point;
			bankerTotalPoint = GameCenter.instance.gamePanel.dealer.banker.point;
			setPlayerTarget();
			doPeepThirdStage();
            peepCard.setResult(card3.point, card3.flower, card3.stage, card3.flipFlag, card3.openType);
        }

		/// <summary>
		/// Same sequence for the banker side, using card record 2 and the banker target range, and
		/// passing the whole card data to peepCard.
		/// </summary>
		void peepBankerThirdCard()
		{
			card3 = AnimPeepCardData.createCard(3, GameCenter.instance.gamePanel.getCardRecord (2));
			playerTotalPoint = GameCenter.instance.gamePanel.dealer.player.point;
			bankerTotalPoint = GameCenter.instance.gamePanel.dealer.banker.point;
			setBankerTarget();
			doPeepThirdStage();
            peepCard.setResult(card3);
		}

		/// <summary>
		/// Moves the card to the given stage, clamped to its maximum, then recomputes its possible
		/// values and refreshes mayPoints. At stage 3 of a four-stage card, setRotate marks the
		/// card and moves it to stage 4 if the outcome is still open.
		/// </summary>
		void doPeepCard(AnimPeepCardData.cardData card, int stage)
		{
			card.setAndCheckStage(stage);
			card.setMayPoint();
			countMayPoints();
            // 转动牌
			if (card.canRotate())
			{
				bool flag = false;
				flag = isContinuePeep();
				if (flag)
				{
					card.setRotate();

                }
			}
		}

		/// <summary>
		/// Tries stages 1 to 4 in order and stops once the card is shown. A card above 10 is shown
		/// with open type 3, and so is one whose peep no longer matters. A card that reaches its
		/// maximum stage is shown with type 0. Example: a face card is shown with type 3 right
		/// after stage 1, so its stage stays 1.
		/// </summary>
		void doPeepThirdStage()
		{
			for (int i = 1; i < 5; i++)
			{
				if (card3.show)
					break;
				if (!card3.show)
				{
					doPeepCard(card3, i);
					if (card3.point > 10)
					{//AJQ
						card3.setShow(3);
					}
				}
				if (!card3.show && card3.isMaxStage())
				{//最大阶段
					card3.setShow(0);
				}
				if (!card3.show && !isContinuePeep())
				{//停止补牌三照
					card3.setShow(3);
				}
			}
		}

        /// <summary>
        /// Picks deciding values from a table keyed on the player total (0 to 5) and the banker
        /// total. Each row adds a fixed run of four values, plus lower extras for some banker
        /// totals, and a banker total of 7 adds no extras. Example: player 2 and banker 5 give 3,
        /// 4, 5, 6, 7. A player total above 5 leaves the list empty.
        /// </summary>
        void setPlayerTarget()
        {
            targetPoints.Clear();
			if (playerTotalPoint == 0)
            {
				if (bankerTotalPoint == 7)
                {
                }
				else if (bankerTotalPoint == 6 )
				{
					targetPoints.Add(6);	
				} 
				else {
                    targetPoints.Add(6);
                }
                targetPoints.Add(7);
                targetPoints.Add(8);
                targetPoints.Add(9);
            }
			else if (playerTotalPoint == 1){
				if (bankerTotalPoint == 7)
				{
				}
				else if (bankerTotalPoint == 6 )
				{
					targetPoints.Add(5);	
				} 
				else {
					targetPoints.Add(5);
				}
				targetPoints.Add(6);
				targetPoints.Add(7);
				targetPoints.Add(8);
			}
            else if (playerTotalPoint == 2)
            {
                if (bankerTotalPoint == 7)
                {
                }
                else if (bankerTotalPoint == 6 )
                {
                    targetPoints.Add(4);	
                } 
                else if (bankerTotalPoint == 5 )
                {
                    targetPoints.Add(3);
                    targetPoints.Add(4);
                }
                else
                {
                    targetPoints.Add(4);
                }
                targetPoints.Add(5);
                targetPoints.Add(6);
                targetPoints.Add(7);
            }
            else if (playerTotalPoint == 3)
            {
                if (bankerTotalPoint == 7)
                {
                }
                else if (bankerTotalPoint == 6 )
                {
                    targetPoints.Add(3);	
                } 
                else if (bankerTotalPoint == 5 )
                {
                    targetPoints.Add(2);
                    targetPoints.Add(3);
                }
				else if (bankerTotalPoint == 4 )
				{
					targetPoints.Add(1);
					targetPoints.Add(3);
				}
                else
                {
                    targetPoints.Add(3);
                }
                targetPoints.Add(4);
                targetPoints.Add(5);
                targetPoints.Add(6);
            }
            else if (playerTotalPoint == 4)
            {
                if (bankerTotalPoint == 7)
                {
                }
                else if (bankerTotalPoint == 6 )
                {
                    targetPoints.Add(2);	
                } 
                else if (bankerTotalPoint == 5 )
                {
                    targetPoints.Add(1);
                    targetPoints.Add(2);
                }
                else if (bankerTotalPoint == 4 )
                {
                    targetPoints.Add(0);
                    targetPoints.Add(1);
                    targetPoints.Add(2);
                }
                else
                {
                    targetPoints.Add(2);
                }
                targetPoints.Add(3);
                targetPoints.Add(4);
                targetPoints.Add(5);
            }
            else if (playerTotalPoint == 5)
            {
                if (bankerTotalPoint == 7)
                {
                }
                else if (bankerTotalPoint == 6 )
                {
                    targetPoints.Add(1);	
                } 
                else if (bankerTotalPoint == 5 )
                {
                    targetPoints.Add(0);
                    targetPoints.Add(1);
                }
                else if (bankerTotalPoint==4 )
                {
                    targetPoints.Add(0);	
                    targetPoints.Add(1);	
                }
                else if (bankerTotalPoint==3 )
                {
                    targetPoints.Add(8);	
                }
                else
                {
                    targetPoints.Add(1);
                }
                targetPoints.Add(2);
                targetPoints.Add(3);
                targetPoints.Add(4);
            }
        }

        /// <summary>
        /// Fills the run of values from the gap to the player's total up to the value that brings
        /// the banker to 9. Example: player 6 and banker 3 give 3, 4, 5, 6. When the banker already
        /// leads, the run starts at 0.
        /// </summary>
        void setBankerTarget()
        {
            targetPoints.Clear();
            int minPoint = 0;
            int maxPoint = 0;
			if (playerTotalPoint >= bankerTotalPoint)
			{
				minPoint = (playerTotalPoint - bankerTotalPoint);
				maxPoint = (9 - bankerTotalPoint);
			}
			else
			{
				minPoint = 0;
				maxPoint = (9 - bankerTotalPoint);
			}
			
            for (int i = minPoint; i <= maxPoint; i++)
                targetPoints.Add(i);
        }

		/// <summary>
		/// Folds every value of 10 or more to 0 and drops duplicates. Stage 1 of a card from 4 to
		/// 10 yields 4 to 9 and 0, and a face card yields just 0.
		/// </summary>
		void countMayPoints()
		{
			int point = 0;
			mayPoints.Clear();
			for(int i=0;i<card3.mayPoints.Count;i++)
			{
				if (card3.mayPoints[i] >= 10)
					point = 0;
				else
					point = card3.mayPoints[i];
				if(!mayPoints.Contains(point))
					mayPoints.Add (point);
			}
		}

        /// <summary>
        /// Returns {isWin, isLose} over the possible values. Each sum is wrapped by subtracting 10
        /// once. isWin is true if any sum reaches at least otherTotalPoint. isLose ends false only
        /// when isWin holds and some sum is at or below otherTotalPoint. Example: my 2, other 5,
        /// values {3, 4} give sums 5 and 6, so isWin is true and 5 clears isLose.
        /// </summary>
        bool[] checkWin(int myTotalPoint, int otherTotalPoint)
        {
            bool[] flag = new bool[2] { false,true};
            int point = 0;
            //赢牌
            bool isWin = false;
            //输牌
            bool isLose = true;
            for (int i = 0; i < mayPoints.Count; i++)
            {
					point = mayPoints [i] + myTotalPoint;
					if (point >= 10)
						point -= 10;
					if (point >= otherTotalPoint) {
						isWin = true;							
					}
            }
			if(isWin){
				isLose = true;
				for (int i = 0; i < mayPoints.Count; i++)
				{
						point = mayPoints [i] + myTotalPoint;
						if (point >= 10)
							point -= 10;
						if (point <= otherTotalPoint) {
							isLose = false;							
						}
				}
			}

            flag[0] = isWin;
            flag[1] = isLose;
            return flag;
        }

		#region 是否可以补牌
		/// <summary>
		/// Decides whether the peep should go on. For a player draw, a banker total of 7, or of 3
		/// to 6 where none of the listed values is still possible, switches to the checkWin test.
		/// Otherwise any possible value in targetPoints keeps the peep going. The checkWin test,
		/// which a banker draw always uses, continues only when both outcomes are still possible.
		/// Any other flag1 gives false.
		/// </summary>
		bool isContinuePeep()
		{
			bool flag = false;
			// 闲补牌
			if (flag1 == 1)
			{
				bool even = false;
				if (bankerTotalPoint == 7)
				{
					even = true;
				}
				else if (bankerTotalPoint == 6 && !mayPoints.Contains(6) && !mayPoints.Contains(7))
				{
					even = true;
				}
				else if (bankerTotalPoint == 5 && !mayPoints.Contains(4) && !mayPoints.Contains(5) && !mayPoints.Contains(6) && !mayPoints.Contains(7))
				{
					even = true;
				}
				else if (bankerTotalPoint == 4 && !mayPoints.Contains(2) && !mayPoints.Contains(3) && !mayPoints.Contains(4) && !mayPoints.Contains(5) && !mayPoints.Contains(6) && !mayPoints.Contains(7))
				{
					even = true;
				}
				else if (bankerTotalPoint == 3 && !mayPoints.Contains(0) && !mayPoints.Contains(1) && !mayPoints.Contains(2) && !mayPoints.Contains(3) && !mayPoints.Contains(4) && !mayPoints.Contains(5) && !mayPoints.Contains(6) && !mayPoints.Contains(7) && !mayPoints.Contains(9))
				{
					even = true;
				}
				if (even)
				{
					bool[] checks = checkWin(playerTotalPoint, bankerTotalPoint);
					bool a = checks[0];
					bool b = checks[1];
					if (!a)
						//闲补牌赢不过庄家
						flag = false;
					else if (b)
						//闲补牌赢过庄家
						flag = false;
					else
						//闲补牌有牌赢庄家，有牌输庄家
						flag = true;
				}
				else
				{
					for (int i = 0; i < mayPoints.Count; i++)
					{
						if (targetPoints.Contains(mayPoints[i]))
							flag = true;
					}
				}
			}
			// 庄补牌
			else if (flag1 == 2)
			{
				bool[] checks = checkWin(bankerTotalPoint, playerTotalPoint);
				bool a = checks[0];
				bool b = checks[1];
				if (!a)
					flag = false;
				else if (b)
					flag = false;
				else
					flag = true;
			}
			return flag;
		}
		#endregion

		#region AnimSequences
		// 单表牌前摇
        void do10()
        {
			// Fades the main sprite in by 0.08 a frame; from alpha 0 this takes 13 frames. On the
			// frame it would reach 1, it clamps, resolves the card for the side in flag1, and
			// moves to the 20-frame hold.
			if (peepCard.main.alpha + 0.08f >= 1.0f)
			{
				peepCard.main.alpha = 1.0f;
				if (flag1 == 1)
				{
					peepPlayerThirdCard();
				}
				else if (flag1 == 2)
				{
					peepBankerThirdCard();
				}
				this.int1 = 11;
				this.int2 = 0;
			}
			else
			{
				peepCard.main.alpha += 0.08f;
			}
		}

		void do11()
		{
			// Holds 20 frames before the frame loop starts.
			this.int2++;
			if (this.int2 == 20)
			{
				this.int1 = 20;
				this.int2 = 0;
			}
		}

		// 单发牌主循环
		void do20()
		{
			// Steps peepCard one frame every flowSpeed ticks and plays the card sound when
			// stepping past frame 5. On reaching the frame held in scenarioIndex[0], it enables
			// publicCard if that sprite is fully opaque and moves to the 45-frame hold.
			this.int2++;
			if (((int)this.int2) % GameCenter.instance.gamePanel.flowSpeed == 0)
			{
				if (peepCard.mainFlag == 5)
				{
					GameCenter.instance.playOnceSound("card_c_1");
				}
				peepCard.mainFlag++;
				peepCard.setFrame(peepCard.mainFlag);
				if (peepCard.mainFlag == peepCard.scenarioIndex[0])
				{
					if (peepCard.publicCard.alpha == 1.0f)
						peepCard.publicCard.enabled = true;
					this.int1 = 21;
					this.int2 = 0;
				}
			}
		}

		void do21()
		{
			// After 45 frames, drops the entry just reached, and the next entry picks the route.
			// 98 is also removed and leads to fade-out in state 300. 100 leads to the rotation in
			// state 110. Any other value loops back to state 20, and an empty list goes to state
			// 300.
			this.int2++;
			if (this.int2 == 45)
			{
				peepCard.scenarioIndex.RemoveAt(0);
				if (peepCard.scenarioIndex.Count > 0)
				{
					if (peepCard.scenarioIndex[0] == 98)
					{
						peepCard.scenarioIndex.RemoveAt(0);
						this.int1 = 300;
						this.int2 = 0;
					}
					else if (peepCard.scenarioIndex[0] == 100)
					{
						this.int1 = 110;
						this.int2 = 0;
					}
					else
					{
						this.int1 = 20;
						this.int2 = 0;
					}
				}
				else
				{
					this.int1 = 300;
					this.int2 = 0;
				}
			}
		}

		// 单发牌结束 回公牌 或者 回闲补牌的牌正面
		void do30()
		{
			// Rewinds one frame per tick down to frame 1, hiding an opaque publicCard when frame 8
			// is shown. At frame 1 it hides everything and moves to the final fade in state 40.
			if (peepCard.mainFlag > 1)
			{
				peepCard.mainFlag--;
			}
			if (peepCard.publicCard.alpha == 1.0f && peepCard.mainFlag == 8)
			{
				peepCard.publicCard.alpha = 0;
				peepCard.publicCard.enabled = false;
			}
			peepCard.setFrame(peepCard.mainFlag);
			if (peepCard.mainFlag == 1)
			{
				this.int1 = 40;
				this.int2 = 0;
				peepCard.hideAll();
			}
		}

		// 单发牌结束
		void do40()
		{
			// Fades the main sprite by 0.08 a frame until the next step would reach 0.6, then
			// snaps it to 0. It then sets int1 to 0, stops this animator, and passes control on
			// with flowControl.Play(2).
			if (peepCard.main.alpha - 0.08f <= 0.6f)
			{
				peepCard.main.alpha = 0f;
				this.int1 = 0;
				this.int2 = 0;
				peepCard.stop();
				peepCard.stop();
				Stop();
				GameCenter.instance.flowControl.Play(2);
			}
			else
				peepCard.main.alpha -= 0.08f;
		}

		void do110()
		{
			// Rewinds to frame 1 like state 30, then swaps peepCard for the rotate sprite at frame
			// 1 and plays the rotate sound.
			if (peepCard.mainFlag > 1)
			{
				peepCard.mainFlag--;
			}
			peepCard.setFrame(peepCard.mainFlag);
			if (peepCard.mainFlag == 1)
			{
				rotateCardFlag = 1;
				rotateCard.spriteName = "a_002" + rotateCardFlag.ToString();
				rotateCard.enabled = true;
				GameCenter.instance.playOnceSound("card_d");
				peepCard.gameObject.SetActive(false);
				this.int1 = 111;
				this.int2 = 0;
			}
		}

		void do111()
		{
			// Advances the rotate sprite one frame per tick. At frame 9 it restores peepCard and
			// sets the result again from the same card record, with flipFlag set to 2 if it was 1
			// and to 1 otherwise for that call. It then clears flipFlag, drops the rotation entry,
			// and resumes state 20.
			rotateCardFlag++;
			rotateCard.spriteName = "a_002" + rotateCardFlag.ToString ();
			if (rotateCardFlag == 9)
			{
				rotateCard.enabled = false;
				peepCard.gameObject.SetActive(true);
				if (flag1 == 1)
				{
					peepCard.flipFlag = (peepCard.flipFlag == 1 ? 2 : 1);
					peepCard.setResult(GameCenter.instance.gamePanel.getCardRecord(5), 0);
					peepCard.flipFlag = 0;
				}
				else if (flag1 == 2)
				{
					peepCard.flipFlag = (peepCard.flipFlag == 1 ? 2 : 1);
					peepCard.setResult(GameCenter.instance.gamePanel.getCardRecord(2), 0);
					peepCard.flipFlag = 0;
				}
				peepCard.scenarioIndex.RemoveAt (0);
				this.int1 = 20;
				this.int2 = 0;
			}
		}

		/// <summary>
		/// Passes the card record at cardIndex to peepCard, first setting flipFlag from
		/// Random.Range for records 21 to 32.
		/// </summary>
		void setCardResult(int cardIndex)
		{
			if (GameCenter.instance.gamePanel.getCardRecord(cardIndex) >= 21 && GameCenter.instance.gamePanel.getCardRecord(cardIndex) <= 32)
			{
				peepCard.flipFlag = Random.Range(1, 2);
				peepCard.setResult(GameCenter.instance.gamePanel.getCardRecord(cardIndex), 0);
			}
			else
			{
				peepCard.setResult(GameCenter.instance.gamePanel.getCardRecord(cardIndex), 0);
			}
		}

		// 发第三张牌
		void do300()
		{
			// Fades like state 40, then hides peepCard, has the dealer flip the third card
			// directly, and continues to the rewind in state 30.
			if (peepCard.main.alpha - 0.08f <= 0.6f)
			{
				peepCard.main.alpha = 0f;
				peepCard.hideAll();
				GameCenter.instance.gamePanel.dealer.directFlipThirdCard();
				this.int1 = 30;
				this.int2 = 0;
			}
			else{
				peepCard.main.alpha -= 0.08f;
			}
		}
		#endregion
	}
}

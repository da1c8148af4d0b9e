/*
 * Runs timed, frame-counted sequences for a card round's presentation. Play(flag) picks one
 * handler from the dictionary filled in Start, and Update calls that handler once per frame while
 * counting ticks since Play. Each handler acts when ticks reaches fixed thresholds, drives
 * GameCenter.instance.gamePanel, its dealer and the service, and calls Stop when its sequence
 * ends. The result steps take betMoneyTemp and the two hands' points and turn them into the own
 * figures on betChipsSelf and the others' figures on betChipsOthers. Only one sequence runs at a
 * time, because a new Play replaces the current flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Solvovia
{
	public class FlowControl : MonoBehaviour
	{
		private delegate void updateDelegate();
		/// <summary>
		/// Maps a flow number, the value passed to Play, to the handler that Update runs each
		/// frame.
		/// </summary>
		private Dictionary<int, updateDelegate> updates = new Dictionary<int, updateDelegate>();

		public FlowControl()
		{
		}

		/// <summary>
		/// Current flow. -1 means idle, and Update then does nothing.
		/// </summary>
		private int _flag = -1;
		/// <summary>
		/// Frames since the last Play. It is incremented before each handler call, so the first
		/// call sees 1 and every threshold in the handlers counts frames.
		/// </summary>
		private int ticks = 0;

		/// <summary>
		/// Scratch buffer for ShowLoseResult. Slots 5 to 9 are always reset to 0 there.
		/// </summary>
		private double[] loseMoney = new double[10];

		/// <summary>
		/// Per-area bounds for ShowLoseResult, indexed like betChipsOthers 0 to 4. Amounts above
		/// min[j] are rounded up to a 400 step and capped at max[j].
		/// </summary>
		private double[] min = new double[] { 32664, 32664, 8664, 20664, 20664 };
		private double[] max = new double[] { 52000, 52000, 28000, 40000, 40000 };


		private void Start()
		{
			// If Play is given a flag with no entry here, Update returns early and never counts
			// ticks.
			updates.Add(10, doPlayerPeepCard);
			updates.Add(11, doBankerPeepCard);
			updates.Add(2, doOpenCard);
			updates.Add(3, doAddCard);
			updates.Add(4, doStep4);
			updates.Add(5, doStep5);
			updates.Add(50, doStep50);
		}

		private void Update()
		{
			if (_flag == -1) {
				return;
			}

			if (!updates.ContainsKey(_flag)) {
				return;
			}

			ticks++;
			updates[_flag]();
		}

		public void reset()
		{
			// Unlike Stop, this also clears ticks.
			_flag = -1;
			ticks = 0;
		}

		public void Play(int flag)
		{
			// Zeroing ticks makes the new handler start its timeline from tick 1.
			_flag = flag;
			ticks = 0;
		}

		public void Stop()
		{
			// Leaves ticks unchanged; the next Play zeroes them.
			_flag = -1;
		}

		// 闲家的牌背是否翻转 10
		// 庄家的牌背是否翻转 11
		  
		private void doPlayerPeepCard()
		{
			// Stage 4 waits 60 frames before the first peek, and stage 5 waits 30 before the
			// third-card peek. With any other stepFlag the handler does nothing and the flow stays
			// active.
			if (GameCenter.instance.gamePanel.stepFlag == 4) {
				if (ticks >= 60) {
					GameCenter.instance.gamePanel.dealer.hidePlayerCard();
					GameCenter.instance.gamePanel.PlayPeepCard(1);
					this.Stop();
				}				
			} else if (GameCenter.instance.gamePanel.stepFlag == 5) {
				if (ticks >= 30) {
					GameCenter.instance.gamePanel.dealer.hidePlayerThirdCard();
					GameCenter.instance.gamePanel.PlayPeepThirdCard(1);
					this.Stop();
				}
			}
		}

		private void doBankerPeepCard()
		{
			// Banker counterpart of the player peek, using stage 6 for the third card; the peek
			// animations get 2 here and 1 for the player.
			if (GameCenter.instance.gamePanel.stepFlag == 4) {
				if (ticks >= 60) {
					GameCenter.instance.gamePanel.dealer.hideBankerCard();
					GameCenter.instance.gamePanel.PlayPeepCard(2);
					this.Stop();
				}
			} else if (GameCenter.instance.gamePanel.stepFlag == 6) {
				if (ticks >= 30) {
					GameCenter.instance.gamePanel.dealer.hideBankerThirdCard();
					GameCenter.instance.gamePanel.PlayPeepThirdCard(2);
					this.Stop();
				}
			}
		}

		private void doOpenCard()
		{
			// Keeps the words on screen for 20 frames before hiding them.
			if (ticks < 20) {
				return;
			}

			GameCenter.instance.gamePanel.hideWords();
			Stop();
		}

		private void doAddCard()
		{
			// The == 45 test fires once and shows the wordFlow sprite, whose name depends on
			// whether stepFlag is 5. From frame 90 the sprite is hidden, the third card goes to
			// the player in stage 5 or the banker in stage 6, and the flow stops.
			if (ticks == 45) {
				GameCenter.instance.gamePanel.wordFlow.spriteName = GameCenter.instance.gamePanel.stepFlag == 5 ? "w09" : "w08";
				GameCenter.instance.gamePanel.wordFlow.gameObject.SetActive(true);
			} else if (ticks >= 90) {
				GameCenter.instance.gamePanel.wordFlow.gameObject.SetActive(false);

				if (GameCenter.instance.gamePanel.stepFlag == 5) {
					GameCenter.instance.gamePanel.dealer.addThirdCardPlayer();
				} else if (GameCenter.instance.gamePanel.stepFlag == 6) {
					GameCenter.instance.gamePanel.dealer.addThirdCardBanker();
				}

				Stop();
			}
		}

		private void doStep4()
		{
			// Random.Range(0, 2) yields 0 or 1, so the dealer winks on about half the rounds at
			// the frame given by winkCount.
			if (ticks == GameCenter.instance.gamePanel.dealer.winkCount) {
				if (UnityEngine.Random.Range(0, 2) == 0) {
					GameCenter.instance.gamePanel.dealer.wink(0);
				}
			}

			if (!doStep4_BankerAddCard()) {
				doStep4_Normal();
			}
		}

		private bool doStep4_BankerAddCard()
		{
			// A third-card score of -1 means no third card. This branch runs only when the player
			// has drawn one and the banker has not, and it returns true on every such frame so the
			// normal timeline never runs alongside it.
			if (GameCenter.instance.gamePanel.dealer.player.Cards[2].score == -1 || GameCenter.instance.gamePanel.dealer.banker.Cards[2].score != -1) {
				return false;
			}

			// Frames: 1 shows the banker draw info, 75 the results, 80 the payouts and sound, 400
			// swaps the upshot for the summary panel, 430 runs scores and the others' figures, 535
			// cleans up and stops.
			if (ticks == 1) {
				GameCenter.instance.gamePanel.dealer.addCardInfo.ShowBanker(
				    GameCenter.instance.gamePanel.dealer.banker.point,
				    GameCenter.instance.gamePanel.dealer.player.Cards[2].score);
			} else if (ticks == 75) {
				GameCenter.instance.playOnceSound("results");
				GameCenter.instance.gamePanel.dealer.addCardInfo.Hide();
				GameCenter.instance.gamePanel.upshot.Show();
				ShowSelfResult();
			} else if (ticks == 80) {
				PlayResultSoundAndSetCoinsMoving();
			} else if (ticks == 400) {
				GameCenter.instance.gamePanel.upshot.Hide();
				GameCenter.instance.gamePanel.sumPanel.Show();
			} else if (ticks == 430) {
				GameCenter.instance.gamePanel.startRunScore();
				ShowLoseResult();
			} else if (ticks == 535) {
                // With isCutIn set, the summary panel and cards are left alone before stopping.
                if (!GameCenter.instance.gamePanel.isCutIn)
                {
                    GameCenter.instance.gamePanel.sumPanel.init();
                    GameCenter.instance.gamePanel.dealer.collectCard();
				}
				Stop();
			}

			return true;
		}

		private void doStep4_Normal()
		{
			// Frames 1, 6, 325, 355 and 460 mirror the banker-draw timeline. At frame 1 the upshot
			// is shown only when not cutting in; frame 6 shows it regardless and starts the
			// payouts.
			if (ticks == 1) {
				GameCenter.instance.playOnceSound("results");
				if (!GameCenter.instance.gamePanel.isCutIn) {
					GameCenter.instance.gamePanel.dealer.addCardInfo.Hide();
					GameCenter.instance.gamePanel.upshot.Show();
					ShowSelfResult();
				}
			} else if (ticks == 6) {
				GameCenter.instance.gamePanel.upshot.Show();
				ShowSelfResult();
				PlayResultSoundAndSetCoinsMoving();
			} else if (ticks == 325) {
				GameCenter.instance.gamePanel.upshot.Hide();
				GameCenter.instance.gamePanel.sumPanel.Show();
            } else if (ticks == 355) {
				GameCenter.instance.gamePanel.startRunScore();
				ShowLoseResult();
			} else if (ticks == 460) {
                if (!GameCenter.instance.gamePanel.isCutIn)
                {
					GameCenter.instance.gamePanel.sumPanel.init();
                    GameCenter.instance.gamePanel.dealer.collectCard();
				}
				Stop();
			}
		}

		private void doStep5()
		{
			// After 120 frames the shuffling word is hidden and a two-byte message starting with
			// 150 is sent.
			if (ticks >= 120) {
				GameCenter.instance.gamePanel.wordShuffling.SetActive(false);
                // Casting stepFlag to byte keeps only its low 8 bits.
                byte[] datas = { 150, (byte)GameCenter.instance.gamePanel.stepFlag };
                GameCenter.instance.service.send(datas);
				Stop();
			}
		}

		private void doStep50()
		{
			// The test is true whenever the player has no third card. Then the point info shows at
			// frame 1 and the hand-over to voices happens at frame 60; otherwise the hand-over
			// happens at frame 1.
			if (GameCenter.instance.gamePanel.dealer.player.Cards[2].score == -1 ||
			    (GameCenter.instance.gamePanel.dealer.player.Cards[2].score == -1 && GameCenter.instance.gamePanel.dealer.banker.Cards[2].score == -1)) {
				if (ticks == 1) {
					GameCenter.instance.gamePanel.dealer.addCardInfo.ShowPlayer(
					    GameCenter.instance.gamePanel.dealer.player.point,
					    GameCenter.instance.gamePanel.dealer.banker.point);
				} else if (ticks == 60) {
					Stop();
					GameCenter.instance.voices.flowTo(1);
				}
			} else {
				if (ticks == 1) {
					Stop();
					GameCenter.instance.voices.flowTo(1);
				}
			}
		}



		// 自己的赢注
		private void ShowSelfResult()
		{
			if (GameCenter.instance.gamePanel.isCutIn) {
				return;
			}
			GameCenter.instance.gamePanel.showTotalWin();
		}

		private void ShowLoseResult()
		{
			// The sound plays even when isCutIn skips the figures.
			GameCenter.instance.playOnceSound("results1");

			if (GameCenter.instance.gamePanel.isCutIn) {
				return;
			}

			int bankerPoint = GameCenter.instance.gamePanel.dealer.banker.point;
			int playerPoint = GameCenter.instance.gamePanel.dealer.player.point;

			// Slots 0 to 4 copy betMoneyTemp.
			for(int i = 0; i < 10; i ++) {
				loseMoney[i] = i < 5 ? GameCenter.instance.gamePanel.betMoneyTemp[i] : 0;
			}
			// Winning areas are scaled by their factor times 500/25, and losing areas drop to 0.
			// For example, a banker win with 100 in slot 0 gives 1900 on tmpTableFlag 1. On
			// tmpTableFlag 0 it gives 1000 with the banker on 6 points and 2000 otherwise. Any
			// other tmpTableFlag leaves the slot unscaled.
			if (bankerPoint == playerPoint) {
				loseMoney[0] = 0.0;
				loseMoney[1] = 0.0;
				loseMoney[2] = (double)(loseMoney[2] * (8 + GameCenter.instance.gamePanel.tmpPlus[0]) * 500.0 / 25.0);
			} else if (bankerPoint > playerPoint) {
				if (GameCenter.instance.gamePanel.tmpTableFlag == 1) {
					loseMoney[0] = (double)(loseMoney[0] * 500.0 * 0.95 / 25.0);
				} else if (GameCenter.instance.gamePanel.tmpTableFlag == 0) {
					if (bankerPoint == 6) {	// 庄6点
						loseMoney[0] = (double)(loseMoney[0] * 500.0 * 0.5 / 25.0);
					} else {
						loseMoney[0] = (double)(loseMoney[0] * 500.0 / 25.0);
					}
				}
				loseMoney[1] = 0.0;
				loseMoney[2] = 0.0;
			} else if (playerPoint > bankerPoint) {
				loseMoney[0] = 0.0;
				loseMoney[1] = (double)(loseMoney[1] * 500.0 / 25.0);
				loseMoney[2] = 0.0;
			}

			// Pair areas pay (11 + tmpPlus) times the same scale, whoever won.
			if (GameCenter.instance.gamePanel.dealer.banker.isPair()) {
				loseMoney[3] = (double)(loseMoney[3] * (11 + GameCenter.instance.gamePanel.tmpPlus[1]) * 500.0 / 25.0);
			} else {
				loseMoney[3] = 0.0;
			}

			if (GameCenter.instance.gamePanel.dealer.player.isPair()) {
				loseMoney[4] = (double)(loseMoney[4] * (11 + GameCenter.instance.gamePanel.tmpPlus[2]) * 500.0 / 25.0);
			} else {
				loseMoney[4] = 0.0;
			}

			// Values above min are rounded up to the next multiple of 400, and an exact multiple
			// also moves up, so 40000 becomes 40400. In slot 0, 60000 would become 60400 and is
			// then capped at 52000. Results are stored times 25, so 40400 gives 1010000, while 40
			// stays below min and gives 1000.
			for(int j = 0; j < 5; j ++) {
				if (loseMoney[j] > min[j]) {
					// The int cast truncates before the extra 400 step is added.
					double v = (double)((double)((int)(loseMoney[j] / 400.0) * 400.0 + 400.0));
					loseMoney[j] = v > max[j] ? max[j] : v;
				}

				GameCenter.instance.gamePanel.betArea.betChipsOthers[j].result = (int)(loseMoney[j] * 25.0);
			}
		}

		private void PlayResultSoundAndSetCoinsMoving()
		{
			int playerPoint = GameCenter.instance.gamePanel.dealer.player.point;
			int bankerPoint = GameCenter.instance.gamePanel.dealer.banker.point;

			GameCenter.instance.playDealerSound(playerPoint == bankerPoint ? "tie" : playerPoint > bankerPoint ? "playerWin" : "bankerWin");

			// flag1 pays area 0 (banker higher), flag2 pays area 1 (player higher), and flag3
			// (equal points) pays areas 0 to 2.
			bool flag1 = playerPoint < bankerPoint;
			bool flag2 = playerPoint > bankerPoint;
			bool flag3 = playerPoint == bankerPoint;

			bool checkFlag = GameCenter.instance.gamePanel.dealer.banker.isPair();
			bool checkFlag2 = GameCenter.instance.gamePanel.dealer.player.isPair();

			// Every area's results and own labels are cleared first, so losing areas end at 0.
			for (int i = 0; i < 5; i ++) {
				GameCenter.instance.gamePanel.betArea.betChipsOthers[i].result = 0;
				GameCenter.instance.gamePanel.betArea.betChipsSelf[i].result = 0;

				// 清空label的数字
				GameCenter.instance.gamePanel.betArea.betChipsSelf[i].setLabel(0);
			}

			// Each paying area gets betMoneyTemp[i] * 500. Its label shows betMoneyTemp[i + 5]
			// only when that value is positive.
			if (flag3) {
				for (int i = 0; i < 3; i ++) {
					GameCenter.instance.gamePanel.betArea.betChipsSelf[i].result = 
						GameCenter.instance.gamePanel.betMoneyTemp[i] * 500;

					if (GameCenter.instance.gamePanel.betMoneyTemp[i + 5] > 0) {
						GameCenter.instance.gamePanel.betArea.betChipsSelf[i].setLabel(GameCenter.instance.gamePanel.betMoneyTemp[i + 5]);
					}
				}
			} else {
				if (flag1) {
					GameCenter.instance.gamePanel.betArea.betChipsSelf[0].result = 
						GameCenter.instance.gamePanel.betMoneyTemp[0] * 500;

					if (GameCenter.instance.gamePanel.betMoneyTemp[5] > 0) {
						GameCenter.instance.gamePanel.betArea.betChipsSelf[0].setLabel(GameCenter.instance.gamePanel.betMoneyTemp[5]);
					}
				}

				if (flag2) {
					GameCenter.instance.gamePanel.betArea.betChipsSelf[1].result = 
						GameCenter.instance.gamePanel.betMoneyTemp[1] * 500;

					if (GameCenter.instance.gamePanel.betMoneyTemp[6] > 0) {
						GameCenter.instance.gamePanel.betArea.betChipsSelf[1].setLabel(GameCenter.instance.gamePanel.betMoneyTemp[6]);
					}
				}
			}

			// Pair areas 3 and 4 are paid independently of who won.
			if (checkFlag) {
				GameCenter.instance.gamePanel.betArea.betChipsSelf[3].result = 
					GameCenter.instance.gamePanel.betMoneyTemp[3] * 500;

				if (GameCenter.instance.gamePanel.betMoneyTemp[8] > 0) {
					GameCenter.instance.gamePanel.betArea.betChipsSelf[3].setLabel(GameCenter.instance.gamePanel.betMoneyTemp[8]);
				}
			}

			if (checkFlag2) {
				GameCenter.instance.gamePanel.betArea.betChipsSelf[4].result = 
					GameCenter.instance.gamePanel.betMoneyTemp[4] * 500;

				if (GameCenter.instance.gamePanel.betMoneyTemp[9] > 0) {
					GameCenter.instance.gamePanel.betArea.betChipsSelf[4].setLabel(GameCenter.instance.gamePanel.betMoneyTemp[9]);
				}
			}
		}
	}
}

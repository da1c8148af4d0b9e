/*
 * Runs the dealer's spoken cues as a small per-frame state machine. Play picks a flag, and each
 * Update advances ticks and calls the handler Start registered for that flag. Handlers play sounds
 * at chosen ticks, then Stop and pass control on, either to flowControl with the next step's flag
 * or to flowTo for the draw rules. A flag of -1, or one with no handler, leaves Update idle
 * without counting ticks. Point cues are built from the side and its point, e.g. "player" plus 7
 * gives "player7".
 */
using UnityEngine;
using System.Collections.Generic;

namespace Solvovia 
{
	public class Voices : MonoBehaviour 
	{
		private int ticks;
		/// <summary>
		/// Maps a Flag value to the handler Update calls each frame while that flag is current. It
		/// is filled once in Start, where adding the same key twice would throw.
		/// </summary>
		private Dictionary<int, updateDelegate> updates = new Dictionary<int, updateDelegate>();
		private int _flag = -1;

		public Voices ()
		{
			
		}

		void Start ()
		{
			updates.Add ((int)Flag.PlayerPeepCard, doPlayerPeepCard);
			updates.Add ((int)Flag.BankerPeepCard, doBankerPeepCard);
			updates.Add ((int)Flag.PlayerFlipCardFinished, doPlayerFlipCardFinished);
			updates.Add ((int)Flag.BankerFlipCardFinished, doBankerFlipCardFinished);
			updates.Add ((int)Flag.NeedAddCard, doNeedAddCard);
			updates.Add ((int)Flag.PeepAddCard, doPeepAddCard);
		}

		void Update () 
		{
			if (_flag == -1)
				return;
			if (!updates.ContainsKey (_flag))
				return;

			// Counted before the call, so a handler sees ticks equal to 1 on its first frame after
			// Play.
			ticks++;
			updates[_flag]();
		}
		
		delegate void updateDelegate ();

		public void reset ()
		{
			_flag = -1;
			ticks = 0;
		}

		public void Play (int flag)
		{
			_flag = flag;
			ticks = 0;
		}

		public void Stop ()
		{
			_flag = -1;
		}

		void doPlayerPeepCard ()
		{
			if (ticks == 1)
			{
				if (GameCenter.instance.gamePanel.stepFlag == (int)StepFlag.firstFlip)
					GameCenter.instance.playDealerSound("playerPeep");
			}

			// Reached on the first frame, so this handler lasts one frame. The peep sound plays
			// only in the firstFlip step.
			Stop ();
			GameCenter.instance.flowControl.Play ((int)Flag.PlayerOpenCard);
		}

		void doBankerPeepCard ()
		{
			if (ticks == 1)
			{
				if (GameCenter.instance.gamePanel.stepFlag == (int)StepFlag.firstFlip)
					GameCenter.instance.playDealerSound("bankerPeep");
			}
				
			Stop ();
			GameCenter.instance.flowControl.Play ((int)Flag.BankerOpenCard);
		}

		void doPlayerFlipCardFinished ()
		{
			if (ticks == 1)
			{
				string s = "player" + GameCenter.instance.gamePanel.dealer.player.point.ToString();
				GameCenter.instance.playDealerSound(s);
			}
			else if (ticks >= 50)
			{
				if (GameCenter.instance.gamePanel.dealer.player.isPair () && GameCenter.instance.gamePanel.dealer.player.point >= 8)
				{
					if (ticks == 50)
					{
						GameCenter.instance.playDealerSound("playerpair");
					}
					else if (ticks == 80)
					{
						GameCenter.instance.playDealerSound("king");
					}
					else if (ticks == 125)
					{
						// Every path ends with the banker peep cue and BankerOpenCard, so the
						// banker's cards open after the player's.
						GameCenter.instance.playDealerSound("bankerPeep");
						Stop ();
						GameCenter.instance.flowControl.Play ((int)Flag.BankerOpenCard);
					}
				}
				else if (GameCenter.instance.gamePanel.dealer.player.isPair ())
				{
					if (ticks == 50)
					{
						GameCenter.instance.playDealerSound("playerpair");
					}
					else if (ticks == 95)
					{
						GameCenter.instance.playDealerSound("bankerPeep");
						Stop ();
						GameCenter.instance.flowControl.Play ((int)Flag.BankerOpenCard);
					}
				}
				else if (GameCenter.instance.gamePanel.dealer.player.point >= 8)
				{
					if (ticks == 50)
					{
						GameCenter.instance.playDealerSound("king");
					}
					else if (ticks == 95)
					{
						GameCenter.instance.playDealerSound("bankerPeep");
						Stop ();
						GameCenter.instance.flowControl.Play ((int)Flag.BankerOpenCard);
					}
				}
				else
				{
					if (ticks == 50)
					{
						GameCenter.instance.playDealerSound("bankerPeep");
						Stop ();
						GameCenter.instance.flowControl.Play ((int)Flag.BankerOpenCard);
					}
				}
			}
		}

		void doBankerFlipCardFinished ()
		{
			if (ticks == 1)
			{
				string s = "banker" + GameCenter.instance.gamePanel.dealer.banker.point.ToString();
				GameCenter.instance.playDealerSound(s);
			}
			else if (ticks >= 50)
			{
				if (GameCenter.instance.gamePanel.dealer.banker.isPair () && GameCenter.instance.gamePanel.dealer.banker.point >= 8)
				{
					if (ticks == 50)
					{
						GameCenter.instance.playDealerSound("bankerpair");
					}
					else if (ticks == 80)
					{
						GameCenter.instance.playDealerSound("king");
					}
					else if (ticks == 125)
					{
						// The banker side plays no peep cue and moves on to OpenThirdCard instead.
						Stop ();
						GameCenter.instance.flowControl.Play ((int)Flag.OpenThirdCard);
					}
				}
				else if (GameCenter.instance.gamePanel.dealer.banker.isPair ())
				{
					if (ticks == 50)
					{
						GameCenter.instance.playDealerSound("bankerpair");
					}
					else if (ticks == 95)
					{
						Stop ();
						GameCenter.instance.flowControl.Play ((int)Flag.OpenThirdCard);
					}
				}
				else if (GameCenter.instance.gamePanel.dealer.banker.point >= 8)
				{
					if (ticks == 50)
					{
						GameCenter.instance.playDealerSound("king");
					}
					else if (ticks == 95)
					{
						Stop ();
						GameCenter.instance.flowControl.Play ((int)Flag.OpenThirdCard);
					}
				}
				else
				{
					if (ticks == 50)
					{
						Stop ();
						GameCenter.instance.flowControl.Play ((int)Flag.OpenThirdCard);
					}
				}
			}
		}

		void doNeedAddCard ()
		{
			// Waits twenty frames, then always hands over to dealerAddCard. A step flag other than
			// addPlayer or addBanker skips the sound but still hands over.
			if (ticks == 20)
			{
				if (GameCenter.instance.gamePanel.stepFlag == (int)StepFlag.addPlayer)
					GameCenter.instance.playDealerSound("playerMore");
				else if (GameCenter.instance.gamePanel.stepFlag == (int)StepFlag.addBanker)
					GameCenter.instance.playDealerSound("bankerMore");
				
				Stop ();
				GameCenter.instance.flowControl.Play ((int)Flag.dealerAddCard);
			}
		}

		void doPeepAddCard ()
		{
			if (ticks == 1)
			{
				if (GameCenter.instance.gamePanel.stepFlag == (int)StepFlag.addPlayer)
				{
					string s = "player" + GameCenter.instance.gamePanel.dealer.player.point.ToString();
					GameCenter.instance.playDealerSound(s);
				}
				else if (GameCenter.instance.gamePanel.stepFlag == (int)StepFlag.addBanker)
				{
					string s = "banker" + GameCenter.instance.gamePanel.dealer.banker.point.ToString();
					GameCenter.instance.playDealerSound(s);
				}
			}
			else if (ticks == 50)
			{
				// Stop must come before flowTo, because flowTo may call Play for NeedAddCard, and
				// a later Stop would clear that new flag.
				Stop ();
				if (GameCenter.instance.gamePanel.stepFlag == (int)StepFlag.addPlayer)
					flowTo ((int)Flow.addPlayerFinished);
				else if (GameCenter.instance.gamePanel.stepFlag == (int)StepFlag.addBanker)
					flowTo ((int)Flow.addBankerFinished);
			}
		}

		/// <summary>
		/// Chooses the next draw step. getCardRecord(5) above zero starts the player's draw;
		/// otherwise getCardRecord(2) above zero starts the banker's; otherwise the step becomes
		/// wait and flowControl removes the banker panel. Every branch also deactivates
		/// wordWaitOthers.
		/// </summary>
		public void flowTo (int a_type)
		{
			switch(a_type)
			{
			case (int)Flow.removePlayerPanel:
				if (GameCenter.instance.gamePanel.getCardRecord (5) > 0)
				{
					GameCenter.instance.gamePanel.stepFlag = (int)StepFlag.addPlayer;
					GameCenter.instance.gamePanel.wordWaitOthers.SetActive(false);

					GameCenter.instance.gamePanel.dealer.addCardInfo.ShowPlayer(GameCenter.instance.gamePanel.dealer.player.point, GameCenter.instance.gamePanel.dealer.banker.point);

					Play((int)Flag.NeedAddCard);
				}
				else if (GameCenter.instance.gamePanel.getCardRecord (2) > 0)
				{

					GameCenter.instance.gamePanel.stepFlag = (int)StepFlag.addBanker;
					GameCenter.instance.gamePanel.wordWaitOthers.SetActive(false);

					// Passes the banker's point and the score of the player's card at index 2, the
					// third card.
					GameCenter.instance.gamePanel.dealer.addCardInfo.ShowBanker(GameCenter.instance.gamePanel.dealer.banker.point
					                                               ,GameCenter.instance.gamePanel.dealer.player.Cards[2].score);

					Play((int)Flag.NeedAddCard);
				}
				else
				{
					GameCenter.instance.gamePanel.stepFlag = (int)StepFlag.wait;
					GameCenter.instance.gamePanel.wordWaitOthers.SetActive(false);

					GameCenter.instance.flowControl.Play((int)Flag.removeBankerPanel);
				}
				break;
			// After the player's draw only the banker's draw can follow, so record 5 is not
			// checked again.
			case (int)Flow.addPlayerFinished:
				if (GameCenter.instance.gamePanel.getCardRecord (2) > 0)
				{
					GameCenter.instance.gamePanel.stepFlag = (int)StepFlag.addBanker;
					GameCenter.instance.gamePanel.wordWaitOthers.SetActive(false);

					GameCenter.instance.gamePanel.dealer.addCardInfo.ShowBanker(GameCenter.instance.gamePanel.dealer.banker.point
					                                               ,GameCenter.instance.gamePanel.dealer.player.Cards[2].score);
					Play((int)Flag.NeedAddCard);
				}
				else
				{
					GameCenter.instance.gamePanel.stepFlag = (int)StepFlag.wait;
					GameCenter.instance.gamePanel.wordWaitOthers.SetActive(false);
					GameCenter.instance.flowControl.Play((int)Flag.removeBankerPanel);
				}
				break;
				
			// Nothing is checked after the banker's draw, so it always goes to the wait step.
			case (int)Flow.addBankerFinished:
				GameCenter.instance.gamePanel.stepFlag = (int)StepFlag.wait;
				GameCenter.instance.gamePanel.wordWaitOthers.SetActive(false);
				GameCenter.instance.flowControl.Play((int)Flag.removeBankerPanel);
				break;
			}
		}
	}
}

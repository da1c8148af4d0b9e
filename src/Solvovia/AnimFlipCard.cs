/*
 * Reveals one side's first two cards, counted in frames. Both fade in at tick 1, and the pos1 card
 * slides outward at tick 6. Card1 and then card2, ten ticks apart, are each squeezed to zero
 * width, flipped and widened back, each with a card sound. At tick 36 the card slides back, at 45
 * both sides' stepToThirdCard flags are cleared, and at 46 Voices gets the matching flip-finished
 * flag before the sequence stops. isPlayer picks the player's or banker's positions and flag.
 */
using UnityEngine;

namespace Solvovia 
{
	public class AnimFlipCard : UISpriteAnimatorExtend 
	{
		public TweenAlpha alpha1;
		public TweenAlpha alpha2;
		public TweenPosition pos1;
		public TweenWidth w1;
		public TweenWidth w2;
		public Card card1;
		public Card card2;
		public bool isPlayer;

		private int ticks;
		private bool playing;
		
		void Update () 
		{
			if (false == playing)
				return;

			ticks++;

			if (ticks == 1)
			{
				updateAlpha ();
			}
			else if (ticks == 6)
			{
				updatePos(true);
			}
			else if (ticks == 11)
			{
				// Card1 turns during ticks 11 to 16: its width reaches zero, Flip swaps the face
				// at tick 15, and it then widens from 0 back to 56.
				updateWidth(w1, true);
					GameCenter.instance.playOnceSound("card_b");
			}
			else if (ticks == 15)
			{
				card1.Flip ();
			}
			else if (ticks == 16)
			{
				updateWidth(w1, false);
			}
			else if (ticks == 21)
			{
				updateWidth(w2, true);
					GameCenter.instance.playOnceSound("card_b");
			}
			else if (ticks == 25)
			{
				card2.Flip ();
			}
			else if (ticks == 26)
			{
				updateWidth(w2, false);
			}
			else if (ticks == 36)
			{
				updatePos(false);
			}
			else if (ticks == 45)
			{
				GameCenter.instance.gamePanel.dealer.player.stepToThirdCard = false;
				GameCenter.instance.gamePanel.dealer.banker.stepToThirdCard = false;
			}
			else if (ticks == 46)
			{
				GameCenter.instance.voices.Play (isPlayer ? (int)Flag.PlayerFlipCardFinished : (int)Flag.BankerFlipCardFinished);
				Stop ();
			}
		}

		public override void init ()
		{
			playing = false;
			ticks = 0;
		}

		public override void Play ()
		{
			playing = true;
			ticks = 0;
		}

		public void Stop ()
		{
			playing = false;
			// Resets pos1 to its resting tween ends, which finish at x -184 for the player and -10
			// for the banker.
			pos1.from = isPlayer ? new Vector3(104, -10) : new Vector3(104, -10);
			pos1.to = isPlayer ? new Vector3(-184, -10) : new Vector3(-10, -10);
		}

		void updateAlpha ()
		{
			alpha1.from = 0f;
			alpha1.to = 1f;
			alpha1.duration = 10 / 60f;
			alpha1.ResetToBeginning();
			alpha1.PlayForward();
			
			alpha2.from = 0f;
			alpha2.to = 1f;
			alpha2.duration = 10 / 60f;
			alpha2.ResetToBeginning();
			alpha2.PlayForward();
		}

		void updatePos (bool toOutside)
		{
			Vector3 from = isPlayer ? new Vector3(-184, -10) : new Vector3(-10, -10);
			Vector3 to = isPlayer ? new Vector3(-217, -10) : new Vector3(48, -10);
			pos1.from = toOutside ? from : to;
			pos1.to = toOutside ? to : from;
			pos1.duration = 20 / 60f;
			pos1.ResetToBeginning();
			pos1.PlayForward();
		}

		void updateWidth (TweenWidth tw, bool toZero)
		{
			tw.from = toZero ? 56 : 0;
			tw.to = toZero ? 0 : 56;
			tw.duration = 10 / 60f;
			tw.ResetToBeginning();
			tw.PlayForward();
		}
	}
}

/*
 * Opens one side's cards, counted in frames, with Play's index choosing which. The chosen cards
 * fade in at tick 1 and are flipped at tick 6. It then clears both stepToThirdCard flags, stops,
 * and asks the dealer to check the first-card flip for the player or banker side.
 */
using UnityEngine;

namespace Solvovia 
{
	public class AnimOpenCard : UISpriteAnimatorExtend 
	{
		public TweenAlpha alpha1;
		public TweenAlpha alpha2;
		public Card card1;
		public Card card2;
		public bool isPlayer;

		private int ticks;
		private bool playing;
		/// <summary>
		/// 0 means card1, 1 means card2 and 2 means both. Any other value skips the fade and flip
		/// but still runs the tick 6 flag clearing and check.
		/// </summary>
		private int index;
		
		void Update () 
		{
			if (false == playing)
				return;

			ticks++;

			if (ticks == 1)
			{
				if (index == 0)
				{
					updateAlpha1 ();
				}
				else if (index == 1)
				{
					updateAlpha2 ();
				}
				else if (index == 2)
				{
					updateAlpha1 ();
					updateAlpha2 ();
				}
			}
			else if (ticks == 6)
			{
				if (index == 0)
				{
					card1.Flip ();
				}
				else if (index == 1)
				{
					card2.Flip ();
				}
				else if (index == 2)
				{
					card1.Flip ();
					card2.Flip ();
				}
				GameCenter.instance.gamePanel.dealer.player.stepToThirdCard = false;
				GameCenter.instance.gamePanel.dealer.banker.stepToThirdCard = false;
				Stop ();

				if (isPlayer)
					GameCenter.instance.gamePanel.dealer.checkFlipFirstCard(true);
				else
					GameCenter.instance.gamePanel.dealer.checkFlipFirstCard(false);
			}
		}

		public override void init ()
		{
			playing = false;
			ticks = 0;
		}

		public void Play (int index)
		{
			this.index = index;
			playing = true;
			ticks = 0;
		}

		public void Stop ()
		{
			playing = false;
		}

		void updateAlpha1 ()
		{
			alpha1.from = 0f;
			alpha1.to = 1f;
			// 0.1666666666 seconds is the same ten-sixtieths written as 10 / 60f in the other
			// animations.
			alpha1.duration = 0.1666666666f;
			alpha1.ResetToBeginning();
			alpha1.PlayForward();
		}

		void updateAlpha2 ()
		{
			alpha2.from = 0f;
			alpha2.to = 1f;
			alpha2.duration = 0.1666666666f;
			alpha2.ResetToBeginning();
			alpha2.PlayForward();
		}
	}
}

/*
 * Fades in one side's third card and flips it five ticks later. It then sets that side's
 * stepToThirdCard to true and hands Voices the PeepAddCard flag, which announces the new point.
 * Play starts it, and it stops itself at tick 6.
 */
using UnityEngine;

namespace Solvovia 
{
	public class AnimFlipThirdCard : UISpriteAnimatorExtend 
	{
		public TweenAlpha alpha;
		public Card card;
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
				card.Flip ();
				// Only the side chosen by isPlayer is set here; AnimFlipCard and AnimOpenCard
				// clear both sides.
				if (isPlayer)
					GameCenter.instance.gamePanel.dealer.player.stepToThirdCard = true;
				else
					GameCenter.instance.gamePanel.dealer.banker.stepToThirdCard = true;
				GameCenter.instance.voices.Play ((int)Flag.PeepAddCard);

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
		}

		void updateAlpha ()
		{
			alpha.from = 0f;
			alpha.to = 1f;
			alpha.duration = 10 / 60f;
			alpha.ResetToBeginning();
			alpha.PlayForward();
		}

		void updateWidth (TweenWidth tw, bool toZero)
		{
			tw.from = toZero ? 69 : 0;
			tw.to = toZero ? 0 : 69;
			tw.duration = 10 / 60f;
			tw.ResetToBeginning();
			tw.PlayForward();
		}
	}
}

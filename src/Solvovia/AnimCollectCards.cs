/*
 * Plays a frame-counted sequence that clears the six dealt cards off the table. Each Update while
 * playing adds one to ticks and fires whatever step is keyed to that tick. The cards are squeezed
 * to zero width, flipped at tick 6 and widened again, then slid one by one toward x -350. After
 * that they are faded out, moved to (-400, 14) and shrunk to 46 by 38. At tick 53 the game panel
 * is told the collection is over, and Stop returns each sprite to 114 by 124 in its home slot.
 */
using UnityEngine;

namespace Solvovia
{
	public class AnimCollectCards : UISpriteAnimatorExtend
	{
		public TweenAlpha[] alpha;
		public TweenPosition[] pos;
		public TweenWidth[] w;
		public TweenHeight[] h;
		public Card[] card;
		public UISprite[] s;

		private int ticks;
		private bool playing;
		/// <summary>
		/// Home x of each card slot, used by Stop; index i lines up with card, pos, s and pos1Tick.
		/// </summary>
		float[] originalX = new float[]{-184, -162, -140, -10, 12, 34};
		/// <summary>
		/// Tick at which each card starts its slide in updatePos1; later slots start first, e.g.
		/// index 5 at tick 15 and index 0 at tick 24.
		/// </summary>
		int[] pos1Tick = new int[]{24, 23, 22, 17, 16, 15};

		void Update () 
		{
			if (false == playing)
				return;

			ticks++;

			// Runs on every tick, not only the keyed ones, so each card's slide can begin on its
			// own tick from pos1Tick.
			updatePos1();

			if (ticks == 1)
			{
				animations[0].gameObject.SetActive(true);
				animations[0].ResetToBeginning();

				updateWidth(true);
			}
			else if (ticks == 6)
			{
				flip ();
				updateWidth(false);
			}
			else if (ticks == 15)
			{
				GameCenter.instance.playOnceSound("card_f");
			}
			else if (ticks == 28)
			{
				updateAlpha();
				updatePos2();
			}
			else if (ticks == 33)
			{
				GameCenter.instance.gamePanel.refreshRemainCardNumber ();
			}
			else if (ticks == 53)
			{
				GameCenter.instance.gamePanel.DealerEvent_CollectCardsOver ();
				Stop ();
			}
		}		

		public override void init ()
		{
			animations[0].gameObject.SetActive(false);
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
			for (int i = 0; i < pos.Length; i++)
			{
				// Expects s to hold at least pos.Length sprites, and pos to hold at most six, the
				// length of originalX.
				s[i].width = 114;
				s[i].height = 124;
				s[i].transform.localPosition = new Vector3(originalX[i], -10);
			}
		}

		void updateAlpha ()
		{
			for (int i = 0; i < alpha.Length; i++)
			{
				alpha[i].from = 1f;
				alpha[i].to = 0f;
				alpha[i].duration = 8 / 60f;
				alpha[i].ResetToBeginning();
				alpha[i].PlayForward();
			}
		}

		void updatePos1 ()
		{
			for (int i = 0; i < pos.Length; i++)
			{
				// Returns after the first match, so at most one card starts per tick. The duration
				// shrinks as the start tick nears 28, e.g. a start at tick 15 gives (28 - 15) / 30
				// ≈ 0.43 seconds.
				if (ticks == pos1Tick[i])
				{
					Vector3 a = new Vector3(card[i].transform.localPosition.x, -10);
					Vector3 b = new Vector3(-350, 0);
					pos[i].from = a;
					pos[i].to = b;
					pos[i].duration = (28f - pos1Tick[i]) / 30f;
					pos[i].delay = 0;
					pos[i].ResetToBeginning();
					pos[i].PlayForward();
					
					return;
				}
			}
		}

		void updatePos2 ()
		{
			for (int i = 0; i < pos.Length; i++)
			{
				Vector3 a = new Vector3(card[i].transform.localPosition.x, -10);
				Vector3 b = new Vector3(-400, 14);
				pos[i].from = a;
				pos[i].to = b;
				pos[i].duration = 20 / 60f;
				pos[i].delay = 0;
				pos[i].ResetToBeginning();
				pos[i].PlayForward();
				
				w[i].from = s[i].width;
				w[i].to = 46;
				w[i].duration = 10 / 60f;
				w[i].ResetToBeginning();
				w[i].PlayForward();

				h[i].from = s[i].height;
				h[i].to = 38;
				h[i].duration = 10 / 60f;
				h[i].ResetToBeginning();
				h[i].PlayForward();
			}
		}

		void updateWidth (bool toZero)
		{
			for (int i = 0; i < w.Length; i++)
			{
				w[i].from = toZero ? 114 : 0;
				w[i].to = toZero ? 0 : 114;
				w[i].duration = 10 / 60f;
				w[i].ResetToBeginning();
				w[i].PlayForward();
			}
		}

		void flip ()
		{
			for (int i = 0; i < card.Length; i++)
				card[i].Flip();
		}
	}
}

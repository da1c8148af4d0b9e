/*
 * Animates the alpha of one UISprite frame by frame. Each public method picks a mode and resets
 * counter, and Update advances that mode one step per frame until it sets a final alpha and
 * returns to mode 0. Modes capped at 99999 frames keep running until another call replaces them.
 * touch and touchKeepLight are ignored while any mode runs, while every other method interrupts
 * the current one.
 */
using UnityEngine;

namespace Game15
{
	public class LightEffect : MonoBehaviour
	{
		/// <summary>
		/// Fetched in Awake, which also hides the sprite; callers also change its spriteName.
		/// </summary>
		public UISprite mysprite;
				
		/// <summary>
		/// 0 is idle; 1–15 are set only by the public methods below.
		/// </summary>
		int animateType = 0;
		int counter = 0;
		int temp;
		
		void Awake ()
		{
			mysprite = (UISprite)GetComponent ("UISprite");
			mysprite.alpha = 0;
		}
		
		// Update is called once per frame
		void Update ()
		{
			if (animateType == 0) {
				return;
			} else if (animateType == 1) {
				counter++;
				if (counter == 1) {
					mysprite.alpha = 1;
				} else if (counter == 5) {
					mysprite.alpha = 0;
					animateType = 0;
				}	
			} else if (animateType == 2) {
				if (mysprite.alpha > 0) {
					mysprite.alpha = 0;
				} else {
					mysprite.alpha = 1;
				}
				
				counter++;
				if (counter >= 210) {
					mysprite.alpha = 0;
					animateType = 0;
				}
				
			} else if (animateType == 3) {
				counter++;
				if (counter == 1) {
					mysprite.alpha = 1;
				}
				mysprite.alpha *= 0.95f;
				if (mysprite.alpha < 0.01f) {
					mysprite.alpha = 0;
					animateType = 0;
				}
			} else if (animateType == 4) {
				mysprite.alpha = 0;
				animateType = 0;
			} else if (animateType == 5) {
				// Two frames on, two frames off for 90 frames, then ends fully lit.
				if (counter % 4 >= 2) {
					mysprite.alpha = 0;
				} else {
					mysprite.alpha = 1;
				}
				counter++;
				if (counter >= 90) {
					mysprite.alpha = 1;
					animateType = 0;
				}
			} else if (animateType == 6) {
				// Full for two frames, then multiplied by 0.9 each frame; it drops below 0.01
				// after about 44 more frames.
				counter++;
				if (counter <= 2) {
					mysprite.alpha = 1;
				} else {
					mysprite.alpha *= 0.9f;
				}
				
				if (mysprite.alpha < 0.01f) {
					mysprite.alpha = 0;
					animateType = 0;
				}
			} else if (animateType == 7) {
				// On for counter mod 6 values 0–3 and off for 4–5, for 270 frames, then ends
				// hidden.
				if (counter % 6 > 3) {
					mysprite.alpha = 0;
				} else {
					mysprite.alpha = 1;
				}
				counter++;
				if (counter >= 270) {
					mysprite.alpha = 0;
					animateType = 0;
				}
			} else if (animateType == 8) {
				counter++;
				if (counter <= 5) {
					mysprite.alpha = 1;
				} else {
					mysprite.alpha *= 0.9f; 
				}
				if (mysprite.alpha < 0.01f) {
					mysprite.alpha = 0;
					animateType = 0;
				}
			} else if (animateType == 9) {
				if (counter % 5 < 2) {
					mysprite.alpha = 1;
				}else {
					mysprite.alpha *= 0.5f;
				}
				
				counter ++;
				if (counter >= 99999) {
					mysprite.alpha = 1;
					animateType = 0;
				}
			} else if (animateType == 10) {
				counter ++;
				// counter is incremented before the test, so frames run off, on, off, on, and at 5
				// it ends lit.
				if (counter % 2 == 0) {
					mysprite.alpha = 1;
				}else {
					mysprite.alpha = 0;
				}
				if (counter == 5) {
					mysprite.alpha = 1;
					animateType = 0;
				}
			} else if (animateType == 11) {
				if (counter % 10 < 5) {
					mysprite.alpha = 1;
				}else {
					mysprite.alpha *= 0.5f;
				}
				
				counter ++;
				if (counter >= 99999) {
					mysprite.alpha = 1;
					animateType = 0;
				}
			} else if (animateType == 12) {
				// A 10-frame triangle: 0.2 rising to 1 at step 4, then falling to 0 at step 9.
				temp = counter % 10;
				if (temp == 0) {
					mysprite.alpha = 0.2f;
				} else  if (temp == 1) {
					mysprite.alpha = 0.4f;
				} else if (temp == 2) {
					mysprite.alpha = 0.6f;
				} else  if (temp == 3) {
					mysprite.alpha = 0.8f;
				} else  if (temp == 4) {
					mysprite.alpha = 1f;
				} else if (temp == 5) {
					mysprite.alpha = 0.8f;
				} else  if (temp == 6) {
					mysprite.alpha = 0.6f;
				} else  if (temp == 7) {
					mysprite.alpha = 0.4f;
				} else  if (temp == 8) {
					mysprite.alpha = 0.2f;
				} else  if (temp == 9) {
					mysprite.alpha = 0;
				}
				
				
				counter ++;
				if (counter >= 99999) {
					mysprite.alpha = 0;
					animateType = 0;
				}
			} else if (animateType == 13) {
				temp = counter % 8;
				if (temp == 0) {
					mysprite.alpha = 0.2f;
				} else  if (temp == 1) {
					mysprite.alpha = 0.4f;
				} else if (temp == 2) {
					mysprite.alpha = 1f;
				} else if (temp == 3) {
					mysprite.alpha = 1f;
				} else if (temp == 4) {
					mysprite.alpha = 1f;
				} else if (temp == 5) {
					mysprite.alpha = 0.8f;
				} else  if (temp == 6) {
					mysprite.alpha = 0.4f;
				} else  if (temp == 7) {
					mysprite.alpha = 0;
				}
								
				counter ++;
				if (counter >= 92) {
					mysprite.alpha = 1;
					animateType = 0;
				}
			} else if (animateType == 14) {
				// One dip and recovery over 11 frames: 1 down to 0, held two frames, back up to 1.
				if (counter == 0) {
					mysprite.alpha = 1;
				} else  if (counter == 1) {
					mysprite.alpha = 0.9f;
				} else if (counter == 2) {
					mysprite.alpha = 0.5f;
				} else if (counter == 3) {
					mysprite.alpha = 0.2f;
				} else if (counter == 4) {
					mysprite.alpha = 0f;
				} else if (counter == 5) {
					mysprite.alpha = 0f;
				} else if (counter == 6) {
					mysprite.alpha = 0.2f;
				} else  if (counter == 7) {
					mysprite.alpha = 0.4f;
				} else  if (counter == 8) {
					mysprite.alpha = 0.6f;
				} else  if (counter == 9) {
					mysprite.alpha = 0.8f;
				} else  if (counter == 10) {
					mysprite.alpha = 1f;
				}
				counter ++;
				if (counter >= 11) {
					mysprite.alpha = 1;
					animateType = 0;
				}
			} else if (animateType == 15) {
				// A 25-frame cycle: five steps of +0.2 from zero, then held at 1, then five steps
				// of -0.3.
				temp = counter % 25;
				if (temp < 5) {
					mysprite.alpha += 0.2f;	
				} else if (temp > 19) {
					mysprite.alpha -= 0.3f;
				} else {
					mysprite.alpha = 1;
				}
				counter++;
				if (counter >= 99999) {
					mysprite.alpha = 0;
					animateType = 0;
				}
			}
		}
		
		/// <summary>
		/// Ignored while any other mode is running, so repeated touches cannot restart a flash.
		/// </summary>
		public void touch ()
		{
			if (animateType != 0) {
				return;
			}
			counter = 0;
			animateType = 1;
		}
		
		public void crazyLight ()
		{		
			counter = 0;
			animateType = 2;
		}
		
		public void crazyLight2 ()
		{		
			counter = 0;
			animateType = 7;
		}
		
		public void slowTouch ()
		{
			counter = 0;
			animateType = 3;
		}
		
		public void slowTouch2 ()
		{
			counter = 0;
			animateType = 6;
		}
		
		public void slowTouch3 ()
		{
			counter = 0;
			animateType = 8;
		}
		
		public void turnOff ()
		{
			counter = 0;
			animateType = 4;
		}
		
		public void keepLight ()
		{
			counter = 0;
			animateType = 5;
		}
		
		public void longKeepLight ()
		{
			counter = 0;
			animateType = 9;
		}
		
		public void touchKeepLight ()
		{
			if (animateType != 0) {
				return;
			}
			counter = 0;
			animateType = 10;
		}
		
		public void slowKeepLight ()
		{
			counter = 0;
			animateType = 11;
		}
		
		public void slowFlash ()
		{
			counter = 0;
			animateType = 12;
		}
		
		public void slowKeepLight2s ()
		{
			counter = 0;
			animateType = 13;
		}
		
		public void slowKeepLight1Spark ()
		{
			counter = 0;
			animateType = 14;
		}
		
		public void slowFlash2 ()
		{
			// Alpha is zeroed first so the +0.2 ramp in mode 15 starts from nothing.
			mysprite.alpha = 0;
			counter = 0;
			animateType = 15;
		}
		
		/// <summary>
		/// Stops any running mode and holds the given alpha until another method is called.
		/// </summary>
		public void directSetLight (float alpha)
		{
			animateType = 0;
			counter = 0;
			mysprite.alpha = alpha;
		}
	}
}

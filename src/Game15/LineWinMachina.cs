/*
 * Shows the line-win banner: startAnimate places the object at a fixed local position, picks the
 * banner sprite and its pixel size by lineType, activates the object and plays its Animation, and
 * animateEnded deactivates it.
 */
using UnityEngine;

namespace Game15
{
	public class LineWinMachina : MonoBehaviour {
		public UISprite messagePic;
		private Vector2 clocation = new Vector2(-32f, 22f);
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			
		}
		
		public void animateEnded()
		{
			gameObject.SetActive(false);
		}
		
		public void startAnimate(int lineType)
		{
			transform.localPosition = clocation;
			// Types 1 to 4 map to "2line" through "5line", 5 to 8 to the "X" variants and 9 to
			// "full_light"; any other value keeps the previous sprite and size.
			if(lineType == 1)
			{
				messagePic.spriteName = "2line";
				messagePic.width = 119;
				messagePic.height = 45;
			}
			else if(lineType == 2)
			{
				messagePic.spriteName = "3line";
				messagePic.width = 117;
				messagePic.height = 45;
			}
			else if(lineType == 3)
			{
				messagePic.spriteName = "4line";
				messagePic.width = 118;
				messagePic.height = 45;
			}
			else if(lineType == 4)
			{
				messagePic.spriteName = "5line";
				messagePic.width = 118;
				messagePic.height = 45;
			}
			else if(lineType == 5)
			{
				messagePic.spriteName = "5lineX";
				messagePic.width = 110;
				messagePic.height = 63;
			}
			else if(lineType == 6)
			{
				messagePic.spriteName = "6lineX";
				messagePic.width = 118;
				messagePic.height = 45;
			}
			else if(lineType == 7)
			{
				messagePic.spriteName = "7lineX";
				messagePic.width = 118;
				messagePic.height = 45;
			}
			else if(lineType == 8)
			{
				messagePic.spriteName = "8lineX";
				messagePic.width = 111;
				messagePic.height = 63;
			}
			else if(lineType == 9)
			{
				messagePic.spriteName = "full_light";
				messagePic.width = 124;
				messagePic.height = 50;
			}
			
			gameObject.SetActive(true);
			GetComponent<Animation>().Play();
		}
	}
}

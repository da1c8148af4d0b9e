/*
 * Shows the three-bar win animation: startAnimate moves the object to a fixed spot, gives all
 * three sprites the bar type's sprite, activates it and plays its Animation, and animateEnded
 * hides it.
 */
using UnityEngine;

namespace Game15
{
	public class BarAnimateMachina : MonoBehaviour {
		public UISprite bar0;
		public UISprite bar1;
		public UISprite bar2;
		private bool animateStart;
		private int animateCount;
		private Vector2 clocation = new Vector2(410f, 130f);
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			
		}
		
		public void animateEnded()
		{
			gameObject.SetActive(false);
		}
		
		public void startAnimate(int barType)
		{ 
			transform.localPosition = clocation;
			// For example, barType 4 gives "bar04".
			bar0.spriteName = "bar0"+barType +"";
			bar1.spriteName = "bar0"+barType +"";
			bar2.spriteName = "bar0"+barType +"";
			gameObject.SetActive(true);
			GetComponent<Animation>().Play();
		}

	}
}

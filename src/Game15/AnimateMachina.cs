using UnityEngine;

namespace Game15
{
	/// <summary>
	/// Holds the line and bar animation objects. Start and Update do nothing.
	/// </summary>
	public class AnimateMachina : MonoBehaviour {
		public LineWinMachina line;
		public BarAnimateMachina bar;
		private bool startAnimation;
		private int counter;
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			
		}
	}
}

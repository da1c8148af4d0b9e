/*
 * A card in the puzzle list. When the pointer leaves it, it stops the highlight on its first child
 * by disabling the alpha tween and setting alpha to zero.
 */
using UnityEngine;
using Utility;

namespace Lobby
{
	public class PuzzleCard : MonoBehaviour
	{
		public string textureName = string.Empty;

		// Use this for initialization
		void Start ()
		{
			UIEventListener.Get(this.gameObject).onHover = this.stopLight;
		}
		
		// Update is called once per frame
		void Update ()
		{
		
		}

		void OnClick ()
		{
			PuzzlePanel pp = this.transform.parent.parent.GetComponent<PuzzlePanel>();
			if (pp == null) {
				return;
			}

			foreach (Transform tr in this.transform.parent.parent) {
				if (tr.gameObject.name == "PuzzleContent") {
					int temp = 0;
					if (int.TryParse(textureName.Substring(2), out temp)) {
					}
				}
			}
		}

		/// <summary>
		/// Receives both hover enter and hover exit; only exit, where state is false, does
		/// anything.
		/// </summary>
		public void stopLight (GameObject go, bool state)
		{
			if (!state) {
				go.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = false;
				go.transform.GetChild(0).GetComponent<UIRect>().alpha = 0.0f;
			}
		}
	}
}

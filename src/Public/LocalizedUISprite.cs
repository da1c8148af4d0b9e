using UnityEngine;

namespace Public
{
	public class LocalizedUISprite : MonoBehaviour {
		public string[] spriteNames;

		// Use this for initialization
		void Start () {
			refresh ();
		}
		
		// Update is called once per frame
		void Update () {
		}

		/// <summary>
		/// Chooses the sprite by language index; an index past the end of the array leaves the
		/// sprite as it is.
		/// </summary>
		public void refresh(){
			UISprite l_sprite;
			l_sprite = GetComponent<UISprite>();
			if(l_sprite && Utility.RentetiaUtility.languageCode < spriteNames.Length){
				l_sprite.spriteName = spriteNames[Utility.RentetiaUtility.languageCode];
			}
		}
	}
}

using UnityEngine;

namespace Game04
{
	// The scene's shared resources: the sprite frames of the chance and fate animations
	public class CRes : MonoBehaviour
	{
		public Sprite[] spriteChanceSprites;
		public Sprite[] spriteFateSprites;

		private static CRes _instance = null;
		public static CRes instance
		{
			get{
				// Falls back to a scene search when read before this object's Awake has run.
				if (_instance == null)
				{
					_instance = GameObject.FindObjectOfType<CRes>();
				}
				return _instance;
			}
		}

		void Awake()
		{
			_instance = this;
		}
	}
}

/*
 * Same scheme for the fate sprites: Awake fixes a 46-entry order (0 to 17, a repeat of 6, 18 to
 * 21, four 22-23-24-23 swings, 25 to 29, then 24 and 23), and play() assigns CRes's fate sprites
 * and runs them once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game04
{
	public class CFateAnimation : MonoBehaviour
	{
		[SerializeField]
		private C2DSpriteIndexAnimation _animation;

        void Awake()
		{
			List<int> spriteIndex = new List<int>();


			for ( int i = 0; i <= 17; ++i)
				spriteIndex.Add( i);

			spriteIndex.Add( 6);

			for ( int i = 18; i <= 21; ++i)
				spriteIndex.Add( i);
			
			for (int i = 0; i < 4; i++)
			{
				spriteIndex.Add( 22);
				spriteIndex.Add( 23);
				spriteIndex.Add( 24);
				spriteIndex.Add( 23);
			}

			for ( int i = 25; i <= 29; ++i)
				spriteIndex.Add( i);
			
			spriteIndex.Add( 24);
			spriteIndex.Add( 23);
			
			_animation.animeIndexs = spriteIndex.ToArray(); ;
		}

		public void play()
		{
			_animation.sprites = CRes.instance.spriteFateSprites;
			_animation.loops = 1;
			_animation.play();
		}
	}
}

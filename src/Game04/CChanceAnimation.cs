/*
 * Awake fixes a 47-entry frame order for a sprite-index animation: frames 0 to 5, five passes of a
 * 6-7-8-9-8-7 swing, then an eleven-frame closing run. play() attaches CRes's chance sprites to
 * that order and runs it once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game04
{
	public class CChanceAnimation : MonoBehaviour
	{
		[SerializeField]
		private C2DSpriteIndexAnimation _animation;
		
		
		private void Awake()
		{
			List<int> spriteIndex = new List<int>();
			
			for( int  i = 0; i <= 5; ++i)
				spriteIndex.Add( i);
			
			for (int i = 0; i < 5; i++)
			{
				spriteIndex.Add( 6);
				spriteIndex.Add( 7);
				spriteIndex.Add( 8);
				spriteIndex.Add( 9);
				spriteIndex.Add( 8);
				spriteIndex.Add( 7);
			}
			
			spriteIndex.Add( 6);
			spriteIndex.Add( 5);
			spriteIndex.Add( 4);
			spriteIndex.Add( 10);
			spriteIndex.Add( 11);
			spriteIndex.Add( 1);
			spriteIndex.Add( 12);
			spriteIndex.Add( 13);
			spriteIndex.Add( 14);
			spriteIndex.Add( 15);
			spriteIndex.Add( 16);
			
			_animation.animeIndexs = spriteIndex.ToArray(); ;
		}
		
		public void play()
		{
			_animation.sprites = CRes.instance.spriteChanceSprites;
			_animation.loops = 1;
			_animation.play();
		}
	}
}

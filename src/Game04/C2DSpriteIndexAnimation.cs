/*
 * Plays a frame animation on a UI2DSprite at FPS frames per second, where each entry of
 * animeIndexs picks a Sprite from sprites. A loops value of -1 repeats forever; a positive count
 * stops after that many passes, drops alpha to 0.01 and invokes onFinish.
 */
using UnityEngine;
namespace Game04
{
	/// <summary>
	/// 播放2D序列帧動畫
	/// </summary>
	public class C2DSpriteIndexAnimation : MonoBehaviour
	{
		public UIAtlas atlas;
		public int[] animeIndexs;
		public int loops = -1;
		public float FPS = 30;
		[SerializeField]
		private bool isPlay;
		public System.Action onFinish;
		private int nowFrame;
		private float nowUpdateTime;
		private UI2DSprite sprite;
		public Sprite[] sprites;
		
		private void Awake()
		{
			sprite = GetComponent<UI2DSprite>();
		}
		
		public void play()
		{
			sprite.alpha = 1;
			nowFrame = 0;
			isPlay = true;
		}
		
		public void stop()
		{
			nowFrame = 0;
			isPlay = false;
		}
		
		public void pause()
		{
			isPlay = false;
		}
		
		private void Update()
		{
			run();
		}
		
		private void run()
		{
			if(isPlay)
			{
				nowUpdateTime += Time.deltaTime;
				if(nowUpdateTime > 1 / FPS)
				{
					nowFrame++;
					nowUpdateTime = 0;
					if(nowFrame >= animeIndexs.Length)
					{
						if(loops == -1)
						{
							nowFrame = 0;
						}
						else
						{
							// With loops = 2, the first wrap leaves 1 and carries on, and the
							// second reaches 0 and finishes.
							loops--;
							nowFrame = 0;
							if(loops <= 0)
							{
								stop();
								OnFinish();
								return;
							}
						}
					}						
					// nowFrame is incremented before use, so the first sprite set after play comes
					// from animeIndexs[1].
					sprite.nextSprite = sprites[animeIndexs[nowFrame]];
				}
			}
		}
		
		//播放完成
		private void OnFinish()
		{
			sprite.alpha = 0.01f;
			if(onFinish != null)
				onFinish();
		}
	}
}

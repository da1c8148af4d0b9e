/*
 * Makes a sprite pulse by running a timer back and forth between 0 and time, and using the timer's
 * fraction both as alpha and to scale between minSize and maxSize.
 */
using UnityEngine;

namespace Game03
{
	public class StarShine : MonoBehaviour
	{
		[SerializeField]
		private float minSize;
		[SerializeField]
		private float maxSize;
		private float size;
		[SerializeField]
		private float minAlpha;
		[SerializeField]
		private float maxAlpha;
		private float alpha;
		[SerializeField]
		private float time;
		private float nowTime;
		private float nowLerp;
		private UISprite sprite;
		private bool tick;
		private int direct = 1;		
		
		private void Awake()
		{
			sprite = GetComponent<UISprite>();
			// Each star gets its own period, start phase and peak size, so the stars do not pulse
			// in step.
			time += Random.Range(-0.2f , 0.3f);
			nowTime = Random.Range(0f , time);
			maxSize += Random.Range(-0.2f , 1f);
		}
		
		private void Update()
		{
			// The logic runs only every second frame, but the timer still advances by one frame's
			// deltaTime, so a full swing takes about twice time.
			tick = !tick;
			if(tick)
				return;
			nowTime += Time.deltaTime * direct;
			if(nowTime > time)
			{
				direct = -1;
				nowTime = time;
			}
			else if(nowTime < 0)
			{
				direct = 1;
				nowTime = 0;
			}
			
			nowLerp = nowTime / time;
			
			size = Mathf.Lerp(minSize , maxSize , nowLerp);
			transform.localScale = new Vector3(size , size , 1f);
			sprite.alpha = nowLerp;
		}
	}
}

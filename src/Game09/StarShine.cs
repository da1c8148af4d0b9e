/*
 * Makes a star sprite twinkle by running a timer up to time and back down to zero, and on each
 * step sets its scale between minSize and maxSize and its alpha to the same ratio.
 */
using UnityEngine;

namespace Game09{
public class StarShine : MonoBehaviour {
	[SerializeField] private float minSize;//星星最小尺寸
	[SerializeField] private float maxSize;//星星最大尺寸
	private float size;//当前尺寸
	[SerializeField] private float minAlpha;//星星最小亮度
	[SerializeField] private float maxAlpha;//星星最大亮度
	private float alpha;//当前亮度
	[SerializeField] private float time;//星星的闪一下消逝时间
	private float nowTime;//计时器·
	private float nowLerp;//插值比例
	private UISprite sprite;

	private bool tick;
	private int direct=1;

	// Use this for initialization
	void Awake () {
		sprite=GetComponent<UISprite>();
		// The random changes to time, to the starting point and to maxSize put each star out of
		// step with the others and give each a different peak size.
		time=time+Random.Range(-0.2f,0.3f);
		nowTime=Random.Range(0f,time);
		maxSize+=Random.Range(-0.2f,1f);
	}
	// Update is called once per frame
	void Update () {
		// The timer only moves on every other frame, so one rise or fall lasts about twice time in
		// real seconds.
		tick=!tick;
		if(tick)return;
		nowTime+=Time.deltaTime*direct;
		if(nowTime>time){
			direct=-1;
			nowTime=time;
		}else if(nowTime<0){
			direct=1;
			nowTime=0;
		}
		nowLerp=nowTime/time;
		size=Mathf.Lerp(minSize,maxSize,nowLerp);
		transform.localScale=new Vector3(size,size,1);
		sprite.alpha=nowLerp;
	}
}
}

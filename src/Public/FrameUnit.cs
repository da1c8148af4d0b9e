/*
 * Animates one reel cell as a state machine run from Update: accelerate while scrolling random
 * symbols, bring in the destination symbol, scroll it into place, then settle with a damped wobble
 * and report to its FrameMachina. Two sprites one cell height apart follow currentHead in
 * fixPositioning so together they cover the clipped panel. A spin ends via stop() or automatically
 * after autoStopTick spinning frames.
 */
namespace Public
{
	using UnityEngine;
	
	public class FrameUnit : MonoBehaviour
	{
		public UISprite upPic;
		public UISprite downPic;
	
		public int autoStopTick=120;
		private int animateType;
		private int counter;
	
		private float currentSpeed=1;
	
		public float topSpeed=80;
		public float ace=1.2f;
		public float amp=1.5f;
		public float dec=0.8f;
	
		public int singleTextureHeight=160;
	
		private FrameMachina mother;
		private float stopDegree;
		private int destination;
		private float currentHead;
		private int upIndex;
		private int downIndex;
		private Vector3 uplocation=new Vector3(0,0,0);
		private Vector3 downlocation=new Vector3(0,0,0);
		private string[] textureNames;
		/// <summary>
		/// Must run before start, since Update uses mother and textureNames; the clip region and
		/// both sprites are sized as squares of the cell height.
		/// </summary>
		public void construct(FrameMachina imother,UIAtlas atlas,string[] itextureNames,int isingleTextureHeight)
		{
            mother = imother;
            upPic.atlas = atlas;
            downPic.atlas = atlas;
            singleTextureHeight = isingleTextureHeight;
            textureNames = itextureNames;

            gameObject.GetComponent<UIPanel>().baseClipRegion=new Vector4(0,0,isingleTextureHeight,isingleTextureHeight);
            upPic.width = isingleTextureHeight;
            upPic.height = isingleTextureHeight;
            downPic.width = isingleTextureHeight;
            downPic.height = isingleTextureHeight;
            upPic.spriteName = itextureNames[0];
            downPic.spriteName = itextureNames[0];
		}

		void Start ()
		{
        }

		void Update ()
		{
			if(animateType==0)
			{
				return;
			}
			if(animateType==1)
            {
				// Speed multiplies by ace each frame up to topSpeed; from 1 with 1.2 it reaches
				// the cap of 80 on the 25th frame.
				currentSpeed=currentSpeed*ace;
				if(currentSpeed>topSpeed)
				{
					currentSpeed=topSpeed;
				}
			
				currentHead=currentHead-currentSpeed;
				// When the head passes zero the picture wraps: the upper symbol moves down and a
				// random one enters above.
				if(currentHead<=0)
				{
					currentHead=currentHead+this.singleTextureHeight;
					downIndex=upIndex;
					upIndex=Random.Range(0,textureNames.Length);
                    upPic.spriteName = textureNames[upIndex];
					downPic.spriteName = textureNames[downIndex];
				}
				fixPositioning();
                counter++;
				// counter counts only spinning frames, so with 120 the unit stops itself two
				// seconds in at 60 frames per second.
				if(counter==autoStopTick)
				{
					stop();
				}
			}
			else if(animateType==2)
			{
				currentHead=currentHead-currentSpeed;
				if(currentHead<=0)
				{
					currentHead=currentHead+this.singleTextureHeight;
					downIndex=upIndex;
					// The destination enters as the upper sprite on the next wrap; mode 3 then
					// scrolls it down until the head reaches zero.
					upIndex=destination;
					upPic.spriteName = textureNames[upIndex];
					downPic.spriteName = textureNames[downIndex];
					animateType=3;
				}
				fixPositioning();
			}
			else if(animateType==3)
			{
				currentHead=currentHead-currentSpeed;
				if(currentHead<=0)
				{
					stopDegree=0;
					animateType=4;
				}
				fixPositioning();
			}
			else if(animateType==4)
			{
				// Settle: speed decays by dec each frame and the head swings as speed times cos of
				// an angle advancing amp radians per frame; from 80 with 0.8 the speed drops below
				// 0.5 after 23 frames.
				currentSpeed=currentSpeed*dec;
				currentHead=currentSpeed*Mathf.Cos(stopDegree);
				fixPositioning();
				stopDegree=stopDegree+amp;
				if(currentSpeed<0.5)
				{
					animateType=0;
				    mother.jobDone();
				}
			}
		}

		private void fixPositioning()
		{
			uplocation.y=currentHead;

            // The lower sprite is kept one cell height below the upper one.
            downlocation.y=currentHead-this.singleTextureHeight;
			
			upPic.transform.localPosition=uplocation;

            downPic.transform.localPosition=downlocation;
		}

        public void stop()
        {
            // Only a spinning unit can be stopped; repeat calls are ignored.
            if (animateType != 1) return;
            animateType = 2;
        }

        public void start(int idestination)
        {
            // Speed and head are not reset, so a new spin accelerates from whatever speed the last
            // settle left.
            destination = idestination;
            counter = 0;
            animateType = 1;
        }
    }
}

/*
 * Draws a square made of four equal sprites, q0–q3, placed as quadrants around the origin, with
 * four edge sprites pushed out beside it. setSize scales everything from one ratio times radius.
 * close starts at maxRate and shrinks by 0.5 per frame; open starts at 0 and grows by 0.5 per
 * frame. Each stops once the next step would leave the 0..maxRate range, so the last size drawn is
 * 0 or maxRate.
 */
using UnityEngine;

namespace Jaldezo{
	public class SceneChange : MonoBehaviour {
		public UISprite q0;//0
		public UISprite q1;//  1
		public UISprite q2;//  2
		public UISprite q3;//   3
		
		public UISprite left;
		public UISprite right;
		public UISprite topp;
		public UISprite downn;
		
		
		public SceneChange (){
		}
		
		void Start () {
		}
		
		private float fixWidth;
		private float halfWidth;
		
		/// <summary>
		/// With radius 64 and maxRate 10, each quadrant is at most 640 wide.
		/// </summary>
		private float radius = 64;
		private float maxRate = 10;
		private float currentSize = 1;
		
		private Vector3 templocation = new Vector3();
		
		private void Update(){
			if (animateType == 0) {
				return;
			}
			if (animateType == 1) {
				currentSize -= 0.5F;	
				if (currentSize < 0) {
					animateType =0;
					return;
				}
				setSize(currentSize);
			
			} else if (animateType == 2) {
				currentSize += 0.5f;	
				if (currentSize > maxRate) {
					animateType =0;
					return;
				}
				setSize(currentSize);
			}
		}
		
		/// <summary>
		/// Example, ratio 2: fixWidth 128 and halfWidth 64. The quadrants are 128 squares centred
		/// at (±64,±64), covering a 256-wide square, and left sits at x=-(128+400-2)=-526. Widths
		/// are truncated to int.
		/// </summary>
		private void setSize(float ratial){
			
			fixWidth = radius * ratial;
			halfWidth = fixWidth * 0.5F;
			
			q0.width = (int)fixWidth;
			q0.height = (int)fixWidth;
			templocation.x = -halfWidth;
			templocation.y = halfWidth;
			q0.gameObject.transform.localPosition = templocation;
			
			
			q1.width = (int)fixWidth;
			q1.height = (int)fixWidth;
			templocation.x = -halfWidth;
			templocation.y = -halfWidth;
			q1.gameObject.transform.localPosition = templocation;
			
			
			q2.width = (int)fixWidth;
			q2.height = (int)fixWidth;
			templocation.x = halfWidth;
			templocation.y = -halfWidth;
			q2.gameObject.transform.localPosition = templocation;
			
			
			q3.width = (int)fixWidth;
			q3.height = (int)fixWidth;
			templocation.x = halfWidth;
			templocation.y = halfWidth;
			q3.gameObject.transform.localPosition = templocation;
			
			
			
			
			
			
			// Both axes are zeroed first because templocation still holds the last quadrant's
			// position; each edge sprite moves along one axis only.
			templocation.x = 0;
			templocation.y = 0;
			templocation.x = -fixWidth - 400.0F + 2.0F;
			left.gameObject.transform.localPosition = templocation;
			
			
			templocation.x = 0;
			templocation.y = 0;
			templocation.x = fixWidth + 400.0F - 2.0F;
			right.gameObject.transform.localPosition = templocation;
			
			
			templocation.x = 0;
			templocation.y = 0;
			templocation.y = fixWidth + 400.0F - 2.0F;
			topp.gameObject.transform.localPosition = templocation;
			
			
			templocation.x = 0;
			templocation.y = 0;
			templocation.y = -fixWidth - 400.0F + 2.0F;
			downn.gameObject.transform.localPosition = templocation;
		}
		
		
		
		private int animateType;
		public void open(){
			// Draws size 0 right away so the first frame already shows the start state before
			// Update begins growing it.
			this.currentSize = 0;
			setSize(currentSize);
			this.animateType = 2;
					
		}
		public void close(){
			this.currentSize = maxRate;
			setSize(currentSize);
			this.animateType = 1;
		}
		
	}
}

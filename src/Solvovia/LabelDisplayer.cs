/*
 * Shows a text label over a background sized to the text, and fades it in the same way as the chip
 * stack. fadeOut waits delayTick frames counted in Update, then lowers the widget alpha by
 * fadeAlpha each frame until it reaches zero, and then fires the callback once.
 */
using UnityEngine;
using System.Text;

namespace Solvovia{
	public class LabelDisplayer : MonoBehaviour {
		public UIWidget widget;
		public UILabel txtLabel;
		public UISprite bg;
		
		private bool bPlay;
		private bool bPlayFadeOut;
		private int delayTimeCount;
		private int delayTime;
		
		private float fadeAlpha = 0.1f;
		private int fadeOutTime;
		public onFinished onFadeOutFinished;
		public delegate void onFinished();
		
		public void setFadeAlpha(float value){
			fadeAlpha = value;
		}
		
		void Update () {
			if(!bPlay) return;
			delayTimeCount++;
			if(delayTimeCount == delayTime){
				bPlayFadeOut = true;
			}
			if(bPlayFadeOut){
				updateFadeOut();
			}
		}
		
		public void show(string text){
			// The width is based on the byte count in Encoding.Default, not the character count,
			// so characters that take several bytes size wider.
			int length = Encoding.Default.GetByteCount(text);
			reset();
			setAlpha(1f);
			setLabel(text, length);
			setBgWidth(length);
		}
		
		public void hide(){
			reset();
			setAlpha(0f);
		}
		
		public void removeCallBack(){
			if(onFadeOutFinished != null){
				onFadeOutFinished = null;
			}
		}
		
		private void reset(){
			bPlay = false;
			bPlayFadeOut = false;
			fadeOutTime = 0;
			delayTimeCount = 0;
			removeCallBack();
		}
		
		public void fadeOut(int delayTick, onFinished onFadeOutFinished){
			bPlay = true;
			if(delayTick <= 0){
				bPlayFadeOut = true;
			}else{
				delayTime = delayTick;
			}
			if(onFadeOutFinished != null){
				this.onFadeOutFinished = onFadeOutFinished;
			}
		}
		
		public void setDepth(int value){
			bg.depth = value;
			// The label sits one depth above the background so the text draws over it.
			txtLabel.depth = value+1;
		}
		
		private bool isAlphaZero(){
			if(widget.alpha == 0f){
				return true;
			}
			return false;
		}
		
		private void updateFadeOut(){
			fadeOutTime ++;
			if(fadeOutTime == 1){
				fadeOutTime = 0;
				if(isAlphaZero()){
					fadeOutFinished();
				}else{
					addAlpha(-fadeAlpha);
				}
			}
		}
		
		private void fadeOutFinished(){
			bPlayFadeOut = false;
			if(onFadeOutFinished != null){
				onFadeOutFinished();
				onFadeOutFinished = null;
			}
			
		}
		
		private void addAlpha(float add){
			widget.alpha += add;
			if(widget.alpha >= 1f){
				widget.alpha = 1f;
			}
			if(widget.alpha <= 0f){
				widget.alpha = 0f;
			}
		}
		
		private void setAlpha(float alpha){
			widget.alpha = alpha;
		}
		
		private void setLabel(string text, int length){
			// Uses 18 units per byte, clamped to 90..150. Example: 3 bytes gives 54, raised to 90;
			// 10 bytes gives 180, capped at 150.
			int size = length * 18; 
			if(size > 150) size = 150;
			if(size < 90) size = 90;
			txtLabel.width = size;
			txtLabel.text = text;
			
		}
		
		private void setBgWidth(int length){
			// Same scale as the label, but clamped to 96..156, so at either clamp the background
			// is 6 units wider than the text.
			int size = length * 18;
			if(size > 156) size = 156;
			if(size < 96) size = 96;
			bg.width = size;
		}
		
	}
}

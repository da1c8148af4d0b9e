/*
 * Draws a bet as a stack of chip sprites and fades the stack out. setChip splits the bet greedily
 * into chips worth 10000, 5000, 1000 and 500, largest first, and drawChip reuses or creates
 * sprites stacked 4 units apart. fadeOut arms a frame counter in Update: after delayTick frames,
 * the widget alpha drops by fadeAlpha each frame, and once it reaches zero the callback fires once
 * and is cleared. show and hide call reset first, which also drops any pending callback.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Solvovia{
	public class ChipsDisplayer : MonoBehaviour {
		public GameObject prefabChipSprite;
		public UIWidget widget;

		private int totalMoney = 0;
		private int[] chipCounts = new int[4];
		List<int> listChipOrder = new List<int>();
		private List<UISprite> listSprChips = new List<UISprite>();
		private int currentShowCount = 0;
		private int i, j;

		private bool bPlay;
		private bool bPlayFadeOut;
		private int delayTimeCount;
		private int delayTime;

		private float fadeAlpha = 0.15f;
		private int fadeOutTime;
		public onFinished onFadeOutFinished;
		public delegate void onFinished();
		
		public void setFadeAlpha(float value){
			fadeAlpha = value;
		}
		
		void Update () {
			if(!bPlay) return;
			delayTimeCount++;
			// This equality test fires once, as the counter passes delayTime. A non-positive delay
			// given to fadeOut has already set bPlayFadeOut.
			if(delayTimeCount == delayTime){
				bPlayFadeOut = true;
			}
			if(bPlayFadeOut){
				updateFadeOut();
			}
		}
		
		public void show(int betMoney){
			reset();
			setAlpha(1f);
			setChip(betMoney);
		}
		
		public void hide(){
			reset();
			setAlpha(0f);
		}
		
		/// <summary>
		/// Sets only the chip sprites' own alpha, leaving the widget alpha and the fade state
		/// unchanged.
		/// </summary>
		public void hideAll(){
			for(i = 0; i < listSprChips.Count; i++){
				listSprChips[i].alpha = 0f;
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
		
		public void removeCallBack(){
			if(onFadeOutFinished != null){
				onFadeOutFinished = null;
			}
		}

		/// <summary>
		/// The counter resets each time it reaches 1, so one fade step happens every frame.
		/// </summary>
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
		
		private bool isAlphaZero(){
			if(widget.alpha == 0f){
				return true;
			}
			return false;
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
		
		public void setChip(int value){
			// A negative bet is treated as zero, which produces no chips.
			if(value <= 0) value = 0;
			listChipOrder.Clear();
			// Bet units are worth 500 each. Example: value 33 gives 16500, split as one 10000, one
			// 5000, one 1000 and one 500, so listChipOrder becomes 3,2,1,0.
			totalMoney = value * 500;
			chipCounts[3] = totalMoney / 10000;
			totalMoney -= chipCounts[3] * 10000;
			
			chipCounts[2] = totalMoney / 5000;
			totalMoney -= chipCounts[2] * 5000;
			
			chipCounts[1] = totalMoney / 1000;
			totalMoney -= chipCounts[1] * 1000;
			
			chipCounts[0] = totalMoney / 500;
			totalMoney -= chipCounts[0] * 500;
			
			for(i = 3; i >= 0; i --){
				for(j = 0; j < chipCounts[i]; j ++){
					listChipOrder.Add(i);
				}
			}
			
			drawChip();
		}
		
		private void drawChip(){
			// The sprite list only ever grows. When there are fewer chips than before, the extra
			// sprites are hidden rather than removed.
			int chipCount = listChipOrder.Count - listSprChips.Count;
			int diffShowCount = listChipOrder.Count - currentShowCount;

			if(chipCount > 0){
				for(i = 0; i < chipCount; i++){
					listSprChips.Add(NGUITools.AddChild(gameObject, prefabChipSprite).GetComponent<UISprite>());
					listSprChips[listSprChips.Count-1].name = "chip" + (listSprChips.Count-1);
					// Each new sprite sits one depth above the previous one, and all sit above the
					// widget, so higher chips draw on top.
					listSprChips[listSprChips.Count-1].depth = widget.depth + listSprChips.Count;
				}
			}
			// Hides the sprites left over from the last draw. Example: 5 shown before and 2 now
			// gives indexes 4, 3 and 2 set to alpha zero.
			if(diffShowCount < 0){
				diffShowCount *= -1;
				for(i = 0; i < diffShowCount; i++){
					listSprChips[currentShowCount-i-1].alpha = 0f;
				}
			}
			currentShowCount = 0;
			
			for(i = 0; i < listChipOrder.Count; i ++){
				currentShowCount ++;
				listSprChips[i].alpha = 1f;
				// Each chip sits 4 units above the previous one.
				listSprChips[i].transform.localPosition = new Vector2(0f, i * 4);
				switch(listChipOrder[i]){
					case 0:
						listSprChips[i].spriteName = "chip_s1";
					break;
					case 1:
						listSprChips[i].spriteName = "chip_s2";
					break;
					case 2:
						listSprChips[i].spriteName = "chip_s3";
					break;
					case 3:
						listSprChips[i].spriteName = "chip_s4";
					break;
				}
			}
		}
		
	}
}

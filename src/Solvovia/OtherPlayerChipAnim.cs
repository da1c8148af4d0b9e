/*
 * Animates one bet by another player: a chip stack and a name label fly from a start point to a
 * target, then fade out, and the object hands itself back to its OtherPlayerChipMag pool. show
 * sets the content and callbacks and starts the flight. Update eases the transform with SmoothDamp
 * and calls flyFinished once it is within 0.1 units, which starts both fades with their own frame
 * delays. Each completion callback fires once with the bet area index and amount. stop clears the
 * callbacks and recovers the object at once; reset also ends the flight and hides both displayers.
 */
using UnityEngine;

namespace Solvovia{
	public class OtherPlayerChipAnim : MonoBehaviour {
		public OtherPlayerChipMag mother;

		//chip anim variable
		private float fSmoothTime = 0.2f;
		private Vector3 posTarget;
		private Vector3 velovity = Vector3.zero;
		public ChipsDisplayer chips;

		//Label anim variable
		public LabelDisplayer playerName;
		private int playerNameFadeDelay = 30;

		private bool bPlayFly;
		public Transform trans;

		private int betAreaIndex;
		private int betMoney;
		public onFinished chipFadeFinished;
		public onFinished nameFadeFinished;
		private int depth;
		private int chipFadeDelay;
		
		public delegate void onFinished(int betAreaIndex, int betMoney);
		
		//------------------------------------interface-------------------------------------------
		public void init(OtherPlayerChipMag mother){
			this.mother = mother;
		}
		public int getDepth(){
			return depth;
		}
		
		public void setDepth(int depth){
			this.depth = depth;
			playerName.setDepth(depth);
		}
		
		void Update () {
			if(bPlayFly){
				// flyFinished guards on bPlayFly, so it runs once even though the object is still
				// moved during that frame.
				if(Vector3.Distance(trans.position ,posTarget) < 0.1f){
					flyFinished();
				}
				// SmoothDamp needs velovity kept between frames; it is carried over from earlier
				// flights and is not reset in playFly.
				trans.position = Vector3.SmoothDamp(trans.position, posTarget, ref velovity, fSmoothTime);
			}
		}
		
		public void show(int betAreaIndex, string playerName, int betMoney, Vector2 init, Vector2 target, onFinished chipFadeOutFinished, onFinished nameFadeOutFinished){
			this.betAreaIndex = betAreaIndex;
			this.betMoney = betMoney;
			this.playerName.show(playerName);
			chips.show(betMoney);
			setChipFadeFinished(chipFadeOutFinished);
			setNameFadeFinished(nameFadeOutFinished);
			playFly(init, target);
		}

		public void setAnimValue(float smoothTime, int chipDelay, int playerNameDelay, float chipFadeAlpha, float playerNameFadeAlpha){
			setSmoothTime(smoothTime);
			setChipFadeDelay(chipDelay);
			setPlayerNameFadeDelay(playerNameDelay);
			setChipFadeAlpha(chipFadeAlpha);
			setPlayerNameFadeAlpha(playerNameFadeAlpha);
		}
		
		//----------------------------------anim variable set---------------------------------------
		
		private void setChipFadeFinished(onFinished callBack = null){
			// A null argument keeps the existing callback instead of clearing it.
			if(callBack != null){
				chipFadeFinished = callBack;
			}
		}
		
		private void setNameFadeFinished(onFinished callBack = null){
			if(callBack != null){
				nameFadeFinished = callBack;
			}
		}
		
		private void playFly(Vector3 init, Vector3 target){
			bPlayFly = true;
			trans.position = init;
			posTarget = target;
		}
		
		public void stop(){
			if(chipFadeFinished != null){
				chipFadeFinished = null;
			}
			if(nameFadeFinished != null){
				nameFadeFinished = null;
			}
			playerName.removeCallBack();
			chips.removeCallBack();
			// Returns the object to the manager's pool even if its flight or fades are still
			// running.
			recovery();
		}
		
		public void reset(){
			stop();
			bPlayFly = false;
			playerName.hide();
			chips.hide();
		}
		
		private void setSmoothTime(float smoothTime){
			// A negative smoothing time is clamped to zero.
			if(smoothTime < 0){
				smoothTime = 0;
			}
			fSmoothTime = smoothTime;
		}
		
		public void setChipFadeDelay(int delay){
			chipFadeDelay = delay;
		}
		
		public void setPlayerNameFadeDelay(int delay){
			playerNameFadeDelay = delay;
		}
		
		public void setChipFadeAlpha(float value){
			chips.setFadeAlpha(value);
		}
		
		public void setPlayerNameFadeAlpha(float value){
			playerName.setFadeAlpha(value);
		}
		
		//-------------------------------------------private----------------------------------------
		public void flyFinished(){
			if(bPlayFly){
				bPlayFly = false;
				// The chip and name fades run independently, each with its own delay counted in
				// frames.
				chips.fadeOut(chipFadeDelay, onChipFadeOutFinished);
				playerName.fadeOut(playerNameFadeDelay, onNameFadeOutFinished);
			}
		}
		
		private void onChipFadeOutFinished(){
			if(chipFadeFinished != null){
				chipFadeFinished(betAreaIndex, betMoney);
				chipFadeFinished = null;
			}
		}
		
		private void onNameFadeOutFinished(){
			if(nameFadeFinished != null){
				nameFadeFinished(betAreaIndex, betMoney);
				nameFadeFinished = null;
			}
			// Only the name fade's completion returns the object to the pool, whatever state the
			// chip fade is in.
			recovery();
		}

		private void recovery(){
			mother.recovery(gameObject);
		}
		
	}
}

/*
 * Plays the overlay messages shown above the slot grid: a game-over banner, a bonus-game banner
 * and a score display. Each one runs as an animation counted in frames inside Update. A public
 * show method hides every overlay, resets counter and picks animateType. Update then raises
 * counter once per frame and acts at fixed counts, so the timing follows the frame rate. The
 * banners slide in from x=960, then use the SceneChange instance to close and reopen around a
 * change to frame. Start plays an arrow effect on indices 0–18, and OnEffectFinished enables the
 * render target two seconds later while m_bFirstTime is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Public;

namespace Jaldezo {
	public class MessageShower : MonoBehaviour {
		public UISprite bonusGgameMessage;
		public UISprite gameOverMessage;
		public SceneChange shader;
		public ShowScoreMgr score;
		public CArrowEffectMgr 		m_ArrowEffect ;
		
		public UITexture			renderTarget;
		public UISprite				frame;
		public CHistoricalInfo		recorder;
			
		private bool				m_bFirstTime = false;
		public Texture emptyTexture;
		public Shader emptyShader;
		
		public RenderTexture renderTexture;
		public Shader renderShader;
		
		public GameControler grandmom;
		
		/// <summary>
		/// Selects the running sequence: 0 idle, 2 game-over banner, 3 bonus banner, 4 score;
		/// counter holds the frames elapsed in it.
		/// </summary>
		private int animateType;
		private int counter;
		private int destinationScore;
		
		public MessageShower (){
		}
		
		/// <summary>
		/// Scratch position for the sliding banner. The show methods set it to (960,0) and Update
		/// moves it 64 left per frame.
		/// </summary>
		private Vector3 tempLocation = new Vector3();
		private void Start(){
			disableAll();
			// Nineteen indices, the same count of cells that NormalGameMgr loops over.
			List<int> arrows = new List<int> ();
			for (int i=0; i<19; i++) {
				arrows.Add (i);
			}
			m_bFirstTime = true;
			// Stays hidden until ActiveRenderTargetDelayTime turns it back on after the arrow
			// effect finishes.
			NGUITools.SetActive(renderTarget.gameObject, false);
			m_ArrowEffect.PlayEffect (ref arrows);
		}
		
		private void Update(){
			//do something to excute the animation
			if (animateType == 0) {
				return;
			
			}
			if (animateType == 2) {
				if (counter == 0) {
					this.gameOverMessage.gameObject.SetActive(true);
				} else if (counter < 15) {
					// Counts 1 to 14 move the banner from 960 to 960-14*64=64. Count 15 matches no
					// branch, and count 16 snaps it to x=0.
					tempLocation.x -= 64.0F;
					this.gameOverMessage.gameObject.transform.localPosition = tempLocation;
				} else if (counter == 16) {
					tempLocation.x = 0.0F;
					this.gameOverMessage.gameObject.transform.localPosition = tempLocation;
				} else if (counter == 31) {
					// close() shrinks from size 10 by 0.5 per frame and stops after about 21
					// frames, so count 53 reopens just after it closes. open() takes about as
					// long, and count 83 hides the transition once it is done.
					this.shader.gameObject.SetActive(true);
					this.shader.close ();
				} else if (counter == 53) {
					// The game-over path shows frame; the bonus path at count 53 hides it instead.
					this.frame.gameObject.SetActive(true);
					this.gameOverMessage.gameObject.SetActive(false);
					this.shader.open ();
				} else if (counter == 83) {
					this.shader.gameObject.SetActive(false);
					animateType = 0;				
				}
				counter ++;
			} else if (animateType == 3) {
				if (counter == 0) {
					this.bonusGgameMessage.gameObject.SetActive(true);
				} else if (counter < 15) {
					tempLocation.x -= 64.0F;
					this.bonusGgameMessage.gameObject.transform.localPosition = tempLocation;
				} else if (counter == 16) {
					tempLocation.x = 0.0F;
					this.bonusGgameMessage.gameObject.transform.localPosition = tempLocation;
				} else if (counter == 31) {
					this.shader.gameObject.SetActive(true);
					this.shader.close ();
				} else if (counter == 53) {
					this.frame.gameObject.SetActive(false);
					this.bonusGgameMessage.gameObject.SetActive(false);
					this.shader.open ();
				} else if (counter == 83) {
					this.shader.gameObject.SetActive(false);
					animateType = 0;					
				}
				counter ++;
			} else if (animateType == 4) {
				//show score
				if (counter == 0) {
					if (shift) {
					score.SetShowScore(destinationScore);
					} else {
					score.SetShowScore(destinationScore);
					}
					this.score.gameObject.SetActive (true);
					
					// The sound index depends on whether the bonus game object is active in the
					// hierarchy.
					if(grandmom.bonusGame.gameObject.activeInHierarchy){
						grandmom.playSound(0,false);
					}else{
						grandmom.playSound(14,false);					
					}
					
				}
				else if (counter == (60+60)){
					this.score.gameObject.SetActive (false);
					animateType = 0;
				}
				counter ++;
			}
			
			
		}
		
		/// <summary>
		/// Calling this again mid-sequence restarts it from counter 0, because disableAll and the
		/// counter reset run first.
		/// </summary>
		public void showGameOver (){
			disableAll ();			
			this.tempLocation.x = 960.0F;
			this.tempLocation.y = 0.0F;
			this.gameOverMessage.gameObject.transform.localPosition = tempLocation;
			counter = 0;
			animateType = 2;
		}
		
		public void showBonusGame(){
			disableAll ();			
			this.tempLocation.x = 960.0F;
			this.tempLocation.y = 0.0F;
			this.bonusGgameMessage.gameObject.transform.localPosition = tempLocation;
			counter = 0;
			animateType = 3;
		}
		
		private bool shift;
		public void showScore(int score,bool ishift) {
			// A zero or negative score returns early and leaves any running sequence untouched.
			if (score <= 0) {
				return ;
			}
			shift = ishift;
			disableAll ();
			this.destinationScore = score;
			counter = 0;
			animateType = 4;
		}
		public void brow(List<int> fields){
			this.m_ArrowEffect.PlayEffect (ref fields);
		}
		public void brow(int field){
			this.m_ArrowEffect.PlayEffect (field);
		
		}
		
		/// <summary>
		/// Hides only the three overlays and the transition. It leaves frame and renderTarget as
		/// they are.
		/// </summary>
		private void disableAll(){
			this.bonusGgameMessage.gameObject.SetActive (false);
			this.gameOverMessage.gameObject.SetActive (false);
			this.shader.gameObject.SetActive (false);
			this.score.gameObject.SetActive(false);
		}
		
		
		
		private void OnEffectCollision(int Index)
		{
			
		}
		
		/// <summary>
		/// Schedules the render target to appear only while m_bFirstTime is set.
		/// </summary>
		private void OnEffectFinished(int Index)
		{
			if(m_bFirstTime)
			{
				StartCoroutine(ActiveRenderTargetDelayTime(2));
			}
			
		}
		
		IEnumerator ActiveRenderTargetDelayTime( float Seconds)
		{
			yield return new WaitForSeconds( Seconds);
			
			NGUITools.SetActive(renderTarget.gameObject, true);
		}
		
		/// <summary>
		/// Swaps in the empty texture and shader and hides the target. changeTo3DTarget reverses
		/// this with the render texture.
		/// </summary>
		public void changeToEmptyTarget(){
			renderTarget.gameObject.SetActive(false);
			renderTarget.mainTexture = this.emptyTexture;
			renderTarget.shader = this.emptyShader;
		
		}
		
		public void changeTo3DTarget(){
			renderTarget.gameObject.SetActive(true);
			renderTarget.mainTexture = this.renderTexture;
			renderTarget.shader = this.renderShader;
		
		}
	}
}

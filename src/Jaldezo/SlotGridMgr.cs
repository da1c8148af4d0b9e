/*
 * Animates one reel cell with two stacked sprites: frame0 at mainItemPosition and frame1 one item
 * height (104) above it. They scroll down and wrap in MoveRelative. GridStatus picks the per-frame
 * behaviour. 1 speeds up to 45 per frame, 2 slows until finalIcon is loaded, and 3 damps a sine
 * wobble around the final position. 4 and 6 step sprite-sheet animations every other frame, and 5
 * is a short drop used by Spin2. The public methods only set state and flags while Update does the
 * moving; 0 is idle, which NormalGameMgr polls.
 */
using UnityEngine;

namespace Jaldezo {
	public class SlotGridMgr : MonoBehaviour {
		public UISprite frame0;
		public UISprite frame1;
		public UISprite hokaMovie;
		public UISprite backLight;
		public bool noBox = false;
		
		/// <summary>
		/// Distance scrolled per icon. Every speed stays below it (45 at most, or halfPosition 52
		/// in state 5), so a single wrap per frame is enough.
		/// </summary>
		private float m_ItemSize = 104.0F;
		private float Accelerator = 4.0F;
		private float m_Speed;
		private Vector3 mainItemPosition = Vector3.zero;
		private Vector3 subItemPosition = Vector3.zero;
		
		
		private bool backgroundAnimate = false;
		
		private int animateCounter = 0;
		private bool slowDown = false;
		
		//0.不动弹
		//1.正常旋转
		//2.向结束那边慢慢靠近
		//3.摇晃
		public int GridStatus= 0;
		
		/// <summary>
		/// Maps finalIcon 0–7 to a sprite-name prefix; any other value keeps the previous prefix.
		/// </summary>
		void setupCurrentIcon(){
			if(finalIcon==0){
				iconHead = "shield_";
			}else if(finalIcon==1){
				iconHead = "wallet_";
			}else if(finalIcon==2){
				iconHead = "cross_";
			}else if(finalIcon==3){
				iconHead = "baron_";
			}else if(finalIcon==4){
				iconHead = "bishop_";
			}else if(finalIcon==5){
				iconHead = "MaryAnn_";
			}else if(finalIcon==6){
				iconHead = "RobinHood_";
			}else if(finalIcon==7){
				iconHead = "box_";
			}
			
		
		}
		string iconHead;
		/// <summary>
		/// Gives frame1 a random icon 0–5 (the upper bound is exclusive) and keeps frame0's icon.
		/// It sets speed 1, returns to position 0 and hides backLight.
		/// </summary>
		public void Reset () {
			this.hokaMovie.alpha =0;
			frame1Icon = UnityEngine.Random.Range(0,6) ;
			this.frame0.spriteName = (this.frame0Icon).ToString();
			this.frame1.spriteName = (this.frame1Icon).ToString();
			
			m_Speed = 1f;
			mainItemPosition = Vector3.zero;
			backLight.gameObject.SetActive(false);
			MoveRelative();
		}
		
		private int frame0Icon;
		private int frame1Icon;
		public int finalIcon = 0;
		private float halfPosition;
		public void directSetFrame(int icon){
		
			frame0Icon = icon;
			frame0.spriteName = frame0Icon.ToString();
			frame0.alpha = 1;
		}
		
		public void directSetFrameByFinal(){
			frame0Icon = finalIcon;
			frame0.spriteName = frame0Icon.ToString();
			frame0.alpha = 1;
		}
		
		void Start(){
			// halfPosition is computed here and is needed as the state-5 speed cap.
			frame0Icon = UnityEngine.Random.Range(0,6) ;
			halfPosition = this.m_ItemSize/2;
			this.Reset();
			
		}
		// Update is called once per frame
		private int tempr;
		void Update () {
			//animate 
			if (GridStatus == 0) {
				//not animate
				return ;
			} else	if (GridStatus == 1) {
				// Spin sets the speed to -15, so the strip first moves up (speeds -11, -7, -3)
				// before turning down at 1. It reaches the 45 cap about 11 frames later.
				m_Speed=m_Speed + Accelerator;
				if(m_Speed>45){
					m_Speed = 45;
				}
				mainItemPosition.y -= m_Speed;
				MoveRelative();
			} else	if (GridStatus == 2) {
				// Until the final icon is loaded, the speed shrinks by 0.8 per frame with a floor
				// of 5, for example 45, 36, 28.8 and so on. Afterwards it keeps that speed until
				// frame0 passes -104, then hands over to the wobble.
				if(finalChanged){
					mainItemPosition.y -= m_Speed;
					MoveRelative();
					
					if(mainItemPosition.y <= -m_ItemSize)
					{
						GridStatus = 3;
						this.Shaking ();
					}
				}else{
					this.toFinalSignal = true;
					m_Speed=m_Speed*0.8f;
					if(m_Speed<5){
						m_Speed = 5;
					}
					mainItemPosition.y -= m_Speed;
					MoveRelative();
				}
			} else if (GridStatus == 3) {
				
				// Each Shaking call multiplies the speed by 0.8. From the floor of 5 it falls
				// below 0.5 after about 11 calls, which leaves the cell idle with frame1 at y=0.
				this.Shaking ();
				if(this.backgroundAnimate){
				}
				
				if (m_Speed < 0.5f) {
					GridStatus = 0;
				}
			} else if(GridStatus == 4){
				// slowDown flips every frame, so the counter advances on every other frame. Counts
				// 1–29 step both sheets with names zero-padded below 10 (count 5 gives
				// "frame_05"). Counts 30–31 step only backLight, and 32 hides it and returns to
				// idle.
				slowDown = !slowDown;
				if(slowDown){
				animateCounter ++;
				if(animateCounter<=29){
					if(animateCounter==1){
					backLight.gameObject.SetActive(true);
					this.setupCurrentIcon();
					// Icons 0–5 play on the hokaMovie overlay with frame1 hidden; icons 6 and 7
					// animate frame1 itself.
					if(finalIcon<6){
					frame1.alpha =0;
					hokaMovie.alpha = 1;
					}
					}
					
						if(animateCounter<10){
							this.backLight.spriteName = "frame_0"+animateCounter;
							if(finalIcon<6){
							this.hokaMovie.spriteName = this.iconHead+"0"+animateCounter;
							}else{
							this.frame1.spriteName = this.iconHead+"0"+animateCounter;								
							}
						}else{
							this.backLight.spriteName = "frame_"+animateCounter;
							if(finalIcon<6){
							this.hokaMovie.spriteName = this.iconHead+animateCounter;
							}else{
							this.frame1.spriteName = this.iconHead+animateCounter;								
							}
						}
					
				}else if(animateCounter<32){
					this.backLight.spriteName = "frame_"+animateCounter;
				}else if(animateCounter == 32){
					backLight.gameObject.SetActive(false);
					GridStatus = 0;
				}
				}
			}else if(GridStatus == 5){
				// The speed grows 4, 8, 12 and so on from 0, so y goes 0, -4, -12, -24, -40, -60,
				// -84, -112. Frame 7 passes -104 and enters the wobble.
				m_Speed=m_Speed + Accelerator;
				if(m_Speed>halfPosition){
					m_Speed = halfPosition;
				}
				mainItemPosition.y -= m_Speed;
				MoveRelative();
				
				if(mainItemPosition.y <= -m_ItemSize)
				{
					GridStatus = 3;
					this.Shaking ();
				}
				if(this.backgroundAnimate){
				}
				
			}else if(GridStatus == 6){
				// Advances every other frame, renaming frame1 from the finalIcon prefix, and
				// becomes idle at count 44.
				slowDown = !slowDown;
				if(slowDown){
				animateCounter ++;
					if(animateCounter==1){
						this.setupCurrentIcon();
					}
					if(animateCounter<10){
						
							this.frame1.spriteName = this.iconHead+"0"+animateCounter;
						}else{
							this.frame1.spriteName = this.iconHead+animateCounter;
						}
					if(animateCounter==44){
						GridStatus = 0;
					}
					
					
				}
			}
			
		}

		
		/// <summary>
		/// Clearing both flags makes each wrap load a random icon again.
		/// </summary>
		public void Spin () {
			backgroundAnimate = false;
			this.toFinalSignal = false;
			this.finalChanged = false;
			m_Speed = -15.0F;
			GridStatus = 1;
		}
		/// <summary>
		/// frame1 already shows finalIcon. Because finalChanged is set, MoveRelative never wraps,
		/// and state 5 just drops frame1 into place.
		/// </summary>
		public void Spin2 () {
			this.backgroundAnimate = true;
			this.toFinalSignal = true;
			this.finalChanged = true;
			this.frame1.spriteName = (finalIcon).ToString();
			this.MoveRelative ();
			m_Speed = 0F;
			GridStatus = 5;
		}
		
		/// <summary>
		/// Hides frame0 and the overlay, shows frame1 one item above position 0, and stores the
		/// icon that Spin2 will display.
		/// </summary>
		public void prepareComplement(int ifinalIcon){
			if (frame1 != null) {
				frame1.alpha = 1;
			}
			if (frame0 != null) {
				frame0.alpha = 0;
			}
			if (hokaMovie != null) {
				hokaMovie.alpha = 0;
			}
			mainItemPosition.y = 0;
			this.MoveRelative();
			
			this.finalIcon = ifinalIcon;
		}
		private bool toFinalSignal;
		
		private bool finalChanged;
		/// <summary>
		/// Only a spinning cell (state 1) can be stopped; calls in any other state are ignored.
		/// </summary>
		public void Stop() {
			if (GridStatus != 1) {
				return;
			}
			GridStatus = 2;
		}
		
		public void playMovie(){
			if(GridStatus!=0){
				return ;			
			}
			animateCounter = 0;
			slowDown = false;
			GridStatus = 4;
		}
		
		public void playBonusMovie(){
			// Only cells whose finalIcon is 7 play the bonus sequence, and only when idle.
			if(this.finalIcon!=7){
				return;
			}
			if(GridStatus!=0){
				return ;			
			}
			animateCounter = 0;
			slowDown = false;
			GridStatus = 6;
			
		}
		
		/// <summary>
		/// The wobble angle in radians. It goes back to 0 when the final icon is loaded and rises
		/// by 1 per Shaking call.
		/// </summary>
		private double degree;
		
		void Shaking(){
			m_Speed *= 0.8f;
			mainItemPosition.y =(float)( -m_ItemSize + (m_Speed * System.Math.Sin(degree)));
			degree ++;
			MoveRelative();
		}
		
		/// <summary>
		/// Once frame0 has scrolled a full item down (for example y=-110 becomes -6), frame1's icon
		/// moves into frame0 and frame1 gets a new one. That is either a random icon unlike the
		/// previous frame1 icon, 0–6 with noBox and 0–7 otherwise, or finalIcon when toFinalSignal
		/// is set, which also sets finalChanged and ends wrapping.
		/// </summary>
		void MoveRelative () {
			if ((mainItemPosition.y <= -m_ItemSize)&&(!this.finalChanged)) {
				mainItemPosition.y += m_ItemSize;
				frame0Icon = frame1Icon; 
				if (!this.toFinalSignal) {
				if (this.noBox) {
						do {
							tempr = Random.Range (0, 7); //7 not included
						} while (tempr == frame1Icon);//repeated	
					} else {
						do {
							tempr = Random.Range (0, 8);//8 not included
						} while (tempr == frame1Icon);//repeated	
					}
				}else{
					this.degree = 0;
					tempr = this.finalIcon;
					this.finalChanged = true;
				}
				
				frame1Icon = tempr;
				if (frame0 != null) {
					frame0.spriteName = frame0Icon.ToString();
					frame0.alpha = 1;
				}
				if (frame1 != null) {
					frame1.spriteName = frame1Icon.ToString();
				}
				
				
			}
				// frame1 is always kept one item height above frame0.
				subItemPosition.y = mainItemPosition.y + m_ItemSize;
			
			if (frame0 != null) {
				frame0.gameObject.transform.localPosition = mainItemPosition;
			}
			
			if (frame1 != null) {
				frame1.gameObject.transform.localPosition = subItemPosition;
			}
		}
	}
}

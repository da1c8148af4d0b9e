/*
 * Runs the reels of a 19-cell slot grid as a state machine counted in frames and keyed by
 * gameStatus. spinByOrder starts a spin only from idle, and the cells start in three waves. The
 * machine then waits until stopAfter2Second has stored each cell's final icon and set
 * serverSignal, waits 35 more frames, and stops the cells in the same three waves. State 5 sums
 * every SlotGridMgr.GridStatus; once the sum is zero it returns to idle and calls
 * mother.callBackNormalFrameAllStoped. Other paths re-spin chosen cells, play per-cell movies and
 * slide the whole grid in or out.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Jaldezo{
	public class NormalGameMgr : MonoBehaviour {
		
		public List<SlotGridMgr> m_AllSlotMgr = new List<SlotGridMgr>();
		
		public UISprite[] lightFrames;
		
		/// <summary>
		/// frameData needs an entry for each cell. Reset randomises frame1 first, then
		/// directSetFrame fixes the icon shown in frame0.
		/// </summary>
		public void directSetAllFrame(int[] frameData){
			for (int i = 0; i < m_AllSlotMgr.Count; i ++) {
				this.m_AllSlotMgr[i].Reset();
				this.m_AllSlotMgr[i].directSetFrame(frameData[i]);
			}
		
		}
		public GameControler mother;
		
		/// <summary>
		/// One flag per cell. prepareBrowTheseLocation sets it, and state 6 reads it to decide
		/// which cells to re-spin.
		/// </summary>
		private bool[] complementLocations=new bool[19];
		/// <summary>
		/// Each cell needs its backLight before its own Reset touches it, and lightFrames must be
		/// at least as long as m_AllSlotMgr.
		/// </summary>
		private void Awake() {
			
			for (int i = 0; i < m_AllSlotMgr.Count; i ++) {
				this.m_AllSlotMgr[i].backLight = lightFrames[i];
				}
			
		}
		
		
		
		/// <summary>
		/// States: 0 idle, 1 start waves, 2 wait for server, 3 delay, 4 stop waves, 5 wait for all
		/// cells idle, 6 re-spin flagged cells, 7 slide out, 8 slide in, 9 count only.
		/// </summary>
		private int gameStatus = 0;
		
		
		//这个函数什么时候调用呢？是在一切的背景图准备好了，点击了滚动之后触发。
		public void spinByOrder() {
			// serverSignal is cleared before the idle check, so a stale signal is dropped even
			// when the spin request is ignored.
			serverSignal = false;
			if (gameStatus != 0) {
				return;
			}
			animateCount = 0;
			gameStatus = 1;
		
		}
		//此时服务器响应回来。
		public void stopAfter2Second(int[] fields){
			// fields needs an entry per cell. Every finalIcon is set before serverSignal, so the
			// cells have their targets before any Stop in state 4.
			for(int i =0 ;i <m_AllSlotMgr.Count ;i++){
				this.m_AllSlotMgr[i].finalIcon = fields[i];
			}
			serverSignal = true;
		}
		
		public void resetComplement(){
			for(int i =0;i<19;i++){
				complementLocations[i]=false;
			}
		}
		
		/// <summary>
		/// Places nextIcon on the cell and flags it; the cell's actual spin comes later through
		/// Spin2.
		/// </summary>
		public void prepareBrowTheseLocation(int location,int nextIcon){
		m_AllSlotMgr[location].prepareComplement(nextIcon);
		complementLocations[location] = true;
		
		}
		
		/// <summary>
		/// Spins one cell at once without changing gameStatus.
		/// </summary>
		public void spinComplement(int location){
			m_AllSlotMgr[location].Spin2();
			
		}
		
		/// <summary>
		/// Goes straight to waiting for every cell to reach GridStatus 0.
		/// </summary>
		public void spinComplement(){
		animateCount = 0;
		gameStatus = 5;
		}
		
		
		/// <summary>
		/// fields needs 19 entries. Cells that are not idle ignore playMovie.
		/// </summary>
		public void fieldsPlayMovie(bool[] fields){
			for(int i =0;i<19;i++){
				if(fields[i]){
					m_AllSlotMgr[i].playMovie();
				}
			}
		}
		
		public void bonusFieldsPlayMovie(bool[] fields){
			for(int i =0;i<19;i++){
				if(fields[i]){
					m_AllSlotMgr[i].playBonusMovie();
				}
			}
		}
		
		
		
		private Vector3 animatePostion = new Vector3();
		/// <summary>
		/// Slides left by 50 per frame from x=0. After 20 frames x=-1000 is clamped to -960 and the
		/// object is deactivated.
		/// </summary>
		public void moveOut(){
			base.gameObject.SetActive(true);
			animatePostion.x = 0;
			transform.localPosition = animatePostion;
			animateCount = 0;
			gameStatus = 7;
		}
		
		/// <summary>
		/// Slides right by 50 per frame from -960. The 20th frame reaches 40, which is clamped to
		/// 0, and the object stays active.
		/// </summary>
		public void moveIn(){
			base.gameObject.SetActive(true);
			animatePostion.x = -960;
			transform.localPosition = animatePostion;
			animateCount = 0;
			gameStatus = 8;
		}
		
		private int animateCount;
		private int temp;
		/// <summary>
		/// The AudioSource returned when the spin starts; it is stopped with the third stop wave.
		/// </summary>
		public UnityEngine.AudioSource ronningBG;
		
		private bool serverSignal;
		void Update () {
			if (gameStatus == 0) {
				return;
			} else if (gameStatus == 1) {
				animateCount++;
				// Three waves at counts 1, 10 and 20 start 8, 8 and 3 cells, 19 in all. The stop
				// waves in state 4 use the same groups.
				if (animateCount == 1) {
					
					if (grandmom != null) {
						ronningBG = grandmom.playSound(6,false);
					}
					
					m_AllSlotMgr[0].Spin ();
					m_AllSlotMgr[5].Spin ();
					m_AllSlotMgr[10].Spin ();
					m_AllSlotMgr[15].Spin ();
					
					m_AllSlotMgr[4].Spin ();
					m_AllSlotMgr[9].Spin ();
					m_AllSlotMgr[14].Spin ();
					m_AllSlotMgr[18].Spin ();
					
					
					
					
					
				} else if (animateCount == 10) {
					
					m_AllSlotMgr[1].Spin ();
					m_AllSlotMgr[6].Spin ();
					
					m_AllSlotMgr[11].Spin ();
					m_AllSlotMgr[16].Spin ();
					
					m_AllSlotMgr[3].Spin ();
					m_AllSlotMgr[8].Spin ();
					
					
					m_AllSlotMgr[13].Spin ();
					m_AllSlotMgr[17].Spin ();
					
					
					
					
				} else if (animateCount == 20) {
					
					m_AllSlotMgr[2].Spin ();
					m_AllSlotMgr[7].Spin ();
					
					m_AllSlotMgr[12].Spin ();
					
				} else if (animateCount == 21) {
					gameStatus = 2;
				}
			} else if(gameStatus==2){
					//这里是等到服务器的响应。等待响应，到了响应之后，停下来，
					if(this.serverSignal){
						animateCount = 0;
						gameStatus = 3;
					}
					
				
			} else if (gameStatus == 3) {
				animateCount ++;
				// A fixed 35-frame pause between the server reply and the first stop wave.
				if(animateCount==35){
					animateCount = 0;
					gameStatus = 4;
				}
				
			} else if (gameStatus == 4) {
				animateCount++;
				if (animateCount == 1) {
					if (grandmom != null) {
						grandmom.playSound(15,false);
					}
					// Stop only takes effect on cells still in GridStatus 1; each stopped cell
					// then slows and lands on its finalIcon.
					m_AllSlotMgr[0].Stop();
					m_AllSlotMgr[5].Stop();
					m_AllSlotMgr[10].Stop();
					m_AllSlotMgr[15].Stop();

					m_AllSlotMgr[4].Stop();
					m_AllSlotMgr[9].Stop();
					m_AllSlotMgr[14].Stop();
					m_AllSlotMgr[18].Stop();
					
					
					
					
					
				} else if (animateCount == 10) {
					if (grandmom != null) {
						grandmom.playSound(15,false);
					}
					m_AllSlotMgr[1].Stop();
					m_AllSlotMgr[6].Stop();
					
					m_AllSlotMgr[11].Stop();
					m_AllSlotMgr[16].Stop();
					
					m_AllSlotMgr[3].Stop();
					m_AllSlotMgr[8].Stop();


					m_AllSlotMgr[13].Stop();
					m_AllSlotMgr[17].Stop();
					
				} else if (animateCount == 20) {
					if (ronningBG != null) {
						ronningBG.Stop();
					}
					m_AllSlotMgr[2].Stop();
					m_AllSlotMgr[7].Stop();
					
					m_AllSlotMgr[12].Stop();
					if (grandmom != null) {
						grandmom.playSound(15,false);
					}
				} else if (animateCount == 21) {
					gameStatus = 5;
				}
			} else if (gameStatus == 5) {
				//before turn into the Idle condition, should check all Item,
				//direct to the GameStatus = 0
				animateCount = 0;
				// Any cell with a nonzero GridStatus keeps the sum above zero; only an all-idle
				// grid ends the spin.
				for(temp=0;temp<m_AllSlotMgr.Count;temp++){
					animateCount += m_AllSlotMgr[temp].GridStatus;
					
				}
				
				if(animateCount==0){
					animateCount = 0;
					gameStatus = 0;
					if(this.mother!=null){
						mother.callBackNormalFrameAllStoped();
					}
				}
				
			}else if(gameStatus == 6){//Complement
				// Handles one cell index per frame, 0 to 18, spinning those flagged. At 19 it goes
				// to state 5 to wait for them to settle.
				if(this.animateCount<19){//上去一个接一个的开闭
					if(complementLocations[animateCount]){
						m_AllSlotMgr[animateCount].Spin2();
					}
				}else if(animateCount==19){
					animateCount = 0;
					gameStatus = 5;
					return;
				}
				animateCount ++;
			}else if(gameStatus ==7){//moveout
				animatePostion.x -= 50;
				if(animatePostion.x<=-960){
				animatePostion.x = -960;
				base.gameObject.SetActive(false);
				gameStatus = 0;
				}
				transform.localPosition = animatePostion;
			}else if(gameStatus ==8){//movein
				animatePostion.x += 50;
				if(animatePostion.x>=0){
				animatePostion.x = 0;
				gameStatus = 0;
				}
				transform.localPosition = animatePostion;
			}else if(gameStatus==9){
				animateCount ++;
			}
		}
		
		public GameControler grandmom;
		/// <summary>
		/// Returns to idle at once and shows each cell's finalIcon in frame0.
		/// </summary>
		public void reset() {
			gameStatus = 0;
			for (int i = 0; i < m_AllSlotMgr.Count; i ++) {
				m_AllSlotMgr[i].Reset();
				m_AllSlotMgr[i].directSetFrameByFinal();
			}
		
		}
	}
}

/*
 * Queues bets by other players and plays them as chip animations drawn from a pool. addData
 * appends a record. While play is active, Update releases the first record after a random frame
 * gap, and show spawns one OtherPlayerChipAnim for each bet area with a positive amount, all
 * flying from the same random start. Animations come back through recovery, which returns them to
 * m_pool and removes them from the active list. stop clears the queue and cuts running animations
 * short; reset also hides them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Solvovia{
	public class OtherPlayerChipMag : MonoBehaviour {
		public Transform[] initPos;
		public Transform[] targetPos;
		public GameObject m_prefabOtherPlayerChip;
		
		/// <summary>
		/// Idle objects ready for reuse. m_listOtherPlayerAnim holds every instance ever created,
		/// for stop and reset; m_listCurrentOtherPlayerAnim holds those on screen, for depth.
		/// </summary>
		Queue<GameObject> m_pool = new Queue<GameObject>();
		List<OtherPlayerChipAnim> m_listOtherPlayerAnim = new List<OtherPlayerChipAnim>();
		public List<playerBetData> listPlayerBetData = new List<playerBetData>();

		private int tick;
		private int ranTick = 1;
		private bool bPlay;

		private int playerNameBasicDepth = 60;
		private int minRanTick = 0;
		private int maxRanTick	= 20;
		private int basicTick = 10;
		private float smoothTime = 0.15f;
		private int chipDelay = 40;
		private int playerNameDelay = 40;
		private float chipFadeAlpha = 0.1f;
		private float playerNameFadeAlpha = 0.1f;

		List<OtherPlayerChipAnim> m_listCurrentOtherPlayerAnim = new List<OtherPlayerChipAnim>();

		public class playerBetData{
			public string playerName;
			public int[] betMoney;
			public OtherPlayerChipAnim.onFinished chipFadeFinished;
			public OtherPlayerChipAnim.onFinished nameFadeFinished;

			public playerBetData(string playerName, int[] betMoney, OtherPlayerChipAnim.onFinished chipFadeFinished, OtherPlayerChipAnim.onFinished nameFadeFinished){
				this.playerName = playerName;
				this.betMoney = betMoney;
				this.chipFadeFinished = chipFadeFinished;
				this.nameFadeFinished = nameFadeFinished;
			}
		}
		
		//------------------------------------interface-------------------------------------------
		
		public void init(){
			
		}
		
		public void addData(string playerName, int[] betMoney, OtherPlayerChipAnim.onFinished chipFadeFinished, OtherPlayerChipAnim.onFinished nameFadeFinished){
			playerBetData data = new playerBetData(playerName, betMoney, chipFadeFinished, nameFadeFinished);
			listPlayerBetData.Add(data);
		}
		
		void Update () {
			if(!bPlay) return;
			if(listPlayerBetData.Count <= 0) return;
			tick ++;
			// The first release comes 10 frames after play. Each later gap is basicTick plus
			// Random.Range(minRanTick, maxRanTick) with the upper bound excluded, so 10 to 29
			// frames by default.
			if(tick == ranTick){
				tick = 0;
				ranTick = basicTick + Random.Range(minRanTick, maxRanTick);
				show(listPlayerBetData[0]);
				listPlayerBetData.RemoveAt(0);
			}
		}
 		public void show(playerBetData data){
			string playerName = data.playerName;
			int[] betMoney = data.betMoney;
			Vector2 init = getInitPos();
			Vector2 target;
			// Expects at least five entries in betMoney, one per bet area index 0..4, matching
			// targetPos.
			for(int i = 0; i < 5; i ++){
				if(betMoney[i] > 0){
					target = getTargetPos(i);
					// Each bet area gets its own animation, but all of them share the record's
					// player name, start point and callbacks.
					showAndFly(i, playerName, betMoney[i], init, target, data.chipFadeFinished, data.nameFadeFinished);
				}
			}
		}
		
		public void play(){
			bPlay = true;
			tick = 0;
			ranTick = 10;
		}
		
		public void stop(){
			if(bPlay){
				bPlay = false;
				tick = 0;
				
				listPlayerBetData.Clear();
				
				// Each stop() also calls recovery, which puts the instance back into the pool.
				for(int i = 0; i < m_listOtherPlayerAnim.Count; i ++) {
					m_listOtherPlayerAnim[i].stop();
				}
			}				
		}
		
		public void reset(){
			bPlay = false;
			tick = 0;
			
			listPlayerBetData.Clear();
			
			for(int i = 0; i < m_listOtherPlayerAnim.Count; i ++) {
				m_listOtherPlayerAnim[i].reset();
			}
		}
		
		public void showAndFly(int betAreaIndex, string playerName, int betMoney, Vector2 init, Vector2 target, OtherPlayerChipAnim.onFinished chipFadeFinished, OtherPlayerChipAnim.onFinished nameFadeFinished){
			GameObject go = null;
			OtherPlayerChipAnim script = null;
			// Pooled objects are reused. New ones are parented here with unit scale and registered
			// once in m_listOtherPlayerAnim.
			if(m_pool.Count > 0){
				go = m_pool.Dequeue();
				script = go.GetComponent<OtherPlayerChipAnim>();
			}else{
				go = Instantiate(m_prefabOtherPlayerChip) as GameObject;
				go.transform.parent = transform;
				go.transform.localScale = new Vector3(1,1 ,1);
				script = go.GetComponent<OtherPlayerChipAnim>();
				script.init(this);
				m_listOtherPlayerAnim.Add(script);
			}
			int depth = getDepth();
			script.setDepth(depth);
			// The instance is added to the active list before show, so the next spawn's depth
			// accounts for it.
			m_listCurrentOtherPlayerAnim.Add(script);
			script.setAnimValue(smoothTime, chipDelay, playerNameDelay, chipFadeAlpha, playerNameFadeAlpha);
			script.show(betAreaIndex, playerName, betMoney, init, target, chipFadeFinished, nameFadeFinished);
		}
		
		public void recovery(GameObject go){
			// The Contains check keeps an object from being queued twice when both stop and fade
			// completion recover it.
			if(!m_pool.Contains(go)){
				m_pool.Enqueue(go);
			}
			OtherPlayerChipAnim otherPlayerChip = go.GetComponent<OtherPlayerChipAnim>();
			if(otherPlayerChip != null && m_listCurrentOtherPlayerAnim.Contains(otherPlayerChip)){
				m_listCurrentOtherPlayerAnim.Remove(otherPlayerChip);
			}
		}
		
		private Vector2 getInitPos(){
			Vector2 pos;
			float x, y;
			int ranIndex = 0;
			// Picks a random start transform and adds up to ±0.1 jitter to its world position.
			ranIndex = Random.Range(0, initPos.Length);
			x = initPos[ranIndex].transform.position.x;
			y = initPos[ranIndex].transform.position.y;
			x += Random.Range(-0.1f, 0.1f);
			y += Random.Range(-0.1f, 0.1f);
			pos = new Vector2(x, y);
			return pos;
		}
		
		private Vector2 getTargetPos(int targetIndex){
			Vector2 pos;
			float x = targetPos[targetIndex].transform.position.x;
			float y = targetPos[targetIndex].transform.position.y;
			// Each bet area has its own jitter range around its target.
			if(targetIndex == 0 || targetIndex == 1){
				x += Random.Range(0, 0.25f);
				y += Random.Range(-0.2f, 0f);
			}else if(targetIndex == 2){
				x += Random.Range(-0.18f, 0.2f);
				y += Random.Range(-0.02f, 0f);
			}else if(targetIndex == 3 || targetIndex == 4){
				x += Random.Range(0, 0.2f);
				y += Random.Range(-0.01f, 0.05f);
			}
			pos = new Vector2(x, y);
			return pos;
		}
		
		private int getDepth(){
			int depth = 0;
			if(m_listCurrentOtherPlayerAnim.Count == 0){
				depth = playerNameBasicDepth;
			}else{
				// Example: active depths of 60 and 62 give 64. Each label uses depth and depth+1,
				// so a step of 2 keeps neighbouring labels apart.
				depth = getMaxDepth() + 2;
			}
			return depth;
		}
		
		private int getMaxDepth(){
			// Starting at the base means the result is never below playerNameBasicDepth.
			int maxDepth = playerNameBasicDepth;
			int depth = 0;
			if(m_listCurrentOtherPlayerAnim.Count == 0){
				maxDepth = playerNameBasicDepth;
			}else{
				for(int i = 0; i < m_listCurrentOtherPlayerAnim.Count; i ++){
					depth = m_listCurrentOtherPlayerAnim[i].getDepth();
					if(depth > maxDepth){
						maxDepth = depth;
					}
				}
			}
			return maxDepth;
		}
		
		public void setBasicTick(int basicTick){
			// Restarts the frame counter toward the current gap.
			tick = 0;
			this.basicTick = basicTick;
		}
		
		public void setRanTick(int ranTick){
			tick = 0;
			// The upper bound of the random extra gap is clamped to 0..100.
			if(ranTick < 0){
				this.maxRanTick = 0;
			}else if(ranTick > 100){
				this.maxRanTick = 100;
			}else{
				this.maxRanTick = ranTick;
			}
		}
		
		public void setAnimSpeed(float speed){
			this.smoothTime = speed;
		}
		
		public void setChipDelay(int delay){
			this.chipDelay = delay;
		}
		
		public void setPlayerNameDelay(int delay){
			this.playerNameDelay = delay;
		}
		
		public void setChipFadeAlpha(float value){
			chipFadeAlpha = value;
		}
		
		public void setPlayerNameFadeAlpha(float value){
			playerNameFadeAlpha = value;
		}
		
	}
}

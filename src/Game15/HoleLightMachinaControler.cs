/*
 * Drives the lights of a board of 16 holes, indexed 0–15 and checked as a 4x4 grid of four rows,
 * four columns and two diagonals. A per-frame state machine in Update runs on animateType: phase 1
 * settles the lights after startRandom once gameInitial has delivered bar, return and bonus
 * positions, and phase 2 scores completed lines after the last ball. ballInHole records each ball
 * in the shared holeHited array and refreshes the near-complete-line suggestions. It switches to
 * phase 2 when mother reports all balls in. reset clears lights and hit state between rounds.
 */
using UnityEngine;

namespace Game15
{
	public class HoleLightMachinaControler : MonoBehaviour
	{
		public HoleLightMachina[] holeLights;
		public LightEffect[] numberLights;
		public LightEffect returnLight;
		public LightEffect barLight;
		
		public LineWinMachina lineAnimate;
		
		public MainMachine mother;
		
		/// <summary>
		/// True for each hole that counts toward a line, set either by a bonus position in
		/// gameInitial or by a ball in ballInHole; suggestions and line counting read only this
		/// array.
		/// </summary>
		public bool[] holeHited = new bool[16];
		/// <summary>
		/// Per-hole counter: each bonus entry adds 100 and each ball adds 1, so a bonus hole that
		/// also took one ball holds 101.
		/// </summary>
		public int[] m_aryHoleState = new int[16];
		/// <summary>
		/// Holes that would complete a line because the other three holes of that line are hit;
		/// rebuilt from scratch by setSuggest and turnOffSuggest.
		/// </summary>
		public bool[] suggestHole = new bool[16];
		/// <summary>
		/// Suggestion set from the previous setSuggest call, kept so the suggestion sound plays
		/// only when the set changes.
		/// </summary>
		private bool[] lastSuggestHole = new bool[16];
		/// <summary>
		/// Holes that belong to at least one completed line, filled by winType and read when the
		/// winning number lights flash.
		/// </summary>
		private bool[] winmap = new bool[16];
		
		/// <summary>
		/// 0 is idle, 1 waits for the random spin to settle, 2 runs the scoring sequence.
		/// </summary>
		private int animateType = 0;
		private int animateCount;
		
		/// <summary>
		/// Set by gameInitial; phase 1 cannot finish until it is true.
		/// </summary>
		private bool received = false;
		public int barAt;
		private int returnAt;
		
		public bool ballInBar = false;
		public bool ballInReturn = false;
		
		/// <summary>
		/// Last result of winType: 0 for no win, otherwise 1–9.
		/// </summary>
		public int type = 0;
		
		/// <summary>
		/// Score multiplier chosen by winType and applied to the bet at frame 60 of phase 2.
		/// </summary>
		private int currentRate;
		
		// Use this for initialization
		void Start ()
		{
		}
	
		// Update is called once per frame
		void Update ()
		{
			if (animateType == 0) {
				return;
			}
			if (animateType == 1) {
				animateCount++;
				// Needs both at least 61 frames of spin and the positions from gameInitial, so
				// data that arrives late simply extends the spin.
				if (animateCount > 60 && received) {
					for (int i = 0; i < 16; i++) {
						// The return check comes before the bar check, so if both positions share
						// an index that hole stops as return.
						if (i == returnAt) {
							holeLights [i].stopAtType (1, true);
						} else if (i == barAt) {
							holeLights [i].stopAtType (2, true);
						} else if (holeHited [i]) {
							numberLights [i].mysprite.spriteName = "light1_2";
							holeLights [i].stopAtType (0, false);
							holeLights [i].alwaysLightOn ();
							numberLights [i].keepLight ();
						} else {
							holeLights [i].stopAtType (0, false);
						}
					}
					setSuggest ();
					received = false;
					animateType = 0;
					
					// Only after every hole has its final light does control go back to mother so
					// the next ball can be hit.
					mother.resetToHitAt (0);
					mother.mother.readyToHit ();
					
				}
			} else if (animateType == 2) {
				animateCount++;
				// Phase 2 timeline: frame 30 evaluates lines, 60 pays, 140 finishes. With no win
				// animateCount jumps to 139, so the next frame reaches 140 and ends without ever
				// passing frame 60, and nothing is paid.
				if (animateCount == 30) {
					type = winType ();
					if (type > 0) {
						lineAnimate.startAnimate (type);
						for (int i = 0; i < 16; i++) {
							if (winmap [i]) {
								numberLights [i].mysprite.spriteName = "line03";
								numberLights [i].crazyLight2 ();
							}
						}
						mother.mother.playSound (9, false);
					} else {
						animateCount = 139;
					}
				} else if (animateCount == 60) {
					// Example: totalBetValue 10 with two completed lines gives currentRate 2 and a
					// bonus of 20, added both to m_iFinalScore and through AddScore.
					int bonus = mother.mother.controler.totalBetValue * currentRate;
					mother.mother.m_iFinalScore += bonus;
					mother.mother.controler.AddScore (bonus);
				} else if (animateCount == 140) {
					mother.ballInHoleEnd (ballInBar, ballInReturn);
					animateCount = 0;
					animateType = 0;
				}
				
			}
		}
		
		/// <summary>
		/// Applies the same positions as gameInitial but sets the final lights at once without a
		/// spin, then clears received so a later phase 1 does not settle on this data again.
		/// </summary>
		public void gameInitialReserved (int[] bonusPosition, int barPosition, int returnPosition)
		{
			gameInitial (bonusPosition, barPosition, returnPosition);
			received = false;
			
			for (int i = 0; i < 16; i++) {
				if (i == returnAt) {
					holeLights [i].stopAtType (1, true);
				} else if (i == barAt) {
					holeLights [i].stopAtType (2, true);
				} else if (holeHited [i]) {
					numberLights [i].mysprite.spriteName = "light1_2";
					holeLights [i].stopAtType (0, false);
					holeLights [i].alwaysLightOn ();
					numberLights [i].keepLight ();
				} else {
					holeLights [i].stopAtType (0, false);
				}
			}
		}
		
		/// <summary>
		/// Clears all hit state and number sprites, then marks each bonus position as hit. A null
		/// array leaves no hole pre-hit; a duplicate entry adds 100 twice; an index outside 0–15
		/// throws.
		/// </summary>
		public void gameInitial (int[] bonusPosition, int barPosition, int returnPosition)
		{
			
			this.barAt = barPosition;
			this.returnAt = returnPosition;
			for (int i = 0; i < this.holeHited.Length; i++) {
				numberLights [i].mysprite.spriteName = "light2_2";
				this.holeHited [i] = false;
				this.m_aryHoleState [i] = 0;
			}
			
			if (bonusPosition != null) {
				for (int i = 0; i < bonusPosition.Length; i++) {
					this.holeHited [bonusPosition [i]] = true;
					this.m_aryHoleState [bonusPosition [i]] += 100;
				}
			}
						
			received = true;
			
		}
		
		/// <summary>
		/// Starts the random change on all 16 hole lights and enters phase 1 from frame 0; Update
		/// stops them later.
		/// </summary>
		public void startRandom ()
		{
			for (int i = 0; i< 16; i++) {
				holeLights [i].startRandomTypeChange ();
			}
			animateCount = 0;
			animateType = 1;
		}
		
		/// <summary>
		/// Every hole lights its hole light at once except the bar and return holes, which light
		/// only when sequence is 15. ballInBar and ballInReturn are cleared and then set only on
		/// sequence 15.
		/// </summary>
		public void ballInHole (int sequence, int hole)
		{
			holeHited [hole] = true;
			// A second ball in the same hole increments the counter again; holeHited stays true.
			m_aryHoleState [hole]++;	
			numberLights [hole].mysprite.spriteName = "light2_2";
			
			if (hole == barAt || hole == returnAt) {
				if (sequence == 15) {
					holeLights [hole].alwaysLightOn ();
				}
			} else {
				holeLights [hole].alwaysLightOn ();
			}
			
			
			if (sequence == 15) {
				ballInBar = false;
				ballInReturn = false;
				
				if (hole == barAt) {
					ballInBar = true;
					barLight.keepLight ();
					mother.mother.playSound (10, false);
				} else if (hole == returnAt) {
					ballInReturn = true;
					returnLight.keepLight ();
					mother.mother.playSound (10, false);
				}
				
			}
			numberLights [hole].keepLight ();
		
			// Once mother reports all balls in, suggestion lights go off and phase 2 starts at
			// frame 0; otherwise the suggestions are recomputed for the new hit.
			if (mother.isAllBallInHole ()) {
				animateCount = 0;
				turnOffSuggest ();
				animateType = 2;
			} else {
				setSuggest ();
			}
		}
		
		/// <summary>
		/// Leaves animateType unchanged, so a running phase keeps going on the cleared state.
		/// </summary>
		public void reset ()
		{
			// Indexes holeLights with the same i, so holeLights must be at least as long as
			// numberLights.
			for (int i = 0; i < numberLights.Length; i++) {
				numberLights [i].turnOff ();
				holeLights [i].turnOff ();
			}
			returnLight.turnOff ();
			barLight.turnOff ();
			
			for (int i = 0; i < 16; i++) {
				suggestHole [i] = false;
				lastSuggestHole [i] = false;
			}
			for (int i = 0; i < this.holeHited.Length; i++) {
				this.holeHited [i] = false;
				this.m_aryHoleState [i] = 0;
			}
			
		}
		
		
		/// <summary>
		/// Checks all ten lines, lights each suggested hole, and plays sound 2 only if the set
		/// differs from the previous call.
		/// </summary>
		void setSuggest ()
		{
			
			for (int i = 0; i < 16; i++) {
				suggestHole [i] = false;
			}
			
			// Example: with holes 0, 1 and 3 hit and 2 not, this call marks hole 2 as suggested.
			almost (0, 1, 2, 3);
			almost (4, 5, 6, 7);
			almost (8, 9, 10, 11);
			almost (12, 13, 14, 15);
			almost (0, 4, 8, 12);
			almost (1, 5, 9, 13);
			almost (2, 6, 10, 14);
			almost (3, 7, 11, 15);
			almost (0, 5, 10, 15);
			almost (3, 6, 9, 12);
			
			for (int i = 0; i < 16; i++) {
				if (suggestHole [i]) {
					holeLights [i].suggestLightOn ();
					numberLights [i].slowFlash2 ();
				}
			}
			
			bool isSame = true;
			for (int i = 0; i < 16; i++) {
				isSame &= (suggestHole [i] == lastSuggestHole [i]);
			}
		
			if (!isSame) {
				mother.mother.playSound (2, false);
			}
			
			for (int i = 0; i < 16; i++) {
				lastSuggestHole [i] = suggestHole [i];
			}
					
		}
		
		/// <summary>
		/// Rebuilds the same suggestion set and turns those lights off; lastSuggestHole is not
		/// updated here.
		/// </summary>
		void turnOffSuggest ()
		{
			for (int i = 0; i < 16; i++) {
				suggestHole [i] = false;
			}
			
			almost (0, 1, 2, 3);
			almost (4, 5, 6, 7);
			almost (8, 9, 10, 11);
			almost (12, 13, 14, 15);
			almost (0, 4, 8, 12);
			almost (1, 5, 9, 13);
			almost (2, 6, 10, 14);
			almost (3, 7, 11, 15);
			almost (0, 5, 10, 15);
			almost (3, 6, 9, 12);
			
			for (int i = 0; i < 16; i++) {
				if (suggestHole [i]) {
					holeLights [i].turnOff ();
					numberLights [i].turnOff ();
				}
			}
		}
		
		/// <summary>
		/// Marks the one missing hole only when exactly three of the four holes are hit; with zero,
		/// two, three or four holes missing, nothing is marked.
		/// </summary>
		void almost (int f0, int f1, int f2, int f3)
		{
			if (!holeHited [f0] && holeHited [f1] && holeHited [f2] && holeHited [f3]) {
				suggestHole [f0] = true;
			} else if (holeHited [f0] && !holeHited [f1] && holeHited [f2] && holeHited [f3]) {
				suggestHole [f1] = true;
			} else if (holeHited [f0] && holeHited [f1] && !holeHited [f2] && holeHited [f3]) {
				suggestHole [f2] = true;
			} else if (holeHited [f0] && holeHited [f1] && holeHited [f2] && !holeHited [f3]) {
				suggestHole [f3] = true;
			}
		}
		
		void lined (int f0, int f1, int f2, int f3)
		{			
		}
		
		/// <summary>
		/// Rebuilds winmap, counts completed lines among the ten, and maps that count to a win type
		/// and currentRate. Zero or one line returns 0 with rate 0.
		/// </summary>
		private int winType ()
		{
			for (int i = 0; i < 16; i++) {
				winmap [i] = false;
			}
			
			currentRate = 0;
			
			// True when both diagonals are complete, covering the eight holes 0, 5, 10, 15, 3, 6,
			// 9 and 12.
			bool lvAll = holeHited [0] && holeHited [5] && holeHited [10]
				           		&& holeHited [15] && holeHited [3] && holeHited [6] && holeHited [9] && holeHited [12];
			
			int lineCount = 0;
			if (holeHited [0] && holeHited [1] && holeHited [2] && holeHited [3]) {
				winmap [0] = true;
				winmap [1] = true;
				winmap [2] = true;
				winmap [3] = true;
				lineCount++;
			}
			
			if (holeHited [4] && holeHited [5] && holeHited [6] && holeHited [7]) {
				winmap [4] = true;
				winmap [5] = true;
				winmap [6] = true;
				winmap [7] = true;
				lineCount++;
			}
			if (holeHited [8] && holeHited [9] && holeHited [10] && holeHited [11]) {
				winmap [8] = true;
				winmap [9] = true;
				winmap [10] = true;
				winmap [11] = true;
				lineCount++;
			}
			if (holeHited [12] && holeHited [13] && holeHited [14] && holeHited [15]) {
				winmap [12] = true;
				winmap [13] = true;
				winmap [14] = true;
				winmap [15] = true;
				lineCount++;
			}	
			
			if (holeHited [0] && holeHited [4] && holeHited [8] && holeHited [12]) {
				winmap [0] = true;
				winmap [4] = true;
				winmap [8] = true;
				winmap [12] = true;
				lineCount++;
			}
			if (holeHited [1] && holeHited [5] && holeHited [9] && holeHited [13]) {
				winmap [1] = true;
				winmap [5] = true;
				winmap [9] = true;
				winmap [13] = true;
				lineCount++;
			}
			if (holeHited [2] && holeHited [6] && holeHited [10] && holeHited [14]) {
				winmap [2] = true;
				winmap [6] = true;
				winmap [10] = true;
				winmap [14] = true;
				lineCount++;
			}	
			if (holeHited [3] && holeHited [7] && holeHited [11] && holeHited [15]) {
				winmap [3] = true;
				winmap [7] = true;
				winmap [11] = true;
				winmap [15] = true;
				lineCount++;
			}		
			
			if (holeHited [0] && holeHited [5] && holeHited [10] && holeHited [15]) {
				winmap [0] = true;
				winmap [5] = true;
				winmap [10] = true;
				winmap [15] = true;
				lineCount++;
			}
			
			if (holeHited [3] && holeHited [6] && holeHited [9] && holeHited [12]) {
				winmap [3] = true;
				winmap [6] = true;
				winmap [9] = true;
				winmap [12] = true;
				lineCount++;
			}	
			
			// Example: five lines that include both diagonals give rate 15 and type 5, while any
			// other five lines give rate 5 and type 4; nine or ten lines give rate 100 and type 9.
			if (lineCount == 2) {
				currentRate = 2;
				return 1;
			} else if (lineCount == 3) {
				currentRate = 3;
				return 2;
			} else if (lineCount == 4) {
				currentRate = 4;
				return 3;
			} else if (lineCount == 5 && !lvAll) {
				currentRate = 5;
				return 4;
			} else if (lineCount == 5 && lvAll) {
				currentRate = 15;
				return 5;			
			} else if (lineCount == 6) {
				currentRate = 24;
				return 6;
			} else if (lineCount == 7) {
				currentRate = 36;
				return 7;
			} else if (lineCount == 8) {
				currentRate = 48;
				return 8;
			} else if (lineCount > 8) {
				currentRate = 100;
				return 9;
			}
			return 0;
		}
	}
}

/*
 * Runs the bonus round as a state machine that moves one tick per tick() call. OpenBonus or
 * backBonus chooses the entry step, and every later step is timed from the moment SetGameStep
 * entered it. Each LIGHT spin ends, through the light wheel's Finish event, in WaitEnd, which
 * reads the landed slot as a loss, a bet multiplier or a free-game count. Wins run the SCORE
 * substeps and then spin again for the next award. Free games run a spine animation on MainGame,
 * and at END m_iFinishType and m_iFreeTime go out through BonusGameFinish. The choose wheel, spine
 * and word animations report back through the handlers wired in Start, so many steps advance from
 * callbacks rather than from timers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Public;
using System.Timers;

namespace Game29
{
	public class CBonusGame : MonoBehaviour
	{
		public delegate void	Delegate(int index, int freeGameTime = 0);
		/// <summary>
		/// Invoked when END is entered. It receives m_iFinishType (2 or 3 for free games from
		/// choose value 1 or 2, 4 after GAMEOVER, 0 when the choice was neither) and m_iFreeTime (5
		/// or 8 for free games).
		/// </summary>
		public Delegate	BonusGameFinish;

		/// <summary>
		/// SetGameStep enters every step and zeroes m_iTime, so each count compared against m_iTime
		/// in tick() is a number of ticks since that step began.
		/// </summary>
		private enum enumIBonusStep
		{
			STANDBY = 0,
			BONUSIN,
			BONUSLOOP,
			CHOOSESTOP,
			LOOPSTOP,
			ROLLREADY,
			FREEWAIT,
			FREEBACK,
			ROLL,
			LIGHT,
			DARK,
			WAITTIME,
			SCORE,
			FREEGAME,
			GAMEOVER,
			GOFREEGAME,
			END
		}

		private enumIBonusStep			m_eBonusStep;

		public	GameObject				bonus_light, bonus_in;
		public Animation				m_BonusInAnimation;
		public Animation				m_LightAnimation;
		public UIWidget					m_BonusInMsg;
		public UISprite					m_Nobet;
		public UISprite					m_Light_Light, m_Dark_Light;
		public CObjAlpha				m_wheelLight;
		public TurnTable				LightTurnTable;
		public CBonusTurnTable			m_ChooseTurnTable;
		public CWordAni					m_GameOverAni;
		public CRunScore				Score;
		public CParticleEffect			ParticleEffect;
		public Public.CGameControlMgr	m_GameControlMgr;
		public CFreeGameWordAni			m_bonus_Msg;
		public CObjAlpha				maskAlpha;

		/// <summary>
		/// Set by backBonus. A value of 2 shortens the FREEBACK wait to 30 ticks, and any other
		/// value waits 65; it is cleared when FREEBACK moves on.
		/// </summary>
		private int						m_iBackBonusIndex;
		private int						m_iWinMoney;
		private int						m_iWinAward;
		private int						m_Bet;
		private int						m_LightBet;
		private int						m_DarkBet;
		private int						m_iTime;
		private int						m_iScoreStep;
		/// <summary>
		/// m_iAwardTime and m_iChooseTime are cursors into m_aryAward and m_aryChoose. They must
		/// stay below the list counts wherever LIGHT, BONUSLOOP, WaitEnd or the bet checks read
		/// them.
		/// </summary>
		private int						m_iAwardTime;
		private int						ChooseIndex;
		private int						m_iChooseTime;
		private int						m_iFinishType;
		private int						m_iFreeTime;

		private List<int>				m_aryAward = new List<int>();
		private List<int>				m_aryChoose = new List<int>();
		private bool					m_bOpen;
		/// <summary>
		/// Set when the chosen side's bet is under 100. While it holds, the end of the spine and of
		/// choose animation 2 return to the wheel through backBonus(2) instead of starting free
		/// games.
		/// </summary>
		private bool					m_bErrorSide;

		public MainGame					m_mother;

		/// <summary>
		/// Lets ROLLREADY and FREEBACK switch to LIGHT only once, because their conditions use
		/// &gt;= and would otherwise stay true on later ticks.
		/// </summary>
		private bool					m_bROLLREADY;
		
		
		// MonoBehaviour
		
		void Start()
		{
			// Wheel stops, spine ends and word animations drive most step changes, so these
			// handlers are the round's main transitions.
			LightTurnTable.Finish += new TurnTable.Delegate(OnFinish);
			m_ChooseTurnTable.Finish += new CBonusTurnTable.Delegate(OnChooseFinish);
			m_ChooseTurnTable.PlayAniFinish += new CBonusTurnTable.AniDelegate(OnChooseAniFin);
			m_mother.m_Spine.FightEnd += new CSpine.Delegate(OnFightFinish);
			m_mother.m_Spine.SpineAniEnd += new CSpine.funDelegate(onSpineFinish);
			m_GameOverAni.WordFinish += new CWordAni.Delegate(GameOverFinish);
			maskAlpha.WordFinish += new CObjAlpha.Delegate(OnOverMaskAlpha);
			m_bonus_Msg.initFreeGameWordAni();
			// Reset leaves m_bOpen false, so tick() does nothing until LOOPSTOP or BONUSIN sets
			// it.
			Reset();
		}


		public void PlayBonusSound(bool bFree = false)
		{
			if(!bFree)
			{
				// The looping background music starts only outside free games.
				SoundManager.GetInstance.PlaySound_BG(28, true);
			}
		}

		void OnOverMaskAlpha()
		{
			GameRoot.instance.m_MainGame.m_Lines.gameObject.SetActive(false);
		}

		/// <summary>
		/// mom must be non-null, because it supplies m_mother. The lists are stored by reference,
		/// so Reset's Clear() also empties the caller's lists. LOOPSTOP opens the round; five ticks
		/// later SetSelect moves to ROLLREADY, which waits 120 ticks before the first LIGHT spin.
		/// </summary>
		public void OpenBonus(List<int> award, List<int> choose, int LightBet, int DarkBet, int totalBet = 100, GameObject mom = null)
		{
			m_mother = mom.GetComponent<MainGame>();
			m_aryChoose = choose;
			m_aryAward = award;
			m_LightBet = LightBet;
			m_DarkBet= DarkBet;
			m_Bet = totalBet;
			maskAlpha.startAlpha();
			SetGameStep(enumIBonusStep.LOOPSTOP);
		}
		
		/// <summary>
		/// Does not set m_bOpen, so it advances only when the round is already open. A value of 1
		/// starts the mask fade, 2 shows the mask without a fade, and the error-side flag is
		/// cleared before FREEWAIT.
		/// </summary>
		public void backBonus(int index)
		{
			m_iBackBonusIndex = index;
			if(index ==1){
				maskAlpha.startAlpha();
			}else if(index == 2)
			{
				maskAlpha.noAlpha();
			}
			m_bErrorSide = false;
			SetGameStep(enumIBonusStep.FREEWAIT);
		}

		public void CloseBonusMsg()
		{
			m_mother.m_objBonusMeg.SetActive(false);
		}
		
		/// <summary>
		/// Only some steps act on entry: LIGHT and DARK read the next award, SCORE restarts its
		/// substeps, ROLLREADY and FREEBACK clear the one-shot guard, and END hides the light and
		/// calls BonusGameFinish straight away.
		/// </summary>
		private void			SetGameStep(enumIBonusStep eBonusStep)
		{
			m_eBonusStep = eBonusStep;
			m_iTime = 0;
			switch(m_eBonusStep)
			{
			case enumIBonusStep.STANDBY:

				break;
				
			case enumIBonusStep.BONUSIN:
				m_bOpen = true;
				break;
				
			case enumIBonusStep.BONUSLOOP:

				break;
				
			case enumIBonusStep.CHOOSESTOP:

				break;
				
			case enumIBonusStep.LOOPSTOP:
				m_bOpen = true;
				break;
				
			case enumIBonusStep.LIGHT:

				m_iWinAward = m_aryAward[m_iAwardTime];
				// The award value is a wheel slot; WaitEnd later reads the same value through
				// getAngelAw.
				LightTurnTable.Play(LightTurnTable.getLightTarGet(m_iWinAward), 8);
				break;
				
			case enumIBonusStep.DARK:
			
				m_iWinAward = m_aryAward[m_iAwardTime];
				break;
				
			case enumIBonusStep.FREEWAIT:
			
				break;

			case enumIBonusStep.FREEBACK:
				m_bROLLREADY = false;
				break;
				
			case enumIBonusStep.ROLLREADY:

				m_bROLLREADY = false;
				break;
				
			case enumIBonusStep.WAITTIME:
				
				break;

			case enumIBonusStep.SCORE:
				m_iScoreStep = 0;
				break;
				
			case enumIBonusStep.FREEGAME:
				
				break;
				
			case enumIBonusStep.GOFREEGAME:

				break;

			case enumIBonusStep.GAMEOVER:
			
				break;

			case enumIBonusStep.END:
				bonus_light.SetActive(false);
				if(BonusGameFinish != null)
				{
					BonusGameFinish(m_iFinishType, m_iFreeTime);
				}
				break;
			}
		}

		public void tick()
		{
			if(m_bOpen == false)
			{
				return;
			}
			
			// Subcomponents tick before the switch. A completion event raised inside one of them,
			// such as the choose wheel's Finish, can change m_eBonusStep before the switch below
			// reads it.
			Score.tick();
			ParticleEffect.tick();
			LightTurnTable.tick();
			m_ChooseTurnTable.tick();
			switch(m_eBonusStep)
			{
			case enumIBonusStep.STANDBY:
				break;
				
			case enumIBonusStep.BONUSIN:
					
				m_iTime++;

				if(m_iTime == 40)
				{
					m_mother.m_FreeNum.SetNumber(m_iFreeTime);
					m_bonus_Msg.SetFreeNum(m_iFreeTime);
					bonus_in.SetActive(true);
				}
				break;
				
			case enumIBonusStep.BONUSLOOP:
				
				m_iTime++;
				
				if(m_iTime == 1)
				{
					// Spins the choose wheel once, on the first tick of this step. Choice 1 aims
					// at a positive angle and choice 2 at a negative one.
					m_ChooseTurnTable.setAward(m_aryChoose[m_iChooseTime]);
				}
				
				break;
				
			case enumIBonusStep.CHOOSESTOP:
				
				m_iTime++;
				
				if(m_iTime == 15)
				{
					// Fifteen ticks after the choose wheel settles, the main game is restored
					// through a coroutine. That coroutine adds a 1.5 second delay for an unbetted
					// side.
					StartCoroutine(ChooseOver());
				}

				break;

			case enumIBonusStep.LOOPSTOP:

				m_iTime++;
				if(m_iTime == 5)
				{
					SetSelect();
				}
				break;
				
			case enumIBonusStep.FREEWAIT:
				
				m_iTime++;
				if(m_iTime == 5)
				{
					setChooseSprite(1, false, "03_L");
					setChooseSprite(2, false, "03_R");
					bonus_light.SetActive(true);
					SetGameStep(enumIBonusStep.FREEBACK);
				}
				break;

			case enumIBonusStep.FREEBACK:
				
				m_iTime++;
				// After backBonus(2) the wait is 30 ticks; after any other entry it is 65 ticks.
				if(m_iBackBonusIndex == 2)
				{
					
					if(m_iTime >= 30 && !m_bROLLREADY)
					{
						m_bROLLREADY = true;
						m_iBackBonusIndex = 0;
						SetGameStep(enumIBonusStep.LIGHT);
					}
				}
				else
				{
					if(m_iTime >= 65 && !m_bROLLREADY)
					{
						m_bROLLREADY = true;
						m_iBackBonusIndex = 0;
						SetGameStep(enumIBonusStep.LIGHT);
					}
				}
				break;
				
			case enumIBonusStep.ROLLREADY:
				
				m_iTime++;
				
				// Because this is an else-if, the message close at tick 40 and the LIGHT switch at
				// tick 120 or later never happen on the same tick.
				if(m_iTime == 40)
				{
					CloseBonusMsg();
				}
				else if(m_iTime >= 120 && !m_bROLLREADY)
				{
					m_bROLLREADY = true;
					SetGameStep(enumIBonusStep.LIGHT);
				}

				break;
				
			case enumIBonusStep.WAITTIME:
				
				m_iTime++;
				if(m_iTime == 5)
				{
					WaitEnd();
				}
				break;
				
			case enumIBonusStep.SCORE:
				// Substep 0 shows the count-up, 1 fades the wheel light and sends particles away,
				// and 2 credits the win and moves on. Each substep restarts m_iTime.
				if(m_iScoreStep == 0)
				{
					m_iTime++;
					
					if(m_iTime == 1)
					{
						m_wheelLight.startAlpha();
					}
					
					if(m_iTime == 15)
					{
						Score.SetScore(m_iWinMoney);
						Score.StartShow();
						ParticleEffect.PlayParticle(m_iWinMoney);
					}
					
					// Moving on needs tick 75 and a finished count-up together, and this is
					// checked only on that tick.
					if(m_iTime == 75 && Score.IsRunOver_Add())
					{	
						Score.SetScoreMove();
						m_iScoreStep = 1;
						m_iTime = 0;
					}
				}
				else if(m_iScoreStep == 1)
				{
					m_iTime++;
					
					if(m_iTime == 10)
					{
						m_wheelLight.EndAlpha();
						ParticleEffect.MoveToTarget();
						m_iScoreStep = 2;
						m_iTime = 0;
					}
				}
				else if(m_iScoreStep == 2)
				{
					m_iTime++;
					
					if(m_iTime == 10 && Score.IsRunOver_Move())
					{
						ParticleEffect.Reset();
						Score.Reset();
						// Adds the win to the shared score only when the move animation has ended
						// by tick 10.
						m_GameControlMgr.scoreValue += m_iWinMoney;
					}

					if(m_iTime == 30)
					{
						// Twenty ticks after the credit check, the award cursor advances.
						reMoveAward();
					}

				}
				
				break;
				
			case enumIBonusStep.FREEGAME:
				m_iTime++;
				if(m_iTime == 20)
				{
					ChooseAward();
				}
				break;
								
			case enumIBonusStep.GOFREEGAME:
				m_iTime++;
				if(m_iTime == 30)
				{
					// Both cursors step past the round just played before END reports the free
					// games.
					m_iChooseTime++;
					m_iAwardTime++;
					SetGameStep(enumIBonusStep.END);
				}
				break;
				
			case enumIBonusStep.GAMEOVER:
				m_iTime++;

				if(m_iTime == 60)
				{
					m_LightAnimation.Play("bonus_light_fadeOut");
					m_GameOverAni.startEnd();
				}
				else if(m_iTime == 100)
				{
					LightTurnTable.OverTurn();
					bonus_light.SetActive(false);
					// Free-game finish types 2 and 3 keep their type and advance the award cursor;
					// every other type is reported as 4.
					if(m_iFinishType == 3 || m_iFinishType == 2)
					{
						m_iAwardTime++;
					}else{
						m_iFinishType = 4;
					}
					m_mother.ReSetBonusAlpha();
					SetGameStep(enumIBonusStep.END);
				}

				break;
			}
		}
		
		public void SetSelect()
		{
			bonus_light.SetActive(true);
			SetGameStep(enumIBonusStep.ROLLREADY);
		}

		/// <summary>
		/// Returns every counter, cursor and flag to its starting value and hides the light and
		/// entry objects. It must run before a new round, because the cursors index the new lists
		/// from zero.
		/// </summary>
		public void Reset()
		{
			m_bErrorSide = false;
			m_bROLLREADY = false;
			m_iFreeTime = 0;
			m_Bet = 0;
			m_LightBet = 0;
			m_DarkBet = 0;
			m_iScoreStep = 0;
			m_iTime = 0;
			m_bOpen= false;
			m_iWinMoney= 0;
			m_iWinAward = 0;
			m_aryAward.Clear();
			m_iAwardTime = 0;
			m_aryChoose.Clear();
			m_iChooseTime = 0;
			m_iFinishType = 0;
			m_iBackBonusIndex = 0;
			bonus_light.SetActive(false);
			bonus_in.SetActive(false);
			maskAlpha.Reset();
			m_GameOverAni.Reset();

			SetGameStep(enumIBonusStep.STANDBY);

		}
		
		private void OnFinish()
		{
			SetGameStep(enumIBonusStep.WAITTIME);
		}

		/// <summary>
		/// Index 1 starts the choose spin, and index 2 closes the choose screen and snaps that
		/// wheel back to 0 degrees; index 3 has no effect.
		/// </summary>
		private void OnChooseAniFin(int index)
		{
			if(index == 1)
			{
				SetGameStep(enumIBonusStep.BONUSLOOP);
			}
			else if(index == 2)
			{
				bonus_in.SetActive(false);
				m_BonusInMsg.gameObject.SetActive(true);
				m_Nobet.gameObject.SetActive(false);
				m_ChooseTurnTable.directRotateTo(0);

				// For an unbetted side, both cursors skip the current round and backBonus(2) sends
				// play to a fresh LIGHT spin.
				if(m_bErrorSide)
				{
					m_wheelLight.ResetAlpha();
					m_iChooseTime++;
					m_iAwardTime++;
					m_mother.ResetNormalGame();
					backBonus(2);
					m_mother.m_Spine.SpineReset();
					m_mother.m_3DPanel.SetActive(false);
				}
				else
				{
					m_mother.m_3DPanel.SetActive(true);

					if(m_iFinishType == 2)
					{
						SoundPlayer.PlaySound( SoundManager.GetInstance.GetSound(44) );
					}
					else if(m_iFinishType == 3)
					{
						SoundPlayer.PlaySound( SoundManager.GetInstance.GetSound(43) );
					}
				}
			}
			else if(index == 3)
			{
			}
		}

		private void onSpineFinish(int index)
		{
			if(m_bErrorSide){	// "nobet" (light_Out): back to the wheel as the choose animation's end does, no free games
				OnChooseAniFin(2);
				return;
			}
			SetGameStep(enumIBonusStep.GOFREEGAME);
		}

		private void WaitEnd()
		{
			// Example: with m_Bet 100 and award slot 10, angel is 5 and the win is 500. Slots
			// mapped to 0 play the game-over words, whose WordFinish leads through
			// GameOverFinish(1) to GAMEOVER.
			int angel = getAngelAw(m_iWinAward);
			
			if(angel < 99){
				//Award
				if(angel == 0){
					
					SoundManager.GetInstance.StopSound_BG();
					SoundPlayer.PlaySound( SoundManager.GetInstance.GetSound(32) );
					m_iFinishType = 4;
					m_GameOverAni.startGameOver();
				}else{
					m_iFinishType = 1;
					m_iWinMoney = m_Bet * angel;
					SetGameStep(enumIBonusStep.SCORE);
					SoundPlayer.PlaySound( SoundManager.GetInstance.GetSound(14) , false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
				}
				
			}else{
				
				SoundPlayer.PlaySound( SoundManager.GetInstance.GetSound(14) , false, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, false);
				
				if(angel == 100){
					
					m_iFreeTime = 5;
					ChooseIndex = 0;
					// Choice 1 maps to finish type 2, choice 2 to type 3, and any other value to
					// 0.
					if(m_aryChoose[m_iChooseTime] == 1){
						ChooseIndex = 2;
					}else if(m_aryChoose[m_iChooseTime] == 2){
						ChooseIndex = 3;
					}
					m_iFinishType = ChooseIndex;
					
				}else if(angel == 101){

					// Slot value 101 gives 8 free games, against 5 for value 100.
					m_iFreeTime = 8;
					ChooseIndex = 0;
					if(m_aryChoose[m_iChooseTime] == 1){
						ChooseIndex = 2;
					}else if(m_aryChoose[m_iChooseTime] == 2){
						ChooseIndex = 3;
					}
					m_iFinishType = ChooseIndex;
				}
				SetGameStep(enumIBonusStep.FREEGAME);
			}
		}

		/// <summary>
		/// Restores the main game's objects and free-game background after the choose wheel. It
		/// waits 1.5 seconds first only on the error side, so the no-bet sprite stays visible.
		/// </summary>
		private IEnumerator  ChooseOver(){
			if(m_bErrorSide){
				yield return new WaitForSeconds(1.5f);
			}

			setChooseSprite(1, false, "03_L");
			setChooseSprite(2, false, "03_R");
			m_BonusInAnimation.Play("bonus_entry_off");
			m_mother.gameObject.SetActive(true);
			m_mother.ResetNormalGame();
			m_mother.m_FreebgNum.gameObject.SetActive(true);
			m_mother.m_freeGameBg.gameObject.SetActive(true);
			yield break;
		}
		
		private void OnChooseFinish()
		{
			SoundPlayer.PlaySound( SoundManager.GetInstance.GetSound(18) );

			// A side counts as bet when its bet is at least 100. Below that, the dimmed sprite and
			// the matching no-bet image replace the bonus message.
			if(m_aryChoose[m_iChooseTime] == 1 && m_LightBet >= 100)
			{
				setChooseSprite(1, true, "03_L");
			}
			else if(m_aryChoose[m_iChooseTime] == 1 && m_LightBet < 100)
			{
				setChooseSprite(1, true, "03_LB2");
				m_bErrorSide = true;
				m_BonusInMsg.gameObject.SetActive(false);
				m_Nobet.spriteName = "nobet_003";
				m_Nobet.gameObject.SetActive(true);
			}
			else if(m_aryChoose[m_iChooseTime] == 2 && m_DarkBet >= 100)
			{
				setChooseSprite(2, true, "03_R");
			}
			else if(m_aryChoose[m_iChooseTime] == 2 && m_DarkBet < 100)
			{
				setChooseSprite(2, true, "03_RB2");
				m_bErrorSide = true;
				m_BonusInMsg.gameObject.SetActive(false);
				m_Nobet.spriteName = "nobet_002";
				m_Nobet.gameObject.SetActive(true);
			}
			SetGameStep(enumIBonusStep.CHOOSESTOP);
		}
		
		/// <summary>
		/// Runs when the spine fight ends. It resets the wheel light, fades the light animation and
		/// reverses the mask.
		/// </summary>
		public void OnFightFinish()
		{
			m_wheelLight.ResetAlpha();
			SoundPlayer.PlaySound( SoundManager.GetInstance.GetSound(19) );
			m_LightAnimation.Play("bonus_light_fadeOut");
			maskAlpha.EndAlpha();
		}

		/// <summary>
		/// Uses the same 100 bet threshold as OnChooseFinish to choose between the win and no-bet
		/// spine animations. It also sets m_bErrorSide, which onSpineFinish reads.
		/// </summary>
		private void light_Out()
		{
			m_wheelLight.startAlpha();
			if(m_aryChoose[m_iChooseTime] == 1 && m_LightBet >= 100){
				m_mother.m_Spine.init(1, "ani05_win");
			}else if(m_aryChoose[m_iChooseTime] == 1 && m_LightBet < 100){
				m_mother.m_Spine.init(1, "nobet");
				m_bErrorSide = true;
			}else if(m_aryChoose[m_iChooseTime] == 2 && m_DarkBet >= 100){
				m_mother.m_Spine.init(2, "ani05_win");
			}else if(m_aryChoose[m_iChooseTime] == 2 && m_DarkBet < 100){
				m_mother.m_Spine.init(2, "nobet");
				m_bErrorSide = true;
			}
		}

		private void reMoveAward()
		{
			m_iAwardTime++;
			// After the last award has scored, index 3 goes to GameOverFinish; otherwise the light
			// wheel spins again for the next award.
			if(m_iAwardTime >= m_aryAward.Count){
				GameOverFinish(3);
			}else{
				SetGameStep(enumIBonusStep.LIGHT);
			}
		}
		
		private void ChooseAward()
		{
			// Starts the spine, then enters BONUSIN, which shows the free-game count 40 ticks
			// later.
			light_Out();
			SoundPlayer.PlaySound( SoundManager.GetInstance.GetSound(19) );
			SetGameStep(enumIBonusStep.BONUSIN);
		}
		
		
		private void GameOverFinish(int index){
			
			// Only index 1 changes the step.
			switch(index)
			{
			case 1:
				SetGameStep(enumIBonusStep.GAMEOVER);
				break;
			case 2:
				break;
			case 3:
				break;
			}
		}
		
		/// <summary>
		/// Maps light-wheel slots 0 to 14 to results. 0 is a loss (slots 4 and 12, and any index
		/// not listed), 1 to 5 multiply m_Bet, 100 gives 5 free games (slot 8) and 101 gives 8
		/// (slot 0).
		/// </summary>
		private int getAngelAw(int index){
			int angel = 0;

			switch(index)
			{
			case 0:
				angel = 101;
				break;
			case 1:
				angel = 2;
				break;
			case 2:
				angel = 4;
				break;
			case 3:
				angel = 1;
				break;
			case 4:
				angel = 0;
				break;
			case 5:
				angel = 2;
				break;
			case 6:
				angel = 3;
				break;
			case 7:
				angel = 1;
				break;
			case 8:
				angel = 100;
				break;
			case 9:
				angel = 2;
				break;
			case 10:
				angel = 5;
				break;
			case 11:
				angel = 1;
				break;
			case 12:
				angel = 0;
				break;
			case 13:
				angel = 3;
				break;
			case 14:
				angel = 1;
				break;
			}
			return angel;
		}
		
		public int getChooseTime()
		{
			return m_iChooseTime;
		}

		/// <summary>
		/// Index 1 drives the light-side sprite and 2 the dark-side sprite; any other index is
		/// ignored.
		/// </summary>
		private void setChooseSprite(int index, bool b, string name)
		{
			if(index == 1){
				m_Light_Light.spriteName = name;
				m_Light_Light.gameObject.SetActive(b);
			}else if(index == 2)
			{
				m_Dark_Light.spriteName = name;
				m_Dark_Light.gameObject.SetActive(b);
			}
		}
	}
}

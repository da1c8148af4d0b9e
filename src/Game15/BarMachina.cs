/*
 * Runs the three-reel bar round for mother, starting the reels one per frame. setupResult pushes
 * the result prepared by preSetupResult or preSetupNoBingo to the reels, and they stop at counts
 * 30, 35 and 40. At 50, three matching icons start the win animation and pay getBarScoreRate(icon)
 * times totalBetValue; both endings call mother.processEnd.
 */
using UnityEngine;

namespace Game15
{
	public class BarMachina : MonoBehaviour {
		public MainMachine mother;
		public BarAnimateMachina barAnimateMachina;
		public BarFrame[] bars;
		private int animateType;
		private int animateCount;
		private int[] presetup = new int[3];
		private bool getResult;
		private AudioSource rollBackSound;
		void Start (){
			preSetupNoBingo();
		}
		
		// Update is called once per frame
		void Update () {
			if(animateType == 0)
				return;
			else if(animateType == 1)
			{
                if(animateCount < 3)
                    bars[animateCount].Spin();
				if(animateCount == 2)
				{
					rollBackSound = mother.mother.playSound(11);
				}
				else if(!getResult && animateCount > 2)
				{
					// Until setupResult sets getResult, the counter is held at 5, so the reels
					// keep spinning and the stop timing starts only after a result exists.
					animateCount = 4;
				}
				else if(animateCount == 30)
				{
					bars[0].Stop();
					mother.mother.playSound(12);
				}
				else if(animateCount == 35)
				{
					bars[1].Stop();
					mother.mother.playSound(12);
				}
				else if(animateCount == 40)
				{
					bars[2].Stop();
					mother.mother.playSound(12);
					rollBackSound.Stop();
				}
				else if(animateCount == 50)
				{
					if(bars[0].finalIcon == bars[1].finalIcon && bars[0].finalIcon == bars[2].finalIcon)
					{
						barAnimateMachina.startAnimate(bars[0].finalIcon);
						animateCount = 0;
						animateType = 2;
						mother.mother.playSound(8);
					}
					else
					{
						animateType = 0;
						mother.processEnd();
					}
					return;
				}
				animateCount++;
			}
			else if(animateType == 2)
			{
				animateCount++;
				if(animateCount == 30)
				{
					// Example: icon 6 pays rate 50, so a bet of 10 adds 500 thirty frames into the
					// win animation; processEnd follows at frame 90.
					int temr = getBarScoreRate(bars[0].finalIcon) * mother.mother.controler.totalBetValue;
					if (temr > 0)
					{
					    mother.mother.m_iFinalScore += temr;
						mother.mother.controler.AddScore(temr);
					}
				}
				else if(animateCount == 90)
				{
					animateType = 0;
					mother.processEnd();
				}
			}
			
		}
		
		public void startSpin()
		{
			animateCount = 0;
			animateType = 1;
		}
		
		public void reset()
		{
			getResult = false;
		}
		
		public void preSetupResult(int b0,int b1,int b2)
		{
			presetup[0] = b0;
			presetup[1] = b1;
			presetup[2] = b2;
		}
		
		public void setupResult()
		{
			bars[0].finalIcon = presetup[0];
			bars[1].finalIcon = presetup[1];
			bars[2].finalIcon = presetup[2];
			getResult = true;
		}
		
		
		/// <summary>
		/// Redraws until the three icons are not all equal, so this result never wins.
		/// </summary>
		public void preSetupNoBingo()
		{
			do
			{
				presetup[0] = Random.Range(0,7);
				presetup[1] = Random.Range(0,7);
				presetup[2] = Random.Range(0,7);
			}
			while (presetup[0] == presetup[1] && presetup[1] == presetup[2]);
		}

		/// <summary>
		/// Types 0 to 6 pay 10, 15, 20, 25, 30, 40 and 50; any other value pays 0.
		/// </summary>
		public int getBarScoreRate(int iType)
		{
			if(iType == 0)
			{
				return 10;
			}
			else if(iType == 1)
			{
				return 15;
			}
			else if(iType == 2)
			{
				return 20;
			}
			else if(iType == 3)
			{
				return 25;
			}
			else if(iType == 4)
			{
				return 30;
			}
			else if(iType == 5)
			{
				return 40;
			}
			else if(iType == 6)
			{
				return 50;
			}
			return 0;
		}
	}
}

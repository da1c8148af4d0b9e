/*
 * Shows animated banner messages and numbers built from NGUI sprites, each drawn as three stacked
 * layers. The a and b layers slide in from opposite sides, and the c layer waits at the target
 * spot with zero alpha. initMessage must run first: it looks up every child sprite, fills the
 * sprite-name tables and hides everything. Show chooses sprite names and start and end positions
 * for a word (type 0–3) or a number (type 4), then arms the animation. tick, called each frame,
 * moves a and b toward the shared end vectors and fades c in once b passes it; it stops when both
 * word layers arrive.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game28
{
	public class CMessage : MonoBehaviour
	{
		/// <summary>
		/// Read in Show to check m_bBonusGame and to play a sound for type 1.
		/// </summary>
		public Game28Main m_root;
		private UISprite aText;
		private UISprite bText;
		private UISprite cText;
		/// <summary>
		/// Word sprite names per layer, indexed by Show's type 0–3; all three lists must keep the
		/// same order.
		/// </summary>
		private List<string> aTextName;
		private List<string> bTextName;
		private List<string> cTextName;
		/// <summary>
		/// Digit suffixes "_0".."_9", indexed by a digit value and prefixed with "a", "b" or "c" to
		/// pick a layer's sprite.
		/// </summary>
		private List<string> aNumber1_1Name;
		private UISprite aNumber1_1;
		private UISprite aNumber1_2;
		private UISprite aNumber1_3;
		private UISprite bNumber1_1;
		private UISprite bNumber1_2;
		private UISprite bNumber1_3;
		private UISprite cNumber1_1;
		private UISprite cNumber1_2;
		private UISprite cNumber1_3;
		private UISprite aNumber3;
		private UISprite bNumber3;
		private UISprite cNumber3;
		/// <summary>
		/// Suffixes "2_0".."2_2" for the type-3 number, indexed by number - 1.
		/// </summary>
		private List<string> aNumber3Name;
		/// <summary>
		/// Set by showWordMove and cleared in tick once both word layers reach m_WordEndVec; tick
		/// does nothing while false.
		/// </summary>
		private bool m_bStart;
		/// <summary>
		/// Shared slide targets for the word, the type-3 number and the ones digit. They keep their
		/// values from earlier Show calls when a call does not set them.
		/// </summary>
		Vector2 m_WordEndVec, m_Num3EndVec, m_aNumEndVec, m_bNumEndVec, m_cNumEndVec;
		private Vector3 showPos;
		/// <summary>
		/// Set only by type 4: 3 for three digits, 2 for two, 0 for one.
		/// </summary>
		public int m_iNumType;
		public float m_fAlpha;
		Vector2 nowVec;
		Vector2 moveVec;
		Vector2 nowVecb;
		Vector2 moveVecb;
		Vector2 aWordnowVec;
		Vector2 aWordmoveVecb;
		Vector2 bWordnowVec;
		Vector2 bWordmoveVecb;
		Vector2 aNum3nowVec;
		Vector2 aNum3moveVecb;
		Vector2 bNum3nowVec;
		Vector2 bNum3moveVecb;

		Vector2 aNum1_1nowVec;
		Vector2 aNum1_1moveVecb;
		Vector2 aNum1_2moveVecb;
		Vector2 aNum1_3moveVecb;
		Vector2 bNum1_1nowVec;
		Vector2 bNum1_1moveVecb;
		Vector2 bNum1_2moveVecb;
		Vector2 bNum1_3moveVecb;
	
		/// <summary>
		/// Must run before Show, Hide or tick, since those use the sprites found here. A missing
		/// child name makes Find return null and the chained GetComponent throws.
		/// </summary>
		public void initMessage()
		{
			aTextName = new List<string> ();
			aTextName.Add("BonusGame_1");
			aTextName.Add("Burst_1");
			aTextName.Add("GameOver_1");
			aTextName.Add("Round_1");
			
			bTextName = new List<string> ();
			bTextName.Add("BonusGame_2");
			bTextName.Add("Burst_2");
			bTextName.Add("GameOver_2");
			bTextName.Add("Round_2");
			
			cTextName = new List<string> ();
			cTextName.Add("BonusGame_3");
			cTextName.Add("Burst_3");
			cTextName.Add("GameOver_3");
			cTextName.Add("Round_3");
			
			aText = gameObject.transform.Find("aTest").gameObject.GetComponent<UISprite>();
			// Depths stack c (13) above a (12) above b (11), so the fading c layer covers the
			// other two.
			aText.depth = 12;
			bText = gameObject.transform.Find("bTest").gameObject.GetComponent<UISprite>();
			bText.depth = 11;
			cText = gameObject.transform.Find("cTest").gameObject.GetComponent<UISprite>();
			cText.depth = 13;
			// c starts invisible; tick raises its alpha only after b slides past the end point.
			cText.alpha = 0;
			
			aNumber1_1Name = new List<string>();
			for(int i = 0 ; i < 10 ; i++)
			{
				aNumber1_1Name.Add("_" + i);
			}
			aNumber3Name = new List<string>();
			for(int i = 0 ; i < 3 ; i++)
			{
				aNumber3Name.Add("2_" + i);
			}
			
			aNumber1_1 = gameObject.transform.Find("aNumber1_1").gameObject.GetComponent<UISprite>();
			aNumber1_1.depth = 12;
			aNumber1_2 = gameObject.transform.Find("aNumber1_2").gameObject.GetComponent<UISprite>();
			aNumber1_2.depth = 12;
			aNumber1_3 = gameObject.transform.Find("aNumber1_3").gameObject.GetComponent<UISprite>();
			aNumber1_3.depth = 12;
			bNumber1_1 = gameObject.transform.Find("bNumber1_1").gameObject.GetComponent<UISprite>();
			bNumber1_1.depth = 11;
			bNumber1_2 = gameObject.transform.Find("bNumber1_2").gameObject.GetComponent<UISprite>();
			bNumber1_2.depth = 11;
			bNumber1_3 = gameObject.transform.Find("bNumber1_3").gameObject.GetComponent<UISprite>();
			bNumber1_3.depth = 11;
			cNumber1_1 = gameObject.transform.Find("cNumber1_1").gameObject.GetComponent<UISprite>();
			cNumber1_1.depth = 13;
			cNumber1_1.alpha = 0;
			cNumber1_2 = gameObject.transform.Find("cNumber1_2").gameObject.GetComponent<UISprite>();
			cNumber1_2.depth = 13;
			cNumber1_2.alpha = 0;
			cNumber1_3 = gameObject.transform.Find("cNumber1_3").gameObject.GetComponent<UISprite>();
			cNumber1_3.depth = 13;
			cNumber1_3.alpha = 0;
			aNumber3 = gameObject.transform.Find("aNumber3").gameObject.GetComponent<UISprite>();
			aNumber3.depth = 12;
			bNumber3 = gameObject.transform.Find("bNumber3").gameObject.GetComponent<UISprite>();
			bNumber3.depth = 11;
			cNumber3 = gameObject.transform.Find("cNumber3").gameObject.GetComponent<UISprite>();
			cNumber3.depth = 13;
			cNumber3.alpha = 0;
			
			// Leaves every sprite inactive or transparent until the first Show.
			Hide();
		}
		
		/// <summary>
		/// type 0–3 shows a word, type 4 shows number as digits. For type 3, number must be 1–3;
		/// for type 4 it must be 0–999, because a larger value indexes past the digit table and
		/// throws.
		/// </summary>
		public void Show(int type , int number)
		{
			if(0 <= type && type <= 3)
			{
				aText.gameObject.SetActive(true);
				// a starts off-screen left at x -710 and b at x 1020 on the right; tick slides
				// both toward m_WordEndVec.
				showPos.x = -710;
				showPos.y = -210;
				aText.transform.localPosition = showPos;
				aText.spriteName = aTextName[type];
				aText.MakePixelPerfect();
				
				bText.gameObject.SetActive(true);
				showPos.x = 1020;
				showPos.y = -210;
				bText.transform.localPosition = showPos;
				bText.spriteName = bTextName[type];
				bText.MakePixelPerfect();
				
				cText.gameObject.SetActive(true);
				cText.spriteName = cTextName[type];
				cText.MakePixelPerfect();

				// Types 0 and 3 also lift a and b to y -164. Types 1 and 2 leave them at -210, so
				// tick moves them diagonally toward the end point.
				if(type == 0)
				{
					showPos.x = -710;
					showPos.y = -164;
					aText.transform.localPosition = showPos;
					showPos.x = 1020;
					showPos.y = -164;
					bText.transform.localPosition = showPos;

					m_WordEndVec.x = 228;
					m_WordEndVec.y = -164;

					showPos.x = 228 ;
					showPos.y = -164;
					cText.transform.localPosition = showPos;
				}
				else if(type == 2)
				{
						m_WordEndVec.x = 240;
						m_WordEndVec.y = -169;
						
						showPos.x = 240 ;
						showPos.y = -169;
						cText.transform.localPosition = showPos;

					
				}
				else
				{
						showPos.x = 227 ;
						showPos.y = -164;
						cText.transform.localPosition = showPos;
					
						m_WordEndVec.x = 227;
						m_WordEndVec.y = -164;
					
				}

				// For type 1 the end point moves right to fit number text. Since aText was not
				// raised for this type, its y is still -210, and that becomes the end y.
				if(type == 1)
				{
					// Both the over-99 and over-9 branches use x 500; one-digit values use 451.
					if (number > 99)
					{
						showPos.x = 500 ;
						showPos.y = aText.transform.localPosition.y;
						cText.transform.localPosition = showPos;
						
						m_WordEndVec.x = 500;
						m_WordEndVec.y = aText.transform.localPosition.y ;
					}
					else if (number > 9)
					{
						showPos.x = 500 ;
						showPos.y = aText.transform.localPosition.y;
						cText.transform.localPosition = showPos;
						
						m_WordEndVec.x = 500;
						m_WordEndVec.y = aText.transform.localPosition.y ;
					}
					else
					{
						showPos.x = 451 ;
						showPos.y = aText.transform.localPosition.y;
						cText.transform.localPosition = showPos;
						
						m_WordEndVec.x = 451;
						m_WordEndVec.y = aText.transform.localPosition.y ;
					}
					if(!m_root.m_bBonusGame )
					{
						// Sound 19 is skipped while the root is in a bonus game.
						m_root.playSound(19,false);
					}
				}
				else if(type == 3)
				{
					aNumber3.gameObject.SetActive(true);
					// number 1 selects "a2_0", 2 selects "a2_1", 3 selects "a2_2". A value outside
					// 1–3 throws ArgumentOutOfRangeException.
					aNumber3.spriteName = "a" + aNumber3Name[number - 1];
					showPos.x = -329;
					showPos.y = -157;
					aNumber3.transform.localPosition = showPos;
					
					bNumber3.gameObject.SetActive(true);
					bNumber3.spriteName = "b" + aNumber3Name[number - 1];
					showPos.x = 1016;
					showPos.y = -157;
					bNumber3.transform.localPosition = showPos;
					
					
					cNumber3.gameObject.SetActive(true);
					cNumber3.spriteName = "c" + aNumber3Name[number - 1];
					
					m_Num3EndVec.x = 596;
					m_Num3EndVec.y = -157;
					

					// c is placed straight at the end point and only fades in, while a and b slide
					// to it in tick.
					cNumber3.transform.localPosition = m_Num3EndVec;

					aText.MakePixelPerfect();
					// The word ends further right (x 313) than in the other branches, presumably
					// to sit beside the number sprite.
					m_WordEndVec.x = 313;
					m_WordEndVec.y = -164;

					showPos.x = -710;
					showPos.y = -164;
					aText.transform.localPosition = showPos;

					bText.MakePixelPerfect();
					showPos.x = 1020;
					showPos.y = -164;
					bText.transform.localPosition = showPos;

					showPos.x = 313 ;
					showPos.y = -164;
					cText.transform.localPosition = showPos;
				}
			}
			else if(type == 4)
			{
				// Only the ones digit (…1_1) is animated in tick. The tens (…1_2) and hundreds
				// (…1_3) sprites are pinned 80 and 160 units to its left, so only m_aNumEndVec
				// decides where the whole number stops.
				if (number > 99)
				{
					m_iNumType = 3;

					// Example for 347: Vmount1 = 3, Vmount2 = 47, Vmount3 = 4, Vmount4 = 7, giving
					// sprites "a_3", "a_4", "a_7" for hundreds, tens and ones.
					int Vmount1 = number / 100;//更高位
					int Vmount2 = number - Vmount1 * 100; //抹掉高位
					int Vmount3 = Vmount2 / 10;//更近位
					int Vmount4 = Vmount2 % 10;//最近位
					aNumber1_3.gameObject.SetActive(true);
					aNumber1_2.gameObject.SetActive(true);
					aNumber1_1.gameObject.SetActive(true);
					
					bNumber1_3.gameObject.SetActive(true);
					bNumber1_2.gameObject.SetActive(true);
					bNumber1_1.gameObject.SetActive(true);


					cNumber1_3.gameObject.SetActive(true);
					cNumber1_2.gameObject.SetActive(true);
					cNumber1_1.gameObject.SetActive(true);


					aNumber1_3.spriteName = "a" + aNumber1_1Name[Vmount1];	
					aNumber1_2.spriteName = "a" + aNumber1_1Name[Vmount3];								
					aNumber1_1.spriteName = "a" + aNumber1_1Name[Vmount4];

					bNumber1_3.spriteName = "b" + aNumber1_1Name[Vmount1];	
					bNumber1_2.spriteName = "b" + aNumber1_1Name[Vmount3];								
					bNumber1_1.spriteName = "b" + aNumber1_1Name[Vmount4];

					cNumber1_3.spriteName = "c" + aNumber1_1Name[Vmount1];	
					cNumber1_2.spriteName = "c" + aNumber1_1Name[Vmount3];								
					cNumber1_1.spriteName = "c" + aNumber1_1Name[Vmount4];

					m_aNumEndVec.x = 415;
					// The y of each digit is kept from its current local position, so only x is
					// animated.
					m_aNumEndVec.y = aNumber1_1.transform.localPosition.y;



					showPos.x = -452;
					showPos.y = aNumber1_3.transform.localPosition.y;
					aNumber1_3.transform.localPosition = showPos;
					showPos.x = -452;
					showPos.y = aNumber1_2.transform.localPosition.y;
					aNumber1_2.transform.localPosition = showPos;				
					showPos.x = -452;
					showPos.y = aNumber1_1.transform.localPosition.y;
					aNumber1_1.transform.localPosition = showPos;

					showPos.x = 1012;
					showPos.y = bNumber1_3.transform.localPosition.y;
					bNumber1_3.transform.localPosition = showPos;
					showPos.x = 1012;
					showPos.y = bNumber1_2.transform.localPosition.y;
					bNumber1_2.transform.localPosition = showPos;
					showPos.x = 1012;
					showPos.y = bNumber1_1.transform.localPosition.y;
					bNumber1_1.transform.localPosition = showPos;
					
					// The c digits go straight to their final x (262, 338, 415), ending where the
					// ones digit stops at x 415.
					showPos.x = 262;
					showPos.y = cNumber1_3.transform.localPosition.y;
					cNumber1_3.transform.localPosition = showPos;
					showPos.x = 338;
					showPos.y = cNumber1_2.transform.localPosition.y;
					cNumber1_2.transform.localPosition = showPos;				
					showPos.x = 415;
					showPos.y = cNumber1_1.transform.localPosition.y;
					cNumber1_1.transform.localPosition = showPos;

				}
				else if (number > 9)
				{
					m_iNumType = 2;
					// Example for 58: Vmount1 = 5 (tens), Vmount2 = 8 (ones).
					int Vmount1 = number / 10;
					int Vmount2 = number % 10;
					aNumber1_2.gameObject.SetActive(true);
					aNumber1_1.gameObject.SetActive(true);
					
					bNumber1_2.gameObject.SetActive(true);
					bNumber1_1.gameObject.SetActive(true);


					cNumber1_2.gameObject.SetActive(true);
					cNumber1_1.gameObject.SetActive(true);

					aNumber1_2.spriteName = "a" + aNumber1_1Name[Vmount1];								
					aNumber1_1.spriteName = "a" + aNumber1_1Name[Vmount2];

					bNumber1_2.spriteName = "b" + aNumber1_1Name[Vmount1];								
					bNumber1_1.spriteName = "b" + aNumber1_1Name[Vmount2];


					cNumber1_2.spriteName = "c" + aNumber1_1Name[Vmount1];								
					cNumber1_1.spriteName = "c" + aNumber1_1Name[Vmount2];

					m_aNumEndVec.x = 390;
					m_aNumEndVec.y = aNumber1_1.transform.localPosition.y;



					showPos.x = -342;
					showPos.y = aNumber1_2.transform.localPosition.y;
					aNumber1_2.transform.localPosition = showPos;
					
					showPos.x = -342;
					showPos.y = aNumber1_1.transform.localPosition.y;
					aNumber1_1.transform.localPosition = showPos;



					showPos.x = 1012;
					showPos.y = bNumber1_2.transform.localPosition.y;
					bNumber1_2.transform.localPosition = showPos;

					
					showPos.x = 1012;
					showPos.y = bNumber1_1.transform.localPosition.y;
					bNumber1_1.transform.localPosition = showPos;


					showPos.x = 313;
					showPos.y = cNumber1_2.transform.localPosition.y;
					cNumber1_2.transform.localPosition = showPos;
					
					
					showPos.x = 390;
					showPos.y = cNumber1_1.transform.localPosition.y;
					cNumber1_1.transform.localPosition = showPos;


				}
				else
				{
					// Single digits 0–9 index the suffix table directly. A negative number throws.
					m_iNumType = 0;
					
					
					aNumber1_1.gameObject.SetActive(true);


					bNumber1_1.gameObject.SetActive(true);


					cNumber1_1.gameObject.SetActive(true);

				
					aNumber1_1.spriteName = "a" + aNumber1_1Name[number];

					bNumber1_1.spriteName = "b" + aNumber1_1Name[number];


					cNumber1_1.spriteName = "c" + aNumber1_1Name[number];

					m_aNumEndVec.x = 362;
					m_aNumEndVec.y = aNumber1_1.transform.localPosition.y;


					showPos.x = -452;
					showPos.y = aNumber1_1.transform.localPosition.y;
					aNumber1_1.transform.localPosition = showPos;

					// b starts further right here (1212) than in the multi-digit branches (1012).
					showPos.x = 1212;
					showPos.y = bNumber1_1.transform.localPosition.y;
					bNumber1_1.transform.localPosition = showPos;
					
					showPos.x = 362;
					showPos.y = cNumber1_1.transform.localPosition.y;
					cNumber1_1.transform.localPosition = showPos;

				}


			}
			// Arms tick for every type, including type 4, whose text sprites may still be
			// inactive.
			showWordMove();
		}
		/// <summary>
		/// Returns a fresh two-item list [x, y]; kinds 0–2 have their own pair, and any other kind
		/// gets (289, -225).
		/// </summary>
		public List<float> getTextXY(int kind)
		{
			List<float> v = new List<float>();
			switch(kind)
			{
			case 0: v = new List<float>{220,-175}; break;
			case 1: v = new List<float>{350,-175}; break;
			case 2: v = new List<float>{205,-175}; break;
			default: v = new List<float>{289,-225}; break;
			}
			return v;
		}
		/// <summary>
		/// The a and b sprites and the c number sprites are deactivated, while cText stays active
		/// at alpha 0. Show reactivates only the sprites a given type needs.
		/// </summary>
		public void Hide()
		{
			aNumber1_1.gameObject.SetActive(false);
			aNumber1_2.gameObject.SetActive(false);
			aNumber1_3.gameObject.SetActive(false);
			
			bNumber1_1.gameObject.SetActive(false);
			bNumber1_2.gameObject.SetActive(false);
			bNumber1_3.gameObject.SetActive(false);

			// c alphas are zeroed as well as deactivated so the next Show starts them transparent
			// and tick fades them in again.
			cNumber1_1.alpha = 0;
			cNumber1_2.alpha = 0;
			cNumber1_3.alpha = 0;
			
			cNumber1_1.gameObject.SetActive(false);
			cNumber1_2.gameObject.SetActive(false);
			cNumber1_3.gameObject.SetActive(false);

			aNumber3.gameObject.SetActive(false);
			bNumber3.gameObject.SetActive(false);
			cNumber3.gameObject.SetActive(false);
			
			cNumber3.alpha = 0;
			aText.gameObject.SetActive(false);
			bText.gameObject.SetActive(false);
			cText.alpha = 0;
		}
		public void showWordMove()
		{
			m_bStart = true;
		}
		/// <summary>
		/// Must be driven each frame by the owner; it only works between showWordMove and arrival.
		/// Speeds are in local units per second. At 4200 and 60 fps a sprite moves about 70 units a
		/// frame, so a's 938-unit trip from -710 to 228 takes about 14 frames.
		/// </summary>
		public void tick()
		{
			if(!m_bStart)
			{
				return;
			}

			aWordnowVec.x = aText.transform.localPosition.x;
			aWordnowVec.y = aText.gameObject.transform.localPosition.y;
			// MoveTowards returns the target exactly once it is within one step, which makes the
			// exact == checks below reachable.
			aWordmoveVecb = Vector2.MoveTowards(aWordnowVec,m_WordEndVec,Time.deltaTime * 4200f);
			aText.gameObject.transform.localPosition = aWordmoveVecb;


			bWordnowVec.x = bText.transform.localPosition.x;
			bWordnowVec.y = bText.gameObject.transform.localPosition.y;
			// b moves slower (4000) than a (4200), so a usually arrives first and b's arrival ends
			// the animation.
			bWordmoveVecb = Vector2.MoveTowards(bWordnowVec,m_WordEndVec,Time.deltaTime * 4000f);
			bText.gameObject.transform.localPosition = bWordmoveVecb;
				
				
			aNum3nowVec.x = aNumber3.transform.localPosition.x;
			aNum3nowVec.y = aNumber3.gameObject.transform.localPosition.y;
			// Here the speeds are swapped, with a at 4000 and b at 4200.
			aNum3moveVecb = Vector2.MoveTowards(aNum3nowVec,m_Num3EndVec,Time.deltaTime * 4000f);
			aNumber3.gameObject.transform.localPosition = aNum3moveVecb;
				

			bNum3nowVec.x = bNumber3.transform.localPosition.x;
			bNum3nowVec.y = bNumber3.gameObject.transform.localPosition.y;
			bNum3moveVecb = Vector2.MoveTowards(bNum3nowVec,m_Num3EndVec,Time.deltaTime * 4200f);
			bNumber3.gameObject.transform.localPosition = bNum3moveVecb;
				

				
			aNum1_1nowVec.x = aNumber1_1.transform.localPosition.x;
			aNum1_1nowVec.y = aNumber1_1.gameObject.transform.localPosition.y;
			aNum1_1moveVecb = Vector2.MoveTowards(aNum1_1nowVec, m_aNumEndVec, Time.deltaTime * 4200f);
			aNumber1_1.gameObject.transform.localPosition = aNum1_1moveVecb;
				
			// Tens and hundreds follow the ones digit at fixed 80-unit steps instead of moving
			// themselves, which keeps the digits evenly spaced while sliding.
			aNum1_2moveVecb.x = aNumber1_1.transform.localPosition.x - 80;
			aNum1_2moveVecb.y = aNumber1_1.transform.localPosition.y;
			aNumber1_2.gameObject.transform.localPosition = aNum1_2moveVecb;
				
			aNum1_3moveVecb.x = aNumber1_1.transform.localPosition.x - 160;
			aNum1_3moveVecb.y = aNumber1_1.transform.localPosition.y;
			aNumber1_3.gameObject.transform.localPosition = aNum1_3moveVecb;
			
			bNum1_1nowVec.x = bNumber1_1.transform.localPosition.x;
			bNum1_1nowVec.y = bNumber1_1.gameObject.transform.localPosition.y;
			bNum1_1moveVecb = Vector2.MoveTowards(bNum1_1nowVec, m_aNumEndVec, Time.deltaTime * 4200f);
			bNumber1_1.gameObject.transform.localPosition = bNum1_1moveVecb;

			bNum1_2moveVecb.x = bNumber1_1.transform.localPosition.x - 80;
			bNum1_2moveVecb.y = bNumber1_1.transform.localPosition.y;
			bNumber1_2.gameObject.transform.localPosition = bNum1_2moveVecb;
			
			bNum1_3moveVecb.x = bNumber1_1.transform.localPosition.x - 160;
			bNum1_3moveVecb.y = bNumber1_1.transform.localPosition.y;
			bNumber1_3.gameObject.transform.localPosition = bNum1_3moveVecb;

			// Fading starts when b's left edge (x minus half its width) crosses the end x. Each
			// frame adds 0.4 until alpha reaches at least 1, which takes three frames (0.4, 0.8,
			// 1.2).
			if(bNumber1_1.gameObject.transform.localPosition.x - bNumber1_1.width/2 < m_aNumEndVec.x && cNumber1_1.alpha < 1)
			{
				cNumber1_1.alpha += 0.4f;
				cNumber1_2.alpha += 0.4f;
				cNumber1_3.alpha += 0.4f;
			}
			// The type-3 number and the word use a slower 0.3 step, reaching at least 1 after four
			// frames.
			if(bNumber3.gameObject.transform.localPosition.x - bNumber3.width/2 < m_Num3EndVec.x && cNumber3.alpha < 1)
			{
				cNumber3.alpha += 0.3f;
			}
			if(bText.gameObject.transform.localPosition.x - bText.width/2 < m_WordEndVec.x && cText.alpha < 1)
			{
				cText.alpha += 0.3f;
			}

			// The animation ends only when both word layers sit exactly on m_WordEndVec. The
			// number sprites are not checked, so they stop moving at the same moment whether or
			// not they have arrived.
			if(bText.gameObject.transform.localPosition.x == m_WordEndVec.x)
			{
				if(aText.gameObject.transform.localPosition.x == m_WordEndVec.x)			
				{
					m_bStart = false;
					// When sliding finishes, the c layers go back to transparent, leaving a and b
					// at the end point as the visible message.
					cText.alpha = 0;
					cNumber3.alpha = 0;


					cNumber1_1.alpha = 0;
					cNumber1_2.alpha = 0;
					cNumber1_3.alpha = 0;
				}
			}
		}
	}
}

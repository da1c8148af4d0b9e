/*
 * Plays a pop-up banner made of one text sprite and up to three digit sprites taken from one of
 * two sets. Show with type 0 or 1 picks the Burst or Round text and sets m_iType, which decides
 * which digit set fades and moves. Show with type 3 or 4 fills the first or second digit set and
 * starts the tween phase chain, and both calls must come before the next Tick. Tick counts calls:
 * at count 0 it fades in and pops the banner, at count 50 it shrinks it, and after count 70 it
 * hides it and reports through MessageOK. onFinish moves the scale tween through its pop, dip and
 * settle steps.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game30
{
	public class Message : MonoBehaviour
	{
		private UISprite aText;
		/// <summary>
		/// Digit sprites used with Burst (m_iType 0); index 0 holds the units digit of the shown
		/// number.
		/// </summary>
		private List<UISprite> aNumber1;
		/// <summary>
		/// Digit sprites used with Round (m_iType 1), filled by Show(4, …) in the same reversed
		/// order.
		/// </summary>
		private List<UISprite> aNumber3;
		
		public GameObject number1;
		public GameObject number3;
		
		/// <summary>
		/// A single scale tween is shared by all steps; each boom method rewrites its from, to and
		/// duration before playing, and onFinish runs when a run ends.
		/// </summary>
		private TweenScale m_WidgetScale;	// 縮放

		public delegate void VoidDelegate();
		/// <summary>
		/// Called on each of the first eleven Ticks (counts 0..10) of a Burst or Round message; it
		/// may be left null.
		/// </summary>
		public VoidDelegate MessageShow;
		public delegate void intDelegate(int value);
		/// <summary>
		/// Receives m_iType when a message ends; Tick calls it directly, so it must be assigned
		/// before a message runs out.
		/// </summary>
		public intDelegate MessageOK;

		/// <summary>
		/// Reused scratch vector; assigning it to localPosition sets z to 0.
		/// </summary>
		private Vector2 m_Vec = new Vector2(0f, 0f);
		
		string sValue;
		/// <summary>
		/// Tick counter, reset by Show for types 0..2.
		/// </summary>
		int m_iCount;

		/// <summary>
		/// Last text type shown: 0 Burst, 1 Round, 2 GameOver.
		/// </summary>
		int m_iType;
		/// <summary>
		/// Step of the tween chain: 3 or 4 from Show, then 5 or 6 and finally 99 or 100 set by
		/// onFinish.
		/// </summary>
		int m_iPhase;

		/// <summary>
		/// Read by Tick and onFinish to pick the x offset; any value outside 1..3 gives offset 0.
		/// </summary>
		int m_iLength;	// 數字長度
		
		/// <summary>
		/// Tick does nothing while this is false; Show sets it for types 0..2 and Tick clears it
		/// when a message ends.
		/// </summary>
		bool m_bTick;

		int moveX;

        // Use this for initialization
		public void initMessage(UIWidget ui)
		{
			// 縮放
			m_WidgetScale= ui.GetComponentInChildren<TweenScale>();
			// onFinish runs each time a tween run completes and chains the next scale step.
			m_WidgetScale.SetOnFinished(onFinish);
			
			int i = 0;
			// Requires a child named "aText" that carries a UISprite.
			aText = gameObject.transform.Find("aText").gameObject.GetComponent<UISprite>( );
			aText.depth = 11;
			
			aNumber1 = new List<UISprite>();
			// Each set has three digit sprites, so numbers passed to Show with type 3 or 4 must
			// have at most three characters.
			for (i = 0; i < 3; ++i )
			{
				GameObject obj = (GameObject) Instantiate(number1);
				obj.transform.parent = gameObject.transform;
				obj.transform.localScale = new Vector3(1,1,1);
				obj.transform.localPosition = new Vector3(0,-160,0);
				UISprite sp = obj.GetComponentInChildren<UISprite>();
				sp.depth = 11;
				sp.name = "aNumber1_" + i;
				aNumber1.Add(sp);
			}
			
			aNumber3 = new List<UISprite>();
			for (i = 0; i < 3; ++i )
			{
				GameObject obj = (GameObject) Instantiate(number3);
				obj.transform.parent = gameObject.transform;
				obj.transform.localScale = new Vector3(1,1,1);
				obj.transform.localPosition = new Vector3(0,-170,0);
				UISprite sp = obj.GetComponentInChildren<UISprite>();
				sp.depth = 11;
				sp.name = "aNumber3_" + i;
				aNumber3.Add(sp);
			}
			
			// Everything starts hidden; Show reactivates only the parts it uses.
			Hide();
			
			m_bTick=false;
		} // initMessage

		/// <summary>
		/// Types 0..2 set up the text and restart the Tick sequence. Types 3 and 4 only fill digits
		/// and set m_iPhase and m_iLength, leaving m_iType and the counter alone. Any other type
		/// does nothing.
		/// </summary>
		public void Show(int type , int number)
		{
			if ( (0 <= type) && (type <= 2))
			{	//	aText
				aText.gameObject.SetActive(true);
				if (type == 0)
				{// Burst
					aText.spriteName = "Burst" ;
					sValue = number.ToString();
					// Burst shifts right by 30 per digit, so a two-digit value puts the text at x
					// 660.
					m_Vec.x = 600+sValue.Length*30;
					m_Vec.y = -385;
					aText.transform.localPosition = m_Vec;
				}
				else if (type == 1)
				{// Round
					sValue = number.ToString();
					aText.spriteName = "Round" ;
					// Round shifts left by 35 per digit, so two digits give x 465.
					m_Vec.x = 535-sValue.Length*35;
					m_Vec.y = -385;
					aText.transform.localPosition = m_Vec;
				}
				else if (type == 2)
				{// GameOver
					aText.alpha = 1;
					aText.spriteName = "GameOver" ;
					m_Vec.x = -1;
					m_Vec.y = 44;
					aText.transform.localPosition = m_Vec;
					// GameOver restores full scale, because the boom methods set this object's
					// scale to zero.
					gameObject.transform.localScale = new Vector3(1,1,1);
				}

				aText.MakePixelPerfect();
				
				m_iType = type;
				m_iCount = 0;
				m_bTick = true;

				// Burst and Round start invisible and become opaque on the first Tick; GameOver
				// shows at once.
				if ( type != 2 )
					SetAlpha( 0 );
				else
					SetAlpha( 1 );
			} // Burst , Round , GameOver
			else if ( type == 3 ) // 1P 的數字
			{
				sValue = number.ToString();
				for (int i = 0; i < sValue.Length; ++i )
				{
					// Digits are stored in reverse: for 47, aNumber1[1] gets the 4 and aNumber1[0]
					// the 7, so index 0 always holds the units digit.
					aNumber1[sValue.Length-1-i].spriteName = "Number1_" + sValue.Substring(i,1);
					aNumber1[i].gameObject.SetActive(true);
				}

				// Positions are set per digit count, with index 0 placed rightmost.
				if ( sValue.Length == 1 )
				{
					m_Vec.x = +680;
					m_Vec.y = -385;
					aText.transform.localPosition = m_Vec;

					m_Vec.x = -145 ;
					m_Vec.y = -390;
					aNumber1[0].transform.localPosition = m_Vec;
				}
				else if ( sValue.Length == 2 )
				{
					m_Vec.x = +630;
					m_Vec.y = -385;
					aText.transform.localPosition = m_Vec;
					
					m_Vec.x = -100 ;
					m_Vec.y = -390;
					aNumber1[0].transform.localPosition = m_Vec;
					m_Vec.x = -190 ;
					aNumber1[1].transform.localPosition = m_Vec;
				}
				else if ( sValue.Length == 3 )
				{
					m_Vec.x = +672;
					m_Vec.y = -385;
					aText.transform.localPosition = m_Vec;
					
					m_Vec.x = -55 ;
					m_Vec.y = -390;
					aNumber1[0].transform.localPosition = m_Vec;
					m_Vec.x = -150 ;
					aNumber1[1].transform.localPosition = m_Vec;
					m_Vec.x = -240 ;
					aNumber1[2].transform.localPosition = m_Vec;
				}
				
				m_iPhase = type;

				m_iLength = sValue.Length;
			}	// if 1P
			else if ( type == 4 )	// 2P 的數字
			{
				sValue = number.ToString();
				for (int i = 0; i < sValue.Length; ++i )
				{
					aNumber3[sValue.Length-1-i].spriteName = "Number3_" + sValue.Substring(i,1);
					aNumber3[i].gameObject.SetActive(true);
				}

				// Each sprite shifts right by 30 for every digit fewer than three: with two
				// digits, index 0 sits at 247, index 1 at 174 and the hidden index 2 at 104.
				m_Vec.x = 217+(sValue.Length-1)*30;
				m_Vec.y = -380;
				aNumber3[0].transform.localPosition = m_Vec;
				m_Vec.x = 174+(sValue.Length-2)*30;
				aNumber3[1].transform.localPosition = m_Vec;
				m_Vec.x = 134+(sValue.Length-3)*30;
				aNumber3[2].transform.localPosition = m_Vec;

				m_iLength = sValue.Length;
				m_iPhase = type;
			}	// if 2P
		} //Show
		
		public void Hide()
		{
			for (int i = 0; i < 3 ; ++i)
			{
				aNumber1[i].gameObject.SetActive(false);
				aNumber3[i].gameObject.SetActive(false);
			}
			aText.gameObject.SetActive(false);
		} //Hide
		
		/// <summary>
		/// Fades the text together with all three digits of the set that matches m_iType, including
		/// inactive ones; GameOver has no digits.
		/// </summary>
		public void SetAlpha(float value)
		{
			if (m_iType == 0)
			{	// Burst
				aText.alpha = value;
				aNumber1[0].alpha = value;
				aNumber1[1].alpha = value;
				aNumber1[2].alpha = value;
			}
			else if (m_iType == 1)
			{// Round
				aText.alpha = value;
				aNumber3[0].alpha = value;
				aNumber3[1].alpha = value;
				aNumber3[2].alpha = value;
			}
			else if (m_iType == 2)
			{// GameOver
				aText.alpha = value;
			}
		}// SetAlpha

		/// <summary>
		/// value selects the move: 0 and 1 pop the banner in, 99 and 100 shrink it away. 0 and 99
		/// use the rightward text offsets that go with the first digit set, and 1 and 100 the
		/// leftward ones for the second set. length 1..3 picks the offset and any other length
		/// leaves it at 0; other values do nothing.
		/// </summary>
		public void SetScale(float value , int length)
		{
			m_iLength = length;
			moveX = 0;

			if ( value == 0 )
			{
				// with pop up animation
				if ( length == 1 )
					moveX = 55;
				else if ( length == 2 )
					moveX = 95;
				else if ( length == 3 )
					moveX = 145;

				bigTypeboom( moveX );
			}
			else if ( value == 1 )
			{
				if ( length == 1 )
					moveX = -43;
				else if ( length == 2 )
					moveX = -78;
				else if ( length == 3 )
					moveX = -120;

				bigTypeboom( moveX );
			}
			else if ( value == 99 )
			{
				if ( length == 1 )
					moveX = 55;
				else if ( length == 2 )
					moveX = 95;
				else if ( length == 3 )
					moveX = 145;

				narmalToSmallTypeboom( moveX );
			}
			else if ( value == 100 )
			{
				if ( length == 1 )
					moveX = -43;
				else if ( length == 2 )
					moveX = -78;
				else if ( length == 3 )
					moveX = -120;

				narmalToSmallTypeboom( moveX );
            }
		} // SetScale

		// 大砲
		public void bigTypeboom(int xPos)
		{
			// Starts the pop. It moves this object to x 640 (y -356 for Burst, -326 otherwise),
			// zeroes its scale, puts the text at xPos and the matching digits at y 0, then tweens
			// to 1.2 over 0.2 s.
			float y;

			if ( m_iType == 0 )
				y = -356;
			else
				y = -326;
			
			gameObject.transform.localPosition = new Vector3(640, y, aText.transform.localPosition.z);
			gameObject.transform.localScale = new Vector3(0,0,1);
			aText.transform.localPosition = new Vector3(xPos,0,0);

			for (int i = 0; i < 3; ++i)
			{
				if ( m_iType == 0 )
					aNumber1[i].transform.localPosition = new Vector3(aNumber1[i].transform.localPosition.x,0,0);
				else if (m_iType == 1)
					aNumber3[i].transform.localPosition = new Vector3(aNumber3[i].transform.localPosition.x,0,0);
			}

			// Vector3.forward is (0,0,1): zero width and height, with z kept at 1.
			m_WidgetScale.from		= Vector3.forward;
			m_WidgetScale.to		= new Vector3(1.2f, 1.2f, 1.0f);
			m_WidgetScale.duration  = 0.2f;
			m_WidgetScale.enabled	= true;
			m_WidgetScale.style		= UITweener.Style.Once;
			m_WidgetScale.method	= UITweener.Method.Linear;
			m_WidgetScale.PlayForward();
		} // bigTypeboom

		/// <summary>
		/// Holds the tween at its current scale and rewinds it, then moves the chain on: 3→5 and
		/// 4→6 play the dip to 0.9, and 5→99 and 6→100 play the settle to 1. Phases 99 and 100 stop
		/// the chain. Tick later uses them to start the shrink at count 50, and when that shrink
		/// ends this method runs again and does nothing.
		/// </summary>
		void onFinish()
		{
			
			//onFinish
			m_WidgetScale.SetStartToCurrentValue( );
			m_WidgetScale.SetEndToCurrentValue( );
			m_WidgetScale.ResetToBeginning();
			
			moveX = 0;
			
			switch( m_iPhase )
			{
			case 3:
				m_iPhase = 5;
				if ( m_iLength == 1 )
					moveX = 55;
				else if ( m_iLength == 2 )
					moveX = 95;
				else if ( m_iLength == 3 )
					moveX = 145;
				
				smallTypeboom( moveX );
				break;
			case 4:
				m_iPhase = 6;
				if ( m_iLength == 1 )
					moveX = -43;
				else if ( m_iLength == 2 )
					moveX = -78;
				else if ( m_iLength == 3 )
					moveX = -120;

				smallTypeboom( moveX );
				break;
			case 5:
				m_iPhase = 99;
				if ( m_iLength == 1 )
					moveX = 55;
				else if ( m_iLength == 2 )
					moveX = 95;
				else if ( m_iLength == 3 )
					moveX = 145;
				
				narmalTypeboom( moveX );
				break;
			case 6:
				m_iPhase = 100;
				if ( m_iLength == 1 )
					moveX = -43;
				else if ( m_iLength == 2 )
					moveX = -78;
				else if ( m_iLength == 3 )
					moveX = -120;
				
				narmalTypeboom( moveX );
				break;
			} // switch
		} // onFinish

		// 小砲
		public void smallTypeboom(int xPos)
		{
			// Dip step: the same placement as bigTypeboom, then a tween from 1.2 to 0.9 over 0.2
			// s.
			float y;
			
			if ( m_iType == 0 )
				y = -356;
			else
				y = -326;
						
			gameObject.transform.localPosition = new Vector3(640, y, aText.transform.localPosition.z);
			gameObject.transform.localScale = new Vector3(0,0,1);
			aText.transform.localPosition = new Vector3(xPos,0,0);
			
			for (int i = 0; i < 3; ++i)
			{
				if ( m_iType == 0 )
					aNumber1[i].transform.localPosition = new Vector3(aNumber1[i].transform.localPosition.x,0,0);
				else if (m_iType == 1)
					aNumber3[i].transform.localPosition = new Vector3(aNumber3[i].transform.localPosition.x,0,0);
			} // for
			
			m_WidgetScale.from		= new Vector3(1.2f, 1.2f, 1.0f);
			m_WidgetScale.to		= new Vector3(0.9f, 0.9f, 1.0f);
			m_WidgetScale.duration  = 0.2f;
			m_WidgetScale.enabled	= true;
			m_WidgetScale.style		= UITweener.Style.Once;
			m_WidgetScale.method	= UITweener.Method.Linear;
			m_WidgetScale.PlayForward();
		} // smallTypeboom

		// 一般型
		public void narmalTypeboom(int xPos)
		{
			// Settle step: the same placement, then a tween from 0.9 to 1 over 0.1 s.
			float y;
			
			if ( m_iType == 0 )
				y = -356;
			else
				y = -326;
			
			gameObject.transform.localPosition = new Vector3(640, y, aText.transform.localPosition.z);
			gameObject.transform.localScale = new Vector3(0,0,1);

			aText.transform.localPosition = new Vector3(xPos,0,0);
			
			for (int i = 0; i < 3; ++i)
			{
				if ( m_iType == 0 )
					aNumber1[i].transform.localPosition = new Vector3(aNumber1[i].transform.localPosition.x,0,0);
				else if (m_iType == 1)
					aNumber3[i].transform.localPosition = new Vector3(aNumber3[i].transform.localPosition.x,0,0);
			}
			
			m_WidgetScale.from		= new Vector3(0.9f, 0.9f, 1.0f);
			m_WidgetScale.to		= new Vector3(1f, 1f, 1.0f);
			m_WidgetScale.duration  = 0.1f;
			m_WidgetScale.enabled	= true;
			m_WidgetScale.style		= UITweener.Style.Once;
			m_WidgetScale.method	= UITweener.Method.Linear;
			m_WidgetScale.PlayForward();
		} // narmalTypeboom

		/// <summary>
		/// Exit step, started by Tick at count 50 through SetScale(99 or 100): shrinks from 1 to 0
		/// over 0.3 s.
		/// </summary>
		public void narmalToSmallTypeboom(int xPos)
		{
			float y;
			
			if ( m_iType == 0 )
			   y = -356;
			else
			   y = -326;
			
			gameObject.transform.localPosition = new Vector3(640, y, aText.transform.localPosition.z);
			gameObject.transform.localScale = new Vector3(0,0,1);
			aText.transform.localPosition = new Vector3(xPos,0,0);

			for (int i = 0; i < 3; ++i)
			{
				if ( m_iType == 0 )
					aNumber1[i].transform.localPosition = new Vector3(aNumber1[i].transform.localPosition.x,0,0);
				else if (m_iType == 1)
					aNumber3[i].transform.localPosition = new Vector3(aNumber3[i].transform.localPosition.x,0,0);
			}
			
			m_WidgetScale.from		= new Vector3(1f, 1f, 1.0f);
			m_WidgetScale.to		= new Vector3(0.0f, 0.0f, 1.0f);
			m_WidgetScale.duration  = 0.3f;
			m_WidgetScale.enabled	= true;
			m_WidgetScale.style		= UITweener.Style.Once;
			m_WidgetScale.method	= UITweener.Method.Linear;
			m_WidgetScale.PlayForward();
		} // narmalToSmallTypeboom
		
		/// <summary>
		/// Call once per frame; the count starts at 0 after Show. The call that finds count 71, the
		/// 72nd after Show, hides everything and reports m_iType. GameOver only waits out the
		/// count.
		/// </summary>
		public void Tick()
		{
			if (m_bTick)
			{
				if (m_iCount > 70)
				{
					m_bTick = false;
					Hide();
					MessageOK(m_iType);
				}
				else if ((0 <= m_iCount) && (m_iCount <= 10) && (m_iType != 2))
				{
					if (m_iCount == 0)
					{
						SetAlpha(1);
						
						if (m_iType == 0)
						{
							SetScale(0,m_iLength);
						}
						else if (m_iType == 1)
						{
							SetScale(1,m_iLength);
						}
					}
					if (MessageShow != null)
						MessageShow();
					
				}
				else if ((50 <= m_iCount) && (m_iCount <= 70) && (m_iType != 2))
				{
					if ( m_iCount == 50 )
					{
						// If the settle step has not finished by count 50, the phase is still 3..6
						// and the shrink is skipped for this message.
						if ( (m_iPhase == 99) || (m_iPhase == 100)) // 套用這兩種狀態
							SetScale(m_iPhase , m_iLength);

					}
				}

				m_iCount++;
			}
		} // Tick
	}
}

/*
 * Animates a score as up to eight digit sprites centered on a given line. Show lays the digits out
 * and shrinks them to almost nothing. Each Tick then grows them one tick apart by doubling their
 * size and bobs them upward on a sine wave. After count 52 it lowers them to y -250 and shrinks
 * them by 0.7 per tick until they are hidden at count 65. initWinScore must run first, as it
 * creates the sprites and reads their full size.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game30
{
	public class WinScore : MonoBehaviour
	{
		public GameObject number2;
		string sValue;

        /// <summary>
        /// Digit sprites; index 0 holds the units digit.
        /// </summary>
        List<UISprite> aWinScore = new List<UISprite>();
		/// <summary>
		/// x of each digit's full-size box; smaller sizes are centered inside it.
		/// </summary>
		List<float> aDisplayBase = new List<float> {0,0,0,0,0,0,0,0};
		/// <summary>
		/// Size ratio of each digit: 0.001 after Initial, doubled on each grow step up to 1, and
		/// multiplied by 0.7 on each shrink step.
		/// </summary>
		List<float> aTag = new List<float> {0,0,0,0,0,0,0,0};
		/// <summary>
		/// Counts how often the ratio was clamped to 1, stopping at 4; it does not change the size.
		/// </summary>
		List<int> aFlag = new List<int> {0,0,0,0,0,0,0,0};
		/// <summary>
		/// Sine phase of each digit's bob, staggered by 0.2 per digit and kept within 0..π.
		/// </summary>
		List<float> aFloat = new List<float> {0,0,0,0,0,0,0,0};
		
		int m_iWidth;
		int m_iHeight;
		int m_iCenterLine;
		/// <summary>
		/// Current y base; Tick lowers it to -250 for the shrink, and Show restores the value given
		/// to initWinScore.
		/// </summary>
		int m_iElevation;
		int m_iInitElevation;

		int m_iCount;
		bool m_bTick;

		Vector2 VecRatio = new Vector2(0,0);
		int i;
		Vector2 pos = new Vector2(0,0);

		public void initWinScore(int centerLine , int elevation)
		{
			m_iCenterLine = centerLine;
			m_iElevation = elevation;
			m_iInitElevation = elevation;
			
			for (int i = 0; i < 8; ++i )
			{
				GameObject obj = (GameObject) Instantiate(number2);
				obj.transform.parent = gameObject.transform;
				obj.transform.localScale = new Vector3(1,1,1);
				obj.transform.localPosition = new Vector3(0,0,0);
				UISprite sp = obj.GetComponentInChildren<UISprite>();
				sp.depth = 11;
				sp.name = "aNumber2_" + i;
				aWinScore.Add(sp);
			}
			// The first sprite's size is taken as the full size for all eight.
			m_iWidth = aWinScore[0].width;
			m_iHeight = aWinScore[0].height;
			
			Hide();
			
			m_bTick=false;
		} // initWinScore

		public void Show(int number)
		{
			m_iElevation = m_iInitElevation;
			sValue = number.ToString();
			int count = sValue.Length;

			// Digits are stored reversed so that index 0 is the units digit; number must have at
			// most eight characters.
			for (int i = 0,j=count-1; i < count ; ++i,--j)
			{
				aWinScore[j].spriteName = "Number2_" + sValue.Substring(i,1);
				aWinScore[j].gameObject.SetActive(false);
			}
			
			for (int i = 0,j=count-1; i < count ; ++i,--j)
			{
				aDisplayBase[j] = i*m_iWidth + ( m_iCenterLine - (count - 2) * m_iWidth / 2 );
				aWinScore[j].transform.localPosition = new Vector3 (aDisplayBase[j] , m_iElevation , 0 );
				aWinScore[j].gameObject.SetActive(true);
				ShowByRatio ( 0.001f , i );
			}

			// Initial resets every digit, used or not, to ratio 0.001 and staggers the bob phases
			// again.
			Initial( );
		
			m_iCount = 0;
			m_bTick=true;
		} // Show
		
		/// <summary>
		/// Resizes one digit to ratio times full size, rounding to the nearest integer, and centers
		/// it in its full-size box: width 40 at ratio 0.5 gives 20, so the offset is 20 - 10 = 10.
		/// A negative ratio, or a value Convert.ToInt32 rejects as overflow, leaves the sprite
		/// unchanged.
		/// </summary>
		public void ShowByRatio( float ratio , int index )
		{
			if ( ratio < 0 ) 
				return;

			int w , h;

			try {
				w = System.Convert.ToInt32(m_iWidth*ratio);
				h = System.Convert.ToInt32(m_iHeight*ratio);
			} catch {
				return;
			}

			aWinScore[index].width = w;
			aWinScore[index].height = h;

			// The size is read back from the widget, so the centering uses the size actually
			// applied.
			VecRatio.x = aDisplayBase[index] +(m_iWidth/2-aWinScore[index].width/2);
			VecRatio.y = m_iElevation  +(m_iHeight/2-aWinScore[index].height/2);
			aWinScore[index].transform.localPosition = VecRatio ;

		} // ShowByRatio

		/// <summary>
		/// Works like ShowByRatio but truncates toward zero instead of rounding; Tick uses it while
		/// shrinking.
		/// </summary>
		public void ShowByRatioH( float ratio , int index )
		{
			if ( ratio < 0 ) 
				return;
			
			aWinScore[index].width = (int)(m_iWidth*ratio);
			aWinScore[index].height = (int)(m_iHeight*ratio);
			
			aWinScore[index].transform.localPosition = new Vector3 ( aDisplayBase[index] +(m_iWidth/2-aWinScore[index].width/2) , 
			                                                        m_iElevation +(m_iHeight/2-aWinScore[index].height/2), 0 );
		} // ShowByRatioH

		public void Initial()
		{
			for (int i=0; i<8; ++i)
			{
				aTag[i] = 0.001f;
				aFlag[i] = 0;
				ShowByRatio(0.001f,i);
				
				aFloat[i] =i * 0.2f;
			}
		} // Initial

		public void Hide()
		{
			for (int i=0; i<8; ++i)
			{
				aWinScore[i].gameObject.SetActive(false);
			}
		}// Hide

		/// <summary>
		/// Call once per frame after Show. Counts 0..52 run the grow steps, and digit k first grows
		/// once the count passes k + 1. Counts below 52 also bob every digit. At count 53 the base
		/// drops to y -250, and counts 53..64 shrink every digit by 0.7 each, ending near 0.7^12 ≈
		/// 0.014. Count 65 hides the digits and stops.
		/// </summary>
		public void Tick()
		{
			if (m_bTick)
			{
				if ( m_iCount == 65 )
				{
					Hide();
					m_bTick=false;
				}
				// 縮小過程
				else if ( m_iCount > 52 )
				{
					if ( m_iCount == 53 )
						m_iElevation = -250;
					
					for (int i=0; i<8; ++i )
					{
						aTag[i] *= 0.7f;
						ShowByRatioH( aTag[i] , i );
					}
				}// if缩小过程
				
				// 执行放大动作，每过一帧执行一次
				else
				{
					for (int i=1;i<9;++i)
					{
						if ( m_iCount > i )
						{
							tickUpdate(i-1);
						}
					} // for
				} // else
				
				if ( m_iCount < 52 )
				{
					for (int i=0; i<8; ++i )
					{
						aFloat[i] += 0.2f;
						if ( aFloat[i] > System.Math.PI )
							aFloat[i] -=Mathf.PI;
						
						pos.x = aWinScore[i].transform.localPosition.x;
						// Once a digit is growing, each grow step resets its y from m_iElevation
						// first, so this adds a single lift of sin(phase)*20, between 0 and 20
						// units.
						pos.y = aWinScore[i].transform.localPosition.y + (float) (System.Math.Sin(aFloat[i])*20);
						aWinScore[i].transform.localPosition = pos;
					}
				}
				
				m_iCount++;
			} // if m_bTick
		} // Tick

		/// <summary>
		/// Doubles the ratio: starting from 0.001 it reaches 0.512 after nine steps and 1.024 on
		/// the tenth, which is clamped to 1. Later steps double and clamp again, so the digit stays
		/// at full size.
		/// </summary>
		public void tickUpdate( int index ) // active per 1 to 8
		{
			aTag[index] *= 2f;
			if ( aTag[index] > 1f && aFlag[index] == 0 )
			{
				aFlag[index] = 1;
				aTag[index] =1f;
			}
			else if ( aTag[index] > 1f && aFlag[index] == 1 )
			{
				aFlag[index] = 2;
				aTag[index] = 1f;
			}
			else if ( aTag[index] > 1f && aFlag[index] == 2 )
			{
				aFlag[index] = 3;
				aTag[index] = 1f;
			}
			else if ( aTag[index] > 1f && aFlag[index] == 3 )
			{
				aFlag[index] = 4;
				aTag[index] = 1f;
			}
			else if ( aTag[index] > 1f && aFlag[index] == 4 )
			{
				aTag[index] = 1f;
			}
			ShowByRatio(aTag[index],index);
		} // tickUpdate
	}
}

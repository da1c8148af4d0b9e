/*
 * Slides a single digit in from both sides to the point (170, -170): an "a" copy from the left, a
 * "b" copy from the right, and a "c" copy that sits at the target and fades in. initScoreMessage
 * sets the digit names, the sprites and the slot index. Show places the copies, and tick waits ten
 * calls before moving them, then clears the c copy and stops once both arrive. The state, count
 * and distance members only store values and are not read by the animation.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game28
{
	public class CScoreMessage : MonoBehaviour
	{
		private UISprite aNumber2;
		private UISprite bNumber2;
		private UISprite cNumber2;
		
		private List<string> aNumber2Name;
		private bool m_bStart;
		private float m_iDistance;
		private int m_iState = 0;
		private int m_iCount = 0;
		private int m_iNo = 0;
		Vector2 m_NumberEndVec;
		public int m_iValue;
		Vector3 numPos;
		Vector2 nowVec;
		Vector2 moveVec;
		Vector2 nowVecb;
		Vector2 moveVecb;

		/// <summary>
		/// iNo shifts both start points to the left by iNo sprite widths.
		/// </summary>
		public void initScoreMessage(int iNo)
		{
			m_iNo = iNo;
			aNumber2Name = new List<string>();
			for(int i = 0 ; i < 10 ; i++)
			{
				aNumber2Name.Add("1_" + i);
			}
			
			aNumber2 = gameObject.transform.Find("aNumber2").gameObject.GetComponent<UISprite>();
			aNumber2.depth = 10;
			bNumber2 = gameObject.transform.Find("bNumber2").gameObject.GetComponent<UISprite>();
			bNumber2.depth = 9;
			cNumber2 = gameObject.transform.Find("cNumber2").gameObject.GetComponent<UISprite>();
			cNumber2.depth = 11;
			cNumber2.alpha = 0;

            m_NumberEndVec = new Vector2(170, -170);
		}
		public void Show(int type , int number , int iLength)
		{
			if(type == 5)
			{
				m_iValue = 0;
				aNumber2.gameObject.SetActive(true);
				// number indexes the digit list directly, so it must be 0 to 9.
				aNumber2.spriteName = "a" + aNumber2Name[number];
				numPos.x = -773 - aNumber2.width*m_iNo;
				numPos.y = -170;
				aNumber2.transform.localPosition = numPos;

				
				bNumber2.gameObject.SetActive(true);
				bNumber2.spriteName = "b" + aNumber2Name[number];
                // For example, with iLength 3, iNo 1 and a 60-wide b sprite, b starts at 764 + 140
                // - 60 = 844.
                numPos.x = 764 + (iLength-1) * 70 - bNumber2.width * m_iNo;
				numPos.y = -170;
				bNumber2.transform.localPosition = numPos;

                cNumber2.gameObject.SetActive(true);
                cNumber2.spriteName = "c" + aNumber2Name[number];
                numPos.x = 170;
                numPos.y = -170;
                cNumber2.transform.localPosition = numPos;
			}

			showWordMove();
		}

		
		public int GetState
		{
			get { return m_iState; }
		}

		public int setState
		{
			set { m_iState = value; }
		}
		
		public int GetCount
		{
			get { return m_iCount; }
		}

		public int SetCount
		{
			set { m_iCount = value; }
		}
		
		/// <summary>
		/// Starts at 5; each AddDistance adds 2, so two calls give 9.
		/// </summary>
		public void InitialDistance()
		{
			m_iDistance = 5; 
		}

		public void AddDistance()
		{
			m_iDistance += 2; 
		}

		public float getDistance
		{
			get { return m_iDistance; }
		}
		public void ReboundDistance()
		{
			// Flips the sign and damps the value: 9 becomes -3.6.
			m_iDistance *= -0.4f; 
		}

		
		public void Hide()
		{
			aNumber2.gameObject.SetActive(false);
			bNumber2.gameObject.SetActive(false);
			cNumber2.gameObject.SetActive(false);
			cNumber2.alpha = 0;
		}
		
		public void showWordMove()
		{
			m_bStart = true;
		}
		public void tick()
		{
			if(!m_bStart)
			{
				return;
			}

			// m_iValue counts calls and is incremented after this check, so movement begins on the
			// eleventh call after Show resets it to 0.
			if(m_iValue >= 10)
			{
				nowVec.x = aNumber2.transform.localPosition.x;
				nowVec.y = aNumber2.gameObject.transform.localPosition.y;
				moveVec = Vector2.MoveTowards(nowVec, m_NumberEndVec, Time.deltaTime * 4000f);
				aNumber2.gameObject.transform.localPosition = moveVec;

				nowVecb.x = bNumber2.transform.localPosition.x;
				nowVecb.y = bNumber2.gameObject.transform.localPosition.y;
				moveVecb = Vector2.MoveTowards(nowVecb, m_NumberEndVec, Time.deltaTime * 4000f);
				bNumber2.gameObject.transform.localPosition = moveVecb;

				// The fade starts once b is within 140 units of the target x and adds 0.3 per
				// call.
				if(bNumber2.transform.localPosition.x - 140 < m_NumberEndVec.x && cNumber2.alpha < 1)
				{
					cNumber2.alpha += 0.3f;
				}

				if(bNumber2.gameObject.transform.localPosition.x == m_NumberEndVec.x)
				{
					if(aNumber2.gameObject.transform.localPosition.x == m_NumberEndVec.x)			
					{
						cNumber2.alpha = 0;
						m_bStart = false;

						// The increment below runs after this reset, so after stopping the counter
						// holds 1 until the next Show.
						m_iValue = 0;
					}
				}

			}
			m_iValue ++;
		}
	}
}

/*
 * Plays a two-phase card flip on this object's UISprite, advanced one step per frame from Update.
 * SetCardOpenAnim stores the face sprite name and starts a turn about the y axis (TurnRight, then
 * TurnLeft), or about the x axis (TurnUp, then TurnDown) when _isDouble is true. The first phase
 * turns the card edge-on and swaps in the new sprite, and the second turns it from about -90
 * degrees back to flat. The card then returns to IDLE, and each assigned parent, player or banker,
 * gets CardAnimOver.
 */
using UnityEngine;

namespace Game31
{
    public class Game31CardAnim : MonoBehaviour
    {

		//===============================
		public enum STATE
		{
			IDLE,
			TurnRight,
			TurnLeft,
			TurnUp,
			TurnDown
		};
		//===============================
		public Game31PlayerState Parent_Player;
		public Game31BankerState Parent_Banker;
		/// <summary>
		/// Frames elapsed in the current phase; the angle is TimeCount times Speed, so Speed is
		/// degrees per frame.
		/// </summary>
		public int TimeCount;
		public string SpriteName = string.Empty;
		
		private Vector3 setVector = new Vector3(0,0,0);
		private UISprite m_CardSprite;
		private Quaternion quate;
		public float Speed;
		public STATE m_State;
		
		void Awake()
		{
			m_CardSprite = GetComponent<UISprite>();
		}
		
		void Update () 
		{
			switch (m_State)
			{
			case STATE.IDLE: break;
			case STATE.TurnRight:
				
				TimeCount ++;
				
				// This compares the quaternion's y component, not degrees, and 0.7 is reached at a
				// turn of about 89 degrees. With Speed 10, frame 9 sets 90 degrees, and on frame
				// 10 y reads about 0.707, so the face is swapped.
				if (m_CardSprite.transform.localRotation.y < 0.7f)
				{
					setVector.x = 0;
					setVector.y = TimeCount * Speed;
					quate.eulerAngles = setVector;
					m_CardSprite.transform.localRotation = quate;
				}else{
					m_CardSprite.spriteName = SpriteName;
					m_State = STATE.TurnLeft;
				}
				break;
			case STATE.TurnLeft:
				// This runs on the first TurnLeft frame, while the card still reads past 0.7: it
				// jumps to the mirrored negative angle and restarts TimeCount, so the steps below
				// climb from -90 toward 0.
				if (m_CardSprite.transform.localRotation.y > 0.7f)
				{
					setVector.x = 0;
					setVector.y = -TimeCount * Speed;
					quate.eulerAngles = setVector;
					m_CardSprite.transform.localRotation = quate;
					TimeCount = 0;
				}
				
				TimeCount ++;
				
				// The flip stops once y is no longer negative; with Speed 10 the ninth step sets
				// -90 + 90 = 0, and the next frame ends the flip.
				if (m_CardSprite.transform.localRotation.y < 0)
				{
					setVector.x = 0;
					setVector.y = -90 + TimeCount * Speed;
					quate.eulerAngles = setVector;
					m_CardSprite.transform.localRotation = quate;
				}else{
					setVector.x = 0;
					setVector.y = 0;
					quate.eulerAngles = setVector;
					m_CardSprite.transform.localRotation = quate;
					TimeCount = 0;
					m_State = STATE.IDLE;
					if (Parent_Player != null)
					{
						Parent_Player.CardAnimOver();
					}
					if (Parent_Banker != null)
					{
						Parent_Banker.CardAnimOver();
					}
				}
				break;
			case STATE.TurnUp:
				TimeCount ++;
				
				if (m_CardSprite.transform.localRotation.x < 0.7f)
				{
					setVector.x = TimeCount * Speed;
					setVector.y = 0;
					quate.eulerAngles = setVector;
					m_CardSprite.transform.localRotation = quate;
				}else{
					m_CardSprite.spriteName = SpriteName;
					m_State = STATE.TurnDown;
				}

				break;
			case STATE.TurnDown:
				if (m_CardSprite.transform.localRotation.x > 0.7f)
				{
					setVector.x = -TimeCount * Speed;
					setVector.y = 0;
					quate.eulerAngles = setVector;
					m_CardSprite.transform.localRotation = quate;
					TimeCount = 0;
				}
				
				TimeCount ++;
				
				if (m_CardSprite.transform.localRotation.x < 0)
				{
					setVector.x = -90 + TimeCount * Speed;
					setVector.y = 0;
					quate.eulerAngles = setVector;
					m_CardSprite.transform.localRotation = quate;
				}else{
					TimeCount = 0;
					setVector.x = 0;
					setVector.y = 0;
					quate.eulerAngles = setVector;
					m_CardSprite.transform.localRotation = quate;
					m_State = STATE.IDLE;
					if (Parent_Player != null)
					{
						Parent_Player.CardAnimOver();
					}
					if (Parent_Banker != null)
					{
						Parent_Banker.CardAnimOver();
					}
				}
				break;
			}
		}
		
		public void SetCardOpenAnim(string _SpriteName, bool _isDouble)
		{
			TimeCount = 0;
			if (!_isDouble)
			{
				m_State = STATE.TurnRight;
			}else{
				m_State = STATE.TurnUp;
			}
			
			SpriteName = _SpriteName;
		}

    }	
}

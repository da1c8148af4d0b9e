/*
 * Slides a card group's transform from a start spot to a target spot over RunTime frames and tells
 * Game31Center when it arrives. SetGroupAnim chooses hard-coded positions from the group count
 * (SeperateNum), this group's index (GroupNum) and, for three or four groups, NowPokerGroup. It
 * places the group at its start, offsets its SendPoint and WinPoint children, computes a per-frame
 * Speed and switches to GroupAnim. Update then steps toward TargetPos each frame, snaps onto it
 * after RunTime frames, returns to IDLE and calls SeperateAnimOver.
 */
using UnityEngine;


namespace Game31
{
	public class Game31CardGroupAnim : MonoBehaviour 
	{
    
	//================================
	public enum STATE
        {
            IDLE,
			GroupAnim,
			Reset
        };
	//================================
	public int RunTime;
	//-------------------------------
	public Distance m_Distance;
	
	/// <summary>
	/// TargetPos keeps z at 0 because only x and y are ever written. SetPos is one scratch vector
	/// reused for the group, the send point and the win point in turn, so the order of the writes
	/// in each branch matters.
	/// </summary>
	private Vector3 TargetPos = new Vector3(0,0,0);
	private Vector3 SetPos = new Vector3(0,0,0);
	private Game31Center GameCenter;
	//------------------------------
	private Transform Player;
	private Transform CardSendPoint;
	private Transform WinPoint;
	private float Speed;
	
	private int TimeCount;
	
	private STATE m_State;
	
	void Awake()
	{
		Player = transform;
		// This needs an object at Game31/GameRoot that carries Game31Center, plus children named
		// SendPoint and WinPoint; if the object is missing, GetComponent is called on null and
		// throws.
		GameCenter = GameObject.Find("Game31/GameRoot").GetComponent<Game31Center>();
		CardSendPoint  = Player.transform.FindChild("SendPoint");
		WinPoint = Player.transform.FindChild("WinPoint");
	}
	
	void Update () 
	{
		switch (m_State)
		{
		case STATE.IDLE:
			break;
		case STATE.GroupAnim:
			
			// TimeCount counts frames moved; after RunTime of them the position is forced onto
			// TargetPos, so stepping by Speed cannot leave the group short or past it. A RunTime
			// of 0 ends on the first frame.
			if (TimeCount < RunTime)
			{
				Player.localPosition = m_Distance.MoveTowards(transform.localPosition,TargetPos,Speed);
			}else{
				//finished
				Player.localPosition = TargetPos;
				TimeCount = 0;
				m_State = STATE.IDLE;
				// Completion is signalled only from this branch, so a single-group layout, which
				// never enters GroupAnim, sends no SeperateAnimOver.
				GameCenter.SeperateAnimOver();
				return;
			}
			
			TimeCount++;
			break;
		case STATE.Reset:
			break;
		}
	}
	
		public void SetGroupAnim(int SeperateNum,int GroupNum,int NowPokerGroup)
		{
			// With one group there is no slide: the group is placed straight at (0,58), the state
			// is left as it was and Speed is not recomputed.
			if (SeperateNum == 1)
			{ 
				TargetPos.x = 0;
				TargetPos.y = 58;
				
				SetPos.x = 0; 
				SetPos.y = 58;
				SetPos.z = 0;
				Player.localPosition = SetPos;

				SetPos.y = 400;
				// Children move with the group, so their local offsets are chosen against the
				// group's final spot. Here the send point sits at (0,458) and the win point at
				// (0,-332) in the parent's space.
				CardSendPoint.localPosition = SetPos;

				SetPos.y = -400 + 10; 
				WinPoint.localPosition = SetPos;
				
			}else if (SeperateNum == 2)
			{
				if (GroupNum == 1)
				{
					TargetPos.x = 160;
					TargetPos.y = 60;
					
					SetPos.x = 10; 
					SetPos.y = 58;
					SetPos.z = 0;
					Player.localPosition = SetPos;

					// These offsets cancel the target's x: once the group reaches (160,60), the
					// send point at (-160,398) lands at (0,458) and the win point at (-160,-392)
					// lands at (0,-332), the same as the one-group layout.
					SetPos.x = -160; 
					SetPos.y = 398;
					CardSendPoint.localPosition = SetPos;
					
					SetPos.y = -400 + 8;
					WinPoint.localPosition = SetPos;
					
					// Speed is measured from the start just set to TargetPos and divided by
					// RunTime to give the step passed to MoveTowards each frame. For example, a
					// distance of 150 over a RunTime of 30 gives 5 per frame.
					Speed = m_Distance.getDistance(transform.localPosition,TargetPos) / RunTime;
					m_State = STATE.GroupAnim;
				}else if (GroupNum == 2)
				{
					TargetPos.x = -160;
					TargetPos.y = 62;
					
					SetPos.x = -10; 
					SetPos.y = 58;
					SetPos.z = 0;
					Player.localPosition = SetPos;

					SetPos.x = 160; 
					SetPos.y = 396;
					CardSendPoint.localPosition = SetPos;
					
					SetPos.y = -400 + 6; 
					WinPoint.localPosition = SetPos;
					
					Speed = m_Distance.getDistance(transform.localPosition,TargetPos) / RunTime;
					m_State = STATE.GroupAnim;
				}
			}else if (SeperateNum == 3)
			{
				if (GroupNum == 1)
				{
					TargetPos.x = 330;
					TargetPos.y = 80;

					SetPos.x = -330; 
					SetPos.y = 378;
					SetPos.z = 0;
					CardSendPoint.localPosition = SetPos;
					
					SetPos.y = -400 - 12;
					WinPoint.localPosition = SetPos;
					
					SetPos.y = 60;
					// NowPokerGroup chooses the start spot. For values other than those listed,
					// the group is not repositioned and slides from wherever it already is.
					if (NowPokerGroup == 1)
					{
						SetPos.x = 170; 
						Player.localPosition = SetPos;
					}else if (NowPokerGroup == 2)
					{
						SetPos.x = 160;
						Player.localPosition = SetPos;
					}
					
					Speed = m_Distance.getDistance(transform.localPosition,TargetPos) / RunTime;
					m_State = STATE.GroupAnim;
				}else if (GroupNum == 2)
				{ 
					TargetPos.x = 0;
					TargetPos.y = 58;

					SetPos.x = 0; 
					SetPos.y = 400;
					SetPos.z = 0;
					CardSendPoint.localPosition = SetPos;
					
					SetPos.y = -400 + 10;
					WinPoint.localPosition = SetPos;
					
					if (NowPokerGroup == 1)
					{
						SetPos.x = 140;
						SetPos.y = 60;
						Player.localPosition = SetPos;
					}else if (NowPokerGroup == 2)
					{
						SetPos.x = -140;
						SetPos.y = 62;
						Player.localPosition = SetPos;
					}

					Speed = m_Distance.getDistance(transform.localPosition,TargetPos) / RunTime;
					m_State = STATE.GroupAnim;
				}else if (GroupNum == 3)
				{
					TargetPos.x = -330;
					TargetPos.y = 85;

					SetPos.x = 330; 
					SetPos.y = 373;
					SetPos.z = 0;
					CardSendPoint.localPosition = SetPos;
					
					SetPos.y = -400 - 17;
					WinPoint.localPosition = SetPos;
					
					SetPos.y = 62;
					if (NowPokerGroup == 1)
					{
						SetPos.x = -160; 
						Player.localPosition = SetPos;
					}else if (NowPokerGroup == 2)
					{
						SetPos.x = -170;
						Player.localPosition = SetPos;
					}
					
					Speed = m_Distance.getDistance(transform.localPosition,TargetPos) / RunTime;
					m_State = STATE.GroupAnim; 
				}

			}else if (SeperateNum == 4)
			{
				if (GroupNum == 1)
				{
					TargetPos.x = 390;
					TargetPos.y = 92;
					
					SetPos.x = -390; 
					SetPos.y = 356;
					SetPos.z = 0;
					CardSendPoint.localPosition = SetPos;
					
					// The outer groups of four use different offsets: with the target at (390,92),
					// the send point ends at (0,448) and the win point at (0,-342), lower than in
					// the other layouts.
					SetPos.y = -400 - 34;
					WinPoint.localPosition = SetPos;
					
					SetPos.y = 80;
					if (NowPokerGroup == 1)
					{
						SetPos.x = 340;
						Player.localPosition = SetPos;
					}else if (NowPokerGroup == 2)
					{
						SetPos.x = 330;
						Player.localPosition = SetPos;
					}else if (NowPokerGroup == 3)
					{
						SetPos.x = 330;
						Player.localPosition = SetPos;
					}
					Speed = m_Distance.getDistance(transform.localPosition,TargetPos) / RunTime;
					m_State = STATE.GroupAnim;

				}else if (GroupNum == 2)
				{
					TargetPos.x = 133;
					TargetPos.y = 60;
					
					SetPos.x = -133; 
					SetPos.y = 398;
					SetPos.z = 0;
					CardSendPoint.localPosition = SetPos;
					
					SetPos.y = -400 + 8;
					WinPoint.localPosition = SetPos;
					
					if (NowPokerGroup == 1)
					{
						SetPos.x = 320; 
						SetPos.y = 80;
						Player.localPosition = SetPos;
					}else if (NowPokerGroup == 2)
					{
						SetPos.x = 10; 
						SetPos.y = 58;
						Player.localPosition = SetPos;
					}else if (NowPokerGroup == 3)
					{
						SetPos.x = 0;
						SetPos.y = 58;
						Player.localPosition = SetPos;
					}
					
					Speed = m_Distance.getDistance(transform.localPosition,TargetPos) / RunTime;
					m_State = STATE.GroupAnim;

				}else if (GroupNum == 3)
				{
					TargetPos.x = -133;
					TargetPos.y = 60;
					
					SetPos.x = 133; 
					SetPos.y = 398;
					SetPos.z = 0;
					CardSendPoint.localPosition = SetPos;
					
					SetPos.y = -400 + 8;
					WinPoint.localPosition = SetPos;
					
					if (NowPokerGroup == 1)
					{
						SetPos.x = 0;
						SetPos.y = 58;
						Player.localPosition = SetPos;
					}else if (NowPokerGroup == 2)
					{ 
						SetPos.x = -10; 
						SetPos.y = 58;
						Player.localPosition = SetPos;
					}else if (NowPokerGroup == 3)
					{
						SetPos.x = -320; 
						SetPos.y = 58;
						Player.localPosition = SetPos;
					}
					
					Speed = m_Distance.getDistance(transform.localPosition,TargetPos) / RunTime;
					m_State = STATE.GroupAnim;

				}else if (GroupNum == 4)
				{
					TargetPos.x = -390;
					TargetPos.y = 100;
					
					SetPos.x = 390; 
					SetPos.y = 348;
					SetPos.z = 0;
					CardSendPoint.localPosition = SetPos;
					
					SetPos.y = -400 - 42;
					WinPoint.localPosition = SetPos;
					
					SetPos.y = 85;
					if (NowPokerGroup == 1)
					{
						SetPos.x = -330; 
						Player.localPosition = SetPos;
					}else if (NowPokerGroup == 2)
					{
						SetPos.x = -330; 
						Player.localPosition = SetPos;
					}else if (NowPokerGroup == 3)
					{
						SetPos.x = -340;
						Player.localPosition = SetPos;
					}
					
					Speed = m_Distance.getDistance(transform.localPosition,TargetPos) / RunTime;
					m_State = STATE.GroupAnim;
				}
			}
		}

	}

}

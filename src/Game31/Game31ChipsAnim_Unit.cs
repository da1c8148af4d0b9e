/*
 * Moves one chip sprite in a straight line from InitVector to TargetVector over RunTime frames,
 * and hides it with zero alpha when it is idle. Three Play methods set both ends and the sprite.
 * PlayMoveChip runs from a denomination slot to a bet spot, PlayMoveBackChips runs the reverse,
 * and PlayMoveKeepChip runs from a slot to a centre bet spot. Each records m_AnimState as 1, 2 or
 * 3, and finished uses it to choose which Game31ChipsAnim callback to call on the parent.
 */
using UnityEngine;

namespace Game31
{
    public class Game31ChipsAnim_Unit : MonoBehaviour
    {
		private Game31ChipsAnim m_Parent;
		public int RunTime;
		public Distance m_Distance;
		
		private UnityEngine.Transform m_transChip;
		private UISprite m_sprite;
		
		private Vector3 InitVector = new Vector3(0,0,0);
		private Vector3 TargetVector = new Vector3(0,0,0); 
		
		private bool StartMove;
		private bool isNormalBet;
		private int NowGroupNum;
		private int BetTotalMoney;
		
		private int TimeCount;
		private int m_AnimState;
		private float Speed;
		
		void Awake()
        {
			m_Parent = transform.parent.GetComponent<Game31ChipsAnim>();
	    	m_transChip = transform;
			m_sprite = GetComponent<UISprite>();
			StartMove = false;
			SetAcitve(false);
		}
		
		void Update()
        {
			if (!StartMove)
			{
				return;//Not Move
			}

			// TimeCount is cleared only in finished, so a move started on a unit that is still
			// moving inherits the frames it has already counted.
			if (TimeCount < RunTime)
			{
				m_transChip.localPosition = m_Distance.MoveTowards(m_transChip.localPosition,TargetVector,Speed);
			}else{
				//Finished
				finished();
				return;
			}
			
			TimeCount ++;
		}
		
		public void PlayMoveChip(bool is_NormalBet = false,int _BetTotalMoney = 0,int _ChipState = 0,int _TotalGroupNum = 1,int _NowGroupNum = 1)
		{
			isNormalBet = is_NormalBet;
			NowGroupNum = _NowGroupNum;
			BetTotalMoney = _BetTotalMoney;
			
			//Set TargetVector
			if (is_NormalBet)
			{
				// Normal bets all land on one spot, (0,-92). Pair bets land 60 units below the
				// target that Game31CardGroupAnim.SetGroupAnim gives the same group; for example,
				// with two groups, group 1 is (160,60) there and (160,0) here.
				TargetVector.x = 0;
				TargetVector.y = -92;
			}else{
				// Group combinations not listed leave TargetVector at its previous value.
				if (_TotalGroupNum == 1)
				{
					TargetVector.x = 0;
					TargetVector.y = -2;
				}else if (_TotalGroupNum == 2)
				{
					if (_NowGroupNum == 1)
					{
						TargetVector.x = 160;
						TargetVector.y = 0;
					}else if (_NowGroupNum == 2)
					{
						TargetVector.x = -160;
						TargetVector.y = 2;
					}
				}else if (_TotalGroupNum == 3)
				{
					if (_NowGroupNum == 1)
					{
						TargetVector.x = 330;
						TargetVector.y = 20;
					}else if (_NowGroupNum == 2)
					{
						TargetVector.x = 0;
						TargetVector.y = -2;
					}else if (_NowGroupNum == 3)
					{
						TargetVector.x = -330;
						TargetVector.y = 25;
					}
				}else if (_TotalGroupNum == 4)
				{
					if (_NowGroupNum == 1)
					{
						TargetVector.x = 390;
						TargetVector.y = 32;
					}else if (_NowGroupNum == 2)
					{
						TargetVector.x = 133;
						TargetVector.y = 0;
					}else if (_NowGroupNum == 3)
					{
						TargetVector.x = -133;
						TargetVector.y = 0;
					}else if (_NowGroupNum == 4)
					{
						TargetVector.x = -390;
						TargetVector.y = 40;
					}
				}
			}
			
			//Set InitVector
			if (_ChipState == 1)
			{
				InitVector.x = -205;
				InitVector.y = -350;
				m_sprite.spriteName = "c_1k";
			}else if (_ChipState == 2)
			{
				InitVector.x = -70;
				InitVector.y = -360;
				m_sprite.spriteName = "c_5k";
			}else if (_ChipState == 3)
			{
				InitVector.x = 70;
				InitVector.y = -360;
				m_sprite.spriteName = "c_10k";
			}else if (_ChipState == 4)
			{
				InitVector.x = 205;
				InitVector.y = -350;
				m_sprite.spriteName = "c_50k";
			}
			
			m_transChip.localPosition = InitVector;
			
			// Speed is the step per frame, the distance divided by RunTime: 300 over 30 frames
			// gives 10. Stepping by Speed for RunTime frames spans the distance, and the frame
			// after that calls finished.
			Speed = m_Distance.getDistance(InitVector,TargetVector) / RunTime;
			
			SetAcitve(true);
			m_AnimState = 1;
			StartMove = true;
		}
		
		public void PlayMoveBackChips(bool _isNormalBet,int _ChipState,int _TotalGroupNum,int _NowGroupNum)
		{
			// This mirrors PlayMoveChip, starting at the bet spot and ending at the denomination
			// slot. isNormalBet, NowGroupNum and BetTotalMoney are left as they were, because the
			// callback for this move takes no arguments.
			if (_isNormalBet)
			{
				InitVector.x = 0;
				InitVector.y = -92;
			}else{
				if (_TotalGroupNum == 1)
				{
					InitVector.x = 0;
					InitVector.y = -2;
				}else if (_TotalGroupNum == 2)
				{
					if (_NowGroupNum == 1)
					{
						InitVector.x = 160;
						InitVector.y = 0;
					}else if (_NowGroupNum == 2)
					{
						InitVector.x = -160;
						InitVector.y = 2;
					}
				}else if (_TotalGroupNum == 3)
				{
					if (_NowGroupNum == 1)
					{
						InitVector.x = 330;
						InitVector.y = 20;
					}else if (_NowGroupNum == 2)
					{
						InitVector.x = 0;
						InitVector.y = -2;
					}else if (_NowGroupNum == 3)
					{
						InitVector.x = -330;
						InitVector.y = 25;
					}
				}else if (_TotalGroupNum == 4)
				{
					if (_NowGroupNum == 1)
					{
						InitVector.x = 390;
						InitVector.y = 32;
					}else if (_NowGroupNum == 2)
					{
						InitVector.x = 133;
						InitVector.y = 0;
					}else if (_NowGroupNum == 3)
					{
						InitVector.x = -133;
						InitVector.y = 0;
					}else if (_NowGroupNum == 4)
					{
						InitVector.x = -390;
						InitVector.y = 40;
					}
				}
			}
			
			m_transChip.localPosition = InitVector;
			
			//Set TargetVector
			if (_ChipState == 1)
			{
				TargetVector.x = -205;
				TargetVector.y = -350;
				m_sprite.spriteName = "c_1k";
			}else if (_ChipState == 2)
			{
				TargetVector.x = -70;
				TargetVector.y = -360;
				m_sprite.spriteName = "c_5k";
			}else if (_ChipState == 3)
			{
				TargetVector.x = 70;
				TargetVector.y = -360;
				m_sprite.spriteName = "c_10k";
			}else if (_ChipState == 4)
			{
				TargetVector.x = 205;
				TargetVector.y = -350;
				m_sprite.spriteName = "c_50k";
			}
			
			Speed = m_Distance.getDistance(InitVector,TargetVector) / RunTime;
			
			SetAcitve(true);
			m_AnimState = 2;
			StartMove = true;
		}
		
		public void PlayMoveKeepChip(bool is_NormalBet = false,int _ChipState = 0)
		{
			isNormalBet = is_NormalBet;
			
			//Set TargetVector
			if (is_NormalBet)
			{
				TargetVector.x = 0;
				TargetVector.y = -92;
			}else{
				// Pair keep chips go to (0,-2), the one-group pair spot, whatever the group count.
				TargetVector.x = 0;
				TargetVector.y = -2;
			}
			
			//Set InitVector
			if (_ChipState == 1)
			{
				InitVector.x = -205;
				InitVector.y = -350;
				m_sprite.spriteName = "c_1k";
			}else if (_ChipState == 2)
			{
				InitVector.x = -70;
				InitVector.y = -360;
				m_sprite.spriteName = "c_5k";
			}else if (_ChipState == 3)
			{
				InitVector.x = 70;
				InitVector.y = -360;
				m_sprite.spriteName = "c_10k";
			}else if (_ChipState == 4)
			{
				InitVector.x = 205;
				InitVector.y = -350;
				m_sprite.spriteName = "c_50k";
			}
			
			m_transChip.localPosition = InitVector;
			
			Speed = m_Distance.getDistance(InitVector,TargetVector) / RunTime;
			
			SetAcitve(true);
			m_AnimState = 3;
			StartMove = true;
		}
		
		/// <summary>
		/// This only changes alpha; the object stays active, so Update keeps running and StartMove
		/// alone decides whether the chip moves.
		/// </summary>
		public void SetAcitve(bool _isShow)
		{
			if (_isShow)
			{
				m_sprite.alpha = 1;
			}else{
				m_sprite.alpha = 0;
			}
		}
		
		private void finished()
		{
			// Clearing happens before the callback, so nothing here undoes a move the parent
			// starts on this unit during it.
			TimeCount = 0;
			SetAcitve(false);
			StartMove = false;
			
			if (m_AnimState == 1)
			{
				m_Parent.ChipMoveOver(isNormalBet,BetTotalMoney,NowGroupNum);
			}else if (m_AnimState == 2)
			{
				m_Parent.ChipMoveBackOver(); 
			}else if (m_AnimState == 3)
			{
				m_Parent.KeepChipMoveOver(); 
			}
		}
    }
}

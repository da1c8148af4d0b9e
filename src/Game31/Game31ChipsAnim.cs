/*
 * Coordinates a pool of 20 Game31ChipsAnim_Unit children (moveChip_0 to moveChip_19) and reports
 * results to four sibling Game31PlayerState objects (Player01 to Player04). StartMoveChip sends
 * bet chips out round-robin, while MovingCount and isMoving track how many are still in flight.
 * Return and keep moves use fixed units: 0 to 3 for normal bets and 4 to 6 for pair bets. Each
 * Start call adds the chips it launches to NumberCount, the unit callbacks count completions in
 * NowMoveChip, and when the two match, the group chosen by ResetMoveGroup is notified.
 */
using UnityEngine;

namespace Game31
{
    public class Game31ChipsAnim : MonoBehaviour
    {
		private int NowMoveChip;
		public bool isMoving;
		private int MovingCount;
		private Game31ChipsAnim_Unit[] MoveChips = new Game31ChipsAnim_Unit[20];
		private Game31PlayerState[] PlayGroup = new Game31PlayerState[4];
		
		//Move
		private int NumberCount;
		private int i_Index;
		private int NowMoveGroup;
		
		void Awake()
        {
			i_Index = 0;

			while (i_Index < 20)
			{
				MoveChips[i_Index] = transform.FindChild(string.Format("moveChip_{0}",i_Index)).GetComponent<Game31ChipsAnim_Unit>();
				i_Index++;
			}
			
			i_Index = 0;
			
			while (i_Index < 4)
			{
				PlayGroup[i_Index] = transform.parent.FindChild(string.Format("Player0{0}",i_Index + 1)).GetComponent<Game31PlayerState>();
				i_Index++;
			}
			
			NowMoveChip = 0;
			NumberCount = 0;
			NowMoveGroup = 0;
        }
		
		
		/// <summary>
		/// Call this before each batch of return or keep moves. It sets the 1-based group (1 to 4)
		/// used to index PlayGroup and clears both counters; NumberCount is cleared nowhere else.
		/// </summary>
		public void ResetMoveGroup(int _NowMoveGroup)
		{
			NowMoveGroup = _NowMoveGroup;
			NowMoveChip = 0;
			NumberCount = 0;
		}
		
		public void StartMoveBackChip_Normal(int _Chip1000,int _Chip5000,int _Chip10000,int _Chip50000)
		{
			// Each non-zero denomination launches one unit and adds one to NumberCount. If all
			// amounts are zero, nothing moves and no completion call ever arrives.
			if (_Chip1000 != 0)
			{
				NumberCount ++;
				MoveChips[0].PlayMoveBackChips(true,1,1,1);
			}
			
			if (_Chip5000 != 0)
			{
				NumberCount ++;
				MoveChips[1].PlayMoveBackChips(true,2,1,1);
			}
			
			if (_Chip10000 != 0)
			{
				NumberCount ++;
				MoveChips[2].PlayMoveBackChips(true,3,1,1);
			}
			
			if (_Chip50000 != 0)
			{
				NumberCount ++;
				MoveChips[3].PlayMoveBackChips(true,4,1,1);
			}
		}
		
		public void StartMoveBackChip_Pair(int _Chip1000,int _Chip5000,int _Chip10000,int _TotalGroupNum)
		{
			if (_Chip1000 != 0)
			{
				NumberCount ++;
				// NowMoveGroup is also passed as the group index, so the chip starts from that
				// group's pair spot among _TotalGroupNum groups.
				MoveChips[4].PlayMoveBackChips(false,1,_TotalGroupNum,NowMoveGroup);
			}
			
			if (_Chip5000 != 0)
			{
				NumberCount ++;
				MoveChips[5].PlayMoveBackChips(false,2,_TotalGroupNum,NowMoveGroup);
			}
			
			if (_Chip10000 != 0)
			{
				NumberCount ++;
				MoveChips[6].PlayMoveBackChips(false,3,_TotalGroupNum,NowMoveGroup);
			}
		}
		
		public void ChipMoveBackOver()
		{
			NowMoveChip ++;
			
			if (NowMoveChip == NumberCount)
			{
				NowMoveChip = 0;
				PlayGroup[NowMoveGroup - 1].ClearBetChipsAnimOver();
			}
		}
		
		//==========================================================================
		//KeepChip
		public void StartMoveKeepChip_Normal(int _Chip1000,int _Chip5000,int _Chip10000,int _Chip50000)
		{
			if (_Chip1000 != 0)
			{
				NumberCount ++;
				MoveChips[0].PlayMoveKeepChip(true,1);
			}
			
			if (_Chip5000 != 0)
			{
				NumberCount ++;
				MoveChips[1].PlayMoveKeepChip(true,2);
			}
			
			if (_Chip10000 != 0)
			{
				NumberCount ++;
				MoveChips[2].PlayMoveKeepChip(true,3);
			}
			
			if (_Chip50000 != 0)
			{
				NumberCount ++;
				MoveChips[3].PlayMoveKeepChip(true,4);
			}
		}
		
		public void StartMoveKeepChip_Pair(int _Chip1000,int _Chip5000,int _Chip10000)
		{
			if (_Chip1000 != 0)
			{
				NumberCount ++;
				MoveChips[4].PlayMoveKeepChip(false,1);
			}
			
			if (_Chip5000 != 0)
			{
				NumberCount ++;
				MoveChips[5].PlayMoveKeepChip(false,2);
			}
			
			if (_Chip10000 != 0)
			{
				NumberCount ++;
				MoveChips[6].PlayMoveKeepChip(false,3);
			}
		}
		
		public void KeepChipMoveOver()
		{
			NowMoveChip ++;
			
			if (NowMoveChip == NumberCount)
			{
				NowMoveChip = 0;
				PlayGroup[NowMoveGroup - 1].KeepBetChipsAnimOver();
			}
		}

		public bool GetMoveSate()
		{
			return isMoving;
		}
		
		public void StartMoveChip(bool is_NormalBet = false,int _BetTotalMoney = 0,int _ChipState = 0,int _TotalGroupNum = 1,int _NowGroupNum = 1)
		{
			// Here NowMoveChip is the pool slot, wrapping from 19 to 0, so a 21st chip reuses slot
			// 0. It is the same field that the return and keep completions count with.
			MoveChips[NowMoveChip].PlayMoveChip(is_NormalBet,_BetTotalMoney,_ChipState,_TotalGroupNum,_NowGroupNum);
			isMoving = true;
			
			NowMoveChip ++;
			MovingCount ++;
			
			if (NowMoveChip == 20)
			{
				NowMoveChip = 0;
			}
		}
		
		public void ChipMoveOver(bool is_NormalBet = false,int _BetTotalMoney = 0,int _NowGroupNum = 1)
		{
			MovingCount --;
			
			if (MovingCount == 0)
			{
				isMoving = false;
			}
			
			if (is_NormalBet)
			{
				PlayGroup[_NowGroupNum - 1].ShowBetChips_Normal(_BetTotalMoney,true,0,false,true);
			}else{
				PlayGroup[_NowGroupNum - 1].ShowBetChips_Pair(_BetTotalMoney,true,0,false,false,1,1);
			}
			
			PlayGroup[_NowGroupNum - 1].MoveChipsOver(is_NormalBet);
		}
		
    }
}

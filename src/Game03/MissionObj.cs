/*
 * Holds the data for one spin: the scene it has reached, its run, show and bonus types, and the
 * result, line and score strings. SetRunType and SetBonusType map the one-letter codes X, W and L
 * to enum values, and any other code, null included, falls to N_COMMON or NONE.
 */
using UnityEngine;
namespace Game03
{
	public class MissionObj
	{
		public enum MISSION_SCENE
		{
			RUN,			//旋转轉軸
			SHOW_TWO_7,		//出現2顆7
			SHOW,			//出現XX
			TAKE_MONEY,		//計算分數
			BONUS_SHOW,		//BOnus出現
			BONUS_TAKE_MONEY,//BOnus計算分數
			COMPLETE		//完成
		}
		
		public enum RUN_TYPE
		{
			N_COMMON,		//一般值
			X_RANDOM7,//下1顆為7
			W_RANDOMBAR,//下1顆為BAR
			L_LOGO_COMMON,//不中Bonus的畫面
		}
		
		public enum SHOW_TYPE
		{
			NONE,			//沒出現
			ALLSAME,		//全部相同
			BIGX,			//出BigX
		}
		
		public enum BONUS_SHOW_TYPE
		{
			NONE,			//沒出現
			X_777_BONUS,	//777 Bonus
			W_BAR_BONUS,	//BAR Bonus
			LOGO_BONUS,		//出logoBonus
		}
		
		/// <summary>
		/// These fields are public and set by callers; nothing in this class moves m_Scene forward.
		/// </summary>
		public MissionObj.MISSION_SCENE m_Scene;
		public MissionObj.RUN_TYPE m_RunType;
		public MissionObj.SHOW_TYPE m_ShowType;
		public MissionObj.BONUS_SHOW_TYPE m_BonusType;
		public string m_sRunResult = "1123456789";
		public string m_sLineResult = "123";
		public string m_sGetScore = "900";
		public string m_sGetBonusScore = "12345";
		
		public void SetRunType(string code)
		{
			// A switch on a null string matches no case and takes the default branch.
			switch (code)
			{
			case "X":
				m_RunType = RUN_TYPE.X_RANDOM7;
				break;
			case "W":
				m_RunType = RUN_TYPE.W_RANDOMBAR;
				break;
			case "L":
				m_RunType = RUN_TYPE.L_LOGO_COMMON;
				break;
			default:
				m_RunType = RUN_TYPE.N_COMMON;
				break;
			}
			
		}
		
		public void SetBonusType(string code)
		{
			switch (code)
			{
			case "X":
				m_BonusType = BONUS_SHOW_TYPE.X_777_BONUS;
				break;
			case "W":
				m_BonusType = BONUS_SHOW_TYPE.W_BAR_BONUS;
				break;
			case "L":
				m_BonusType = BONUS_SHOW_TYPE.LOGO_BONUS;
				break;
			default:
				m_BonusType = BONUS_SHOW_TYPE.NONE;
				break;
			}
		}
	}
}

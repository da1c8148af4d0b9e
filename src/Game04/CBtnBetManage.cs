/*
 * One bet slot's button: a click adds one count, holding it adds faster, and each change is
 * clamped and then written to the slot label and, as the sum of all slots times 10, to
 * Game04Main.setTotalBet.
 */
using UnityEngine;

namespace Game04
{
	public class CBtnBetManage : MonoBehaviour
	{
		const int MAX_BET_NUMBER = 100;

		int m_iTick;  // 按住時的tick時間

		public UILabel m_txtBetNumber;
		public UIButton m_btnBet;

		[HideInInspector]
		public bool m_bPress;  // 按住
		[HideInInspector]
		public bool m_bReBet;  // 再投
		
		public void Awake()
		{
			m_btnBet = GetComponent<UIButton>();
			UIEventListener.Get(gameObject).onPress = onBtnPress;
			UIEventListener.Get(gameObject).onClick = onBtnClick;
		}

		public void Update()
		{
			if ( m_bPress )
			{
				// Acts on every third frame while held: after frame 15 it adds 1, and after frame
				// 45 it also adds 4, so frame 18 gives +1 and frame 48 gives +5.
				if ( m_iTick % 3 == 0)
				{
					if ( m_iTick > 45 )
						addBetNumber(4);
					if ( m_iTick > 15 )
						addBetNumber(1);
				}				

				m_iTick++;
			}
		}

		void onBtnPress(GameObject go , bool state)
		{
			m_bPress = state;	
			m_iTick = 0;
		}

		void addBetNumber(int iBet)
		{
			CSoundPlayer.instance.play(12);

			int iNowBet = 0;
			if ( int.TryParse(m_txtBetNumber.text , out iNowBet ))
			{
				const int MAX_BET_VALUE = 20;
				int iBetMaxValue = MAX_BET_VALUE;
				int iTotalBetValue = Game04Main.instance.m_GameControler.totalBetValue;
				
				// Outside test mode the request shrinks until the table total fits within Money;
				// e.g. with a total of 150, Money of 170 and a request of 4, it tries 190 and 180,
				// then settles on 2.
				if ( !Game04Main.m_bTestMode )
				{
					// 依最低押注決定可押注最高額
					if ( Lobby.BasicInfo.Level == 0)
						iBetMaxValue = 1;
					else
						iBetMaxValue = Lobby.BasicInfo.Level;

					// 扣除總押注
					while ( (iTotalBetValue + iBet * 10) > Lobby.BasicInfo.Money )
						iBet--;
					
					if ( iBet <= 0 )
					{
						UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(32)
									  ,null 
									  ,null 
									  ,MsgBoxType.MsgBoxType_Ok 
									  ,0.0f
									  );
						
						m_bPress = false;
						return;
					}
				}

				// 扣除目前押注
				iTotalBetValue -= (iNowBet*10);

				// 補押注時
				if ( m_bReBet )
				{
					// The first change after a round starts from zero; the old count has already
					// been taken out of the total above.
					iNowBet = 0;
					m_bReBet = false;
					Game04Main.instance.m_bReBetAll = false;					
				}

				iNowBet += iBet;

				// Below Level 20 the count is capped at Level × 5 (Level 3 gives 15, and Level 0
				// counts as 1); test mode keeps 20 and skips this cap.
				if ( iBetMaxValue < MAX_BET_VALUE && iNowBet > iBetMaxValue*5 )
				{
					iNowBet = iBetMaxValue*5;
					UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(82) + " " + iNowBet.ToString()
								  ,null 
								  ,null 
								  ,MsgBoxType.MsgBoxType_Ok 
								  ,0.0f
								  );
					m_bPress = false;

					m_txtBetNumber.text = iNowBet.ToString();
					Game04Main.instance.setTotalBet( iTotalBetValue + iNowBet*10);
					return;
				}
				 
				if ( iNowBet > MAX_BET_NUMBER) 
				{
					iNowBet = MAX_BET_NUMBER;

					UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(999)
								  ,null 
								  ,null 
								  ,MsgBoxType.MsgBoxType_Ok 
								  ,0.0f
								  );
					m_bPress = false;
				} 

				m_txtBetNumber.text = iNowBet.ToString();
				Game04Main.instance.setTotalBet( iTotalBetValue + iNowBet*10);
			}
			else
				m_txtBetNumber.text = "0";
		}

		public void onBtnClick(GameObject go)
		{
			addBetNumber(1);
		}
	}
}

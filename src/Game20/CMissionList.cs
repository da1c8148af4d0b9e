/*
 * Works out a round's total win from server bytes. setGrid reads 18 cells from firstStep,
 * splitting each style into a frame value (style/9) and a symbol (style%9). It copies each 21-byte
 * record in secondStep that starts at a byte of 254. getLine scores 20 fixed paylines, frame runs
 * and cells with symbol 0. bomp then applies the next record's replacement cells, raises the rate
 * and scores again, until no records remain.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Game20
{
public class CMissionList : MonoBehaviour
{
	private int iTotalMoney;
	private int betMoney;
	private List<int> m_listGrid = new List<int>();
	private List<int> m_listGridFrame = new List<int>();
	private List<ByteArray> m_listDD = new List<ByteArray> ();
	/// <summary>
	/// Multiplier for line and symbol-0 payouts; reset to 1 by setGrid, raised by one for each
	/// applied record and capped at 5.
	/// </summary>
	private int rate = 1;
	public void setGrid(ByteArray firstStep, int bet, ByteArray secondStep, int finalWin)
	{
		iTotalMoney = 0;
		betMoney = bet;
		m_listGrid.Clear();
		m_listGridFrame.Clear();
		m_listDD.Clear();
		rate = 1;

		//服务器数据
		for(int i =0;i<18;i++)
		{
			int _style = int.Parse(firstStep[i].ToString());
			m_listGridFrame.Add(_style/9);
			m_listGrid.Add(_style%9);
		}

		for(int i =0; i < secondStep.Count; i++)
		{
			// Each record keeps its leading 254 byte, so cell data starts at byte 3 of the copy.
			if(secondStep[i] == 254)
			{
				ByteArray _b = new ByteArray();
				secondStep.position = i;
				for(int j = i; j<21+i;j++)
				{
					_b.writeByte(secondStep.readUnsignedByte());
				}
				m_listDD.Add(_b);
			}
		}
		getLine();
	}
	/// <summary>
	/// Adds to iTotalMoney instead of resetting it, so each pass's wins add up.
	/// </summary>
	private void getLine()
	{

		
		int _icon = -1;
		int _iCounter=0;
		for(int i=0;i<20;i++)
		{
			_iCounter=0;
			List<int> _iListArray = setLine(i+1);
			//横向
			// 最左边元素
			_icon = m_listGrid[_iListArray[0]];
			// Paylines that start on symbol 0 earn no line win.
			if(_icon==0)
			{
				
			}
			else
			{
				// Counts matching symbols from the leftmost cell up to the first mismatch;
				// 4,4,4,2,4 counts 3 and pays getLineMoney(3, 4).
				for (int k = 0; k < _iListArray.Count; k++) 
				{
					int _iSignal=m_listGrid[_iListArray[k]];
					if (_icon == _iSignal) {
						_iCounter++;
					} else {
						break;
					}
				}
				if(_iCounter>=3){
					iTotalMoney+=getLineMoney(_iCounter,_icon);
				}			
			}

			// Frame values are checked along the same path separately from symbols. All five
			// matching adds twice the bet, with no rate applied, even when the symbol is 0.
			int _framewidth = 0;
			int _iFrame = m_listGridFrame[_iListArray[0]]; 
			for (int k = 0; k < _iListArray.Count; k++) 
			{
				int _iTemp = m_listGridFrame[_iListArray[k]];
				if(_iFrame == _iTemp)
				{
					_framewidth++;
				}
				else{
					break;
				}
			}
			if(_framewidth >= 5)
			{
				iTotalMoney +=2 * betMoney;
			}
		}
		// Symbol 0 is counted over all 18 cells, whatever their position.
		int _starNumber =0;
		for(int i = 0;i <m_listGrid.Count; i++)
		{
			if(m_listGrid[i]==0)
			{
				_starNumber++;
			}
		}
		if(_starNumber >= 3)
		{
			iTotalMoney += getStarMoney(_starNumber);
		}
		bomp();
	}
	/// <summary>
	/// Record bytes 3 to 20 map to cells 0 to 17, and a 255 leaves its cell unchanged. After one
	/// record is used, getLine runs again and calls back here, so the records are applied in order;
	/// the first one raises the rate to 2.
	/// </summary>
	private void bomp()
	{
		if(m_listDD.Count>0)
		{
			ByteArray _b = m_listDD[0];
			for(int i=3;i < 21;i++)
			{
				if(_b[i]!=255)
				{
					m_listGridFrame[i-3] = _b[i]/9;
					m_listGrid[i-3] = _b[i]%9;
				}
			}
			m_listDD.RemoveAt(0);
			rate++;
			if(rate>5)
			{
				rate =5;
			}
			getLine();
		}
	}
	public int GetTotalWinMoney()
		{
			return iTotalMoney;
		}
		
		/// <summary>
		/// Example: bet 10, rate 2 and four cells with symbol 0 give 10*400*2 = 8000. Counts below
		/// 3 return 0.
		/// </summary>
		private int getStarMoney(int iStar)
		{
			int _money = 0;
			if(iStar==3){
				_money=betMoney*10*rate;
			}
			else if(iStar==4){
				_money=betMoney*400*rate;
			}
			else if(iStar>=5){
				_money=betMoney*1200*rate;
			}
			return _money;
		}
		
		/// <summary>
		/// Symbols 1 to 8 each pay for runs of 3, 4 and 5, and higher symbols pay less. Any other
		/// symbol or count returns 0. Example: bet 5, symbol 3, run 4 and rate 2 give 800.
		/// </summary>
		private int getLineMoney(int Value,int iCon)
		{
			int _money=0;
			switch(iCon)
			{
			case 1:
				if(Value == 3)
				{
					_money = betMoney*60*rate;
				}
				else if(Value == 4)
				{
					_money = betMoney*100*rate;
				}
				else if(Value == 5)
				{
					_money = betMoney*1000*rate;
				}
				break;
			case 2:
				if(Value == 3)
				{
					_money = betMoney*50*rate;
				}
				else if(Value == 4)
				{
					_money = betMoney*90*rate;
				}
				else if(Value == 5)
				{
					_money = betMoney*800*rate;
				}
				break;
			case 3:
				if(Value == 3)
				{
					_money = betMoney*45*rate;
				}
				else if(Value == 4)
				{
					_money = betMoney*80*rate;
				}
				else if(Value == 5)
				{
					_money = betMoney*700*rate;
				}
				break;
			case 4:
				if(Value == 3)
				{
					_money = betMoney*40*rate;
				}
				else if(Value == 4)
				{
					_money = betMoney*70*rate;
				}
				else if(Value == 5)
				{
					_money = betMoney*500*rate;
				}
				break;
			case 5:
				if(Value == 3)
				{
					_money = betMoney*35*rate;
				}
				else if(Value == 4)
				{
					_money = betMoney*60*rate;
				}
				else if(Value == 5)
				{
					_money = betMoney*200*rate;
				}
				break;
			case 6:
				if(Value == 3)
				{
					_money = betMoney*30*rate;
				}
				else if(Value == 4)
				{
					_money = betMoney*50*rate;
				}
				else if(Value == 5)
				{
					_money = betMoney*150*rate;
				}
				break;
			case 7:
				if(Value == 3)
				{
					_money = betMoney*20*rate;
				}
				else if(Value == 4)
				{
					_money = betMoney*35*rate;
				}
				else if(Value == 5)
				{
					_money = betMoney*100*rate;
				}
				break;
			case 8:
				if(Value == 3)
				{
					_money = betMoney*16*rate;
				}
				else if(Value == 4)
				{
					_money = betMoney*30*rate;
				}
				else if(Value == 5)
				{
					_money = betMoney*50*rate;
				}
				break;
			default:
				break;
			}
			return _money;
		}

		private List<int> setLine(int iLine)
		{
			List<int> _listLine = null;
			switch(iLine)
			{
			case 1:
				_listLine = new List<int>() { 0, 4, 7, 11, 14 };
				break;
			case 2:
				_listLine = new List<int>() { 1, 4, 8, 11, 15 };
				break;
			case 3:
				_listLine = new List<int>() { 1, 5, 8, 12, 15 };
				break;
			case 4:
				_listLine = new List<int>() { 2, 5, 9, 12, 16 };
				break;
			case 5:
				_listLine = new List<int>() { 2, 6, 9, 13, 16 };
				break;
			case 6:
				_listLine = new List<int>() { 3, 6, 10, 13, 17 };
				break;
			case 7:
				_listLine = new List<int>() { 0, 4, 8, 11, 14 };
				break;
			case 8:
				_listLine = new List<int>() { 1, 4, 7, 11, 15 };
				break;
			case 9:
				_listLine = new List<int>() { 1, 5, 9, 12, 15 };
				break;
			case 10:
				_listLine = new List<int>() { 2, 5, 8, 12, 16 };
				break;
			case 11:
				_listLine = new List<int>() { 2, 6, 10, 13, 16 };
				break;
			case 12:
				_listLine = new List<int>() { 3, 6, 9, 13, 17 };
				break;
			case 13:
				_listLine = new List<int>() { 0, 4, 8, 12, 16 };
				break;
			case 14:
				_listLine = new List<int>() { 2, 5, 8, 11, 14 };
				break;
			case 15:
				_listLine = new List<int>() { 1, 5, 9, 13, 17 };
				break;
			case 16:
				_listLine = new List<int>() { 3, 6, 9, 12, 15 };
				break;
			case 17:
				_listLine = new List<int>() { 0, 4, 8, 12, 15 };
				break;
			case 18:
				_listLine = new List<int>() { 1, 5, 9, 13, 16 };
				break;
			case 19:
				_listLine = new List<int>() { 2, 5, 9, 13, 17 };
				break;
			case 20:
				_listLine = new List<int>() { 1, 4, 8, 12, 16 };
				break;
			default:
				_listLine = new List<int>() { 0, 4, 7, 11, 14 };
				break;
			}
			return _listLine;
		}
}
}

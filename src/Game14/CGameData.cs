/*
 * Evaluates a 7x7 icon board for matching runs and scores them. The constructor takes a flat list
 * of icon values and the game mode. CheckNewGame fills all 49 cells from that list in order, and
 * CheckNext refills only the cells that were in a scored run or left at Disappear; both then call
 * CheckLine. CheckLine tries each cell as the start of a run along its row and down its column
 * through the recursive CheckPoint. SetLineData keeps runs of at least MIN_LINE_COUNT cells,
 * prices them from m_Odds times the total bet, and collects the cells to refill, the bonus flag
 * and the jackpot type.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game14 {
public class CPointData {
	public int	m_iconType;
	public int 	m_iBonusType;
	public bool	m_bLine;
	public int	m_iLevel;
	
	public CPointData( int iconType, int iBonusType) {
		// Only the remainder modulo 8 is kept as the icon type. In normal mode CheckNewGame passes
		// value/8 as the bonus type, so a value of 19 becomes icon 3 with bonus type 2.
		m_iconType	= iconType % 8;	//iconType은 최대 48J
		m_iBonusType = iBonusType;
		m_bLine		= false;
		m_iLevel = ( int)EIconLevel.Trans;
	}
}

public class CGameData {
	const int LINE_LENGTH = 7;	//== COLUMN_COUNT && ROW_COUNT
	#region Variables
	#region Reference Other Class
	public Game14Main m_Main;
	#endregion
	public List<SLineData> m_listLineData = new List<SLineData>();				//라인카운트 (여기 숫자대로 보상지급)
	public List<CPointData> m_listPoint = new List<CPointData>();
	public List<int> m_listAllLineIndex = new List<int> ();

	/// <summary>
	/// In normal mode 0 means no jackpot yet, and SetLineData lowers it to 4 minus the icon type.
	/// In bonus mode it starts at -1; 4 minus an icon type below 4 is never below -1, so no jackpot
	/// is recorded there.
	/// </summary>
	public int m_iJPType = -1;													//달성한잭팟보유량 	3(red) < 2(green) 순으로
	public bool	m_bBonus = false;												//보너스 교체
	int m_iGameType;		//0 ~ Normal, 1 ~ Bonus	
	int m_iDataIndex;
	
	/// <summary>
	/// The constructor sets this to 6 in normal mode and 5 in bonus mode; a cell of this type
	/// matches any icon in CheckPoint.
	/// </summary>
	int WILD_INDEX;	//WILD === XXX

	#region 설명
	// m_Odds[m_iGameType][line, iconType]
	// m_Odds[m_iGameType] = {Normal, Bonus}
	//		m_Odds[][3, 0]		==		3 Line Count에 0 IconType	0.1(10%)수준
	#endregion
	List<float[,]> m_Odds = new List<float[,]>() {
		new float[,] {	//Normal, 
			  {	10.0f / 100f,	15.0f / 100f,	20.0f / 100f,	25.0f / 100f,	100f / 100f,	150f / 100f}
			, {	100f / 100f,	150f / 100f,	200f / 100f,	250f / 100f,	500f / 100f,	750f / 100f}
			, {	600f / 100f,	900f / 100f,	1200f / 100f,	1500f / 100f,	3000f / 100f,	4500f / 100f}
			, {	1800f / 100f,	2700f / 100f,	3600f / 100f,	4500f / 100f,	9000f / 100f,	13500f / 100f}
		},

		new float[,] {	//Bonus, 
			  {  10f / 100f,	20f / 100f,		30f / 100f,		50f / 100f,		100f / 100f}
			, {  30f / 100f,	60f / 100f,		90f / 100f,		150f / 100f,	300f / 100f}
			, {  100f / 100f,	200f / 100f,	300f / 100f,	500f / 100f,	1000f / 100f}
			, {  300f / 100f,	600f / 100f,	900f / 100f,	1500f / 100f,	3000f / 100f}
		}
	};

	/// <summary>
	/// The constructor overwrites this from Game14Main. A run of length L reads odds row L minus
	/// this value, so a run of 5 with a minimum of 4 reads row 1.
	/// </summary>
	int MIN_LINE_COUNT = 3;				//3..5	 (max MIN_LINE은 INCONSTANCY length과 같음)
	#region 라인체크할때 사용하는 변수에 대한 설명
	// -1 ~ didn't find
	// 2 ~ means line was found. but not store data of result because of not over MIN_LINE_COUNT 
	// pointIndex라고 생각하고 비교하는게 좋은듯
	//beFoundV, beFoundH
	//ex. [0 1 2 3 4 5 6]	... beFoundH ... 6(오른쪽끝 index)
	//    [7 8 9]			... beFoundV ... 9(맨오른쪽줄[[6, 13, 20, 27, 34, 41, 48]]의 아래끝 index)
	#endregion
	int m_iBeFoundV = -1;	//Find 0 ~ 6	-1 ~ Not Find
	/// <summary>
	/// One value per column: the last non-wild cell already covered by a downward run in that
	/// column. CheckLine will not start another downward run at or above it.
	/// </summary>
	int m_iBeFoundH = -1;	//Find 7 ~ 48	-1 ~ Not Find
	int [] m_aryIBeFoundH = new int[LINE_LENGTH];
	#endregion
	
	#region temporary
	/// <summary>
	/// Scratch list of the cells in the run being traced. It is cleared before each CheckPoint
	/// start, and SetLineData copies it.
	/// </summary>
	List<int> m_listLineIndex = new List<int>();
 	#endregion

	#region Function
	
	public CGameData( List<int> iconData, Game14Main pMain, bool bBonus = false) {
		m_Main	= pMain;

		if( bBonus) {
			m_iGameType = 1;				//Bonus
			m_iJPType = -1;
			MIN_LINE_COUNT	= m_Main.m_iMin_Line_Bonus;
			WILD_INDEX = 5;
		} else {							//Game
			m_iGameType = 0;				//Normal
			m_iJPType = 0;					//
			MIN_LINE_COUNT	= m_Main.m_iMin_Line_Normal;
			WILD_INDEX = 6;
		}

		m_iconData = iconData;
		m_iDataIndex = 0;
	}

	/// <summary>
	/// Checks the game or check bonus.
	/// </summary>
	List<int> m_iconData = new List<int>();
	public void CheckNewGame() {
		// Each board needs 49 more values. If fewer remain, the shortfall is logged and reported
		// as an error packet, and the board is left unchanged.
		if (m_iDataIndex + 49 > m_iconData.Count) {
			m_Main.PostCloudLog("<CheckNewGame> DataIndex Out of Range", "m_iconData.Count = " + m_iconData.Count + " , m_iDataIndex = " + m_iDataIndex);
			XMain.instance.onErrorPacket();
			return;
		}
		m_listPoint.Clear ();

		for( int i=0; i < LINE_LENGTH * LINE_LENGTH; i++) {
			// In bonus mode every cell gets bonus type 2, whatever its value.
			CPointData data = new CPointData( m_iconData[m_iDataIndex], m_iGameType == 0 ? m_iconData[m_iDataIndex] / 8 : 2);
			m_listPoint.Add( data);

			m_iDataIndex++;
		}

		CheckLine ();
	}

	public void CheckNext() {
		// Cells still at the Disappear level that no scored run covered are added to the refill
		// list as well.
		for (int i=0; i < m_listPoint.Count; i++)
			if (m_listPoint [i].m_iLevel == (int)EIconLevel.Disappear && !m_listAllLineIndex.Contains (i))
				m_listAllLineIndex.Add (i);

		// Sorting makes the refills consume icon values in ascending cell order.
		m_listAllLineIndex.Sort ();

		if (!m_Main.m_bTestMode) {
			for(int i=0; i < m_listAllLineIndex.Count; i++) {
				// This bound is checked per cell, so a shortfall partway through leaves earlier
				// cells refilled and CheckLine not run.
				if (m_iDataIndex >= m_iconData.Count) {
					m_Main.PostCloudLog("DataIndex Out of Range", "m_iconData.Count = " + m_iconData.Count + " , m_iDataIndex = " + m_iDataIndex);
					XMain.instance.onErrorPacket();
					return;
				}
					
				
				int iIconIndex = m_iconData[ m_iDataIndex];
				// Refilled cells always take value/8 as their bonus type, in bonus mode too.
				m_listPoint[ m_listAllLineIndex[i]] = new CPointData( iIconIndex, iIconIndex / 8);

				m_iDataIndex++;		
			}
		} else {
			for(int i=0; i < m_listAllLineIndex.Count; i++) {
				int iIconIndex = m_Main.GetRandomIcon_Test();

				m_listPoint[ m_listAllLineIndex[i]] = new CPointData( iIconIndex, iIconIndex / 8);	
				
			}
		}
		
		CheckLine ();
	}

	/// <summary>
	/// Sums the scores of the runs found by the most recent CheckLine.
	/// </summary>
	public int GetScore() {
		int iScore = 0;

		for (int i=0; i < m_listLineData.Count; i++)
			iScore += m_listLineData[i].iScore;
		
		return iScore;
	}

	
	/// <summary>
	/// Appending to a null string acts like appending to an empty one, so [3,9] yields "3,9,". An
	/// empty list returns null.
	/// </summary>
	public string GetLog() {
		string str = null;
		for(int i = 0; i < m_iconData.Count; i++) {
			str += m_iconData[i] + ",";
		}
		return str;
	}

	public string GetPointLog () {
		string str = null;
		for(int i = 0; i < m_listPoint.Count; i++) {
			str += m_listPoint[i].m_iconType + ",";
		}		
		return str;
	}
	#endregion

	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	#region Logic Function
	int CheckPoint( int pointIndex, int iconType, bool bVertical = true) {	
		// A cell matches when it equals the running type or either one is wild. A non-wild cell
		// then fixes the running type, so with wild 6 the row W,2,2,5 traces three cells and
		// returns 2. The value returned is the type in force when the run stops.
		if( m_listPoint[ pointIndex].m_iconType == iconType || m_listPoint[ pointIndex].m_iconType == WILD_INDEX || iconType == WILD_INDEX ) {
			m_listLineIndex.Add( pointIndex);

			if( m_listPoint[ pointIndex].m_iconType != WILD_INDEX) {
				iconType = m_listPoint[ pointIndex].m_iconType;

				// Only non-wild cells are recorded as covered, so a later run may still start at a
				// trailing wild.
				if( bVertical)
					m_iBeFoundV = pointIndex;
				else
					m_aryIBeFoundH[pointIndex % 7] = pointIndex;
			}
		} else
			return iconType;
			
		if( bVertical) {
			// A cell with index % 7 == 6 ends its row; stepping +1 otherwise stays in the same row
			// of seven.
			if( (pointIndex % 7) != 6)
				iconType = CheckPoint( pointIndex + 1, iconType);
		} else {
			// index/7 is the row, so stepping +7 moves down the same column until row 6.
			if( pointIndex / 7 != 6)
				iconType = CheckPoint( pointIndex + 7, iconType, false);
		}	
		
		return iconType;
	}
	
	void CheckLine() {
		// The covered markers and the per-board results must be cleared before any SetLineData
		// call adds to them.
		m_iBeFoundV = -1;

		for (int i=0; i < m_aryIBeFoundH.Length; i++) 
			m_aryIBeFoundH[i] = -1;

		m_listLineData.Clear ();
		m_listAllLineIndex.Clear ();
		
		for (int i = 0; i < m_listPoint.Count; i++) {
			#region 다음 포인트로 이동가능한지 조사	(줄긋는 포인트의 시작지점)
			#region Vertical
			// A single marker is enough for row runs because cells are visited in index order,
			// left to right and row by row.
			if (m_iBeFoundV < i) {			
				m_listLineIndex.Clear();

				// WILD_INDEX ==> ICON이 나옴		[ iconType, WILD_INDEX ] ==> ICON				[ WILD_INDEX, iconType ] ==> ICON			[ WILD_INDEX ] ==> normal(algoriz에서 결정된 iconIndex)
				int iIconIndex = CheckPoint( i, m_listPoint[ i].m_iconType);											
			
				if (m_listLineIndex.Count >= MIN_LINE_COUNT)
					SetLineData( iIconIndex);
			}
			#endregion

			#region Horizontal
			// Downward runs start interleaved across all columns, so each column keeps its own
			// marker.
			if (m_aryIBeFoundH[i % 7] < i) {			
				m_listLineIndex.Clear();
				
				int iIconIndex = CheckPoint( i, m_listPoint[ i].m_iconType, false);											
				
				if (m_listLineIndex.Count >= MIN_LINE_COUNT)
					SetLineData( iIconIndex);
			}
			#endregion
			#endregion
		}
	}
	#endregion

	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	#region Function
	void SetLineData( int iconType) {
		//다른 Line과 겹치는 WILD가 있을 때 간혹 SetLineData 함수를 3번 부르는 버그가 생김	(그래서 if로 임시 예외처리)
		if (iconType == WILD_INDEX)
			return;

		SLineData	lineData;
		lineData = new SLineData ();
		lineData.listIndex = new List<int>( m_listLineIndex);
		lineData.iconType = iconType;
		// The payout is the odds entry times totalBetValue, rounded half up by adding 0.5 before
		// truncating. For example, odds 0.15 with a bet of 10 gives 1.5, which becomes 2.
		lineData.iScore = (int)(m_Odds[m_iGameType][m_listLineIndex.Count - MIN_LINE_COUNT, lineData.iconType] * m_Main.m_GameControler.totalBetValue + 0.5f);

		m_listLineData.Add (lineData);
	
		//라인에 걸린 포인트인덱스 관리
		for (int j=0; j < lineData.listIndex.Count; j++) {

			// A cell shared by crossing runs enters the refill list once. Any Red bonus cell in a
			// run sets m_bBonus.
			if (!m_listAllLineIndex.Contains (lineData.listIndex [j]))
				m_listAllLineIndex.Add (lineData.listIndex [j]);

			//보너스
			if (!m_bBonus && m_listPoint[lineData.listIndex [j]].m_iBonusType == ( int)EBonusType.Red )
				m_bBonus = true;
		}

		//잭팟 7줄이상이면 잭팟해당 보,에메,루 확인
		if (lineData.listIndex.Count >= LINE_LENGTH && lineData.iconType < 4) {
			// Only runs spanning all seven cells with icon types 0..3 count. The jackpot type is 4
			// minus the icon (icon 3 gives 1, icon 0 gives 4), and a lower value replaces a higher
			// one.
			if( m_iJPType == 0 || 4 - lineData.iconType < m_iJPType)
				m_iJPType = 4 - lineData.iconType;
		}
	}	
	#endregion
}
}

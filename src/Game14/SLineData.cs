using System.Collections.Generic;

namespace Game14 {
// One line of at least MIN_LINE_COUNT cells: the cells, their icon type and the score
public struct SLineData {
	public List<int> listIndex;
	public int iconType;
	public int iScore;
}

// A cell's level: 0 boomed (to refill), up to 4 (on a line, ready to boom)
public enum EIconLevel {
	Disappear = 0,
	/// <summary>
	/// Level 1. Levels 2 to 4 have no name here.
	/// </summary>
	Trans = 1,
}

// A cell's bonus type (CPointData.m_iBonusType): 1 the red bonus gem
public enum EBonusType {
	Red = 1,
}
}

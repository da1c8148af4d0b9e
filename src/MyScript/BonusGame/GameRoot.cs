using UnityEngine;
using System.Collections.Generic;
using Public;

namespace Dalnetia
{
    // Dalnetia main: the round's data for the bonus game, the bet and the won money
    public class GameRoot : MonoBehaviour
    {
        // test build: bars use the test odds
        public static bool TestMode = false;

        public const int WildIconIndex = 2;
        public const int FreeIconIndex = 10;
        public const int BonusIconIndex = 11;
        // the boss cell of the bonus bars
        public const int BonusGameOverIndex = 5;

        public CGameControlMgr m_GameControl;
        public GameMapData m_GameMapData = new GameMapData();

        // bet per line (in hundreds)
        [HideInInspector]
        public int BaseBet = 1;
        [HideInInspector]
        public int TotalGameMoney = 0;

        public class GameMapData
        {
            // 25 bonus lines, 5 cells each (cell % 4 = row)
            public int[][] BonusLineMapData = new int[25][];
        }

        public class LineData
        {
            public int LineIndex;
            public int iLineIcon;
            public int[] LineIconsIndexArray = new int[5];
        }

        public class BonusGameData
        {
            public int[] IconsData = new int[16];
            public List<LineData> m_LineDataList = new List<LineData>();
            public int[] m_aryLevelNum = new int[8];
        }

        public class MainGameData
        {
            public List<BonusGameData> m_BonusGameList = new List<BonusGameData>();
            public int BonusOverWinMoney;
        }

        public void AddTotalGameMoney(int money)
        {
            TotalGameMoney += money;
            m_GameControl.scoreValue = TotalGameMoney;
        }
    }
}

/*
 * Turns a result packet into a list of scored boards. The constructor reads the player's money and
 * the server's score, then one board after another: a main board is 15 icon bytes, and one with 3
 * or more bonus icons is followed by respin and sub-board counts. Each sub-board is 15 icons plus
 * 15 per-cell multipliers. Each LineResult scores its board over the 15 lines of LineMapData with
 * the pay table IconBase. The sum is compared with the server's score, and CheckExpect then works
 * out, from the first board, where bonus icons call for expectation.
 */
using System.Collections.Generic;
using UnityEngine;
using NewGameData;

namespace Evrolia
{
	// Packet 20: money, score, the cascade's boards, each bonus board's respins
	public class NewGameData
	{
		/// <summary>
		/// Values 9 and 10 lie past the 9 rows of IconBase; CheckLine stops a line at the bonus and
		/// lets the wild stand for any paying icon.
		/// </summary>
		public const int BonusIndex = 10;
		public const int WildIndex = 9;

		public enum BonusType
		{
			None = 0,
			Free = 1,
		}

		public int PlayerMoney_Server;
		public int GameScore_Server;
		public bool m_bHasBonus = false;
		public int TotalGameMoney = 0;
		public int m_iExpectIconsShowIndex = -1;
		public int m_iExpectIconsShowCount = 0;
		public List<RoundData> m_RoundDataList = new List<RoundData>();

		/// <summary>
		/// A cell index is row * 5 + column, so each entry gives one cell per column from left to
		/// right; the first three entries are the middle, top and bottom rows.
		/// </summary>
		public static int[][] LineMapData = new int[][]
		{
			new int[]{5,6,7,8,9},
			new int[]{0,1,2,3,4},
			new int[]{10,11,12,13,14},
			new int[]{0,6,12,8,4},
			new int[]{10,6,2,8,14},
			new int[]{5,1,2,3,9},
			new int[]{5,11,12,13,9},
			new int[]{0,1,7,13,14},
			new int[]{10,11,7,3,4},
			new int[]{5,1,7,13,9},
			new int[]{5,11,7,3,9},
			new int[]{0,6,7,8,4},
			new int[]{10,6,7,8,14},
			new int[]{0,6,2,8,4},
			new int[]{10,6,12,8,14},
		};

		// pay of 3, 4, 5 in a line, icons 0..8 (the rows of icons 6..8 are assumed: the first commit has none)
		public static int[][] IconBase = new int[][]
		{
			new int[] { 5, 15, 50 },
			new int[] { 10, 30, 100 },
			new int[] { 15, 45, 150 },
			new int[] { 20, 60, 200 },
			new int[] { 30, 90, 300 },
			new int[] { 40, 120, 400 },
			new int[] { 50, 150, 500 },
			new int[] { 60, 180, 600 },
			new int[] { 80, 240, 800 },
		};

		public NewGameData(byte[] data, int e_Bet)
		{
			// Byte 0 is skipped; money and score are 4-byte ints at bytes 1 and 5, so the first
			// board starts at byte 9.
			int index = 1;
			PlayerMoney_Server = Communication.ServiceHardSocket.bytesToInt32(data, index);
			index += 4;
			GameScore_Server = Communication.ServiceHardSocket.bytesToInt32(data, index);
			index += 4;

			while (index + 15 <= data.Length)
			{
				RoundData rd = new RoundData();
				rd.m_Main = new LineResult(ReadIcons(data, ref index), null, e_Bet);
				TotalGameMoney += rd.m_Main.m_iScore;
				// Counts are single bytes, so a board has at most 255 respins of at most 255
				// sub-boards; a sub-board needs 30 bytes, and with fewer left the respin keeps
				// only those read.
				if (rd.m_Main.m_iBonusCount >= 3 && index < data.Length)
				{
					m_bHasBonus = true;
					int respins = data[index++];
					for (int r = 0; r < respins && index < data.Length; r++)
					{
						BonusRound br = new BonusRound();
						int subs = data[index++];
						for (int s = 0; s < subs && index + 30 <= data.Length; s++)
						{
							int[] icons = ReadIcons(data, ref index);
							LineResult sub = new LineResult(icons, ReadIcons(data, ref index), e_Bet);
							TotalGameMoney += sub.m_iScore;
							br.m_Round.Add(sub);
						}
						rd.m_Bonus.Add(br);
					}
				}
				m_RoundDataList.Add(rd);
			}

			if (m_RoundDataList.Count > 0)
			{
				CheckExpect(m_RoundDataList[0].m_Main.m_Icons);
			}
			if (TotalGameMoney != GameScore_Server)
			{
				Debug.Log("NewGameData Not Match: " + TotalGameMoney + " / " + GameScore_Server);
			}
		}

		static int[] ReadIcons(byte[] data, ref int index)
		{
			int[] icons = new int[15];
			for (int i = 0; i < 15; i++)
			{
				icons[i] = data[index++];
			}
			return icons;
		}

		// the column after which 2 bonus icons stand: the later columns stop with expectation
		void CheckExpect(int[] icons)
		{
			// count runs on across columns, so the recorded column is the first by which two bonus
			// icons have shown. Example: bonuses in columns 0 and 2 give counts 1, 1, 2, so index
			// 2 and count 2; column 4 is never checked.
			int count = 0;
			for (int col = 0; col < 4; col++)
			{
				for (int row = 0; row < 3; row++)
				{
					if (icons[row * 5 + col] == BonusIndex)
					{
						count++;
					}
				}
				if (count >= 2 && m_iExpectIconsShowIndex == -1)
				{
					m_iExpectIconsShowIndex = col;
					m_iExpectIconsShowCount = count;
				}
			}
		}

		public class RoundData
		{
			public LineResult m_Main;
			public List<BonusRound> m_Bonus = new List<BonusRound>();
		}

		public class LineData
		{
			public int m_iLineIndex;
			public int m_iIcon;
			public int m_iCount;
			public int m_iScore;
		}

		// one board: its line wins, and the cells that win, animate, explode or hold a bonus
		public class LineResult
		{
			public int[] m_Icons;
			public int[] m_ExtraBase = new int[15];
			public List<int> m_IconsList = new List<int>();
			public int m_iScore;
			public int m_iBonusCount;
			public bool[] m_IsLine = new bool[15];
			public bool[] m_IsLines;
			public bool[] m_IsAni;
			public bool[] m_IsExplode;
			public bool[] m_IsBonus = new bool[15];
			public List<LineData> m_LineDataList = new List<LineData>();

			public LineResult(int[] icons, int[] extraBase, int bet)
			{
				m_Icons = icons;
				for (int i = 0; i < 15; i++)
				{
					// Main boards pass null, and a value of 0 or less also counts as 1, so the
					// product in CheckLine is never 0.
					m_ExtraBase[i] = extraBase != null && extraBase[i] > 0 ? extraBase[i] : 1;
					m_IsBonus[i] = icons[i] == BonusIndex;
					if (m_IsBonus[i])
					{
						m_iBonusCount++;
					}
					if (!m_IconsList.Contains(icons[i]))
					{
						m_IconsList.Add(icons[i]);
					}
				}
				for (int l = 0; l < LineMapData.Length; l++)
				{
					CheckLine(l, bet);
				}
				// All four names refer to one array, so a write through any of them shows in all.
				m_IsLines = m_IsLine;
				m_IsAni = m_IsLine;
				m_IsExplode = m_IsLine;
			}

			// 3 or more of one icon from the left; the wild stands for any
			void CheckLine(int line, int bet)
			{
				int[] cells = LineMapData[line];
				int icon = WildIndex;
				int count = 0;
				for (int c = 0; c < 5; c++)
				{
					int n = m_Icons[cells[c]];
					if (n == BonusIndex || n >= IconBase.Length && n != WildIndex)
					{
						break;
					}
					if (n != WildIndex && icon != WildIndex && n != icon)
					{
						break;
					}
					if (n != WildIndex)
					{
						icon = n;
					}
					count++;
				}
				// Example, bet 2: icons 9, 3, 3, 5, 3 on a line give icon 3 and count 3, so the
				// pay is IconBase[3][0] = 20 times 2 times the three cells' multipliers; with
				// multipliers 1, 2, 3 that is 240. Only wilds leave icon at the wild and pay
				// nothing.
				if (count < 3 || icon == WildIndex)
				{
					return;
				}
				LineData ld = new LineData();
				ld.m_iLineIndex = line;
				ld.m_iIcon = icon;
				ld.m_iCount = count;
				int extra = 1;
				for (int c = 0; c < count; c++)
				{
					m_IsLine[cells[c]] = true;
					extra *= m_ExtraBase[cells[c]];
				}
				ld.m_iScore = IconBase[icon][count - 3] * bet * extra;
				m_iScore += ld.m_iScore;
				m_LineDataList.Add(ld);
			}
		}
	}
}

using System.Collections.Generic;
using UnityEngine;

namespace Game29
{
	// The Game29 screen: reels, lines, bonus message, free-game board and characters
	public class MainGame : MonoBehaviour
	{
		public bool OfflineMode = false;
		public UIWidget m_Lines;
		public UISprite m_LineBG;
		public GameObject m_objBonusMeg;
		public GameObject m_3DPanel;
		public NumberDisplayer m_FreeNum;
		public UISprite m_FreebgNum;
		public UISprite m_freeGameBg;
		public UIWidget m_BonusWidget;
		public CSpine m_Spine;
		public CBtnBetControl m_BetControl;
		public CBar[] m_Bars;
		public CBarFrame[] m_BarFrames;
		public CIconAni m_IconAni;
		public CBonusGame m_BonusGame;
		public CFreeGame m_FreeGame;

		// the round: the reels run until the result stops them, the wins animate, then the bonus wheel and its free games
		enum enuRound { NO_ACTION, RUN, STOP, WIN, BONUS, FREE, FREENEXT }
		enuRound m_enuRound = enuRound.NO_ACTION;
		int m_iTimer = 0;
		int m_iStopped = 0;
		byte[] m_Result;
		int m_iFreeIndex;
		int m_iFreeLeft;
		int m_iScore;
		int[] m_Icons = new int[15];
		bool[] m_IsWin = new bool[15];
		List<int> m_Award;
		List<int> m_Choose;
		public int PlayerMoney_Server;
		public bool m_bHasBonus;
		public int m_iWin;

		void Start()
		{
			for (int i = 0; m_Bars != null && i < m_Bars.Length; i++)
			{
				m_Bars[i].Finish += BarFinish;
			}
			if (m_BonusGame != null)
			{
				m_BonusGame.BonusGameFinish += BonusFinish;
			}
			if (m_FreeGame != null)
			{
				m_FreeGame.FreeBgMoveFinish += FreeBgMoved;
				for (int i = 0; i < m_FreeGame.m_Bar.Length; i++)
				{
					m_FreeGame.m_Bar[i].Finish += BarFinish;
				}
			}
			// the free-game count on the free board, 2 digits centred
			if (m_FreeNum != null)
			{
				m_FreeNum.initNumberDisplayer(m_FreebgNum.gameObject, "freeNum", string.Empty, 2, 100, 50, 1);
			}
		}

		// the screen's parts run on its frames
		void Update()
		{
			if (m_BetControl != null)
			{
				m_BetControl.tick();
			}
			for (int i = 0; m_Bars != null && i < m_Bars.Length; i++)
			{
				m_Bars[i].tick();
			}
			for (int i = 0; m_BarFrames != null && i < m_BarFrames.Length; i++)
			{
				m_BarFrames[i].tick();
			}
			if (m_IconAni != null)
			{
				m_IconAni.tick();
			}
			if (m_BonusGame != null)
			{
				m_BonusGame.tick();
			}
			if (m_FreeGame != null)
			{
				m_FreeGame.tick();
			}

			m_iTimer++;
			// The reels get their targets only once the result is in and 30 frames have passed. A
			// late result stops them on the first frame after it arrives.
			if (m_enuRound == enuRound.RUN && m_Result != null && m_iTimer >= 30)
			{
				for (int i = 0; i < 15; i++)
				{
					// Cell i goes to reel i % 5, row i / 5. For example, cell 7 goes to reel 2,
					// row 1.
					m_Bars[i % 5].SetTarget(i / 5, m_Icons[i]);
				}
				m_enuRound = enuRound.STOP;
				m_iTimer = 0;
			}
			else if (m_enuRound == enuRound.STOP && m_iTimer % 10 == 0 && m_iTimer / 10 <= m_Bars.Length)
			{
				// Reel n stops at frame 10 × (n + 1): 10, 20, … 50.
				m_Bars[m_iTimer / 10 - 1].SetStop();
			}
			else if (m_enuRound == enuRound.WIN && m_iTimer == 60)
			{
				// The wins show for 60 frames before the bonus wheel opens or the round ends.
				if (m_bHasBonus)
				{
					m_enuRound = enuRound.BONUS;
					m_BonusGame.Reset();
					m_BonusGame.OpenBonus(m_Award, m_Choose, getSideBet(0), getSideBet(1), getTotlaBet, gameObject);
				}
				else
				{
					RoundEnd();
				}
			}
			else if (m_enuRound == enuRound.FREE && m_iTimer == 30)
			{
				for (int i = 0; i < m_FreeGame.m_Bar.Length; i++)
				{
					m_FreeGame.m_Bar[i].SetStop();
				}
			}
			else if (m_enuRound == enuRound.FREENEXT && m_iTimer == 30)
			{
				NextFreeGame();
			}
		}

		// the spin: the last round's wins stop, the reels run until the result comes
		public void StartRound()
		{
			// Clearing the result keeps the reels running until SetResult arrives.
			m_Result = null;
			m_enuRound = enuRound.RUN;
			m_iTimer = 0;
			m_iStopped = 0;
			m_IconAni.StopAll();
			for (int i = 0; i < m_Bars.Length; i++)
			{
				m_Bars[i].SetRun();
			}
			for (int i = 0; m_BarFrames != null && i < m_BarFrames.Length; i++)
			{
				m_BarFrames[i].Stop();
			}
		}

		// no round: the reels stand still (the game entered again, e.g. after a refused bet)
		public void SetIdle()
		{
			m_enuRound = enuRound.NO_ACTION;
			for (int i = 0; i < m_Bars.Length; i++)
			{
				m_Bars[i].m_enuStatus = CBar.enuStatus.NO_ACTION;
				m_Bars[i].Init();
			}
			for (int i = 0; m_BarFrames != null && i < m_BarFrames.Length; i++)
			{
				m_BarFrames[i].Stop();
			}
			m_BetControl.ReSet();
		}

		// the round's result, 20 (its layout at GameRoot.NetworkHandle)
		public void SetResult(byte[] data)
		{
			// Bytes 1..4 hold the money and 5..8 the score. Bytes 9..23 hold the icons, 24..38 the
			// win flags, and 39 the award count followed by the awards. Next come the choose count
			// and its values, then 15 bytes per free game. Byte 0 is not read, and data that is
			// too short throws.
			PlayerMoney_Server = Communication.ServiceHardSocket.bytesToInt32(data, 1);
			m_iScore = Communication.ServiceHardSocket.bytesToInt32(data, 5);
			for (int i = 0; i < 15; i++)
			{
				m_Icons[i] = data[9 + i];
				m_IsWin[i] = data[24 + i] != 0;
			}
			int index = 39;
			m_Award = new List<int>();
			for (int n = data[index++]; n > 0; n--)
			{
				m_Award.Add(data[index++]);
			}
			m_Choose = new List<int>();
			for (int n = data[index++]; n > 0; n--)
			{
				m_Choose.Add(data[index++]);
			}
			// There is a bonus only when at least one award came.
			m_bHasBonus = m_Award.Count > 0;
			m_iFreeIndex = index;
			m_Result = data;
		}

		// the light (0) or dark (1) bet of the round
		public int getSideBet(int side)
		{
			// This throws if the label is not a plain integer.
			return int.Parse(m_BetControl.textLabel[side].text);
		}

		// a reel (or a free board's reel) stopped; all 5 stopped: the wins animate, or the next free game comes
		void BarFinish()
		{
			// The normal reels and the free board's reels share this counter. Each spin must end
			// with exactly 5 calls.
			m_iStopped++;
			if (m_iStopped < 5)
			{
				return;
			}
			m_iStopped = 0;
			if (m_enuRound == enuRound.STOP)
			{
				m_enuRound = enuRound.WIN;
				m_iTimer = 0;
				m_IconAni.SetIconList(m_Icons);
				m_IconAni.setAniPlay(m_IsWin, 0, null, null);
				// a reel that stopped with a wild (icons 10..14) plays its frame's wild flash until the next spin
				for (int i = 0; m_BarFrames != null && i < m_BarFrames.Length; i++)
				{
					// Here i is the reel column, so there must be no more than 5 frames, or the i
					// + 10 index overflows.
					if (m_Icons[i] >= 10 || m_Icons[i + 5] >= 10 || m_Icons[i + 10] >= 10)
					{
						m_BarFrames[i].Play();
					}
				}
				// The round's score is added once, when its reels stop.
				GameRoot.instance.m_GameControlMgr.scoreValue += m_iScore;
			}
			else if (m_enuRound == enuRound.FREE)
			{
				// A stopped free spin waits 30 frames, as after the board's move, before the next
				// one.
				FreeBgMoved(0);
			}
		}

		// the wheel's sector ended: its freeTimes free games (2 light, 3 dark) on the free board, or the round ends
		void BonusFinish(int type, int freeTimes)
		{
			if (type == 2 || type == 3)
			{
				m_iFreeLeft = freeTimes;
				m_FreeGame.initFreeGame(type);
				m_FreeGame.setFreeBgMove(type);
			}
			else
			{
				RoundEnd();
			}
		}

		void FreeBgMoved(int index)
		{
			m_enuRound = enuRound.FREENEXT;
			m_iTimer = 0;
		}

		// the free board's reels run to the next free game's icons; after the sector's last, back to the wheel's next sector
		void NextFreeGame()
		{
			// The free games end when the count runs out or the data runs out, whichever comes
			// first.
			if (m_iFreeLeft == 0 || m_iFreeIndex + 15 > m_Result.Length)
			{
				m_FreeGame.LeaveFreeGame();
				m_enuRound = enuRound.BONUS;
				m_BonusGame.backBonus(1);
				return;
			}
			for (int i = 0; i < 15; i++)
			{
				m_FreeGame.m_Bar[i % 5].SetTarget(i / 5, m_Result[m_iFreeIndex + i]);
			}
			for (int i = 0; i < m_FreeGame.m_Bar.Length; i++)
			{
				m_FreeGame.m_Bar[i].SetRun();
			}
			// Each free game uses 15 icon bytes.
			m_iFreeIndex += 15;
			m_iFreeLeft--;
			m_enuRound = enuRound.FREE;
			m_iTimer = 0;
		}

		// the score runs into the purse; GameRoot ends the round when it has
		void RoundEnd()
		{
			m_enuRound = enuRound.NO_ACTION;
			// This takes the whole accumulated score, free games included.
			m_iWin = GameRoot.instance.m_GameControlMgr.scoreValue;
			GameRoot.instance.m_GameControlMgr.RunScoreAfterFlash(false);
		}

		// light + dark bet of the round
		public int getTotlaBet
		{
			get { return GameRoot.instance.m_GameControlMgr.totalBetValue; }
		}

		// the line background of the normal game, or of free board 1..3
		public void SetLineBG(bool bFree, int index)
		{
			if (m_LineBG != null)
			{
				m_LineBG.spriteName = bFree ? "line_bg_free" + index : "line_bg";
			}
		}

		public void ReSetBonusAlpha()
		{
			if (m_BonusWidget != null)
			{
				m_BonusWidget.alpha = 1;
			}
		}

		// back to the normal board: no bonus message, no free-game board
		public void ResetNormalGame()
		{
			m_objBonusMeg.SetActive(false);
			if (m_FreebgNum != null)
			{
				m_FreebgNum.gameObject.SetActive(false);
			}
			if (m_freeGameBg != null)
			{
				m_freeGameBg.gameObject.SetActive(false);
			}
			if (m_Lines != null)
			{
				m_Lines.gameObject.SetActive(true);
			}
		}
	}
}

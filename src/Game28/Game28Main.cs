using UnityEngine;
using Communication;
using Utility;

namespace Game28
{
    // Game28's main (the GameInstance of its GameFramework on 5028): the cube board, its lines, lamps and banners
    // play the server's rounds; the parts call it for the game's sounds and whether the bonus game runs
    public class Game28Main : GameInstance
    {
        public AudioClip[] m_Sounds;
        public bool m_bBonusGame = false;

        public Public.CGameControlMgr m_GameControler;
        public SquareUnit[] m_Squares;      // the board's 16 cells, cell i in column i % 4
        public Lock[] m_Locks;              // a lock and a burst over each cell
        public Break[] m_Breaks;
        public LineShower m_LineShower;
        public Led m_Led;
        public CMessage m_Message;
        public CScoreMessage[] m_Scores;    // the win's digits, units first
        public BonusCube m_BonusCube;
        public BonusGame m_BonusGame;

        private AudioSource m_Loop;
        private byte[] m_Data;              // the round's answer being played
        private int m_iPos;                 // where its next board or lines are
        private int m_iRound;               // the board playing: 0 the spin's, 1-3 the bonus rounds
        private int m_iState;               // 1 the cells drop, 2 the winning cells animate, 3 the bursts play
        private int m_iBursts;
        /// <summary>
        /// The current board's kinds and flags. board() fills them, and showLines and burst read
        /// them.
        /// </summary>
        private int[] m_Kinds = new int[16];
        private int[] m_Flags = new int[16];

        void Awake()
        {
            // m_Locks and m_Breaks are indexed by cell, so each needs at least as many entries as
            // m_Squares.
            for (int i = 0; i < m_Squares.Length; i++)
            {
                m_Squares[i].initSquareUnit(4, i);     // under the dark overlay (5)
                m_Locks[i].initLock(0, 0);
                m_Locks[i].Hide();
                m_Breaks[i].initBreak(0, 0, m_Breaks[i].GetComponentInChildren<UISprite>());
                m_Breaks[i].Hide();
            }
            m_LineShower.initLineShower();
            m_Led.initLed();
            m_Led.Mode5();
            m_Message.initMessage();
            for (int i = 0; i < m_Scores.Length; i++)
            {
                m_Scores[i].initScoreMessage(i);
                m_Scores[i].Hide();
            }
            m_BonusCube.initBonusCube(m_BonusCube.GetComponentInChildren<UISprite>());
            m_BonusGame.initBonusGame();
            m_BonusGame.Hide();
            // The purse and buttons are restored only from this callback, after the score has run.
            m_GameControler.onRunScoreEnd.Add(new EventDelegate(onRunScoreEnd));
        }

        void Update()
        {
            m_Led.tick();
            m_Message.tick();
            m_BonusCube.tick();
            m_BonusGame.tick();
            for (int i = 0; i < m_Scores.Length; i++)
            {
                m_Scores[i].tick();
            }
            // Each frame runs one step of the round. Step 1 waits for every cell to finish
            // dropping, step 2 for every winning cell's tick to return nonzero, and step 3 for
            // every burst. A board with no winning cells or no bursts moves on the next frame.
            bool bBusy = false;
            for (int i = 0; i < m_Squares.Length; i++)
            {
                m_Locks[i].tick();
                // Each burst counts down once, on the frame its tick returns true.
                if (m_Breaks[i].tick())
                {
                    m_iBursts--;
                }
                if (m_iState == 1 && m_Squares[i].GetStart())
                {
                    drop(m_Squares[i]);
                    bBusy = true;
                }
                else if (m_iState == 2 && (m_Flags[i] & 1) != 0)
                {
                    bBusy |= m_Squares[i].tick(m_Kinds[i]) == 0;
                }
            }
            if (m_iState == 1 && !bBusy)
            {
                showLines();
            }
            else if (m_iState == 2 && !bBusy)
            {
                burst();
            }
            else if (m_iState == 3 && m_iBursts == 0)
            {
                nextRound();
            }
        }

        // 0x0B (assumed after Game29's): machine no. (2), the board's 16 kinds
        public override void gameInitialData(byte[] data)
        {
            m_GameControler.reset();
            // State 0 keeps Update from advancing any round.
            m_iState = 0;
            // Bytes 1-2 hold the machine number and bytes 3-18 the 16 kinds.
            m_GameControler.machineNo = ServiceHardSocket.bytetoInt(data[1], data[2]);
            for (int i = 0; i < m_Squares.Length; i++)
            {
                m_Squares[i].AssignPicture(data[i + 3]);
            }
        }

        public override void backToSelector()
        {
            if (m_Loop != null)
            {
                m_Loop.Stop();
                m_Loop = null;
            }
        }

        // 20 (assumed after Game29's/Game30's): money (4), win (4), bonus rounds n (0-3), then the spin's board and the
        // n rounds' boards, each: 16 kinds, 16 levels (1-4), 16 flags (1 on a winning line, 2 bursts, 4 locks),
        // [m] m winning lines (kind, line: 0-3 rows, 4-7 columns, 8-9 diagonals); 21: the bet is refused
        public override void NetworkHandle(ref byte[] data)
        {
            switch (data[0])
            {
                case 20:
                    m_Data = data;
                    // Boards start after the header: type at 0, money at 1-4, win at 5-8 and the
                    // bonus round count at 9.
                    m_iPos = 10;
                    m_iRound = 0;
                    board();
                    break;
                case 21:
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(390));
                    m_GameControler.setBtnPlayEnabled(false);
                    m_GameControler.setBtnBetEnabled(false);
                    m_GameControler.setBtnExitEnabled(true);
                    break;
            }
        }

        // the control bar's spin (wired in the scene): the bet goes out as Game10's, [20, total bet/100]
        public void OnClickSpin()
        {
            if (Lobby.BasicInfo.Money < m_GameControler.totalBetValue)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32));
                return;
            }
            // The bet travels as hundreds in one byte, so a total of 2500 sends 25. Money is taken
            // locally here for display, and onRunScoreEnd overwrites it with the server's figure.
            byte[] data = { 20, (byte)(m_GameControler.totalBetValue / 100) };
            Lobby.ItemPanel.UseDockCard(ref data);
            GameNetworkMgr.Current.send(data);
            Lobby.BasicInfo.Money -= m_GameControler.totalBetValue;
            // All three buttons stay off until the score has run. A refusal (21) re-enables only
            // exit.
            m_GameControler.setBtnPlayEnabled(false);
            m_GameControler.setBtnBetEnabled(false);
            m_GameControler.setBtnExitEnabled(false);
            m_Message.Hide();
            for (int i = 0; i < m_Scores.Length; i++)
            {
                m_Scores[i].Hide();
            }
        }

        // the next board: the cells take their kinds and drop from four levels above to theirs
        void board()
        {
            m_LineShower.Hide();
            m_Led.Hide();
            m_Led.Mode5();
            for (int i = 0; i < m_Squares.Length; i++)
            {
                SquareUnit cell = m_Squares[i];
                // Each board is 48 bytes: kinds at m_iPos, levels at +16 and flags at +32.
                // showLines then reads a count and two bytes per line. For example, the spin's
                // board with two lines covers 10-57, with the count at 58 and lines at 59-62, so
                // the first bonus board starts at 63.
                m_Kinds[i] = m_Data[m_iPos + i];
                m_Flags[i] = m_Data[m_iPos + 32 + i];
                cell.AssignPicture(m_Kinds[i]);
                cell.ShowDark(false);
                cell.SetEndLevel = m_Data[m_iPos + 16 + i];
                cell.InitialDistance();
                cell.SetState = 0;
                cell.SetStart = true;
                // Levels are 129 units apart, so the cell starts 516 above its resting y.
                cell.transform.localPosition = new Vector3(cell.transform.localPosition.x, cell.GetEndPosition() + 4 * 129, 0);
                m_Locks[i].Stop();
                m_Locks[i].Hide();
            }
            m_iPos += 48;
            m_iState = 1;
        }

        // a cell falls faster each frame; on its level it rebounds, and it stops on its second landing
        void drop(SquareUnit cell)
        {
            Vector3 pos = cell.transform.localPosition;
            pos.y -= cell.GetDistance();
            cell.AddDistanceDown();
            if (pos.y <= cell.GetEndPosition())
            {
                // The position is clamped so an overshooting step never draws the cell below its
                // level.
                pos.y = cell.GetEndPosition();
                cell.ReboundDistance();
                cell.SetState = cell.GetState() + 1;
                cell.SetStart = cell.GetState() < 2;
            }
            cell.transform.localPosition = pos;
        }

        // the cells have landed: the winning lines and their LEDs light in their kinds' colours, their cells animate
        // and the others darken
        void showLines()
        {
            if (m_iRound > 0)
            {
                banner(3, m_iRound);
            }
            // The count byte is read here, and m_iPos then advances two per line.
            int n = m_Data[m_iPos++];
            if (n > 0)
            {
                m_Led.Hide();
                m_Led.Mode3();
            }
            for (int i = 0; i < n; i++, m_iPos += 2)
            {
                int kind = m_Data[m_iPos];
                int line = m_Data[m_iPos + 1];
                m_LineShower.Show(kind, line);
                // Row or column n lights strips n and n + 8, so column 5 lights 5 and 13. Diagonal
                // 8 lights arcs 0 and 2, and diagonal 9 lights arcs 1 and 3.
                if (line < 8)
                {
                    // a row's or a column's strips at its two ends
                    m_Led.Show(1, kind, line);
                    m_Led.Show(1, kind, line + 8);
                }
                else
                {
                    // a diagonal's arcs at its two corners
                    m_Led.Show(2, kind, line - 8);
                    m_Led.Show(2, kind, line - 6);
                }
            }
            for (int i = 0; i < m_Squares.Length; i++)
            {
                if ((m_Flags[i] & 1) != 0)
                {
                    m_Squares[i].Initial(m_Kinds[i]);
                }
                else
                {
                    // Non-winning cells darken only when some line won; a board with no lines
                    // stays lit.
                    m_Squares[i].ShowDark(n > 0);
                }
            }
            m_iState = 2;
        }

        // the bursting cells explode and the Burst banner counts them; the locking ones lock
        void burst()
        {
            // The count is reset first, so Update's step 3 waits only for this board's bursts.
            m_iBursts = 0;
            for (int i = 0; i < m_Squares.Length; i++)
            {
                if ((m_Flags[i] & 2) != 0)
                {
                    m_Breaks[i].start();
                    m_iBursts++;
                }
                if ((m_Flags[i] & 4) != 0)
                {
                    m_Locks[i].start();
                }
            }
            if (m_iBursts > 0)
            {
                banner(1, m_iBursts);
            }
            m_iState = 3;
        }

        // the next bonus round (the first one after the BonusGame banner), or the end: GameOver after a bonus, and the win
        void nextRound()
        {
            // Byte 9 is the bonus round count. m_iRound 0 means the spin's board has just
            // finished.
            if (m_iRound < m_Data[9])
            {
                if (m_iRound == 0)
                {
                    m_bBonusGame = true;
                    m_BonusCube.start();
                    m_BonusGame.start();
                    banner(0, 0);
                }
                m_iRound++;
                board();
                return;
            }
            m_iState = 0;
            if (m_bBonusGame)
            {
                m_bBonusGame = false;
                m_BonusCube.end();
                m_BonusGame.Stop();
                m_BonusGame.Hide();
                banner(2, 0);
            }
            int iWin = ServiceHardSocket.bytesToInt32(m_Data, 5);
            string sWin = iWin.ToString();
            // Digits go units first, each told the length. A win of 1205 gives m_Scores[0] 5, [1]
            // 0, [2] 2 and [3] 1, each with length 4. A win of 0 shows no digits.
            for (int i = 0; iWin > 0 && i < sWin.Length && i < m_Scores.Length; i++)
            {
                m_Scores[i].Show(5, sWin[sWin.Length - 1 - i] - '0', sWin.Length);
            }
            m_GameControler.scoreValue = iWin;
            m_GameControler.RunScore(true);
        }

        void banner(int type, int n)
        {
            m_Message.Hide();
            m_Message.Show(type, n);
            // The Burst banner also shows message 4 with the same count.
            if (type == 1)
            {
                m_Message.Show(4, n);
            }
        }

        // the score has run: the purse takes the server's money (as Game20's onRunScoreEnd)
        void onRunScoreEnd()
        {
            // The money comes from bytes 1-4 of the round's answer.
            Lobby.BasicInfo.Money = ServiceHardSocket.bytesToInt32(m_Data, 1);
            m_GameControler.setBtnPlayEnabled(true);
            m_GameControler.setBtnBetEnabled(true);
            m_GameControler.setBtnExitEnabled(true);
        }

        // plays sound number no; a looped one replaces the last loop
        public void playSound(int no, bool bLoop)
        {
            // A missing or out-of-range sound is skipped silently.
            if (m_Sounds == null || no >= m_Sounds.Length || m_Sounds[no] == null)
            {
                return;
            }
            if (!bLoop)
            {
                SoundPlayer.PlaySound(m_Sounds[no]);
                return;
            }
            if (m_Loop != null)
            {
                m_Loop.Stop();
            }
            m_Loop = SoundPlayer.PlaySound(m_Sounds[no], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Music);
        }

        void OnDestroy()
        {
            // Stops the looping sound when the object is destroyed.
            backToSelector();
        }
    }
}

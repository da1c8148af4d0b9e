/*
 * Drives the lamp around the 29 grids of the board, one state per round phase, advanced by tick
 * once a frame. The Set methods choose the state and restart the frame count. INTO idles the lamp
 * and BEFORE spins it until the result is known. TURN runs a full lap plus the distance to the
 * stop grid, CAR and SEND light listed grids one by one and add their points, and BONUS blinks a
 * bonus label. GET_POINT waits for the reels to stop, passes m_iWin to the score and calls
 * NewGame. bActionRun stays true while the current state is still running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game09
{
    // The 29-grid lamp board around the reels: its pay tables and the lamp actions of a round
    public class GridAction : MonoBehaviour
    {
        private enum ACTION { NONE, INTO, BEFORE, TURN, CAR, SEND, BONUS, GET_POINT }

        // icon of each grid (0 = special grid: 8 send, 23 car)
        public int[] iGridWin = new int[] { 1, 2, 3, 4, 5, 6, 7, 0, 1, 2, 3, 4, 5, 6, 7, 1, 2, 3, 4, 5, 6, 7, 0, 1, 2, 3, 4, 5, 6 };
        public int[] iIconWin = new int[] { 50, 30, 20, 15, 10, 5, 2 };       // grid hit pay per icon
        public int[] iLineWin = new int[] { 500, 300, 200, 150, 100, 50, 20 };  // three-in-a-line pay per icon
        public UISprite[] m_Grids = new UISprite[0];
        public UISprite bmpGame1;
        public int m_iTurnStep = 2;     // frames per grid while the lamp turns
        public int m_iShowFrames = 20;  // frames per car/send grid
        public int m_iBonusFrames = 90;
        public bool bActionRun;
        public bool bAddCar;
        public bool bAddSend;
        public bool bAddBonus;
        public Action NewGame;

        private UILabel[] m_txtBonus;
        private UIButton[] m_btnStop;
        private Finger[] m_Finger;
        private ACTION m_eAction;
        private int m_iFrame;
        private int m_iLamp;
        private int m_iSteps;
        private int m_iTarget;
        private int m_iWin;
        private int m_iBonusIcon;
        private int m_iBonusPoint;
        private List<int> m_Show = new List<int>();
        private List<int> m_ShowPoint = new List<int>();

        /// <summary>
        /// This must run before SetTurnAction or a BONUS tick, which index these arrays; m_txtBonus
        /// slots 0 to 2 are the ones BONUS blinks.
        /// </summary>
        public GridAction getGridAction(UILabel bonusPoint, UILabel bonusPoint2, UILabel bonusPoint3, UILabel bonusSum2, UILabel bonusSum3, UIButton stop1, UIButton stop2, UIButton stop3, Finger finger1, Finger finger2, Finger finger3)
        {
            m_txtBonus = new UILabel[] { bonusPoint, bonusPoint2, bonusPoint3, bonusSum2, bonusSum3 };
            m_btnStop = new UIButton[] { stop1, stop2, stop3 };
            m_Finger = new Finger[] { finger1, finger2, finger3 };
            return this;
        }

        /// <summary>
        /// ShowLamp(-1) in Reset dims every grid without moving m_iLamp, so the lamp restarts from
        /// grid 0 while nothing is lit.
        /// </summary>
        public void Init()
        {
            m_iLamp = 0;
            Reset();
            SetIntoAction();
        }

        public void Reset()
        {
            m_eAction = ACTION.NONE;
            bActionRun = false;
            bAddCar = false;
            bAddSend = false;
            bAddBonus = false;
            m_iWin = 0;
            m_iFrame = 0;
            ShowLamp(-1);
        }

        public void SetIntoAction()
        {
            m_eAction = ACTION.INTO;
            bActionRun = false;
        }

        public void SetBeforResultAction()
        {
            m_eAction = ACTION.BEFORE;
            m_iWin = 0;
            bActionRun = true;
        }

        public void SetTurnAction(int stopGrid, bool hasIcon, int iconPoint, bool[] icon, bool hasLine, int linePoint, bool hasGet, int bonusIcon, int bonusPoint, bool bonus, bool send, bool car)
        {
            m_iTarget = stopGrid - 1;
            // stopGrid is 1-based. Example: lamp at 5, stopGrid 3 gives target 2, distance (2 - 5
            // + 29) % 29 = 26, so 55 steps; at 2 frames a step that is 110 frames.
            m_iSteps = iGridWin.Length + (m_iTarget - m_iLamp + iGridWin.Length) % iGridWin.Length;
            // m_iWin is overwritten here, and later CAR, SEND and BONUS points add to it.
            m_iWin = (hasIcon ? iconPoint : 0) + (hasLine ? linePoint : 0);
            bAddCar = car;
            bAddBonus = bonus && hasGet;
            m_iBonusIcon = bonusIcon;
            m_iBonusPoint = bonusPoint;
            m_eAction = ACTION.TURN;
            m_iFrame = 0;
            bActionRun = true;
            for (int i = 0; i < 3; i++)
            {
                if (m_btnStop[i] != null)
                {
                    m_btnStop[i].isEnabled = true;
                }
                if (m_Finger[i] != null)
                {
                    m_Finger[i].play();
                }
            }
        }

        public void StopTurn()
        {
            // Setting the lamp at the target and the steps to 0 makes the next TURN tick light the
            // target and end the state.
            if (m_eAction == ACTION.TURN)
            {
                m_iSteps = 0;
                m_iLamp = m_iTarget;
            }
        }

        public void SetCarAction(int[] carGrid, bool[] carWin, int[] carPoint, bool[,] carBar)
        {
            // Only the grid and point lists are used; the lists are copied in SetShowAction.
            SetShowAction(ACTION.CAR, new List<int>(carGrid), new List<int>(carPoint));
        }

        public void SetSendAction(List<int> sendGrid, List<bool> sendWin, List<int> sendPoint, List<bool>[] sendBar)
        {
            SetShowAction(ACTION.SEND, sendGrid, sendPoint);
        }

        public void SetBonusAction()
        {
            m_eAction = ACTION.BONUS;
            m_iFrame = 0;
            bActionRun = true;
            // Icon 1 shows bonus 1, icon 4 bonus 2, any other bonus 3; the same mapping picks the
            // label that tick blinks.
            m_iWin += m_iBonusPoint;
            if (bmpGame1 != null)
            {
                bmpGame1.alpha = 1f;
            }
            if (Game09Main.m_instance != null)
            {
                Game09Main.m_instance.showBouns(m_iBonusIcon == 1 ? 1 : (m_iBonusIcon == 4 ? 2 : 3));
            }
        }

        public void SetGetPointAction()
        {
            m_eAction = ACTION.GET_POINT;
            m_iFrame = 0;
            bActionRun = true;
        }

        public void tick()
        {
            m_iFrame++;
            switch (m_eAction)
            {
                case ACTION.INTO:
                    // The lamp steps every 6 frames here and every m_iTurnStep frames in BEFORE
                    // and TURN, so m_iTurnStep must stay above 0 or the modulo throws.
                    if (m_iFrame % 6 == 0)
                    {
                        ShowLamp((m_iLamp + 1) % iGridWin.Length);
                    }
                    break;
                case ACTION.BEFORE:
                    if (m_iFrame % m_iTurnStep == 0)
                    {
                        ShowLamp((m_iLamp + 1) % iGridWin.Length);
                    }
                    break;
                case ACTION.TURN:
                    if (m_iSteps <= 0)
                    {
                        ShowLamp(m_iTarget);
                        m_eAction = ACTION.NONE;
                        bActionRun = false;
                    }
                    else if (m_iFrame % m_iTurnStep == 0)
                    {
                        m_iSteps--;
                        ShowLamp((m_iLamp + 1) % iGridWin.Length);
                    }
                    break;
                case ACTION.CAR:
                case ACTION.SEND:
                    if (m_iFrame % m_iShowFrames == 0)
                    {
                        // Frames 20, 40 and so on give indexes 0, 1 and so on; with two grids they
                        // light at frames 20 and 40 and the state ends at 60. m_ShowPoint must be
                        // at least as long as m_Show.
                        int index = m_iFrame / m_iShowFrames - 1;
                        if (index >= m_Show.Count)
                        {
                            m_eAction = ACTION.NONE;
                            bActionRun = false;
                            break;
                        }
                        ShowLamp(m_Show[index] - 1);
                        m_iWin += m_ShowPoint[index];
                    }
                    break;
                case ACTION.BONUS:
                    if (m_iFrame % 5 == 0)
                    {
                        UILabel label = m_txtBonus[m_iBonusIcon == 1 ? 0 : (m_iBonusIcon == 4 ? 1 : 2)];
                        label.enabled = !label.enabled;
                    }
                    // After m_iBonusFrames the label is left in whatever blink state it has; the
                    // jackpot end call is skipped in test mode.
                    if (m_iFrame >= m_iBonusFrames)
                    {
                        m_eAction = ACTION.NONE;
                        bActionRun = false;
                        if (Game09Main.m_instance != null)
                        {
                            Game09Main.m_instance.hideBouns();
                            if (!Game09Main.m_bTestMod)
                            {
                                Game09Main.m_instance.txJPEnd();
                            }
                        }
                    }
                    break;
                case ACTION.GET_POINT:
                    // the round ends once the reels have stopped
                    if (Game09Main.m_instance != null && !Game09Main.m_instance.iconScroll.IsStop)
                    {
                        break;
                    }
                    // The state returns to INTO before NewGame runs, so NewGame can set a new
                    // state without it being overwritten.
                    m_eAction = ACTION.INTO;
                    bActionRun = false;
                    if (Game09Main.m_instance != null)
                    {
                        Game09Main.m_instance.m_GameControl.scoreValue = m_iWin;
                    }
                    if (NewGame != null)
                    {
                        NewGame();
                    }
                    break;
            }
        }

        private void SetShowAction(ACTION action, List<int> grids, List<int> points)
        {
            m_Show = new List<int>(grids);
            m_ShowPoint = new List<int>(points);
            m_eAction = action;
            m_iFrame = 0;
            bActionRun = true;
        }

        private void ShowLamp(int grid)
        {
            // A negative grid dims every lamp and leaves m_iLamp unchanged.
            if (grid >= 0)
            {
                m_iLamp = grid;
            }
            for (int i = 0; i < m_Grids.Length; i++)
            {
                if (m_Grids[i] != null)
                {
                    m_Grids[i].alpha = i == grid ? 1f : 0.3f;
                }
            }
        }
    }
}

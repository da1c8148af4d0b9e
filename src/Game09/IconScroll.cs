/*
 * Spins three reels through icons 1 to 7, one icon each tick. RunBeforeResult starts all three;
 * StartGame gives their target icons and restarts the frame count. A reel stops on its target when
 * a stop is asked or when its auto-stop frame is reached, and StopButton then reports that reel,
 * then 3 once all are still.
 */
using System;
using UnityEngine;

namespace Game09
{
    // The three icon reels in the middle of the board: scroll, take the result, stop one by one
    public class IconScroll : MonoBehaviour
    {
        public UISprite[] m_Reels = new UISprite[3];
        public string m_sIconName = "icon";
        public int m_iAutoStopFrames = 90;    // reels stop by themselves this long after the result
        public int m_iStopGapFrames = 10;
        public Action<int> StopButton;         // reel index stopped; 3 = all stopped

        private int[] m_iIcon = new int[] { 1, 1, 1 };
        private int[] m_iTarget = new int[3];
        private bool[] m_bRun = new bool[3];
        private bool[] m_bStopAsk = new bool[3];
        private bool m_bResult;
        private int m_iFrame;

        public bool IsStop
        {
            get { return !m_bRun[0] && !m_bRun[1] && !m_bRun[2]; }
        }

        public void Reset()
        {
            for (int i = 0; i < 3; i++)
            {
                m_bRun[i] = false;
                m_bStopAsk[i] = false;
                ShowIcon(i);
            }
            m_bResult = false;
        }

        public void Initial()
        {
            m_iFrame = 0;
            for (int i = 0; i < 3; i++)
            {
                m_bStopAsk[i] = false;
            }
        }

        public void RunBeforeResult()
        {
            m_bResult = false;
            for (int i = 0; i < 3; i++)
            {
                m_bRun[i] = true;
                m_bStopAsk[i] = false;
            }
        }

        public void StartGame(int i1, int i2, int i3)
        {
            m_iTarget[0] = i1;
            m_iTarget[1] = i2;
            m_iTarget[2] = i3;
            m_bResult = true;
            m_iFrame = 0;
        }

        public void StopScroll1()
        {
            // A stop asked before StartGame is kept and takes effect on the first tick after the
            // result, unless RunBeforeResult clears it first.
            m_bStopAsk[0] = true;
        }

        public void StopScroll2()
        {
            m_bStopAsk[1] = true;
        }

        public void StopScroll3()
        {
            m_bStopAsk[2] = true;
        }

        public void StopAll()
        {
            for (int i = 0; i < 3; i++)
            {
                m_bStopAsk[i] = true;
            }
        }

        public void tick()
        {
            // Returning here also freezes the frame count until a reel runs again.
            if (IsStop)
            {
                return;
            }
            m_iFrame++;
            for (int i = 0; i < 3; i++)
            {
                if (!m_bRun[i])
                {
                    continue;
                }
                // With the defaults, reels 0, 1 and 2 stop by themselves at frames 90, 100 and 110
                // after StartGame.
                if (m_bResult && (m_bStopAsk[i] || m_iFrame >= m_iAutoStopFrames + i * m_iStopGapFrames))
                {
                    m_bRun[i] = false;
                    m_iIcon[i] = m_iTarget[i];
                    ShowIcon(i);
                    if (StopButton != null)
                    {
                        StopButton(i);
                        if (IsStop)
                        {
                            StopButton(3);
                        }
                    }
                    continue;
                }
                // Example: 7 % 7 + 1 wraps icon 7 back to 1.
                m_iIcon[i] = m_iIcon[i] % 7 + 1;
                ShowIcon(i);
            }
        }

        private void ShowIcon(int reel)
        {
            if (m_Reels[reel] != null)
            {
                m_Reels[reel].spriteName = m_sIconName + m_iIcon[reel];
            }
        }
    }
}

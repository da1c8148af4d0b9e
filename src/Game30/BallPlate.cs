/*
 * Holds a 6x6 grid of 36 ball sprites, which initBallPlate creates once, and animates them through
 * Tick, which the owner calls each frame. Stage1 drops a coloured ball from six rows above its
 * cell. Inflatable marks cells that swell, and ShowMessage is raised when the swell ends. GrowBall
 * then bursts the marked cells, empties them and reports each one through GetNewBall, before
 * HideLine and NextRound. Balls are hidden and shown by their alpha, not by deactivating them.
 */
using System;
using UnityEngine;

namespace Game30
{
    // The 6x6 ball plate: balls drop into their cells, the blasted ones swell, burst and leave room for new ones
    public class BallPlate : MonoBehaviour
    {
        public GameObject m_BallPrefab;   // a UISprite ball with BallData
        public GameObject m_Dark;
        public string m_sBallName = "ball";
        public int m_iDropTicks = 10;
        public int m_iSwellTicks = 20;
        public int m_iBurstTicks = 15;

        public Action NextRound;
        public Action<int> GetNewBall;
        public Action HideLine;
        public Action ShowMessage;
        public Action<int> PlaySound;
        public bool BonusStste;

        private UISprite[] m_Balls = new UISprite[36];
        private BallData[] m_Data = new BallData[36];
        /// <summary>
        /// Holds a snapshot of each cell's colour, taken by RecordBall and read back by
        /// GetRecordBall.
        /// </summary>
        private int[] m_iRecord = new int[36];
        private int[] m_iDrop = new int[36];        // drop ticks left, -1 resting
        private bool[] m_bInflate = new bool[36];
        /// <summary>
        /// The swell and burst counters are -1 when idle and otherwise hold the ticks elapsed. Each
        /// counter is shared by all marked cells, so those cells swell and burst together.
        /// </summary>
        private int m_iSwell = -1;
        private int m_iBurst = -1;

        public int Ball
        {
            // Setting a cell index only hides that ball; there is no getter.
            set { ShowBall(value, false); }
        }

        public void initBallPlate()
        {
            for (int i = 0; i < 36; i++)
            {
                GameObject go = NGUITools.AddChild(gameObject, m_BallPrefab);
                go.name = "Ball" + i;
                go.transform.localPosition = CellPos(i);
                m_Balls[i] = go.GetComponent<UISprite>();
                m_Data[i] = go.GetComponent<BallData>();
                m_Data[i].initBallData(0, 0);
                m_iDrop[i] = -1;
            }
            Reset();
        }

        public void InitialScreen(bool login)
        {
            for (int i = 0; i < 36; i++)
            {
                // Random.Range with ints excludes its upper bound, so a login screen gets shown
                // balls of colours 1 to 5. Otherwise every cell gets colour 0 and is hidden.
                m_Data[i].initBallData(login ? UnityEngine.Random.Range(1, 6) : 0, 0);
                m_Balls[i].spriteName = m_sBallName + m_Data[i].m_iColor;
                ShowBall(i, login);
            }
        }

        public void Reset()
        {
            m_iSwell = -1;
            m_iBurst = -1;
            for (int i = 0; i < 36; i++)
            {
                m_Data[i].initBallData(0, 0);
                m_iDrop[i] = -1;
                m_bInflate[i] = false;
                ShowBall(i, false);
            }
        }

        public void ShowDark(bool show)
        {
            if (m_Dark != null)
            {
                m_Dark.SetActive(show);
            }
        }

        // ball index drops into its cell with colour
        public void Stage1(int index, int color)
        {
            m_Data[index].initBallData(color, 1);
            m_Balls[index].spriteName = m_sBallName + color;
            m_Balls[index].transform.localScale = Vector3.one;
            // The ball starts 87*6 = 522 units above its cell, six rows up, and Tick brings it
            // down over m_iDropTicks ticks.
            m_Balls[index].transform.localPosition = CellPos(index) + new Vector3(0f, 87f * 6, 0f);
            ShowBall(index, true);
            m_iDrop[index] = m_iDropTicks;
        }

        public void ClearInflatableBall()
        {
            for (int i = 0; i < 36; i++)
            {
                m_bInflate[i] = false;
            }
        }

        public void Inflatable(int index)
        {
            m_bInflate[index] = true;
            m_Data[index].m_iStage = 2;
            // A swell that is already running is not restarted, so cells marked later jump to its
            // current scale.
            if (m_iSwell < 0)
            {
                m_iSwell = 0;
            }
        }

        // the swollen balls burst (after the blast message)
        public void GrowBall()
        {
            m_iBurst = 0;
            if (PlaySound != null)
            {
                PlaySound(6);
            }
        }

        public void HideBall()
        {
            for (int i = 0; i < 36; i++)
            {
                ShowBall(i, false);
            }
        }

        public void RecordBall()
        {
            for (int i = 0; i < 36; i++)
            {
                m_iRecord[i] = m_Data[i].m_iColor;
            }
        }

        public int GetRecordBall(int index)
        {
            return m_iRecord[index];
        }

        public void TestMoveBallPos(int index)
        {
            m_Balls[index].transform.localPosition = CellPos(index);
            ShowBall(index, true);
        }

        public void Tick()
        {
            for (int i = 0; i < 36; i++)
            {
                // A drop counts down to 0 and then stops. With 10 drop ticks, the first tick sets
                // the counter to 9 and puts the ball 522*9/10 = 469.8 above its cell.
                if (m_iDrop[i] > 0)
                {
                    m_iDrop[i]--;
                    m_Balls[i].transform.localPosition = CellPos(i) + new Vector3(0f, 87f * 6 * m_iDrop[i] / m_iDropTicks, 0f);
                }
            }
            if (m_iSwell >= 0)
            {
                m_iSwell++;
                // Scale grows from 1 to 1.3 at full alpha; with 20 swell ticks, tick 10 gives
                // 1.15.
                SetInflateScale(1f + 0.3f * m_iSwell / m_iSwellTicks, 1f);
                if (m_iSwell >= m_iSwellTicks)
                {
                    m_iSwell = -1;
                    if (ShowMessage != null)
                    {
                        ShowMessage();
                    }
                }
            }
            if (m_iBurst >= 0)
            {
                m_iBurst++;
                // Scale goes on from 1.3 to 1.8 while alpha falls from 1 to 0. With 15 burst
                // ticks, tick 5 gives about 1.47 and an alpha of 0.67.
                SetInflateScale(1.3f + 0.5f * m_iBurst / m_iBurstTicks, 1f - (float)m_iBurst / m_iBurstTicks);
                if (m_iBurst >= m_iBurstTicks)
                {
                    m_iBurst = -1;
                    // Each burst cell is emptied, set back to normal scale, hidden and passed to
                    // GetNewBall, in index order. HideLine and NextRound then run once, after all
                    // the cells.
                    for (int i = 0; i < 36; i++)
                    {
                        if (m_bInflate[i])
                        {
                            m_bInflate[i] = false;
                            m_Data[i].initBallData(0, 0);
                            m_Balls[i].transform.localScale = Vector3.one;
                            ShowBall(i, false);
                            if (GetNewBall != null)
                            {
                                GetNewBall(i);
                            }
                        }
                    }
                    if (HideLine != null)
                    {
                        HideLine();
                    }
                    if (NextRound != null)
                    {
                        NextRound();
                    }
                }
            }
        }

        private void SetInflateScale(float scale, float alpha)
        {
            for (int i = 0; i < 36; i++)
            {
                if (m_bInflate[i])
                {
                    m_Balls[i].transform.localScale = new Vector3(scale, scale, 1f);
                    m_Balls[i].alpha = alpha;
                }
            }
        }

        private void ShowBall(int index, bool show)
        {
            m_Balls[index].alpha = show ? 1f : 0f;
        }

        private static Vector3 CellPos(int index)
        {
            // The column is index % 6 and the row is index / 6, with cells 87 units apart and rows
            // going down: index 7 sits at (129, -132).
            return new Vector3(42 + (index % 6) * 87, -(45 + (index / 6) * 87), 0f);
        }
    }
}

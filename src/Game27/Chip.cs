/*
 * Shows an amount as a stack of chip sprites. setChip splits the amount into counts of six
 * denominations and lists them largest first; drawChip then reuses or creates child sprites, hides
 * leftovers from the previous amount, and places and names each one. The sprites stay in
 * m_sprChips, whose count only grows.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Game27
{
    public class Chip : MonoBehaviour
    {
        /// <summary>
        /// Working copy that setChip reduces to the part below 100, which no chip shows.
        /// </summary>
        private int		m_nTotalMoney;

        public BetUnit	m_Mother;

        public GameObject m_goChip;

        private List<int> m_nChipOrder = new List<int>();
        private int[] m_nChipCount = new int[6];

        public UIWidget m_widget;

        /// <summary>
        /// How many sprites the last drawChip made visible; used to hide the surplus next time.
        /// </summary>
        private int m_nShowCount;

        private List<UISprite> m_sprChips = new List<UISprite>();

        public void init(BetUnit mother)
        {
            m_Mother = mother;
        }

        /// <summary>
        /// Greedy split over 50000, 10000, 5000, 1000, 500 and 100; e.g. 61700 gives the order
        /// 5,4,2,1,0,0, drawn as c6, c5, c3, c2, c1, c1. Values under 100 give an empty stack.
        /// </summary>
        public void setChip(int value)
        {
            m_nChipOrder.Clear();

            m_nTotalMoney = value;
            
            m_nChipCount[5] = m_nTotalMoney / 50000;
            m_nTotalMoney -= m_nChipCount[5] * 50000;

            m_nChipCount[4] = m_nTotalMoney / 10000;
            m_nTotalMoney -= m_nChipCount[4] * 10000;

            m_nChipCount[3] = m_nTotalMoney / 5000;
            m_nTotalMoney -= m_nChipCount[3] * 5000;

            m_nChipCount[2] = m_nTotalMoney / 1000;
            m_nTotalMoney -= m_nChipCount[2] * 1000;

            m_nChipCount[1] = m_nTotalMoney / 500;
            m_nTotalMoney -= m_nChipCount[1] * 500;

            m_nChipCount[0] = m_nTotalMoney / 100;
            m_nTotalMoney -= m_nChipCount[0] * 100;


            for (int i = 5; i >= 0; --i)
            {
                for (int j = 0; j < m_nChipCount[i]; ++j)
                {
                    m_nChipOrder.Add(i);
                }
            }

            drawChip();
        }

        private void drawChip()
        {
            // createChip is how many sprites must be added; showChip is negative when fewer chips
            // than last time are needed.
            int createChip = m_nChipOrder.Count - m_sprChips.Count;
            int showChip = m_nChipOrder.Count - m_nShowCount;

            // not enough
            if (createChip > 0)
            {
                for (int i = 0; i < createChip; ++i)
                {
                    m_sprChips.Add(NGUITools.AddChild(this.gameObject, m_goChip).GetComponent<UISprite>());
                    m_sprChips[m_sprChips.Count - 1].name = "chip" + (m_sprChips.Count - 1);
                    // Each new sprite gets a higher depth than the last, so later chips in the
                    // order draw on top.
                    m_sprChips[m_sprChips.Count - 1].depth = m_widget.depth + m_sprChips.Count;
                }
            }

            // not use
            if (showChip < 0)
            {
                // Example: 8 shown before and 3 now gives -5, hiding indices 7 down to 3.
                showChip *= -1;
                for (int i = 0; i < showChip; ++i)
                {
                    m_sprChips[m_nShowCount - i - 1].alpha = 0;
                }
            }

            m_nShowCount = 0;
            for (int i = 0; i < m_nChipOrder.Count; ++i)
            {
                m_nShowCount++;
                m_sprChips[i].alpha = 1;


                // Units 0-5 spread their stack into columns of 10, 4 units apart vertically: one
                // column up to 10 chips, columns at -19 and 19 up to 20, and at -38, 0 and 38
                // beyond that. Other units use one column.
                if (m_Mother.m_nID >= 0 && m_Mother.m_nID <= 5)
                {
                    if (m_nChipOrder.Count <= 10)
                    {
                        m_sprChips[i].transform.localPosition = new Vector2(0, i * 4);
                    }
                    else if (m_nChipOrder.Count > 10 && m_nChipOrder.Count <= 20)
                    {
                        if (i < 10)
                        {
                            m_sprChips[i].transform.localPosition = new Vector2(-19, (i % 10) * 4);
                        }
                        else if (i < 20)
                        {
                            m_sprChips[i].transform.localPosition = new Vector2(19, (i % 10) * 4);
                        }
                    }
                    else if(m_nChipOrder.Count > 20)
                    {
                        if (i < 10)
                        {
                            m_sprChips[i].transform.localPosition = new Vector2(-38, (i % 10) * 4);
                        }
                        else if (i < 20)
                        {
                            m_sprChips[i].transform.localPosition = new Vector2(0, (i % 10) * 4);
                        }
                        else
                        {
                            m_sprChips[i].transform.localPosition = new Vector2(38, (i % 10) * 4);
                        }
                    }
                    else
                    {
                        m_sprChips[i].transform.localPosition = new Vector2(0, (i % 10) * 4);
                    }
                }
                else
                {
                    m_sprChips[i].transform.localPosition = new Vector2(0, i * 4);
                }
                
                // Slot 0-5 maps to sprite c1-c6.
                switch (m_nChipOrder[i])
                {
                    case 0:
                        m_sprChips[i].spriteName = "c1";
                        break;
                    case 1:
                        m_sprChips[i].spriteName = "c2";
                        break;
                    case 2:
                        m_sprChips[i].spriteName = "c3";
                        break;
                    case 3:
                        m_sprChips[i].spriteName = "c4";
                        break;
                    case 4:
                        m_sprChips[i].spriteName = "c5";
                        break;
                    case 5:
                        m_sprChips[i].spriteName = "c6";
                        break;
                }
            }
        }

        public void hide()
        {
            // Only hides; the next setChip rebuilds the stack.
            for (int i = 0; i < m_sprChips.Count; ++i)
            {
                m_sprChips[i].alpha = 0;
            }
        }
    }
}

/*
 * Keeps the last m_nMaxCount round results as plain data and mirrors them into a fixed pool of
 * Game31ResultUnit rows laid out in two columns. init must run once first to build the pool. After
 * that, add appends a result, dropping the oldest when the list is full, and refresh copies the
 * list onto the pool newest-first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game31
{
    public class Game31ResultList : MonoBehaviour
    {
        public class HistoryResult
        {
            public int dealerPoint;
            public int Player;

            public HistoryResult(int dealerPoint, int Player)
            {
                this.dealerPoint = dealerPoint;
                this.Player = Player;
            }
        }

        public GameObject m_goResultList;
        public GameObject m_prefabResultUnit;
        public UIScrollView m_ScrollViewl;
        public UIScrollBar m_SpeUIScrollBar;
        public int m_nMaxCount = 20;
        public int m_nHeightGap = 50;
        public int m_nWidthGap = 380;
        /// <summary>
        /// init and refresh share this loop counter.
        /// </summary>
        int i = 0;
        private List<Game31ResultUnit> m_listUIResult = new List<Game31ResultUnit>();
        private List<HistoryResult> m_listDataResult = new List<HistoryResult>();



        public void init()
        {
            GameObject go = null;
            Game31ResultUnit ResultUnit = null;
            float xPos = 0;
            float yPos = 0;
            for (i = 0; i < m_nMaxCount; i++)
            {
                go = Instantiate(m_prefabResultUnit) as GameObject;
                ResultUnit = go.GetComponent<Game31ResultUnit>();
                ResultUnit.transform.parent = m_ScrollViewl.transform.FindChild("Grid");

                ResultUnit.transform.localScale = new Vector3(1, 1, 1);

                // Even indices go to the left column and odd ones to the right. Integer division
                // puts each pair in the same row, so with the default gaps i = 5 lands at x = 380,
                // y = 2 * -50 = -100.
                if (i % 2 == 0)
                    xPos = 0;
                else
                    xPos = m_nWidthGap;
                yPos = i / 2 * -m_nHeightGap;

                ResultUnit.transform.localPosition = new Vector2(xPos, yPos);
                // The round label gets i + 1, while dealer point 0 and player -1 leave both value
                // labels empty.
                ResultUnit.setUI((i + 1), 0, -1);
                m_listUIResult.Add(ResultUnit);
            }
        }

        public void show()
        {
            m_goResultList.SetActive(true);
            m_SpeUIScrollBar.value = 0;
            m_ScrollViewl.ResetPosition();
        }

        public void hide()
        {
            m_goResultList.SetActive(false);
        }

        public void add(int dealerPoint, int Player)
        {
            HistoryResult data = new HistoryResult(dealerPoint, Player);
            // Once the list is full, index 0 (the oldest entry) is dropped, so the count stays at
            // m_nMaxCount and refresh never needs more rows than init built.
            if (m_listDataResult.Count < m_nMaxCount)
            {
                m_listDataResult.Add(data);
            }
            else
            {
                m_listDataResult.RemoveAt(0);
                m_listDataResult.Add(data);
            }
            refresh();
        }

        public void refresh()
        {
            HistoryResult data = null;
            // The order is reversed: with three entries, entry 2 (the newest) fills row 0 and
            // entry 0 fills row 2. Rows past the data count keep whatever they last showed.
            for (i = m_listDataResult.Count - 1; i >= 0; i--)
            {
                data = m_listDataResult[i];
                m_listUIResult[(m_listDataResult.Count - 1 - i)].setUI(data.dealerPoint, data.Player);
            }
        }

        public void removeAll()
        {
            m_listDataResult.Clear();
        }

    }
}

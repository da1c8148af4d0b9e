/*
 * Shows one of 25 child line objects and drops a set of CFuZhou pieces onto row heights taken from
 * m_aryPosY. setShowLine and setVersusFuZhou spawn pieces from the prefab, set each one's target Y
 * and start it. Update then ticks every piece each frame while m_iAniType is 1. Each piece calls
 * onFuZhouEnd when it settles, and once the count reaches the list size the animation stops and
 * m_funFinish is raised. reset only hides the lines, while setDestoryFuZhou removes the pieces.
 */
namespace Dalnetia
{
    using UnityEngine;
    using System.Collections.Generic;

    public class CBonusLine : MonoBehaviour
    {
        public UnityEngine.GameObject m_panelEffect;

        public UnityEngine.GameObject m_prefabFuZhou;

        public GameRoot p_gameRoot;

        /// <summary>
        /// Number of pieces that have reported settling, compared against m_listFuZhou.Count in
        /// onFuZhouEnd.
        /// </summary>
        int m_iEndCount;

        /// <summary>
        /// 0 means Update does nothing; 1 means Update ticks every piece each frame.
        /// </summary>
        int m_iAniType;

        public delegate void FUNDEF_FinishEvent();
        /// <summary>
        /// Null-checked before it is raised, so having no subscriber is allowed.
        /// </summary>
        public event FUNDEF_FinishEvent m_funFinish;

        List<GameObject> m_listGoLine = new List<GameObject>();

        List<CFuZhou> m_listFuZhou = new List<CFuZhou>();

        /// <summary>
        /// Target local Y for rows 0 to 3, indexed by a value modulo 4; for example row 2 gives
        /// -110.
        /// </summary>
        public int[] m_aryPosY = { 110, 0, -110, -220 };

        //================================================================================
        //-------------------------------------------------------------------
        void Start()
        {
            // The first 25 children, in order, become the lines that setShowLine indexes; fewer
            // children makes GetChild throw.
            for (int i = 0; i < 25; i++)
            {
                m_listGoLine.Add(transform.GetChild(i).gameObject);
            }
        }

        //-------------------------------------------------------------------
        void Update()
        {
            if (m_iAniType == 0)
            {
                return;
            }
            else if (m_iAniType == 1)
            {
                for (int i = 0; i < m_listFuZhou.Count; i++)
                {
                    m_listFuZhou[i].tick();
                }
            }
        }

        /// <summary>
        /// ライン表示(スクロープゥ)
        /// </summary>
        /// <param name="index"></param>
        public void setShowLine(int index)
        {
            // index selects both the child line and the row of BonusLineMapData, so it must be
            // valid for both.
            m_listGoLine[index].SetActive(true);
            m_iEndCount = 0;
            m_iAniType = 1;

            // Five columns spaced 132 apart starting at x 0, each spawned at y 500; for example
            // column 3 sits at x 396.
            for (int i = 0; i < 5; i++)
            {
                CFuZhou fz = new CFuZhou(NGUITools.AddChild(gameObject, m_prefabFuZhou),this);
                fz.m_trans.localPosition = new Vector3(0 + (i * 132), 500);
                // The map value modulo 4 picks the row: a value of 6 gives 6 % 4 = 2, so the
                // target is -110.
                fz.m_fEndPosY = m_aryPosY[p_gameRoot.m_GameMapData.BonusLineMapData[index][i] % 4];
                m_listFuZhou.Add(fz);

                // play copies the current local position as its start, so the position has to be
                // set before this call.
                fz.play();
            }
        }

        /// <summary>
        /// Hides the lines only; spawned pieces stay until setDestoryFuZhou.
        /// </summary>
        public void reset()
        {
            for (int i = 0; i < m_listGoLine.Count; i++)
            {
                m_listGoLine[i].SetActive(false);
            }
        }

        /// <summary>
        /// Called by each CFuZhou when its bounce finishes.
        /// </summary>
        public void onFuZhouEnd()
        {
            m_iEndCount++;
            if (m_iEndCount >= m_listFuZhou.Count)
            {
                // Clearing the count and the mode stops the per-frame ticking and raises the event
                // once per run.
                m_iEndCount = 0;
                m_iAniType = 0;
                if (m_funFinish != null)
                {
                    m_funFinish();
                }
            }
        }

        /// <summary>
        /// Emptying the list also makes the next run's completion count cover only the new pieces.
        /// </summary>
        public void setDestoryFuZhou()
        {
            for (int i = 0; i < m_listFuZhou.Count; i++)
            {
                Destroy(m_listFuZhou[i].m_trans.gameObject);
            }
            m_listFuZhou.Clear();
        }

        /// <summary>
        /// ライン表示(VSスロット )
        /// </summary>
        /// <param name="iListIndex"></param>
        public void setVersusFuZhou(List<int> iListIndex)
        {
            m_iEndCount = 0;
            // Unlike setShowLine, no line object is activated here.
            m_iAniType = 1;

            for (int i = 0; i < iListIndex.Count; i++)
            {
                CFuZhou fz = new CFuZhou(NGUITools.AddChild(gameObject, m_prefabFuZhou), this);
                // Each index packs the column as index / 4 and the row as index % 4, with columns
                // starting at 132. For example, index 9 gives column 2, so x = 132 + 264 = 396,
                // and row 1, so the end Y is 0 + 15 = 15.
                fz.m_trans.localPosition = new Vector3(132 + (iListIndex[i] / 4) * 132, 500);
                fz.m_fEndPosY = m_aryPosY[iListIndex[i] % 4] + 15;
                m_listFuZhou.Add(fz);

                fz.play();
            }
        }
    }
}

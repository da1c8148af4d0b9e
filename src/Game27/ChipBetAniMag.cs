/*
 * Pools ChipBetAni objects under this transform. init creates five ready instances, and
 * showAndPlay takes an idle one or builds another when the queue is empty. Each chip calls
 * recovery when its animation finishes, so it can be reused. The list keeps every instance ever
 * created, idle or playing, so stopAll can end them all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Game27
{
    public class ChipBetAniMag : MonoBehaviour 
    {
        public MyBetArea m_Mother;
        public GameObject m_prefabChipBetAni;



        /// <summary>
        /// Holds only idle instances; a chip stays out of the queue while it plays.
        /// </summary>
        Queue<GameObject> m_pool = new Queue<GameObject>();
        public List<ChipBetAni> m_listChipBetAni = new List<ChipBetAni>();

        public void init(MyBetArea mother)
        {
            m_Mother = mother;

            GameObject go = null;
            ChipBetAni chipBet = null;
            for (int i = 0; i < 5; ++i)
            {
                go = GameObject.Instantiate(m_prefabChipBetAni)as GameObject;
                m_pool.Enqueue(go);

                go.transform.parent = transform;
                go.transform.localPosition = new Vector2(0f, 0f);
                go.transform.localScale = new Vector2(0.8f, 0.8f);

                chipBet = go.GetComponent<ChipBetAni>();
                chipBet.init(this); //父物体初始化好了调用子物体的初始化
                m_listChipBetAni.Add(chipBet);
            }
        }

        public delegate void voidFinished(int index);
        public void showAndPlay(int betAreaIndex,int chipValue,Vector3 target, ChipBetAniMag.voidFinished finished = null)
        {
            GameObject go = null;
            ChipBetAni chipBet = null;

            if (m_pool.Count > 0)
            {
                go = m_pool.Dequeue();
                chipBet = go.GetComponent<ChipBetAni>();
            }
            else
            {
                // When the pool is empty, a new instance is built and set up the same way as in
                // init. It is not queued here because it plays at once; it joins the queue through
                // recovery when it is done.
                go = GameObject.Instantiate(m_prefabChipBetAni) as GameObject;
                go.transform.parent = transform;
                go.transform.localPosition = new Vector2(0f, 0f);
                go.transform.localScale = new Vector2(0.8f, 0.8f);
                chipBet = go.GetComponent<ChipBetAni>();
                chipBet.init(this);
                m_listChipBetAni.Add(chipBet);
            }
            chipBet.play(betAreaIndex, chipValue, target, finished);
        }

        public void recovery(GameObject go)
        {
            m_pool.Enqueue(go);
        }

        public void stopAll()
        {
            for (int i = 0; i < m_listChipBetAni.Count; ++i)
            {
                m_listChipBetAni[i].finished();
            }
        }
    }
}

/*
 * Pools ChipAnimation objects: init pre-builds 20 from m_prefabChipAni under this transform,
 * showAndFly takes one from the queue or builds a new one when it is empty, and each animation
 * returns itself through recovery when its flight ends. The pool grows as needed and never
 * shrinks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Game27
{
    public class ChipAnimationMag : MonoBehaviour
    {
        public GameObject m_prefabChipAni;

        public BetArea m_Mother;

        private Queue<GameObject> m_pool = new Queue<GameObject>();

        /// <summary>
        /// Signature of the finish callback; BetArea.clickContuineAniFinish matches it.
        /// </summary>
        public delegate void voidFlyFinished(int index, int selectChipValue);

        public void init(BetArea mother)
        {
            m_Mother = mother;

            GameObject temp = null;
            for (int i = 0; i < 20; ++i)
            {
                temp = (GameObject)GameObject.Instantiate(m_prefabChipAni);
                m_pool.Enqueue(temp);

                temp.transform.parent = this.transform;
                temp.transform.localScale = new Vector3(1, 1, 1);
                temp.GetComponent<ChipAnimation>().init(this);
            }
        }

        public void showAndFly(int betAreaIndex, int chipValue, Vector3 init, Vector3 target, bool flyToWin, voidFlyFinished flyFinished = null)
        {
            GameObject temp = null;
            ChipAnimation ani = null;

            if (m_pool.Count > 0)
            {
                temp = m_pool.Dequeue();
                ani = temp.GetComponent<ChipAnimation>();
            }
            else
            {
                temp = (GameObject)GameObject.Instantiate(m_prefabChipAni);
                temp.transform.parent = this.transform;
                temp.transform.localScale = new Vector3(1, 1, 1);
                ani = temp.GetComponent<ChipAnimation>();
                ani.init(this);
            }

            ani.playFly(betAreaIndex, chipValue, init, target, flyToWin, flyFinished);
        }

        public void recovery(GameObject go)
        {
            m_pool.Enqueue(go);
        }
    }
}

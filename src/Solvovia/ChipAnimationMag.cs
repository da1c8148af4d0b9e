/*
 * Keeps a queue of idle chip animation objects, pre-filled with five in init, and a list of
 * running ones. showAndFly takes an idle chip, or instantiates a new one when the queue is empty.
 * Each chip hands itself back through recovery when it stops or finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Solvovia
{
	public class ChipAnimationMag : MonoBehaviour
	{
		public BetArea m_Mother;
		public GameObject m_prefabChipAni;
		private Queue<GameObject> m_pool = new Queue<GameObject>();
		private List<ChipAnimation> m_listAnims = new List<ChipAnimation>();

		/// <summary>
		/// Signature of the finish callback: the bet area index and the chip value of the flight.
		/// </summary>
		public delegate void voidFlyFinished(int index, int selectChipValue);

		public void init(BetArea mother)
		{
			m_Mother = mother;
			for (int i = 0; i <5; i++)
			{
				GameObject _go = Instantiate(m_prefabChipAni) as GameObject;
				m_pool.Enqueue(_go);
				_go.name = "chip" + i.ToString();
				_go.transform.parent = transform;
				_go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				_go.GetComponent<ChipAnimation>().init(this);
			}
		}

        /// <summary>
        /// Chips created here are never pre-named. They join the pool on recovery, so the pool can
        /// grow past five.
        /// </summary>
        public void showAndFly(int betAreaIndex, int chipValue, Vector3 init, Vector3 target, bool flyToWin, ChipAnimationMag.voidFlyFinished flyFinished = null)
        {
            GameObject _go = null;
            ChipAnimation _chip = null;
            if (m_pool.Count > 0)
            {
                _go = m_pool.Dequeue();
                _chip = _go.GetComponent<ChipAnimation>();
            }
            else
            {
                _go = Instantiate(m_prefabChipAni) as GameObject;
                _go.transform.parent = transform;
                _go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                _chip = _go.GetComponent<ChipAnimation>();
                _chip.init(this);
            }
            _chip.playFly(betAreaIndex, chipValue, init, target, flyToWin, flyFinished);
            m_listAnims.Add(_chip);
        }

        public void recovery(GameObject go)
        {
            m_pool.Enqueue(go);
            m_listAnims.Remove(go.GetComponent<ChipAnimation>());
        }

        public void stopAll()
        {
            // Loops over a copy because each stop calls recovery, which removes that chip from
            // m_listAnims mid-loop.
            ChipAnimation[] _animations = new ChipAnimation[m_listAnims.Count];
            m_listAnims.CopyTo(_animations);
            for (int i = 0; i < _animations.Length; i++)
            {
                _animations[i].stop();
            }
        }
	}
}

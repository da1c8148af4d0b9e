/*
 * Plays a scripted attack sequence between a man and a woman character. attack and finalAttack
 * fire triggers on the man's Animator. Animation events from the CAniEventListener components on
 * both characters then come back as strings to onCallBackEvnet. That handler advances the sequence
 * by triggering the woman, sword and wood animators and toggling effect objects. The "fire3" event
 * launches every CSwordOut, which Update then steps each frame, and the "final" event closes the
 * sequence and raises m_funEndEvent. Start must run before those events arrive, since it
 * subscribes to the listeners and builds the sword list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Dalnetia
{
    public class CAnimatorMgr : MonoBehaviour
    {
        public delegate void FUNDEF_EndEvent();
        /// <summary>
        /// Raised when the "final" animation event arrives, after the hit effects have been
        /// switched.
        /// </summary>
        public event FUNDEF_EndEvent m_funEndEvent;

        public Animator m_aniMan;
        public Animator m_aniSword;
        public Animator m_aniWoman;
        public Animator m_aniWood;
        public Animator m_aniWoodHit;
        public GameObject m_goAttackEffect;
        public GameObject m_goBigAttackEffect;
        public GameObject m_goBigHitEffect;
        public GameObject m_goHitEffect;
        /// <summary>
        /// Start wraps each object in a CSwordOut; the event handler and Update drive those
        /// wrappers, not these objects directly.
        /// </summary>
        public GameObject[] m_aryGoSwordOut;

        private List<CSwordOut> m_listSwordOut = new List<CSwordOut>();
        private bool m_bSwordOutPlay;
        private CAniEventListener m_listenerMan;
        private CAniEventListener m_listenerWoman;

        /// <summary>
        /// Write-only; it is read when the "final" event arrives to decide whether the woman is
        /// hidden.
        /// </summary>
        public bool _bWin { set { m_bWin = value; } }
        private bool m_bWin;

        private void Start()
        {
            m_listenerMan = m_aniMan.GetComponent<CAniEventListener>();
            m_listenerMan.m_funAniEvent += onCallBackEvnet;
            m_listenerWoman = m_aniWoman.GetComponent<CAniEventListener>();
            m_listenerWoman.m_funAniEvent += onCallBackEvnet;

            CSwordOut sword;
            for (int i = 0; i < m_aryGoSwordOut.Length; i++) {
                sword = new CSwordOut(m_aryGoSwordOut[i]);
                m_listSwordOut.Add(sword);
            }
        }

        public void attack()
        {
            m_aniMan.SetTrigger("tAttack");
        }

        public void finalAttack()
        {
            m_aniMan.SetTrigger("tBigAttack");
        }

        private void onCallBackEvnet(string str)
        {
            switch (str)
            {
                case "attack":
                    m_aniWoman.SetTrigger("tAttack");
                    m_goAttackEffect.SetActive(true);
                    // Started by name, so it resolves to the public coroutine below, which hides
                    // the attack effect one second later.
                    StartCoroutine("closeAttackEffect");
                    break;
                case "finalAttack":
                    m_aniWoman.SetBool("bFinal", true);
                    m_aniWood.SetTrigger("bGrow");
                    m_aniSword.SetTrigger("tBigAttack");
                    m_goBigAttackEffect.SetActive(true);
                    m_goHitEffect.SetActive(true);
                    break;
                case "fire3":
                    m_aniWoodHit.SetTrigger("tBigAttack");
                    m_bSwordOutPlay = true;
                    int randomNum;
                    for (int i = 0; i < m_listSwordOut.Count; i++) {
                        // Integer Random.Range excludes its upper bound, so each sword waits 10 to
                        // 49 ticks and the swords appear staggered.
                        randomNum = Random.Range(10,50);
                        m_listSwordOut[i].play(randomNum);
                    }
                    break;
                case "final":
                    m_goBigHitEffect.SetActive(true);
                    m_aniWoman.SetBool("bFinal", false);
                    m_goHitEffect.SetActive(false);
                    if (m_bWin) {
                        m_aniWoman.gameObject.SetActive(false);
                    }
                    if (m_funEndEvent != null)
                    {
                        m_funEndEvent.Invoke();
                    }
                    break;
                default:
                    break;

            }
        }

        public IEnumerator closeAttackEffect()
        {
            yield return new WaitForSeconds(1.0f);
            m_goAttackEffect.SetActive(false);
        }

        private void Update()
        {
            if (!m_bSwordOutPlay)
                return;

            for (int i = 0; i < m_listSwordOut.Count; i++) {
                m_listSwordOut[i].tick();
            }
        }
    }
}

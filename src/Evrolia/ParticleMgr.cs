/*
 * Plays a coin particle burst with sound as a small state machine held in m_iStatus. PlayParticle
 * sizes the emitter and the sound ticks from a number and enters state 0, where Update counts
 * frames to start, repeat and stop sounds. MoveToTarget enters state 1, where each frame pulls
 * dying particles toward m_tmTarget. Reset stops the music, hides the effect and returns to -1,
 * where Update does nothing. The particle buffer is allocated in Start, so Start must run before
 * state 1.
 */
using UnityEngine;

namespace Evrolia
{
    public class ParticleMgr : MonoBehaviour
    {
        public ParticleSystem m_ParticleSys;
        public Transform m_tmTarget;
        public Vector2 m_v2Vector;
        public float m_fTransTime = 1f;

        ParticleSystem.Particle[] m_aryParticles;

        /// <summary>
        /// Frame counts that Update compares with Timer using ==. RepeatTick stays -1 in the lower
        /// tiers, and Timer never holds -1, so the repeat sound does not play.
        /// </summary>
        private int StartTick = 15; //15
        private int RepeatTick = -1;
        private int StopTick = 60; //60

        public int m_iStatus = -1;
        // -1 起動待機中
        //  0 來錢錢啦
        //  1 飛去本尊錢錢那兒啦

        int m_iMax;
        Vector2 v2Pos;
        public GameObject m_Plane;

        private int Timer;
        private int i;

        void Start()
        {
            // Sized once from maxParticles at Start. PlayParticle later changes maxParticles
            // without resizing this buffer.
            m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.maxParticles];
        }

        GameObject m_coinsTextTure;

        void OnEnable()
        {
            // Acts only when the language code equals 18. The child object is looked up once and
            // then cached.
            if (Utility.RentetiaUtility.languageCode == 18)
            {
                if (m_coinsTextTure == null)
                {
                    m_coinsTextTure = gameObject.transform.Find("coins/coins1").gameObject;
                }
                if (m_coinsTextTure != null)
                {
                    Debug.Log("GameObject Find");
                    ParticleSystem m_textParticleSystem = m_coinsTextTure.GetComponent<ParticleSystem>();
                    UIUnityRenderer m_uiRenderer = m_coinsTextTure.GetComponent<UIUnityRenderer>();

                    // A coinType of 1 or 2 picks the first or second entry of coinMat. Other
                    // values keep the current material, but ResetMaterial still runs.
                    if (XMain.coinType == 1)
                    {
                        m_textParticleSystem.renderer.material = XMain.instance.coinMat[0];
                        Debug.Log("coins change gold");
                    }
                    else if (XMain.coinType == 2)
                    {
                        m_textParticleSystem.renderer.material = XMain.instance.coinMat[1];
                        Debug.Log("coins change silver");
                    }
                    m_uiRenderer.ResetMaterial();

                }
            }
        }



        void Update()
        {
            if (m_iStatus == 0)
            {
                // Timer is incremented before the comparisons, so the first frame compares 1, and
                // a StartTick of 1 fires on that frame. Each tick matches at most once per
                // PlayParticle because Timer only grows.
                Timer++;

                if (Timer == StartTick)
                {
                    SoundMgr.m_Instance.PlayMusic(5, 2);
                }
                else if (Timer == RepeatTick)
                {
                    SoundMgr.m_Instance.PlayMusic(5, 3);
                }
                else if (Timer == StopTick)
                {
                    SoundMgr.m_Instance.StopMusic(2);
                    SoundMgr.m_Instance.StopMusic(3);
                    SoundMgr.m_Instance.PlaySound(19);
                }
            }
            else if (m_iStatus == 1)
            {
                // GetParticles returns how many particles were copied. That count bounds the loop
                // and the write back.
                m_iMax = m_ParticleSys.GetParticles(m_aryParticles);

                for (i = 0; i < m_iMax; i++)
                {
                    // Only particles with less than m_fTransTime seconds of life left are frozen
                    // and steered.
                    if (m_aryParticles[i].lifetime < m_fTransTime)
                    {
                        m_aryParticles[i].velocity = Vector3.zero;
                        m_aryParticles[i].angularVelocity = 0f;
                        v2Pos = m_aryParticles[i].position;
                        // Each frame covers a fixed fraction of the remaining gap, so particles
                        // approach the target geometrically. Example: x 0, target 10, fraction 0.1
                        // gives 1, then 1.9.
                        v2Pos.x = Mathf.Lerp(v2Pos.x, m_tmTarget.position.x, m_v2Vector.x);
                        v2Pos.y = Mathf.Lerp(v2Pos.y, m_tmTarget.position.y, m_v2Vector.y);
                        m_aryParticles[i].position = v2Pos;
                    }
                }
                m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
            }
        }

        public GameObject m_Particle;

        /// <summary>
        /// The number picks a tier by thresholds checked in ascending order, and negative values
        /// fall in the first tier. Example: 12000 gives StartTick 3, StopTick 50, RepeatTick 25 and
        /// 50 particles.
        /// </summary>
        public void PlayParticle(int number)
        {
            if (number < 10)
            {
                StartTick = 5;
                StopTick = 25;

                m_ParticleSys.startLifetime = 2f;
                m_ParticleSys.startSpeed = 2f;
                m_ParticleSys.maxParticles = 2;
                m_ParticleSys.emissionRate = 10;

                RepeatTick = -1;
            }
            else if (number < 500)
            {
                StartTick = 3;
                StopTick = 25;

                m_ParticleSys.startLifetime = 2f;
                m_ParticleSys.startSpeed = Random.Range(2f, 2.5f);
                m_ParticleSys.maxParticles = 10;
                m_ParticleSys.emissionRate = 30;

                RepeatTick = -1;
            }
            else if (number < 5000)
            {
                StartTick = 3;
                StopTick = 50;

                m_ParticleSys.startLifetime = 2f;
                m_ParticleSys.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleSys.maxParticles = 25;
                m_ParticleSys.emissionRate = 30;

                RepeatTick = -1;
            }
            else if (number < 20000)
            {
                StartTick = 3;
                StopTick = 50;

                m_ParticleSys.startLifetime = 2f;
                m_ParticleSys.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleSys.maxParticles = 50;
                m_ParticleSys.emissionRate = 50;

                // Schedules the repeat sound halfway to the stop tick: 25 for this tier, 35 for
                // the higher tiers.
                RepeatTick = StopTick / 2;
            }
            else if (number < 100000)
            {
                StartTick = 1;
                StopTick = 70;

                m_ParticleSys.startLifetime = 2f;
                m_ParticleSys.startSpeed = Random.Range(3f, 3.5f);
                m_ParticleSys.maxParticles = 100;
                m_ParticleSys.emissionRate = 100;

                RepeatTick = StopTick / 2;
            }
            else
            {
                StartTick = 1;
                StopTick = 70;

                m_ParticleSys.startLifetime = 2f;
                m_ParticleSys.startSpeed = Random.Range(3.5f, 4f);
                m_ParticleSys.maxParticles = 200;
                m_ParticleSys.emissionRate = 200;

                RepeatTick = StopTick / 2;
            }


            m_Particle.SetActive(true);

            m_iStatus = 0;
            // Restarting Timer at zero lets the tick sounds replay on every call.
            Timer = 0;

        }
        public void MoveToTarget()
        {
            // Stops both music channels in case MoveToTarget is called before StopTick is reached.
            SoundMgr.m_Instance.StopMusic(2);
            SoundMgr.m_Instance.StopMusic(3);

            m_Plane.transform.localPosition = new Vector3(0, -1000, 0);
            m_iStatus = 1;
        }

        public void Reset()
        {
            SoundMgr.m_Instance.StopMusic(2);
            SoundMgr.m_Instance.StopMusic(3);

            // Along with the plane's y of -240, this undoes PlayParticle and MoveToTarget, so the
            // effect can be played again.
            m_Particle.SetActive(false);
            m_Plane.transform.localPosition = new Vector3(0, -240, 0);

            m_iStatus = -1;
        }
    }
}

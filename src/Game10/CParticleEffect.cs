/*
 * Plays a particle burst with a frame-counted sound schedule, then pulls the particles toward a
 * target. PlayParticle picks one of six tiers from the given number, sets emission parameters and
 * tick thresholds, activates m_Particle and enters status 0. In status 0, Update counts frames and
 * fires sounds at StartTick, RepeatTick and StopTick. MoveToTarget moves m_Plane and switches to
 * status 1, where Update rewrites the positions of late-life particles every frame; Reset hides
 * everything and returns to idle (-1).
 */
using UnityEngine;

namespace Game10
{
    public class CParticleEffect : MonoBehaviour
    {
        public ParticleSystem m_ParticleSys;
        public Transform m_tmTarget;
        public Vector2 m_v2Vector;
        public float m_fTransTime = 1.0f;
        /// <summary>
        /// Allocated once in Start, sized from maxParticles at that moment, and reused every
        /// status-1 frame so no per-frame allocation happens.
        /// </summary>
        private ParticleSystem.Particle[] m_aryParticles;
        private int m_iMax;
        private Vector2 v2Pos;

        public GameObject m_Plane;

        /// <summary>
        /// Frame thresholds compared with == against Timer in status 0, and PlayParticle overwrites
        /// all three. A RepeatTick of -1 never matches because Timer is at least 1 when compared,
        /// so those tiers play no repeat sound.
        /// </summary>
        int StartTick = 15;
        int RepeatTick = -1;
        int StopTick = 60;
        int Timer;

        /// <summary>
        /// -1 idle, 0 counting frames for the sound schedule, 1 steering particles toward
        /// m_tmTarget; set by PlayParticle, MoveToTarget and Reset.
        /// </summary>
        public int m_iStatus = -1;
        int i;

        public GameObject m_Particle;
        // Use this for initialization
        void Start()
        {
            // Must run before any status-1 frame, since Update fills this array through
            // GetParticles.
            m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.maxParticles];
        }

        // Update is called once per frame
        void Update()
        {
            if (m_iStatus == 0)
            {
                // Timer keeps rising after StopTick, so each threshold fires once per PlayParticle
                // call, which resets Timer to 0.
                Timer++;

                if (Timer == StartTick)
                {
                    SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngGold1,2);
                }
                else if (Timer == RepeatTick)
                {
                    SoundMgr.m_Instance.PlayMusic(SoundMgr.m_Instance.ngGold1,3);
                }
                else if (Timer == StopTick)
                {
                    SoundMgr.m_Instance.StopMusic(2);
                    SoundMgr.m_Instance.StopMusic(3);
                    SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngGold2);
                }
            }
            else if (m_iStatus == 1)
            {
                // GetParticles returns how many live particles it copied; only that many entries
                // are processed and written back.
                m_iMax = m_ParticleSys.GetParticles(m_aryParticles);

                for (i = 0; i < m_iMax; ++i)
                {
                    // Only particles whose remaining lifetime has dropped below m_fTransTime are
                    // steered; younger ones keep their normal motion.
                    if (m_aryParticles[i].lifetime < m_fTransTime)
                    {
                        // We need to set velocity and angularVelocity each frame when moving the particles manually,
                        // or the particle system will interfere and move them automatically.
                        m_aryParticles[i].velocity = Vector3.zero;
                        m_aryParticles[i].angularVelocity = 0.0f;

                        // Simple move
                        v2Pos = m_aryParticles[i].position;
                        // Each axis moves the fraction m_v2Vector of the remaining distance per
                        // frame (Mathf.Lerp clamps it to 0–1). From x 0 toward a target at 10 with
                        // 0.2, the particle goes to 2, then 3.6, then 4.88. Writing back through a
                        // Vector2 sets z to 0.
                        v2Pos.x = Mathf.Lerp(v2Pos.x, m_tmTarget.position.x, m_v2Vector.x);
                        v2Pos.y = Mathf.Lerp(v2Pos.y, m_tmTarget.position.y, m_v2Vector.y);
                        m_aryParticles[i].position = v2Pos;
                    }
                }
                // Apply particles changes
                m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
            }
        }

        /// <summary>
        /// Tiers are below 10, below 500, below 5000, below 20000, below 100000, and the rest, with
        /// negatives landing in the first. For example, 30000 gives StartTick 1, StopTick 70,
        /// RepeatTick 35, and up to 100 particles at 100 per second.
        /// </summary>
        public void PlayParticle(int number)
        {
            if (number < 10)
            {
                StartTick = 5;
                StopTick = 25;
                m_ParticleSys.startLifetime = 2.0f;
                m_ParticleSys.startSpeed = 2.0f;
                m_ParticleSys.maxParticles = 2;
                m_ParticleSys.emissionRate = 10f;
                RepeatTick = -1;
            }
            else if (number < 500)
            {
                StartTick = 3;
                StopTick = 25;
                m_ParticleSys.startLifetime = 2.0f;
                m_ParticleSys.startSpeed = Random.Range(2.0f, 2.5f);
                m_ParticleSys.maxParticles = 10;
                m_ParticleSys.emissionRate = 30f;
                RepeatTick = -1;
            }
            else if (number < 5000)
            {
                StartTick = 3;
                StopTick = 50;
                m_ParticleSys.startLifetime = 2.0f;
                m_ParticleSys.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleSys.maxParticles = 25;
                m_ParticleSys.emissionRate = 30f;
                RepeatTick = -1;
            }
            else if (number < 20000)
            {
                StartTick = 3;
                StopTick = 50;
                m_ParticleSys.startLifetime = 2.0f;
                m_ParticleSys.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleSys.maxParticles = 50;
                m_ParticleSys.emissionRate = 50f;
                // RepeatTick is computed after StopTick is set, so it is half of this tier's value
                // (25); swapping these lines would use the previous tier's StopTick.
                RepeatTick = StopTick / 2;
            }
            else if (number < 100000)
            {
                StartTick = 1;
                StopTick = 70;
                m_ParticleSys.startLifetime = 2.0f;
                m_ParticleSys.startSpeed = Random.Range(3f, 3.5f);
                m_ParticleSys.maxParticles = 100;
                m_ParticleSys.emissionRate = 100f;
                RepeatTick = StopTick / 2;
            }
            else
            {
                StartTick = 1;
                StopTick = 70;
                m_ParticleSys.startLifetime = 2.0f;
                m_ParticleSys.startSpeed = Random.Range(3.5f, 4f);
                m_ParticleSys.maxParticles = 200;
                m_ParticleSys.emissionRate = 200f;
                RepeatTick = StopTick / 2;
            }

            
            // Resetting Timer with status 0 starts the schedule on the next Update, while the
            // sound below plays at once.
            m_Particle.SetActive(true);
            m_iStatus = 0;
            Timer = 0;

            SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.ngGet);
        }

        public void MoveToTarget()
        {
            // Moves m_Plane to local y -1000 and starts steering, which continues until Reset or
            // the next PlayParticle.
            m_Plane.transform.localPosition = new Vector3(0, -1000, 0);
            m_iStatus = 1;
        }

        public void Reset()
        {
            m_Particle.SetActive(false);
            m_Plane.transform.localPosition = new Vector3(0, -240,0);
            m_iStatus = -1;
        }


    }
}

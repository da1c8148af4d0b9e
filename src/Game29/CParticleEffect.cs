/*
 * Plays a reward burst of particles with sound, then pulls the particles to a target. PlayParticle
 * sizes the burst from a number and starts status 0, in which each tick counts up and fires the
 * start, repeat and stop sounds at set counts. MoveToTarget switches to status 1, in which each
 * tick drags the particles toward m_tmTarget. Reset hides everything and returns to status -1, and
 * tick then does nothing until PlayParticle runs again.
 */
using UnityEngine;

namespace Game29
{
    public class CParticleEffect : MonoBehaviour
    {
        public ParticleSystem m_ParticleSys;
        public Transform m_tmTarget;
        public Vector2 m_v2Vector;
        private ParticleSystem.Particle[] m_aryParticles;
        private int m_iMax;
        private Vector2 v2Pos;
        public GameObject m_Plane;

        public float m_fTransTime = 1;

        public GameObject m_Particle;

        private bool m_bPlay;

        private int Timer;
        int StartTick = 15;
        int RepeatTick = -1;
        int StopTick = 60;

        //状态类别 -1:Close 0:Play 1:MoveToPoint
        public int m_iStatus = -1;
        private void Start()
        {
            // The buffer is sized once, from maxParticles at Start. GetParticles later fills at
            // most this many, even after PlayParticle raises the maximum.
            m_aryParticles = new ParticleSystem.Particle[m_ParticleSys.maxParticles];
        }

        int i;

        public void tick()
        {

            if (!m_bPlay) return;

            if (m_iStatus == 0)
            {
                Timer++;
                // Timer counts up from 1, so a RepeatTick of -1 never matches, and only the three
                // upper tiers play the repeat sound.
                if (Timer == StartTick)
                {
                    // Sound 30 starts here with argument 2 and again at the repeat with 3. The
                    // StopMusic calls below end both before sound 31 plays once.
                    SoundManager.GetInstance.PlayMusic(SoundManager.GetInstance.GetSound(30), 2);
                }
                else if(Timer == RepeatTick)
                {
                    SoundManager.GetInstance.PlayMusic(SoundManager.GetInstance.GetSound(30), 3);
                }
                else if (Timer == StopTick)
                {
                    SoundManager.GetInstance.StopMusic(2);
                    SoundManager.GetInstance.StopMusic(3);

                    SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(31),
                                                    false, SoundPlayer.FadeType.None,
                                                    SoundPlayer.SoundType.Sound, false);
                }
            }
            else if (m_iStatus == 1)
            {
                m_iMax = m_ParticleSys.GetParticles(m_aryParticles);

                for (i = 0; i < m_iMax; ++i)
                {
                    // Only particles whose remaining lifetime is below m_fTransTime are moved.
                    // They lose their own velocity and spin, so the pull alone sets their path.
                    if (m_aryParticles[i].lifetime < m_fTransTime)
                    {
                        m_aryParticles[i].velocity = Vector3.zero; //粒子静止
                        m_aryParticles[i].angularVelocity = 0; //以核心点为中心  自旋转角度
                        v2Pos = m_aryParticles[i].position;
                        // Each tick moves a particle by the m_v2Vector fraction of its remaining
                        // distance. For example, x at 0 with a target of 100 and a fraction of 0.1
                        // goes to 10, then 19, closing in without overshoot while the fraction
                        // stays between 0 and 1.
                        v2Pos.x = Mathf.Lerp(v2Pos.x, m_tmTarget.position.x, m_v2Vector.x);
                        v2Pos.y = Mathf.Lerp(v2Pos.y, m_tmTarget.position.y, m_v2Vector.y);
                        m_aryParticles[i].position = v2Pos;
                    }
                }
                m_ParticleSys.SetParticles(m_aryParticles, m_iMax);
            }
        }

        /// <summary>
        /// Larger numbers give more and faster particles and a longer sound run. The tiers are
        /// under 10, under 500, under 5000, under 20000, under 100000, and above. The top three set
        /// RepeatTick to half of StopTick, so 12000 gives start 3, repeat 25 and stop 50.
        /// </summary>
        public void PlayParticle(int number)
        {
            if (number < 10)
            {
                StartTick = 5;
                StopTick = 25;

                m_ParticleSys.startLifetime = 2;
                m_ParticleSys.startSpeed = 2;
                m_ParticleSys.maxParticles = 2;
                m_ParticleSys.emissionRate = 10;

                RepeatTick = -1;
            }
            else if (number < 500)
            {
                StartTick = 3;
                StopTick = 25;

                m_ParticleSys.startLifetime = 2;
                m_ParticleSys.startSpeed = Random.Range(2f,2.5f);
                m_ParticleSys.maxParticles = 10;
                m_ParticleSys.emissionRate = 30;

                RepeatTick = -1;
            }
            else if (number < 5000)
            {
                StartTick = 3;
                StopTick = 50;

                m_ParticleSys.startLifetime = 2;
                m_ParticleSys.startSpeed = Random.Range(2.5f,3f);
                m_ParticleSys.maxParticles = 25;
                m_ParticleSys.emissionRate = 30;

                RepeatTick = -1;
            }
            else if (number < 20000)
            {
                StartTick = 3;
                StopTick = 50;

                m_ParticleSys.startLifetime = 2;
                m_ParticleSys.startSpeed = Random.Range(2.5f, 3f);
                m_ParticleSys.maxParticles = 50;
                m_ParticleSys.emissionRate = 50;

                RepeatTick = StopTick / 2;
            }
            else if (number < 100000)
            {
                StartTick = 1;
                StopTick = 70;

                m_ParticleSys.startLifetime = 2;
                m_ParticleSys.startSpeed = Random.Range(3, 3.5f);
                m_ParticleSys.maxParticles = 100;
                m_ParticleSys.emissionRate = 100;

                RepeatTick = StopTick / 2;
            }
            else
            {
                StartTick = 1;
                StopTick = 70;

                m_ParticleSys.startLifetime = 2;
                m_ParticleSys.startSpeed = Random.Range(3.5f, 4);
                m_ParticleSys.maxParticles = 200;
                m_ParticleSys.emissionRate = 200;

                RepeatTick = StopTick / 2;
            }

            m_Particle.SetActive(true);
            m_iStatus = 0;
            Timer = 0;
            m_bPlay = true;
            SoundPlayer.PlaySound(SoundManager.GetInstance.GetSound(29),
                                                    false, SoundPlayer.FadeType.None,
                                                    SoundPlayer.SoundType.Sound, false);
        }

        public void MoveToTarget()
        {
            // Moves the plane down to y -1000, and Reset restores -274. Status 1 also halts the
            // sound counter, so moving before StopTick skips the stop sound.
            m_Plane.transform.localPosition = new Vector3(0, -1000, 0);
            m_iStatus = 1;
        }

        public void Reset()
        {
            m_Particle.SetActive(false);
            m_Plane.transform.localPosition = new Vector3 (0f, -274, 0);
            m_iStatus = -1;
            m_bPlay = false;
        }
    }
}

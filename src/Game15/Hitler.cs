/*
 * While the plunger is pulled, Update adds speed to the force each frame, capped at 1, so the
 * default 0.02 reaches full force after 50 frames. A release, either called directly or caused
 * when the press ends, reports the force to mother once and resets it.
 */
using UnityEngine;

namespace Game15
{
    // plunger: pull() draws it back, release() shoots with the force reached (0..1)
    public class Hitler : MonoBehaviour
    {
        public NormalGameMgr mother;
        public float speed = 0.02f;
        private bool m_bPulling;
        private float m_fForce;

        public void pull()
        {
            m_bPulling = true;
            m_fForce = 0f;
        }

        public void release()
        {
            // A release that did not follow a pull reports nothing.
            if (!m_bPulling)
                return;
            m_bPulling = false;
            mother.hitlerCurrentForce(m_fForce);
            m_fForce = 0f;
        }

        void Update()
        {
            if (m_bPulling)
                m_fForce = Mathf.Min(1f, m_fForce + speed);
        }

        void OnPress(bool isPressed)
        {
            if (!isPressed)
                release();
        }
    }
}

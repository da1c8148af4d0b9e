/*
 * Runs each field's effect on its own frame countdown. PlayEffect shows the effect and loads
 * m_iLife, and Update counts down, signals halfway and hides the effect at zero.
 */
using UnityEngine;

namespace Jaldezo
{
    // The arrow effects, one per field: plays one, then tells the parents OnEffectCollision / OnEffectFinished
    public class CEffectMgr : MonoBehaviour
    {
        public GameObject[] m_Effects;
        public int m_iLife = 30;

        private int[] m_iCounter;

        public void PlayEffect(int index)
        {
            // The counters are sized on the first play, so Update does nothing before that.
            if (m_iCounter == null)
                m_iCounter = new int[m_Effects.Length];
            m_Effects[index].SetActive(true);
            m_iCounter[index] = m_iLife;
        }

        void Update()
        {
            if (m_iCounter == null)
                return;
            for (int i = 0; i < m_iCounter.Length; i++)
            {
                if (m_iCounter[i] <= 0)
                    continue;
                m_iCounter[i]--;
                // With m_iLife 30, the collision fires at 15 and the finish at 0. Replaying an
                // index restarts its count.
                if (m_iCounter[i] == m_iLife / 2)
                    SendMessageUpwards("OnEffectCollision", i, SendMessageOptions.DontRequireReceiver);
                if (m_iCounter[i] == 0)
                {
                    m_Effects[i].SetActive(false);
                    SendMessageUpwards("OnEffectFinished", i, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}

/*
 * Forwards arrow and boom effect requests by index to two effect managers, one call per list
 * entry. The lists are read, not changed, despite ref. stopAll stops only the boom effects.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Jaldezo
{
    public class CArrowEffectMgr : MonoBehaviour
    {
        public CEffectMgr m_arrowEffectMgr;

        public BoomReduce m_boomEffectMgr;

        public void PlayEffect(int index)
        {
            m_arrowEffectMgr.PlayEffect(index);
        }

        public void PlayEffect(ref List<int> Targets)
        {
            for (int i = 0; i < Targets.Count; i++)
            {
                m_arrowEffectMgr.PlayEffect(Targets[i]);
            }
        }

        public void PlayBoom(int index)
        {
            m_boomEffectMgr.PlayEffect(index);
        }

        public void PlayBoom(ref List<int> Targets)
        {
            for (int i = 0; i < Targets.Count; i++)
            {
                m_boomEffectMgr.PlayEffect(Targets[i]);
            }
        }

        public void stopAll()
        {
            m_boomEffectMgr.stopAll();
        }
    }
}

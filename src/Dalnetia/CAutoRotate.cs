/*
 * Spins its object about the local z axis by m_iAngle degrees every frame, so the speed depends on
 * frame rate; Start caches the starting Euler angles and Update accumulates on that copy.
 */
using UnityEngine;

namespace Dalnetia
{
    public class CAutoRotate : MonoBehaviour
    {
        public int m_iAngle;

        private Transform m_tm;
        private Vector3 m_v3Rotate;

        private void Start()
        {
            m_tm = transform;
            m_v3Rotate = m_tm.localEulerAngles;
        }

        
        private void Update()
        {
            m_v3Rotate.z += m_iAngle;
            m_tm.localEulerAngles = m_v3Rotate;
        }
    }
}

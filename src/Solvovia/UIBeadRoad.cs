/*
 * Builds and drives the bead road board as a fixed grid of unit objects created from a prefab.
 * Units are laid out column by column and addressed by column and row. draw updates one unit and
 * reset clears them all.
 */
using UnityEngine;

namespace Solvovia {
    public class UIBeadRoad : MonoBehaviour {
        public GameObject m_BeadRoadUnitPrefeb;
        public BeadRoadUnit[] m_BeadRoadUnits = null;

        public int m_nWidth = 13;
        public int m_nHeight = 6;
        public float m_fTexWidth = 23.0f;
        public float m_fTexHeight = 23.0f;

        /// <summary>
        /// Public width and height are serialized, so inspector values can override these defaults.
        /// Unit i sits in column i / m_nHeight and row i % m_nHeight, e.g. with height 6, i = 14 is
        /// "2_2" at (46, -46) for 23-unit cells.
        /// </summary>
        private void Awake() {
            int length = m_nWidth * m_nHeight;
            m_BeadRoadUnits = new BeadRoadUnit[length];
            for (int i = 0; i < length; ++i) {
                GameObject go = Instantiate(m_BeadRoadUnitPrefeb) as GameObject;
                go.name = (i / m_nHeight) + "_" + (i % m_nHeight);
                // Parenting this way keeps the world scale, so the local scale is reset to 1
                // afterwards.
                go.transform.parent = transform;
                go.transform.localScale = new Vector3(1, 1, 1);
                float x = (i / m_nHeight) * m_fTexWidth;
                float y = ((-1) * (i % m_nHeight)) * m_fTexHeight;
                go.transform.localPosition = new Vector3(x, y, 0);
                m_BeadRoadUnits[i] = go.GetComponent<BeadRoadUnit>();
            }
            initial();
        }

        public void initial() {
            reset();
        }

        /// <summary>
        /// Uses the same column-major index as Awake; column must be below m_nWidth and row below
        /// m_nHeight.
        /// </summary>
        public void draw(int column, int row, eResultType resultType, ePairType pairType, int winPoint) {
            int index = column * m_nHeight + row;
            m_BeadRoadUnits[index].setShowResult(resultType, pairType, winPoint);
        }

        public void reset() {
            int totalLength = m_nWidth * m_nHeight;
            for (int i = 0; i < totalLength; ++i) {
                m_BeadRoadUnits[i].reset();
            }
        }

        public void show() {
            gameObject.SetActive(true);
        }

        public void hide() {
            gameObject.SetActive(false);
        }
    }
}

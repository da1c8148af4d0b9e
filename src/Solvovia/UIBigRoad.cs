/*
 * Builds and drives the big road board as a fixed grid of unit objects created from a prefab.
 * Units are addressed by column and row, the same addressing RoadRecord's grid getter uses. draw
 * shows one result and reset clears every unit.
 */
using UnityEngine;

namespace Solvovia {
    public class UIBigRoad : MonoBehaviour {
        public GameObject m_BigRoadUnitPrefeb;
        public BigRoadUnit[] m_BigRoadUnits = null;

        public int m_nWidth = 25;
        public int m_nHeight = 6;
        public float m_fTexWidth = 23.6f;
        public float m_fTexHeight = 23.0f;

        /// <summary>
        /// Serialized width and height may override these defaults. The column is i / m_nHeight and
        /// the row i % m_nHeight, e.g. i = 13 with height 6 is "2_1" at (47.2, -23).
        /// </summary>
        private void Awake() {
            int length = m_nWidth * m_nHeight;
            m_BigRoadUnits = new BigRoadUnit[length];
            for (int i = 0; i < length; ++i) {
                GameObject go = Instantiate(m_BigRoadUnitPrefeb) as GameObject;
                go.name = (i / m_nHeight) + "_" + (i % m_nHeight);
                // After parenting, local scale is forced back to 1 since the parent setter keeps
                // world scale.
                go.transform.parent = transform;
                go.transform.localScale = new Vector3(1, 1, 1);
                float x = (i / m_nHeight) * m_fTexWidth;
                float y = ((-1) * (i % m_nHeight)) * m_fTexHeight;
                go.transform.localPosition = new Vector3(x, y, 0);
                m_BigRoadUnits[i] = go.GetComponent<BigRoadUnit>();
            }
            initial();
        }

        public void initial() {
            reset();
        }

        /// <summary>
        /// Column-major index matching Awake; column must be below m_nWidth and row below
        /// m_nHeight.
        /// </summary>
        public void draw(int column, int row, eResultType resultType, ePairType pairType, int winPoint) {
            int index = column * m_nHeight + row;
            m_BigRoadUnits[index].setShowResult(resultType, pairType, winPoint);
        }

        public void reset() {
            int totalLength = m_nWidth * m_nHeight;
            for (int i = 0; i < totalLength; ++i) {
                m_BigRoadUnits[i].reset();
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

/*
 * Builds and drives the small road board as a fixed grid of unit objects created from a prefab.
 * Units are addressed by column and row. draw sets one unit's mark and reset hides every unit.
 */
using UnityEngine;

namespace Solvovia {
    public class UISmallRoad : MonoBehaviour {
        public GameObject m_SmallRoadUnitPrefeb;
        public SmallRoadUnit[] m_SmallRoadUnits = null;

        public int m_nWidth = 23;
        public int m_nHeight = 6;
        public float m_fTexWidth = 12.7f;
        public float m_fTexHeight = 12f;

        /// <summary>
        /// Serialized width and height may override these defaults. Column is i / m_nHeight and row
        /// i % m_nHeight, e.g. i = 20 with height 6 is "3_2" at (38.1, -24).
        /// </summary>
        private void Awake() {
            int length = m_nWidth * m_nHeight;
            m_SmallRoadUnits = new SmallRoadUnit[length];
            for (int i = 0; i < length; ++i) {
                GameObject go = Instantiate(m_SmallRoadUnitPrefeb) as GameObject;
                go.name = (i / m_nHeight) + "_" + (i % m_nHeight);
                // The local scale is reset after parenting because parenting keeps world scale.
                go.transform.parent = transform;
                go.transform.localScale = new Vector3(1, 1, 1);
                float x = (i / m_nHeight) * m_fTexWidth;
                float y = ((-1) * (i % m_nHeight)) * m_fTexHeight;
                go.transform.localPosition = new Vector3(x, y, 0);
                m_SmallRoadUnits[i] = go.GetComponent<SmallRoadUnit>();
            }
            initial();
        }

        public void initial() {
            reset();
        }

        /// <summary>
        /// Same column-major index as Awake; column must be below m_nWidth and row below m_nHeight.
        /// </summary>
        public void draw(int column, int row, eSmallRoadMark smallRoadMark) {
            int index = column * m_nHeight + row;
            m_SmallRoadUnits[index].setShowResult(smallRoadMark);
        }

        public void reset() {
            int totalLength = m_nWidth * m_nHeight;
            for (int i = 0; i < totalLength; ++i) {
                m_SmallRoadUnits[i].reset();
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

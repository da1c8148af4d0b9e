/*
 * Controls one bet area's scrolling panel and its two scroll-arrow buttons. Each frame, Update
 * disables both arrows while the scroll view is being dragged, or when the panel or scroll view is
 * unset. Otherwise it enables the arrows according to the panel's clip offset. open and move place
 * the content at a preset offset.
 */
using UnityEngine;

namespace Game27
{
    public class MyBetAreaUnit : MonoBehaviour
    {
        public UIPanel m_Panel;
        public UIScrollView m_ScrollView;

        public UIButton m_btnMoreL;
        public UIButton m_btnMoreR;

        public float[] m_fMove;
        public float m_fLimitWidth = 153;

        // Update is called once per frame
        void Update()
        {
            if (m_Panel == null || m_ScrollView == null)
            {
                Dragging();
                return;
            }
            
            if (m_ScrollView.isDragging == true)
            {
                Dragging();
            }else{
                Stop();
            }
        }

        private void Dragging()
        {
            m_btnMoreL.isEnabled = false;
            m_btnMoreR.isEnabled = false;
        }

        private void Stop()
        {
             // With the default limit of 153, an offset of 160 enables only the left arrow, -160
             // enables only the right arrow, and 0 enables both.
             if (m_Panel.clipOffset.x >= m_fLimitWidth)
            {
                m_btnMoreL.isEnabled = true;
                m_btnMoreR.isEnabled = false;
            }
            else if (m_Panel.clipOffset.x <= -m_fLimitWidth)
            {
                m_btnMoreL.isEnabled = false;
                m_btnMoreR.isEnabled = true;
            }
            else
            {
                m_btnMoreL.isEnabled = true;
                m_btnMoreR.isEnabled = true;
            }
        }

        public void open()
        {
            this.gameObject.SetActive(true);
        }

        public void open(int value)
        {
            if (value < 0)
            {
                open();
                return;
            }
            // value indexes m_fMove, so it must lie within that array's bounds.
            move(m_fMove[value]);
            this.gameObject.SetActive(true);
        }

        public void close()
        {
            this.gameObject.SetActive(false);
        }

        public void move(float value)
        {
            this.gameObject.transform.localPosition = new Vector2(value, this.gameObject.transform.localPosition.y);
            // The panel's clip offset is set to the negated position, so move(100) gives an x of
            // 100 and a clip offset of -100.
            m_Panel.clipOffset = new Vector2(-value, m_Panel.clipOffset.y);
        }


    }
}

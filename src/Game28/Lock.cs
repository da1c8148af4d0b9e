/*
 * Animates a single lock sprite through frames lock1 to lock7. initLock places the child sprite,
 * and start shows it from lock1 and enables the loop. Each tick advances one frame while running,
 * Stop freezes the current frame, and Hide deactivates the sprite.
 */
using UnityEngine;

namespace Game28
{
    public class Lock : MonoBehaviour
    {
        private UISprite dCurrentImage = null;
        int m_iIndex;
        bool m_bAnimateStart;

        public void initLock(float x,float y)
        {
            dCurrentImage = gameObject.GetComponentInChildren<UISprite>();
            dCurrentImage.transform.parent = gameObject.transform;
            dCurrentImage.transform.localScale = new Vector3(1, 1, 1);
            dCurrentImage.transform.localPosition = new Vector3(x, y, 0);
        }
        public void start()
        {
            m_bAnimateStart = true;
            dCurrentImage.gameObject.SetActive(true);
            dCurrentImage.spriteName = "lock1";
        }
        public void Stop()
        {
            m_bAnimateStart = false;
        }
        public void Hide()
        {
            dCurrentImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// The next frame is derived from the last character of the current sprite name, so names
        /// must end in one digit: lock7 gives 8, which wraps to 1.
        /// </summary>
        public void tick()
        {
            if(m_bAnimateStart == true)
            {
                string tempstr = dCurrentImage.spriteName;
                char cIndex = tempstr[tempstr.Length - 1];
                m_iIndex = int.Parse(cIndex.ToString());
                ++m_iIndex;
                if (m_iIndex > 7)
                { 
                    m_iIndex = 1;
                }
                dCurrentImage.spriteName = "lock" + m_iIndex;
            }
        }
    }


}

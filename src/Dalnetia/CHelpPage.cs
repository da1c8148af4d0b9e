/*
 * Toggles a help panel and pages through textures by alpha, keeping exactly one page visible.
 * Awake caches the GameObject and calls reset, which shows page 0 and deactivates the panel. The
 * add and minus handlers wrap around at both ends.
 */
namespace Dalnetia
{
    using UnityEngine;

    public class CHelpPage : MonoBehaviour
    {
        public UITexture[] m_aryTexPage;

        /// <summary>
        /// Cached in Awake before reset runs, so reset can deactivate the panel.
        /// </summary>
        GameObject m_go;

        int m_iPageIndex;

        private void Awake()
        {
            m_go = gameObject;
            reset();
        }

        public void reset()
        {
            // Only the current page is visible, so hiding it and then showing index 0 restores the
            // first page; at least one texture is required.
            if (m_iPageIndex != 0)
            {
                m_aryTexPage[m_iPageIndex].alpha = 0.0f;
                m_iPageIndex = 0;
            }
            m_aryTexPage[m_iPageIndex].alpha = 1.0f;

            if (m_go != null)
            {
                m_go.SetActive(false);
            }
        }

        /// <summary>
        /// ページ開く、閉める
        /// </summary>
        public void onClickSwitchHelp()
        {
            // The page index is untouched, so reopening shows the last page viewed unless reset
            // was called.
            m_go.SetActive(!m_go.activeSelf);
        }

        public void onClickAddPage()
        {
            m_aryTexPage[m_iPageIndex].alpha = 0.0f;

            // Wraps from last to first; with three pages, index 2 becomes 0.
            if (m_iPageIndex >= m_aryTexPage.Length - 1)
            {
                m_iPageIndex = 0;
            }
            else
            {
                m_iPageIndex++;
            }
            m_aryTexPage[m_iPageIndex].alpha = 1.0f;
        }

        public void onClickMinusPage()
        {
            m_aryTexPage[m_iPageIndex].alpha = 0.0f;
            // Wraps from first to last, so index 0 becomes Length − 1.
            if (m_iPageIndex <= 0)
            {
                m_iPageIndex = m_aryTexPage.Length - 1;
            }
            else
            {
                m_iPageIndex--;
            }
            m_aryTexPage[m_iPageIndex].alpha = 1.0f;
        }

        /// <summary>
        /// Unlike reset, this keeps the current page.
        /// </summary>
        public void setClose()
        {
            m_go.SetActive(false);
        }
    }
}

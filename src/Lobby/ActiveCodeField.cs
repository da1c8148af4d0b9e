/*
 * Fills the two code labels, either of which may be unassigned, and hides the old-code label when
 * no old code is given.
 */
namespace Lobby
{
    using UnityEngine;

    // 活動碼頁的一欄: 新的活動碼, 以及換過時的舊活動碼 (沒有舊碼時隱藏)
    public class ActiveCodeField : MonoBehaviour
    {
        public UILabel m_NewCode;
        public UILabel m_OldCode;

        /// <summary>
        /// The one-argument form clears the old code, which hides its label.
        /// </summary>
        public void set(string newCode)
        {
            set(newCode, string.Empty);
        }

        public void set(string newCode, string oldCode)
        {
            if (m_NewCode != null)
            {
                m_NewCode.text = newCode;
            }
            if (m_OldCode != null)
            {
                m_OldCode.text = oldCode;
                NGUITools.SetActive(m_OldCode.gameObject, !string.IsNullOrEmpty(oldCode));
            }
        }
    }
}

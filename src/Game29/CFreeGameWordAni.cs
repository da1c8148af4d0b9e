/*
 * Shows the free-game count through a NumberDisplayer and raises FreeAniFinish when its finish
 * event runs. initFreeGameWordAni must run before SetFreeNum or getTempNum, since it prepares the
 * displayer and sets it to 0.
 */
using UnityEngine;

namespace Game29
{
    public class CFreeGameWordAni : MonoBehaviour
    {
        /// <summary>
        /// Callback run by EventFinish; while it is null, the finish event does nothing.
        /// </summary>
        public Delegate FreeAniFinish;
        public UISprite m_FreetxtNor;
        public UIWidget m_NumWidgetNor;
        public NumberDisplayer m_NumNor;

        public void initFreeGameWordAni()
        {
            m_NumNor.initNumberDisplayer(m_NumWidgetNor.gameObject, "normalBet", string.Empty, 2, 100, 50, 1);
            m_NumNor.SetNumber(0);
        }

        /// <summary>
        /// FreeGame結束動畫
        /// </summary>
        private void EventFinish()
        {
            if (FreeAniFinish != null)
                FreeAniFinish();
        }

        /// <summary>
        /// 設定FreeGame的次數
        /// </summary>
        public void SetFreeNum(int no)
        {
            m_NumNor.SetNumber(no);
        }

        public int getTempNum
        {
            get
            {
                // Returns whatever the displayer currently holds, i.e. the last value passed to
                // SetFreeNum.
                return m_NumNor.getNumber;
            }
        }

        /// <summary>
        /// 設定顯示
        /// </summary>
        /// <param name="b">If set to <c>true</c> b.</param>
        public void _Visible(bool b)
        {
            this.gameObject.SetActive(b);
        }
    /// <summary>
    /// Parameterless callback type, nested in the class and used by FreeAniFinish.
    /// </summary>
    public delegate void Delegate();
}
}

/*
 * Makes each direct child of this object, when clicked, open the target named by that child's
 * name.
 */
using UnityEngine;
using System.Diagnostics;


namespace Lobby
{
    /// <summary>
    /// 开启网页
    /// </summary>
    public class WebSite : MonoBehaviour
    {
        #region Unity function

        // Use this for initialization
        void Start()
        {
            foreach (Transform item in this.transform)
            {
                UIEventListener.Get(item.gameObject).onClick = onClickWeb;
            }

        }

        // Update is called once per frame
        void Update()
        {

        }

        #endregion

        #region self function

        /// <summary>
        /// Tries the child's name through the system shell first, then as an argument to
        /// iexplore.exe. Any exception is swallowed and only leads to the next attempt, and if both
        /// fail a system message box is shown.
        /// </summary>
        private void onClickWeb(GameObject go)
        {
            bool bRet = false;
            try
            {
                Process.Start(go.name);
                bRet = true;
            }
            catch
            {
            }

            if (!bRet)
            {
                try
                {
                    Process.Start("iexplore.exe", go.name);
                    bRet = true;

                }
                catch
                {

                }
            }

            if (!bRet)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(Utility.RentetiaUtility.GetSystemMsg(1046)));
            }


        }

        #endregion
    }
}

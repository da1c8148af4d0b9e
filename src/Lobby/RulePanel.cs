/*
 * Acts as an agreement panel. Start reskins the frame and both buttons with sprites from the
 * shared MessageBoxAtlas. Agreeing hides the panel and hands control to the lobby message flow,
 * and disagreeing quits the application. After agreeing, a player at level zero is shown a system
 * message unless a stored PlayerPrefs value is already positive.
 */
using Communication;
using System.IO.Compression;
using UnityEngine;

namespace Lobby
{
    /// <summary>
    /// LoginPanel 申請同意
    /// </summary>
    public class RulePanel : MonoBehaviour
    {
        /// <summary>
        /// 裡面結構: 背景,標題,OK,Cancel物件
        /// </summary>
        public UISprite frame;

        public GameObject btnOK;

        public GameObject btnCancel;

        void Start()
        {
            // The atlas is read from XMain.instance, so XMain must already exist when this panel
            // starts.
            frame.atlas = XMain.instance.MessageBoxAtlas;
            frame.spriteName = "sys_bg";

            // Each button is restyled only when it has the component, so a missing UISprite or
            // UIButton is skipped rather than throwing.
            UISprite sprite = btnOK.GetComponent<UISprite>();
            if( sprite != null )
            {
                sprite.atlas = XMain.instance.MessageBoxAtlas;
                sprite.spriteName = "btn_blue";
            }
            UIButton button = btnOK.GetComponent<UIButton>();
            if( button != null )
            {
                button.normalSprite = "btn_blue";
                button.hoverSprite  = "btn_blue";
                // Only the pressed state uses a different sprite, so hovering looks the same as
                // the idle state.
                button.pressedSprite = "btn_blue2";
            }

            sprite = btnCancel.GetComponent<UISprite>();
            if( sprite != null )
            {
                sprite.atlas = XMain.instance.MessageBoxAtlas;
                sprite.spriteName = "btn_blue";
            }
            button = btnCancel.GetComponent<UIButton>();
            if( button != null )
            {
                button.normalSprite = "btn_blue";
                button.hoverSprite  = "btn_blue";
                button.pressedSprite = "btn_blue2";
            }
        }

        /// <summary>
        /// Unity 3D 固定調用的 Update
        /// </summary>
        void Update()
        {

        }

        /// <summary>
        /// 同意事項中的同意 Button
        /// </summary>
        public void onClickAgree()
        {
            LORLAVO.LorlavoOutFunction.UIMsgBoxShare();

            // The panel is hidden before OnLobbyLoaded runs, so this panel does not cover anything
            // that call shows.
            this.gameObject.SetActive(false);
            UIMsgBox.OnLobbyLoaded();

            // HasKey is checked first because GetInt gives 0 for a missing key. Either a missing
            // key or a stored value of 0 or less falls through to the else branch.
            if( PlayerPrefs.HasKey(Utility.RentetiaUtility.getRedCodeKey("")) && PlayerPrefs.GetInt(Utility.RentetiaUtility.getRedCodeKey("")) > 0 )
            {
                // 已經有紅包碼
            }
            else
            {
                // These guards keep onClickLastLogoutOK from running while XMain is being torn
                // down or before the lobby's basic info exists.
                if (!XMain.isDestroy && XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
                {
                    onClickLastLogoutOK(null);
                }
            }
            
        }

        public void onClickLastLogoutOK(GameObject go)
        {
            // Only a level of exactly 0 shows the message, and any other level returns with
            // nothing done. The GameObject argument is never read, which is why passing null
            // works.
            if (BasicInfo.Level == 0)
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(21135), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                return;
            }
        }

        void goToSolroTixWeb(GameObject go)
        { 
            Application.OpenURL("market://details?id=solrotix.appb");
        }

        /// <summary>
        /// 同意事項中的不同意 Button
        /// </summary>
        public void onClickDisagree()
        {
            Application.Quit();
        }
    }
}

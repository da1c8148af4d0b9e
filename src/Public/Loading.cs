/*
 * Runs the loading screen: onLoaded shows the panel with the shared loading text, setProgress
 * writes a percentage, and setErrorMessage and Destroy set or clear the message label. Start lays
 * out the full-screen panel and, on auto-login with a language value in the URL, applies that
 * language.
 */
namespace Public
{
    using UnityEngine;

    public class Loading : MonoBehaviour
    {
        public Camera cameraFirst;
        public UILabel content;
        public UILabel lblMsg;
        public GameObject loadingBanner;
        private float minProgress;
        public GameObject panel;
        public GameObject panelFull;
        private static string strLoading = string.Empty;
        public Transform transCircle;
        public Transform transLabel;

        private void onExceptionOccur(GameObject go)
        {
            // Used as the OK handler of the error box, so a failed progress update ends the
            // application.
            Application.Quit();
        }

        public void onLoaded()
        {
            this.panel.SetActive(true);
            this.SetLoading();
        }

        public void Destroy()
        {
            this.panel.SetActive(false);
            if (this.lblMsg != null)
            {
                this.lblMsg.text = string.Empty;
            }
        }

        public void setErrorMessage(string a_strMsg)
        {
            if (this.lblMsg != null)
            {
                this.lblMsg.text = a_strMsg;
            }
        }

        public void setProgress(float a_progress)
        {
            try
            {
                // Zero leaves the text unchanged. Other values are raised to minProgress and shown
                // with the P format, such as 0.5 as "50.00 %" in the invariant culture, but only
                // when languageCode is 0 or less.
                if (a_progress != 0f)
                {
                    if (a_progress < this.minProgress)
                    {
                        a_progress = this.minProgress;
                    }
                    if ((this.content != null) && (Utility.RentetiaUtility.languageCode <= 0))
                    {
                        this.content.text = a_progress.ToString("P");
                    }
                }
            }
            catch
            {
                UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(260), new UIMsgBox.OnClickEvent(this.onExceptionOccur), null, MsgBoxType.MsgBoxType_Ok, 0f);
            }
        }

        public void SetLoading()
        {
            if (this.content != null)
            {
                this.content.text = strLoading;
            }
        }

        private void Start()
        {
            this.cameraFirst.clearFlags = CameraClearFlags.Depth;
            this.panelFull.transform.localPosition = new Vector2(0f, 0f);
            UISprite component = this.panelFull.GetComponent<UISprite>();
            component.width = 0x500;
            component.height = 720;
            GameObject gameObject = this.panelFull.transform.FindChild("BackGround").gameObject;
            gameObject.transform.localPosition = new Vector2(0f, 0f);
            // Nothing in this class re-enables this label; later calls only change its text.
            this.content.enabled = false;
            this.loadingBanner = base.gameObject.transform.Find("LoadingPanel/LoadingBanner").gameObject;
            if (XMain.isAutoLogin && !string.IsNullOrEmpty(Utility.RentetiaUtility.EscapeURLGetString("RentetiaLanguage")))
            {
                string str = Utility.RentetiaUtility.EscapeURLGetString("RentetiaLanguage");
                GameObject obj3 = new GameObject();
                // The language value travels as the name of a new GameObject handed to the
                // selector's click handler.
                obj3.name = str;
                SelectLanguage.instance.OnButtonClickMlg(obj3);
            }
        }
    }
}

/*
 * Signs the player in through SoomlaProfile's Twitter provider, then hands off to the game's own
 * login. Start initializes SoomlaProfile once per process. A click sets a static in-progress flag,
 * disables this panel, clears any old Twitter session, starts a new login and subscribes three
 * result handlers. Each handler does nothing unless the flag is set; otherwise it re-enables the
 * panel, removes the loading screen and clears the flag. A finished login with a live session
 * calls XMain.Login and, on true, records Twitter as the login type; every other outcome re-shows
 * the root login UI.
 */
using UnityEngine;
using Soomla.Profile;
using Soomla;

namespace Login
{
    public class TwitterLoginMgr : MonoBehaviour
    {
        public LoginMainProcess m_Root;

        private TwitterCreateMgr m_TwitterCreateMgr;            //Twitter創角player命名面板

        public GameObject m_TwitterCreatePagePrefab;            //創角player命名面板prefab
        [HideInInspector]
        public bool m_bSendCreateTwitter = false;

        [HideInInspector]
        public bool m_bOpenTwitterCreatePage;							//是否開啟過Twitter創角介面,

        /// <summary>
        /// Static, so SoomlaProfile.Initialize runs at most once per process even when this
        /// component is destroyed and recreated.
        /// </summary>
        static bool bIsTwitterInited = false;
        /// <summary>
        /// Static guard shared by all instances. It is set on click and cleared by whichever result
        /// handler acts, so further clicks are ignored while a login is pending.
        /// </summary>
        static bool bIsTwitterIniting = false;
        UIPanel uiPanel;

        void Start()
        {
            uiPanel = this.GetComponent<UIPanel>();

            Debug.Log("TwitterInit " + bIsTwitterInited + " " + SoomlaProfile.IsLoggedIn(Provider.TWITTER));
            if (bIsTwitterInited == false)
            {
                SoomlaProfile.Initialize();
                bIsTwitterInited = true;
            }

            XMain.bClickLoginMethod = true;
        }

        void OnDestroy()
        {
            m_TwitterCreateMgr = null;
        }

        //一些外部插件需要Unity停止執行，則須回呼OnHide(bool bIsShown)
        void HideUnityWindow(bool bIsShown)
        {
            Debug.Log("HideUnityWindow.bIsShown: " + bIsShown);
        }

        public void closeTwitterCreate(GameObject go)
        {
            if (XMain.instance.login != null)
                XMain.instance.login.InitUI(true);
        }

        //開啟Twitter創角介面
        public void OpenTwitterCreatePage()
        {
            Debug.Log("OpenFBCreatePage ");

            // The page is built at most once per component instance. OnDestroy nulls the
            // reference, so a new instance builds it again.
            if (m_TwitterCreateMgr == null)
            {
                if (XMain.instance.login != null)//目前是登入介面
                    XMain.instance.login.HideAll();

                Debug.Log("Instantiate Prefab ");
                GameObject Obj = Instantiate(m_TwitterCreatePagePrefab) as GameObject;		//創建Twitter創角介面
                Obj.transform.parent = m_Root.transform;
                Obj.transform.localPosition = new Vector3(0, 0, 0);
                Obj.transform.localScale = new Vector3(1, 1, 1);

                m_TwitterCreateMgr = Obj.GetComponent<TwitterCreateMgr>();

                // InitData is called only when the recorded login type is Twitter, which
                // onLoginFinished sets after XMain.Login succeeds.
                if (MainService.loginType == MainService.LoginType.LoginByTwitter)
                {
                    m_TwitterCreateMgr.InitData();
                }

                //將畫面上的文字由文字編號轉為真正的文字
                for (int i = 0; i < m_TwitterCreateMgr.transform.childCount; ++i)
                {
                    Transform tLable = m_TwitterCreateMgr.transform.GetChild(i);
                    // Only direct children named "Title" are retargeted. Deeper descendants and
                    // children without a SystemLabel are skipped.
                    if (!tLable.name.Equals("Title"))
                    {
                        continue;
                    }

                    Public.SystemLabel sllabel = tLable.GetComponent<Public.SystemLabel>();
                    if (sllabel == null)
                    {
                        continue;
                    }
                    sllabel.systemCode = 25998;
                    sllabel.refreshText();
                }

                // Reset here so the flag again reflects whether a create request has been sent
                // from this page.
                m_bSendCreateTwitter = false;
                m_bOpenTwitterCreatePage = true;		//已開啟過Twitter創角介面
            }
        }

        public void OnLoginTwitterBtnClick()
        {
            Debug.Log("OnLoginTwitterBtnClick");
            // A second click while a login is pending returns here, before the panel is touched.
            if (bIsTwitterIniting)
                return;
            bIsTwitterIniting = true;
            // The panel stays disabled until one of the three result handlers re-enables it.
            if (uiPanel != null)
                uiPanel.enabled = false;

            doLogin();

        }

        void doLogin()
        {
            Debug.Log("doLogin " + bIsTwitterIniting + " " + m_bSendCreateTwitter);
            XMain.instance.ShowLoading(true, 120, true);

            // Logging out first means Login always starts a fresh Twitter session rather than
            // reusing an old one.
            if (SoomlaProfile.IsLoggedIn(Provider.TWITTER))
                SoomlaProfile.Logout(Provider.TWITTER);

            SoomlaProfile.Login(Provider.TWITTER, string.Empty, null);

            // Handlers are attached with += on every call. The in-progress flag check at the top
            // of each handler stops a repeated call from acting once the flag is cleared.
            ProfileEvents.OnLoginFinished += onLoginFinished;
            ProfileEvents.OnLoginFailed += onLoginFailed;
            ProfileEvents.OnLoginCancelled += onLoginCancelled;

            if (m_Root != null)
                m_Root.HideAll();
        }

        private void onLoginCancelled(Provider etype, bool autologin, string message)
        {
            // Unlike the other two handlers, this one tests the flag before logging.
            if (bIsTwitterIniting == false)
                return;
            Debug.Log("onLoginCancelled " + bIsTwitterIniting + " " + m_bSendCreateTwitter);

            if (uiPanel != null)
                uiPanel.enabled = true;
            XMain.instance.DestroyLoading();
            if (m_Root != null)
            {
                m_Root.InitUI(false);
            }

            bIsTwitterIniting = false;
        }
        private void onLoginFailed(Provider etype, string message, bool autologin, string usrpayload)
        {
            Debug.Log("onLoginFailed " + bIsTwitterIniting + " " + m_bSendCreateTwitter);
            if (bIsTwitterIniting == false)
                return;
            if (uiPanel != null)
                uiPanel.enabled = true;
            XMain.instance.DestroyLoading();
            if (m_Root != null)
            {
                m_Root.InitUI(false);
            }
            bIsTwitterIniting = false;
        }

        private void onLoginFinished(UserProfile userProfileJson, bool autoLogin, string payload)
        {
            Debug.Log("onLoginFinished " + bIsTwitterIniting + " " + m_bSendCreateTwitter);
            if (bIsTwitterIniting == false)
                return;
            if (uiPanel != null)
                uiPanel.enabled = true;
            XMain.instance.DestroyLoading();

            // The flag is cleared before the game login is attempted, so another click is accepted
            // even if XMain.Login fails.
            bIsTwitterIniting = false;

            // The game login is tried only if Twitter reports a live session. If it is not live,
            // or XMain.Login returns false, control falls through to re-show the login UI.
            if (SoomlaProfile.IsLoggedIn(Provider.TWITTER))
            {
                if (XMain.instance.Login(string.Empty, string.Empty, string.Empty))
                {
                    MainService.loginType = MainService.LoginType.LoginByTwitter;
                    m_bSendCreateTwitter = true;
                    return;
                }
            }

            if (m_Root != null)
            {
                m_Root.InitUI(false);
            }
        }
    }
}

/*
 * Starts FB SDK login from a button and opens the account-creation pages. A click disables the
 * panel and, after a 0.2 second delay, either initializes the SDK (flagged in static fields) and
 * logs in from its callback, or logs in directly if already initialized. LoginResult re-enables
 * the panel. When the SDK and XMain.Login both succeed, it sets the login type to FB and raises
 * m_bSendCreateFB; otherwise it restores the root UI. OpenFBCreatePage and OpenMoloCreatePage each
 * keep at most one page instance, placed under m_Root.
 */
using System;
using UnityEngine;
using Public;
using Utility;


namespace Login
{
	public class FBLoginMgr : MonoBehaviour
    {
        public LoginMainProcess m_Root;

        FBCreateMgr m_FBCreateMgr;
        public GameObject m_FBCreatePagePrefab;

        FBCreateMgr m_MoloCreateMgr;
        public GameObject m_MoloCreatePagePrefab;

        // Use this for initialization
        void Start()
        {
            // Cached for OnLoginFBBtnClick and LoginResult, which disable and re-enable it. It
            // stays null if the object has no UIPanel, and both methods check for that.
            uiPanel = GetComponent<UIPanel>();
            XMain.bClickLoginMethod = true;
        }

        void OnDestroy()
        {
            m_FBCreateMgr = null;
        }

		private void InitComplete()
	    {
			bIsFBInited = true;
			bIsFBIniting = false;

	        // Any existing session is logged out before doLogin requests a new login.
	        if (FB.IsLoggedIn)
	            FB.Logout();

	        doLogin();
			if ( FB.IsInitialized )
				FB.ActivateApp();
	    }
    
	    /// <summary>
	    /// Passed to FB.Init as its visibility callback and takes no action.
	    /// </summary>
	    private void HideUnityWindow(bool bIsShown)
	    {
	    }


        /// <summary>
        /// Raised by LoginResult after a successful login, and lowered when a create page opens.
        /// </summary>
        [HideInInspector]
        public bool m_bSendCreateFB = false;
        /// <summary>
        /// Raised when a create page opens. The cancel handler of FBCreateMgr lowers it.
        /// </summary>
        [HideInInspector]
        public bool m_bOpenFBCreatePage = false;

        public void closeFBCreate()
        {
            if (m_FBCreateMgr != null)
            {
                Destroy(m_FBCreateMgr.gameObject);
            }
            if (m_MoloCreateMgr != null)
            {
                Destroy(m_MoloCreateMgr.gameObject);
            }
        }

        public void OpenFBCreatePage()
        {
            // Only one FB page exists at a time: while the previous instance is alive, the call
            // does nothing.
            if (m_FBCreateMgr == null)
            {
                if (XMain.instance.login != null)
                {
                    XMain.instance.login.HideAll();
                }

                GameObject obj = Instantiate(m_FBCreatePagePrefab) as GameObject;
                // Setting parent keeps the world transform, so local position and scale are reset
                // to put the page at the root's origin at unit scale.
                obj.transform.parent = m_Root.transform;
                obj.transform.localPosition = new Vector3(0f, 0f, 0f);
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                m_FBCreateMgr = obj.GetComponent<FBCreateMgr>();
                m_FBCreateMgr.gameObject.SetActive(true);

                // Only FB and Twitter logins have an account name and picture to load.
                if (MainService.loginType == MainService.LoginType.LoginByFB
                    || MainService.loginType == MainService.LoginType.LoginByTwitter)
                {
                    m_FBCreateMgr.InitData();
                }

                // Only direct children are searched, and a Title child without a SystemLabel is
                // skipped.
                for ( int i =0; i< m_FBCreateMgr.transform.childCount; i++ )
                {
                    Transform tranform = m_FBCreateMgr.transform.GetChild(i);
                    if ( tranform.name.Equals("Title") )
                    {
                        SystemLabel systemLabel = tranform.GetComponent<SystemLabel>();
                        if (systemLabel == null)
                            continue;

                        systemLabel.systemCode = 25998;
                        systemLabel.refreshText();
                    }
                }

				m_bSendCreateFB = false;
                m_bOpenFBCreatePage = true;
            }
        }

        public void OpenMoloCreatePage()
        {
            if (m_MoloCreateMgr == null)
            {
                if (XMain.instance.login != null)
                {
                    XMain.instance.login.HideAll();
                }

                GameObject obj = Instantiate(m_MoloCreatePagePrefab) as GameObject;
                obj.transform.parent = m_Root.transform;
                obj.transform.localPosition = new Vector3(0f, 0f, 0f);
                obj.transform.localScale = new Vector3(1f, 1f, 1f);
                m_MoloCreateMgr = obj.GetComponent<FBCreateMgr>();
                m_MoloCreateMgr.gameObject.SetActive(true);

                for (int i = 0; i < m_MoloCreateMgr.transform.childCount; i++)
                {
                    Transform tranform = m_MoloCreateMgr.transform.GetChild(i);
                    if (tranform.name.Equals("Title"))
                    {
                        SystemLabel systemLabel = tranform.GetComponent<SystemLabel>();
                        if (systemLabel == null)
                            continue;

                        systemLabel.systemCode = 25998;
                        systemLabel.refreshText();
                    }
                }

                m_bSendCreateFB = false;
                m_bOpenFBCreatePage = true;
            }
        }

		private UIPanel uiPanel;
		public void OnLoginFBBtnClick()
		{
			// Clicks made while the SDK is initializing are ignored.
			if (bIsFBIniting)
             {
                return;
	         }
             if (uiPanel!=null)
             {
                 uiPanel.enabled = false;
             }
            // Cancelling any pending call first means several clicks within 0.2 seconds lead to a
            // single login attempt.
            CancelInvoke("doOnLoginFBBtnClick");
            Invoke("doOnLoginFBBtnClick",0.2f);
		}  
		
        /// <summary>
        /// Static, so the initialization state is shared by every instance and outlives this
        /// object.
        /// </summary>
        static bool bIsFBIniting = false;
		private void doOnLoginFBBtnClick()
        {
			if ( !bIsFBInited ) 
	        {
				bIsFBIniting = true;
		    	FB.Init(InitComplete, HideUnityWindow, null);
	        } 
	        else
	        {
	            doLogin();
	        }
        }

        static bool bIsFBInited = false;

	    private void doLogin()
        {
            XMain.instance.ShowLoading(true, 120, true);

            if (Utility.RentetiaUtility.languageCode <= 4 )
            {
			 FB.Login("public_profile,email,user_friends", LoginResult);
            }
            else
            {
                FB.Login("public_profile,email,user_friends", LoginResult);
            }
            if (m_Root != null)
            {
                m_Root.HideAll();
            }
        }

	    private void LoginResult(FBResult Response)
		{
            if (uiPanel != null)
            {
                uiPanel.enabled = true;
            }

			XMain.instance.DestroyLoading();

            // && short-circuits, so XMain.Login runs only when the SDK reports no error and a
            // logged-in session.
            if (string.IsNullOrEmpty(Response.Error) 
                && FB.IsLoggedIn
                && XMain.instance.Login(string.Empty, string.Empty, string.Empty))
            {
                MainService.loginType = MainService.LoginType.LoginByFB;
                m_bSendCreateFB = true;
            }
            else if (m_Root != null)
            {
                m_Root.InitUI(false);
            }
	    }
    }
}

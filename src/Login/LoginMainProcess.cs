/*
 * Runs the login scene. It lays out and localizes the login buttons once at startup, resets the
 * shared login state in XMain and MainService, and sends each login choice (MoLo app, MoLo code,
 * account and password, guest, instant play, Game Center, new mobile number) either to
 * XMain.instance.Login or to a helper component. Start must run MLGAdd before InitUI, because
 * InitUI uses btnNewMobileLogin and MLGAdd is where it gets looked up. The MoLo code flow runs
 * across two coroutines that fill moloCode and moloLoginCode, and GraphicUpdate polls for that
 * result. Most screen changes call HideAll first and then turn on a single panel.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Public;
using Utility;
using Login;
using Dialog;
using Beltarel.MoLoApi;
namespace Login
{
	/// <summary>
	/// Attached to the login scene root, and Start registers it as XMain.instance.login. Many child
	/// lookups use transform paths relative to this object, so the child names used here must match
	/// the scene hierarchy.
	/// </summary>
	public class LoginMainProcess:MonoBehaviour
	{
        public moLoSelectChar selectCharPanel;
        public moLoCreateChar createCharPanel;
        public moLoChoseCreateType choseCreateTypePanel;
        public moLoCreateCharRed createCharRedPanel;
        public moLoID moloIDPanel;
        public instantPlaySelect iSelectPanel;
        public instantPlayCreate iCreatePanel;
        /// <summary>
        /// Its m_bSendCreateFB and m_bOpenFBCreatePage flags decide whether CreateFBAccountFailed
        /// and onClickQuit do anything.
        /// </summary>
        public FBLoginMgr m_FBLoginMgr = null;
        [HideInInspector]
        public TwitterLoginMgr m_TwitterLoginMgr = null;
        /// <summary>
        /// Holds the stored login method as read once in Start. Update replays it, and
        /// XMain.bClickLoginMethod and XMain.bLoginFinish keep that replay from happening a second
        /// time.
        /// </summary>
        private string sReadLoginMethod = string.Empty;     
		public GameObject loginPanel;
		public GameObject normalLoginPanel;
		public GameObject selectLoginPanel;
		public GameObject notificationPanel;
		public GameObject passwordPanel;
        public GameObject problemReturnsPanel; 		
		public GameObject btnMoLoLogin;
		public GameObject btnPhoneLogin;
		public GameObject btnNormalLogin;
		public GameObject btnFBLogin;
        public GameObject btnGuestLogin;
        public GameObject btnInstantLogin;
        public GameObject btnProblemReturns; 
        public GameObject btnGuest;
        public GameObject btnMoloFb;
        public GameObject btnGameCenterLogin;
	    [HideInInspector]
		public GameObject Login02;       //控制點擊新門號流程用的
        /// <summary>
        /// Looked up by path in MLGAdd rather than assigned in the Inspector, so it stays null
        /// until MLGAdd has run.
        /// </summary>
        private GameObject btnNewMobileLogin;
		[HideInInspector]
		public UIButton butGetCodeB;
	    [HideInInspector]
        public UILabel butGetCodeLabel;
		[HideInInspector]
		public int roleCount=0;         //如果角色數>=2會進入2人角色的場景。要是有2人角色的話，點擊2人角色會跳出預設創1P的語系。
		/// <summary>
		/// Base address for the MoLo requests. runMoloCode replaces it before every code request
		/// with host number 1 or 2, and run reuses whichever host was picked.
		/// </summary>
		string moloUrl = "https://m1.molo.gs/";
		/// <summary>
		/// Rebuilt by runMoloCode on each attempt, using the host that attempt picked.
		/// </summary>
		string moloCodeUrl = string.Empty;
		public GameObject loginTitle;
        public GameObject serverPopList;
        public GameObject objBackground;
        public GameObject btnWebClose;
        public GameObject bg12;
        public UISprite btnQuestion;
        [HideInInspector]
        public bool createFirstRole = false;

		/// <summary>
		/// Created lazily. Reach it through the moLoApiBehavior property so it exists before use.
		/// </summary>
		MoLoApiBehavior _moLoApiBehavior;
		/// <summary>
		/// Created together with the behaviour. onClickMoloLogin resets its retryTimes only when it
		/// already exists.
		/// </summary>
		moLoCallback _moLoCallback;
		/// <summary>
		/// Every read calls createMoLoApiBehavior, so the first read adds the component and later
		/// reads return the same instance.
		/// </summary>
		MoLoApiBehavior moLoApiBehavior 
		{
			get 
			{
				createMoLoApiBehavior();
				return _moLoApiBehavior;
			}
		}
        public GameObject forgetPwd;
        public UILabel googleLoginBtn;
        public UIInput inputAccount;
        public UIInput inputPassword;
        /// <summary>
        /// hasPassword chooses which container the notification panel shows. timePassword is a
        /// number of seconds that ShowMoloNotificationPanel splits into days, hours, minutes and
        /// seconds.
        /// </summary>
        public bool hasPassword;
        public long timePassword;

        /// <summary>
        /// Static, so it is shared across instances. A Game Center login that succeeds sets it, and
        /// InitUI clears it.
        /// </summary>
        public static bool isloginGameCenter = false;

        /// <summary>
        /// Tears down the game network each time this object is enabled. On the first enable this
        /// runs before Start.
        /// </summary>
        void OnEnable()
        {
            GameNetworkMgr.Destroy();
        }

		/// <summary>
		/// Deactivates every login panel. Most screen changes call this first and then activate one
		/// panel. Each field is null-checked because not every panel has to be assigned.
		/// </summary>
		public void HideAll()
		{
			if (loginPanel != null) {
				loginPanel.SetActive(false);                
			}
            
			if (normalLoginPanel != null) {
				normalLoginPanel.SetActive(false);                
			}
            
			if (selectLoginPanel != null) {
				selectLoginPanel.SetActive(false);                
			}
            
			if (selectCharPanel != null && selectCharPanel.gameObject != null) {
				selectCharPanel.gameObject.SetActive(false);                
			}
            
			if (createCharPanel != null && createCharPanel.gameObject != null) {
				createCharPanel.gameObject.SetActive(false);                
			}
            
			if (createCharRedPanel != null && createCharRedPanel.gameObject != null)
			{
				createCharRedPanel.gameObject.SetActive(false);                
			}
            
			if (choseCreateTypePanel != null && choseCreateTypePanel.gameObject != null)
			{
				choseCreateTypePanel.gameObject.SetActive(false);                
			}
            
			if (moloIDPanel != null && moloIDPanel.gameObject != null)
			{
				moloIDPanel.gameObject.SetActive(false);                
			}
            
			if (notificationPanel != null) {
				notificationPanel.SetActive(false);                
			}
            
			if (passwordPanel != null) {
				passwordPanel.SetActive(false);                
			}

            if (iSelectPanel != null && iSelectPanel.gameObject != null)
            {
                iSelectPanel.gameObject.SetActive(false);
            }

            if (iCreatePanel != null && iCreatePanel.gameObject != null)
            {
                iCreatePanel.gameObject.SetActive(false);
            }
			
			// The new-mobile board belongs to XMain.instance.theNewMobile, which MLGAdd
			// initialises, so it is hidden through that object.
			XMain.instance.theNewMobile.NewMobileLogin12.SetActive(false);
		}

		/// <summary>
		/// Safe to call repeatedly because it returns early once the behaviour exists. The callback
		/// and the product number are set before Init runs. If the system message does not parse as
		/// an integer, m_iProductSN keeps its default.
		/// </summary>
		void createMoLoApiBehavior()
		{
			if(_moLoApiBehavior != null)
				return;
			_moLoApiBehavior = gameObject.AddComponent<MoLoApiBehavior>();
			_moLoCallback = new moLoCallback();
			_moLoApiBehavior.setCallback(_moLoCallback);
			string productSnString = RentetiaUtility.GetSystemMsg(25977);
			int productSn = 0;
			if( int.TryParse(productSnString,out productSn))
				_moLoApiBehavior.m_iProductSN = productSn;
			_moLoApiBehavior.Init();
		}
		
		/// <summary>
		/// One-time layout and wiring for the login scene. It sizes the logo, places the login
		/// buttons in a row, connects the new-mobile panel's buttons to theNewMobile's handlers,
		/// fills in localized labels and the country list, and swaps two text labels for sprites.
		/// </summary>
		void MLGAdd()
		{
			XMain.instance.theNewMobile.init(transform.FindChild("12NewMobileLogin").gameObject);
            m_TwitterLoginMgr = gameObject.GetComponent<TwitterLoginMgr>();


            // A 1280x720 sprite centred at (640, -360) covers the area from the origin to (1280,
            // -720). The button x positions below are measured in that space.
            GameObject goTitleLogo = loginPanel.transform.FindChild("00Logo").gameObject;
            goTitleLogo.transform.localPosition = new Vector3(640f, -360f, 0f);

            UISprite uiLogo = goTitleLogo.GetComponent<UISprite>();
            uiLogo.width = 1280;
            uiLogo.height = 720;

            
            // Default row at y -359: FB at 350, then the phone, new-mobile and MoLo buttons all
            // sharing 660, then instant play at 970, which gives 310 units between slots. InitUI
            // keeps btnMoLoLogin and btnPhoneLogin inactive.
            btnFBLogin.transform.localPosition = new Vector3(350f, -359f);
            btnPhoneLogin.transform.localPosition = new Vector3(660f, -359f);
            btnNewMobileLogin = gameObject.transform.Find("02Login/SelectLogin/NewMobileLogin").gameObject;	
			btnNewMobileLogin.transform.localPosition = new Vector3(660f, -359f);
			btnInstantLogin.transform.localPosition = new Vector3(970f, -359f);

            // When theNewMobile's 立即綁新門號成功名稱 string is non-empty, the row switches to Twitter
            // 117.5, FB 505 and new mobile 892.5, which are 387.5 apart. Instant play moves to x
            // 1970, past the 1280-wide area.
            if (string.IsNullOrEmpty(RentetiaUtility.EscapeURLGetString(XMain.instance.theNewMobile.立即綁新門號成功名稱)) == false)
            {
                GameObject goTwiiter = selectLoginPanel.transform.FindChild("TwitterLoginBtn").gameObject;
                goTwiiter.transform.localPosition = new Vector3(117.5f, -359f);
                btnFBLogin.transform.localPosition = new Vector3(505f, -359f);
                btnNewMobileLogin.transform.localPosition = new Vector3(892.5f, -359f);
                btnInstantLogin.transform.localPosition = new Vector3(1970f, -359f);
            }

            btnMoLoLogin.transform.localPosition = new Vector3(660f, -359f);

            // x 1445 lies to the right of the 1280-wide area, and bg12 and btnProblemReturns are
            // placed there as well.
            btnNormalLogin.transform.localPosition = new Vector3(1445f, -31f);

            GameObject goInstant = btnInstantLogin.transform.Find("Texture").gameObject;
            UISprite uiRefine = goInstant.GetComponent<UISprite>();
            uiRefine.MakePixelPerfect();

            btnQuestion.transform.localPosition = new Vector3(1083f, -642f);
            bg12.transform.localPosition = new Vector3(1445f, -31f);
            btnProblemReturns.transform.localPosition = new Vector3(1445f, -31f);

            GameObject goSelectCharNote = selectCharPanel.transform.Find("01Title/Label").gameObject;
            goSelectCharNote.transform.localPosition = new Vector3(179f, -49f);

            // This class only wires up the new-mobile flow. The click handlers themselves live on
            // XMain.instance.theNewMobile.
            UIEventListener.Get(btnNewMobileLogin.gameObject).onClick = XMain.instance.theNewMobile.onClickNewMobileLogin; //點擊新門號按鈕        
			
			Login02 = transform.FindChild("02Login").gameObject;  //控制點擊新門號流程用的
			
			UILabel labelCF = transform.Find("12NewMobileLogin/InputBox_Phone/Label").gameObject.GetComponent<UILabel>();
			labelCF.text = RentetiaUtility.GetSystemMsg(25176);
			
			GameObject butGetCode = transform.Find("12NewMobileLogin/butGetCode").gameObject;
			
			UIEventListener.Get(butGetCode).onClick = XMain.instance.theNewMobile.onClickNewMobileGetCode;  //點擊取得驗證碼按鈕
			
			butGetCodeB = butGetCode.GetComponent<UIButton>();
			
			GameObject labelw = butGetCode.transform.FindChild("Label").gameObject;
			
			
			butGetCodeLabel  = labelw.GetComponent<UILabel>();
			butGetCodeLabel.text = RentetiaUtility.GetSystemMsg(25177);
			
			UILabel labelbtnGetCode = transform.Find("12NewMobileLogin/butGetCode/Label").gameObject.GetComponent<UILabel>();
			labelbtnGetCode.text = RentetiaUtility.GetSystemMsg(25177);
			
			GameObject NewMobileIV = transform.Find("12NewMobileLogin/butLogin").gameObject;
			UIEventListener.Get(NewMobileIV).onClick = XMain.instance.theNewMobile.onClickNewMobileLoginBoard;  // 點擊 確認鍵，取得作號碼
			// theNewMobile keeps a reference to the confirm button.
			XMain.instance.theNewMobile.butLogin=NewMobileIV.GetComponent<UIButton>();
			
			GameObject NewMobileLD = transform.Find("12NewMobileLogin/butCanel").gameObject;
			UIEventListener.Get(NewMobileLD).onClick = XMain.instance.theNewMobile.onClickNewMobileClose;
			
			UILabel labelbtnNewMobileIV = transform.Find("12NewMobileLogin/butLogin/Label").gameObject.GetComponent<UILabel>();
			labelbtnNewMobileIV.text = RentetiaUtility.GetSystemMsg(58);
			
			UILabel labelbtnNewMobileLD = transform.Find("12NewMobileLogin/butCanel/Label").gameObject.GetComponent<UILabel>();
			labelbtnNewMobileLD.text = RentetiaUtility.GetSystemMsg(168);
			
			GameObject lblContent = transform.Find("12NewMobileLogin/Content").gameObject;  
			UILabel labelContent = lblContent.GetComponent<UILabel>();
			labelContent.text = RentetiaUtility.GetSystemMsg(25179);
			
			// Ten system-message IDs, 25314 to 25323 inclusive, each looked up as the text of one
			// list entry.
			List<int> countryCode = new List<int>();
            for (int i = 25314; i <= 25323; i++)  // 語言
            {
                countryCode.Add(i);
            }

			UIPopupList listNormalLogin = transform.Find("12NewMobileLogin/InputBox_CountryNode/InputBox_Country").GetComponent<UIPopupList>();
			// For languageCode 1 or 4, the text of 25315 is added first and selected. Otherwise
			// the text of 25314 becomes the value. The chosen ID is removed from countryCode so
			// the loop does not add it again, and 25313 always goes last. For example,
			// languageCode 4 gives 25315, 25314, 25316 through 25323, then 25313.
			if (RentetiaUtility.languageCode == 1 || RentetiaUtility.languageCode == 4) {
				listNormalLogin.items.Add( RentetiaUtility.GetSystemMsg(25315) );
				listNormalLogin.value = RentetiaUtility.GetSystemMsg(25315);
				countryCode.Remove(25315);
			} else {
				listNormalLogin.value = RentetiaUtility.GetSystemMsg(25314);
				countryCode.Remove(25314);
			}

			for( int i = 0;i < countryCode.Count; i++ ){
				listNormalLogin.items.Add( RentetiaUtility.GetSystemMsg(countryCode[i]) );
            }
			listNormalLogin.items.Add( RentetiaUtility.GetSystemMsg(25313) );

            // The select-character title label and the create-button label are turned off and
            // replaced by the sprites Login_mobileSelect and Login_mobileCharacter. The new
            // sprites reuse the atlas and depth of the title's line sprite.
            GameObject t_moLoSelectChar = transform.Find("03moLoSelectChar/01Title").gameObject;
            GameObject t_moLoSelectChar_line = transform.Find("03moLoSelectChar/01Title/line").gameObject;
            GameObject t_moLoSelectChar_label = transform.Find("03moLoSelectChar/01Title/Label").gameObject;
            UISprite us_01 = t_moLoSelectChar_line.GetComponent<UISprite>();
            UILabel l_sel_char = t_moLoSelectChar_label.GetComponent<UILabel>();
            l_sel_char.enabled = false;
            AddUISprite(t_moLoSelectChar, us_01.atlas, us_01.depth, "Login_mobileSelect", new Vector3(370f, -43f, 0f));

            GameObject t_moLoSelectChar_newCharBtn = transform.Find("03moLoSelectChar/03btnCreateChar").gameObject;
            GameObject t_moLoSelectChar_newCharBtn_label = transform.Find("03moLoSelectChar/03btnCreateChar/Label").gameObject;
            UILabel l_newCharBtn = t_moLoSelectChar_newCharBtn_label.GetComponent<UILabel>();
            l_newCharBtn.enabled = false;
            AddUISprite(t_moLoSelectChar_newCharBtn, us_01.atlas, us_01.depth, "Login_mobileCharacter", new Vector3(101f, -31f, 0f));	
		}

        /// <summary>
        /// Adds a child sprite under root at pos. localPosition and localScale are set after
        /// parenting because assigning transform.parent keeps the world transform, which would
        /// otherwise leave an arbitrary local scale. MakePixelPerfect then sizes the sprite to the
        /// pixel size of spName.
        /// </summary>
        void AddUISprite(GameObject root, UIAtlas atlas, int depth, string spName, Vector3 pos)
        {
            GameObject t_SpriteObj = new GameObject();
            t_SpriteObj.transform.parent = root.transform;
            t_SpriteObj.transform.localPosition = pos;
            t_SpriteObj.transform.localScale = Vector3.one;
            UISprite us_Child = t_SpriteObj.AddComponent<UISprite>();
            us_Child.atlas = atlas;
            us_Child.spriteName = spName;
            us_Child.depth = depth;
            us_Child.MakePixelPerfect();
        }

        /// <summary>
        /// Startup order: reset the XMain globals, run MLGAdd (InitUI depends on
        /// btnNewMobileLogin), register this object as XMain.instance.login, reset the UI, consume
        /// any pending one-shot MoLo requests, and arm the auto-login replay flags that Update
        /// reads.
        /// </summary>
        void Start()
        {
            XMain.gameServiceCode = 0;
            MLGAdd();
            XMain.NoviceTeaching = -1;
            XMain.sEstablishNickname = string.Empty;
            RentetiaUtility.EscapeURLSetString("10ReferralsShareCode", null);    //清掉分享連結
            RentetiaUtility.EscapeURLSetString("10ReferralsShareactivityCode", null);
            RentetiaUtility.EscapeURLSetString("10Leaderboard", null);   //清掉排行榜連結
            XMain.instance.stage = XMain.MainStage.StageLogin;
            XMain.instance.login = this;
            XMain.instance.isMale = true;

            // LoginTypeCount marks the state where no login method is chosen. onClickGameCenter
            // proceeds only while this value holds.
            MainService.loginType = MainService.LoginType.LoginTypeCount;
            RentetiaUtility.EscapeURLSetString("10ActivityCode", null); //清掉推廣連結
            UIEventListener.Get(forgetPwd).onClick = onClickForgetPwd;  //點擊忘記密碼

            // Passing true also resets loginType and calls XMain.instance.BackToLogin.
            InitUI(true);

            // A one-shot request: the flag is cleared after the MoLo login starts, so it fires
            // once.
            if (XMain.instance.moLoLoginAuto == true)
            {
                onClickMoloLogin();
                XMain.instance.moLoLoginAuto = false;
            }

            // A pending MoLo guid goes to the MoLo behaviour's _text; reading the property creates
            // the behaviour if needed. The guid is then cleared so it is used only once, and the
            // UI stays hidden behind a 30-second loading screen.
            if (!string.IsNullOrEmpty(XMain.instance.moLoGuid))
            {
                HideAll();
                XMain.instance.ShowLoading(true, 30, true);
                moLoApiBehavior._text = XMain.instance.moLoGuid;
                XMain.instance.moLoGuid = null;
            }

            // Recorded only once, because this code never removes the key. For example, "1_ab_cd"
            // splits into three parts and "cd" is stored. A string that does not start with "1_",
            // or has fewer than three parts, stores nothing and is read again on the next start.
            if (!PlayerPrefs.HasKey("FirstInstallSourceRedCode"))
            {
                string t_CmStr = Public.ImagePicker.getInstallSourceString();
                if (!string.IsNullOrEmpty(t_CmStr) && (t_CmStr.StartsWith("1_") == true))
                {
                    string[] t_CmTmp = t_CmStr.Split('_');
                    if (t_CmTmp.Length >= 3)
                    {
                        PlayerPrefs.SetString("FirstInstallSourceRedCode", t_CmTmp[2]);
                        PlayerPrefs.Save();
                    }
                }
            }

            // Keeps exactly one repeating GraphicUpdate poll running, every 0.1 s. That poll picks
            // up the result of the MoLo code request.
            CancelInvoke("GraphicUpdate");
            InvokeRepeating("GraphicUpdate", 0.1f, 0.1f);

            MissionAchieveNetwork.m_AllMission.Clear(); 

            // Only these four stored methods arm bClickLoginMethod here, while bLoginFinish is set
            // regardless. Update needs both flags, XMain.isAutoLogin, a non-empty sReadLoginMethod
            // and XMain.isLogout false before it replays anything.
            sReadLoginMethod = GetLoginMethod();
            if (GetLoginMethod() == "loginByDeviceID" || GetLoginMethod() == "loginByMolo"
                || GetLoginMethod() == "loginByKey" || GetLoginMethod() == "LoginNewMobile")
            {
                XMain.bClickLoginMethod = true;
            }
            XMain.bLoginFinish = true;
        }

        //判斷登入方法
        void Update()
        {
            // A one-shot flag set on theNewMobile. It is cleared before the new-mobile panel
            // opens, so the panel opens only once.
            if (XMain.instance.theNewMobile.立即玩綁門號自動進入新門號畫面)
            {
                XMain.instance.theNewMobile.立即玩綁門號自動進入新門號畫面 = false;
                XMain.instance.theNewMobile.onClickNewMobileLogin(null); //點擊新門號按鈕         
            }
            // Replays the stored login method once. The stored value is cleared and both XMain
            // flags are set to false after the switch, so an unknown method name matches no case
            // but still disarms the replay.
            if (XMain.isAutoLogin && !string.IsNullOrEmpty(sReadLoginMethod) && XMain.bClickLoginMethod && XMain.bLoginFinish && !XMain.isLogout)
            {
                XMain.isFirstLoading = false;
                RentetiaUtility.EscapeURLSetString("RentetiaLoginMethod", string.Empty);
                switch (sReadLoginMethod)
                {
                    case "loginByMolo":
                        //MoLo登入
                        onClickMoloLogin();
                        break;
                    case "loginByFacebook":
                        //FB登入
                        FBLoginMgr tFB = gameObject.GetComponent<FBLoginMgr>();
                        tFB.OnLoginFBBtnClick();
                        break;
                    case "loginByTwitter":
                        //Twitter登入
                        TwitterLoginMgr tTwitter = gameObject.GetComponent<TwitterLoginMgr>();
                        tTwitter.OnLoginTwitterBtnClick();
                        break;
                    case "loginByDeviceID":
                        //Instant Play
                        onClickInstantPlay();
                        break;
                    case "loginByKey":
                        //代碼登入
                        onClickMobileLogin();
                        break;
                    case "LoginNewMobile":
                        //新門號登入
                        XMain.instance.theNewMobile.onClickNewMobileLogin(null);
                        break;
                }
                XMain.bClickLoginMethod = false;
                XMain.bLoginFinish = false;
            }
        }

        /// <summary>
        /// Reads the stored method through RentetiaUtility.EscapeURLGetString, so each call returns
        /// the current stored value.
        /// </summary>
        string GetLoginMethod()
        {
            return RentetiaUtility.EscapeURLGetString("RentetiaLoginMethod");
        }
        /// <summary>
        /// Takes no parameters so Invoke can call it by name after a delay. It forwards to
        /// InitUI(true).
        /// </summary>
        void doInitUI()
        {
            InitUI(true);
        }
		
        /// <summary>
        /// Returns the screen to login-method selection. It clears per-login caches, and when
        /// doLogout is true it also resets loginType and calls BackToLogin. HideNormalLoginPanel
        /// leaves only loginPanel and selectLoginPanel active, and the lines after it decide which
        /// buttons inside are shown.
        /// </summary>
        public void InitUI(bool doLogout = false)
        {
            //是否為登入GameCenter
            isloginGameCenter = false;
            //清除登入時從Server取得的Moloname
            moLoSelectChar.moLoName = string.Empty;
            Lobby.PanelCustomerService.Clear();
            UITextureWithUserPhoto.Clear();
            if (doLogout == true)
            {
                MainService.loginType = MainService.LoginType.LoginTypeCount;
                XMain.instance.BackToLogin("InitUI");
            }

            HideNormalLoginPanel();
            if (createCharRedPanel != null && createCharRedPanel.gameObject != null)
            {
                createCharRedPanel.gameObject.SetActive(false);
            }
            if (choseCreateTypePanel != null && choseCreateTypePanel.gameObject != null)
            {
                choseCreateTypePanel.gameObject.SetActive(false);
            }
            btnMoLoLogin.SetActive(false);
            btnPhoneLogin.SetActive(false);
            btnNormalLogin.SetActive(false);
            forgetPwd.SetActive(false);//忘記密碼按鈕
            serverPopList.SetActive(false);

            btnGuestLogin.SetActive(false);
	        btnInstantLogin.SetActive(true);
            btnGameCenterLogin.SetActive(false);

            // For languageCode 18, a guest button replaces instant play, and Twitter, new mobile
            // and the question button are hidden. FB sits at (500, -320) with guest 130 units
            // below it. The guest button loses its atlas, pattern and light and becomes a 200x50
            // clickable "LATER" label.
            if (RentetiaUtility.languageCode == 18)
            {
                btnGuestLogin.SetActive(true);
                btnInstantLogin.SetActive(false);

                GameObject t_TwitterLoginBtn = selectLoginPanel.transform.FindChild("TwitterLoginBtn").gameObject;
                if (null != t_TwitterLoginBtn)
                {
                    t_TwitterLoginBtn.SetActive(false);
                }
                btnNewMobileLogin.SetActive(false);

                btnQuestion.gameObject.SetActive(false);

                Vector3 t_Pos = new Vector3(500.0f, -320.0f, 0f);
                Vector3 t_Pos2 = new Vector3(t_Pos.x, -450.0f, 0f);
                btnFBLogin.transform.localPosition = t_Pos;
                btnGuestLogin.transform.localPosition = t_Pos2;

                btnGuestLogin.GetComponent<UISprite>().atlas = null;
                btnGuestLogin.GetComponent<BoxCollider>().size = new Vector3(200f, 50f, 0f);

                Transform t_pattern = btnGuestLogin.transform.FindChild("pattern");
                if (null != t_pattern)
                {
                    t_pattern.gameObject.SetActive(false);
                }

                Transform t_light = btnGuestLogin.transform.FindChild("light");
                if (null != t_light)
                {
                    t_light.gameObject.SetActive(false);
                }

                Transform t_Label = btnGuestLogin.transform.FindChild("Label");
                if (null != t_Label)
                {
                    t_Label.gameObject.GetComponent<UILabel>().text = "LATER";
                }

                Transform t_05ButtomBG = loginPanel.transform.FindChild("05ButtomBG");
                if (null != t_05ButtomBG)
                {
                    t_05ButtomBG.localPosition = new Vector3(140f,
                        t_05ButtomBG.localPosition.y, t_05ButtomBG.localPosition.z);
                }
            }

            btnWebClose.SetActive(false);
            objBackground.SetActive(true);

            // Without the MoLo app, when system message 21178 is exactly "HIDEMOLO" and store
            // points are off, the MoLo button is hidden and the row uses the 117.5/505/892.5
            // spacing. Otherwise the button's Texture child is hidden and its Join child is shown.
            if (!EnemyApp.isMoloAppInstalled())
            {
                if (RentetiaUtility.GetSystemMsg(21178).Equals("HIDEMOLO") && RentetiaUtility.m_UseStorePoint == false)
                {
                    btnMoLoLogin.SetActive(false);
                    GameObject goTwiiter = selectLoginPanel.transform.FindChild("TwitterLoginBtn").gameObject;
                    goTwiiter.transform.localPosition = new Vector3(117.5f, -359f);
                    btnFBLogin.transform.localPosition = new Vector3(505f, -359f);
                    btnInstantLogin.transform.localPosition = new Vector3(892.5f, -359f);
                }
                else
                {
                    for (int i = 0; i < btnMoLoLogin.transform.childCount; i++)
                    {
                        Transform t = btnMoLoLogin.transform.GetChild(i);
                        if (t.name.Equals("Texture"))
                        {
                            t.gameObject.SetActive(false);
                        }
                        else if (t.name.Equals("Join"))
                        {
                            t.gameObject.SetActive(true);
                        }
                    }
                }
            }

            if (null != btnProblemReturns)
            {
                btnProblemReturns.SetActive(false);
            }
        }

	    #region MoLo

	    /// <summary>
	    /// Passes the OTP straight to onSendLogin.
	    /// </summary>
	    public void onMoloGuidOtp(string guid_otp)
		{
			onSendLogin(guid_otp);
		}	
		
		/// <summary>
		/// Sends the value with a leading space as Login's third argument. loginType becomes
		/// LoginByMoLo only when Login returns true.
		/// </summary>
		public void onSendLogin(string sFlk)
		{			
			if( XMain.instance.Login(string.Empty, string.Empty, " "+sFlk) ){
				MainService.loginType = MainService.LoginType.LoginByMoLo;
			}
		}

		/// <summary>
		/// Polled every 0.1 s and does nothing while moloLoginCode is null. run fills it from a
		/// tab-separated reply whose first field must be "1" and whose second field is the login
		/// code. For example, "1\tABC" logs in with "ABC", while "0\tABC" or a single field calls
		/// moLoFailed. Both arrays are nulled at the end, so each reply is handled exactly once.
		/// </summary>
		void GraphicUpdate()
		{
			if(moloLoginCode != null)
			{
				HideAll ();
				if (moloLoginCode.Length >= 2 && !string.IsNullOrEmpty (moloLoginCode [1])) {
					DestroyWebView( );
					if (moloLoginCode [0].Equals ("1")) {						
						string t_code = moloLoginCode [1];

						if(XMain.instance.Login(string.Empty, string.Empty, t_code ))
						{
							btnWebClose.SetActive(false);
						    objBackground.SetActive (true);
						} else {
							moLoFailed();
						}
						
					} else {
						moLoFailed();
					}
				} else {
					moLoFailed();
				}
				moloLoginCode = null;
				moloCode = null;
			}
		}

		/// <summary>
		/// Only sets the loading camera background to black, undoing the white that GetMoloCode
		/// sets. It is skipped when XMain is being destroyed or no loading camera exists.
		/// </summary>
		void DestroyWebView()
		{
			if(XMain.isDestroy==false && XMain.instance._loading!=null && XMain.instance._loading.cameraFirst!=null) {
				XMain.instance._loading.cameraFirst.backgroundColor = Color.black;
			}
		}

        //關閉網頁
        public void onClickCloseWebView()
        {
            DestroyWebView();
            InitUI(true);
        }

        /// <summary>
        /// Returns early if no login scene is registered. Without the MoLo app it sends the user to
        /// obtain the app instead of logging in. With the app it hides the UI, shows a 30-second
        /// loading screen, and starts the MoLo login one second later.
        /// </summary>
        public void onClickMoloLogin()
        {
            if (XMain.instance.login == null)
            {
                return;
            }

            if (!EnemyApp.isMoloAppInstalled())
            {
                if (RentetiaUtility.m_UseStorePoint)
                {
                    // A link containing ".apk" is downloaded inside the app. Any other link is
                    // opened externally and the application quits.
                    string tUrl = RentetiaUtility.GetSystemMsg(21179);
                    if (tUrl.Contains(".apk"))
                    {
                        StartCoroutine(downloadMoLo(tUrl));
                    }
                    else
                    {                        
                        Application.OpenURL(RentetiaUtility.GetSystemMsg(21179));
                        Application.Quit();
                    }
                    
                }
                else
                {                    
                    Application.OpenURL(RentetiaUtility.GetSystemMsg(25499));
                    Application.Quit();
                }
                
                return;
            }

            if (_moLoCallback != null)
            {
                _moLoCallback.retryTimes = 0;
            }

            XMain.instance.login.HideAll();
            XMain.instance.ShowLoading(true, 30, false);
            // Invoked by name one second later, after the loading screen is visible.
            Invoke("doMoLoLogin", 1f);
        }

        /// <summary>
        /// Shows a loading message, waits for the file to download as molo.apk, and then opens the
        /// local copy by its full path. Nothing is opened when GetDocFileName returns an empty
        /// name.
        /// </summary>
        public IEnumerator downloadMoLo(string a_url) {
		    XMain.instance.ShowLoading( true, 0, false );
		    XMain.instance.SetLoadingMsg( "Download moLo..." );
		    yield return StartCoroutine(XMain.instance.downloadFile("molo.apk", a_url));
		    XMain.instance.DestroyLoading();

		    string localFile = RentetiaUtility.GetDocFileName("molo.apk");
		    if( !string.IsNullOrEmpty(localFile) ) {
			    FileInfo theSourceFile = new FileInfo( localFile );
			    Application.OpenURL( theSourceFile.FullName );
		    }
	    }

        /// <summary>
        /// Reading the property creates the MoLo behaviour on first use. Login receives the
        /// store-point flag.
        /// </summary>
        public void doMoLoLogin()
        {
            if (moLoApiBehavior != null)
            {
                moLoApiBehavior.Login(RentetiaUtility.m_UseStorePoint);
            }
        }

        #endregion

        #region PC 用

        /// <summary>
        /// Opens the account and password form and refills it from the "account,password" string
        /// that onClickNormalLoginOK saves. For example, "abc,xyz" fills "abc" and "xyz". A value
        /// with fewer than two parts leaves the fields as they were.
        /// </summary>
        public void onClickNormalLogin()
        {
            HideAll();
            loginPanel.SetActive(true);
            normalLoginPanel.SetActive(true);
            string[] t_NameAndPassword = XMain.instance.localSetting.userName.Split(',');
            if (t_NameAndPassword.Length >= 2)
            {
                inputAccount.value = t_NameAndPassword[0];
                inputPassword.value = t_NameAndPassword[1];
            }
            MainService.loginType = MainService.LoginType.LoginByOldAccount;
        }

        #endregion

        #region MoLo Guest

        /// <summary>
        /// Same Login call as onClickInstantPlay; only the loginType recorded on success differs.
        /// </summary>
        public void onClickGuestLogin()
        {
            if (XMain.instance.Login(string.Empty, string.Empty, string.Empty))
            {
                MainService.loginType = MainService.LoginType.LoginByGuest;
            }
        }

        /// <summary>
        /// Hides the background and shows the web close button, which also makes onClickQuit ignore
        /// quit requests. It then starts the two-step MoLo code request.
        /// </summary>
        public void onClickMobileLogin()
        {
            HideAll();
            objBackground.SetActive(false);
            btnWebClose.SetActive(true);

			MainService.loginType = MainService.LoginType.LoginByMobile;
			Debug.Log("moloCodeUrl:" + moloCodeUrl);
			XMain.instance.DestroyLoading ();
			StartCoroutine(GetMoloCode(moloCodeUrl));
        }

        /// <summary>
        /// Clears Unity's asset cache and reports two Caching values, one read before CleanCache
        /// and one read after it, in an OK box.
        /// </summary>
        public void onClickClearCache()
        {
            long oldFreeTime = Caching.spaceFree;
            Caching.CleanCache();
            long spaceFree = Caching.maximumAvailableDiskSpace;

            string msg = "Free Cache\nBefore: " + oldFreeTime + " bytes" + "\n" + "After: "
                        + spaceFree + " bytes";
            UIMsgBox.Show(msg, null, null, MsgBoxType.MsgBoxType_Ok, 0);
        }

        public void onClickInstantPlay()
        {
            if (XMain.instance.Login(string.Empty, string.Empty, string.Empty))
            {
                MainService.loginType = MainService.LoginType.LoginByInstantPlay;
            }
        }

        /// <summary>
        /// Proceeds only while no login method is chosen, then claims the instant-play login type.
        /// If the local user is not yet authenticated, the login continues in iosAuthentication
        /// after Game Center answers.
        /// </summary>
        public void onClickGameCenter()
        {
            if( MainService.loginType != MainService.LoginType.LoginTypeCount )
            {
                return;
            }
            
            MainService.loginType = MainService.LoginType.LoginByInstantPlay;
            
            
            HideAll();
            
            // Arms iosAuth and shows a 60-second loading screen before asking Game Center to
            // authenticate.
            if( !Social.localUser.authenticated )
            {
                iosAuth = true;
                XMain.instance.ShowLoading( true, 60, false );
                Social.localUser.Authenticate( iosAuthentication );
                return;
            }
            
            // if we've go here, the user is authenticated
            
            if( XMain.instance.Login(string.Empty, string.Empty, string.Empty) )
            {
                isloginGameCenter = true;
            }
        }

        public void onClickGoogleLogin()
        {
        }

        /// <summary>
        /// Set only by onClickGameCenter. iosAuthentication ignores any callback while this is
        /// false and clears it on the first callback it handles, so a repeated callback does
        /// nothing.
        /// </summary>
        bool iosAuth = false;
        /// <summary>
        /// On failure, removes the loading screen and asks the user to open Game Center or cancel.
        /// On success, logs in with empty credentials and sets isloginGameCenter if Login returns
        /// true.
        /// </summary>
        void iosAuthentication(bool success)
        {
            if (!iosAuth)
            {
                return;
            }
            iosAuth = false;
            if (!success)
            {
                XMain.instance.DestroyLoading();
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12251), new UIMsgBox.OnClickEvent(onClickIosAuthOK),
                    new UIMsgBox.OnClickEvent(onClickIosAuthCancel), MsgBoxType.MsgBoxType_OkCancel, 0);
                return;
            }
            if (XMain.instance.Login(string.Empty, string.Empty, string.Empty))
            {
                isloginGameCenter = true;
            }
        }

        /// <summary>
        /// Opens the "gamecenter:" URL scheme and resets the login screen 0.2 s later. The cancel
        /// handler below only does the reset.
        /// </summary>
        public void onClickIosAuthOK(GameObject go)
        {
            Application.OpenURL("gamecenter:");
            Invoke("doInitUI", 0.2f);
        }
        public void onClickIosAuthCancel(GameObject go)
        {
            Invoke("doInitUI", 0.2f);
        }
        /// <summary>
        /// The extra settings are assigned before Show so this box gets a title and left-aligned
        /// text.
        /// </summary>
        public void onClickQuest()
        {
            string strVal = RentetiaUtility.GetSystemMsg(12197);
            string strTitle = RentetiaUtility.GetSystemMsg(12198);
            UIMsgBox.m_ExtraSetting.m_TextAlign = NGUIText.Alignment.Left;
            UIMsgBox.m_ExtraSetting.m_Title = strTitle;
            UIMsgBox.Show(strVal, null, null, MsgBoxType.MsgBoxType_Ok, 0);
        }        
        #endregion
		

        #region 推播關閉照片
        /// <summary>
        /// XMain.instance.login is this component as registered in Start, so this deactivates the
        /// login scene object itself.
        /// </summary>
        public void onClickPushNotification()
        {
            if (XMain.instance.login != null)
            {
                XMain.instance.login.gameObject.SetActive(false);
            }
        }
        #endregion

        /// <summary>
        /// Logs in only when both fields are non-empty. After Login succeeds, the pair is saved as
        /// "account,password" for onClickNormalLogin to split again, and the password field is
        /// cleared.
        /// </summary>
        public void onClickNormalLoginOK()
        {
            if ((false == string.IsNullOrEmpty(inputAccount.value))
                && (false == string.IsNullOrEmpty(inputPassword.value)) 
                && XMain.instance.Login(inputAccount.value, inputPassword.value, string.Empty))
            {
                XMain.instance.localSetting.userName = inputAccount.value + "," + inputPassword.value;
                XMain.instance.localSetting.Save();
                inputPassword.value = string.Empty;
            }
        }

        /// <summary>
        /// Leaves only the login background and the method-selection panel visible.
        /// </summary>
        public void HideNormalLoginPanel()
        {
            HideAll();
            loginPanel.SetActive(true);
            selectLoginPanel.SetActive(true);
        }

        public void onClickNormalLoginCancel()
        {
            HideNormalLoginPanel();
            inputPassword.value = string.Empty;
        }

        /// <summary>
        /// Shared failure path for the MoLo flows: remove the loading screen, show the failure
        /// message, and reset the UI with logout.
        /// </summary>
        void moLoFailed()
		{
			XMain.instance.DestroyLoading();
			UIMsgBox.Show(RentetiaUtility.GetSystemMsg(1035), null, null, MsgBoxType.MsgBoxType_Ok, 0);
			InitUI(true);			
		}

        /// <summary>
        /// Records the mobile login type before the attempt. On success it restores the background
        /// and hides the web close button; otherwise it goes to moLoFailed.
        /// </summary>
        public void setMoloLoginCode(string moLoLoginCode)
        {
            MainService.loginType = MainService.LoginType.LoginByMobile;
            if ( XMain.instance.Login(string.Empty, string.Empty, moLoLoginCode ))
            {
                btnWebClose.SetActive(false);
                objBackground.SetActive(true);
            }
            else
            {
                moLoFailed();
            }
        }


#region 取得Molo代碼
		
        /// <summary>
        /// Step one of the MoLo code flow. It requests a code until runMoloCode stores a non-empty
        /// reply, and after the tenth attempt it gives up through moLoFailed. The reply must have
        /// at least two tab-separated fields with "1" first. Step two, run, posts that code, and
        /// GraphicUpdate handles its answer.
        /// </summary>
        public IEnumerator GetMoloCode(string url)
        {
            retryIndex = 0;
            debugString = string.Empty;
            while (string.IsNullOrEmpty(debugString))
            {
                yield return StartCoroutine(runMoloCode());
                retryIndex++;
                if (retryIndex > 9)
                {
					moLoFailed();
                    yield break;
                }
            }

            // For example, "1\tXYZ" passes both checks and "XYZ" is the code that run posts.
            if (moloCode == null || moloCode.Length < 2)
            {
				moLoFailed();
                yield break;
            }

            if (!moloCode[0].Equals("1"))
            {
				moLoFailed();
                yield break;
            }

        
            // The loading camera background turns white here; DestroyWebView sets it back to
            // black.
            if(XMain.isDestroy==false && XMain.instance._loading!=null && XMain.instance._loading.cameraFirst!=null) {
               XMain.instance._loading.cameraFirst.backgroundColor = Color.white;
            }

            string url2 = moloUrl + "login.html?Language=" + RentetiaUtility.GetSystemMsg(25975) + "&MoLoCode=" + moloCode[1];
            yield return StartCoroutine(run());
        }

        /// <summary>
        /// State shared by the coroutines and GraphicUpdate. A non-empty debugString means a code
        /// reply arrived, moloCode holds that reply's fields, and moloLoginCode holds the login
        /// reply that GraphicUpdate consumes.
        /// </summary>
        int retryIndex = 0;
        string[] moloCode;
        string[] moloLoginCode;
        string debugString;
        /// <summary>
        /// Posts moloCode[1] as the MoLoCode form field to the host runMoloCode chose, checking
        /// each frame until the request is done. If the request fails, moloLoginCode stays null and
        /// GraphicUpdate does nothing. Otherwise the reply is split on tabs.
        /// </summary>
        public IEnumerator run()
        {
            moloLoginCode = null;
            string strUrl = string.Empty;
            string result = string.Empty;
            strUrl = moloUrl + "moloconn";
            WWWForm form = new WWWForm();
            form.AddField("MoLoCode", moloCode[1]);
            WWW www = new WWW(strUrl, form);

            while (!www.isDone)
            {
                yield return new WaitForEndOfFrame();
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                yield break;
            }

            result = www.text;
            debugString = "MoloLogin: " + result;
            moloLoginCode = result.Split('\t');
        }

        /// <summary>
        /// Picks host 1 or 2, since Random.Next excludes its upper bound, and builds a GET request
        /// from system messages for language, region and service name. If the request fails,
        /// debugString stays empty, so GetMoloCode tries again.
        /// </summary>
        public IEnumerator runMoloCode()
        {
            string serviceName = RentetiaUtility.GetSystemMsg(25977);
            System.Random rnd = new System.Random(Guid.NewGuid().GetHashCode());
            moloUrl = "https://m" + rnd.Next(1, 3) + ".molo.gs/";
            string strLan = RentetiaUtility.GetSystemMsg(25975);
            string strRegionCode = RentetiaUtility.GetSystemMsg(25976);
            moloCodeUrl = moloUrl + "Getmolocode?Language=" + strLan + "&Category=Login&Region=" + strRegionCode + "&ServiceName=" + serviceName;

            WWW www = new WWW(moloCodeUrl);

            while (!www.isDone)
            {
                yield return new WaitForEndOfFrame();
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                yield break;
            }

            debugString = www.text;
            moloCode = debugString.Split('\t');
        }
		#endregion
		/// <summary>
		/// Opens a fixed external password-recovery page.
		/// </summary>
		public void onClickForgetPwd(GameObject go)
		{
			Application.OpenURL("http://www.studio.example/Mem_ForgetPw.aspx");
		}
		
		
		#region selectChar
        /// <summary>
        /// Shows the character-selection panel. For a LoginNewMobile login, only one of the
        /// bind-new-number and create-character buttons is enabled: create by default, or bind when
        /// theNewMobile.立即玩要綁門號() returns true.
        /// </summary>
        public void ShowMoloSelectCharacterPanel()
        {
            HideAll();
            if (selectCharPanel != null)
            {
                if (!selectCharPanel.gameObject.activeSelf)
                {
                    selectCharPanel.gameObject.SetActive(true);

                    //登入方式為網站時，直接只能選創建角色
                    if (MainService.loginType == MainService.LoginType.LoginNewMobile)
                    {
                        GameObject t_NewObj = gameObject.transform.Find("03moLoSelectChar/06btnBinNewMobile").gameObject;
                        UIButton t_NewObjScript = t_NewObj.GetComponent<UIButton>();
                        t_NewObjScript.isEnabled = false;

                        GameObject t_CreateObj = gameObject.transform.Find("03moLoSelectChar/03btnCreateChar").gameObject;
                        UIButton t_CreateObjScript = t_CreateObj.GetComponent<UIButton>();

                        t_CreateObjScript.isEnabled = true;

                        if (XMain.instance.theNewMobile.立即玩要綁門號())
                        {
                            t_NewObjScript.isEnabled = true;
                            t_CreateObjScript.isEnabled = false;                        
                        }

                        t_NewObjScript = null;
                        t_CreateObjScript = null;
                    }
                }
                else
                {
                    selectCharPanel.fixPosition();
                }
            }
        }

        /// <summary>
        /// Shows only the MoLo ID panel.
        /// </summary>
        public void ShowMoloIDPanel()
        {
            HideAll();
            moloIDPanel.gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows only the instant-play selection panel and lets it reposition itself.
        /// </summary>
        public void ShowInstantPlaySelectPanel()
        {
            HideAll();
            iSelectPanel.gameObject.SetActive(true);
            iSelectPanel.fixPosition();
        }
		
		#endregion
		
        #region notification
        /// <summary>
        /// Shows ContainerPwd when no password is set, or ContainerTime when one is. ContainerTime
        /// has its 04ContentDate label filled from timePassword. For example, 93784 seconds gives
        /// sec 4, 1563 minutes so min 3, 26 hours so hour-of-day 2, and day 1, formatted with
        /// system message 21012.
        /// </summary>
        public void ShowMoloNotificationPanel()
        {
            HideAll();
            notificationPanel.SetActive(true);
            for (int i = 0; i < notificationPanel.transform.childCount; i++)
            {
                Transform t = notificationPanel.transform.GetChild(i);
                if (t.name.Equals("ContainerPwd"))
                {
                    t.gameObject.SetActive(!hasPassword);
                }
                else if (t.name.Equals("ContainerTime"))
                {
                    t.gameObject.SetActive(hasPassword);
                    if ( hasPassword )
                    {
                        for (int j = 0; j < t.childCount; j++)
                        {
                            if (t.GetChild(j).name.Equals("04ContentDate"))
                            {
                                int sec = (int)(timePassword % 60);
                                int _min = (int)(timePassword / 60);
                                int min = (int)(_min % 60);
                                int hour = (int)(_min / 60);
                                int _hour = (int)(hour % 24);
                                int day = (int)(hour / 24);

                                t.GetChild(j).GetComponent<UILabel>().text = string.Format(RentetiaUtility.GetSystemMsg(21012), day, _hour, min, sec);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read later by ShowMoloPasswordPanel_SmsResult and setPasswordUI to choose which
        /// container and which label texts to show.
        /// </summary>
        bool isModifyPassword = false;
        bool isForgetPassword = false;

        /// <summary>
        /// Records the mode, sends a two-byte request through XMain.instance.send, and shows a
        /// loading screen. The panel is built later by ShowMoloPasswordPanel_SmsResult using the
        /// stored mode.
        /// </summary>
        void showMoloPasswordPanel(bool isModify)
        {
            isModifyPassword = isModify;
            byte[] bss = { 0, 231 };
            XMain.instance.send(bss);
            XMain.instance.ShowLoading(true, 30, true);
        }

        /// <summary>
        /// Leaves isForgetPassword unchanged. In set mode only ContainerSet is visible, and that
        /// container does not use it.
        /// </summary>
        public void ShowMoloSetPasswordPanel()
        {
            showMoloPasswordPanel(false);
        }

        public void ShowMoloModifyPasswordPanel()
        {
            isForgetPassword = false;
            showMoloPasswordPanel(true);
        }

        public void ShowMoloForgetPasswordPanel()
        {
            isForgetPassword = true;
            showMoloPasswordPanel(true);
        }

        /// <summary>
        /// Shows ContainerModify in modify mode or ContainerSet otherwise. The modify container's
        /// labels are refreshed either way.
        /// </summary>
        public void ShowMoloPasswordPanel_SmsResult()
        {
            HideAll();
            passwordPanel.SetActive(true);
            for (int i = 0; i < passwordPanel.transform.childCount; i++)
            {
                Transform t = passwordPanel.transform.GetChild(i);
                if (t.name.Equals("ContainerModify"))
                {
                    t.gameObject.SetActive(isModifyPassword);   
                    setPasswordUI(t);
                }
                else if (t.name.Equals("ContainerSet"))
                {
                    t.gameObject.SetActive(!isModifyPassword);
                }
            }
        }

        /// <summary>
        /// Switches three system labels between the forget and modify wordings. Forget uses title
        /// 21220, subtitle 21213 and input 21214, while modify uses 21025, 21110 and 21026. The
        /// input label is the second child of 02inputOld.
        /// </summary>
        void setPasswordUI(Transform t)
        {
            if (t == null)
            {
                return;
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.name.Equals("02inputOld"))
                {
                    Public.SystemLabel labelInput = c.GetChild(1).GetComponent<Public.SystemLabel>();
                    labelInput.systemCode = isForgetPassword ? 21214 : 21026;
                    labelInput.refreshText();
                }
                else if (c.name.Equals("01SubTitle"))
                {
                    Public.SystemLabel labelSubTitle = c.GetComponent<Public.SystemLabel>();
                    labelSubTitle.systemCode = isForgetPassword ? 21213 : 21110;
                    labelSubTitle.refreshText();
                }
                else if (c.name.Equals("00Title"))
                {
                    Public.SystemLabel labelTitle = c.GetComponent<Public.SystemLabel>();
                    labelTitle.systemCode = isForgetPassword ? 21220 : 21025;
                    labelTitle.refreshText();
                }
            }
        }
#endregion

        /// <summary>
        /// Acts only while the FB create request flag is set. It clears the flag and returns to
        /// method selection.
        /// </summary>
        public void CreateFBAccountFailed()
        {
            if (m_FBLoginMgr.m_bSendCreateFB)
            {
                HideAll();
                loginPanel.SetActive(true);
                selectLoginPanel.SetActive(true);
                m_FBLoginMgr.m_bSendCreateFB = false;
            }
        }

        /// <summary>
        /// Same as the FB version, using the Twitter manager's flag.
        /// </summary>
        public void CreateTwitterAccountFailed()
        {
            if (m_TwitterLoginMgr.m_bSendCreateTwitter)
            {
                HideAll();
                loginPanel.SetActive(true);
                selectLoginPanel.SetActive(true);
                m_TwitterLoginMgr.m_bSendCreateTwitter = false;
            }
        }

        /// <summary>
        /// Swaps just these two panels without calling HideAll.
        /// </summary>
        public void ShowProblemReturnsPanel()
        {
            selectLoginPanel.SetActive(false);
            problemReturnsPanel.SetActive(true);
        }
        
        /// <summary>
        /// The problem-returns handlers close the panel and reset the login screen after 0.2 s.
        /// </summary>
        public void onProblemReturnsClickCancel(GameObject go)
        {
            problemReturnsPanel.SetActive(false);
            Invoke("doInitUI", 0.2f);
        }

        /// <summary>
        /// The page link is a system message with this device's ID appended.
        /// </summary>
        public void ProblemReturnsGuest()
        {
            Application.OpenURL(RentetiaUtility.GetSystemMsg(25905) + RentetiaUtility.GetDeviceID());
            problemReturnsPanel.SetActive(false);
            Invoke("doInitUI", 0.2f);
        }

        public void ProblemReturnsMoloFb()
        {
            Application.OpenURL(RentetiaUtility.GetSystemMsg(25906));
            problemReturnsPanel.SetActive(false);
            Invoke("doInitUI", 0.2f);
        }

        /// <summary>
        /// Ignored while the web close button is visible, while the FB create page is open, or
        /// while the red character-creation panel is visible. Otherwise it asks for confirmation
        /// before quitting.
        /// </summary>
        public void onClickQuit()
        {
            if (btnWebClose.activeSelf)
            {
                return;
            }

            if (m_FBLoginMgr != null && m_FBLoginMgr.m_bOpenFBCreatePage)
            {
                return;
            }

            if (createCharRedPanel != null && createCharRedPanel.gameObject.activeSelf)
            {
                return;
            }

            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12008), new UIMsgBox.OnClickEvent(onSureQuit), 
                null, MsgBoxType.MsgBoxType_OkCancel, 0);
        }

        /// <summary>
        /// Runs only from the OK button of the dialog shown by onClickQuit.
        /// </summary>
        void onSureQuit(GameObject go)
        {
            // 關閉應用程式
            Application.Quit();
        }

        /// <summary>
        /// Any selection just hides the server list; the chosen value is not read here.
        /// </summary>
        public void onServerChanged( UIPopupList popList )
        {
            popList.gameObject.SetActive(false);            
        }
   
    }
}

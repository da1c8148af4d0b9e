/*
 * Runs an account-creation page that several login types share. Start fills in the page's labels
 * based on its object name, fills the notice list, and shows icons based on MainService.loginType.
 * OnCreateBtnClick checks the inputs and sends one create request whose prefix bytes and field
 * layout depend on that login type. FBLoginMgr creates the page and, for FB and Twitter logins,
 * calls InitData to show the account name and load a profile picture in a coroutine. Cancelling by
 * button or Escape restores the login panels, clears FBLoginMgr's open-page flag and destroys the
 * page, and the static XMain.sEstablishNickname set on create is cleared then.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Text;
using Communication;
using Utility;
using Public;

namespace Login
{
	public class FBCreateMgr : MonoBehaviour
    {
        public UILabel  m_FBName;
        public UITexture m_FBImage;
        public UIInput m_IDInput;
		public UIInput m_NameInput;
        public UIInput m_LaunchCode;
        public UIInput m_ShareactivityCode;

        public UIButton m_SureBtn;
        public UITextList m_TextList;
        public GameObject appleImage;
        public GameObject moloPic;
        private bool m_bIsNoviceTeaching = true;

        public void setNoviceTeaching(bool  bIsNoviceTeaching)
        {
            m_bIsNoviceTeaching = bIsNoviceTeaching;
        }
        // Use this for initialization
        void Start()
        {
            // This text fills the notice list. The FB page keeps this code, and any page whose
            // object name lacks "FBCreatePage" switches to the other code below.
            string systemMsg = RentetiaUtility.GetSystemMsg(25993);
            if (!(gameObject.name.Contains("FBCreatePage")))
            {
                systemMsg = RentetiaUtility.GetSystemMsg(25096);
            }
            // Contains is used rather than Equals because Instantiate names the copy with a
            // "(Clone)" suffix, e.g. "FBCreatePage(Clone)". Each path must exist under the page.
            // Otherwise Find returns null and the GetComponent call throws, which stops Start
            // before the button and icons below are set.
            if (gameObject.name.Contains("FBCreatePage"))
            {

                transform.Find("Title").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25998); 
                transform.Find("CancelBtn/Caption").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(168);
                transform.Find("UserID/Content").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25992); 
                transform.Find("UserID/Title").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25991); 
                transform.Find("UserName/Content").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(2001); 
                transform.Find("UserName/Title").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(12076); 
                transform.Find("UserName/Label").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25997); 
                transform.Find("UserLanuchID/Content").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(21116); 
                transform.Find("UserLanuchID/Title").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(12116); 
                transform.Find("Notification/Content").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25993); 
                transform.Find("SureBtn/Caption").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(167); 
            }
            else if (gameObject.name.Contains("MoloCreatePage"))
            {

                // The Molo layout uses a TitleValue label and adds the share-activity code row. A
                // page matching neither name gets no labels, only the fallback notice text.
                transform.Find("TitleValue").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25406);
                transform.Find("CancelBtn/Caption").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(168);
                transform.Find("UserShareactivityCode/Content").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25094);
                transform.Find("UserShareactivityCode/Title").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25156);

                transform.Find("UserID/Content").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25992);
                transform.Find("UserID/Title").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25991);
                transform.Find("UserName/Content").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(2001);
                transform.Find("UserName/Title").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(12076);
                transform.Find("UserName/Label").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25997);
                transform.Find("UserLanuchID/Content").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(21116);
                transform.Find("UserLanuchID/Title").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(12116);
                transform.Find("Notification/Content").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(25096);
                transform.Find("SureBtn/Caption").GetComponent<UILabel>().text = RentetiaUtility.GetSystemMsg(167);
            } 

            // Each newline-separated line becomes its own entry, e.g. "A\nB" adds "A" and then
            // "B". Text with no newline adds one entry.
            string[] textArray = systemMsg.Split(new char[] { '\n' });
            for (int i = 0; i < textArray.Length; i++)
            {
                m_TextList.Add(textArray[i]);   
            }

            // Re-enables the confirm button and resets its look to Normal so the page opens
            // clickable.
            m_SureBtn.enabled = true;
            m_SureBtn.SetState(UIButtonColor.State.Normal, false);

            if (m_FBImage != null)
            {
                m_FBImage.gameObject.SetActive(true);
            }
            if (appleImage != null)
            {
                    // The icon starts hidden and is shown only for InstantPlay login. In that case
                    // the ID input is also shown and the sprite is switched to "icon_new" at 104
                    // by 136. Without a UISprite the icon stays hidden.
                    appleImage.SetActive(false);
                if (MainService.loginType == MainService.LoginType.LoginByInstantPlay)
                {
                    m_IDInput.gameObject.SetActive(true);
                    UISprite tempAppleImage = appleImage.GetComponent<UISprite>();
                    if (tempAppleImage != null)
                    {
                        appleImage.SetActive(true);
                        tempAppleImage.spriteName = "icon_new";
                        tempAppleImage.width = 104;
                        tempAppleImage.height = 136;
                    }
                }
            }

            // The Molo picture is shown only for the MoLo, Mobile and NewMobile login types.
            moloPic.SetActive(false);
            if (MainService.loginType == MainService.LoginType.LoginByMoLo
                || MainService.loginType == MainService.LoginType.LoginByMobile
                || MainService.loginType == MainService.LoginType.LoginNewMobile)
            {
                moloPic.SetActive(true);
            }
        }

        void Update()
        {
            // Escape cancels the page only while neither the ID field nor the name field has
            // focus, so pressing Escape while typing does not close it.
            if (Input.GetKeyDown(KeyCode.Escape) && !m_IDInput.isSelected && !m_NameInput.isSelected)
            {
                OnCancelBtnClick();
            }
        }


        /// <summary>
        /// Coroutine started by InitData. It ends early, leaving no picture, when the texture
        /// widget is missing or the download reports an error.
        /// </summary>
        IEnumerator downloadPhotoFB(string ID)
        {
            if (m_FBImage == null)
                yield break;
            string url = string.Format("http://graph.facebook.com/{0}/picture?width=160&height=160", ID);
            int photoSize = 160;
            // Twitter logins build the URL from the displayed name text instead of the ID
            // argument.
            if (MainService.loginType == MainService.LoginType.LoginByTwitter)
            {
                photoSize = 73;
                url = string.Format("http://twitter.com/{0}/profile_image?size=bigger", m_FBName.text);
                Debug.Log("url = " + url);
            }

            WWW ImageData = new WWW(url);

            // Yields the request each frame until it completes.
            while (!ImageData.isDone)
            {
                yield return ImageData;
            }

            if (!string.IsNullOrEmpty(ImageData.error))
                yield break;

            Texture2D ProfilePhoto = null;
                    // The texture is created at the widget's width and height, and
                    // LoadImageIntoTexture then fills it with the downloaded image.
                    ProfilePhoto = new Texture2D(m_FBImage.width, m_FBImage.height, TextureFormat.ETC2_RGBA8, false);

            ImageData.LoadImageIntoTexture(ProfilePhoto);
            m_FBImage.mainTexture = ProfilePhoto;
            Debug.Log("m_FBImage.mainTexture = ProfilePhoto; " + ProfilePhoto);
        }

        /// <summary>
        /// Encodes the texture to JPEG and writes it to a file under Application.dataPath whose
        /// name is built from the current time. FileMode.Create overwrites an existing file of that
        /// name.
        /// </summary>
        void SaveScreenShotToFile(Texture2D Image)
        {
            byte[] bytes = Image.EncodeToJPG();
            string Path = Application.dataPath + "/" + System.DateTime.Now + "jpeg";
            using (FileStream fileStream = File.Open(Path, FileMode.Create))
            {
                BinaryWriter binaryWriter = new BinaryWriter(fileStream);
                binaryWriter.Write(bytes);
            }
        }

        /// <summary>
        /// Called by FBLoginMgr.OpenFBCreatePage for FB and Twitter logins. It shows the account
        /// name stored on XMain and starts the picture download with the stored account ID.
        /// </summary>
        public void InitData()
        {
            m_FBName.text = XMain.instance.m_FacebookName;
            StartCoroutine(downloadPhotoFB(XMain.instance.m_FacebookID));
        }

        public void OnCreateBtnClick()
        {
            // Both inputs must be assigned or the click does nothing. The send branches also read
            // m_LaunchCode, so it must be assigned as well.
            if ( (m_IDInput != null) && (m_NameInput != null) )
            {
                if (MainService.loginType == MainService.LoginType.LoginByInstantPlay)
                {
                    // For InstantPlay, an empty ID resets the verified-ID preference to 0 before
                    // the name is checked.
                    if (string.IsNullOrEmpty(m_IDInput.value))
                    {
                        PlayerPrefs.SetInt(RentetiaUtility.getVerifiedIDKey(), 0);
                    }
                }

                // An invalid name stops here and nothing is sent.
                if (!RentetiaUtility.isPlayerNameValid(m_NameInput.value))
                    return;

                string shareactivityCodeStr = string.Empty;
                // Only pages with a share-activity field require it. Input that is empty or only
                // whitespace shows a message box and sends nothing, while a filled value is sent
                // as typed, without trimming.
                if (m_ShareactivityCode != null)
                {
                    if (m_ShareactivityCode.value.Trim().Length == 0)
                    {
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(25094), null, null, MsgBoxType.MsgBoxType_Ok, 0.0f);
                        return;
                    }
                    else
                    {
                        shareactivityCodeStr = m_ShareactivityCode.value;
                    }
                }
                // The body is UTF-16 text (Encoding.Unicode) after fixed prefix bytes. Its fields
                // are joined by tabs: name, an empty field, ID, launch code. For example, name
                // "Ann", ID "a1" and an empty code give "Ann\t\ta1\t".
                if ((MainService.loginType == MainService.LoginType.LoginByFB) || (MainService.loginType == MainService.LoginType.LoginByTwitter) || (MainService.loginType == MainService.LoginType.LoginByInstantPlay)) // Login by FB
                {
					XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { 
                        new byte[] { 0x00, 0xE9 },
                        Encoding.Unicode.GetBytes(m_NameInput.value + "\t\t" + m_IDInput.value + "\t" + m_LaunchCode.value)
                    }));
                }
                else if (MainService.loginType == MainService.LoginType.LoginByMobile
                    || MainService.loginType == MainService.LoginType.LoginByMoLo)
                {
					// The body is comma-separated, with two empty fields after the name, then ID,
					// launch code, share code and device ID. For example, with an empty launch
					// code it reads "Ann,,,a1,,S9,dev".
					XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { 
						new byte[] { 0x00, 0xFC, 0x00 },
						Encoding.Unicode.GetBytes(m_NameInput.value + ",,," + m_IDInput.value + "," + m_LaunchCode.value + "," + shareactivityCodeStr + "," +Utility.RentetiaUtility.deviceID)
                    }));
                }
                else if (MainService.loginType == MainService.LoginType.LoginNewMobile)
                {
                    // Same body as the Mobile and MoLo branch, under different prefix bytes. Any
                    // other login type sends no request.
                    XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { 
                        new byte[] { 0x00, 0xEE, 0x00 },
                        Encoding.Unicode.GetBytes(m_NameInput.value + ",,," + m_IDInput.value + "," + m_LaunchCode.value + "," + shareactivityCodeStr + "," + Utility.RentetiaUtility.deviceID)
                    }));
                }
                // Runs whether or not a request was sent. The typed name is kept in
                // XMain.sEstablishNickname only when this lookup returns empty, and
                // OnCancelBtnClick clears it again.
                if (string.IsNullOrEmpty(RentetiaUtility.EscapeURLGetString(RentetiaUtility.已完成新手教學名稱)))
                {
                    XMain.sEstablishNickname = m_NameInput.value;
                }
            }
        }
        public void OnReadULABtnClick()
        {
            Application.OpenURL("http://www.game-rules.example/mobile/Rule_Mem.aspx");
        }

        public void OnReadPIABtnClick()
        {
            Application.OpenURL("http://www.game-rules.example/mobile/Rule_Personal.aspx");
        }

        public void OnCancelBtnClick()
        {
                if (XMain.instance.login != null)
                {
                    if (XMain.instance.login.loginPanel != null)
                    {
                        XMain.instance.login.loginPanel.SetActive(true);
                    }
                    if (XMain.instance.login.selectLoginPanel != null)
                    {
                        XMain.instance.login.selectLoginPanel.SetActive(true);
                    }
                    if (XMain.instance.login.m_FBLoginMgr != null)
                    {
                        // Clears the open-page flag that FBLoginMgr set when it opened this page.
                        XMain.instance.login.m_FBLoginMgr.m_bOpenFBCreatePage = false;
                    }
                    // The screen returned to depends on the login type. MoLo and Mobile go back to
                    // the create-type chooser. NewMobile goes to character selection when
                    // roleCount is above 0 and otherwise to the no-role path. Every other type
                    // reinitializes the login UI.
                    if (MainService.loginType == MainService.LoginType.LoginByMoLo
                        || MainService.loginType == MainService.LoginType.LoginByMobile)
                    {
                        XMain.instance.login.choseCreateTypePanel.ShowChoseCreateTypePanel();
                    }
                    else if (MainService.loginType == MainService.LoginType.LoginNewMobile)
                    {
                        if (XMain.instance.login.roleCount > 0)
                        {
                            XMain.instance.login.ShowMoloSelectCharacterPanel();
                        }
                        else
                        {
                            XMain.instance.login.choseCreateTypePanel.NewMoblieNoRole();
                        }
                    }
                    else
                    {
                        XMain.instance.login.InitUI(true);
                    }

                }

                // Destroy takes effect at the end of the frame, so the nickname is still cleared
                // below. Afterwards FBLoginMgr's reference compares equal to null, which lets it
                // open a new page.
                Destroy(this.gameObject);
                XMain.sEstablishNickname = string.Empty;
        }

    }
}

/*
 * Runs a Twitter account-creation page. Start fills the notice list, resets the confirm button and
 * sets the icon by login type. InitData shows the account name and starts a picture download.
 * OnCreateBtnClick checks the name and ID before sending one create request. Cancelling by button
 * or Escape restores the login panels, clears the open flag on m_TwitterLoginMgr and destroys the
 * page.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using Communication;
using Public;
using Utility;

namespace Login
{
    public class TwitterCreateMgr : MonoBehaviour
    {
        public UILabel m_TwitterName;
        public UITexture m_TwitterImage;
        public UIInput m_IDInput;
        public UIInput m_NameInput;
        public UIButton m_SureBtn;
        public UITextList m_TextList;
        public GameObject appleImage;
        public UIInput m_Introducer;

        // Use this for initialization
        void Start()
        {
            string systemMsg = RentetiaUtility.GetSystemMsg(25993);
            // Each newline-separated line of the notice text becomes one list entry.
            string[] textArray = systemMsg.Split(new char[] { '\n' });
            for (int i = 0; i < textArray.Length; i++)
            {
                m_TextList.Add(textArray[i]);
            }

            m_SureBtn.enabled = true;
            m_SureBtn.SetState(UIButtonColor.State.Normal, false);

            if (m_TwitterImage != null)
            {
                m_TwitterImage.gameObject.SetActive(true);
            }
            if (appleImage != null)
            {
                // The icon starts hidden. For InstantPlay the ID input is hidden rather than
                // shown, and the sprite is switched to "icon_new" at 104 by 136.
                appleImage.SetActive(false);
                if (MainService.loginType == MainService.LoginType.LoginByInstantPlay)
                {
                    m_IDInput.gameObject.SetActive(false);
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
        }

        void Update()
        {
            // Escape cancels only while neither input has focus.
            if (Input.GetKeyDown(KeyCode.Escape) && !m_IDInput.isSelected && !m_NameInput.isSelected)
            {
                OnCancelBtnClick();
            }
        }


        /// <summary>
        /// Coroutine started by InitData, which passes the account name. It stops without a picture
        /// when the widget is missing or the download reports an error.
        /// </summary>
        IEnumerator downloadPhotoTwitter(string ID)
        {
            if (m_TwitterImage == null)
                yield break;
            WWW ImageData = new WWW(string.Format("http://graph.facebook.com/{0}/picture?width=4096", ID));

            while (!ImageData.isDone)
            {
                yield return ImageData;
            }

            if (!string.IsNullOrEmpty(ImageData.error))
                yield break;

            Texture2D ProfilePhoto = null;
                ProfilePhoto = new Texture2D(m_TwitterImage.width, m_TwitterImage.height, TextureFormat.ETC2_RGBA8, false);

            ImageData.LoadImageIntoTexture(ProfilePhoto);
            m_TwitterImage.mainTexture = ProfilePhoto;
        }

        /// <summary>
        /// Encodes the texture to JPEG and writes it under Application.dataPath to a file named
        /// from the current time, overwriting any file of that name.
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

        public void InitData()
        {
            m_TwitterName.text = XMain.instance.m_TwitterName;
            StartCoroutine(downloadPhotoTwitter(XMain.instance.m_TwitterName));
        }

        public void OnCreateBtnClick()
        {
            if ((m_IDInput != null) && (m_NameInput != null))
            {
                // InstantPlay hides the ID field, so an empty ID becomes the placeholder "Unknow",
                // which passes the checks below, and the verified-ID preference is reset to 0.
                if (MainService.loginType == MainService.LoginType.LoginByInstantPlay)
                {
                    if (string.IsNullOrEmpty(m_IDInput.value))
                    {
                        m_IDInput.value = "Unknow";
                        PlayerPrefs.SetInt(RentetiaUtility.getVerifiedIDKey(), 0);
                    }
                }

               if (!RentetiaUtility.isPlayerNameValid(m_NameInput.value))
                    return;

                // Other login types must supply an ID.
                if (string.IsNullOrEmpty(m_IDInput.value))
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(2000), null, null, MsgBoxType.MsgBoxType_Ok, 0.0f);
                    return;
                }

                // The ID must be 1 to 24 ASCII letters or digits. "Player01" passes, while "a_1"
                // or a 25-character ID fails and shows a message.
                Regex re = new Regex("^[A-Za-z0-9]{1,24}$");
                MatchCollection mc = re.Matches(m_IDInput.value);
                if (mc.Count == 0)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12068), null, null, MsgBoxType.MsgBoxType_Ok, 0.0f);
                    return;
                }

				// The body is UTF-16 text of the name and ID joined by one tab, e.g.
				// "Ann\tPlayer01", after fixed prefix bytes.
				XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][] { 
                        new byte[] { 0x00, 0xE9 },
                        Encoding.Unicode.GetBytes(m_NameInput.value + "\t" + m_IDInput.value)
                    }));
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

        /// <summary>
        /// Unlike FBCreateMgr, it returns through InitUI(true) whatever the login type, then
        /// destroys the page.
        /// </summary>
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
                if (XMain.instance.login.m_TwitterLoginMgr != null)
                {
                    XMain.instance.login.m_TwitterLoginMgr.m_bOpenTwitterCreatePage = false;
                }
                XMain.instance.login.InitUI(true);
            }
            Destroy(this.gameObject);
        }
    }
}

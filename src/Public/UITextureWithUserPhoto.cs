/*
 * Puts a user's picture on an NGUI UITexture, trying in turn a static in-memory texture cache, a
 * default texture chosen by gender, a file in a Photo folder under the documents directory, and a
 * download. A download posts the name's MD5 and the local file's CRC. New image bytes are written
 * to disk and read back through Load, which stores the texture in photoDB and applies it. When no
 * gender is known, loadDefault shows the unknown texture, adds this instance to unknowPhotos and
 * sends a query message; UpdateGender later swaps the texture on every waiting instance for that
 * name. The static caches are shared by all instances until Clear empties them.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Communication;
using Utility;
using Newtonsoft.Json;

using Object = UnityEngine.Object;

namespace Public
{
    //Facebook user photo module
    //in order to sync trading control flow, must called Cleaer() function when enter table panel from lobby/trading/seat down
    public class UITextureWithUserPhoto : MonoBehaviour
    {
        public delegate void OnPicLoadedDelegate(bool isLoaded);
        //isLoaded - when function returns false, delegate will be called and isLoaded will be false
        //isLoaded is true if this picture has photo, if isLoaded is false, this picture is empty, must set a default seat's photo

        public string userName;
        /// <summary>
        /// Cached component; read it only through m_texture, which looks it up again whenever it is
        /// null.
        /// </summary>
        private UITexture _texture;
        [HideInInspector]
        public bool isDirty = false;
        /// <summary>
        /// Set by loadPic when the object is inactive, because Unity cannot start a coroutine on an
        /// inactive object; OnEnable retries the load once.
        /// </summary>
        [HideInInspector]
        private bool isDelayLoad = false;
        public OnPicLoadedDelegate onPicLoaded;


        /// <summary>
        /// Instances showing the unknown-gender texture while they wait for UpdateGender; shared by
        /// every instance.
        /// </summary>
        private static List<UITextureWithUserPhoto> unknowPhotos = new List<UITextureWithUserPhoto>();
        /// <summary>
        /// Gender per user name; loadDefault stores -1 when it sends a query, and that entry stops
        /// it from sending the same query again.
        /// </summary>
        private static Dictionary<string, int> genderDB = new Dictionary<string, int>();
        /// <summary>
        /// Loaded photos by user name; Load keeps it at no more than 100 entries.
        /// </summary>
        private static Dictionary<string, Texture2D> photoDB = new Dictionary<string, Texture2D>();

        //use function property to replace variable "_texture"
        //some instance will remove UITexture when application quit
        //must renew "_texture" when "_texture" == null
        private UITexture m_texture
        {
            get
            {
                if (_texture == null)
                {
                    _texture = GetComponent<UITexture>();
                }
                return _texture;
            }
        }

        void OnEnable()
        {
            // Resumes a load deferred while inactive, using the name that LoadPhoto stored in
            // userName.
            if (isDelayLoad && !string.IsNullOrEmpty(userName))
            {
                LoadPhoto(userName);
                isDelayLoad = false;
            }
        }

        /// <summary>
        /// Empties all three shared caches, so later loads query genders and read photos again.
        /// </summary>
        public static void Clear()
        {
            unknowPhotos.Clear();
            genderDB.Clear();
            photoDB.Clear();
        }

        public static void UpdateGender(string a_userName, int a_gender)
        {
            if (genderDB.ContainsKey(a_userName))
            {
                genderDB[a_userName] = a_gender;
            }
            else
            {
                genderDB.Add(a_userName, a_gender);
            }
            // Walks backwards because SetGender removes the matching instances from unknowPhotos
            // while this loop runs.
            for (int i = unknowPhotos.Count - 1; i >= 0; --i)
            {
                unknowPhotos[i].SetGender(a_userName, a_gender);
            }
        }

        public void SetGender(string a_userName, int a_gender)
        {
            // Leaves the waiting list for its own name even when one of the checks below then
            // leaves the texture unchanged.
            if (a_userName.Equals(userName))
            {
                unknowPhotos.Remove(this);
            }

            if (XMain.isDestroy) return;
            if (m_texture == null || m_texture.mainTexture == null) return;
            // Only replaces the unknown-gender placeholder, so a picture that is already showing
            // is kept.
            if (!m_texture.mainTexture.Equals(XMain.instance.genderUnknow))
            {
                return;
            }
            if (!a_userName.Equals(userName))
            {
                return;
            }
            // 255 selects the offline texture, and 0 to 4 index genders; -1 and values of 5 or
            // more other than 255 leave the texture as it is.
            if (a_gender == 255)
            {
                m_texture.mainTexture = XMain.instance.genderOffline;
                return;
            }

            if (!(a_gender == -1 || a_gender >= 5))
            {
                m_texture.mainTexture = XMain.instance.genders[a_gender];
                // For gender 2, a texture returned by getFBPictureByNick takes the place of the
                // gender texture.
                if (a_gender == 2 && XMain.instance.lobby.m_FacebookPhoto != null)
                {
                    Texture2D tt = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(a_userName);
                    if (tt != null)
                    {
                        m_texture.mainTexture = tt;
                    }
                }
            }
        }

        /// <summary>
        /// Drops the name from both shared caches so the next load goes past memory; the texture
        /// already shown is not changed.
        /// </summary>
        public void RemovePhoto(string a_userName)
        {
            if (photoDB.ContainsKey(a_userName))
            {
                photoDB.Remove(a_userName);
            }
            if (genderDB.ContainsKey(a_userName))
            {
                genderDB.Remove(a_userName);
            }
        }

        //use cache(cache functions instance by PreLoadPhoto()) for loading
        //must Loading photo from connect or memory
        public void LoadPhotoWithCache(string a_userName)
        {
            //when onPicLoaded is assigned, means LoadPhoto() is not return, prevent stack overflow error
            if (onPicLoaded != null)
            {
                // A load is still pending, so only the newest name is recorded and marked dirty
                // for the pending callback to pick up.
                userName = a_userName;
                isDirty = true;
                return;
            }

            if (!string.IsNullOrEmpty(a_userName))
            {
                // A cached photo or a known gender shows a picture at once; only when neither
                // exists is a full load started.
                if (!PreloadPhoto(a_userName))
                {
                    // The callback clears itself first so a later call can start a new load. If a
                    // name arrived meanwhile, it shows that name from cache or gender, or clears
                    // the texture when the name is empty.
                    onPicLoaded = (bool isLoaded) =>
                    {
                        onPicLoaded = null;

                        //because onPicLoaded called by LoadPhoto() of this function, prevent duplicate call LoadPhoto(a_playerName)
                        if (isDirty)
                        {
                            isDirty = false;
                            if (string.IsNullOrEmpty(userName))
                            {
                                m_texture.mainTexture = null;
                            }
                            else
                            {
                                PreloadPhoto(userName);
                            }
                        }
                    };
                    LoadPhoto(a_userName);
                }
            }
        }

        //called only at trading panel
        //request load photo from net
        public bool LoadPhoto(string a_userName)
        {
            // userName is stored even when empty, so ReloadPhoto and OnEnable act on the latest
            // request.
            userName = a_userName;
            if (string.IsNullOrEmpty(a_userName)) return false;
            // True only when the picture came from photoDB; false also covers a coroutine that was
            // started and a load deferred until OnEnable.
            return loadPic(a_userName);
        }

        //after tracing panel closed
        //reload all photos for every seat
        public void ReloadPhoto()
        {
            // Uses memory and then the gender default only; no disk read or download takes place.
            if (string.IsNullOrEmpty(userName))
            {
                return;
            }
            if (loadFromMemory(userName))
            {
                return;
            }
            loadDefault(userName);
        }

        //use cache to load photos, no network overhead
        public bool PreloadPhoto(string a_userName)
        {
            if (!string.IsNullOrEmpty(a_userName))
            {
                //load from dictionary
                if (photoDB.ContainsKey(a_userName))
                {
                    // Unlike loadFromMemory, this path does not call onPicLoaded.
                    m_texture.mainTexture = photoDB[a_userName];
                    return true;
                }
            }

            //load from gender dictionary
            int _gender = -1;
            // The local player's gender comes from basicInfo; other users, and an unset value of
            // -1 or 5 and above, fall back to genderDB.
            if (a_userName.Equals(Lobby.BasicInfo.playerName))
            {
                if (XMain.instance.lobby.basicInfo != null)
                {
                    _gender = XMain.instance.lobby.basicInfo.Gender;
                }
            }
            if (_gender == -1 || _gender >= 5)
            {
                if (genderDB.ContainsKey(a_userName))
                {
                    _gender = genderDB[a_userName];
                }
            }
            // e.g. a genderDB entry of -1 left by a pending query reaches the final return false,
            // so LoadPhotoWithCache starts a full load.
            if (_gender == 255)
            {
                m_texture.mainTexture = XMain.instance.genderOffline;
                return true;
            }
            if (_gender >= 0 && _gender < 5)
            {
                m_texture.mainTexture = XMain.instance.genders[_gender];

                if (_gender == 2 && XMain.instance.lobby.m_FacebookPhoto != null)
                {
                    Texture2D tt = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(a_userName);
                    if (tt != null)
                    {
                        m_texture.mainTexture = tt;
                        return true;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies a cached photo and reports success through onPicLoaded(true).
        /// </summary>
        private bool loadFromMemory(string a_userName)
        {
            if (!string.IsNullOrEmpty(a_userName))
            {
                if (photoDB.ContainsKey(a_userName))
                {
                    m_texture.mainTexture = photoDB[a_userName];
                    if (onPicLoaded != null) onPicLoaded(true);
                    return true;
                }
            }

            return false;
        }

        private bool loadDefault(string a_userName)
        {
            // Gender lookup needs the lobby's player list; without it the method reports failure
            // through onPicLoaded(false).
            if (XMain.isDestroy == false && XMain.instance.lobby != null
                && XMain.instance.lobby.m_ChatController != null 
                && XMain.instance.lobby.m_ChatController.m_PlayerListMgr != null)
            {
                // The player list gives the first value, basicInfo overrides it for the local
                // player, and genderDB is used only when the value is still -1 or 5 and above.
                int _gender = XMain.instance.lobby.m_ChatController.m_PlayerListMgr.GetPlayerGenderByName(a_userName);
                if (a_userName.Equals(Lobby.BasicInfo.playerName))
                {
                    if (XMain.instance.lobby.basicInfo != null)
                    {
                        _gender = XMain.instance.lobby.basicInfo.Gender;
                    }
                }

                if (_gender == -1 || _gender >= 5)
                {
                    if (genderDB.ContainsKey(a_userName))
                    {
                        _gender = genderDB[a_userName];
                    }
                }

                // An unresolved gender other than 255 shows the unknown texture and counts as
                // loaded. The query is sent only when genderDB has no entry, and the -1 stored at
                // once stops repeat calls from sending it again.
                if (_gender == -1 || _gender >= 5)
                {
                    if (_gender != 255)
                    {
                        m_texture.mainTexture = XMain.instance.genderUnknow;
                        if (onPicLoaded != null) onPicLoaded(true);

                        //database not contains the player's gender
                        //send a query message to SERVER
                        //the RESPONSE is CPlayerGenderResponse()
                        if (!genderDB.ContainsKey(a_userName))
                        {
                            genderDB.Add(a_userName, -1);
                            if (!unknowPhotos.Contains(this))
                            {
                                unknowPhotos.Add(this);
                            }
                            // The message is a fixed prefix followed by the name as converted by
                            // stringToBytes.
                            XMain.instance.send(ServiceHardSocket.mergeArray(new byte[][]{	new byte[]{0, 15 , 2},
                                                                                                    ServiceHardSocket.stringToBytes(a_userName)}));
                        }

                        return true;
                    }
                }

                if (_gender == 255)
                {
                    m_texture.mainTexture = XMain.instance.genderOffline;
                }
                else
                {
                    m_texture.mainTexture = XMain.instance.genders[_gender];
                }
                if (_gender == 2 && XMain.instance.lobby.m_FacebookPhoto != null)
                {
                    Texture2D tt = XMain.instance.lobby.m_FacebookPhoto.getFBPictureByNick(a_userName);
                    if (tt != null)
                    {
                        m_texture.mainTexture = tt;
                    }
                }

                //cache a_userName to genderDB
                UpdateGender(a_userName, _gender);

                if (onPicLoaded != null) onPicLoaded(true);
                return true;
            }

            if (onPicLoaded != null) onPicLoaded(false);
            return false;
        }

        //load using coroutine
        private bool loadPic(string a_userName)
        {
            //already got texture in memory
            if (loadFromMemory(a_userName))
            {
                return true;
            }

            // The coroutine cannot run on an inactive object, so the load waits for OnEnable.
            if (!NGUITools.GetActive(gameObject))
            {
                isDelayLoad = true;
                return false;
            }

            //use different method to get img
            if (a_userName.Equals(Lobby.BasicInfo.playerName))
            {
                //get img from local disk
                StartCoroutine(Load(a_userName));
                // Both branches return false because the picture arrives later from a coroutine;
                // the local player's photo is read only from disk, while other users are requested
                // from the server first.
                return false;
            }

            //download from web
            StartCoroutine(download(a_userName));

            return false;
        }

        //get a_userName's full path photo on local disk
        private string getLocalFile(string a_userName)
        {
            try
            {
                if (string.IsNullOrEmpty(a_userName))
                {
                    return null;
                }

                CreateDir();
                string _docFileDir = RentetiaUtility.GetDocFileName(string.Empty) + "/Photo";
                System.IO.DirectoryInfo inf = new DirectoryInfo(_docFileDir);

                if (inf == null)
                {
                    return null;
                }

                string localFile = getPathInDir(inf, a_userName);
                if (localFile == null || !File.Exists(localFile))
                {
                    return null;
                }

                return "file://" + localFile;
            }
            catch
            {
                return null;
            }
        }

        //Load player's photo at local disk by www
        private IEnumerator Load(string a_userName)
        {
            //get full path for a_userName
            string url = getLocalFile(a_userName);

            if (string.IsNullOrEmpty(url))
            {
                if (!loadFromMemory(a_userName))
                {
                    loadDefault(a_userName);
                }
                yield break;
            }

            // WWW reads the local file so its bytes are decoded into a texture.
            WWW www = new WWW(url);
            while (!www.isDone)
            {
                yield return www;
            }

            if (string.IsNullOrEmpty(www.error))
            {
                if (www.texture != null)
                {
                    // At 100 cached photos one entry is removed before the new one is added; the
                    // key removed is the first in the dictionary's enumeration order, and the
                    // break ends the loop right after the removal.
                    if (photoDB.Count >= 100)
                    {
                        foreach (string k in photoDB.Keys)
                        {
                            photoDB.Remove(k);
                            break;
                        }
                    }

                    //cache texture in photoDB
                    if (photoDB.ContainsKey(a_userName))
                    {
                        photoDB[a_userName] = www.texture;
                    }
                    else
                    {
                        photoDB.Add(a_userName, www.texture);
                    }
                }
            }

            www.Dispose();
            www = null;

            // Shows what is now known: the cached photo if the read worked, otherwise the gender
            // default; either path calls onPicLoaded.
            if (!loadFromMemory(a_userName))
            {
                loadDefault(a_userName);
            }

        }

        //check player's photo dir is created or not
        void CreateDir()
        {
            string _docFileDir = RentetiaUtility.GetDocFileName(string.Empty) + "/Photo";
            try
            {
                if (!Directory.Exists(_docFileDir))
                {
                    Directory.CreateDirectory(_docFileDir);
                }
            }
            catch
            {
                // A failure to create the folder only shows a message; the file steps that follow
                // then return null or fail.
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12236), null, null, MsgBoxType.MsgBoxType_Ok, 0);
            }
        }

        //save a photo to local disk
        public IEnumerator saveFile(byte[] bytes, string a_userName)
        {
            CreateDir();
            string _docFileDir = RentetiaUtility.GetDocFileName(string.Empty) + "/Photo";
            System.IO.DirectoryInfo inf = new DirectoryInfo(_docFileDir);

            if (inf == null)
            {
                yield break;
            }
            // Replaces the user's file with the downloaded bytes. An IO or other error only logs
            // and shows a message, and Load still runs afterwards to cache and show whatever file
            // exists.
            string localFile = getPathInDir(inf, a_userName);
            if (localFile != null)
            {
                try
                {
                    File.Delete(localFile);
                    FileStream _FileStream = new System.IO.FileStream(localFile, System.IO.FileMode.Create, FileAccess.Write);
                    _FileStream.Write(bytes, 0, bytes.Length);
                    _FileStream.Close();
                }
                catch (System.IO.IOException e1)
                {
                    Debug.Log(e1.ToString());
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12054), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                }
                catch (System.Exception uae)
                {
                    Debug.Log(uae.ToString());
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12236), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                }
            }
            // Waiting on Load makes this coroutine, and the download that started it, finish only
            // after the texture is applied.
            yield return StartCoroutine(Load(a_userName));
        }

        //get full path file name of a_userName
        private string getPhotoFile(string name)
        {
            string _docFileDir = RentetiaUtility.GetDocFileName(string.Empty) + "/Photo";
            System.IO.DirectoryInfo inf = new DirectoryInfo(_docFileDir);

            if (inf == null)
            {
                return string.Empty;
            }

            // Returns the path whether or not a file exists, or an empty string when the name
            // resolves outside the folder; download uses the result to compute the CRC it sends.
            string localFile = getPathInDir(inf, name);
            return localFile ?? string.Empty;
        }

        //full path of name inside dir, or null when it would point outside dir
        private static string getPathInDir(DirectoryInfo dir, string name)
        {
            try
            {
                // The folder path ends with exactly one separator, so the prefix test cannot match
                // a sibling folder whose name begins the same, such as Photo2 against Photo.
                string basePath = Path.GetFullPath(dir.FullName).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(Path.Combine(basePath, name));
                // A name such as ../x resolves outside basePath and fails this check, giving null.
                if (!fullPath.StartsWith(basePath, StringComparison.Ordinal))
                {
                    return null;
                }
                return fullPath;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #region download head image
        /// <summary>
        /// JsonConvert turns these fields into the JSON sent in the json form field, with the field
        /// names as keys.
        /// </summary>
        public struct downloadData
        {
            public string type;
            public string nickMD5;
            public string crc;
            public string GameName;
        };

        //download a_userName's photo from server
        private IEnumerator download(string a_userName)
        {
            string m_PostURL = "https://images.example/getimg.ashx";
            // An empty name skips the request and goes straight to Load, which falls back to
            // memory or the gender default.
            if (string.IsNullOrEmpty(a_userName))
            {
                yield return StartCoroutine(Load(a_userName));
                yield break;
            }
            string md5 = getMD5(a_userName);

            downloadData Data;
            Data.type = "DownLoadHeadIMG";
            Data.GameName = "TW";
            Data.nickMD5 = md5;
            // The local file's CRC goes with the request; a reply of -1 is logged as the same
            // photo, and the existing local file is then loaded.
            Data.crc = RentetiaUtility.getCRC32(getPhotoFile(a_userName));
            string strJson = JsonConvert.SerializeObject(Data);

            WWWForm form = new WWWForm();
            form.AddField("json", strJson);

            WWW m_WWW = new WWW(m_PostURL, form);
            while (!m_WWW.isDone) yield return m_WWW;



            if (m_WWW == null) yield break;

            // An error, an empty body or a reply of 0 falls back to the local file; any other body
            // is treated as image bytes and saved.
            if (!string.IsNullOrEmpty(m_WWW.error) || m_WWW.bytes.Length == 0 || string.IsNullOrEmpty(m_WWW.text) || m_WWW.text.Equals("0"))
            {
                yield return StartCoroutine(Load(a_userName));
            }
            else if (m_WWW.text.Equals("-1"))
            {
                Debug.Log("m_WWW.text:" + m_WWW.text + " same photo");//CRC same
                yield return StartCoroutine(Load(a_userName));
            }
            else if (m_WWW.bytes.Length > 0)
            {
                yield return StartCoroutine(saveFile(m_WWW.bytes, a_userName));
            }
        }

        //get the MD5 Code of a_userName
        public static string getMD5(string str)
        {
            // Hashes the UTF-16 bytes of the string (Encoding.Unicode) and returns them as Base64,
            // not hex.
            MD5 md5 = MD5.Create();
            byte[] _bytes = md5.ComputeHash(Encoding.Unicode.GetBytes(str));
            return System.Convert.ToBase64String(_bytes);
        }

        //encrypt str with DES using the given key and iv
        public static string getAESCode(string str, string aes_key, string aes_iv)
        {
            // DES takes an 8-byte key and IV, so ASCII strings of any other length make the Key or
            // IV setter throw; the default mode and padding apply.
            DESCryptoServiceProvider _DESCSP = new DESCryptoServiceProvider();
            byte[] _key = System.Text.Encoding.ASCII.GetBytes(aes_key);
            byte[] _iv = System.Text.Encoding.ASCII.GetBytes(aes_iv);
            byte[] _bytes = Encoding.UTF8.GetBytes(str);

            _DESCSP.Key = _key;
            _DESCSP.IV = _iv;

            MemoryStream _MemoryStream = new MemoryStream();

            CryptoStream _CryptoStream = new CryptoStream(_MemoryStream, _DESCSP.CreateEncryptor(), CryptoStreamMode.Write);

            _CryptoStream.Write(_bytes, 0, _bytes.Length);
            _CryptoStream.FlushFinalBlock();

            // Returns the ciphertext as Base64; the encryptor, streams and provider are never
            // disposed.
            return System.Convert.ToBase64String(_MemoryStream.ToArray());
        }
        #endregion

    }
}

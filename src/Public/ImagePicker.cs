/*
 * Handles the player's profile photo. The selection page starts a native Android picker or camera
 * through JNI, and the picked image comes back through messgae, which loads it and uploads it; the
 * delete button sends an upload without image data. upload posts a JSON header plus an optional
 * PNG to an image server, then, depending on the reply, saves the bytes locally, deletes the local
 * copy or reports an error, and always refreshes the lobby's own photo. uploadMoLo fetches a
 * picture by key, shrinks it and uploads it silently when it differs from the local file.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Newtonsoft.Json;

using Utility;

namespace Public
{
public class ImagePicker : MonoBehaviour
{
    /// <summary>
    /// Hidden in Start and after every button action.
    /// </summary>
    public GameObject selectPage;
    public GameObject btnSelectFromPhoto;
    public GameObject btnSelectFromCamera;
    public GameObject btnSelectDelete;
    public GameObject btnSelectClose;

    private Texture  texture;
    /// <summary>
    /// Temp name passed to the native picker; LoadTexture deletes the Photo-folder file of this
    /// name after uploading.
    /// </summary>
    private string	tempFileName = "WaninninaWTemp.png";

    /// <summary>
    /// Serialised with Json.NET into the form field json, with the field names used as keys.
    /// </summary>
    public struct uploadData
    {
        public string type;
        public string aes;
        public string nickMD5;
        public string crc;
        public string GameName;
        public string data;
    };

	// Use this for initialization
	void Start ()
	{
        UIEventListener.Get(btnSelectFromPhoto).onClick = delegate(GameObject go)
        {
            openPhoto();
            selectPage.SetActive(false);
        };
        UIEventListener.Get(btnSelectFromCamera).onClick = delegate(GameObject go)
        {
            openCamera();
            selectPage.SetActive(false);
        };
        UIEventListener.Get(btnSelectDelete).onClick = delegate(GameObject go)
        {
            // Delete is an upload with no bytes; whatever the reply, upload removes the local
            // photo file afterwards.
            StartCoroutine(upload(Lobby.BasicInfo.playerName, null, false));
            selectPage.SetActive(false);
        };
        UIEventListener.Get(btnSelectClose).onClick = delegate(GameObject go)
        {
            selectPage.SetActive(false);
        };
        selectPage.SetActive(false);
	}

    public void initDelButton()
    {
        // The delete button shows only while a local photo file for the player exists.
        btnSelectDelete.gameObject.SetActive(System.IO.File.Exists(getPhotoFile(Lobby.BasicInfo.playerName)));
    }

    public void openPhoto()
    {
        try
        {
            // Attaches this thread to the JVM before the JNI calls; the using blocks release the
            // Java references.
            AndroidJNI.AttachCurrentThread();
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaClass class1 = new AndroidJavaClass("com.obravo.unitysmsmanager.UnityImagePicker"))
                    {
                        AndroidJavaObject obj1 = class1.CallStatic<AndroidJavaObject>("GetImagePickerInst");
                        obj1.CallStatic("Init", activity);
                        // Only this mode string differs from openCamera; any exception is logged
                        // and nothing else happens.
                        obj1.Call ("TakePhoto", "takeSave", tempFileName);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log ("openPhoto Error:" + e.ToString());
        }
    }

    public void openCamera()
    {
        try
        {
            AndroidJNI.AttachCurrentThread();
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaClass class1 = new AndroidJavaClass("com.obravo.unitysmsmanager.UnityImagePicker"))
                    {
                        AndroidJavaObject obj1 = class1.CallStatic<AndroidJavaObject>("GetImagePickerInst");
                        obj1.CallStatic("Init", activity);
                        obj1.Call ("TakePhoto", "takePhoto", tempFileName);
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log ("opneCamera Error:" + e.ToString());
        }
    }

    private void messgae(string str)
    {
        // Starts loading the file named by the received string.
        StartCoroutine(LoadTexture(str));
    }

    private void rcvError(string str)
    {
        // Shows a fixed message; the received text is not used.
        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21202), null, null, MsgBoxType.MsgBoxType_Ok, 0);
    }

    IEnumerator LoadTexture(string name)
    {
        // Stops silently if XMain is destroyed or the lobby or its basic info is gone, before any
        // message box.
        if(XMain.isDestroy == true) yield break;
        if(XMain.instance.lobby == null) yield break;
        if(XMain.instance.lobby.basicInfo == null) yield break;

        if(!System.IO.File.Exists(getPhotoFile(name)))
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21203), null, null, MsgBoxType.MsgBoxType_Ok, 0);
            yield break;
        }

        // Reads the local file through WWW with a file URL so the coroutine can wait on it.
        string path = "file://" + getPhotoFile(name);
        WWW www = new WWW(path);
        yield return www;
        if(!string.IsNullOrEmpty(www.error))
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21204) + www.error, null, null, MsgBoxType.MsgBoxType_Ok, 0);
            yield break;
        }

        // Null data and empty data get separate messages.
        if(www.bytes == null)
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21205), null, null, MsgBoxType.MsgBoxType_Ok, 0);
            yield break;
        }
        if(www.bytes.Length == 0)
        {
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21206), null, null, MsgBoxType.MsgBoxType_Ok, 0);
            yield break;
        }

        // Uploads under the temp name, so the CRC is taken from the temp file; the form still
        // names the image after the player.
        yield return StartCoroutine(upload(tempFileName, www.bytes, false));

        try
        {
            // Cleanup runs whatever the upload outcome, and delete errors are ignored.
            System.IO.File.Delete(getPhotoFile(tempFileName));
            System.IO.File.Delete(getPhotoFile("image.png"));
        }
        catch
        {
        }
    }

    IEnumerator saveFile(byte[] bytes)
    {
        // Writes to Photo/<playerName>, the same path getPhotoFile builds for that name.
        string path = RentetiaUtility.GetDocFileName(string.Empty) + "/Photo";
        DirectoryInfo di = new DirectoryInfo(path);
        if(di == null) yield break;
        string localFile = Path.Combine(di.FullName, Lobby.BasicInfo.playerName);
        // I/O errors and any other exception each log and show their own system message; the
        // coroutine ends either way.
        try
        {
            System.IO.File.Delete(localFile);
            FileStream _FileStream = new FileStream(localFile, FileMode.Create, FileAccess.Write);
            _FileStream.Write(bytes, 0, bytes.Length);
            _FileStream.Close();
        }
        catch(System.IO.IOException exc)
        {
            Debug.Log (exc.ToString());
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12054), null, null, MsgBoxType.MsgBoxType_Ok, 0);
        }
        catch (System.Exception uae)
        {
            Debug.Log (uae.ToString());
            UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12236), null, null, MsgBoxType.MsgBoxType_Ok, 0);
        }
    }

    IEnumerator LoadTextureTest()
    {
        if(XMain.isDestroy == true) yield break;
        if(XMain.instance.lobby == null) yield break;
        if(XMain.instance.lobby.basicInfo == null) yield break;

        // Re-uploads the player's existing local photo and shows no message on a read failure.
        string path = "file://" + getPhotoFile(Lobby.BasicInfo.playerName);
        WWW www = new WWW(path);
        yield return www;
        if(!string.IsNullOrEmpty(www.error))
        {
            yield break;
        }

        if(www.bytes == null || www.bytes.Length == 0)
        {
            yield break;
        }

        yield return StartCoroutine(upload(Lobby.BasicInfo.playerName, www.bytes, false));
    }

    string getPhotoFile(string name)
    {
        // Builds Photo/<name> under the document folder; it only forms the path and does not check
        // or create anything.
        string path = RentetiaUtility.GetDocFileName(string.Empty) + "/Photo";
        DirectoryInfo di = new DirectoryInfo(path);
        if(di == null) return string.Empty;
        return Path.Combine(di.FullName, name);
    }

    void deletePhoto()
    {    
        string picName = Lobby.BasicInfo.playerName;
        try
        {
           System.IO.File.Delete(getPhotoFile(picName));
        }
        catch
        {
        }
        // Refreshes the lobby photo even if the delete failed.
        XMain.instance.lobby.basicInfo.updateSelfPhoto();
    }

    IEnumerator upload(string a_fileName, byte[] a_photo, bool silentMode)
    {
        // Non-silent calls show loading here and remove it at the end.
        if(silentMode == false) XMain.instance.ShowLoading(true, 20, true);

        string m_PostURL = "https://images.example/getimg.ashx";

        System.DateTime curTime = System.DateTime.Now;
        // The MD5 of the player name is sent as nickMD5 and also used to derive the aes field.
        string md5 = UITextureWithUserPhoto.getMD5(Lobby.BasicInfo.playerName);

        uploadData Data;
        Data.type = "UpLoadHeadIMG";
        // Token built from the MD5, a fixed string and the current time as hours, minutes, seconds
        // and day; the data field carries the same moment in full.
        Data.aes = UITextureWithUserPhoto.getAESCode(md5, "AES_KEY_", curTime.ToString("HHmmssdd"));
        Data.nickMD5 = md5;
        // CRC of the local file named a_fileName, not of a_photo; for a delete this is the current
        // photo.
        Data.crc = RentetiaUtility.getCRC32(getPhotoFile(a_fileName));
        Data.GameName = "TW";
        Data.data = curTime.ToString("yyyy-MM-dd HH:mm:ss");

        string strJson = JsonConvert.SerializeObject(Data);

        WWWForm form = new WWWForm();
        form.AddField("json", strJson);
        // The file part is added only for non-empty bytes, so a delete request carries just the
        // JSON.
        if(a_photo != null && a_photo.Length > 0)
            form.AddBinaryData("fileUpload", a_photo, Lobby.BasicInfo.playerName + ".png", "image/png");

        WWW m_WWW = new WWW(m_PostURL, form);
        yield return m_WWW;

        if(null == m_WWW)
        {
            if(silentMode == false) UIMsgBox.Show(a_photo == null ? RentetiaUtility.GetSystemMsg(21207) : RentetiaUtility.GetSystemMsg(21208), null, null, MsgBoxType.MsgBoxType_Ok, 0);
            deletePhoto();
        }
        else if(!string.IsNullOrEmpty(m_WWW.error) || m_WWW.bytes.Length == 0 || string.IsNullOrEmpty(m_WWW.text) || !m_WWW.text.Equals("1"))
        {
            // Any error, an empty body, or a body other than 1 counts as failure; the error text,
            // or failing that the body, is appended to the message.
            string msgError = string.Empty;
            if(!string.IsNullOrEmpty(m_WWW.error))
            {
                msgError = RentetiaUtility.GetSystemMsg(21209) + m_WWW.error;
            }
            else if(!string.IsNullOrEmpty(m_WWW.text))
            {
                msgError = RentetiaUtility.GetSystemMsg(21209) + m_WWW.text;
            }

            if(silentMode == false)
            {
                if(a_photo != null)
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21208) + msgError, null, null, MsgBoxType.MsgBoxType_Ok, 0);
                else
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21207) + msgError, null, null, MsgBoxType.MsgBoxType_Ok, 0);
            }
            // A failed upload also deletes the local photo.
            deletePhoto();
        }
        else if(m_WWW.text.Equals("1"))
        {
            // A successful request without bytes is a confirmed delete.
            if(null == a_photo)
            {
                if(silentMode == false) UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21210), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                deletePhoto();            
            }
            else if(XMain.isDestroy == false && XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
            {
                //save to local
                if(silentMode == false) UIMsgBox.Show(RentetiaUtility.GetSystemMsg(21211), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                // Saved locally only after the server accepted it and while the lobby is still
                // alive.
                yield return StartCoroutine(saveFile(a_photo));
            }
        }
        // Runs on every path, so XMain.instance.lobby must exist when the reply arrives.
        XMain.instance.lobby.basicInfo.updateSelfPhoto();
        if(silentMode == false)
        {
            initDelButton();
            XMain.instance.DestroyLoading();
        }
    }

    IEnumerator uploadIOS(byte[] a_photo)
    {
        // Saves first so the CRC in upload comes from the same bytes being sent.
        yield return StartCoroutine(saveFile(a_photo));
        yield return StartCoroutine(upload(Lobby.BasicInfo.playerName, a_photo, false));
    }

    public void getMoloPic(string a_moloKey)
    {
        StartCoroutine(uploadMoLo(a_moloKey));
    }

    IEnumerator uploadMoLo(string a_moloKey)
    {
        string url = "http://pictures.example/pic/" + a_moloKey;
        WWW www = new WWW(url);
        yield return www;

        // A failed download or a missing texture sends a silent delete request for the player's
        // photo.
        if(!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            www = null;
            if(XMain.isDestroy == false && XMain.instance.lobby != null)
                StartCoroutine(upload(Lobby.BasicInfo.playerName, null, true));
            yield break;
        }

        if(null == www.texture)
        {
            www.Dispose();
            www = null;
            if(XMain.isDestroy == false && XMain.instance.lobby != null)
                StartCoroutine(upload(Lobby.BasicInfo.playerName, null, true));
            yield break;
        }

        // LoadImage replaces the 2x2 placeholder with the decoded size; the image is then scaled
        // to 128x128 and re-encoded as PNG.
        Texture2D tex = new Texture2D(2, 2);
        tex.LoadImage(www.bytes);
        TextureScale.Bilinear(tex, 128, 128);
        var imgBytes = tex.EncodeToPNG();

        string path = RentetiaUtility.GetDocFileName(string.Empty) + "/Photo";
        DirectoryInfo di = new DirectoryInfo(path);
        if(di != null)
        {
            string localFile = Path.Combine(di.FullName, Lobby.BasicInfo.playerName);
            string crc32File = RentetiaUtility.getCRC32(localFile);
            string crc32Bytes = RentetiaUtility.getCRC32(imgBytes);

            // A CRC equal to the local file's means the picture is unchanged: only the lobby photo
            // is refreshed, with no save or upload.
            if(!string.IsNullOrEmpty(crc32File) && crc32File.Equals(crc32Bytes))
            {
                www.Dispose();
                www = null;
                if(XMain.isDestroy == false && XMain.instance.lobby != null && XMain.instance.lobby.basicInfo != null)
                    XMain.instance.lobby.basicInfo.updateSelfPhoto();
                yield break;
            }
        }

        if(XMain.isDestroy == false && XMain.instance.lobby != null)
        {
            // Saved before the silent upload so its CRC matches imgBytes.
            yield return StartCoroutine(saveFile(imgBytes));
            yield return StartCoroutine(upload(Lobby.BasicInfo.playerName, imgBytes, true));
        }

        www.Dispose();
        www = null;
    }

    public static string getInstallSourceString()
    {
        try
        {
            AndroidJNI.AttachCurrentThread();
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using (AndroidJavaClass class1 = new AndroidJavaClass("com.obravo.unitysmsmanager.UnityImagePicker"))
                    {
                        AndroidJavaObject obj1 = class1.CallStatic<AndroidJavaObject>("GetImagePickerInst");
                        obj1.CallStatic("Init", activity);
                        // Asks the native helper for the channel, passing a system message, then
                        // strips slashes and trims; any exception yields an empty string.
                        return obj1.Call<string>("getChannel", RentetiaUtility.GetSystemMsg(25304)).Replace("/", string.Empty).Trim();
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log ("getInstallSourceString Error:" + e.ToString());
        }

        return string.Empty;
    }
}
}

/*
 * Shows a picture advertisement whose image is cached under an AD folder in the document path.
 * loadPicAD stores the image and click URLs, takes the cache file name from the text after the
 * last slash, activates this object and starts Load. Load uses the cached file only when its CRC
 * matches the CRC recorded for that name; otherwise it downloads into the cache and checks again.
 * Clicking the picture opens the click URL when store points are enabled, and close hides
 * everything and clears the stored state.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.IO;
using Utility;
using System;

namespace Public
{
    public class PictureAD : MonoBehaviour {
        public UITexture picAD;
        public GameObject btnClose;

        private string m_urlPic;
        private string m_urlClick;
        private string filename;

        void Start()
        {
            //直接開啟瀏覽器
            if (picAD != null)
            {
                UIEventListener.Get(picAD.gameObject).onClick = delegate(UnityEngine.GameObject go)
                {
                    //PicAD有URL連結, 並且 顯示商店按鈕
                    if (!string.IsNullOrEmpty(m_urlClick) && RentetiaUtility.m_UseStorePoint)
                    {
                        Application.OpenURL(m_urlClick);
                        close();
                    }
                };
            }           

            if (btnClose != null)
            {
                UIEventListener.Get(btnClose).onClick = delegate(GameObject go)
                {
                    close();
                };
            }
        }

        public void loadPicAD(string picURL, string clickURL)
        {
            m_urlPic = picURL;
            m_urlClick = clickURL;
            // A URL ending in "/a/b.png" gives "b.png". A URL with no slash keeps the whole
            // string, since LastIndexOf returns -1 and Substring starts at 0.
            filename = m_urlPic.Substring(m_urlPic.LastIndexOf("/") + 1);
            //初始化
            picAD.gameObject.SetActive(false);
            gameObject.SetActive(true);

            StartCoroutine(Load());
        }

        /// <summary>
        /// 本地文件名
        /// </summary>
        /// <returns></returns>
        string getLocalFile()
        {
            try
            {
                // Any null returned from here tells Load the cache is unusable and a download is
                // needed.
                if (string.IsNullOrEmpty(filename))
                {
                    return null;
                }

                // Ensures the AD folder exists before it is read here or written by downloadFile.
                CreateDir();
                //位置
                string path = RentetiaUtility.GetDocFileName(string.Empty) + "/AD";
                DirectoryInfo di = new DirectoryInfo(path);
                if (di == null)
                {
                    return null;
                }

                string localFile = Path.Combine(di.FullName, filename);
                if (!File.Exists(localFile))
                {
                    return null;
                }

                //獲取當前Pic的CRC
                string currentCRC = RentetiaUtility.getCRC32(localFile);

                //從配置文件中獲取對應CRC
                string pconfigCRC = RentetiaUtility.getCRC32inVer(filename);

                // A file whose CRC differs from the recorded one is treated as absent, so it gets
                // downloaded again.
                if (!currentCRC.Equals(pconfigCRC))
                {
                    return null;
                }

                return "file://" + localFile;
            }
            catch
            {
                // Any exception while checking also yields null, which leads to a download.
                return null;
            }
        }

        public IEnumerator Load()
        {
            string url = getLocalFile();
            if (string.IsNullOrEmpty(url))
            {
                // Waits for the download coroutine to finish before checking again. If the
                // download failed or the CRC still differs, url stays null.
                yield return StartCoroutine(downloadFile());
                url = getLocalFile();
            }

            var w = new WWW(url);
            while (!w.isDone)
            {
                yield return w;
            }

            // A load error closes the ad instead of showing an empty picture.
            if (!string.IsNullOrEmpty(w.error))
            {
                close();
            }
            else
            {
                picAD.gameObject.SetActive(true);
                picAD.mainTexture = w.texture;
                // Resizes the widget to the texture's pixel dimensions.
                picAD.MakePixelPerfect();
            }

            w.Dispose();
            w = null;
        }

        void close()
        {
            // Clearing filename and both URLs means a later loadPicAD must supply them again.
            gameObject.SetActive(false);
            picAD.gameObject.SetActive(false);
            m_urlPic = null;
            m_urlClick = null;
            filename = null;
        }

        void CreateDir()
        {
            //位置
            string path = RentetiaUtility.GetDocFileName(string.Empty) + "/AD";

            try
            {
                if (!Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }
            }
            catch (Exception)
            {
                // A failure to create the folder only shows a message; getLocalFile then returns
                // null if the file cannot be found.
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12236));
            }
        }

        public IEnumerator downloadFile()
        {
            var w = new WWW(m_urlPic);

            while (!w.isDone)
            {
                yield return w;
            }
            // On a network error nothing is written, so the caller's second getLocalFile returns
            // null.
            if (!string.IsNullOrEmpty(w.error))
            {
                w.Dispose();
                w = null;
                yield break;
            }
            //儲存目錄
            string path = RentetiaUtility.GetDocFileName(string.Empty) + "/AD";
            DirectoryInfo di = new DirectoryInfo(path);
            if (di == null)
            {
                w.Dispose();
                w = null;
                yield break;
            }

            //本地檔案
            string localFile = System.IO.Path.Combine(di.FullName, filename);

            try
            {
                //刪除檔案
                System.IO.File.Delete(localFile);

                System.IO.FileStream _FileStream = new System.IO.FileStream(localFile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                //寫檔案
                _FileStream.Write(w.bytes, 0, w.bytes.Length);
                //關閉檔案
                _FileStream.Close();
            }
            catch (System.IO.IOException e)
            {
                Debug.Log(e.ToString());
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12054));
            }
            catch (System.Exception uae)
            {
                Debug.Log(uae.ToString());
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(12236));
            }
            
            w.Dispose();
            w = null;
            
        }
    }
}

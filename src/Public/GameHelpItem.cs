/*
 * Loads one help page image into its UITexture on demand. Load builds a file name from the help
 * screen's name and this page's name, compares the CRC32 of the local copy in the documents
 * GameHelp folder with the listed value while stepping RentetiaUtility's shared baseUrlIndex
 * through baseUrl, downloads when they differ, then reads the local file into the texture.
 * inCreate blocks a second load and blocks Clear while loading; hasDownLoad makes OnGUI draw a
 * centered download message.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Utility;

namespace Public
{
    public class GameHelpItem : MonoBehaviour
    {
		private bool hasDownLoad=false;
		private bool inCreate=false;

		private GUIStyle centeredStyle;

        void Start()
        {
        }

        void Update()
        {
        } 

        void OnDestroy()
        {
            Clear();
        }

        private UITexture _texture;
        /// <summary>
        /// Looks up the UITexture lazily and caches it once found.
        /// </summary>
        private UITexture texture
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
        public void StartLoading()
        {
            if (texture == null)
                return;

            // Nothing to do when an image is already shown or a load is running.
            if (texture.mainTexture != null)
                return;

			if (inCreate)
				return;

            StartCoroutine(Load());
        }

        public void Clear()
        {
            if (texture == null)
                return;

			// Clearing is skipped during a load, so a page finishes loading even after it is
			// centered away.
			if (inCreate)
				return;
            
            texture.mainTexture = null;
        }

        private void CreateDir()
		{
			string path = RentetiaUtility.GetDocFileName(string.Empty) + "/GameHelp";
			try
			{
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
			}
			catch
			{
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(12236), null, null, MsgBoxType.MsgBoxType_Ok);
			}
		}

		private string filename;

        public IEnumerator Load()
        {
			inCreate = true;
			if(string.IsNullOrEmpty(filename))
			{
				// The name is computed once: great-grandparent name plus page name, with "(Clone)"
				// and "MLG" removed; e.g. "HelpMLG(Clone)" and "01" give "Help01".
				filename = transform.parent.parent.parent.name+ this.name;
				filename = filename.Replace("(Clone)",string.Empty);
				filename = filename.Replace("MLG",string.Empty);
			}
			CreateDir();
			string path = RentetiaUtility.GetDocFileName(string.Empty) + "/GameHelp";
			DirectoryInfo di = new DirectoryInfo(path);
			if(di == null)
			{
				inCreate = false;
				yield break;
			}

			string fullName = Path.Combine(di.FullName, filename+".png");

			// Every index is visited; once a download makes the local hash match, later indices
			// skip downloading.
			RentetiaUtility.baseUrlIndex = 0;
			while (RentetiaUtility.baseUrlIndex < RentetiaUtility.baseUrl.Length)
			{
				string hash = RentetiaUtility.getCRC32(fullName);
				if(!hash.Equals(RentetiaUtility.getCRC32inVer(filename+".png")))
				{
					this.hasDownLoad = true;
					 yield return StartCoroutine(downloadFile());
				}
				
				RentetiaUtility.baseUrlIndex++;
			}

			this.hasDownLoad=false;
			
			// The local copy is read whatever the downloads did; on a read error the texture stays
			// empty.
			WWW www = new WWW ("file://" + fullName);
			while (!www.isDone) { 
				yield return www;
			}
			
			if (string.IsNullOrEmpty(www.error)) {

				texture.mainTexture = www.texture;
			}
			
			www.Dispose();
			www = null;
			inCreate=false;
        }
		
		public IEnumerator downloadFile()
		{
			// The URL comes from the asset bundle name for "GameHelp/" plus the file name, with
			// ".unity3d" swapped for ".png".
			string url = RentetiaUtility.getAssetbundleName("GameHelp/"+filename);
			url=url.Replace(".unity3d",".png");
            Debug.Log("url.png("+url+")");
			WWW www = new WWW (url);
			while (!www.isDone) { 
				yield return www;
			}
			
			// A failed download leaves any existing local file untouched.
			if (!string.IsNullOrEmpty(www.error)) {
				www.Dispose();
				www = null;
				yield break;
			}
			string path = RentetiaUtility.GetDocFileName(string.Empty) + "/GameHelp";
			DirectoryInfo di = new DirectoryInfo(path);
			if(di == null)
			{
				www.Dispose();
				www = null;
				yield break;
			}
			
			string localFile = Path.Combine(di.FullName, filename+".png");
			try
			{
				// The old file is deleted before writing; IO errors show message 12054 and other
				// errors message 12236.
				File.Delete(localFile);
				FileStream _FileStream = new FileStream(localFile, FileMode.Create, FileAccess.ReadWrite);
				_FileStream.Write(www.bytes, 0, www.bytes.Length);
				_FileStream.Close();
			}
			catch (IOException e)
			{
				Debug.Log(e.ToString());
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(12054), null, null, MsgBoxType.MsgBoxType_Ok);
			}
			catch (System.Exception uae)
			{
				Debug.Log(uae.ToString());
				UIMsgBox.Show(Utility.RentetiaUtility.GetSystemMsg(12236), null, null, MsgBoxType.MsgBoxType_Ok);
			}
			
			www.Dispose();
			www = null;
		}

		private void OnGUI()
		{
			if (hasDownLoad)
			{
				// The Label style is fetched from the skin once and centered; drawing is skipped
				// until a skin is available.
				if (centeredStyle == null)
				{
					if (GUI.skin == null)
						return;

					centeredStyle = GUI.skin.GetStyle("Label");
					if (centeredStyle == null)
						return;

					centeredStyle.alignment = TextAnchor.MiddleCenter;
				}
				string str = "<size=32>"+RentetiaUtility.GetSystemMsg(25173)+"</size>";
				// The 400 by 200 box starts 180 pixels left of and 60 above the screen center.
				GUI.Label(new Rect(Screen.width / 2 - 180, Screen.height / 2 - 60, 400, 200),str);
			}
		}
    }
}

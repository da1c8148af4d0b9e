/*
 * Caches Facebook profile pictures by id and maps player nicknames to those ids. getFBPicture
 * returns a texture only once its download has succeeded; otherwise it starts or restarts a
 * coroutine download and returns null, so callers poll until a texture arrives. Both caches are
 * bounded. The nickname map drops up to 100 entries once it holds more than 1000, and the picture
 * list evicts its oldest entry when it reaches 200.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Public
{
    public class PictureDB : MonoBehaviour {
        private FBPictureMission ima;
        private ArrayList datalist = new ArrayList();
        private Hashtable nickToFBID = new Hashtable();

        public void buildNickToFBID(string nick, string fbid) {
            if (nickToFBID.Count > 1000) {
                ArrayList remove_keys = new ArrayList();
                // Hashtable enumeration is not in insertion order, so the 100 removed entries are
                // arbitrary rather than the oldest.
                foreach (DictionaryEntry key in nickToFBID)
                {
                    remove_keys.Add(key.Key);
                    if (remove_keys.Count >= 100)
                    {
                        break;
                    }
                }
                // Keys are collected first because removing entries while enumerating the
                // Hashtable would throw.
                foreach (object remove_key in remove_keys)
                {
                    nickToFBID.Remove(remove_key);
                }
            }
            // An existing nickname keeps its first id, and later ids for it are ignored.
            if (!nickToFBID.ContainsKey(nick))
                nickToFBID.Add(nick, fbid);
        }
        public Texture2D getFBPictureByNick(string nick) {
            if (nickToFBID.ContainsKey(nick)) {
                return getFBPicture((string)nickToFBID[nick]);
            }
            return null;
        }
        public Texture2D getFBPicture(string fbid) {
            if (fbid == null) return null;
                for (int i = 0; i < datalist.Count; i++) {
                    ima = (FBPictureMission)datalist[i];
                    if (ima.facebookID.Equals(fbid)) {
                        if (ima.succeed) {
                            return ima.data;
                        } else {
                            // An entry that neither succeeded nor is in progress had a failed
                            // download, which is retried on this call.
                            if (!ima.progressing) {
                                StartCoroutine(downloadPicture(ima));
                            }
                            return null;
                        }
                    }
                }
                // need to download it
                if (datalist.Count >= 200) {
                    ima = (FBPictureMission)datalist[0];
                    ima.data = null;
                    datalist.RemoveAt(0);
                }
                FBPictureMission newima = new FBPictureMission();
                newima.facebookID = fbid;
                datalist.Add(newima);
                StartCoroutine(downloadPicture(newima));
            return null;
        }
        IEnumerator downloadPicture(FBPictureMission mission) {
            mission.progressing = true;

            // Requests a 160x160 picture for the id, then resumes when the request finishes.
            WWW www = new WWW("http://graph.facebook.com/" + mission.facebookID + "/picture?width=160&height=160");
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error)) {
                try {
                    // If allocation fails, data stays null, succeed stays false and a later
                    // getFBPicture call retries.
                    mission.data = new Texture2D(128, 128, TextureFormat.DXT1, false);
                } catch {
                    //OUT OF MEMORY
                    mission.data = null;
                }
                if (mission.data != null) {
                    www.LoadImageIntoTexture(mission.data);
                    mission.succeed = true;
                }
            }
            // Cleared after both success and failure, which lets getFBPicture retry a failed
            // download.
            mission.progressing = false;
        }

        public bool HasPlayerFacebookID(string PlayerName)
        {
            return nickToFBID.ContainsKey(PlayerName);
        }
    }

    public class FBPictureMission
    {
        public bool succeed = false;
        public Texture2D data;
        public bool progressing = false;
        public string facebookID = string.Empty;
    }
}

/*
 * Caches profile pictures by account ID, with a nick-to-ID map so callers can look pictures up by
 * player name. getFBPicture is meant to be polled: it returns the texture once a download has
 * succeeded, and otherwise returns null, starting a coroutine download if none is running.
 * downloadPicture builds a Twitter or Facebook Graph URL from the ID and loads the response into
 * the mission's texture. Both caches are bounded: the nick map drops up to 100 entries once it
 * holds over 1000, and the picture list evicts its oldest entry at 200.
 */
namespace Lobby
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class PictureDB : MonoBehaviour
    {
        /// <summary>
        /// Scratch field that getFBPicture reuses while scanning; after a call it holds the last
        /// mission looked at.
        /// </summary>
        private FBPictureMission ima;
        private static Dictionary<string, int> so;
        /// <summary>
        /// FBPictureMission entries in insertion order, so index 0 is always the oldest and the one
        /// evicted.
        /// </summary>
        private ArrayList datalist = new ArrayList();
        private Hashtable nickToFBID = new Hashtable();

        public void buildNickToFBID(string nick, string fbid)
        {
            Debug.Log("buildNickToFBID(" + nick + " , " + fbid + " )");
            // Over 1000 entries, the first 100 in Hashtable enumeration order are removed; that
            // order is not insertion order, so which nicks go is unspecified. Keys are collected
            // first because removing while enumerating the Hashtable throws.
            if (this.nickToFBID.Count > 0x3e8)
            {
                int num = 0;
                ArrayList keys = new ArrayList();
                foreach (DictionaryEntry entry in this.nickToFBID)
                {
                    keys.Add(entry.Key);
                    if (++num >= 100)
                    {
                        break;
                    }
                }
                foreach (object key in keys)
                {
                    this.nickToFBID.Remove(key);
                }
            }
            // A nick that is already mapped keeps its first ID; later calls with a different ID
            // are ignored.
            if (!this.nickToFBID.ContainsKey(nick))
            {
                this.nickToFBID.Add(nick, fbid);
            }
        }

        public Texture2D getFBPicture(string fbid)
        {
            if (fbid == null)
            {
                Debug.Log("getFBPicture() fbid == null");
                return null;
            }
            for (int i = 0; i < this.datalist.Count; i++)
            {
                this.ima = (FBPictureMission) this.datalist[i];
                if (this.ima.facebookID.Equals(fbid))
                {
                    if (this.ima.succeed)
                    {
                        return this.ima.data;
                    }
                    // A failed download ends with both succeed and progressing false, so the next
                    // poll for that ID starts it again.
                    if (!this.ima.progressing)
                    {
                        base.StartCoroutine(this.downloadPicture(this.ima));
                    }
                    return null;
                }
            }
            // At 200 entries the oldest mission is dropped before the new one is added, so the
            // list never grows past 200.
            if (this.datalist.Count >= 200)
            {
                this.ima = (FBPictureMission) this.datalist[0];
                this.ima.data = null;
                this.datalist.RemoveAt(0);
            }
            FBPictureMission mission = new FBPictureMission {
                facebookID = fbid
            };
            this.datalist.Add(mission);
            base.StartCoroutine(this.downloadPicture(mission));
            return null;
        }

        private IEnumerator downloadPicture(FBPictureMission mission)
        {
            mission.progressing = true;
            Debug.Log("downloadPicture(" + mission.facebookID + " )");
            // The ID must contain a '-': parts[0] selects the service and parts[1] is the account
            // ID placed in the URL, e.g. "5-name" gives the Twitter profile image URL.
            string[] parts = mission.facebookID.Split(new char[] { '-' });
            string url;
            switch (parts[0])
            {
                case "5":
                    url = string.Format("http://twitter.com/{0}/profile_image?size=bigger", parts[1]);
                    break;
                default:
                    url = string.Format("http://graph.facebook.com/{0}/picture?width=128", parts[1]);
                    break;
            }
            MonoBehaviour.print(mission.facebookID + ":" + url);
            WWW request = new WWW(url);
            yield return request;
            // The texture is filled and succeed set only when the request finished without error;
            // progressing is cleared in both cases.
            if (request.isDone && string.IsNullOrEmpty(request.error))
            {
                request.LoadImageIntoTexture(mission.data);
                mission.succeed = true;
            }
            mission.progressing = false;
        }

        public Texture2D getFBPictureByNick(string nick)
        {
            if (this.nickToFBID.ContainsKey(nick))
            {
                return this.getFBPicture((string) this.nickToFBID[nick]);
            }
            return null;
        }

        public bool HasPlayerFacebookID(string PlayerName)
        {
            return this.nickToFBID.ContainsKey(PlayerName);
        }

        private void Start()
        {
        }

        private void Update()
        {
        }
    }
}

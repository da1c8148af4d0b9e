// Stand-in for Unity's coroutine types (the engine is not rebuilt): Coroutine (a script's IEnumerator
// resumed by the player's frame loop), the yield instructions WaitForSeconds (game time) and
// WaitForEndOfFrame, and WWW/WWWForm: file:// and loopback http:// URLs load for real on a background
// task; other hosts are unreachable from here (the program never reaches outside this machine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Routine, Custom }

        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_routine;
        internal readonly string m_name;
        internal bool m_done;
        internal Wait m_wait;
        internal int m_frame;                // the frame of the last yield
        internal float m_resumeAt;           // WaitForSeconds
        internal Coroutine m_child;          // a nested IEnumerator or yielded Coroutine
        internal bool m_childNested;
        internal CustomYieldInstruction m_custom;
        readonly List<Coroutine> m_waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            m_owner = owner;
            m_routine = routine;
            m_name = name;
        }

        // Runs the routine up to its next yield and records what it waits for.
        internal void Step()
        {
            if (m_done)
            {
                return;
            }
            bool more;
            try
            {
                more = m_routine.MoveNext();
            }
            catch (Exception e)
            {
                Player.LogException(e);
                more = false;
            }
            if (m_done)
            {
                return;
            }
            if (!more)
            {
                Finish(false);
                return;
            }
            object y = m_routine.Current;
            m_frame = Time.frameCount;
            m_wait = Wait.NextFrame;
            m_child = null;
            m_custom = null;
            if (y is WaitForSeconds)
            {
                m_wait = Wait.Seconds;
                m_resumeAt = Time.time + ((WaitForSeconds)y).m_seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                m_wait = Wait.EndOfFrame;
            }
            else if (y is CustomYieldInstruction)
            {
                m_wait = Wait.Custom;
                m_custom = (CustomYieldInstruction)y;
            }
            else if (y is IEnumerator || y is Coroutine)
            {
                Coroutine child = y as Coroutine;
                m_childNested = child == null;
                if (child == null)
                {
                    child = m_owner.StartRoutine((IEnumerator)y, null);
                }
                if (child != null && !child.m_done && !m_done)
                {
                    m_wait = Wait.Routine;
                    m_child = child;
                    child.m_waiters.Add(this);
                }
            }
        }

        // Whether the frame loop resumes it now (endOfFrame: the pass after LateUpdate).
        internal bool Due(bool endOfFrame)
        {
            if (m_done)
            {
                return false;
            }
            switch (m_wait)
            {
                case Wait.EndOfFrame:
                    return endOfFrame;
                case Wait.Seconds:
                    return !endOfFrame && m_frame < Time.frameCount && Time.time >= m_resumeAt;
                case Wait.Custom:
                    return !endOfFrame && m_frame < Time.frameCount && !m_custom.keepWaiting;
                case Wait.Routine:
                    return false;
                default:
                    return !endOfFrame && m_frame < Time.frameCount;
            }
        }

        internal void Stop()
        {
            if (!m_done)
            {
                Finish(true);
            }
        }

        // A finished routine resumes those waiting for it at once; a stopped one lets them go on next frame.
        void Finish(bool stopped)
        {
            m_done = true;
            m_owner.m_coroutines.Remove(this);
            if (stopped && m_child != null && m_childNested)
            {
                m_child.Stop();
            }
            foreach (Coroutine w in m_waiters.ToArray())
            {
                if (w.m_child != this || w.m_done)
                {
                    continue;
                }
                w.m_child = null;
                if (stopped)
                {
                    w.m_wait = Wait.NextFrame;
                    w.m_frame = Time.frameCount;
                }
                else
                {
                    w.Step();
                }
            }
            m_waiters.Clear();
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        readonly List<KeyValuePair<string, byte[]>> m_files = new List<KeyValuePair<string, byte[]>>();
        readonly List<string[]> m_fileInfo = new List<string[]>();
        readonly string m_boundary = "----UnityForm" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value)
        {
            m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_files.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
            m_fileInfo.Add(new string[] { fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream" });
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = m_files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + m_boundary + "\"";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                if (m_files.Count == 0)
                {
                    List<string> pairs = m_fields.ConvertAll(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value));
                    return Encoding.UTF8.GetBytes(string.Join("&", pairs));
                }
                MemoryStream ms = new MemoryStream();
                foreach (KeyValuePair<string, string> f in m_fields)
                {
                    Write(ms, "--" + m_boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                }
                for (int i = 0; i < m_files.Count; i++)
                {
                    Write(ms, "--" + m_boundary + "\r\nContent-Disposition: form-data; name=\"" + m_files[i].Key + "\"; filename=\""
                        + m_fileInfo[i][0] + "\"\r\nContent-Type: " + m_fileInfo[i][1] + "\r\n\r\n");
                    ms.Write(m_files[i].Value, 0, m_files[i].Value.Length);
                    Write(ms, "\r\n");
                }
                Write(ms, "--" + m_boundary + "--\r\n");
                return ms.ToArray();
            }
        }

        static void Write(MemoryStream ms, string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            ms.Write(b, 0, b.Length);
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        readonly string m_url;
        volatile bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;
        Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>();

        public WWW(string url) : this(url, (byte[])null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_url = url;
            Uri uri;
            if (!Uri.TryCreate(Redirect(url), UriKind.Absolute, out uri))
            {
                Fail("malformed URL");
            }
            else if (uri.IsFile)
            {
                Task.Run(() => LoadFile(uri.LocalPath));
            }
            else if ((uri.Scheme == "http" || uri.Scheme == "https") && uri.IsLoopback)
            {
                Task.Run(() => LoadHttp(uri, postData, headers));
            }
            else
            {
                Fail("unreachable");
            }
        }

        void Fail(string error)
        {
            m_error = error;
            m_done = true;
        }

        // The setting GAMES_HOSTS ("from=to,...", each host or host:port) points fixed addresses that the
        // scripts name at this machine (over plain HTTP); by default GASH's test server goes to 127.0.0.1:40005.
        static string Redirect(string url)
        {
            string map = Environment.GetEnvironmentVariable("GAMES_HOSTS");
            if (string.IsNullOrEmpty(map))
                map = "203.0.113.10:40005=127.0.0.1:40005";
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                return url;
            foreach (string pair in map.Split(','))
            {
                string[] fromTo = pair.Split('=');
                if (fromTo.Length != 2)
                    continue;
                string from = fromTo[0].Trim();
                if (!string.Equals(from, uri.Authority, StringComparison.OrdinalIgnoreCase) && !string.Equals(from, uri.Host, StringComparison.OrdinalIgnoreCase))
                    continue;
                string[] to = fromTo[1].Trim().Split(':');
                UriBuilder b = new UriBuilder(uri);
                b.Scheme = "http"; // the stand-ins on this machine speak plain HTTP
                b.Host = to[0];
                if (to.Length > 1)
                    b.Port = int.Parse(to[1]);
                return b.Uri.ToString();
            }
            return url;
        }

        void LoadFile(string path)
        {
            try
            {
                m_bytes = File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                m_error = "Couldn't open file " + path + ": " + e.Message;
            }
            m_done = true;
        }

        async Task LoadHttp(Uri uri, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
                string contentType = "application/x-www-form-urlencoded";
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            contentType = h.Value;
                        }
                        else
                        {
                            request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                }
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using (HttpResponseMessage response = await s_http.SendAsync(request))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync();
                    Dictionary<string, string> rh = new Dictionary<string, string>();
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
                    {
                        rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    }
                    m_responseHeaders = rh;
                    if (!response.IsSuccessStatusCode)
                    {
                        m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
            m_done = true;
        }

        public override bool keepWaiting
        {
            get { return !m_done; }
        }

        public bool isDone
        {
            get { return m_done; }
        }

        /// <summary>
        /// Only 0 until the load is done and 1 after it; Unity reports the fractions in between
        /// while it downloads.
        /// </summary>
        public float progress
        {
            get { return m_done ? 1f : 0f; }
        }

        public string url
        {
            get { return m_url; }
        }

        public string error
        {
            get { return m_done ? m_error : null; }
        }

        public byte[] bytes
        {
            get { return m_done ? m_bytes : new byte[0]; }
        }

        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                LoadImageIntoTexture(t);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (tex != null && m_done && m_error == null)
            {
                tex.LoadImage(m_bytes);
            }
        }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            // The clip is made from the URL's file name with zero samples, and the downloaded
            // bytes are never decoded, whereas Unity builds the clip from the downloaded audio
            // data.
            return AudioClip.Create(Path.GetFileNameWithoutExtension(m_url), 0, 1, 44100, stream);
        }

        public AudioClip GetAudioClip(bool threeD)
        {
            return GetAudioClip(threeD, false);
        }

        /// <summary>
        /// Empty here, so a load that is still running on its background task is not cancelled and
        /// keeps running until it ends, whereas Unity's Dispose aborts a download that is still in
        /// progress.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

// Stand-in for the game's picture service and the web pictures the client reads (not reached): a small HTTP
// server on 127.0.0.1. POST /getimg.ashx takes the form field "json" ({type, nickMD5, ...}) and the file
// "fileUpload": UpLoadHeadIMG keeps the file under nickMD5 (no file: removes it) and answers "1";
// DownLoadHeadIMG answers the kept file, or "0". Any GET answers the picture put at its path (Put), else 404.
// Built into the GameServer program (--pictures PORT); GAMES_HOSTS points the client's picture hosts at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    public class PictureServer : HttpServer
    {
        readonly Dictionary<string, byte[]> m_Heads = new Dictionary<string, byte[]>();
        readonly Dictionary<string, byte[]> m_Files = new Dictionary<string, byte[]>();

        // a picture that GET path answers
        public void Put(string path, byte[] picture)
        {
            lock (m_Files) m_Files[path] = picture;
        }

        // the head photo kept for nickMD5, or null
        public byte[] Head(string nickMD5)
        {
            lock (m_Heads) return m_Heads.ContainsKey(nickMD5) ? m_Heads[nickMD5] : null;
        }

        public void PutHead(string nickMD5, byte[] picture)
        {
            lock (m_Heads) m_Heads[nickMD5] = picture;
        }

        // requests as "METHOD path json" (a posted file adds " +file")
        protected override byte[] Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            if (request.HttpMethod != "POST")
            {
                Log("GET " + path);
                lock (m_Files) return m_Files.ContainsKey(path) ? m_Files[path] : null;
            }
            MemoryStream body = new MemoryStream();
            request.InputStream.CopyTo(body);
            Dictionary<string, byte[]> fields = Fields(request.ContentType ?? string.Empty, body.ToArray());
            string json = fields.ContainsKey("json") ? Encoding.UTF8.GetString(fields["json"]) : "{}";
            byte[] file = fields.ContainsKey("fileUpload") ? fields["fileUpload"] : null;
            Log("POST " + path + " " + json + (file != null ? " +file" : string.Empty));
            if (path != "/getimg.ashx")
            {
                return null;
            }
            JsonElement data = JsonDocument.Parse(json).RootElement;
            string type = data.GetProperty("type").GetString();
            string nick = data.GetProperty("nickMD5").GetString();
            lock (m_Heads)
            {
                if (type == "UpLoadHeadIMG")
                {
                    if (file != null && file.Length > 0)
                        m_Heads[nick] = file;
                    else
                        m_Heads.Remove(nick);
                    return Encoding.UTF8.GetBytes("1");
                }
                if (type == "DownLoadHeadIMG")
                {
                    return m_Heads.ContainsKey(nick) ? m_Heads[nick] : Encoding.UTF8.GetBytes("0");
                }
            }
            return Encoding.UTF8.GetBytes("0");
        }

        // the fields of a url-encoded or multipart form
        static Dictionary<string, byte[]> Fields(string contentType, byte[] body)
        {
            Dictionary<string, byte[]> fields = new Dictionary<string, byte[]>();
            int b = contentType.IndexOf("boundary=", StringComparison.Ordinal);
            if (b < 0)
            {
                foreach (string pair in Encoding.UTF8.GetString(body).Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0)
                        fields[Uri.UnescapeDataString(pair.Substring(0, eq))] = Encoding.UTF8.GetBytes(Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' ')));
                }
                return fields;
            }
            byte[] boundary = Encoding.UTF8.GetBytes("--" + contentType.Substring(b + 9).Trim('"'));
            int pos = IndexOf(body, boundary, 0);
            while (pos >= 0)
            {
                int start = pos + boundary.Length + 2;
                int next = IndexOf(body, boundary, start);
                if (next < 0)
                    break;
                int headEnd = IndexOf(body, Encoding.UTF8.GetBytes("\r\n\r\n"), start);
                string head = Encoding.UTF8.GetString(body, start, headEnd - start);
                int n = head.IndexOf("name=\"", StringComparison.Ordinal) + 6;
                string name = head.Substring(n, head.IndexOf('"', n) - n);
                byte[] value = new byte[next - 2 - (headEnd + 4)];
                Array.Copy(body, headEnd + 4, value, 0, value.Length);
                fields[name] = value;
                pos = next;
            }
            return fields;
        }

        static int IndexOf(byte[] data, byte[] part, int from)
        {
            for (int i = from; i <= data.Length - part.Length; i++)
            {
                int k = 0;
                while (k < part.Length && data[i + k] == part[k])
                    k++;
                if (k == part.Length)
                    return i;
            }
            return -1;
        }
    }
}

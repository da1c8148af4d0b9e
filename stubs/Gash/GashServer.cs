// Stand-in for GASH's payment server (a billing service, not reached): a small HTTP server on 127.0.0.1 that
// answers the client's JSON posts as GASH_API reads them. /Info lists the products it is given; /UserPin (a
// point card) and /ResBuy (a purchase) answer unpaid (RetID 0, "unpaid") unless a test's own call pays the
// next one. Built into the GameServer program (--gash PORT); GAMES_HOSTS points the client at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class GashServer
    {
        // the products /Info lists: a JSON array of GASH items (Item, Name, Currency, Price, About, Count)
        public string Products = "[]";

        readonly List<string> m_Requests = new List<string>();
        HttpListener m_Listener;
        Thread m_Thread;
        int m_Port;
        bool m_PayNextBuy;

        // the requests so far, as "path body"
        public List<string> Requests
        {
            get { lock (m_Requests) return new List<string>(m_Requests); }
        }

        // listens on 127.0.0.1:port (0: a free port); returns the port
        public int Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            m_Port = port;
            m_Listener = new HttpListener();
            m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            m_Listener.Start();
            m_Thread = new Thread(Serve) { IsBackground = true, Name = "GashServer" };
            m_Thread.Start();
            return port;
        }

        public void Stop()
        {
            if (m_Listener != null)
            {
                m_Listener.Close();
                m_Listener = null;
            }
        }

        // For tests only: the next purchase is paid.
        public void PayNextBuyForTest()
        {
            m_PayNextBuy = true;
        }

        void Serve()
        {
            HttpListener listener = m_Listener;
            while (listener != null && listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                string path = context.Request.Url.AbsolutePath;
                lock (m_Requests)
                {
                    m_Requests.Add(path + " " + body);
                }
                string answer = Answer(path);
                byte[] bytes = Encoding.UTF8.GetBytes(answer ?? string.Empty);
                context.Response.StatusCode = answer != null ? 200 : 404;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        string Answer(string path)
        {
            switch (path)
            {
                case "/Info":
                    return "{\"RetID\":1,\"RetStr\":\"\",\"Get_BannerImgURL\":\"\",\"Get_Res\":" + Products + "}";
                case "/UserPin":
                    return "{\"RetID\":0,\"RetStr\":\"unpaid\"}";
                case "/ResBuy":
                    if (!m_PayNextBuy)
                        return "{\"RetID\":0,\"RetStr\":\"unpaid\"}";
                    m_PayNextBuy = false;
                    return "{\"RetID\":1,\"Get_URL\":\"http://127.0.0.1:" + m_Port + "/Paid\"}";
            }
            return null;
        }
    }
}

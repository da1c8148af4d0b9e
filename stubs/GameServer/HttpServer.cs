// The HTTP side of the server stand-ins (GashServer, PictureServer): listens on 127.0.0.1, keeps the requests,
// and answers each with what Answer gives (null: 404).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public abstract class HttpServer
    {
        protected readonly List<string> m_Requests = new List<string>();
        protected int m_Port;
        HttpListener m_Listener;

        // the requests so far, as each server writes them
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
            new Thread(Serve) { IsBackground = true, Name = GetType().Name }.Start();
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

        protected void Log(string request)
        {
            lock (m_Requests) m_Requests.Add(request);
        }

        // the answer's bytes, or null for 404
        protected abstract byte[] Answer(HttpListenerContext context);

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
                byte[] answer;
                try
                {
                    answer = Answer(context);
                }
                catch (Exception)
                {
                    answer = null;
                }
                context.Response.StatusCode = answer != null ? 200 : 404;
                answer = answer ?? new byte[0];
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }
    }
}

// Stand-in for the game server (the server is not rebuilt): a plain TCP server on 127.0.0.1 that speaks
// the framing the client's CSocket/CConnectManager read and write, and sends only what it is told to send.
//   frame, both ways:  [length 3 bytes big-endian][payload]
//   client -> server:  112 handshake, 113 reconnect, 31 svc recvNum(2) life(2) join, 32 svc leave, 33 log out,
//                      30 svc seq(2) body service data, 255 keep-alive, 49 / 40 far-player greeting / relay
//   server -> client:  [112][serial 4B][random 4B], [113], [34][svc][next expected seq] after a re-join,
//                      [30][svc 2B][seq 2B][body] with per-service seq 1,2,...,60000,1,... (0 = broadcast),
//                      [33][svc] kick, [255] keep-alive answer
// Every frame received is logged as hex. No game logic and no canned results: the bodies come from the
// caller (Send) or from a script (RunScript, see Program.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        public const int DefaultPort = 9580;
        public const int MaxSeq = 60000;

        private TcpListener m_Listener;
        private Thread m_AcceptThread;
        private volatile bool m_Running;
        private readonly object m_Lock = new object();
        private readonly List<Connection> m_Connections = new List<Connection>();
        private Connection m_Client;                                      // the link that did the last 112/113
        private readonly Dictionary<int, int> m_SendSeq = new Dictionary<int, int>();    // joined services: next seq to send
        private readonly Dictionary<int, int> m_ExpectSeq = new Dictionary<int, int>();  // next seq expected from the client
        private readonly List<byte[]> m_Received = new List<byte[]>();
        private readonly Random m_Random = new Random();
        private int m_NextSerial = 1;
        private int m_ExpectCursor;

        /// <summary>where the log goes (stdout by default; null for none)</summary>
        public TextWriter Log = Console.Out;

        public int Port { get; private set; }

        /// <summary>listens on 127.0.0.1:port (0 = any free port); returns the port</summary>
        public int Start(int port)
        {
            m_Listener = new TcpListener(IPAddress.Loopback, port);
            m_Listener.Start();
            Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
            m_Running = true;
            m_AcceptThread = new Thread(AcceptLoop);
            m_AcceptThread.IsBackground = true;
            m_AcceptThread.Start();
            Write("listening on 127.0.0.1:" + Port);
            return Port;
        }

        public void Stop()
        {
            m_Running = false;
            try
            {
                m_Listener.Stop();
            }
            catch (Exception)
            {
            }
            lock (m_Lock)
            {
                foreach (Connection c in m_Connections)
                {
                    c.Close();
                }
                m_Connections.Clear();
                m_Client = null;
            }
        }

        /// <summary>true while a client link that did the handshake is open</summary>
        public bool Connected
        {
            get
            {
                lock (m_Lock)
                {
                    return m_Client != null && m_Client.Open;
                }
            }
        }

        /// <summary>every frame payload received so far, in order (a copy)</summary>
        public List<byte[]> Received
        {
            get
            {
                lock (m_Lock)
                {
                    return new List<byte[]>(m_Received);
                }
            }
        }

        /// <summary>the bodies of the client's 30 frames on one service, in order</summary>
        public List<byte[]> ReceivedBodies(int service)
        {
            List<byte[]> bodies = new List<byte[]>();
            foreach (byte[] p in Received)
            {
                if (p.Length >= 5 && p[0] == 30 && ((p[1] << 8) | p[2]) == service)
                {
                    bodies.Add(Slice(p, 5, p.Length - 5));
                }
            }
            return bodies;
        }

        public bool IsJoined(int service)
        {
            lock (m_Lock)
            {
                return m_SendSeq.ContainsKey(service);
            }
        }

        public bool WaitJoined(int service, int timeoutMs)
        {
            return WaitUntil(delegate { return IsJoined(service); }, timeoutMs);
        }

        /// <summary>
        /// waits for a body on the service that starts with prefix, looking only after the last body that
        /// an earlier Expect matched
        /// </summary>
        public bool Expect(int service, byte[] prefix, int timeoutMs)
        {
            return WaitUntil(delegate
            {
                lock (m_Lock)
                {
                    for (int i = m_ExpectCursor; i < m_Received.Count; i++)
                    {
                        byte[] p = m_Received[i];
                        if (p.Length >= 5 + prefix.Length && p[0] == 30 && ((p[1] << 8) | p[2]) == service && StartsWith(p, 5, prefix))
                        {
                            m_ExpectCursor = i + 1;
                            return true;
                        }
                    }
                    return false;
                }
            }, timeoutMs);
        }

        /// <summary>sends a body on the service as [30][svc][seq][body], seq counting per service</summary>
        public void Send(int service, byte[] body)
        {
            int seq;
            lock (m_Lock)
            {
                if (!m_SendSeq.TryGetValue(service, out seq))
                {
                    seq = 1;
                }
                int next = seq + 1;
                if (next > MaxSeq)
                {
                    next = 1;
                }
                m_SendSeq[service] = next;
            }
            SendData(service, seq, body);
        }

        /// <summary>sends a body with seq 0 (broadcast: the client takes it unchecked)</summary>
        public void SendBroadcast(int service, byte[] body)
        {
            SendData(service, 0, body);
        }

        /// <summary>tells the client the service is gone: [33][svc]</summary>
        public void Kick(int service)
        {
            lock (m_Lock)
            {
                m_SendSeq.Remove(service);
                m_ExpectSeq.Remove(service);
            }
            SendRaw(new byte[] { 33, (byte)(service >> 8), (byte)service });
        }

        /// <summary>sends one frame with this payload to the client</summary>
        public void SendRaw(byte[] payload)
        {
            Connection c;
            lock (m_Lock)
            {
                c = m_Client;
            }
            if (c == null)
            {
                Write("no client: not sent " + Hex(payload));
                return;
            }
            Write("send " + Hex(payload));
            c.Send(payload);
        }

        private void SendData(int service, int seq, byte[] body)
        {
            byte[] payload = new byte[5 + body.Length];
            payload[0] = 30;
            payload[1] = (byte)(service >> 8);
            payload[2] = (byte)service;
            payload[3] = (byte)(seq >> 8);
            payload[4] = (byte)seq;
            Array.Copy(body, 0, payload, 5, body.Length);
            SendRaw(payload);
        }

        private void AcceptLoop()
        {
            while (m_Running)
            {
                TcpClient tcp;
                try
                {
                    tcp = m_Listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    break;
                }
                Connection c = new Connection(this, tcp);
                lock (m_Lock)
                {
                    m_Connections.Add(c);
                }
                Write("accepted " + tcp.Client.RemoteEndPoint);
                c.Start();
            }
        }

        // one frame from a client link
        private void OnFrame(Connection from, byte[] p)
        {
            lock (m_Lock)
            {
                m_Received.Add(p);
            }
            Write("recv " + Hex(p));
            switch (p[0])
            {
                case 112:   // handshake: a new session
                    lock (m_Lock)
                    {
                        m_Client = from;
                        m_SendSeq.Clear();
                        m_ExpectSeq.Clear();
                    }
                    byte[] answer = new byte[9];
                    answer[0] = 112;
                    int serial = Interlocked.Increment(ref m_NextSerial) - 1;
                    answer[1] = (byte)(serial >> 24);
                    answer[2] = (byte)(serial >> 16);
                    answer[3] = (byte)(serial >> 8);
                    answer[4] = (byte)serial;
                    lock (m_Random)
                    {
                        for (int i = 5; i < 9; i++)
                        {
                            answer[i] = (byte)m_Random.Next(256);
                        }
                    }
                    SendRaw(answer);
                    break;

                case 113:   // reconnect on a new link: the services stay, the client re-joins them
                    lock (m_Lock)
                    {
                        m_Client = from;
                    }
                    SendRaw(new byte[] { 113 });
                    break;

                case 31:    // join: svc(2) recvNum(2) life(2); recvNum 0 = a new join, else a re-join after 113
                    if (p.Length >= 5)
                    {
                        int service = (p[1] << 8) | p[2];
                        int recvNum = (p[3] << 8) | p[4];
                        int expect;
                        lock (m_Lock)
                        {
                            if (recvNum == 0 || !m_ExpectSeq.ContainsKey(service))
                            {
                                m_ExpectSeq[service] = 1;
                            }
                            m_SendSeq[service] = recvNum == 0 ? 1 : recvNum;
                            expect = m_ExpectSeq[service];
                        }
                        Write("joined " + service);
                        if (recvNum != 0)
                        {
                            SendRaw(new byte[] { 34, p[1], p[2], (byte)(expect >> 8), (byte)expect });
                        }
                    }
                    break;

                case 32:    // leave: svc(2)
                    if (p.Length >= 3)
                    {
                        int service = (p[1] << 8) | p[2];
                        lock (m_Lock)
                        {
                            m_SendSeq.Remove(service);
                            m_ExpectSeq.Remove(service);
                        }
                        Write("left " + service);
                    }
                    break;

                case 33:    // log out
                    lock (m_Lock)
                    {
                        m_SendSeq.Clear();
                        m_ExpectSeq.Clear();
                    }
                    Write("logged out");
                    break;

                case 30:    // service data: svc(2) seq(2) body
                    if (p.Length >= 5)
                    {
                        int service = (p[1] << 8) | p[2];
                        int seq = (p[3] << 8) | p[4];
                        if (seq != 0)
                        {
                            int next = seq + 1;
                            if (next > MaxSeq)
                            {
                                next = 1;
                            }
                            lock (m_Lock)
                            {
                                m_ExpectSeq[service] = next;
                            }
                        }
                    }
                    break;

                case 255:   // keep-alive: answered, so the client's receive clock runs on
                    from.Send(new byte[] { 255 });
                    break;
            }
        }

        private void OnClosed(Connection c)
        {
            lock (m_Lock)
            {
                m_Connections.Remove(c);
                if (m_Client == c)
                {
                    m_Client = null;
                }
            }
            Write("closed");
        }

        private void Write(string line)
        {
            TextWriter log = Log;
            if (log == null)
            {
                return;
            }
            lock (log)
            {
                log.WriteLine("[GameServer] " + line);
                log.Flush();
            }
        }

        private bool WaitUntil(Func<bool> done, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (true)
            {
                if (done())
                {
                    return true;
                }
                if (DateTime.Now > end)
                {
                    return false;
                }
                Thread.Sleep(10);
            }
        }

        public static string Hex(byte[] data)
        {
            StringBuilder sb = new StringBuilder(data.Length * 3);
            for (int i = 0; i < data.Length; i++)
            {
                if (i > 0)
                {
                    sb.Append(' ');
                }
                sb.Append(data[i].ToString("X2"));
            }
            return sb.ToString();
        }

        private static bool StartsWith(byte[] data, int offset, byte[] prefix)
        {
            for (int i = 0; i < prefix.Length; i++)
            {
                if (data[offset + i] != prefix[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static byte[] Slice(byte[] data, int offset, int count)
        {
            byte[] r = new byte[count];
            Array.Copy(data, offset, r, 0, count);
            return r;
        }

        /// <summary>
        /// runs script lines (see Program.cs): "svc hex..." sends a body, "bcast svc hex...", "raw hex...",
        /// "kick svc", "wait ms", "expect svc hex-prefix", "join svc", "quit". Returns false on "quit".
        /// </summary>
        public bool RunScript(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (!RunLine(line))
                {
                    return false;
                }
            }
            return true;
        }

        public int ScriptTimeoutMs = 30000;

        public bool RunLine(string line)
        {
            List<string> t = Tokens(line);
            if (t.Count == 0)
            {
                return true;
            }
            string cmd = t[0].ToLowerInvariant();
            try
            {
                switch (cmd)
                {
                    case "quit":
                    case "exit":
                        return false;
                    case "wait":
                        Thread.Sleep(int.Parse(t[1]));
                        break;
                    case "join":
                        if (!WaitJoined(int.Parse(t[1]), ScriptTimeoutMs))
                        {
                            Write("script: service " + t[1] + " not joined in time");
                        }
                        break;
                    case "expect":
                        if (!Expect(int.Parse(t[1]), Bytes(t, 2), ScriptTimeoutMs))
                        {
                            Write("script: expected body not received: " + line.Trim());
                        }
                        else
                        {
                            Write("script: got " + line.Trim());
                        }
                        break;
                    case "raw":
                        WaitClient();
                        SendRaw(Bytes(t, 1));
                        break;
                    case "kick":
                        WaitClient();
                        Kick(int.Parse(t[1]));
                        break;
                    case "bcast":
                        WaitJoined(int.Parse(t[1]), ScriptTimeoutMs);
                        SendBroadcast(int.Parse(t[1]), Bytes(t, 2));
                        break;
                    default:
                        int service = int.Parse(t[0]);
                        if (!WaitJoined(service, ScriptTimeoutMs))
                        {
                            Write("script: service " + service + " not joined, sending anyway");
                        }
                        Send(service, Bytes(t, 1));
                        break;
                }
            }
            catch (Exception e)
            {
                Write("script: bad line \"" + line.Trim() + "\": " + e.Message);
            }
            return true;
        }

        private void WaitClient()
        {
            WaitUntil(delegate { return Connected; }, ScriptTimeoutMs);
        }

        // words; a "quoted text" stays one word; # starts a comment
        private static List<string> Tokens(string line)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                char ch = line[i];
                if (char.IsWhiteSpace(ch))
                {
                    i++;
                    continue;
                }
                if (ch == '#')
                {
                    break;
                }
                int start = i;
                if (ch == '"')
                {
                    i++;
                    while (i < line.Length && line[i] != '"')
                    {
                        i++;
                    }
                    i++;
                }
                else
                {
                    while (i < line.Length && !char.IsWhiteSpace(line[i]))
                    {
                        i++;
                    }
                }
                tokens.Add(line.Substring(start, Math.Min(i, line.Length) - start));
            }
            return tokens;
        }

        // hex words ("00", "0A0B", ...) and "quoted text" (UTF-16LE, the client's string encoding)
        private static byte[] Bytes(List<string> tokens, int from)
        {
            List<byte> bytes = new List<byte>();
            for (int k = from; k < tokens.Count; k++)
            {
                string w = tokens[k];
                if (w.StartsWith("\""))
                {
                    string text = w.Length >= 2 && w.EndsWith("\"") ? w.Substring(1, w.Length - 2) : w.Substring(1);
                    bytes.AddRange(Encoding.Unicode.GetBytes(text));
                    continue;
                }
                if (w.Length % 2 != 0)
                {
                    w = "0" + w;
                }
                for (int i = 0; i < w.Length; i += 2)
                {
                    bytes.Add(Convert.ToByte(w.Substring(i, 2), 16));
                }
            }
            return bytes.ToArray();
        }

        private class Connection
        {
            private readonly Server m_Server;
            private readonly TcpClient m_Tcp;
            private readonly NetworkStream m_Stream;
            private readonly object m_SendLock = new object();
            public volatile bool Open = true;

            public Connection(Server server, TcpClient tcp)
            {
                m_Server = server;
                m_Tcp = tcp;
                m_Tcp.NoDelay = true;
                m_Stream = tcp.GetStream();
            }

            public void Start()
            {
                Thread t = new Thread(ReadLoop);
                t.IsBackground = true;
                t.Start();
            }

            public void Send(byte[] payload)
            {
                byte[] frame = new byte[3 + payload.Length];
                frame[0] = (byte)(payload.Length >> 16);
                frame[1] = (byte)(payload.Length >> 8);
                frame[2] = (byte)payload.Length;
                Array.Copy(payload, 0, frame, 3, payload.Length);
                lock (m_SendLock)
                {
                    try
                    {
                        m_Stream.Write(frame, 0, frame.Length);
                    }
                    catch (Exception)
                    {
                        Close();
                    }
                }
            }

            public void Close()
            {
                Open = false;
                try
                {
                    m_Tcp.Close();
                }
                catch (Exception)
                {
                }
            }

            private void ReadLoop()
            {
                byte[] head = new byte[3];
                try
                {
                    while (Open)
                    {
                        if (!ReadFully(head, 3))
                        {
                            break;
                        }
                        int len = (head[0] << 16) | (head[1] << 8) | head[2];
                        if (len == 0)
                        {
                            continue;
                        }
                        byte[] payload = new byte[len];
                        if (!ReadFully(payload, len))
                        {
                            break;
                        }
                        m_Server.OnFrame(this, payload);
                    }
                }
                catch (Exception)
                {
                }
                Close();
                m_Server.OnClosed(this);
            }

            private bool ReadFully(byte[] buffer, int count)
            {
                int got = 0;
                while (got < count)
                {
                    int n = m_Stream.Read(buffer, got, count - got);
                    if (n <= 0)
                    {
                        return false;
                    }
                    got += n;
                }
                return true;
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
    // The tests that run XMain against the server stand-in, in-process on 127.0.0.1 (a free port).
    public abstract class ServerTests : IDisposable
    {
        protected readonly Server m_Server = new Server();

        protected ServerTests()
        {
            Player.Reset();
            m_Server.Log = null;
            XMain.serverHost = "127.0.0.1";
            XMain.serverPort = m_Server.Start(0);
        }

        public void Dispose()
        {
            Player.Reset();
            m_Server.Stop();
        }

        // runs frames (about 30 a second) until done() or the time is up
        protected static bool RunUntil(Func<bool> done, int timeoutMs)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < timeoutMs)
            {
                Player.Frame(1f / 30f);
                if (done())
                {
                    return true;
                }
                Thread.Sleep(5);
            }
            return false;
        }

        protected static XMain StartXMain()
        {
            XMain main = new GameObject("XMain").AddComponent<XMain>();
            Assert.True(RunUntil(delegate { return main.isConnected(); }, 5000), "XMain did not join the main service");
            return main;
        }
    }
}

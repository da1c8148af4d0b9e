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
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own server.
        /// </summary>
        protected readonly Server m_Server = new Server();

        protected ServerTests()
        {
            // Clears the objects left by the last test before this test's server and scene exist.
            Player.Reset();
            m_Server.Log = null;
            XMain.serverHost = "127.0.0.1";
            // Port 0 lets the system pick a free port. The port that Start returns is the one
            // XMain connects to.
            XMain.serverPort = m_Server.Start(0);
        }

        /// <summary>
        /// Runs even when a test's assertions fail, so the world is reset and the server stopped
        /// after every test.
        /// </summary>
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
                // Each pass advances game time by 1/30 s, but the timeout is measured in wall
                // time, and each pass also sleeps 5 ms.
                Player.Frame(1f / 30f);
                if (done())
                {
                    return true;
                }
                // Gives the network threads real time to move bytes between the server and the
                // program.
                Thread.Sleep(5);
            }
            return false;
        }

        // the server stand-in sends a body on a game's service; frames run until the program's handlers have had it
        protected void Deliver(int service, byte[] body)
        {
            int got = 0;
            // Counts bodies that arrive on any service. That is enough only because a test sends
            // one body and waits for it.
            GameNetworkMgr.RcvNetworkData seen = delegate (ref byte[] data) { got++; };
            GameNetworkMgr.OnRcvNetworkData.Add(seen);
            m_Server.Send(service, body);
            Assert.True(RunUntil(delegate { return got > 0; }, 3000), "the body did not arrive");
            GameNetworkMgr.OnRcvNetworkData.Remove(seen);
        }

        // a game's scene as the program joins it: the game, built by build under the root, in its session frame
        // (Scene.Framework); the root wakes and joins 5000 + gameID, then the server's 0x0B enter body shows the game
        protected T EnterGame<T>(int gameID, Func<GameObject, T> build, byte[] enter) where T : GameInstance
        {
            GameObject root = new GameObject("Game" + gameID);
            // Inactive while the game and frame are built, so GameFramework wakes and joins only
            // once gameID and its selector are set.
            root.SetActive(false);
            T game = build(root);
            Scene.Framework(root, gameID, game);
            root.SetActive(true);
            // Waits for the join before sending, so the enter body is not sent before the program
            // has joined the service.
            Assert.True(RunUntil(delegate { return m_Server.IsJoined(5000 + gameID); }, 3000));
            Deliver(5000 + gameID, enter);
            Assert.True(game.gameObject.activeSelf);
            return game;
        }

        // the seat is left (the server's 0x0C: the game goes off) and entered again with the server's 0x0B enter body
        protected void EnterAgain(GameInstance game, byte[] enter)
        {
            // Uses the frame's byte gameID, so this matches EnterGame's service only for IDs
            // 0..255.
            int service = 5000 + game.GetComponentInParent<GameFramework>().gameID;
            Deliver(service, new byte[] { 0x0C });
            Assert.False(game.gameObject.activeSelf);
            Deliver(service, enter);
        }

        protected static XMain StartXMain()
        {
            XMain main = new GameObject("XMain").AddComponent<XMain>();
            Assert.True(RunUntil(delegate { return main.isConnected(); }, 5000), "XMain did not join the main service");
            return main;
        }
    }
}

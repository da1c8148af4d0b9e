using System;
using System.Collections.Generic;
using System.Threading;
using Communication;
using Xunit;

namespace Games.Tests
{
    /// <summary>
    /// The service multiplexer (ServiceConqueror, Service, CConnectManager, CSocket of the first commit),
    /// as XMain runs it, against the game-server stand-in run in-process on 127.0.0.1.
    /// </summary>
    public class CommunicationTests
    {
        /// <summary>
        /// Records what the multiplexer hands a service user: every body, and the reason its
        /// service was destroyed.
        /// </summary>
        private class RecordingUser : ServiceUser
        {
            public List<byte[]> bodies = new List<byte[]>();
            public string destroyed;

            public override void receive(byte[] data)
            {
                bodies.Add(data);
            }

            public override void distroiedACK(string reason)
            {
                destroyed = reason;
            }
        }

        // runs frames of the program (XMain ticks its ServiceConqueror in Update) until done or 10 s
        private static bool Frames(Func<bool> done)
        {
            // Frames are driven on wall-clock time because the server and the socket answer on
            // their own threads.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (DateTime.Now < end)
            {
                UnityEngine.Player.Frame(0.02f);
                if (done())
                {
                    return true;
                }
                // The short sleep gives those threads time between frames.
                Thread.Sleep(5);
            }
            return false;
        }

        private static string Hex(byte[] a)
        {
            return BitConverter.ToString(a);
        }

        [Fact]
        public void ServiceMultiplexer_RoutesBodies_AcksConnection_ReportsDestroyedService()
        {
            UnityEngine.Player.Reset();
            GameServer.Server server = new GameServer.Server();
            // A null Log keeps the server quiet.
            server.Log = null;
            // These statics are saved here and restored in finally, so other tests still see
            // XMain's own host and port.
            string host = XMain.serverHost;
            int port = XMain.serverPort;
            XMain.serverHost = "127.0.0.1";
            // Start(0) lets the server pick a free port, and XMain is pointed at the port it
            // returns.
            XMain.serverPort = server.Start(0);
            try
            {
                // the first scene: XMain makes ServiceConqueror (with its MainControler) and connects
                UnityEngine.GameObject go = new UnityEngine.GameObject("XMain");
                go.AddComponent<XMain>();
                // One frame wakes XMain, which sets XMain.instance before addService is called.
                UnityEngine.Player.Frame(0.02f);
                RecordingUser main = new RecordingUser();
                Assert.True(XMain.instance.addService(main, CConnectManager.SERVICE_MAIN));

                // handshake and main join; connectionAck: each Service sends [1F][svc][expected 00 01][00 1E],
                // then the MainControler hears of it
                Assert.True(Frames(delegate { return XMain.instance.isConnected(); }));
                Assert.True(server.IsJoined(5000));
                // The bytes 13 88 are the service number big-endian: 0x1388 = 5000.
                Assert.True(Frames(delegate { return server.ReceivedBodies(5000).ConvertAll(Hex).Contains("1F-13-88-00-01-00-1E"); }));

                // a game's service: join frame 31 13 89 00 00 00 3C
                RecordingUser game = new RecordingUser();
                Assert.True(XMain.instance.addService(game, 5001));
                Assert.True(Frames(delegate { return server.IsJoined(5001); }));
                // 13 89 is 0x1389 = 5001.
                Assert.Contains("1F-13-89-00-00-00-3C", server.Received.ConvertAll(Hex));

                // server 30 13 89 00 01 00 07: the 5001 user and (body[0] == 0) the 5000 user get 00 07;
                // 30 13 89 00 02 05 01 reaches the 5001 user only
                server.Send(5001, new byte[] { 0x00, 0x07 });
                server.Send(5001, new byte[] { 0x05, 0x01 });
                Assert.True(Frames(delegate { return game.bodies.Count == 2; }));
                Assert.Equal("00-07", Hex(game.bodies[0]));
                Assert.Equal("05-01", Hex(game.bodies[1]));
                Assert.Equal(new List<string> { "00-07" }, main.bodies.ConvertAll(Hex));

                // the user's send goes out on its service
                Assert.True(game.send(new byte[] { 0x0B, 0x01 }));
                Assert.True(Frames(delegate { return server.ReceivedBodies(5001).ConvertAll(Hex).Contains("0B-01"); }));

                // server 33 13 89: the service is destroyed and its user told why
                server.Kick(5001);
                Assert.True(Frames(delegate { return game.destroyed != null; }));
                Assert.Equal("server command you destroy a service:5001", game.destroyed);
                // Once the service is destroyed, sends on 5001 fail and the user's myService is
                // cleared. The main service is untouched.
                Assert.False(XMain.instance.send(new byte[] { 0x0B }, 5001));
                Assert.Null(game.myService);
                Assert.Null(main.destroyed);
            }
            finally
            {
                // The reset runs first so no XMain object from this test remains when the server
                // stops.
                UnityEngine.Player.Reset();
                server.Stop();
                XMain.serverHost = host;
                XMain.serverPort = port;
            }
        }
    }
}

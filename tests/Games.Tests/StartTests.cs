using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using Communication;
using GameServer;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    // The start: XMain with its ServiceConqueror, CConnectManager and CSocket,
    // talking to the server stand-in run in-process on 127.0.0.1.
    public class StartTests : ServerTests
    {
        // a ServiceUser that keeps the bodies of its service
        private class BodyRecorder : ServiceUser
        {
            public readonly List<byte[]> bodies = new List<byte[]>();

            public override void receive(byte[] data)
            {
                bodies.Add(data);
            }
        }

        [Fact]
        public void ConnectHandshakeKeepAlive_BodyReachesMainServiceUser()
        {
            XMain main = StartXMain();

            // handshake [112][life 00 3C][6 zero bytes], then the join of the main service [31][13 88][00 00][00 3C]
            List<byte[]> got = m_Server.Received;
            // Handshake comes first: 112, then the life 0x003C = 60 and six zero bytes, nine bytes
            // in all.
            Assert.Equal(new byte[] { 112, 0, 60, 0, 0, 0, 0, 0, 0 }, got[0]);
            // Join of the main service: 31, then 0x1388 = 19*256 + 136 = 5000, two zero bytes, and
            // 0x003C = 60.
            Assert.Contains(got, p => p.Length == 7 && p[0] == 31 && p[1] == 0x13 && p[2] == 0x88 && p[5] == 0 && p[6] == 60);
            Assert.True(m_Server.IsJoined(CConnectManager.SERVICE_MAIN));

            // a body of service 5000 reaches the ServiceUser registered for it
            BodyRecorder user = new BodyRecorder();
            // The user is registered only after the join, so the body sent next must still be
            // routed to it.
            Assert.True(main.addService(user, CConnectManager.SERVICE_MAIN));
            m_Server.Send(CConnectManager.SERVICE_MAIN, new byte[] { 0, 2, 5 });
            // The transport runs only while RunUntil pumps frames; 3 s is the wait limit for one
            // round trip.
            Assert.True(RunUntil(delegate { return user.bodies.Count > 0; }, 3000));
            Assert.Equal(new byte[] { 0, 2, 5 }, user.bodies[0]);

            // keep-alive every 5 s: the transport's [255] and the main service's mixalive body [0,99,...]
            Assert.True(RunUntil(delegate
            {
                // Waits up to 8 s so at least one 5 s keep-alive period has passed, with margin.
                return m_Server.Received.Exists(p => p.Length == 1 && p[0] == 255)
                    && m_Server.ReceivedBodies(CConnectManager.SERVICE_MAIN).Exists(b => b.Length >= 2 && b[0] == 0 && b[1] == 99);
            }, 8000));
        }

        // the message box of the first scene's loading screen (_loading/UIMsgBox), wired as the scene holds it
        private static UIMsgBox MessageBox(XMain main)
        {
            GameObject loading = new GameObject("_loading");
            Public.Loading screen = loading.AddComponent<Public.Loading>();
            // Disabled so the loading screen's own Start and Update never run; only its panel is
            // needed.
            screen.enabled = false;
            screen.panel = Child(loading, "LoadingPanel");
            main._loading = screen;
            return Scene.MessageBox(loading);
        }

        // the login screen as XMain.instance.login (inactive: its own Start lays out a full scene)
        private static Login.LoginMainProcess LoginScreen(XMain main)
        {
            GameObject go = new GameObject("Login");
            // Made inactive before AddComponent so the login screen's Awake and Start stay
            // deferred.
            go.SetActive(false);
            Login.LoginMainProcess login = go.AddComponent<Login.LoginMainProcess>();
            login.m_FBLoginMgr = go.AddComponent<Login.FBLoginMgr>();
            main.login = login;
            return login;
        }

        [Fact]
        public void LoginRequest_NormalAccountAndInstantPlay()
        {
            XMain main = StartXMain();
            int main5000 = CConnectManager.SERVICE_MAIN;

            // account login: [0,1,platform 3] + the encrypted "account,password,version,android-NNNN,5"
            Assert.True(main.Login("alice", "secret", string.Empty));
            // The login type is set right after Login, before any frame lets the request go out.
            MainService.loginType = MainService.LoginType.LoginByOldAccount;
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(main5000).Exists(b => b.Length > 3 && b[0] == 0 && b[1] == 1); }, 3000));
            byte[] body = m_Server.ReceivedBodies(main5000).Find(b => b.Length > 3 && b[0] == 0 && b[1] == 1);
            Assert.Equal(3, body[2]);
            // The account text is encrypted after the three header bytes and split on commas.
            string[] fields = new CConnectManager().decrypt(new ByteArray(ServiceHardSocket.cutArray(body, 3, body.Length - 3))).Split(',');
            Assert.Equal(new[] { "alice", "secret", "520" }, new[] { fields[0], fields[1], fields[2] });
            Assert.StartsWith("android-", fields[3]);
            Assert.Equal("5", fields[4]);

            // instant play, on a new link: [0,F9,3] + UTF-16 "4\t520\t<12 hex>\t<device id>"
            Assert.True(main.Login(string.Empty, string.Empty, string.Empty));
            MainService.loginType = MainService.LoginType.LoginByInstantPlay;
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(main5000).Exists(b => b.Length > 3 && b[0] == 0 && b[1] == 0xF9); }, 5000));
            body = m_Server.ReceivedBodies(main5000).Find(b => b.Length > 3 && b[0] == 0 && b[1] == 0xF9);
            Assert.Equal(3, body[2]);
            // From byte 3 the body is UTF-16 little-endian text, split on tabs.
            fields = Encoding.Unicode.GetString(body, 3, body.Length - 3).Split('\t');
            Assert.Equal("4", fields[0]);
            Assert.Equal("520", fields[1]);
            // Twelve uppercase hex digits.
            Assert.Matches("^[0-9A-F]{12}$", fields[2]);
            Assert.Equal(Utility.RentetiaUtility.GetDeviceID(), fields[3]);
            Assert.Equal("loginByDeviceID", XMain.sLoginMethod);
        }

        [Fact]
        public void MainServiceDispatch_LoginFailedShowsMessage_LoginOkLoadsLobby()
        {
            XMain main = StartXMain();
            UIMsgBox box = MessageBox(main);
            LoginScreen(main);
            int main5000 = CConnectManager.SERVICE_MAIN;
            Assert.True(main.Login("alice", "wrong", string.Empty));
            MainService.loginType = MainService.LoginType.LoginByOldAccount;
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(main5000).Exists(b => b.Length > 1 && b[0] == 0 && b[1] == 1); }, 3000));

            // [0,2,sysmsg 0,0] + "...already logged into a game!:[1]": the multi-login text (system message 338)
            m_Server.Send(main5000, ServiceHardSocket.mergeArray(new byte[] { 0, 2, 0, 0 }, Encoding.Unicode.GetBytes("This account is already logged into a game!:[1]")));
            Assert.True(RunUntil(delegate { return UIMsgBox.IsShow(); }, 3000));
            Assert.Equal(Utility.RentetiaUtility.GetSystemMsg(338), box.m_Message.text);
            // the failed login logs out: [0,9] + "Login Failed"
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(main5000).Exists(b => b.Length > 1 && b[0] == 0 && b[1] == 9); }, 3000));
            // A failed login must not load the lobby.
            Assert.NotEqual("Lobby", Application.loadedLevelName);

            // a new login; [0,1] + 8 reconnect bytes: the lobby scene is loaded and the keep-alive carries the bytes
            Assert.True(main.Login("alice", "secret", string.Empty));
            // The failed attempt's [0,1] request is still in the list, so a second one marks the
            // new login.
            Assert.True(RunUntil(delegate { return m_Server.ReceivedBodies(main5000).FindAll(b => b.Length > 1 && b[0] == 0 && b[1] == 1).Count >= 2; }, 5000));
            m_Server.Send(main5000, new byte[] { 0, 1, 1, 2, 3, 4, 5, 6, 7, 8 });
            Assert.True(RunUntil(delegate { return Application.loadedLevelName == "Lobby"; }, 3000));
            // The keep-alive body is [0,99] followed by bytes 2 to 9 of the login reply.
            Assert.Equal(new byte[] { 0, 99, 1, 2, 3, 4, 5, 6, 7, 8 }, CConnectManager.mixalive);
            Assert.True(main.isInLobby());
        }
    }
}

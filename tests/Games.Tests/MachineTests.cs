using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Communication;
using GameServer;
using UnityEngine;
using Xunit;
using static Games.Tests.Scene;

namespace Games.Tests
{
    // The machine selector and the game session frame: MachineSelector and GameFramework
    // on a game's service, with XMain talking to the server stand-in run in-process on 127.0.0.1.
    public class MachineTests : ServerTests
    {
        /// <summary>
        /// Returns the active unit whose number label reads the seat number, or null if no active
        /// unit does. Inactive units are skipped.
        /// </summary>
        private static MachineUnit Seat(MachineSelector selector, int number)
        {
            foreach (MachineUnit unit in selector.myuiGrid.GetComponentsInChildren<MachineUnit>())
            {
                if (unit.gameObject.activeSelf && unit.number.text == number.ToString())
                {
                    return unit;
                }
            }
            return null;
        }

        [Fact]
        public void MachineSelector_SeatListPacket_EnterSendsItsPacket()
        {
            StartXMain();
            MachineSelector selector = Session().machineSelector;
            Assert.True(RunUntil(delegate { return m_Server.IsJoined(5003); }, 3000));

            // seat list [01][seat 2B]*: seat 5 is taken
            m_Server.Send(5003, new byte[] { 1, 0, 5 });
            // Polls until the list has been applied. Seat 5 turns "r1" (taken), and seat 4, which
            // is absent from the list, stays "r0".
            Assert.True(RunUntil(delegate { return Seat(selector, 5) != null && Seat(selector, 5).icon.spriteName == "r1"; }, 3000));
            Assert.Equal("r0", Seat(selector, 4).icon.spriteName);

            // a click on seat 5 (a second after the last) enters it: [0B][00 05]
            RunUntil(delegate { return Time.time > 1.2f; }, 3000);
            // Delivers OnClick the way NGUI's camera would on a real click.
            UICamera.Notify(Seat(selector, 5).gameObject, "OnClick", null);
            Assert.True(m_Server.Expect(5003, new byte[] { 0x0B, 0, 5 }, 3000));
        }

        // a game as the session frame drives it: it records what GameFramework hands it
        public class RecordingGame : GameInstance
        {
            public readonly List<byte[]> initialData = new List<byte[]>();
            public int backs;

            public override void gameInitialData(byte[] data)
            {
                initialData.Add(data);
            }

            public override void backToSelector()
            {
                backs++;
            }

            public override void NetworkHandle(ref byte[] data)
            {
            }
        }

        // game 3's scene: the session frame with its selector and the game, woken
        private static GameFramework Session()
        {
            GameObject root = new GameObject("Game03");
            // The root stays inactive while the frame and game are wired, so their start-up runs
            // only once everything is attached.
            root.SetActive(false);
            GameFramework frame = Framework(root, 3, Child(root, "Game").AddComponent<RecordingGame>());
            root.SetActive(true);
            return frame;
        }

        [Fact]
        public void GameSession_0BEntersTheGame_0CLeavesIt()
        {
            StartXMain();
            GameFramework frame = Session();
            // The cast holds because Session always adds a RecordingGame.
            RecordingGame game = (RecordingGame)frame.gameInstance;
            Assert.True(RunUntil(delegate { return m_Server.IsJoined(5003); }, 3000));
            Assert.True(frame.machineSelector.gameObject.activeSelf);
            // The game stays hidden until the server sends 0x0B.
            Assert.False(game.gameObject.activeSelf);

            // 0x0B: the login to the game; the whole packet goes to the game, which is shown
            m_Server.Send(5003, new byte[] { 0x0B, 7, 8 });
            Assert.True(RunUntil(delegate { return game.gameObject.activeSelf; }, 3000));
            // The game receives the packet with its 0x0B header still on it.
            Assert.Equal(new byte[] { 0x0B, 7, 8 }, game.initialData[0]);
            Assert.False(frame.machineSelector.gameObject.activeSelf);

            // 0x0C: the game is left, back to the selector
            m_Server.Send(5003, new byte[] { 0x0C });
            Assert.True(RunUntil(delegate { return frame.machineSelector.gameObject.activeSelf; }, 3000));
            // Leaving calls backToSelector exactly once.
            Assert.Equal(1, game.backs);
            Assert.False(game.gameObject.activeSelf);
        }

        [Fact]
        public void MachineKeptPrompt_CountsDown_ThenEntersTheKeptSeat()
        {
            StartXMain();
            GameFramework frame = Session();
            Assert.True(RunUntil(delegate { return m_Server.IsJoined(5003); }, 3000));
            // the loading screen of the first scene holds the message box
            GameObject loading = new GameObject("_loading");
            // The loading component is disabled so it does not run on its own, and it only hosts
            // the box.
            loading.AddComponent<Public.Loading>().enabled = false;
            XMain.instance._loading = loading.GetComponent<Public.Loading>();
            UIMsgBox box = MessageBox(loading);
            // Showing the box for one frame lets its start-up run before it is hidden again.
            box.gameObject.SetActive(true);
            Player.Frame(0.02f);
            box.gameObject.SetActive(false);

            // 0x0A login failed, 327: the seat is kept for the player "NO:5-12:05"
            byte[] text = System.Text.Encoding.Unicode.GetBytes("NO:5-12:05");
            // Layout is [0A][code hi][code lo][UTF-16 text]. 327 = 1 * 256 + 71, so the code bytes
            // are 01 47, and the 10 chars take 20 bytes, giving 23 in all.
            byte[] body = new byte[3 + text.Length];
            body[0] = 0x0A;
            body[1] = 327 / 256;
            body[2] = 327 % 256;
            text.CopyTo(body, 3);
            m_Server.Send(5003, body);
            Assert.True(RunUntil(delegate { return UIMsgBox.IsShow(); }, 3000));
            Assert.Contains("NO:5", box.m_Message.text);
            // A frame may already have counted down one second before the check, hence 10 or 9.
            Assert.Matches(@"It is chosen for you in (10|9) seconds\.", box.m_Message.text);

            // the box counts down, then enters the kept seat: [0B][00 05]
            for (int i = 0; i < 11; i++)
            {
                Player.Frame(1f);
            }
            Assert.False(UIMsgBox.IsShow());
            Assert.True(m_Server.Expect(5003, new byte[] { 0x0B, 0, 5 }, 3000));
        }
    }
}

/*
 * Builds the scene parts that the slot-game tests share: a score history, lobby name and level
 * labels, and a win pop-up, each made by attaching UI components under named children. It also has
 * helpers that step frames and assemble big-endian byte bodies. HistoryText reads a history label
 * back by its child path. Lobby relies on TableScene.Lobby to create XMain.instance.lobby before
 * the extra labels are added to it.
 */
using UnityEngine;
using static Games.Tests.Scene;

namespace Games.Tests
{
    // Scene parts that the slot tests of Jaldezo, Game04 and Game14 share.
    internal static class SlotScene
    {
        // the score history with its 6 rows (bonus, rounds, total bet, score) and 7 no-bonus counters
        public static Public.CHistoricalInfo History(GameObject parent)
        {
            GameObject go = Child(parent, "History");
            // Kept inactive while its rows are added, so the component's Awake and OnEnable see
            // all 24 labels and the 7 counters.
            go.SetActive(false);
            Public.CHistoricalInfo history = go.AddComponent<Public.CHistoricalInfo>();
            history.UseNoBonusRounds = true;
            foreach (string column in new string[] { "Bonus/txtBonus", "Rounds/txtRounds", "TotalBet/txtTotalBet", "Score/txtScore" })
            {
                // Each entry is group/prefix: "Score/txtScore" gives a child Score holding
                // txtScore0..txtScore5, which HistoryText reads as "Score/txtScore3" for row 3.
                string[] parts = column.Split('/');
                GameObject group = Child(go, parts[0]);
                for (int i = 0; i < 6; i++)
                {
                    Child(group, parts[1] + i).AddComponent<UILabel>();
                }
            }
            GameObject rounds = Child(go, "NoBonusRounds");
            for (int i = 0; i < 7; i++)
            {
                Child(rounds, "txtNoBonusRound" + i).AddComponent<UILabel>().text = "0";
            }
            go.SetActive(true);
            return history;
        }

        // the lobby (TableScene) with the player's name and level labels
        public static void Lobby(int money, int level)
        {
            TableScene.Lobby(money);
            global::Lobby.BasicInfo info = XMain.instance.lobby.basicInfo;
            info.PlayerName = Child(info.gameObject, "PlayerName").AddComponent<UILabel>();
            info.PlayerName.text = "robin";
            info.PlayerLevel = Child(info.gameObject, "PlayerLevel").AddComponent<UILabel>();
            info.PlayerLevel.text = level.ToString();
        }

        public static string HistoryText(Public.CHistoricalInfo history, string path)
        {
            // Transform.Find returns null for an unknown path, and the GetComponent call after it
            // then throws.
            return history.transform.Find(path).GetComponent<UILabel>().text;
        }

        // the win pop-up: a container and a sprite number
        public static CWinShowMgr WinShow(GameObject parent)
        {
            GameObject go = Child(parent, "WinShow");
            UIWidget container = go.AddComponent<UIWidget>();
            GameObject numberGo = Child(go, "Number");
            numberGo.AddComponent<UIWidget>();
            CSpriteNumber number = numberGo.AddComponent<CSpriteNumber>();
            // The atlas gets its own root object rather than a child of the pop-up.
            number.m_Atlas = new GameObject("NumberAtlas").AddComponent<UIAtlas>();
            CWinShowMgr win = go.AddComponent<CWinShowMgr>();
            win.m_container = container;
            win.m_Number = number;
            return win;
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Player.Frame(1f / 30f);
            }
        }

        // runs frames (no waiting) until done() or maxFrames
        public static bool FramesUntil(System.Func<bool> done, int maxFrames)
        {
            // Unlike SlotGameScene.FramesUntil, done is checked before each frame and once more
            // after the last one. A condition that is already true returns without running a
            // frame, and maxFrames 0 just evaluates done once.
            for (int i = 0; i < maxFrames; i++)
            {
                if (done())
                {
                    return true;
                }
                Player.Frame(1f / 30f);
            }
            return done();
        }

        // a body made of its parts
        public static byte[] Bytes(params byte[][] parts)
        {
            System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
            foreach (byte[] part in parts)
            {
                // Parts are joined in argument order; no parts give an empty array.
                bytes.AddRange(part);
            }
            return bytes.ToArray();
        }

        // big-endian bytes of an int, as ByteArray / ServiceHardSocket read them
        public static byte[] Int(int value, int length)
        {
            byte[] bytes = new byte[length];
            for (int i = 0; i < length; i++)
            {
                // The most significant byte comes first: Int(258, 2) shifts by 8 and then 0 and
                // gives {1, 2}. Bits above the requested length are dropped, so Int(300, 1) gives
                // {44}.
                bytes[i] = (byte)(value >> (8 * (length - 1 - i)));
            }
            return bytes;
        }
    }
}

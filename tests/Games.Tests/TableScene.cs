/*
 * Builds minimal Unity scene objects that the table-game tests need. These include the lobby
 * player info hooked into XMain, XMain's loading screen with its message box, the score history
 * labels, placeholder audio clips, and a game control bar whose private fields are filled by
 * reflection. Most objects stay inactive while their references are wired, so component wake-up
 * code only runs once everything is in place.
 */
using System.Reflection;
using UnityEngine;
using static Games.Tests.Scene;

namespace Games.Tests
{
    // Scene parts that the table games' tests share: the lobby's money label, the game control bar, sounds.
    internal static class TableScene
    {
        /// <summary>
        /// Writes an instance field by name, whether public or not, on the target's runtime type.
        /// If no such field is declared there, GetField returns null and the SetValue call throws.
        /// </summary>
        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        }

        // XMain.instance.lobby with its player info (inactive: only the money label is read)
        public static void Lobby(int money, int level = 1)
        {
            GameObject go = new GameObject("Lobby");
            // Components added to an inactive object do not wake, so Lobby and BasicInfo never run
            // their own startup.
            go.SetActive(false);
            global::Lobby.Lobby lobby = go.AddComponent<global::Lobby.Lobby>();
            lobby.basicInfo = go.AddComponent<global::Lobby.BasicInfo>();
            lobby.basicInfo.PlayerMoney = Child(go, "PlayerMoney").AddComponent<UILabel>();
            lobby.basicInfo.PlayerSilver = Child(go, "PlayerSilver").AddComponent<UILabel>();
            lobby.basicInfo.PlayerLevel = Child(go, "PlayerLevel").AddComponent<UILabel>();
            lobby.basicInfo.PlayerLevel.text = level.ToString();
            lobby.basicInfo.btnBack = Child(go, "BtnBack");
            lobby.basicInfo.btnBack.AddComponent<BoxCollider>();
            XMain.instance.lobby = lobby;
            global::Lobby.BasicInfo.Money = money;
        }

        // XMain's loading screen with the message box (woken, then hidden)
        public static UIMsgBox MessageBox()
        {
            GameObject loading = new GameObject("_loading");
            Public.Loading screen = loading.AddComponent<Public.Loading>();
            screen.enabled = false;
            screen.panel = Child(loading, "LoadingPanel");
            XMain.instance._loading = screen;
            // The screen is registered on XMain before the box is built.
            UIMsgBox box = Scene.MessageBox(loading);
            box.gameObject.SetActive(true);
            // The box is activated for one short frame so its wake-up runs, then deactivated
            // again.
            Player.Frame(0.03f);
            box.gameObject.SetActive(false);
            return box;
        }

        // the score history (CHistoricalInfo) with its 6 rows of bonus, total bet and score
        public static Public.CHistoricalInfo History(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            // Each entry is "column/label prefix". For example, "Score/txtScore" creates the child
            // Score with labels txtScore0 to txtScore5.
            foreach (string column in new[] { "Bonus/txtBonus", "TotalBet/txtTotalBet", "Score/txtScore" })
            {
                string[] parts = column.Split('/');
                GameObject col = Child(go, parts[0]);
                for (int i = 0; i < 6; i++)
                {
                    Child(col, parts[1] + i).AddComponent<UILabel>();
                }
            }
            // The history component is added only after all 18 labels exist. If the parent is
            // active, the labels are already there when the component wakes.
            return go.AddComponent<Public.CHistoricalInfo>();
        }

        /// <summary>
        /// Returns count mono clips of 100 samples at 44100 Hz, named sound0, sound1, and so on. A
        /// count of 0 gives an empty array.
        /// </summary>
        public static AudioClip[] Sounds(int count)
        {
            AudioClip[] clips = new AudioClip[count];
            for (int i = 0; i < count; i++)
            {
                clips[i] = AudioClip.Create("sound" + i, 100, 1, 44100, false);
            }
            return clips;
        }

        /// <summary>
        /// Child of parent holding a UISprite and a UIButton. The button is returned.
        /// </summary>
        private static UIButton SpriteButton(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<UISprite>();
            return go.AddComponent<UIButton>();
        }

        // the game control bar (CGameControlMgr) with its auto-bet and score prefabs and its buttons
        public static Public.CGameControlMgr Control(GameObject parent, string name = "GameControl")
        {
            GameObject prefabs = Child(parent, "Prefabs");
            // Keeps the AutoBet and Score prefab objects inactive so their components do not wake
            // during setup.
            prefabs.SetActive(false);
            GameObject autoGo = Child(prefabs, "AutoBet");
            Public.AutoBet auto = autoGo.AddComponent<Public.AutoBet>();
            auto.panelAutoBet = Child(autoGo, "Panel");
            auto.panelAutoBet.AddComponent<UISprite>();
            auto.btnAdd = SpriteButton(autoGo, "Add").gameObject;
            auto.btnMinus = SpriteButton(autoGo, "Minus").gameObject;
            auto.btnAutoBet = SpriteButton(autoGo, "Auto");
            GameObject number = Child(autoGo, "Number");
            number.AddComponent<BoxCollider>();
            auto.autoNumber = number.AddComponent<UIInput>();
            // The auto-bet count input starts at "0".
            auto.autoNumber.value = "0";
            auto.autoBetLabel = Child(autoGo, "Label").AddComponent<UILabel>();
            auto.m_btnTurbo = SpriteButton(autoGo, "Turbo");
            auto.m_spTurboBox = Child(autoGo, "TurboBox").AddComponent<UISprite>();
            GameObject scoreGo = Child(prefabs, "Score");
            Public.CScoreMgr score = scoreGo.AddComponent<Public.CScoreMgr>();
            Set(score, "m_txtScore", Child(scoreGo, "Text").AddComponent<UILabel>());

            GameObject go = Child(parent, name);
            // Stays inactive while the private fields are set, then is activated at the end so
            // CGameControlMgr wakes with every reference assigned.
            go.SetActive(false);
            Public.CGameControlMgr control = go.AddComponent<Public.CGameControlMgr>();
            Set(control, "p_AutoBet", autoGo);
            Set(control, "p_Score", scoreGo);
            Set(control, "m_btnPlay", SpriteButton(go, "BtnPlay"));
            Set(control, "m_btnBet", SpriteButton(go, "BtnBet"));
            Set(control, "m_btnInfo", SpriteButton(go, "BtnInfo"));
            Set(control, "m_txtMachineNo", Child(go, "MachineNo").AddComponent<UILabel>());
            Set(control, "m_txtWaysTitle", Child(go, "WaysTitle").AddComponent<UILabel>());
            Set(control, "m_txtWays", Child(go, "Ways").AddComponent<UILabel>());
            control.m_objHistoricalInfo = Child(go, "History");
            go.SetActive(true);
            return control;
        }
    }
}

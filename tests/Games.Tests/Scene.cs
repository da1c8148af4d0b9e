using System.Reflection;
using UnityEngine;

namespace Games.Tests
{
    // Builds the parts of a scene that several tests hold, as the scene holds them.
    internal static class Scene
    {
        /// <summary>
        /// Parents the new object under the given parent. Lookups like Find("Caption") and the
        /// "Game/..." paths depend on these names and on this nesting.
        /// </summary>
        public static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        // a button with its caption label
        public static UIButton Button(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            Child(go, "Caption").AddComponent<UILabel>();
            return go.AddComponent<UIButton>();
        }

        // the message box under the loading screen: its fields are set before it wakes
        public static UIMsgBox MessageBox(GameObject loading)
        {
            // a new session in this process: no lobby is being loaded and no message waits for one (statics of the last test)
            UIMsgBox.loadingLobby = false;
            // The queue is private and static, so it is reached by name through reflection. If the
            // field is renamed, GetField returns null and this line throws.
            object queued = typeof(UIMsgBox).GetField("queue4LoadingLobby", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Clear is looked up on the queue's runtime type, so this line does not depend on the
            // queue's element type.
            queued.GetType().GetMethod("Clear").Invoke(queued, null);
            GameObject boxGo = Child(loading, "UIMsgBox");
            // Kept inactive while its references are filled in, so the box does not wake with any
            // of them unset.
            boxGo.SetActive(false);
            GameObject bg = Child(boxGo, "BG");
            UIMsgBox box = boxGo.AddComponent<UIMsgBox>();
            box.m_Title = Child(bg, "Title").AddComponent<UILabel>();
            box.m_Message = Child(bg, "Message").AddComponent<UILabel>();
            // The message label doubles as the message widget; a UILabel is a UIWidget.
            box.m_MessageWidget = box.m_Message;
            box.m_BGWidget = bg.AddComponent<UIWidget>();
            box.m_OkBtn = Button(bg, "OkBtn");
            box.m_OnlyOkBtn = Button(bg, "OnlyOkBtn");
            box.m_CancelBtn = Button(bg, "CancelBtn");
            // Both captions are found under the name "Caption" that Button gives its label.
            box.m_OkBtnCaption = box.m_OkBtn.transform.Find("Caption").GetComponent<UILabel>();
            box.m_OnlyOkBtnCaption = box.m_OnlyOkBtn.transform.Find("Caption").GetComponent<UILabel>();
            return box;
        }

        // a game's machine selector as its scene holds it: the scroll bar, the grid, the seat prefab
        // (a MachineUnit whose button calls pressed) and the random-seat button
        public static MachineSelector Selector(GameObject parent)
        {
            GameObject go = Child(parent, "MachineSelector");
            // Built inactive so the selector does not wake before its scroll bar, grid, buttons
            // and prefab are assigned.
            go.SetActive(false);
            MachineSelector selector = go.AddComponent<MachineSelector>();
            GameObject bar = Child(go, "ScrollBar");
            selector.myScrollBar = bar.AddComponent<SpeUIScrollBar>();
            selector.myScrollBar.foregroundWidget = Child(bar, "Foreground").AddComponent<UISprite>();
            selector.myScrollBar.backgroundWidget = Child(bar, "Background").AddComponent<UISprite>();
            selector.myScrollView = Child(go, "ScrollView").AddComponent<UIPanel>();
            selector.myuiGrid = Child(selector.myScrollView.gameObject, "Grid");
            selector.myuiGrid.AddComponent<UIWidget>();
            selector.m_goOldMachine = Child(go, "OldMachine");
            selector.m_goOldMachine.SetActive(false);
            selector.gameName = Child(go, "GameName").AddComponent<UILabel>();
            GameObject random = Child(go, "Random");
            random.AddComponent<UISprite>();
            selector.randomButton = random.AddComponent<UIButton>();

            GameObject seat = Child(go, "Seat");
            // The seat is a template only. It stays inactive, so the template itself never shows
            // or runs.
            seat.SetActive(false);
            MachineUnit unit = seat.AddComponent<MachineUnit>();
            unit.icon = Child(seat, "Icon").AddComponent<UISprite>();
            unit.number = Child(seat, "Number").AddComponent<UILabel>();
            // EventDelegate binds "pressed" by its name as a string, so renaming that method on
            // MachineUnit would break this binding without a compile error.
            seat.AddComponent<UIButton>().onClick.Add(new EventDelegate(unit, "pressed"));
            selector.subUnitPrefab = seat;
            return selector;
        }

        // a game's scene root: the session frame (GameFramework) with its selector around the game's main;
        // it wakes with the root, joins 5000 + gameID and hands the server's 0x0B to the game
        public static GameFramework Framework(GameObject root, int gameID, GameInstance game)
        {
            GameFramework frame = root.AddComponent<GameFramework>();
            // gameID must fit in a byte (0..255). For example, 300 would be stored as 44, and
            // EnterAgain, which reads this byte, would then use a different service than
            // EnterGame.
            frame.gameID = (byte)gameID;
            frame.seatTexture = new GameObject("Atlas").AddComponent<UIAtlas>();
            frame.MachineType = GameFramework.enuMachineType.OldMachine;
            frame.machineSelector = Selector(root);
            frame.gameInstance = game;
            return frame;
        }
    }
}

using System.Reflection;
using UnityEngine;

namespace Games.Tests
{
    // Builds the parts of a scene that several tests hold, as the scene holds them.
    internal static class Scene
    {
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
            object queued = typeof(UIMsgBox).GetField("queue4LoadingLobby", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            queued.GetType().GetMethod("Clear").Invoke(queued, null);
            GameObject boxGo = Child(loading, "UIMsgBox");
            boxGo.SetActive(false);
            GameObject bg = Child(boxGo, "BG");
            UIMsgBox box = boxGo.AddComponent<UIMsgBox>();
            box.m_Title = Child(bg, "Title").AddComponent<UILabel>();
            box.m_Message = Child(bg, "Message").AddComponent<UILabel>();
            box.m_MessageWidget = box.m_Message;
            box.m_BGWidget = bg.AddComponent<UIWidget>();
            box.m_OkBtn = Button(bg, "OkBtn");
            box.m_OnlyOkBtn = Button(bg, "OnlyOkBtn");
            box.m_CancelBtn = Button(bg, "CancelBtn");
            box.m_OkBtnCaption = box.m_OkBtn.transform.Find("Caption").GetComponent<UILabel>();
            box.m_OnlyOkBtnCaption = box.m_OnlyOkBtn.transform.Find("Caption").GetComponent<UILabel>();
            return box;
        }
    }
}

// Stand-in for NGUI's UICamera (NGUI, the UI kit, can't be had): the input side of the UI. Nothing
// is drawn or ray-cast here: input is delivered by UICamera.Notify(go, "OnClick", null), which, as
// NGUI does, sends the message to every script on the object (so UIButton, UIEventListener and the
// object's own scripts get it). Notify also keeps what UICamera reports: the selected object (a
// press or a click selects it), the objects being pressed, and the world position of the last input.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static GameObject s_selected;
    static List<GameObject> s_pressed = new List<GameObject>();

    public static Vector3 lastWorldPosition = Vector3.zero;

    public static GameObject selectedObject
    {
        get { return s_selected; }
        set
        {
            if (s_selected == value)
            {
                return;
            }
            GameObject old = s_selected;
            s_selected = value;
            if (old != null)
            {
                Notify(old, "OnSelect", false);
            }
            if (value != null)
            {
                Notify(value, "OnSelect", true);
            }
        }
    }

    public static bool IsPressed(GameObject go)
    {
        s_pressed.RemoveAll(p => p == null);
        return go != null && s_pressed.Contains(go);
    }

    // Sends the message to the scripts of an active object; obj is the message's argument (or null).
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return;
        }
        if (funcName == "OnPress" && obj is bool)
        {
            if ((bool)obj)
            {
                if (!s_pressed.Contains(go))
                {
                    s_pressed.Add(go);
                }
                selectedObject = go;
            }
            else
            {
                s_pressed.Remove(go);
            }
        }
        else if (funcName == "OnClick")
        {
            selectedObject = go;
        }
        lastWorldPosition = go.transform.position;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

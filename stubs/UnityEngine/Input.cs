// Stand-in for Unity's Input (the engine is not rebuilt): no device is read; the input is idle unless a
// test sets it (mousePosition, SetMouseButton, SetKey, SetAxis). A press shows in GetMouseButtonDown /
// GetKeyDown until the frame ends, a release in ...Up; Player.Frame calls Input.NextFrame() after
// LateUpdate and Player.Reset() calls Input.Reset().
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<int> s_Buttons = new HashSet<int>();
        static readonly HashSet<int> s_ButtonsDown = new HashSet<int>();
        static readonly HashSet<int> s_ButtonsUp = new HashSet<int>();
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button)
        {
            return s_Buttons.Contains(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return s_ButtonsDown.Contains(button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        // Set by tests: press or release a mouse button, a key; hold an axis at a value.
        public static void SetMouseButton(int button, bool pressed)
        {
            if (pressed && s_Buttons.Add(button))
                s_ButtonsDown.Add(button);
            else if (!pressed && s_Buttons.Remove(button))
                s_ButtonsUp.Add(button);
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && s_Keys.Add(key))
                s_KeysDown.Add(key);
            else if (!pressed && s_Keys.Remove(key))
                s_KeysUp.Add(key);
        }

        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = value;
        }

        internal static void NextFrame()
        {
            s_ButtonsDown.Clear();
            s_ButtonsUp.Clear();
            s_KeysDown.Clear();
            s_KeysUp.Clear();
        }

        internal static void Reset()
        {
            NextFrame();
            s_Buttons.Clear();
            s_Keys.Clear();
            s_Axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32
    }
}

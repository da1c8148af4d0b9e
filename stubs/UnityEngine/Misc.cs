// Stand-in for Unity's small statics and enums (the engine is not rebuilt): QualitySettings,
// SleepTimeout, Caching (nothing is cached), GUI/GUISkin/GUIStyle (nothing is drawn), Social (no game
// centre: the local user is never signed in), SystemInfo (a stable device id kept in PlayerPrefs),
// UnityException and the enums the scripts name.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Caching
    {
        public static long maximumAvailableDiskSpace { get; set; } = 4L * 1024 * 1024 * 1024;

        public static long spaceOccupied
        {
            get { return 0L; }
        }

        public static long spaceFree
        {
            get { return maximumAvailableDiskSpace - spaceOccupied; }
        }

        public static bool CleanCache()
        {
            return true;
        }
    }

    public class GUIStyle
    {
        public string name { get; set; }

        public TextAnchor alignment { get; set; }

        public int fontSize { get; set; }
    }

    public class GUISkin
    {
        readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style;
            // A name that is not in the skin gets a new empty style stored under that name, where
            // Unity logs an error that the style cannot be found.
            if (!m_Styles.TryGetValue(styleName, out style))
            {
                style = new GUIStyle();
                style.name = styleName;
                m_Styles[styleName] = style;
            }
            return style;
        }

        public GUIStyle label
        {
            get { return GetStyle("Label"); }
        }
    }

    public static class GUI
    {
        static GUISkin s_Skin = new GUISkin();

        public static GUISkin skin
        {
            get { return s_Skin; }
            set { s_Skin = value ?? new GUISkin(); }
        }

        public static Color color { get; set; } = Color.white;

        /// <summary>
        /// Draws nothing and may be called from anywhere, where Unity draws the label and allows
        /// GUI calls only inside OnGUI.
        /// </summary>
        public static void Label(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    public static class Social
    {
        static readonly ILocalUser s_LocalUser = new LocalUser();

        public static ILocalUser localUser
        {
            get { return s_LocalUser; }
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated
            {
                get { return false; }
            }

            public string userName
            {
                get { return string.Empty; }
            }

            public string id
            {
                get { return string.Empty; }
            }

            // No game centre here: the sign-in fails at once.
            public void Authenticate(Action<bool> callback)
            {
                if (callback != null)
                    callback(false);
            }
        }
    }

    public static class SystemInfo
    {
        const string IdKey = "UnityEngine.SystemInfo.deviceUniqueIdentifier";

        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = PlayerPrefs.GetString(IdKey, string.Empty);
                // The id is made once and kept in PlayerPrefs, so removing that key gives a new
                // id, where Unity derives the value from the device.
                if (id.Length == 0)
                {
                    id = Guid.NewGuid().ToString("N");
                    PlayerPrefs.SetString(IdKey, id);
                    PlayerPrefs.Save();
                }
                return id;
            }
        }
    }

    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }

        public UnityException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public enum TextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        string userName { get; }

        string id { get; }

        void Authenticate(Action<bool> callback);
    }
}

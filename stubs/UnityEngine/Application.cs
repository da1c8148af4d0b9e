// Stand-in for Unity's Application (the engine is not rebuilt): the program's folders (dataPath is
// <output dir>/data, where the repo's data/ folder is copied), the scene being played (LoadLevel
// records the name and, at the end of the frame, clears the objects not kept by DontDestroyOnLoad),
// Quit (ends Player.Main's loop) and OpenURL (recorded in openedURLs, and written to the console).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static int s_targetFrameRate = -1;
        internal static bool s_quit;
        internal static bool s_levelPending;

        // The URLs that OpenURL was asked to open, oldest first (nothing is opened here).
        public static readonly List<string> openedURLs = new List<string>();

        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "data"); }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool runInBackground { get; set; }

        // -1 as in Unity until the program sets it; Player.Main paces its frames by it when set.
        public static int targetFrameRate
        {
            get { return s_targetFrameRate; }
            set { s_targetFrameRate = value; }
        }

        public static string loadedLevelName { get; private set; } = "";

        public static int loadedLevel { get; private set; }

        public static void LoadLevel(string name)
        {
            loadedLevelName = name ?? "";
            s_levelPending = true;
        }

        public static void LoadLevel(int index)
        {
            loadedLevel = index;
            loadedLevelName = index.ToString();
            s_levelPending = true;
        }

        public static void Quit()
        {
            s_quit = true;
        }

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("Application.OpenURL: " + url);
        }

        // Nothing is drawn, so there is no picture to save.
        public static void CaptureScreenshot(string filename)
        {
            Console.WriteLine("Application.CaptureScreenshot: " + filename + " (nothing is drawn)");
        }

        internal static void Reset()
        {
            loadedLevelName = "";
            loadedLevel = 0;
            s_levelPending = false;
            s_quit = false;
            s_targetFrameRate = -1;
            runInBackground = false;
            openedURLs.Clear();
        }
    }
}

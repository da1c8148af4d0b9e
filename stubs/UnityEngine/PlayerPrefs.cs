// Stand-in for Unity's PlayerPrefs (the engine is not rebuilt): typed int/float/string values kept in a
// key/value file, <output dir>/playerprefs.txt or the path in the environment variable GAMES_PREFS.
// The file is read on first use and written by Save() and when the program exits, as Unity does.
// One line per key: type letter (i, f, s), tab, key, tab, value; tabs, newlines and backslashes escaped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object s_Lock = new object();
        static Dictionary<string, object> s_Values;
        static bool s_Dirty;
        static bool s_MemoryOnly;
        static bool s_ExitHooked;

        internal static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAMES_PREFS");
                if (!string.IsNullOrEmpty(p))
                    return p;
                return Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
            }
        }

        // Player.Reset(): forget every value and keep them in memory only from then on (tests never touch the file).
        internal static void Clear()
        {
            lock (s_Lock)
            {
                s_Values = new Dictionary<string, object>();
                s_Dirty = false;
                s_MemoryOnly = true;
            }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null)
                    Load();
                return s_Values;
            }
        }

        static void Load()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            string file = FilePath;
            try
            {
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3)
                            continue;
                        string key = Unescape(parts[1]);
                        string text = Unescape(parts[2]);
                        switch (parts[0])
                        {
                            case "i":
                                int i;
                                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                                    values[key] = i;
                                break;
                            case "f":
                                float f;
                                if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                                    values[key] = f;
                                break;
                            case "s":
                                values[key] = text;
                                break;
                        }
                    }
                }
            }
            catch (IOException e)
            {
                Console.WriteLine("PlayerPrefs: cannot read " + file + ": " + e.Message);
            }
            s_Values = values;
            if (!s_ExitHooked)
            {
                s_ExitHooked = true;
                AppDomain.CurrentDomain.ProcessExit += (sender, args) => Save();
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0)
                return s;
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        static void Set(string key, object value)
        {
            lock (s_Lock)
            {
                Values[key] = value;
                s_Dirty = true;
            }
        }

        static object Get(string key)
        {
            lock (s_Lock)
            {
                object value;
                Values.TryGetValue(key, out value);
                return value;
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value = Get(key);
            return value is int ? (int)value : defaultValue;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value = Get(key);
            return value is float ? (float)value : defaultValue;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static string GetString(string key, string defaultValue)
        {
            string value = Get(key) as string;
            return value ?? defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (Values.Remove(key))
                    s_Dirty = true;
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                // Unlike Unity, where Save always writes the stored values, this Save leaves the
                // file untouched when nothing has changed since the last write or after Clear.
                if (s_Values == null || !s_Dirty || s_MemoryOnly)
                    return;
                string file = FilePath;
                try
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (KeyValuePair<string, object> pair in s_Values)
                    {
                        string type;
                        string text;
                        if (pair.Value is int)
                        {
                            type = "i";
                            text = ((int)pair.Value).ToString(CultureInfo.InvariantCulture);
                        }
                        else if (pair.Value is float)
                        {
                            type = "f";
                            text = ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            type = "s";
                            text = (string)pair.Value;
                        }
                        sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
                    }
                    string dir = Path.GetDirectoryName(Path.GetFullPath(file));
                    if (!string.IsNullOrEmpty(dir))
                        Directory.CreateDirectory(dir);
                    File.WriteAllText(file, sb.ToString(), new UTF8Encoding(false));
                    s_Dirty = false;
                }
                catch (Exception e)
                {
                    Console.WriteLine("PlayerPrefs: cannot write " + file + ": " + e.Message);
                }
            }
        }
    }
}

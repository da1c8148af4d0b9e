// Stand-in for Unity's Debug (the engine is not rebuilt): the log calls write to the console (warnings
// and errors marked so); the program runs as a release player, so isDebugBuild is false.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return false; }
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void Log(object message, Object context)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + Text(message));
        }

        public static void LogWarning(object message, Object context)
        {
            Console.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + Text(message));
        }

        public static void LogError(object message, Object context)
        {
            Console.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + Text(exception));
        }
    }
}

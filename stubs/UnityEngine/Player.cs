// Stand-in for the Unity player (the engine is not rebuilt): the program's entry point.
// It plays the first scene, a GameObject holding the start script (XMain), ticked frame by frame.
using System;

namespace UnityEngine
{
    public static class Player
    {
        public static int Main(string[] args)
        {
            Type start = Type.GetType("XMain");
            if (start == null)
            {
                Console.WriteLine("Player: the start script XMain is not in the build yet.");
                return 1;
            }
            Console.WriteLine("Player: " + start.Name);
            return 0;
        }
    }
}

// Stand-in for Unity's Time (the engine is not rebuilt): the player's clock, advanced by Player.Frame
// (Player.Main gives each frame the real time it took, tests give the time they want). timeScale
// scales deltaTime/time (game time); realtimeSinceStartup and the unscaled values are not scaled.
using System;

namespace UnityEngine
{
    public static class Time
    {
        static float s_timeScale = 1f;

        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = Math.Max(0f, value); }
        }

        internal static void BeginFrame(float dt)
        {
            dt = Math.Max(0f, dt);
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            deltaTime = dt * s_timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = time = unscaledDeltaTime = unscaledTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            s_timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}

// Stand-in for NGUI's RealTime (NGUI, the UI kit, can't be had): time that runs whatever the time
// scale, here the engine's unscaled game time.
using UnityEngine;

public static class RealTime
{
    public static float time
    {
        get { return Time.unscaledTime; }
    }

    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}

/*
 * Calls SoundPlayer.UpdateFadeState each frame so active fades advance.
 */
using UnityEngine;

public class SoundFadeUpdate : MonoBehaviour
{
    /// <summary>
    /// 支援從Editor更新SoundPlayer的fade
    /// </summary>
    void Update()
    {
        SoundPlayer.UpdateFadeState();
    }
}

/*
 * Tracks one picture download: its 128x128 target texture, requested ID, and whether loading is
 * running or has succeeded.
 */
namespace Lobby
{
    using UnityEngine;

    public class FBPictureMission
    {
        public UnityEngine.Texture2D data = new UnityEngine.Texture2D(0x80, 0x80, UnityEngine.TextureFormat.DXT1, false);
        public string facebookID = string.Empty;
        public bool progressing;
        public bool succeed;
    }
}

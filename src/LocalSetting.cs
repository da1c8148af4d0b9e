/*
 * Loads and saves the player's device settings through PlayerPrefs, one key per field, each
 * prefixed by KEY. Load starts from a fresh instance, so each field's initializer is the fallback
 * for a key that was never saved. Bools are stored as ints. chatValue turns the saved list index
 * into a chat bubble value.
 */
using UnityEngine;

// The player's settings on this device (XMain.instance.localSetting), kept in PlayerPrefs
public class LocalSetting
{
    /// <summary>
    /// A prefix for every key, so musicVolume is stored as "LocalSetting.musicVolume"; a different
    /// prefix would make Load miss earlier saves and return the defaults.
    /// </summary>
    private const string KEY = "LocalSetting.";

    // the chat bubble choices of SoundPanel's list, as JSNewsShowFast.SetOpen takes them:
    // -1 stays, n fades after n + 1 seconds, 0 hides the bubbles
    private static readonly int[] CHAT_VALUES = { -1, 3, 5, 10, 0 };

    public float musicVolume = 1f;
    public float soundVolume = 1f;
    public bool gameShake = true;
    public bool handShake = true;
    public bool marquee = true;
    public bool marquee1 = true;
    public bool marquee2 = true;
    public bool marquee3 = true;
    public int chatIndex = 0;
    public int musicIndex = 0;
    public string userName = string.Empty;

    public int chatValue
    {
        get
        {
            // An index outside 0..4, such as a saved chatIndex of 7, gives CHAT_VALUES[0] = -1
            // rather than throwing, so a bad saved index still yields a usable value.
            if (chatIndex < 0 || chatIndex >= CHAT_VALUES.Length)
            {
                return CHAT_VALUES[0];
            }
            return CHAT_VALUES[chatIndex];
        }
    }

    public static LocalSetting Load()
    {
        // The new instance's field values are passed as the PlayerPrefs defaults, so only keys
        // that were saved override them.
        LocalSetting s = new LocalSetting();
        s.musicVolume = PlayerPrefs.GetFloat(KEY + "musicVolume", s.musicVolume);
        s.soundVolume = PlayerPrefs.GetFloat(KEY + "soundVolume", s.soundVolume);
        // Bools come back from ints: Save writes 1 or 0, and any nonzero value reads as true.
        s.gameShake = PlayerPrefs.GetInt(KEY + "gameShake", s.gameShake ? 1 : 0) != 0;
        s.handShake = PlayerPrefs.GetInt(KEY + "handShake", s.handShake ? 1 : 0) != 0;
        s.marquee = PlayerPrefs.GetInt(KEY + "marquee", s.marquee ? 1 : 0) != 0;
        s.marquee1 = PlayerPrefs.GetInt(KEY + "marquee1", s.marquee1 ? 1 : 0) != 0;
        s.marquee2 = PlayerPrefs.GetInt(KEY + "marquee2", s.marquee2 ? 1 : 0) != 0;
        s.marquee3 = PlayerPrefs.GetInt(KEY + "marquee3", s.marquee3 ? 1 : 0) != 0;
        s.chatIndex = PlayerPrefs.GetInt(KEY + "chatIndex", s.chatIndex);
        s.musicIndex = PlayerPrefs.GetInt(KEY + "musicIndex", s.musicIndex);
        s.userName = PlayerPrefs.GetString(KEY + "userName", s.userName);
        return s;
    }

    public void Save()
    {
        PlayerPrefs.SetFloat(KEY + "musicVolume", musicVolume);
        PlayerPrefs.SetFloat(KEY + "soundVolume", soundVolume);
        PlayerPrefs.SetInt(KEY + "gameShake", gameShake ? 1 : 0);
        PlayerPrefs.SetInt(KEY + "handShake", handShake ? 1 : 0);
        PlayerPrefs.SetInt(KEY + "marquee", marquee ? 1 : 0);
        PlayerPrefs.SetInt(KEY + "marquee1", marquee1 ? 1 : 0);
        PlayerPrefs.SetInt(KEY + "marquee2", marquee2 ? 1 : 0);
        PlayerPrefs.SetInt(KEY + "marquee3", marquee3 ? 1 : 0);
        PlayerPrefs.SetInt(KEY + "chatIndex", chatIndex);
        PlayerPrefs.SetInt(KEY + "musicIndex", musicIndex);
        // A null userName is written as an empty string.
        PlayerPrefs.SetString(KEY + "userName", userName ?? string.Empty);
        // PlayerPrefs.Save writes the preferences to storage now instead of waiting for the
        // application to quit.
        PlayerPrefs.Save();
    }
}

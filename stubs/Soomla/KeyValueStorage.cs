// Stand-in for Soomla's KeyValueStorage: the SDK's own key-value store on the device, kept here in
// PlayerPrefs under the same keys (the Soomla stand-in writes the oauth token and secret on a login).
// GetValue gives null for a key that was never set.
using UnityEngine;

namespace Soomla
{
    public static class KeyValueStorage
    {
        public static string GetValue(string key)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key, null) : null;
        }

        public static void SetValue(string key, string val)
        {
            PlayerPrefs.SetString(key, val == null ? string.Empty : val);
        }

        public static void DeleteKeyValue(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }
    }
}

// Stand-in for Soomla Profile's SoomlaProfile, Provider and UserProfile (the social networks are not
// reached): a plain sign-in service that answers "not logged in". IsLoggedIn is false and Login raises
// ProfileEvents.OnLoginFailed a frame later, as the SDK's answer comes back from the native side, unless
// a test's own call (SoomlaProfile.SignInForTest) lets the next login of that provider finish.
using System.Collections.Generic;

namespace Soomla.Profile
{
    public static class SoomlaProfile
    {
        public static void Initialize()
        {
            ProfileEvents.Get();
        }

        public static bool IsLoggedIn(Provider provider)
        {
            ProfileEvents live = ProfileEvents.Live;
            return live != null && live.m_LoggedIn.ContainsKey(provider);
        }

        public static void Login(Provider provider, string payload, object reward)
        {
            ProfileEvents live = ProfileEvents.Get();
            live.Later(delegate
            {
                UserProfile profile;
                if (!live.m_NextLogins.TryGetValue(provider, out profile))
                {
                    ProfileEvents.OnLoginFailed(provider, "not logged in", false, payload);
                    return;
                }
                live.m_NextLogins.Remove(provider);
                live.m_LoggedIn[provider] = profile;
                KeyValueStorage.SetValue("soomla.profile." + provider + ".oauth.token", profile.OAuthToken);
                KeyValueStorage.SetValue("soomla.profile." + provider + ".oauth.secret", profile.OAuthSecret);
                ProfileEvents.OnLoginFinished(profile, false, payload);
            });
        }

        public static void Logout(Provider provider)
        {
            ProfileEvents live = ProfileEvents.Live;
            if (live == null || !live.m_LoggedIn.Remove(provider))
                return;
            KeyValueStorage.DeleteKeyValue("soomla.profile." + provider + ".oauth.token");
            KeyValueStorage.DeleteKeyValue("soomla.profile." + provider + ".oauth.secret");
        }

        // For tests only: the next Login with this profile's provider finishes as this profile.
        public static void SignInForTest(UserProfile profile)
        {
            ProfileEvents.Get().m_NextLogins[profile.Provider] = profile;
        }
    }

    public sealed class Provider
    {
        public static readonly Provider TWITTER = new Provider("twitter");

        readonly string m_Name;

        Provider(string name)
        {
            m_Name = name;
        }

        public override string ToString()
        {
            return m_Name;
        }
    }

    public class UserProfile
    {
        public Provider Provider;
        public string OAuthToken;
        public string OAuthSecret;
    }
}

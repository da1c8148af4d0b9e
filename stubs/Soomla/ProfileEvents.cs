// Stand-in for Soomla Profile's ProfileEvents: the SDK's object in the scene. It raises the login events
// (OnLoginFinished, OnLoginFailed, OnLoginCancelled) a frame after the call, and holds the sign-in state
// of this stand-in, so that Player.Reset clears it with the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Profile
{
    public sealed class ProfileEvents : SdkSceneObject<ProfileEvents>
    {
        public static Action<UserProfile, bool, string> OnLoginFinished = delegate { };
        public static Action<Provider, string, bool, string> OnLoginFailed = delegate { };
        public static Action<Provider, bool, string> OnLoginCancelled = delegate { };

        internal readonly Dictionary<Provider, UserProfile> m_LoggedIn = new Dictionary<Provider, UserProfile>();
        internal readonly Dictionary<Provider, UserProfile> m_NextLogins = new Dictionary<Provider, UserProfile>();
    }
}

// Stand-in for Soomla Profile's ProfileEvents: the SDK's object in the scene. It raises the login events
// (OnLoginFinished, OnLoginFailed, OnLoginCancelled) a frame after the call, and holds the sign-in state
// of this stand-in, so that Player.Reset clears it with the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Profile
{
    public sealed class ProfileEvents : MonoBehaviour
    {
        public static Action<UserProfile, bool, string> OnLoginFinished = delegate { };
        public static Action<Provider, string, bool, string> OnLoginFailed = delegate { };
        public static Action<Provider, bool, string> OnLoginCancelled = delegate { };

        static ProfileEvents s_Live;

        internal readonly Dictionary<Provider, UserProfile> m_LoggedIn = new Dictionary<Provider, UserProfile>();
        internal readonly Dictionary<Provider, UserProfile> m_NextLogins = new Dictionary<Provider, UserProfile>();
        readonly Queue<Action> m_Answers = new Queue<Action>();

        internal static ProfileEvents Live
        {
            get { return s_Live == null ? null : s_Live; }
        }

        internal static ProfileEvents Get()
        {
            if (s_Live == null)
            {
                GameObject go = new GameObject("ProfileEvents");
                DontDestroyOnLoad(go);
                s_Live = go.AddComponent<ProfileEvents>();
            }
            return s_Live;
        }

        internal void Later(Action answer)
        {
            m_Answers.Enqueue(answer);
        }

        void Update()
        {
            for (int n = m_Answers.Count; n > 0; n--)
                m_Answers.Dequeue()();
        }
    }
}

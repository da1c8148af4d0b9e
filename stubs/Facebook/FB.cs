// Stand-in for the Facebook SDK's FB and FBResult (the Facebook service is not reached): a plain sign-in
// service that answers "not signed in". FB.Init calls its callback, FB.Login answers a result with an
// error and IsLoggedIn stays false, unless a test's own call (FB.SignInForTest) signs the next login in.
// Answers come on the next frame, as the SDK's come back from the native side.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FB
{
    public static bool IsInitialized
    {
        get { FacebookCallbacks live = FacebookCallbacks.Live; return live != null && live.m_Initialized; }
    }

    public static bool IsLoggedIn
    {
        get { FacebookCallbacks live = FacebookCallbacks.Live; return live != null && live.m_LoggedIn; }
    }

    public static string UserId
    {
        get { return IsLoggedIn ? FacebookCallbacks.Live.m_UserId : string.Empty; }
    }

    public static string AccessToken
    {
        get { return IsLoggedIn ? FacebookCallbacks.Live.m_AccessToken : string.Empty; }
    }

    public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse = null)
    {
        FacebookCallbacks live = FacebookCallbacks.Get();
        live.Later(delegate
        {
            live.m_Initialized = true;
            if (onInitComplete != null)
                onInitComplete();
        });
    }

    public static void ActivateApp()
    {
    }

    public static void Login(string scope, Action<FBResult> callback)
    {
        FacebookCallbacks live = FacebookCallbacks.Get();
        live.Later(delegate
        {
            FBResult result;
            if (!live.m_Initialized)
                result = new FBResult(string.Empty, "FB.Init has not been called");
            else if (live.m_NextUserId == null)
                result = new FBResult(string.Empty, "not signed in");
            else
            {
                live.m_LoggedIn = true;
                live.m_UserId = live.m_NextUserId;
                live.m_AccessToken = live.m_NextAccessToken;
                live.m_NextUserId = null;
                result = new FBResult("{\"user_id\":\"" + live.m_UserId + "\",\"access_token\":\"" + live.m_AccessToken + "\"}", null);
            }
            if (callback != null)
                callback(result);
        });
    }

    public static void Logout()
    {
        FacebookCallbacks live = FacebookCallbacks.Live;
        if (live == null)
            return;
        live.m_LoggedIn = false;
        live.m_UserId = null;
        live.m_AccessToken = null;
    }

    // For tests only: the next FB.Login signs in as this user with this token.
    public static void SignInForTest(string userId, string accessToken)
    {
        FacebookCallbacks live = FacebookCallbacks.Get();
        live.m_NextUserId = userId;
        live.m_NextAccessToken = accessToken;
    }
}

public class FBResult
{
    public string Text { get; private set; }
    public string Error { get; private set; }

    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }
}

// The SDK's object in the scene: holds the sign-in state and delivers the answers a frame later.
internal sealed class FacebookCallbacks : SdkSceneObject<FacebookCallbacks>
{
    internal bool m_Initialized;
    internal bool m_LoggedIn;
    internal string m_UserId;
    internal string m_AccessToken;
    internal string m_NextUserId;
    internal string m_NextAccessToken;
}

// Shared by the SDK stand-ins (Facebook, Soomla Profile, OpenIAB): the SDK's one object in the scene, kept
// across scene loads, that delivers the stand-in's answers a frame after the call (as the SDKs answer
// from their own callbacks) and holds the stand-in's state, so that Player.Reset clears it with the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SdkSceneObject<T> : MonoBehaviour where T : SdkSceneObject<T>
{
    static T s_Live;

    readonly Queue<Action> m_Answers = new Queue<Action>();

    internal static T Live
    {
        get { return s_Live == null ? null : s_Live; }
    }

    internal static T Get()
    {
        if (s_Live == null)
        {
            GameObject go = new GameObject(typeof(T).Name);
            DontDestroyOnLoad(go);
            s_Live = go.AddComponent<T>();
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

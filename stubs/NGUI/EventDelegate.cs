// Stand-in for NGUI's EventDelegate (NGUI, the UI kit, can't be had): a callback that the
// widgets keep in lists (UIButton.onClick, UITweener.onFinished, UIInput.onChange ...) and run
// with Execute. It holds either a C# callback or a target script and the name of one of its
// methods, found by reflection when it runs (parameters it has get their defaults, as NGUI passes them unset).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    Callback mCallback;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    bool SameAs(Callback call)
    {
        return mCallback != null && mCallback.Equals(call);
    }

    // Runs the callback; false when there is nothing to run (no callback, target gone, no such method).
    public bool Execute()
    {
        if (mCallback != null)
        {
            mCallback();
            return true;
        }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName))
        {
            return false;
        }
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo mi = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public |
                BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            object[] args = null;
            if (mi == null)
            {
                // a method with parameters gets their defaults (NGUI passes the unset parameters as null)
                mi = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == mMethodName);
                if (mi != null)
                {
                    args = Array.ConvertAll(mi.GetParameters(), p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
                }
            }
            if (mi != null)
            {
                try
                {
                    mi.Invoke(mi.IsStatic ? null : mTarget, args);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return true;
            }
        }
        Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName + "()");
        return false;
    }

    // Runs every delegate of the list (a copy of it, so a callback may change the list).
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        EventDelegate[] copy = list.ToArray();
        for (int i = 0; i < copy.Length; ++i)
        {
            if (copy[i] != null)
            {
                copy[i].Execute();
            }
        }
    }

    // Adds the callback to the list unless it is there already.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i] != null && list[i].SameAs(callback))
            {
                return list[i];
            }
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    // Makes the callback the only one in the list.
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }
}

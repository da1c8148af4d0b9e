// Stand-in for the Unity player (the engine is not rebuilt): it holds the scene's objects and runs
// their scripts frame by frame in Unity's order, and it is the program's entry point: Main plays the
// first scene, a GameObject holding the start script XMain, at ~30 frames a second (targetFrameRate
// when the program sets it) until Application.Quit(), each frame given the real time it took.
//   Awake/OnEnable run when a script is added to an active object, or when its object becomes active.
//   Frame(dt): Start (scripts not started yet), FixedUpdate (per fixedDeltaTime of game time), Update,
//   coroutines due (yield null, WaitForSeconds, WWW, finished routines), Invoke due, LateUpdate,
//   WaitForEndOfFrame coroutines, then the objects to destroy and the scene to load.
//   A script's exception is logged (Debug.LogException) and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Player
    {
        sealed class Invocation
        {
            public MonoBehaviour owner;
            public string name;
            public float due;
            public float repeat;
            public bool cancelled;
        }

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        static float s_fixedClock;
        static bool s_inFrame;

        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The program's entry: plays the first scene; `--frames N` stops after N frames.
        public static int Main(string[] args)
        {
            int frames = -1;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--frames")
                {
                    int.TryParse(args[i + 1], out frames);
                }
            }
            Type start = null;
            foreach (Assembly a in new Assembly[] { Assembly.GetEntryAssembly(), typeof(Player).Assembly })
            {
                foreach (Type t in a != null && start == null ? a.GetTypes() : new Type[0])
                {
                    if (t.Name == "XMain" && typeof(MonoBehaviour).IsAssignableFrom(t))
                    {
                        start = t;
                    }
                }
            }
            if (start == null)
            {
                Console.WriteLine("Player: the start script XMain is not in the build.");
                return 1;
            }
            new GameObject("XMain").AddComponent(start);
            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            for (int n = 0; !Application.s_quit && (frames < 0 || n < frames); n++)
            {
                double now = clock.Elapsed.TotalSeconds;
                Frame((float)Math.Min(now - last, 1.0 / 3.0));
                last = now;
                // With targetFrameRate unset, this paces frames at 30 a second. Unity's default of
                // -1 leaves the rate to the platform instead.
                int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
                double wait = last + 1.0 / rate - clock.Elapsed.TotalSeconds;
                if (wait > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
                }
            }
            PlayerPrefs.Save();
            return 0;
        }

        // One frame of deltaTime seconds (see the top of the file for the order).
        public static void Frame(float deltaTime)
        {
            if (s_inFrame)
            {
                return;
            }
            s_inFrame = true;
            try
            {
                Time.BeginFrame(deltaTime);
                foreach (MonoBehaviour mb in s_behaviours.ToArray())
                {
                    if (mb.m_live && !mb.m_started && !mb.m_destroyed)
                    {
                        mb.m_started = true;
                        Call(mb, "Start", true);
                    }
                }
                float frameDelta = Time.deltaTime;
                s_fixedClock += frameDelta;
                for (int n = 0; s_fixedClock >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f; n++)
                {
                    // Steps 1 to 10 each subtract fixedDeltaTime. If an eleventh step is still
                    // due, it runs and the rest of the accumulated time is dropped, so one frame
                    // makes at most eleven FixedUpdate passes. Unity has no such step count and
                    // bounds catch-up through Time.maximumDeltaTime.
                    s_fixedClock = n < 10 ? s_fixedClock - Time.fixedDeltaTime : 0f;
                    Time.deltaTime = Time.fixedDeltaTime;
                    Run("FixedUpdate");
                }
                Time.deltaTime = frameDelta;
                Run("Update");
                RunCoroutines(false);
                RunInvokes();
                Run("LateUpdate");
                Input.NextFrame();
                RunCoroutines(true);
                RunDestroys();
                if (Application.s_levelPending)
                {
                    Application.s_levelPending = false;
                    foreach (GameObject go in s_objects.ToArray())
                    {
                        if (go.transform.m_parent == null && !go.m_dontDestroyOnLoad)
                        {
                            go.DestroyTree();
                        }
                    }
                }
            }
            finally
            {
                s_inFrame = false;
            }
        }

        // Back to an empty scene: every object destroyed (OnDisable/OnDestroy), the clock at 0,
        // PlayerPrefs empty and in memory only, no scene loaded.
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.transform.m_parent == null)
                {
                    go.DestroyTree();
                }
            }
            foreach (GameObject go in s_objects.ToArray())
            {
                go.DestroyTree();
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            s_fixedClock = 0f;
            Time.Reset();
            Application.Reset();
            PlayerPrefs.Clear();
            Input.Reset();
        }

        static void Run(string message)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (mb.m_live && mb.m_started && !mb.m_destroyed)
                {
                    Call(mb, message, true);
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            s_coroutines.RemoveAll(c => c.m_done);
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.Due(endOfFrame))
                {
                    c.Step();
                }
            }
        }

        static void RunInvokes()
        {
            s_invokes.RemoveAll(i => i.cancelled || i.owner.m_destroyed);
            foreach (Invocation i in s_invokes.ToArray())
            {
                for (int n = 0; !i.cancelled && !i.owner.m_destroyed && Time.time >= i.due && n < 100; n++)
                {
                    if (i.repeat > 0f)
                    {
                        i.due += i.repeat;
                    }
                    else
                    {
                        i.cancelled = true;
                    }
                    // Send with a null value reaches a parameterless method, or else one taking a
                    // single reference-type parameter, which is then passed null. Unity's Invoke
                    // calls only methods without parameters.
                    Send(i.owner, i.name, null);
                }
            }
        }

        static void RunDestroys()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<Object> due = new List<Object>();
                s_destroyQueue.RemoveAll(p =>
                {
                    if (p.Value > Time.time)
                    {
                        return false;
                    }
                    due.Add(p.Key);
                    return true;
                });
                if (due.Count == 0)
                {
                    return;
                }
                foreach (Object o in due)
                {
                    Object.DestroyNow(o);
                }
            }
        }

        internal static void QueueDestroy(Object obj, float when)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, when));
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
        {
            if (!owner.m_destroyed)
            {
                s_invokes.Add(new Invocation { owner = owner, name = name, due = Time.time + time, repeat = repeat });
            }
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (Invocation i in s_invokes)
            {
                if (i.owner == owner && (name == null || i.name == name))
                {
                    i.cancelled = true;
                }
            }
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return s_invokes.Exists(i => !i.cancelled && i.owner == owner && (name == null || i.name == name));
        }

        // Scripts come and go
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_awoken && !mb.m_destroyed)
            {
                mb.m_awoken = true;
                Call(mb, "Awake", true);
            }
            if (mb.m_enabled)
            {
                Enable(mb);
            }
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.m_live && mb.m_awoken && mb.m_enabled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.m_live = true;
                Call(mb, "OnEnable", true);
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (mb.m_live)
            {
                mb.m_live = false;
                Call(mb, "OnDisable", true);
            }
        }

        internal static void Forget(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            CancelInvoke(mb, null);
            s_behaviours.Remove(mb);
        }

        // go became active (or inactive) in the hierarchy: Awake/OnEnable (or OnDisable, and its
        // coroutines stop) on the scripts of it and of the objects below it that follow it.
        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed)
                {
                    continue;
                }
                if (go.activeInHierarchy != active)
                {
                    return;
                }
                if (active)
                {
                    Wake(mb);
                }
                else
                {
                    Disable(mb);
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                if (child.gameObject.m_activeSelf && child.m_parent == go.transform)
                {
                    HierarchyActiveChanged(child.gameObject, active);
                }
            }
        }

        internal static List<Object> FindObjects(Type type, bool includeInactive)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in s_objects)
            {
                if (go.m_destroyed || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.m_components)
                {
                    if (type.IsInstanceOfType(c) && !c.m_destroyed)
                    {
                        found.Add(c);
                    }
                }
            }
            return found;
        }

        // Messages: methods by name on the script's class and its bases (any visibility).
        static MethodInfo[] Methods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_methods.TryGetValue(type, out byName))
            {
                s_methods[type] = byName = new Dictionary<string, MethodInfo[]>();
            }
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Declared))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        {
                            list.Add(m);
                        }
                    }
                }
                byName[name] = found = list.ToArray();
            }
            return found;
        }

        // The method that a message with this value reaches: one taking the value, else one taking nothing.
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in Methods(type, name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0 && none == null)
                {
                    none = m;
                }
                else if (ps.Length == 1 && one == null && (value != null ? ps[0].ParameterType.IsInstanceOfType(value) : !ps[0].ParameterType.IsValueType))
                {
                    one = m;
                }
            }
            return value != null ? one ?? none : none ?? one;
        }

        internal static bool Send(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value);
            if (m == null)
            {
                return false;
            }
            Invoke(mb, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
            return true;
        }

        internal static void Call(MonoBehaviour mb, string message, bool when)
        {
            if (!when)
            {
                return;
            }
            foreach (MethodInfo m in Methods(mb.GetType(), message))
            {
                if (m.GetParameters().Length == 0)
                {
                    Invoke(mb, m, null);
                    return;
                }
            }
        }

        static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                IEnumerator routine = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null) as IEnumerator;
                if (routine != null && !mb.m_destroyed)
                {
                    mb.StartRoutine(routine, m.Name);
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        internal static void LogException(Exception e)
        {
            Debug.LogException(e);
        }
    }
}

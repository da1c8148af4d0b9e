// Stand-in for Unity's GameObject (the engine is not rebuilt): an object of the scene with its
// components (a Transform first), active state (activation fires Awake/OnEnable, deactivation
// OnDisable on its scripts and those below it), GetComponent*, Find and SendMessage by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        [ThreadStatic] internal static GameObject s_adding;
        static Dictionary<string, Type> s_typesByName;

        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_dontDestroyOnLoad;
        readonly Transform m_transform;

        /// <summary>
        /// Any string is kept here, where Unity's tag setter rejects a tag that is not defined in
        /// the project.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept here, where Unity accepts a layer only in the range 0 to 31.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            m_transform = (Transform)Attach(typeof(Transform));
            Player.s_objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return !m_destroyed;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object returns quietly here, where Unity throws a
            // MissingReferenceException on any use of a destroyed GameObject.
            if (m_activeSelf == value || m_destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (activeInHierarchy != was)
            {
                Player.HierarchyActiveChanged(this, !was);
            }
        }

        public bool CompareTag(string tag)
        {
            // This is a plain string comparison, so a tag that is not defined simply gives false,
            // where Unity reports the tag as not defined.
            return this.tag == tag;
        }

        // Components
        internal Component Attach(Type type)
        {
            GameObject prev = s_adding;
            s_adding = this;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (Exception e)
            {
                Player.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return null;
            }
            finally
            {
                s_adding = prev;
            }
            c.m_gameObject = this;
            m_components.Add(c);
            if (c is MonoBehaviour)
            {
                Player.s_behaviours.Add((MonoBehaviour)c);
            }
            return c;
        }

        public Component AddComponent(Type componentType)
        {
            if (m_destroyed || componentType == null || componentType.IsAbstract || componentType == typeof(Transform)
                || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent failed: " + componentType + " on " + name);
                return null;
            }
            Component c = Attach(componentType);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && activeInHierarchy)
            {
                Player.Wake(mb);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            return AddComponent(FindType(className));
        }

        internal static Type FindType(string className)
        {
            if (s_typesByName == null)
            {
                Dictionary<string, Type> types = new Dictionary<string, Type>();
                // Only the assembly holding GameObject is scanned, so a script class in another
                // assembly is not found by name, unlike Unity, which finds script types across the
                // project's script assemblies.
                foreach (Type t in typeof(GameObject).Assembly.GetTypes())
                {
                    if (typeof(Component).IsAssignableFrom(t))
                    {
                        types[t.Name] = t;
                        types[t.FullName] = t;
                    }
                }
                s_typesByName = types;
            }
            Type found;
            return className != null && s_typesByName.TryGetValue(className, out found) ? found : null;
        }

        internal void RemoveComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Player.Disable(mb);
                Player.Call(mb, "OnDestroy", mb.m_awoken);
                Player.Forget(mb);
            }
            m_components.Remove(c);
            c.m_destroyed = true;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !c.m_destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(string type)
        {
            Type t = FindType(type);
            return t != null ? GetComponent(t) : null;
        }

        public Component[] GetComponents(Type type)
        {
            return m_components.FindAll(c => type.IsInstanceOfType(c) && !c.m_destroyed).ToArray();
        }

        public T[] GetComponents<T>()
        {
            return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
        }

        // Depth first from this object; inactive objects only with includeInactive.
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            if (includeInactive || activeInHierarchy)
            {
                Collect(type, includeInactive, found);
            }
            return found.ToArray();
        }

        void Collect(Type type, bool includeInactive, List<Component> found)
        {
            found.AddRange(GetComponents(type));
            foreach (Transform child in m_transform.m_children)
            {
                if (includeInactive || child.gameObject.m_activeSelf)
                {
                    child.gameObject.Collect(type, includeInactive, found);
                }
            }
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(type, includeInactive);
            return all.Length > 0 ? all[0] : null;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                Component c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent(type) : null;
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        // Find: an active object by name, or by a path of names ("a/b/c"; "/a/b" starts at a root object).
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
            foreach (GameObject go in Player.s_objects.ToArray())
            {
                if (go.m_destroyed || go.name != parts[0] || !go.activeInHierarchy || (rooted && go.transform.m_parent != null))
                {
                    continue;
                }
                if (parts.Length == 1)
                {
                    return go;
                }
                Transform t = go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        // SendMessage: the method by name on every script of this object (public or not, inherited),
        // with the value as its argument when it takes one.
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                any |= t.gameObject.Deliver(methodName, value);
            }
            if (!any && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = Broadcast(methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        bool Broadcast(string methodName, object value)
        {
            bool any = Deliver(methodName, value);
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                any |= child.gameObject.Broadcast(methodName, value);
            }
            return any;
        }

        bool Deliver(string methodName, object value)
        {
            if (!activeInHierarchy)
            {
                return false;
            }
            bool any = false;
            foreach (Component c in m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_destroyed)
                {
                    any |= Player.Send(mb, methodName, value);
                }
            }
            return any;
        }

        // Destroy: OnDisable on the live scripts, OnDestroy on the awoken ones, then the tree is gone.
        internal void DestroyTree()
        {
            if (m_destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                m_activeSelf = false;
                Player.HierarchyActiveChanged(this, false);
            }
            List<GameObject> tree = new List<GameObject>();
            Gather(tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.m_destroyed)
                    {
                        Player.Call(mb, "OnDestroy", mb.m_awoken);
                    }
                }
            }
            if (m_transform.m_parent != null)
            {
                m_transform.m_parent.m_children.Remove(m_transform);
                m_transform.m_parent = null;
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_components)
                {
                    if (c is MonoBehaviour)
                    {
                        Player.Forget((MonoBehaviour)c);
                    }
                    c.m_destroyed = true;
                }
                go.m_destroyed = true;
                Player.s_objects.Remove(go);
            }
        }

        void Gather(List<GameObject> tree)
        {
            tree.Add(this);
            foreach (Transform child in m_transform.m_children)
            {
                child.gameObject.Gather(tree);
            }
        }
    }
}

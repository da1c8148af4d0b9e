// Stand-in for Unity's Object (the engine is not rebuilt): the base of every engine object, with
// Unity's fake null (a destroyed object equals null), Destroy (at the end of the frame),
// DestroyImmediate, Instantiate (a copy of the whole object tree with its components' fields) and
// FindObjectOfType over the objects of the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;

        int m_id = ++s_nextId;
        string m_name = "";
        internal bool m_destroyed;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public override string ToString()
        {
            return m_destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return m_id;
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        // Destroy: the object goes at the end of the frame (or t seconds of game time later).
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                Player.QueueDestroy(obj, Time.time + Math.Max(0f, t));
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyNow(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            // allowDestroyingAssets is ignored here, where Unity refuses to destroy an asset
            // unless it is true.
            DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null)
            {
                go.DestroyTree();
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed: " + c.name);
            }
            else if (c != null)
            {
                c.gameObject.RemoveComponent(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Component c = target as Component;
            GameObject go = c != null ? c.gameObject : target as GameObject;
            if (!IsNull(go))
            {
                go.transform.root.gameObject.m_dontDestroyOnLoad = true;
            }
        }

        // FindObjectOfType: components (or GameObjects) of active objects, in creation order.
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Player.FindObjects(type, false).ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Player.FindObjects(typeof(T), false).ConvertAll(o => (T)o).ToArray();
        }

        // Instantiate: GameObjects and components copy their whole object tree; other objects are copied as data.
        public static Object Instantiate(Object original)
        {
            return Clone(original, null, false, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, null, true, t => { t.position = position; t.rotation = rotation; });
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone(original, parent, true, t => { t.position = position; t.rotation = rotation; });
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Clone(original, parent, false, null);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Clone(original, parent, instantiateInWorldSpace, null);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, null);
        }

        static Object Clone(Object original, Transform parent, bool worldSpace, Action<Transform> place)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                // Other objects are a shallow copy, so their reference fields are shared with the
                // original, where Unity makes an independent copy of an asset such as a Mesh or
                // Material.
                Object copy = original is Texture2D ? ((Texture2D)original).CloneData() : (Object)original.MemberwiseClone();
                copy.m_id = ++s_nextId;
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, worldSpace);
            }
            if (place != null)
            {
                place(root.transform);
            }
            root.SetActive(source.m_activeSelf);
            return (Object)map[original];
        }

        // The copy's objects are built inactive (no messages yet); the root is activated at the end.
        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_activeSelf = false;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.m_components)
            {
                if (!(c is Transform) && !c.m_destroyed)
                {
                    Component cc = copy.Attach(c.GetType());
                    if (cc != null)
                    {
                        map[c] = cc;
                    }
                }
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.SetParent(copy.transform, false);
                cg.m_activeSelf = child.gameObject.m_activeSelf;
            }
            return copy;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Every instance field of the script's classes (the engine's own base classes keep their state):
        // Object references into the copied tree point at the copies, also inside arrays, List<T> and
        // [Serializable] classes; other references the engine would not copy keep the copy's own value.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is Behaviour)
            {
                ((Behaviour)to).m_enabled = ((Behaviour)from).m_enabled;
            }
            // Every instance field is copied, including private fields without [SerializeField]
            // and [NonSerialized] fields, where Unity copies only the fields its serializer keeps
            // and leaves the rest at their initial values.
            for (Type t = from.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral)
                    {
                        continue;
                    }
                    object v = f.GetValue(from);
                    object copy;
                    if (CopyValue(v, map, out copy))
                    {
                        f.SetValue(to, copy);
                    }
                }
            }
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        static bool CopyValue(object v, Dictionary<object, object> map, out object copy)
        {
            copy = v;
            // A struct is kept as a whole, so an Object reference inside it still points into the
            // original tree, where Unity remaps such references in a serialized struct.
            if (v == null || v is string || v.GetType().IsValueType)
            {
                return true;
            }
            object done;
            if (map.TryGetValue(v, out done))
            {
                copy = done;
                return true;
            }
            if (v is Object)
            {
                return true;
            }
            Type t = v.GetType();
            if (v is Array)
            {
                Array a = (Array)v;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    CopyValue(a.GetValue(i), map, out e);
                    na.SetValue(e, i);
                }
                copy = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v)
                {
                    object ec;
                    CopyValue(e, map, out ec);
                    nl.Add(ec);
                }
                copy = nl;
                return true;
            }
            bool plain = t.Namespace == null || !t.Namespace.StartsWith("System");
            if (t.IsSerializable && plain && !(v is Delegate) && t.Assembly != typeof(object).Assembly)
            {
                object no = RuntimeHelpers.GetUninitializedObject(t);
                // Registering the copy in map keeps shared and cyclic references shared in the
                // clone, where Unity's serializer gives each field holding a plain [Serializable]
                // class its own instance.
                map[v] = no;
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                {
                    foreach (FieldInfo f in b.GetFields(Fields))
                    {
                        object fc;
                        if (!f.IsLiteral && CopyValue(f.GetValue(v), map, out fc))
                        {
                            f.SetValue(no, fc);
                        }
                    }
                }
                copy = no;
                return true;
            }
            return false;
        }
    }
}

// Stand-in for Unity's Android bridge (the engine is not rebuilt): there is no Java VM here, so every
// call fails softly: classes and methods are not found (IntPtr.Zero), calls return default values.
// The device stand-ins (stubs/Phone) provide the few Java classes the scripts call through JNI: their
// static String methods are found and called with the String arguments made by CreateJNIArgArray.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct jvalue
    {
        public bool z;
        public byte b;
        public char c;
        public short s;
        public int i;
        public long j;
        public float f;
        public double d;
        public IntPtr l;
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread()
        {
            return -1;
        }

        // the Java classes the device stand-ins provide: class path -> static String method -> body
        static readonly Dictionary<string, Dictionary<string, Func<string[], string>>> s_classes = new Dictionary<string, Dictionary<string, Func<string[], string>>>
        {
            { Phone.SmsInbox.CLASS_PATH, new Dictionary<string, Func<string[], string>> { { Phone.SmsInbox.METHOD, Phone.SmsInbox.GetVerifiCode } } },
        };
        /// <summary>
        /// Handles are positions in this list plus one, not JNI references; a deleted slot is set
        /// to null and never reused, so handle numbers only grow.
        /// </summary>
        static readonly List<object> s_refs = new List<object>();

        // a handle for a Java-side object (class, method, String); 0 is none
        internal static IntPtr NewRef(object o)
        {
            lock (s_refs)
            {
                s_refs.Add(o);
                return new IntPtr(s_refs.Count);
            }
        }

        internal static object GetRef(IntPtr handle)
        {
            lock (s_refs)
            {
                int i = handle.ToInt32() - 1;
                return i >= 0 && i < s_refs.Count ? s_refs[i] : null;
            }
        }

        public static IntPtr FindClass(string name)
        {
            Dictionary<string, Func<string[], string>> methods;
            return s_classes.TryGetValue(name, out methods) ? NewRef(methods) : IntPtr.Zero;
        }

        public static void DeleteLocalRef(IntPtr obj)
        {
            lock (s_refs)
            {
                int i = obj.ToInt32() - 1;
                if (i >= 0 && i < s_refs.Count)
                    s_refs[i] = null;
            }
        }

        public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig)
        {
            Dictionary<string, Func<string[], string>> methods = GetRef(clazz) as Dictionary<string, Func<string[], string>>;
            Func<string[], string> method;
            return methods != null && methods.TryGetValue(name, out method) ? NewRef(method) : IntPtr.Zero;
        }

        public static string CallStaticStringMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
        {
            Func<string[], string> method = GetRef(methodID) as Func<string[], string>;
            if (method == null)
                return null;
            // Any argument whose handle does not hold a string reaches the method as null, where
            // JNI passes every kind of jvalue.
            string[] strings = new string[args != null ? args.Length : 0];
            for (int i = 0; i < strings.Length; i++)
                strings[i] = GetRef(args[i].l) as string;
            return method(strings);
        }
    }

    public static class AndroidJNIHelper
    {
        public static jvalue[] CreateJNIArgArray(object[] args)
        {
            jvalue[] values = new jvalue[args != null ? args.Length : 0];
            for (int i = 0; i < values.Length; i++)
            {
                // Only strings get a handle here; other arguments stay default, where Unity fills
                // the jvalue field that matches their type.
                if (args[i] is string)
                    values[i].l = AndroidJNI.NewRef(args[i]);
            }
            return values;
        }

        /// <summary>
        /// Empty here, so the string handles made by CreateJNIArgArray stay in the list, where
        /// Unity frees them.
        /// </summary>
        public static void DeleteJNIArgArray(object[] args, jvalue[] jniArgs)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>
        /// Makes no Java object and ignores its arguments: every Call, CallStatic, Get and
        /// GetStatic below gives the type's default, and every Set and Dispose does nothing.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        protected AndroidJavaObject()
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return default(ReturnType);
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return default(ReturnType);
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return default(FieldType);
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return default(FieldType);
        }

        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}

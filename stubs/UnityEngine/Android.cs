// Stand-in for Unity's Android bridge (the engine is not rebuilt): there is no Java VM here, so every
// call fails softly: classes and methods are not found (IntPtr.Zero), calls return default values.
using System;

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

        public static IntPtr FindClass(string name)
        {
            return IntPtr.Zero;
        }

        public static IntPtr GetStaticMethodID(IntPtr clazz, string name, string sig)
        {
            return IntPtr.Zero;
        }

        public static string CallStaticStringMethod(IntPtr clazz, IntPtr methodID, jvalue[] args)
        {
            return null;
        }
    }

    public static class AndroidJNIHelper
    {
        public static jvalue[] CreateJNIArgArray(object[] args)
        {
            return new jvalue[args != null ? args.Length : 0];
        }

        public static void DeleteJNIArgArray(object[] args, jvalue[] jniArgs)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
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

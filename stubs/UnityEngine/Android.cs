// Stand-in for the Unity engine (not rebuilt here): the Java bridge. A Java class is the C# class
// "AndroidHost." + its Java name in stubs/Android, the stand-in of the Android app; calls reach it
// by reflection.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        internal object instance;
        internal Type type;

        internal AndroidJavaObject() { }
        internal AndroidJavaObject(object instance) { this.instance = instance; type = instance.GetType(); }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
        // A Java reference is released; here there is none to release.
        public void Dispose() { }

        public T GetStatic<T>(string fieldName)
        {
            object value = type.GetField(fieldName, Members)?.GetValue(null)
                ?? type.GetProperty(fieldName, Members)?.GetValue(null)
                ?? throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value) : (T)value;
        }

        private object Invoke(string methodName, object[] args)
        {
            MethodInfo m = type.GetMethods(Members).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length)
                ?? throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            try { return m.Invoke(m.IsStatic ? null : instance, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType("AndroidHost." + className)
                ?? throw new Exception("java.lang.ClassNotFoundException: " + className);
        }
    }
}

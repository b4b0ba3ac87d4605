// Stand-in for the Unity engine's Java bridge: a Java class name resolves to the .NET type of that
// full name in the loaded assemblies (the native plugin stand-ins), whose methods are called by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private readonly Type type_;
        private readonly object instance_;

        public AndroidJavaObject(string className, params object[] args)
        {
            type_ = javaClass(className);
            instance_ = Activator.CreateInstance(type_, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args ?? new object[0], null);
        }
        protected AndroidJavaObject(Type type) { type_ = type; }

        /// <summary>The type of a Java class name: in the loaded assemblies, else in the native plugin stand-ins (Plugins).</summary>
        protected static Type javaClass(string className)
        {
            return Resources.findType(className) ?? Assembly.Load("Plugins").GetType(className) ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }
        internal AndroidJavaObject(object instance) { instance_ = instance; type_ = instance.GetType(); }

        private object invoke(string name, bool isStatic, object[] args)
        {
            args = args ?? new object[0];
            var flags = BindingFlags.Public | BindingFlags.NonPublic | (isStatic ? BindingFlags.Static : BindingFlags.Instance | BindingFlags.Static);
            // Picks the first method with that name and argument count and ignores argument types,
            // unlike Unity's bridge, which resolves a Java method by a JNI signature built from
            // the argument types.
            var m = type_.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
            if (m == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type_.FullName + "." + name);
            try { return m.Invoke(m.IsStatic ? null : instance_, args); }
            catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.Message); }
        }
        private static T convert<T>(object r)
        {
            if (r == null) return default(T);
            if (typeof(T) == typeof(AndroidJavaObject) && !(r is AndroidJavaObject)) return (T)(object)new AndroidJavaObject(r);
            return (T)r;
        }

        public void Call(string methodName, params object[] args) { invoke(methodName, false, args); }
        public T Call<T>(string methodName, params object[] args) { return convert<T>(invoke(methodName, false, args)); }
        public void CallStatic(string methodName, params object[] args) { invoke(methodName, true, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return convert<T>(invoke(methodName, true, args)); }
        public T Get<T>(string fieldName) { return convert<T>(type_.GetField(fieldName)?.GetValue(instance_) ?? type_.GetProperty(fieldName)?.GetValue(instance_)); }
        public void Dispose() { (instance_ as IDisposable)?.Dispose(); }

        /// <summary>What the native side's UnitySendMessage does: GameObject.Find(name).SendMessage(method, arg), on the main thread.</summary>
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            FrameRunner.Post(() =>
            {
                var go = GameObject.Find(gameObjectName);
                if (go == null) Debug.LogWarning("UnitySendMessage: no object " + gameObjectName);
                else go.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
            });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(javaClass(className)) { }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }
}

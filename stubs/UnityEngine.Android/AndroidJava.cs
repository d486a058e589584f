// Stand-in for Unity's Android bridge: the device is not rebuilt; each call is logged with its arguments and returns the default value.
using System;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Log("new", args);
        }

        protected void Log(string method, object[] args)
        {
            var text = string.Join(", ", (args ?? new object[0]).Select(Show));
            Debug.Log($"[Android] {className}.{method}({text})");
        }

        private static string Show(object a) => a switch
        {
            null => "null",
            string s => "\"" + s + "\"",
            Array arr => "[" + string.Join(", ", arr.Cast<object>().Select(Show)) + "]",
            AndroidJavaObject o => o.className,
            Delegate _ => "runnable",
            IFormattable f => f.ToString(null, System.Globalization.CultureInfo.InvariantCulture),
            _ => a.ToString()
        };

        /// <summary>runOnUiThread runs its runnable at once (the UI thread is not rebuilt).</summary>
        public void Call(string methodName, params object[] args)
        {
            Log(methodName, args);
            if (methodName == "runOnUiThread" && args[0] is AndroidJavaRunnable run) run();
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return Default<T>(methodName);
        }

        /// <summary>
        /// Only logs here; in Unity this invokes the Java static method.
        /// </summary>
        public void CallStatic(string methodName, params object[] args) => Log(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            return Default<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            // In Unity this reads the Java static field; here only a log and a default value come
            // back.
            Log(fieldName, null);
            return Default<T>(fieldName);
        }

        /// <summary>Objects come back as a handle named after the member, other types as their default.</summary>
        private T Default<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member, true);
            return default;
        }

        private AndroidJavaObject(string name, bool silent)
        {
            className = name;
        }

        /// <summary>
        /// Releases nothing here; in Unity, Dispose frees the underlying Java object reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

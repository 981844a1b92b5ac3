// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass: calls go to the host's stand-in of the phone app.
using System;
using System.Linq;

namespace UnityEngine.StandIn
{
    public static class Android
    {
        public static Func<string, string, object[], object> Handler;
    }
}

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        /// <summary>
        /// The constructor arguments are ignored in this stub, while Unity passes them to the Java
        /// constructor it calls.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        object Send(string member, object[] args)
        {
            var h = StandIn.Android.Handler;
            if (h != null) return h(className, member, args ?? new object[0]);
            Debug.Log("AndroidJava " + className + "." + member + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString()).ToArray()) + ")");
            return null;
        }

        T Field<T>(string field, object[] args)
        {
            bool noHost = StandIn.Android.Handler == null;
            object r = Send(field, args);
            if (r == null && !noHost && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(field);
            return Convert<T>(r);
        }

        static T Convert<T>(object r)
        {
            if (r == null) return default(T);
            if (r is T) return (T)r;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(r.ToString());
            if (typeof(T) == typeof(string)) return (T)(object)r.ToString();
            return (T)System.Convert.ChangeType(r, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        public void Call(string methodName, params object[] args) { Send(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Convert<T>(Send(methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Send(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Send(methodName, args)); }
        public T Get<T>(string fieldName) { return Field<T>(fieldName, new object[0]); }
        public T GetStatic<T>(string fieldName) { return Field<T>(fieldName, new object[0]); }
        public void Set<T>(string fieldName, T val) { Send(fieldName, new object[] { val }); }
        public void SetStatic<T>(string fieldName, T val) { Send(fieldName, new object[] { val }); }
        /// <summary>
        /// Dispose does nothing in this stub, while Unity releases the Java object reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

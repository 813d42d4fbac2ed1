// Stand-in for Android.Runtime.JNIEnv: the JNI layer of Mono.Android, here a plain Java side kept in memory.
// A Java object keeps what its setters were given (setX), its getters (getX/isX/hasX) return that or the
// type's default, and every call but a getter is recorded. Classes, methods and objects are handles in tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Android.Runtime
{
    public static partial class JNIEnv
    {
        static readonly object gate = new object();
        static readonly Dictionary<IntPtr, object> peers = new Dictionary<IntPtr, object>();
        static long next = 0x1000;

        // The Java side: objects, classes and method ids by handle.
        sealed class JavaObject
        {
            public IntPtr Class;
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public readonly List<string> Calls = new List<string>();
        }

        static readonly Dictionary<IntPtr, JavaObject> objects = new Dictionary<IntPtr, JavaObject>();
        static readonly Dictionary<string, IntPtr> classHandles = new Dictionary<string, IntPtr>();
        static readonly Dictionary<IntPtr, string> classNames = new Dictionary<IntPtr, string>();
        static readonly Dictionary<string, IntPtr> methodHandles = new Dictionary<string, IntPtr>();
        static readonly Dictionary<IntPtr, string[]> methods = new Dictionary<IntPtr, string[]>();

        // Gives a managed object created in C# its Java handle.
        internal static IntPtr Register(object peer)
        {
            lock (gate)
            {
                var handle = new IntPtr(next++);
                peers[handle] = peer;
                return handle;
            }
        }

        // Ties the C# wrapper made for a handle to that handle.
        internal static void Bind(IntPtr handle, object peer)
        {
            lock (gate)
            {
                peers[handle] = peer;
            }
        }

        internal static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            if (handle == IntPtr.Zero)
                return null;
            lock (gate)
            {
                if (peers.TryGetValue(handle, out var peer) && peer is T found)
                    return found;
            }
            var type = typeof(T);
            if (type.IsInterface)
            {
                // An interface is wrapped by its invoker, named in the interface's [Register].
                var name = type.GetCustomAttribute<RegisterAttribute>()?.Connector;
                type = string.IsNullOrEmpty(name) ? null : type.Assembly.GetType(name);
                if (type == null)
                    throw new InvalidCastException("No invoker for " + typeof(T).FullName);
            }
            return (T)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { handle, transfer }, null);
        }

        // ---- The plain Java side's own entries (what a Java layout or Java code would do) ----

        // Makes a new object of the Java class (e.g. "com/ixlevex/infinitecycleviewpager/HorizontalInfiniteCycleViewPager")
        // and hands back its local reference, to be wrapped with Java.Lang.Object.GetObject<T>(handle, TransferLocalRef).
        public static IntPtr NewJavaObject(string className)
        {
            lock (gate)
            {
                var obj = new JavaObject { Class = FindClass(className) };
                foreach (var value in JavaClasses.InitialValues(className))
                    obj.Values[value.Key] = value.Value;
                var handle = new IntPtr(next++);
                objects[handle] = obj;
                return handle;
            }
        }

        // The calls the Java object was given, oldest first, e.g. "startAutoScroll(true)".
        public static string[] GetJavaCalls(IntPtr handle)
        {
            lock (gate)
            {
                return objects.TryGetValue(handle, out var obj) ? obj.Calls.ToArray() : new string[0];
            }
        }

        // ---- JNI ----

        public static IntPtr FindClass(string classname)
        {
            lock (gate)
            {
                if (!classHandles.TryGetValue(classname, out var handle))
                {
                    handle = new IntPtr(next++);
                    classHandles[classname] = handle;
                    classNames[handle] = classname;
                }
                return handle;
            }
        }

        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle == IntPtr.Zero)
                cachedJniClassHandle = FindClass(classname);
            return cachedJniClassHandle;
        }

        public static IntPtr GetObjectClass(IntPtr jobject)
        {
            lock (gate)
            {
                return Java(jobject).Class;
            }
        }

        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz)
        {
            lock (gate)
            {
                // A zero object handle throws ArgumentException here through Java(), while JNI's
                // IsInstanceOf gives true for a null object.
                return classNames.TryGetValue(clazz, out var name) && JavaClasses.IsA(classNames[Java(obj).Class], name);
            }
        }

        public static string GetClassNameFromInstance(IntPtr jobject)
        {
            lock (gate)
            {
                return classNames[Java(jobject).Class].Replace('/', '.');
            }
        }

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
        {
            lock (gate)
            {
                var key = name + signature;
                if (!methodHandles.TryGetValue(key, out var id))
                {
                    id = new IntPtr(next++);
                    methodHandles[key] = id;
                    methods[id] = new[] { name, signature };
                }
                return id;
            }
        }

        // References are the handles themselves here.
        public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;

        /// <summary>
        /// Does nothing in this stub, unlike Mono.Android, where it frees the JNI local reference,
        /// so here a handle stays usable after it is "deleted".
        /// </summary>
        public static void DeleteLocalRef(IntPtr jobject) { }

        /// <summary>
        /// Does nothing in this stub, unlike Mono.Android, where it frees the JNI global reference.
        /// </summary>
        public static void DeleteGlobalRef(IntPtr jobject) { }

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => Invoke(jobject, jmethod, parms);

        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => (bool)Invoke(jobject, jmethod, parms);

        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => (int)Invoke(jobject, jmethod, parms);

        public static float CallFloatMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => (float)Invoke(jobject, jmethod, parms);

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, params JValue[] parms) => (IntPtr)Invoke(jobject, jmethod, parms);

        // A plain Java object has no overrides: the non-virtual call runs the same method.
        public static void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => Invoke(jobject, jmethod, parms);

        public static bool CallNonvirtualBooleanMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => (bool)Invoke(jobject, jmethod, parms);

        public static int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => (int)Invoke(jobject, jmethod, parms);

        public static float CallNonvirtualFloatMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => (float)Invoke(jobject, jmethod, parms);

        public static IntPtr CallNonvirtualObjectMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue[] parms) => (IntPtr)Invoke(jobject, jmethod, parms);

        // The Java object for a handle; an object made in C# gets a plain java/lang/Object on first use.
        static JavaObject Java(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                throw new ArgumentException("null object handle");
            if (!objects.TryGetValue(handle, out var obj))
                objects[handle] = obj = new JavaObject { Class = FindClass("java/lang/Object") };
            return obj;
        }

        static object Invoke(IntPtr jobject, IntPtr jmethod, JValue[] parms)
        {
            lock (gate)
            {
                var obj = Java(jobject);
                var name = methods[jmethod][0];
                var returns = methods[jmethod][1].Substring(methods[jmethod][1].IndexOf(')') + 1);
                var prefix = new[] { "get", "is", "has" }.FirstOrDefault(p => name.Length > p.Length && name.StartsWith(p) && char.IsUpper(name[p.Length]));
                if (prefix != null && parms.Length == 0)
                {
                    if (obj.Values.TryGetValue(name.Substring(prefix.Length), out var kept))
                        return kept;
                }
                else
                    obj.Calls.Add(name + "(" + string.Join(", ", parms.Select(p => p.ToString())) + ")");
                if (name.StartsWith("set") && parms.Length == 1 && returns == "V")
                    obj.Values[name.Substring(3)] = parms[0].Value;
                switch (returns[0])
                {
                    case 'Z': return false;
                    case 'I': return 0;
                    case 'F': return 0f;
                    case 'V': return null;
                    default: return IntPtr.Zero;
                }
            }
        }
    }

    // Stand-in for Android.Runtime.JValue: one argument of a JNI call.
    public struct JValue
    {
        internal readonly object Value;

        public JValue(bool value) { Value = value; }

        public JValue(int value) { Value = value; }

        public JValue(float value) { Value = value; }

        public JValue(IntPtr value) { Value = value; }

        public JValue(IJavaObject value) { Value = value == null ? IntPtr.Zero : value.Handle; }

        public override string ToString()
        {
            if (Value is bool b)
                return b ? "true" : "false";
            if (Value is IntPtr p)
                return p == IntPtr.Zero ? "null" : "@" + p.ToString("x");
            return Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

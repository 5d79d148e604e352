// Part of the stand-in for the Unity engine: the Android bridge (AndroidJavaObject,
// AndroidJavaClass, AndroidJavaProxy, AndroidJNI, jvalue). The "Java" side is C#: a Java class
// name maps to the C# type whose FullName is that name with '/' turned into '.' and '$' into '+'
// (e.g. "com.galvorio.playerinterface.parameter.HAPlayerConstant$VideoType" is the nested type
// HAPlayerConstant+VideoType), found in the loaded assemblies, the stand-in assembly "Android"
// first. Methods, fields and constructors are found by name and argument count. A Java enum may
// be a C# enum (valueOf and static constants work on it). A missing class, method or field
// throws AndroidJavaException, as Unity does for Java errors.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }

        public AndroidJavaException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal Type m_Type;
        internal object m_Instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_Type = AndroidBridge.FindClass(className);
            m_Instance = AndroidBridge.Construct(m_Type, args ?? new object[0]);
        }

        internal AndroidJavaObject(Type type, object instance)
        {
            m_Type = type;
            m_Instance = instance;
        }

        public void Call(string methodName, params object[] args) => AndroidBridge.Invoke(m_Type, m_Instance, methodName, args, false);

        public T Call<T>(string methodName, params object[] args) => AndroidBridge.FromJava<T>(AndroidBridge.Invoke(m_Type, m_Instance, methodName, args, false));

        public void CallStatic(string methodName, params object[] args) => AndroidBridge.Invoke(m_Type, null, methodName, args, true);

        public T CallStatic<T>(string methodName, params object[] args) => AndroidBridge.FromJava<T>(AndroidBridge.Invoke(m_Type, null, methodName, args, true));

        public T GetStatic<T>(string fieldName) => AndroidBridge.FromJava<T>(AndroidBridge.GetStatic(m_Type, fieldName));

        /// <summary>A handle that AndroidJNI calls accept for this object.</summary>
        public IntPtr GetRawObject() => AndroidJNI.Handle(m_Instance ?? m_Type);

        public IntPtr GetRawClass() => AndroidJNI.Handle(m_Type);

        /// <summary>
        /// Disposing frees nothing, so the object and its raw handles stay usable afterwards,
        /// unlike Unity, where Dispose releases the Java reference.
        /// </summary>
        public void Dispose()
        {
        }

        public override string ToString() => m_Instance != null ? m_Instance.ToString() : m_Type.FullName;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(AndroidBridge.FindClass(className), null)
        {
        }
    }

    /// <summary>
    /// A C# object that stands for a Java interface. The Java side (the Android stand-ins) calls
    /// Invoke, which calls this object's method of that name (any visibility) by reflection.
    /// </summary>
    public class AndroidJavaProxy
    {
        private readonly string m_InterfaceName;

        public AndroidJavaProxy(string javaInterface)
        {
            m_InterfaceName = javaInterface;
        }

        /// <summary>
        /// Calls the method of that name and argument count; an argument goes to an
        /// AndroidJavaObject parameter wrapped. Returns the method's result.
        /// </summary>
        public virtual object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            List<MethodBase> candidates = new List<MethodBase>();
            for (Type t = GetType(); t != null && t != typeof(AndroidJavaProxy); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName)
                    {
                        candidates.Add(m);
                    }
                }
            }
            MethodBase method = AndroidBridge.Pick(candidates, args, out object[] converted);
            if (method == null)
            {
                throw new AndroidJavaException("No such proxy method: " + GetType().FullName + "." + methodName + " (" + m_InterfaceName + ")");
            }
            return AndroidBridge.Run(method, this, converted, false);
        }
    }

#pragma warning disable CS8981 // Unity's own lower-case name
    /// <summary>
    /// This jvalue has only the i and l fields, unlike Unity's, which also has z, b, c, s, j, f and
    /// d.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct jvalue
    {
        [FieldOffset(0)] public int i;
        [FieldOffset(0)] public IntPtr l;
    }
#pragma warning restore CS8981

    /// <summary>
    /// Raw JNI calls on handles: GetRawObject/GetRawClass/FindClass/NewObject give handles to the
    /// C# objects and types, GetMethodID a handle to a method by name and JNI signature. An object
    /// argument ('L') that is not a handle (a native pointer such as a surface) is passed as IntPtr.
    /// </summary>
    public static class AndroidJNI
    {
        private static readonly Dictionary<IntPtr, object> s_Objects = new Dictionary<IntPtr, object>();
        private static readonly Dictionary<object, IntPtr> s_Handles = new Dictionary<object, IntPtr>(ReferenceEqualityComparer.Instance);
        private static long s_Next = 0x10000;

        private sealed class MethodRef
        {
            public Type Type;
            public string Name;
            public string Signature;
        }

        internal static void ResetState()
        {
            s_Objects.Clear();
            s_Handles.Clear();
        }

        internal static IntPtr Handle(object o)
        {
            if (o == null)
            {
                return IntPtr.Zero;
            }
            if (!s_Handles.TryGetValue(o, out IntPtr h))
            {
                s_Next += 8;
                h = new IntPtr(s_Next);
                s_Handles[o] = h;
                s_Objects[h] = o;
            }
            return h;
        }

        private static object Resolve(IntPtr handle) => s_Objects.TryGetValue(handle, out object o) ? o : null;

        public static IntPtr FindClass(string name)
        {
            try
            {
                return Handle(AndroidBridge.FindClass(name));
            }
            catch (AndroidJavaException)
            {
                return IntPtr.Zero;
            }
        }

        public static IntPtr GetMethodID(IntPtr clazz, string name, string sig)
        {
            if (!(Resolve(clazz) is Type type))
            {
                return IntPtr.Zero;
            }
            return Handle(new MethodRef { Type = type, Name = name, Signature = sig });
        }

        /// <summary>A second handle to the same object, valid until DeleteGlobalRef.</summary>
        public static IntPtr NewGlobalRef(IntPtr obj)
        {
            object o = Resolve(obj);
            if (o == null)
            {
                return IntPtr.Zero;
            }
            s_Next += 8;
            IntPtr h = new IntPtr(s_Next);
            s_Objects[h] = o;
            return h;
        }

        public static void DeleteLocalRef(IntPtr obj) => DeleteRef(obj);

        public static void DeleteGlobalRef(IntPtr obj) => DeleteRef(obj);

        /// <summary>The handle no longer resolves; other handles to the object stay.</summary>
        private static void DeleteRef(IntPtr handle)
        {
            if (s_Objects.Remove(handle, out object o) && s_Handles.TryGetValue(o, out IntPtr h) && h == handle)
            {
                s_Handles.Remove(o);
            }
        }

        public static IntPtr NewObject(IntPtr clazz, IntPtr methodID, jvalue[] args)
        {
            MethodRef m = Resolve(methodID) as MethodRef;
            if (!(Resolve(clazz) is Type type) || m == null || m.Name != "<init>")
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: <init>");
            }
            return Handle(AndroidBridge.Construct(type, Arguments(m.Signature, args)));
        }

        public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            if (!(Resolve(methodID) is MethodRef m))
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: invalid method ID");
            }
            object target = Resolve(obj);
            AndroidBridge.Invoke(m.Type, target is Type ? null : target, m.Name, Arguments(m.Signature, args), target is Type);
        }

        /// <summary>The jvalues read by the JNI signature: 'I' as int, 'L…;' and arrays as objects.</summary>
        private static object[] Arguments(string sig, jvalue[] args)
        {
            List<object> list = new List<object>();
            int i = sig.IndexOf('(') + 1;
            while (i < sig.Length && sig[i] != ')')
            {
                jvalue v = args[list.Count];
                char kind = sig[i];
                while (sig[i] == '[')
                {
                    i++;
                }
                if (sig[i] == 'L')
                {
                    i = sig.IndexOf(';', i);
                }
                // Only int and object or array arguments are read, unlike Unity's JNI calls, which
                // take every primitive type.
                if (kind == 'I')
                {
                    list.Add(v.i);
                }
                else if (kind == 'L' || kind == '[')
                {
                    list.Add(v.l == IntPtr.Zero ? null : (Resolve(v.l) ?? v.l));
                }
                else
                {
                    throw new AndroidJavaException("JNI argument type '" + kind + "' is not supported by the stand-in");
                }
                i++;
            }
            return list.ToArray();
        }
    }

    /// <summary>Reflection behind the bridge.</summary>
    internal static class AndroidBridge
    {
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private static bool s_TriedAndroidAssembly;

        internal static Type FindClass(string javaName)
        {
            if (javaName == null)
            {
                throw new AndroidJavaException("java.lang.NullPointerException: class name");
            }
            if (s_Types.TryGetValue(javaName, out Type found))
            {
                return found;
            }
            if (!s_TriedAndroidAssembly)
            {
                s_TriedAndroidAssembly = true;
                try
                {
                    Assembly.Load("Android");
                }
                catch (Exception)
                {
                    // No Java stand-ins: every class is missing.
                }
            }
            string name = javaName.Replace('/', '.').Replace('$', '+');
            List<Assembly> assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            assemblies.Sort((a, b) => (b.GetName().Name == "Android").CompareTo(a.GetName().Name == "Android"));
            foreach (Assembly assembly in assemblies)
            {
                Type t = assembly.GetType(name, false);
                if (t != null)
                {
                    s_Types[javaName] = t;
                    return t;
                }
            }
            throw new AndroidJavaException("java.lang.ClassNotFoundException: " + javaName.Replace('/', '.'));
        }

        internal static object Construct(Type type, object[] args)
        {
            if (type.IsAbstract && type.IsSealed && args.Length == 0)
            {
                return null;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            MethodBase ctor = Pick(new List<MethodBase>(type.GetConstructors(flags)), args, out object[] converted);
            if (ctor == null)
            {
                if (args.Length == 0 && (type.IsValueType || type.IsEnum))
                {
                    return null;
                }
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no <init> with " + args.Length + " arguments in " + type.FullName);
            }
            return Run(ctor, null, converted, true);
        }

        internal static object Invoke(Type type, object instance, string name, object[] args, bool isStatic)
        {
            args = args ?? new object[0];
            if (type.IsEnum && isStatic && name == "valueOf" && args.Length == 1)
            {
                try
                {
                    return Enum.Parse(type, Unwrap(args[0]) as string ?? "");
                }
                catch (ArgumentException)
                {
                    throw new AndroidJavaException("java.lang.IllegalArgumentException: No enum constant " + type.FullName + "." + Unwrap(args[0]));
                }
            }
            if (instance == null && !isStatic)
            {
                throw new AndroidJavaException("java.lang.NullPointerException: " + name + " called on a class, not an object");
            }
            BindingFlags flags = (isStatic ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            List<MethodBase> candidates = new List<MethodBase>();
            foreach (MethodInfo m in (instance?.GetType() ?? type).GetMethods(flags))
            {
                if (m.Name == name)
                {
                    candidates.Add(m);
                }
            }
            MethodBase method = Pick(candidates, args, out object[] converted);
            if (method == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + (isStatic ? "static " : "") + "method '" + name + "' with " + args.Length + " arguments in " + type.FullName);
            }
            return Run(method, instance, converted, true);
        }

        internal static object GetStatic(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            FieldInfo f = type.GetField(name, flags);
            if (f != null)
            {
                return f.GetValue(null);
            }
            PropertyInfo p = type.GetProperty(name, flags);
            if (p != null && p.GetIndexParameters().Length == 0)
            {
                try
                {
                    return p.GetValue(null);
                }
                catch (TargetInvocationException e)
                {
                    throw new AndroidJavaException(e.InnerException.GetType().FullName + ": " + e.InnerException.Message, e.InnerException);
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field '" + name + "' in " + type.FullName);
        }

        /// <summary>Runs a Java-side method; its exceptions come back as AndroidJavaException (or as they are, for proxies).</summary>
        internal static object Run(MethodBase method, object target, object[] args, bool wrapErrors)
        {
            try
            {
                return method is ConstructorInfo c ? c.Invoke(args) : method.Invoke(target, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                if (!wrapErrors || e.InnerException is AndroidJavaException)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                throw new AndroidJavaException(e.InnerException.GetType().FullName + ": " + e.InnerException.Message, e.InnerException);
            }
        }

        /// <summary>The first candidate with that many parameters that takes the arguments; the arguments converted for it.</summary>
        internal static MethodBase Pick(List<MethodBase> candidates, object[] args, out object[] converted)
        {
            // The first overload that takes the arguments wins, in reflection order, not the most
            // specific one as Java would choose.
            foreach (MethodBase m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != args.Length)
                {
                    continue;
                }
                object[] values = new object[args.Length];
                bool ok = true;
                for (int i = 0; i < ps.Length && ok; i++)
                {
                    ok = TryConvert(args[i], ps[i].ParameterType, out values[i]);
                }
                if (ok)
                {
                    converted = values;
                    return m;
                }
            }
            converted = null;
            return null;
        }

        private static object Unwrap(object arg) => arg is AndroidJavaObject ajo ? (ajo.m_Instance ?? (object)ajo.m_Type) : arg;

        private static bool TryConvert(object arg, Type to, out object value)
        {
            value = null;
            if (arg is AndroidJavaObject ajo)
            {
                if (to.IsInstanceOfType(arg) && to != typeof(object))
                {
                    value = arg;
                    return true;
                }
                arg = Unwrap(ajo);
            }
            if (arg == null)
            {
                return !to.IsValueType || Nullable.GetUnderlyingType(to) != null;
            }
            if (to.IsInstanceOfType(arg))
            {
                value = arg;
                return true;
            }
            if (to == typeof(AndroidJavaObject))
            {
                value = new AndroidJavaObject(arg.GetType(), arg);
                return true;
            }
            Type target = Nullable.GetUnderlyingType(to) ?? to;
            if (target.IsEnum && arg.GetType().IsPrimitive)
            {
                value = Enum.ToObject(target, Convert.ToInt64(arg));
                return true;
            }
            if (target.IsPrimitive && arg.GetType().IsPrimitive && Widens(arg.GetType(), target))
            {
                value = Convert.ChangeType(arg, target);
                return true;
            }
            return false;
        }

        /// <summary>Java's widening of primitive arguments (int to long, float to double, …).</summary>
        private static bool Widens(Type from, Type to)
        {
            Type[] order = { typeof(sbyte), typeof(short), typeof(int), typeof(long), typeof(float), typeof(double) };
            int a = Array.IndexOf(order, from == typeof(byte) ? typeof(sbyte) : from);
            int b = Array.IndexOf(order, to);
            return (a >= 0 && b >= 0 && a <= b) || (from == typeof(char) && b >= 2);
        }

        /// <summary>A Java result as T: objects wrapped in an AndroidJavaObject when T is that, primitives converted.</summary>
        internal static T FromJava<T>(object result)
        {
            if (result == null)
            {
                return default(T);
            }
            if (result is T t)
            {
                return t;
            }
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(result.GetType(), result);
            }
            if (typeof(T) == typeof(string))
            {
                return (T)(object)result.ToString();
            }
            if (result is AndroidJavaObject ajo && ajo.m_Instance != null)
            {
                return FromJava<T>(ajo.m_Instance);
            }
            if (result is Enum e && typeof(T).IsPrimitive)
            {
                return (T)Convert.ChangeType(Convert.ToInt64(e), typeof(T));
            }
            if (result is IConvertible && typeof(T).IsPrimitive)
            {
                return (T)Convert.ChangeType(result, typeof(T));
            }
            throw new AndroidJavaException("java.lang.ClassCastException: " + result.GetType().FullName + " cannot be returned as " + typeof(T).FullName);
        }
    }
}

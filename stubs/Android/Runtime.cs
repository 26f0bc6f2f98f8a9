// Stand-in for the Android platform (called members only): Android.Runtime, the JNI surface a binding library calls.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
        public GeneratedEnumAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public RegisterAttribute(string name, string signature, string connector)
        {
            Name = name;
            Signature = signature;
            Connector = connector;
        }

        public string Name { get; }

        public string Signature { get; }

        public string Connector { get; }

        public bool DoNotGenerateAcw { get; set; }
    }

    /// <summary>
    /// Resource ids are the constants of the app's Resource class; there is nothing to rewrite.
    /// </summary>
    public static class ResourceIdManager
    {
        /// <summary>
        /// Empty here; in Xamarin.Android this call finds the app's Resource class and updates the
        /// resource id values of its referenced libraries.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }

    /// <summary>
    /// Calls that have no device behind them (JNI methods, system broadcasts, notifications,
    /// camera, Firebase) are recorded here, newest last, so a host or a test can see them.
    /// </summary>
    public static class RecordedCalls
    {
        const int MaxEntries = 10000;
        static readonly object s_lock = new object();
        static readonly List<string> s_calls = new List<string>();

        public static void Add(string call)
        {
            lock (s_lock)
            {
                if (s_calls.Count >= MaxEntries)
                {
                    s_calls.RemoveRange(0, MaxEntries / 10);
                }
                s_calls.Add(call);
            }
        }

        public static IReadOnlyList<string> Snapshot()
        {
            lock (s_lock)
            {
                return s_calls.ToArray();
            }
        }

        public static void Clear()
        {
            lock (s_lock)
            {
                s_calls.Clear();
            }
        }
    }

    public struct JValue
    {
        readonly long _value;

        public JValue(IntPtr value)
        {
            _value = value.ToInt64();
        }

        public JValue(int value)
        {
            _value = value;
        }

        public JValue(long value)
        {
            _value = value;
        }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// Returns the delegate unchanged, unlike Xamarin.Android, which wraps it so that an
        /// exception thrown in managed code goes to the Android runtime instead of crossing JNI.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg)
        {
            return dlg;
        }
    }

    public static class JNIEnv
    {
        static readonly ConcurrentDictionary<string, IntPtr> s_methodIds = new ConcurrentDictionary<string, IntPtr>();
        static readonly ConcurrentDictionary<IntPtr, string> s_methodNames = new ConcurrentDictionary<IntPtr, string>();

        public static IntPtr NewString(string text)
        {
            return JniHandles.Store(text);
        }

        public static string GetString(IntPtr value, JniHandleOwnership transfer)
        {
            var text = JniHandles.Get(value) as string;
            if (transfer == JniHandleOwnership.TransferLocalRef)
            {
                JniHandles.Release(value);
            }
            return text;
        }

        public static IntPtr NewArray<T>(T[] array)
        {
            return array == null ? IntPtr.Zero : JniHandles.Store(array.Clone());
        }

        public static void CopyArray<T>(IntPtr src, T[] dest)
        {
            if (dest == null)
            {
                throw new ArgumentNullException(nameof(dest));
            }
            if (JniHandles.Get(src) is T[] source)
            {
                Array.Copy(source, dest, Math.Min(source.Length, dest.Length));
            }
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value)
        {
            return value == null ? IntPtr.Zero : value.Handle;
        }

        public static IntPtr NewGlobalRef(IntPtr jobject)
        {
            var value = JniHandles.GetRaw(jobject);
            return value == null ? IntPtr.Zero : JniHandles.Store(value);
        }

        public static void DeleteGlobalRef(IntPtr jobject)
        {
            JniHandles.Release(jobject);
        }

        /// <summary>
        /// A handle that holds a managed peer or a JniType stays stored, because Release skips
        /// both; JNI deletes the reference whatever object it points to.
        /// </summary>
        public static void DeleteLocalRef(IntPtr jobject)
        {
            JniHandles.Release(jobject);
        }

        public static IntPtr GetObjectClass(IntPtr jobject)
        {
            return Java.Interop.JniType.ForName(GetClassNameFromInstance(jobject)).PeerReference.Handle;
        }

        public static string GetClassNameFromInstance(IntPtr jobject)
        {
            var value = JniHandles.Get(jobject);
            switch (value)
            {
                case JavaInstance instance:
                    return instance.ClassName;
                case Java.Lang.Object peer:
                    return peer.JniPeerMembers.JniPeerTypeName;
                case string _:
                    return "java/lang/String";
                default:
                    return "java/lang/Object";
            }
        }

        /// <summary>
        /// Any non-zero handle counts as an instance of any class here; JNI checks the object's
        /// actual class against clazz.
        /// </summary>
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz)
        {
            return obj != IntPtr.Zero;
        }

        /// <summary>
        /// The class handle is ignored, so every class shares one id for a given name and
        /// signature, and an unknown method never fails; JNI gives ids per class, and
        /// Xamarin.Android throws NoSuchMethodError for a missing method.
        /// </summary>
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
        {
            var key = name + signature;
            return s_methodIds.GetOrAdd(key, k =>
            {
                var id = JniHandles.NewHandle();
                s_methodNames[id] = k;
                return id;
            });
        }

        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod)
        {
            Record(jobject, jmethod);
        }

        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            Record(jobject, jmethod);
        }

        /// <summary>
        /// No Java method runs here: the call is only recorded and always gives a null handle, as
        /// CallIntMethod always gives 0.
        /// </summary>
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod)
        {
            Record(jobject, jmethod);
            return IntPtr.Zero;
        }

        public static int CallIntMethod(IntPtr jobject, IntPtr jmethod)
        {
            Record(jobject, jmethod);
            return 0;
        }

        /// <summary>
        /// The constructor parameters are ignored and no Java object is allocated; only the class
        /// name is kept, so that later recorded calls can name it.
        /// </summary>
        public static IntPtr StartCreateInstance(string jniClassName, string jniCtorSignature, params JValue[] constructorParameters)
        {
            RecordedCalls.Add("new " + jniClassName + jniCtorSignature);
            return JniHandles.Store(new JavaInstance(jniClassName));
        }

        /// <summary>
        /// Empty here; in Xamarin.Android this call runs the Java constructor on the object that
        /// StartCreateInstance allocated.
        /// </summary>
        public static void FinishCreateInstance(IntPtr instance, string jniCtorSignature, params JValue[] constructorParameters)
        {
        }

        static void Record(IntPtr jobject, IntPtr jmethod)
        {
            s_methodNames.TryGetValue(jmethod, out var name);
            RecordedCalls.Add(GetClassNameFromInstance(jobject) + "." + (name ?? "?"));
        }
    }

    public class JavaDictionary : Java.Lang.Object
    {
        public JavaDictionary()
        {
        }

        public static IntPtr ToLocalJniHandle(IDictionary dictionary)
        {
            return dictionary == null ? IntPtr.Zero : JniHandles.Store(dictionary);
        }

        public static IDictionary FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            var dictionary = JniHandles.Get(handle) as IDictionary;
            if (transfer == JniHandleOwnership.TransferLocalRef)
            {
                JniHandles.Release(handle);
            }
            return dictionary;
        }
    }

    public class JavaDictionary<K, V> : JavaDictionary
    {
        public JavaDictionary()
        {
        }

        public static IntPtr ToLocalJniHandle(IDictionary<K, V> dictionary)
        {
            return dictionary == null ? IntPtr.Zero : JniHandles.Store(dictionary);
        }

        public static new IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            var dictionary = JniHandles.Get(handle) as IDictionary<K, V>;
            if (transfer == JniHandleOwnership.TransferLocalRef)
            {
                JniHandles.Release(handle);
            }
            return dictionary;
        }
    }

    public class XAPeerMembers : Java.Interop.JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType)
            : base(jniPeerTypeName, managedPeerType)
        {
        }
    }

    /// <summary>
    /// A Java object with no managed peer: what a JNI call or constructor "returns".
    /// </summary>
    internal sealed class JavaInstance
    {
        public JavaInstance(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; }
    }

    /// <summary>
    /// The handle table that plays the JVM: strings, arrays, maps and objects behind the numbers
    /// that JNI calls pass around. Managed peers are held weakly.
    /// </summary>
    internal static class JniHandles
    {
        static long s_next = 0x10000;
        static int s_sinceSweep;
        static readonly ConcurrentDictionary<IntPtr, object> s_values = new ConcurrentDictionary<IntPtr, object>();

        sealed class PeerRef
        {
            public PeerRef(object peer)
            {
                Peer = new WeakReference<object>(peer);
            }

            public WeakReference<object> Peer { get; }
        }

        public static IntPtr NewHandle()
        {
            return new IntPtr(Interlocked.Add(ref s_next, 8));
        }

        public static IntPtr Store(object value)
        {
            if (value == null)
            {
                return IntPtr.Zero;
            }
            var handle = NewHandle();
            s_values[handle] = value;
            return handle;
        }

        public static void RegisterPeer(IntPtr handle, object peer)
        {
            if (handle == IntPtr.Zero)
            {
                return;
            }
            s_values[handle] = new PeerRef(peer);
            if (Interlocked.Increment(ref s_sinceSweep) >= 4096)
            {
                s_sinceSweep = 0;
                foreach (var pair in s_values)
                {
                    if (pair.Value is PeerRef reference && !reference.Peer.TryGetTarget(out _))
                    {
                        s_values.TryRemove(pair.Key, out _);
                    }
                }
            }
        }

        public static void Unregister(IntPtr handle)
        {
            if (handle != IntPtr.Zero)
            {
                s_values.TryRemove(handle, out _);
            }
        }

        /// <summary>
        /// Frees a reference that is not a managed peer or a class.
        /// </summary>
        public static void Release(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
            {
                return;
            }
            if (s_values.TryGetValue(handle, out var value) && !(value is PeerRef) && !(value is Java.Interop.JniType))
            {
                s_values.TryRemove(handle, out _);
            }
        }

        public static object GetRaw(IntPtr handle)
        {
            if (handle == IntPtr.Zero || !s_values.TryGetValue(handle, out var value))
            {
                return null;
            }
            return value;
        }

        public static object Get(IntPtr handle)
        {
            var value = GetRaw(handle);
            if (value is PeerRef reference)
            {
                return reference.Peer.TryGetTarget(out var peer) ? peer : null;
            }
            return value;
        }

        /// <summary>
        /// Returns the managed peer of a handle, making one (the type's own, or its Invoker for an
        /// interface or abstract class) when the handle has none yet.
        /// </summary>
        public static T GetPeer<T>(IntPtr handle, JniHandleOwnership transfer) where T : class
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }
            var value = Get(handle);
            if (value is T existing)
            {
                return existing;
            }
            var type = typeof(T);
            if (type.IsInterface || type.IsAbstract)
            {
                type = type.Assembly.GetType(type.FullName + "Invoker");
            }
            var ctor = type?.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            if (ctor == null || !typeof(T).IsAssignableFrom(type) || value is Java.Lang.Object)
            {
                if (transfer == JniHandleOwnership.TransferLocalRef)
                {
                    Release(handle);
                }
                return null;
            }
            try
            {
                return (T)ctor.Invoke(new object[] { handle, transfer });
            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }
    }
}

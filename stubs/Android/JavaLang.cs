// Stand-in for the Android platform (called members only): Java.Lang and Java.Lang.Ref.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    /// <summary>
    /// Base of every Java peer. The handle is a number in the stand-in's handle table; an object
    /// made with the default constructor gets one the first time it is asked for.
    /// </summary>
    public class Object : IJavaObject, IDisposable, IJavaPeerable
    {
        static readonly JniPeerMembers s_members = new XAPeerMembers("java/lang/Object", typeof(Object));

        IntPtr _handle;
        bool _handleOnDemand;
        bool _disposed;

        public Object()
        {
            _handleOnDemand = true;
        }

        /// <summary>
        /// The transfer argument is ignored here, while the library uses it to decide whether to
        /// copy or release the incoming reference.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle != IntPtr.Zero)
            {
                _handle = handle;
                JniHandles.RegisterPeer(handle, this);
            }
        }

        public IntPtr Handle
        {
            get
            {
                if (_handle == IntPtr.Zero && _handleOnDemand && !_disposed)
                {
                    _handleOnDemand = false;
                    _handle = JniHandles.NewHandle();
                    JniHandles.RegisterPeer(_handle, this);
                }
                return _handle;
            }
        }

        public JniObjectReference PeerReference => new JniObjectReference(Handle);

        public virtual JniPeerMembers JniPeerMembers => s_members;

        protected virtual IntPtr ThresholdClass => s_members.JniPeerType.PeerReference.Handle;

        protected virtual System.Type ThresholdType => typeof(Object);

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            if (_handle != IntPtr.Zero && _handle != value)
            {
                JniHandles.Unregister(_handle);
            }
            _handleOnDemand = false;
            _handle = value;
            JniHandles.RegisterPeer(value, this);
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return JniHandles.GetPeer<T>(handle, transfer);
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return JniHandles.GetPeer<T>(handle, transfer);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            _disposed = true;
            if (_handle != IntPtr.Zero)
            {
                JniHandles.Unregister(_handle);
                _handle = IntPtr.Zero;
            }
        }
    }

    public class Throwable : System.Exception, IJavaObject, IDisposable, IJavaPeerable
    {
        IntPtr _handle;

        public Throwable()
        {
        }

        public Throwable(string message)
            : base(message)
        {
        }

        public Throwable(IntPtr javaReference, JniHandleOwnership transfer)
        {
            _handle = javaReference;
            JniHandles.RegisterPeer(javaReference, this);
        }

        public IntPtr Handle
        {
            get
            {
                if (_handle == IntPtr.Zero)
                {
                    _handle = JniHandles.NewHandle();
                    JniHandles.RegisterPeer(_handle, this);
                }
                return _handle;
            }
        }

        public JniObjectReference PeerReference => new JniObjectReference(Handle);

        public void Dispose()
        {
            if (_handle != IntPtr.Zero)
            {
                JniHandles.Unregister(_handle);
                _handle = IntPtr.Zero;
            }
        }
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message)
            : base(message)
        {
        }

        public Exception(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }

    public sealed class Class : Object
    {
        public Class()
        {
        }

        Class(System.Type type)
        {
            ManagedType = type;
        }

        internal System.Type ManagedType { get; }

        public static Class FromType(System.Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }
            return new Class(type);
        }
    }

    public abstract class Enum : Object
    {
        readonly string _name;

        protected Enum()
        {
        }

        protected Enum(string name, int ordinal)
        {
            // The ordinal argument is ignored; only the name is kept.
            _name = name;
        }

        public string Name()
        {
            return _name;
        }

        public override string ToString()
        {
            return _name ?? base.ToString();
        }
    }

    public abstract class Number : Object
    {
        protected Number()
        {
        }

        protected Number(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public abstract int IntValue();

        public abstract long LongValue();
    }

    public sealed class Boolean : Object
    {
        readonly bool _value;

        public Boolean()
        {
        }

        public Boolean(bool value)
        {
            _value = value;
        }

        /// <summary>
        /// A Boolean wrapped from a handle keeps false instead of reading the Java value; Integer
        /// and Long below do the same with 0.
        /// </summary>
        Boolean(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public bool BooleanValue()
        {
            return _value;
        }

        public override string ToString()
        {
            return _value ? "true" : "false";
        }
    }

    public sealed class Integer : Number
    {
        readonly int _value;

        public Integer()
        {
        }

        public Integer(int value)
        {
            _value = value;
        }

        Integer(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override int IntValue()
        {
            return _value;
        }

        public override long LongValue()
        {
            return _value;
        }

        public override string ToString()
        {
            return _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public sealed class Long : Number
    {
        readonly long _value;

        public Long()
        {
        }

        public Long(long value)
        {
            _value = value;
        }

        Long(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public override int IntValue()
        {
            return unchecked((int)_value);
        }

        public override long LongValue()
        {
            return _value;
        }

        public override string ToString()
        {
            return _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace Java.Lang.Ref
{
    public abstract class Reference : Java.Lang.Object
    {
        readonly System.WeakReference<Java.Lang.Object> _referent;

        protected Reference()
        {
        }

        protected Reference(Java.Lang.Object referent)
        {
            _referent = referent == null ? null : new System.WeakReference<Java.Lang.Object>(referent);
        }

        public Java.Lang.Object Get()
        {
            return _referent != null && _referent.TryGetTarget(out var target) ? target : null;
        }
    }

    public class WeakReference : Reference
    {
        public WeakReference()
        {
        }

        public WeakReference(Java.Lang.Object referent)
            : base(referent)
        {
        }
    }
}

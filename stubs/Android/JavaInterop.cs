// Stand-in for the Android platform (called members only): Java.Interop, the peer-member tables a binding library calls through.
using System;
using System.Collections.Concurrent;
using Android.Runtime;

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
        JniObjectReference PeerReference { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters)
        {
            TypeParameters = typeParameters;
        }

        public string[] TypeParameters { get; }
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }

    public struct JniArgumentValue
    {
        readonly long _integral;
        readonly double _floating;

        public JniArgumentValue(IntPtr value)
        {
            _integral = value.ToInt64();
            _floating = 0;
        }

        public JniArgumentValue(bool value)
        {
            _integral = value ? 1 : 0;
            _floating = 0;
        }

        public JniArgumentValue(int value)
        {
            _integral = value;
            _floating = 0;
        }

        public JniArgumentValue(long value)
        {
            _integral = value;
            _floating = 0;
        }

        public JniArgumentValue(float value)
        {
            _integral = 0;
            _floating = value;
        }

        internal IntPtr Handle => new IntPtr(_integral);

        public override string ToString()
        {
            return _floating != 0 ? _floating.ToString(System.Globalization.CultureInfo.InvariantCulture) : _integral.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A Java class; its reference is a handle that stays valid for the life of the process.
    /// </summary>
    public sealed class JniType
    {
        static readonly ConcurrentDictionary<string, JniType> s_types = new ConcurrentDictionary<string, JniType>();

        public JniType()
            : this("java/lang/Object")
        {
        }

        public JniType(string classname)
        {
            Name = classname;
            PeerReference = new JniObjectReference(JniHandles.Store(this));
        }

        public string Name { get; }

        public JniObjectReference PeerReference { get; }

        internal static JniType ForName(string classname)
        {
            return s_types.GetOrAdd(classname ?? "java/lang/Object", n => new JniType(n));
        }
    }

    /// <summary>
    /// Member access of one Java class. No JVM is behind it: each call is recorded (a void instance
    /// method with the values it passes) and returns the type's default, except that a method
    /// returning an object (other than a string) returns a new Java object, so fluent and factory
    /// calls such as <c>init(...)</c> give a usable peer.
    /// </summary>
    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = JniType.ForName(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }

        public Type ManagedPeerType { get; }

        public JniType JniPeerType { get; }

        public JniInstanceMethods InstanceMethods { get; }

        public JniStaticMethods StaticMethods { get; }

        public JniStaticFields StaticFields { get; }

        internal void Record(string encodedMember)
        {
            RecordedCalls.Add(JniPeerTypeName + "." + encodedMember);
        }

        /// <summary>
        /// Records the call with the values it passes, read by its signature, e.g.
        /// <c>setEndUserEmail.(Ljava/lang/String;)V "ana@example.test"</c>.
        /// </summary>
        internal unsafe void Record(string encodedMember, JniArgumentValue* parameters)
        {
            var signature = encodedMember.Substring(encodedMember.IndexOf('(') + 1);
            signature = signature.Substring(0, Math.Max(0, signature.IndexOf(')')));
            var values = new System.Collections.Generic.List<string>();
            for (var at = 0; parameters != null && at < signature.Length; )
            {
                var start = at;
                while (signature[at] == '[')
                {
                    at++;
                }
                at = signature[at] == 'L' ? signature.IndexOf(';', at) + 1 : at + 1;
                var value = parameters[values.Count];
                values.Add(signature.Substring(start, at - start) == "Ljava/lang/String;" ? "\"" + JniHandles.Get(value.Handle) + "\"" : value.ToString());
            }
            Record(values.Count == 0 ? encodedMember : encodedMember + " " + string.Join(" ", values));
        }

        internal static JniObjectReference ObjectFor(string encodedMember, char separator)
        {
            var at = encodedMember.LastIndexOf(separator);
            var type = at < 0 ? string.Empty : encodedMember.Substring(at + 1);
            if (type.Length > 2 && type[0] == 'L' && type != "Ljava/lang/String;")
            {
                return new JniObjectReference(JniHandles.Store(new JavaInstance(type.Substring(1, type.Length - 2))));
            }
            // A string or array return type, or any primitive one, ends here with a zero handle,
            // so the binding gets null where a real JVM would hand back a value.
            return new JniObjectReference(IntPtr.Zero);
        }

        public sealed class JniInstanceMethods
        {
            readonly JniPeerMembers _members;

            internal JniInstanceMethods(JniPeerMembers members)
            {
                _members = members;
            }

            public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            {
                // Only the constructor signature is recorded, not its arguments, and no Java
                // constructor runs.
                _members.Record("<init>" + constructorSignature);
                return new JniObjectReference(JniHandles.Store(new JavaInstance(_members.JniPeerTypeName)));
            }

            /// <summary>
            /// Empty in this stub, while the library's FinishCreateInstance runs the Java
            /// constructor on the new instance.
            /// </summary>
            public unsafe void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
            {
            }

            public unsafe void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                _members.Record(encodedMember, parameters);
            }

            public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                // Unlike the void call above, object, boolean and integer calls record only the
                // member, not the values passed.
                _members.Record(encodedMember);
                return ObjectFor(encodedMember, ')');
            }

            public unsafe bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                _members.Record(encodedMember);
                return false;
            }

            public unsafe int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                _members.Record(encodedMember);
                return 0;
            }

            public unsafe long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                _members.Record(encodedMember);
                return 0;
            }

            public unsafe bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                _members.Record(encodedMember);
                return false;
            }

            public unsafe int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                _members.Record(encodedMember);
                return 0;
            }
        }

        public sealed class JniStaticMethods
        {
            readonly JniPeerMembers _members;

            internal JniStaticMethods(JniPeerMembers members)
            {
                _members = members;
            }

            public unsafe void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters)
            {
                _members.Record(encodedMember);
            }

            public unsafe JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
            {
                _members.Record(encodedMember);
                return ObjectFor(encodedMember, ')');
            }

            public unsafe bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters)
            {
                _members.Record(encodedMember);
                return false;
            }

            public unsafe sbyte InvokeSByteMethod(string encodedMember, JniArgumentValue* parameters)
            {
                _members.Record(encodedMember);
                return 0;
            }

            public unsafe int InvokeInt32Method(string encodedMember, JniArgumentValue* parameters)
            {
                _members.Record(encodedMember);
                return 0;
            }

            public unsafe float InvokeSingleMethod(string encodedMember, JniArgumentValue* parameters)
            {
                _members.Record(encodedMember);
                return 0f;
            }
        }

        public sealed class JniStaticFields
        {
            readonly JniPeerMembers _members;

            internal JniStaticFields(JniPeerMembers members)
            {
                _members = members;
            }

            public bool GetBooleanValue(string encodedMember)
            {
                // Always false and never recorded, whatever the field holds in Java.
                return false;
            }

            public JniObjectReference GetObjectValue(string encodedMember)
            {
                return ObjectFor(encodedMember, '.');
            }
        }
    }

    public static class TypeManager
    {
        /// <summary>
        /// Both arguments are ignored, so no package lookups are registered in this stub.
        /// </summary>
        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
        }

        /// <summary>
        /// Entries read "java/type:Managed.Type, Assembly"; returns the managed name or null.
        /// </summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            if (mappings == null || javaType == null)
            {
                return null;
            }
            var prefix = javaType + ":";
            foreach (var entry in mappings)
            {
                if (entry != null && entry.StartsWith(prefix, StringComparison.Ordinal))
                {
                    return entry.Substring(prefix.Length);
                }
            }
            return null;
        }
    }
}

/*
 * Binds a Java class with a constructor that takes a preferences object and three instance
 * operations: processing with a remote client and a string, and saving a decline or a response
 * from longs, ints and strings. Each managed method turns its strings into new JNI local
 * references and packs every argument into a stack array in the exact order of the JNI descriptor.
 * It then invokes the Java method by its "name.descriptor" key through _members and frees the
 * strings in a finally block. The private n_ methods carry calls the other way. When Java calls
 * one of these methods on an object backed by a managed subclass, they rebuild managed arguments
 * and call the virtual method, so a C# override takes effect.
 */
using System;

using Android.Runtime;
using Java.Interop;

namespace Com.Galvemex.Androidsdk
{
    /// <java-name>
    /// com/galvemex/androidsdk/OfflineDataHandler
    /// </java-name>
    [global::Android.Runtime.Register("com/galvemex/androidsdk/OfflineDataHandler", DoNotGenerateAcw = true)]
    public partial class OfflineDataHandler : global::Java.Lang.Object
    {
        /// <summary>
        /// The JNI class handle for this Java class, taken from _members.
        /// </summary>
        internal static new IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Wraps an existing Java reference. The transfer argument says whether this peer now owns
        /// it.
        /// </summary>
        protected OfflineDataHandler(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Every __id key and both constructor steps are resolved against this class-name-keyed
        /// table.
        /// </summary>
        internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers("com/galvemex/androidsdk/OfflineDataHandler", typeof(OfflineDataHandler));

        /// <java-name>
        /// processOfflineData
        /// </java-name>
        [global::Android.Runtime.Register("processOfflineData", "(Lcom/galvemex/androidsdk/network/GalvemexRemoteClient;Ljava/lang/String;)V", "GetProcessOfflineData_Lcom_galvemex_androidsdk_network_GalvemexRemoteClient_Ljava_lang_String_Handler")]
        public virtual unsafe void ProcessOfflineData(global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient p0, string p1)
        {
            // The descriptor takes a remote client object and a java.lang.String and returns void.
            const string __id = "processOfflineData.(Lcom/galvemex/androidsdk/network/GalvemexRemoteClient;Ljava/lang/String;)V";
            // Created before the try, so the finally only deletes a reference that was actually
            // made.
            IntPtr native_p1 = JNIEnv.NewString(p1);
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[2];
                // A null client is sent as IntPtr.Zero, which Java receives as null.
                __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
                __args[1] = new JniArgumentValue(native_p1);
                // Dispatches virtually when this is exactly OfflineDataHandler. When this is a
                // managed subclass, it calls the Java implementation nonvirtually, so a C#
                // override that calls base does not loop back into itself.
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(native_p1);
                // Keeps p0 reachable until the Java call returns, so its peer cannot be collected
                // and its handle released while Java still uses it.
                GC.KeepAlive(p0);
            }
        }

        private static Delegate cb_processOfflineData_Lcom_galvemex_androidsdk_network_GalvemexRemoteClient_Ljava_lang_String_;

#pragma warning disable 0169

        /// <summary>
        /// Creates once and then reuses the delegate that Java's native processOfflineData is bound
        /// to. The runtime finds it by the name given in the Register attribute.
        /// </summary>
        private static Delegate GetProcessOfflineData_Lcom_galvemex_androidsdk_network_GalvemexRemoteClient_Ljava_lang_String_Handler()
        {
            if (cb_processOfflineData_Lcom_galvemex_androidsdk_network_GalvemexRemoteClient_Ljava_lang_String_ == null)
                cb_processOfflineData_Lcom_galvemex_androidsdk_network_GalvemexRemoteClient_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_ProcessOfflineData_Lcom_galvemex_androidsdk_network_GalvemexRemoteClient_Ljava_lang_String_);
            return cb_processOfflineData_Lcom_galvemex_androidsdk_network_GalvemexRemoteClient_Ljava_lang_String_;
        }

        private static void n_ProcessOfflineData_Lcom_galvemex_androidsdk_network_GalvemexRemoteClient_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
        {
            // All handles belong to the JNI frame, hence DoNotTransfer. The client becomes its
            // managed peer, and the string is copied into a .NET string.
            global::Com.Galvemex.Androidsdk.OfflineDataHandler __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.OfflineDataHandler>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient>(native_p0, JniHandleOwnership.DoNotTransfer);
            string p1 = JNIEnv.GetString(native_p1, JniHandleOwnership.DoNotTransfer);
            __this.ProcessOfflineData(p0, p1);
        }

#pragma warning restore 0169

        /// <java-name>
        /// saveOfflineDecline
        /// </java-name>
        [global::Android.Runtime.Register("saveOfflineDecline", "(JJJILjava/lang/String;Ljava/lang/String;)V", "GetSaveOfflineDecline_JJJILjava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe void SaveOfflineDecline(long p0, long p1, long p2, int p3, string p4, string p5)
        {
            const string __id = "saveOfflineDecline.(JJJILjava/lang/String;Ljava/lang/String;)V";
            IntPtr native_p4 = JNIEnv.NewString(p4);
            IntPtr native_p5 = JNIEnv.NewString(p5);
            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[6];
                // Slot order must follow the descriptor, because JNI reads each slot by position.
                // Swapping the int and a long would pass the wrong values.
                __args[0] = new JniArgumentValue(p0);
                __args[1] = new JniArgumentValue(p1);
                __args[2] = new JniArgumentValue(p2);
                __args[3] = new JniArgumentValue(p3);
                __args[4] = new JniArgumentValue(native_p4);
                __args[5] = new JniArgumentValue(native_p5);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                // Both strings are freed even when the Java method throws.
                JNIEnv.DeleteLocalRef(native_p4);
                JNIEnv.DeleteLocalRef(native_p5);
            }
        }

        private static Delegate cb_saveOfflineDecline_JJJILjava_lang_String_Ljava_lang_String_;

#pragma warning disable 0169

        private static Delegate GetSaveOfflineDecline_JJJILjava_lang_String_Ljava_lang_String_Handler()
        {
            // Cached delegate for Java calls into saveOfflineDecline. Its signature lists the
            // primitives by type and the two strings as handles.
            if (cb_saveOfflineDecline_JJJILjava_lang_String_Ljava_lang_String_ == null)
                cb_saveOfflineDecline_JJJILjava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, long, long, long, int, global::System.IntPtr, global::System.IntPtr>)n_SaveOfflineDecline_JJJILjava_lang_String_Ljava_lang_String_);
            return cb_saveOfflineDecline_JJJILjava_lang_String_Ljava_lang_String_;
        }

        private static void n_SaveOfflineDecline_JJJILjava_lang_String_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, long p0, long p1, long p2, int p3, IntPtr native_p4, IntPtr native_p5)
        {
            // The longs and the int arrive unchanged, and only the two string handles need
            // converting before the virtual call.
            global::Com.Galvemex.Androidsdk.OfflineDataHandler __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.OfflineDataHandler>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string p4 = JNIEnv.GetString(native_p4, JniHandleOwnership.DoNotTransfer);
            string p5 = JNIEnv.GetString(native_p5, JniHandleOwnership.DoNotTransfer);
            __this.SaveOfflineDecline(p0, p1, p2, p3, p4, p5);
        }

#pragma warning restore 0169

        /// <java-name>
        /// saveOfflineResponse
        /// </java-name>
        [global::Android.Runtime.Register("saveOfflineResponse", "(JJJLjava/lang/String;IILjava/lang/String;Ljava/lang/String;)V", "GetSaveOfflineResponse_JJJLjava_lang_String_IILjava_lang_String_Ljava_lang_String_Handler")]
        public virtual unsafe void SaveOfflineResponse(long p0, long p1, long p2, string p3, int p4, int p5, string p6, string p7)
        {
            // The descriptor is three longs, a string, two ints, then two strings, for eight
            // slots. It has three strings, which means three NewString calls here and three
            // deletes below.
            const string __id = "saveOfflineResponse.(JJJLjava/lang/String;IILjava/lang/String;Ljava/lang/String;)V";
            IntPtr native_p3 = JNIEnv.NewString(p3);
            IntPtr native_p6 = JNIEnv.NewString(p6);
            IntPtr native_p7 = JNIEnv.NewString(p7);
            try
            {
                // Each slot index mirrors the parameter's position in the descriptor. For example,
                // p3 is the string in slot 3, and p4 and p5 are the ints in slots 4 and 5.
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[8];
                __args[0] = new JniArgumentValue(p0);
                __args[1] = new JniArgumentValue(p1);
                __args[2] = new JniArgumentValue(p2);
                __args[3] = new JniArgumentValue(native_p3);
                __args[4] = new JniArgumentValue(p4);
                __args[5] = new JniArgumentValue(p5);
                __args[6] = new JniArgumentValue(native_p6);
                __args[7] = new JniArgumentValue(native_p7);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                // Releases all three local references made before the try, whether or not the call
                // succeeded.
                JNIEnv.DeleteLocalRef(native_p3);
                JNIEnv.DeleteLocalRef(native_p6);
                JNIEnv.DeleteLocalRef(native_p7);
            }
        }

        private static Delegate cb_saveOfflineResponse_JJJLjava_lang_String_IILjava_lang_String_Ljava_lang_String_;

#pragma warning disable 0169

        private static Delegate GetSaveOfflineResponse_JJJLjava_lang_String_IILjava_lang_String_Ljava_lang_String_Handler()
        {
            // Same lazy, cached delegate pattern for the Java-to-managed saveOfflineResponse path.
            if (cb_saveOfflineResponse_JJJLjava_lang_String_IILjava_lang_String_Ljava_lang_String_ == null)
                cb_saveOfflineResponse_JJJLjava_lang_String_IILjava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, long, long, long, global::System.IntPtr, int, int, global::System.IntPtr, global::System.IntPtr>)n_SaveOfflineResponse_JJJLjava_lang_String_IILjava_lang_String_Ljava_lang_String_);
            return cb_saveOfflineResponse_JJJLjava_lang_String_IILjava_lang_String_Ljava_lang_String_;
        }

        private static void n_SaveOfflineResponse_JJJLjava_lang_String_IILjava_lang_String_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, long p0, long p1, long p2, IntPtr native_p3, int p4, int p5, IntPtr native_p6, IntPtr native_p7)
        {
            // The three string handles are copied into .NET strings, and the five primitives are
            // passed through as they are.
            global::Com.Galvemex.Androidsdk.OfflineDataHandler __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.OfflineDataHandler>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string p3 = JNIEnv.GetString(native_p3, JniHandleOwnership.DoNotTransfer);
            string p6 = JNIEnv.GetString(native_p6, JniHandleOwnership.DoNotTransfer);
            string p7 = JNIEnv.GetString(native_p7, JniHandleOwnership.DoNotTransfer);
            __this.SaveOfflineResponse(p0, p1, p2, p3, p4, p5, p6, p7);
        }

#pragma warning restore 0169

        /// <summary>
        /// The only public constructor shown here requires a preferences object, which is passed to
        /// the Java constructor.
        /// </summary>
        [global::Android.Runtime.Register(".ctor", "(Lcom/galvemex/androidsdk/utils/PreferencesUtils;)V", "")]
        public unsafe OfflineDataHandler(global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils p0) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means a Java object already exists for this peer, so none is
            // created.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                global::Java.Interop.JniArgumentValue* __args = stackalloc global::Java.Interop.JniArgumentValue[1];
                // A null preferences argument reaches Java as null.
                __args[0] = new JniArgumentValue((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
                // The arguments go to both Start and Finish, since either step may run the Java
                // constructor depending on whether this is a managed subclass.
                var __r = _members.InstanceMethods.StartCreateInstance("(Lcom/galvemex/androidsdk/utils/PreferencesUtils;)V", ((object)this).GetType(), __args);
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("(Lcom/galvemex/androidsdk/utils/PreferencesUtils;)V", this, __args);
            }
            finally
            {
                // Keeps the preferences object alive until both construction steps have used its
                // handle.
                GC.KeepAlive(p0);
            }
        }
    }
}

/*
 * Exposes a Java client class to managed code through JNI, and lets managed subclasses override
 * its methods. Each of the seven Java methods is bound by four members: a static delegate field, a
 * handler getter that builds that delegate once and caches it, a static n_ entry point that Java
 * calls with raw JNI handles, and a public virtual method that packs managed arguments into a
 * stack array and invokes the Java method. All class and method lookups go through the shared
 * _members table. Strings sent to Java are released as local references in finally blocks.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Galvemex.Androidsdk.Network {


	// Metadata.xml XPath class reference: path="/api/package[@name='com.galvemex.androidsdk.network']/class[@name='GalvemexRemoteClient']"
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/network/GalvemexRemoteClient", DoNotGenerateAcw=true)]
	public class GalvemexRemoteClient : global::Java.Lang.Object {
		/// <summary>
		/// Cached callback delegates, one per bound Java method. Each is filled lazily by its
		/// Get...Handler and held in a static field, so the same delegate instance is reused and
		/// stays reachable while Java can still call through it.
		/// </summary>
		static Delegate cb_authenticate_Lcom_galvemex_androidsdk_objects_User_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_;
		static Delegate cb_createDecline_JJJILjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		static Delegate cb_createEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_;
		static Delegate cb_createResponse_JJJLjava_lang_String_Ljava_lang_String_IILjava_lang_String_Ljava_lang_String_;
		static Delegate cb_getEndUserByEmail_Ljava_lang_String_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_;
		static Delegate cb_processOfflineData_Ljava_lang_String_;
		static Delegate cb_updateEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_;

		/// <summary>
		/// Hides the base class_ref so that JNI lookups made through this type resolve against the
		/// Galvemex class rather than java.lang.Object.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				// Reads the Java class handle held by _members, so this value comes from the same
				// lookup table that every method call in this class uses.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Every Invoke call and constructor in this class reaches Java through this one member
		/// table, which is keyed by the Java class name given at _members.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the base Java.Lang.Object which Java class and
		/// managed type form the binding boundary. A managed subclass, whose runtime type differs
		/// from ThresholdType, is treated as deriving from this binding.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}


		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists. transfer says whether
		/// this wrapper takes over the JNI reference or only borrows it.
		/// </summary>
		protected GalvemexRemoteClient (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
			
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.network']/class[@name='GalvemexRemoteClient']/constructor[@name='GalvemexRemoteClient' and count(parameter)=1 and parameter[1][@type='com.galvemex.androidsdk.OfflineDataHandler']]"
		[Register (".ctor", "(Lcom/galvemex/androidsdk/OfflineDataHandler;)V", "")]
		public unsafe GalvemexRemoteClient (global::Com.Galvemex.Androidsdk.OfflineDataHandler p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already attached to this managed peer, so
			// creating a second Java object is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// One slot for the single constructor parameter. stackalloc keeps the array on the
				// stack for this call only.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null p0 is passed to Java as a null reference. Otherwise the handler must be a
				// Java.Lang.Object to supply a handle, and the cast throws InvalidCastException if
				// it is not.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// GetType() is passed rather than the declared type, so that for a managed
				// subclass the Java object created matches that subclass.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/galvemex/androidsdk/OfflineDataHandler;)V", GetType (), __args);
				// TransferLocalRef hands the returned local reference to this instance, which
				// takes ownership of it. The handle must be set before FinishCreateInstance, which
				// receives this and works on its Java object.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/galvemex/androidsdk/OfflineDataHandler;)V", this, __args);
			} finally {
				// Keeps p0 reachable until Java is done with its raw handle. Without it, the
				// collector could reclaim the wrapper during construction.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Named in the Register attribute on Authenticate. The runtime asks it for the delegate
		/// that Java uses to call back into managed code when a managed subclass overrides
		/// Authenticate.
		/// </summary>
		static Delegate GetAuthenticate_Lcom_galvemex_androidsdk_objects_User_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_Handler ()
		{
			// The delegate is built only on the first request. JNINativeWrapper.CreateDelegate
			// wraps the n_ method so it can be called from JNI.
			if (cb_authenticate_Lcom_galvemex_androidsdk_objects_User_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_ == null)
				cb_authenticate_Lcom_galvemex_androidsdk_objects_User_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_Authenticate_Lcom_galvemex_androidsdk_objects_User_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_);
			return cb_authenticate_Lcom_galvemex_androidsdk_objects_User_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_;
		}

		/// <summary>
		/// Java calls this with the JNI environment, the Java object, and one raw handle per
		/// argument. Each handle is turned back into its managed peer before the virtual call, so a
		/// managed override of Authenticate is the code that runs.
		/// </summary>
		static void n_Authenticate_Lcom_galvemex_androidsdk_objects_User_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			// DoNotTransfer leaves the incoming local reference owned by JNI. GetObject returns
			// the managed peer registered for native__this. The ! relies on Java calling on a live
			// object.
			global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Incoming argument handles may be null, so p0 and p1 are nullable and reach
			// Authenticate as null.
			global::Com.Galvemex.Androidsdk.Objects.User? p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.User> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback? p1 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.Authenticate (p0, p1);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.network']/class[@name='GalvemexRemoteClient']/method[@name='authenticate' and count(parameter)=2 and parameter[1][@type='com.galvemex.androidsdk.objects.User'] and parameter[2][@type='com.galvemex.androidsdk.network.GalvemexApiCallback']]"
		[Register ("authenticate", "(Lcom/galvemex/androidsdk/objects/User;Lcom/galvemex/androidsdk/network/GalvemexApiCallback;)V", "GetAuthenticate_Lcom_galvemex_androidsdk_objects_User_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_Handler")]
		public virtual unsafe void Authenticate (global::Com.Galvemex.Androidsdk.Objects.User? p0, global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback? p1)
		{
			try {
				// Two slots, matching the two object parameters in the Java signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Null wrappers map to a null Java reference. A callback implementation that does
				// not derive from Java.Lang.Object fails the cast instead of producing a handle.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// The key is the Java name, a dot, then the JNI signature: L...; marks an object
				// type and the trailing V a void return. _members resolves the method ID for this
				// key and, using ThresholdType, chooses between a virtual and a non-virtual call.
				// This lets a managed override that calls base reach the Java body instead of
				// recursing into itself.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("authenticate.(Lcom/galvemex/androidsdk/objects/User;Lcom/galvemex/androidsdk/network/GalvemexApiCallback;)V", this, __args);
			} finally {
				// Both wrappers stay reachable until the Java call returns, since only their raw
				// handles were passed.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		/// <summary>
		/// Handler for createDecline, cached the same way as the authenticate handler.
		/// </summary>
		static Delegate GetCreateDecline_JJJILjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_createDecline_JJJILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_createDecline_JJJILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long, long, long, int, IntPtr, IntPtr, IntPtr>) n_CreateDecline_JJJILjava_lang_String_Ljava_lang_String_Ljava_lang_String_);
			return cb_createDecline_JJJILjava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Primitive arguments arrive by value, so only the three string handles need converting.
		/// The long and int values pass through unchanged.
		/// </summary>
		static void n_CreateDecline_JJJILjava_lang_String_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, long p0, long p1, long p2, int p3, IntPtr native_p4, IntPtr native_p5, IntPtr native_p6)
		{
			global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetString converts the Java string into a managed string. DoNotTransfer leaves the
			// local reference for JNI to release when this call returns.
			string? p4 = global::Android.Runtime.JNIEnv.GetString (native_p4, JniHandleOwnership.DoNotTransfer);
			string? p5 = global::Android.Runtime.JNIEnv.GetString (native_p5, JniHandleOwnership.DoNotTransfer);
			string? p6 = global::Android.Runtime.JNIEnv.GetString (native_p6, JniHandleOwnership.DoNotTransfer);
			__this.CreateDecline (p0, p1, p2, p3, p4, p5, p6);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.network']/class[@name='GalvemexRemoteClient']/method[@name='createDecline' and count(parameter)=7 and parameter[1][@type='long'] and parameter[2][@type='long'] and parameter[3][@type='long'] and parameter[4][@type='int'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='java.lang.String'] and parameter[7][@type='java.lang.String']]"
		[Register ("createDecline", "(JJJILjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "GetCreateDecline_JJJILjava_lang_String_Ljava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void CreateDecline (long p0, long p1, long p2, int p3, string? p4, string? p5, string? p6)
		{
			// Each string becomes a new JNI local reference before the try, and each is deleted in
			// the finally block. Java therefore sees these references only during the call, and
			// repeated calls do not pile up local references.
			IntPtr native_p4 = global::Android.Runtime.JNIEnv.NewString (p4);
			IntPtr native_p5 = global::Android.Runtime.JNIEnv.NewString (p5);
			IntPtr native_p6 = global::Android.Runtime.JNIEnv.NewString (p6);
			try {
				// Seven slots in Java parameter order. Example:
				// (JJJILjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V reads as three J
				// (long) for p0 to p2, one I (int) for p3, three strings for p4 to p6, and a void
				// return. The slot order must match this exactly, or the Java method receives
				// mismatched values.
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (p3);
				__args [4] = new JniArgumentValue (native_p4);
				__args [5] = new JniArgumentValue (native_p5);
				__args [6] = new JniArgumentValue (native_p6);
				// Same dispatch as Authenticate. No GC.KeepAlive follows, because only primitives
				// and string references owned by this method were passed.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("createDecline.(JJJILjava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				// These references belong to this method because NewString created them here, so
				// deleting them is its job.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p4);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p5);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p6);
			}
		}

		/// <summary>
		/// Handler for createEndUser, built on first use and cached in its static field.
		/// </summary>
		static Delegate GetCreateEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_Handler ()
		{
			if (cb_createEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_ == null)
				cb_createEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_);
			return cb_createEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_;
		}

		/// <summary>
		/// Mixes the two conversions: object handles become peers through GetObject, and the string
		/// handle becomes a string through GetString.
		/// </summary>
		static void n_CreateEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Galvemex.Androidsdk.Objects.EndUser? p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.EndUser> (native_p0, JniHandleOwnership.DoNotTransfer);
			string? p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback? p2 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.CreateEndUser (p0, p1, p2);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.network']/class[@name='GalvemexRemoteClient']/method[@name='createEndUser' and count(parameter)=3 and parameter[1][@type='com.galvemex.androidsdk.objects.EndUser'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.galvemex.androidsdk.network.GalvemexApiCallback']]"
		[Register ("createEndUser", "(Lcom/galvemex/androidsdk/objects/EndUser;Ljava/lang/String;Lcom/galvemex/androidsdk/network/GalvemexApiCallback;)V", "GetCreateEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_Handler")]
		public virtual unsafe void CreateEndUser (global::Com.Galvemex.Androidsdk.Objects.EndUser? p0, string? p1, global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback? p2)
		{
			// Only p1 needs a local reference created and deleted. p0 and p2 supply handles their
			// wrappers already hold.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// Slot order follows the Java signature: EndUser object, then string, then
				// callback.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("createEndUser.(Lcom/galvemex/androidsdk/objects/EndUser;Ljava/lang/String;Lcom/galvemex/androidsdk/network/GalvemexApiCallback;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				// The string reference is deleted, while p0 and p2 are only kept alive. Their
				// handles belong to their wrappers and must not be deleted here.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p2);
			}
		}

		/// <summary>
		/// Handler for createResponse, which has the longest argument list in this class.
		/// </summary>
		static Delegate GetCreateResponse_JJJLjava_lang_String_Ljava_lang_String_IILjava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_createResponse_JJJLjava_lang_String_Ljava_lang_String_IILjava_lang_String_Ljava_lang_String_ == null)
				cb_createResponse_JJJLjava_lang_String_Ljava_lang_String_IILjava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long, long, long, IntPtr, IntPtr, int, int, IntPtr, IntPtr>) n_CreateResponse_JJJLjava_lang_String_Ljava_lang_String_IILjava_lang_String_Ljava_lang_String_);
			return cb_createResponse_JJJLjava_lang_String_Ljava_lang_String_IILjava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// After the environment and object handles come nine values. The longs and ints arrive
		/// directly, while p3, p4, p7 and p8 arrive as string handles and are converted below.
		/// </summary>
		static void n_CreateResponse_JJJLjava_lang_String_Ljava_lang_String_IILjava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, long p0, long p1, long p2, IntPtr native_p3, IntPtr native_p4, int p5, int p6, IntPtr native_p7, IntPtr native_p8)
		{
			global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p3 = global::Android.Runtime.JNIEnv.GetString (native_p3, JniHandleOwnership.DoNotTransfer);
			string? p4 = global::Android.Runtime.JNIEnv.GetString (native_p4, JniHandleOwnership.DoNotTransfer);
			string? p7 = global::Android.Runtime.JNIEnv.GetString (native_p7, JniHandleOwnership.DoNotTransfer);
			string? p8 = global::Android.Runtime.JNIEnv.GetString (native_p8, JniHandleOwnership.DoNotTransfer);
			__this.CreateResponse (p0, p1, p2, p3, p4, p5, p6, p7, p8);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.network']/class[@name='GalvemexRemoteClient']/method[@name='createResponse' and count(parameter)=9 and parameter[1][@type='long'] and parameter[2][@type='long'] and parameter[3][@type='long'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String'] and parameter[6][@type='int'] and parameter[7][@type='int'] and parameter[8][@type='java.lang.String'] and parameter[9][@type='java.lang.String']]"
		[Register ("createResponse", "(JJJLjava/lang/String;Ljava/lang/String;IILjava/lang/String;Ljava/lang/String;)V", "GetCreateResponse_JJJLjava_lang_String_Ljava_lang_String_IILjava_lang_String_Ljava_lang_String_Handler")]
		public virtual unsafe void CreateResponse (long p0, long p1, long p2, string? p3, string? p4, int p5, int p6, string? p7, string? p8)
		{
			// Four string arguments need four local references, each matched by a DeleteLocalRef
			// in the finally block. A new string parameter needs both steps.
			IntPtr native_p3 = global::Android.Runtime.JNIEnv.NewString (p3);
			IntPtr native_p4 = global::Android.Runtime.JNIEnv.NewString (p4);
			IntPtr native_p7 = global::Android.Runtime.JNIEnv.NewString (p7);
			IntPtr native_p8 = global::Android.Runtime.JNIEnv.NewString (p8);
			try {
				// Example from
				// (JJJLjava/lang/String;Ljava/lang/String;IILjava/lang/String;Ljava/lang/String;)V:
				// slots 0 to 2 take the longs, 3 and 4 the first two strings, 5 and 6 the ints,
				// and 7 and 8 the last two strings. Here the ints sit between strings, unlike in
				// createDecline, so slots cannot be grouped by type.
				JniArgumentValue* __args = stackalloc JniArgumentValue [9];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1);
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (native_p3);
				__args [4] = new JniArgumentValue (native_p4);
				__args [5] = new JniArgumentValue (p5);
				__args [6] = new JniArgumentValue (p6);
				__args [7] = new JniArgumentValue (native_p7);
				__args [8] = new JniArgumentValue (native_p8);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("createResponse.(JJJLjava/lang/String;Ljava/lang/String;IILjava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				// Runs even when the Java call throws, so all four references are released on
				// failure too.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p3);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p4);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p7);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p8);
			}
		}

		/// <summary>
		/// Handler for getEndUserByEmail, created once and cached like the others.
		/// </summary>
		static Delegate GetGetEndUserByEmail_Ljava_lang_String_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_Handler ()
		{
			if (cb_getEndUserByEmail_Ljava_lang_String_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_ == null)
				cb_getEndUserByEmail_Ljava_lang_String_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetEndUserByEmail_Ljava_lang_String_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_);
			return cb_getEndUserByEmail_Ljava_lang_String_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_;
		}

		/// <summary>
		/// Two string handles and a callback handle are converted before the managed method runs.
		/// </summary>
		static void n_GetEndUserByEmail_Ljava_lang_String_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			string? p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback? p2 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.GetEndUserByEmail (p0, p1, p2);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.network']/class[@name='GalvemexRemoteClient']/method[@name='getEndUserByEmail' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.galvemex.androidsdk.network.GalvemexApiCallback']]"
		[Register ("getEndUserByEmail", "(Ljava/lang/String;Ljava/lang/String;Lcom/galvemex/androidsdk/network/GalvemexApiCallback;)V", "GetGetEndUserByEmail_Ljava_lang_String_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_Handler")]
		public virtual unsafe void GetEndUserByEmail (string? p0, string? p1, global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback? p2)
		{
			// Both string parameters become local references here, while p2 travels as its
			// wrapper's handle.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				// A non-null callback must derive from Java.Lang.Object for the cast to yield a
				// handle.
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("getEndUserByEmail.(Ljava/lang/String;Ljava/lang/String;Lcom/galvemex/androidsdk/network/GalvemexApiCallback;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::System.GC.KeepAlive (p2);
			}
		}

		/// <summary>
		/// Handler for processOfflineData, the only bound method here that takes a single argument.
		/// </summary>
		static Delegate GetProcessOfflineData_Ljava_lang_String_Handler ()
		{
			if (cb_processOfflineData_Ljava_lang_String_ == null)
				cb_processOfflineData_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ProcessOfflineData_Ljava_lang_String_);
			return cb_processOfflineData_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the one string handle and dispatches to ProcessOfflineData, so a managed
		/// override receives the string Java passed.
		/// </summary>
		static void n_ProcessOfflineData_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ProcessOfflineData (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.network']/class[@name='GalvemexRemoteClient']/method[@name='processOfflineData' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("processOfflineData", "(Ljava/lang/String;)V", "GetProcessOfflineData_Ljava_lang_String_Handler")]
		public virtual unsafe void ProcessOfflineData (string? p0)
		{
			// One local reference for p0, released in the finally block after the call.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("processOfflineData.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Handler for updateEndUser. Its delegate shape matches createEndUser's, but it wraps its
		/// own n_ method.
		/// </summary>
		static Delegate GetUpdateEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_Handler ()
		{
			if (cb_updateEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_ == null)
				cb_updateEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_UpdateEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_);
			return cb_updateEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_;
		}

		/// <summary>
		/// Converts the EndUser, string and callback handles the same way as the createEndUser
		/// entry point, then calls UpdateEndUser.
		/// </summary>
		static void n_UpdateEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.GalvemexRemoteClient> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Galvemex.Androidsdk.Objects.EndUser? p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.EndUser> (native_p0, JniHandleOwnership.DoNotTransfer);
			string? p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback? p2 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback> (native_p2, JniHandleOwnership.DoNotTransfer);
			__this.UpdateEndUser (p0, p1, p2);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.network']/class[@name='GalvemexRemoteClient']/method[@name='updateEndUser' and count(parameter)=3 and parameter[1][@type='com.galvemex.androidsdk.objects.EndUser'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.galvemex.androidsdk.network.GalvemexApiCallback']]"
		[Register ("updateEndUser", "(Lcom/galvemex/androidsdk/objects/EndUser;Ljava/lang/String;Lcom/galvemex/androidsdk/network/GalvemexApiCallback;)V", "GetUpdateEndUser_Lcom_galvemex_androidsdk_objects_EndUser_Ljava_lang_String_Lcom_galvemex_androidsdk_network_GalvemexApiCallback_Handler")]
		public virtual unsafe void UpdateEndUser (global::Com.Galvemex.Androidsdk.Objects.EndUser? p0, string? p1, global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback? p2)
		{
			// Marshals exactly as CreateEndUser does; only the Java method key differs.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue ((p2 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				// Dispatch is by name and signature text, so a mistake in this key shows up when
				// the method ID is looked up at call time, not when building.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("updateEndUser.(Lcom/galvemex/androidsdk/objects/EndUser;Ljava/lang/String;Lcom/galvemex/androidsdk/network/GalvemexApiCallback;)V", this, __args);
			} finally {
				// Only the string reference created above is deleted; p0 and p2 keep their handles
				// and are held alive until the call has returned.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p2);
			}
		}

		/// <summary>
		/// Ties this managed type to its Java class by JNI name. The constructor, class_ref and
		/// every Invoke call above go through this one instance, which looks up the class and
		/// method IDs.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/network/GalvemexRemoteClient", typeof (GalvemexRemoteClient));
	}
}

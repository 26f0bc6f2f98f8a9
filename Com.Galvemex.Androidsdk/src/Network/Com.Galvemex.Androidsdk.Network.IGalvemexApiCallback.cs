/*
 * Lets managed code call a Java object that implements the callback interface, and lets Java call
 * a managed implementation of it. The constructor checks that the handle is an instance of the
 * interface and keeps the object's runtime class in a global reference. Each public method looks
 * up its Java method ID on first use, packs its arguments into a stack-allocated JValue array and
 * calls into Java. The static n_ methods work the other way: they receive a call from Java, wrap
 * the receiver and arguments as managed objects and invoke the managed interface method. Their
 * Get...Handler methods build each delegate once and cache it. Dispose releases the global class
 * reference before the base object is torn down.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;


namespace Com.Galvemex.Androidsdk.Network
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.galvemex.androidsdk.network']/interface[@name='GalvemexApiCallback']"
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/network/GalvemexApiCallback", DoNotGenerateAcw=true)]
	internal class IGalvemexApiCallbackInvoker : global::Java.Lang.Object, IGalvemexApiCallback {

		/// <summary>
		/// Invoker wrapping a Java object that implements GalvemexApiCallback; managed calls on it
		/// are forwarded to the Java implementation.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/galvemex/androidsdk/network/GalvemexApiCallback", typeof (IGalvemexApiCallbackInvoker));

		/// <summary>
		/// Handle of the interface type itself, which Validate uses for its instance check; it
		/// differs from class_ref, which holds the concrete runtime class of the wrapped object.
		/// </summary>
		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the concrete class kept in class_ref, so the value is zero once Dispose has run.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class, created in the constructor and
		/// released in Dispose; every method ID below is resolved against it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Returns the managed wrapper for the handle through the runtime's object lookup instead
		/// of always building a new invoker; transfer decides whether that wrapper takes over the
		/// JNI reference.
		/// </summary>
		public static new IGalvemexApiCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IGalvemexApiCallback> (handle, transfer);
		}

		/// <summary>
		/// Runs as the base constructor argument, so a handle whose object does not implement the
		/// interface fails with InvalidCastException, naming its actual Java class, before any
		/// reference is taken over.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.galvemex.androidsdk.network.GalvemexApiCallback"));
			return handle;
		}

		/// <summary>
		/// Zeroing class_ref after the delete means a second Dispose call skips DeleteGlobalRef
		/// instead of freeing the same reference twice; the base call then releases the instance
		/// handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IGalvemexApiCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that stops being valid when the current
			// native frame ends, so it is promoted to a global reference and the local one is
			// freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static, so one delegate serves every instance; it is created lazily the first time Java
		/// needs to dispatch onApiError to managed code.
		/// </summary>
		static Delegate cb_onApiError_Ljava_lang_Exception_;
		#pragma warning disable 0169
		static Delegate GetOnApiError_Ljava_lang_Exception_Handler ()
		{
			if (cb_onApiError_Ljava_lang_Exception_ == null)
				cb_onApiError_Ljava_lang_Exception_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnApiError_Ljava_lang_Exception_);
			return cb_onApiError_Ljava_lang_Exception_;
		}

		/// <summary>
		/// Entry point when Java calls onApiError on a managed implementation; DoNotTransfer leaves
		/// both incoming references owned by the Java caller.
		/// </summary>
		static void n_OnApiError_Ljava_lang_Exception_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Lang.Exception p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Exception> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnApiError (p0);
		}
		#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID, resolved on the first call against class_ref; zero means it has
		/// not been looked up yet.
		/// </summary>
		IntPtr id_onApiError_Ljava_lang_Exception_;
		public unsafe void OnApiError (global::Java.Lang.Exception p0)
		{
			if (id_onApiError_Ljava_lang_Exception_ == IntPtr.Zero)
				id_onApiError_Ljava_lang_Exception_ = JNIEnv.GetMethodID (class_ref, "onApiError", "(Ljava/lang/Exception;)V");
			JValue* __args = stackalloc JValue [1];
			// One JValue slot for the single argument; a null exception is passed as a zero
			// handle, which JNI treats as a Java null.
			__args [0] = new JValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Throwable) p0).Handle);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onApiError_Ljava_lang_Exception_, __args);
		}

		static Delegate cb_onAuthenticateSuccess_Ljava_lang_String_;
		#pragma warning disable 0169
		static Delegate GetOnAuthenticateSuccess_Ljava_lang_String_Handler ()
		{
			if (cb_onAuthenticateSuccess_Ljava_lang_String_ == null)
				cb_onAuthenticateSuccess_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnAuthenticateSuccess_Ljava_lang_String_);
			return cb_onAuthenticateSuccess_Ljava_lang_String_;
		}

		static void n_OnAuthenticateSuccess_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Copies the Java string into a managed string without taking over the caller's
			// reference.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnAuthenticateSuccess (p0);
		}
		#pragma warning restore 0169

		IntPtr id_onAuthenticateSuccess_Ljava_lang_String_;
		public unsafe void OnAuthenticateSuccess (string p0)
		{
			if (id_onAuthenticateSuccess_Ljava_lang_String_ == IntPtr.Zero)
				id_onAuthenticateSuccess_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onAuthenticateSuccess", "(Ljava/lang/String;)V");
			// NewString creates a local reference that is needed only for the duration of the
			// call, so it is deleted after CallVoidMethod to keep repeated callbacks from filling
			// the local reference table.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onAuthenticateSuccess_Ljava_lang_String_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate cb_onCreateEndUserSuccess_J;
		#pragma warning disable 0169
		static Delegate GetOnCreateEndUserSuccess_JHandler ()
		{
			if (cb_onCreateEndUserSuccess_J == null)
				cb_onCreateEndUserSuccess_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_OnCreateEndUserSuccess_J);
			return cb_onCreateEndUserSuccess_J;
		}

		/// <summary>
		/// The Java long (J) maps directly to a C# long, so the value arrives with no conversion or
		/// reference handling.
		/// </summary>
		static void n_OnCreateEndUserSuccess_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnCreateEndUserSuccess (p0);
		}
		#pragma warning restore 0169

		IntPtr id_onCreateEndUserSuccess_J;
		public unsafe void OnCreateEndUserSuccess (long p0)
		{
			if (id_onCreateEndUserSuccess_J == IntPtr.Zero)
				id_onCreateEndUserSuccess_J = JNIEnv.GetMethodID (class_ref, "onCreateEndUserSuccess", "(J)V");
			// The long travels by value inside the JValue; for example, an id of 42 reaches Java
			// as 42L, and there is no local reference to free afterwards.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onCreateEndUserSuccess_J, __args);
		}

		static Delegate cb_onEndUserNotFound;
		#pragma warning disable 0169
		static Delegate GetOnEndUserNotFoundHandler ()
		{
			if (cb_onEndUserNotFound == null)
				cb_onEndUserNotFound = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnEndUserNotFound);
			return cb_onEndUserNotFound;
		}

		/// <summary>
		/// Only the environment and receiver are passed, matching the ()V signature.
		/// </summary>
		static void n_OnEndUserNotFound (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnEndUserNotFound ();
		}
		#pragma warning restore 0169

		IntPtr id_onEndUserNotFound;
		public unsafe void OnEndUserNotFound ()
		{
			if (id_onEndUserNotFound == IntPtr.Zero)
				id_onEndUserNotFound = JNIEnv.GetMethodID (class_ref, "onEndUserNotFound", "()V");
			// A ()V method takes no arguments, so the CallVoidMethod overload without a JValue
			// array is used.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onEndUserNotFound);
		}

		static Delegate cb_onGetEndUserIdSuccess_J;
		#pragma warning disable 0169
		static Delegate GetOnGetEndUserIdSuccess_JHandler ()
		{
			if (cb_onGetEndUserIdSuccess_J == null)
				cb_onGetEndUserIdSuccess_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_OnGetEndUserIdSuccess_J);
			return cb_onGetEndUserIdSuccess_J;
		}

		static void n_OnGetEndUserIdSuccess_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Network.IGalvemexApiCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnGetEndUserIdSuccess (p0);
		}
		#pragma warning restore 0169

		IntPtr id_onGetEndUserIdSuccess_J;
		/// <summary>
		/// Follows the same pattern as OnCreateEndUserSuccess but keeps its own cached ID, because
		/// the two calls name different Java methods.
		/// </summary>
		public unsafe void OnGetEndUserIdSuccess (long p0)
		{
			if (id_onGetEndUserIdSuccess_J == IntPtr.Zero)
				id_onGetEndUserIdSuccess_J = JNIEnv.GetMethodID (class_ref, "onGetEndUserIdSuccess", "(J)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onGetEndUserIdSuccess_J, __args);
		}

	}
}

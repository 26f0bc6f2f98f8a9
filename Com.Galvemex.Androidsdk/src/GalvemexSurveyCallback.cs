/*
 * Declares a C# interface for four Java callback methods: will-show, did-show, will-hide and
 * did-hide, where the did-hide call carries a map. It also declares an invoker that lets C# call
 * those methods on any Java object implementing the interface. Managed calls on the invoker look
 * up a JNI method ID against the object's own class once, cache it per instance, and call through
 * JNI. Java calls into a managed implementation arrive at the static n_ methods, whose delegates
 * the runtime finds through the handler names in each Register attribute. The invoker holds a
 * global reference to the object's class from construction until Dispose.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Com.Galvemex.Androidsdk {
	/// <java-name>
	/// com/galvemex/androidsdk/GalvemexSurveyCallback
	/// </java-name>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/GalvemexSurveyCallback", DoNotGenerateAcw=true)]
	public partial interface IGalvemexSurveyCallback : IJavaObject {
		/// <java-name>
		/// onSurveyDidHide
		/// </java-name>
		[global::Android.Runtime.Register ("onSurveyDidHide", "(Ljava/util/HashMap;)V", "GetOnSurveyDidHide_Ljava_util_HashMap_Handler:Com.Galvemex.Androidsdk.IGalvemexSurveyCallbackInvoker, Galdetec.NPS.Android")]
		void OnSurveyDidHide (global::System.Collections.IDictionary p0);
		/// <java-name>
		/// onSurveyDidShow
		/// </java-name>
		[global::Android.Runtime.Register ("onSurveyDidShow", "()V", "GetOnSurveyDidShowHandler:Com.Galvemex.Androidsdk.IGalvemexSurveyCallbackInvoker, Galdetec.NPS.Android")]
		void OnSurveyDidShow ();
		/// <java-name>
		/// onSurveyWillHide
		/// </java-name>
		[global::Android.Runtime.Register ("onSurveyWillHide", "()V", "GetOnSurveyWillHideHandler:Com.Galvemex.Androidsdk.IGalvemexSurveyCallbackInvoker, Galdetec.NPS.Android")]
		void OnSurveyWillHide ();
		/// <java-name>
		/// onSurveyWillShow
		/// </java-name>
		[global::Android.Runtime.Register ("onSurveyWillShow", "()V", "GetOnSurveyWillShowHandler:Com.Galvemex.Androidsdk.IGalvemexSurveyCallbackInvoker, Galdetec.NPS.Android")]
		void OnSurveyWillShow ();
	}
	/// <java-name>
	/// com/galvemex/androidsdk/GalvemexSurveyCallback
	/// </java-name>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/GalvemexSurveyCallback", DoNotGenerateAcw=true)]
	internal partial class IGalvemexSurveyCallbackInvoker : global::Java.Lang.Object, IGalvemexSurveyCallback {
		/// <summary>
		/// A global reference to the wrapped object's own class, owned by this invoker and released
		/// in Dispose. Every method ID is resolved against it.
		/// </summary>
		IntPtr class_ref;
		
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		
		/// <summary>
		/// Uses the wrapped object's runtime class, not the interface class held by _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}
		
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		
		/// <summary>
		/// Returns the managed peer for a handle, typed as the interface.
		/// </summary>
		public new static IGalvemexSurveyCallback GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IGalvemexSurveyCallback> (handle, transfer);
		}
		
		static IntPtr Validate (IntPtr handle)
		{
			// Rejects a handle whose object does not implement the Java interface before the base
			// constructor stores it. The error message names both classes.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.", JNIEnv.GetClassNameFromInstance (handle), "com.galvemex.androidsdk.GalvemexSurveyCallback"));
			return handle;
		}
		protected override void Dispose (bool disposing)
		{
			// Zeroing the field after deleting keeps a second Dispose from deleting the same
			// global reference again.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IGalvemexSurveyCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is valid only in the current JNI frame.
			// It is promoted to a global reference for the invoker's lifetime, and the local one
			// is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}
		
		static Delegate cb_onSurveyDidHide_Ljava_util_HashMap_;
#pragma warning disable 0169
		static Delegate GetOnSurveyDidHide_Ljava_util_HashMap_Handler ()
		{
			// Builds the delegate on the first request and returns the cached one afterwards. The
			// Register attribute on OnSurveyDidHide names this method, which is how the runtime
			// finds the handler.
			if (cb_onSurveyDidHide_Ljava_util_HashMap_ == null)
				cb_onSurveyDidHide_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnSurveyDidHide_Ljava_util_HashMap_);
			return cb_onSurveyDidHide_Ljava_util_HashMap_;
		}
		
		static void n_OnSurveyDidHide_Ljava_util_HashMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// DoNotTransfer is used because native__this and native_p0 belong to the calling JNI
			// frame. The Java HashMap is wrapped as an IDictionary before the managed
			// implementation runs.
			IGalvemexSurveyCallback __this = global::Java.Lang.Object.GetObject<IGalvemexSurveyCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.IDictionary p0 = (global::System.Collections.IDictionary) global::Android.Runtime.JavaDictionary.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnSurveyDidHide (p0);
		}
#pragma warning restore 0169
		IntPtr id_onSurveyDidHide_Ljava_util_HashMap_;
		public unsafe void OnSurveyDidHide (global::System.Collections.IDictionary p0)
		{
			// The method ID is looked up on the first call and kept in the field. The descriptor
			// takes one java.util.HashMap and returns void.
			if (id_onSurveyDidHide_Ljava_util_HashMap_ == IntPtr.Zero)
				id_onSurveyDidHide_Ljava_util_HashMap_ = JNIEnv.GetMethodID (class_ref, "onSurveyDidHide", "(Ljava/util/HashMap;)V");
			// The dictionary becomes a new local JNI reference, is passed as the only argument,
			// and is deleted once the call returns, so repeated calls do not pile up local
			// references.
			IntPtr native_p0 = Android.Runtime.JavaDictionary.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onSurveyDidHide_Ljava_util_HashMap_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}
		
		static Delegate cb_onSurveyDidShow;
#pragma warning disable 0169
		static Delegate GetOnSurveyDidShowHandler ()
		{
			// Same lazy, cached delegate as above, for onSurveyDidShow, which has no arguments.
			if (cb_onSurveyDidShow == null)
				cb_onSurveyDidShow = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnSurveyDidShow);
			return cb_onSurveyDidShow;
		}
		
		static void n_OnSurveyDidShow (IntPtr jnienv, IntPtr native__this)
		{
			IGalvemexSurveyCallback __this = global::Java.Lang.Object.GetObject<IGalvemexSurveyCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnSurveyDidShow ();
		}
#pragma warning restore 0169
		IntPtr id_onSurveyDidShow;
		public unsafe void OnSurveyDidShow ()
		{
			// These no-argument methods pass no argument array, only the object handle and the
			// cached method ID.
			if (id_onSurveyDidShow == IntPtr.Zero)
				id_onSurveyDidShow = JNIEnv.GetMethodID (class_ref, "onSurveyDidShow", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onSurveyDidShow);
		}
		
		static Delegate cb_onSurveyWillHide;
#pragma warning disable 0169
		static Delegate GetOnSurveyWillHideHandler ()
		{
			if (cb_onSurveyWillHide == null)
				cb_onSurveyWillHide = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnSurveyWillHide);
			return cb_onSurveyWillHide;
		}
		
		static void n_OnSurveyWillHide (IntPtr jnienv, IntPtr native__this)
		{
			IGalvemexSurveyCallback __this = global::Java.Lang.Object.GetObject<IGalvemexSurveyCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnSurveyWillHide ();
		}
#pragma warning restore 0169
		IntPtr id_onSurveyWillHide;
		public unsafe void OnSurveyWillHide ()
		{
			if (id_onSurveyWillHide == IntPtr.Zero)
				id_onSurveyWillHide = JNIEnv.GetMethodID (class_ref, "onSurveyWillHide", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onSurveyWillHide);
		}
		
		static Delegate cb_onSurveyWillShow;
#pragma warning disable 0169
		static Delegate GetOnSurveyWillShowHandler ()
		{
			if (cb_onSurveyWillShow == null)
				cb_onSurveyWillShow = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnSurveyWillShow);
			return cb_onSurveyWillShow;
		}
		
		static void n_OnSurveyWillShow (IntPtr jnienv, IntPtr native__this)
		{
			IGalvemexSurveyCallback __this = global::Java.Lang.Object.GetObject<IGalvemexSurveyCallback> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnSurveyWillShow ();
		}
#pragma warning restore 0169
		IntPtr id_onSurveyWillShow;
		public unsafe void OnSurveyWillShow ()
		{
			if (id_onSurveyWillShow == IntPtr.Zero)
				id_onSurveyWillShow = JNIEnv.GetMethodID (class_ref, "onSurveyWillShow", "()V");
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onSurveyWillShow);
		}
		
		/// <summary>
		/// A plain JniPeerMembers keyed to the interface class. Validate checks handles against the
		/// class reference taken from it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/galvemex/androidsdk/GalvemexSurveyCallback", typeof (IGalvemexSurveyCallbackInvoker));
	}
}

/*
 * Wraps a Java object that implements the thank-you listener interface so that .NET code can call
 * its six methods. The constructor first checks that the handle is an instance of the interface,
 * then keeps a global reference to the object's concrete class. On first use, each method looks up
 * its JNI method ID against that class, caches it in a per-instance field and calls it with
 * CallVoidMethod. The static handler getters and n_ methods run the other way, turning a call from
 * Java into a call on the managed listener. Dispose releases the class reference.
 */
using System;
using Android.Runtime;

namespace Com.Galvemex.Androidsdk.Views {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.galvemex.androidsdk.views']/interface[@name='ThankYouLayoutListener']"
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/views/ThankYouLayoutListener", DoNotGenerateAcw=true)]
	internal class IThankYouLayoutListenerInvoker : global::Java.Lang.Object, global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener {

		/// <summary>
		/// Keyed by the interface's JNI name; java_class_ref, which Validate uses, comes from this
		/// table.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/galvemex/androidsdk/views/ThankYouLayoutListener", typeof (IThankYouLayoutListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the per-instance class reference, which is the object's runtime class, not the
		/// interface class held by _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference owned by this instance; it is zero before construction finishes and
		/// after Dispose.
		/// </summary>
		IntPtr class_ref;

		public static new global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener> (handle, transfer);
		}

		/// <summary>
		/// Runs as the base constructor's argument, so an object of the wrong type is rejected with
		/// InvalidCastException before any wrapper takes ownership of the handle.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.galvemex.androidsdk.views.ThankYouLayoutListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// The zero check plus the reset below mean that repeated Dispose calls delete the
			// global reference at most once.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IThankYouLayoutListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame, so it is promoted to a global reference and the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_onDismissClick;
#pragma warning disable 0169
		/// <summary>
		/// Creates the native-callable delegate once and caches it in the static field; later calls
		/// return that same delegate.
		/// </summary>
		static Delegate GetOnDismissClickHandler ()
		{
			if (cb_onDismissClick == null)
				cb_onDismissClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnDismissClick);
			return cb_onDismissClick;
		}

		static void n_OnDismissClick (IntPtr jnienv, IntPtr native__this)
		{
			// Uses DoNotTransfer because the reference belongs to the Java caller, and the wrapper
			// only borrows it.
			global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnDismissClick ();
		}
#pragma warning restore 0169

		IntPtr id_onDismissClick;
		public void OnDismissClick ()
		{
			// A zero ID means the method has not been looked up yet. The lookup uses the Java
			// method name and "()V", a no-argument void signature, which must match the Java
			// declaration exactly.
			if (id_onDismissClick == IntPtr.Zero)
				id_onDismissClick = JNIEnv.GetMethodID (class_ref, "onDismissClick", "()V");
			// The cast selects the Java.Lang.Object Handle, the wrapped Java object, as the target
			// of the call.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onDismissClick);
		}

		static Delegate? cb_onFacebookBtnClick;
#pragma warning disable 0169
		static Delegate GetOnFacebookBtnClickHandler ()
		{
			if (cb_onFacebookBtnClick == null)
				cb_onFacebookBtnClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnFacebookBtnClick);
			return cb_onFacebookBtnClick;
		}

		static void n_OnFacebookBtnClick (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnFacebookBtnClick ();
		}
#pragma warning restore 0169

		IntPtr id_onFacebookBtnClick;
		public void OnFacebookBtnClick ()
		{
			// Each instance caches its own ID, so every new wrapper repeats the lookup once.
			if (id_onFacebookBtnClick == IntPtr.Zero)
				id_onFacebookBtnClick = JNIEnv.GetMethodID (class_ref, "onFacebookBtnClick", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onFacebookBtnClick);
		}

		static Delegate? cb_onFacebookLikeBtnClick;
#pragma warning disable 0169
		static Delegate GetOnFacebookLikeBtnClickHandler ()
		{
			if (cb_onFacebookLikeBtnClick == null)
				cb_onFacebookLikeBtnClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnFacebookLikeBtnClick);
			return cb_onFacebookLikeBtnClick;
		}

		static void n_OnFacebookLikeBtnClick (IntPtr jnienv, IntPtr native__this)
		{
			// Resolves the Java object to its managed listener and forwards the call with no
			// arguments, matching the ()V signature.
			global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnFacebookLikeBtnClick ();
		}
#pragma warning restore 0169

		IntPtr id_onFacebookLikeBtnClick;
		public void OnFacebookLikeBtnClick ()
		{
			if (id_onFacebookLikeBtnClick == IntPtr.Zero)
				id_onFacebookLikeBtnClick = JNIEnv.GetMethodID (class_ref, "onFacebookLikeBtnClick", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onFacebookLikeBtnClick);
		}

		static Delegate? cb_onShouldShowSimpleDialog;
#pragma warning disable 0169
		static Delegate GetOnShouldShowSimpleDialogHandler ()
		{
			if (cb_onShouldShowSimpleDialog == null)
				cb_onShouldShowSimpleDialog = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnShouldShowSimpleDialog);
			return cb_onShouldShowSimpleDialog;
		}

		static void n_OnShouldShowSimpleDialog (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnShouldShowSimpleDialog ();
		}
#pragma warning restore 0169

		IntPtr id_onShouldShowSimpleDialog;
		public void OnShouldShowSimpleDialog ()
		{
			// Uses the same lazy lookup as the other methods; the method ID depends on class_ref,
			// so it can only be fetched after construction has set that field.
			if (id_onShouldShowSimpleDialog == IntPtr.Zero)
				id_onShouldShowSimpleDialog = JNIEnv.GetMethodID (class_ref, "onShouldShowSimpleDialog", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onShouldShowSimpleDialog);
		}

		static Delegate? cb_onThankYouActionClick;
#pragma warning disable 0169
		static Delegate GetOnThankYouActionClickHandler ()
		{
			if (cb_onThankYouActionClick == null)
				cb_onThankYouActionClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnThankYouActionClick);
			return cb_onThankYouActionClick;
		}

		static void n_OnThankYouActionClick (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnThankYouActionClick ();
		}
#pragma warning restore 0169

		IntPtr id_onThankYouActionClick;
		public void OnThankYouActionClick ()
		{
			if (id_onThankYouActionClick == IntPtr.Zero)
				id_onThankYouActionClick = JNIEnv.GetMethodID (class_ref, "onThankYouActionClick", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onThankYouActionClick);
		}

		static Delegate? cb_onTwitterBtnClick;
#pragma warning disable 0169
		static Delegate GetOnTwitterBtnClickHandler ()
		{
			// The cast to Action<IntPtr, IntPtr> fixes the native signature: the JNI environment
			// pointer and the receiving object, with no further arguments.
			if (cb_onTwitterBtnClick == null)
				cb_onTwitterBtnClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnTwitterBtnClick);
			return cb_onTwitterBtnClick;
		}

		static void n_OnTwitterBtnClick (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnTwitterBtnClick ();
		}
#pragma warning restore 0169

		IntPtr id_onTwitterBtnClick;
		public void OnTwitterBtnClick ()
		{
			if (id_onTwitterBtnClick == IntPtr.Zero)
				id_onTwitterBtnClick = JNIEnv.GetMethodID (class_ref, "onTwitterBtnClick", "()V");
			// Dispatch is virtual, so the wrapped Java object's own implementation of the method
			// runs.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_onTwitterBtnClick);
		}

	}
}

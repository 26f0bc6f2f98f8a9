/*
 * Wraps a Java listener object so managed code can invoke its survey and thank-you callbacks, and
 * routes the same callbacks from Java into managed implementations. Managed calls go through the
 * public methods, which look up and cache a method ID against class_ref, the runtime class
 * captured at construction, then invoke it on Handle. The static n_ methods take the reverse path,
 * resolving the Java this-reference to its managed listener before forwarding. The class
 * implements both listener interfaces but validates handles only against the survey listener Java
 * type, so the thank-you methods depend on the wrapped object's runtime class declaring them.
 */
using System;
using Android.Runtime;
using Java.Interop;


namespace Com.Galvemex.Androidsdk.Views {
	/// <summary>
	/// Registered for the survey listener Java type only, although the class also implements the
	/// thank-you listener interface.
	/// </summary>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/views/SurveyLayoutListener", DoNotGenerateAcw=true)]
	internal class ISurveyLayoutListenerInvoker : global::Java.Lang.Object, global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener, global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener {
		/// <summary>
		/// Per-type metadata for that Java type; Validate checks incoming handles against its class
		/// reference.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/galvemex/androidsdk/views/SurveyLayoutListener", typeof (ISurveyLayoutListenerInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Runtime class of the wrapped listener, used for every method ID lookup, so methods from
		/// either interface resolve on the actual object's class.
		/// </summary>
		IntPtr class_ref;

		public static ISurveyLayoutListener GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener> (handle, transfer);
		}

		/// <summary>
		/// Evaluated in the base-constructor argument list, so a mismatched handle throws
		/// InvalidCastException before the wrapper is initialised.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.galvemex.androidsdk.views.SurveyLayoutListener"));
			return handle;
		}

		/// <summary>
		/// Deletes the class global reference and zeroes it, so a second Dispose has nothing left
		/// to free.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ISurveyLayoutListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Local class reference from the object; it is promoted to the global class_ref and
			// then deleted so it does not outlive this frame.
			IntPtr local_ref = JNIEnv.GetObjectClass (base.Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_onDismissClick;
#pragma warning disable 0169
		/// <summary>
		/// Builds the native-callable delegate for n_OnDismissClick on first request and caches it
		/// in cb_onDismissClick.
		/// </summary>
		static Delegate GetOnDismissClickHandler ()
		{
			if (cb_onDismissClick == null)
				cb_onDismissClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnDismissClick);
			return cb_onDismissClick;
		}

		/// <summary>
		/// Called from Java with the calling frame's this-reference; DoNotTransfer leaves that
		/// reference owned by the caller.
		/// </summary>
		static void n_OnDismissClick (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnDismissClick ();
		}
#pragma warning restore 0169

		IntPtr id_onDismissClick;
		public void OnDismissClick ()
		{
			// The ID is looked up once per wrapper; "()V" means no arguments and no return value.
			if (id_onDismissClick == IntPtr.Zero)
				id_onDismissClick = JNIEnv.GetMethodID (class_ref, "onDismissClick", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onDismissClick);
		}

		static Delegate cb_onHideOptOut;
#pragma warning disable 0169
		static Delegate GetOnHideOptOutHandler ()
		{
			if (cb_onHideOptOut == null)
				cb_onHideOptOut = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnHideOptOut);
			return cb_onHideOptOut;
		}

		static void n_OnHideOptOut (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnHideOptOut ();
		}
#pragma warning restore 0169

		IntPtr id_onHideOptOut;
		public void OnHideOptOut ()
		{
			if (id_onHideOptOut == IntPtr.Zero)
				id_onHideOptOut = JNIEnv.GetMethodID (class_ref, "onHideOptOut", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onHideOptOut);
		}

		static Delegate cb_onSurveySubmit_ILjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnSurveySubmit_ILjava_lang_String_Handler ()
		{
			if (cb_onSurveySubmit_ILjava_lang_String_ == null)
				cb_onSurveySubmit_ILjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr>) n_OnSurveySubmit_ILjava_lang_String_);
			return cb_onSurveySubmit_ILjava_lang_String_;
		}

		/// <summary>
		/// The int score arrives as a plain value and needs no conversion; only the string is
		/// copied, without taking ownership of the caller's reference.
		/// </summary>
		static void n_OnSurveySubmit_ILjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnSurveySubmit (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_onSurveySubmit_ILjava_lang_String_;
		/// <summary>
		/// Sends the score and text to Java onSurveySubmit; the descriptor (ILjava/lang/String;)V
		/// lists them in that order.
		/// </summary>
		public unsafe void OnSurveySubmit (int p0, string p1)
		{
			if (id_onSurveySubmit_ILjava_lang_String_ == IntPtr.Zero)
				id_onSurveySubmit_ILjava_lang_String_ = JNIEnv.GetMethodID (class_ref, "onSurveySubmit", "(ILjava/lang/String;)V");
			// A local reference owned by this method; it is deleted once the call returns.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			// JValue carries the int by value, so a score of 4 travels as 4 in slot 0 and creates
			// no reference.
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod  (Handle, id_onSurveySubmit_ILjava_lang_String_, __args);
			// Only the string needs freeing; the int slot holds no reference.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static Delegate cb_onFacebookBtnClick;
#pragma warning disable 0169
		static Delegate GetOnFacebookBtnClickHandler ()
		{
			if (cb_onFacebookBtnClick == null)
				cb_onFacebookBtnClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnFacebookBtnClick);
			return cb_onFacebookBtnClick;
		}

		/// <summary>
		/// Thank-you callbacks resolve __this as the survey listener and then cast it to the
		/// thank-you interface, so the managed peer must implement both or the cast throws
		/// InvalidCastException.
		/// </summary>
		static void n_OnFacebookBtnClick (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			((global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener) __this).OnFacebookBtnClick ();
		}
#pragma warning restore 0169

		IntPtr id_onFacebookBtnClick;
		public void OnFacebookBtnClick ()
		{
			// Resolved against class_ref, not the registered survey listener type, so the wrapped
			// object's runtime class must declare this method.
			if (id_onFacebookBtnClick == IntPtr.Zero)
				id_onFacebookBtnClick = JNIEnv.GetMethodID (class_ref, "onFacebookBtnClick", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onFacebookBtnClick);
		}

		static Delegate cb_onFacebookLikeBtnClick;
#pragma warning disable 0169
		static Delegate GetOnFacebookLikeBtnClickHandler ()
		{
			if (cb_onFacebookLikeBtnClick == null)
				cb_onFacebookLikeBtnClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnFacebookLikeBtnClick);
			return cb_onFacebookLikeBtnClick;
		}

		static void n_OnFacebookLikeBtnClick (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			((global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener) __this).OnFacebookLikeBtnClick ();
		}
#pragma warning restore 0169

		IntPtr id_onFacebookLikeBtnClick;
		public void OnFacebookLikeBtnClick ()
		{
			if (id_onFacebookLikeBtnClick == IntPtr.Zero)
				id_onFacebookLikeBtnClick = JNIEnv.GetMethodID (class_ref, "onFacebookLikeBtnClick", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onFacebookLikeBtnClick);
		}

		static Delegate cb_onShouldShowSimpleDialog;
#pragma warning disable 0169
		static Delegate GetOnShouldShowSimpleDialogHandler ()
		{
			if (cb_onShouldShowSimpleDialog == null)
				cb_onShouldShowSimpleDialog = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnShouldShowSimpleDialog);
			return cb_onShouldShowSimpleDialog;
		}

		/// <summary>
		/// The same cast to the thank-you interface happens before forwarding, as in the other
		/// thank-you callbacks.
		/// </summary>
		static void n_OnShouldShowSimpleDialog (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			((global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener) __this).OnShouldShowSimpleDialog ();
		}
#pragma warning restore 0169

		IntPtr id_onShouldShowSimpleDialog;
		public void OnShouldShowSimpleDialog ()
		{
			if (id_onShouldShowSimpleDialog == IntPtr.Zero)
				id_onShouldShowSimpleDialog = JNIEnv.GetMethodID (class_ref, "onShouldShowSimpleDialog", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onShouldShowSimpleDialog);
		}

		static Delegate cb_onThankYouActionClick;
#pragma warning disable 0169
		static Delegate GetOnThankYouActionClickHandler ()
		{
			if (cb_onThankYouActionClick == null)
				cb_onThankYouActionClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnThankYouActionClick);
			return cb_onThankYouActionClick;
		}

		/// <summary>
		/// The managed peer receives the call through its thank-you interface, not through
		/// ISurveyLayoutListener.
		/// </summary>
		static void n_OnThankYouActionClick (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			((global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener) __this).OnThankYouActionClick ();
		}
#pragma warning restore 0169

		IntPtr id_onThankYouActionClick;
		public void OnThankYouActionClick ()
		{
			if (id_onThankYouActionClick == IntPtr.Zero)
				id_onThankYouActionClick = JNIEnv.GetMethodID (class_ref, "onThankYouActionClick", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onThankYouActionClick);
		}

		static Delegate cb_onTwitterBtnClick;
#pragma warning disable 0169
		static Delegate GetOnTwitterBtnClickHandler ()
		{
			if (cb_onTwitterBtnClick == null)
				cb_onTwitterBtnClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnTwitterBtnClick);
			return cb_onTwitterBtnClick;
		}

		static void n_OnTwitterBtnClick (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			((global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener) __this).OnTwitterBtnClick ();
		}
#pragma warning restore 0169

		IntPtr id_onTwitterBtnClick;
		/// <summary>
		/// Like the other thank-you calls it passes no arguments, so the CallVoidMethod overload
		/// without a JValue array is used.
		/// </summary>
		public void OnTwitterBtnClick ()
		{
			if (id_onTwitterBtnClick == IntPtr.Zero)
				id_onTwitterBtnClick = JNIEnv.GetMethodID (class_ref, "onTwitterBtnClick", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onTwitterBtnClick);
		}

	}
}

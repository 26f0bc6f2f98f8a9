/*
 * Wraps a Java object that implements the survey layout interface so managed code can call it, and
 * lets Java call managed implementations of the same interface back. Managed calls go through the
 * public members: each looks up a JNI method ID on first use, caches it in a per-instance field,
 * and invokes it on Handle, with the ID resolved against class_ref, the object's runtime class
 * captured in the constructor. The static n_ methods run the other way: they resolve the Java
 * this-reference to its managed ISurveyLayout, convert arguments, and forward the call. class_ref
 * is set during construction and released in Dispose.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Com.Galvemex.Androidsdk.Objects;

namespace Com.Galvemex.Androidsdk.Views {
	/// <summary>
	/// Binds this class to the Java type name; DoNotGenerateAcw means no Java callable wrapper is
	/// produced, so the class only wraps Java instances that already exist.
	/// </summary>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/views/SurveyLayout", DoNotGenerateAcw=true)]
	internal class ISurveyLayoutInvoker : global::Java.Lang.Object, global::Com.Galvemex.Androidsdk.Views.ISurveyLayout {
		/// <summary>
		/// Per-type JNI metadata for the Java interface type; java_class_ref reads its class
		/// reference, which Validate tests incoming handles against.
		/// </summary>
		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/galvemex/androidsdk/views/SurveyLayout", typeof (ISurveyLayoutInvoker));

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the wrapped object's own runtime class (class_ref), not the interface class held
		/// in _members.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class; every GetMethodID call below
		/// resolves against it, and it is zero only before the constructor body runs or after
		/// Dispose.
		/// </summary>
		IntPtr class_ref;

		public static ISurveyLayout GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayout> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base-constructor argument list, so a handle of the wrong Java type
		/// throws before base state is built or class_ref is looked up.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// The message names the object's actual class, e.g. a java.lang.String handle yields
			// "Unable to convert instance of type 'java.lang.String' to type
			// 'com.galvemex.androidsdk.views.SurveyLayout'."
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.galvemex.androidsdk.views.SurveyLayout"));
			return handle;
		}

		/// <summary>
		/// Zeroing class_ref after deleting it makes a repeated Dispose skip the delete instead of
		/// freeing the same global reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ISurveyLayoutInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference that is valid only within the current JNI
			// frame.
			IntPtr local_ref = JNIEnv.GetObjectClass (base.Handle);
			// Promoted to a global reference so class_ref stays usable across later calls for the
			// life of this wrapper; the local copy is then deleted so the local reference table
			// does not grow.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getEmail;
#pragma warning disable 0169
		/// <summary>
		/// Lazily wraps n_GetEmail with JNINativeWrapper.CreateDelegate and caches it in
		/// cb_getEmail, so repeated requests reuse one delegate.
		/// </summary>
		static Delegate GetGetEmailHandler ()
		{
			if (cb_getEmail == null)
				cb_getEmail = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEmail);
			return cb_getEmail;
		}

		/// <summary>
		/// jnienv and native__this come from the Java caller; the managed Email value goes back as
		/// a newly created Java string local reference.
		/// </summary>
		static IntPtr n_GetEmail (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the this-reference belongs to the calling Java frame, not to
			// the managed peer.
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayout __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Email);
		}
#pragma warning restore 0169

		IntPtr id_getEmail;
		public string Email {
			get {
				// The lookup happens once per wrapper; the descriptor means no arguments and a
				// java.lang.String result.
				if (id_getEmail == IntPtr.Zero)
					id_getEmail = JNIEnv.GetMethodID (class_ref, "getEmail", "()Ljava/lang/String;");
				// CallObjectMethod returns a local reference; TransferLocalRef lets GetString free
				// it after copying the text into a .NET string.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getEmail), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getFeedback;
#pragma warning disable 0169
		static Delegate GetGetFeedbackHandler ()
		{
			if (cb_getFeedback == null)
				cb_getFeedback = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFeedback);
			return cb_getFeedback;
		}

		static IntPtr n_GetFeedback (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayout __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Feedback);
		}
#pragma warning restore 0169

		IntPtr id_getFeedback;
		public string Feedback {
			get {
				if (id_getFeedback == IntPtr.Zero)
					id_getFeedback = JNIEnv.GetMethodID (class_ref, "getFeedback", "()Ljava/lang/String;");
				// Same pattern as Email: cached getFeedback ID, then the returned local string
				// reference is converted and released.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getFeedback), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getSelectedScore;
#pragma warning disable 0169
		static Delegate GetGetSelectedScoreHandler ()
		{
			if (cb_getSelectedScore == null)
				cb_getSelectedScore = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetSelectedScore);
			return cb_getSelectedScore;
		}

		static int n_GetSelectedScore (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayout __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SelectedScore;
		}
#pragma warning restore 0169

		IntPtr id_getSelectedScore;
		public int SelectedScore {
			get {
				// The "()I" descriptor means no arguments and an int result; CallIntMethod returns
				// the value without creating any reference to free.
				if (id_getSelectedScore == IntPtr.Zero)
					id_getSelectedScore = JNIEnv.GetMethodID (class_ref, "getSelectedScore", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getSelectedScore);
			}
		}

		static Delegate cb_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetInitWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_Handler ()
		{
			if (cb_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_ == null)
				cb_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_InitWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_);
			return cb_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_;
		}

		/// <summary>
		/// The Settings handle is mapped to its managed peer and the string is copied, both without
		/// taking ownership of the caller's references, before the call is forwarded.
		/// </summary>
		static void n_InitWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayout __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Galvemex.Androidsdk.Objects.Settings p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.InitWithSettings (p0, p1);
		}
#pragma warning restore 0169

		IntPtr id_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_;
		public unsafe void InitWithSettings (global::Com.Galvemex.Androidsdk.Objects.Settings p0, string p1)
		{
			if (id_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_ == IntPtr.Zero)
				id_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "initWithSettings", "(Lcom/galvemex/androidsdk/objects/Settings;Ljava/lang/String;)V");
			// A Java string local reference that this method owns and must delete after the call.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			// Two-slot argument array on the stack, in the order of the method descriptor; it is
			// released when the method returns.
			JValue* __args = stackalloc JValue [2];
			// A null Settings is passed as a zero handle, which Java receives as null; otherwise
			// the peer's existing handle is passed and no new reference is created.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			__args [1] = new JValue (native_p1);
			JNIEnv.CallVoidMethod  (Handle, id_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_, __args);
			// Frees only the string created above; p0's handle stays owned by its managed peer.
			JNIEnv.DeleteLocalRef (native_p1);
		}

		static Delegate cb_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_;
#pragma warning disable 0169
		static Delegate GetSetSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_Handler ()
		{
			if (cb_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_ == null)
				cb_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_);
			return cb_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_;
		}

		static void n_SetSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayout __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetSurveyLayoutListener (p0);
		}
#pragma warning restore 0169

		IntPtr id_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_;
		public unsafe void SetSurveyLayoutListener (global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener p0)
		{
			if (id_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_ == IntPtr.Zero)
				id_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_ = JNIEnv.GetMethodID (class_ref, "setSurveyLayoutListener", "(Lcom/galvemex/androidsdk/views/SurveyLayoutListener;)V");
			JValue* __args = stackalloc JValue [1];
			// The cast to Java.Lang.Object requires a Java-backed listener, and null becomes a
			// Java null; since no reference is created here, nothing is deleted after the call.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_, __args);
		}

		static Delegate cb_showThankYouLayout;
#pragma warning disable 0169
		static Delegate GetShowThankYouLayoutHandler ()
		{
			if (cb_showThankYouLayout == null)
				cb_showThankYouLayout = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ShowThankYouLayout);
			return cb_showThankYouLayout;
		}

		static void n_ShowThankYouLayout (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayout __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayout> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ShowThankYouLayout ();
		}
#pragma warning restore 0169

		IntPtr id_showThankYouLayout;
		public void ShowThankYouLayout ()
		{
			if (id_showThankYouLayout == IntPtr.Zero)
				id_showThankYouLayout = JNIEnv.GetMethodID (class_ref, "showThankYouLayout", "()V");
			// No arguments, so the CallVoidMethod overload without a JValue array is used.
			JNIEnv.CallVoidMethod (Handle, id_showThankYouLayout);
		}

	}
}

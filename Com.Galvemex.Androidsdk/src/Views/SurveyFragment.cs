/*
 * Gives .NET code a managed peer of a Java DialogFragment subclass that implements both the survey
 * and the thank-you listener interfaces. Each public method forwards to the Java method with the
 * same name and JNI signature through the shared _members table. Along the way it converts strings
 * to Java local references and objects to their handles, then frees those references or keeps the
 * objects alive afterwards. Each paired static handler getter and n_ method carries calls the
 * other way, so when Java invokes a method on an object backed by a .NET subclass, the override
 * runs. NewInstance is the static factory, the no-argument constructor creates a new Java object,
 * and the protected constructor wraps an existing one.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Com.Galvemex.Androidsdk.Objects;

namespace Com.Galvemex.Androidsdk.Views {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.galvemex.androidsdk.views']/class[@name='SurveyFragment']"
	[Register ("com/galvemex/androidsdk/views/SurveyFragment", DoNotGenerateAcw=true)]
	public unsafe class SurveyFragment : global::Android.App.DialogFragment, global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener, global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener {
		/// <summary>
		/// Hides the base class's class_ref, so lookups for this type use the Java class named in
		/// _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the class declared in _members, not the runtime class of the instance.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer says whether this wrapper takes over the given
		/// reference.
		/// </summary>
		protected SurveyFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.views']/class[@name='SurveyFragment']/constructor[@name='SurveyFragment' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public SurveyFragment () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object was already bound during base construction, so
			// creating a second one is skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing the runtime type lets a .NET subclass create an instance of its own Java
				// class instead of the base class.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				// TransferLocalRef makes this wrapper take over the returned local reference.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				// Runs the no-argument Java constructor on the object whose handle was just bound.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views']/class[@name='SurveyFragment']/method[@name='newInstance' and count(parameter)=5 and parameter[1][@type='com.galvemex.androidsdk.objects.EndUser'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.galvemex.androidsdk.objects.Settings'] and parameter[5][@type='com.galvemex.androidsdk.objects.User']]"
		[Register ("newInstance", "(Lcom/galvemex/androidsdk/objects/EndUser;Ljava/lang/String;Ljava/lang/String;Lcom/galvemex/androidsdk/objects/Settings;Lcom/galvemex/androidsdk/objects/User;)Lcom/galvemex/androidsdk/views/SurveyFragment;", "")]
		public static unsafe global::Com.Galvemex.Androidsdk.Views.SurveyFragment? NewInstance (global::Com.Galvemex.Androidsdk.Objects.EndUser? p0, string? p1, string? p2, global::Com.Galvemex.Androidsdk.Objects.Settings? p3, global::Com.Galvemex.Androidsdk.Objects.User? p4)
		{
			// Both strings become Java local references that must be freed; the finally block
			// below frees them even when the call throws.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			try {
				// Holds five arguments on the stack in Java parameter order: the first object, the
				// two strings, then the other two objects.
				var __args = stackalloc JniArgumentValue [5];
				// A null managed object is passed as a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				__args [3] = new JniArgumentValue ((p3 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p3).Handle);
				__args [4] = new JniArgumentValue ((p4 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p4).Handle);
				// The lookup key is the Java method name, a dot, then the full JNI signature; it
				// must match the Java declaration or the lookup fails.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("newInstance.(Lcom/galvemex/androidsdk/objects/EndUser;Ljava/lang/String;Ljava/lang/String;Lcom/galvemex/androidsdk/objects/Settings;Lcom/galvemex/androidsdk/objects/User;)Lcom/galvemex/androidsdk/views/SurveyFragment;", __args);
				// Takes ownership of the returned local reference; a zero handle gives null.
				return global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.SurveyFragment> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
				// Keeps the three object arguments reachable until the Java call has returned, so
				// none of them can be collected and have its handle released while the call still
				// uses it.
				GC.KeepAlive (p0);
				GC.KeepAlive (p3);
				GC.KeepAlive (p4);
			}
		}

		/// <summary>
		/// Cached delegate for native calls into OnDismissClick; it is created on first request by
		/// the getter named in that method's Register attribute.
		/// </summary>
		static Delegate? cb_onDismissClick;
#pragma warning disable 0169
		static Delegate GetOnDismissClickHandler ()
		{
			if (cb_onDismissClick == null)
				cb_onDismissClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnDismissClick);
			return cb_onDismissClick;
		}

		static void n_OnDismissClick (IntPtr jnienv, IntPtr native__this)
		{
			// Borrows the caller's reference (DoNotTransfer) to find the managed peer, then calls
			// the virtual method so that an override in a .NET subclass runs.
			global::Com.Galvemex.Androidsdk.Views.SurveyFragment __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.SurveyFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnDismissClick ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views']/class[@name='SurveyFragment']/method[@name='onDismissClick' and count(parameter)=0]"
		[Register ("onDismissClick", "()V", "GetOnDismissClickHandler")]
		public virtual unsafe void OnDismissClick ()
		{
			// Key made of the name plus the JNI signature; _members caches the method ID it looks
			// up from this key.
			const string __id = "onDismissClick.()V";

			try {
				// InvokeVirtualVoidMethod dispatches virtually when this object is exactly this
				// type. A .NET subclass instead gets a non-virtual call, so an override that calls
				// the base reaches the Java method rather than itself again.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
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
			global::Com.Galvemex.Androidsdk.Views.SurveyFragment __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.SurveyFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnFacebookBtnClick ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views']/class[@name='SurveyFragment']/method[@name='onFacebookBtnClick' and count(parameter)=0]"
		[Register ("onFacebookBtnClick", "()V", "GetOnFacebookBtnClickHandler")]
		public virtual unsafe void OnFacebookBtnClick ()
		{
			// Follows the same pattern; the literal must stay identical to the name and signature
			// in the Register attribute.
			const string __id = "onFacebookBtnClick.()V";

			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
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
			global::Com.Galvemex.Androidsdk.Views.SurveyFragment __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.SurveyFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnFacebookLikeBtnClick ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views']/class[@name='SurveyFragment']/method[@name='onFacebookLikeBtnClick' and count(parameter)=0]"
		[Register ("onFacebookLikeBtnClick", "()V", "GetOnFacebookLikeBtnClickHandler")]
		public virtual unsafe void OnFacebookLikeBtnClick ()
		{
			const string __id = "onFacebookLikeBtnClick.()V";

			try {
				// With no parameters, null is passed as the argument pointer.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_onHideOptOut;
#pragma warning disable 0169
		static Delegate GetOnHideOptOutHandler ()
		{
			if (cb_onHideOptOut == null)
				cb_onHideOptOut = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnHideOptOut);
			return cb_onHideOptOut;
		}

		static void n_OnHideOptOut (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.SurveyFragment __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.SurveyFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnHideOptOut ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views']/class[@name='SurveyFragment']/method[@name='onHideOptOut' and count(parameter)=0]"
		[Register ("onHideOptOut", "()V", "GetOnHideOptOutHandler")]
		public virtual unsafe void OnHideOptOut ()
		{
			const string __id = "onHideOptOut.()V";

			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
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
			global::Com.Galvemex.Androidsdk.Views.SurveyFragment __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.SurveyFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnShouldShowSimpleDialog ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views']/class[@name='SurveyFragment']/method[@name='onShouldShowSimpleDialog' and count(parameter)=0]"
		[Register ("onShouldShowSimpleDialog", "()V", "GetOnShouldShowSimpleDialogHandler")]
		public virtual unsafe void OnShouldShowSimpleDialog ()
		{
			const string __id = "onShouldShowSimpleDialog.()V";

			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_onSurveySubmit_ILjava_lang_String_;
#pragma warning disable 0169
		static Delegate GetOnSurveySubmit_ILjava_lang_String_Handler ()
		{
			// The delegate type lists the native parameters: the environment pointer, the
			// receiver, the int, and the string's local reference.
			if (cb_onSurveySubmit_ILjava_lang_String_ == null)
				cb_onSurveySubmit_ILjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, IntPtr>) n_OnSurveySubmit_ILjava_lang_String_);
			return cb_onSurveySubmit_ILjava_lang_String_;
		}

		static void n_OnSurveySubmit_ILjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			global::Com.Galvemex.Androidsdk.Views.SurveyFragment __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.SurveyFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java string into a managed string without taking over the caller's
			// reference; a zero reference gives null.
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.OnSurveySubmit (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views']/class[@name='SurveyFragment']/method[@name='onSurveySubmit' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
		[Register ("onSurveySubmit", "(ILjava/lang/String;)V", "GetOnSurveySubmit_ILjava_lang_String_Handler")]
		public virtual unsafe void OnSurveySubmit (int p0, string? p1)
		{
			const string __id = "onSurveySubmit.(ILjava/lang/String;)V";

			// The int is passed directly; only the string needs a Java local reference, which is
			// released in the finally block.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Freed after the call returns or throws, so repeated submissions do not
				// accumulate local references.
				JNIEnv.DeleteLocalRef (native_p1);
			}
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
			global::Com.Galvemex.Androidsdk.Views.SurveyFragment __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.SurveyFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnThankYouActionClick ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views']/class[@name='SurveyFragment']/method[@name='onThankYouActionClick' and count(parameter)=0]"
		[Register ("onThankYouActionClick", "()V", "GetOnThankYouActionClickHandler")]
		public virtual unsafe void OnThankYouActionClick ()
		{
			const string __id = "onThankYouActionClick.()V";

			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_onTwitterBtnClick;
#pragma warning disable 0169
		static Delegate GetOnTwitterBtnClickHandler ()
		{
			if (cb_onTwitterBtnClick == null)
				cb_onTwitterBtnClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnTwitterBtnClick);
			return cb_onTwitterBtnClick;
		}

		static void n_OnTwitterBtnClick (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.SurveyFragment __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.SurveyFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnTwitterBtnClick ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views']/class[@name='SurveyFragment']/method[@name='onTwitterBtnClick' and count(parameter)=0]"
		[Register ("onTwitterBtnClick", "()V", "GetOnTwitterBtnClickHandler")]
		public virtual unsafe void OnTwitterBtnClick ()
		{
			const string __id = "onTwitterBtnClick.()V";

			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate? cb_setSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_;
#pragma warning disable 0169
		static Delegate GetSetSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_Handler ()
		{
			if (cb_setSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_ == null)
				cb_setSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_);
			return cb_setSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_;
		}

		static void n_SetSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Views.SurveyFragment __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.SurveyFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Resolves the callback handle to a managed object without taking ownership; a null
			// Java argument yields null.
			global::Com.Galvemex.Androidsdk.IGalvemexSurveyCallback? p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.IGalvemexSurveyCallback> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetSurveyCallback (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views']/class[@name='SurveyFragment']/method[@name='setSurveyCallback' and count(parameter)=1 and parameter[1][@type='com.galvemex.androidsdk.GalvemexSurveyCallback']]"
		[Register ("setSurveyCallback", "(Lcom/galvemex/androidsdk/GalvemexSurveyCallback;)V", "GetSetSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_Handler")]
		public virtual unsafe void SetSurveyCallback (global::Com.Galvemex.Androidsdk.IGalvemexSurveyCallback? p0)
		{
			const string __id = "setSurveyCallback.(Lcom/galvemex/androidsdk/GalvemexSurveyCallback;)V";

			try {
				var __args = stackalloc JniArgumentValue [1];
				// A null callback is passed to Java as null.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the callback wrapper reachable until the Java call returns, so its handle
				// stays valid during the call.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Static table of this class's JNI type and method IDs, shared by every instance;
		/// class_ref, ThresholdClass and each forwarding method read from it.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/views/SurveyFragment", typeof (SurveyFragment));
	}
}

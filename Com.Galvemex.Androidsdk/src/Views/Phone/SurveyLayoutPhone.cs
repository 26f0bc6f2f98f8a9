/*
 * Wraps a Java LinearLayout subclass so C# code can create it, read its email, feedback text and
 * selected score, and invoke its click, score and dialog callbacks through JNI. Each C# member
 * forwards to the Java method with the same JNI name and signature through the shared _members
 * table, converting strings and object handles on the way in and out. In the other direction, each
 * Java method has a lazily cached delegate and a static n_ entry point, so that when a managed
 * subclass overrides a member, calls made from Java reach the C# override. The nested
 * SurveyLayoutSavedState wraps the Java saved-state object, which holds an integer current state.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;

namespace Com.Galvemex.Androidsdk.Views.Phone {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']"
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/views/phone/SurveyLayoutPhone", DoNotGenerateAcw=true)]
	public class SurveyLayoutPhone : global::Android.Widget.LinearLayout, global::Com.Galvemex.Androidsdk.Views.ISurveyLayout, global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener, global::Com.Galvemex.Androidsdk.Views.Phone.IOnScoreChangedListener {
		/// <summary>
		/// Per-class JNI lookup table. It resolves the Java class from this name and caches method,
		/// field and constructor IDs under the "name.signature" keys used below, so every wrapper
		/// call in this class depends on this string matching the Java class exactly.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/views/phone/SurveyLayoutPhone", typeof (SurveyLayoutPhone));

		/// <summary>
		/// Returns the class handle that _members already holds rather than a new reference, so
		/// callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base Java.Lang.Object machinery this class's table, so members resolve against
		/// this Java class and not against LinearLayout.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType let the runtime compare an instance's actual type with
		/// this binding type. It uses that to choose between a direct call to this class's Java
		/// method and a virtual call that can reach a subclass override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this constructor when it wraps a Java object that already exists.
		/// transfer says whether this wrapper takes over the given JNI reference, and no Java
		/// constructor runs.
		/// </summary>
		protected SurveyLayoutPhone (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/constructor[@name='SurveyLayoutPhone' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe SurveyLayoutPhone (global::Android.Content.Context? p0, global::Android.Util.IAttributeSet? p1, int p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already set when the Java side created the object first and the runtime is
			// now building its managed peer. Going on would create a second Java instance for one
			// wrapper, so the constructor stops.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The arguments live on the stack only for this call. A null context or attribute
				// set is passed as a null JNI reference, and the int is passed by value.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				__args [2] = new JniArgumentValue (p2);
				// StartCreateInstance allocates the Java object for GetType(), which can be a
				// managed subclass. SetHandle then makes the returned local reference this
				// wrapper's own before FinishCreateInstance runs the Java constructor, so the peer
				// is bound when that constructor executes.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", this, __args);
			} finally {
				// KeepAlive stops the garbage collector from collecting the context and attribute
				// set while JNI uses only their raw handles copied into __args.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/constructor[@name='SurveyLayoutPhone' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe SurveyLayoutPhone (global::Android.Content.Context? p0, global::Android.Util.IAttributeSet? p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early exit as the three-argument constructor: a non-zero Handle means the Java
			// object already exists.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Two slots, context and attribute set; there is no style int in this overload.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// Same start, set handle, finish order as the three-argument constructor, using
				// the two-argument signature to pick the Java constructor.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
			} finally {
				// Both managed arguments stay reachable until the Java constructor has returned.
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/constructor[@name='SurveyLayoutPhone' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe SurveyLayoutPhone (global::Android.Content.Context? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Early exit for a wrapper whose Java object already exists.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A single slot holds the context handle, or a null reference when no context was
				// given.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The signature string selects the one-argument Java constructor; it must match
				// the Java declaration exactly.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps the context alive until the JNI constructor call has finished with its
				// handle.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getEmail. It stays null until the runtime asks for it
		/// through the handler getter named in Email's Register attribute.
		/// </summary>
		static Delegate? cb_getEmail;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate once and then reuses it. JNINativeWrapper.CreateDelegate wraps
		/// n_GetEmail so a managed exception is passed back to Java instead of crossing the native
		/// boundary unhandled.
		/// </summary>
		static Delegate GetGetEmailHandler ()
		{
			if (cb_getEmail == null)
				cb_getEmail = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEmail);
			return cb_getEmail;
		}

		/// <summary>
		/// Java entry point for getEmail on a managed subclass. It looks up the existing managed
		/// peer with DoNotTransfer, so Java keeps ownership of native__this, then reads the virtual
		/// Email so an override runs, and returns a new Java string reference to the caller.
		/// </summary>
		static IntPtr n_GetEmail (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Email);
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls Java getEmail virtually, so a Java subclass's version runs. A null Java result
		/// comes back as null.
		/// </summary>
		public unsafe virtual string? Email {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/method[@name='getEmail' and count(parameter)=0]"
			[Register ("getEmail", "()Ljava/lang/String;", "GetGetEmailHandler")]
			get {
				try {
					// The key is the method name and the JNI signature joined by a dot. A mismatch
					// makes the method lookup fail at runtime.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getEmail.()Ljava/lang/String;", this, null);
					// TransferLocalRef converts the Java string to a C# string and releases the
					// local reference that the call returned.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getFeedback, created on first request and shared by
		/// all instances.
		/// </summary>
		static Delegate? cb_getFeedback;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on Feedback; it creates the wrapped delegate only the
		/// first time.
		/// </summary>
		static Delegate GetGetFeedbackHandler ()
		{
			if (cb_getFeedback == null)
				cb_getFeedback = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFeedback);
			return cb_getFeedback;
		}

		/// <summary>
		/// Finds the managed peer without taking its reference and returns the virtual Feedback
		/// value as a new Java string.
		/// </summary>
		static IntPtr n_GetFeedback (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Feedback);
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads the Java getFeedback result and converts it to a C# string, or to null when Java
		/// returns null.
		/// </summary>
		public unsafe virtual string? Feedback {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/method[@name='getFeedback' and count(parameter)=0]"
			[Register ("getFeedback", "()Ljava/lang/String;", "GetGetFeedbackHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getFeedback.()Ljava/lang/String;", this, null);
					// The local reference for the returned string is released as part of the
					// conversion.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate? cb_getSelectedScore;
#pragma warning disable 0169
		static Delegate GetGetSelectedScoreHandler ()
		{
			// The delegate is created on first use only.
			if (cb_getSelectedScore == null)
				cb_getSelectedScore = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetSelectedScore);
			return cb_getSelectedScore;
		}

		/// <summary>
		/// The int crosses JNI by value, so unlike the string getters there is no reference to
		/// create or release.
		/// </summary>
		static int n_GetSelectedScore (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reads the virtual SelectedScore so a managed override supplies the value.
			return __this.SelectedScore;
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns whatever int the Java getSelectedScore produces; this wrapper puts no range on
		/// it.
		/// </summary>
		public unsafe virtual int SelectedScore {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/method[@name='getSelectedScore' and count(parameter)=0]"
			[Register ("getSelectedScore", "()I", "GetGetSelectedScoreHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("getSelectedScore.()I", this, null);
					return __rm;
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for initWithSettings. Its Action type carries the env and instance
		/// pointers plus two object references.
		/// </summary>
		static Delegate? cb_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetInitWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_Handler ()
		{
			// The delegate is created on first request and then reused.
			if (cb_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_ == null)
				cb_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_InitWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_);
			return cb_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts both Java arguments without taking ownership of their references.
		/// </summary>
		static void n_InitWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Galvemex.Androidsdk.Objects.Settings? p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings> (native_p0, JniHandleOwnership.DoNotTransfer);
			// A null Java string or Settings arrives as null and is still passed on; the !
			// operators only silence the compiler's null warnings.
			string? p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.InitWithSettings (p0!, p1!);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/method[@name='initWithSettings' and count(parameter)=2 and parameter[1][@type='com.galvemex.androidsdk.objects.Settings'] and parameter[2][@type='java.lang.String']]"
		[Register ("initWithSettings", "(Lcom/galvemex/androidsdk/objects/Settings;Ljava/lang/String;)V", "GetInitWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_Handler")]
		public unsafe virtual void InitWithSettings (global::Com.Galvemex.Androidsdk.Objects.Settings p0, string p1)
		{
			// NewString creates a local reference that this method owns, so it is made before the
			// try and freed in finally. Without DeleteLocalRef, repeated calls would pile up local
			// references.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null Settings becomes a null JNI reference, and the Java method decides what
				// that means.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				// The call is virtual, so a Java subclass's initWithSettings runs if one exists.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("initWithSettings.(Lcom/galvemex/androidsdk/objects/Settings;Ljava/lang/String;)V", this, __args);
			} finally {
				// The string reference is freed and p0 is kept alive even when the Java call
				// throws.
				JNIEnv.DeleteLocalRef (native_p1);
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// The delegate field is static and shared by all instances, because native__this
		/// identifies the instance on each call.
		/// </summary>
		static Delegate? cb_onDismissClick;
#pragma warning disable 0169
		/// <summary>
		/// Returns the same delegate on every call after the first.
		/// </summary>
		static Delegate GetOnDismissClickHandler ()
		{
			if (cb_onDismissClick == null)
				cb_onDismissClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnDismissClick);
			return cb_onDismissClick;
		}

		/// <summary>
		/// Forwards a Java onDismissClick to the virtual C# method so a managed override handles
		/// it.
		/// </summary>
		static void n_OnDismissClick (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnDismissClick ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/method[@name='onDismissClick' and count(parameter)=0]"
		[Register ("onDismissClick", "()V", "GetOnDismissClickHandler")]
		public unsafe virtual void OnDismissClick ()
		{
			// No arguments, so null is passed as the argument pointer.
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onDismissClick.()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the click callback below, built the first time its handler getter
		/// runs.
		/// </summary>
		static Delegate? cb_onFacebookBtnClick;
#pragma warning disable 0169
		static Delegate GetOnFacebookBtnClickHandler ()
		{
			// Creates the delegate lazily and reuses it afterwards.
			if (cb_onFacebookBtnClick == null)
				cb_onFacebookBtnClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnFacebookBtnClick);
			return cb_onFacebookBtnClick;
		}

		/// <summary>
		/// Resolves the peer and calls the virtual C# method, so an override in a managed subclass
		/// receives the click.
		/// </summary>
		static void n_OnFacebookBtnClick (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnFacebookBtnClick ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/method[@name='onFacebookBtnClick' and count(parameter)=0]"
		[Register ("onFacebookBtnClick", "()V", "GetOnFacebookBtnClickHandler")]
		public unsafe virtual void OnFacebookBtnClick ()
		{
			// The parameterless virtual void call forwards the click to the Java implementation.
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onFacebookBtnClick.()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for onFacebookLikeBtnClick, following the same lazy pattern.
		/// </summary>
		static Delegate? cb_onFacebookLikeBtnClick;
#pragma warning disable 0169
		static Delegate GetOnFacebookLikeBtnClickHandler ()
		{
			// Built once and reused.
			if (cb_onFacebookLikeBtnClick == null)
				cb_onFacebookLikeBtnClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnFacebookLikeBtnClick);
			return cb_onFacebookLikeBtnClick;
		}

		/// <summary>
		/// Routes the Java call to the virtual C# method so overrides run.
		/// </summary>
		static void n_OnFacebookLikeBtnClick (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnFacebookLikeBtnClick ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/method[@name='onFacebookLikeBtnClick' and count(parameter)=0]"
		[Register ("onFacebookLikeBtnClick", "()V", "GetOnFacebookLikeBtnClickHandler")]
		public unsafe virtual void OnFacebookLikeBtnClick ()
		{
			// Invokes the Java method with no arguments.
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onFacebookLikeBtnClick.()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate whose type has two ints after the env and instance pointers, matching
		/// the (II)V signature. A different delegate shape would not match the native call.
		/// </summary>
		static Delegate? cb_onScoreChanged_II;
#pragma warning disable 0169
		static Delegate GetOnScoreChanged_IIHandler ()
		{
			// Lazy creation, as for the other callbacks.
			if (cb_onScoreChanged_II == null)
				cb_onScoreChanged_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_OnScoreChanged_II);
			return cb_onScoreChanged_II;
		}

		/// <summary>
		/// Both ints pass through unchanged; their meaning comes from the Java onScoreChanged,
		/// which this type receives as an IOnScoreChangedListener.
		/// </summary>
		static void n_OnScoreChanged_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnScoreChanged (p0, p1);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/method[@name='onScoreChanged' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("onScoreChanged", "(II)V", "GetOnScoreChanged_IIHandler")]
		public unsafe virtual void OnScoreChanged (int p0, int p1)
		{
			try {
				// Two ints by value. Nothing needs KeepAlive because no managed objects back the
				// arguments.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1);
				// A virtual dispatch with the (II)V key, so a Java override of onScoreChanged
				// receives the pair.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onScoreChanged.(II)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for onShouldShowSimpleDialog.
		/// </summary>
		static Delegate? cb_onShouldShowSimpleDialog;
#pragma warning disable 0169
		static Delegate GetOnShouldShowSimpleDialogHandler ()
		{
			// Created once on first request.
			if (cb_onShouldShowSimpleDialog == null)
				cb_onShouldShowSimpleDialog = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnShouldShowSimpleDialog);
			return cb_onShouldShowSimpleDialog;
		}

		/// <summary>
		/// Hands the Java call to the virtual C# method.
		/// </summary>
		static void n_OnShouldShowSimpleDialog (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnShouldShowSimpleDialog ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/method[@name='onShouldShowSimpleDialog' and count(parameter)=0]"
		[Register ("onShouldShowSimpleDialog", "()V", "GetOnShouldShowSimpleDialogHandler")]
		public unsafe virtual void OnShouldShowSimpleDialog ()
		{
			// Calls the Java method with no arguments; any dialog handling happens on the Java
			// side.
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onShouldShowSimpleDialog.()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for onThankYouActionClick, which this type takes part in as an
		/// IThankYouLayoutListener.
		/// </summary>
		static Delegate? cb_onThankYouActionClick;
#pragma warning disable 0169
		static Delegate GetOnThankYouActionClickHandler ()
		{
			// Lazy creation, reused afterwards.
			if (cb_onThankYouActionClick == null)
				cb_onThankYouActionClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnThankYouActionClick);
			return cb_onThankYouActionClick;
		}

		/// <summary>
		/// Resolves the peer and runs the virtual C# method so an override sees the action click.
		/// </summary>
		static void n_OnThankYouActionClick (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnThankYouActionClick ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/method[@name='onThankYouActionClick' and count(parameter)=0]"
		[Register ("onThankYouActionClick", "()V", "GetOnThankYouActionClickHandler")]
		public unsafe virtual void OnThankYouActionClick ()
		{
			// Forwards to the Java onThankYouActionClick with no arguments.
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onThankYouActionClick.()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for onTwitterBtnClick.
		/// </summary>
		static Delegate? cb_onTwitterBtnClick;
#pragma warning disable 0169
		static Delegate GetOnTwitterBtnClickHandler ()
		{
			// Built only the first time the runtime asks for it.
			if (cb_onTwitterBtnClick == null)
				cb_onTwitterBtnClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnTwitterBtnClick);
			return cb_onTwitterBtnClick;
		}

		/// <summary>
		/// Routes the Java call into the virtual C# method.
		/// </summary>
		static void n_OnTwitterBtnClick (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnTwitterBtnClick ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/method[@name='onTwitterBtnClick' and count(parameter)=0]"
		[Register ("onTwitterBtnClick", "()V", "GetOnTwitterBtnClickHandler")]
		public unsafe virtual void OnTwitterBtnClick ()
		{
			// Parameterless call to the Java click handler.
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod ("onTwitterBtnClick.()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setSurveyLayoutListener, taking one object reference after the env
		/// and instance pointers.
		/// </summary>
		static Delegate? cb_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_;
#pragma warning disable 0169
		static Delegate GetSetSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_Handler ()
		{
			// Created once and reused.
			if (cb_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_ == null)
				cb_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_);
			return cb_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_;
		}

		/// <summary>
		/// Resolves the listener from its Java reference with DoNotTransfer. A null reference
		/// yields null, and that null is passed to the C# method.
		/// </summary>
		static void n_SetSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetSurveyLayoutListener (p0);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/method[@name='setSurveyLayoutListener' and count(parameter)=1 and parameter[1][@type='com.galvemex.androidsdk.views.SurveyLayoutListener']]"
		[Register ("setSurveyLayoutListener", "(Lcom/galvemex/androidsdk/views/SurveyLayoutListener;)V", "GetSetSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_Handler")]
		public unsafe virtual void SetSurveyLayoutListener (global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The cast needs the listener to be a Java-backed object; a C# class that only
				// implements the interface would throw InvalidCastException here. A null listener
				// becomes a null JNI reference.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setSurveyLayoutListener.(Lcom/galvemex/androidsdk/views/SurveyLayoutListener;)V", this, __args);
			} finally {
				// Keeps the listener wrapper alive until Java has received its handle.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Cached delegate for showThankYouLayout.
		/// </summary>
		static Delegate? cb_showThankYouLayout;
#pragma warning disable 0169
		static Delegate GetShowThankYouLayoutHandler ()
		{
			// Lazily created and shared by all instances.
			if (cb_showThankYouLayout == null)
				cb_showThankYouLayout = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ShowThankYouLayout);
			return cb_showThankYouLayout;
		}

		/// <summary>
		/// Forwards the Java call to the virtual C# method.
		/// </summary>
		static void n_ShowThankYouLayout (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.ShowThankYouLayout ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone']/method[@name='showThankYouLayout' and count(parameter)=0]"
		[Register ("showThankYouLayout", "()V", "GetShowThankYouLayoutHandler")]
		public unsafe virtual void ShowThankYouLayout ()
		{
			try {
				// Invokes the Java showThankYouLayout with no arguments; the switch of what is
				// shown happens in Java.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("showThankYouLayout.()V", this, null);
			} finally {
			}
		}
		
		// Metadata.xml XPath class reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone.SurveyLayoutSavedState']"
		[global::Android.Runtime.Register ("com/galvemex/androidsdk/views/phone/SurveyLayoutPhone$SurveyLayoutSavedState", DoNotGenerateAcw=true)]
		public class SurveyLayoutSavedState : global::Android.Views.View.BaseSavedState {
			/// <summary>
			/// Separate lookup table for the nested Java class; its name uses the $ form that JNI
			/// expects for nested classes.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/views/phone/SurveyLayoutPhone$SurveyLayoutSavedState", typeof (SurveyLayoutSavedState));

			// Metadata.xml XPath field reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone.SurveyLayoutSavedState']/field[@name='CREATOR']"
			[Register ("CREATOR")]
			public static global::Android.OS.IParcelableCreator? Creator {
				// Reads the Java static CREATOR field on every access instead of caching it.
				// Android uses this creator to rebuild the saved state from a Parcel.
				get {
					global::Java.Interop.JniObjectReference __result = _members.StaticFields.GetObjectValue ("CREATOR.Landroid/os/Parcelable$Creator;");
					// TransferLocalRef passes the local reference from GetObjectValue to the
					// returned wrapper, so the caller need not free it.
					return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (__result.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
			/// <summary>
			/// new hides the class_ref inherited through BaseSavedState, so code in this nested
			/// type gets the saved-state class handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Points member lookups at the nested class's table and not at BaseSavedState's.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			/// <summary>
			/// Threshold values for this nested type, used by the runtime to choose between a
			/// direct and a virtual call.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java saved-state object without running a Java constructor.
			/// </summary>
			protected SurveyLayoutSavedState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone.SurveyLayoutSavedState']/constructor[@name='SurveyLayoutPhone.SurveyLayoutSavedState' and count(parameter)=1 and parameter[1][@type='android.os.Parcelable']]"
			[Register (".ctor", "(Landroid/os/Parcelable;)V", "")]
			public unsafe SurveyLayoutSavedState (global::Android.OS.IParcelable? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The Parcelable constructor takes the superclass state to wrap, as BaseSavedState
				// constructors do. It returns early when the Java object already exists.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null super state becomes a null JNI reference passed to the Java
					// constructor.
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					// Start, set handle, then finish, so the wrapper is bound before the Java
					// constructor runs.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/os/Parcelable;)V", GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Landroid/os/Parcelable;)V", this, __args);
				} finally {
					// Keeps the super state alive while JNI uses its handle.
					global::System.GC.KeepAlive (p0);
				}
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone.SurveyLayoutSavedState']/constructor[@name='SurveyLayoutPhone.SurveyLayoutSavedState' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
			[Register (".ctor", "(Landroid/os/Parcel;)V", "")]
			public unsafe SurveyLayoutSavedState (global::Android.OS.Parcel? p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// The Parcel constructor rebuilds a saved state from parcelled data. It exits
				// early for an object created from the Java side.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					// Selects the Java constructor that reads from a Parcel.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/os/Parcel;)V", GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Landroid/os/Parcel;)V", this, __args);
				} finally {
					// The Parcel stays reachable until the Java constructor has returned.
					global::System.GC.KeepAlive (p0);
				}
			}

			/// <summary>
			/// Cached delegate for getCurrentState, returning an int.
			/// </summary>
			static Delegate? cb_getCurrentState;
#pragma warning disable 0169
			static Delegate GetGetCurrentStateHandler ()
			{
				// Created once on first request.
				if (cb_getCurrentState == null)
					cb_getCurrentState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetCurrentState);
				return cb_getCurrentState;
			}

			static int n_GetCurrentState (IntPtr jnienv, IntPtr native__this)
			{
				// Resolves the saved-state peer and reads the virtual CurrentState so an override
				// supplies it.
				global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone.SurveyLayoutSavedState __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone.SurveyLayoutSavedState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return __this.CurrentState;
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached delegate for setCurrentState, taking one int.
			/// </summary>
			static Delegate? cb_setCurrentState_I;
#pragma warning disable 0169
			static Delegate GetSetCurrentState_IHandler ()
			{
				// Lazily built and reused.
				if (cb_setCurrentState_I == null)
					cb_setCurrentState_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetCurrentState_I);
				return cb_setCurrentState_I;
			}

			static void n_SetCurrentState_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				// Passes the int from Java to the virtual C# setter unchanged.
				global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone.SurveyLayoutSavedState __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Views.Phone.SurveyLayoutPhone.SurveyLayoutSavedState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				__this.CurrentState = p0;
			}
#pragma warning restore 0169

			/// <summary>
			/// An int stored by the Java saved-state object. The getter and the setter each make
			/// their own JNI call, with no C# copy in between.
			/// </summary>
			public unsafe virtual int CurrentState {
				// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone.SurveyLayoutSavedState']/method[@name='getCurrentState' and count(parameter)=0]"
				[Register ("getCurrentState", "()I", "GetGetCurrentStateHandler")]
				get {
					try {
						// Reads the value from Java on every access.
						var __rm = _members.InstanceMethods.InvokeVirtualInt32Method ("getCurrentState.()I", this, null);
						return __rm;
					} finally {
					}
				}
				// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.phone']/class[@name='SurveyLayoutPhone.SurveyLayoutSavedState']/method[@name='setCurrentState' and count(parameter)=1 and parameter[1][@type='int']]"
				[Register ("setCurrentState", "(I)V", "GetSetCurrentState_IHandler")]
				set {
					// Writes through to Java immediately. No range check is applied here.
					try {
						JniArgumentValue* __args = stackalloc JniArgumentValue [1];
						__args [0] = new JniArgumentValue (value);
						_members.InstanceMethods.InvokeVirtualVoidMethod ("setCurrentState.(I)V", this, __args);
					} finally {
					}
				}
			}
			
		}
		
	}
}

/*
 * Exposes a Java survey view for tablets, and the saved-state class nested in it, to C# as managed
 * peers that pass their calls through JNI with Java.Interop. Each survey method and property finds
 * a Java method by name and signature in a shared static `_members` table, turns its arguments
 * into JNI values, invokes the Java method and converts the result back. Java strings made for a
 * call are freed once it returns. The paired static `n_` methods carry calls the other way: when
 * Java calls a registered method on an object whose managed class overrides it, the runtime uses
 * the delegate returned by the connector named in the `Register` attribute, finds the managed
 * object behind the native handle and calls the managed member. Constructors create the Java
 * object first and then attach its handle to the managed wrapper.
 */
using System;
using Android.Runtime;
using Android.OS;
using Android.Util;
using Com.Galvemex.Androidsdk.Objects;
using Com.Galvemex.Androidsdk.Views;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Net;
using Android.Graphics;
using Android.Graphics.Drawables;
using Java.Interop;

namespace Com.Galvemex.Androidsdk.Views.Tablet
{
	/// <summary>
	/// The `Register` attribute binds this managed type to the named Java class.
	/// `DoNotGenerateAcw=true` stops the build from emitting another Java wrapper class, because
	/// the Java class it names is the real implementation.
	/// </summary>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/views/tablet/SurveyLayoutTablet", DoNotGenerateAcw=true)]
	public class SurveyLayoutTablet : global::Android.Widget.LinearLayout, ISurveyLayout, IThankYouLayoutListener, ScoreView.IOnScoreClickListener
	{

		/// <summary>
		/// Saved-state holder for the view, bound to the Java nested class named here. Its email,
		/// score and state values live on the Java object, and every getter and setter below reads
		/// or writes them through JNI.
		/// </summary>
		[global::Android.Runtime.Register ("com/galvemex/androidsdk/views/tablet/SurveyLayoutTablet$SurveyLayoutSavedState", DoNotGenerateAcw=true)]
		public class SurveyLayoutSavedState : global::Android.Views.View.BaseSavedState {
			/// <summary>
			/// Exposes the static Java `CREATOR` field under its Java name, which Android's
			/// `Parcelable` contract requires for rebuilding instances from a `Parcel`.
			/// </summary>
			[Register ("CREATOR")]
			public static IParcelableCreator Creator {
				get {
					// Reads the static field afresh on every access and wraps the returned local
					// reference. `TransferLocalRef` hands that reference to the wrapper, so
					// nothing leaks when the property is read repeatedly.
					return GetObject <global::Android.OS.IParcelableCreator>(_members.StaticFields.GetObjectValue ("CREATOR.Landroid/os/Parcelable$Creator;").Handle, JniHandleOwnership.TransferLocalRef);
				}
			}
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet.SurveyLayoutSavedState']/constructor[@name='SurveyLayoutTablet.SurveyLayoutSavedState' and count(parameter)=1 and parameter[1][@type='android.os.Parcelable']]"
			[Register (".ctor", "(Landroid/os/Parcelable;)V", "")]
			public unsafe SurveyLayoutSavedState (global::Android.OS.IParcelable p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle is already attached when the runtime built this wrapper for a Java
				// object that already exists, so creating a second Java object here would orphan
				// one. Returning early keeps a single Java peer.
				if (Handle != IntPtr.Zero)
					return;
		
				// Passing `null` sends `IntPtr.Zero`, which Java receives as `null`. The
				// superclass saved state may therefore be absent.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
					// `StartCreateInstance` is given `GetType()`, so a managed subclass gets its
					// own Java class allocated rather than this one. That lets Java calls reach
					// the subclass's overrides.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/os/Parcelable;)V", GetType (), __args);
					// The handle must be attached before `FinishCreateInstance` runs the Java
					// constructor. Any callback that constructor makes into managed code can then
					// find this wrapper.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Landroid/os/Parcelable;)V", this, __args);
				} finally {
					// Keeps the argument's managed wrapper reachable until the JNI call has
					// finished. Otherwise the collector could finalize it and release its Java
					// reference while the raw handle is still in use.
					GC.KeepAlive (p0);
				}
			}
		
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet.SurveyLayoutSavedState']/constructor[@name='SurveyLayoutTablet.SurveyLayoutSavedState' and count(parameter)=1 and parameter[1][@type='android.os.Parcel']]"
			[Register (".ctor", "(Landroid/os/Parcel;)V", "")]
			public unsafe SurveyLayoutSavedState (global::Android.OS.Parcel p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Same single-peer guard as the `IParcelable` overload. This overload takes a
				// `Parcel` to read from, which is the form a `Parcelable` `CREATOR` conventionally
				// invokes.
				if (Handle != IntPtr.Zero)
					return;
		
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
					var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/os/Parcel;)V", GetType (), __args);
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Landroid/os/Parcel;)V", this, __args);
				} finally {
					GC.KeepAlive (p0);
				}
			}
			
			#region initField

			/// <summary>
			/// Per-type table of JNI class, method and constructor lookups. Every JNI call in this
			/// nested class resolves its method id through it by the name-and-signature strings
			/// used below.
			/// </summary>
			internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/views/tablet/SurveyLayoutTablet$SurveyLayoutSavedState", typeof (SurveyLayoutTablet.SurveyLayoutSavedState));
			#endregion
			
			#region Register Field

            /// <summary>
            /// Each field caches one connector delegate. It stays `null` until the runtime first
            /// registers the matching Java method for a managed subclass, then it is reused.
            /// </summary>
            static Delegate cb_getCurrentEmail;
            static Delegate cb_setCurrentEmail_Ljava_lang_String_;
            static Delegate cb_getCurrentScore;
            static Delegate cb_setCurrentScore_I;
            static Delegate cb_getCurrentState;
            static Delegate cb_setCurrentState_I;

			/// <summary>
			/// Raw JNI class handle for the Java saved-state class, taken from the peer table
			/// rather than looked up again.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}
			
			/// <summary>
			/// Returning this type's own table makes `InvokeVirtual*` calls look methods up in the
			/// saved-state class rather than a base class.
			/// </summary>
			public override JniPeerMembers JniPeerMembers {
				get { return _members; }
			}
			
			/// <summary>
			/// The threshold class and type tell Java.Interop where this binding sits. When the
			/// runtime type is a managed subclass, calls from this level can go non-virtually to
			/// the Java implementation, so a subclass override that calls `base` does not bounce
			/// back into itself forever.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}
			
			protected override Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}
			
			// This constructor is required on the managed side for wrapping JNI instances of this type.
			protected SurveyLayoutSavedState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
			#endregion

			#region Helper Field

			/// <summary>
			/// Connector named in the `Register` attribute on the `CurrentEmail` getter. It builds
			/// the JNI-callable delegate on first use and caches it in the static field. A second
			/// caller that races here only builds an equal delegate.
			/// </summary>
			static Delegate GetGetCurrentEmailHandler ()
			{
				if (cb_getCurrentEmail == null)
					cb_getCurrentEmail = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCurrentEmail);
				return cb_getCurrentEmail;
			}

			/// <summary>
			/// Runs when Java calls `getCurrentEmail` on an object whose managed class overrides
			/// `CurrentEmail`. It finds the managed object without taking ownership of Java's
			/// reference and returns a new Java string as a local reference. A `null` email comes
			/// back as a Java `null`.
			/// </summary>
			static IntPtr n_GetCurrentEmail (IntPtr jnienv, IntPtr native__this)
			{
				SurveyLayoutTablet.SurveyLayoutSavedState __this = global::Java.Lang.Object.GetObject <Com.Galvemex.Androidsdk.Views.Tablet.SurveyLayoutTablet.SurveyLayoutSavedState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.NewString (__this.CurrentEmail);
			}
			
			static Delegate GetSetCurrentEmail_Ljava_lang_String_Handler ()
			{
				if (cb_setCurrentEmail_Ljava_lang_String_ == null)
					cb_setCurrentEmail_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCurrentEmail_Ljava_lang_String_);
				return cb_setCurrentEmail_Ljava_lang_String_;
			}
			
			/// <summary>
			/// Both handles belong to the calling Java frame, hence `DoNotTransfer`. The string is
			/// copied into a managed string before the managed setter runs.
			/// </summary>
			static void n_SetCurrentEmail_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				SurveyLayoutTablet.SurveyLayoutSavedState __this = global::Java.Lang.Object.GetObject <Com.Galvemex.Androidsdk.Views.Tablet.SurveyLayoutTablet.SurveyLayoutSavedState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.CurrentEmail = p0;
			}
			
			static Delegate GetGetCurrentScoreHandler ()
			{
				if (cb_getCurrentScore == null)
					cb_getCurrentScore = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetCurrentScore);
				return cb_getCurrentScore;
			}
			
			/// <summary>
			/// Score and state are plain JNI `int` values, so they pass through without conversion
			/// or reference handling.
			/// </summary>
			static int n_GetCurrentScore (IntPtr jnienv, IntPtr native__this)
			{
				SurveyLayoutTablet.SurveyLayoutSavedState __this = global::Java.Lang.Object.GetObject <Com.Galvemex.Androidsdk.Views.Tablet.SurveyLayoutTablet.SurveyLayoutSavedState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.CurrentScore;
			}
			
			static Delegate GetSetCurrentScore_IHandler ()
			{
				if (cb_setCurrentScore_I == null)
					cb_setCurrentScore_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetCurrentScore_I);
				return cb_setCurrentScore_I;
			}
			
			static void n_SetCurrentScore_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				SurveyLayoutTablet.SurveyLayoutSavedState __this = global::Java.Lang.Object.GetObject <Com.Galvemex.Androidsdk.Views.Tablet.SurveyLayoutTablet.SurveyLayoutSavedState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.CurrentScore = p0;
			}
			
			static Delegate GetGetCurrentStateHandler ()
			{
				if (cb_getCurrentState == null)
					cb_getCurrentState = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetCurrentState);
				return cb_getCurrentState;
			}
			
			static int n_GetCurrentState (IntPtr jnienv, IntPtr native__this)
			{
				SurveyLayoutTablet.SurveyLayoutSavedState __this = global::Java.Lang.Object.GetObject <Com.Galvemex.Androidsdk.Views.Tablet.SurveyLayoutTablet.SurveyLayoutSavedState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				return __this.CurrentState;
			}
			
			static Delegate GetSetCurrentState_IHandler ()
			{
				if (cb_setCurrentState_I == null)
					cb_setCurrentState_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetCurrentState_I);
				return cb_setCurrentState_I;
			}
			
			static void n_SetCurrentState_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				SurveyLayoutTablet.SurveyLayoutSavedState __this = global::Java.Lang.Object.GetObject <Com.Galvemex.Androidsdk.Views.Tablet.SurveyLayoutTablet.SurveyLayoutSavedState> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.CurrentState = p0;
			}
			#endregion

			#region Property Field

			/// <summary>
			/// Declared `virtual` so a managed subclass can override it. Java calls to
			/// `getCurrentEmail` then reach that override through `n_GetCurrentEmail`.
			/// </summary>
			public virtual unsafe string CurrentEmail {
				[Register ("getCurrentEmail", "()Ljava/lang/String;", "GetGetCurrentEmailHandler")]
				get {
					const string __id = "getCurrentEmail.()Ljava/lang/String;";
		
					try {
		
						// `InvokeVirtualObjectMethod` returns a local reference to the Java
						// string. `GetString` with `TransferLocalRef` copies it into a managed
						// string and deletes the reference, and yields `null` when Java returns
						// `null`.
						var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
						return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
					} finally {
					}
				}
				[Register ("setCurrentEmail", "(Ljava/lang/String;)V", "GetSetCurrentEmail_Ljava_lang_String_Handler")]
				set {
					const string __id = "setCurrentEmail.(Ljava/lang/String;)V";
					// A Java string is made from the managed value before the call, and `null`
					// becomes a null handle. It is a local reference that this setter owns.
					IntPtr native_value = JNIEnv.NewString (value);
					try {
						JniArgumentValue* __args = stackalloc JniArgumentValue [1];
						__args [0] = new JniArgumentValue (native_value);
						_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
					} finally {
						// Deletes the temporary Java string in `finally`, so it is freed even if
						// the Java setter throws. Local references are limited per JNI frame.
						JNIEnv.DeleteLocalRef (native_value);
					}
				}
			}

			/// <summary>
			/// Score exchanged with the Java object as a 32-bit `int`. This layer places no range
			/// on it, so any limits come from the Java side.
			/// </summary>
			public virtual unsafe int CurrentScore {
				[Register ("getCurrentScore", "()I", "GetGetCurrentScoreHandler")]
				get {
					const string __id = "getCurrentScore.()I";
		
					try {
		
						// No references are created for an `int` call, which is why the `finally`
						// block is left empty.
						var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
						return __rm;
					} finally {
					}
				}
				[Register ("setCurrentScore", "(I)V", "GetSetCurrentScore_IHandler")]
				set {
					const string __id = "setCurrentScore.(I)V";
		
					try {
						JniArgumentValue* __args = stackalloc JniArgumentValue [1];
						// The `int` goes into the argument array unchanged, and a stack-allocated
						// array is enough since it only has to outlive this call.
						__args [0] = new JniArgumentValue (value);
						_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
					} finally {
					}
				}
			}

			/// <summary>
			/// Integer state value held by the Java object. This binding only carries it across and
			/// gives the number no meaning.
			/// </summary>
			public virtual unsafe int CurrentState {
				[Register ("getCurrentState", "()I", "GetGetCurrentStateHandler")]
				get {
					const string __id = "getCurrentState.()I";
		
					try {
		
						var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
						return __rm;
					} finally {
					}
				}
				[Register ("setCurrentState", "(I)V", "GetSetCurrentState_IHandler")]
				set {
					const string __id = "setCurrentState.(I)V";
		
					try {
						JniArgumentValue* __args = stackalloc JniArgumentValue [1];
						__args [0] = new JniArgumentValue (value);
						_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
					} finally {
					}
				}
			}
			#endregion
		}
		
		/// <summary>
		/// Connector cache and callback for `getEmail`, following the same pattern as the
		/// saved-state accessors. `n_GetEmail` returns the managed override's value to Java as a
		/// new local string.
		/// </summary>
		static Delegate cb_getEmail;
		static Delegate GetGetEmailHandler ()
		{
			if (cb_getEmail == null)
				cb_getEmail = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEmail);
			return cb_getEmail;
		}

		static IntPtr n_GetEmail (IntPtr jnienv, IntPtr native__this)
		{
			SurveyLayoutTablet __this = global::Java.Lang.Object.GetObject <SurveyLayoutTablet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Email);
		}

		/// <summary>
		/// Read-only on the managed side because only `getEmail` is bound. The value is read from
		/// the Java view on each access, never cached.
		/// </summary>
		public virtual unsafe string Email {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/method[@name='getEmail' and count(parameter)=0]"
			[Register ("getEmail", "()Ljava/lang/String;", "GetGetEmailHandler")]
			get {
				const string __id = "getEmail.()Ljava/lang/String;";
		
				try {
		
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Converts and releases the returned Java string in one step. A Java `null`
					// comes back as a C# `null`.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
		
		static Delegate cb_getFeedback;
		static Delegate GetGetFeedbackHandler ()
		{
			if (cb_getFeedback == null)
				cb_getFeedback = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFeedback);
			return cb_getFeedback;
		}

		/// <summary>
		/// Callback for Java calls to `getFeedback` on a managed subclass that overrides
		/// `Feedback`. It returns that override's string as a fresh Java local reference.
		/// </summary>
		static IntPtr n_GetFeedback (IntPtr jnienv, IntPtr native__this)
		{
			SurveyLayoutTablet __this = global::Java.Lang.Object.GetObject <SurveyLayoutTablet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Feedback);
		}

		/// <summary>
		/// Read-only feedback text fetched from the Java view on every access.
		/// </summary>
		public virtual unsafe string Feedback {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/method[@name='getFeedback' and count(parameter)=0]"
			[Register ("getFeedback", "()Ljava/lang/String;", "GetGetFeedbackHandler")]
			get {
				const string __id = "getFeedback.()Ljava/lang/String;";
		
				try {
		
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}
		
		static Delegate cb_getSelectedScore;
		static Delegate GetGetSelectedScoreHandler ()
		{
			if (cb_getSelectedScore == null)
				cb_getSelectedScore = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetSelectedScore);
			return cb_getSelectedScore;
		}

		static int n_GetSelectedScore (IntPtr jnienv, IntPtr native__this)
		{
			SurveyLayoutTablet __this = global::Java.Lang.Object.GetObject <SurveyLayoutTablet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.SelectedScore;
		}

		/// <summary>
		/// Read-only score from the Java view, returned as the raw `int` that `getSelectedScore`
		/// gives back.
		/// </summary>
		public virtual unsafe int SelectedScore {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/method[@name='getSelectedScore' and count(parameter)=0]"
			[Register ("getSelectedScore", "()I", "GetGetSelectedScoreHandler")]
			get {
				const string __id = "getSelectedScore.()I";
		
				try {
		
					var __rm = _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
					return __rm;
				} finally {
				}
			}
		}
		
		static Delegate cb_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_;
		static Delegate GetInitWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_Handler ()
		{
			if (cb_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_ == null)
				cb_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_InitWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_);
			return cb_initWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_;
		}

		/// <summary>
		/// Unpacks both Java arguments without taking ownership before calling the managed
		/// `InitWithSettings`. A `null` settings object or string reaches the managed method as
		/// `null`.
		/// </summary>
		static void n_InitWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			SurveyLayoutTablet __this = global::Java.Lang.Object.GetObject <SurveyLayoutTablet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Galvemex.Androidsdk.Objects.Settings p0 = global::Java.Lang.Object.GetObject <global::Com.Galvemex.Androidsdk.Objects.Settings> (native_p0, JniHandleOwnership.DoNotTransfer);
			string p1 = JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.InitWithSettings (p0, p1);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/method[@name='initWithSettings' and count(parameter)=2 and parameter[1][@type='com.galvemex.androidsdk.objects.Settings'] and parameter[2][@type='java.lang.String']]"
		[Register ("initWithSettings", "(Lcom/galvemex/androidsdk/objects/Settings;Ljava/lang/String;)V", "GetInitWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_Handler")]
		public unsafe virtual void InitWithSettings (global::Com.Galvemex.Androidsdk.Objects.Settings p0, string p1)
		{
			// The signature in the id string must match the Java method exactly, or the method
			// lookup fails at call time.
			const string __id = "initWithSettings.(Lcom/galvemex/androidsdk/objects/Settings;Ljava/lang/String;)V";
			// A temporary Java string is made for the second argument before the argument array is
			// filled. It is released in the `finally` block below.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The settings object is passed as its existing Java handle, not copied. A `null`
				// settings value becomes a Java `null`.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
		
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Cleanup runs whether or not the Java call throws. The string reference is
				// deleted, and the settings wrapper is kept alive until this point so its handle
				// stayed valid for the whole call.
				JNIEnv.DeleteLocalRef (native_p1);
				GC.KeepAlive (p0);
			}
		}
		
		static Delegate cb_onDismissClick;
		static Delegate GetOnDismissClickHandler ()
		{
			if (cb_onDismissClick == null)
				cb_onDismissClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnDismissClick);
			return cb_onDismissClick;
		}

		/// <summary>
		/// Lets Java reach a managed override of `OnDismissClick`. The no-argument click callbacks
		/// below all use the same connector, callback and invoker pattern.
		/// </summary>
		static void n_OnDismissClick (IntPtr jnienv, IntPtr native__this)
		{
			SurveyLayoutTablet __this = global::Java.Lang.Object.GetObject <SurveyLayoutTablet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnDismissClick ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/method[@name='onDismissClick' and count(parameter)=0]"
		[Register ("onDismissClick", "()V", "GetOnDismissClickHandler")]
		public virtual unsafe void OnDismissClick ()
		{
			const string __id = "onDismissClick.()V";
		
			try {
		
				// A no-argument call passes `null` for the argument array. Invoking it virtually
				// lets a Java subclass implementation of `onDismissClick` run.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		
		static Delegate cb_onFacebookBtnClick;
		static Delegate GetOnFacebookBtnClickHandler ()
		{
			if (cb_onFacebookBtnClick == null)
				cb_onFacebookBtnClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnFacebookBtnClick);
			return cb_onFacebookBtnClick;
		}

		/// <summary>
		/// Callback that forwards Java's `onFacebookBtnClick` to the managed method, which a
		/// subclass may override.
		/// </summary>
		static void n_OnFacebookBtnClick (IntPtr jnienv, IntPtr native__this)
		{
			SurveyLayoutTablet __this = global::Java.Lang.Object.GetObject <SurveyLayoutTablet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnFacebookBtnClick ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/method[@name='onFacebookBtnClick' and count(parameter)=0]"
		[Register ("onFacebookBtnClick", "()V", "GetOnFacebookBtnClickHandler")]
		public virtual unsafe void OnFacebookBtnClick ()
		{
			const string __id = "onFacebookBtnClick.()V";
		
			try {
		
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		
		static Delegate cb_onFacebookLikeBtnClick;
		static Delegate GetOnFacebookLikeBtnClickHandler ()
		{
			if (cb_onFacebookLikeBtnClick == null)
				cb_onFacebookLikeBtnClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnFacebookLikeBtnClick);
			return cb_onFacebookLikeBtnClick;
		}

		/// <summary>
		/// Callback that forwards Java's `onFacebookLikeBtnClick` to the managed method, which a
		/// subclass may override.
		/// </summary>
		static void n_OnFacebookLikeBtnClick (IntPtr jnienv, IntPtr native__this)
		{
			SurveyLayoutTablet __this = global::Java.Lang.Object.GetObject <SurveyLayoutTablet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnFacebookLikeBtnClick ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/method[@name='onFacebookLikeBtnClick' and count(parameter)=0]"
		[Register ("onFacebookLikeBtnClick", "()V", "GetOnFacebookLikeBtnClickHandler")]
		public virtual unsafe void OnFacebookLikeBtnClick ()
		{
			const string __id = "onFacebookLikeBtnClick.()V";
		
			try {
		
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		
		static Delegate cb_onScoreClick_I;
		static Delegate GetOnScoreClick_IHandler ()
		{
			if (cb_onScoreClick_I == null)
				cb_onScoreClick_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnScoreClick_I);
			return cb_onScoreClick_I;
		}

		/// <summary>
		/// The clicked score arrives as a plain `int` from Java and is passed on unchanged to the
		/// managed override.
		/// </summary>
		static void n_OnScoreClick_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			SurveyLayoutTablet __this = global::Java.Lang.Object.GetObject <SurveyLayoutTablet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnScoreClick (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/method[@name='onScoreClick' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("onScoreClick", "(I)V", "GetOnScoreClick_IHandler")]
		public virtual unsafe void OnScoreClick (int p0)
		{
			// Id for the Java `onScoreClick(int)` method, the single-`int` callback this type
			// offers as a score-click listener.
			const string __id = "onScoreClick.(I)V";
		
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		
		static Delegate cb_onShouldShowSimpleDialog;
		static Delegate GetOnShouldShowSimpleDialogHandler ()
		{
			if (cb_onShouldShowSimpleDialog == null)
				cb_onShouldShowSimpleDialog = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnShouldShowSimpleDialog);
			return cb_onShouldShowSimpleDialog;
		}

		/// <summary>
		/// Callback that forwards Java's `onShouldShowSimpleDialog` to the managed method, which a
		/// subclass may override.
		/// </summary>
		static void n_OnShouldShowSimpleDialog (IntPtr jnienv, IntPtr native__this)
		{
			SurveyLayoutTablet __this = global::Java.Lang.Object.GetObject <SurveyLayoutTablet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnShouldShowSimpleDialog ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/method[@name='onShouldShowSimpleDialog' and count(parameter)=0]"
		[Register ("onShouldShowSimpleDialog", "()V", "GetOnShouldShowSimpleDialogHandler")]
		public virtual unsafe void OnShouldShowSimpleDialog ()
		{
			const string __id = "onShouldShowSimpleDialog.()V";
		
			try {
		
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		
		static Delegate cb_onThankYouActionClick;
		static Delegate GetOnThankYouActionClickHandler ()
		{
			if (cb_onThankYouActionClick == null)
				cb_onThankYouActionClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnThankYouActionClick);
			return cb_onThankYouActionClick;
		}

		/// <summary>
		/// Callback that forwards Java's `onThankYouActionClick` to the managed method, which a
		/// subclass may override.
		/// </summary>
		static void n_OnThankYouActionClick (IntPtr jnienv, IntPtr native__this)
		{
			SurveyLayoutTablet __this = global::Java.Lang.Object.GetObject <SurveyLayoutTablet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnThankYouActionClick ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/method[@name='onThankYouActionClick' and count(parameter)=0]"
		[Register ("onThankYouActionClick", "()V", "GetOnThankYouActionClickHandler")]
		public virtual unsafe void OnThankYouActionClick ()
		{
			const string __id = "onThankYouActionClick.()V";
		
			try {
		
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		
		static Delegate cb_onTwitterBtnClick;
		static Delegate GetOnTwitterBtnClickHandler ()
		{
			if (cb_onTwitterBtnClick == null)
				cb_onTwitterBtnClick = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnTwitterBtnClick);
			return cb_onTwitterBtnClick;
		}

		/// <summary>
		/// Callback that forwards Java's `onTwitterBtnClick` to the managed method, which a
		/// subclass may override.
		/// </summary>
		static void n_OnTwitterBtnClick (IntPtr jnienv, IntPtr native__this)
		{
			SurveyLayoutTablet __this = global::Java.Lang.Object.GetObject <SurveyLayoutTablet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnTwitterBtnClick ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/method[@name='onTwitterBtnClick' and count(parameter)=0]"
		[Register ("onTwitterBtnClick", "()V", "GetOnTwitterBtnClickHandler")]
		public virtual unsafe void OnTwitterBtnClick ()
		{
			const string __id = "onTwitterBtnClick.()V";
		
			try {
		
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		
		static Delegate cb_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_;
		static Delegate GetSetSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_Handler ()
		{
			if (cb_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_ == null)
				cb_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_);
			return cb_setSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_;
		}

		static void n_SetSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			SurveyLayoutTablet __this = global::Java.Lang.Object.GetObject <SurveyLayoutTablet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Turns the Java listener handle into its managed interface wrapper, so a managed
			// override receives an `ISurveyLayoutListener` rather than a raw pointer.
			global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener p0 = global::Java.Lang.Object.GetObject <global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetSurveyLayoutListener (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/method[@name='setSurveyLayoutListener' and count(parameter)=1 and parameter[1][@type='com.galvemex.androidsdk.views.SurveyLayoutListener']]"
		[Register ("setSurveyLayoutListener", "(Lcom/galvemex/androidsdk/views/SurveyLayoutListener;)V", "GetSetSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_Handler")]
		public virtual unsafe void SetSurveyLayoutListener (global::Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener p0)
		{
			const string __id = "setSurveyLayoutListener.(Lcom/galvemex/androidsdk/views/SurveyLayoutListener;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The listener must be a `Java.Lang.Object`, because it is cast to one to get its
				// handle. A C# class that only implements the interface fails this cast with an
				// `InvalidCastException`. A `null` listener is passed on as a Java `null`.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps the listener's wrapper alive until the Java method has returned and can
				// hold its own reference.
				GC.KeepAlive (p0);
			}
		}
		
		static Delegate cb_showThankYouLayout;
		static Delegate GetShowThankYouLayoutHandler ()
		{
			if (cb_showThankYouLayout == null)
				cb_showThankYouLayout = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ShowThankYouLayout);
			return cb_showThankYouLayout;
		}

		static void n_ShowThankYouLayout (IntPtr jnienv, IntPtr native__this)
		{
			SurveyLayoutTablet __this = global::Java.Lang.Object.GetObject <SurveyLayoutTablet> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Forwards Java's `showThankYouLayout` call to the managed method so a subclass
			// override can take part.
			__this.ShowThankYouLayout ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/method[@name='showThankYouLayout' and count(parameter)=0]"
		[Register ("showThankYouLayout", "()V", "GetShowThankYouLayoutHandler")]
		public virtual unsafe void ShowThankYouLayout ()
		{
			const string __id = "showThankYouLayout.()V";
		
			try {
		
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}
		
		#region initField

		/// <summary>
		/// JNI class handle for the Java view class, read from the peer table below.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		/// <summary>
		/// Peer table for the outer view class, kept apart from the nested saved-state table. Every
		/// survey method above looks up its Java method id here.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/views/tablet/SurveyLayoutTablet", typeof (SurveyLayoutTablet));
		#endregion
		
		#region Register Field

		/// <summary>
		/// Gives Java.Interop this class's table, so calls resolve against the view class and not
		/// `LinearLayout`.
		/// </summary>
		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}
		
		/// <summary>
		/// The same threshold pair as in the saved-state class. A managed subclass calling a base
		/// survey method reaches the Java implementation non-virtually instead of recursing into
		/// its own override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}
		
		protected override Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}
		
		// This constructor is required on the managed side for wrapping JNI instances of this type.
		protected SurveyLayoutTablet (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		#endregion

		#region Constructor Field

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/constructor[@name='SurveyLayoutTablet' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe SurveyLayoutTablet (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1, int p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skip construction when a wrapper for an existing Java object is being activated and
			// already has its handle. Only one Java view is ever created per managed instance.
			if (Handle != IntPtr.Zero)
				return;
		
			try {
				// Context, attribute set and style value are packed in the order of the Java
				// signature. A `null` context or attribute set is sent as a Java `null`.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p1).Handle);
				__args [2] = new JniArgumentValue (p2);
				// Using `GetType()` makes a managed subclass get its own Java class instantiated,
				// so its overrides can be reached from Java.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", GetType (), __args);
				// The handle is attached before the Java constructor runs, so a callback made
				// during construction already finds this wrapper.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;I)V", this, __args);
			} finally {
				// Both reference arguments are kept alive until the Java constructor has returned,
				// so their handles stay valid during creation.
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}
		
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/constructor[@name='SurveyLayoutTablet' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe SurveyLayoutTablet (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Two-argument form that also takes an attribute set. It follows the same guard,
			// creation and keep-alive steps as the three-argument constructor.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
				__args [1] = new JniArgumentValue ((p1 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p1).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Landroid/util/AttributeSet;)V", this, __args);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.views.tablet']/class[@name='SurveyLayoutTablet']/constructor[@name='SurveyLayoutTablet' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe SurveyLayoutTablet (global::Android.Content.Context p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Context-only form with the same guard and creation order. Only the context is passed
			// to Java.
			if (Handle != IntPtr.Zero)
				return;
		
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}
		
		#endregion
	}
}

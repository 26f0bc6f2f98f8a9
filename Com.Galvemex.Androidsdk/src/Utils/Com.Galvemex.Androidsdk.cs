/*
 * Exposes two Java classes to managed code over JNI: SocialHandler, whose instance methods take
 * strings, and Utils, a sealed class of static helpers. Each method turns its managed arguments
 * into JNI values, calls the Java method through the class's static _members table, and releases
 * any local references it made in a finally block. The table finds Java methods by
 * "name.signature" strings, which must match the Java declarations exactly. SocialHandler also
 * keeps a cached delegate and a static entry point per method, so Java calls to those methods can
 * reach managed overrides.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;
using Java.Interop;

	namespace Com.Galvemex.Androidsdk.Utils {
		// Metadata.xml XPath class reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='SocialHandler']"
		[global::Android.Runtime.Register ("com/galvemex/androidsdk/utils/SocialHandler", DoNotGenerateAcw=true)]
		public class SocialHandler : global::Java.Lang.Object {


			/// <summary>
			/// Returns the JNI class reference held by _members, so code elsewhere in the assembly
			/// can reach the Java class without an instance.
			/// </summary>
			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Gives the base Java.Lang.Object this class's own member table, so inherited JNI
			/// calls resolve against the bound Java class and not a base class.
			/// </summary>
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			/// <summary>
			/// ThresholdClass and ThresholdType give the binding runtime the bound Java class and
			/// managed type, which it compares with an instance's actual type.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			protected override global::System.Type ThresholdType {
				get {
					return _members.ManagedPeerType;
				}
			}

			/// <summary>
			/// Wraps a Java object that already exists; transfer says whether the wrapper takes
			/// over the reference it is given or leaves it with the caller.
			/// </summary>
			protected SocialHandler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='SocialHandler']/constructor[@name='SocialHandler' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
			[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
			public unsafe SocialHandler (global::Android.Content.Context p0)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A handle already attached means a Java object is bound to this peer, so creating
				// another one here would leave that object unused.
				if (Handle != IntPtr.Zero)
					return;

				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The context's existing handle is passed directly, with no new local
					// reference, so there is nothing to delete afterwards.
					__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					// Passing the runtime type lets a managed subclass get a Java object of its
					// own class, not a plain instance of the bound class.
					var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", ((object) this).GetType (), __args);
					// The handle is attached before construction finishes, so anything the Java
					// constructor calls back into can already find this managed peer.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
				} finally {
					// Keeps p0 reachable until the JNI call has returned, because only its raw
					// handle was passed.
					global::System.GC.KeepAlive (p0);
				}
			}

			/// <summary>
			/// Cached delegate for the Java-to-managed path of goToFacebook; the handler method
			/// named in the Register attribute hands it out.
			/// </summary>
			static Delegate cb_goToFacebook_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetGoToFacebook_Ljava_lang_String_Handler ()
			{
				// Created on first request and reused on later ones.
				if (cb_goToFacebook_Ljava_lang_String_ == null)
					cb_goToFacebook_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_GoToFacebook_Ljava_lang_String_);
				return cb_goToFacebook_Ljava_lang_String_;
			}

			/// <summary>
			/// Entry point for Java calls of goToFacebook on an instance: it wraps the Java this
			/// and the string, then dispatches virtually, so a managed override runs.
			/// </summary>
			static void n_GoToFacebook_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				// DoNotTransfer leaves ownership of the reference with the JNI caller; the wrapper
				// only borrows it.
				global::Com.Galvemex.Androidsdk.Utils.SocialHandler __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Utils.SocialHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.GoToFacebook (p0);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='SocialHandler']/method[@name='goToFacebook' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("goToFacebook", "(Ljava/lang/String;)V", "GetGoToFacebook_Ljava_lang_String_Handler")]
			public virtual unsafe void GoToFacebook (string p0)
			{
				// A new local Java string is created for the call and must be freed in the finally
				// block whether or not the call throws.
				IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					// InvokeVirtualVoidMethod chooses between a virtual and a non-virtual JNI call
					// based on the runtime type, so a subclass calling the base method does not
					// bounce back into its own override.
					_members.InstanceMethods.InvokeVirtualVoidMethod ("goToFacebook.(Ljava/lang/String;)V", this, __args);
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Same lazy delegate caching as for goToFacebook, here for the two-string goToTwitter
			/// signature.
			/// </summary>
			static Delegate cb_goToTwitter_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetGoToTwitter_Ljava_lang_String_Ljava_lang_String_Handler ()
			{
				if (cb_goToTwitter_Ljava_lang_String_Ljava_lang_String_ == null)
					cb_goToTwitter_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_GoToTwitter_Ljava_lang_String_Ljava_lang_String_);
				return cb_goToTwitter_Ljava_lang_String_Ljava_lang_String_;
			}

			/// <summary>
			/// Unwraps both Java strings in order, p0 then p1, so argument order matches the Java
			/// signature.
			/// </summary>
			static void n_GoToTwitter_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
			{
				global::Com.Galvemex.Androidsdk.Utils.SocialHandler __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Utils.SocialHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				string p1 = Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer);
				__this.GoToTwitter (p0, p1);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='SocialHandler']/method[@name='goToTwitter' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("goToTwitter", "(Ljava/lang/String;Ljava/lang/String;)V", "GetGoToTwitter_Ljava_lang_String_Ljava_lang_String_Handler")]
			public virtual unsafe void GoToTwitter (string p0, string p1)
			{
				// Both strings become local references before the try block, and the finally block
				// deletes both of them.
				IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
				IntPtr native_p1 = Android.Runtime.JNIEnv.NewString (p1);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (native_p0);
					__args [1] = new JniArgumentValue (native_p1);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("goToTwitter.(Ljava/lang/String;Ljava/lang/String;)V", this, __args);
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
					Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				}
			}

			/// <summary>
			/// Cached delegate for shareOnFacebook, created on first request by the handler below
			/// and then reused.
			/// </summary>
			static Delegate cb_shareOnFacebook_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetShareOnFacebook_Ljava_lang_String_Handler ()
			{
				if (cb_shareOnFacebook_Ljava_lang_String_ == null)
					cb_shareOnFacebook_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ShareOnFacebook_Ljava_lang_String_);
				return cb_shareOnFacebook_Ljava_lang_String_;
			}

			/// <summary>
			/// Called from Java when shareOnFacebook runs on this object; it forwards to the
			/// virtual managed method.
			/// </summary>
			static void n_ShareOnFacebook_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				global::Com.Galvemex.Androidsdk.Utils.SocialHandler __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Utils.SocialHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				string p0 = Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.ShareOnFacebook (p0);
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='SocialHandler']/method[@name='shareOnFacebook' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("shareOnFacebook", "(Ljava/lang/String;)V", "GetShareOnFacebook_Ljava_lang_String_Handler")]
			public virtual unsafe void ShareOnFacebook (string p0)
			{
				// The Java string made here is a local reference owned by this call and is deleted
				// once the call returns.
				IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("shareOnFacebook.(Ljava/lang/String;)V", this, __args);
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Per-class JNI lookup table keyed by the Java class name; the `new` modifier hides
			/// the base class's table so method lookups use this class.
			/// </summary>
			internal static new readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/utils/SocialHandler", typeof (SocialHandler));
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='Utils']"
		[global::Android.Runtime.Register ("com/galvemex/androidsdk/utils/Utils", DoNotGenerateAcw=true)]
		public sealed class Utils : global::Java.Lang.Object {


			internal static IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get {
					return _members;
				}
			}

			protected override IntPtr ThresholdClass {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			protected override global::System.Type ThresholdType {
				get {
					return _members.ManagedPeerType;
				}
			}

			/// <summary>
			/// The constructor is internal, so outside code reaches Utils only through its static
			/// methods or by wrapping an existing reference.
			/// </summary>
			internal Utils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='Utils']/method[@name='checkDate' and count(parameter)=1 and parameter[1][@type='long']]"
			[global::Android.Runtime.Register ("checkDate", "(J)V", "")]
			public static unsafe void CheckDate (long p0)
			{
				const string __id = "checkDate.(J)V";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The managed long travels as a Java long (signature J) with no conversion.
					__args [0] = new JniArgumentValue (p0);
					_members.StaticMethods.InvokeVoidMethod (__id, __args);
				} finally {
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='Utils']/method[@name='checkNotNull' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("checkNotNull", "(Ljava/lang/Object;Ljava/lang/String;)Ljava/lang/Object;", "")]
			[global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
			public static unsafe global::Java.Lang.Object CheckNotNull (global::Java.Lang.Object p0, string p1)
			{
				const string __id = "checkNotNull.(Ljava/lang/Object;Ljava/lang/String;)Ljava/lang/Object;";
				// The object gets a fresh local reference for the call, and the finally block
				// deletes it together with the string reference.
				IntPtr native_p0 = Android.Runtime.JNIEnv.ToLocalJniHandle (p0);
				IntPtr native_p1 = Android.Runtime.JNIEnv.NewString (p1);
				global::Java.Lang.Object __ret;
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [2];
					__args [0] = new JniArgumentValue (native_p0);
					__args [1] = new JniArgumentValue (native_p1);
					// The Java declaration is generic (type parameter T) but erased, so the result
					// comes back typed only as java.lang.Object.
					JniObjectReference __r = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					// TransferLocalRef hands the returned local reference to the wrapper, which
					// takes ownership of it, so it needs no separate delete.
					__ret = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__r.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
					Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				}
				// p0 must stay reachable until its reference has been passed and deleted, so it is
				// kept alive past the finally block.
				GC.KeepAlive (p0);
				return __ret;
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='Utils']/method[@name='getByteValue' and count(parameter)=1 and parameter[1][@type='java.lang.Boolean']]"
			[global::Android.Runtime.Register ("getByteValue", "(Ljava/lang/Boolean;)B", "")]
			public static unsafe sbyte GetByteValue (global::Java.Lang.Boolean p0)
			{
				const string __id = "getByteValue.(Ljava/lang/Boolean;)B";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// The Boolean's existing handle is passed without a new reference, which is
					// why only KeepAlive runs in the finally block.
					__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
					// Java byte is signed, so a Java value of -1 comes back as sbyte -1, not 255.
					sbyte __ret = _members.StaticMethods.InvokeSByteMethod (__id, __args);
					return __ret;
				} finally {
					global::System.GC.KeepAlive (p0);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='Utils']/method[@name='isBlank' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("isBlank", "(Ljava/lang/String;)Z", "")]
			public static unsafe bool IsBlank (string p0)
			{
				const string __id = "isBlank.(Ljava/lang/String;)Z";
				// The managed string becomes a Java string that only this call owns; the finally
				// block deletes it after the boolean result is read.
				IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					bool __ret = _members.StaticMethods.InvokeBooleanMethod (__id, __args);
					return __ret;
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='Utils']/method[@name='isNotEmpty' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("isNotEmpty", "(Ljava/lang/String;)Z", "")]
			public static unsafe bool IsNotEmpty (string p0)
			{
				const string __id = "isNotEmpty.(Ljava/lang/String;)Z";
				// Same conversion and cleanup as IsBlank; only the target method id differs.
				IntPtr native_p0 = Android.Runtime.JNIEnv.NewString (p0);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					bool __ret = _members.StaticMethods.InvokeBooleanMethod (__id, __args);
					return __ret;
				} finally {
					Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
			}

			/// <summary>
			/// Static method ids for Utils are looked up through this table by name and signature
			/// on each call.
			/// </summary>
			internal static new readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/utils/Utils", typeof (Utils));
		}
	}

#pragma warning restore 1591

/*
 * Exposes the Java class com/galvemex/androidsdk/Galvemex to managed code as a peer type. Each
 * public method packs its arguments into JNI argument values and calls the matching Java method
 * through the shared _members table, using a "name.signature" key. The type has no public
 * constructor, so the shown code gets instances only by wrapping an object that Java returns, from
 * the static Init or the instance Get. For every virtual method, a static n_ callback and a lazily
 * cached delegate let Java call into a managed subclass that overrides it; the callback reaches
 * the override through the virtual managed call. String and map arguments become JNI local
 * references before each call and are deleted in finally blocks; object arguments use their peer's
 * existing handle and are kept alive instead.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Galvemex.Androidsdk {
	/// <summary>
	/// Binds this managed type to the existing Java class of that name. DoNotGenerateAcw=true tells
	/// the build not to emit a Java callable wrapper for this type itself, because the Java class
	/// it maps to already exists.
	/// </summary>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/Galvemex", DoNotGenerateAcw=true)]
	public class Galvemex : global::Java.Lang.Object {

		/// <summary>
		/// Handle of the Java class com/galvemex/androidsdk/Galvemex, taken from the shared member
		/// table and not looked up again.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the shared static member table to the Java.Lang.Object base and to the invocation
		/// helpers, so every lookup resolves against com/galvemex/androidsdk/Galvemex rather than a
		/// subclass's Java type.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType below, reports this class's Java handle and managed type to
		/// the base. The base uses them to tell an instance of exactly this type from an instance
		/// of a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object. transfer says whether the wrapper takes over the given
		/// reference (TransferLocalRef) or leaves it with the caller (DoNotTransfer). The runtime
		/// uses this constructor when it must build a peer for a Java object, for example inside
		/// GetObject in Get and Init.
		/// </summary>
		protected Galvemex (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Delegate Java uses to reach n_Get. It stays null until GetGetHandler first runs and is
		/// reused on every later call.
		/// </summary>
		static Delegate cb_get;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on Get, used when a managed subclass that
		/// overrides Get is registered with Java. CreateDelegate wraps n_Get so that a managed
		/// exception thrown inside it is reported back through Java and does not unwind across the
		/// native frame.
		/// </summary>
		static Delegate GetGetHandler ()
		{
			if (cb_get == null)
				cb_get = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Get);
			return cb_get;
		}

		/// <summary>
		/// Entry point from Java into a managed override of Get. native__this is borrowed from the
		/// calling frame, so DoNotTransfer leaves it with Java while GetObject finds or builds the
		/// managed peer.
		/// </summary>
		static IntPtr n_Get (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The managed result is returned as a new local reference, which the calling Java
			// frame then owns; a null result goes back as a zero handle.
			return JNIEnv.ToLocalJniHandle (__this.Get ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls the Java get() on this instance. The key's empty parentheses mean no parameters,
		/// and its return type is another Galvemex object. The invoke helper uses a virtual call
		/// when this object is exactly Galvemex and a non-virtual call for a managed subclass, so
		/// an override that calls base.Get() reaches Java instead of looping back into itself.
		/// </summary>
		[Register ("get", "()Lcom/galvemex/androidsdk/Galvemex;", "GetGetHandler")]
		public virtual unsafe global::Com.Galvemex.Androidsdk.Galvemex Get ()
		{
			// Nothing in this block needs releasing: there are no argument references, and the
			// result's reference is handed off below.
			try {
				// A null argument pointer fits the empty parameter list of
				// "()Lcom/galvemex/androidsdk/Galvemex;".
				global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("get.()Lcom/galvemex/androidsdk/Galvemex;", this, null);
				// TransferLocalRef gives the returned local reference to GetObject, which releases
				// it once the peer is set up, so repeated calls do not pile up local references. A
				// zero handle, from a Java null, yields null.
				return global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk']/class[@name='Galvemex']/method[@name='init' and count(parameter)=3 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String']]"
		[Register ("init", "(Landroid/app/Activity;Ljava/lang/String;Ljava/lang/String;)Lcom/galvemex/androidsdk/Galvemex;", "")]
		public static unsafe global::Com.Galvemex.Androidsdk.Galvemex Init (global::Android.App.Activity p0, string p1, string p2)
		{
			// Both Java strings are created before the try block, so the finally block can delete
			// them whether the static call returns or throws.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p2 = JNIEnv.NewString (p2);
			global::Com.Galvemex.Androidsdk.Galvemex __ret;
			try {
				// One slot per parameter in the order the signature lists them: Activity, String,
				// String. stackalloc places them on this method's stack, so they are valid only
				// while this call runs.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null Activity is sent as a zero handle, which Java receives as null. Otherwise
				// the peer's own handle is used, and no new reference is made for it.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (native_p2);
				// Static call on the Java class itself, so no Galvemex instance is needed
				// beforehand. The key's return type says Java hands back a Galvemex object.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("init.(Landroid/app/Activity;Ljava/lang/String;Ljava/lang/String;)Lcom/galvemex/androidsdk/Galvemex;", __args);
				// As in Get, ownership of the returned local reference passes to GetObject.
				__ret = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only the two strings are deleted, because this method created them. The Activity
				// handle belongs to its peer and must stay valid.
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p2);
			}
			// Keeps the Activity peer reachable until the Java call has finished, so the handle
			// read from it at the start is not released by a collection during the call.
			GC.KeepAlive (p0);
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk']/class[@name='Galvemex']/method[@name='notifySurveyFinished' and count(parameter)=3 and parameter[1][@type='boolean'] and parameter[2][@type='boolean'] and parameter[3][@type='java.lang.Integer']]"
		[Register ("notifySurveyFinished", "(ZZLjava/lang/Integer;)V", "")]
		public static unsafe void NotifySurveyFinished (bool p0, bool p1, global::Java.Lang.Integer p2)
		{
			// Static call with signature (ZZLjava/lang/Integer;)V: two Java booleans, then a boxed
			// java.lang.Integer, returning nothing.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A bool fills its slot as a plain jboolean and creates no JNI reference, so only
				// the Integer needs handling in finally.
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1);
				// p2 is an object rather than an int. Passing null gives Java a null Integer,
				// which is a different value from an Integer holding 0.
				__args [2] = new JniArgumentValue (p2 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p2).Handle);
				_members.StaticMethods.InvokeVoidMethod ("notifySurveyFinished.(ZZLjava/lang/Integer;)V", __args);
			} finally {
				// Keeps the Integer peer, whose handle was placed in the argument slot, from being
				// collected before the call returns.
				GC.KeepAlive (p2);
			}
		}

		/// <summary>
		/// Cached delegate for setCustomMessage, created lazily as with cb_get. The suffix spells
		/// out the JNI parameter type with underscores.
		/// </summary>
		static Delegate cb_setCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on SetCustomMessage, which builds the wrapped
		/// delegate the first time it is needed.
		/// </summary>
		static Delegate GetSetCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_Handler ()
		{
			if (cb_setCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_ == null)
				cb_setCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_);
			return cb_setCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_;
		}

		/// <summary>
		/// Both the instance and the message arrive as borrowed references, so both use
		/// DoNotTransfer. A zero native_p0 becomes a null p0, which the override receives
		/// unchanged.
		/// </summary>
		static void n_SetCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomMessage p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomMessage> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetCustomMessage (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Sends the message object's handle, or zero for null, to the Java setCustomMessage on
		/// this instance. It uses the same virtual-versus-non-virtual choice described on Get.
		/// </summary>
		[Register ("setCustomMessage", "(Lcom/galvemex/androidsdk/objects/GalvemexCustomMessage;)V", "GetSetCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_Handler")]
		public virtual unsafe void SetCustomMessage (global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomMessage p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setCustomMessage.(Lcom/galvemex/androidsdk/objects/GalvemexCustomMessage;)V", this, __args);
			} finally {
				// The handle in the argument slot belongs to p0's peer, so p0 must stay reachable
				// until the call returns. Nothing is deleted here.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Cached delegate for setCustomThankYou, filled on first use by the handler getter below.
		/// </summary>
		static Delegate cb_setCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on SetCustomThankYou.
		/// </summary>
		static Delegate GetSetCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_Handler ()
		{
			if (cb_setCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_ == null)
				cb_setCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_);
			return cb_setCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_;
		}

		/// <summary>
		/// Wraps the borrowed instance and argument references without taking ownership, then calls
		/// the virtual method, so a managed override runs.
		/// </summary>
		static void n_SetCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetCustomThankYou (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the thank-you object's handle, or zero for null, to the Java setCustomThankYou.
		/// Like SetCustomMessage, it creates no new reference, so it only keeps the peer alive.
		/// </summary>
		[Register ("setCustomThankYou", "(Lcom/galvemex/androidsdk/objects/GalvemexCustomThankYou;)V", "GetSetCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_Handler")]
		public virtual unsafe void SetCustomThankYou (global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setCustomThankYou.(Lcom/galvemex/androidsdk/objects/GalvemexCustomThankYou;)V", this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate cb_setCustomTimeDelay_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetCustomTimeDelay, creating the wrapped delegate once.
		/// </summary>
		static Delegate GetSetCustomTimeDelay_IHandler ()
		{
			if (cb_setCustomTimeDelay_I == null)
				cb_setCustomTimeDelay_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetCustomTimeDelay_I);
			return cb_setCustomTimeDelay_I;
		}

		/// <summary>
		/// The int arrives by value, so only the instance needs wrapping; no reference cleanup is
		/// needed.
		/// </summary>
		static void n_SetCustomTimeDelay_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetCustomTimeDelay (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature (I)V: one 32-bit Java int, returning nothing. The value is copied straight
		/// into the slot, so any int, negative or zero included, reaches Java unchanged, and the
		/// empty finally has nothing to release.
		/// </summary>
		[Register ("setCustomTimeDelay", "(I)V", "GetSetCustomTimeDelay_IHandler")]
		public virtual unsafe void SetCustomTimeDelay (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setCustomTimeDelay.(I)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setDailyResponseCap, an int-taking method.
		/// </summary>
		static Delegate cb_setDailyResponseCap_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetDailyResponseCap.
		/// </summary>
		static Delegate GetSetDailyResponseCap_IHandler ()
		{
			if (cb_setDailyResponseCap_I == null)
				cb_setDailyResponseCap_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetDailyResponseCap_I);
			return cb_setDailyResponseCap_I;
		}

		/// <summary>
		/// Callback from Java; it wraps the borrowed instance and forwards the int to the virtual
		/// method.
		/// </summary>
		static void n_SetDailyResponseCap_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetDailyResponseCap (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the int by value to the Java setDailyResponseCap. No range check is made here, so
		/// whatever limits apply are enforced, if at all, on the Java side.
		/// </summary>
		[Register ("setDailyResponseCap", "(I)V", "GetSetDailyResponseCap_IHandler")]
		public virtual unsafe void SetDailyResponseCap (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDailyResponseCap.(I)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setEndUserCreatedAt; J is the JNI code for a Java long.
		/// </summary>
		static Delegate cb_setEndUserCreatedAt_J;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetEndUserCreatedAt.
		/// </summary>
		static Delegate GetSetEndUserCreatedAt_JHandler ()
		{
			if (cb_setEndUserCreatedAt_J == null)
				cb_setEndUserCreatedAt_J = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, long>) n_SetEndUserCreatedAt_J);
			return cb_setEndUserCreatedAt_J;
		}

		/// <summary>
		/// The long arrives as a 64-bit value, the same width as a C# long.
		/// </summary>
		static void n_SetEndUserCreatedAt_J (IntPtr jnienv, IntPtr native__this, long p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetEndUserCreatedAt (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature (J)V: a 64-bit Java long. The C# long fills the slot without narrowing, so
		/// values beyond int range, such as 5000000000, arrive intact.
		/// </summary>
		[Register ("setEndUserCreatedAt", "(J)V", "GetSetEndUserCreatedAt_JHandler")]
		public virtual unsafe void SetEndUserCreatedAt (long p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setEndUserCreatedAt.(J)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setEndUserEmail, taking a java.lang.String.
		/// </summary>
		static Delegate cb_setEndUserEmail_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetEndUserEmail.
		/// </summary>
		static Delegate GetSetEndUserEmail_Ljava_lang_String_Handler ()
		{
			if (cb_setEndUserEmail_Ljava_lang_String_ == null)
				cb_setEndUserEmail_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetEndUserEmail_Ljava_lang_String_);
			return cb_setEndUserEmail_Ljava_lang_String_;
		}

		/// <summary>
		/// Reads the borrowed Java string into a managed string. DoNotTransfer leaves the caller's
		/// reference in place, since Java owns it.
		/// </summary>
		static void n_SetEndUserEmail_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetEndUserEmail (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Turns p0 into a new Java string and passes its local reference to the Java
		/// setEndUserEmail on this instance.
		/// </summary>
		[Register ("setEndUserEmail", "(Ljava/lang/String;)V", "GetSetEndUserEmail_Ljava_lang_String_Handler")]
		public virtual unsafe void SetEndUserEmail (string p0)
		{
			// The reference is created before the try block so that the finally block always has a
			// value to delete.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setEndUserEmail.(Ljava/lang/String;)V", this, __args);
			} finally {
				// This method created the string reference, so it deletes it here, whether the
				// call returned or threw.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for setEndUserExternalId, a String-taking method.
		/// </summary>
		static Delegate cb_setEndUserExternalId_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetEndUserExternalId.
		/// </summary>
		static Delegate GetSetEndUserExternalId_Ljava_lang_String_Handler ()
		{
			if (cb_setEndUserExternalId_Ljava_lang_String_ == null)
				cb_setEndUserExternalId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetEndUserExternalId_Ljava_lang_String_);
			return cb_setEndUserExternalId_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the borrowed Java string to a managed string and forwards it to the virtual
		/// method.
		/// </summary>
		static void n_SetEndUserExternalId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetEndUserExternalId (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same string round trip as SetEndUserEmail: create a local reference, call the Java
		/// setEndUserExternalId, then delete the reference in finally.
		/// </summary>
		[Register ("setEndUserExternalId", "(Ljava/lang/String;)V", "GetSetEndUserExternalId_Ljava_lang_String_Handler")]
		public virtual unsafe void SetEndUserExternalId (string p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setEndUserExternalId.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for setEndUserPhoneNumber.
		/// </summary>
		static Delegate cb_setEndUserPhoneNumber_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetEndUserPhoneNumber.
		/// </summary>
		static Delegate GetSetEndUserPhoneNumber_Ljava_lang_String_Handler ()
		{
			if (cb_setEndUserPhoneNumber_Ljava_lang_String_ == null)
				cb_setEndUserPhoneNumber_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetEndUserPhoneNumber_Ljava_lang_String_);
			return cb_setEndUserPhoneNumber_Ljava_lang_String_;
		}

		/// <summary>
		/// Reads the Java string without taking ownership and calls the managed virtual method.
		/// </summary>
		static void n_SetEndUserPhoneNumber_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetEndUserPhoneNumber (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Sends p0 to the Java setEndUserPhoneNumber as a temporary local string reference,
		/// deleted in finally.
		/// </summary>
		[Register ("setEndUserPhoneNumber", "(Ljava/lang/String;)V", "GetSetEndUserPhoneNumber_Ljava_lang_String_Handler")]
		public virtual unsafe void SetEndUserPhoneNumber (string p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setEndUserPhoneNumber.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for setFacebookPageId.
		/// </summary>
		static Delegate cb_setFacebookPageId_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetFacebookPageId.
		/// </summary>
		static Delegate GetSetFacebookPageId_Ljava_lang_String_Handler ()
		{
			if (cb_setFacebookPageId_Ljava_lang_String_ == null)
				cb_setFacebookPageId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetFacebookPageId_Ljava_lang_String_);
			return cb_setFacebookPageId_Ljava_lang_String_;
		}

		/// <summary>
		/// Wraps the instance, converts the string, and forwards both to the virtual method.
		/// </summary>
		static void n_SetFacebookPageId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetFacebookPageId (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Creates a Java string for p0, calls the Java setFacebookPageId on this instance, and
		/// deletes the string afterward.
		/// </summary>
		[Register ("setFacebookPageId", "(Ljava/lang/String;)V", "GetSetFacebookPageId_Ljava_lang_String_Handler")]
		public virtual unsafe void SetFacebookPageId (string p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setFacebookPageId.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for setFirstSurveyDelay, an int-taking method.
		/// </summary>
		static Delegate cb_setFirstSurveyDelay_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetFirstSurveyDelay.
		/// </summary>
		static Delegate GetSetFirstSurveyDelay_IHandler ()
		{
			if (cb_setFirstSurveyDelay_I == null)
				cb_setFirstSurveyDelay_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetFirstSurveyDelay_I);
			return cb_setFirstSurveyDelay_I;
		}

		/// <summary>
		/// Forwards the by-value int from Java to the managed virtual method.
		/// </summary>
		static void n_SetFirstSurveyDelay_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetFirstSurveyDelay (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the int unchanged to the Java setFirstSurveyDelay. Because nothing is allocated,
		/// the finally block is empty.
		/// </summary>
		[Register ("setFirstSurveyDelay", "(I)V", "GetSetFirstSurveyDelay_IHandler")]
		public virtual unsafe void SetFirstSurveyDelay (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setFirstSurveyDelay.(I)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setLanguageCode.
		/// </summary>
		static Delegate cb_setLanguageCode_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetLanguageCode.
		/// </summary>
		static Delegate GetSetLanguageCode_Ljava_lang_String_Handler ()
		{
			if (cb_setLanguageCode_Ljava_lang_String_ == null)
				cb_setLanguageCode_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLanguageCode_Ljava_lang_String_);
			return cb_setLanguageCode_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the borrowed Java string and forwards it to the virtual method.
		/// </summary>
		static void n_SetLanguageCode_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetLanguageCode (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes p0 to the Java setLanguageCode as a new local string reference. The text is
		/// passed exactly as given, with no checking or normalising here.
		/// </summary>
		[Register ("setLanguageCode", "(Ljava/lang/String;)V", "GetSetLanguageCode_Ljava_lang_String_Handler")]
		public virtual unsafe void SetLanguageCode (string p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setLanguageCode.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for setProductName.
		/// </summary>
		static Delegate cb_setProductName_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetProductName.
		/// </summary>
		static Delegate GetSetProductName_Ljava_lang_String_Handler ()
		{
			if (cb_setProductName_Ljava_lang_String_ == null)
				cb_setProductName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetProductName_Ljava_lang_String_);
			return cb_setProductName_Ljava_lang_String_;
		}

		/// <summary>
		/// Wraps the instance, reads the string, and calls the virtual method.
		/// </summary>
		static void n_SetProductName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetProductName (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Creates the Java string, calls the Java setProductName, and deletes the local reference
		/// in finally.
		/// </summary>
		[Register ("setProductName", "(Ljava/lang/String;)V", "GetSetProductName_Ljava_lang_String_Handler")]
		public virtual unsafe void SetProductName (string p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setProductName.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for setProperties, whose Java parameter is a java.util.HashMap.
		/// </summary>
		static Delegate cb_setProperties_Ljava_util_HashMap_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetProperties.
		/// </summary>
		static Delegate GetSetProperties_Ljava_util_HashMap_Handler ()
		{
			if (cb_setProperties_Ljava_util_HashMap_ == null)
				cb_setProperties_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetProperties_Ljava_util_HashMap_);
			return cb_setProperties_Ljava_util_HashMap_;
		}

		/// <summary>
		/// Presents the borrowed Java map as an IDictionary&lt;string, string&gt; through
		/// JavaDictionary, without taking ownership of the caller's reference.
		/// </summary>
		static void n_SetProperties_Ljava_util_HashMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IDictionary<string, string> p0 = global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetProperties (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// The Java side declares the concrete HashMap type, not just Map, so the argument must be
		/// a reference to a Java map of that class.
		/// </summary>
		[Register ("setProperties", "(Ljava/util/HashMap;)V", "GetSetProperties_Ljava_util_HashMap_Handler")]
		public virtual unsafe void SetProperties (global::System.Collections.Generic.IDictionary<string, string> p0)
		{
			// Produces a local reference to a Java map for p0. It is deleted in finally, like the
			// string arguments of the other setters.
			IntPtr native_p0 = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setProperties.(Ljava/util/HashMap;)V", this, __args);
			} finally {
				// Deletes the local map reference first, then keeps p0 reachable until this point,
				// because its contents were being turned into the Java map during the call.
				JNIEnv.DeleteLocalRef (native_p0);
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Cached delegate for setRecommendTarget.
		/// </summary>
		static Delegate cb_setRecommendTarget_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetRecommendTarget.
		/// </summary>
		static Delegate GetSetRecommendTarget_Ljava_lang_String_Handler ()
		{
			if (cb_setRecommendTarget_Ljava_lang_String_ == null)
				cb_setRecommendTarget_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRecommendTarget_Ljava_lang_String_);
			return cb_setRecommendTarget_Ljava_lang_String_;
		}

		/// <summary>
		/// Reads the borrowed Java string and forwards it to the virtual method.
		/// </summary>
		static void n_SetRecommendTarget_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetRecommendTarget (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes p0 to the Java setRecommendTarget as a temporary local string reference, deleted
		/// in finally.
		/// </summary>
		[Register ("setRecommendTarget", "(Ljava/lang/String;)V", "GetSetRecommendTarget_Ljava_lang_String_Handler")]
		public virtual unsafe void SetRecommendTarget (string p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setRecommendTarget.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for setRegisteredPercent, an int-taking method.
		/// </summary>
		static Delegate cb_setRegisteredPercent_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetRegisteredPercent.
		/// </summary>
		static Delegate GetSetRegisteredPercent_IHandler ()
		{
			if (cb_setRegisteredPercent_I == null)
				cb_setRegisteredPercent_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetRegisteredPercent_I);
			return cb_setRegisteredPercent_I;
		}

		/// <summary>
		/// Forwards the int from Java to the managed virtual method.
		/// </summary>
		static void n_SetRegisteredPercent_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetRegisteredPercent (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Sends the int as is to the Java setRegisteredPercent. Nothing here restricts it to
		/// 0–100, so a value such as 150 or -1 reaches Java unchanged.
		/// </summary>
		[Register ("setRegisteredPercent", "(I)V", "GetSetRegisteredPercent_IHandler")]
		public virtual unsafe void SetRegisteredPercent (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setRegisteredPercent.(I)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setResurveyThrottle.
		/// </summary>
		static Delegate cb_setResurveyThrottle_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetResurveyThrottle.
		/// </summary>
		static Delegate GetSetResurveyThrottle_IHandler ()
		{
			if (cb_setResurveyThrottle_I == null)
				cb_setResurveyThrottle_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetResurveyThrottle_I);
			return cb_setResurveyThrottle_I;
		}

		/// <summary>
		/// Forwards the by-value int to the managed virtual method.
		/// </summary>
		static void n_SetResurveyThrottle_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetResurveyThrottle (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the int straight to the Java setResurveyThrottle; there is nothing to release.
		/// </summary>
		[Register ("setResurveyThrottle", "(I)V", "GetSetResurveyThrottle_IHandler")]
		public virtual unsafe void SetResurveyThrottle (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setResurveyThrottle.(I)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setScoreColor, an int-taking method.
		/// </summary>
		static Delegate cb_setScoreColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetScoreColor.
		/// </summary>
		static Delegate GetSetScoreColor_IHandler ()
		{
			if (cb_setScoreColor_I == null)
				cb_setScoreColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetScoreColor_I);
			return cb_setScoreColor_I;
		}

		/// <summary>
		/// Forwards the int from Java to the managed virtual method.
		/// </summary>
		static void n_SetScoreColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetScoreColor (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes all 32 bits of the int to the Java setScoreColor. A hex value above int.MaxValue
		/// has to be cast unchecked, so 0xFF000000 is written as unchecked((int)0xFF000000), which
		/// is -16777216.
		/// </summary>
		[Register ("setScoreColor", "(I)V", "GetSetScoreColor_IHandler")]
		public virtual unsafe void SetScoreColor (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setScoreColor.(I)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setShowOptOut; Z is the JNI code for a Java boolean.
		/// </summary>
		static Delegate cb_setShowOptOut_Z;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetShowOptOut.
		/// </summary>
		static Delegate GetSetShowOptOut_ZHandler ()
		{
			if (cb_setShowOptOut_Z == null)
				cb_setShowOptOut_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetShowOptOut_Z);
			return cb_setShowOptOut_Z;
		}

		/// <summary>
		/// The boolean arrives by value and is forwarded to the virtual method.
		/// </summary>
		static void n_SetShowOptOut_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetShowOptOut (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Signature (Z)V: one Java boolean. The bool fills its slot directly, with no reference to
		/// manage.
		/// </summary>
		[Register ("setShowOptOut", "(Z)V", "GetSetShowOptOut_ZHandler")]
		public virtual unsafe void SetShowOptOut (bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setShowOptOut.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setSocialSharingColor.
		/// </summary>
		static Delegate cb_setSocialSharingColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetSocialSharingColor.
		/// </summary>
		static Delegate GetSetSocialSharingColor_IHandler ()
		{
			if (cb_setSocialSharingColor_I == null)
				cb_setSocialSharingColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetSocialSharingColor_I);
			return cb_setSocialSharingColor_I;
		}

		/// <summary>
		/// Forwards the int from Java to the managed virtual method.
		/// </summary>
		static void n_SetSocialSharingColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetSocialSharingColor (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the int unchanged to the Java setSocialSharingColor; as with SetScoreColor,
		/// high-bit hex values must be cast unchecked to int.
		/// </summary>
		[Register ("setSocialSharingColor", "(I)V", "GetSetSocialSharingColor_IHandler")]
		public virtual unsafe void SetSocialSharingColor (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setSocialSharingColor.(I)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setSurveyCallback, whose parameter is the Java interface
		/// GalvemexSurveyCallback.
		/// </summary>
		static Delegate cb_setSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetSurveyCallback.
		/// </summary>
		static Delegate GetSetSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_Handler ()
		{
			if (cb_setSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_ == null)
				cb_setSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_);
			return cb_setSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_;
		}

		/// <summary>
		/// Gets a managed object for the borrowed interface reference. A zero handle gives null,
		/// which is forwarded as is.
		/// </summary>
		static void n_SetSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Com.Galvemex.Androidsdk.IGalvemexSurveyCallback p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.IGalvemexSurveyCallback> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetSurveyCallback (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// The parameter is an interface type, so it is cast to Java.Lang.Object to reach its
		/// handle. An implementation that does not derive from Java.Lang.Object makes that cast
		/// throw InvalidCastException before Java is called.
		/// </summary>
		[Register ("setSurveyCallback", "(Lcom/galvemex/androidsdk/GalvemexSurveyCallback;)V", "GetSetSurveyCallback_Lcom_galvemex_androidsdk_GalvemexSurveyCallback_Handler")]
		public virtual unsafe void SetSurveyCallback (global::Com.Galvemex.Androidsdk.IGalvemexSurveyCallback p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setSurveyCallback.(Lcom/galvemex/androidsdk/GalvemexSurveyCallback;)V", this, __args);
			} finally {
				// Keeps the callback object reachable until the call returns, because only its
				// handle was passed.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Cached delegate for setSurveyColor.
		/// </summary>
		static Delegate cb_setSurveyColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetSurveyColor.
		/// </summary>
		static Delegate GetSetSurveyColor_IHandler ()
		{
			if (cb_setSurveyColor_I == null)
				cb_setSurveyColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetSurveyColor_I);
			return cb_setSurveyColor_I;
		}

		/// <summary>
		/// Forwards the int from Java to the managed virtual method.
		/// </summary>
		static void n_SetSurveyColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetSurveyColor (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the int by value to the Java setSurveyColor, following the same unchecked-cast
		/// rule for high-bit hex values as the other color setters.
		/// </summary>
		[Register ("setSurveyColor", "(I)V", "GetSetSurveyColor_IHandler")]
		public virtual unsafe void SetSurveyColor (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setSurveyColor.(I)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setSurveyImmediately, a boolean-taking method.
		/// </summary>
		static Delegate cb_setSurveyImmediately_Z;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetSurveyImmediately.
		/// </summary>
		static Delegate GetSetSurveyImmediately_ZHandler ()
		{
			if (cb_setSurveyImmediately_Z == null)
				cb_setSurveyImmediately_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetSurveyImmediately_Z);
			return cb_setSurveyImmediately_Z;
		}

		/// <summary>
		/// Forwards the boolean from Java to the managed virtual method.
		/// </summary>
		static void n_SetSurveyImmediately_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetSurveyImmediately (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the bool to the Java setSurveyImmediately; there is nothing to clean up.
		/// </summary>
		[Register ("setSurveyImmediately", "(Z)V", "GetSetSurveyImmediately_ZHandler")]
		public virtual unsafe void SetSurveyImmediately (bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setSurveyImmediately.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setSurveyTypeScale.
		/// </summary>
		static Delegate cb_setSurveyTypeScale_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetSurveyTypeScale.
		/// </summary>
		static Delegate GetSetSurveyTypeScale_IHandler ()
		{
			if (cb_setSurveyTypeScale_I == null)
				cb_setSurveyTypeScale_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetSurveyTypeScale_I);
			return cb_setSurveyTypeScale_I;
		}

		/// <summary>
		/// Forwards the int from Java to the managed virtual method.
		/// </summary>
		static void n_SetSurveyTypeScale_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetSurveyTypeScale (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Sends the int to the Java setSurveyTypeScale. Which values are accepted is not checked
		/// here.
		/// </summary>
		[Register ("setSurveyTypeScale", "(I)V", "GetSetSurveyTypeScale_IHandler")]
		public virtual unsafe void SetSurveyTypeScale (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setSurveyTypeScale.(I)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setThankYouButtonBackgroundColor.
		/// </summary>
		static Delegate cb_setThankYouButtonBackgroundColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetThankYouButtonBackgroundColor.
		/// </summary>
		static Delegate GetSetThankYouButtonBackgroundColor_IHandler ()
		{
			if (cb_setThankYouButtonBackgroundColor_I == null)
				cb_setThankYouButtonBackgroundColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetThankYouButtonBackgroundColor_I);
			return cb_setThankYouButtonBackgroundColor_I;
		}

		/// <summary>
		/// Forwards the int from Java to the managed virtual method.
		/// </summary>
		static void n_SetThankYouButtonBackgroundColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetThankYouButtonBackgroundColor (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the int by value to the Java setThankYouButtonBackgroundColor; high-bit hex
		/// values need an unchecked cast, as with the other color setters.
		/// </summary>
		[Register ("setThankYouButtonBackgroundColor", "(I)V", "GetSetThankYouButtonBackgroundColor_IHandler")]
		public virtual unsafe void SetThankYouButtonBackgroundColor (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setThankYouButtonBackgroundColor.(I)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setTwitterPage, a String-taking method.
		/// </summary>
		static Delegate cb_setTwitterPage_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetTwitterPage.
		/// </summary>
		static Delegate GetSetTwitterPage_Ljava_lang_String_Handler ()
		{
			if (cb_setTwitterPage_Ljava_lang_String_ == null)
				cb_setTwitterPage_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTwitterPage_Ljava_lang_String_);
			return cb_setTwitterPage_Ljava_lang_String_;
		}

		/// <summary>
		/// Reads the borrowed Java string and forwards it to the virtual method.
		/// </summary>
		static void n_SetTwitterPage_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetTwitterPage (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Creates a local Java string for p0, calls the Java setTwitterPage, and deletes the
		/// reference in finally.
		/// </summary>
		[Register ("setTwitterPage", "(Ljava/lang/String;)V", "GetSetTwitterPage_Ljava_lang_String_Handler")]
		public virtual unsafe void SetTwitterPage (string p0)
		{
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setTwitterPage.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Cached delegate for setVisitorPercent.
		/// </summary>
		static Delegate cb_setVisitorPercent_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetVisitorPercent.
		/// </summary>
		static Delegate GetSetVisitorPercent_IHandler ()
		{
			if (cb_setVisitorPercent_I == null)
				cb_setVisitorPercent_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetVisitorPercent_I);
			return cb_setVisitorPercent_I;
		}

		/// <summary>
		/// Forwards the int from Java to the managed virtual method.
		/// </summary>
		static void n_SetVisitorPercent_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetVisitorPercent (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the int unchanged to the Java setVisitorPercent, with no range check on this
		/// side.
		/// </summary>
		[Register ("setVisitorPercent", "(I)V", "GetSetVisitorPercent_IHandler")]
		public virtual unsafe void SetVisitorPercent (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setVisitorPercent.(I)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for shouldSkipFollowupScreenForPromoters, a boolean-taking method.
		/// </summary>
		static Delegate cb_shouldSkipFollowupScreenForPromoters_Z;
#pragma warning disable 0169
		/// <summary>
		/// Connector for ShouldSkipFollowupScreenForPromoters.
		/// </summary>
		static Delegate GetShouldSkipFollowupScreenForPromoters_ZHandler ()
		{
			if (cb_shouldSkipFollowupScreenForPromoters_Z == null)
				cb_shouldSkipFollowupScreenForPromoters_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_ShouldSkipFollowupScreenForPromoters_Z);
			return cb_shouldSkipFollowupScreenForPromoters_Z;
		}

		/// <summary>
		/// Forwards the boolean from Java to the managed virtual method.
		/// </summary>
		static void n_ShouldSkipFollowupScreenForPromoters_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.ShouldSkipFollowupScreenForPromoters (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Although its name reads like a query, the signature (Z)V takes a boolean and returns
		/// nothing, so this passes a value to Java and gets nothing back.
		/// </summary>
		[Register ("shouldSkipFollowupScreenForPromoters", "(Z)V", "GetShouldSkipFollowupScreenForPromoters_ZHandler")]
		public virtual unsafe void ShouldSkipFollowupScreenForPromoters (bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("shouldSkipFollowupScreenForPromoters.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for showSurveyInActivity, whose parameter is an android.app.Activity.
		/// </summary>
		static Delegate cb_showSurveyInActivity_Landroid_app_Activity_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for ShowSurveyInActivity.
		/// </summary>
		static Delegate GetShowSurveyInActivity_Landroid_app_Activity_Handler ()
		{
			if (cb_showSurveyInActivity_Landroid_app_Activity_ == null)
				cb_showSurveyInActivity_Landroid_app_Activity_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_ShowSurveyInActivity_Landroid_app_Activity_);
			return cb_showSurveyInActivity_Landroid_app_Activity_;
		}

		/// <summary>
		/// Gets the managed Activity peer for the borrowed reference and forwards it; a zero handle
		/// becomes null.
		/// </summary>
		static void n_ShowSurveyInActivity_Landroid_app_Activity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity p0 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.ShowSurveyInActivity (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the Activity's existing handle, or zero for null, to the Java
		/// showSurveyInActivity on this instance, without creating a new reference.
		/// </summary>
		[Register ("showSurveyInActivity", "(Landroid/app/Activity;)V", "GetShowSurveyInActivity_Landroid_app_Activity_Handler")]
		public virtual unsafe void ShowSurveyInActivity (global::Android.App.Activity p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("showSurveyInActivity.(Landroid/app/Activity;)V", this, __args);
			} finally {
				// Keeps the Activity peer alive until the call returns, so its handle stays valid
				// throughout.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Cached delegate for skipFeedbackScreen.
		/// </summary>
		static Delegate cb_skipFeedbackScreen_Z;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SkipFeedbackScreen.
		/// </summary>
		static Delegate GetSkipFeedbackScreen_ZHandler ()
		{
			if (cb_skipFeedbackScreen_Z == null)
				cb_skipFeedbackScreen_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SkipFeedbackScreen_Z);
			return cb_skipFeedbackScreen_Z;
		}

		/// <summary>
		/// Forwards the boolean from Java to the managed virtual method.
		/// </summary>
		static void n_SkipFeedbackScreen_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SkipFeedbackScreen (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the bool by value to the Java skipFeedbackScreen.
		/// </summary>
		[Register ("skipFeedbackScreen", "(Z)V", "GetSkipFeedbackScreen_ZHandler")]
		public virtual unsafe void SkipFeedbackScreen (bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("skipFeedbackScreen.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for survey, which takes no arguments.
		/// </summary>
		static Delegate cb_survey;
#pragma warning disable 0169
		/// <summary>
		/// Connector for Survey; the delegate type has only the environment and instance pointers
		/// because survey has no parameters.
		/// </summary>
		static Delegate GetSurveyHandler ()
		{
			if (cb_survey == null)
				cb_survey = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Survey);
			return cb_survey;
		}

		/// <summary>
		/// Wraps the borrowed instance and calls the virtual method, so a managed override runs.
		/// </summary>
		static void n_Survey (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Galvemex __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Galvemex> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.Survey ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls the Java survey() on this instance. No argument buffer is allocated, so nothing
		/// needs releasing.
		/// </summary>
		[Register ("survey", "()V", "GetSurveyHandler")]
		public virtual unsafe void Survey ()
		{
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod ("survey.()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Built once, when the type is first used, from the JNI class name and this managed type.
		/// Each "name.signature" key is resolved against that Java class the first time it is used
		/// and then cached, so a key that does not match a Java method fails at its first call
		/// rather than when the type loads.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/Galvemex", typeof (Galvemex));
	}
}

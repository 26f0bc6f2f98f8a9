/*
 * Wraps a Java preferences object, built from a WeakReference, that holds a decline string, a
 * response string, a last-seen long and survey state. Each getter or method calls its Java
 * counterpart through the shared _members table. String arguments become temporary Java strings
 * that are deleted after the call. Each member also has a cached connector delegate and an n_
 * callback, so when a managed subclass overrides a member, Java calls to the matching Java method
 * are routed back into that override. Nothing is cached on the managed side, and every read goes
 * to Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Galvemex.Androidsdk.Utils {
	/// <java-name>com/galvemex/androidsdk/utils/PreferencesUtils</java-name>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/utils/PreferencesUtils", DoNotGenerateAcw=true)]
	public class PreferencesUtils : global::Java.Lang.Object {

		/// <summary>
		/// Holds the Java class reference and method IDs for every call in this class; each string
		/// passed to it pairs a Java method name with its JNI signature.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/utils/PreferencesUtils", typeof (PreferencesUtils));

		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps an existing Java object; the transfer value says whether
		/// this wrapper takes over the passed reference.
		/// </summary>
		protected PreferencesUtils (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Created lazily on the first request and kept for the life of the process, so every Java
		/// callback for getDecline reuses one delegate.
		/// </summary>
		static Delegate cb_getDecline;
#pragma warning disable 0169
		static Delegate GetGetDeclineHandler ()
		{
			if (cb_getDecline == null)
				cb_getDecline = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDecline);
			return cb_getDecline;
		}

		static IntPtr n_GetDecline (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed string is turned into a new Java string, and that local reference is
			// handed back to the Java caller as the return value.
			return JNIEnv.NewString (__this.Decline);
		}
#pragma warning restore 0169

		/// <summary>
		/// Each overridable member has its own delegate field; adding a Java method means adding
		/// its own field, handler getter and n_ callback.
		/// </summary>
		static Delegate cb_isLastSeenSet;
#pragma warning disable 0169
		static Delegate GetIsLastSeenSetHandler ()
		{
			if (cb_isLastSeenSet == null)
				cb_isLastSeenSet = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLastSeenSet);
			return cb_isLastSeenSet;
		}

		static bool n_IsLastSeenSet (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The override's bool is passed straight back, and Java receives it as a JNI boolean.
			return __this.IsLastSeenSet;
		}
#pragma warning restore 0169

		static Delegate cb_getLastSeen;
#pragma warning disable 0169
		static Delegate GetGetLastSeenHandler ()
		{
			if (cb_getLastSeen == null)
				cb_getLastSeen = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetLastSeen);
			return cb_getLastSeen;
		}

		/// <summary>
		/// The long is returned by value, so no reference needs converting or releasing.
		/// </summary>
		static long n_GetLastSeen (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LastSeen;
		}
#pragma warning restore 0169

		static Delegate cb_getResponse;
#pragma warning disable 0169
		static Delegate GetGetResponseHandler ()
		{
			if (cb_getResponse == null)
				cb_getResponse = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetResponse);
			return cb_getResponse;
		}

		static IntPtr n_GetResponse (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Response);
		}
#pragma warning restore 0169

		/// <summary>
		/// The handler getter name in the Register attribute on PutDecline points here, so renaming
		/// either one breaks the link.
		/// </summary>
		static Delegate cb_putDecline_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetPutDecline_Ljava_lang_String_Handler ()
		{
			if (cb_putDecline_Ljava_lang_String_ == null)
				cb_putDecline_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_PutDecline_Ljava_lang_String_);
			return cb_putDecline_Ljava_lang_String_;
		}

		static void n_PutDecline_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming Java string is copied into a managed string without taking ownership,
			// because the reference belongs to the Java caller.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PutDecline (p0);
		}
#pragma warning restore 0169

		static Delegate cb_putResponse_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetPutResponse_Ljava_lang_String_Handler ()
		{
			if (cb_putResponse_Ljava_lang_String_ == null)
				cb_putResponse_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_PutResponse_Ljava_lang_String_);
			return cb_putResponse_Ljava_lang_String_;
		}

		static void n_PutResponse_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.PutResponse (p0);
		}
#pragma warning restore 0169

		static Delegate cb_touchLastSeen;
#pragma warning disable 0169
		static Delegate GetTouchLastSeenHandler ()
		{
			if (cb_touchLastSeen == null)
				cb_touchLastSeen = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_TouchLastSeen);
			return cb_touchLastSeen;
		}

		static void n_TouchLastSeen (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Runs the managed override, which can call base.TouchLastSeen to reach the Java
			// implementation.
			__this.TouchLastSeen ();
		}
#pragma warning restore 0169

		static Delegate cb_touchLastSurveyed_ZLjava_lang_Integer_;
#pragma warning disable 0169
		static Delegate GetTouchLastSurveyed_ZLjava_lang_Integer_Handler ()
		{
			if (cb_touchLastSurveyed_ZLjava_lang_Integer_ == null)
				cb_touchLastSurveyed_ZLjava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool, IntPtr>) n_TouchLastSurveyed_ZLjava_lang_Integer_);
			return cb_touchLastSurveyed_ZLjava_lang_Integer_;
		}

		/// <summary>
		/// Parameter order follows the JNI signature (ZLjava/lang/Integer;): the environment, the
		/// Java this, then the bool and the Integer reference.
		/// </summary>
		static void n_TouchLastSurveyed_ZLjava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, bool p0, IntPtr native_p1)
		{
			global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The boxed Integer may be a null reference; it is wrapped without taking ownership,
			// while the bool arrives as a plain value.
			global::Java.Lang.Integer p1 = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_p1, JniHandleOwnership.DoNotTransfer);
			__this.TouchLastSurveyed (p0, p1);
		}
#pragma warning restore 0169

		static Delegate cb_wasRecentlySurveyed;
#pragma warning disable 0169
		static Delegate GetWasRecentlySurveyedHandler ()
		{
			if (cb_wasRecentlySurveyed == null)
				cb_wasRecentlySurveyed = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_WasRecentlySurveyed);
			return cb_wasRecentlySurveyed;
		}

		static bool n_WasRecentlySurveyed (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Utils.PreferencesUtils> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.WasRecentlySurveyed ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='PreferencesUtils']/constructor[@name='PreferencesUtils' and count(parameter)=1 and parameter[1][@type='java.lang.ref.WeakReference']]"
		[Register (".ctor", "(Ljava/lang/ref/WeakReference;)V", "")]
		public unsafe PreferencesUtils (global::Java.Lang.Ref.WeakReference p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips making a Java object when one is already attached, as when the Java side
			// created this object and is activating its managed half.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The WeakReference is the only argument; a null one reaches Java as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Allocation and the constructor call are split so the handle is bound to this
				// managed object before the Java constructor runs and can call back into
				// overrides.
				var __o = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/ref/WeakReference;)V", GetType (), __args);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/ref/WeakReference;)V", this, __args);
			} finally {
				// Keeps the WeakReference wrapper reachable until the Java constructor has
				// finished with its handle.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='PreferencesUtils']/method[@name='getDecline' and count(parameter)=0]"
		public virtual unsafe string Decline {
			[Register ("getDecline", "()Ljava/lang/String;", "GetGetDeclineHandler")]
			get {
				try {
					// On a managed subclass the Java method is called non-virtually, so an
					// override that calls base does not recurse into itself.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getDecline.()Ljava/lang/String;", this, null);
					// Converts the returned Java string to a managed string and releases its local
					// reference.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='PreferencesUtils']/method[@name='isLastSeenSet' and count(parameter)=0]"
		public virtual unsafe bool IsLastSeenSet {
			[Register ("isLastSeenSet", "()Z", "GetIsLastSeenSetHandler")]
			get {
				try {
					bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("isLastSeenSet.()Z", this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='PreferencesUtils']/method[@name='getLastSeen' and count(parameter)=0]"
		public virtual unsafe long LastSeen {
			[Register ("getLastSeen", "()J", "GetGetLastSeenHandler")]
			get {
				try {
					// getLastSeen returns a Java long (JNI signature J), which is read as a 64-bit
					// value with no conversion.
					long __rm = _members.InstanceMethods.InvokeVirtualInt64Method ("getLastSeen.()J", this, null);
					return __rm;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='PreferencesUtils']/method[@name='getResponse' and count(parameter)=0]"
		public virtual unsafe string Response {
			[Register ("getResponse", "()Ljava/lang/String;", "GetGetResponseHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getResponse.()Ljava/lang/String;", this, null);
					// Same conversion as Decline: the Java string is copied and its local
					// reference freed.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='PreferencesUtils']/method[@name='putDecline' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("putDecline", "(Ljava/lang/String;)V", "GetPutDecline_Ljava_lang_String_Handler")]
		public virtual unsafe void PutDecline (string p0)
		{
			// The temporary Java string is created before the try, so the finally block can delete
			// it whether putDecline returns or throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("putDecline.(Ljava/lang/String;)V", this, __args);
			} finally {
				// Deleting the local reference at once keeps looping callers from filling the JNI
				// local reference table.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='PreferencesUtils']/method[@name='putResponse' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("putResponse", "(Ljava/lang/String;)V", "GetPutResponse_Ljava_lang_String_Handler")]
		public virtual unsafe void PutResponse (string p0)
		{
			// Same pattern as PutDecline, aimed at putResponse.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("putResponse.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='PreferencesUtils']/method[@name='touchLastSeen' and count(parameter)=0]"
		[Register ("touchLastSeen", "()V", "GetTouchLastSeenHandler")]
		public virtual unsafe void TouchLastSeen ()
		{
			try {
				// There are no arguments and no result, so no references are created or released
				// here.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("touchLastSeen.()V", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='PreferencesUtils']/method[@name='touchLastSurveyed' and count(parameter)=2 and parameter[1][@type='boolean'] and parameter[2][@type='java.lang.Integer']]"
		[Register ("touchLastSurveyed", "(ZLjava/lang/Integer;)V", "GetTouchLastSurveyed_ZLjava_lang_Integer_Handler")]
		public virtual unsafe void TouchLastSurveyed (bool p0, global::Java.Lang.Integer p1)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The bool goes across as a JNI boolean value; a null Integer goes across as a
				// Java null.
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("touchLastSurveyed.(ZLjava/lang/Integer;)V", this, __args);
			} finally {
				// Only the Integer needs keeping alive, because the bool was copied by value into
				// the argument array.
				GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='PreferencesUtils']/method[@name='wasRecentlySurveyed' and count(parameter)=0]"
		[Register ("wasRecentlySurveyed", "()Z", "GetWasRecentlySurveyedHandler")]
		public virtual unsafe bool WasRecentlySurveyed ()
		{
			try {
				// The result comes entirely from the Java wasRecentlySurveyed method; this wrapper
				// only passes it through.
				bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("wasRecentlySurveyed.()Z", this, null);
				return __rm;
			} finally {
			}
		}

	}
}

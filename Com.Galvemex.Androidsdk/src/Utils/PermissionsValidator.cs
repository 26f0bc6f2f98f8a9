/*
 * Wraps a Java validator object that is built from a WeakReference and answers a yes/no check.
 * Managed calls to Check go out to Java through _members. When a managed subclass overrides Check,
 * Java's calls to check come back through n_Check to that override.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Galvemex.Androidsdk.Utils {
	/// <java-name>com/galvemex/androidsdk/utils/PermissionsValidator</java-name>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/utils/PermissionsValidator", DoNotGenerateAcw=true)]
	public class PermissionsValidator : global::Java.Lang.Object {

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/utils/PermissionsValidator", typeof (PermissionsValidator));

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

		protected PermissionsValidator (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate cb_check;
#pragma warning disable 0169
		static Delegate GetCheckHandler ()
		{
			if (cb_check == null)
				cb_check = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_Check);
			return cb_check;
		}

		static bool n_Check (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the this reference belongs to the Java caller; the
			// lookup returns the managed object bound to that Java instance.
			global::Com.Galvemex.Androidsdk.Utils.PermissionsValidator __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Utils.PermissionsValidator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Check ();
		}
#pragma warning restore 0169

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='PermissionsValidator']/constructor[@name='PermissionsValidator' and count(parameter)=1 and parameter[1][@type='java.lang.ref.WeakReference']]"
		[Register (".ctor", "(Ljava/lang/ref/WeakReference;)V", "")]
		public unsafe PermissionsValidator (global::Java.Lang.Ref.WeakReference p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The WeakReference handle is the only constructor argument; a null one reaches
				// Java as null.
				var __o = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/ref/WeakReference;)V", GetType (), __args);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/ref/WeakReference;)V", this, __args);
			} finally {
				// Keeps the WeakReference wrapper alive until the Java constructor has returned.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='PermissionsValidator']/method[@name='check' and count(parameter)=0]"
		[Register ("check", "()Z", "GetCheckHandler")]
		public virtual unsafe bool Check ()
		{
			try {
				// Calls the Java check method; on a managed subclass the call is made
				// non-virtually, so an override that calls base.Check does not loop back into
				// itself.
				bool __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod ("check.()Z", this, null);
				return __rm;
			} finally {
			}
		}

	}
}

/*
 * Exposes two static Java helpers that return strings: one builds a string from three strings and
 * a long, the other produces a random string. The class is sealed and has only an internal
 * wrapping constructor, so managed code reaches it through these static calls.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Galvemex.Androidsdk.Utils {
	/// <java-name>com/galvemex/androidsdk/utils/SHAUtil</java-name>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/utils/SHAUtil", DoNotGenerateAcw=true)]
	public sealed class SHAUtil : global::Java.Lang.Object {

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/utils/SHAUtil", typeof (SHAUtil));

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

		internal SHAUtil (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='SHAUtil']/method[@name='buildUniqueLink' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='long'] and parameter[4][@type='java.lang.String']]"
		[Register ("buildUniqueLink", "(Ljava/lang/String;Ljava/lang/String;JLjava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string BuildUniqueLink (string p0, string p1, long p2, string p3)
		{
			// All three strings are converted before the call, and each local reference is deleted
			// in the finally block after the Java method returns.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			IntPtr native_p3 = JNIEnv.NewString (p3);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				// The long goes across by value as a JNI long (J), so it needs no conversion or
				// cleanup.
				__args [2] = new JniArgumentValue (p2);
				__args [3] = new JniArgumentValue (native_p3);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("buildUniqueLink.(Ljava/lang/String;Ljava/lang/String;JLjava/lang/String;)Ljava/lang/String;", __args);
				// The result is copied into a managed string and its local reference is released.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
				JNIEnv.DeleteLocalRef (native_p1);
				JNIEnv.DeleteLocalRef (native_p3);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='SHAUtil']/method[@name='randomString' and count(parameter)=0]"
		[Register ("randomString", "()Ljava/lang/String;", "")]
		public static unsafe string RandomString ()
		{
			try {
				// This static call takes no arguments, so null is passed for the argument array.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("randomString.()Ljava/lang/String;", null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

	}
}

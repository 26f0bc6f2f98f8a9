/*
 * Exposes a Java class's build values to C#: six are compile-time constants, which the C# compiler
 * copies into any assembly that uses them, and DEBUG is read from the Java class through JNI. The
 * remaining members tie a managed object to a Java instance through the static _members table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Galvemex.Androidsdk {
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/BuildConfig", DoNotGenerateAcw=true)]
	public sealed partial class BuildConfig : global::Java.Lang.Object {
		/// <java-name>
		/// APPLICATION_ID
		/// </java-name>
		[Obsolete ("deprecated")]
		[global::Android.Runtime.Register ("APPLICATION_ID")]
		public const string ApplicationId = (string) "com.galvemex.androidsdk";
		/// <java-name>
		/// BUILD_TYPE
		/// </java-name>
		[global::Android.Runtime.Register ("BUILD_TYPE")]
		public const string BuildType = (string) "debug";
		/// <java-name>
		/// FLAVOR
		/// </java-name>
		[global::Android.Runtime.Register ("FLAVOR")]
		public const string Flavor = (string) "";
		/// <java-name>
		/// LIBRARY_PACKAGE_NAME
		/// </java-name>
		[global::Android.Runtime.Register ("LIBRARY_PACKAGE_NAME")]
		public const string LibraryPackageName = (string) "com.galvemex.androidsdk";
		/// <java-name>
		/// VERSION_CODE
		/// </java-name>
		[global::Android.Runtime.Register ("VERSION_CODE")]
		public const int VersionCode = (int) 2141;
		/// <java-name>
		/// VERSION_NAME
		/// </java-name>
		[global::Android.Runtime.Register ("VERSION_NAME")]
		public const string VersionName = (string) "2.14.1";
		/// <java-name>
		/// DEBUG
		/// </java-name>
		[global::Android.Runtime.Register ("DEBUG")]
		public static bool Debug {
			get {
				// In "DEBUG.Z", Z is the JNI type descriptor for boolean. Unlike the const fields,
				// this value comes from the Java class on every get.
				const string __id = "DEBUG.Z";
				
				var __v = _members.StaticFields.GetBooleanValue (__id);
				return __v;
			}
		}
		
		internal static new IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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

		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/BuildConfig", typeof (BuildConfig));

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means the Java object already exists and this managed peer is
			// being attached to it, so no second Java instance is created.
			if (Handle != IntPtr.Zero)
				return;
			
			try {
				// Start gets a reference for the runtime type of this, so a managed subclass is
				// built as its own Java class. SetHandle binds that reference to this peer, and
				// Finish completes construction.
				var __r = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}
	}
}

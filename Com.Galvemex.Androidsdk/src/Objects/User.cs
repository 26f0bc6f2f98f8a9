/*
 * Wraps the Java User class as a managed peer, built only around existing Java objects, with no
 * generated Java wrapper.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Galvemex.Androidsdk.Objects {

	// The SDK's account user, passed to GalvemexRemoteClient.Authenticate and SurveyFragment.NewInstance.
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/objects/User", DoNotGenerateAcw=true)]
	public class User : global::Java.Lang.Object {

		/// <summary>
		/// Shared by every User peer: it binds the Java class path to this managed type, and
		/// ThresholdClass and ThresholdType are read from it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/objects/User", typeof (User));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		protected User (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

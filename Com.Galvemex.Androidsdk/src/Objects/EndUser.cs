/*
 * Wraps the Java EndUser class as a managed peer. DoNotGenerateAcw means no Java wrapper class is
 * generated, so every instance is built around a Java object that already exists.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Galvemex.Androidsdk.Objects {

	// The SDK's end user being surveyed, passed to GalvemexRemoteClient.CreateEndUser/UpdateEndUser and SurveyFragment.NewInstance.
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/objects/EndUser", DoNotGenerateAcw=true)]
	public class EndUser : global::Java.Lang.Object {

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/objects/EndUser", typeof (EndUser));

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
		/// Called with a JNI handle created on the Java side; transfer says whether this peer takes
		/// ownership of that reference.
		/// </summary>
		protected EndUser (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

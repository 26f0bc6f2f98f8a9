/*
 * Wraps a Java Score object. A constructor creates the Java object from an int, a string and an
 * int, and every other member forwards one call over JNI through the static _members table and
 * returns the Java result unchanged. The three bool properties and two int methods carry no C#
 * logic, because their answers come from the Java object. The class is sealed, so no C# override
 * can exist, and unlike LocalizedTexts it has no Java-to-C# callbacks.
 */
using Android.Runtime;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.App;
using Android.Content;
using Com.Galvemex.Androidsdk.Objects;
using Java.Interop;
using Java.Lang;
using Android.Graphics;
using System;

namespace Com.Galvemex.Androidsdk.Objects
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Score']"
	[global::Android.Runtime.Register("com/galvemex/androidsdk/objects/Score", DoNotGenerateAcw=true)]
	public sealed class Score : global::Java.Lang.Object
	{
		internal static IntPtr class_ref {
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
		/// Wraps an existing Java Score handle; because it is internal, outside code can only
		/// create a Score through the public constructor.
		/// </summary>
		internal Score (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Score']/constructor[@name='Score' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int']]"
		[Register (".ctor", "(ILjava/lang/String;I)V", "")]
		public unsafe Score (int p0, string p1, int p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object is already attached, so no new one is created.
			if (Handle != IntPtr.Zero)
				return;

			// The string becomes a JNI local reference that the finally block releases after
			// construction, even on failure; the two ints pass by value in the order the signature
			// (ILjava/lang/String;I) gives.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				var __o = _members.InstanceMethods.StartCreateInstance ("(ILjava/lang/String;I)V", GetType (), __args);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(ILjava/lang/String;I)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Score']/method[@name='isDetractor' and count(parameter)=0]"
		public unsafe bool IsDetractor {
			[Register ("isDetractor", "()Z", "GetIsDetractorHandler")]
			get {
				try {
					 // Makes a virtual JNI call and returns the Java boolean as is, so the Java
					 // object alone decides the value.
					 bool __ret = _members.InstanceMethods.InvokeAbstractBooleanMethod ("isDetractor.()Z", this, null);
					return __ret;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Score']/method[@name='isPassive' and count(parameter)=0]"
		public unsafe bool IsPassive {
			[Register ("isPassive", "()Z", "GetIsPassiveHandler")]
			get {
				try {
					 bool __ret = _members.InstanceMethods.InvokeAbstractBooleanMethod ("isPassive.()Z", this, null);
					return __ret;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Score']/method[@name='isPromoter' and count(parameter)=0]"
		public unsafe bool IsPromoter {
			[Register ("isPromoter", "()Z", "GetIsPromoterHandler")]
			get {
				try {
					 bool __ret = _members.InstanceMethods.InvokeAbstractBooleanMethod ("isPromoter.()Z", this, null);
					return __ret;
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Score']/method[@name='maximumScore' and count(parameter)=0]"
		[Register ("maximumScore", "()I", "")]
		public unsafe int MaximumScore ()
		{
			try {
				 // The Java int comes back directly as a C# int, with no range check on this side.
				 int __ret = _members.InstanceMethods.InvokeAbstractInt32Method ("maximumScore.()I", this, null);
				return __ret;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Score']/method[@name='minimumScore' and count(parameter)=0]"
		[Register ("minimumScore", "()I", "")]
		public unsafe int MinimumScore ()
		{
			try {
				 int __ret = _members.InstanceMethods.InvokeAbstractInt32Method ("minimumScore.()I", this, null);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Shared JNI lookup table for the Java Score class; each member here resolves its Java
		/// method through it by "name.signature" strings that must match the Java class exactly.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/objects/Score", typeof (Score));
	}
}

/*
 * Wraps a Java LocalizedTexts object so C# code can read its string values, build one from a
 * JSONObject, and pass it through Android parcels. Each getter calls the matching Java method over
 * JNI through the shared static _members table and turns the returned Java string into a .NET
 * string. Each getter also has a cached delegate and an n_ callback, named in its Register
 * attribute, so that Java calls can reach a C# subclass override of that property. The parcel
 * members and the CREATOR field connect the object to Android's IParcelable contract.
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
using Com.Galvemex.Androidsdk;

namespace Com.Galvemex.Androidsdk.Objects
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']"
	[global::Android.Runtime.Register("com/galvemex/androidsdk/objects/LocalizedTexts", DoNotGenerateAcw=true)]
	public class LocalizedTexts : global::Java.Lang.Object, global::Android.OS.IParcelable
	{

		// Metadata.xml XPath field reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']/field[@name='CREATOR']"
		[Register ("CREATOR")]
		public static IParcelableCreator Creator {
			get {
				// Reads the static Java field CREATOR on every access, with no caching, and wraps
				// the result as IParcelableCreator, taking ownership of the returned local
				// reference.
				return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (_members.StaticFields.GetObjectValue ("CREATOR.Landroid/os/Parcelable$Creator;").Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Handle of the Java class reference, which is owned by _members and lives as long as the
		/// type does, so callers must not delete it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the runtime the Java class and managed type this
		/// wrapper binds, which it compares with an instance's actual type when dispatching calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists, such as the one FromJson returns; transfer says
		/// whether this wrapper takes over the JNI reference or leaves it with the caller.
		/// </summary>
		protected LocalizedTexts (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']/constructor[@name='LocalizedTexts' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe LocalizedTexts () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java object is already attached to this managed peer, so
			// creating a second Java instance must be skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Passing GetType() lets a C# subclass get its own Java peer class instead of the
				// base class; SetHandle sits between the start and finish calls so this object
				// owns the new handle before construction completes.
				var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}


		/// <summary>
		/// Callback delegate for getAnchorLikely, created on first request and then reused, so the
		/// runtime is handed the same delegate each time.
		/// </summary>
		static Delegate cb_getAnchorLikely;
		static Delegate GetGetAnchorLikelyHandler ()
		{
			if (cb_getAnchorLikely == null)
				cb_getAnchorLikely = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAnchorLikely);
			return cb_getAnchorLikely;
		}

		/// <summary>
		/// Runs when Java calls getAnchorLikely on an object backed by C#. It finds the managed
		/// peer without taking ownership of the reference Java passed in, reads the virtual
		/// property so that a subclass override answers, and returns a new Java string built from
		/// the result.
		/// </summary>
		static IntPtr n_GetAnchorLikely (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.AnchorLikely);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']/method[@name='getAnchorLikely' and count(parameter)=0]"
		public virtual unsafe string AnchorLikely {
			[Register ("getAnchorLikely", "()Ljava/lang/String;", "GetGetAnchorLikelyHandler")]
			get {
				try {
					// Calls the Java getter by name and JNI signature; TransferLocalRef makes the
					// conversion release the returned local reference once the .NET string is
					// built.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getAnchorLikely.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getAnchorNotLikely, following the same pattern as the
		/// getAnchorLikely pair.
		/// </summary>
		static Delegate cb_getAnchorNotLikely;
		static Delegate GetGetAnchorNotLikelyHandler ()
		{
			if (cb_getAnchorNotLikely == null)
				cb_getAnchorNotLikely = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAnchorNotLikely);
			return cb_getAnchorNotLikely;
		}

		/// <summary>
		/// Java-to-C# entry for getAnchorNotLikely; the C# property value is returned to Java as a
		/// new string reference.
		/// </summary>
		static IntPtr n_GetAnchorNotLikely (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.AnchorNotLikely);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']/method[@name='getAnchorNotLikely' and count(parameter)=0]"
		public virtual unsafe string AnchorNotLikely {
			[Register ("getAnchorNotLikely", "()Ljava/lang/String;", "GetGetAnchorNotLikelyHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getAnchorNotLikely.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getDismiss, built once on first request.
		/// </summary>
		static Delegate cb_getDismiss;
		static Delegate GetGetDismissHandler ()
		{
			if (cb_getDismiss == null)
				cb_getDismiss = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDismiss);
			return cb_getDismiss;
		}

		static IntPtr n_GetDismiss (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Dismiss);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']/method[@name='getDismiss' and count(parameter)=0]"
		public virtual unsafe string Dismiss {
			[Register ("getDismiss", "()Ljava/lang/String;", "GetGetDismissHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getDismiss.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getEditScore, built once on first request.
		/// </summary>
		static Delegate cb_getEditScore;
		static Delegate GetGetEditScoreHandler ()
		{
			if (cb_getEditScore == null)
				cb_getEditScore = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEditScore);
			return cb_getEditScore;
		}

		static IntPtr n_GetEditScore (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.EditScore);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']/method[@name='getEditScore' and count(parameter)=0]"
		public virtual unsafe string EditScore {
			[Register ("getEditScore", "()Ljava/lang/String;", "GetGetEditScoreHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getEditScore.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getFinalThankYou, built once on first request.
		/// </summary>
		static Delegate cb_getFinalThankYou;
		static Delegate GetGetFinalThankYouHandler ()
		{
			if (cb_getFinalThankYou == null)
				cb_getFinalThankYou = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFinalThankYou);
			return cb_getFinalThankYou;
		}

		static IntPtr n_GetFinalThankYou (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.FinalThankYou);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']/method[@name='getFinalThankYou' and count(parameter)=0]"
		public virtual unsafe string FinalThankYou {
			[Register ("getFinalThankYou", "()Ljava/lang/String;", "GetGetFinalThankYouHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getFinalThankYou.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getFollowupPlaceholder, built once on first request.
		/// </summary>
		static Delegate cb_getFollowupPlaceholder;
		static Delegate GetGetFollowupPlaceholderHandler ()
		{
			if (cb_getFollowupPlaceholder == null)
				cb_getFollowupPlaceholder = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFollowupPlaceholder);
			return cb_getFollowupPlaceholder;
		}

		static IntPtr n_GetFollowupPlaceholder (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.FollowupPlaceholder);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']/method[@name='getFollowupPlaceholder' and count(parameter)=0]"
		public virtual unsafe string FollowupPlaceholder {
			[Register ("getFollowupPlaceholder", "()Ljava/lang/String;", "GetGetFollowupPlaceholderHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getFollowupPlaceholder.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getFollowupQuestion, built once on first request.
		/// </summary>
		static Delegate cb_getFollowupQuestion;
		static Delegate GetGetFollowupQuestionHandler ()
		{
			if (cb_getFollowupQuestion == null)
				cb_getFollowupQuestion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFollowupQuestion);
			return cb_getFollowupQuestion;
		}

		static IntPtr n_GetFollowupQuestion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.FollowupQuestion);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']/method[@name='getFollowupQuestion' and count(parameter)=0]"
		public virtual unsafe string FollowupQuestion {
			[Register ("getFollowupQuestion", "()Ljava/lang/String;", "GetGetFollowupQuestionHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getFollowupQuestion.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getSocialShareDecline, built once on first request.
		/// </summary>
		static Delegate cb_getSocialShareDecline;
		static Delegate GetGetSocialShareDeclineHandler ()
		{
			if (cb_getSocialShareDecline == null)
				cb_getSocialShareDecline = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSocialShareDecline);
			return cb_getSocialShareDecline;
		}

		static IntPtr n_GetSocialShareDecline (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SocialShareDecline);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']/method[@name='getSocialShareDecline' and count(parameter)=0]"
		public virtual unsafe string SocialShareDecline {
			[Register ("getSocialShareDecline", "()Ljava/lang/String;", "GetGetSocialShareDeclineHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getSocialShareDecline.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getSocialShareQuestion, built once on first request.
		/// </summary>
		static Delegate cb_getSocialShareQuestion;
		static Delegate GetGetSocialShareQuestionHandler ()
		{
			if (cb_getSocialShareQuestion == null)
				cb_getSocialShareQuestion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSocialShareQuestion);
			return cb_getSocialShareQuestion;
		}

		static IntPtr n_GetSocialShareQuestion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SocialShareQuestion);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']/method[@name='getSocialShareQuestion' and count(parameter)=0]"
		public virtual unsafe string SocialShareQuestion {
			[Register ("getSocialShareQuestion", "()Ljava/lang/String;", "GetGetSocialShareQuestionHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getSocialShareQuestion.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getSubmit, built once on first request.
		/// </summary>
		static Delegate cb_getSubmit;
		static Delegate GetGetSubmitHandler ()
		{
			if (cb_getSubmit == null)
				cb_getSubmit = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSubmit);
			return cb_getSubmit;
		}

		static IntPtr n_GetSubmit (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Submit);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']/method[@name='getSubmit' and count(parameter)=0]"
		public virtual unsafe string Submit {
			[Register ("getSubmit", "()Ljava/lang/String;", "GetGetSubmitHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getSubmit.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for getSurveyQuestion, built once on first request.
		/// </summary>
		static Delegate cb_getSurveyQuestion;
		static Delegate GetGetSurveyQuestionHandler ()
		{
			if (cb_getSurveyQuestion == null)
				cb_getSurveyQuestion = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSurveyQuestion);
			return cb_getSurveyQuestion;
		}

		static IntPtr n_GetSurveyQuestion (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.SurveyQuestion);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']/method[@name='getSurveyQuestion' and count(parameter)=0]"
		public virtual unsafe string SurveyQuestion {
			[Register ("getSurveyQuestion", "()Ljava/lang/String;", "GetGetSurveyQuestionHandler")]
			get {
				try {
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getSurveyQuestion.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached callback delegate for describeContents; unlike the string getters, its signature
		/// returns a plain int.
		/// </summary>
		static Delegate cb_describeContents;
		static Delegate GetDescribeContentsHandler ()
		{
			if (cb_describeContents == null)
				cb_describeContents = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_DescribeContents);
			return cb_describeContents;
		}

		/// <summary>
		/// Lets a C# subclass override of DescribeContents answer when Android asks the Java
		/// object; the int passes back without conversion.
		/// </summary>
		static int n_DescribeContents (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DescribeContents ();
		}

		[Register ("describeContents", "()I", "GetDescribeContentsHandler")]
		public virtual unsafe int DescribeContents ()
		{
			try {
				 // Returns whatever the Java describeContents reports, unchanged.
				 int __ret = _members.InstanceMethods.InvokeVirtualInt32Method ("describeContents.()I", this, null);
				return __ret;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='LocalizedTexts']/method[@name='fromJson' and count(parameter)=2 and parameter[1][@type='org.json.JSONObject'] and parameter[2][@type='java.lang.String']]"
		[Register ("fromJson", "(Lorg/json/JSONObject;Ljava/lang/String;)Lcom/galvemex/androidsdk/objects/LocalizedTexts;", "")]
		public static unsafe global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts FromJson (global::Org.Json.JSONObject p0, string p1)
		{
			// The string is turned into a JNI local reference up front and deleted in the finally
			// block, so it is released even when the Java call throws.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null JSONObject goes to Java as IntPtr.Zero; the argument order must match the
				// JNI signature, JSONObject first and String second.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("fromJson.(Lorg/json/JSONObject;Ljava/lang/String;)Lcom/galvemex/androidsdk/objects/LocalizedTexts;", __args);
				// The returned local reference is wrapped as LocalizedTexts, and the wrapper takes
				// ownership of it.
				return global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				// Keeps p0 reachable until the Java call has returned, so its handle cannot be
				// released while Java is still using it.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Cached callback delegate for writeToParcel; it takes the Parcel handle and the flags as
		/// a raw int.
		/// </summary>
		static Delegate cb_writeToParcel_Landroid_os_Parcel_I;
		static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler ()
		{
			if (cb_writeToParcel_Landroid_os_Parcel_I == null)
				cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_WriteToParcel_Landroid_os_Parcel_I);
			return cb_writeToParcel_Landroid_os_Parcel_I;
		}

		static void n_WriteToParcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int native_p1)
		{
			global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Parcel reference belongs to the calling JNI frame, so it is wrapped with
			// DoNotTransfer; the int is cast back to ParcelableWriteFlags before dispatching to
			// the virtual WriteToParcel.
			global::Android.OS.Parcel p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.ParcelableWriteFlags p1 = (global::Android.OS.ParcelableWriteFlags) native_p1;
			__this.WriteToParcel (p0, p1);
		}

		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
		public virtual unsafe void WriteToParcel (global::Android.OS.Parcel p0, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags p1)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The flags enum goes to Java as its plain int value.
				__args [1] = new JniArgumentValue ((int) p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("writeToParcel.(Landroid/os/Parcel;I)V", this, __args);
			} finally {
				// Keeps the Parcel wrapper alive until writeToParcel has returned, so its handle
				// stays valid for the whole call.
				GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Shared table of JNI class and member lookups for this Java class. Every call in this
		/// file resolves its Java method or field through it by "name.signature" strings, so those
		/// strings must match the Java class exactly.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/objects/LocalizedTexts", typeof (LocalizedTexts));
	}
}

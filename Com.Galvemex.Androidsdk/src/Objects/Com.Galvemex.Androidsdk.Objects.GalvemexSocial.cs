/*
 * Wraps a Java Parcelable object so managed code can read and write its two string page
 * properties, query two Boolean flags, build an instance from a JSONObject and write an instance
 * to a Parcel. Outgoing calls go through the shared _members table, which resolves Java methods
 * from name-and-signature keys and dispatches them virtually. Each string argument becomes a Java
 * local reference that is freed in a finally block. The static n_ methods and their cached
 * delegates handle the reverse direction, so Java can reach overrides in managed subclasses. The
 * parameterless constructor creates a Java instance only when no handle is already attached.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;


namespace Com.Galvemex.Androidsdk.Objects
{
	/// <summary>
	/// Managed peer for the Java GalvemexSocial class; every member forwards to the Java object
	/// through JNI, so no state is held on the managed side.
	/// </summary>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/objects/GalvemexSocial", DoNotGenerateAcw=true)]
	public class GalvemexSocial : global::Java.Lang.Object, global::Android.OS.IParcelable {

		/// <summary>
		/// Member table shared by the whole class; lookups use keys such as
		/// "getTwitterPage.()Ljava/lang/String;", so a key must match the Java name and signature
		/// exactly for the method to be found.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/objects/GalvemexSocial", typeof (GalvemexSocial));
		/// <summary>
		/// Handle of the Java class itself rather than of any instance, so every instance shares
		/// it.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Calls are dispatched non-virtually against this class only when the runtime type is
		/// exactly GalvemexSocial; subclasses go through virtual dispatch so overrides are honoured.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when wrapping an existing Java object; transfer decides whether this wrapper takes
		/// ownership of javaReference or only borrows it.
		/// </summary>
		protected GalvemexSocial (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Delegates cached by the matching Get...Handler methods below, one for each Java method
		/// that Java can route to a managed override.
		/// </summary>
		static Delegate cb_getFacebookPageId;
		static Delegate cb_setFacebookPageId_Ljava_lang_String_;
		public virtual unsafe string FacebookPageId {
			[Register ("getFacebookPageId", "()Ljava/lang/String;", "GetGetFacebookPageIdHandler")]
			get {
				try {
					// Virtual dispatch lets a Java subclass override of getFacebookPageId take
					// effect; TransferLocalRef hands the returned local reference to GetString,
					// which releases it after copying the text.
					global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getFacebookPageId.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[Register ("setFacebookPageId", "(Ljava/lang/String;)V", "GetSetFacebookPageId_Ljava_lang_String_Handler")]
			set {
				// The value becomes a Java local reference owned by this setter, and the finally
				// block frees it whether or not the Java setter throws.
				IntPtr native_p0 = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setFacebookPageId.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		static Delegate cb_getTwitterPage;
		static Delegate cb_setTwitterPage_Ljava_lang_String_;
		public virtual unsafe string TwitterPage {
			[Register ("getTwitterPage", "()Ljava/lang/String;", "GetGetTwitterPageHandler")]
			get {
				try {
					// Works the same way as the FacebookPageId getter but is bound to
					// getTwitterPage; the returned local reference is released after the copy.
					global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("getTwitterPage.()Ljava/lang/String;", this, null);
					return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			[Register ("setTwitterPage", "(Ljava/lang/String;)V", "GetSetTwitterPage_Ljava_lang_String_Handler")]
			set {
				// Same ownership rule as the FacebookPageId setter: the local string reference is
				// created here and always deleted in the finally block.
				IntPtr native_p0 = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_p0);
					_members.InstanceMethods.InvokeVirtualVoidMethod ("setTwitterPage.(Ljava/lang/String;)V", this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		public static global::Android.OS.IParcelableCreator Creator {
			[Register ("CREATOR")]
			get {
				// Reads the static CREATOR field on every access; Android's Parcelable mechanism
				// uses this creator to rebuild instances from a Parcel, and TransferLocalRef gives
				// the field's local reference to the returned wrapper.
				return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (_members.StaticFields.GetObjectValue ("CREATOR.Landroid/os/Parcelable$Creator;").Handle, JniHandleOwnership.TransferLocalRef);
			} 
		}

		static Delegate cb_describeContents;
		static Delegate cb_isFacebookEnabled;
		static Delegate cb_isTwitterEnabled;
		static Delegate cb_writeToParcel_Landroid_os_Parcel_I;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='GalvemexSocial']/constructor[@name='GalvemexSocial' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe GalvemexSocial () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A wrapper activated from the Java side already has a handle when this runs, so
			// returning here avoids creating a second Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// StartCreateInstance receives GetType() so a managed subclass maps to its own
				// Java type; SetHandle must run before FinishCreateInstance so that the finishing
				// step works on this wrapper's handle.
				var o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

		/// <summary>
		/// Builds the delegate once and caches it; the name of this method appears in the getter's
		/// Register attribute, which connects it to getFacebookPageId.
		/// </summary>
		static Delegate GetGetFacebookPageIdHandler ()
		{
			if (cb_getFacebookPageId == null)
				cb_getFacebookPageId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetFacebookPageId);
			return cb_getFacebookPageId;
		}

		/// <summary>
		/// Java calls this getter entry point; it reads the managed property, which may be
		/// overridden, and returns a new local string reference for Java to own.
		/// </summary>
		static IntPtr n_GetFacebookPageId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.FacebookPageId);
		}

		static Delegate GetSetFacebookPageId_Ljava_lang_String_Handler ()
		{
			if (cb_setFacebookPageId_Ljava_lang_String_ == null)
				cb_setFacebookPageId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetFacebookPageId_Ljava_lang_String_);
			return cb_setFacebookPageId_Ljava_lang_String_;
		}

		static void n_SetFacebookPageId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming string reference belongs to the Java caller, so DoNotTransfer only
			// reads it and does not free it.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.FacebookPageId = p0;
		}

		static Delegate GetGetTwitterPageHandler ()
		{
			if (cb_getTwitterPage == null)
				cb_getTwitterPage = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTwitterPage);
			return cb_getTwitterPage;
		}

		static IntPtr n_GetTwitterPage (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.TwitterPage);
		}

		static Delegate GetSetTwitterPage_Ljava_lang_String_Handler ()
		{
			if (cb_setTwitterPage_Ljava_lang_String_ == null)
				cb_setTwitterPage_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTwitterPage_Ljava_lang_String_);
			return cb_setTwitterPage_Ljava_lang_String_;
		}

		static void n_SetTwitterPage_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Same as the FacebookPageId setter entry point: the text is copied, and the caller
			// keeps its reference.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.TwitterPage = p0;
		}

		static Delegate GetDescribeContentsHandler ()
		{
			if (cb_describeContents == null)
				cb_describeContents = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_DescribeContents);
			return cb_describeContents;
		}

		static int n_DescribeContents (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Returns the managed result unchanged as the JNI int that describeContents expects.
			return __this.DescribeContents ();
		}

		[Register ("describeContents", "()I", "GetDescribeContentsHandler")]
		public virtual unsafe int DescribeContents ()
		{
			try {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("describeContents.()I", this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='GalvemexSocial']/method[@name='fromJson' and count(parameter)=1 and parameter[1][@type='org.json.JSONObject']]"
		[Register ("fromJson", "(Lorg/json/JSONObject;)Lcom/galvemex/androidsdk/objects/GalvemexSocial;", "")]
		public static unsafe global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial FromJson (global::Org.Json.JSONObject p0)
		{
			// Static factory: the JSONObject handle is passed, or zero for null, and the result is
			// wrapped with TransferLocalRef; GC.KeepAlive stops p0 from being collected, and its
			// Java peer released, before the call returns.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("fromJson.(Lorg/json/JSONObject;)Lcom/galvemex/androidsdk/objects/GalvemexSocial;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		static Delegate GetIsFacebookEnabledHandler ()
		{
			if (cb_isFacebookEnabled == null)
				cb_isFacebookEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_IsFacebookEnabled);
			return cb_isFacebookEnabled;
		}

		static IntPtr n_IsFacebookEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The result is a Java Boolean object rather than a primitive, so it goes back to Java
			// as a local handle that the caller takes over.
			return JNIEnv.ToLocalJniHandle (__this.IsFacebookEnabled ());
		}

		[Register ("isFacebookEnabled", "()Ljava/lang/Boolean;", "GetIsFacebookEnabledHandler")]
		public virtual unsafe global::Java.Lang.Boolean IsFacebookEnabled ()
		{
			try {
				// Returns a boxed Java Boolean; callers must allow for null whenever the Java
				// method returns null instead of true or false.
				global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("isFacebookEnabled.()Ljava/lang/Boolean;", this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate GetIsTwitterEnabledHandler ()
		{
			if (cb_isTwitterEnabled == null)
				cb_isTwitterEnabled = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_IsTwitterEnabled);
			return cb_isTwitterEnabled;
		}

		static IntPtr n_IsTwitterEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.IsTwitterEnabled ());
		}

		[Register ("isTwitterEnabled", "()Ljava/lang/Boolean;", "GetIsTwitterEnabledHandler")]
		public virtual unsafe global::Java.Lang.Boolean IsTwitterEnabled ()
		{
			try {
				// Same boxed-Boolean handling as IsFacebookEnabled, bound to isTwitterEnabled.
				global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.InvokeVirtualObjectMethod ("isTwitterEnabled.()Ljava/lang/Boolean;", this, null);
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler ()
		{
			if (cb_writeToParcel_Landroid_os_Parcel_I == null)
				cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_WriteToParcel_Landroid_os_Parcel_I);
			return cb_writeToParcel_Landroid_os_Parcel_I;
		}

		static void n_WriteToParcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int native_p1)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexSocial> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Parcel p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The int flags are cast straight to the enum; for example, 1 becomes
			// ParcelableWriteFlags.ReturnValue, and bits with no named value are kept because enum
			// casts do no checking.
			global::Android.OS.ParcelableWriteFlags p1 = (global::Android.OS.ParcelableWriteFlags) native_p1;
			__this.WriteToParcel (p0, p1);
		}

		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
		public virtual unsafe void WriteToParcel (global::Android.OS.Parcel p0, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags p1)
		{
			try {
				// Two slots: the Parcel handle, or zero for null, then the flags as a plain int;
				// GC.KeepAlive keeps the Parcel wrapper alive until the Java call has finished.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((int) p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("writeToParcel.(Landroid/os/Parcel;I)V", this, __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

	}
}

/*
 * Wraps a Java class from the com.galvemex.androidsdk.objects package as a C# peer that also
 * implements Parcelable, and keeps no instance state on the managed side. Each bound method turns
 * its arguments into JNI values and calls the matching Java method or field through the shared
 * _members table by name and signature, then converts any result back. For each overridable
 * method, a static cb_ field, a handler getter and an n_ callback form the reverse path. Java
 * reaches the n_ method, which finds the managed peer and calls the virtual member, so C#
 * subclasses can override behaviour. Strings, Uris and Parcels cross as JNI handles, with local
 * references created and released around each call.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Galvemex.Androidsdk.Objects
{
    /// <summary>
    /// Maps this type to the named Java class. DoNotGenerateAcw = true means no Java wrapper class
    /// is produced for this type: the Java class already exists and this type only binds it.
    /// IParcelable is satisfied by DescribeContents and WriteToParcel below, which both forward to
    /// Java.
    /// </summary>
    [global::Android.Runtime.Register("com/galvemex/androidsdk/objects/GalvemexCustomThankYou", DoNotGenerateAcw = true)]
    public class GalvemexCustomThankYou : global::Java.Lang.Object, global::Android.OS.IParcelable
    {
        /// <summary>
        /// Caches the JNI-callable delegate for getUniqueByScore. It stays null until the runtime
        /// first asks for the handler, and is reused after that.
        /// </summary>
        static global::System.Delegate? cb_getUniqueByScore;
#pragma warning disable 0169
        /// <summary>
        /// Its name is the connector given in the Register attribute on UniqueByScore. The runtime
        /// calls it when a C# subclass overrides the property, so that Java calls to
        /// getUniqueByScore land in n_GetUniqueByScore instead of the Java body.
        /// </summary>
        static global::System.Delegate GetGetUniqueByScoreHandler()
        {
            // CreateDelegate wraps n_GetUniqueByScore so Java can call it as a native method. The
            // Func shape (env, this) -> bool must match the ()Z descriptor exactly, or the
            // registration would not line up with what Java passes.
            if (cb_getUniqueByScore is null)
                cb_getUniqueByScore = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Func<global::System.IntPtr, global::System.IntPtr, bool>)n_GetUniqueByScore);
            return cb_getUniqueByScore;
        }

        /// <summary>
        /// Java enters here with the JNI environment and a reference to the Java object.
        /// DoNotTransfer finds or creates the managed wrapper without taking ownership of that
        /// reference, which belongs to the calling Java frame.
        /// </summary>
        static bool n_GetUniqueByScore(global::System.IntPtr jnienv, global::System.IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
            // Goes through the virtual property, so a C# override supplies the value that Java
            // receives. Without an override, the getter below calls straight back into the Java
            // implementation.
            return __this.UniqueByScore;
        }
#pragma warning restore 0169

		/// <summary>
		/// Reads the value from the Java object on every access; nothing is cached here, so two
		/// reads can differ if Java changes the value in between.
		/// </summary>
		public virtual unsafe bool UniqueByScore {
			// ()Z is the JNI descriptor: no parameters and a Java boolean result. The third
			// argument names the handler getter that connects overrides.
			[global::Android.Runtime.Register("getUniqueByScore", "()Z", "GetGetUniqueByScoreHandler")]
			get {
				try {
					// Passes a null argument pointer because getUniqueByScore takes no parameters.
					// When the runtime type is a C# subclass, the InvokeVirtual helpers call the
					// Java implementation nonvirtually, so an override that calls
					// base.UniqueByScore reaches Java instead of recursing into itself.
					bool __result = _members.InstanceMethods.InvokeVirtualBooleanMethod ("getUniqueByScore.()Z", this, null);
					return __result;
				} finally {
				}
			}
		}

#pragma warning disable 1591

		/// <summary>
		/// Delegate cache for describeContents, filled on first request by
		/// GetDescribeContentsHandler.
		/// </summary>
		static global::System.Delegate? cb_describeContents;
#pragma warning disable 0169
		static global::System.Delegate GetDescribeContentsHandler()
		{
			if (cb_describeContents is null)
				cb_describeContents = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((global::System.Func<global::System.IntPtr, global::System.IntPtr, int>)n_DescribeContents);
			return cb_describeContents;
		}

		/// <summary>
		/// Java callers of describeContents reach the managed peer through this method. A C#
		/// override of DescribeContents therefore decides the int returned to Java.
		/// </summary>
		static int n_DescribeContents (global::System.IntPtr jnienv, global::System.IntPtr native__this)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			return __this.DescribeContents ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Part of IParcelable, bound to describeContents()I. The result comes from the Java
		/// implementation unless a subclass overrides this method.
		/// </summary>
		[global::Android.Runtime.Register ("describeContents", "()I", "GetDescribeContentsHandler")]
		public virtual unsafe int DescribeContents ()
		{
			try {
				// Same dispatch rule as UniqueByScore: a subclass instance gets the Java body
				// through a nonvirtual call, so calling base from an override does not loop.
				int __result = _members.InstanceMethods.InvokeVirtualInt32Method ("describeContents.()I", this, null);
				return __result;
			} finally {
			}
		}

		/// <summary>
		/// Static factory bound to fromJson. The connector string is empty, so there is no handler
		/// and no way to override it from C#; static calls do not dispatch through the peer.
		/// </summary>
		[global::Android.Runtime.Register ("fromJson", "(Lorg/json/JSONObject;)Lcom/galvemex/androidsdk/objects/GalvemexCustomThankYou;", "")]
		public static unsafe global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou FromJson (global::Org.Json.JSONObject p0)
		{
			// The member key joins the Java name and its JNI descriptor. The L...; forms name
			// org.json.JSONObject as the parameter type and this class as the return type.
			const string __id = "fromJson.(Lorg/json/JSONObject;)Lcom/galvemex/androidsdk/objects/GalvemexCustomThankYou;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null JSONObject is not rejected here; it is passed to Java as a null reference
				// (IntPtr.Zero), and fromJson decides what happens next.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// StaticMethods invokes against the Java class itself, so no instance handle needs
				// to exist before this call.
				global::Java.Interop.JniObjectReference _encodedReference = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// TransferLocalRef lets the wrapper take over the returned local reference. The !
				// only silences nullable analysis and does not check the result, so a null from
				// Java comes back as null.
				return global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou> (_encodedReference.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Keeps p0's managed wrapper reachable until the Java call has returned, so a
				// finalizer cannot release the handle stored in __args while Java is still using
				// it.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Delegate cache for the getCommentInUri callback. The _ILjava_lang_String_I suffix
		/// encodes the (int, String, int) parameter list, which keeps the field name distinct per
		/// signature.
		/// </summary>
		static global::System.Delegate? cb_getCommentInUri_ILjava_lang_String_I;
#pragma warning disable 0169
		/// <summary>
		/// The Func parameters are env, this, then int, string handle and int, in the order Java
		/// passes them. The IntPtr result carries the handle of the returned Boolean.
		/// </summary>
		static global::System.Delegate GetGetCommentInUri_ILjava_lang_String_IHandler()
		{
			if (cb_getCommentInUri_ILjava_lang_String_I is null)
				cb_getCommentInUri_ILjava_lang_String_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Func<global::System.IntPtr, global::System.IntPtr, int, global::System.IntPtr, int, global::System.IntPtr>)n_GetCommentInUri_ILjava_lang_String_I);
			return cb_getCommentInUri_ILjava_lang_String_I;
		}

		/// <summary>
		/// Converts Java arguments to managed ones: the two ints pass through unchanged, and only
		/// the string handle needs conversion.
		/// </summary>
		static global::System.IntPtr n_GetCommentInUri_ILjava_lang_String_I (global::System.IntPtr jnienv, global::System.IntPtr native__this, int p0, global::System.IntPtr native_p1, int p2)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// GetString copies the Java string into a C# string, and a null handle gives null.
			// DoNotTransfer leaves the reference alone, because the caller's frame owns it.
			string? p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a fresh local reference to the Boolean that the override
			// returned, which becomes the Java method's result. A null return becomes a null
			// reference.
			global::System.IntPtr __ret = global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.GetCommentInUri (p0, p1, p2));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns a boxed java.lang.Boolean rather than a primitive, so a caller can see three
		/// outcomes: true, false, or null when Java returns no object.
		/// </summary>
		[global::Android.Runtime.Register ("getCommentInUri", "(ILjava/lang/String;I)Ljava/lang/Boolean;", "GetGetCommentInUri_ILjava_lang_String_IHandler")]
		public virtual unsafe global::Java.Lang.Boolean? GetCommentInUri (int p0, string? p1, int p2)
		{
			// NewString copies p1 into a new Java string local reference, and a null p1 becomes a
			// null reference. The reference is deleted in finally, so it is freed even when the
			// Java call throws.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				// Three JNI argument slots filled in declaration order. The order must match the
				// (ILjava/lang/String;I) descriptor, or Java reads the wrong values.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				global::Java.Interop.JniObjectReference _encodedReference = _members.InstanceMethods.InvokeVirtualObjectMethod ("getCommentInUri.(ILjava/lang/String;I)Ljava/lang/Boolean;", this, __args);
				// TransferLocalRef gives ownership of the returned reference to the Boolean
				// wrapper, so that reference needs no explicit delete here.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (_encodedReference.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees only the argument string created above; the result reference was already
				// taken over by GetObject.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Delegate cache for getEmailInUri, with the same (int, String, int) suffix scheme as
		/// getCommentInUri.
		/// </summary>
		static global::System.Delegate? cb_getEmailInUri_ILjava_lang_String_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily creates the wrapper around n_GetEmailInUri. Its Func shape is identical to the
		/// getCommentInUri handler because the Java signatures match.
		/// </summary>
		static global::System.Delegate GetGetEmailInUri_ILjava_lang_String_IHandler()
		{
			if (cb_getEmailInUri_ILjava_lang_String_I is null)
				cb_getEmailInUri_ILjava_lang_String_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Func<global::System.IntPtr, global::System.IntPtr, int, global::System.IntPtr, int, global::System.IntPtr>)n_GetEmailInUri_ILjava_lang_String_I);
			return cb_getEmailInUri_ILjava_lang_String_I;
		}

		/// <summary>
		/// Reverse path for getEmailInUri. It converts the string argument, calls the virtual
		/// method and returns a new local reference to the Boolean result.
		/// </summary>
		static global::System.IntPtr n_GetEmailInUri_ILjava_lang_String_I (global::System.IntPtr jnienv, global::System.IntPtr native__this, int p0, global::System.IntPtr native_p1, int p2)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::System.IntPtr __ret = global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.GetEmailInUri (p0, p1, p2));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same (int, String, int) -&gt; Boolean shape and argument handling as GetCommentInUri;
		/// only the Java method called differs.
		/// </summary>
		[global::Android.Runtime.Register ("getEmailInUri", "(ILjava/lang/String;I)Ljava/lang/Boolean;", "GetGetEmailInUri_ILjava_lang_String_IHandler")]
		public virtual unsafe global::Java.Lang.Boolean? GetEmailInUri (int p0, string? p1, int p2)
		{
			// Java copy of p1, released in the finally block below.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				global::Java.Interop.JniObjectReference _encodedReference = _members.InstanceMethods.InvokeVirtualObjectMethod ("getEmailInUri.(ILjava/lang/String;I)Ljava/lang/Boolean;", this, __args);
				// The result wrapper owns the returned reference, so a null Java result yields
				// null instead of throwing.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (_encodedReference.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Delegate cache for getFinalThankYouForScore, which unlike the Uri-style getters returns
		/// a Java String.
		/// </summary>
		static global::System.Delegate? cb_getFinalThankYouForScore_ILjava_lang_String_I;
#pragma warning disable 0169
		/// <summary>
		/// Lazily builds the wrapper. The IntPtr return here carries a Java string handle rather
		/// than an object wrapper.
		/// </summary>
		static global::System.Delegate GetGetFinalThankYouForScore_ILjava_lang_String_IHandler()
		{
			if (cb_getFinalThankYouForScore_ILjava_lang_String_I is null)
				cb_getFinalThankYouForScore_ILjava_lang_String_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Func<global::System.IntPtr, global::System.IntPtr, int, global::System.IntPtr, int, global::System.IntPtr>)n_GetFinalThankYouForScore_ILjava_lang_String_I);
			return cb_getFinalThankYouForScore_ILjava_lang_String_I;
		}

		/// <summary>
		/// Reverse path for getFinalThankYouForScore. The override returns a C# string, so the
		/// result is converted back into a Java string before it goes to Java.
		/// </summary>
		static global::System.IntPtr n_GetFinalThankYouForScore_ILjava_lang_String_I (global::System.IntPtr jnienv, global::System.IntPtr native__this, int p0, global::System.IntPtr native_p1, int p2)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// NewString creates a new Java string local reference from the override's result, or a
			// null reference if the override returned null.
			global::System.IntPtr __ret = global::Android.Runtime.JNIEnv.NewString (__this.GetFinalThankYouForScore (p0, p1, p2));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Bound to (ILjava/lang/String;I)Ljava/lang/String;: it takes the same int, string, int
		/// arguments as the Boolean getters but returns text.
		/// </summary>
		[global::Android.Runtime.Register ("getFinalThankYouForScore", "(ILjava/lang/String;I)Ljava/lang/String;", "GetGetFinalThankYouForScore_ILjava_lang_String_IHandler")]
		public virtual unsafe string? GetFinalThankYouForScore (int p0, string? p1, int p2)
		{
			// A null p1 travels as a null Java reference. Either way, the handle is deleted in
			// finally.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				global::Java.Interop.JniObjectReference _encodedReference = _members.InstanceMethods.InvokeVirtualObjectMethod ("getFinalThankYouForScore.(ILjava/lang/String;I)Ljava/lang/String;", this, __args);
				// GetString with TransferLocalRef reads the returned Java string into a C# string
				// and releases that reference. A zero handle gives null.
				return global::Android.Runtime.JNIEnv.GetString (_encodedReference.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Delegate cache for getLinkTextForScore, which shares the string-returning shape of
		/// getFinalThankYouForScore.
		/// </summary>
		static global::System.Delegate? cb_getLinkTextForScore_ILjava_lang_String_I;
#pragma warning disable 0169
		static global::System.Delegate GetGetLinkTextForScore_ILjava_lang_String_IHandler()
		{
			if (cb_getLinkTextForScore_ILjava_lang_String_I is null)
				cb_getLinkTextForScore_ILjava_lang_String_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Func<global::System.IntPtr, global::System.IntPtr, int, global::System.IntPtr, int, global::System.IntPtr>)n_GetLinkTextForScore_ILjava_lang_String_I);
			return cb_getLinkTextForScore_ILjava_lang_String_I;
		}

		/// <summary>
		/// Converts the Java string argument, calls the virtual GetLinkTextForScore and hands the
		/// result back as a new Java string.
		/// </summary>
		static global::System.IntPtr n_GetLinkTextForScore_ILjava_lang_String_I (global::System.IntPtr jnienv, global::System.IntPtr native__this, int p0, global::System.IntPtr native_p1, int p2)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::System.IntPtr __ret = global::Android.Runtime.JNIEnv.NewString (__this.GetLinkTextForScore (p0, p1, p2));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same argument marshalling and string result handling as GetFinalThankYouForScore,
		/// calling getLinkTextForScore instead.
		/// </summary>
		[global::Android.Runtime.Register ("getLinkTextForScore", "(ILjava/lang/String;I)Ljava/lang/String;", "GetGetLinkTextForScore_ILjava_lang_String_IHandler")]
		public virtual unsafe string? GetLinkTextForScore (int p0, string? p1, int p2)
		{
			// Temporary Java copy of p1, deleted in finally after the call.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				global::Java.Interop.JniObjectReference _encodedReference = _members.InstanceMethods.InvokeVirtualObjectMethod ("getLinkTextForScore.(ILjava/lang/String;I)Ljava/lang/String;", this, __args);
				// Converts the returned Java string and releases its reference in one step.
				return global::Android.Runtime.JNIEnv.GetString (_encodedReference.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Delegate cache for getLinkUri, the only one of these three-argument getters that returns
		/// an android.net.Uri.
		/// </summary>
		static global::System.Delegate? cb_getLinkUri_ILjava_lang_String_I;
#pragma warning disable 0169
		/// <summary>
		/// Builds the (env, this, int, string handle, int) -&gt; handle wrapper for n_GetLinkUri on
		/// first request.
		/// </summary>
		static global::System.Delegate GetGetLinkUri_ILjava_lang_String_IHandler()
		{
			if (cb_getLinkUri_ILjava_lang_String_I is null)
				cb_getLinkUri_ILjava_lang_String_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Func<global::System.IntPtr, global::System.IntPtr, int, global::System.IntPtr, int, global::System.IntPtr>)n_GetLinkUri_ILjava_lang_String_I);
			return cb_getLinkUri_ILjava_lang_String_I;
		}

		/// <summary>
		/// Reverse path for getLinkUri: the override returns an Android.Net.Uri wrapper, and its
		/// underlying Java object is handed back to Java.
		/// </summary>
		static global::System.IntPtr n_GetLinkUri_ILjava_lang_String_I (global::System.IntPtr jnienv, global::System.IntPtr native__this, int p0, global::System.IntPtr native_p1, int p2)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a new local reference to the same Java Uri object the
			// wrapper refers to, or a null reference when the override returns null.
			global::System.IntPtr __ret = global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.GetLinkUri (p0, p1, p2));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Returns the Java Uri as its Android.Net.Uri wrapper. The result is null when Java
		/// returns null.
		/// </summary>
		[global::Android.Runtime.Register ("getLinkUri", "(ILjava/lang/String;I)Landroid/net/Uri;", "GetGetLinkUri_ILjava_lang_String_IHandler")]
		public virtual unsafe global::Android.Net.Uri? GetLinkUri (int p0, string? p1, int p2)
		{
			// Temporary Java string for p1; as in the other getters, it is freed in finally
			// whether or not the call succeeds.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				global::Java.Interop.JniObjectReference _encodedReference = _members.InstanceMethods.InvokeVirtualObjectMethod ("getLinkUri.(ILjava/lang/String;I)Landroid/net/Uri;", this, __args);
				// GetObject with TransferLocalRef wraps the returned Uri and takes over its local
				// reference.
				return global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (_encodedReference.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Delegate cache for getScoreInUri, another (int, String, int) -&gt; Boolean method.
		/// </summary>
		static global::System.Delegate? cb_getScoreInUri_ILjava_lang_String_I;
#pragma warning disable 0169
		/// <summary>
		/// Created on first use, just like the getCommentInUri and getEmailInUri handlers.
		/// </summary>
		static global::System.Delegate GetGetScoreInUri_ILjava_lang_String_IHandler()
		{
			if (cb_getScoreInUri_ILjava_lang_String_I is null)
				cb_getScoreInUri_ILjava_lang_String_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Func<global::System.IntPtr, global::System.IntPtr, int, global::System.IntPtr, int, global::System.IntPtr>)n_GetScoreInUri_ILjava_lang_String_I);
			return cb_getScoreInUri_ILjava_lang_String_I;
		}

		/// <summary>
		/// Reverse path for getScoreInUri, following the same conversion steps as
		/// n_GetCommentInUri_ILjava_lang_String_I.
		/// </summary>
		static global::System.IntPtr n_GetScoreInUri_ILjava_lang_String_I (global::System.IntPtr jnienv, global::System.IntPtr native__this, int p0, global::System.IntPtr native_p1, int p2)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::System.IntPtr __ret = global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.GetScoreInUri (p0, p1, p2));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Like GetCommentInUri and GetEmailInUri, it returns a nullable java.lang.Boolean, so
		/// callers must handle null as well as true and false.
		/// </summary>
		[global::Android.Runtime.Register ("getScoreInUri", "(ILjava/lang/String;I)Ljava/lang/Boolean;", "GetGetScoreInUri_ILjava_lang_String_IHandler")]
		public virtual unsafe global::Java.Lang.Boolean? GetScoreInUri (int p0, string? p1, int p2)
		{
			// Java copy of p1, released in finally.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				global::Java.Interop.JniObjectReference _encodedReference = _members.InstanceMethods.InvokeVirtualObjectMethod ("getScoreInUri.(ILjava/lang/String;I)Ljava/lang/Boolean;", this, __args);
				// Wraps the returned Boolean reference; a null Java result stays null.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Boolean> (_encodedReference.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Delegate cache for getTextForScore, the last of the (int, String, int) getters, which
		/// returns text.
		/// </summary>
		static global::System.Delegate? cb_getTextForScore_ILjava_lang_String_I;
#pragma warning disable 0169
		static global::System.Delegate GetGetTextForScore_ILjava_lang_String_IHandler()
		{
			if (cb_getTextForScore_ILjava_lang_String_I is null)
				cb_getTextForScore_ILjava_lang_String_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Func<global::System.IntPtr, global::System.IntPtr, int, global::System.IntPtr, int, global::System.IntPtr>)n_GetTextForScore_ILjava_lang_String_I);
			return cb_getTextForScore_ILjava_lang_String_I;
		}

		/// <summary>
		/// Reverse path for getTextForScore: the string argument is converted in, and the C# string
		/// result is converted back into a Java string.
		/// </summary>
		static global::System.IntPtr n_GetTextForScore_ILjava_lang_String_I (global::System.IntPtr jnienv, global::System.IntPtr native__this, int p0, global::System.IntPtr native_p1, int p2)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// New Java string built from the override's result and returned to Java as the
			// method's value.
			global::System.IntPtr __ret = global::Android.Runtime.JNIEnv.NewString (__this.GetTextForScore (p0, p1, p2));
			return __ret;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same marshalling as GetFinalThankYouForScore and GetLinkTextForScore, calling
		/// getTextForScore.
		/// </summary>
		[global::Android.Runtime.Register ("getTextForScore", "(ILjava/lang/String;I)Ljava/lang/String;", "GetGetTextForScore_ILjava_lang_String_IHandler")]
		public virtual unsafe string? GetTextForScore (int p0, string? p1, int p2)
		{
			// Temporary Java string for p1, deleted in finally.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				__args [2] = new JniArgumentValue (p2);
				global::Java.Interop.JniObjectReference _encodedReference = _members.InstanceMethods.InvokeVirtualObjectMethod ("getTextForScore.(ILjava/lang/String;I)Ljava/lang/String;", this, __args);
				// Reads and releases the returned Java string; a null handle gives a null C#
				// string.
				return global::Android.Runtime.JNIEnv.GetString (_encodedReference.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		/// <summary>
		/// Delegate cache for setCommentInUrl. Setters use an Action rather than a Func because the
		/// Java methods return void.
		/// </summary>
		static global::System.Delegate? cb_setCommentInUrl_Z;
#pragma warning disable 0169
		/// <summary>
		/// Builds the (env, this, bool) wrapper for n_SetCommentInUrl_Z. The bool matches the Z in
		/// the (Z)V descriptor.
		/// </summary>
		static global::System.Delegate GetSetCommentInUrl_ZHandler()
		{
			if (cb_setCommentInUrl_Z is null)
				cb_setCommentInUrl_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, bool>)n_SetCommentInUrl_Z);
			return cb_setCommentInUrl_Z;
		}

		/// <summary>
		/// JNI delivers the jboolean as a C# bool, so the value is passed to the virtual setter
		/// without any conversion step.
		/// </summary>
		static void n_SetCommentInUrl_Z(global::System.IntPtr jnienv, global::System.IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetCommentInUrl(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Bound to (Z)V: one boolean in and nothing out. The managed side keeps no copy, so the
		/// flag lives only in the Java object.
		/// </summary>
		[global::Android.Runtime.Register("setCommentInUrl", "(Z)V", "GetSetCommentInUrl_ZHandler")]
		public virtual unsafe void SetCommentInUrl(bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A primitive bool needs no local reference, so there is nothing to release
				// afterwards.
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setCommentInUrl.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for setDetractorCommentInUrl, another boolean setter with the (Z)V shape.
		/// </summary>
		static global::System.Delegate? cb_setDetractorCommentInUrl_Z;
#pragma warning disable 0169
		static global::System.Delegate GetSetDetractorCommentInUrl_ZHandler()
		{
			if (cb_setDetractorCommentInUrl_Z is null)
				cb_setDetractorCommentInUrl_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, bool>)n_SetDetractorCommentInUrl_Z);
			return cb_setDetractorCommentInUrl_Z;
		}

		/// <summary>
		/// Reverse path for setDetractorCommentInUrl: it finds the peer and forwards the bool to
		/// the virtual setter.
		/// </summary>
		static void n_SetDetractorCommentInUrl_Z(global::System.IntPtr jnienv, global::System.IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetDetractorCommentInUrl(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same one-boolean forwarding as SetCommentInUrl, calling setDetractorCommentInUrl on the
		/// Java object.
		/// </summary>
		[global::Android.Runtime.Register("setDetractorCommentInUrl", "(Z)V", "GetSetDetractorCommentInUrl_ZHandler")]
		public virtual unsafe void SetDetractorCommentInUrl(bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDetractorCommentInUrl.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for setDetractorEmailInUrl; it follows the boolean setter pattern.
		/// </summary>
		static global::System.Delegate? cb_setDetractorEmailInUrl_Z;
#pragma warning disable 0169
		static global::System.Delegate GetSetDetractorEmailInUrl_ZHandler()
		{
			if (cb_setDetractorEmailInUrl_Z is null)
				cb_setDetractorEmailInUrl_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, bool>)n_SetDetractorEmailInUrl_Z);
			return cb_setDetractorEmailInUrl_Z;
		}

		/// <summary>
		/// Java's entry into an overridden SetDetractorEmailInUrl; the bool passes through
		/// unchanged.
		/// </summary>
		static void n_SetDetractorEmailInUrl_Z(global::System.IntPtr jnienv, global::System.IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetDetractorEmailInUrl(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards the boolean to setDetractorEmailInUrl. No value is kept on the managed side.
		/// </summary>
		[global::Android.Runtime.Register("setDetractorEmailInUrl", "(Z)V", "GetSetDetractorEmailInUrl_ZHandler")]
		public virtual unsafe void SetDetractorEmailInUrl(bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDetractorEmailInUrl.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for setDetractorFinalThankYou, the first of the single-String setters.
		/// </summary>
		static global::System.Delegate? cb_setDetractorFinalThankYou_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Action shape (env, this, string handle): the string arrives as a raw JNI reference and
		/// is converted inside n_SetDetractorFinalThankYou_Ljava_lang_String_.
		/// </summary>
		static global::System.Delegate GetSetDetractorFinalThankYou_Ljava_lang_String_Handler()
		{
			if (cb_setDetractorFinalThankYou_Ljava_lang_String_ is null)
				cb_setDetractorFinalThankYou_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetDetractorFinalThankYou_Ljava_lang_String_);
			return cb_setDetractorFinalThankYou_Ljava_lang_String_;
		}

		/// <summary>
		/// Reverse path for setDetractorFinalThankYou: it converts the incoming Java string and
		/// calls the virtual setter.
		/// </summary>
		static void n_SetDetractorFinalThankYou_Ljava_lang_String_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// The caller owns the string reference (DoNotTransfer), so this copies the text
			// without deleting the handle; a null handle gives null.
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetDetractorFinalThankYou(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Bound to (Ljava/lang/String;)V: one Java String in and nothing out.
		/// </summary>
		[global::Android.Runtime.Register("setDetractorFinalThankYou", "(Ljava/lang/String;)V", "GetSetDetractorFinalThankYou_Ljava_lang_String_Handler")]
		public virtual unsafe void SetDetractorFinalThankYou(string? p0)
		{
			// NewString makes a Java string local reference from p0, or a null reference when p0
			// is null. The finally block deletes it after the call.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDetractorFinalThankYou.(Ljava/lang/String;)V", this, __args);
			} finally {
				// Releases the argument reference even if InvokeVirtualVoidMethod throws, so
				// repeated calls do not pile up local references in this JNI frame.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for setDetractorLinkText, with the same single-String setter shape.
		/// </summary>
		static global::System.Delegate? cb_setDetractorLinkText_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetSetDetractorLinkText_Ljava_lang_String_Handler()
		{
			if (cb_setDetractorLinkText_Ljava_lang_String_ is null)
				cb_setDetractorLinkText_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetDetractorLinkText_Ljava_lang_String_);
			return cb_setDetractorLinkText_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string argument and forwards it to the virtual SetDetractorLinkText.
		/// </summary>
		static void n_SetDetractorLinkText_Ljava_lang_String_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetDetractorLinkText(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same string marshalling as SetDetractorFinalThankYou, calling setDetractorLinkText.
		/// </summary>
		[global::Android.Runtime.Register("setDetractorLinkText", "(Ljava/lang/String;)V", "GetSetDetractorLinkText_Ljava_lang_String_Handler")]
		public virtual unsafe void SetDetractorLinkText(string? p0)
		{
			// Temporary Java string, freed in finally.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDetractorLinkText.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for setDetractorLinkUri, the first of the setters that take an
		/// android.net.Uri.
		/// </summary>
		static global::System.Delegate? cb_setDetractorLinkUri_Landroid_net_Uri_;
#pragma warning disable 0169
		/// <summary>
		/// Action shape (env, this, Uri handle). The handle is wrapped as Android.Net.Uri inside
		/// the n_ method.
		/// </summary>
		static global::System.Delegate GetSetDetractorLinkUri_Landroid_net_Uri_Handler()
		{
			if (cb_setDetractorLinkUri_Landroid_net_Uri_ is null)
				cb_setDetractorLinkUri_Landroid_net_Uri_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetDetractorLinkUri_Landroid_net_Uri_);
			return cb_setDetractorLinkUri_Landroid_net_Uri_;
		}

		/// <summary>
		/// Reverse path for setDetractorLinkUri: the incoming Uri reference is wrapped and passed
		/// to the virtual setter.
		/// </summary>
		static void n_SetDetractorLinkUri_Landroid_net_Uri_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// GetObject with DoNotTransfer wraps the caller's Uri reference without taking
			// ownership, and a null reference gives null.
			global::Android.Net.Uri? p0 = global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetDetractorLinkUri(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Bound to (Landroid/net/Uri;)V. The Uri is passed by its existing Java handle, so no new
		/// reference is created or deleted here.
		/// </summary>
		[global::Android.Runtime.Register("setDetractorLinkUri", "(Landroid/net/Uri;)V", "GetSetDetractorLinkUri_Landroid_net_Uri_Handler")]
		public virtual unsafe void SetDetractorLinkUri(global::Android.Net.Uri? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null Uri is sent as a null Java reference; otherwise the wrapper's handle is
				// used directly.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDetractorLinkUri.(Landroid/net/Uri;)V", this, __args);
			} finally {
				// Keeps the Uri wrapper alive until Java has finished with its handle, since only
				// the raw IntPtr sits in __args.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Delegate cache for setDetractorScoreInUrl, the last Detractor boolean setter.
		/// </summary>
		static global::System.Delegate? cb_setDetractorScoreInUrl_Z;
#pragma warning disable 0169
		static global::System.Delegate GetSetDetractorScoreInUrl_ZHandler()
		{
			if (cb_setDetractorScoreInUrl_Z is null)
				cb_setDetractorScoreInUrl_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, bool>)n_SetDetractorScoreInUrl_Z);
			return cb_setDetractorScoreInUrl_Z;
		}

		/// <summary>
		/// Forwards the Java boolean to the virtual SetDetractorScoreInUrl.
		/// </summary>
		static void n_SetDetractorScoreInUrl_Z(global::System.IntPtr jnienv, global::System.IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetDetractorScoreInUrl(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// One-boolean setter calling setDetractorScoreInUrl; it follows the same pattern as
		/// SetCommentInUrl.
		/// </summary>
		[global::Android.Runtime.Register("setDetractorScoreInUrl", "(Z)V", "GetSetDetractorScoreInUrl_ZHandler")]
		public virtual unsafe void SetDetractorScoreInUrl(bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDetractorScoreInUrl.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for setDetractorText, a single-String setter.
		/// </summary>
		static global::System.Delegate? cb_setDetractorText_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetSetDetractorText_Ljava_lang_String_Handler()
		{
			if (cb_setDetractorText_Ljava_lang_String_ is null)
				cb_setDetractorText_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetDetractorText_Ljava_lang_String_);
			return cb_setDetractorText_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string argument and calls the virtual SetDetractorText.
		/// </summary>
		static void n_SetDetractorText_Ljava_lang_String_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetDetractorText(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same marshalling as SetDetractorFinalThankYou, calling setDetractorText.
		/// </summary>
		[global::Android.Runtime.Register("setDetractorText", "(Ljava/lang/String;)V", "GetSetDetractorText_Ljava_lang_String_Handler")]
		public virtual unsafe void SetDetractorText(string? p0)
		{
			// Java copy of p0, released in finally.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setDetractorText.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for setEmailInUrl, a boolean setter without a Detractor, Passive or
		/// Promoter prefix.
		/// </summary>
		static global::System.Delegate? cb_setEmailInUrl_Z;
#pragma warning disable 0169
		static global::System.Delegate GetSetEmailInUrl_ZHandler()
		{
			if (cb_setEmailInUrl_Z is null)
				cb_setEmailInUrl_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, bool>)n_SetEmailInUrl_Z);
			return cb_setEmailInUrl_Z;
		}

		/// <summary>
		/// Reverse path for setEmailInUrl; the bool passes through unchanged.
		/// </summary>
		static void n_SetEmailInUrl_Z(global::System.IntPtr jnienv, global::System.IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetEmailInUrl(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards one boolean to setEmailInUrl on the Java object.
		/// </summary>
		[global::Android.Runtime.Register("setEmailInUrl", "(Z)V", "GetSetEmailInUrl_ZHandler")]
		public virtual unsafe void SetEmailInUrl(bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setEmailInUrl.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for setFinalThankYou, a single-String setter.
		/// </summary>
		static global::System.Delegate? cb_setFinalThankYou_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetSetFinalThankYou_Ljava_lang_String_Handler()
		{
			if (cb_setFinalThankYou_Ljava_lang_String_ is null)
				cb_setFinalThankYou_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetFinalThankYou_Ljava_lang_String_);
			return cb_setFinalThankYou_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string and forwards it to the virtual SetFinalThankYou.
		/// </summary>
		static void n_SetFinalThankYou_Ljava_lang_String_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetFinalThankYou(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls setFinalThankYou with a temporary Java copy of p0.
		/// </summary>
		[global::Android.Runtime.Register("setFinalThankYou", "(Ljava/lang/String;)V", "GetSetFinalThankYou_Ljava_lang_String_Handler")]
		public virtual unsafe void SetFinalThankYou(string? p0)
		{
			// The Java string created here is deleted in finally.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setFinalThankYou.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for setLinkText.
		/// </summary>
		static global::System.Delegate? cb_setLinkText_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetSetLinkText_Ljava_lang_String_Handler()
		{
			if (cb_setLinkText_Ljava_lang_String_ is null)
				cb_setLinkText_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetLinkText_Ljava_lang_String_);
			return cb_setLinkText_Ljava_lang_String_;
		}

		/// <summary>
		/// Reverse path for setLinkText: the string handle is converted into a C# string before the
		/// virtual call.
		/// </summary>
		static void n_SetLinkText_Ljava_lang_String_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetLinkText(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same string setter marshalling, calling setLinkText.
		/// </summary>
		[global::Android.Runtime.Register("setLinkText", "(Ljava/lang/String;)V", "GetSetLinkText_Ljava_lang_String_Handler")]
		public virtual unsafe void SetLinkText(string? p0)
		{
			// Temporary Java string, freed after the call in finally.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setLinkText.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for setLinkUri, a Uri setter without a prefix.
		/// </summary>
		static global::System.Delegate? cb_setLinkUri_Landroid_net_Uri_;
#pragma warning disable 0169
		static global::System.Delegate GetSetLinkUri_Landroid_net_Uri_Handler()
		{
			if (cb_setLinkUri_Landroid_net_Uri_ is null)
				cb_setLinkUri_Landroid_net_Uri_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetLinkUri_Landroid_net_Uri_);
			return cb_setLinkUri_Landroid_net_Uri_;
		}

		/// <summary>
		/// Wraps the caller-owned Uri reference and forwards it to the virtual SetLinkUri.
		/// </summary>
		static void n_SetLinkUri_Landroid_net_Uri_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Android.Net.Uri? p0 = global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetLinkUri(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the Uri by its existing handle to setLinkUri. A null Uri becomes a null
		/// reference.
		/// </summary>
		[global::Android.Runtime.Register("setLinkUri", "(Landroid/net/Uri;)V", "GetSetLinkUri_Landroid_net_Uri_Handler")]
		public virtual unsafe void SetLinkUri(global::Android.Net.Uri? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setLinkUri.(Landroid/net/Uri;)V", this, __args);
			} finally {
				// Holds the Uri wrapper reachable until the Java call returns.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Delegate cache for setPassiveCommentInUrl, the first of the Passive boolean setters.
		/// </summary>
		static global::System.Delegate? cb_setPassiveCommentInUrl_Z;
#pragma warning disable 0169
		static global::System.Delegate GetSetPassiveCommentInUrl_ZHandler()
		{
			if (cb_setPassiveCommentInUrl_Z is null)
				cb_setPassiveCommentInUrl_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, bool>)n_SetPassiveCommentInUrl_Z);
			return cb_setPassiveCommentInUrl_Z;
		}

		/// <summary>
		/// Forwards the Java boolean to the virtual SetPassiveCommentInUrl.
		/// </summary>
		static void n_SetPassiveCommentInUrl_Z(global::System.IntPtr jnienv, global::System.IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetPassiveCommentInUrl(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// One-boolean setter calling setPassiveCommentInUrl.
		/// </summary>
		[global::Android.Runtime.Register("setPassiveCommentInUrl", "(Z)V", "GetSetPassiveCommentInUrl_ZHandler")]
		public virtual unsafe void SetPassiveCommentInUrl(bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPassiveCommentInUrl.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for setPassiveEmailInUrl.
		/// </summary>
		static global::System.Delegate? cb_setPassiveEmailInUrl_Z;
#pragma warning disable 0169
		static global::System.Delegate GetSetPassiveEmailInUrl_ZHandler()
		{
			if (cb_setPassiveEmailInUrl_Z is null)
				cb_setPassiveEmailInUrl_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, bool>)n_SetPassiveEmailInUrl_Z);
			return cb_setPassiveEmailInUrl_Z;
		}

		/// <summary>
		/// Reverse path for setPassiveEmailInUrl; the bool passes through unchanged.
		/// </summary>
		static void n_SetPassiveEmailInUrl_Z(global::System.IntPtr jnienv, global::System.IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetPassiveEmailInUrl(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards one boolean to setPassiveEmailInUrl.
		/// </summary>
		[global::Android.Runtime.Register("setPassiveEmailInUrl", "(Z)V", "GetSetPassiveEmailInUrl_ZHandler")]
		public virtual unsafe void SetPassiveEmailInUrl(bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPassiveEmailInUrl.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for setPassiveFinalThankYou, a single-String setter.
		/// </summary>
		static global::System.Delegate? cb_setPassiveFinalThankYou_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetSetPassiveFinalThankYou_Ljava_lang_String_Handler()
		{
			if (cb_setPassiveFinalThankYou_Ljava_lang_String_ is null)
				cb_setPassiveFinalThankYou_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetPassiveFinalThankYou_Ljava_lang_String_);
			return cb_setPassiveFinalThankYou_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the incoming Java string and calls the virtual SetPassiveFinalThankYou.
		/// </summary>
		static void n_SetPassiveFinalThankYou_Ljava_lang_String_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetPassiveFinalThankYou(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// String setter calling setPassiveFinalThankYou with a temporary Java copy of p0.
		/// </summary>
		[global::Android.Runtime.Register("setPassiveFinalThankYou", "(Ljava/lang/String;)V", "GetSetPassiveFinalThankYou_Ljava_lang_String_Handler")]
		public virtual unsafe void SetPassiveFinalThankYou(string? p0)
		{
			// Deleted in finally after the call, whether or not it throws.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPassiveFinalThankYou.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for setPassiveLinkText.
		/// </summary>
		static global::System.Delegate? cb_setPassiveLinkText_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetSetPassiveLinkText_Ljava_lang_String_Handler()
		{
			if (cb_setPassiveLinkText_Ljava_lang_String_ is null)
				cb_setPassiveLinkText_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetPassiveLinkText_Ljava_lang_String_);
			return cb_setPassiveLinkText_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string argument for the virtual SetPassiveLinkText.
		/// </summary>
		static void n_SetPassiveLinkText_Ljava_lang_String_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetPassiveLinkText(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Same string marshalling as the other text setters, calling setPassiveLinkText.
		/// </summary>
		[global::Android.Runtime.Register("setPassiveLinkText", "(Ljava/lang/String;)V", "GetSetPassiveLinkText_Ljava_lang_String_Handler")]
		public virtual unsafe void SetPassiveLinkText(string? p0)
		{
			// Temporary Java string for p0.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPassiveLinkText.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for setPassiveLinkUri.
		/// </summary>
		static global::System.Delegate? cb_setPassiveLinkUri_Landroid_net_Uri_;
#pragma warning disable 0169
		static global::System.Delegate GetSetPassiveLinkUri_Landroid_net_Uri_Handler()
		{
			if (cb_setPassiveLinkUri_Landroid_net_Uri_ is null)
				cb_setPassiveLinkUri_Landroid_net_Uri_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetPassiveLinkUri_Landroid_net_Uri_);
			return cb_setPassiveLinkUri_Landroid_net_Uri_;
		}

		/// <summary>
		/// Wraps the caller's Uri reference without taking ownership and forwards it to
		/// SetPassiveLinkUri.
		/// </summary>
		static void n_SetPassiveLinkUri_Landroid_net_Uri_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Android.Net.Uri? p0 = global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetPassiveLinkUri(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the Uri handle to setPassiveLinkUri, or a null reference for a null Uri.
		/// </summary>
		[global::Android.Runtime.Register("setPassiveLinkUri", "(Landroid/net/Uri;)V", "GetSetPassiveLinkUri_Landroid_net_Uri_Handler")]
		public virtual unsafe void SetPassiveLinkUri(global::Android.Net.Uri? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPassiveLinkUri.(Landroid/net/Uri;)V", this, __args);
			} finally {
				// Keeps p0's wrapper alive across the Java call.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Delegate cache for setPassiveScoreInUrl.
		/// </summary>
		static global::System.Delegate? cb_setPassiveScoreInUrl_Z;
#pragma warning disable 0169
		static global::System.Delegate GetSetPassiveScoreInUrl_ZHandler()
		{
			if (cb_setPassiveScoreInUrl_Z is null)
				cb_setPassiveScoreInUrl_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, bool>)n_SetPassiveScoreInUrl_Z);
			return cb_setPassiveScoreInUrl_Z;
		}

		/// <summary>
		/// Forwards the Java boolean to the virtual SetPassiveScoreInUrl.
		/// </summary>
		static void n_SetPassiveScoreInUrl_Z(global::System.IntPtr jnienv, global::System.IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetPassiveScoreInUrl(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// One-boolean setter calling setPassiveScoreInUrl.
		/// </summary>
		[global::Android.Runtime.Register("setPassiveScoreInUrl", "(Z)V", "GetSetPassiveScoreInUrl_ZHandler")]
		public virtual unsafe void SetPassiveScoreInUrl(bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPassiveScoreInUrl.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for setPassiveText.
		/// </summary>
		static global::System.Delegate? cb_setPassiveText_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetSetPassiveText_Ljava_lang_String_Handler()
		{
			if (cb_setPassiveText_Ljava_lang_String_ is null)
				cb_setPassiveText_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetPassiveText_Ljava_lang_String_);
			return cb_setPassiveText_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string and calls the virtual SetPassiveText.
		/// </summary>
		static void n_SetPassiveText_Ljava_lang_String_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetPassiveText(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// String setter calling setPassiveText.
		/// </summary>
		[global::Android.Runtime.Register("setPassiveText", "(Ljava/lang/String;)V", "GetSetPassiveText_Ljava_lang_String_Handler")]
		public virtual unsafe void SetPassiveText(string? p0)
		{
			// Java copy of p0, freed in finally.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPassiveText.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for setPromoterCommentInUrl, the first of the Promoter boolean setters.
		/// </summary>
		static global::System.Delegate? cb_setPromoterCommentInUrl_Z;
#pragma warning disable 0169
		static global::System.Delegate GetSetPromoterCommentInUrl_ZHandler()
		{
			if (cb_setPromoterCommentInUrl_Z is null)
				cb_setPromoterCommentInUrl_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, bool>)n_SetPromoterCommentInUrl_Z);
			return cb_setPromoterCommentInUrl_Z;
		}

		/// <summary>
		/// Reverse path for setPromoterCommentInUrl; the bool passes through unchanged.
		/// </summary>
		static void n_SetPromoterCommentInUrl_Z(global::System.IntPtr jnienv, global::System.IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetPromoterCommentInUrl(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards one boolean to setPromoterCommentInUrl.
		/// </summary>
		[global::Android.Runtime.Register("setPromoterCommentInUrl", "(Z)V", "GetSetPromoterCommentInUrl_ZHandler")]
		public virtual unsafe void SetPromoterCommentInUrl(bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPromoterCommentInUrl.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for setPromoterEmailInUrl.
		/// </summary>
		static global::System.Delegate? cb_setPromoterEmailInUrl_Z;
#pragma warning disable 0169
		static global::System.Delegate GetSetPromoterEmailInUrl_ZHandler()
		{
			if (cb_setPromoterEmailInUrl_Z is null)
				cb_setPromoterEmailInUrl_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, bool>)n_SetPromoterEmailInUrl_Z);
			return cb_setPromoterEmailInUrl_Z;
		}

		/// <summary>
		/// Forwards the Java boolean to the virtual SetPromoterEmailInUrl.
		/// </summary>
		static void n_SetPromoterEmailInUrl_Z(global::System.IntPtr jnienv, global::System.IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetPromoterEmailInUrl(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// One-boolean setter calling setPromoterEmailInUrl.
		/// </summary>
		[global::Android.Runtime.Register("setPromoterEmailInUrl", "(Z)V", "GetSetPromoterEmailInUrl_ZHandler")]
		public virtual unsafe void SetPromoterEmailInUrl(bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPromoterEmailInUrl.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for setPromoterFinalThankYou.
		/// </summary>
		static global::System.Delegate? cb_setPromoterFinalThankYou_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetSetPromoterFinalThankYou_Ljava_lang_String_Handler()
		{
			if (cb_setPromoterFinalThankYou_Ljava_lang_String_ is null)
				cb_setPromoterFinalThankYou_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetPromoterFinalThankYou_Ljava_lang_String_);
			return cb_setPromoterFinalThankYou_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string argument for the virtual SetPromoterFinalThankYou.
		/// </summary>
		static void n_SetPromoterFinalThankYou_Ljava_lang_String_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetPromoterFinalThankYou(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// String setter calling setPromoterFinalThankYou.
		/// </summary>
		[global::Android.Runtime.Register("setPromoterFinalThankYou", "(Ljava/lang/String;)V", "GetSetPromoterFinalThankYou_Ljava_lang_String_Handler")]
		public virtual unsafe void SetPromoterFinalThankYou(string? p0)
		{
			// Temporary Java string, deleted after the call.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPromoterFinalThankYou.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for setPromoterLinkText.
		/// </summary>
		static global::System.Delegate? cb_setPromoterLinkText_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetSetPromoterLinkText_Ljava_lang_String_Handler()
		{
			if (cb_setPromoterLinkText_Ljava_lang_String_ is null)
				cb_setPromoterLinkText_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetPromoterLinkText_Ljava_lang_String_);
			return cb_setPromoterLinkText_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string and calls the virtual SetPromoterLinkText.
		/// </summary>
		static void n_SetPromoterLinkText_Ljava_lang_String_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetPromoterLinkText(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// String setter calling setPromoterLinkText.
		/// </summary>
		[global::Android.Runtime.Register("setPromoterLinkText", "(Ljava/lang/String;)V", "GetSetPromoterLinkText_Ljava_lang_String_Handler")]
		public virtual unsafe void SetPromoterLinkText(string? p0)
		{
			// Java copy of p0, freed in finally.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPromoterLinkText.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for setPromoterLinkUri.
		/// </summary>
		static global::System.Delegate? cb_setPromoterLinkUri_Landroid_net_Uri_;
#pragma warning disable 0169
		static global::System.Delegate GetSetPromoterLinkUri_Landroid_net_Uri_Handler()
		{
			if (cb_setPromoterLinkUri_Landroid_net_Uri_ is null)
				cb_setPromoterLinkUri_Landroid_net_Uri_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetPromoterLinkUri_Landroid_net_Uri_);
			return cb_setPromoterLinkUri_Landroid_net_Uri_;
		}

		/// <summary>
		/// Wraps the caller-owned Uri reference and forwards it to SetPromoterLinkUri.
		/// </summary>
		static void n_SetPromoterLinkUri_Landroid_net_Uri_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			global::Android.Net.Uri? p0 = global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetPromoterLinkUri(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Passes the Uri handle to setPromoterLinkUri; null becomes a null reference.
		/// </summary>
		[global::Android.Runtime.Register("setPromoterLinkUri", "(Landroid/net/Uri;)V", "GetSetPromoterLinkUri_Landroid_net_Uri_Handler")]
		public virtual unsafe void SetPromoterLinkUri(global::Android.Net.Uri? p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPromoterLinkUri.(Landroid/net/Uri;)V", this, __args);
			} finally {
				// Keeps the Uri wrapper reachable until Java returns.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// Delegate cache for setPromoterScoreInUrl.
		/// </summary>
		static global::System.Delegate? cb_setPromoterScoreInUrl_Z;
#pragma warning disable 0169
		static global::System.Delegate GetSetPromoterScoreInUrl_ZHandler()
		{
			if (cb_setPromoterScoreInUrl_Z is null)
				cb_setPromoterScoreInUrl_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, bool>)n_SetPromoterScoreInUrl_Z);
			return cb_setPromoterScoreInUrl_Z;
		}

		/// <summary>
		/// Forwards the Java boolean to the virtual SetPromoterScoreInUrl.
		/// </summary>
		static void n_SetPromoterScoreInUrl_Z(global::System.IntPtr jnienv, global::System.IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetPromoterScoreInUrl(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// One-boolean setter calling setPromoterScoreInUrl.
		/// </summary>
		[global::Android.Runtime.Register("setPromoterScoreInUrl", "(Z)V", "GetSetPromoterScoreInUrl_ZHandler")]
		public virtual unsafe void SetPromoterScoreInUrl(bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPromoterScoreInUrl.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for setPromoterText.
		/// </summary>
		static global::System.Delegate? cb_setPromoterText_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetSetPromoterText_Ljava_lang_String_Handler()
		{
			if (cb_setPromoterText_Ljava_lang_String_ is null)
				cb_setPromoterText_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetPromoterText_Ljava_lang_String_);
			return cb_setPromoterText_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string argument for the virtual SetPromoterText.
		/// </summary>
		static void n_SetPromoterText_Ljava_lang_String_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetPromoterText(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// String setter calling setPromoterText.
		/// </summary>
		[global::Android.Runtime.Register("setPromoterText", "(Ljava/lang/String;)V", "GetSetPromoterText_Ljava_lang_String_Handler")]
		public virtual unsafe void SetPromoterText(string? p0)
		{
			// Temporary Java string, released in finally.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setPromoterText.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Delegate cache for setScoreInUrl, a boolean setter without a prefix.
		/// </summary>
		static global::System.Delegate? cb_setScoreInUrl_Z;
#pragma warning disable 0169
		static global::System.Delegate GetSetScoreInUrl_ZHandler()
		{
			if (cb_setScoreInUrl_Z is null)
				cb_setScoreInUrl_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, bool>)n_SetScoreInUrl_Z);
			return cb_setScoreInUrl_Z;
		}

		/// <summary>
		/// Reverse path for setScoreInUrl; the bool passes through unchanged.
		/// </summary>
		static void n_SetScoreInUrl_Z(global::System.IntPtr jnienv, global::System.IntPtr native__this, bool p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			__this.SetScoreInUrl(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards one boolean to setScoreInUrl on the Java object.
		/// </summary>
		[global::Android.Runtime.Register("setScoreInUrl", "(Z)V", "GetSetScoreInUrl_ZHandler")]
		public virtual unsafe void SetScoreInUrl(bool p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setScoreInUrl.(Z)V", this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Delegate cache for setText, the last of the single-String setters.
		/// </summary>
		static global::System.Delegate? cb_setText_Ljava_lang_String_;
#pragma warning disable 0169
		static global::System.Delegate GetSetText_Ljava_lang_String_Handler()
		{
			if (cb_setText_Ljava_lang_String_ is null)
				cb_setText_Ljava_lang_String_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr>)n_SetText_Ljava_lang_String_);
			return cb_setText_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string and calls the virtual SetText.
		/// </summary>
		static void n_SetText_Ljava_lang_String_(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			string? p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetText(p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// String setter calling setText with a temporary Java copy of p0.
		/// </summary>
		[global::Android.Runtime.Register("setText", "(Ljava/lang/String;)V", "GetSetText_Ljava_lang_String_Handler")]
		public virtual unsafe void SetText(string? p0)
		{
			// Deleted in finally, so the local reference is freed even when the call throws.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setText.(Ljava/lang/String;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		/// <summary>
		/// Exposes the static Java field CREATOR. By the Parcelable convention, Android uses the
		/// Creator stored there to rebuild instances of this class from a Parcel.
		/// </summary>
		[global::Android.Runtime.Register ("CREATOR")]
		public static global::Android.OS.IParcelableCreator? Creator {
			// The field is read from Java on every access rather than cached. TransferLocalRef
			// lets the wrapper take over the returned local reference, and a null field yields
			// null.
			get { return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (_members.StaticFields.GetObjectValue ("CREATOR.Landroid/os/Parcelable$Creator;").Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef); }
		}

		/// <summary>
		/// Delegate cache for writeToParcel. Its suffix encodes the (Parcel, int) parameters.
		/// </summary>
		static global::System.Delegate? cb_writeToParcel_Landroid_os_Parcel_I;
#pragma warning disable 0169
		/// <summary>
		/// Builds the (env, this, Parcel handle, int) wrapper for
		/// n_WriteToParcel_Landroid_os_Parcel_I on first request.
		/// </summary>
		static global::System.Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler()
		{
			if (cb_writeToParcel_Landroid_os_Parcel_I is null)
				cb_writeToParcel_Landroid_os_Parcel_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate((global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr, int>)n_WriteToParcel_Landroid_os_Parcel_I);
			return cb_writeToParcel_Landroid_os_Parcel_I;
		}

		/// <summary>
		/// Java calls this when writeToParcel runs on an object whose managed peer overrides
		/// WriteToParcel. The Parcel handle is wrapped, and the int flags are turned back into the
		/// enum.
		/// </summary>
		static void n_WriteToParcel_Landroid_os_Parcel_I(global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_p0, int native_p1)
		{
			global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
			// The Parcel reference belongs to the Java caller, so it is wrapped with DoNotTransfer
			// and not deleted here.
			global::Android.OS.Parcel? p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel>(native_p0, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// A direct cast from int to the enum: any bit combination Java sends, including bits
			// with no named value, passes through as is.
			global::Android.OS.ParcelableWriteFlags p1 = (global::Android.OS.ParcelableWriteFlags)native_p1;
			__this.WriteToParcel(p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Part of IParcelable, bound to writeToParcel(Landroid/os/Parcel;I)V. It forwards to the
		/// Java object with the same Parcel handle and flags.
		/// </summary>
		[global::Android.Runtime.Register("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
		public virtual unsafe void WriteToParcel(global::Android.OS.Parcel? p0, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags p1)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null Parcel is sent as a null Java reference; what happens then depends on the
				// Java implementation.
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue ((int) p1);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("writeToParcel.(Landroid/os/Parcel;I)V", this, __args);
			} finally {
				// Keeps the Parcel wrapper alive until the Java call has finished with its handle.
				global::System.GC.KeepAlive (p0);
			}
		}

		/// <summary>
		/// A single table shared by every member of the class. Built from the JNI class name and
		/// the managed type, it resolves the Java class and looks up methods and fields by the
		/// name.signature strings used throughout. Every call in this class depends on it, so the
		/// class name must match the Java class exactly.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/objects/GalvemexCustomThankYou", typeof (GalvemexCustomThankYou));

		/// <summary>
		/// Raw JNI handle of the Java class, read from _members on each access.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Reports the shared _members to the Java.Lang.Object base. A C# subclass that does not
		/// override this member reports this class's table.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType together identify this bound Java class and its managed
		/// type to the Java.Lang.Object base, alongside JniPeerMembers.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating one. The runtime uses it when
		/// GetObject needs a new managed peer for a handle, as in the n_ callbacks and FromJson,
		/// and transfer says whether the wrapper takes over that reference.
		/// </summary>
		protected GalvemexCustomThankYou (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Creates a new Java instance through its no-argument constructor ()V and attaches it to
		/// this managed object.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe GalvemexCustomThankYou () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Handle is already non-zero when Java created the object itself and the runtime is
			// attaching this managed peer. Returning early here means no second Java instance is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// GetType() rather than the bound type: for a C# subclass, the Java counterpart of
				// that subclass is instantiated, not this class.
				global::Java.Interop.JniObjectReference __result = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				// The handle is attached before FinishCreateInstance runs the Java constructor.
				// Any call the constructor makes into overridden members can then already find
				// this peer.
				SetHandle (__result.Handle, JniHandleOwnership.TransferLocalRef);
				// Completes construction by running the ()V constructor on the instance whose
				// handle was just set.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}

#pragma warning restore 1591
	}
}

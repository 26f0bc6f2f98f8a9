/*
 * Lets managed code use a Java Parcelable object. Each public member forwards to the Java method
 * registered under the same name, through a shared table of JNI members. On the way in, strings,
 * string maps and parcels are turned into JNI references, and results are turned back into managed
 * objects. When a managed subclass overrides a member, Java calls back through the static n_
 * methods; their delegates are built once on demand by the Get...Handler methods and cached in the
 * cb_ fields. Apart from those static fields, no state is kept in managed code, so every value
 * read or set lives on the Java object.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Com.Galvemex.Androidsdk.Objects
{
    /// <summary>
    /// Binds this managed type to the Java class named in the attribute. DoNotGenerateAcw means no
    /// extra Java class is produced for this type itself, so Java code works with the Java class
    /// directly and managed code reaches it through this object's handle.
    /// </summary>
    [global::Android.Runtime.Register("com/galvemex/androidsdk/objects/GalvemexCustomMessage", DoNotGenerateAcw = true)]
    public class GalvemexCustomMessage : global::Java.Lang.Object, global::Android.OS.IParcelable
    {
        /// <summary>
        /// Shared lookup table for this Java class. Method and field IDs are resolved from the
        /// "name.signature" keys used below and reused on later calls, so each key must match the
        /// Java signature exactly or the lookup fails at run time.
        /// </summary>
        internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers("com/galvemex/androidsdk/objects/GalvemexCustomMessage", typeof(GalvemexCustomMessage));

        /// <summary>
        /// Cached callback delegates, one per overridable Java method. Each starts null, is filled
        /// the first time its Get...Handler method is asked, and is then returned unchanged, so
        /// repeated requests share one delegate.
        /// </summary>
        private static Delegate cb_getFollowupQuestion;
        private static Delegate cb_setFollowupQuestion_Ljava_lang_String_;
        private static Delegate cb_getPlaceholderText;
        private static Delegate cb_setPlaceholderText_Ljava_lang_String_;
        private static Delegate cb_describeContents;
        private static Delegate cb_getFollowupQuestionForScore_ILjava_lang_String_I;
        private static Delegate cb_getPlaceholderForScore_ILjava_lang_String_I;
        private static Delegate cb_setDetractorFollowupQuestion_Ljava_lang_String_;
        private static Delegate cb_setDetractorPlaceholderText_Ljava_lang_String_;
        private static Delegate cb_setFollowupQuestionsList_Ljava_util_HashMap_;
        private static Delegate cb_setPassiveFollowupQuestion_Ljava_lang_String_;
        private static Delegate cb_setPassivePlaceholderText_Ljava_lang_String_;
        private static Delegate cb_setPlaceholderTextsList_Ljava_util_HashMap_;
        private static Delegate cb_setPromoterFollowupQuestion_Ljava_lang_String_;
        private static Delegate cb_setPromoterPlaceholderText_Ljava_lang_String_;
        private static Delegate cb_writeToParcel_Landroid_os_Parcel_I;

        /// <summary>
        /// Reads the class's static CREATOR field, which Android uses to rebuild instances from a
        /// Parcel written by WriteToParcel.
        /// </summary>
        [Register("CREATOR")]
        public static global::Android.OS.IParcelableCreator Creator
        {
            get
            {
                var value = _members.StaticFields.GetObjectValue("CREATOR.Landroid/os/Parcelable$Creator;");
                // TransferLocalRef hands the field's local reference to the returned object, so no
                // separate delete is needed; the field is read again on every get.
                return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator>(value.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Raw handle of the Java class, taken from the member table. It hides the inherited member
        /// of the same name, so lookups made against this type resolve to this Java class.
        /// </summary>
        internal static new IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Gives the base class this type's member table, so the shared Java.Lang.Object machinery
        /// resolves members against this Java class.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType tell the InvokeVirtual calls below how to dispatch. For
        /// an instance whose managed type is exactly this class, the Java method is called
        /// virtually. For a managed subclass, the call is made non-virtually on this Java class, so
        /// an override that calls base does not loop back into itself.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Used by the runtime to wrap a Java object that already exists; transfer says whether
        /// this object takes over the reference passed in.
        /// </summary>
        protected GalvemexCustomMessage(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Creates a new Java instance with the no-argument constructor "()V" and binds it to this
        /// managed object.
        /// </summary>
        [Register(".ctor", "()V", "")]
        public unsafe GalvemexCustomMessage() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string id = "()V";
            // A handle is already set when the Java side created the object first and is now
            // activating its managed peer. In that case the existing handle is kept and no second
            // Java instance is created.
            if (Handle != IntPtr.Zero)
                return;

            // Passing GetType() rather than this class lets a managed subclass get an instance of
            // its own Java type; the null argument list matches the empty signature.
            var reference = _members.InstanceMethods.StartCreateInstance(id, GetType(), null);
            // The new local reference is handed to this object, which holds it from here on.
            SetHandle(reference.Handle, JniHandleOwnership.TransferLocalRef);
            // Completes construction after the handle is set. These three steps must stay in this
            // order, because FinishCreateInstance works on this object's handle.
            _members.InstanceMethods.FinishCreateInstance(id, this, null);
        }

        /// <summary>
        /// Returns the delegate Java calls for getFollowupQuestion on a managed subclass, creating
        /// it on first use. JNINativeWrapper.CreateDelegate wraps n_GetFollowupQuestion so a
        /// managed exception is passed back to Java instead of crossing the native boundary
        /// unhandled.
        /// </summary>
        private static Delegate GetGetFollowupQuestionHandler()
        {
            if (cb_getFollowupQuestion == null)
                cb_getFollowupQuestion = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetFollowupQuestion);
            return cb_getFollowupQuestion;
        }

        /// <summary>
        /// Java-to-managed entry. It finds the managed peer for the calling Java object without
        /// taking over the borrowed reference, reads the property (possibly overridden), and
        /// returns a new Java string reference; a null property value yields a null reference.
        /// </summary>
        private static IntPtr n_GetFollowupQuestion(IntPtr jnienv, IntPtr native__this)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(self.FollowupQuestion);
        }

        private static Delegate GetSetFollowupQuestion_Ljava_lang_String_Handler()
        {
            if (cb_setFollowupQuestion_Ljava_lang_String_ == null)
                cb_setFollowupQuestion_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetFollowupQuestion_Ljava_lang_String_);
            return cb_setFollowupQuestion_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-managed entry for setFollowupQuestion. The incoming string reference belongs to
        /// the Java caller, hence DoNotTransfer; it is converted to a managed string and then
        /// assigned through the virtual setter.
        /// </summary>
        private static void n_SetFollowupQuestion_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var text = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            self.FollowupQuestion = text;
        }

        /// <summary>
        /// Follow-up question text stored on the Java object. Each get and set calls
        /// getFollowupQuestion or setFollowupQuestion, so no managed copy is kept and a value set
        /// from Java is seen here at once.
        /// </summary>
        public virtual unsafe string FollowupQuestion
        {
            // Register ties the getter to Java getFollowupQuestion and names the handler that
            // supplies the callback when a managed subclass overrides the getter.
            [Register("getFollowupQuestion", "()Ljava/lang/String;", "GetGetFollowupQuestionHandler")]
            get
            {
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getFollowupQuestion.()Ljava/lang/String;", this, null);
                // TransferLocalRef converts the returned Java string and releases its local
                // reference in one step; a null Java string comes back as null.
                return JNIEnv.GetString(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register("setFollowupQuestion", "(Ljava/lang/String;)V", "GetSetFollowupQuestion_Ljava_lang_String_Handler")]
            set
            {
                // A null value produces a zero handle, which reaches Java as null.
                IntPtr nativeValue = JNIEnv.NewString(value);
                try
                {
                    // One argument slot on the stack, matching the single String parameter in the
                    // signature.
                    global::Java.Interop.JniArgumentValue* args = stackalloc global::Java.Interop.JniArgumentValue[1];
                    args[0] = new global::Java.Interop.JniArgumentValue(nativeValue);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setFollowupQuestion.(Ljava/lang/String;)V", this, args);
                }
                finally
                {
                    // Runs even if the Java call throws, so the local reference from NewString is
                    // always released. Local references are a limited resource, and leaking one
                    // per call would exhaust them in a long loop.
                    JNIEnv.DeleteLocalRef(nativeValue);
                }
            }
        }

        /// <summary>
        /// Same lazy, cached creation as GetGetFollowupQuestionHandler, for getPlaceholderText.
        /// </summary>
        private static Delegate GetGetPlaceholderTextHandler()
        {
            if (cb_getPlaceholderText == null)
                cb_getPlaceholderText = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetPlaceholderText);
            return cb_getPlaceholderText;
        }

        /// <summary>
        /// Returns the managed peer's PlaceholderText to Java as a new string reference that the
        /// Java caller then owns.
        /// </summary>
        private static IntPtr n_GetPlaceholderText(IntPtr jnienv, IntPtr native__this)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(self.PlaceholderText);
        }

        private static Delegate GetSetPlaceholderText_Ljava_lang_String_Handler()
        {
            if (cb_setPlaceholderText_Ljava_lang_String_ == null)
                cb_setPlaceholderText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetPlaceholderText_Ljava_lang_String_);
            return cb_setPlaceholderText_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-managed entry for setPlaceholderText; it converts the borrowed string and
        /// assigns it through the virtual setter, so an override runs.
        /// </summary>
        private static void n_SetPlaceholderText_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var text = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            self.PlaceholderText = text;
        }

        /// <summary>
        /// Placeholder text held on the Java object, marshalled the same way as FollowupQuestion:
        /// each get and set is a JNI call that converts the string and frees the temporary
        /// reference.
        /// </summary>
        public virtual unsafe string PlaceholderText
        {
            [Register("getPlaceholderText", "()Ljava/lang/String;", "GetGetPlaceholderTextHandler")]
            get
            {
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getPlaceholderText.()Ljava/lang/String;", this, null);
                return JNIEnv.GetString(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register("setPlaceholderText", "(Ljava/lang/String;)V", "GetSetPlaceholderText_Ljava_lang_String_Handler")]
            set
            {
                IntPtr nativeValue = JNIEnv.NewString(value);
                try
                {
                    global::Java.Interop.JniArgumentValue* args = stackalloc global::Java.Interop.JniArgumentValue[1];
                    args[0] = new global::Java.Interop.JniArgumentValue(nativeValue);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setPlaceholderText.(Ljava/lang/String;)V", this, args);
                }
                finally
                {
                    JNIEnv.DeleteLocalRef(nativeValue);
                }
            }
        }

        private static Delegate GetDescribeContentsHandler()
        {
            if (cb_describeContents == null)
                cb_describeContents = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_DescribeContents);
            return cb_describeContents;
        }

        /// <summary>
        /// Passes the overriding managed result back to Java unchanged as an int.
        /// </summary>
        private static int n_DescribeContents(IntPtr jnienv, IntPtr native__this)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return self.DescribeContents();
        }

        /// <summary>
        /// Part of the Parcelable contract. It asks the Java object for the bit flags that describe
        /// special contents in its parcel form.
        /// </summary>
        [Register("describeContents", "()I", "GetDescribeContentsHandler")]
        public virtual unsafe int DescribeContents()
        {
            return _members.InstanceMethods.InvokeVirtualInt32Method("describeContents.()I", this, null);
        }

        /// <summary>
        /// Builds an instance from a JSONObject by calling the static Java fromJson; which keys are
        /// read is decided on the Java side.
        /// </summary>
        [Register("fromJson", "(Lorg/json/JSONObject;)Lcom/galvemex/androidsdk/objects/GalvemexCustomMessage;", "")]
        public static unsafe GalvemexCustomMessage FromJson(global::Org.Json.JSONObject p0)
        {
            try
            {
                global::Java.Interop.JniArgumentValue* args = stackalloc global::Java.Interop.JniArgumentValue[1];
                // A null JSONObject is sent to Java as a null reference rather than throwing here.
                args[0] = new global::Java.Interop.JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                var result = _members.StaticMethods.InvokeObjectMethod("fromJson.(Lorg/json/JSONObject;)Lcom/galvemex/androidsdk/objects/GalvemexCustomMessage;", args);
                // The result is wrapped and takes over its local reference; if Java returns null,
                // the zero handle gives back null.
                return global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Keeps the JSONObject reachable until the Java call returns, so its handle cannot
                // be released by a finalizer while Java is still reading it.
                GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Delegate for getFollowupQuestionForScore, typed to the JNI shape env, this, int, String
        /// reference, int, returning a String reference.
        /// </summary>
        private static Delegate GetGetFollowupQuestionForScore_ILjava_lang_String_IHandler()
        {
            if (cb_getFollowupQuestionForScore_ILjava_lang_String_I == null)
                cb_getFollowupQuestionForScore_ILjava_lang_String_I = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int, IntPtr, int, IntPtr>)n_GetFollowupQuestionForScore_ILjava_lang_String_I);
            return cb_getFollowupQuestionForScore_ILjava_lang_String_I;
        }

        /// <summary>
        /// Only the middle String argument needs converting; the two int arguments cross JNI as
        /// plain values and are passed straight through.
        /// </summary>
        private static IntPtr n_GetFollowupQuestionForScore_ILjava_lang_String_I(IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, int p2)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var text = JNIEnv.GetString(native_p1, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(self.GetFollowupQuestionForScore(p0, text, p2));
        }

        /// <summary>
        /// Calls Java getFollowupQuestionForScore with p0, p1 and p2 in that order and returns its
        /// String result; what the three values mean is defined by the Java method.
        /// </summary>
        [Register("getFollowupQuestionForScore", "(ILjava/lang/String;I)Ljava/lang/String;", "GetGetFollowupQuestionForScore_ILjava_lang_String_IHandler")]
        public virtual unsafe string GetFollowupQuestionForScore(int p0, string p1, int p2)
        {
            IntPtr nativeP1 = JNIEnv.NewString(p1);
            try
            {
                // Slots follow the signature "(ILjava/lang/String;I)": int, string reference, int.
                // Putting them in another order would hand Java a value of the wrong type.
                global::Java.Interop.JniArgumentValue* args = stackalloc global::Java.Interop.JniArgumentValue[3];
                args[0] = new global::Java.Interop.JniArgumentValue(p0);
                args[1] = new global::Java.Interop.JniArgumentValue(nativeP1);
                args[2] = new global::Java.Interop.JniArgumentValue(p2);
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getFollowupQuestionForScore.(ILjava/lang/String;I)Ljava/lang/String;", this, args);
                return JNIEnv.GetString(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Only the string argument created a local reference, so it is the only one
                // deleted.
                JNIEnv.DeleteLocalRef(nativeP1);
            }
        }

        /// <summary>
        /// Delegate for getPlaceholderForScore, with the same JNI shape as the follow-up variant.
        /// </summary>
        private static Delegate GetGetPlaceholderForScore_ILjava_lang_String_IHandler()
        {
            if (cb_getPlaceholderForScore_ILjava_lang_String_I == null)
                cb_getPlaceholderForScore_ILjava_lang_String_I = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int, IntPtr, int, IntPtr>)n_GetPlaceholderForScore_ILjava_lang_String_I);
            return cb_getPlaceholderForScore_ILjava_lang_String_I;
        }

        /// <summary>
        /// Converts the borrowed middle string, calls the virtual method, and returns its result to
        /// Java as a new string reference.
        /// </summary>
        private static IntPtr n_GetPlaceholderForScore_ILjava_lang_String_I(IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1, int p2)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var text = JNIEnv.GetString(native_p1, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(self.GetPlaceholderForScore(p0, text, p2));
        }

        /// <summary>
        /// Same three-argument marshalling as GetFollowupQuestionForScore, but calls
        /// getPlaceholderForScore.
        /// </summary>
        [Register("getPlaceholderForScore", "(ILjava/lang/String;I)Ljava/lang/String;", "GetGetPlaceholderForScore_ILjava_lang_String_IHandler")]
        public virtual unsafe string GetPlaceholderForScore(int p0, string p1, int p2)
        {
            IntPtr nativeP1 = JNIEnv.NewString(p1);
            try
            {
                global::Java.Interop.JniArgumentValue* args = stackalloc global::Java.Interop.JniArgumentValue[3];
                args[0] = new global::Java.Interop.JniArgumentValue(p0);
                args[1] = new global::Java.Interop.JniArgumentValue(nativeP1);
                args[2] = new global::Java.Interop.JniArgumentValue(p2);
                var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getPlaceholderForScore.(ILjava/lang/String;I)Ljava/lang/String;", this, args);
                return JNIEnv.GetString(result.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeP1);
            }
        }

        /// <summary>
        /// Lazily built delegate for setDetractorFollowupQuestion, shaped env, this, String
        /// reference.
        /// </summary>
        private static Delegate GetSetDetractorFollowupQuestion_Ljava_lang_String_Handler()
        {
            if (cb_setDetractorFollowupQuestion_Ljava_lang_String_ == null)
                cb_setDetractorFollowupQuestion_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetDetractorFollowupQuestion_Ljava_lang_String_);
            return cb_setDetractorFollowupQuestion_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-managed entry for setDetractorFollowupQuestion; it converts the borrowed string
        /// and calls the virtual method, so a managed override runs.
        /// </summary>
        private static void n_SetDetractorFollowupQuestion_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var text = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            self.SetDetractorFollowupQuestion(text);
        }

        /// <summary>
        /// Passes p0 to Java setDetractorFollowupQuestion. As with the other single-string setters,
        /// null is sent as a null reference and the temporary reference is freed afterwards.
        /// </summary>
        [Register("setDetractorFollowupQuestion", "(Ljava/lang/String;)V", "GetSetDetractorFollowupQuestion_Ljava_lang_String_Handler")]
        public virtual unsafe void SetDetractorFollowupQuestion(string p0)
        {
            IntPtr nativeP0 = JNIEnv.NewString(p0);
            try
            {
                global::Java.Interop.JniArgumentValue* args = stackalloc global::Java.Interop.JniArgumentValue[1];
                args[0] = new global::Java.Interop.JniArgumentValue(nativeP0);
                _members.InstanceMethods.InvokeVirtualVoidMethod("setDetractorFollowupQuestion.(Ljava/lang/String;)V", this, args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeP0);
            }
        }

        private static Delegate GetSetDetractorPlaceholderText_Ljava_lang_String_Handler()
        {
            if (cb_setDetractorPlaceholderText_Ljava_lang_String_ == null)
                cb_setDetractorPlaceholderText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetDetractorPlaceholderText_Ljava_lang_String_);
            return cb_setDetractorPlaceholderText_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-managed entry for setDetractorPlaceholderText, with the same borrowed-string
        /// conversion.
        /// </summary>
        private static void n_SetDetractorPlaceholderText_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var text = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            self.SetDetractorPlaceholderText(text);
        }

        /// <summary>
        /// Sends p0 to setDetractorPlaceholderText with the same one-argument marshalling.
        /// </summary>
        [Register("setDetractorPlaceholderText", "(Ljava/lang/String;)V", "GetSetDetractorPlaceholderText_Ljava_lang_String_Handler")]
        public virtual unsafe void SetDetractorPlaceholderText(string p0)
        {
            IntPtr nativeP0 = JNIEnv.NewString(p0);
            try
            {
                global::Java.Interop.JniArgumentValue* args = stackalloc global::Java.Interop.JniArgumentValue[1];
                args[0] = new global::Java.Interop.JniArgumentValue(nativeP0);
                _members.InstanceMethods.InvokeVirtualVoidMethod("setDetractorPlaceholderText.(Ljava/lang/String;)V", this, args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeP0);
            }
        }

        /// <summary>
        /// Delegate for the HashMap setter; the callback takes one object reference, just like the
        /// string setters.
        /// </summary>
        private static Delegate GetSetFollowupQuestionsList_Ljava_util_HashMap_Handler()
        {
            if (cb_setFollowupQuestionsList_Ljava_util_HashMap_ == null)
                cb_setFollowupQuestionsList_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetFollowupQuestionsList_Ljava_util_HashMap_);
            return cb_setFollowupQuestionsList_Ljava_util_HashMap_;
        }

        private static void n_SetFollowupQuestionsList_Ljava_util_HashMap_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // Wraps the Java HashMap as a managed dictionary without taking over its reference, so
            // the caller keeps ownership.
            var questions = JavaDictionary<string, string>.FromJniHandle(native_p0, JniHandleOwnership.DoNotTransfer);
            self.SetFollowupQuestionsList(questions);
        }

        /// <summary>
        /// Hands a string-to-string map to Java setFollowupQuestionsList. The Java signature asks
        /// for a HashMap, so the managed dictionary is turned into a Java map reference first.
        /// </summary>
        [Register("setFollowupQuestionsList", "(Ljava/util/HashMap;)V", "GetSetFollowupQuestionsList_Ljava_util_HashMap_Handler")]
        public virtual unsafe void SetFollowupQuestionsList(IDictionary<string, string> p0)
        {
            // ToLocalJniHandle yields a local reference (zero for a null dictionary) that must be
            // deleted after the call.
            IntPtr nativeP0 = JavaDictionary<string, string>.ToLocalJniHandle(p0);
            try
            {
                global::Java.Interop.JniArgumentValue* args = stackalloc global::Java.Interop.JniArgumentValue[1];
                args[0] = new global::Java.Interop.JniArgumentValue(nativeP0);
                _members.InstanceMethods.InvokeVirtualVoidMethod("setFollowupQuestionsList.(Ljava/util/HashMap;)V", this, args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeP0);
                // Keeps p0 reachable until the call has finished, which matters when it is itself
                // backed by a Java map whose handle was passed.
                GC.KeepAlive(p0);
            }
        }

        private static Delegate GetSetPassiveFollowupQuestion_Ljava_lang_String_Handler()
        {
            if (cb_setPassiveFollowupQuestion_Ljava_lang_String_ == null)
                cb_setPassiveFollowupQuestion_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetPassiveFollowupQuestion_Ljava_lang_String_);
            return cb_setPassiveFollowupQuestion_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-managed entry for setPassiveFollowupQuestion; it converts the borrowed string
        /// and calls the virtual method.
        /// </summary>
        private static void n_SetPassiveFollowupQuestion_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var text = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            self.SetPassiveFollowupQuestion(text);
        }

        /// <summary>
        /// Sends p0 to Java setPassiveFollowupQuestion, freeing the temporary string reference
        /// afterwards.
        /// </summary>
        [Register("setPassiveFollowupQuestion", "(Ljava/lang/String;)V", "GetSetPassiveFollowupQuestion_Ljava_lang_String_Handler")]
        public virtual unsafe void SetPassiveFollowupQuestion(string p0)
        {
            IntPtr nativeP0 = JNIEnv.NewString(p0);
            try
            {
                global::Java.Interop.JniArgumentValue* args = stackalloc global::Java.Interop.JniArgumentValue[1];
                args[0] = new global::Java.Interop.JniArgumentValue(nativeP0);
                _members.InstanceMethods.InvokeVirtualVoidMethod("setPassiveFollowupQuestion.(Ljava/lang/String;)V", this, args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeP0);
            }
        }

        private static Delegate GetSetPassivePlaceholderText_Ljava_lang_String_Handler()
        {
            if (cb_setPassivePlaceholderText_Ljava_lang_String_ == null)
                cb_setPassivePlaceholderText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetPassivePlaceholderText_Ljava_lang_String_);
            return cb_setPassivePlaceholderText_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-managed entry for setPassivePlaceholderText, with the same string conversion.
        /// </summary>
        private static void n_SetPassivePlaceholderText_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var text = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            self.SetPassivePlaceholderText(text);
        }

        /// <summary>
        /// Sends p0 to Java setPassivePlaceholderText using the one-argument string marshalling.
        /// </summary>
        [Register("setPassivePlaceholderText", "(Ljava/lang/String;)V", "GetSetPassivePlaceholderText_Ljava_lang_String_Handler")]
        public virtual unsafe void SetPassivePlaceholderText(string p0)
        {
            IntPtr nativeP0 = JNIEnv.NewString(p0);
            try
            {
                global::Java.Interop.JniArgumentValue* args = stackalloc global::Java.Interop.JniArgumentValue[1];
                args[0] = new global::Java.Interop.JniArgumentValue(nativeP0);
                _members.InstanceMethods.InvokeVirtualVoidMethod("setPassivePlaceholderText.(Ljava/lang/String;)V", this, args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeP0);
            }
        }

        private static Delegate GetSetPlaceholderTextsList_Ljava_util_HashMap_Handler()
        {
            if (cb_setPlaceholderTextsList_Ljava_util_HashMap_ == null)
                cb_setPlaceholderTextsList_Ljava_util_HashMap_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetPlaceholderTextsList_Ljava_util_HashMap_);
            return cb_setPlaceholderTextsList_Ljava_util_HashMap_;
        }

        /// <summary>
        /// Wraps the incoming Java HashMap without ownership and hands it to the virtual
        /// SetPlaceholderTextsList.
        /// </summary>
        private static void n_SetPlaceholderTextsList_Ljava_util_HashMap_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var texts = JavaDictionary<string, string>.FromJniHandle(native_p0, JniHandleOwnership.DoNotTransfer);
            self.SetPlaceholderTextsList(texts);
        }

        /// <summary>
        /// Same map marshalling as SetFollowupQuestionsList, but calls setPlaceholderTextsList; the
        /// temporary map reference is deleted and p0 kept alive until the call ends.
        /// </summary>
        [Register("setPlaceholderTextsList", "(Ljava/util/HashMap;)V", "GetSetPlaceholderTextsList_Ljava_util_HashMap_Handler")]
        public virtual unsafe void SetPlaceholderTextsList(IDictionary<string, string> p0)
        {
            IntPtr nativeP0 = JavaDictionary<string, string>.ToLocalJniHandle(p0);
            try
            {
                global::Java.Interop.JniArgumentValue* args = stackalloc global::Java.Interop.JniArgumentValue[1];
                args[0] = new global::Java.Interop.JniArgumentValue(nativeP0);
                _members.InstanceMethods.InvokeVirtualVoidMethod("setPlaceholderTextsList.(Ljava/util/HashMap;)V", this, args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeP0);
                GC.KeepAlive(p0);
            }
        }

        private static Delegate GetSetPromoterFollowupQuestion_Ljava_lang_String_Handler()
        {
            if (cb_setPromoterFollowupQuestion_Ljava_lang_String_ == null)
                cb_setPromoterFollowupQuestion_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetPromoterFollowupQuestion_Ljava_lang_String_);
            return cb_setPromoterFollowupQuestion_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-managed entry for setPromoterFollowupQuestion; it converts the borrowed string
        /// and calls the virtual method.
        /// </summary>
        private static void n_SetPromoterFollowupQuestion_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var text = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            self.SetPromoterFollowupQuestion(text);
        }

        /// <summary>
        /// Sends p0 to Java setPromoterFollowupQuestion, freeing the temporary string reference
        /// afterwards.
        /// </summary>
        [Register("setPromoterFollowupQuestion", "(Ljava/lang/String;)V", "GetSetPromoterFollowupQuestion_Ljava_lang_String_Handler")]
        public virtual unsafe void SetPromoterFollowupQuestion(string p0)
        {
            IntPtr nativeP0 = JNIEnv.NewString(p0);
            try
            {
                global::Java.Interop.JniArgumentValue* args = stackalloc global::Java.Interop.JniArgumentValue[1];
                args[0] = new global::Java.Interop.JniArgumentValue(nativeP0);
                _members.InstanceMethods.InvokeVirtualVoidMethod("setPromoterFollowupQuestion.(Ljava/lang/String;)V", this, args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeP0);
            }
        }

        private static Delegate GetSetPromoterPlaceholderText_Ljava_lang_String_Handler()
        {
            if (cb_setPromoterPlaceholderText_Ljava_lang_String_ == null)
                cb_setPromoterPlaceholderText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetPromoterPlaceholderText_Ljava_lang_String_);
            return cb_setPromoterPlaceholderText_Ljava_lang_String_;
        }

        /// <summary>
        /// Java-to-managed entry for setPromoterPlaceholderText, with the same string conversion.
        /// </summary>
        private static void n_SetPromoterPlaceholderText_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var text = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            self.SetPromoterPlaceholderText(text);
        }

        /// <summary>
        /// Sends p0 to Java setPromoterPlaceholderText using the one-argument string marshalling.
        /// </summary>
        [Register("setPromoterPlaceholderText", "(Ljava/lang/String;)V", "GetSetPromoterPlaceholderText_Ljava_lang_String_Handler")]
        public virtual unsafe void SetPromoterPlaceholderText(string p0)
        {
            IntPtr nativeP0 = JNIEnv.NewString(p0);
            try
            {
                global::Java.Interop.JniArgumentValue* args = stackalloc global::Java.Interop.JniArgumentValue[1];
                args[0] = new global::Java.Interop.JniArgumentValue(nativeP0);
                _members.InstanceMethods.InvokeVirtualVoidMethod("setPromoterPlaceholderText.(Ljava/lang/String;)V", this, args);
            }
            finally
            {
                JNIEnv.DeleteLocalRef(nativeP0);
            }
        }

        /// <summary>
        /// Delegate for writeToParcel, shaped env, this, Parcel reference, int flags.
        /// </summary>
        private static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler()
        {
            if (cb_writeToParcel_Landroid_os_Parcel_I == null)
                cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr, int>)n_WriteToParcel_Landroid_os_Parcel_I);
            return cb_writeToParcel_Landroid_os_Parcel_I;
        }

        private static void n_WriteToParcel_Landroid_os_Parcel_I(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int native_p1)
        {
            var self = global::Java.Lang.Object.GetObject<GalvemexCustomMessage>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            // The Parcel reference is borrowed from the Java caller, so the managed Parcel does
            // not take it over.
            var parcel = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel>(native_p0, JniHandleOwnership.DoNotTransfer);
            // The flags arrive as a raw JNI int and are cast back to the enum; bits with no named
            // member keep their values.
            var flags = (global::Android.OS.ParcelableWriteFlags)native_p1;
            self.WriteToParcel(parcel, flags);
        }

        /// <summary>
        /// Parcelable contract: asks the Java object to write its state into p0, which CREATOR can
        /// later read back.
        /// </summary>
        [Register("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
        public virtual unsafe void WriteToParcel(global::Android.OS.Parcel p0, [GeneratedEnum] global::Android.OS.ParcelableWriteFlags p1)
        {
            try
            {
                global::Java.Interop.JniArgumentValue* args = stackalloc global::Java.Interop.JniArgumentValue[2];
                // A null Parcel is sent to Java as a null reference.
                args[0] = new global::Java.Interop.JniArgumentValue(p0 == null ? IntPtr.Zero : p0.Handle);
                args[1] = new global::Java.Interop.JniArgumentValue((int)p1);
                _members.InstanceMethods.InvokeVirtualVoidMethod("writeToParcel.(Landroid/os/Parcel;I)V", this, args);
            }
            finally
            {
                // Keeps the Parcel object alive for the whole call, since only its raw handle was
                // passed to Java.
                GC.KeepAlive(p0);
            }
        }
    }
}

/*
 * Exposes a Java settings object to managed code through JNI: each C# property or method forwards
 * to one Java method, identified by its name and JNI descriptor, through the shared _members
 * table. Calls pack their arguments into a stack-allocated JniArgumentValue array and convert
 * results back into strings, primitives, boxed Integer or Long values, or other wrappers. Each
 * virtual member also has a lazily cached delegate and a static n_ callback, named in its Register
 * attribute, through which Java reaches a C# subclass's override. Object arguments stay reachable
 * until the Java call returns, and temporary Java strings are deleted in finally blocks. Instances
 * come from the constructor, FromJson, or Creator.
 */
using System;
using System.Text;
using Android.Runtime;
using Java.Interop;
using Android.Net;
using Android.OS;
using Java.Lang;
using Org.Json;
using Android.Views;
using Android.Widget;

namespace Com.Galvemex.Androidsdk.Objects
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']"
    [global::Android.Runtime.Register("com/galvemex/androidsdk/objects/Settings", DoNotGenerateAcw = true)]
    public class Settings : global::Java.Lang.Object, global::Android.OS.IParcelable
    {
        /// <summary>
        /// The JNI class handle for com/galvemex/androidsdk/objects/Settings, read from the shared
        /// peer-members table. The class reference is resolved once, so every caller gets the same
        /// handle.
        /// </summary>
        internal new static IntPtr class_ref
        {
            get
            {
                // _members is assigned by its static initialiser, which the runtime runs before
                // this first read of a static field, so the handle is never requested from an
                // unbuilt table.
                return _members.JniPeerType.PeerReference.Handle;
            }
        }


        /// <summary>
        /// Returning this type's own table makes the inherited Java.Lang.Object machinery resolve
        /// members against this class's Java type instead of java/lang/Object.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType both describe the class this wrapper is bound to, on
        /// the Java and managed sides; the base type compares an instance's runtime type with
        /// ThresholdType to tell a plain wrapper from a managed subclass.
        /// </summary>
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Returns the managed type recorded in _members, which is typeof(Settings) and not
        /// GetType(), so a subclass still reports the bound type here.
        /// </summary>
        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java object instead of creating one. transfer states who owns
        /// javaReference: TransferLocalRef or TransferGlobalRef hand it to this peer, DoNotTransfer
        /// leaves it with the caller. The GetObject calls in this class reach this constructor when
        /// a Java Settings first appears on the managed side, for example the result of FromJson.
        /// </summary>
        protected Settings(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Creates a fresh Java object through its no-argument constructor, descriptor ()V, and
        /// binds it to this peer; the base call leaves the peer without a handle, so the steps
        /// below normally run.
        /// </summary>
        [Register(".ctor", "()V", "")]
        public unsafe Settings() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Handle is already non-zero when the runtime bound a Java instance before this body
            // ran, as when Java itself created the object and the managed peer is being activated;
            // returning here avoids creating and binding a second Java object.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                // GetType() rather than typeof(Settings) lets a managed subclass be allocated as
                // its own Java type; the reference returned is a local one.
                JniObjectReference o = _members.InstanceMethods.StartCreateInstance("()V", this.GetType(), null);
                // The handle is attached before the Java constructor runs, so a callback into
                // managed code during construction finds this peer; TransferLocalRef makes the
                // peer take over the local reference, so no separate delete follows.
                SetHandle(o.Handle, JniHandleOwnership.TransferLocalRef);
                // Completes construction by running the Java ()V constructor on the object just
                // allocated; an exception thrown there leaves this constructor.
                _members.InstanceMethods.FinishCreateInstance("()V", this, null);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Cached delegate for Java calls of getAccountID into managed code; null until the handler
        /// below first runs, then reused for every later request.
        /// </summary>
        static Delegate cb_getAccountID;
#pragma warning disable 0169
        /// <summary>
        /// Named as the connector in AccountID's Register attribute; the runtime reaches it by that
        /// name when it registers natives for a managed subclass, which is why no code here calls
        /// it directly.
        /// </summary>
        static Delegate GetGetAccountIDHandler()
        {
            // The check is not locked; if two threads race here, each builds an equivalent
            // delegate over the same static method and the last one stored is kept.
            if (cb_getAccountID == null)
                cb_getAccountID = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetAccountID);
            return cb_getAccountID;
        }

        /// <summary>
        /// Runs when Java calls getAccountID on an object whose managed type overrides AccountID:
        /// it finds the managed peer for native__this, reads the property (dispatching to the
        /// override), and returns a new local reference for Java to own. A null Long goes back as
        /// IntPtr.Zero, which Java sees as null.
        /// </summary>
        static IntPtr n_GetAccountID(IntPtr jnienv, IntPtr native__this)
        {
            // DoNotTransfer because native__this belongs to the calling JNI frame; the VM frees it
            // when this callback returns, so the peer must not delete it.
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.AccountID);
        }
#pragma warning restore 0169

        /// <summary>
        /// Boxed java.lang.Long, so the value is null when Java returns null, which is distinct
        /// from 0. Only a getter is bound; SetAccountID(long) is a separate method whose primitive
        /// parameter cannot express null.
        /// </summary>
        public virtual unsafe global::Java.Lang.Long AccountID
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getAccountID' and count(parameter)=0]"
            [Register("getAccountID", "()Ljava/lang/Long;", "GetGetAccountIDHandler")]
            get
            {
                // Nothing is allocated on this path, so the finally block has no cleanup to do;
                // the string setters further down are where a finally actually releases something.
                try
                {
                    // The key joins the Java method name and its JNI descriptor:
                    // '()Ljava/lang/Long;' means no parameters, returning java.lang.Long. The
                    // method ID is resolved on first use and must match the Java declaration
                    // exactly. For a plain Settings the call dispatches virtually, but for a
                    // managed subclass it is made non-virtually against this class, so it reaches
                    // the Java implementation instead of looping back into the managed override.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getAccountID.()Ljava/lang/Long;", this, null);
                    // TransferLocalRef lets GetObject take the returned local reference and
                    // release it after wrapping; a zero handle, meaning Java returned null, gives
                    // null.
                    return global::Java.Lang.Object.GetObject<global::Java.Lang.Long>(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Cached delegate for the getAdminPanelCustomMessage callback; getter and setter each have
        /// their own field and handler because Java registers them as separate methods.
        /// </summary>
        static Delegate cb_getAdminPanelCustomMessage;
#pragma warning disable 0169
        /// <summary>
        /// Lazily creates and returns the getter's delegate; the Func shape (env, this) returning
        /// IntPtr matches a JNI method with no arguments that returns an object reference.
        /// </summary>
        static Delegate GetGetAdminPanelCustomMessageHandler()
        {
            if (cb_getAdminPanelCustomMessage == null)
                cb_getAdminPanelCustomMessage = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetAdminPanelCustomMessage);
            return cb_getAdminPanelCustomMessage;
        }

        /// <summary>
        /// Java-to-managed path for the getter: the managed property runs and its result is
        /// returned to Java as a new local reference, or IntPtr.Zero for null.
        /// </summary>
        static IntPtr n_GetAdminPanelCustomMessage(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.AdminPanelCustomMessage);
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate for the setter callback; the field name spells out the Java parameter type,
        /// which keeps it distinct from callbacks of any overload taking another type.
        /// </summary>
        static Delegate cb_setAdminPanelCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_;
#pragma warning disable 0169
        static Delegate GetSetAdminPanelCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_Handler()
        {
            if (cb_setAdminPanelCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_ == null)
                cb_setAdminPanelCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetAdminPanelCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_);
            return cb_setAdminPanelCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_;
        }

        /// <summary>
        /// Called when Java invokes setAdminPanelCustomMessage on a managed subclass. Both incoming
        /// handles are borrowed from the Java caller, hence DoNotTransfer for each; a null argument
        /// arrives as IntPtr.Zero, becomes null here, and is passed on to the managed setter as
        /// null.
        /// </summary>
        static void n_SetAdminPanelCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomMessage p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomMessage>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.AdminPanelCustomMessage = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write pair over getAdminPanelCustomMessage and setAdminPanelCustomMessage. The
        /// value wraps a Java object; reading it again returns the already registered managed peer
        /// for that Java object when one exists, rather than a new wrapper.
        /// </summary>
        public virtual unsafe global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomMessage AdminPanelCustomMessage
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getAdminPanelCustomMessage' and count(parameter)=0]"
            [Register("getAdminPanelCustomMessage", "()Lcom/galvemex/androidsdk/objects/GalvemexCustomMessage;", "GetGetAdminPanelCustomMessageHandler")]
            get
            {
                try
                {
                    // The descriptor takes no arguments and names a class return type as L, the
                    // slash-separated class path, then a semicolon; the result is wrapped by
                    // GetObject below.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getAdminPanelCustomMessage.()Lcom/galvemex/androidsdk/objects/GalvemexCustomMessage;", this, null);
                    return global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomMessage>(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setAdminPanelCustomMessage' and count(parameter)=1 and parameter[1][@type='com.galvemex.androidsdk.objects.GalvemexCustomMessage']]"
            [Register("setAdminPanelCustomMessage", "(Lcom/galvemex/androidsdk/objects/GalvemexCustomMessage;)V", "GetSetAdminPanelCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_Handler")]
            set
            {
                try
                {
                    // One argument slot, allocated on the stack and gone when the setter returns;
                    // Java only reads it during the call.
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // A null value is sent as IntPtr.Zero, which Java receives as null; otherwise
                    // the wrapper's current handle is passed as is, with no new reference created.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : ((global::Java.Lang.Object)value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setAdminPanelCustomMessage.(Lcom/galvemex/androidsdk/objects/GalvemexCustomMessage;)V", this, __args);
                }
                finally
                {
                    // Keeps value reachable until the Java call has returned; otherwise the
                    // collector could finalise the wrapper after its handle was read and release
                    // the reference Java is still using.
                    global::System.GC.KeepAlive(value);
                }
            }
        }

        /// <summary>
        /// Cached delegate for Java calls of getAdminPanelCustomThankYou into a managed override;
        /// built once by the handler below.
        /// </summary>
        static Delegate cb_getAdminPanelCustomThankYou;
#pragma warning disable 0169
        static Delegate GetGetAdminPanelCustomThankYouHandler()
        {
            if (cb_getAdminPanelCustomThankYou == null)
                cb_getAdminPanelCustomThankYou = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetAdminPanelCustomThankYou);
            return cb_getAdminPanelCustomThankYou;
        }

        /// <summary>
        /// Returns the managed getter's result to Java as a new local reference that Java owns from
        /// then on; null maps to IntPtr.Zero.
        /// </summary>
        static IntPtr n_GetAdminPanelCustomThankYou(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.AdminPanelCustomThankYou);
        }
#pragma warning restore 0169

        /// <summary>
        /// Setter-side delegate, cached apart from the getter's because each Java method is
        /// registered on its own.
        /// </summary>
        static Delegate cb_setAdminPanelCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_;
#pragma warning disable 0169
        static Delegate GetSetAdminPanelCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_Handler()
        {
            if (cb_setAdminPanelCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_ == null)
                cb_setAdminPanelCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetAdminPanelCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_);
            return cb_setAdminPanelCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_;
        }

        /// <summary>
        /// Converts the borrowed Java argument into its managed wrapper, or null, and assigns it
        /// through the virtual setter, so a managed override of AdminPanelCustomThankYou sees calls
        /// made from Java as well as from C#.
        /// </summary>
        static void n_SetAdminPanelCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.AdminPanelCustomThankYou = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write property of the thank-you wrapper type, handled like AdminPanelCustomMessage:
        /// the getter wraps whatever Java returns, null included, and the setter passes the
        /// wrapper's handle straight through.
        /// </summary>
        public virtual unsafe global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou AdminPanelCustomThankYou
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getAdminPanelCustomThankYou' and count(parameter)=0]"
            [Register("getAdminPanelCustomThankYou", "()Lcom/galvemex/androidsdk/objects/GalvemexCustomThankYou;", "GetGetAdminPanelCustomThankYouHandler")]
            get
            {
                try
                {
                    // No-argument virtual call returning an object reference; the reference stays
                    // local to the current JNI frame until GetObject takes it over.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getAdminPanelCustomThankYou.()Lcom/galvemex/androidsdk/objects/GalvemexCustomThankYou;", this, null);
                    return global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setAdminPanelCustomThankYou' and count(parameter)=1 and parameter[1][@type='com.galvemex.androidsdk.objects.GalvemexCustomThankYou']]"
            [Register("setAdminPanelCustomThankYou", "(Lcom/galvemex/androidsdk/objects/GalvemexCustomThankYou;)V", "GetSetAdminPanelCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_Handler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // The cast to Java.Lang.Object reaches Handle on the wrapper; null
                    // short-circuits to IntPtr.Zero before any handle is read.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : ((global::Java.Lang.Object)value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setAdminPanelCustomThankYou.(Lcom/galvemex/androidsdk/objects/GalvemexCustomThankYou;)V", this, __args);
                }
                finally
                {
                    // Pairs with the handle read above: the wrapper must outlive the Java call,
                    // and KeepAlive in finally holds it even when the call throws.
                    global::System.GC.KeepAlive(value);
                }
            }
        }

        /// <summary>
        /// Delegate for getAdminPanelTimeDelay callbacks; its Func returns int because JNI passes
        /// an int result by value, not as a reference.
        /// </summary>
        static Delegate cb_getAdminPanelTimeDelay;
#pragma warning disable 0169
        static Delegate GetGetAdminPanelTimeDelayHandler()
        {
            if (cb_getAdminPanelTimeDelay == null)
                cb_getAdminPanelTimeDelay = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetAdminPanelTimeDelay);
            return cb_getAdminPanelTimeDelay;
        }

        /// <summary>
        /// Returns the managed property value directly; a primitive needs no reference creation on
        /// its way back to Java.
        /// </summary>
        static int n_GetAdminPanelTimeDelay(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.AdminPanelTimeDelay;
        }
#pragma warning restore 0169

        /// <summary>
        /// The _I suffix records the Java int parameter, matching the descriptor (I)V of
        /// setAdminPanelTimeDelay.
        /// </summary>
        static Delegate cb_setAdminPanelTimeDelay_I;
#pragma warning disable 0169
        static Delegate GetSetAdminPanelTimeDelay_IHandler()
        {
            if (cb_setAdminPanelTimeDelay_I == null)
                cb_setAdminPanelTimeDelay_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetAdminPanelTimeDelay_I);
            return cb_setAdminPanelTimeDelay_I;
        }

        /// <summary>
        /// Receives the int by value from Java and assigns it through the virtual property, so a
        /// managed override of the setter also runs for Java-side calls.
        /// </summary>
        static void n_SetAdminPanelTimeDelay_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.AdminPanelTimeDelay = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Plain int in both directions, so there is no null state and no reference to manage;
        /// neither accessor has anything to release.
        /// </summary>
        public virtual unsafe int AdminPanelTimeDelay
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getAdminPanelTimeDelay' and count(parameter)=0]"
            [Register("getAdminPanelTimeDelay", "()I", "GetGetAdminPanelTimeDelayHandler")]
            get
            {
                try
                {
                    // '()I' is JNI for no parameters returning int; InvokeVirtualInt32Method
                    // returns the value itself rather than a reference.
                    int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("getAdminPanelTimeDelay.()I", this, null);
                    return __ret;
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setAdminPanelTimeDelay' and count(parameter)=1 and parameter[1][@type='int']]"
            [Register("setAdminPanelTimeDelay", "(I)V", "GetSetAdminPanelTimeDelay_IHandler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // JniArgumentValue holds the int directly; with no handle involved, no
                    // KeepAlive is needed.
                    __args[0] = new JniArgumentValue(value);
                    // '(I)V' takes one int and returns void.
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setAdminPanelTimeDelay.(I)V", this, __args);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Cached delegate for the getAnchorLikely callback; Java strings cross JNI as references,
        /// so the Func returns IntPtr.
        /// </summary>
        static Delegate cb_getAnchorLikely;
#pragma warning disable 0169
        static Delegate GetGetAnchorLikelyHandler()
        {
            if (cb_getAnchorLikely == null)
                cb_getAnchorLikely = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetAnchorLikely);
            return cb_getAnchorLikely;
        }

        /// <summary>
        /// NewString copies the managed result into a new Java string and returns its local
        /// reference to the caller; a null managed string is returned as IntPtr.Zero.
        /// </summary>
        static IntPtr n_GetAnchorLikely(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.AnchorLikely);
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-only here; only the Java getter is bound. Each read makes one JNI call and copies
        /// the characters into a new managed string, so cache the result when it is needed in a
        /// loop.
        /// </summary>
        public virtual unsafe string AnchorLikely
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getAnchorLikely' and count(parameter)=0]"
            [Register("getAnchorLikely", "()Ljava/lang/String;", "GetGetAnchorLikelyHandler")]
            get
            {
                try
                {
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getAnchorLikely.()Ljava/lang/String;", this, null);
                    // GetString copies the characters into a managed string and, because of
                    // TransferLocalRef, deletes the local reference; a Java null yields a null
                    // string.
                    return JNIEnv.GetString(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for the getAnchorNotLikely callback, filled on first registration.
        /// </summary>
        static Delegate cb_getAnchorNotLikely;
#pragma warning disable 0169
        static Delegate GetGetAnchorNotLikelyHandler()
        {
            if (cb_getAnchorNotLikely == null)
                cb_getAnchorNotLikely = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetAnchorNotLikely);
            return cb_getAnchorNotLikely;
        }

        /// <summary>
        /// Same string round trip as n_GetAnchorLikely: run the managed getter, then hand Java a
        /// new string reference it owns.
        /// </summary>
        static IntPtr n_GetAnchorNotLikely(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.AnchorNotLikely);
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-only string from getAnchorNotLikely; a null from Java stays null rather than
        /// becoming an empty string.
        /// </summary>
        public virtual unsafe string AnchorNotLikely
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getAnchorNotLikely' and count(parameter)=0]"
            [Register("getAnchorNotLikely", "()Ljava/lang/String;", "GetGetAnchorNotLikelyHandler")]
            get
            {
                try
                {
                    // '()Ljava/lang/String;': an object return type is written as L, the
                    // slash-separated class name, then a semicolon.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getAnchorNotLikely.()Ljava/lang/String;", this, null);
                    return JNIEnv.GetString(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for the getBtnDismiss callback.
        /// </summary>
        static Delegate cb_getBtnDismiss;
#pragma warning disable 0169
        static Delegate GetGetBtnDismissHandler()
        {
            if (cb_getBtnDismiss == null)
                cb_getBtnDismiss = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetBtnDismiss);
            return cb_getBtnDismiss;
        }

        /// <summary>
        /// Entered only for managed subclasses overriding BtnDismiss; the this-handle is borrowed,
        /// and the string returned is a fresh local reference.
        /// </summary>
        static IntPtr n_GetBtnDismiss(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.BtnDismiss);
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-only string from Java getBtnDismiss; nothing is cached on the managed side, so a
        /// change made in Java shows on the next read.
        /// </summary>
        public virtual unsafe string BtnDismiss
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getBtnDismiss' and count(parameter)=0]"
            [Register("getBtnDismiss", "()Ljava/lang/String;", "GetGetBtnDismissHandler")]
            get
            {
                try
                {
                    // Virtual call through _members; for a managed subclass of Settings it is
                    // issued non-virtually so it reaches the Java getter rather than re-entering
                    // the managed override.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getBtnDismiss.()Ljava/lang/String;", this, null);
                    return JNIEnv.GetString(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for the getBtnEditScore callback.
        /// </summary>
        static Delegate cb_getBtnEditScore;
#pragma warning disable 0169
        static Delegate GetGetBtnEditScoreHandler()
        {
            if (cb_getBtnEditScore == null)
                cb_getBtnEditScore = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetBtnEditScore);
            return cb_getBtnEditScore;
        }

        /// <summary>
        /// Returns the managed BtnEditScore to Java as a new java.lang.String local reference.
        /// </summary>
        static IntPtr n_GetBtnEditScore(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.BtnEditScore);
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-only string from Java getBtnEditScore; null passes through unchanged.
        /// </summary>
        public virtual unsafe string BtnEditScore
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getBtnEditScore' and count(parameter)=0]"
            [Register("getBtnEditScore", "()Ljava/lang/String;", "GetGetBtnEditScoreHandler")]
            get
            {
                try
                {
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getBtnEditScore.()Ljava/lang/String;", this, null);
                    // With TransferLocalRef the returned reference is deleted once copied, so
                    // repeated reads do not grow the thread's local reference table.
                    return JNIEnv.GetString(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for the getBtnSubmit callback.
        /// </summary>
        static Delegate cb_getBtnSubmit;
#pragma warning disable 0169
        static Delegate GetGetBtnSubmitHandler()
        {
            if (cb_getBtnSubmit == null)
                cb_getBtnSubmit = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetBtnSubmit);
            return cb_getBtnSubmit;
        }

        /// <summary>
        /// Bridges Java's getBtnSubmit to a managed override and returns the result as a Java
        /// string.
        /// </summary>
        static IntPtr n_GetBtnSubmit(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.BtnSubmit);
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-only string from Java getBtnSubmit.
        /// </summary>
        public virtual unsafe string BtnSubmit
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getBtnSubmit' and count(parameter)=0]"
            [Register("getBtnSubmit", "()Ljava/lang/String;", "GetGetBtnSubmitHandler")]
            get
            {
                try
                {
                    // The method ID behind 'getBtnSubmit.()Ljava/lang/String;' is kept by _members
                    // after the first lookup, so later reads skip the name search.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getBtnSubmit.()Ljava/lang/String;", this, null);
                    return JNIEnv.GetString(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for the getDailyResponseCap callback.
        /// </summary>
        static Delegate cb_getDailyResponseCap;
#pragma warning disable 0169
        static Delegate GetGetDailyResponseCapHandler()
        {
            if (cb_getDailyResponseCap == null)
                cb_getDailyResponseCap = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetDailyResponseCap);
            return cb_getDailyResponseCap;
        }

        /// <summary>
        /// Converts the managed Integer back to a Java reference; null becomes IntPtr.Zero.
        /// </summary>
        static IntPtr n_GetDailyResponseCap(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.DailyResponseCap);
        }
#pragma warning restore 0169

        /// <summary>
        /// Boxed java.lang.Integer: a Java null reads as null, distinct from 0. Only a getter is
        /// bound; SetDailyResponseCap(int) is a separate Java method with a primitive parameter.
        /// </summary>
        public virtual unsafe global::Java.Lang.Integer DailyResponseCap
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getDailyResponseCap' and count(parameter)=0]"
            [Register("getDailyResponseCap", "()Ljava/lang/Integer;", "GetGetDailyResponseCapHandler")]
            get
            {
                try
                {
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getDailyResponseCap.()Ljava/lang/Integer;", this, null);
                    // GetObject wraps the returned Integer; check it for null before calling
                    // IntValue() to get the number.
                    return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer>(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for the getDeclineResurveyThrottle callback.
        /// </summary>
        static Delegate cb_getDeclineResurveyThrottle;
#pragma warning disable 0169
        static Delegate GetGetDeclineResurveyThrottleHandler()
        {
            if (cb_getDeclineResurveyThrottle == null)
                cb_getDeclineResurveyThrottle = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetDeclineResurveyThrottle);
            return cb_getDeclineResurveyThrottle;
        }

        /// <summary>
        /// Returns the managed Integer to Java as a new local reference, or IntPtr.Zero for null.
        /// </summary>
        static IntPtr n_GetDeclineResurveyThrottle(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.DeclineResurveyThrottle);
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for the setter callback taking java.lang.Integer, as its name spells out.
        /// </summary>
        static Delegate cb_setDeclineResurveyThrottle_Ljava_lang_Integer_;
#pragma warning disable 0169
        static Delegate GetSetDeclineResurveyThrottle_Ljava_lang_Integer_Handler()
        {
            if (cb_setDeclineResurveyThrottle_Ljava_lang_Integer_ == null)
                cb_setDeclineResurveyThrottle_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetDeclineResurveyThrottle_Ljava_lang_Integer_);
            return cb_setDeclineResurveyThrottle_Ljava_lang_Integer_;
        }

        /// <summary>
        /// The incoming Integer is wrapped without taking ownership; a Java null arrives as null
        /// and is assigned as null.
        /// </summary>
        static void n_SetDeclineResurveyThrottle_Ljava_lang_Integer_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Integer p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.DeclineResurveyThrottle = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write boxed Integer, unlike DailyResponseCap: both directions accept null, so null
        /// can be passed to Java through this setter.
        /// </summary>
        public virtual unsafe global::Java.Lang.Integer DeclineResurveyThrottle
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getDeclineResurveyThrottle' and count(parameter)=0]"
            [Register("getDeclineResurveyThrottle", "()Ljava/lang/Integer;", "GetGetDeclineResurveyThrottleHandler")]
            get
            {
                try
                {
                    // '()Ljava/lang/Integer;': no parameters, returns java.lang.Integer as an
                    // object reference.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getDeclineResurveyThrottle.()Ljava/lang/Integer;", this, null);
                    return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer>(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setDeclineResurveyThrottle' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
            [Register("setDeclineResurveyThrottle", "(Ljava/lang/Integer;)V", "GetSetDeclineResurveyThrottle_Ljava_lang_Integer_Handler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // value is a Java.Lang.Integer wrapper; its handle, not the number, goes into
                    // the slot, and null goes as IntPtr.Zero.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : ((global::Java.Lang.Object)value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setDeclineResurveyThrottle.(Ljava/lang/Integer;)V", this, __args);
                }
                finally
                {
                    // Keeps the Integer wrapper reachable until setDeclineResurveyThrottle
                    // returns.
                    global::System.GC.KeepAlive(value);
                }
            }
        }

        /// <summary>
        /// Delegate cache for the getFacebookPageId callback.
        /// </summary>
        static Delegate cb_getFacebookPageId;
#pragma warning disable 0169
        static Delegate GetGetFacebookPageIdHandler()
        {
            if (cb_getFacebookPageId == null)
                cb_getFacebookPageId = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetFacebookPageId);
            return cb_getFacebookPageId;
        }

        /// <summary>
        /// Hands the managed FacebookPageId back to Java as a new string reference.
        /// </summary>
        static IntPtr n_GetFacebookPageId(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.FacebookPageId);
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for the setFacebookPageId callback; the name encodes the java.lang.String
        /// parameter.
        /// </summary>
        static Delegate cb_setFacebookPageId_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetFacebookPageId_Ljava_lang_String_Handler()
        {
            if (cb_setFacebookPageId_Ljava_lang_String_ == null)
                cb_setFacebookPageId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetFacebookPageId_Ljava_lang_String_);
            return cb_setFacebookPageId_Ljava_lang_String_;
        }

        /// <summary>
        /// GetString with DoNotTransfer copies the borrowed Java string and leaves its reference
        /// for the VM to free; the copy is then assigned through the virtual setter.
        /// </summary>
        static void n_SetFacebookPageId_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string p0 = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.FacebookPageId = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write string; the setter allocates one Java string per assignment and deletes it
        /// right after the call.
        /// </summary>
        public virtual unsafe string FacebookPageId
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getFacebookPageId' and count(parameter)=0]"
            [Register("getFacebookPageId", "()Ljava/lang/String;", "GetGetFacebookPageIdHandler")]
            get
            {
                try
                {
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getFacebookPageId.()Ljava/lang/String;", this, null);
                    return JNIEnv.GetString(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setFacebookPageId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
            [Register("setFacebookPageId", "(Ljava/lang/String;)V", "GetSetFacebookPageId_Ljava_lang_String_Handler")]
            set
            {
                // The Java string is created before try so the finally can always reach it; a null
                // value yields IntPtr.Zero, which arrives in Java as null.
                IntPtr native_p0 = JNIEnv.NewString(value);
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // The slot holds the local reference to the temporary string, valid until the
                    // finally deletes it.
                    __args[0] = new JniArgumentValue(native_p0);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setFacebookPageId.(Ljava/lang/String;)V", this, __args);
                }
                finally
                {
                    // Released even if the Java setter throws. Local references otherwise live
                    // until the current native frame ends and the per-thread table has limited
                    // capacity, so repeated assignments within one long-running frame could fill
                    // it.
                    JNIEnv.DeleteLocalRef(native_p0);
                }
            }
        }

        /// <summary>
        /// Delegate cache for the getFirstSurveyDelay callback.
        /// </summary>
        static Delegate cb_getFirstSurveyDelay;
#pragma warning disable 0169
        static Delegate GetGetFirstSurveyDelayHandler()
        {
            if (cb_getFirstSurveyDelay == null)
                cb_getFirstSurveyDelay = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetFirstSurveyDelay);
            return cb_getFirstSurveyDelay;
        }

        /// <summary>
        /// Returns the managed Long to Java; null maps to IntPtr.Zero.
        /// </summary>
        static IntPtr n_GetFirstSurveyDelay(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.FirstSurveyDelay);
        }
#pragma warning restore 0169

        /// <summary>
        /// Boxed java.lang.Long, so null is distinct from 0. Only the getter is bound here;
        /// SetFirstSurveyDelay(long) is a separate method taking a primitive.
        /// </summary>
        public virtual unsafe global::Java.Lang.Long FirstSurveyDelay
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getFirstSurveyDelay' and count(parameter)=0]"
            [Register("getFirstSurveyDelay", "()Ljava/lang/Long;", "GetGetFirstSurveyDelayHandler")]
            get
            {
                try
                {
                    // '()Ljava/lang/Long;' returns a java.lang.Long object, not the primitive J,
                    // which is why the result is wrapped rather than returned by value.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getFirstSurveyDelay.()Ljava/lang/Long;", this, null);
                    return global::Java.Lang.Object.GetObject<global::Java.Lang.Long>(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for isFacebookEnabled; the Func returns bool because JNI passes a boolean
        /// result by value.
        /// </summary>
        static Delegate cb_isFacebookEnabled;
#pragma warning disable 0169
        static Delegate GetIsFacebookEnabledHandler()
        {
            if (cb_isFacebookEnabled == null)
                cb_isFacebookEnabled = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_IsFacebookEnabled);
            return cb_isFacebookEnabled;
        }

        /// <summary>
        /// Returns the managed override's answer to Java directly; nothing is converted beyond the
        /// bool marshalling.
        /// </summary>
        static bool n_IsFacebookEnabled(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsFacebookEnabled;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-only bool; this C# name keeps the Java 'is' prefix, while isShowOptOut and
        /// isSurveyImmediately appear as ShowOptOut and SurveyImmediately.
        /// </summary>
        public virtual unsafe bool IsFacebookEnabled
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='isFacebookEnabled' and count(parameter)=0]"
            [Register("isFacebookEnabled", "()Z", "GetIsFacebookEnabledHandler")]
            get
            {
                try
                {
                    // '()Z': Z is the JNI code for boolean, which is why
                    // InvokeVirtualBooleanMethod is used.
                    bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod("isFacebookEnabled.()Z", this, null);
                    return __ret;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for isTwitterEnabled callbacks.
        /// </summary>
        static Delegate cb_isTwitterEnabled;
#pragma warning disable 0169
        static Delegate GetIsTwitterEnabledHandler()
        {
            if (cb_isTwitterEnabled == null)
                cb_isTwitterEnabled = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_IsTwitterEnabled);
            return cb_isTwitterEnabled;
        }

        /// <summary>
        /// Java-to-managed bridge returning the overridden IsTwitterEnabled value.
        /// </summary>
        static bool n_IsTwitterEnabled(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.IsTwitterEnabled;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-only bool from Java isTwitterEnabled; there is no null state, since the Java return
        /// type is the primitive boolean.
        /// </summary>
        public virtual unsafe bool IsTwitterEnabled
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='isTwitterEnabled' and count(parameter)=0]"
            [Register("isTwitterEnabled", "()Z", "GetIsTwitterEnabledHandler")]
            get
            {
                try
                {
                    // Each read is one JNI call; the flag is not cached on the managed side.
                    bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod("isTwitterEnabled.()Z", this, null);
                    return __ret;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for the getLanguageCode callback.
        /// </summary>
        static Delegate cb_getLanguageCode;
#pragma warning disable 0169
        static Delegate GetGetLanguageCodeHandler()
        {
            if (cb_getLanguageCode == null)
                cb_getLanguageCode = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetLanguageCode);
            return cb_getLanguageCode;
        }

        /// <summary>
        /// Returns the managed LanguageCode to Java as a fresh string reference.
        /// </summary>
        static IntPtr n_GetLanguageCode(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.LanguageCode);
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setLanguageCode callbacks.
        /// </summary>
        static Delegate cb_setLanguageCode_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetLanguageCode_Ljava_lang_String_Handler()
        {
            if (cb_setLanguageCode_Ljava_lang_String_ == null)
                cb_setLanguageCode_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetLanguageCode_Ljava_lang_String_);
            return cb_setLanguageCode_Ljava_lang_String_;
        }

        /// <summary>
        /// Copies the borrowed Java string and assigns it through the virtual LanguageCode setter.
        /// </summary>
        static void n_SetLanguageCode_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string p0 = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.LanguageCode = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write string; the managed side passes the text through unchanged, with no check of
        /// its format.
        /// </summary>
        public virtual unsafe string LanguageCode
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getLanguageCode' and count(parameter)=0]"
            [Register("getLanguageCode", "()Ljava/lang/String;", "GetGetLanguageCodeHandler")]
            get
            {
                try
                {
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getLanguageCode.()Ljava/lang/String;", this, null);
                    return JNIEnv.GetString(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setLanguageCode' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
            [Register("setLanguageCode", "(Ljava/lang/String;)V", "GetSetLanguageCode_Ljava_lang_String_Handler")]
            set
            {
                // One Java string per assignment, created outside try so the finally can delete
                // it.
                IntPtr native_p0 = JNIEnv.NewString(value);
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(native_p0);
                    // Java receives the string reference only for the duration of this call; it
                    // stays valid there because the delete runs afterwards.
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setLanguageCode.(Ljava/lang/String;)V", this, __args);
                }
                finally
                {
                    // Deletes the temporary Java string whether or not the call threw.
                    JNIEnv.DeleteLocalRef(native_p0);
                }
            }
        }

        /// <summary>
        /// Delegate cache for getLocalCustomMessage callbacks.
        /// </summary>
        static Delegate cb_getLocalCustomMessage;
#pragma warning disable 0169
        static Delegate GetGetLocalCustomMessageHandler()
        {
            if (cb_getLocalCustomMessage == null)
                cb_getLocalCustomMessage = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetLocalCustomMessage);
            return cb_getLocalCustomMessage;
        }

        /// <summary>
        /// Returns the managed LocalCustomMessage wrapper to Java as a new local reference, or
        /// IntPtr.Zero for null.
        /// </summary>
        static IntPtr n_GetLocalCustomMessage(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.LocalCustomMessage);
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setLocalCustomMessage callbacks.
        /// </summary>
        static Delegate cb_setLocalCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_;
#pragma warning disable 0169
        static Delegate GetSetLocalCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_Handler()
        {
            if (cb_setLocalCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_ == null)
                cb_setLocalCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetLocalCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_);
            return cb_setLocalCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_;
        }

        /// <summary>
        /// Wraps the borrowed Java argument, or null, and passes it to the virtual setter.
        /// </summary>
        static void n_SetLocalCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomMessage p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomMessage>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.LocalCustomMessage = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write wrapper property over getLocalCustomMessage and setLocalCustomMessage, with
        /// the same null and lifetime handling as AdminPanelCustomMessage.
        /// </summary>
        public virtual unsafe global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomMessage LocalCustomMessage
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getLocalCustomMessage' and count(parameter)=0]"
            [Register("getLocalCustomMessage", "()Lcom/galvemex/androidsdk/objects/GalvemexCustomMessage;", "GetGetLocalCustomMessageHandler")]
            get
            {
                try
                {
                    // Virtual call by name and descriptor; the returned reference is local and is
                    // handed to GetObject below.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getLocalCustomMessage.()Lcom/galvemex/androidsdk/objects/GalvemexCustomMessage;", this, null);
                    return global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomMessage>(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setLocalCustomMessage' and count(parameter)=1 and parameter[1][@type='com.galvemex.androidsdk.objects.GalvemexCustomMessage']]"
            [Register("setLocalCustomMessage", "(Lcom/galvemex/androidsdk/objects/GalvemexCustomMessage;)V", "GetSetLocalCustomMessage_Lcom_galvemex_androidsdk_objects_GalvemexCustomMessage_Handler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // Null passes as IntPtr.Zero; no new Java reference is created for a non-null
                    // value.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : ((global::Java.Lang.Object)value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setLocalCustomMessage.(Lcom/galvemex/androidsdk/objects/GalvemexCustomMessage;)V", this, __args);
                }
                finally
                {
                    // Holds value alive past the Java call so its handle stays valid for the whole
                    // call.
                    global::System.GC.KeepAlive(value);
                }
            }
        }

        /// <summary>
        /// Delegate cache for getLocalCustomThankYou callbacks.
        /// </summary>
        static Delegate cb_getLocalCustomThankYou;
#pragma warning disable 0169
        static Delegate GetGetLocalCustomThankYouHandler()
        {
            if (cb_getLocalCustomThankYou == null)
                cb_getLocalCustomThankYou = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetLocalCustomThankYou);
            return cb_getLocalCustomThankYou;
        }

        /// <summary>
        /// Returns the managed LocalCustomThankYou to Java, IntPtr.Zero for null.
        /// </summary>
        static IntPtr n_GetLocalCustomThankYou(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.LocalCustomThankYou);
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setLocalCustomThankYou callbacks.
        /// </summary>
        static Delegate cb_setLocalCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_;
#pragma warning disable 0169
        static Delegate GetSetLocalCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_Handler()
        {
            if (cb_setLocalCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_ == null)
                cb_setLocalCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetLocalCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_);
            return cb_setLocalCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_;
        }

        /// <summary>
        /// The borrowed Java argument is wrapped without ownership and assigned through the virtual
        /// setter.
        /// </summary>
        static void n_SetLocalCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.LocalCustomThankYou = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write thank-you wrapper over getLocalCustomThankYou and setLocalCustomThankYou; the
        /// getter returns null whenever Java does.
        /// </summary>
        public virtual unsafe global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou LocalCustomThankYou
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getLocalCustomThankYou' and count(parameter)=0]"
            [Register("getLocalCustomThankYou", "()Lcom/galvemex/androidsdk/objects/GalvemexCustomThankYou;", "GetGetLocalCustomThankYouHandler")]
            get
            {
                try
                {
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getLocalCustomThankYou.()Lcom/galvemex/androidsdk/objects/GalvemexCustomThankYou;", this, null);
                    return global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setLocalCustomThankYou' and count(parameter)=1 and parameter[1][@type='com.galvemex.androidsdk.objects.GalvemexCustomThankYou']]"
            [Register("setLocalCustomThankYou", "(Lcom/galvemex/androidsdk/objects/GalvemexCustomThankYou;)V", "GetSetLocalCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_Handler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // Same null-to-IntPtr.Zero rule as the other object setters.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : ((global::Java.Lang.Object)value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setLocalCustomThankYou.(Lcom/galvemex/androidsdk/objects/GalvemexCustomThankYou;)V", this, __args);
                }
                finally
                {
                    // KeepAlive sits in finally, so the wrapper survives the call even on an
                    // exception.
                    global::System.GC.KeepAlive(value);
                }
            }
        }

        /// <summary>
        /// Delegate cache for getLocalizedTexts callbacks.
        /// </summary>
        static Delegate cb_getLocalizedTexts;
#pragma warning disable 0169
        static Delegate GetGetLocalizedTextsHandler()
        {
            if (cb_getLocalizedTexts == null)
                cb_getLocalizedTexts = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetLocalizedTexts);
            return cb_getLocalizedTexts;
        }

        /// <summary>
        /// Returns the managed LocalizedTexts wrapper to Java as a new local reference.
        /// </summary>
        static IntPtr n_GetLocalizedTexts(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.LocalizedTexts);
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setLocalizedTexts callbacks.
        /// </summary>
        static Delegate cb_setLocalizedTexts_Lcom_galvemex_androidsdk_objects_LocalizedTexts_;
#pragma warning disable 0169
        static Delegate GetSetLocalizedTexts_Lcom_galvemex_androidsdk_objects_LocalizedTexts_Handler()
        {
            if (cb_setLocalizedTexts_Lcom_galvemex_androidsdk_objects_LocalizedTexts_ == null)
                cb_setLocalizedTexts_Lcom_galvemex_androidsdk_objects_LocalizedTexts_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetLocalizedTexts_Lcom_galvemex_androidsdk_objects_LocalizedTexts_);
            return cb_setLocalizedTexts_Lcom_galvemex_androidsdk_objects_LocalizedTexts_;
        }

        /// <summary>
        /// Wraps the incoming Java object as LocalizedTexts without taking ownership.
        /// </summary>
        static void n_SetLocalizedTexts_Lcom_galvemex_androidsdk_objects_LocalizedTexts_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.LocalizedTexts = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write wrapper for the LocalizedTexts object. Assigning one passes its Java handle
        /// to setLocalizedTexts, so it must not be disposed: a disposed wrapper has a zero handle
        /// and would reach Java as null.
        /// </summary>
        public virtual unsafe global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts LocalizedTexts
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getLocalizedTexts' and count(parameter)=0]"
            [Register("getLocalizedTexts", "()Lcom/galvemex/androidsdk/objects/LocalizedTexts;", "GetGetLocalizedTextsHandler")]
            get
            {
                try
                {
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getLocalizedTexts.()Lcom/galvemex/androidsdk/objects/LocalizedTexts;", this, null);
                    // GetObject returns an existing peer for this Java object when one is
                    // registered, otherwise a new LocalizedTexts wrapper.
                    return global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.LocalizedTexts>(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setLocalizedTexts' and count(parameter)=1 and parameter[1][@type='com.galvemex.androidsdk.objects.LocalizedTexts']]"
            [Register("setLocalizedTexts", "(Lcom/galvemex/androidsdk/objects/LocalizedTexts;)V", "GetSetLocalizedTexts_Lcom_galvemex_androidsdk_objects_LocalizedTexts_Handler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // The handle is read once here and sent to Java; null becomes IntPtr.Zero.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : ((global::Java.Lang.Object)value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setLocalizedTexts.(Lcom/galvemex/androidsdk/objects/LocalizedTexts;)V", this, __args);
                }
                finally
                {
                    // Keeps the LocalizedTexts wrapper alive until setLocalizedTexts returns.
                    global::System.GC.KeepAlive(value);
                }
            }
        }

        /// <summary>
        /// Delegate cache for getProductName callbacks.
        /// </summary>
        static Delegate cb_getProductName;
#pragma warning disable 0169
        static Delegate GetGetProductNameHandler()
        {
            if (cb_getProductName == null)
                cb_getProductName = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetProductName);
            return cb_getProductName;
        }

        /// <summary>
        /// Returns the managed ProductName to Java as a new string reference.
        /// </summary>
        static IntPtr n_GetProductName(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.ProductName);
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setProductName callbacks.
        /// </summary>
        static Delegate cb_setProductName_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetProductName_Ljava_lang_String_Handler()
        {
            if (cb_setProductName_Ljava_lang_String_ == null)
                cb_setProductName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetProductName_Ljava_lang_String_);
            return cb_setProductName_Ljava_lang_String_;
        }

        /// <summary>
        /// Copies the Java string argument and assigns it through the virtual setter.
        /// </summary>
        static void n_SetProductName_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string p0 = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.ProductName = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write string; assigning null reaches Java as a null reference rather than as text.
        /// </summary>
        public virtual unsafe string ProductName
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getProductName' and count(parameter)=0]"
            [Register("getProductName", "()Ljava/lang/String;", "GetGetProductNameHandler")]
            get
            {
                try
                {
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getProductName.()Ljava/lang/String;", this, null);
                    return JNIEnv.GetString(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setProductName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
            [Register("setProductName", "(Ljava/lang/String;)V", "GetSetProductName_Ljava_lang_String_Handler")]
            set
            {
                // Temporary Java string for this assignment, deleted in finally.
                IntPtr native_p0 = JNIEnv.NewString(value);
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(native_p0);
                    // '(Ljava/lang/String;)V': one String parameter, void return.
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setProductName.(Ljava/lang/String;)V", this, __args);
                }
                finally
                {
                    // Released after the call, even on an exception.
                    JNIEnv.DeleteLocalRef(native_p0);
                }
            }
        }

        /// <summary>
        /// Delegate cache for getRecommendTarget callbacks.
        /// </summary>
        static Delegate cb_getRecommendTarget;
#pragma warning disable 0169
        static Delegate GetGetRecommendTargetHandler()
        {
            if (cb_getRecommendTarget == null)
                cb_getRecommendTarget = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetRecommendTarget);
            return cb_getRecommendTarget;
        }

        /// <summary>
        /// Bridges Java's getRecommendTarget to a managed override, returning a new Java string.
        /// </summary>
        static IntPtr n_GetRecommendTarget(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.RecommendTarget);
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setRecommendTarget callbacks.
        /// </summary>
        static Delegate cb_setRecommendTarget_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetRecommendTarget_Ljava_lang_String_Handler()
        {
            if (cb_setRecommendTarget_Ljava_lang_String_ == null)
                cb_setRecommendTarget_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetRecommendTarget_Ljava_lang_String_);
            return cb_setRecommendTarget_Ljava_lang_String_;
        }

        /// <summary>
        /// Copies the borrowed Java string and assigns it to RecommendTarget.
        /// </summary>
        static void n_SetRecommendTarget_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string p0 = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.RecommendTarget = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write string over getRecommendTarget and setRecommendTarget, with one Java string
        /// allocated and freed per assignment.
        /// </summary>
        public virtual unsafe string RecommendTarget
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getRecommendTarget' and count(parameter)=0]"
            [Register("getRecommendTarget", "()Ljava/lang/String;", "GetGetRecommendTargetHandler")]
            get
            {
                try
                {
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getRecommendTarget.()Ljava/lang/String;", this, null);
                    return JNIEnv.GetString(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setRecommendTarget' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
            [Register("setRecommendTarget", "(Ljava/lang/String;)V", "GetSetRecommendTarget_Ljava_lang_String_Handler")]
            set
            {
                // Created before try so the finally can delete it whatever happens inside.
                IntPtr native_p0 = JNIEnv.NewString(value);
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(native_p0);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setRecommendTarget.(Ljava/lang/String;)V", this, __args);
                }
                finally
                {
                    // Frees the temporary string reference.
                    JNIEnv.DeleteLocalRef(native_p0);
                }
            }
        }

        /// <summary>
        /// Delegate cache for getRegisteredPercent callbacks.
        /// </summary>
        static Delegate cb_getRegisteredPercent;
#pragma warning disable 0169
        static Delegate GetGetRegisteredPercentHandler()
        {
            if (cb_getRegisteredPercent == null)
                cb_getRegisteredPercent = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetRegisteredPercent);
            return cb_getRegisteredPercent;
        }

        /// <summary>
        /// Returns the managed Integer to Java; null becomes IntPtr.Zero.
        /// </summary>
        static IntPtr n_GetRegisteredPercent(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.RegisteredPercent);
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setRegisteredPercent callbacks.
        /// </summary>
        static Delegate cb_setRegisteredPercent_Ljava_lang_Integer_;
#pragma warning disable 0169
        static Delegate GetSetRegisteredPercent_Ljava_lang_Integer_Handler()
        {
            if (cb_setRegisteredPercent_Ljava_lang_Integer_ == null)
                cb_setRegisteredPercent_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetRegisteredPercent_Ljava_lang_Integer_);
            return cb_setRegisteredPercent_Ljava_lang_Integer_;
        }

        /// <summary>
        /// Wraps the borrowed Integer, or null, and assigns it.
        /// </summary>
        static void n_SetRegisteredPercent_Ljava_lang_Integer_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Integer p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.RegisteredPercent = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write boxed Integer. The managed side applies no range check: whatever Integer is
        /// assigned, 150 or -1 included, goes to Java unchanged.
        /// </summary>
        public virtual unsafe global::Java.Lang.Integer RegisteredPercent
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getRegisteredPercent' and count(parameter)=0]"
            [Register("getRegisteredPercent", "()Ljava/lang/Integer;", "GetGetRegisteredPercentHandler")]
            get
            {
                try
                {
                    // '()Ljava/lang/Integer;' returns a boxed Integer reference rather than a
                    // primitive.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getRegisteredPercent.()Ljava/lang/Integer;", this, null);
                    return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer>(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setRegisteredPercent' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
            [Register("setRegisteredPercent", "(Ljava/lang/Integer;)V", "GetSetRegisteredPercent_Ljava_lang_Integer_Handler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // The Integer's handle goes into the slot; null goes as IntPtr.Zero.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : ((global::Java.Lang.Object)value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setRegisteredPercent.(Ljava/lang/Integer;)V", this, __args);
                }
                finally
                {
                    // Keeps the Integer wrapper alive through the call.
                    global::System.GC.KeepAlive(value);
                }
            }
        }

        /// <summary>
        /// Delegate cache for getResurveyThrottle callbacks.
        /// </summary>
        static Delegate cb_getResurveyThrottle;
#pragma warning disable 0169
        static Delegate GetGetResurveyThrottleHandler()
        {
            if (cb_getResurveyThrottle == null)
                cb_getResurveyThrottle = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetResurveyThrottle);
            return cb_getResurveyThrottle;
        }

        /// <summary>
        /// Returns the managed ResurveyThrottle Integer to Java.
        /// </summary>
        static IntPtr n_GetResurveyThrottle(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.ResurveyThrottle);
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setResurveyThrottle callbacks.
        /// </summary>
        static Delegate cb_setResurveyThrottle_Ljava_lang_Integer_;
#pragma warning disable 0169
        static Delegate GetSetResurveyThrottle_Ljava_lang_Integer_Handler()
        {
            if (cb_setResurveyThrottle_Ljava_lang_Integer_ == null)
                cb_setResurveyThrottle_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetResurveyThrottle_Ljava_lang_Integer_);
            return cb_setResurveyThrottle_Ljava_lang_Integer_;
        }

        /// <summary>
        /// The borrowed Integer is wrapped and assigned through the virtual setter.
        /// </summary>
        static void n_SetResurveyThrottle_Ljava_lang_Integer_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Integer p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.ResurveyThrottle = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write boxed Integer; null is accepted in both directions, and no unit or range is
        /// enforced on the managed side.
        /// </summary>
        public virtual unsafe global::Java.Lang.Integer ResurveyThrottle
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getResurveyThrottle' and count(parameter)=0]"
            [Register("getResurveyThrottle", "()Ljava/lang/Integer;", "GetGetResurveyThrottleHandler")]
            get
            {
                try
                {
                    // No-argument call returning an Integer reference, wrapped below with
                    // ownership transferred.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getResurveyThrottle.()Ljava/lang/Integer;", this, null);
                    return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer>(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setResurveyThrottle' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
            [Register("setResurveyThrottle", "(Ljava/lang/Integer;)V", "GetSetResurveyThrottle_Ljava_lang_Integer_Handler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // Null becomes IntPtr.Zero, otherwise the wrapper's handle is sent.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : ((global::Java.Lang.Object)value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setResurveyThrottle.(Ljava/lang/Integer;)V", this, __args);
                }
                finally
                {
                    // KeepAlive after the call so the handle stays valid during it.
                    global::System.GC.KeepAlive(value);
                }
            }
        }

        /// <summary>
        /// Delegate cache for getScoreColor; the result is an int, so no reference conversion is
        /// involved.
        /// </summary>
        static Delegate cb_getScoreColor;
#pragma warning disable 0169
        static Delegate GetGetScoreColorHandler()
        {
            if (cb_getScoreColor == null)
                cb_getScoreColor = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetScoreColor);
            return cb_getScoreColor;
        }

        /// <summary>
        /// Returns the managed ScoreColor value to Java unchanged.
        /// </summary>
        static int n_GetScoreColor(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.ScoreColor;
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setScoreColor callbacks.
        /// </summary>
        static Delegate cb_setScoreColor_I;
#pragma warning disable 0169
        static Delegate GetSetScoreColor_IHandler()
        {
            if (cb_setScoreColor_I == null)
                cb_setScoreColor_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetScoreColor_I);
            return cb_setScoreColor_I;
        }

        /// <summary>
        /// Assigns the int from Java through the virtual setter.
        /// </summary>
        static void n_SetScoreColor_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ScoreColor = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write int, passed through untouched in both directions; there is no conversion to
        /// or from any managed colour type.
        /// </summary>
        public virtual unsafe int ScoreColor
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getScoreColor' and count(parameter)=0]"
            [Register("getScoreColor", "()I", "GetGetScoreColorHandler")]
            get
            {
                try
                {
                    // '()I' returns a primitive int.
                    int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("getScoreColor.()I", this, null);
                    return __ret;
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setScoreColor' and count(parameter)=1 and parameter[1][@type='int']]"
            [Register("setScoreColor", "(I)V", "GetSetScoreColor_IHandler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // The value is stored directly in the slot.
                    __args[0] = new JniArgumentValue(value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setScoreColor.(I)V", this, __args);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for isShowOptOut callbacks.
        /// </summary>
        static Delegate cb_isShowOptOut;
#pragma warning disable 0169
        static Delegate GetIsShowOptOutHandler()
        {
            if (cb_isShowOptOut == null)
                cb_isShowOptOut = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_IsShowOptOut);
            return cb_isShowOptOut;
        }

        /// <summary>
        /// Returns the managed ShowOptOut value to Java.
        /// </summary>
        static bool n_IsShowOptOut(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.ShowOptOut;
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setShowOptOut callbacks; _Z marks the boolean parameter.
        /// </summary>
        static Delegate cb_setShowOptOut_Z;
#pragma warning disable 0169
        static Delegate GetSetShowOptOut_ZHandler()
        {
            if (cb_setShowOptOut_Z == null)
                cb_setShowOptOut_Z = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, bool>)n_SetShowOptOut_Z);
            return cb_setShowOptOut_Z;
        }

        /// <summary>
        /// Assigns the Java boolean through the virtual setter.
        /// </summary>
        static void n_SetShowOptOut_Z(IntPtr jnienv, IntPtr native__this, bool p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ShowOptOut = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write bool. The Java getter is isShowOptOut and the setter setShowOptOut; this C#
        /// name drops the 'is', unlike IsFacebookEnabled.
        /// </summary>
        public virtual unsafe bool ShowOptOut
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='isShowOptOut' and count(parameter)=0]"
            [Register("isShowOptOut", "()Z", "GetIsShowOptOutHandler")]
            get
            {
                try
                {
                    // '()Z' returns boolean.
                    bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod("isShowOptOut.()Z", this, null);
                    return __ret;
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setShowOptOut' and count(parameter)=1 and parameter[1][@type='boolean']]"
            [Register("setShowOptOut", "(Z)V", "GetSetShowOptOut_ZHandler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // The bool is stored directly; '(Z)V' takes one boolean and returns void.
                    __args[0] = new JniArgumentValue(value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setShowOptOut.(Z)V", this, __args);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for getSocialShareDecline callbacks.
        /// </summary>
        static Delegate cb_getSocialShareDecline;
#pragma warning disable 0169
        static Delegate GetGetSocialShareDeclineHandler()
        {
            if (cb_getSocialShareDecline == null)
                cb_getSocialShareDecline = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetSocialShareDecline);
            return cb_getSocialShareDecline;
        }

        /// <summary>
        /// Returns the managed string to Java as a new reference.
        /// </summary>
        static IntPtr n_GetSocialShareDecline(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.SocialShareDecline);
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-only string from Java getSocialShareDecline.
        /// </summary>
        public virtual unsafe string SocialShareDecline
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getSocialShareDecline' and count(parameter)=0]"
            [Register("getSocialShareDecline", "()Ljava/lang/String;", "GetGetSocialShareDeclineHandler")]
            get
            {
                try
                {
                    // No-argument call; the result is a local reference consumed by GetString
                    // below.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getSocialShareDecline.()Ljava/lang/String;", this, null);
                    return JNIEnv.GetString(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for getSocialShareQuestion callbacks.
        /// </summary>
        static Delegate cb_getSocialShareQuestion;
#pragma warning disable 0169
        static Delegate GetGetSocialShareQuestionHandler()
        {
            if (cb_getSocialShareQuestion == null)
                cb_getSocialShareQuestion = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetSocialShareQuestion);
            return cb_getSocialShareQuestion;
        }

        /// <summary>
        /// Hands the managed SocialShareQuestion back to Java as a new string.
        /// </summary>
        static IntPtr n_GetSocialShareQuestion(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.SocialShareQuestion);
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-only string from Java getSocialShareQuestion; null from Java stays null.
        /// </summary>
        public virtual unsafe string SocialShareQuestion
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getSocialShareQuestion' and count(parameter)=0]"
            [Register("getSocialShareQuestion", "()Ljava/lang/String;", "GetGetSocialShareQuestionHandler")]
            get
            {
                try
                {
                    // Virtual call returning a java.lang.String reference.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getSocialShareQuestion.()Ljava/lang/String;", this, null);
                    return JNIEnv.GetString(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for getSocialSharingColor callbacks.
        /// </summary>
        static Delegate cb_getSocialSharingColor;
#pragma warning disable 0169
        static Delegate GetGetSocialSharingColorHandler()
        {
            if (cb_getSocialSharingColor == null)
                cb_getSocialSharingColor = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetSocialSharingColor);
            return cb_getSocialSharingColor;
        }

        /// <summary>
        /// Returns the managed int to Java by value.
        /// </summary>
        static int n_GetSocialSharingColor(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.SocialSharingColor;
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setSocialSharingColor callbacks.
        /// </summary>
        static Delegate cb_setSocialSharingColor_I;
#pragma warning disable 0169
        static Delegate GetSetSocialSharingColor_IHandler()
        {
            if (cb_setSocialSharingColor_I == null)
                cb_setSocialSharingColor_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetSocialSharingColor_I);
            return cb_setSocialSharingColor_I;
        }

        /// <summary>
        /// Assigns the int from Java through the virtual setter.
        /// </summary>
        static void n_SetSocialSharingColor_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SocialSharingColor = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write int over getSocialSharingColor and setSocialSharingColor, handled like
        /// ScoreColor.
        /// </summary>
        public virtual unsafe int SocialSharingColor
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getSocialSharingColor' and count(parameter)=0]"
            [Register("getSocialSharingColor", "()I", "GetGetSocialSharingColorHandler")]
            get
            {
                try
                {
                    // '()I': returns the int directly.
                    int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("getSocialSharingColor.()I", this, null);
                    return __ret;
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setSocialSharingColor' and count(parameter)=1 and parameter[1][@type='int']]"
            [Register("setSocialSharingColor", "(I)V", "GetSetSocialSharingColor_IHandler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // The int goes into the slot by value.
                    __args[0] = new JniArgumentValue(value);
                    // '(I)V': one int in, nothing returned.
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setSocialSharingColor.(I)V", this, __args);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for getSurveyColor callbacks.
        /// </summary>
        static Delegate cb_getSurveyColor;
#pragma warning disable 0169
        static Delegate GetGetSurveyColorHandler()
        {
            if (cb_getSurveyColor == null)
                cb_getSurveyColor = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetSurveyColor);
            return cb_getSurveyColor;
        }

        /// <summary>
        /// Returns the managed SurveyColor to Java unchanged.
        /// </summary>
        static int n_GetSurveyColor(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.SurveyColor;
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setSurveyColor callbacks.
        /// </summary>
        static Delegate cb_setSurveyColor_I;
#pragma warning disable 0169
        static Delegate GetSetSurveyColor_IHandler()
        {
            if (cb_setSurveyColor_I == null)
                cb_setSurveyColor_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetSurveyColor_I);
            return cb_setSurveyColor_I;
        }

        /// <summary>
        /// Assigns the Java int through the virtual property.
        /// </summary>
        static void n_SetSurveyColor_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SurveyColor = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write int; no null state and nothing to release in either accessor.
        /// </summary>
        public virtual unsafe int SurveyColor
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getSurveyColor' and count(parameter)=0]"
            [Register("getSurveyColor", "()I", "GetGetSurveyColorHandler")]
            get
            {
                try
                {
                    // Primitive result, so no reference is created or freed.
                    int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("getSurveyColor.()I", this, null);
                    return __ret;
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setSurveyColor' and count(parameter)=1 and parameter[1][@type='int']]"
            [Register("setSurveyColor", "(I)V", "GetSetSurveyColor_IHandler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // Value stored directly; no KeepAlive is needed without a handle.
                    __args[0] = new JniArgumentValue(value);
                    // Calls setSurveyColor with descriptor (I)V.
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setSurveyColor.(I)V", this, __args);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for isSurveyImmediately callbacks.
        /// </summary>
        static Delegate cb_isSurveyImmediately;
#pragma warning disable 0169
        static Delegate GetIsSurveyImmediatelyHandler()
        {
            if (cb_isSurveyImmediately == null)
                cb_isSurveyImmediately = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_IsSurveyImmediately);
            return cb_isSurveyImmediately;
        }

        /// <summary>
        /// Returns the managed SurveyImmediately value to Java.
        /// </summary>
        static bool n_IsSurveyImmediately(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.SurveyImmediately;
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setSurveyImmediately callbacks; _Z marks the boolean parameter.
        /// </summary>
        static Delegate cb_setSurveyImmediately_Z;
#pragma warning disable 0169
        static Delegate GetSetSurveyImmediately_ZHandler()
        {
            if (cb_setSurveyImmediately_Z == null)
                cb_setSurveyImmediately_Z = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, bool>)n_SetSurveyImmediately_Z);
            return cb_setSurveyImmediately_Z;
        }

        /// <summary>
        /// Assigns the Java boolean through the virtual setter.
        /// </summary>
        static void n_SetSurveyImmediately_Z(IntPtr jnienv, IntPtr native__this, bool p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SurveyImmediately = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write bool over isSurveyImmediately and setSurveyImmediately; the C# name drops the
        /// Java 'is' prefix.
        /// </summary>
        public virtual unsafe bool SurveyImmediately
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='isSurveyImmediately' and count(parameter)=0]"
            [Register("isSurveyImmediately", "()Z", "GetIsSurveyImmediatelyHandler")]
            get
            {
                try
                {
                    // '()Z' returns boolean by value.
                    bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod("isSurveyImmediately.()Z", this, null);
                    return __ret;
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setSurveyImmediately' and count(parameter)=1 and parameter[1][@type='boolean']]"
            [Register("setSurveyImmediately", "(Z)V", "GetSetSurveyImmediately_ZHandler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // bool stored directly in the slot.
                    __args[0] = new JniArgumentValue(value);
                    // '(Z)V': one boolean, void return.
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setSurveyImmediately.(Z)V", this, __args);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for getSurveyQuestion callbacks.
        /// </summary>
        static Delegate cb_getSurveyQuestion;
#pragma warning disable 0169
        static Delegate GetGetSurveyQuestionHandler()
        {
            if (cb_getSurveyQuestion == null)
                cb_getSurveyQuestion = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetSurveyQuestion);
            return cb_getSurveyQuestion;
        }

        /// <summary>
        /// Returns the managed SurveyQuestion to Java as a new string reference.
        /// </summary>
        static IntPtr n_GetSurveyQuestion(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.SurveyQuestion);
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-only string from Java getSurveyQuestion.
        /// </summary>
        public virtual unsafe string SurveyQuestion
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getSurveyQuestion' and count(parameter)=0]"
            [Register("getSurveyQuestion", "()Ljava/lang/String;", "GetGetSurveyQuestionHandler")]
            get
            {
                try
                {
                    // No-argument call whose String result is copied and released by GetString.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getSurveyQuestion.()Ljava/lang/String;", this, null);
                    // A Java null becomes a null string here.
                    return JNIEnv.GetString(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for getSurveyType callbacks.
        /// </summary>
        static Delegate cb_getSurveyType;
#pragma warning disable 0169
        static Delegate GetGetSurveyTypeHandler()
        {
            if (cb_getSurveyType == null)
                cb_getSurveyType = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetSurveyType);
            return cb_getSurveyType;
        }

        /// <summary>
        /// Returns the managed SurveyType to Java as a new string.
        /// </summary>
        static IntPtr n_GetSurveyType(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.SurveyType);
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setSurveyType callbacks.
        /// </summary>
        static Delegate cb_setSurveyType_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetSurveyType_Ljava_lang_String_Handler()
        {
            if (cb_setSurveyType_Ljava_lang_String_ == null)
                cb_setSurveyType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetSurveyType_Ljava_lang_String_);
            return cb_setSurveyType_Ljava_lang_String_;
        }

        /// <summary>
        /// Copies the borrowed Java string and assigns it through the virtual setter.
        /// </summary>
        static void n_SetSurveyType_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string p0 = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.SurveyType = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write string; the managed side passes any text through unchanged.
        /// </summary>
        public virtual unsafe string SurveyType
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getSurveyType' and count(parameter)=0]"
            [Register("getSurveyType", "()Ljava/lang/String;", "GetGetSurveyTypeHandler")]
            get
            {
                try
                {
                    // '()Ljava/lang/String;': no parameters, String result.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getSurveyType.()Ljava/lang/String;", this, null);
                    return JNIEnv.GetString(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setSurveyType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
            [Register("setSurveyType", "(Ljava/lang/String;)V", "GetSetSurveyType_Ljava_lang_String_Handler")]
            set
            {
                // A new Java string for this assignment, deleted in finally; null gives
                // IntPtr.Zero.
                IntPtr native_p0 = JNIEnv.NewString(value);
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(native_p0);
                    // '(Ljava/lang/String;)V': one String parameter, void return.
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setSurveyType.(Ljava/lang/String;)V", this, __args);
                }
                finally
                {
                    // Frees the temporary string even on an exception.
                    JNIEnv.DeleteLocalRef(native_p0);
                }
            }
        }

        /// <summary>
        /// Delegate cache for getSurveyTypeScale callbacks.
        /// </summary>
        static Delegate cb_getSurveyTypeScale;
#pragma warning disable 0169
        static Delegate GetGetSurveyTypeScaleHandler()
        {
            if (cb_getSurveyTypeScale == null)
                cb_getSurveyTypeScale = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetSurveyTypeScale);
            return cb_getSurveyTypeScale;
        }

        /// <summary>
        /// Returns the managed SurveyTypeScale int to Java.
        /// </summary>
        static int n_GetSurveyTypeScale(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.SurveyTypeScale;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-only int; only getSurveyTypeScale is bound to this property.
        /// </summary>
        public virtual unsafe int SurveyTypeScale
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getSurveyTypeScale' and count(parameter)=0]"
            [Register("getSurveyTypeScale", "()I", "GetGetSurveyTypeScaleHandler")]
            get
            {
                try
                {
                    // '()I' returns the int by value.
                    int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("getSurveyTypeScale.()I", this, null);
                    return __ret;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for getThankYouButtonBackgroundColor callbacks.
        /// </summary>
        static Delegate cb_getThankYouButtonBackgroundColor;
#pragma warning disable 0169
        static Delegate GetGetThankYouButtonBackgroundColorHandler()
        {
            if (cb_getThankYouButtonBackgroundColor == null)
                cb_getThankYouButtonBackgroundColor = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetThankYouButtonBackgroundColor);
            return cb_getThankYouButtonBackgroundColor;
        }

        /// <summary>
        /// Returns the managed int to Java unchanged.
        /// </summary>
        static int n_GetThankYouButtonBackgroundColor(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.ThankYouButtonBackgroundColor;
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setThankYouButtonBackgroundColor callbacks.
        /// </summary>
        static Delegate cb_setThankYouButtonBackgroundColor_I;
#pragma warning disable 0169
        static Delegate GetSetThankYouButtonBackgroundColor_IHandler()
        {
            if (cb_setThankYouButtonBackgroundColor_I == null)
                cb_setThankYouButtonBackgroundColor_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetThankYouButtonBackgroundColor_I);
            return cb_setThankYouButtonBackgroundColor_I;
        }

        /// <summary>
        /// Assigns the Java int through the virtual setter.
        /// </summary>
        static void n_SetThankYouButtonBackgroundColor_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ThankYouButtonBackgroundColor = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write int, handled like the other colour properties: passed through without
        /// conversion.
        /// </summary>
        public virtual unsafe int ThankYouButtonBackgroundColor
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getThankYouButtonBackgroundColor' and count(parameter)=0]"
            [Register("getThankYouButtonBackgroundColor", "()I", "GetGetThankYouButtonBackgroundColorHandler")]
            get
            {
                try
                {
                    // Primitive int result, returned as is.
                    int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("getThankYouButtonBackgroundColor.()I", this, null);
                    return __ret;
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setThankYouButtonBackgroundColor' and count(parameter)=1 and parameter[1][@type='int']]"
            [Register("setThankYouButtonBackgroundColor", "(I)V", "GetSetThankYouButtonBackgroundColor_IHandler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // The int is stored directly in the argument slot.
                    __args[0] = new JniArgumentValue(value);
                    // '(I)V': one int, void return.
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setThankYouButtonBackgroundColor.(I)V", this, __args);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for getTimeDelayInMillis callbacks.
        /// </summary>
        static Delegate cb_getTimeDelayInMillis;
#pragma warning disable 0169
        static Delegate GetGetTimeDelayInMillisHandler()
        {
            if (cb_getTimeDelayInMillis == null)
                cb_getTimeDelayInMillis = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_GetTimeDelayInMillis);
            return cb_getTimeDelayInMillis;
        }

        /// <summary>
        /// Returns the managed TimeDelayInMillis to Java by value.
        /// </summary>
        static int n_GetTimeDelayInMillis(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.TimeDelayInMillis;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-only int from Java getTimeDelayInMillis; a 32-bit int holds at most 2147483647,
        /// about 24.8 days in milliseconds.
        /// </summary>
        public virtual unsafe int TimeDelayInMillis
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getTimeDelayInMillis' and count(parameter)=0]"
            [Register("getTimeDelayInMillis", "()I", "GetGetTimeDelayInMillisHandler")]
            get
            {
                try
                {
                    // '()I' returns the int directly.
                    int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("getTimeDelayInMillis.()I", this, null);
                    return __ret;
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for getTwitterPage callbacks.
        /// </summary>
        static Delegate cb_getTwitterPage;
#pragma warning disable 0169
        static Delegate GetGetTwitterPageHandler()
        {
            if (cb_getTwitterPage == null)
                cb_getTwitterPage = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetTwitterPage);
            return cb_getTwitterPage;
        }

        /// <summary>
        /// Returns the managed TwitterPage to Java as a new string reference.
        /// </summary>
        static IntPtr n_GetTwitterPage(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.TwitterPage);
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setTwitterPage callbacks.
        /// </summary>
        static Delegate cb_setTwitterPage_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetTwitterPage_Ljava_lang_String_Handler()
        {
            if (cb_setTwitterPage_Ljava_lang_String_ == null)
                cb_setTwitterPage_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetTwitterPage_Ljava_lang_String_);
            return cb_setTwitterPage_Ljava_lang_String_;
        }

        /// <summary>
        /// Copies the borrowed Java string and assigns it through the virtual setter.
        /// </summary>
        static void n_SetTwitterPage_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string p0 = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.TwitterPage = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write string over getTwitterPage and setTwitterPage.
        /// </summary>
        public virtual unsafe string TwitterPage
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getTwitterPage' and count(parameter)=0]"
            [Register("getTwitterPage", "()Ljava/lang/String;", "GetGetTwitterPageHandler")]
            get
            {
                try
                {
                    // No-argument call returning a String reference.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getTwitterPage.()Ljava/lang/String;", this, null);
                    return JNIEnv.GetString(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setTwitterPage' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
            [Register("setTwitterPage", "(Ljava/lang/String;)V", "GetSetTwitterPage_Ljava_lang_String_Handler")]
            set
            {
                // Temporary Java string, created before try so the finally can delete it.
                IntPtr native_p0 = JNIEnv.NewString(value);
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    __args[0] = new JniArgumentValue(native_p0);
                    // '(Ljava/lang/String;)V': one String parameter, void return.
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setTwitterPage.(Ljava/lang/String;)V", this, __args);
                }
                finally
                {
                    // Releases the temporary string after the call, even if it throws.
                    JNIEnv.DeleteLocalRef(native_p0);
                }
            }
        }

        /// <summary>
        /// Delegate cache for getUserID callbacks.
        /// </summary>
        static Delegate cb_getUserID;
#pragma warning disable 0169
        static Delegate GetGetUserIDHandler()
        {
            if (cb_getUserID == null)
                cb_getUserID = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetUserID);
            return cb_getUserID;
        }

        /// <summary>
        /// Returns the managed Long to Java; null maps to IntPtr.Zero.
        /// </summary>
        static IntPtr n_GetUserID(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.UserID);
        }
#pragma warning restore 0169

        /// <summary>
        /// Boxed java.lang.Long; null is distinct from 0. Only the getter is bound here;
        /// SetUserID(long) is a separate method with a primitive parameter.
        /// </summary>
        public virtual unsafe global::Java.Lang.Long UserID
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getUserID' and count(parameter)=0]"
            [Register("getUserID", "()Ljava/lang/Long;", "GetGetUserIDHandler")]
            get
            {
                try
                {
                    // '()Ljava/lang/Long;' returns an object reference, not the primitive J.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getUserID.()Ljava/lang/Long;", this, null);
                    // Wraps the Long with ownership transferred; a Java null gives null.
                    return global::Java.Lang.Object.GetObject<global::Java.Lang.Long>(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        /// <summary>
        /// Delegate cache for getVisitorPercent callbacks.
        /// </summary>
        static Delegate cb_getVisitorPercent;
#pragma warning disable 0169
        static Delegate GetGetVisitorPercentHandler()
        {
            if (cb_getVisitorPercent == null)
                cb_getVisitorPercent = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr>)n_GetVisitorPercent);
            return cb_getVisitorPercent;
        }

        /// <summary>
        /// Returns the managed Integer to Java, IntPtr.Zero for null.
        /// </summary>
        static IntPtr n_GetVisitorPercent(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle(__this.VisitorPercent);
        }
#pragma warning restore 0169

        /// <summary>
        /// Delegate cache for setVisitorPercent callbacks.
        /// </summary>
        static Delegate cb_setVisitorPercent_Ljava_lang_Integer_;
#pragma warning disable 0169
        static Delegate GetSetVisitorPercent_Ljava_lang_Integer_Handler()
        {
            if (cb_setVisitorPercent_Ljava_lang_Integer_ == null)
                cb_setVisitorPercent_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetVisitorPercent_Ljava_lang_Integer_);
            return cb_setVisitorPercent_Ljava_lang_Integer_;
        }

        /// <summary>
        /// Wraps the borrowed Integer, or null, and assigns it through the virtual setter.
        /// </summary>
        static void n_SetVisitorPercent_Ljava_lang_Integer_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Java.Lang.Integer p0 = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.VisitorPercent = p0;
        }
#pragma warning restore 0169

        /// <summary>
        /// Read-write boxed Integer, handled like RegisteredPercent: no managed range check, null
        /// accepted both ways.
        /// </summary>
        public virtual unsafe global::Java.Lang.Integer VisitorPercent
        {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getVisitorPercent' and count(parameter)=0]"
            [Register("getVisitorPercent", "()Ljava/lang/Integer;", "GetGetVisitorPercentHandler")]
            get
            {
                try
                {
                    // No-argument call returning an Integer reference.
                    JniObjectReference __ret = _members.InstanceMethods.InvokeVirtualObjectMethod("getVisitorPercent.()Ljava/lang/Integer;", this, null);
                    // A Java null yields null; otherwise a wrapper that owns the returned
                    // reference.
                    return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer>(__ret.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }

            // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setVisitorPercent' and count(parameter)=1 and parameter[1][@type='java.lang.Integer']]"
            [Register("setVisitorPercent", "(Ljava/lang/Integer;)V", "GetSetVisitorPercent_Ljava_lang_Integer_Handler")]
            set
            {
                try
                {
                    JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                    // The Integer's handle goes into the slot; null becomes IntPtr.Zero.
                    __args[0] = new JniArgumentValue(value == null ? IntPtr.Zero : ((global::Java.Lang.Object)value).Handle);
                    _members.InstanceMethods.InvokeVirtualVoidMethod("setVisitorPercent.(Ljava/lang/Integer;)V", this, __args);
                }
                finally
                {
                    // Keeps the Integer wrapper alive until setVisitorPercent returns.
                    global::System.GC.KeepAlive(value);
                }
            }
        }

        /// <summary>
        /// Delegate cache for the describeContents callback, part of the Parcelable contract this
        /// class implements.
        /// </summary>
        static Delegate cb_describeContents;
#pragma warning disable 0169
        static Delegate GetDescribeContentsHandler()
        {
            if (cb_describeContents == null)
                cb_describeContents = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int>)n_DescribeContents);
            return cb_describeContents;
        }

        /// <summary>
        /// Lets Java reach a managed override of DescribeContents when the object is being
        /// parcelled.
        /// </summary>
        static int n_DescribeContents(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.DescribeContents();
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='describeContents' and count(parameter)=0]"
        [Register("describeContents", "()I", "GetDescribeContentsHandler")]
        public virtual unsafe int DescribeContents()
        {
            try
            {
                // describeContents is Parcelable's method reporting special content as an int of
                // flags; the value Java returns is passed back unchanged.
                int __ret = _members.InstanceMethods.InvokeVirtualInt32Method("describeContents.()I", this, null);
                return __ret;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for firstSurveyDelayPassed callbacks; _J marks the long parameter.
        /// </summary>
        static Delegate cb_firstSurveyDelayPassed_J;
#pragma warning disable 0169
        static Delegate GetFirstSurveyDelayPassed_JHandler()
        {
            if (cb_firstSurveyDelayPassed_J == null)
                cb_firstSurveyDelayPassed_J = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, long, bool>)n_FirstSurveyDelayPassed_J);
            return cb_firstSurveyDelayPassed_J;
        }

        /// <summary>
        /// Forwards Java's long argument to the managed override and returns its bool by value.
        /// </summary>
        static bool n_FirstSurveyDelayPassed_J(IntPtr jnienv, IntPtr native__this, long p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.FirstSurveyDelayPassed(p0);
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='firstSurveyDelayPassed' and count(parameter)=1 and parameter[1][@type='long']]"
        [Register("firstSurveyDelayPassed", "(J)Z", "GetFirstSurveyDelayPassed_JHandler")]
        public virtual unsafe bool FirstSurveyDelayPassed(long p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(p0);
                // '(J)Z': one long (J), returning boolean (Z); p0 crosses as a 64-bit value with
                // no conversion.
                bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod("firstSurveyDelayPassed.(J)Z", this, __args);
                return __ret;
            }
            finally
            {
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='fromJson' and count(parameter)=1 and parameter[1][@type='org.json.JSONObject']]"
        [Register("fromJson", "(Lorg/json/JSONObject;)Lcom/galvemex/androidsdk/objects/Settings;", "")]
        public static unsafe global::Com.Galvemex.Androidsdk.Objects.Settings FromJson(global::Org.Json.JSONObject p0)
        {
            // Static factory: builds a Settings from a JSONObject by calling the static Java
            // fromJson, with no instance and so no virtual dispatch. A null JSONObject is sent as
            // IntPtr.Zero.
            JniArgumentValue* __args = stackalloc JniArgumentValue[1];
            __args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
            // The descriptor takes an org.json.JSONObject and returns this Java Settings class;
            // the static method ID is looked up on the first call.
            var __rm = _members.StaticMethods.InvokeObjectMethod("fromJson.(Lorg/json/JSONObject;)Lcom/galvemex/androidsdk/objects/Settings;", __args);
            // A Java result is wrapped through the protected (IntPtr, JniHandleOwnership)
            // constructor with TransferLocalRef; a Java null returns null, so callers should check
            // before use.
            return global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// Delegate cache for getCustomThankYouMessage callbacks; _I marks the int parameter.
        /// </summary>
        static Delegate cb_getCustomThankYouMessage_I;
#pragma warning disable 0169
        static Delegate GetGetCustomThankYouMessage_IHandler()
        {
            if (cb_getCustomThankYouMessage_I == null)
                cb_getCustomThankYouMessage_I = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int, IntPtr>)n_GetCustomThankYouMessage_I);
            return cb_getCustomThankYouMessage_I;
        }

        /// <summary>
        /// Passes the int from Java to the managed override and returns its string as a new Java
        /// string reference.
        /// </summary>
        static IntPtr n_GetCustomThankYouMessage_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.GetCustomThankYouMessage(p0));
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getCustomThankYouMessage' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register("getCustomThankYouMessage", "(I)Ljava/lang/String;", "GetGetCustomThankYouMessage_IHandler")]
        public virtual unsafe string GetCustomThankYouMessage(int p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(p0);
                // '(I)Ljava/lang/String;': one int in, String out. p0 goes by value; the managed
                // side makes no range check, so any int value reaches Java as given.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("getCustomThankYouMessage.(I)Ljava/lang/String;", this, __args);
                // Copies and deletes the returned string reference; a Java null stays null.
                return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for getFinalThankYou callbacks.
        /// </summary>
        static Delegate cb_getFinalThankYou_I;
#pragma warning disable 0169
        static Delegate GetGetFinalThankYou_IHandler()
        {
            if (cb_getFinalThankYou_I == null)
                cb_getFinalThankYou_I = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int, IntPtr>)n_GetFinalThankYou_I);
            return cb_getFinalThankYou_I;
        }

        /// <summary>
        /// Forwards the int to the managed override and returns its string to Java as a new
        /// reference, or IntPtr.Zero for null.
        /// </summary>
        static IntPtr n_GetFinalThankYou_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.GetFinalThankYou(p0));
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getFinalThankYou' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register("getFinalThankYou", "(I)Ljava/lang/String;", "GetGetFinalThankYou_IHandler")]
        public virtual unsafe string GetFinalThankYou(int p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // The int argument is stored directly in the single slot.
                __args[0] = new JniArgumentValue(p0);
                // Same '(I)Ljava/lang/String;' shape as getCustomThankYouMessage: int in, String
                // out.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("getFinalThankYou.(I)Ljava/lang/String;", this, __args);
                // The String result is copied and its local reference released.
                return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for getFollowupPlaceholder callbacks.
        /// </summary>
        static Delegate cb_getFollowupPlaceholder_I;
#pragma warning disable 0169
        static Delegate GetGetFollowupPlaceholder_IHandler()
        {
            if (cb_getFollowupPlaceholder_I == null)
                cb_getFollowupPlaceholder_I = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int, IntPtr>)n_GetFollowupPlaceholder_I);
            return cb_getFollowupPlaceholder_I;
        }

        /// <summary>
        /// Java-to-managed bridge for the int-keyed placeholder text.
        /// </summary>
        static IntPtr n_GetFollowupPlaceholder_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.GetFollowupPlaceholder(p0));
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getFollowupPlaceholder' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register("getFollowupPlaceholder", "(I)Ljava/lang/String;", "GetGetFollowupPlaceholder_IHandler")]
        public virtual unsafe string GetFollowupPlaceholder(int p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(p0);
                // Virtual call taking one int and returning a String reference.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("getFollowupPlaceholder.(I)Ljava/lang/String;", this, __args);
                // Copies the result into a managed string; null stays null.
                return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for getFollowupQuestion callbacks.
        /// </summary>
        static Delegate cb_getFollowupQuestion_I;
#pragma warning disable 0169
        static Delegate GetGetFollowupQuestion_IHandler()
        {
            if (cb_getFollowupQuestion_I == null)
                cb_getFollowupQuestion_I = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int, IntPtr>)n_GetFollowupQuestion_I);
            return cb_getFollowupQuestion_I;
        }

        /// <summary>
        /// Forwards the int to the managed override and returns the string as a new Java reference.
        /// </summary>
        static IntPtr n_GetFollowupQuestion_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.GetFollowupQuestion(p0));
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getFollowupQuestion' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register("getFollowupQuestion", "(I)Ljava/lang/String;", "GetGetFollowupQuestion_IHandler")]
        public virtual unsafe string GetFollowupQuestion(int p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(p0);
                // '(I)Ljava/lang/String;': one int, String result; the int reaches Java unchanged.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("getFollowupQuestion.(I)Ljava/lang/String;", this, __args);
                return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for getThankYouLinkText callbacks.
        /// </summary>
        static Delegate cb_getThankYouLinkText_I;
#pragma warning disable 0169
        static Delegate GetGetThankYouLinkText_IHandler()
        {
            if (cb_getThankYouLinkText_I == null)
                cb_getThankYouLinkText_I = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, int, IntPtr>)n_GetThankYouLinkText_I);
            return cb_getThankYouLinkText_I;
        }

        /// <summary>
        /// Passes the int through to the managed override and converts its string result for Java.
        /// </summary>
        static IntPtr n_GetThankYouLinkText_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.NewString(__this.GetThankYouLinkText(p0));
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getThankYouLinkText' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register("getThankYouLinkText", "(I)Ljava/lang/String;", "GetGetThankYouLinkText_IHandler")]
        public virtual unsafe string GetThankYouLinkText(int p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(p0);
                // Virtual call with one int argument returning a String reference, released after
                // GetString copies it.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("getThankYouLinkText.(I)Ljava/lang/String;", this, __args);
                return JNIEnv.GetString(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for the three-argument getThankYouLinkUri callback; the name lists
        /// String, int (I) and String in order.
        /// </summary>
        static Delegate cb_getThankYouLinkUri_Ljava_lang_String_ILjava_lang_String_;
#pragma warning disable 0169
        static Delegate GetGetThankYouLinkUri_Ljava_lang_String_ILjava_lang_String_Handler()
        {
            if (cb_getThankYouLinkUri_Ljava_lang_String_ILjava_lang_String_ == null)
                cb_getThankYouLinkUri_Ljava_lang_String_ILjava_lang_String_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, int, IntPtr, IntPtr>)n_GetThankYouLinkUri_Ljava_lang_String_ILjava_lang_String_);
            return cb_getThankYouLinkUri_Ljava_lang_String_ILjava_lang_String_;
        }

        /// <summary>
        /// Java-to-managed bridge: both strings are copied from borrowed references, the int passes
        /// by value, and the resulting Uri goes back as a new local reference, or IntPtr.Zero for
        /// null.
        /// </summary>
        static IntPtr n_GetThankYouLinkUri_Ljava_lang_String_ILjava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string p0 = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            string p2 = JNIEnv.GetString(native_p2, JniHandleOwnership.DoNotTransfer);
            IntPtr __ret = JNIEnv.ToLocalJniHandle(__this.GetThankYouLinkUri(p0, p1, p2));
            return __ret;
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='getThankYouLinkUri' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String']]"
        [Register("getThankYouLinkUri", "(Ljava/lang/String;ILjava/lang/String;)Landroid/net/Uri;", "GetGetThankYouLinkUri_Ljava_lang_String_ILjava_lang_String_Handler")]
        public virtual unsafe global::Android.Net.Uri GetThankYouLinkUri(string p0, int p1, string p2)
        {
            // Two temporary Java strings, created before try so the finally can delete both; a
            // null string becomes IntPtr.Zero.
            IntPtr native_p0 = JNIEnv.NewString(p0);
            IntPtr native_p2 = JNIEnv.NewString(p2);
            try
            {
                // Three slots in Java parameter order: String, int, String.
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(native_p0);
                __args[1] = new JniArgumentValue(p1);
                __args[2] = new JniArgumentValue(native_p2);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("getThankYouLinkUri.(Ljava/lang/String;ILjava/lang/String;)Landroid/net/Uri;", this, __args);
                // The Uri comes back as Android.Net.Uri; TransferLocalRef releases the returned
                // reference after wrapping, and a Java null gives null.
                return global::Java.Lang.Object.GetObject<global::Android.Net.Uri>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Both string references are released after the call, including when it throws.
                JNIEnv.DeleteLocalRef(native_p0);
                JNIEnv.DeleteLocalRef(native_p2);
            }
        }

        /// <summary>
        /// Delegate cache for isThankYouActionConfigured callbacks; same parameter list as
        /// getThankYouLinkUri.
        /// </summary>
        static Delegate cb_isThankYouActionConfigured_Ljava_lang_String_ILjava_lang_String_;
#pragma warning disable 0169
        static Delegate GetIsThankYouActionConfigured_Ljava_lang_String_ILjava_lang_String_Handler()
        {
            if (cb_isThankYouActionConfigured_Ljava_lang_String_ILjava_lang_String_ == null)
                cb_isThankYouActionConfigured_Ljava_lang_String_ILjava_lang_String_ = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, IntPtr, int, IntPtr, bool>)n_IsThankYouActionConfigured_Ljava_lang_String_ILjava_lang_String_);
            return cb_isThankYouActionConfigured_Ljava_lang_String_ILjava_lang_String_;
        }

        /// <summary>
        /// Copies both borrowed strings, then returns the managed override's bool to Java by value.
        /// </summary>
        static bool n_IsThankYouActionConfigured_Ljava_lang_String_ILjava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            string p0 = JNIEnv.GetString(native_p0, JniHandleOwnership.DoNotTransfer);
            string p2 = JNIEnv.GetString(native_p2, JniHandleOwnership.DoNotTransfer);
            bool __ret = __this.IsThankYouActionConfigured(p0, p1, p2);
            return __ret;
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='isThankYouActionConfigured' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='java.lang.String']]"
        [Register("isThankYouActionConfigured", "(Ljava/lang/String;ILjava/lang/String;)Z", "GetIsThankYouActionConfigured_Ljava_lang_String_ILjava_lang_String_Handler")]
        public virtual unsafe bool IsThankYouActionConfigured(string p0, int p1, string p2)
        {
            // Same argument packing as GetThankYouLinkUri: two temporary strings and an int, in
            // Java parameter order.
            IntPtr native_p0 = JNIEnv.NewString(p0);
            IntPtr native_p2 = JNIEnv.NewString(p2);
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[3];
                __args[0] = new JniArgumentValue(native_p0);
                __args[1] = new JniArgumentValue(p1);
                __args[2] = new JniArgumentValue(native_p2);
                // '(Ljava/lang/String;ILjava/lang/String;)Z': the same three parameters with a
                // boolean result.
                bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod("isThankYouActionConfigured.(Ljava/lang/String;ILjava/lang/String;)Z", this, __args);
                return __ret;
            }
            finally
            {
                // Frees both temporary strings after the call.
                JNIEnv.DeleteLocalRef(native_p0);
                JNIEnv.DeleteLocalRef(native_p2);
            }
        }

        /// <summary>
        /// Delegate cache for mergeWithSurveyServerSettings callbacks.
        /// </summary>
        static Delegate cb_mergeWithSurveyServerSettings_Lcom_galvemex_androidsdk_objects_Settings_;
#pragma warning disable 0169
        static Delegate GetMergeWithSurveyServerSettings_Lcom_galvemex_androidsdk_objects_Settings_Handler()
        {
            if (cb_mergeWithSurveyServerSettings_Lcom_galvemex_androidsdk_objects_Settings_ == null)
                cb_mergeWithSurveyServerSettings_Lcom_galvemex_androidsdk_objects_Settings_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_MergeWithSurveyServerSettings_Lcom_galvemex_androidsdk_objects_Settings_);
            return cb_mergeWithSurveyServerSettings_Lcom_galvemex_androidsdk_objects_Settings_;
        }

        /// <summary>
        /// Wraps both this and the Settings argument from borrowed references, then calls the
        /// virtual merge so a managed override runs.
        /// </summary>
        static void n_MergeWithSurveyServerSettings_Lcom_galvemex_androidsdk_objects_Settings_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Galvemex.Androidsdk.Objects.Settings p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.MergeWithSurveyServerSettings(p0);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='mergeWithSurveyServerSettings' and count(parameter)=1 and parameter[1][@type='com.galvemex.androidsdk.objects.Settings']]"
        [Register("mergeWithSurveyServerSettings", "(Lcom/galvemex/androidsdk/objects/Settings;)V", "GetMergeWithSurveyServerSettings_Lcom_galvemex_androidsdk_objects_Settings_Handler")]
        public virtual unsafe void MergeWithSurveyServerSettings(global::Com.Galvemex.Androidsdk.Objects.Settings p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // The other Settings is passed by handle, IntPtr.Zero for null; passing this
                // object as its own argument is not blocked on the managed side.
                __args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
                // One Settings parameter, void return; the merge itself runs in Java, and this
                // side only forwards the two objects.
                _members.InstanceMethods.InvokeVirtualVoidMethod("mergeWithSurveyServerSettings.(Lcom/galvemex/androidsdk/objects/Settings;)V", this, __args);
            }
            finally
            {
                // Keeps p0 alive through the Java call.
                global::System.GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Delegate cache for setAccountID callbacks; _J marks the long parameter.
        /// </summary>
        static Delegate cb_setAccountID_J;
#pragma warning disable 0169
        static Delegate GetSetAccountID_JHandler()
        {
            if (cb_setAccountID_J == null)
                cb_setAccountID_J = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, long>)n_SetAccountID_J);
            return cb_setAccountID_J;
        }

        /// <summary>
        /// Forwards the long from Java to the managed override.
        /// </summary>
        static void n_SetAccountID_J(IntPtr jnienv, IntPtr native__this, long p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetAccountID(p0);
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setAccountID' and count(parameter)=1 and parameter[1][@type='long']]"
        [Register("setAccountID", "(J)V", "GetSetAccountID_JHandler")]
        public virtual unsafe void SetAccountID(long p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // The long is stored directly; '(J)V' takes one long and returns void, and a
                // primitive cannot express null.
                __args[0] = new JniArgumentValue(p0);
                _members.InstanceMethods.InvokeVirtualVoidMethod("setAccountID.(J)V", this, __args);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for setCustomSurveyTypeScale callbacks.
        /// </summary>
        static Delegate cb_setCustomSurveyTypeScale_I;
#pragma warning disable 0169
        static Delegate GetSetCustomSurveyTypeScale_IHandler()
        {
            if (cb_setCustomSurveyTypeScale_I == null)
                cb_setCustomSurveyTypeScale_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetCustomSurveyTypeScale_I);
            return cb_setCustomSurveyTypeScale_I;
        }

        /// <summary>
        /// Forwards the Java int to the managed override of SetCustomSurveyTypeScale.
        /// </summary>
        static void n_SetCustomSurveyTypeScale_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetCustomSurveyTypeScale(p0);
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setCustomSurveyTypeScale' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register("setCustomSurveyTypeScale", "(I)V", "GetSetCustomSurveyTypeScale_IHandler")]
        public virtual unsafe void SetCustomSurveyTypeScale(int p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // The int is stored directly in the slot.
                __args[0] = new JniArgumentValue(p0);
                // '(I)V': one int, void return.
                _members.InstanceMethods.InvokeVirtualVoidMethod("setCustomSurveyTypeScale.(I)V", this, __args);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for setCustomThankYou callbacks.
        /// </summary>
        static Delegate cb_setCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_;
#pragma warning disable 0169
        static Delegate GetSetCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_Handler()
        {
            if (cb_setCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_ == null)
                cb_setCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_ = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_SetCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_);
            return cb_setCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_;
        }

        /// <summary>
        /// Wraps the borrowed thank-you argument, or null, and calls the managed override.
        /// </summary>
        static void n_SetCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou p0 = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou>(native_p0, JniHandleOwnership.DoNotTransfer);
            __this.SetCustomThankYou(p0);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setCustomThankYou' and count(parameter)=1 and parameter[1][@type='com.galvemex.androidsdk.objects.GalvemexCustomThankYou']]"
        [Register("setCustomThankYou", "(Lcom/galvemex/androidsdk/objects/GalvemexCustomThankYou;)V", "GetSetCustomThankYou_Lcom_galvemex_androidsdk_objects_GalvemexCustomThankYou_Handler")]
        public virtual unsafe void SetCustomThankYou(global::Com.Galvemex.Androidsdk.Objects.GalvemexCustomThankYou p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // Null becomes IntPtr.Zero; otherwise the wrapper's handle is passed without a new
                // reference.
                __args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
                // One object parameter of the thank-you type, void return.
                _members.InstanceMethods.InvokeVirtualVoidMethod("setCustomThankYou.(Lcom/galvemex/androidsdk/objects/GalvemexCustomThankYou;)V", this, __args);
            }
            finally
            {
                // Keeps the wrapper alive until the Java call has returned.
                global::System.GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Delegate cache for setDailyResponseCap callbacks.
        /// </summary>
        static Delegate cb_setDailyResponseCap_I;
#pragma warning disable 0169
        static Delegate GetSetDailyResponseCap_IHandler()
        {
            if (cb_setDailyResponseCap_I == null)
                cb_setDailyResponseCap_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetDailyResponseCap_I);
            return cb_setDailyResponseCap_I;
        }

        /// <summary>
        /// Forwards the Java int to the managed override.
        /// </summary>
        static void n_SetDailyResponseCap_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetDailyResponseCap(p0);
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setDailyResponseCap' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register("setDailyResponseCap", "(I)V", "GetSetDailyResponseCap_IHandler")]
        public virtual unsafe void SetDailyResponseCap(int p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // Primitive int, so the cap can be set to a number but not to null through this
                // method, although DailyResponseCap reads back as a boxed Integer.
                __args[0] = new JniArgumentValue(p0);
                // '(I)V': one int, void return.
                _members.InstanceMethods.InvokeVirtualVoidMethod("setDailyResponseCap.(I)V", this, __args);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for setFirstSurveyDelay callbacks.
        /// </summary>
        static Delegate cb_setFirstSurveyDelay_J;
#pragma warning disable 0169
        static Delegate GetSetFirstSurveyDelay_JHandler()
        {
            if (cb_setFirstSurveyDelay_J == null)
                cb_setFirstSurveyDelay_J = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, long>)n_SetFirstSurveyDelay_J);
            return cb_setFirstSurveyDelay_J;
        }

        /// <summary>
        /// Forwards the Java long to the managed override.
        /// </summary>
        static void n_SetFirstSurveyDelay_J(IntPtr jnienv, IntPtr native__this, long p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetFirstSurveyDelay(p0);
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setFirstSurveyDelay' and count(parameter)=1 and parameter[1][@type='long']]"
        [Register("setFirstSurveyDelay", "(J)V", "GetSetFirstSurveyDelay_JHandler")]
        public virtual unsafe void SetFirstSurveyDelay(long p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // The long goes into the slot by value; null cannot be expressed here.
                __args[0] = new JniArgumentValue(p0);
                // '(J)V': one long, void return.
                _members.InstanceMethods.InvokeVirtualVoidMethod("setFirstSurveyDelay.(J)V", this, __args);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for setSkipFeedbackScreen callbacks.
        /// </summary>
        static Delegate cb_setSkipFeedbackScreen_Z;
#pragma warning disable 0169
        static Delegate GetSetSkipFeedbackScreen_ZHandler()
        {
            if (cb_setSkipFeedbackScreen_Z == null)
                cb_setSkipFeedbackScreen_Z = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, bool>)n_SetSkipFeedbackScreen_Z);
            return cb_setSkipFeedbackScreen_Z;
        }

        /// <summary>
        /// Forwards the Java boolean to the managed override.
        /// </summary>
        static void n_SetSkipFeedbackScreen_Z(IntPtr jnienv, IntPtr native__this, bool p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetSkipFeedbackScreen(p0);
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setSkipFeedbackScreen' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [Register("setSkipFeedbackScreen", "(Z)V", "GetSetSkipFeedbackScreen_ZHandler")]
        public virtual unsafe void SetSkipFeedbackScreen(bool p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // The Java names here do not form a get/set pair, so writing is this method and
                // reading is SkipFeedbackScreen() rather than one property.
                __args[0] = new JniArgumentValue(p0);
                // '(Z)V': one boolean, void return.
                _members.InstanceMethods.InvokeVirtualVoidMethod("setSkipFeedbackScreen.(Z)V", this, __args);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for setSkipFollowupScreenForPromoters callbacks.
        /// </summary>
        static Delegate cb_setSkipFollowupScreenForPromoters_Z;
#pragma warning disable 0169
        static Delegate GetSetSkipFollowupScreenForPromoters_ZHandler()
        {
            if (cb_setSkipFollowupScreenForPromoters_Z == null)
                cb_setSkipFollowupScreenForPromoters_Z = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, bool>)n_SetSkipFollowupScreenForPromoters_Z);
            return cb_setSkipFollowupScreenForPromoters_Z;
        }

        /// <summary>
        /// Forwards the Java boolean to the managed override.
        /// </summary>
        static void n_SetSkipFollowupScreenForPromoters_Z(IntPtr jnienv, IntPtr native__this, bool p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetSkipFollowupScreenForPromoters(p0);
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setSkipFollowupScreenForPromoters' and count(parameter)=1 and parameter[1][@type='boolean']]"
        [Register("setSkipFollowupScreenForPromoters", "(Z)V", "GetSetSkipFollowupScreenForPromoters_ZHandler")]
        public virtual unsafe void SetSkipFollowupScreenForPromoters(bool p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // Written by this method and read by ShouldSkipFollowupScreenForPromoters(), since
                // the Java names do not form a get/set pair.
                __args[0] = new JniArgumentValue(p0);
                // '(Z)V': one boolean, void return.
                _members.InstanceMethods.InvokeVirtualVoidMethod("setSkipFollowupScreenForPromoters.(Z)V", this, __args);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for setTimeDelay callbacks.
        /// </summary>
        static Delegate cb_setTimeDelay_I;
#pragma warning disable 0169
        static Delegate GetSetTimeDelay_IHandler()
        {
            if (cb_setTimeDelay_I == null)
                cb_setTimeDelay_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, int>)n_SetTimeDelay_I);
            return cb_setTimeDelay_I;
        }

        /// <summary>
        /// Forwards the Java int to the managed override.
        /// </summary>
        static void n_SetTimeDelay_I(IntPtr jnienv, IntPtr native__this, int p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetTimeDelay(p0);
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setTimeDelay' and count(parameter)=1 and parameter[1][@type='int']]"
        [Register("setTimeDelay", "(I)V", "GetSetTimeDelay_IHandler")]
        public virtual unsafe void SetTimeDelay(int p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // The int is passed by value with no conversion or range check.
                __args[0] = new JniArgumentValue(p0);
                // '(I)V': one int, void return.
                _members.InstanceMethods.InvokeVirtualVoidMethod("setTimeDelay.(I)V", this, __args);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for setUserID callbacks.
        /// </summary>
        static Delegate cb_setUserID_J;
#pragma warning disable 0169
        static Delegate GetSetUserID_JHandler()
        {
            if (cb_setUserID_J == null)
                cb_setUserID_J = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, long>)n_SetUserID_J);
            return cb_setUserID_J;
        }

        /// <summary>
        /// Forwards the Java long to the managed override.
        /// </summary>
        static void n_SetUserID_J(IntPtr jnienv, IntPtr native__this, long p0)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.SetUserID(p0);
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='setUserID' and count(parameter)=1 and parameter[1][@type='long']]"
        [Register("setUserID", "(J)V", "GetSetUserID_JHandler")]
        public virtual unsafe void SetUserID(long p0)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // The long goes into the slot by value; null cannot be passed this way.
                __args[0] = new JniArgumentValue(p0);
                // '(J)V': one long, void return.
                _members.InstanceMethods.InvokeVirtualVoidMethod("setUserID.(J)V", this, __args);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for shouldSkipFollowupScreenForPromoters callbacks.
        /// </summary>
        static Delegate cb_shouldSkipFollowupScreenForPromoters;
#pragma warning disable 0169
        static Delegate GetShouldSkipFollowupScreenForPromotersHandler()
        {
            if (cb_shouldSkipFollowupScreenForPromoters == null)
                cb_shouldSkipFollowupScreenForPromoters = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_ShouldSkipFollowupScreenForPromoters);
            return cb_shouldSkipFollowupScreenForPromoters;
        }

        /// <summary>
        /// Returns the managed override's bool to Java by value.
        /// </summary>
        static bool n_ShouldSkipFollowupScreenForPromoters(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.ShouldSkipFollowupScreenForPromoters();
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='shouldSkipFollowupScreenForPromoters' and count(parameter)=0]"
        [Register("shouldSkipFollowupScreenForPromoters", "()Z", "GetShouldSkipFollowupScreenForPromotersHandler")]
        public virtual unsafe bool ShouldSkipFollowupScreenForPromoters()
        {
            try
            {
                // '()Z': no parameters, boolean result.
                bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod("shouldSkipFollowupScreenForPromoters.()Z", this, null);
                return __ret;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for skipFeedbackScreen callbacks.
        /// </summary>
        static Delegate cb_skipFeedbackScreen;
#pragma warning disable 0169
        static Delegate GetSkipFeedbackScreenHandler()
        {
            if (cb_skipFeedbackScreen == null)
                cb_skipFeedbackScreen = JNINativeWrapper.CreateDelegate((Func<IntPtr, IntPtr, bool>)n_SkipFeedbackScreen);
            return cb_skipFeedbackScreen;
        }

        /// <summary>
        /// Returns the managed override's bool to Java by value.
        /// </summary>
        static bool n_SkipFeedbackScreen(IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            return __this.SkipFeedbackScreen();
        }

#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='skipFeedbackScreen' and count(parameter)=0]"
        [Register("skipFeedbackScreen", "()Z", "GetSkipFeedbackScreenHandler")]
        public virtual unsafe bool SkipFeedbackScreen()
        {
            try
            {
                // Reads through a Java method named skipFeedbackScreen with descriptor ()Z; each
                // call is one JNI round trip.
                bool __ret = _members.InstanceMethods.InvokeVirtualBooleanMethod("skipFeedbackScreen.()Z", this, null);
                return __ret;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Delegate cache for writeToParcel callbacks; the name lists the Parcel and int
        /// parameters.
        /// </summary>
        static Delegate cb_writeToParcel_Landroid_os_Parcel_I;
#pragma warning disable 0169
        static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler()
        {
            if (cb_writeToParcel_Landroid_os_Parcel_I == null)
                cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr, int>)n_WriteToParcel_Landroid_os_Parcel_I);
            return cb_writeToParcel_Landroid_os_Parcel_I;
        }

        /// <summary>
        /// Wraps the borrowed Parcel, turns the raw int flags into ParcelableWriteFlags, and calls
        /// the managed override.
        /// </summary>
        static void n_WriteToParcel_Landroid_os_Parcel_I(IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int native_p1)
        {
            global::Com.Galvemex.Androidsdk.Objects.Settings __this = global::Java.Lang.Object.GetObject<global::Com.Galvemex.Androidsdk.Objects.Settings>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            global::Android.OS.Parcel p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel>(native_p0, JniHandleOwnership.DoNotTransfer);
            // A plain enum cast: unknown bits survive unchanged, because C# does not validate enum
            // casts.
            global::Android.OS.ParcelableWriteFlags p1 = (global::Android.OS.ParcelableWriteFlags)native_p1;
            __this.WriteToParcel(p0, p1);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.objects']/class[@name='Settings']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1][@type='android.os.Parcel'] and parameter[2][@type='int']]"
        [Register("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
        public virtual unsafe void WriteToParcel(global::Android.OS.Parcel p0, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags p1)
        {
            try
            {
                // Two slots: the Parcel handle and the flags.
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object)p0).Handle);
                // Flags go back to Java as their underlying int, the reverse of the cast in the
                // callback.
                __args[1] = new JniArgumentValue((int)p1);
                // '(Landroid/os/Parcel;I)V': a Parcel and an int, void return; Java writes this
                // object's state into the parcel.
                _members.InstanceMethods.InvokeVirtualVoidMethod("writeToParcel.(Landroid/os/Parcel;I)V", this, __args);
            }
            finally
            {
                // Keeps the Parcel wrapper alive while Java writes into it.
                global::System.GC.KeepAlive(p0);
            }
        }

        /// <summary>
        /// Exposes the Java static field CREATOR, which Android's Parcelable mechanism uses to
        /// rebuild Settings objects from a Parcel.
        /// </summary>
        [global::Android.Runtime.Register("CREATOR")]
        public static global::Android.OS.IParcelableCreator Creator
        {
            get
            {
                // The field is read on every access, not cached:
                // 'CREATOR.Landroid/os/Parcelable$Creator;' names the field and its type, with '$'
                // marking the nested Creator interface. TransferLocalRef releases the read
                // reference after wrapping.
                return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator>(_members.StaticFields.GetObjectValue("CREATOR.Landroid/os/Parcelable$Creator;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Member table for this class: it holds the Java class reference for the given JNI name
        /// and caches the method and field IDs looked up through the 'name.descriptor' keys above.
        /// typeof(Settings) is recorded as the managed peer type, which ThresholdType returns and
        /// the virtual calls compare against to detect subclasses.
        /// </summary>
        internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers("com/galvemex/androidsdk/objects/Settings", typeof(Settings));
    }
}

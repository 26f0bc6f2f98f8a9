/*
 * Mirrors a Java class of fixed values as C# const fields: two tag strings, a day length in
 * milliseconds, two day counts, a -1 marker and a log tag. It also holds the peer members needed
 * to create or wrap the Java object. DayInMillis is 24 × 60 × 60 × 1000 = 86,400,000. The day
 * counts are long, so a product such as 90 × 86,400,000 = 7,776,000,000, which is beyond
 * Int32.MaxValue, stays in 64-bit arithmetic. Because these are const, callers hold copies taken
 * at compile time.
 */
using System;

using Android.Runtime;

namespace Com.Galvemex.Androidsdk
{
    /// <java-name>
    /// com/galvemex/androidsdk/Constants
    /// </java-name>
    [global::Android.Runtime.Register("com/galvemex/androidsdk/Constants", DoNotGenerateAcw = true)]
    public class Constants : global::Java.Lang.Object
    {
        /// <java-name>
        /// CES
        /// </java-name>
        [global::Android.Runtime.Register("CES")]
        public const string Ces = "CES";

        /// <java-name>
        /// CSAT
        /// </java-name>
        [global::Android.Runtime.Register("CSAT")]
        public const string Csat = "CSAT";

        /// <java-name>
        /// DAY_IN_MILLIS
        /// </java-name>
        [global::Android.Runtime.Register("DAY_IN_MILLIS")]
        public const long DayInMillis = 86400000L;

        /// <java-name>
        /// DEFAULT_DECLINE_RESURVEY_DAYS
        /// </java-name>
        [global::Android.Runtime.Register("DEFAULT_DECLINE_RESURVEY_DAYS")]
        public const long DefaultDeclineResurveyDays = 30L;

        /// <java-name>
        /// DEFAULT_RESURVEY_DAYS
        /// </java-name>
        [global::Android.Runtime.Register("DEFAULT_RESURVEY_DAYS")]
        public const long DefaultResurveyDays = 90L;

        /// <java-name>
        /// NOT_SET
        /// </java-name>
        [global::Android.Runtime.Register("NOT_SET")]
        public const int NotSet = -1;

        /// <java-name>
        /// TAG
        /// </java-name>
        [global::Android.Runtime.Register("TAG")]
        public const string Tag = "GALVEMEX_SDK";

        /// <summary>
        /// The JNI class handle for this Java class, resolved through _members.
        /// </summary>
        internal static new IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        /// <summary>
        /// The Java class and the managed type reported to the Java.Lang.Object base as the pair
        /// this binding maps.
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
        /// Wraps an existing Java reference. The transfer argument decides whether this peer takes
        /// over that reference.
        /// </summary>
        protected Constants(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Keyed by the JNI class name. Every member lookup and instance creation in this class
        /// goes through this table.
        /// </summary>
        internal static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers("com/galvemex/androidsdk/Constants", typeof(Constants));

        [global::Android.Runtime.Register(".ctor", "()V", "")]
        public unsafe Constants() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle is already set only when this peer is being attached to a Java object that
            // exists, and then construction stops here.
            if (Handle != IntPtr.Zero)
                return;

            try
            {
                var __r = _members.InstanceMethods.StartCreateInstance("()V", ((object)this).GetType(), null);
                // TransferLocalRef hands the local reference from Start to the peer, which owns it
                // from then on.
                SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance("()V", this, null);
            }
            finally
            {
            }
        }
    }
}

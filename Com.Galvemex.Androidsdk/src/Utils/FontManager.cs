/*
 * Gives managed code two font asset path constants and two static Java helpers: one turns a
 * Context and a string into an Android Typeface, the other applies a Typeface to a View. Each call
 * goes through the shared _members table over JNI. Java references the call creates are released
 * afterwards, and the managed arguments are kept alive until the Java method returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Galvemex.Androidsdk.Utils {
	/// <java-name>com/galvemex/androidsdk/utils/FontManager</java-name>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/utils/FontManager", DoNotGenerateAcw=true)]
	public class FontManager : global::Java.Lang.Object {

		/// <summary>
		/// A C# const is copied into each caller at compile time, so a change here takes effect
		/// only after dependent assemblies are rebuilt; the Register name ties it to the Java
		/// static field.
		/// </summary>
		[Register ("FONTAWESOME")]
		public const string Fontawesome = "fonts/fontawesome_webfont.ttf";

		[Register ("ROOT")]
		public const string Root = "fonts/";

		/// <summary>
		/// One JNI lookup table for the class; every constructor and method below resolves its Java
		/// class and method IDs through it.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/utils/FontManager", typeof (FontManager));

		internal static new IntPtr class_ref {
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

		protected FontManager (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='FontManager']/constructor[@name='FontManager' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe FontManager () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A Java peer may already be attached, as when Java code created the object first; in
			// that case no second Java instance is made.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Allocation and the constructor call are split so SetHandle can bind this managed
				// object to the new Java object in between; GetType() lets a managed subclass get
				// its own Java type.
				var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='FontManager']/method[@name='getTypeface' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
		[Register ("getTypeface", "(Landroid/content/Context;Ljava/lang/String;)Landroid/graphics/Typeface;", "")]
		public static unsafe global::Android.Graphics.Typeface GetTypeface (global::Android.Content.Context p0, string p1)
		{
			// The managed string becomes a Java string local reference, which the finally block
			// deletes so repeated calls do not pile up references.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (native_p1);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("getTypeface.(Landroid/content/Context;Ljava/lang/String;)Landroid/graphics/Typeface;", __args);
				// TransferLocalRef hands the returned local reference to the wrapper, which
				// releases it; the caller gets a managed Typeface over the Java object.
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Typeface> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_p1);
				// Keeps the Context wrapper reachable until the Java call has returned, so its
				// handle stays valid while in use.
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='FontManager']/method[@name='markAsIconContainer' and count(parameter)=2 and parameter[1][@type='android.view.View'] and parameter[2][@type='android.graphics.Typeface']]"
		[Register ("markAsIconContainer", "(Landroid/view/View;Landroid/graphics/Typeface;)V", "")]
		public static unsafe void MarkAsIconContainer (global::Android.Views.View p0, global::Android.Graphics.Typeface p1)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				__args [1] = new JniArgumentValue (p1 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p1).Handle);
				// A null argument reaches Java as a null reference; there is no result, so no
				// returned reference needs handling.
				_members.StaticMethods.InvokeVoidMethod ("markAsIconContainer.(Landroid/view/View;Landroid/graphics/Typeface;)V", __args);
			} finally {
				GC.KeepAlive (p0);
				GC.KeepAlive (p1);
			}
		}

	}
}

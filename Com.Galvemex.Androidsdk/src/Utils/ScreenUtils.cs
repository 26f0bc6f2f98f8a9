/*
 * Exposes static Java screen helpers to managed code: dp and pixel conversions, screen width and
 * height from a Context, a fade-in for one view and a visibility switch for an array of views.
 * Each call passes its arguments over JNI through the shared _members table. Object arguments are
 * kept alive until the call returns, and the view array is copied to Java and back. The public
 * constructor creates a Java instance, though every shown method is static.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Galvemex.Androidsdk.Utils {
	/// <java-name>com/galvemex/androidsdk/utils/ScreenUtils</java-name>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/utils/ScreenUtils", DoNotGenerateAcw=true)]
	public class ScreenUtils : global::Java.Lang.Object {

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/utils/ScreenUtils", typeof (ScreenUtils));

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

		protected ScreenUtils (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='ScreenUtils']/constructor[@name='ScreenUtils' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe ScreenUtils () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creating a Java object when a peer is already attached, as when Java code made
			// the object first.
			if (Handle != IntPtr.Zero)
				return;

			try {
				var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
				SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
				// FinishCreateInstance runs the Java no-argument constructor after SetHandle has
				// bound the new object to this wrapper.
				_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
			} finally {
			}
		}
		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='ScreenUtils']/method[@name='dpToPx' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("dpToPx", "(I)F", "")]
		public static unsafe float DpToPx (int p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0);
				// dpToPx takes a Java int and returns a Java float (signature (I)F), which is read
				// as a 32-bit float.
				var __rm = _members.StaticMethods.InvokeSingleMethod ("dpToPx.(I)F", __args);
				return __rm;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='ScreenUtils']/method[@name='fadeInView' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("fadeInView", "(Landroid/view/View;)V", "")]
		public static unsafe void FadeInView (global::Android.Views.View p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null view reaches Java as a null reference.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				_members.StaticMethods.InvokeVoidMethod ("fadeInView.(Landroid/view/View;)V", __args);
			} finally {
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='ScreenUtils']/method[@name='getScreenHeight' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("getScreenHeight", "(Landroid/content/Context;)I", "")]
		public static unsafe int GetScreenHeight (global::Android.Content.Context p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// The screen height comes back as a Java int and is returned without conversion.
				int __rm = _members.StaticMethods.InvokeInt32Method ("getScreenHeight.(Landroid/content/Context;)I", __args);
				return __rm;
			} finally {
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='ScreenUtils']/method[@name='getScreenWidth' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("getScreenWidth", "(Landroid/content/Context;)I", "")]
		public static unsafe int GetScreenWidth (global::Android.Content.Context p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				int __rm = _members.StaticMethods.InvokeInt32Method ("getScreenWidth.(Landroid/content/Context;)I", __args);
				return __rm;
			} finally {
				GC.KeepAlive (p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='ScreenUtils']/method[@name='pxToDp' and count(parameter)=1 and parameter[1][@type='float']]"
		[Register ("pxToDp", "(F)F", "")]
		public static unsafe float PxToDp (float p0)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The float is passed by value, so nothing needs keeping alive or releasing.
				__args [0] = new JniArgumentValue (p0);
				var __rm = _members.StaticMethods.InvokeSingleMethod ("pxToDp.(F)F", __args);
				return __rm;
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.galvemex.androidsdk.utils']/class[@name='ScreenUtils']/method[@name='setViewsVisibility' and count(parameter)=2 and parameter[1][@type='android.view.View[]'] and parameter[2][@type='boolean']]"
		[Register ("setViewsVisibility", "([Landroid/view/View;Z)V", "")]
		public static unsafe void SetViewsVisibility (global::Android.Views.View[] p0, bool p1)
		{
			// NewArray builds a Java array holding the views' handles; the managed array itself is
			// not handed to Java.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (p1);
				_members.StaticMethods.InvokeVoidMethod ("setViewsVisibility.([Landroid/view/View;Z)V", __args);
			} finally {
				// Copy-back and release happen only for a non-null array.
				if (p0 != null) {
					// After the call, elements are copied back from the Java array into the
					// managed array, so any slot the Java method replaced shows up for the caller;
					// the temporary Java array is then deleted.
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
				// Keeps the managed view array reachable until the Java call is done.
				GC.KeepAlive (p0);
			}
		}

	}
}

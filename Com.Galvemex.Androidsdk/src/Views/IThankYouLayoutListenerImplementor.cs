/*
 * Exposes a Java-callable listener object whose six callbacks each raise a matching .NET
 * EventHandler field, passing the stored sender and a fresh EventArgs. The constructor creates the
 * Java peer in two steps: it starts the no-argument Java constructor before the base call,
 * finishes it afterwards, and then records the sender. __IsEmpty reports whether any handler is
 * still attached.
 */
using System;
using Android.Runtime;
using Com.Galvemex.Androidsdk.Views;

namespace Com.Galvemex.Androidsdk.Views {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.galvemex.androidsdk.views']/interface[@name='ThankYouLayoutListener']"
	[global::Android.Runtime.Register ("mono/com/galvemex/androidsdk/views/ThankYouLayoutListenerImplementor")]
	internal sealed class IThankYouLayoutListenerImplementor : global::Java.Lang.Object, global::Com.Galvemex.Androidsdk.Views.IThankYouLayoutListener {

		/// <summary>
		/// Reported as the sender of every raised event; null is allowed and is passed through
		/// unchanged.
		/// </summary>
		object? sender;

		public IThankYouLayoutListenerImplementor (object? sender)
			: base (
				global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/galvemex/androidsdk/views/ThankYouLayoutListenerImplementor", "()V"),
				JniHandleOwnership.TransferLocalRef)
		{
			// Completes the no-argument Java constructor begun by StartCreateInstance, which needs
			// the handle the base constructor has just taken over.
			global::Android.Runtime.JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
			this.sender = sender;
		}

		public EventHandler? OnDismissClickHandler;
		public void OnDismissClick ()
		{
			// Copying the field to a local first means that a handler removed by another thread
			// between the check and the call cannot cause a null invocation.
			var __h = OnDismissClickHandler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}

		public EventHandler? OnFacebookBtnClickHandler;
		public void OnFacebookBtnClick ()
		{
			var __h = OnFacebookBtnClickHandler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}

		public EventHandler? OnFacebookLikeBtnClickHandler;
		public void OnFacebookLikeBtnClick ()
		{
			var __h = OnFacebookLikeBtnClickHandler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}

		public EventHandler? OnShouldShowSimpleDialogHandler;
		public void OnShouldShowSimpleDialog ()
		{
			var __h = OnShouldShowSimpleDialogHandler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}

		public EventHandler? OnThankYouActionClickHandler;
		public void OnThankYouActionClick ()
		{
			var __h = OnThankYouActionClickHandler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}

		public EventHandler? OnTwitterBtnClickHandler;
		public void OnTwitterBtnClick ()
		{
			var __h = OnTwitterBtnClickHandler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}

		internal static bool __IsEmpty (IThankYouLayoutListenerImplementor value)
		{
			// True only when all six handler fields are null; a single attached handler makes it
			// false.
			return value.OnDismissClickHandler == null &&
				value.OnFacebookBtnClickHandler == null &&
				value.OnFacebookLikeBtnClickHandler == null &&
				value.OnShouldShowSimpleDialogHandler == null &&
				value.OnThankYouActionClickHandler == null &&
				value.OnTwitterBtnClickHandler == null;
		}
	}
}

/*
 * Declares the callback through which the Java Galvemex SDK reports the results of its network
 * calls to managed code. Each method is bound by its Register attribute to a Java method name and
 * JNI signature, and calls from Java are routed through IGalvemexApiCallbackInvoker.
 */
using System;
using Android.Runtime;

namespace Com.Galvemex.Androidsdk.Network {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.galvemex.androidsdk.network']/interface[@name='GalvemexApiCallback']"
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/network/GalvemexApiCallback", "", "Com.Galvemex.Androidsdk.Network.IGalvemexApiCallbackInvoker")]
	public interface IGalvemexApiCallback : global::Android.Runtime.IJavaObject, global::System.IDisposable {

		/// <summary>
		/// The JNI signature takes a java.lang.Exception and returns void, so the Java exception
		/// object reaches managed code as p0.
		/// </summary>
		[global::Android.Runtime.Register ("onApiError", "(Ljava/lang/Exception;)V", "GetOnApiError_Ljava_lang_Exception_Handler:Com.Galvemex.Androidsdk.Network.IGalvemexApiCallbackInvoker, Galdetec.NPS.Android")]
		void OnApiError (global::Java.Lang.Exception p0);

		[global::Android.Runtime.Register ("onAuthenticateSuccess", "(Ljava/lang/String;)V", "GetOnAuthenticateSuccess_Ljava_lang_String_Handler:Com.Galvemex.Androidsdk.Network.IGalvemexApiCallbackInvoker, Galdetec.NPS.Android")]
		void OnAuthenticateSuccess (string p0);

		/// <summary>
		/// The (J)V signature carries one Java long, which arrives as a C# long; the same holds for
		/// OnGetEndUserIdSuccess.
		/// </summary>
		[global::Android.Runtime.Register ("onCreateEndUserSuccess", "(J)V", "GetOnCreateEndUserSuccess_JHandler:Com.Galvemex.Androidsdk.Network.IGalvemexApiCallbackInvoker, Galdetec.NPS.Android")]
		void OnCreateEndUserSuccess (long p0);

		[global::Android.Runtime.Register ("onEndUserNotFound", "()V", "GetOnEndUserNotFoundHandler:Com.Galvemex.Androidsdk.Network.IGalvemexApiCallbackInvoker, Galdetec.NPS.Android")]
		void OnEndUserNotFound ();

		[global::Android.Runtime.Register ("onGetEndUserIdSuccess", "(J)V", "GetOnGetEndUserIdSuccess_JHandler:Com.Galvemex.Androidsdk.Network.IGalvemexApiCallbackInvoker, Galdetec.NPS.Android")]
		void OnGetEndUserIdSuccess (long p0);
	}
}

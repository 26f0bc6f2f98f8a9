/*
 * Declares the Java-bound interfaces for a survey view and its listeners. A Register attribute
 * ties each member to a Java type or method name and its JNI signature, so calls can cross between
 * managed code and the Java runtime. ISurveyLayoutListener extends IThankYouLayoutListener, so a
 * listener given to SetSurveyLayoutListener must also implement every thank-you callback.
 * OnDismissClick is declared in both with the same ()V signature, and in C# one public
 * OnDismissClick method satisfies both. The third Register argument names a handler getter and an
 * invoker type in the Galdetec.NPS.Android assembly, which routes Java calls into managed
 * implementations.
 */
namespace Com.Galvemex.Androidsdk.Views {
	/// <java-name>
	/// com/galvemex/androidsdk/views/SurveyLayoutListener
	/// </java-name>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/views/SurveyLayoutListener", "", "Com.Galvemex.Androidsdk.Views.ISurveyLayoutListenerInvoker")]
	public interface ISurveyLayoutListener : IThankYouLayoutListener, global::Android.Runtime.IJavaObject, global::System.IDisposable {

		/// <java-name>
		/// onSurveySubmit
		/// </java-name>
		[global::Android.Runtime.Register ("onSurveySubmit", "(ILjava/lang/String;)V", "GetOnSurveySubmit_ILjava_lang_String_Handler:Com.Galvemex.Androidsdk.Views.ISurveyLayoutListenerInvoker, Galdetec.NPS.Android")]
		void OnSurveySubmit (int p0, string p1);


		/// <java-name>
		/// onDismissClick
		/// </java-name>
		[global::Android.Runtime.Register ("onDismissClick", "()V", "GetOnDismissClickHandler:Com.Galvemex.Androidsdk.Views.ISurveyLayoutListenerInvoker, Galdetec.NPS.Android")]
		void OnDismissClick ();


		/// <java-name>
		/// onHideOptOut
		/// </java-name>
		[global::Android.Runtime.Register ("onHideOptOut", "()V", "GetOnHideOptOutHandler:Com.Galvemex.Androidsdk.Views.ISurveyLayoutListenerInvoker, Galdetec.NPS.Android")]
		void OnHideOptOut ();

	}

	/// <java-name>
	/// com/galvemex/androidsdk/views/SurveyLayout
	/// </java-name>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/views/SurveyLayout", "", "Com.Galvemex.Androidsdk.Views.ISurveyLayoutInvoker")]
	public interface ISurveyLayout : global::Android.Runtime.IJavaObject, global::System.IDisposable {

		/// <java-name>
		/// getEmail
		/// </java-name>
		string Email {
			// The attribute sits on the get accessor because the Java side exposes a getEmail
			// method, which is surfaced here as a C# property. The signature ()Ljava/lang/String;
			// means the method takes no arguments and returns a java.lang.String, which arrives as
			// a C# string. No setter is registered, so Email is read-only through this interface.
			[global::Android.Runtime.Register ("getEmail", "()Ljava/lang/String;", "GetGetEmailHandler:Com.Galvemex.Androidsdk.Views.ISurveyLayoutInvoker, Galdetec.NPS.Android")]
			get;
		}

		/// <java-name>
		/// getFeedback
		/// </java-name>
		string Feedback {
			// This follows the same pattern as Email: getFeedback takes no arguments and returns a
			// java.lang.String. Only a getter is bound, so callers can read the feedback text but
			// cannot set it through this interface.
			[global::Android.Runtime.Register ("getFeedback", "()Ljava/lang/String;", "GetGetFeedbackHandler:Com.Galvemex.Androidsdk.Views.ISurveyLayoutInvoker, Galdetec.NPS.Android")]
			get;
		}

		/// <java-name>
		/// getSelectedScore
		/// </java-name>
		int SelectedScore {
			[global::Android.Runtime.Register ("getSelectedScore", "()I", "GetGetSelectedScoreHandler:Com.Galvemex.Androidsdk.Views.ISurveyLayoutInvoker, Galdetec.NPS.Android")]
			get;
		}


		/// <java-name>
		/// initWithSettings
		/// </java-name>
		[global::Android.Runtime.Register ("initWithSettings", "(Lcom/galvemex/androidsdk/objects/Settings;Ljava/lang/String;)V", "GetInitWithSettings_Lcom_galvemex_androidsdk_objects_Settings_Ljava_lang_String_Handler:Com.Galvemex.Androidsdk.Views.ISurveyLayoutInvoker, Galdetec.NPS.Android")]
		void InitWithSettings (global::Com.Galvemex.Androidsdk.Objects.Settings p0, string p1);


		/// <java-name>
		/// setSurveyLayoutListener
		/// </java-name>
		[global::Android.Runtime.Register ("setSurveyLayoutListener", "(Lcom/galvemex/androidsdk/views/SurveyLayoutListener;)V", "GetSetSurveyLayoutListener_Lcom_galvemex_androidsdk_views_SurveyLayoutListener_Handler:Com.Galvemex.Androidsdk.Views.ISurveyLayoutInvoker, Galdetec.NPS.Android")]
		void SetSurveyLayoutListener (Com.Galvemex.Androidsdk.Views.ISurveyLayoutListener p0);


		/// <java-name>
		/// showThankYouLayout
		/// </java-name>
		[global::Android.Runtime.Register ("showThankYouLayout", "()V", "GetShowThankYouLayoutHandler:Com.Galvemex.Androidsdk.Views.ISurveyLayoutInvoker, Galdetec.NPS.Android")]
		void ShowThankYouLayout ();

	}

	/// <java-name>
	/// com/galvemex/androidsdk/views/ThankYouLayoutListener
	/// </java-name>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/views/ThankYouLayoutListener", "", "Com.Galvemex.Androidsdk.Views.IThankYouLayoutListenerInvoker")]
	public interface IThankYouLayoutListener : global::Android.Runtime.IJavaObject, global::System.IDisposable {

		/// <java-name>
		/// onThankYouActionClick
		/// </java-name>
		[global::Android.Runtime.Register ("onThankYouActionClick", "()V", "GetOnThankYouActionClickHandler:Com.Galvemex.Androidsdk.Views.IThankYouLayoutListenerInvoker, Galdetec.NPS.Android")]
		void OnThankYouActionClick ();


		/// <java-name>
		/// onDismissClick
		/// </java-name>
		[global::Android.Runtime.Register ("onDismissClick", "()V", "GetOnDismissClickHandler:Com.Galvemex.Androidsdk.Views.IThankYouLayoutListenerInvoker, Galdetec.NPS.Android")]
		void OnDismissClick ();


		/// <java-name>
		/// onFacebookBtnClick
		/// </java-name>
		[global::Android.Runtime.Register ("onFacebookBtnClick", "()V", "GetOnFacebookBtnClickHandler:Com.Galvemex.Androidsdk.Views.IThankYouLayoutListenerInvoker, Galdetec.NPS.Android")]
		void OnFacebookBtnClick ();


		/// <java-name>
		/// onFacebookLikeBtnClick
		/// </java-name>
		[global::Android.Runtime.Register ("onFacebookLikeBtnClick", "()V", "GetOnFacebookLikeBtnClickHandler:Com.Galvemex.Androidsdk.Views.IThankYouLayoutListenerInvoker, Galdetec.NPS.Android")]
		void OnFacebookLikeBtnClick ();


		/// <java-name>
		/// onShouldShowSimpleDialog
		/// </java-name>
		[global::Android.Runtime.Register ("onShouldShowSimpleDialog", "()V", "GetOnShouldShowSimpleDialogHandler:Com.Galvemex.Androidsdk.Views.IThankYouLayoutListenerInvoker, Galdetec.NPS.Android")]
		void OnShouldShowSimpleDialog ();


		/// <java-name>
		/// onTwitterBtnClick
		/// </java-name>
		[global::Android.Runtime.Register ("onTwitterBtnClick", "()V", "GetOnTwitterBtnClickHandler:Com.Galvemex.Androidsdk.Views.IThankYouLayoutListenerInvoker, Galdetec.NPS.Android")]
		void OnTwitterBtnClick ();

	}
}

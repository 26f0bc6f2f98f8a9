namespace Com.Galvemex.Androidsdk.Views.Phone {
	/// <java-name>
	/// com/galvemex/androidsdk/views/phone/OnScoreChangedListener
	/// </java-name>
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/views/phone/OnScoreChangedListener", "", "Com.Galvemex.Androidsdk.Views.Phone.IOnScoreChangedListenerInvoker")]
	public interface IOnScoreChangedListener : global::Android.Runtime.IJavaObject, global::System.IDisposable {

		/// <java-name>
		/// onScoreChanged
		/// </java-name>
		[global::Android.Runtime.Register ("onScoreChanged", "(II)V", "GetOnScoreChanged_IIHandler:Com.Galvemex.Androidsdk.Views.Phone.IOnScoreChangedListenerInvoker, Galdetec.NPS.Android")]
		void OnScoreChanged (int p0, int p1);

	}
}

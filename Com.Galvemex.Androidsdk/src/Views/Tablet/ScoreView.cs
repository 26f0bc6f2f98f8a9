/*
 * Binds the Java tablet ScoreView and its nested click listener interface for managed code.
 * Instances only wrap views that already exist in Java.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Galvemex.Androidsdk.Views.Tablet {

	// The tablet survey's score view; it reports the tapped score to its IOnScoreClickListener (SurveyLayoutTablet).
	[global::Android.Runtime.Register ("com/galvemex/androidsdk/views/tablet/ScoreView", DoNotGenerateAcw=true)]
	public class ScoreView : global::Android.Views.View {

		/// <summary>
		/// Registered under the nested Java name ScoreView$OnScoreClickListener; calls coming from
		/// Java arrive through IOnScoreClickListenerInvoker.
		/// </summary>
		[global::Android.Runtime.Register ("com/galvemex/androidsdk/views/tablet/ScoreView$OnScoreClickListener", "", "Com.Galvemex.Androidsdk.Views.Tablet.ScoreView/IOnScoreClickListenerInvoker")]
		public interface IOnScoreClickListener : global::Android.Runtime.IJavaObject, global::System.IDisposable {

			/// <summary>
			/// (I)V means one Java int, the score, and no return value.
			/// </summary>
			[global::Android.Runtime.Register ("onScoreClick", "(I)V", "GetOnScoreClick_IHandler:Com.Galvemex.Androidsdk.Views.Tablet.ScoreView/IOnScoreClickListenerInvoker, Galdetec.NPS.Android")]
			void OnScoreClick (int p0);
		}

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/galvemex/androidsdk/views/tablet/ScoreView", typeof (ScoreView));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected ScoreView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

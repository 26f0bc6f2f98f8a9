using Android.Content;
using Galdetec.App.Interfaces;
using Plugin.CurrentActivity;

namespace Galdetec.App.Droid.Providers
{
    /// <summary>
    /// Opens the app's page in the Play Store app.
    /// </summary>
    public class RatingService : IRatingService
    {
        public void ShowStore()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var intent = new Intent(Intent.ActionView).SetData(Android.Net.Uri.Parse("market://details?id=" + activity.PackageName));
            activity.StartActivity(intent);
        }
    }
}

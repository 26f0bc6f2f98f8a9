/*
 * Splash-themed launcher activity that forwards at once to MainActivity. It copies the launching
 * intent's extras, and for a shared PDF its clip data and SEND action. NoHistory plus Finish keeps
 * it off the back stack.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.SplashScreen;
using System;

namespace Galdetec.App.Droid
{
    /// <summary>
    /// Lets other apps share a PDF to this app through the SEND action.
    /// </summary>
    [IntentFilter(new[] { "android.intent.action.SEND" },
                  DataMimeType = "application/pdf",
                  Categories = new[] { "android.intent.category.DEFAULT" })]

    [Activity(Theme = "@style/Theme.Splash",
            MainLauncher = true,
            NoHistory = true,
            LaunchMode = LaunchMode.SingleTop,
            ConfigurationChanges = ConfigChanges.ScreenSize)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var mainActivityIntent = new Intent(this, typeof(MainActivity));

            if (Intent?.Extras != null)
            {
                mainActivityIntent.PutExtras(Intent.Extras);
            }

            if (Intent?.Action == "android.intent.action.SEND")
            {
                // Shared content comes in ClipData, so it and the action are copied for
                // MainActivity to see the share as if it came to it directly.
                mainActivityIntent.ClipData = Intent.ClipData;
                mainActivityIntent.SetAction("android.intent.action.SEND");
            }

            StartActivity(mainActivityIntent);
            // Closes the splash so Back from MainActivity does not return to it.
            Finish();
        }
    }
}

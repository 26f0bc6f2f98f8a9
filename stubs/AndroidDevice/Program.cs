// Stand-in for the Android device and its launcher: launches the app's MainLauncher activity as
// the launcher does, prints each page and dialog the app shows, and sends the app to the
// background when its standard input closes.
// GALDETEC_SERVER_URL=http://127.0.0.1:5080/ dotnet run --project stubs/AndroidDevice
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Xamarin.Forms;

namespace Galdetec.StandIn
{
    public static class AndroidDevice
    {
        static Xamarin.Forms.Application s_watched;

        /// <summary>
        /// Launches the MainLauncher activity of the Android head (SplashActivity, which starts
        /// MainActivity) through OnCreate, OnStart and OnResume, and waits until the UI thread is
        /// idle. pageShown is called on the UI thread for each page that appears.
        /// </summary>
        public static void Start(Action<Page> pageShown)
        {
            ActivityHost.ActivityResumed += activity =>
            {
                var app = Xamarin.Forms.Application.Current;
                if (app != null && app != s_watched)
                {
                    s_watched = app;
                    app.PageAppearing += (sender, page) => pageShown(page);
                }
            };
            ActivityHost.Launch(ActivityHost.FindMainLauncher(typeof(Galdetec.App.Droid.SplashActivity).Assembly));
            Looper.MainLooper.WaitForIdle(TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// The user leaves the app: the top activity is paused and stopped.
        /// </summary>
        public static void Stop()
        {
            ActivityHost.MoveToBackground();
            Looper.MainLooper.WaitForIdle(TimeSpan.FromSeconds(30));
        }

        public static void Main()
        {
            ActivityHost.DialogShown += dialog => Console.WriteLine("Dialog: \"" + dialog.Title + "\" \"" + dialog.Message + "\" " + string.Join(" ", dialog.Buttons.Select(b => "[" + b + "]")));
            Start(page => Console.WriteLine("Page: " + page.GetType().FullName + " \"" + page.Title + "\""));
            Console.In.ReadToEnd();
            Stop();
        }
    }
}

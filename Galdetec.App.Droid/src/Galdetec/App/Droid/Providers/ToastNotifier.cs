/*
 * Shows a short Android toast with only the description; type, title, duration, context and action
 * are ignored, the returned task is already completed with true, and HideAll does nothing.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using Galdetec.App.Core.Helpers;
using System;
using Android.Views;
using Galdetec.App.Core;

namespace Galdetec.App.Droid.Providers
{
    public class ToastNotifier : IToastNotifier
    {
        public Task<bool> Notify(ToastNotificationType type, string title, string description, TimeSpan duration, object context = null, Task action = null)
        {
            var taskCompletionSource = new TaskCompletionSource<bool>();
            Toast.MakeText(Application.Context, description, ToastLength.Short).Show(); 
            taskCompletionSource.TrySetResult(true);
            return taskCompletionSource.Task;
        }

        public void HideAll()
        {
        }
    }
}

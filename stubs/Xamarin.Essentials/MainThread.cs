// Stand-in for the Xamarin.Essentials package on the device side: only the members Galdetec calls.
using System;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        /// <summary>
        /// Runs on the same UI thread as Xamarin.Forms' Device.BeginInvokeOnMainThread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }
    }
}

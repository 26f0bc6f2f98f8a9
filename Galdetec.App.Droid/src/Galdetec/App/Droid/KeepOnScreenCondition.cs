/*
 * Keeps the AndroidX splash screen visible while the Xamarin.Forms main page is exactly
 * FirstActivityPage; subclasses do not match.
 */
using System;
using Android.Runtime;
using AndroidX.Core.SplashScreen;
using Galdetec.App.Pages;
using Java.Interop;
using Java.Lang;
using Xamarin.Forms;

namespace Galdetec.App.Droid
{
    public class KeepOnScreenCondition : Java.Lang.Object, SplashScreen.IKeepOnScreenCondition
    {
        public bool ShouldKeepOnScreen()
        {
            return Xamarin.Forms.Application.Current.MainPage.GetType() == typeof(FirstActivityPage);
        }
    }
}

using Android.Views;
using Galdetec.App.Interfaces;
using Plugin.CurrentActivity;

namespace Galdetec.App.Droid.Renderers
{
    /// <summary>
    /// Switches the system bars' icons and text between the app's light ones (Update) and dark
    /// ones (ChangeNavigationBarTextColor), which stay readable on the light bars of the system
    /// file picker.
    /// </summary>
    public class NavigationBarManager : INavigationBarManager
    {
        public void Update()
        {
            SetSystemUiVisibility(StatusBarVisibility.Visible);
        }

        public void ChangeNavigationBarTextColor()
        {
            SetSystemUiVisibility((StatusBarVisibility)(SystemUiFlags.LightStatusBar | SystemUiFlags.LightNavigationBar));
        }

        private void SetSystemUiVisibility(StatusBarVisibility visibility)
        {
            CrossCurrentActivity.Current.Activity.Window.DecorView.SystemUiVisibility = visibility;
        }
    }
}

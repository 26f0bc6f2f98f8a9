// Stand-in for the Android platform (called members only): the Android-only Init entry points of other packages (Rg.Plugins.Popup, Xamarin.Essentials, Xamarin.Forms.GoogleMaps) that the Android head calls; each records the call. Remove a type here if that package's own stub declares it.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(Context context)
        {
            RecordedCalls.Add("Rg.Plugins.Popup.Popup.Init");
        }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle)
        {
            RecordedCalls.Add("Xamarin.Essentials.Platform.Init");
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            RecordedCalls.Add("Xamarin.Essentials.Platform.OnRequestPermissionsResult " + requestCode);
        }
    }
}

namespace Xamarin.Forms.GoogleMaps.Android
{
    public sealed class PlatformConfig
    {
        public PlatformConfig()
        {
        }
    }
}

namespace Xamarin
{
    public static class FormsGoogleMaps
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Activity activity, Bundle bundle, Xamarin.Forms.GoogleMaps.Android.PlatformConfig config = null)
        {
            IsInitialized = true;
            RecordedCalls.Add("Xamarin.FormsGoogleMaps.Init");
        }
    }
}

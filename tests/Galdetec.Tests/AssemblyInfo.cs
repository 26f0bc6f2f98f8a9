using System.Runtime.CompilerServices;
using Xunit;

// The app keeps its container, registered views and Xamarin.Forms platform in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galdetec.Tests
{
    internal static class DeviceAssemblies
    {
        /// <summary>
        /// On a device the app's assemblies are loaded before any of its code runs; Xamarin.Forms
        /// looks for [Dependency] types once, in the assemblies loaded when it is first asked.
        /// </summary>
        [ModuleInitializer]
        internal static void Load()
        {
            typeof(Galdetec.App.Droid.SplashActivity).Assembly.GetName();
        }
    }
}

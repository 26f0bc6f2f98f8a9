// Stand-in for the Xamarin.Essentials package on the device side: only the members Galdetec calls.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    /// <summary>
    /// There is no browser on this device: each page asked for is printed and kept in OpenedUris.
    /// </summary>
    public static class Browser
    {
        private static readonly List<string> _openedUris = new List<string>();

        public static IReadOnlyList<string> OpenedUris
        {
            get
            {
                lock (_openedUris)
                {
                    return _openedUris.ToArray();
                }
            }
        }

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            lock (_openedUris)
            {
                _openedUris.Add(uri);
            }

            Console.WriteLine($"Browser.OpenAsync: {uri}");
            return Task.CompletedTask;
        }
    }
}

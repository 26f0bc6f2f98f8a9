// Stand-in for the Xamarin.Plugin.FirebaseRemoteConfig package: only the members Galdetec calls.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Plugin.FirebaseRemoteConfig
{
    public static class CrossFirebaseRemoteConfig
    {
        public static IFirebaseRemoteConfig Current { get; } = new LocalRemoteConfig();

        /// <summary>
        /// The values the Firebase console holds for this app, by key. A test or the device
        /// stand-in sets them; the app sees them after its next fetch and activate.
        /// </summary>
        public static IDictionary<string, string> ServerValues { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Fetch copies the server values; activate makes the fetched ones the values read. The
        /// app sets no defaults, so a key never fetched reads as false.
        /// </summary>
        private class LocalRemoteConfig : IFirebaseRemoteConfig
        {
            private readonly object _lock = new object();
            private Dictionary<string, string> _fetched;
            private Dictionary<string, string> _active = new Dictionary<string, string>();

            public void Init(bool developerModeEnabled = false)
            {
            }

            public Task FetchAsync(long cacheExpiration)
            {
                lock (_lock)
                {
                    _fetched = new Dictionary<string, string>(ServerValues);
                }

                return Task.CompletedTask;
            }

            public void ActivateFetched()
            {
                lock (_lock)
                {
                    if (_fetched != null)
                    {
                        _active = _fetched;
                        _fetched = null;
                    }
                }
            }

            public bool GetBool(string key)
            {
                string value;
                lock (_lock)
                {
                    if (!_active.TryGetValue(key, out value))
                    {
                        return false;
                    }
                }

                switch (value?.Trim().ToLowerInvariant())
                {
                    case "1":
                    case "true":
                    case "t":
                    case "yes":
                    case "y":
                    case "on":
                        return true;
                    default:
                        return false;
                }
            }
        }
    }
}

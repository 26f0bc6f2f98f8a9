using System;
using Xamarin.Essentials;

namespace Galdetec.App.Core.Connectivity
{
    /// <summary>
    /// Reports the device's network access as Xamarin.Essentials sees it; only full internet
    /// access counts as available.
    /// </summary>
    public class ConnectivityManager : IConnectivityManager
    {
        public ConnectivityManager()
        {
            Xamarin.Essentials.Connectivity.ConnectivityChanged += (sender, e) =>
                ConnectivityChanged?.Invoke(new ConnectivityState { IsConnected = e.NetworkAccess == NetworkAccess.Internet });
        }

        public bool IsNetworkAvailable => Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet;

        public event Action<ConnectivityState> ConnectivityChanged;
    }
}

/*
 * Connectivity contract: current network availability, plus an event raised with the new
 * ConnectivityState when it changes.
 */
using System;

namespace Galdetec.App.Core.Connectivity
{
    public class ConnectivityState
    {
        public bool IsConnected { get; set; }
    }

    public interface IConnectivityManager
    {
        bool IsNetworkAvailable { get; }

        event Action<ConnectivityState> ConnectivityChanged;
    }
}

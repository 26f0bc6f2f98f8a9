/*
 * Wraps Android's LocationManager for two uses. GetPositionAsync registers a one-shot listener
 * with every enabled provider and completes with the first fix, a timeout or a cancellation,
 * always removing the listener afterwards. StartListening keeps one listener in _listener that
 * raises PositionChanged for every fix until StopListening removes it. Both paths turn an Android
 * Location into a Position through the private LocationListener.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Galdetec.App.Interfaces;
using Galdetec.App.Models;

namespace Galdetec.App.Droid.Providers
{
    /// <summary>
    /// Positions from the device's enabled location providers: one fix on request, or a stream of
    /// them while listening. Headings are not reported.
    /// </summary>
    public class Geolocator : IGeolocator
    {
        private readonly LocationManager _locationManager;
        /// <summary>
        /// Non-null exactly while listening; IsListening reads it and StopListening clears it.
        /// </summary>
        private LocationListener _listener;

        public Geolocator()
        {
            _locationManager = (LocationManager)Application.Context.GetSystemService(Context.LocationService);
        }

        public event EventHandler<PositionErrorEventArgs> PositionError;

        public event EventHandler<PositionEventArgs> PositionChanged;

        public double DesiredAccuracy { get; set; } = 100;

        public bool SupportsHeading => false;

        /// <summary>
        /// GetProviders(false) counts every provider on the device, enabled or not, while
        /// IsGeolocationEnabled counts only the enabled ones.
        /// </summary>
        public bool IsGeolocationAvailable => _locationManager.GetProviders(false).Count > 0;

        public bool IsGeolocationEnabled => _locationManager.GetProviders(true).Count > 0;

        public bool IsListening => _listener != null;

        public Task<Position> GetPositionAsync(int timeout) => GetPositionAsync(timeout, CancellationToken.None, false);

        public Task<Position> GetPositionAsync(int timeout, bool includeHeading) => GetPositionAsync(timeout, CancellationToken.None, includeHeading);

        /// <summary>
        /// Timeout.Infinite is -1, for which Task.Delay never completes, so only a fix or the token
        /// ends the wait.
        /// </summary>
        public Task<Position> GetPositionAsync(CancellationToken cancelToken) => GetPositionAsync(Timeout.Infinite, cancelToken, false);

        public Task<Position> GetPositionAsync(CancellationToken cancelToken, bool includeHeading) => GetPositionAsync(Timeout.Infinite, cancelToken, includeHeading);

        public Task<Position> GetPositionAsync(int timeout, CancellationToken cancelToken) => GetPositionAsync(timeout, cancelToken, false);

        /// <summary>
        /// The first fix of any enabled provider; fails at once when none is enabled and with a
        /// TimeoutException after timeout milliseconds.
        /// </summary>
        public async Task<Position> GetPositionAsync(int timeout, CancellationToken cancelToken, bool includeHeading)
        {
            var providers = _locationManager.GetProviders(true);
            if (providers.Count == 0)
            {
                throw new InvalidOperationException("No location provider is enabled.");
            }

            // RunContinuationsAsynchronously keeps the awaiting code from running inline inside
            // the Android location callback.
            var fix = new TaskCompletionSource<Position>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Several providers share this listener; TrySetResult lets the first fix win and
            // ignores later ones.
            var listener = new LocationListener(position => fix.TrySetResult(position));
            try
            {
                foreach (var provider in providers)
                {
                    _locationManager.RequestLocationUpdates(provider, 0, 0, listener);
                }
                // Cancelling the token cancels fix, so the await below throws a
                // TaskCanceledException. The registration is disposed when the wait ends.
                using (cancelToken.Register(() => fix.TrySetCanceled()))
                {
                    // timeout is in milliseconds. If the delay finishes first, for example after
                    // 5000 ms with no fix, a TimeoutException is thrown.
                    if (await Task.WhenAny(fix.Task, Task.Delay(timeout)) != fix.Task)
                    {
                        throw new TimeoutException();
                    }
                    return await fix.Task;
                }
            }
            finally
            {
                // Runs after success, timeout, cancellation or failure alike, so no provider keeps
                // sending updates to the one-shot listener.
                _locationManager.RemoveUpdates(listener);
            }
        }

        public void StartListening(uint minTime, double minDistance) => StartListening(minTime, minDistance, false);

        public void StartListening(uint minTime, double minDistance, bool includeHeading)
        {
            // A second call while listening is ignored, so a new minTime and minDistance take
            // effect only after StopListening.
            if (IsListening)
            {
                return;
            }
            var providers = _locationManager.GetProviders(true);
            if (providers.Count == 0)
            {
                // With no enabled provider, the failure is reported through PositionError instead
                // of being thrown.
                PositionError?.Invoke(this, new PositionErrorEventArgs("No location provider is enabled."));
                return;
            }
            _listener = new LocationListener(position => PositionChanged?.Invoke(this, new PositionEventArgs(position)));
            foreach (var provider in providers)
            {
                // minTime is in milliseconds and minDistance is in metres, narrowed to float for
                // the Android call.
                _locationManager.RequestLocationUpdates(provider, minTime, (float)minDistance, _listener);
            }
        }

        public void StopListening()
        {
            if (_listener != null)
            {
                _locationManager.RemoveUpdates(_listener);
                _listener = null;
            }
        }

        private class LocationListener : Java.Lang.Object, ILocationListener
        {
            private readonly Action<Position> _positionChanged;

            public LocationListener(Action<Position> positionChanged)
            {
                _positionChanged = positionChanged;
            }

            /// <summary>
            /// Only latitude and longitude are copied into the Position.
            /// </summary>
            public void OnLocationChanged(Location location)
            {
                _positionChanged(new Position { Latitude = location.Latitude, Longitude = location.Longitude });
            }

            public void OnProviderDisabled(string provider)
            {
            }

            public void OnProviderEnabled(string provider)
            {
            }

            public void OnStatusChanged(string provider, Availability status, Bundle extras)
            {
            }
        }
    }
}

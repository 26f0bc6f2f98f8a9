/*
 * Declares a location service. Callers read the capability flags and then either ask for a single
 * position or listen for updates. Single requests go through overloads that combine a timeout, a
 * cancellation token and a heading flag. Listening starts with StartListening, delivers
 * PositionChanged and PositionError events, and ends with StopListening. IsListening reports
 * whether listening is on.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Galdetec.App.Models;
namespace Galdetec.App.Interfaces
{
    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }

        bool SupportsHeading { get; }

        bool IsGeolocationAvailable { get; }

        bool IsGeolocationEnabled { get; }

        event EventHandler<PositionErrorEventArgs> PositionError;
        event EventHandler<PositionEventArgs> PositionChanged;
        bool IsListening { get; }

        /// <summary>
        /// The six overloads differ only in which of timeout, cancellation token and heading flag
        /// the caller supplies. Each one returns a task of a single Position.
        /// </summary>
        Task<Position> GetPositionAsync(int timeout);
        Task<Position> GetPositionAsync(int timeout, bool includeHeading);
        Task<Position> GetPositionAsync(CancellationToken cancelToken);
        Task<Position> GetPositionAsync(CancellationToken cancelToken, bool includeHeading);
        Task<Position> GetPositionAsync(int timeout, CancellationToken cancelToken);
        Task<Position> GetPositionAsync(int timeout, CancellationToken cancelToken, bool includeHeading);

        void StartListening(uint minTime, double minDistance);
        void StartListening(uint minTime, double minDistance, bool includeHeading);
        void StopListening();
    }
}

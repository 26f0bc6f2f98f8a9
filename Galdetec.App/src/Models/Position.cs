/*
 * Plain geolocation data: a latitude and longitude pair, plus the event arguments that carry
 * either a new position or an error text to listeners.
 */
using System;

namespace Galdetec.App.Models
{
    /// <summary>
    /// A device position reported by IGeolocator.
    /// </summary>
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            Position = position;
        }

        /// <summary>
        /// Set only by the constructor, which accepts null unchecked.
        /// </summary>
        public Position Position { get; private set; }
    }

    public class PositionErrorEventArgs : EventArgs
    {
        public PositionErrorEventArgs(string error)
        {
            Error = error;
        }

        public string Error { get; private set; }
    }
}

// Stands in for Xam.Plugin.Geolocator: one position reported by the receiver.
using System;

namespace Plugin.Geolocator.Abstractions
{
    /// <summary>
    /// This lacks the library's copying constructor, so each property must be set.
    /// </summary>
    public class Position
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double Accuracy { get; set; }

        public double Altitude { get; set; }

        public double AltitudeAccuracy { get; set; }

        public double Heading { get; set; }

        public double Speed { get; set; }

        public DateTimeOffset Timestamp { get; set; }
    }
}

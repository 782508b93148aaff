// Stands in for Xam.Plugin.Geolocator: the arguments of PositionError.
using System;

namespace Plugin.Geolocator.Abstractions
{
    public class PositionErrorEventArgs : EventArgs
    {
        public PositionErrorEventArgs(GeolocationError error)
        {
            this.Error = error;
        }

        public GeolocationError Error { get; }
    }
}

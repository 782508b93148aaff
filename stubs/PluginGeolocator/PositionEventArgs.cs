// Stands in for Xam.Plugin.Geolocator: the arguments of PositionChanged.
using System;

namespace Plugin.Geolocator.Abstractions
{
    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position)
        {
            this.Position = position;
        }

        public Position Position { get; }
    }
}

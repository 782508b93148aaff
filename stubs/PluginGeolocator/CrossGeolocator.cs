// Stands in for Xam.Plugin.Geolocator: the one receiver of this machine, which replays the positions listed in ELSANIX_POSITIONS.
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new FileGeolocator(System.Environment.GetEnvironmentVariable("ELSANIX_POSITIONS"));
    }
}

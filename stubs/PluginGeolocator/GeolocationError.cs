// Stands in for Xam.Plugin.Geolocator: why no position could be given.
namespace Plugin.Geolocator.Abstractions
{
    public enum GeolocationError
    {
        PositionUnavailable,
        Unauthorized
    }
}

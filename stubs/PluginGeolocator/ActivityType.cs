// Stands in for Xam.Plugin.Geolocator: the kind of movement the app says it tracks.
namespace Plugin.Geolocator.Abstractions
{
    public enum ActivityType
    {
        Other,
        AutomotiveNavigation,
        Fitness,
        OtherNavigation
    }
}

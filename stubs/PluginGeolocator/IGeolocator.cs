// Stands in for Xam.Plugin.Geolocator: the location receiver the app listens to.
using System;
using System.Threading.Tasks;

namespace Plugin.Geolocator.Abstractions
{
    /// <summary>
    /// This holds only the listening members; the library's interface also has GetPositionAsync.
    /// </summary>
    public interface IGeolocator
    {
        event EventHandler<PositionEventArgs> PositionChanged;

        event EventHandler<PositionErrorEventArgs> PositionError;

        bool IsGeolocationAvailable { get; }

        bool IsGeolocationEnabled { get; }

        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null);

        Task<bool> StopListeningAsync();
    }
}

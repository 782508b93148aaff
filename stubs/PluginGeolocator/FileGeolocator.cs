// Stands in for Xam.Plugin.Geolocator: no receiver here; on start it raises PositionChanged once per "latitude longitude accuracy" line of a file.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator
{
    internal class FileGeolocator : IGeolocator
    {
        private readonly string path;

        private volatile bool listening;

        public FileGeolocator(string path)
        {
            this.path = path;
        }

        public event EventHandler<PositionEventArgs> PositionChanged;

        public event EventHandler<PositionErrorEventArgs> PositionError;

        /// <summary>
        /// Fixed at true here, as is IsGeolocationEnabled. The plugin reports whether the device
        /// has location and whether it is switched on.
        /// </summary>
        public bool IsGeolocationAvailable => true;

        public bool IsGeolocationEnabled => true;

        /// <summary>
        /// The minimum time and distance, the heading flag and the listener settings are ignored.
        /// The plugin passes them on to the platform's location updates.
        /// </summary>
        public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading = false, ListenerSettings listenerSettings = null)
        {
            this.listening = true;
            if (!string.IsNullOrEmpty(this.path) && File.Exists(this.path))
            {
                Task.Run(this.Replay);
            }

            return Task.FromResult(true);
        }

        public Task<bool> StopListeningAsync()
        {
            this.listening = false;
            return Task.FromResult(true);
        }

        private void Replay()
        {
            string[] lines;
            try
            {
                lines = File.ReadAllLines(this.path);
            }
            catch (Exception)
            {
                this.PositionError?.Invoke(this, new PositionErrorEventArgs(GeolocationError.PositionUnavailable));
                return;
            }

            foreach (var line in lines)
            {
                if (!this.listening)
                {
                    return;
                }

                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }

                var position = Parse(line);
                if (position == null)
                {
                    this.PositionError?.Invoke(this, new PositionErrorEventArgs(GeolocationError.PositionUnavailable));
                }
                else
                {
                    this.PositionChanged?.Invoke(this, new PositionEventArgs(position));
                }
            }
        }

        private static Position Parse(string line)
        {
            var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 3
                || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude)
                || !double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var accuracy))
            {
                return null;
            }

            return new Position
            {
                Latitude = latitude,
                Longitude = longitude,
                Accuracy = accuracy,
                Timestamp = DateTimeOffset.Now
            };
        }
    }
}

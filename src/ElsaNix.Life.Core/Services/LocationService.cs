/*
 * Relays device location updates onto the messenger as LocationInfoMessage, and location errors as
 * SessionEventMessage. RunAsync attaches both geolocator handlers, starts listening with values
 * from LocationSettings, waits for cancellation and stops listening. Dispose, called from a
 * finally block, then detaches the handlers. The messages are sent from the geolocator's event
 * callbacks, not from RunAsync itself.
 */
using System;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;
using ElsaNix.Library.Common;
using ElsaNix.Library.Common.Helpers;
using ElsaNix.Library.Common.Interfaces;
using ElsaNix.Library.Common.Interfaces.Services;
using ElsaNix.Library.Common.Messages;
using ElsaNix.Library.Interface;
using ElsaNix.Life.Core.Common;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;

namespace ElsaNix.Life.Core.Services
{
    public class LocationService : ILocationService
    {
        private const string Tag = "LocationService";
        private readonly IMessenger messenger;
        private readonly IClock clock;
        private readonly IElsaNixLifeSettings settings;
        private readonly IUploader uploader;
        private readonly ILoggingService loggingService;
        private readonly IGeolocator geolocator;
        private StartLocationMessage startMessage;
        private bool tracking;

        public LocationService(IMessenger messenger,
            IClock clock,
            IElsaNixLifeSettings settings,
            IUploader uploader,
            ILoggingService loggingService,
            IGeolocator geolocator,
            ISQLiteContext sQLiteContext)
        {
            this.loggingService = loggingService;
            this.geolocator = geolocator;
            this.messenger = messenger;
            this.clock = clock;
            this.settings = settings;
        }

        public void SetStartMessage(IMessage startMessage)
        {
            // The cast throws InvalidCastException for any other message type.
            this.startMessage = (StartLocationMessage)startMessage;
        }

        public async Task RunAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            this.loggingService.Debug($"{this.GetType().Name} RunAsync Started");

            // The handlers are attached before listening starts, so the first update is not
            // missed; Dispose removes them.
            this.geolocator.PositionChanged += this.CrossGeolocator_Current_PositionChanged;
            this.geolocator.PositionError += this.CrossGeolocator_Current_PositionError;
            try
            {
                // This local name hides the settings field for the rest of the block.
                var settings = this.settings.LocationSettings;

                // Millisecond settings become TimeSpans; for example, a MinimumTimeInMilliseconds
                // of 5000 gives a five-second minimum interval. A false result only leaves
                // tracking unset, and the method still waits for cancellation.
                if (await this.geolocator.StartListeningAsync(TimeSpan.FromMilliseconds(settings.MinimumTimeInMilliseconds), settings.MinimumDistance, settings.IncludeHeading,
                                                              new ListenerSettings
                                                              {
                                                                  ActivityType = settings.ActivityType,
                                                                  AllowBackgroundUpdates = settings.AllowBackgroundUpdates,
                                                                  DeferLocationUpdates = settings.DeferLocationUpdates,
                                                                  DeferralDistanceMeters = settings.DeferralDistanceMeters,
                                                                  DeferralTime = TimeSpan.FromMilliseconds(settings.DeferralTimeInMilliseconds),
                                                                  ListenForSignificantChanges = settings.ListenForSignificantChanges,
                                                                  PauseLocationUpdatesAutomatically = settings.PauseLocationUpdatesAutomatically
                                                              }))
                {
                    this.tracking = true;
                }

                // Listening and message relaying continue until the token is cancelled.
                await token.WhenCanceled();
                // Listening stops before the handlers are detached in finally.
                await this.geolocator.StopListeningAsync();
                this.loggingService.Debug($"{this.GetType().Name} RunAsync Canceled");
            }
            finally
            {
                // Runs even if StartListeningAsync throws, so no handler stays attached.
                this.Dispose();
            }
        }

        /// <summary>
        /// RecivedTime is the injected clock's time when the event is handled, not a timestamp
        /// taken from the position itself.
        /// </summary>
        private void CrossGeolocator_Current_PositionChanged(object sender, PositionEventArgs e)
        {
            this.loggingService.Debug($"{Tag} new position Latitude:{e.Position.Latitude} Longitude:{e.Position.Longitude} Accuracy:{e.Position.Accuracy}");

            this.messenger.Send(new LocationInfoMessage()
            {
                Latitude = e.Position.Latitude,
                Longitude = e.Position.Longitude,
                RecivedTime = this.clock.Now,
                Altitude = e.Position.Altitude,
                Accuracy = e.Position.Accuracy,
                AltitudeAccuracy = e.Position.AltitudeAccuracy,
                Heading = e.Position.Heading,
                Speed = e.Position.Speed
            });
        }

        private void CrossGeolocator_Current_PositionError(object sender, PositionErrorEventArgs e)
        {
            // The error value is formatted into the description text; no position message is sent.
            this.messenger.Send(new SessionEventMessage { Description = $"Location error {e.Error}" });
        }

        public void Dispose()
        {
            // Removing a handler that is not attached does nothing, so repeated Dispose calls are
            // harmless.
            this.geolocator.PositionChanged -= this.CrossGeolocator_Current_PositionChanged;
            this.geolocator.PositionError -= this.CrossGeolocator_Current_PositionError;

            this.loggingService.Debug($"{this.GetType().Name} Disposed");
        }
    }
}

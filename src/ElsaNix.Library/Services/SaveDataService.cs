/*
 * Saves device, location and session-event messages from the messenger through ISaver for as long
 * as a run lasts. RunAsync subscribes to the three message types, then awaits the token; once that
 * await ends, Dispose removes the same three subscriptions. Each message is saved on its own as a
 * one-element array. A failing save is logged instead of thrown, so later messages are still
 * saved.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ElsaNix.Library.Common.Helpers;
using ElsaNix.Library.Common.Interfaces;
using ElsaNix.Library.Common.Interfaces.Services;
using ElsaNix.Library.Common.Messages;
using ElsaNix.Library.Interface;

namespace ElsaNix.Library.Services
{
    public class SaveDataService : ISaveDataService
    {
        private const string Tag = "SaveDataService";
        private readonly IMessenger messenger;
        private readonly ISaver saver;
        private readonly ILoggingService loggingService;
        private StartSaveDataMessage startMessage;

        public SaveDataService(IMessenger messenger, ISaver saver, ILoggingService loggingService)
        {
            this.messenger = messenger;
            this.saver = saver;
            this.loggingService = loggingService;
        }

        public void SetStartMessage(IMessage startMessage)
        {
            // The cast throws InvalidCastException for any other message type; null is stored as
            // null.
            this.startMessage = (StartSaveDataMessage)startMessage;
        }

        public async Task RunAsync(CancellationToken token)
        {
            // A token that is already canceled throws here, before any subscription exists that
            // would need removing.
            token.ThrowIfCancellationRequested();
            this.loggingService.Debug($"{this.GetType().Name} RunAsync Started");

            this.messenger.Subscribe<DeviceMessage>(this, (obj, message) => this.Save(message));
            this.messenger.Subscribe<LocationInfoMessage>(this, (obj, message) => this.Save(message));
            this.messenger.Subscribe<SessionEventMessage>(this, (obj, message) => this.Save(message));

            await token.WhenCanceled();
            this.loggingService.Debug($"{this.GetType().Name} RunAsync Canceled");
            this.Dispose();
        }

        /// <summary>
        /// It is async void so it can serve as a messenger callback, and exceptions must be caught
        /// inside because nothing awaits it; saves of messages that arrive close together may
        /// overlap.
        /// </summary>
        private async void Save<T>(T message) where T : IMessage
        {
            try
            {
                await this.saver.SaveAsync(new[] { message });
            }
            catch (Exception e)
            {
                this.loggingService.Error(e, $"{Tag} Save {typeof(T).Name} exception: {e.Message}");
            }
        }

        public void Dispose()
        {
            this.messenger.Unsubscribe<DeviceMessage>(this);
            this.messenger.Unsubscribe<LocationInfoMessage>(this);
            this.messenger.Unsubscribe<SessionEventMessage>(this);
            this.loggingService.Debug($"{this.GetType().Name} Disposed");
        }
    }
}

/*
 * Uploads stored data in a loop: every 20 seconds it calls the uploader and, on success, sends an
 * InfoUploadDataMessage with the current time. Any exception, including the cancellation raised
 * during the wait, is logged as an error, and the loop then re-checks the token. Once cancelled,
 * the method therefore ends normally rather than throwing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ElsaNix.Library.Common;
using ElsaNix.Library.Common.Interfaces;
using ElsaNix.Library.Common.Interfaces.Services;
using ElsaNix.Library.Common.Messages;
using ElsaNix.Library.Interface;
using ElsaNix.Library.Models;
using ElsaNix.Library;
using ElsaNix.Life.Core.Models.Api;
using ElsaNix.Life.Core.Common;

namespace ElsaNix.Life.Core.Services
{
    public class UploadDataService : IUploadDataService
    {
        private const string Tag = "UploadDataService";
        private readonly IMessenger messenger;
        private readonly IClock clock;
        private readonly IElsaNixLifeSettings settings;
        private readonly IUploader uploader;
        private readonly ILoggingService loggingService;
        private readonly ISQLiteContext sQLiteContext;
        private StartUploadDataMessage startMessage;

        public UploadDataService(IMessenger messenger,
            IClock clock,
            IElsaNixLifeSettings settings,
            IUploader uploader,
            ILoggingService loggingService,
            ISQLiteContext sQLiteContext)
        {
            this.loggingService = loggingService;
            this.sQLiteContext = sQLiteContext;
            this.messenger = messenger;
            this.clock = clock;
            this.settings = settings;
            this.uploader = uploader;
        }

        public void SetStartMessage(IMessage startMessage)
        {
            this.startMessage = (StartUploadDataMessage)startMessage;
        }

        public async Task RunAsync(CancellationToken token)
        {
            // An already-cancelled token throws before the loop starts.
            token.ThrowIfCancellationRequested();
            this.loggingService.Debug($"{this.GetType().Name} RunAsync Started");

            // The token is checked only here; cancellation in the middle of an upload is left to
            // the uploader, which receives the same token.
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // The delay comes first, so the first upload happens 20 seconds after start.
                    await this.WaitUntilSyncTimeAsync(20000, token);
                    await this.uploader.UploadAsync(token);
                    messenger.Send(new InfoUploadDataMessage
                    {
                        DateTime = this.clock.Now,
                        Status = true
                    });
                }
                catch (Exception)
                {
                    // Failures are only logged; the next attempt comes after another 20-second
                    // wait.
                    this.loggingService.Error("Error Occurse during uploading");
                }
            }

            this.loggingService.Debug($"{this.GetType().Name} RunAsync Canceled");
            Dispose();
        }


        /// <summary>
        /// Turns the delay's TaskCanceledException into a plain OperationCanceledException that
        /// carries no token.
        /// </summary>
        private async Task WaitUntilSyncTimeAsync(int waitMilliseconds, CancellationToken token)
        {
            try
            {
                await Task.Delay(waitMilliseconds, token);
            }
            catch (TaskCanceledException)
            {
                throw new OperationCanceledException();
            }
        }

        /// <summary>
        /// Holds no resources; it only logs.
        /// </summary>
        public void Dispose()
        {
            this.loggingService.Debug($"{this.GetType().Name} Disposed");
        }
    }
}

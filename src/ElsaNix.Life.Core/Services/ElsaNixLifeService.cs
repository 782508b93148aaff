/*
 * Runs the main background service, which starts and supervises the Bluetooth, save-data,
 * upload-data and location services under one cancellation token. SetStartMessage must be called
 * before RunAsync, because starting the dependents reads the heart-rate device address from the
 * stored message. RunAsync raises IsWorking, wires the status subscriptions, starts the dependents
 * and logs an hourly analytics event. It then waits for cancellation, lowers IsWorking and
 * disposes. A failing dependent is logged and turned into an ErrorMessage followed by a
 * StopElsaNixLifeMessage.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElsaNix.Library.Common;
using ElsaNix.Library.Common.Helpers;
using ElsaNix.Library.Common.Interfaces;
using ElsaNix.Library.Common.Interfaces.Services;
using ElsaNix.Library.Common.Messages;
using ElsaNix.Library.Interface;
using ElsaNix.Life.Core.Common;
using ElsaNix.Life.Core.Common.Interfaces.Services;
using ElsaNix.Life.Core.Common.Messages;
using Microsoft.AppCenter.Analytics;
using Plugin.Geolocator.Abstractions;
using Reactive.Bindings.Extensions;
using Xamarin.Forms;

namespace ElsaNix.Life.Core.Services
{
    public class ElsaNixLifeService : BackgroundService, IElsaNixLifeService
    {
        private readonly IMessenger messenger;
        private StartElsaNixLifeMessage startMessage;
        private readonly ILoggingService loggingService;
        private readonly IClock clock;
        private readonly IBluetoothService bluetoothService;
        private readonly ISaveDataService saveDataService;
        private readonly IUploadDataService uploadDataService;
        private readonly ILocationService locationService;
        private readonly IElsaNixLifeSettings settings;

        public ElsaNixLifeService(IMessenger messenger,
            IClock clock,
            ILoggingService loggingService,
            IBluetoothService bluetoothService,
            ISaveDataService saveDataService,
            IUploadDataService uploadDataService,
            ILocationService locationService,
            IElsaNixLifeSettings settings)
        {
            this.clock = clock;
            this.messenger = messenger;
            this.loggingService = loggingService;
            this.bluetoothService = bluetoothService;
            this.saveDataService = saveDataService;
            this.uploadDataService = uploadDataService;
            this.locationService = locationService;
            this.settings = settings;
        }

        public void SetStartMessage(IMessage startMessage)
        {
            // The cast throws InvalidCastException for any other message type.
            this.startMessage = (StartElsaNixLifeMessage)startMessage;
        }

        public void Dispose()
        {
            // Releases everything added to dispose: the hourly timer, the IsWorking broadcast and
            // the messenger unsubscription.
            this.dispose.Dispose();
            this.loggingService.Debug($"{this.GetType().Name} Disposed");
        }

        public async Task RunAsync(CancellationToken token)
        {
            // An already-cancelled token throws here, before IsWorking changes or any dependent
            // starts.
            token.ThrowIfCancellationRequested();
            this.IsWorking.OnNext(true);

            this.InitSubscriptions();
            this.loggingService.Debug($"{this.GetType().Name} RunAsync Started");

            // Every dependent receives this same token, so cancelling it reaches all four.
            this.StartDependentServices(token);


            // Interval emits 0 after the first hour and 1 after the second, so "duration" lags the
            // elapsed hours by one.
            Observable.Interval(TimeSpan.FromHours(1)).Subscribe(x =>
            {
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Serivce is working", new System.Collections.Generic.Dictionary<string, string>() {
                    { "userId", this.settings.UserInformation?.UserName }, { "duration", x.ToString() }, { "isconnected", this.bluetoothService.IsConnected ? "connected" : "diconnected" }
                });
            }).AddTo(dispose);


            await token.WhenCanceled();
            this.loggingService.Debug($"{this.GetType().Name} RunAsync Canceled");
            this.IsWorking.OnNext(false);
            this.loggingService.Debug($"{this.GetType().Name} RunAsync Ended");
            // Dispose runs only after IsWorking is set to false, so that final value is still
            // broadcast through the subscription from InitSubscriptions.
            this.Dispose();
        }

        private void StartDependentServices(CancellationToken token)
        {
            // Throws NullReferenceException if SetStartMessage was never called.
            this.bluetoothService.SetStartMessage(new StartBluetoothMessage { DeviceId = this.startMessage.HrDeviceMac });
            this.WatchDependentService(this.bluetoothService.RunAsync(token));
            this.saveDataService.SetStartMessage(new StartSaveDataMessage());
            this.WatchDependentService(this.saveDataService.RunAsync(token));
            this.uploadDataService.SetStartMessage(new StartUploadDataMessage());
            this.WatchDependentService(this.uploadDataService.RunAsync(token));

            this.locationService.SetStartMessage(new StartLocationMessage() { });
            this.WatchDependentService(this.locationService.RunAsync(token));
        }

        /// <summary>
        /// Being async void lets each dependent run unawaited while its failure is still observed.
        /// All exceptions are caught here, OperationCanceledException included, so none escape. A
        /// dependent that completes normally sends nothing.
        /// </summary>
        private async void WatchDependentService(Task service)
        {
            try
            {
                await service;
            }
            catch (Exception e)
            {
                this.loggingService.Error(e, $"{this.GetType().Name} dependent service failed");
                this.messenger.Send(new ErrorMessage { Message = e.Message });
                this.messenger.Send(new StopElsaNixLifeMessage());
            }
        }

        private void InitSubscriptions()
        {
            // Each IsWorking value becomes an InfoServiceMessage stamped with the clock's current
            // time.
            this.IsWorking.Subscribe(o => this.messenger.Send(new InfoServiceMessage { ServiceType = this.GetType(), ReceiveTime = clock.Now, IsWorking = o })).AddTo(dispose);

            // Answers status requests with the first value IsWorking yields when awaited.
            this.messenger.Subscribe<RequestServiceMessage>(this, async (obj, message) =>
            {
                this.messenger.Send(new InfoServiceMessage { ServiceType = this.GetType(), ReceiveTime = clock.Now, IsWorking = await this.IsWorking.FirstAsync() });
            });

            // Ties the unsubscribe to dispose, so a disposed service stops answering requests.
            Disposable.Create(() => this.messenger.Unsubscribe<RequestServiceMessage>(this))
                .AddTo(dispose);
        }
    }
}

/*
 * Runs the heart-rate sensor connection for as long as a cancellation token stays live.
 * SetStartMessage must supply a StartBluetoothMessage before RunAsync starts. RunAsync looks up
 * the device by id, subscribes to its status and notifications, and connects. It then waits for
 * cancellation before disconnecting and disposing. Status changes and parsed measurements go out
 * through IMessenger as DeviceMessage, and a device that is not found is reported with an
 * ErrorMessage.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using ElsaNix.Library.Common.Helpers;
using ElsaNix.Library.Common.Interfaces.Services;
using ElsaNix.Library.Common.Messages;
using ElsaNix.Library.Interface;
using ElsaNix.Library.Interface.Messages;
using Plugin.BluetoothLE;
using Reactive.Bindings.Extensions;

namespace ElsaNix.Library.Services
{
    public class BluetoothService : IBluetoothService
    {
        /// <summary>
        /// These are the heart-rate service and measurement characteristic ids, and FakeAdapter
        /// matches on the same values.
        /// </summary>
        public static readonly Guid HeartRateService = Guid.Parse("0000180d-0000-1000-8000-00805f9b34fb");
        public static readonly Guid HeartRateMeasurement = Guid.Parse("00002a37-0000-1000-8000-00805f9b34fb");

        private const string Tag = "BluetoothService";
        private static readonly TimeSpan FindDeviceTimeout = TimeSpan.FromSeconds(10);

        private readonly IAdapter adapter;
        private readonly IDataParser dataParser;
        private readonly IMessenger messenger;
        private readonly IClock clock;
        private readonly ILoggingService loggingService;
        /// <summary>
        /// Holds both device subscriptions until the run ends; after Dispose, it disposes anything
        /// added to it at once.
        /// </summary>
        private readonly CompositeDisposable dispose = new CompositeDisposable();
        private StartBluetoothMessage startMessage;
        private IDevice device;

        public BluetoothService(IAdapter adapter,
            IDataParser dataParser,
            IMessenger messenger,
            IClock clock,
            ILoggingService loggingService)
        {
            this.adapter = adapter;
            this.dataParser = dataParser;
            this.messenger = messenger;
            this.clock = clock;
            this.loggingService = loggingService;
        }

        public bool IsConnected { get; private set; }

        public void SetStartMessage(IMessage startMessage)
        {
            // The cast throws InvalidCastException for any other message type.
            this.startMessage = (StartBluetoothMessage)startMessage;
        }

        public async Task RunAsync(CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            this.loggingService.Debug($"{this.GetType().Name} RunAsync Started");

            // The lookup returns null on timeout, on cancellation or for an unknown id.
            this.device = await this.FindDeviceAsync(this.startMessage.DeviceId, token);
            if (this.device == null)
            {
                // A null caused by cancellation is not an error, so the error message is sent only
                // while the token is still live.
                if (!token.IsCancellationRequested)
                {
                    this.messenger.Send(new ErrorMessage { Message = "Датчик пульса не найден" });
                }

                this.Dispose();
                return;
            }

            // Subscribing before Connect lets OnStatusChanged see the Connecting and Connected
            // transitions that this call starts.
            this.InitSubscriptions();
            this.device.Connect();

            // Keeps the run open until the token is canceled; only then is the device disconnected
            // and IsConnected reset.
            await token.WhenCanceled();
            this.device.CancelConnection();
            this.IsConnected = false;
            this.loggingService.Debug($"{this.GetType().Name} RunAsync Canceled");
            this.Dispose();
        }

        private async Task<IDevice> FindDeviceAsync(Guid deviceId, CancellationToken token)
        {
            try
            {
                // Take(1) keeps only the first answer, and Timeout fails with TimeoutException
                // after 10 seconds, which the general catch logs. Canceling the token cancels the
                // task, and the first catch turns that into a silent null.
                return await this.adapter.GetKnownDevice(deviceId)
                    .Take(1)
                    .Timeout(FindDeviceTimeout)
                    .FirstOrDefaultAsync()
                    .ToTask(token);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                this.loggingService.Error(e, $"{Tag} device {deviceId} not found: {e.Message}");
                return null;
            }
        }

        private void InitSubscriptions()
        {
            this.device.WhenStatusChanged()
                .Subscribe(this.OnStatusChanged, e => this.loggingService.Error(e, $"{Tag} status: {e.Message}"))
                .AddTo(this.dispose);

            // Each Connected status fetches the measurement characteristic and subscribes to its
            // notifications. The two Switch calls drop the previous characteristic and its
            // notification stream when a new connection arrives. An error is logged and ends this
            // pipeline.
            this.device.WhenStatusChanged()
                .Where(status => status == ConnectionStatus.Connected)
                .Select(_ => this.device.GetKnownCharacteristics(HeartRateService, HeartRateMeasurement))
                .Switch()
                .Select(characteristic => characteristic.RegisterAndNotify())
                .Switch()
                .Subscribe(result => this.OnData(result.Data), e => this.loggingService.Error(e, $"{Tag} notifications: {e.Message}"))
                .AddTo(this.dispose);
        }

        private void OnStatusChanged(ConnectionStatus status)
        {
            // IsConnected mirrors the latest status, so Connecting or Disconnecting leaves it
            // false.
            this.IsConnected = status == ConnectionStatus.Connected;
            this.loggingService.Debug($"{Tag} {this.device.Name} {status}");

            this.messenger.Send(new DeviceMessage
            {
                Message = new DeviceInfoDataMessage { Name = this.device.Name, DeviceState = status, ReceiveTime = this.clock.Now }
            });
        }

        private void OnData(byte[] data)
        {
            var message = this.dataParser.Parse(data);
            // The parser must return a non-null message, because its ReceiveTime is overwritten
            // with the clock's time here.
            message.ReceiveTime = this.clock.Now;
            this.loggingService.Debug($"{Tag} data {BitConverter.ToString(data ?? new byte[0])}");

            this.messenger.Send(new DeviceMessage { Message = message });
        }

        public void Dispose()
        {
            this.dispose.Dispose();
            this.loggingService.Debug($"{this.GetType().Name} Disposed");
        }
    }
}

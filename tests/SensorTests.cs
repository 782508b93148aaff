/*
 * Checks the heart-rate parser on raw bytes in the Bluetooth Heart Rate Measurement layout, the
 * device selector's scan and pick inside a TestApp, and BluetoothService run directly against a
 * FakeAdapter. The service tests collect what it sends through a FormsMessenger and end each run
 * by cancelling or by its failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElsaNix.Library.Common;
using ElsaNix.Library.Common.Fakes;
using ElsaNix.Library.Common.Messages;
using ElsaNix.Library.Interface;
using ElsaNix.Library.Interface.Messages;
using ElsaNix.Library.Services;
using ElsaNix.Life.Core.Common;
using ElsaNix.Life.Core.Common.Fakes;
using ElsaNix.Life.Core.ViewModels;
using Plugin.BluetoothLE;
using Xunit;

namespace ElsaNix.Life.Tests
{
    public class SensorTests
    {
        [Fact]
        public void An8BitRateWithRrIntervalsIsParsed()
        {
            // Flags 0x16 mean an 8-bit rate followed by RR intervals, so the rate is 75. RR values
            // are little-endian 1/1024 s: 0x0400 = 1024 gives 1000 ms, and 0x0333 = 819 gives
            // 799.8 ms, which the expected 800 shows is rounded.
            var message = (HrDeviceDataMessage)new HrDataParser().Parse(new byte[] { 0x16, 75, 0x00, 0x04, 0x33, 0x03 });

            Assert.Equal(75, message.Bpm);
            Assert.Equal(new[] { 1000, 800 }, message.Rrs);
        }

        [Fact]
        public void A16BitRateSkipsTheEnergyField()
        {
            // Flags 0x19 mean a 16-bit rate, an energy field and RR values: 0x012C = 300 bpm, the
            // two 0xFF energy bytes are skipped, and 0x0200 = 512 gives 500 ms.
            var message = (HrDeviceDataMessage)new HrDataParser().Parse(new byte[] { 0x19, 0x2C, 0x01, 0xFF, 0xFF, 0x00, 0x02 });

            Assert.Equal(300, message.Bpm);
            Assert.Equal(new[] { 500 }, message.Rrs);
        }

        [Fact]
        public void ShortDataIsANullMessage()
        {
            // The first array flags a 16-bit rate but holds one rate byte, and the second flags an
            // energy field but holds one byte of it; both are too short.
            Assert.IsType<NullDeviceDataMessage>(new HrDataParser().Parse(new byte[] { 0x01, 0x2C }));
            Assert.IsType<NullDeviceDataMessage>(new HrDataParser().Parse(new byte[] { 0x08, 60, 0x01 }));
        }

        [Fact]
        public async Task ScanningListsTheFakeSensorAndPickingItSavesIt()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            Support.Settings(signedIn: true);
            using (var app = new TestApp())
            {
                var selector = (DeviceSelectorViewModel)app.Get<IDeviceSelectorViewModel>();

                selector.LoadDevicesCommand.Execute(null);

                // The scan runs in the background, so the list is polled until the fake sensor
                // appears.
                await Support.Eventually(() => selector.Devices.Count == 1);
                var device = selector.Devices.Single();
                Assert.Equal("Fake HR Polar (100) [11:11:11:11:11:11]", device.FullName.Value);
                // Picking a device must stop the scan at once and store its id and name in the
                // app's settings.
                selector.SelectDevice(device);
                Assert.False(selector.IsScanning.Value);
                var settings = app.Get<IElsaNixLifeSettings>();
                Assert.Equal(FakeConstants.FakeDeviceId, settings.HrDeviceUuid);
                Assert.Equal(FakeConstants.FakeDeviceName, settings.HrDeviceName);
            }
        }

        [Fact]
        public async Task BluetoothServiceSendsTheSensorsStatusAndStampedMeasurements()
        {
            var messenger = new FormsMessenger();
            var clock = new TestClock();
            var messages = new List<IDeviceDataMessage>();
            // The list is locked in the handler and in the polling check, since messages can
            // arrive while the test reads it.
            messenger.Subscribe<DeviceMessage>(this, (sender, message) => { lock (messages) { messages.Add(message.Message); } });
            var service = new BluetoothService(new FakeAdapter(), new HrDataParser(), messenger, clock, new LoggingServiceImplementation());
            var cancellation = new CancellationTokenSource();
            service.SetStartMessage(new StartBluetoothMessage { DeviceId = FakeConstants.FakeDeviceId });

            var running = service.RunAsync(cancellation.Token);
            await Support.Eventually(() => { lock (messages) { return messages.OfType<HrDeviceDataMessage>().Any(); } });
            Assert.True(service.IsConnected);
            cancellation.Cancel();
            // Cancelling and awaiting the run must disconnect, so the last status is Disconnected
            // and IsConnected is false afterwards.
            await running;

            messenger.Unsubscribe<DeviceMessage>(this);
            var statuses = messages.OfType<DeviceInfoDataMessage>().ToList();
            Assert.Contains(statuses, x => x.DeviceState == ConnectionStatus.Connected && x.Name == FakeConstants.FakeDeviceName);
            Assert.Equal(ConnectionStatus.Disconnected, statuses.Last().DeviceState);
            var measurement = messages.OfType<HrDeviceDataMessage>().First();
            // Each measurement carries the TestClock's time as ReceiveTime, and every fake RR
            // value lies between 600 and 1000 ms.
            Assert.Equal(clock.Now, measurement.ReceiveTime);
            Assert.All(measurement.Rrs, rr => Assert.InRange(rr, 600, 1000));
            Assert.False(service.IsConnected);
        }

        [Fact]
        public async Task AnUnknownSensorIsReportedAsAnError()
        {
            var messenger = new FormsMessenger();
            ErrorMessage error = null;
            messenger.Subscribe<ErrorMessage>(this, (sender, message) => error = message);
            var service = new BluetoothService(new FakeAdapter(), new HrDataParser(), messenger, new TestClock(), new LoggingServiceImplementation());
            // A random id matches no sensor the adapter knows; RunAsync must finish without
            // throwing and report the failure as an ErrorMessage.
            service.SetStartMessage(new StartBluetoothMessage { DeviceId = Guid.NewGuid() });

            await service.RunAsync(CancellationToken.None);

            messenger.Unsubscribe<ErrorMessage>(this);
            Assert.NotNull(error);
        }
    }
}

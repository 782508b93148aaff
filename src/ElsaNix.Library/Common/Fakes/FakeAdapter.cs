/*
 * Simulates a Bluetooth LE adapter that has one heart-rate sensor. Scan reports the device every
 * 500 ms until StopScan is called, and GetKnownDevice hands it out by id. Once connected, the
 * device's characteristic emits a measurement each second. FakeRhythm builds each measurement from
 * RR intervals that swing around 800 ms on a 20-second sine with random jitter, and encodes them
 * in the layout HrDataParser reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ElsaNix.Library.Services;
using ElsaNix.Life.Core.Common.Fakes;
using Plugin.BluetoothLE;

namespace ElsaNix.Library.Common.Fakes
{
    public class FakeAdapter : IAdapter
    {
        private static readonly TimeSpan AdvertisingInterval = TimeSpan.FromMilliseconds(500);

        private readonly Subject<Unit> stopScan = new Subject<Unit>();
        private readonly FakeDevice device = new FakeDevice();

        public AdapterStatus Status => AdapterStatus.PoweredOn;

        public IObservable<IScanResult> Scan(ScanConfig config = null)
        {
            var wanted = config?.ServiceUuids;
            // With no filter or an empty one, every scan sees the device. A filter without the
            // heart-rate service gives a scan that keeps ticking but never emits.
            var advertised = wanted == null || wanted.Count == 0 || wanted.Contains(BluetoothService.HeartRateService);

            // The zero due time makes the first result arrive at once. TakeUntil completes every
            // scan that is active when StopScan fires, but the subject replays nothing, so a scan
            // started afterwards runs until the next StopScan.
            return Observable.Timer(TimeSpan.Zero, AdvertisingInterval)
                .Where(_ => advertised)
                .Select(_ => (IScanResult)new FakeScanResult(this.device, FakeConstants.FakeDeviceRssi))
                .TakeUntil(this.stopScan);
        }

        public void StopScan()
        {
            this.stopScan.OnNext(Unit.Default);
        }

        public IObservable<IDevice> GetKnownDevice(Guid deviceId)
        {
            // An unknown id yields a single null rather than an empty stream, and
            // BluetoothService's FirstOrDefaultAsync treats that null as a device that was not
            // found.
            return Observable.Return(deviceId == this.device.Uuid ? (IDevice)this.device : null);
        }

        private class FakeScanResult : IScanResult
        {
            public FakeScanResult(IDevice device, int rssi)
            {
                this.Device = device;
                this.Rssi = rssi;
            }

            public IDevice Device { get; }
            public int Rssi { get; }
        }

        private class FakeDevice : IDevice
        {
            private static readonly TimeSpan ConnectingTime = TimeSpan.FromMilliseconds(300);

            private readonly object gate = new object();
            private readonly BehaviorSubject<ConnectionStatus> status = new BehaviorSubject<ConnectionStatus>(ConnectionStatus.Disconnected);
            private readonly FakeHeartRateMeasurement heartRateMeasurement;

            public FakeDevice()
            {
                this.heartRateMeasurement = new FakeHeartRateMeasurement(this);
            }

            public Guid Uuid => FakeConstants.FakeDeviceId;
            public string Name => FakeConstants.FakeDeviceName;
            public ConnectionStatus Status => this.status.Value;

            public void Connect()
            {
                // Only a Disconnected device starts connecting. The timer sets Connected 300 ms
                // later only if the status is still Connecting, so a CancelConnection in between
                // leaves the device Disconnected.
                lock (this.gate)
                {
                    if (this.Status != ConnectionStatus.Disconnected)
                    {
                        return;
                    }

                    this.status.OnNext(ConnectionStatus.Connecting);
                }

                Observable.Timer(ConnectingTime).Subscribe(_ =>
                {
                    lock (this.gate)
                    {
                        if (this.Status == ConnectionStatus.Connecting)
                        {
                            this.status.OnNext(ConnectionStatus.Connected);
                        }
                    }
                });
            }

            public void CancelConnection()
            {
                lock (this.gate)
                {
                    if (this.Status == ConnectionStatus.Disconnected)
                    {
                        return;
                    }

                    // Both transitions are emitted back to back under the lock, so status
                    // observers see Disconnecting before Disconnected. On a device that is already
                    // disconnected the method does nothing.
                    this.status.OnNext(ConnectionStatus.Disconnecting);
                    this.status.OnNext(ConnectionStatus.Disconnected);
                }
            }

            public IObservable<ConnectionStatus> WhenStatusChanged()
            {
                // The BehaviorSubject gives each new subscriber the current status first, and
                // DistinctUntilChanged drops repeated values.
                return this.status.DistinctUntilChanged();
            }

            public IObservable<IGattCharacteristic> GetKnownCharacteristics(Guid serviceUuid, params Guid[] characteristicIds)
            {
                // The characteristic is returned only for the heart-rate service when the
                // requested ids include the measurement id; every other request completes empty.
                if (serviceUuid == BluetoothService.HeartRateService && characteristicIds.Contains(BluetoothService.HeartRateMeasurement))
                {
                    return Observable.Return((IGattCharacteristic)this.heartRateMeasurement);
                }

                return Observable.Empty<IGattCharacteristic>();
            }
        }

        private class FakeHeartRateMeasurement : IGattCharacteristic
        {
            private static readonly TimeSpan NotifyInterval = TimeSpan.FromSeconds(1);

            private readonly FakeDevice device;
            private readonly FakeRhythm rhythm = new FakeRhythm();

            public FakeHeartRateMeasurement(FakeDevice device)
            {
                this.device = device;
            }

            public IObservable<CharacteristicGattResult> RegisterAndNotify()
            {
                // Interval first ticks after one second. Ticks that arrive while the device is not
                // Connected are dropped before they reach the rhythm, so simulated time advances
                // only while connected. All subscriptions share the one FakeRhythm.
                return Observable.Interval(NotifyInterval)
                    .Where(_ => this.device.Status == ConnectionStatus.Connected)
                    .Select(_ => new CharacteristicGattResult(this, this.rhythm.NextMeasurement(NotifyInterval)));
            }
        }

        /// <summary>
        /// Builds measurement payloads. elapsed is the simulated time covered by emitted RR
        /// intervals and sets the sine phase. pending is received time not yet filled by a whole
        /// interval, and nextRr is the interval waiting to be emitted. The lock keeps these fields
        /// and the shared Random consistent across concurrent callers.
        /// </summary>
        private class FakeRhythm
        {
            private const byte SensorContactDetected = 0x06;
            private const byte RrIntervalsPresent = 0x10;
            private const double MeanRr = 800;
            private const double SinusAmplitude = 60;
            private const double SinusPeriod = 20000;
            private const int Jitter = 15;

            private readonly object gate = new object();
            private readonly Random random = new Random();
            private double elapsed;
            private double pending;
            private int nextRr;

            public FakeRhythm()
            {
                this.nextRr = this.NewRr();
            }

            public byte[] NextMeasurement(TimeSpan interval)
            {
                lock (this.gate)
                {
                    var rrs = new List<int>();
                    this.pending += interval.TotalMilliseconds;

                    // Emits every whole RR that fits into pending. Example: with pending 0 and
                    // nextRr 790, pending becomes 1000, 790 is emitted and 210 is left; if the
                    // next RR is 805 the loop stops, and bpm is round(60000 / 790) = 76. When no
                    // RR fits, bpm falls back to nextRr.
                    while (this.pending >= this.nextRr)
                    {
                        rrs.Add(this.nextRr);
                        this.pending -= this.nextRr;
                        this.elapsed += this.nextRr;
                        this.nextRr = this.NewRr();
                    }

                    var bpm = (int)Math.Round(60000 / (rrs.Count > 0 ? rrs.Average() : this.nextRr));
                    return Encode(bpm, rrs);
                }
            }

            private int NewRr()
            {
                var sinus = SinusAmplitude * Math.Sin(2 * Math.PI * this.elapsed / SinusPeriod);
                // Gives 800 plus the sine term, rounded, plus a whole-number jitter from -15 to 15
                // (Next excludes its upper bound), so values stay between 725 and 875 ms.
                return (int)Math.Round(MeanRr + sinus) + this.random.Next(-Jitter, Jitter + 1);
            }

            private static byte[] Encode(int bpm, List<int> rrs)
            {
                // The first byte sets the sensor-contact and RR-present flags and leaves the
                // 16-bit rate flag clear, so the second byte is read as bpm.
                var data = new List<byte> { (byte)(SensorContactDetected | RrIntervalsPresent), (byte)bpm };

                foreach (var rr in rrs)
                {
                    // Each RR goes out in 1/1024-second units, low byte first: 790 ms gives
                    // round(808.96) = 809, written as 0x29 then 0x03.
                    var units = (int)Math.Round(rr * 1024 / 1000.0);
                    data.Add((byte)(units & 0xFF));
                    data.Add((byte)(units >> 8));
                }

                return data.ToArray();
            }
        }
    }
}

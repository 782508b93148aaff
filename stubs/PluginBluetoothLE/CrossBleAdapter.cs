// Stands in for Plugin.BluetoothLE: this machine's adapter, which has no Bluetooth radio.
using System;

namespace Plugin.BluetoothLE
{
    public static class CrossBleAdapter
    {
        public static IAdapter Current { get; } = new NoRadioAdapter();

        private class NoRadioAdapter : IAdapter
        {
            /// <summary>
            /// Status is fixed at Unsupported whatever the machine has, so every Scan and
            /// GetKnownDevice fails; the library reports the real adapter.
            /// </summary>
            public AdapterStatus Status => AdapterStatus.Unsupported;

            public IObservable<IScanResult> Scan(ScanConfig config = null)
            {
                return new FailingObservable<IScanResult>(this.Status);
            }

            public void StopScan()
            {
            }

            public IObservable<IDevice> GetKnownDevice(Guid deviceId)
            {
                return new FailingObservable<IDevice>(this.Status);
            }
        }

        private class FailingObservable<T> : IObservable<T>
        {
            private readonly AdapterStatus status;

            public FailingObservable(AdapterStatus status)
            {
                this.status = status;
            }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                // The error reaches each subscriber at once, inside Subscribe, with no value
                // before it.
                observer.OnError(new InvalidOperationException($"Your adapter status is {this.status}"));
                return new NoSubscription();
            }
        }

        private class NoSubscription : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}

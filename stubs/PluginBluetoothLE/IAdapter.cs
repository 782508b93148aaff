// Stands in for Plugin.BluetoothLE: a Bluetooth LE adapter.
using System;

namespace Plugin.BluetoothLE
{
    public interface IAdapter
    {
        AdapterStatus Status { get; }

        // Emits each advertisement heard (matching config.ServiceUuids, when given) until StopScan.
        IObservable<IScanResult> Scan(ScanConfig config = null);

        void StopScan();

        // Emits the device with this Uuid, or null when the adapter does not know it.
        IObservable<IDevice> GetKnownDevice(Guid deviceId);
    }
}

// Stands in for Plugin.BluetoothLE: a Bluetooth LE peripheral.
using System;

namespace Plugin.BluetoothLE
{
    public interface IDevice
    {
        Guid Uuid { get; }
        string Name { get; }
        ConnectionStatus Status { get; }

        void Connect();

        void CancelConnection();

        // Emits the current status, then each change.
        IObservable<ConnectionStatus> WhenStatusChanged();

        // Emits the characteristics of the service found among characteristicIds (once connected).
        IObservable<IGattCharacteristic> GetKnownCharacteristics(Guid serviceUuid, params Guid[] characteristicIds);
    }
}

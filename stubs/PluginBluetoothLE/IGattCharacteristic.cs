// Stands in for Plugin.BluetoothLE: a GATT characteristic of a device.
using System;

namespace Plugin.BluetoothLE
{
    public interface IGattCharacteristic
    {
        // Turns notifications on and emits each notified value.
        IObservable<CharacteristicGattResult> RegisterAndNotify();
    }
}

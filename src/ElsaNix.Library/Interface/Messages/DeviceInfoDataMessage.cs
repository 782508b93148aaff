/*
 * Reports a device's name and connection state; BluetoothService sends one inside a DeviceMessage
 * for each status it observes.
 */
using System;
using Plugin.BluetoothLE;

namespace ElsaNix.Library.Interface.Messages
{
    public class DeviceInfoDataMessage : IDeviceDataMessage
    {
        public string Name { get; set; }
        public ConnectionStatus DeviceState { get; set; }
        public DateTimeOffset ReceiveTime { get; set; }
    }
}

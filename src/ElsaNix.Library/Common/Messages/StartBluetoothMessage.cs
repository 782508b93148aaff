/*
 * Carries the id that BluetoothService passes to the adapter when it looks up the sensor.
 */
using System;
using ElsaNix.Library.Interface;

namespace ElsaNix.Library.Common.Messages
{
    public class StartBluetoothMessage : IMessage
    {
        public Guid DeviceId { get; set; }
    }
}

/*
 * Wraps a device data message, so heart-rate readings and connection status travel under one
 * message type.
 */
using ElsaNix.Library.Interface;

namespace ElsaNix.Library.Common.Messages
{
    public class DeviceMessage : IMessage
    {
        public IDeviceDataMessage Message { get; set; }
    }
}

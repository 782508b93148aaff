/*
 * Device message with no payload, carrying only the time it was received.
 */
using System;

namespace ElsaNix.Library.Interface.Messages
{
    public class NullDeviceDataMessage : IDeviceDataMessage
    {
        public DateTimeOffset ReceiveTime { get; set; }
    }
}

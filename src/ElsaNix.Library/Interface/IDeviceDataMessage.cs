/*
 * Common shape of device messages: just a settable receive timestamp.
 */
using System;
namespace ElsaNix.Library.Interface
{
    public interface IDeviceDataMessage
    {
        DateTimeOffset ReceiveTime { get; set; }
    }
}

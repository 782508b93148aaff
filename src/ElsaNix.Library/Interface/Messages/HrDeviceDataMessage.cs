/*
 * Heart-rate message holding an integer Bpm, a list of Rrs integers and the receive time.
 */
using System;
using System.Collections.Generic;

namespace ElsaNix.Library.Interface.Messages
{
    public class HrDeviceDataMessage : IDeviceDataMessage
    {
        public int Bpm { get; set; }
        /// <summary>
        /// Starts null until a caller assigns a list.
        /// </summary>
        public List<int> Rrs { get; set; }
        public DateTimeOffset ReceiveTime { get; set; }
    }
}

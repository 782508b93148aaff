/*
 * Reports whether a background service of the given type is working, stamped with the time that
 * was received.
 */
using System;
using ElsaNix.Library.Interface;

namespace ElsaNix.Library.Common.Messages
{
    public class InfoServiceMessage : IMessage
    {
        public Type ServiceType { get; set; }
        public DateTimeOffset ReceiveTime { get; set; }
        public bool IsWorking { get; set; }
    }
}

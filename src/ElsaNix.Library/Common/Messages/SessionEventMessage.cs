/*
 * Describes a session event; RecivedTime defaults to the moment the message object is created.
 */
using System;
using ElsaNix.Library.Interface;

namespace ElsaNix.Library.Common.Messages
{
    public class SessionEventMessage : IMessage
    {
        public string Type { get; set; }
        public string Description { get; set; }
        public DateTimeOffset RecivedTime { get; set; } = DateTimeOffset.Now;
    }
}

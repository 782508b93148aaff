/*
 * Reports the outcome of an upload as a boolean status with its time.
 */
using System;
using ElsaNix.Library.Interface;

namespace ElsaNix.Library.Common.Messages
{
    public class InfoUploadDataMessage : IMessage
    {
        public DateTimeOffset DateTime { get; set; }
        public bool Status { get; set; }
    }
}

/*
 * Exception whose message joins the tag and the text as "tag: message", so a tag of
 * BluetoothService and a message of timeout give "BluetoothService: timeout".
 */
using System;

namespace ElsaNix.Library.Common.Errors
{
    public class ConnectionException : Exception
    {
        public ConnectionException(string tag, string message, Exception innerException = null)
            : base($"{tag}: {message}", innerException)
        {
        }
    }
}

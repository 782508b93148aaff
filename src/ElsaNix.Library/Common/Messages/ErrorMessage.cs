/*
 * Carries user-facing error text; BluetoothService sends one when the sensor cannot be found.
 */
using ElsaNix.Library.Interface;

namespace ElsaNix.Library.Common.Messages
{
    public class ErrorMessage : IMessage
    {
        public string Message { get; set; }
    }
}

/*
 * Message type with no data; its type alone identifies it to IMessenger subscribers.
 */
using ElsaNix.Library.Interface;

namespace ElsaNix.Library.Common.Messages
{
    public class RequestServiceMessage : IMessage
    {
    }
}

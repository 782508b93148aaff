/*
 * Marker interface with no members, implemented by the message classes sent through IMessenger.
 */
namespace ElsaNix.Library.Interface
{
    public interface IMessage
    {
    }
}

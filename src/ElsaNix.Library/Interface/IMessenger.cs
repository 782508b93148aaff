/*
 * Publishes and subscribes by message type; FormsMessenger keys each message by its type's full
 * name.
 */
using System;

namespace ElsaNix.Library.Interface
{
    public interface IMessenger
    {
        void Send<T>(T message);
        void Subscribe<T>(object subscriber, Action<object, T> callback);
        void Unsubscribe<T>(object subscriber);
    }
}

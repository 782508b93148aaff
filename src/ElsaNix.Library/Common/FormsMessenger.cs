/*
 * Implements IMessenger over Xamarin.Forms MessagingCenter. The key is the message type's full
 * name and the sender type is object, so Send and Subscribe for the same T always match. The
 * messenger instance itself is the sender passed to callbacks.
 */
using System;
using ElsaNix.Library.Interface;
using Xamarin.Forms;

namespace ElsaNix.Library.Common
{
    public class FormsMessenger : IMessenger
    {
        public void Send<T>(T message)
        {
            MessagingCenter.Send<object, T>(this, typeof(T).FullName, message);
        }

        public void Subscribe<T>(object subscriber, Action<object, T> callback)
        {
            MessagingCenter.Subscribe<object, T>(subscriber, typeof(T).FullName, callback);
        }

        public void Unsubscribe<T>(object subscriber)
        {
            MessagingCenter.Unsubscribe<object, T>(subscriber, typeof(T).FullName);
        }
    }
}

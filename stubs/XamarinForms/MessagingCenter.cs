// Stands in for Xamarin.Forms: MessagingCenter, messages by name and sender/argument types to every callback subscribed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public static class MessagingCenter
    {
        /// <summary>
        /// Subscribers are held strongly here, staying alive until they unsubscribe. Xamarin.Forms
        /// holds them weakly.
        /// </summary>
        private static readonly List<Subscription> Subscriptions = new List<Subscription>();

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback)
            where TSender : class
        {
            var subscription = new Subscription
            {
                Subscriber = subscriber,
                Key = Key<TSender, TArgs>(message),
                Callback = (sender, args) => callback((TSender)sender, (TArgs)args)
            };

            lock (Subscriptions)
            {
                Subscriptions.Add(subscription);
            }
        }

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            (string, Type, Type) key = Key<TSender, TArgs>(message);
            Subscription[] matching;
            lock (Subscriptions)
            {
                matching = Subscriptions.Where(s => s.Key.Equals(key)).ToArray();
            }

            foreach (Subscription subscription in matching)
            {
                subscription.Callback(sender, args);
            }
        }

        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
        {
            (string, Type, Type) key = Key<TSender, TArgs>(message);
            lock (Subscriptions)
            {
                Subscriptions.RemoveAll(s => s.Key.Equals(key) && ReferenceEquals(s.Subscriber, subscriber));
            }
        }

        private static (string, Type, Type) Key<TSender, TArgs>(string message)
        {
            return (message, typeof(TSender), typeof(TArgs));
        }

        private class Subscription
        {
            public object Subscriber { get; set; }

            public (string, Type, Type) Key { get; set; }

            public Action<object, object> Callback { get; set; }
        }
    }
}

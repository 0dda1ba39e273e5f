using System;
using System.Collections.Generic;
using CoreServices;
using Xamarin.Forms;

namespace Quality.Services
{
    /// <summary>
    /// Publish/subscribe over Xamarin.Forms' MessagingCenter, with this service as the sender and
    /// the subscriber of the unscoped overloads.
    /// </summary>
    public class MessageService : IMessageService
    {
        private readonly List<Action> _unsubscribers = new List<Action>();

        public void Send(string message)
        {
            MessagingCenter.Send(this, message);
        }

        public void Send<TArgs>(string message, TArgs args)
        {
            MessagingCenter.Send(this, message, args);
        }

        public void Subscribe(string message, Action callback)
        {
            MessagingCenter.Subscribe<MessageService>(this, message, _ => callback());
            Remember(() => Unsubscribe(message));
        }

        public void Subscribe<TArgs>(string message, Action<TArgs> callback)
        {
            MessagingCenter.Subscribe<MessageService, TArgs>(this, message, (_, args) => callback(args));
            Remember(() => Unsubscribe<TArgs>(message));
        }

        public void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
        {
            MessagingCenter.Subscribe(subscriber, message, callback, source);
            Remember(() => MessagingCenter.Unsubscribe<TSender>(subscriber, message));
        }

        public void Unsubscribe(string message)
        {
            MessagingCenter.Unsubscribe<MessageService>(this, message);
        }

        public void Unsubscribe<TArgs>(string message)
        {
            MessagingCenter.Unsubscribe<MessageService, TArgs>(this, message);
        }

        public void UnsubscribeAll()
        {
            lock (_unsubscribers)
            {
                _unsubscribers.ForEach(unsubscribe => unsubscribe());
                _unsubscribers.Clear();
            }
        }

        private void Remember(Action unsubscribe)
        {
            lock (_unsubscribers)
            {
                _unsubscribers.Add(unsubscribe);
            }
        }
    }
}

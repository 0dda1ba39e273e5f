/*
 * Publish/subscribe messaging keyed by message string, with or without typed arguments. A third
 * Subscribe overload also takes a subscriber object and an optional source, which defaults to
 * null. The Unsubscribe overloads mirror the Send and Subscribe shapes.
 */
using System;

namespace CoreServices
{
    public interface IMessageService
    {
        void Send(string message);
        void Send<TArgs>(string message, TArgs args);
        void Subscribe(string message, Action callback);
        void Subscribe<TArgs>(string message, Action<TArgs> callback);
        void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender: class;
        void Unsubscribe(string message);
        void Unsubscribe<TArgs>(string message);
        void UnsubscribeAll();
    }
}

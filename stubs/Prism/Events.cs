// Stand-in for Prism.Core's event aggregator (Prism.Events).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var e)) _events[typeof(TEventType)] = e = new TEventType();
                return (TEventType)e;
            }
        }
    }

    public class SubscriptionToken { }

    public abstract class EventBase
    {
        /// <summary>
        /// Subscriptions hold their delegates strongly until Unsubscribe, and Publish calls them on
        /// the publishing thread; Prism's default Subscribe keeps only a weak reference, so a
        /// collected subscriber drops out on its own.
        /// </summary>
        private readonly List<KeyValuePair<SubscriptionToken, Delegate>> _subscriptions = new List<KeyValuePair<SubscriptionToken, Delegate>>();

        protected SubscriptionToken Add(Delegate action)
        {
            var token = new SubscriptionToken();
            lock (_subscriptions) _subscriptions.Add(new KeyValuePair<SubscriptionToken, Delegate>(token, action));
            return token;
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions) _subscriptions.RemoveAll(s => s.Key == token);
        }

        protected IEnumerable<Delegate> Subscribers()
        {
            lock (_subscriptions) return _subscriptions.Select(s => s.Value).ToList();
        }
    }

    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action) => Add(action);
        public void Publish()
        {
            foreach (Action a in Subscribers()) a();
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => Add(action);
        public void Publish(TPayload payload)
        {
            foreach (Action<TPayload> a in Subscribers()) a(payload);
        }
    }
}

// Stand-in for Prism 5's PubSubEvents (Microsoft.Practices.Prism.PubSubEvents): one event instance per
// type, subscribers called on the publisher's thread, through the synchronisation context captured at
// Subscribe (UIThread) or on the thread pool (BackgroundThread). Subscribers are held strongly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Microsoft.Practices.Prism.PubSubEvents
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (this.events)
            {
                if (!this.events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType();
                    this.events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    public abstract class EventBase
    {
    }

    public class SubscriptionToken
    {
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption = ThreadOption.PublisherThread)
        {
            // The context is captured per subscription and is null when Subscribe runs off a UI
            // thread, in which case UIThread handlers run on the publisher's thread. Prism throws
            // InvalidOperationException when it has no context for UIThread.
            var subscription = new Subscription
            {
                Action = action,
                ThreadOption = threadOption,
                Context = threadOption == ThreadOption.UIThread ? SynchronizationContext.Current : null
            };
            lock (this.subscriptions)
            {
                this.subscriptions.Add(subscription);
            }
            return subscription.Token;
        }

        public void Publish(TPayload payload)
        {
            List<Subscription> current;
            lock (this.subscriptions)
            {
                current = this.subscriptions.ToList();
            }
            foreach (var subscription in current)
            {
                if (subscription.ThreadOption == ThreadOption.BackgroundThread)
                {
                    ThreadPool.QueueUserWorkItem(_ => subscription.Action(payload));
                }
                else if (subscription.Context != null && subscription.Context != SynchronizationContext.Current)
                {
                    // Send blocks the publisher until the handler returns. Prism posts UIThread
                    // handlers asynchronously.
                    subscription.Context.Send(_ => subscription.Action(payload), null);
                }
                else
                {
                    subscription.Action(payload);
                }
            }
        }

        public void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (this.subscriptions)
            {
                this.subscriptions.RemoveAll(s => s.Action == subscriber);
            }
        }

        private class Subscription
        {
            public Action<TPayload> Action;
            public ThreadOption ThreadOption;
            public SynchronizationContext Context;
            public readonly SubscriptionToken Token = new SubscriptionToken();
        }
    }
}

/*
 * Publish-subscribe hub. Subscribe stores a typed Subscription whose token names this hub and the
 * message type, and Unsubscribe removes by token. Publish takes a snapshot of the matching
 * subscriptions and hands each to DefaultTinyMessageProxy. All three share one list, and every
 * read or write of it holds _subscriptionsPadlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TinyMessenger
{
    /// <summary>
    /// Delivers each published message, through the default proxy, to every subscription made for
    /// its exact type or a type it derives from. Subscribing, unsubscribing and publishing are
    /// thread safe; delivery runs on the publishing thread.
    /// </summary>
    public sealed class TinyMessengerHub : ITinyMessengerHub
    {
        private readonly object _subscriptionsPadlock = new object();
        private readonly List<ITinyMessageSubscription> _subscriptions = new List<ITinyMessageSubscription>();

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage
        {
            if (deliveryAction == null)
            {
                throw new ArgumentNullException(nameof(deliveryAction));
            }

            // The token records this hub and TMessage; the same token object must be passed back
            // to Unsubscribe.
            var subscription = new Subscription<TMessage>(new TinyMessageSubscriptionToken(this, typeof(TMessage)), deliveryAction);
            lock (_subscriptionsPadlock)
            {
                _subscriptions.Add(subscription);
            }
            return subscription.SubscriptionToken;
        }

        public void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage
        {
            if (subscriptionToken == null)
            {
                throw new ArgumentNullException(nameof(subscriptionToken));
            }

            lock (_subscriptionsPadlock)
            {
                // Matches tokens with ==, so every subscription holding that token is removed; an
                // unknown token removes nothing.
                _subscriptions.RemoveAll(s => s.SubscriptionToken == subscriptionToken);
            }
        }

        public void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            List<ITinyMessageSubscription> targets;
            lock (_subscriptionsPadlock)
            {
                // The targets are copied under the lock and delivered outside it, so a delivery
                // action may subscribe or unsubscribe on this hub without changing the list being
                // iterated. A subscription removed after the copy still receives this message.
                targets = _subscriptions.Where(s => s is IMessageTypeSubscription typed && typed.Accepts(message)).ToList();
            }

            foreach (var subscription in targets)
            {
                DefaultTinyMessageProxy.Instance.Deliver(message, subscription);
            }
        }

        private interface IMessageTypeSubscription
        {
            bool Accepts(ITinyMessage message);
        }

        private class Subscription<TMessage> : ITinyMessageSubscription, IMessageTypeSubscription where TMessage : class, ITinyMessage
        {
            private readonly Action<TMessage> _deliveryAction;

            public Subscription(TinyMessageSubscriptionToken subscriptionToken, Action<TMessage> deliveryAction)
            {
                SubscriptionToken = subscriptionToken;
                _deliveryAction = deliveryAction;
            }

            public TinyMessageSubscriptionToken SubscriptionToken { get; }

            public bool Accepts(ITinyMessage message)
            {
                // This is an is test, so Subscribe<BaseMessage> also receives a published
                // DerivedMessage, while Subscribe<DerivedMessage> never receives a plain
                // BaseMessage.
                return message is TMessage;
            }

            public void Deliver(ITinyMessage message)
            {
                _deliveryAction((TMessage)message);
            }
        }
    }
}

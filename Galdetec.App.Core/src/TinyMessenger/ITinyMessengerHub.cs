using System;

namespace TinyMessenger
{
    /// <summary>
    /// A message carried by the hub; Sender may be null once it is collected.
    /// </summary>
    public interface ITinyMessage
    {
        object Sender { get; }
    }

    /// <summary>
    /// One subscriber's hold on a message type.
    /// </summary>
    public interface ITinyMessageSubscription
    {
        TinyMessageSubscriptionToken SubscriptionToken { get; }

        void Deliver(ITinyMessage message);
    }

    /// <summary>
    /// Decides how a message reaches a subscription (for example on which thread).
    /// </summary>
    public interface ITinyMessageProxy
    {
        void Deliver(ITinyMessage message, ITinyMessageSubscription subscription);
    }

    public interface ITinyMessengerHub
    {
        TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage;

        void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage;

        void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage;
    }
}

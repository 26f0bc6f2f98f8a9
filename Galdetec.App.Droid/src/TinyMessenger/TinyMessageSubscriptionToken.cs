using System;

namespace TinyMessenger
{
    public sealed class TinyMessageSubscriptionToken : IDisposable
    {
        /// <summary>
        /// Messenger hub reference.
        /// 
        /// We hold a WeakReference so that a subscriber can internally and implicitly have a Token reference. If we would have
        /// had a strong reference, the subscriber would never be garbage collected. Hurray memory leaks!
        /// </summary>
        private readonly WeakReference _Hub;

        /// <summary>
        /// Message type, used to unsubscribe
        /// </summary>
        private readonly Type _MessageType;

        /// <summary>
        /// Initializes a new instance of the <see cref="TinyMessageSubscriptionToken"/> class.
        /// </summary>
        /// <param name="hub">The hub.</param>
        /// <param name="messageType">Type of the message.</param>
        public TinyMessageSubscriptionToken(ITinyMessengerHub hub, Type messageType)
        {
            if (hub == null) throw new ArgumentNullException("hub");
            // A null messageType also lands here, since IsAssignableFrom(null) returns false.
            if (!typeof(ITinyMessage).IsAssignableFrom(messageType)) throw new ArgumentOutOfRangeException("messageType");

            _Hub = new WeakReference(hub);
            _MessageType = messageType;
        }

        /// <summary>
        /// Dispose method, unsubscribes from the referenced hub.
        /// </summary>
        public void Dispose()
        {
            // If the hub has been collected, Dispose does nothing further.
            if (_Hub.IsAlive)
            {
                var hub = _Hub.Target as ITinyMessengerHub;

                // Unsubscribe is generic over a message type known only at runtime. Reflection
                // therefore builds Unsubscribe<_MessageType>(this). Each Dispose call repeats it.
                if(hub != null)
                    typeof(ITinyMessengerHub).GetMethod("Unsubscribe", new Type[] { typeof(TinyMessageSubscriptionToken) }).MakeGenericMethod(_MessageType).Invoke(hub, new object[] { this });
            }

            GC.SuppressFinalize(this);
        }
    }
}

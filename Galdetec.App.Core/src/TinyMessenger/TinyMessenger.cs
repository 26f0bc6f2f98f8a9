using System;
using System.Reflection;

namespace TinyMessenger
{
    /// <summary>
    /// MessageHub Subscription token
    /// </summary>
    public sealed class TinyMessageSubscriptionToken : IDisposable
    {
        /// <summary>
        /// Weak, so an outstanding token does not keep the hub alive; Dispose does nothing once the
        /// hub is collected.
        /// </summary>
        private readonly WeakReference _Hub;
        /// <summary>
        /// Message type
        /// </summary>
        private readonly Type _MessageType;

        public TinyMessageSubscriptionToken(ITinyMessengerHub hub, Type messageType)
        {
            if (hub == null)
            {
                throw new ArgumentNullException("hub");
            }

            // Only ITinyMessage types are accepted, because Dispose builds Unsubscribe<T> from
            // this type.
            if (typeof(ITinyMessage).GetTypeInfo().IsAssignableFrom(messageType.GetTypeInfo()) == false)
            {
                throw new ArgumentOutOfRangeException("messageType");
            }

            this._Hub = new WeakReference(hub);
            this._MessageType = messageType;
        }

        public void Dispose()
        {
            if (this._Hub.IsAlive)
            {
                // Target can become null after IsAlive returned true, so the cast result is
                // checked again.
                var hub = this._Hub.Target as ITinyMessengerHub;
                if (hub != null)
                {
                    // The message type is known only at runtime, so reflection resolves and calls
                    // the hub's generic Unsubscribe<TMessage>(token).
                    typeof(ITinyMessengerHub)
                    .GetRuntimeMethod("Unsubscribe", new Type[] { typeof(TinyMessageSubscriptionToken) })
                    .MakeGenericMethod(this._MessageType)
                    .Invoke(hub, new object[] { this });
                }
            }

            GC.SuppressFinalize(this);
        }
    }

    #region Proxies
    /// <summary>
    /// Default ITinyMessageProxy messenger dispatcher. Simple passthrough dispatcher.
    /// </summary>
    public sealed class DefaultTinyMessageProxy : ITinyMessageProxy
    {
        // Singleton instance
        private static readonly DefaultTinyMessageProxy _Instance = new DefaultTinyMessageProxy();

        /// <summary>
        /// DefaultTinyMessageProxy singleton instance
        /// </summary>
        public static DefaultTinyMessageProxy Instance
        {
            get
            {
                return _Instance;
            }
        }

        /// <summary>
        /// Explicit static constructor to tell C# compiler
        /// not to mark type as beforefieldinit
        /// </summary>
        static DefaultTinyMessageProxy()
        {
        }

        // Private constructor
        private DefaultTinyMessageProxy()
        {
        }

        /// <summary>
        /// Deliver message via simple invocation or via Dispatcher
        /// to the _actual_ subscription.
        /// </summary>
        /// <param name="message">Message to dispatch</param>
        /// <param name="subscription">Target subscription</param>
        public void Deliver(ITinyMessage message, ITinyMessageSubscription subscription)
        {
            // Delivers synchronously on the publishing thread with no marshalling.
            subscription.Deliver(message);
        }
    }

    #endregion

    #region Exceptions

    /// <summary>
    /// Tiny messenger subscription exception.
    /// </summary>
    public class TinyMessengerSubscriptionException : Exception
    {
        /// <summary>
        /// {0} takes the message type, {1} the caller's reason.
        /// </summary>
        private const string ERROR_TEXT = "Unable to add subscription for {0} : {1}";

        public TinyMessengerSubscriptionException(Type messageType, string reason)
            : base(String.Format(ERROR_TEXT, messageType, reason))
        {
        }

        public TinyMessengerSubscriptionException(Type messageType, string reason, Exception innerException)
            : base(String.Format(ERROR_TEXT, messageType, reason), innerException)
        {
        }
    }
    #endregion
}

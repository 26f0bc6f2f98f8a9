namespace TinyMessenger
{
    /// <summary>
    /// Default synchronous proxy, delivers messages to subscribers on the publisher thread.
    /// </summary>
    public sealed class DefaultTinyMessageProxy : ITinyMessageProxy
    {
        /// <summary>
        /// Static instance.
        /// </summary>
        private static readonly DefaultTinyMessageProxy _Instance;

        /// <summary>
        /// Initializes static members of the <see cref="DefaultTinyMessageProxy"/> class.
        /// Create single instance.
        /// </summary>
        static DefaultTinyMessageProxy()
        {
            // The CLR runs a static constructor exactly once and thread-safely, which guarantees a
            // single shared instance.
            _Instance = new DefaultTinyMessageProxy();
        }

        /// <summary>
        /// Gets the single instance.
        /// </summary>
        public static DefaultTinyMessageProxy Instance
        {
            get { return _Instance; }
        }
        
        /// <summary>
        /// Private constructor, ensures cannot be instantiated externally.
        /// </summary>
        private DefaultTinyMessageProxy()
        {
        }

        #region ITinyMessageProxy Members

        /// <summary>
        /// Deliver the message to subscribers.
        /// </summary>
        /// <param name="message">Message to deliver.</param>
        /// <param name="subscription">Subscription to deliver message to.</param>
        public void Deliver(ITinyMessage message, ITinyMessageSubscription subscription)
        {
            // Synchronous: the handler runs on the publisher's thread, and any exception it throws
            // propagates back to the publisher.
            subscription.Deliver(message);
        }

        #endregion
    }
}

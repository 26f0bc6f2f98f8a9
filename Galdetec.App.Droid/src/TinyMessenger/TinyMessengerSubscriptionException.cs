using System;

namespace TinyMessenger
{
    /// <summary>
    /// Thrown when an error occurs during message subscription
    /// </summary>
    public class TinyMessengerSubscriptionException : Exception
    {
        /// <summary>
        /// Error text for general exceptions
        /// Parameter index 0 = message type
        /// Parameter index 1 = exception message
        /// </summary>
        private const String ERROR_TEXT = "Unable to add subscription for {0} : {1}";


        /// <summary>
        /// Initialises a TinyMessengerSubscriptionException
        /// </summary>
        /// <param name="messageType">Type of message</param>
        /// <param name="reason">Reason to be included in the exception message</param>

        public TinyMessengerSubscriptionException(Type messageType, string reason)
            : base(String.Format(ERROR_TEXT, messageType, reason))
        {
        }


        /// <summary>
        /// Initialises a TinyMessengerSubscriptionException
        /// </summary>
        /// <param name="messageType">Type of message</param>
        /// <param name="reason">Reason to be included in the exception message</param>
        /// <param name="innerException">Inner exception (cause)</param>
        public TinyMessengerSubscriptionException(Type messageType, string reason, Exception innerException)
            : base(String.Format(ERROR_TEXT, messageType, reason), innerException)
        {
        }
    }
}

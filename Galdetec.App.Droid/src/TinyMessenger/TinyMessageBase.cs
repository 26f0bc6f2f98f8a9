using System;

namespace TinyMessenger
{
    /// <summary>
    /// Base class for a message
    /// This is so that in the hub we can store a list of subscription actions without having
    /// to know the message types up-front
    /// Won't be something you use in your code, but you can use it as a strongly-typed object
    /// if you want to implement ITinyMessage yourself
    /// This uses a WeakReference to hold the sender so that the sender can be garbage collected
    /// even if it doesn't unregister itself explicitly
    /// </summary>
    public abstract class TinyMessageBase : ITinyMessage
    {
        /// <summary>
        /// The sender
        /// </summary>
        private readonly WeakReference _Sender;

        /// <summary>
        /// Sender of the message, or null if not supported by the message implementation.
        /// </summary>
        public object Sender
        {
            // Returns null once the sender has been garbage collected, so subscribers must
            // null-check it.
            get { return _Sender == null ? null : _Sender.Target; }
        }

        public TinyMessageBase(object sender)
        {
            // A sender is always required, even though Sender can later read as null.
            if (sender == null) throw new ArgumentNullException("sender");
            _Sender = new WeakReference(sender);
        }
    }
}

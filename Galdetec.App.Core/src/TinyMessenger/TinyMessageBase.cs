/*
 * Message base that keeps its sender only through a weak reference, so a queued message does not
 * keep the sender alive.
 */
using System;

namespace TinyMessenger
{
    /// <summary>
    /// Base implementation for ITinyMessage.
    /// </summary>
    public abstract class TinyMessageBase : ITinyMessage
    {
        private readonly WeakReference _Sender;

        public object Sender
        {
            get
            {
                // Returns null once the sender has been garbage collected.
                return (_Sender != null ? _Sender.Target : null);
            }
        }

        public TinyMessageBase(object sender)
        {
            if (sender == null) throw new ArgumentNullException("sender");
            _Sender = new WeakReference(sender);
        }
    }
}

using System;

namespace TinyMessenger
{
    /// <summary>
    /// A base generic cancellable message that delivers a payload and allows the subscriber to cancel.
    /// </summary>
    /// <typeparam name="TContent">Type of content to deliver.</typeparam>
    public class CancellableGenericTinyMessage<TContent> : TinyMessageBase
    {
        /// <summary>
        /// Cancel action
        /// </summary>
        public Action Cancel { get; protected set; }

        /// <summary>
        /// Content
        /// </summary>
        public TContent Content { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CancellableGenericTinyMessage{TContent}"/> class.
        /// </summary>
        /// <param name="sender">Message sender (usually "this").</param>
        /// <param name="content">Message content.</param>
        /// <param name="cancelAction">User callback that will be invoked when the subscriber calls Cancel.</param>
        public CancellableGenericTinyMessage(object sender, TContent content, Action cancelAction)
            : base(sender)
        {
            // The action is mandatory so a subscriber can always call Cancel. Content, by
            // contrast, may be null.
            if (cancelAction == null) throw new ArgumentNullException("cancelAction");

            Content = content;
            // Unlike the sender, the delegate is held strongly, so whatever it captures lives as
            // long as the message.
            Cancel = cancelAction;
        }
    }
}

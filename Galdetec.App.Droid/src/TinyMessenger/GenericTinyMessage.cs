using System;

namespace TinyMessenger
{
    /// <summary>
    /// A base generic message that delivers a payload.
    /// </summary>
    /// <typeparam name="TContent">Type of content to deliver.</typeparam>
    public class GenericTinyMessage<TContent> : TinyMessageBase
    {
        /// <summary>
        /// Content
        /// </summary>
        public TContent Content { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericTinyMessage{TContent}"/> class.
        /// </summary>
        /// <param name="sender">Message sender (usually "this").</param>
        /// <param name="content">Message content.</param>
        public GenericTinyMessage(object sender, TContent content)
            : base(sender)
        {
            // Content is stored as given. Null or default values are accepted; only the sender is
            // validated, and that happens in the base constructor.
            this.Content = content;
        }
    }
}

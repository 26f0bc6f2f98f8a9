using System;

namespace TinyMessenger
{
    /// <summary>
    /// Tiny message that encapsulates a typed message payload.
    /// </summary>
    /// <typeparam name="TContent">Content (payload) type</typeparam>
    public class CancellableGenericTinyMessage<TContent> : TinyMessageBase
    {
        /// <summary>
        /// Cancel action
        /// </summary>
        public Action Cancel { get; protected set; }

        /// <summary>
        /// Message contents
        /// </summary>
        public TContent Content { get; protected set; }

        public CancellableGenericTinyMessage(object sender, TContent content, Action cancelAction)
            : base(sender)
        {
            // Cancel is always non-null after construction, so handlers can invoke it without a
            // check; content is not validated.
            if (cancelAction == null) throw new ArgumentNullException("cancelAction");

            this.Content = content;
            this.Cancel = cancelAction;
        }
    }
}

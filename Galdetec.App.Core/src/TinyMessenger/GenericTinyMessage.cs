namespace TinyMessenger
{
    /// <summary>
    /// Tiny message that encapsulates a typed message payload.
    /// </summary>
    /// <typeparam name="TContent">Content (payload) type</typeparam>
    public class GenericTinyMessage<TContent> : TinyMessageBase
    {
        /// <summary>
        /// Message contents
        /// </summary>
        public TContent Content { get; protected set; }

        /// <summary>
        /// Sender must be non-null because the base throws; content is stored unchecked and may be
        /// null.
        /// </summary>
        public GenericTinyMessage(object sender, TContent content)
            : base(sender)
        {
            this.Content = content;
        }
    }
}

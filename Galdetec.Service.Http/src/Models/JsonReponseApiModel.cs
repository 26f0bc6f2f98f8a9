namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The JSON response API model.
    /// </summary>
    public class JsonReponseApiModel
    {
        /// <summary>
        /// Gets or sets a value indicating whether the request succeeded.
        /// </summary>
        public bool IsSucess { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the response data.
        /// </summary>
        public object ReponseData { get; set; }

        /// <summary>
        /// Gets or sets the callback.
        /// </summary>
        public string CallBack { get; set; }
    }
}

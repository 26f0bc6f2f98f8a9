using Newtonsoft.Json;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// Auth schema API model
    /// </summary>
    public class AuthSchemaApiModel
    {
        /// <summary>
        /// Gets or sets access_token
        /// </summary>
        public string access_token { get; set; }

        /// <summary>
        /// Gets or sets token_type
        /// </summary>
        public string token_type { get; set; }

        /// <summary>
        /// Gets or sets expires_in
        /// </summary>
        public string expires_in { get; set; }

        /// <summary>
        /// Gets or sets refresh_token
        /// </summary>
        public string refresh_token { get; set; }
    }
}

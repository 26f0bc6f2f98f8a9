namespace Galdetec.App.DTO
{
    /// <summary>
    /// Token set issued by the sign-in server, with the token endpoint's field names.
    /// </summary>
    public class AuthSchema
    {
        public string access_token { get; set; }

        public string token_type { get; set; }

        /// <summary>
        /// Lifetime in seconds as text, e.g. "3600".
        /// </summary>
        public string expires_in { get; set; }

        public string refresh_token { get; set; }
    }
}

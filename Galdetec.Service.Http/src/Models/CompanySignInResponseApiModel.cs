using Galdetec.Service.Http.Enum;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// Company sign in response API model
    /// </summary>
    public class CompanySignInResponseApiModel
    {
        /// <summary>
        /// Gets or sets the Type of sign in
        /// </summary>
        public CompanySignInTypeEnum CompanySignInType { get; set; }

        /// <summary>
        /// Gets or sets company URL
        /// </summary>
        public string URL { get; set; }

        /// <summary>
        /// Gets or sets company Security Token
        /// </summary>
        public string SecurityToken { get; set; }
    }
}

using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Galdetec.Service.Http.Models
{
    /// <summary>
    /// The impersonated user API model.
    /// </summary>
    [JsonObject(NamingStrategyType = typeof(CamelCaseNamingStrategy))]
    public class ImpersonatedUserApiModel : BaseApiModel
    {
        /// <summary>
        /// Gets or sets the external id.
        /// </summary>
        public int ExternalId { get; set; }

        /// <summary>
        /// Gets or sets the impersonator user id.
        /// </summary>
        public int ImpersonatorUserId { get; set; }

        /// <summary>
        /// Gets or sets the impersonated user id.
        /// </summary>
        public int ImpersonatedUserId { get; set; }

        /// <summary>
        /// Gets or sets the impersonated galdetec user id.
        /// </summary>
        public int ImpersonatedGaldetecUserId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the user group.
        /// </summary>
        public IEnumerable<int> UserGroup { get; set; }

        /// <summary>
        /// Gets or sets the company name.
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is a cross-environment delegation.
        /// </summary>
        public bool IsCrossEnvironmentDelegation { get; set; }
    }
}

using System.Collections.Generic;

namespace Galdetec.App.DTO
{
    /// <summary>
    /// Per diem policy with its destinations and rules.
    /// </summary>
    /// <seealso cref="Galdetec.App.DTO.BaseModel" />
    public class PerDiemPolicy : BaseModel
    {
        public string ExternalId { get; set; }

        /// <summary>
        /// Entity id.
        /// </summary>
        public int Id { get; set; }

        public bool Active { get; set; }

        public int UserId { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// How many times the policy has been used historically by the current user
        /// </summary>
        public int Hits { get; set; }

        public IEnumerable<PerDiemPolicyDestination> Destinations { get; set; } = new List<PerDiemPolicyDestination>();

        public IEnumerable<PerDiemPolicyRule> Rules { get; set; } = new List<PerDiemPolicyRule>();
    }
}
